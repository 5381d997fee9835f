/*
 * Drives the game's main hub screen. Awake finds child widgets by path, sets localized labels,
 * wires click handlers and lays out the resource banner once; OnEnable then refreshes the
 * per-visit state each time the screen is shown, including the network callback, 3D home scene,
 * music, module visibility and server requests. Update polls mail, quests, social lists, summons,
 * strength and activities every frame, and it changes signs, halos and repeating button animations
 * only when a tracked value changes. Most navigation fades to black, waits 0.3 s, opens another
 * screen and deactivates this one, and OnDisable then stops coroutines and music. The static
 * Instance is set in OnEnable and Init and cleared in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PNet;
using UnityEngine;

public class MainUIScreen : EventMonoBehavior
{
    /// <summary>
    /// Asset id of the menu music: PlayBGMusic checks and downloads it by this name, and
    /// OnBGMusicDownloaded plays it by the same name.
    /// </summary>
    private const string m_mainBgMusic = "menu";
    /// <summary>
    /// Fade-in duration in seconds, passed to AudioManager.FadeSound when the menu music starts.
    /// </summary>
    private const float m_fadeInTime = 1f;
    /// <summary>
    /// Player info panel that OnPlayerHeadClick activates; it is assigned in the inspector, and if
    /// it is missing the click only logs an error.
    /// </summary>
    public GameObject m_player_info;
    /// <summary>
    /// Gate collider in the 3D home scene, found by scene path in OnEnable; OnLeftGateUpdate sends
    /// it alternating OnPress messages.
    /// </summary>
    private GameObject m_LeftGate = null;
    /// <summary>
    /// Strength purchase popup, looked up under "View Popup_2" again on every click of the honor
    /// banner button.
    /// </summary>
    private GameObject m_buyStrength = null;
    private GameObject m_grpTopDetail;
    private GameObject m_grpTopDetail2;
    /// <summary>
    /// Panel with the three instance cards; while it is active, Update hides the tutorial hand, and
    /// its open and close handlers also shift the halo render queues.
    /// </summary>
    private GameObject m_FuBenModel;
    /// <summary>
    /// Root of the 3D home scene, assigned in the inspector. OnEnable reads it and m_3d_tent
    /// without a check, so both must exist by the time the screen is enabled.
    /// </summary>
    public GameObject m_3d_main_scene = null;
    /// <summary>
    /// Replaced in Start by the tent object found under Home/zjm; its Animation component is kept
    /// in myAnimation and re-enabled by Update whenever it is disabled.
    /// </summary>
    public GameObject m_3d_tent = null;
    /// <summary>
    /// Set by refrashPVPSign: true when the current gateway time falls strictly inside either of
    /// the two elite match windows in start_time/end_time.
    /// </summary>
    private bool isPVPOpened;
    private AudioSource m_audioSrc;
    /// <summary>
    /// Created once on the first OnEnable; on later enables the same instance is handed back to
    /// pNet through SetCallback.
    /// </summary>
    private MainUIScreenCallback m_callback;
    /// <summary>
    /// Gateway time scratch value shared by refrashPVPSign and refrashTrainerSignCount.
    /// </summary>
    private int curTime;
    /// <summary>
    /// Count of rested hired trainers, accumulated by refrashTrainerSignCount and set back to zero
    /// after a non-zero count is displayed.
    /// </summary>
    private int num_of_trainer;
    private float m_curTime;
    private Transform tran_terrain;
    private TweenPosition t1;
    private TweenPosition t2;
    private Animation myAnimation;
    /// <summary>
    /// refresh_time and cur_time feed the strength countdown in Update; both are gateway server
    /// times in seconds.
    /// </summary>
    private int refresh_time;
    private int cur_time;
    private TotemUILabel leftTime_lab;
    /// <summary>
    /// Friend request count seen on the previous social refresh; the social sign lights only on the
    /// frame this count changes, unless showSocialSign is set.
    /// </summary>
    private int preSocialRelationNun;
    /// <summary>
    /// Sticky flag: set when an enemy entry has get_state 1 and cleared only when the social bottom
    /// button is clicked.
    /// </summary>
    private bool showSocialSign;
    /// <summary>
    /// The road signs are found once in Awake; ChangeHomeScene and OnEnableEachTips toggle them
    /// depending on whether the player is at home and which modules are unlocked.
    /// </summary>
    private GameObject road_sign_top;
    private GameObject road_sign_left;
    private GameObject road_sign_right;
    private GameObject road_sign_bottom;
    private GameObject road_sign_spring;
    private GameObject road_sing_instance;
    private GameObject road_sing_paiweisai;
    /// <summary>
    /// Animation controller whose clip Update picks at random from m_aniList whenever the current
    /// clip stops playing.
    /// </summary>
    private AnimationController m_playerAnimation;
    /// <summary>
    /// Latch so that GetAllUnsealedSoldierID runs at most once per instance of this screen.
    /// </summary>
    private bool m_hasCalculatePowerSpring;
    /// <summary>
    /// Recruit timers supplied from outside this class; refrashFreeSummonCount logs an error and
    /// returns early while it is null.
    /// </summary>
    public pNetMsgRecruitInfoRespone m_summon_time_info;
    private int ordinary_recruit_time;
    private int junior_recruit_time;
    private int senior_recruit_time;
    private int recruit_times;
    /// <summary>
    /// Running total of available summons; refrashFreeSummonCount adds to it and sets it back to
    /// zero after showing a non-zero count.
    /// </summary>
    private int num_of_canbesummon;
    private int curChallengeTime;
    private Transform m_notify;
    private PowerSpringTemplate current_spring_template;
    /// <summary>
    /// Grayscale copy of the bottom button atlas built in InitButtonArr; this screen owns it and
    /// destroys it in OnDestroy.
    /// </summary>
    private UIAtlas m_grayButtonAtlas;
    /// <summary>
    /// Gateway time of the last IsShowActivityHalo call; Update calls it again only after more than
    /// 5 seconds have passed.
    /// </summary>
    private int deltatime;
    /// <summary>
    /// Two elite match windows from the server, in gateway seconds; refrashPVPSign reads indices 0
    /// and 1 of both arrays.
    /// </summary>
    public int[] start_time = new int[2];
    public int[] end_time = new int[2];
    private List<HireTrainerInfo> m_list_trainers = new List<HireTrainerInfo>();
    private Vector3 m_vSelectionTo = new Vector3(-196f, 5.4f, 0f);
    private Vector3 m_vChatTo = new Vector3(-222f, 0f, 0f);
    /// <summary>
    /// unReadNum, nCompleteCount and canSign start at -1, which no real count equals, so the first
    /// refresh after OnEnable always applies the current state. OnEnable resets them to -1 for the
    /// same reason.
    /// </summary>
    private int unReadNum = -1;
    private int nCompleteCount = -1;
    private int canSign = -1;
    private string m_curPlayName = "Idle";
    /// <summary>
    /// Weighted clip pool: six "Idle", one "Idle_1", one "Idle_2" and two "Skill" entries, so a
    /// uniform pick lands on "Idle" 6 times in 10.
    /// </summary>
    private List<string> m_aniList = new List<string>();
    private List<LimitInfo> m_limitInfo = new List<LimitInfo>();
    /// <summary>
    /// Bottom bar items in the order that AddButtontoArr adds them; the ButtonNames values index
    /// into this list, so the two must stay in step.
    /// </summary>
    private List<GameObject> m_BottomButtons = new List<GameObject>();
    /// <summary>
    /// Repeat interval in seconds for the halo button animations; the mail and task animations use
    /// half of it, 1.2 s.
    /// </summary>
    private float fRepeatTime = 2.4f;
    
    /// <summary>
    /// Sprite names for the left and bottom road signs; ChangeHomeScene uses "quest" and "training"
    /// at home and "home" when visiting.
    /// </summary>
    const string NAME_HOME_ROAD_SIGN = "home";
    const string NAME_PVE_ROAD_SIGN = "quest";
    const string NAME_PVP_ROAD_SIGN = "arena";
    const string NAME_ASSIST_ROAD_SIGN = "assist";
    const string NAME_DUEL_ROAD_SIGN = "duel";
    const string NAME_TRAIN_ROAD_SIGN = "training";

    /// <summary>
    /// Inclusive range of the numbered "Pos_" anchors in the 3D scene that
    /// RemoveSoldiersInMainScene clears.
    /// </summary>
    public const int START_ROAD_POS = 1;
    public const int END_ROAD_POS = 12;

    /// <summary>
    /// Index into m_BottomButtons. With the add order item1, item6, item3, item0, item4, item5,
    /// BN_Trainer maps to item1, BN_Team to item6, BN_Friend to item3, BN_Ladder to item0,
    /// BN_RankingBoard to item4 and BN_Setting to item5.
    /// </summary>
    private enum ButtonNames
    {
        BN_Trainer,
        BN_Team,
        BN_Friend,
        BN_Ladder,
        BN_RankingBoard,
        BN_Setting,
        BN_Max
    }

    private static byte urltype = 1;

    /// <summary>
    /// One-time setup: resolves widgets by hierarchy path, sets static labels, binds click
    /// handlers, lays out the top banner for the screen width, builds the bottom button array and
    /// runs the once-per-session app checks. Any path that is not found throws here.
    /// </summary>
    void Awake()
    {
        road_sign_top = transform.Find("surround/barra").gameObject;
        road_sign_left = transform.Find("surround/PVE").gameObject;
        road_sign_right = transform.Find("surround/PVP").gameObject;
        road_sign_bottom = transform.Find("surround/Trainning").gameObject;
        road_sign_spring = transform.Find("surround/spring").gameObject;
        road_sing_instance = transform.Find("surround/Instance").gameObject;
        road_sing_paiweisai = transform.Find("surround/Alcheamy").gameObject;

        m_grpTopDetail = transform.Find("Top/left_detail").gameObject;
        m_grpTopDetail2 = transform.Find("Top/right_detail").gameObject;
        m_FuBenModel = transform.FindChild("FuBenModel").gameObject;

        m_grpTopDetail.transform.FindChild("Btn_Task/Num").GetComponent<TotemUILabel>().SetText(new TotemString(10000001));
        m_grpTopDetail.transform.FindChild("Btn_Mail/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000006));
        m_notify = transform.FindChild("Top/Notifies");
        // The notice panel stays hidden until DownloadNotifyTex succeeds in loading its texture.
        m_notify.gameObject.SetActive(false);

        transform.FindChild("Right/SocialList/btn_invite/level").GetComponent<TotemUILabel>().SetText(
            new TotemString(10000095));
        transform.FindChild("Right/SocialList/type").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
        // The four "ClickToString" caption labels start hidden; OnToStringClick makes the banner
        // show captions for 3 seconds.
        transform.FindChild("Top/BannerRight/ClickToString/diamondLab_str").GetComponent<TotemUILabel>().gameObject.SetActive(false);
        transform.FindChild("Top/BannerRight/ClickToString/energyLab_str").GetComponent<TotemUILabel>().gameObject.SetActive(false);
        transform.FindChild("Top/BannerRight/ClickToString/goldLab_str").GetComponent<TotemUILabel>().gameObject.SetActive(false);
        transform.FindChild("Top/BannerRight/ClickToString/Lab_str").GetComponent<TotemUILabel>().gameObject.SetActive(false);

        leftTime_lab = transform.FindChild("Top/BannerRight/Honor/TimeLeft").GetComponent<TotemUILabel>();
        leftTime_lab.SetText(new TotemString(string.Empty));
        if (null != m_grpTopDetail2)
        {
            m_grpTopDetail2.transform.FindChild("Btn_Sign/Label").GetComponent<TotemUILabel>().SetText(
                new TotemString(10000409));
        }
        // The Btn_Qualifying slot in the top right group opens the mall; OnEnable shows it when
        // the mall is unlocked, and refrashFreeSummonCount puts the summon count on its sign.
        UIEventListener.Get(transform.Find("Top/right_detail/Btn_Qualifying").gameObject).onClick =
           new UIEventListener.VoidDelegate(OnMallScreenClick);
        UIEventListener.Get(transform.FindChild("Top/BannerRight/Honor/Button").gameObject).onClick = 
            new UIEventListener.VoidDelegate(OnBuyStrengthClick);

        UIEventListener.Get(transform.FindChild("Top/BannerRight/Gold/Button").gameObject).onClick =
            new UIEventListener.VoidDelegate(OnBuyGoldClick);
        
        UIEventListener.Get(transform.FindChild("Top/BannerRight/Energy/Button").gameObject).onClick =
            new UIEventListener.VoidDelegate(OnBuyEnergyClick);
        
        // 修改按钮点击，播放粒子特效
        UIEventListener.Get(transform.FindChild("Bottom/Selections/Selection/selectArr/item6/button_normal").gameObject).onClick =
           new UIEventListener.VoidDelegate(OnButtonParticleShowClick);
        UIEventListener.Get(transform.FindChild("Bottom/Selections/Selection/selectArr/item5/button_normal").gameObject).onClick =
           new UIEventListener.VoidDelegate(OnEnterSettingScreenClick);
        UIEventListener.Get(transform.FindChild("Bottom/Selections/Selection/selectArr/item0/button_normal").gameObject).onClick =
           new UIEventListener.VoidDelegate(OnCompoundScreenClick);
        UIEventListener.Get(transform.FindChild("Bottom/Selections/Selection/selectArr/item1/button_normal").gameObject).onClick =
           new UIEventListener.VoidDelegate(OnButtonParticleShowClick);
        UIEventListener.Get(transform.FindChild("Bottom/Selections/Selection/selectArr/item2/button_normal").gameObject).onClick =
           new UIEventListener.VoidDelegate(OnButtonParticleShowClick);
        UIEventListener.Get(transform.FindChild("Bottom/Selections/Selection/selectArr/item3/button_normal").gameObject).onClick =
           new UIEventListener.VoidDelegate(OnButtonParticleShowClick);
        UIEventListener.Get(transform.FindChild("Bottom/Selections/Selection/selectArr/item4/button_normal").gameObject).onClick =
           new UIEventListener.VoidDelegate(OnButtonParticleShowClick);

        // Clicking item3 both plays the particle effect and clears the sticky social sign.
        UIEventListener.Get(transform.FindChild("Bottom/Selections/Selection/selectArr/item3/button_normal").gameObject).onClick +=
            new UIEventListener.VoidDelegate(OnEnterSocialRelationClick);
        transform.FindChild("Bottom/Selections/Selection/selectArr/item1/Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000547));
        transform.FindChild("Bottom/Selections/Selection/selectArr/item6/Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000548));
        transform.FindChild("Bottom/Selections/Selection/selectArr/item3/Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000549));
        transform.FindChild("Bottom/Selections/Selection/selectArr/item0/Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000550));
        transform.FindChild("Bottom/Selections/Selection/selectArr/item4/Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000551));
        transform.FindChild("Bottom/Selections/Selection/selectArr/item5/Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000552));
        transform.Find("FuBenModel/Card1/button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000812));
        transform.Find("FuBenModel/Card2/button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000813));
        transform.Find("FuBenModel/Card3/button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000814));
        transform.Find("FuBenModel/Card1/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000815));
        transform.Find("FuBenModel/Card2/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000816));
        transform.Find("FuBenModel/Card3/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000817));
        transform.Find("FuBenModel/Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000166));

        transform.Find("Top/right_detail/Btn_Activity/Label").GetComponent<TotemUILabel>().SetText(
            new TotemString(10001101));

        UIEventListener.Get(transform.Find("surround/Instance").gameObject).onClick = OnFuBenClick;
        UIEventListener.Get(transform.Find("FuBenModel/Card1/button").gameObject).onClick = OnEliteFuBenClick;
        UIEventListener.Get(transform.Find("FuBenModel/Card2/button").gameObject).onClick = OnBountyFuBenClick;
        UIEventListener.Get(transform.Find("FuBenModel/Card3/button").gameObject).onClick = OnHeroFuBenClick;
        UIEventListener.Get(transform.Find("FuBenModel/Close").gameObject).onClick = OnFuBenCloseClick;
        UIEventListener.Get(transform.Find("Top/right_detail/Btn_Activity").gameObject).onClick = OnActivityIconClick;
        UIEventListener.Get(transform.FindChild("Top/Notifies/Btn_Close").gameObject).onClick +=
            OnCloseNotifyTexClick;

        Transform txt_diamond = transform.FindChild("Top/BannerRight/ClickToString/diamondLab_str");
        Transform txt_energy = transform.FindChild("Top/BannerRight/ClickToString/energyLab_str");
        Transform txt_gold = transform.FindChild("Top/BannerRight/ClickToString/goldLab_str");
        Transform txt_honer = transform.FindChild("Top/BannerRight/ClickToString/Lab_str");
        txt_diamond.GetComponent<TotemUILabel>().SetText(new TotemString(10000158));
        txt_energy.GetComponent<TotemUILabel>().SetText(new TotemString(10000162));
        txt_gold.GetComponent<TotemUILabel>().SetText(new TotemString(10000157));
        txt_honer.GetComponent<TotemUILabel>().SetText(new TotemString(10000470));
        UIEventListener.Get(transform.FindChild("Top/BannerRight/ClickToString/Click").gameObject).onClick = OnToStringClick;

        // When the UI scale is not 1, the header is stretched to the screen width and the four
        // currency panels are spaced from right to left. Example: width 1280 and a diamond sprite
        // 100 wide give width_gap = (1280 - 330 - 4*150 - 100) / 3 ≈ 83.3, so each panel sits 150
        // + 83.3 units left of the one before it.
        float scale = uiAttachment.Instance.NGUI_GetScreenScaleCoefficient(Screen.width);
        if (scale != 1)
        {
            UISlicedSprite bg1 = transform.Find("Top/headBanner").GetComponent<UISlicedSprite>();
            bg1.transform.localScale = new Vector3(Screen.width * scale, bg1.transform.localScale.y, bg1.transform.localScale.z);
            Transform spriteDiamond = transform.FindChild("Top/BannerRight/Diamond/Button/Background");
            float x_diamond = spriteDiamond.localPosition.x;
            float width_diamondSprite = spriteDiamond.localScale.x;
            int count =4;
            int widthGold = 330;
            int gap = 150;
            float width_gap = (Screen.width - widthGold - (gap * count) - width_diamondSprite) / (count - 1);

            Transform panelHonor = transform.FindChild("Top/BannerRight/Honor");
            Transform panelEnergy = transform.FindChild("Top/BannerRight/Energy");
            Transform panelGold = transform.FindChild("Top/BannerRight/Gold");
            Transform panelDiamond = transform.FindChild("Top/BannerRight/Diamond");

            Vector3 v3 = panelDiamond.localPosition;
            // gap is an int, so -gap / 2 uses integer division (-75). The diamond panel moves left
            // by half its sprite width plus half a gap.
            v3.x = x_diamond + (-width_diamondSprite / 2) + (-gap / 2);
            panelDiamond.localPosition = v3;

            v3.x = panelDiamond.localPosition.x - gap - width_gap;
            panelGold.localPosition = v3;

            v3.x = panelGold.localPosition.x - gap - width_gap;
            panelEnergy.localPosition = v3;

            v3.x = panelEnergy.localPosition.x - gap - width_gap;
            panelHonor.localPosition = v3;
        }
        // Runs after the layout so that the caption labels land on the value labels' new
        // positions.
        txt_diamond.position = transform.FindChild("Top/BannerRight/Diamond/diamondLab").position;
        txt_energy.position = transform.FindChild("Top/BannerRight/Energy/energyLab").position;
        txt_gold.position = transform.FindChild("Top/BannerRight/Gold/goldLab").position;
        txt_honer.position = transform.FindChild("Top/BannerRight/Honor/Lab").position;

        // Sign day counts are cached in uiAttachment, where refrashSignCount compares them.
        uiAttachment.Instance.curSignDays = PNet.pNet.Instance.GetLocalPlayer().GetSignDay();
        uiAttachment.Instance.totalSignDays = PNet.pNet.Instance.GetSignTimes();

        InitButtonArr();

        // The package and application checks and their alert run only once per session; the
        // hasAlert flag in uiAttachment survives across instances of this screen.
        if (!uiAttachment.Instance.hasAlert)
        {
            VersionManager.Instance.CheckMODApps(GlobalDef.ALERT_PACKAGES, true, false);
            VersionManager.Instance.CheckMODApps(GlobalDef.ALERT_APPLICATIONS,false, false);
            VersionManager.Instance.CheckMODApps(GlobalDef.MOD_PACKAGES, true, true);
            VersionManager.Instance.CheckMODApps(GlobalDef.MOD_APPLICATIONS, false, true);
            VersionManager.Instance.DoShowAlert();
            uiAttachment.Instance.hasAlert = true;
        }

        uiChatBoxMgr.Instance.SendGetChatMsgs();
    }

    /// <summary>
    /// Builds the grayscale atlas and the bottom button list, lays the buttons out and applies
    /// module visibility. If the atlas resource is missing, m_grayButtonAtlas stays null and the
    /// gray sprites receive a null atlas.
    /// </summary>
    void InitButtonArr()
    {
        GameObject grayAtlasObject = Resources.Load("MainUIActiveCellAtlas_ch") as GameObject;
        if (null != grayAtlasObject)
        {
            UIAtlas originGrayAtlas = grayAtlasObject.GetComponent<UIAtlas>();
            // The atlas and its material are both copies, so switching to the grayscale shader
            // leaves the shared atlas used by the normal buttons untouched.
            m_grayButtonAtlas = Instantiate(originGrayAtlas) as UIAtlas;
            m_grayButtonAtlas.name = "grayButtonAtlas";

            Material mtl = Instantiate(originGrayAtlas.spriteMaterial) as Material;
            mtl.name = "GrayMat";
            mtl.shader = Shader.Find("Totem/GrayScale");

            m_grayButtonAtlas.spriteMaterial = mtl;
        }

        m_BottomButtons.Clear();

        // This order defines the ButtonNames indices; changing it remaps which item each
        // SetButtonState call affects.
        AddButtontoArr(1);
        AddButtontoArr(6);
        AddButtontoArr(3);
        AddButtontoArr(0);
        AddButtontoArr(4);
        AddButtontoArr(5);

        ResetButtonPosition();
        ResetButtonGray();

        SetHideConfig(); // 设置屏蔽模块按钮
    }

    /// <summary>
    /// Sets the current level and map and starts a single-player instance game. If the config maps
    /// the pair to a positive map id, that id is used as the level; otherwise a random usable
    /// template with m_iMaxPlayer == 2 is picked.
    /// </summary>
    void startFuben(int ilevel, int ilandid)
    {
        GameController.Instance.LocalPlayer.CurrentLevelId = ilevel;
        GameController.Instance.LocalPlayer.CurrentMapId = ilandid;

        HiccupPlayer localPlayer = GameController.Instance.LocalPlayer;

        int levelId = 0;
        int mapId = GameConf.Instance.GetMapIDByFuBenLevelID(localPlayer.CurrentMapId, localPlayer.CurrentLevelId);

        if (mapId > 0)
        {
            levelId = mapId;
        }
        else
        {
            List<int> levelIdList = new List<int>();

            foreach (var level in GameConf.Instance.ConfLevelTemplates)
            {
                if (level.m_isCanUsing && level.m_iMaxPlayer == 2)
                {
                    levelIdList.Add(level.m_iLeveID);
                }
            }
            // Random.Range with int arguments excludes the upper bound, so the index is always
            // within the list when it is not empty.
            int index = UnityEngine.Random.Range(0, levelIdList.Count);
            levelId = levelIdList[index];
        }
        // The game mode must be set before PreparePlayers and PreStartGame, which run with it.
        GameController.Instance.gamePlayMode = GamePlayMode.eGPM_FuBen;

        GameController.Instance.CurGameMode = GameMode.eGM_SinglePlayer;
        GameController.Instance.PreparePlayers(levelId);

        HLog.LogWarning("~~~~ PVECallBack startGame ---- current energy " + localPlayer.PNetPlayer.GetPower());
        uiAttachment.Instance.PreStartGame(true);
    }

    /// <summary>
    /// Adds the item's object, or null when the path is missing, so that later entries keep their
    /// ButtonNames index.
    /// </summary>
    void AddButtontoArr(int index)
    {
        string tempTitle = "Bottom/Selections/Selection/selectArr/item";
        string btTitle = tempTitle + index.ToString();
        Transform tf = transform.FindChild(btTitle);
        if (tf != null)
        {
            m_BottomButtons.Add(tf.gameObject);
        }
        else
        {
            m_BottomButtons.Add(null);
        }
    }

    /// <summary>
    /// Places the items left to right at x = -205 + i * 124; for example i = 3 gives 167. Null
    /// slots are skipped but still take up a position.
    /// </summary>
    void ResetButtonPosition()
    {
        float BEGINPOS_X = -205f;
        float NEXTPOS_X = 124f;

        for (int i = 0; i < m_BottomButtons.Count; i++)
        {
            if (m_BottomButtons[i] != null)
            {
                m_BottomButtons[i].transform.localPosition = new Vector3(BEGINPOS_X + i * NEXTPOS_X, 0, 0);

                m_BottomButtons[i].transform.FindChild("button_normal/button_normal").GetComponent<UISprite>().MakePixelPerfect();
            }

        }
    }

    /// <summary>
    /// Points every item's gray sprite at the grayscale atlas copy and resizes it to its sprite.
    /// </summary>
    void ResetButtonGray()
    {
        for (int i = 0; i < m_BottomButtons.Count; i++)
        {
            if (m_BottomButtons[i] != null)
            {
                Transform grayButton = m_BottomButtons[i].transform.FindChild("button_gray");
                if (grayButton != null)
                {
                    UISprite spr = grayButton.GetComponent<UISprite>();
                    spr.atlas = m_grayButtonAtlas;
                    spr.MakePixelPerfect();
                }
            }
        }
    }

    /// <summary>
    /// Finds the tent in the 3D scene, starts the delay coroutine and binds the header and activity
    /// buttons. A device token is sent later, by Update.
    /// </summary>
    void Start()
    {
        RefreshRenderSetting();
        if (m_3d_main_scene != null)
        {
            // This path must exist under the scene root, or Start throws before any handlers below
            // are bound.
            m_3d_tent = m_3d_main_scene.transform.FindChild("Home").FindChild("zjm").FindChild("zjm_zhangpeng_G").gameObject;
            StartCoroutine("StartToLoadPrefab");
            myAnimation = m_3d_tent.GetComponent<Animation>();
        }

        UIEventListener.Get(transform.FindChild("Top/BannerLeft/HeadInfo/flag_blue").gameObject).onClick =
            OnPlayerHeadClick;

        UIEventListener.Get(transform.FindChild("Top/right_detail/ActivityButton").gameObject).onClick =
            OnActivityClick;
        UIEventListener.Get(transform.FindChild("Top/right_detail/ActivityButton/ActivityNetBack").gameObject).onClick
            = OnActivityClick;

        transform.FindChild("Top/right_detail/ActivityButton/Label").GetComponent<TotemUILabel>().SetText(
            new TotemString(10000044, Color.yellow));

        // The registration method has an empty body; the token itself is sent from Update once
        // uiAttachment.DeviceToken is non-empty.
        if (!uiAttachment.Instance.has_send_token)
        {
            RegisterForRemoteNotificationTypesInMainUI();
        }

        // Passes the current server's id and name to the platform SDK when
        // uiAttachment.SetExtraBundle is set.
        if (uiAttachment.SetExtraBundle)
        {
            ServerListInfo curServerInfo = uiAttachment.Instance.CurServerInfo;
            Prironor.SetExtraBundle(curServerInfo.server_id.ToString(), uiAttachment.Instance.CurServerInfo.server_name);
        }
    }

    /// <summary>
    /// Shows the inspector-assigned player info panel.
    /// </summary>
    public void OnPlayerHeadClick(GameObject go)
    {
        if (m_player_info == null)
        {
            HLog.LogError("4444 : m_player_info is null,Please value it in inspector");
            return;
        }

        m_player_info.SetActive(true);
    }

    /// <summary>
    /// Swaps this screen for the activity screen when the module is unlocked; otherwise it shows
    /// the unlock condition. It does nothing if RootScript or its activity screen is missing.
    /// </summary>
    public void OnActivityIconClick(GameObject go)
    {
        if (RootScript.Instance != null)
        {
            GameObject m_ActivityScreen = RootScript.Instance.ActivityScreen;
            if (m_ActivityScreen != null)
            {
                if (UnlockMoudleManager.Instance.IsActivityUnlock())
                {
                    m_ActivityScreen.SetActive(true);
                    gameObject.SetActive(false);
                }
                else
                {
                    uiAttachment.Instance.ShowUnlockCondition(eGameSystemType.eGST_Activity,
                        eGameMoudleType.eGMT_Activity);
                }
            }
        }
    }

    /// <summary>
    /// Shows the activity button only when the module is unlocked; when it is locked, its halo is
    /// hidden as well.
    /// </summary>
    public void IsShowActivityIcon()
    {
        if (UnlockMoudleManager.Instance.IsActivityUnlock())
        {
            transform.Find("Top/right_detail/Btn_Activity").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("Top/right_detail/Btn_Activity").gameObject.SetActive(false);
            transform.Find("Top/right_detail/Halo_Activity").gameObject.SetActive(false);
        }
    }

    private void onclickhead(GameObject go)
    {
        HLog.LogWarning("You had clicked the collide!!");
    }

    /// <summary>
    /// Sets a fixed warm ambient light, RGB (46, 45, 39) out of 255. Start and OnEnable both call
    /// it, so the scene lighting is set again every time the screen is shown.
    /// </summary>
    public void RefreshRenderSetting()
    {
        RenderSettings.ambientLight = new Color(46f/255, 45f/255, 39f/255, 255f/255);
    }

    private void RegisterForRemoteNotificationTypesInMainUI()
    {
    }

    private void UnregisterForRemoteNotificationsInMainUI()
    {
    }

    /// <summary>
    /// Runs on every show: updates chat tips and resource unloading, installs the network callback,
    /// refreshes the 3D scene and entrance signs, sends server requests, applies module and button
    /// states and starts the periodic coroutines. The order matters: ChangeHomeScene and
    /// OnEnableEachTips read the road signs found in Awake.
    /// </summary>
    void OnEnable()
    {
        if (uiChatBoxMgr.Instance.m_bNotice)
        {
            ChatTips(true);
        }
        else
        {
            ChatTips(false);
        }
        ResManager.Instance.SetUnloadWorkMode(eUnloadWorkMode.TimeOut);
        BehaviourMgr.Instance.AutoAddTimePieces = true;

        if (null != RootScript.Instance)
        {
            RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.MAINUI_SCREEN;
        }

        // First enable: creates the callback, asks for player info and creates the soldier models.
        // Later enables reuse the callback and create models only when the player is at home.
        if (m_callback == null)
        {
            m_callback = new MainUIScreenCallback(this);

            m_callback.GetPlayerInfo();

            MainUISoldierController.Instance.CreateModels();
        }
        else
        {
            PNet.pNet.Instance.SetCallback(m_callback);

            if (GameController.Instance.IsAtHome)
            {
                MainUISoldierController.Instance.CreateModels();
            }

        }

        PlayMainBGMusic();
        InitEntranceTips();

        // The sentinels go back to -1 so that the mail, quest and sign refreshers re-apply their
        // halos and animations after the screen comes back. OnDisable stops the repeating task
        // animation.
        nCompleteCount = -1;
        canSign = -1;
        // Publishes this instance through the static Instance each time the screen is shown.
        m_instance = this;
        m_aniList.Clear();
        m_aniList.Add("Idle");
        m_aniList.Add("Idle");
        m_aniList.Add("Idle");
        m_aniList.Add("Idle");
        m_aniList.Add("Idle");
        m_aniList.Add("Idle");
        m_aniList.Add("Idle_1");
        m_aniList.Add("Idle_2");
        m_aniList.Add("Skill");
        m_aniList.Add("Skill");

        RefreshRenderSetting();

        ChangeHomeScene();
        unReadNum = -1;

        //player vitAct
        if (uiAttachment.Instance.Vitacts.Count == 0)
        {
            if (m_grpTopDetail2 != null)
            {
                m_grpTopDetail2.transform.Find("Halo_Activity").gameObject.SetActive(false);
            }
            PNet.pNet.Instance.SendVitActRequest();
        }

        curChallengeTime = GameController.Instance.LocalPlayer.PNetPlayer.GetCurLeftChallengeCount();
        

        // In the Windows editor the mall button is shown even when the mall is locked.
        if (UnlockMoudleManager.Instance.isMallUnlock() || Application.platform == RuntimePlatform.WindowsEditor)
        {
            transform.Find("Top/right_detail/Btn_Qualifying").gameObject.SetActive(true); // remove forever, replace with MALL
            transform.Find("Top/right_detail/Btn_Qualifying/Num").GetComponent<TotemUILabel>().SetText(new TotemString(10000080));
        }
        else
        {
            transform.Find("Top/right_detail/Btn_Qualifying").gameObject.SetActive(false); // remove forever, replace with MALL
        }

        CommonTutorialMgr.instance.PostCommonTutorialAction(eCommonTutorialType.eClickLeftDoor, transform);

        uiMailMgr.Instance.RefreshUnreadMailCount(); // 获取未读邮件数量

        HLog.Log("-----------------------starthere-----------------------------");

        // Destroys the tent's ActiveAnimation component; Update keeps the tent's plain Animation
        // component enabled.
        Destroy(m_3d_tent.GetComponent<ActiveAnimation>());

        m_3d_main_scene.SetActiveRecursively(true);
        tran_terrain = m_3d_main_scene.transform;

        if (tran_terrain.FindChild("Pos_7").childCount > 0 && m_playerAnimation != null)
        {
            m_playerAnimation = tran_terrain.FindChild("Pos_7").GetChild(0).GetComponent<AnimationController>();
        }
        PNet.pNet.Instance.RecruitInfoRequest();

        OnEnableEachTips();

        m_notify.gameObject.SetActive(false);

        // The URL request is sent only on the first open per session; the flag is then cleared.
        if (uiAttachment.Instance.isMainUIOpenedFirst)
        {
            PNet.pNet.Instance.SendUrlRequest(1);
            uiAttachment.Instance.isMainUIOpenedFirst = false;
        }

        // After a battle, players at level 8 or above get the power spring notice 0.6 s later;
        // ShowNotify itself checks the power threshold.
        if (uiAttachment.Instance.isJustAfterBattle)
        {
            if (pNet.Instance.GetLocalPlayer().GetPlayerLevel() >= 8)
            {
                Invoke("ShowNotify", 0.6f);
            }
        }

        m_list_trainers.Clear();
        m_list_trainers.AddRange(GameController.Instance.LocalPlayer.PNetPlayer.GetTrainerInfoList());

        // This is the list that CheckStrengthGetOrNot scans for limit type 7.
        m_limitInfo = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLimitList();

        IsFirstRechargeState();
        IsShowFirstRechargeSign();
        IsShowActivityIcon();

        HLog.Log("-------------- store active show------------------" + uiAttachment.Instance.m_buttonStoreActiveState + "-------" + uiAttachment.Instance.m_buttonPVPActiveState + "-------------" + uiAttachment.Instance.m_buttonChatActiveState);

        // Store and PVP button visibility comes from the flags in uiAttachment that SetHideConfig
        // writes, and a halo is hidden whenever its button is hidden.
        transform.Find("Bottom/Selections/Selection/selectArr/item0/button_normal").gameObject.SetActive(uiAttachment.Instance.m_buttonStoreActiveState);
        transform.Find("Top/BannerRight/Diamond/Button").gameObject.SetActive(uiAttachment.Instance.m_buttonStoreActiveState);
        if (!uiAttachment.Instance.m_buttonStoreActiveState &&
        transform.Find("Bottom/Selections/Selection/selectArr/item0/halo").gameObject.active)
        {
            transform.Find("Bottom/Selections/Selection/selectArr/item0/halo").gameObject.SetActive(false);
        }

        transform.Find("Bottom/Selections/Selection/selectArr/item2/button_normal").gameObject.SetActive(uiAttachment.Instance.m_buttonPVPActiveState);
        if (!uiAttachment.Instance.m_buttonPVPActiveState &&
        transform.Find("Bottom/Selections/Selection/selectArr/item2/halo").gameObject.active)
        {
            transform.Find("Bottom/Selections/Selection/selectArr/item2/halo").gameObject.SetActive(false);
        }

        transform.Find("Bottom/ChatButton").GetComponent<UIButton>().isEnabled = uiAttachment.Instance.m_buttonChatActiveState;
        transform.Find("Bottom/ChatButton/Label").gameObject.SetActive(uiAttachment.Instance.m_buttonChatActiveState);
        // sign 灰名单
        transform.Find("Bottom/Selections/Selection/selectArr/item1/sign").gameObject.SetActive(false);
        transform.Find("Bottom/Selections/Selection/selectArr/item3/sign").gameObject.SetActive(false);
        transform.Find("Bottom/Selections/Selection/selectArr/item7/sign").gameObject.SetActive(false);
        transform.Find("Bottom/Selections/Selection/selectArr/item2/sign").gameObject.SetActive(false);
        transform.Find("Bottom/Selections/Selection/selectArr/item2/halo").gameObject.SetActive(false);
        // The two elite match windows are loaded here, before Update's first refrashPVPSign call
        // reads them.
        start_time = PNet.pNet.Instance.GetEliteMatchStartTime();
        end_time = PNet.pNet.Instance.GetEliteMatchEndTime();
        TutorialPostMessage();
        if (null != LoadingScene.Instance)
        {
            Destroy(LoadingScene.Instance.gameObject);
        }

        // The activity button is refreshed right away and then every 20 seconds while the object
        // stays active.
        StartCoroutine(TrySetActivityState());
        SetActivityState();
        // The gate is looked up by absolute scene path; if it is missing, the pulsing coroutine
        // does not start.
        m_LeftGate = GameObject.Find("TTW/Home/zjm/ZJM_Col/zjm_men_06_col");

        if (m_LeftGate != null)
        {
            StartCoroutine(OnLeftGateUpdate());
        }

        // Runs again on every enable so that module switches received since Awake are applied to
        // the bottom buttons.
        SetHideConfig();

        IsOpenFirstRecharge();

        HLog.LogError("[KV]--------- needShowReachMaxHeroLevelNotify: " + uiAttachment.Instance.needShowReachMaxHeroLevelNotify);
        // The one-shot flag is cleared whether or not the player has reached the max hero level,
        // so the notice is considered only once.
        if (uiAttachment.Instance.needShowReachMaxHeroLevelNotify)
        {
            if (pNet.Instance.GetLocalPlayer().GetPlayerLevel() >= pNet.Instance.GetLocalPlayer().GetMaxHeroLevel())
            {
                Invoke("ShowReachMaxHeroLevelNotify", 1.5f);

            }
            uiAttachment.Instance.needShowReachMaxHeroLevelNotify = false;
        }

        HLog.LogError("111111111111111111111111111111111111111111show float view!" );
        Prironor.ShowFloatView();
    }

    /// <summary>
    /// Sets the localized tip text on the five entrance signs around the hub.
    /// </summary>
    private void InitEntranceTips()
    {
        TotemUILabel pAlcheamyTipsLabel = transform.Find("surround/Alcheamy/Tips").GetComponent<TotemUILabel>();
        pAlcheamyTipsLabel.SetText(new TotemString(10001219));

        TotemUILabel pHomeTipsLabel = transform.Find("surround/barra/Tips").GetComponent<TotemUILabel>();
        pHomeTipsLabel.SetText(new TotemString(10001217));
        
        TotemUILabel pInstanceTipsLabel = transform.Find("surround/Instance/Tips").GetComponent<TotemUILabel>();
        pInstanceTipsLabel.SetText(new TotemString(10001218));

        TotemUILabel pPVETipsLabel = transform.Find("surround/PVE/Tips").GetComponent<TotemUILabel>();
        pPVETipsLabel.SetText(new TotemString(10001215));

        TotemUILabel pSpringTipsLabel = transform.Find("surround/spring/Tips").GetComponent<TotemUILabel>();
        pSpringTipsLabel.SetText(new TotemString(10001216));
    }

    /// <summary>
    /// When the first recharge flag is not set and the current story is 100003, it clears the story
    /// and opens the first top-up popup, so the popup opens once per such story. "View Popup" must
    /// exist in the scene.
    /// </summary>
    private void IsOpenFirstRecharge()
    {
        if (!pNet.Instance.GetLocalPlayer().HasFirstRechargeFlag() && null != GameController.Instance && GameController.Instance.CurrentStory != null && GameController.Instance.CurrentStory.story_id == 100003)
        {
            GameController.Instance.CurrentStory = null;
            GameObject rootObj = GameObject.Find("View Popup");
            GameObject obj = rootObj.transform.Find("FirstTopUp").gameObject;
            if (null != obj)
            {
                obj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// After a 10 s delay, it presses and releases the gate every 0.8 s (a 1.6 s cycle) until the
    /// object is deactivated; OnDisable's StopAllCoroutines also ends it.
    /// </summary>
    IEnumerator OnLeftGateUpdate()
    {
        yield return new WaitForSeconds(10);

        while (gameObject.activeSelf)
        {
            if (m_LeftGate != null)
            {
                m_LeftGate.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            }

            yield return new WaitForSeconds(0.8f);

            if (m_LeftGate != null)
            {
                m_LeftGate.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            }

            yield return new WaitForSeconds(0.8f);
        }
    }

    /// <summary>
    /// Shows the power spring notice when stored power exceeds 80% of the current spring level's
    /// max_storage; for example, with max_storage 100 it needs power above 80.
    /// </summary>
    void ShowNotify()
    {
        PNet.IPNetPlayer localPlayer = GameController.Instance.LocalPlayer.PNetPlayer;
        int level = localPlayer.GetPowerSpringLevel();
        current_spring_template = GameConf.Instance.GetPowerSpringTemplate(level);

        if (PNet.pNet.Instance.GetLocalPlayer().GetPower() > current_spring_template.max_storage * 0.8f)
        {
            HLog.Log("[Harlan] main screen show");
            if (null != NotifyScreen.Instance)
            {
                HLog.Log("[Harlan] notifyscreen is not null");
                // While another popup holds the notify camera, it retries every 0.6 s until the
                // camera is free.
                if (NotifyScreen.Instance.viewCamera.active)
                {
                    HLog.Log("[Harlan] something has display, delay 0.6s to show notify");
                    Invoke("ShowNotify", 0.6f);   // 有可能弹出的东西没有关闭 无论是discount screen或其他 所以要延迟
                }
                else
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(10000631).GetSystemString());
                }
            }
        }
    }

    /// <summary>
    /// Same retry pattern as ShowNotify, with a 1 s interval.
    /// </summary>
    void ShowReachMaxHeroLevelNotify()
    {
        HLog.LogError("[KV]--------- ShowReachMaxHeroLevelNotify");
        if (null != NotifyScreen.Instance)
        {
            if (NotifyScreen.Instance.viewCamera.active)
            {
                HLog.LogError("[KV]--------- ShowReachMaxHeroLevelNotify  delay 1.0s to show notify");
                Invoke("ShowReachMaxHeroLevelNotify", 1f);   // 有可能弹出的东西没有关闭 无论是discount screen或其他 所以要延迟
            }
            else
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(10001386).GetSystemString());
            }
        }
    }

    /// <summary>
    /// Opens the announcement at most once per local calendar day per player. The PlayerPrefs key
    /// includes the player id, and the stored value is today's short date string.
    /// </summary>
    void ShowAnnouncement()
    {
        string announce_open_one_time_everyday = "announce_open_one_time_everyday" + pNet.Instance.GetLocalPlayer().GetPlayerId();
        string date_now = System.DateTime.Now.ToString("d");
        if (!PlayerPrefs.HasKey(announce_open_one_time_everyday) || date_now != PlayerPrefs.GetString(announce_open_one_time_everyday))  // 标记是否每日打开一次 每日公告
        {
            RootScript.Instance.m_AnnouncementScreen.SetActive(true);
            PlayerPrefs.SetString(announce_open_one_time_everyday, date_now);
        }
    }

    /// <summary>
    /// Hides the notice and starts the texture download only when the configured URL is non-blank
    /// and contains an http or https scheme; otherwise nothing is shown.
    /// </summary>
    void ShowNotifyTex()
    {
        
        if (uiAttachment.Instance.NotifyTexURL != null)
        {
            HLog.Log("here show notify tex");
            Transform _net_tex = transform.FindChild("Top/Notifies/NotifyTex");
            m_notify.gameObject.SetActive(false);
            UITexture _texture = _net_tex.GetComponent<UITexture>();
            // The texture gets an unlit transparent material if it has none, so the downloaded
            // image can be assigned to it.
            if (null == _texture.material)
            {
                _texture.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            }
            string url = "http://ww3.sinaimg.cn/mw600/8a24ffbbjw1dyc5l2u0guj.jpg";
            if (uiAttachment.Instance.NotifyTexURL.Trim() != string.Empty)
            {
                if (uiAttachment.Instance.NotifyTexURL.IndexOf("http://", StringComparison.OrdinalIgnoreCase) < 0 &&
                     uiAttachment.Instance.NotifyTexURL.IndexOf("https://", StringComparison.OrdinalIgnoreCase) < 0)
                {
                    HLog.Log("show nothing");
                }
                else
                {
                    url = uiAttachment.Instance.NotifyTexURL;
                    StartCoroutine(DownloadNotifyTex(url));
                }
            }
            else
            {
                HLog.Log("show nothing");
            }
            
           
        }
    }

    /// <summary>
    /// Downloads the notice image, assigns it to the texture and shows the notice panel only on
    /// success. In both paths the WWW object is disposed afterwards.
    /// </summary>
    IEnumerator DownloadNotifyTex(string url)
    {
        string _url = HttpWebResponseUtility.DealUrl(url);
        WWW www = new WWW(WWW.UnEscapeURL(_url));

        yield return www;
        // A download with an error is not applied, even though the texture is non-null.
        if (www.isDone && string.IsNullOrEmpty(www.error) && www.texture != null)
        {
            if (!string.IsNullOrEmpty(www.error))
            {
                HLog.LogWarning(www.error);
                if (uiAttachment.Instance.isMainUIOpenedFirst)
                {
                    HLog.Log("show nothing");
                }
            }
            Transform _netTex = transform.FindChild("Top/Notifies/NotifyTex");
            UITexture _texture = _netTex.GetComponent<UITexture>();
            _texture.material.mainTexture = www.texture;
            _texture.mainTexture = www.texture;
            _texture.MakePixelPerfect();
            m_notify.gameObject.SetActive(true);
            HLog.Log("netpicbutton scale：" + _netTex.localScale.ToString());
            HLog.Log("netpicbutton boxsize：" + _netTex.GetComponent<BoxCollider>().size.ToString());
            // The collider size is set to 1 on every axis after the texture is sized
            // pixel-perfect, so the collider follows the texture's transform scale.
            _netTex.GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);
            HLog.Log("download success");
        }
        else
        {
            if (uiAttachment.Instance.isMainUIOpenedFirst)
            {
                HLog.Log("show nothing");
            }
        }
        www.Dispose();
        
    }

    /// <summary>
    /// Set while DownloadTex runs; SetActivityState returns immediately during that time, so the
    /// timer cannot start a second download.
    /// </summary>
    bool bDownloadingTexture = false;

    /// <summary>
    /// Re-evaluates the activity button every 20 seconds; StopAllCoroutines in OnDisable ends the
    /// loop.
    /// </summary>
    IEnumerator TrySetActivityState()
    {
        while (gameObject.activeSelf)
        {
            yield return new WaitForSeconds(20);
            SetActivityState();
        }
    }

    /// <summary>
    /// Hides both activity buttons, then shows the plain button if an activity is chosen. When that
    /// activity has a target URL and a .png or .jpg image URL, the image button replaces the plain
    /// one, either from the cached texture or after a download.
    /// </summary>
    void SetActivityState()
    {
        if (bDownloadingTexture)
        {
            return;
        }

        GameObject normalBtn = transform.FindChild("Top/right_detail/ActivityButton").gameObject;
        Transform netbutton = transform.FindChild("Top/right_detail/ActivityNetButton");
        netbutton.gameObject.SetActive(false);
        normalBtn.SetActive(false);
        if (GetBiggestAct(out curOutputActivity))
        {
            HLog.Log("SetActivityState act set : " + curOutputActivity.TargetURL);
            normalBtn.SetActive(true);
            if ((curOutputActivity.TargetURL != null) && (curOutputActivity.TargetURL.Length > 0))
            {
                //运维提醒客户端不要使用httpreq，所以这里做个滤补，第一是http或https开头，第二是jpg或png结尾。
                if (curOutputActivity.TargetURL.IndexOf("http://", StringComparison.OrdinalIgnoreCase) < 0 &&
                    curOutputActivity.TargetURL.IndexOf("https://", StringComparison.OrdinalIgnoreCase) < 0)
                {
                    curOutputActivity.TargetURL = curOutputActivity.TargetURL.Insert(0, "https://");
                }

                string turl = curOutputActivity.ImageURL;
                // Any image URL that does not end in .png or .jpg (in any case) stops here and
                // leaves the plain button showing.
                if (!turl.EndsWith(".png", StringComparison.OrdinalIgnoreCase) && !turl.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase))
                {
                    HLog.Log("wrong image url: " + curOutputActivity.ImageURL);
                    return;
                }

                HLog.Log("try download image url: " + curOutputActivity.ImageURL);

                UITexture _texture = netbutton.GetComponent<UITexture>();
                UIEventListener.Get(netbutton.gameObject).onClick = OnActivityClick;
                if (null == _texture.material)
                {
                    _texture.material = new Material(Shader.Find("Unlit/Transparent Colored"));
                }

                // The texture cached in uiAttachment is reused when it was downloaded from the
                // same image URL; otherwise the old texture is destroyed and the new URL is
                // recorded before the download starts.
                if (uiAttachment.Instance.m_ActivityPic != null &&
                    uiAttachment.Instance.m_TexUrl == turl)
                {
                    _texture.material.mainTexture = uiAttachment.Instance.m_ActivityPic;
                    _texture.mainTexture = uiAttachment.Instance.m_ActivityPic;
                    normalBtn.SetActive(false);
                    netbutton.gameObject.SetActive(true);
                }
                else
                {
                    if (uiAttachment.Instance.m_ActivityPic != null)
                    {
                        Destroy(uiAttachment.Instance.m_ActivityPic);
                    }
                    uiAttachment.Instance.m_ActivityPic = null;
                    uiAttachment.Instance.m_TexUrl = turl;
                    StartCoroutine(DownloadTex(turl));
                }
            }
        }
    }

    /// <summary>
    /// Picks the running activity with the highest priority. Only if none is running does it take
    /// the highest-priority one that starts within the next 2 hours. Ties keep the earlier entry,
    /// since the comparison is strict.
    /// </summary>
    bool GetBiggestAct(out OutputActivity outact)
    {
        List<OutputActivity> outacts = pNet.Instance.GetOutputActivities();
        // Server time is seconds since the Unix epoch, added to the epoch converted to local time;
        // 3600 seconds, for example, gives one hour past that base.
        DateTime dtZeroTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        int serverTime = GameController.Instance.GetCurrentGatewayServerTime();
        TimeSpan timeSpan = new TimeSpan((long)serverTime * 10000000L);
        DateTime dtt = dtZeroTime + timeSpan;
        HLog.Log("gateway time:" + dtt.ToString());
        OutputActivity retAct = new OutputActivity();
        bool optedact = false;
        bool logoptedAct = false;
        foreach (var outputActivity in outacts)
        {
            TimeSpan bspan = dtt - outputActivity.start;
            TimeSpan cspan = outputActivity.end - dtt;

            // An activity counts as running when start <= now <= end, so now == start falls in
            // this branch. Example: at 10:00, A (09:00–12:00) is running, while B (11:00–13:00)
            // starts within 2 hours and is used only if nothing is running.
            if (bspan.TotalHours >= 0 && cspan.TotalHours >= 0)
            {
                if (!optedact)
                {
                    retAct = outputActivity;
                    optedact = true;
                }
                else
                {
                    if (retAct.priority < outputActivity.priority)
                    {
                        retAct = outputActivity;
                    }
                }
            }
            else
                if (bspan.TotalHours <= 0 && bspan.TotalHours >= -2 && !optedact)
                {
                    if (!logoptedAct)
                    {
                        logoptedAct = true;
                        retAct = outputActivity;
                    }
                    else
                    {
                        if (retAct.priority < outputActivity.priority)
                        {
                            retAct = outputActivity;
                        }
                    }
                }
        }
        HLog.Log("SetActivityState act count: " + outacts.Count);
        if (optedact || logoptedAct)
        {
            outact = retAct;
            return true;
        }
        else
        {
            outact = new OutputActivity();
            return false;
        }
    }

    /// <summary>
    /// Activity chosen by the latest SetActivityState; OnActivityClick opens its TargetURL.
    /// </summary>
    public OutputActivity curOutputActivity = new OutputActivity();

    /// <summary>
    /// Downloads an activity image while bDownloadingTexture is set. On success it caches the
    /// texture in uiAttachment and swaps in the image button. The flag is cleared after the WWW
    /// object is disposed.
    /// </summary>
    IEnumerator DownloadTex(string url)
    {
        string _url = HttpWebResponseUtility.DealUrl(url);
        bDownloadingTexture = true;
        WWW www = new WWW(WWW.UnEscapeURL(_url));

        yield return www;

        if (www.isDone && string.IsNullOrEmpty(www.error) && www.texture != null)
        {
            if (!string.IsNullOrEmpty(www.error))
            {
                HLog.LogWarning(www.error);
            }

            uiAttachment.Instance.m_ActivityPic = www.texture;

            Transform _netbutton = transform.FindChild("Top/right_detail/ActivityNetButton");
            UITexture _texture = _netbutton.GetComponent<UITexture>();
            _texture.material.mainTexture = www.texture;
            _texture.mainTexture = www.texture;
            GameObject _button = transform.FindChild("Top/right_detail/ActivityButton").gameObject;
            _button.SetActive(false);
            _netbutton.gameObject.SetActive(true);
            HLog.Log("netpicbutton scale：" + _netbutton.localScale.ToString());
            HLog.Log("netpicbutton boxsize：" + _netbutton.GetComponent<BoxCollider>().size.ToString());
            _netbutton.GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
            HLog.Log("download success");
        }
        else if (!string.IsNullOrEmpty(www.error))
        {
            HLog.LogWarning(www.error);
        }

        www.Dispose();

        bDownloadingTexture = false;
    }

    /// <summary>
    /// Opens the announcement popup under "View Popup_2" on the given URL with a localized title;
    /// if the popup or its component is missing, it does nothing.
    /// </summary>
    public void ShowURL(string _url)
    {
        GameObject rootObj = GameObject.Find("View Popup_2");
        if (rootObj != null)
        {
            GameObject obj = rootObj.transform.FindChild("AndroidAnnoucement").gameObject;
            if (obj)
            {
                obj.SetActive(true);
                AndroidAnnouncementPop pop = obj.GetComponent<AndroidAnnouncementPop>();
                if (pop != null)
                {
                    pop.ShowURL(_url, new TotemString(10000643).GetSystemString());
                }
            }
        }
    }

    /// <summary>
    /// Both activity buttons and the image button route here; each opens the target URL of the
    /// current activity.
    /// </summary>
    void OnActivityClick(GameObject _obj)
    {
        if (_obj != null)
        {
            HLog.Log("ActivityClick by " + _obj.name);
        }

        ShowURL(curOutputActivity.TargetURL);

    }

    /// <summary>
    /// Starts the tutorial manager and posts the main screen quest tutorial event.
    /// </summary>
    public void TutorialPostMessage()
    {
        HLog.Log("~~~~~`-TutorialPostMessage-~~~");
        int tutorialId = ((int)TutorialScreenType.TSCR_MainUIScreenQuest);
        NewTutorialManager.Instance.StartTutorial();
        PostMessage(new TutorialScreenEvent(tutorialId));
    }

    /// <summary>
    /// Refreshes the entrance signs: the spring sign shows only when power equals max_storage
    /// exactly, and the ranking and instance entrances follow their unlock state. It also fills the
    /// unlockable soldier count once.
    /// </summary>
    public void OnEnableEachTips()
    {
        GameObject sign = transform.FindChild("surround/spring/sign").gameObject;

        if (!m_hasCalculatePowerSpring)
        {
            GameController.Instance.NewCanUnlockSoldierCount = GetAllUnsealedSoldierID();
        }

        if (UnlockMoudleManager.Instance.isSpringUnlock())
        {
            PNet.IPNetPlayer localPlayer = GameController.Instance.LocalPlayer.PNetPlayer;
            int level = localPlayer.GetPowerSpringLevel();
            PowerSpringTemplate template = GameConf.Instance.GetPowerSpringTemplate(level);
            int power = localPlayer.GetPower();
            if (power.Equals(template.max_storage))
            {
                sign.SetActive(true);
            }
            else
            {
                sign.SetActive(false);
            }
        }
        else
        {
            sign.SetActive(false);
        }
        if (UnlockMoudleManager.Instance.isQualifyingUnlock())
        {
            road_sing_paiweisai.SetActive(true);
            
            Transform pQualifyingSignTransform = transform.FindChild("surround/Alcheamy");
            if (pQualifyingSignTransform != null)
            {
                if (GameController.Instance.LocalPlayer.PNetPlayer.GetCanGetQualifyingReward())
                {
                    pQualifyingSignTransform.FindChild("sign").gameObject.SetActive(true);
                    // The ranking entrance shows a "!" sign while a reward can be claimed.
                    pQualifyingSignTransform.FindChild("sign/Label").GetComponent<TotemUILabel>().SetText(new TotemString("!"));
                }
                else
                {
                    pQualifyingSignTransform.transform.FindChild("sign").gameObject.SetActive(false);
                }
            }
        }
        else
        {
            road_sing_paiweisai.SetActive(false);
        }
        if (UnlockMoudleManager.Instance.IsInstacneUnlock())
        {
            road_sing_instance.SetActive(true);
        }
        else
        {
            road_sing_instance.SetActive(false);
        }

    }

    /// <summary>
    /// Counts the unlockable soldier templates the player does not own, each counted once, whose
    /// honor_unlock_value is at most the power spring level. Example: with owned {1, 2}, templates
    /// {1, 3, 3, 4}, values 3→2 and 4→5 and level 3, only template 3 counts, giving 1.
    /// </summary>
    int GetAllUnsealedSoldierID()
    {
        Dictionary<int, SoldierAttribute> soliders = GameController.Instance.LocalPlayer.Soldiers;
        List<int> haveSoliders = new List<int>();
        List<SoldierBaseAttributeTemplate> unSealedSoliders = new List<SoldierBaseAttributeTemplate>();
        int canUnlockCount = 0;

        int level = GameController.Instance.LocalPlayer.PNetPlayer.GetPowerSpringLevel();

        foreach (SoldierAttribute sa in soliders.Values)
        {
            haveSoliders.Add(sa.base_attribute.ID);
        }

        foreach (SoldierBaseAttributeTemplate t in GameConf.Instance.m_listUnlockSoldier)
        {
            if (t != null && !haveSoliders.Contains(t.ID) && !unSealedSoliders.Contains(t))
            {
                unSealedSoliders.Add(t);

                if (t.honor_unlock_value <= level)
                {
                    canUnlockCount++;
                }
            }
        }
        m_hasCalculatePowerSpring = true;
        return canUnlockCount;
    }

    /// <summary>
    /// Cancels the task animation, stops every coroutine of this component, pauses soldier
    /// creation, clears the after-battle flag, closes any jump screen and fades out the music.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke("playTaskAni");
        StopAllCoroutines();

        MainUISoldierController.Instance.PauseSoldierCreate();
        uiAttachment.Instance.isJustAfterBattle = false;

        if (JumpScreenPop.Instance != null)
        {
            JumpScreenPop.Instance.CloseJumpScreen();
        }

        EndBGMusic();
    }

    /// <summary>
    /// Destroys the grayscale atlas copy, clears the static instance and asks Unity to unload
    /// assets that are no longer referenced.
    /// </summary>
    private void OnDestroy()
    {
        if (m_grayButtonAtlas != null)
        {
            Destroy(m_grayButtonAtlas);
            m_grayButtonAtlas = null;
        }

        m_instance = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Per-frame polling: tutorial hand visibility, the first recharge button, the tent and player
    /// animations, the one-time device token send, the strength countdown, every sign refresher and
    /// the throttled activity halo.
    /// </summary>
    void Update()
    {
        Transform hand = transform.Find("surround/Hand(Clone)");
        if (hand != null)
        {
            if (m_FuBenModel.activeSelf)
            {
                hand.gameObject.SetActive(false);
            }
            else
            {
                hand.gameObject.SetActive(true);
            }

        }

        IsFirstRechargeState(); // refrash FirstRecharge state

        if (myAnimation != null && !myAnimation.enabled)
        {
            myAnimation.enabled = true;
        }


        if (m_playerAnimation != null)
        {
            // When the current clip ends, it cross-fades to a random pick from the weighted pool,
            // so the character keeps cycling idles and skills.
            if (!m_playerAnimation.IsPlaying(m_curPlayName) && m_aniList.Count > 0)
            {
                int rTemp = UnityEngine.Random.Range(0, m_aniList.Count);
                m_curPlayName = m_aniList[rTemp];
                m_playerAnimation.CrossFade(m_curPlayName);
            }
        }
        // The token is sent at most once: has_send_token is set before the request and is never
        // cleared here.
        if (!uiAttachment.Instance.has_send_token)
        {
            string device_token = uiAttachment.Instance.DeviceToken;
            if (device_token.Length > 0)
            {
                HLog.LogError("===AndroidDeviceToken===");
                uiAttachment.Instance.has_send_token = true;

                PNet.pNet.Instance.SendDeviceTokenRequest(device_token);
            }

        }

        // Counts down to the next strength point only while strength is below the maximum.
        // Example: a 600 s interval with 450 s elapsed shows 150 s. At 700 s elapsed the value is
        // capped to 600, the countdown is 0 and the label is cleared.
        if (uiAttachment.Instance.MAX_STRENGTH > PNet.pNet.Instance.GetLocalPlayer().GetStrength())
        {
            cur_time = PNet.Tools.GetCurrentGatewayServerTime();
            refresh_time = PNet.pNet.Instance.GetLocalPlayer().GetStrenghtRefreshTime();
            int dt = cur_time - refresh_time;
            if (dt >= uiAttachment.Instance.REFRASH_STRENGTH_TIME)
            {
                dt = uiAttachment.Instance.REFRASH_STRENGTH_TIME;
            }
            int cd = uiAttachment.Instance.REFRASH_STRENGTH_TIME - dt;
            if (cd > 0)
            {
                string leftTime = TotemTools.FormatLeftTime(cd);
                leftTime = string.Format(GameConf.Instance.GetRandomTextByID(10001026), leftTime);
                // The formatted text has every space removed before it is shown.
                leftTime = leftTime.Replace(" ", string.Empty);
                leftTime_lab.SetText(new TotemString(leftTime));
            }
            else
            {
                leftTime_lab.SetText(new TotemString(string.Empty));
            }
        }
        else
        {
            leftTime_lab.SetText(new TotemString(string.Empty));
        }

        refrashUnReadMailCount(); // 邮件数量变化检测
        refrashCompleteQuestCount(); // 任务数量变化检测
        refrashFreeSummonCount(); // 免费召唤次数更新
        refrashPVPSign();
        refrashSocialSignCount();
        refrashHeroSignCount();
        refrashCompoundSign();
        int pDeltatime = PNet.Tools.GetCurrentGatewayServerTime();
        // Limits IsShowActivityHalo to one call every 5 or more seconds of gateway time.
        if (pDeltatime - deltatime > 5)
        {
            deltatime = pDeltatime;
            IsShowActivityHalo();
        }
    }


    /// <summary>
    /// Static handle to the screen, published by OnEnable and Init and cleared in OnDestroy.
    /// </summary>
    private static MainUIScreen m_instance = null;

    public static MainUIScreen Instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Activates the screen and publishes it as Instance; activation then runs OnEnable.
    /// </summary>
    public void Init()
    {
        gameObject.SetActive(true);
        m_instance = this;
    }

    public void PalyUISoundNewMail()
    {
        TotemUISound pUlaySound = transform.FindChild("Top/left_detail/Btn_Mail/sign_mail").GetComponent<TotemUISound>();
        if (null != pUlaySound)
        {
            pUlaySound.PlaySound();
        }
    }

    /// <summary>
    /// Polls the mail manager every frame but acts only when the unread total changes. The mail
    /// animation is then restarted (after 5 s, repeating every 1.2 s) or stopped when the total is
    /// zero.
    /// </summary>
    private void refrashUnReadMailCount()
    {
        uiMailMgr.Instance.RefreshUnreadMailCount();
        int count = uiMailMgr.Instance.UnreadMsgMails + uiMailMgr.Instance.UnreadBatMails;
        if (unReadNum != count)
        {
            unReadNum = count;
            CancelInvoke("playMailAni");
            if (count > 0)
            {
                InvokeRepeating("playMailAni", 5, fRepeatTime/2);
                SetMailSignAcitve(true);
            }
            else
            {
                SetMailSignAcitve(false);
            }
        }
    }
    
    /// <summary>
    /// Shows the mail sign with the current unread message and battle mail total.
    /// </summary>
    private void SetMailSignAcitve(bool value)
    {
        int count = uiMailMgr.Instance.UnreadMsgMails + uiMailMgr.Instance.UnreadBatMails;
        Transform tr = transform.FindChild("Top/left_detail/Btn_Mail/sign_mail");
        tr.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(count.ToString(), Color.white));
        tr.gameObject.SetActive(value);
    }

    /// <summary>
    /// Every play*Ani helper plays the same "taskcall01" clip once on a different button, and they
    /// are driven by InvokeRepeating.
    /// </summary>
    void playTaskAni()
    {
        Animation _animation = m_grpTopDetail.transform.Find("Btn_Task").GetComponent<Animation>();
        if (_animation != null)
        {
            _animation.wrapMode = WrapMode.Once;
            _animation.Play("taskcall01");
        }
    }

    void playMailAni()
    {
        Animation _animation = m_grpTopDetail.transform.Find("Btn_Mail").GetComponent<Animation>();
        if (_animation != null)
        {
            _animation.wrapMode = WrapMode.Once;
            _animation.Play("taskcall01");
        }
    }

    void playSignAni()
    {
        Animation _animation = m_grpTopDetail2.transform.Find("Btn_Sign").GetComponent<Animation>();
        if (_animation != null)
        {
            _animation.wrapMode = WrapMode.Once;
            _animation.Play("taskcall01");
        }

    }

    /// <summary>
    /// Starts the sound, animation, halo and quest tutorial only when the count goes from ≤0 to
    /// &gt;0. The -1 sentinel makes 2 after OnEnable trigger, a change from 2 to 3 does not restart
    /// them, and 0 stops them.
    /// </summary>
    private void refrashCompleteQuestCount()
    {
        int count = uiQuestMgr.Instance.m_listCompleteQuest.Count;
        if (nCompleteCount != count)
        {
           
            var tmp = nCompleteCount;
            nCompleteCount = count;
            if (nCompleteCount > 0 && tmp <= 0)
            {
                PlayUISoundTask();
                HLog.Log("~~~~~~start");
                InvokeRepeating("playTaskAni", 3, fRepeatTime / 2);
                m_grpTopDetail.transform.Find("Halo_task").GetComponent<uiHalo>().active = true;
                m_grpTopDetail.transform.Find("Halo_task").gameObject.SetActiveRecursively(true);

                CommonTutorialMgr.instance.PostCommonTutorialAction(eCommonTutorialType.eClickQuest, transform.FindChild("Top/left_detail"));
            }
            if (nCompleteCount <= 0)
            {
                HLog.Log("~~~~~~stop");
                CancelInvoke("playTaskAni");
                m_grpTopDetail.transform.Find("Halo_task").GetComponent<uiHalo>().active = false;
                m_grpTopDetail.transform.Find("Halo_task").gameObject.SetActiveRecursively(false);
            }
        }
    }

    /// <summary>
    /// The player can sign when the cached sign days differ from the total and the sign tag is 0;
    /// with the daily reward also considered, the result is 1 or 0. Any change of this value plays
    /// the sound and switches the sign halo and animation on or off.
    /// </summary>
    void refrashSignCount()
    {
        int count = 0;
        bool isCanSign = false;
        if (uiAttachment.Instance.curSignDays != uiAttachment.Instance.totalSignDays && GameController.Instance.LocalPlayer.PNetPlayer.GetSignTag() == 0)
        {
            isCanSign = true;
        }
        if (GameController.Instance.LocalPlayer.PNetPlayer.IsCanGetDailyReward() || isCanSign)
        {
            count = 1;
        }

        if (count != canSign)
        {
            PlayUISoundLoginRaward();
            HLog.LogWarning("cangat = " + count + " cansign = " + canSign);
            canSign = count;
            if (canSign == 1)
            {
                InvokeRepeating("playSignAni", 3, fRepeatTime);
                m_grpTopDetail2.transform.Find("Halo_Sign").GetComponent<uiHalo>().active = true;
                m_grpTopDetail2.transform.Find("Halo_Sign").gameObject.SetActive(true);
            }
            else
            {
                CancelInvoke("playSignAni");
                m_grpTopDetail2.transform.Find("Halo_Sign").GetComponent<uiHalo>().active = false;
                m_grpTopDetail2.transform.Find("Halo_Sign").gameObject.SetActive(false);
            }
        }
       
    }

    /// <summary>
    /// Shows the first recharge halo and animation while the module is unlocked, the player has not
    /// recharged yet and the uiAttachment halo option is on.
    /// </summary>
    public void IsShowFirstRechargeSign()
    {
        if (null == m_grpTopDetail2)
        {
            return;
        }
        if (UnlockMoudleManager.Instance.isFirstRechargeUnlock())
        {
            bool showNotice = uiAttachment.Instance.isOpenFirstRechargeHalo;
            if (!PNet.pNet.Instance.GetLocalPlayer().HasFirstRechargeFlag() && showNotice)
            {
                InvokeRepeating("playFirstRechargeAni", 3, fRepeatTime);
                m_grpTopDetail2.transform.Find("Halo_FirstRecharge").gameObject.SetActive(true);
            }
            else
            {
                CancelInvoke("playFirstRechargeAni");
                m_grpTopDetail2.transform.Find("Halo_FirstRecharge").gameObject.SetActive(false);
            }
        }
        else
        {
            m_grpTopDetail2.transform.Find("Halo_FirstRecharge").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns false when id is greater than the largest cur_limit_value among type 7 limits, or -1
    /// when there are none. Example: values 3 and 5 give 5, so id 4 returns true and id 6 returns
    /// false.
    /// </summary>
    bool CheckStrengthGetOrNot(int id)
    {
        bool strengthGetOrNot = true;

        int cur_limit_value = -1;
        if (m_limitInfo.Count > 0)
        {
            for (int i = 0; i < m_limitInfo.Count; ++i)
            {
                if(m_limitInfo[i].limit_type == 7)
                {
                    if(m_limitInfo[i].cur_limit_value > cur_limit_value)
                    {
                        cur_limit_value = m_limitInfo[i].cur_limit_value;
                    }
                }
            }
        }
        if (id > cur_limit_value)
        {
            strengthGetOrNot = false;
        }
        else
        {
            strengthGetOrNot = true;
        }
        return strengthGetOrNot;
    }

    /// <summary>
    /// Lights the activity halo if any condition holds: a vitality slot open this hour and not yet
    /// claimed, a live world boss, daily recharge, an unsigned day, reward mail, or an unclaimed
    /// level reward. With world boss id 0 it returns at once and leaves the halo as it is.
    /// </summary>
    public void IsShowActivityHalo()
    {

        if (null == m_grpTopDetail2)
        {
            return;
        }

        //BOSS
        WorldBossInfo info = pNet.Instance.GetLocalPlayer().GetWorldBossInfo();
        if (info.id == 0)
        {
            return;
        }

        //活力条目
        int serverTime = Tools.GetCurrentGameServerTime();
        int serverHour = TotemTools.GetHour(serverTime);

        int index = 0;
        bool should_halo = false;
        List<VitActInfo> _vitacts = uiAttachment.Instance.Vitacts;
        for (int i = 0; i < _vitacts.Count; ++i)
        {
            // Slots cover [BeginTime, EndTime) in server hours; slots already in
            // Strength_get_or_not are skipped.
            if (_vitacts[i].BeginTime <= serverHour && serverHour < _vitacts[i].EndTime)
            {
                if (uiAttachment.Instance.Strength_get_or_not.ContainsKey(_vitacts[i].Id))  // 若不满足领取条件--》若已经领取过  不显示光圈效果
                    continue;

                if (!CheckStrengthGetOrNot(_vitacts[i].Id) && UnlockMoudleManager.Instance.IsActivityStrengthUnlock())   // 或条件满足  但屏蔽活力
                {
                    index = i;
                    should_halo = true;
                    break;
                }
            }
        }


        //世界Boss活动 光圈提示
        WorldBossTimeInfo tInfo = pNet.Instance.GetLocalPlayer().GetWorldBossTime();
        int gateway_time = Tools.GetCurrentGameServerTime();
        if (gateway_time > tInfo.open_time && gateway_time  < tInfo.close_time)
        {
            if (pNet.Instance.GetLocalPlayer().GetCurrentBOSSHP().cur_hp > 0 && UnlockMoudleManager.Instance.IsActivityBOSSUnlock())   // 如果BOSS死亡, 不显示光圈效果
            {
                should_halo = true;
            }
        }
        

        LimitInfo info1 = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLimitInfo((byte)LimitType.LT_9, (byte)0);
        if (info1.cur_limit_value == (int)Activity.DAILY_RECHARGE &&  UnlockMoudleManager.Instance.IsActivityDailyRechargeUnlock())
        {
            should_halo = true;
        }

        

        if (PNet.pNet.Instance.GetLocalPlayer().GetSignTag() == 0)
        {
            should_halo = true;
        }

        if (uiMailMgr.Instance.RewardMailList.Count > 0)
        {
            should_halo = true;
        }


        List<LevelRewardInfo> levelinfo = new List<LevelRewardInfo>();
        levelinfo.AddRange(pNet.Instance.GetLocalPlayer().GetLevelRewardList());
        int playerLevel = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLevel();
        // Level rewards are bit flags in groups of 30 levels, stored under LT_10 to LT_13, and
        // each level's bit is its offset in the group minus one. Example: level 35 is in the LT_11
        // group, bit 35 - 30 - 1 = 4, mask 16; if that bit is clear, the reward is unclaimed.
        for (int i = 0; i < levelinfo.Count; i++)
        {
            LevelRewardInfo level = levelinfo[i];
            if (playerLevel >= level.level)
            {
                LimitInfo info12 = new LimitInfo();
                double temp = 0;
                int flag = 30;
                if (level.level > 0 && level.level <= flag)
                {
                    temp = System.Math.Max(0, (temp) = level.level - 1);
                    info12 = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLimitInfo((byte)LimitType.LT_10, (byte)0);
                }
                else if (level.level > flag && level.level <= 2 * flag)
                {
                    temp = System.Math.Max(0, (temp) = level.level - flag - 1);
                    info12 = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLimitInfo((byte)LimitType.LT_11, (byte)0);
                }
                else if (level.level > 2 * flag && level.level <= 3 * flag)
                {
                    temp = System.Math.Max(0, (temp) = level.level - 2 * flag - 1);
                    info12 = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLimitInfo((byte)LimitType.LT_12, (byte)0);
                }
                else if (level.level > 3 * flag && level.level <= 4 * flag)
                {
                    temp = System.Math.Max(0, (temp) = level.level - 3 * flag - 1);
                    info12 = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLimitInfo((byte)LimitType.LT_13, (byte)0);
                }
                long i1 = (1 << (int)temp);
                if ((info12.cur_limit_value & i1) == 0)
                {
                    should_halo = true;
                    break;
                }

            }
        }

        // The halo also needs the activity module unlocked; when no condition holds, the animation
        // is cancelled and the halo hidden.
        if (should_halo)
        {
            if (UnlockMoudleManager.Instance.IsActivityUnlock())
            {
                m_grpTopDetail2.transform.Find("Halo_Activity").gameObject.SetActive(true);
                InvokeRepeating("playActivityAni", 3, fRepeatTime);
            }
        }
        else
        {
            CancelInvoke("playActivityAni");
            m_grpTopDetail2.transform.Find("Halo_Activity").gameObject.SetActive(false);
        }
    }

    void playFirstRechargeAni()
    {
        Animation _animation = m_grpTopDetail2.transform.Find("FirstRecharge_Sign").GetComponent<Animation>();
        if (_animation != null)
        {
            _animation.wrapMode = WrapMode.Once;
            _animation.Play("taskcall01");
        }
    }

    void playActivityAni()
    {
        Animation _animation = m_grpTopDetail2.transform.Find("Btn_Activity").GetComponent<Animation>();
        if (_animation != null)
        {
            _animation.wrapMode = WrapMode.Once;
            _animation.Play("taskcall01");
        }
    }

    void OnAnimationShowClick(GameObject go)
    {
    }


    /// <summary>
    /// At home it shows mail, tasks, the top and spring signs and the training sign, and points the
    /// left sign at the PVE page. On a visit it hides them and turns the left sign into a way back
    /// to this screen. Returns whether the player is at home.
    /// </summary>
    bool ChangeHomeScene()
    {
        bool isHome = GameController.Instance.IsAtHome;
        if (isHome)
        {
            m_grpTopDetail.transform.Find("Btn_Mail").gameObject.SetActiveRecursively(true);
            m_grpTopDetail.transform.Find("Btn_Task").gameObject.SetActiveRecursively(true);

            road_sign_top.SetActive(true);
            road_sign_left.SetActive(true);
            road_sign_spring.SetActive(true);
            road_sign_left.transform.GetChild(0).GetComponent<UISprite>().spriteName = NAME_PVE_ROAD_SIGN;
            road_sign_left.GetComponent<SwitchSelfFriendHome>().m_openPage = RootScript.Instance.m_pveAnchor;
            road_sign_bottom.SetActive(true);
            road_sign_bottom.transform.GetChild(0).GetComponent<UISprite>().spriteName = NAME_TRAIN_ROAD_SIGN;
        }
        else
        {
            m_grpTopDetail.transform.Find("Btn_Mail").gameObject.SetActiveRecursively(false);
            m_grpTopDetail.transform.Find("Btn_Task").gameObject.SetActiveRecursively(false);

            road_sign_top.SetActive(false);
            road_sign_spring.SetActive(false);
            road_sign_left.SetActive(true);
            road_sign_left.transform.GetChild(0).GetComponent<UISprite>().spriteName = NAME_HOME_ROAD_SIGN;
            road_sign_left.GetComponent<SwitchSelfFriendHome>().m_openPage = RootScript.Instance.m_mainUI;
            road_sign_bottom.SetActive(false);
        }

        return isHome;
    }

    void OnClickPve()
    {
    }

    /// <summary>
    /// Clears the first child of Pos_1 through Pos_6 before the callback loads the friend's home.
    /// </summary>
    void VisitFriendHome()
    {
        if (m_3d_main_scene != null)
        {
            for (int i = START_ROAD_POS; i < 7; ++i)
            {
                Transform _t = m_3d_main_scene.transform.FindChild("Pos_" + i);
                if (_t.childCount > 0)
                {
                    DestroyObject(_t.GetChild(0).gameObject);
                }
            }
        }
        m_callback.VisitFriendHome(GameController.Instance.CurrentFriendUserID);
    }

    /// <summary>
    /// Challenges the current friend only if that user id is in the enemy list, passing that
    /// entry's level; with no match nothing is sent.
    /// </summary>
    void ChallengeFriend()
    {
        List<SocialHumanInfo> _friendlist = GameController.Instance.LocalPlayer.PNetPlayer.GetSocialRelationList(SOCIAL_RELATION_TYPE.SOCIAL_RELATION_ENEMY);
        foreach (SocialHumanInfo si in _friendlist)
        {
            if (GameController.Instance.CurrentFriendUserID == si.user_id)
            {
                m_callback.ChallengeFriend(GameController.Instance.CurrentFriendUserID, si.user_level);
                return;
            }
        }
    }

    /// <summary>
    /// When the scene exists it waits 5 seconds and then three frames; it does no other work.
    /// </summary>
    IEnumerator StartToLoadPrefab()
    {
        if (m_3d_main_scene != null)
        {
            yield return new WaitForSeconds(5);

            yield return 0;
            yield return 0;
            yield return 0;
        }
    }

    void PreloadResources()
    {
        ResManager.Instance.GetCachedGameObjectInMainAsset("boss_sign_00");
        ResManager.Instance.GetCachedGameObjectInMainAsset("shadow_plane");
    }

    public void HideMainUI()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroys everything under Pos_1 through Pos_12 (inclusive) and under Pos_Home.
    /// </summary>
    public void RemoveSoldiersInMainScene()
    {
        if (null != m_3d_main_scene)
        {
            Transform stage = m_3d_main_scene.transform;
            Transform position;

            for (int i = START_ROAD_POS; i <= END_ROAD_POS; ++i)
            {
                position = stage.FindChild("Pos_" + i);
                uiAttachment.Instance.DestroyAllGameObject(position);
            }
            //Destroy homeNpcGo
            position = stage.FindChild("Pos_Home");
            uiAttachment.Instance.DestroyAllGameObject(position);
        }
    }

    void OnOpenFirstRechargeClick(GameObject go)
    {
        GameObject rootObj = GameObject.Find("View Popup");
        if (null != rootObj)
        {
            GameObject obj = rootObj.transform.Find("FirstTopUp").gameObject;
            if (null != obj)
            {
                obj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Opens the recharge screen only while the store button is enabled.
    /// </summary>
    void OnOpenRechargeClick(GameObject go)
    {

        if (null != uiAttachment.Instance && uiAttachment.Instance.m_buttonStoreActiveState && null != RootScript.Instance)
        {
            RootScript.Instance.RechargeScreen.SetActive(true);
        }
    }

    void OnEnterEquipMenuClick1()
    {
        if (null != RootScript.Instance)
        {
            RootScript.Instance.ShowSoldierDetailInfo(0, TAG_TYPE.EQUIPMENT);
        }
    }

    /// <summary>
    /// Hides the item's halo, restarts both touch particle systems with Stop then Play, and opens
    /// the equipment page 0.3 s later.
    /// </summary>
    void OnEnterEquipMenuClick(GameObject go)
    {
        Transform halo = go.transform.parent.FindChild("halo");
        if (null != halo)
        {
            halo.gameObject.SetActive(false);
        }
        go.transform.parent.Find("button_efx_touchme/touchme_G/P1").gameObject.particleSystem.Stop(true);
        go.transform.parent.Find("button_efx_touchme/touchme_G/P1").gameObject.particleSystem.Play(true);
        go.transform.parent.Find("button_efx_touchme/touchme_G/P2").gameObject.particleSystem.Stop(true);
        go.transform.parent.Find("button_efx_touchme/touchme_G/P2").gameObject.particleSystem.Play(true);
        Invoke("OnEnterEquipMenuClick1", 0.3f);
    }

    void OnCloseNotifyTexClick(GameObject go)
    {
        m_notify.gameObject.SetActive(false);
    }

    void OnEnterSocialRelationClick(GameObject go)
    {
        SetShowSocialSign(false);
    }

    public void SetShowSocialSign(bool bShow)
    {
        showSocialSign = bShow;
    }

    /// <summary>
    /// Sets one render queue on the four halo materials; the instance panel uses 3000 while open
    /// and 4000 after closing.
    /// </summary>
    public void SetMainUIHaloRenderQueue(int renderQueue)
    {
        TotemTools.SetMaterialRenderQueue(transform.Find("Top/left_detail/Halo_task"), renderQueue);
        TotemTools.SetMaterialRenderQueue(transform.Find("Top/right_detail/Halo_Activity"), renderQueue);
        TotemTools.SetMaterialRenderQueue(transform.Find("Top/right_detail/Halo_FirstRecharge"), renderQueue);
        TotemTools.SetMaterialRenderQueue(transform.Find("Top/right_detail/Halo_Sign"), renderQueue);
    }

    void OnFuBenClick(GameObject go)
    {
        SetMainUIHaloRenderQueue(3000);
        m_FuBenModel.SetActive(true);
    }

    void OnFuBenCloseClick(GameObject go)
    {
        SetMainUIHaloRenderQueue(4000);
        m_FuBenModel.SetActive(false);
    }

    /// <summary>
    /// Each card hides this screen and opens the instance screen for its type.
    /// </summary>
    void OnEliteFuBenClick(GameObject go)
    {
        gameObject.SetActive(false);
        uiAttachment.Instance.ShowInstanceScreen(InstanceType.ELITE);
    }

    void OnBountyFuBenClick(GameObject go)
    {
        gameObject.SetActive(false);
        uiAttachment.Instance.ShowInstanceScreen(InstanceType.BOUNTY);
    }

    void OnHeroFuBenClick(GameObject go)
    {
        gameObject.SetActive(false);
        uiAttachment.Instance.ShowInstanceScreen(InstanceType.HERO);
    }

    /// <summary>
    /// The settings button only hides its halo and replays the touch particles.
    /// </summary>
    void OnEnterSettingScreenClick(GameObject go)
    {
        Transform halo = go.transform.parent.FindChild("halo");
        if (null != halo)
        {
            halo.gameObject.SetActive(false);
        }

        go.transform.parent.Find("button_efx_touchme/touchme_G/P1").gameObject.particleSystem.Stop(true);
        go.transform.parent.Find("button_efx_touchme/touchme_G/P1").gameObject.particleSystem.Play(true);
        go.transform.parent.Find("button_efx_touchme/touchme_G/P2").gameObject.particleSystem.Stop(true);
        go.transform.parent.Find("button_efx_touchme/touchme_G/P2").gameObject.particleSystem.Play(true);
    }

    /// <summary>
    /// Runs every frame: shows the recharge button while the module is unlocked and points it at
    /// the first top-up popup or the normal recharge screen, with a matching label, based on the
    /// first recharge flag.
    /// </summary>
    void IsFirstRechargeState()
    {

        if (null == m_grpTopDetail2)
        {
            return;
        }
        if (UnlockMoudleManager.Instance.isFirstRechargeUnlock())
        {
            GameObject obj = m_grpTopDetail2.transform.Find("FirstRecharge_Sign").gameObject;
            obj.SetActive(true);
            if (!PNet.pNet.Instance.GetLocalPlayer().HasFirstRechargeFlag())
            {
                UIEventListener.Get(m_grpTopDetail2.transform.Find("FirstRecharge_Sign").gameObject).onClick = OnOpenFirstRechargeClick;
                obj.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000474));
            }
            else
            {
                UIEventListener.Get(m_grpTopDetail2.transform.Find("FirstRecharge_Sign").gameObject).onClick = OnOpenRechargeClick;
                obj.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000487));
            }
        }
        else
        {
            m_grpTopDetail2.transform.Find("FirstRecharge_Sign").gameObject.SetActive(false);
        }

    }

    void PlayUISoundTask()
    {
        TotemUISound pTask = m_grpTopDetail.transform.FindChild("Halo_task").GetComponent<TotemUISound>();
        if (null != pTask)
        {
            pTask.PlaySound();
        }

    }

    void PlayUISoundLoginRaward()
    {
        TotemUISound pTask = m_grpTopDetail2.transform.FindChild("Halo_Sign").GetComponent<TotemUISound>();
        if (null != pTask)
        {
            pTask.PlaySound();
        }
    }

    #region bg music
    void PlayMainBGMusic()
    {
        StartCoroutine(PlayBGMusic());
    }

    /// <summary>
    /// WaitForSeconds(0) delays the start by one frame. A missing track is forced to download with
    /// priority 80, and in every case a listener is registered for the music item.
    /// </summary>
    IEnumerator PlayBGMusic()
    {
        yield return new WaitForSeconds(0);
        if (!ResManager.Instance.AssetHasDownloaded(m_mainBgMusic))
        {
            ResManager.Instance.ForceStartDownloadItem(m_mainBgMusic, 80);
        }
        ResManager.Instance.AddDownLoadListener(m_mainBgMusic, OnBGMusicDownloaded);
    }


    /// <summary>
    /// Plays and fades in the track once the download finishes, then removes this listener and
    /// unloads the loading item.
    /// </summary>
    void OnBGMusicDownloaded(LoadingItem item)
    {
        if (item.m_state == eLoadingState.finishedDownload)
        {
            m_audioSrc = AudioManager.Instance.PlayBGMusic(m_mainBgMusic, true);
            AudioManager.Instance.FadeSound(AudioManager.Instance.gameObject, m_audioSrc, true, m_fadeInTime);
            item.removeListener(OnBGMusicDownloaded);
            ResManager.Instance.UnloadItem(item.m_id);
        }

    }

    /// <summary>
    /// Fades out the current menu track over 0.5 s if one was started.
    /// </summary>
    public void EndBGMusic()
    {
        if (m_audioSrc != null)
        {
            AudioManager.Instance.StopSound(m_audioSrc, true, 0.5f);
        }
    }
    #endregion

    /// <summary>
    /// Hides the store and diamond buttons, stores the off state in uiAttachment for later enables,
    /// and also hides the bottom button of the sibling BarrackUI.
    /// </summary>
    public void SetButtonStoreFalse()
    {
        GameObject button = transform.Find("Bottom/Selections/Selection/selectArr/item0/button_normal").gameObject;
        button.SetActive(false);
        uiAttachment.Instance.m_buttonStoreActiveState = false;

        GameObject buttonDiamond = transform.Find("Top/BannerRight/Diamond/Button").gameObject;
        buttonDiamond.SetActive(false);

        transform.parent.Find("BarrackUI/BG/Bottom/Button").gameObject.SetActive(false);

        if (!uiAttachment.Instance.m_buttonStoreActiveState &&
        transform.Find("Bottom/Selections/Selection/selectArr/item0/halo").gameObject.active)
        {
            transform.Find("Bottom/Selections/Selection/selectArr/item0/halo").gameObject.SetActive(false);
        }

    }

    public void SetButtonStoreTrue()
    {
        GameObject button = transform.Find("Bottom/Selections/Selection/selectArr/item0/button_normal").gameObject;
        button.SetActive(true);
        uiAttachment.Instance.m_buttonStoreActiveState = true;

        GameObject buttonDiamond = transform.Find("Top/BannerRight/Diamond/Button").gameObject;
        buttonDiamond.SetActive(true);

    }

    /// <summary>
    /// The chat button is disabled rather than hidden; the flag in uiAttachment lets OnEnable apply
    /// the same state again.
    /// </summary>
    public void SetButtonChatFalse()
    {
        transform.Find("Bottom/ChatButton").GetComponent<UIButton>().isEnabled = false;
        transform.Find("Bottom/ChatButton/Label").gameObject.SetActive(false);

        uiAttachment.Instance.m_buttonChatActiveState = false;
    }

    public void SetButtonChatTrue()
    {
        transform.Find("Bottom/ChatButton").GetComponent<UIButton>().isEnabled = true;
        transform.Find("Bottom/ChatButton/Label").gameObject.SetActive(true);

        uiAttachment.Instance.m_buttonChatActiveState = true;
    }


    /// <summary>
    /// Applies the server module switches (state 0 turns a module off) to the store, offline PVP
    /// and chat, then shows each bottom item as normal or gray according to its unlock state.
    /// </summary>
    public void SetHideConfig()
    {

        int num = uiAttachment.Instance.module_num;
        HLog.Log("module_num = " + num + "----------" + pNet.Instance.GetSignTimes() + "----------" + pNet.Instance.GetBuyProtectTime());
        for (int i = 0; i < num; ++i)
        {
            int id = uiAttachment.Instance.info[i].module_id;
            int state = uiAttachment.Instance.info[i].module_state;
            HLog.Log("info[i].module_id = " + id + "----------info[i].module_state " + state);

            switch (id)
            {
                case (int)GameMoudleType.GMT_ONLINE_STORE:
                    {
                        if (state == 0)
                        {
                            SetButtonStoreFalse();
                        }
                        else
                        {
                            SetButtonStoreTrue();
                        }
                    }
                    break;
                case (int)GameMoudleType.GMT_ROB_UNION:
                    {
                        if (state == 0)
                        {
                            uiAttachment.Instance.m_bottonOfflinePVPActivestate = false;
                        }
                        else
                        {
                            uiAttachment.Instance.m_bottonOfflinePVPActivestate = true;
                        }
                    }
                    break;
                case (int)GameMoudleType.GMT_CHAT:
                    {
                        if (state == 0)
                        {
                            SetButtonChatFalse();
                        }
                        else
                        {
                            SetButtonChatTrue();
                        }
                    }
                    break;

                default:
                    {

                    }
                    break;
            }
        }

        SetButtonState(ButtonNames.BN_Trainer, UnlockMoudleManager.Instance.IsTrainerUnlock());
        SetButtonState(ButtonNames.BN_Friend, UnlockMoudleManager.Instance.IsSocialUnlock());
        SetButtonState(ButtonNames.BN_Team, UnlockMoudleManager.Instance.IsPackageUnlock());
        SetButtonState(ButtonNames.BN_Ladder, UnlockMoudleManager.Instance.isCompoudUnlock());
        SetButtonState(ButtonNames.BN_RankingBoard, UnlockMoudleManager.Instance.IsLeadBoardUnlock());
        SetButtonState(ButtonNames.BN_Setting, UnlockMoudleManager.Instance.IsSettingUnlock());
    }

    /// <summary>
    /// Shows either the normal or the gray child of the item at this index; a null slot is skipped.
    /// </summary>
    void SetButtonState(ButtonNames index, bool unlock)
    {
        GameObject btn = m_BottomButtons[(int)index];

        if (btn != null)
        {
            btn.transform.FindChild("button_normal").gameObject.SetActive(unlock);
            btn.transform.FindChild("button_gray").gameObject.SetActive(!unlock);
        }
    }

    /// <summary>
    /// Always hides the compound sign on item0.
    /// </summary>
    public void refrashCompoundSign()
    {
        Transform t = transform.FindChild("Bottom/Selections/Selection/selectArr/item0/sign");
        if (t != null)
        {
            t.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// From level 5 on, it counts the available summons and shows the total on the mall button
    /// sign. Example: 25 tickets at cost 10 give 2, a ready junior timer adds 1, and 12 coupons at
    /// costs 5 and 10 give max(2, 1) = 2, for 5 in total.
    /// </summary>
    public void refrashFreeSummonCount()
    {
        if(pNet.Instance.GetLocalPlayer().GetPlayerLevel() >= 5)
        {
            if (m_summon_time_info == null)
            {
                HLog.LogError("[KV]--------- refrashFreeSummonCount m_summon_time_info is null.");
                return;
            }
            ordinary_recruit_time = m_summon_time_info.ordinary_recruit_time;
            junior_recruit_time = m_summon_time_info.junior_recruit_time;
            senior_recruit_time = m_summon_time_info.senior_recruit_time;
            recruit_times = m_summon_time_info.recruit_times;
            int cur_time = pNet.Instance.GetCurrentGatewayTime();
            // Ticket draws count only when the ordinary timer has passed and recruit_times is
            // positive; junior and senior timers each add one free draw.
            if (cur_time >= ordinary_recruit_time && recruit_times > 0)
            {
                int raffle_ticket_num = pNet.Instance.GetLocalPlayer().GetUserItemById(pNet.Instance.GetLocalPlayer().GetRaffleTicketId()).itemCount;
                int single_draw_cost = pNet.Instance.GetLocalPlayer().GetSummonTypeCost(SUMMON_TYPE.SUMMON_1);
                if(single_draw_cost > 0)
                {
                    num_of_canbesummon += (raffle_ticket_num / single_draw_cost);
                }
            }
            if (cur_time >= junior_recruit_time)
            {
                num_of_canbesummon++;
            }
            if (cur_time >= senior_recruit_time)
            {
                num_of_canbesummon++;
            }
            int coupon_id = pNet.Instance.GetLocalPlayer().GetCouponId();
            int coupon_num = pNet.Instance.GetLocalPlayer().GetUserItemById(coupon_id).itemCount;
            int coupon_advance_cost = pNet.Instance.GetLocalPlayer().GetCouponAdvanceCost();
            int coupon_golden_cost = pNet.Instance.GetLocalPlayer().GetCouponGoldenCost();
            int max_coupon_summon_num = System.Math.Max(coupon_num / coupon_advance_cost, coupon_num / coupon_golden_cost);
            num_of_canbesummon += max_coupon_summon_num;

            transform.Find("Bottom/Selections/Selection/selectArr/item7/sign").gameObject.SetActive(false);

            if (num_of_canbesummon > 0)
            {

                transform.Find("Top/right_detail/Btn_Qualifying/sign/Label").GetComponent<TotemUILabel>().SetText(
                    new TotemString(num_of_canbesummon.ToString()));
                transform.Find("Top/right_detail/Btn_Qualifying/sign").gameObject.SetActive(true);
                num_of_canbesummon = 0;
            }
            else
            {
                transform.Find("Top/right_detail/Btn_Qualifying/sign").gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Works out whether an elite match window is open, with both ends excluded. The ampoule sign
    /// is set inactive in both branches.
    /// </summary>
    void refrashPVPSign()
    {
        GameObject m_ampoule_sign = transform.FindChild("surround/barra/sign").gameObject;

        if (UnlockMoudleManager.Instance.isPVPUnlock() && uiAttachment.Instance.m_buttonPVPActiveState)
        {
            isPVPOpened = false;
            curTime = PNet.pNet.Instance.GetCurrentGatewayTime();
            if (curTime > start_time[0] && curTime < end_time[0])
                isPVPOpened = true;
            if (curTime > start_time[1] && curTime < end_time[1])
                isPVPOpened = true;
            m_ampoule_sign.SetActive(false);
        }
        else
        {
            m_ampoule_sign.SetActive(false);
        }
    }

    /// <summary>
    /// Counts hired trainers whose tiredTime has passed and shows that count on the trainer
    /// button's sign.
    /// </summary>
    void refrashTrainerSignCount()
    {
        if (UnlockMoudleManager.Instance.IsMoudleUnlocked(eGameSystemType.eGST_Trainer, eGameMoudleType.eGMT_Trainer))
        {
            if (m_list_trainers == null)
            {
                return;
            }
            curTime = PNet.pNet.Instance.GetCurrentGatewayTime();
            for (int i = 0; i < m_list_trainers.Count; i++)
            {
                if (m_list_trainers[i].isHired == 1)
                {
                    if (curTime >= m_list_trainers[i].tiredTime)
                    {
                        num_of_trainer++;
                    }
                }
            }
            GameObject tmb = m_BottomButtons[(int)ButtonNames.BN_Trainer];

            if (num_of_trainer > 0)
            {
                if (tmb != null)
                {
                    tmb.transform.FindChild("sign/Label").GetComponent<TotemUILabel>().SetText(
                        new TotemString(num_of_trainer.ToString()));

                    tmb.transform.FindChild("sign").gameObject.SetActive(true);
                }
                num_of_trainer = 0;
            }
            else
            {
                if (tmb != null)
                {
                    tmb.transform.FindChild("sign").gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Shows the new soldier count on item1's sign only while the count is positive and the item is
    /// active in the hierarchy.
    /// </summary>
    void refrashHeroSignCount()
    {
        Transform t = transform.FindChild("Bottom/Selections/Selection/selectArr/item1/sign");
        if (t != null && GameController.Instance.NewSoldierCount > 0 && t.transform.parent.gameObject.activeInHierarchy)
        {
            t.gameObject.SetActive(true);
            t.GetComponentInChildren<TotemUILabel>().SetText(new TotemString(GameController.Instance.NewSoldierCount.ToString()));
        }
        else
        {
            t.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The social sign shows "!" on the frame the friend request count changes to a non-zero value,
    /// or while the sticky enemy flag is set.
    /// </summary>
    void refrashSocialSignCount()
    {
        if (UnlockMoudleManager.Instance.IsMoudleUnlocked(eGameSystemType.eGST_Social, eGameMoudleType.eGMT_Social))
        {
            List<SocialHumanInfo> friendlist =
                PNet.pNet.Instance.GetLocalPlayer().GetSocialRelationList(SOCIAL_RELATION_TYPE.SOCIAL_RELATION_FRIEND_REQ);


            List<SocialHumanInfo> enemylist =
                PNet.pNet.Instance.GetLocalPlayer().GetSocialRelationList(SOCIAL_RELATION_TYPE.SOCIAL_RELATION_ENEMY);

            int num = 0;
            for (int i = 0; i < enemylist.Count; i++)
            {
                if (enemylist[i].get_state == 1)
                {
                    num++;
                }
            }

            if (num > 0)
            {
                showSocialSign = true;
            }

            bool changed = false;
            if (friendlist.Count != preSocialRelationNun)
            {
                preSocialRelationNun = friendlist.Count;
                changed = true;
            }

            if ((friendlist.Count > 0 && changed) || showSocialSign)
            {
                transform.Find("Bottom/Selections/Selection/selectArr/item3/sign/Label").GetComponent<TotemUILabel>().SetText(new TotemString("!"));
                transform.Find("Bottom/Selections/Selection/selectArr/item3/sign").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("Bottom/Selections/Selection/selectArr/item3/sign").gameObject.SetActive(false);
            }
        }
    }




    /// <summary>
    /// Restarts both touch particle systems under the clicked button's parent with Stop and
    /// Play(true), so the effect plays from the start even if it is still running.
    /// </summary>
    void OnButtonParticleShowClick(GameObject go)
    {
        go.transform.parent.Find("button_efx_touchme/touchme_G/P1").gameObject.particleSystem.Stop(true);
        go.transform.parent.Find("button_efx_touchme/touchme_G/P1").gameObject.particleSystem.Play(true);
        go.transform.parent.Find("button_efx_touchme/touchme_G/P2").gameObject.particleSystem.Stop(true);
        go.transform.parent.Find("button_efx_touchme/touchme_G/P2").gameObject.particleSystem.Play(true);
    }

    /// <summary>
    /// true disables the click collider and swaps the banner values for their captions; false
    /// restores the values through ResourceScript.Refresh.
    /// </summary>
    void SetActiveClickToString(bool value)
    {
        transform.FindChild("Top/BannerRight/ClickToString/Click").GetComponent<BoxCollider>().enabled = !value;
        if (value)
        {
            transform.FindChild("Top/BannerRight/Diamond/diamondLab").GetComponent<TotemUILabel>().SetText(new TotemString(10000082));
            transform.FindChild("Top/BannerRight/Energy/energyLab").GetComponent<TotemUILabel>().SetText(new TotemString(10000162));
            transform.FindChild("Top/BannerRight/Gold/goldLab").GetComponent<TotemUILabel>().SetText(new TotemString(10000157));
            transform.FindChild("Top/BannerRight/Honor/Lab").GetComponent<TotemUILabel>().SetText(new TotemString(10000470));
        }
        else
        {
            ResourceScript.Instance.Refresh();
        }
    }

    /// <summary>
    /// Shows the captions and switches back after 3 seconds through ResourcesBarActive.
    /// </summary>
    void OnToStringClick(GameObject go)
    {
        SetActiveClickToString(true);
        StartCoroutine("ResourcesBarActive");
    }

    IEnumerator ResourcesBarActive()
    {
        yield return new WaitForSeconds(3);
        SetActiveClickToString(false);
    }

    /// <summary>
    /// Fades to black, then after 0.3 s opens the summon page, or shows the unlock condition when
    /// summoning is locked.
    /// </summary>
    void OnSummonScreenPageClick(GameObject go)
    {
        OnButtonParticleShowClick(go);
        FadeBlackScreen.Instance.Show(true);
        StartCoroutine(OpenSummonPage());
    }

    IEnumerator OpenSummonPage()
    {
        yield return new WaitForSeconds(0.3f);
        if (!UnlockMoudleManager.Instance.Is_SummonUnlock())
        {
            uiAttachment.Instance.ShowUnlockCondition(eGameSystemType.eGST_Summon, eGameMoudleType.eGMT_Summon);
        }
        else if (null != RootScript.Instance)
        {
            RootScript.Instance.OnOpenMallScreen((int)ONLINESTORE_MODULE_TYPE.Module_Summon);
            gameObject.SetActive(false);
        }
    }

    void OnMallScreenClick(GameObject go)
    {
        FadeBlackScreen.Instance.Show(true);
        StartCoroutine(OpenMallPage());
    }

    void OnBuyStrengthClick(GameObject go)
    {
        GameObject rootObj = GameObject.Find("View Popup_2");
        if (rootObj != null)
        {
            m_buyStrength = rootObj.transform.FindChild("StrengthBuy").gameObject;
            m_buyStrength.SetActive(true);
        }
    }

    void OnBuyGoldClick(GameObject go)
    {
        if (RootScript.Instance != null)
        {
            RootScript.Instance.FastBuyGold.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the mall on module 2.
    /// </summary>
    void OnBuyEnergyClick(GameObject go)
    {
        RootScript.Instance.OnOpenMallScreen(2);
    }

    /// <summary>
    /// With the mall unlocked it opens the summon page, or the equipment page when summoning is
    /// locked, and hides this screen; otherwise it shows the mall unlock condition.
    /// </summary>
    IEnumerator OpenMallPage()
    {
        yield return new WaitForSeconds(0.3f);
        if (RootScript.Instance != null)
        {
            if (UnlockMoudleManager.Instance.isMallUnlock())
            {
                if (!UnlockMoudleManager.Instance.Is_SummonUnlock())
                {
                    RootScript.Instance.OnOpenMallScreen((int)ONLINESTORE_MODULE_TYPE.Module_Equipment);
                }
                else
                {
                    RootScript.Instance.OnOpenMallScreen((int)ONLINESTORE_MODULE_TYPE.Module_Summon);
                }
                gameObject.SetActive(false);
            }
            else
            {
                uiAttachment.Instance.ShowUnlockCondition(eGameSystemType.eGST_Mall, eGameMoudleType.eGMT_Mall_Lable_1);
            }
        }
    }

    /// <summary>
    /// Resets the chat icon alpha to 1, turns its pulse and label animation on or off, and clears
    /// the label text.
    /// </summary>
    public void ChatTips(bool bValue)
    {
        UISprite _light = transform.Find("Bottom/ChatButton/Sprite (sendchat)").GetComponent<UISprite>();
        if (null != _light)
        {
            _light.alpha = 1;
        }
        TweenAlpha _tweenalpha = transform.Find("Bottom/ChatButton/Sprite (sendchat)").GetComponent<TweenAlpha>();
        if (null != _tweenalpha)
        {
            _tweenalpha.enabled = bValue;
            _tweenalpha.from = 1;
        }
        IconAnim _iconAnim = transform.Find("Bottom/ChatButton/Label").GetComponent<IconAnim>();
        if (null != _iconAnim)
        {
            _iconAnim.enabled = bValue;
        }
        TotemUILabel _text = transform.Find("Bottom/ChatButton/Label").GetComponent<TotemUILabel>();
        if (null != _text)
        {
            _text.SetText(string.Empty);
        }
    }

    /// <summary>
    /// Same fade-and-delay pattern, leading to the ranking screen when that module is unlocked.
    /// </summary>
    void OnQualifyingScreenClick(GameObject go)
    {
        OnButtonParticleShowClick(go);
        FadeBlackScreen.Instance.Show(true);
        StartCoroutine(OpenQualifyingPage());
    }

    IEnumerator OpenQualifyingPage()
    {
        yield return new WaitForSeconds(0.3f);
        if (RootScript.Instance != null)
        {
            if (UnlockMoudleManager.Instance.isQualifyingUnlock())
            {
                RootScript.Instance.ShowQualifyingScreen();
                gameObject.SetActive(false);
            }
            else
            {
                uiAttachment.Instance.ShowUnlockCondition(eGameSystemType.eGST_PaiWeiSai, eGameMoudleType.eGMT_PaiWeiSai);
            }
        }
    }

    void OnCompoundScreenClick(GameObject go)
    {
        OnButtonParticleShowClick(go);
        FadeBlackScreen.Instance.Show(true);
        StartCoroutine(OpenCompoundPage());
    }
    
    /// <summary>
    /// After 0.3 s it swaps this screen for the compound screen when the module is unlocked;
    /// otherwise it shows the compound unlock condition.
    /// </summary>
    IEnumerator OpenCompoundPage()
    {
        yield return new WaitForSeconds(0.3f);
        if (RootScript.Instance != null)
        {
            if (UnlockMoudleManager.Instance.isCompoudEquipmentUnlock())
            {
                if (null != RootScript.Instance && null != RootScript.Instance.CompoundScreen)
                {
                    gameObject.SetActive(false);
                    RootScript.Instance.CompoundScreen.SetActive(true);
                }
            }
            else
            {
                uiAttachment.Instance.ShowUnlockCondition(eGameSystemType.eGST_Compound, eGameMoudleType.eGMT_Compound_Title);
            }
        }
    }
}
