/*
 * Runs the battle heads-up display. When the battle scene starts, it builds the HUD: HP bars,
 * portraits, minimap markers, goal banner, soldier and tactic buttons, lock icons and the
 * auto-fight button. It then plays the opening camera animation and a 3-2-1-Go countdown before
 * calling GameController.StartGame. Each frame, Update refreshes the clock and headquarters HP,
 * shows the win, lose or PvE settlement page once through HandleFightResult, shows queued
 * skill-name banners in two slots, reacts to server timeouts, restores a switched lightmap and
 * drives auto-fight. Most state is shared through GameController.Instance and HUD child objects
 * looked up by name. Story (JuQing) battles take a separate scripted path with a skip button and
 * an automatic exit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class FightHUD : EventMonoBehavior
{
    /// <summary>
    /// Factor applied to portrait icons after MakePixelPerfect, so a 100-unit sprite ends up 82
    /// units wide.
    /// </summary>
    private const float PLAYERHEAD_SCALE = 0.82f;
    /// <summary>
    /// Sprite names for the minimap headquarters markers. Blue is drawn at the left end and red at
    /// the right end, depending on which party the local player is in.
    /// </summary>
    private const string TEAM_BLUE = "map_our_base";
    private const string TEAM_RED = "map_enemy_base";
    /// <summary>
    /// Captured at the end of Start from AutofightBtn's localPosition.
    /// </summary>
    private Vector3 m_autoFightPos = new Vector3();//自动战斗按钮的初始位置---用于设置小手的世界坐标
    private const int SOLDIER_CLICK_TIMES = 2;
    private const int MAGIC_CLICK_TIMES = 1;
    private const float timeInterval = 1f;
    private Vector3 SkillName_Original_Left_Pos = Vector3.zero;
    private Vector3 SkillName_Original_Right_Pos = Vector3.zero;
    /// <summary>
    /// Two banner slots for skill-name announcements. A true entry means a banner is on screen in
    /// that slot. ShowPlayerSkillName sets it, and DestroyGameobject clears it 2 s later.
    /// </summary>
    public bool[] SkillShow = new bool[2];
    /// <summary>
    /// Time scale saved by OnGamePause in modes that freeze time by setting Time.timeScale to 0.
    /// </summary>
    private float m_preTimeScale = 1.0f;

    /// <summary>
    /// Set in Start and cleared in OnDestroy, so other code sees null before the HUD starts and
    /// after it is gone.
    /// </summary>
    public static FightHUD Instance;

    GameObject tutorial_soldier_create;
    GameObject tutorial_magic_create;
    /// <summary>
    /// Set only by the skip button. PlayStartAnimation checks it after the story opening camera
    /// clip so that it can stop before the boss scene.
    /// </summary>
    bool isSkipping = false;
    private HeadquarterController m_selfHeadquarterController;
    private HeadquarterController m_opponentHeadquarterController;
    private bool m_isOnMagic = false; // 判断全屏的mask是否可以关闭
    private TotemUILabel m_self_label_coin;
    private const string COUNT_DOWN_GAMEOBJECT = "start_count_down";

    private TotemUILabel m_label_time;

    private UISlider m_self_bar_HP;
    private UISlider m_opponent_bar_HP;

    /// <summary>
    /// Guards HandleFightResult so that the end-of-game pages and GameEnd run only once, even
    /// though the method is called every frame.
    /// </summary>
    private bool m_has_show_over_page = false;
    private bool m_bHasCalcGameResule = false;

    /// <summary>
    /// Property wrapper over m_isOnMagic, with no extra logic.
    /// </summary>
    public bool OnJineng
    {
        get { return m_isOnMagic; }
        set { m_isOnMagic = value; }
    }

    /// <summary>
    /// Checked and reset in HandleFightResult. Stats are sent only when this flag is true at game
    /// over.
    /// </summary>
    private bool m_bWriteStats = false;
    /// <summary>
    /// Becomes true only after PlayStartAnimation finishes the camera clip and the countdown. Until
    /// then, show_tutorial_soldier_create does nothing.
    /// </summary>
    private bool isCameraAniEnd = false;

    HUD_Callback m_hud_callback;

    /// <summary>
    /// Whole seconds of Time.time, taken when Start runs.
    /// </summary>
    private int m_org_time;
    /// <summary>
    /// Counts how often set_soldier_finger_active changed the finger's visibility. When it exceeds
    /// 2, check_tutorial_soldier_create_done reports the tutorial as done.
    /// </summary>
    private int click_time;
    private Transform pop_camera_transform;
    public GameObject m_option_ui;

    private GameObject m_Acceleration_x1;
    private GameObject m_Acceleration_x2;

    private GameObject m_full_screen_mask;
    private GameObject m_win_page;
    private GameObject m_lose_page;
    private GameObject m_coin_page;
    private GameObject m_setting_page;

    public GameObject m_pve_settlement;

    private Transform m_setting;

    /// <summary>
    /// Public counter with no logic in this class.
    /// </summary>
    public int m_isClickErrorArea = 0;

    private GameObject m_mainCamera;
    /// <summary>
    /// m_beginTime, m_endTime, m_runTime and m_switchLightMap form the timer set by
    /// SwitchLevelLightMap and advanced in Update, which turns the level lightmap back on
    /// afterwards.
    /// </summary>
    float m_beginTime;
    float m_endTime;
    bool m_switchLightMap = false;
    float m_runTime = 0;
    private bool countBegin;

    /// <summary>
    /// Unity entry point. It resolves HUD children by name, fills the player panels, and sets up
    /// mode-specific layout, unlock icons, camera and auto-fight. It ends by starting the opening
    /// sequence, unless a match opponent is already gone.
    /// </summary>
    void Start()
    {
        Instance = this;
        string str = string.Format("fighthud started");
        if (null != DetectLeaks.Instance)
        {
            DetectLeaks.Instance.AddString(str);
        }
        isSkipping = false;
        m_hud_callback = new HUD_Callback(this);

        // The full-screen mask is hidden by SetMaskActive(false) later in Start.
        // PlayStartAnimation hides it again when the battle begins, and ShowWinPage shows it in
        // PvE.
        m_full_screen_mask = base.transform.FindChild("full_screen_mask").gameObject;

        // 初始化UI界面数据
        m_label_time = GetComponentInChild<TotemUILabel>("Label_time", "Top");
        // The pop-up camera holds the result pages, settlement page and skill banner templates.
        // OnEnable looks it up again because OnEnable can run before Start.
        pop_camera_transform = GameObject.Find("ViewSetting/Camera").transform;
        m_win_page = pop_camera_transform.Find("win_Panel").gameObject;
        m_pve_settlement = pop_camera_transform.Find("PveSettlement").gameObject;
        m_lose_page = pop_camera_transform.Find("fail_Panel").gameObject;
        m_coin_page = pop_camera_transform.FindChild("Coin_Expend").gameObject;
        m_setting_page = pop_camera_transform.FindChild("setting_Panel").gameObject;

        m_org_time = (int)Time.time;
        m_setting = base.transform.FindChild("TopLeft/btn_setting");

        // 刷新HUD界面
        initPlayerInfoPanel();
        // initPlayerInfoPanel must come first: it assigns m_selfHeadquarterController and
        // m_opponentHeadquarterController, which initPlayerFightConf passes to the buttons and
        // RefreshSmallMap reads for positions.
        initPlayerFightConf();
        RefreshSmallMap();
        initLevelInfo();

        // skip场景
        if (LoadingScene.Instance != null)
        {
            // The loading screen object survives into this scene and is destroyed here, once the
            // HUD exists.
            Destroy(LoadingScene.Instance.gameObject);
        }

        //红蓝队框显示
        base.transform.FindChild("BottomLeft/blueFireflash").GetComponent<UISprite>().enabled = false;

        //移动摄像机位置
        if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal && GameController.Instance.CurGameMode == GameMode.eGM_SinglePlayer)
        {
            // In single-player normal levels, the main camera is moved to x = 0 while keeping its
            // y and z. The opening camera animation then starts from the map's left edge.
            Vector3 cameraPos = Camera.mainCamera.transform.localPosition;

            if (null != DetectLeaks.Instance)
            {
                DetectLeaks.Instance.AddString("[CTX]--------- FightHUD  camera: " + cameraPos);
            }
            Camera.mainCamera.transform.localPosition = new Vector3(0, cameraPos.y, cameraPos.z);
        }

        GameObject goal_panel = transform.parent.FindChild("GoalPanel").gameObject;
        goal_panel.SetActive(false);

        Transform flash_trans = transform.FindChild("goal/goal2/Sprite (flash)");
        if (flash_trans != null)
        {
            GameObject flash = flash_trans.gameObject;
            flash.SetActive(false);
        }
        transform.Find("countdown").gameObject.SetActive(false);

        m_Acceleration_x1 = transform.FindChild("BottomRight/Acceleration_x1").gameObject;
        m_Acceleration_x2 = transform.FindChild("BottomRight/Acceleration_x2").gameObject;

        // In these modes the whole BottomLeft group (soldier and tactic buttons) is hidden and
        // only the x2 speed marker is shown. In other modes both speed markers are hidden.
        if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe ||
            GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge ||
            GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying||
            GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen||
            GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss)
        {
            //关闭另外两队的信息
            var bottom_leftTrans = transform.FindChild ("BottomLeft");
            if (bottom_leftTrans != null)
            {
                bottom_leftTrans.gameObject.SetActiveRecursively(false);
            }
            m_Acceleration_x1.SetActiveRecursively(false);
            m_Acceleration_x2.SetActiveRecursively(true);
        }
        else
        {
            m_Acceleration_x1.SetActiveRecursively(false);
            m_Acceleration_x2.SetActiveRecursively(false);
        }

        // The mask child holds the story skip label. It is hidden by default and, just below,
        // enabled only for JuQing battles.
        transform.FindChild("mask").gameObject.SetActive(false);
        // Story battles hide nearly every HUD group, shrink CameraMove to 1% of its size and show
        // the skip label. OnClickSkip is bound to that label.
        if (GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing)
        {
            transform.FindChild("BottomLeft").gameObject.SetActive(false);
            transform.FindChild("AutofightBtn").gameObject.SetActive(false);
            transform.FindChild("CameraMove").localScale = new Vector3(0.01f, 0.01f, 0.01f);
            transform.FindChild("countdown").gameObject.SetActive(false);
            transform.FindChild("Top").gameObject.SetActive(false);
            transform.FindChild("TopLeft").gameObject.SetActive(false);
            transform.FindChild("TopRight").gameObject.SetActive(false);
            transform.FindChild("goal").gameObject.SetActive(false);
            transform.FindChild("TopLeft").gameObject.SetActive(false);
            transform.FindChild("mask").gameObject.SetActive(true);
            transform.FindChild("mask/skip_lab").GetComponent<TotemUILabel>().SetText(new TotemString(10000706));
            UIEventListener.Get(transform.FindChild("mask/skip_lab").gameObject).onClick = OnClickSkip;
        }
        // Both corners may carry a settings button. Each one found gets OnClickPause added to its
        // click handlers rather than replacing them.
        Transform settingButton = base.transform.FindChild("TopLeft/btn_setting");
        if(settingButton != null){
            UIEventListener.Get(settingButton.gameObject).onClick += OnClickPause;
        }
        Transform settingButton2= base.transform.FindChild("TopRight/btn_setting");
        if(settingButton2 != null){
            UIEventListener.Get(settingButton2.gameObject).onClick += OnClickPause;
        }
        // If the match opponent dropped before the HUD started, the game-over flags are set
        // directly and no opening sequence or countdown is started.
        if (GameController.Instance.CurGameMode == GameMode.eGM_MatchMode &&
            GameController.Instance.PvpOpponentLost)
        {
            OnOpponentLost();
        }
        else
        {
            // The coroutine is started through uiAttachment rather than this component. Its id is
            // kept so that StopCountDownCoroutine can stop it later.
            m_count_down_coroutine_id = uiAttachment.Instance.myStartCoroutine(PlayStartAnimation());
        }

        // UnlockSoldierIndex starts at 2. Each slot check below that finds slot 2, 3 or 4 unlocked
        // overwrites it with 3, 4 or 5. The last unlocked slot checked wins: slots 2 and 3
        // unlocked with 4 locked gives 4. Autofight uses it as the wrap-around limit for soldier
        // buttons.
        GameController.Instance.UnlockSoldierIndex = 2;
        //士兵栏检查
        Transform bottomLeft = base.transform.Find("BottomLeft");
        // For each locked slot, the lock icon and a tip made of the unlock condition parameter
        // plus a system string are shown, but only when unlock info exists for that slot.
        if (null != bottomLeft)
        {
            if (!UnlockMoudleManager.Instance.IsBarrackPeiZhiUnlockBySlot(2))
            {
                var slot3UnlockInfo = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID(eGameSystemType.eGST_Barrack,
                    eGameMoudleType.eGMT_Barrack_PeiZhi_Slot3);
                if (slot3UnlockInfo != null)
                {
                    bottomLeft.Find("Icon_SoldierLock3").gameObject.SetActive(true);
                    bottomLeft.Find("Icon_SoldierLock3Tips").gameObject.SetActive(true);
                    bottomLeft.Find("Icon_SoldierLock3Tips").GetComponent<TotemUILabel>().SetText(slot3UnlockInfo.m_ConditionParam + new TotemString(36000164).GetSystemString());
                }
            }
            else
            {
                GameController.Instance.UnlockSoldierIndex = 3;
                bottomLeft.Find("Icon_SoldierLock3").gameObject.SetActive(false);
                bottomLeft.Find("Icon_SoldierLock3Tips").gameObject.SetActive(false);
            }

            if (!UnlockMoudleManager.Instance.IsBarrackPeiZhiUnlockBySlot(3))
            {
                var slot4UnlockInfo = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID(eGameSystemType.eGST_Barrack,
                    eGameMoudleType.eGMT_Barrack_PeiZhi_Slot4);
                if (slot4UnlockInfo != null)
                {
                    bottomLeft.Find("Icon_SoldierLock4").gameObject.SetActive(true);
                    bottomLeft.Find("Icon_SoldierLock4Tips").gameObject.SetActive(true);
                    bottomLeft.Find("Icon_SoldierLock4Tips").GetComponent<TotemUILabel>().SetText(slot4UnlockInfo.m_ConditionParam + new TotemString(36000164).GetSystemString());
                }
            }
            else
            {
                GameController.Instance.UnlockSoldierIndex = 4;
                bottomLeft.Find("Icon_SoldierLock4").gameObject.SetActive(false);
                bottomLeft.Find("Icon_SoldierLock4Tips").gameObject.SetActive(false);
            }

            if (!UnlockMoudleManager.Instance.IsBarrackPeiZhiUnlockBySlot(4))
            {
                var slot5UnlockInfo = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID(eGameSystemType.eGST_Barrack,
                    eGameMoudleType.eGMT_Barrack_PeiZhi_Slot5);
                if (slot5UnlockInfo != null)
                {
                    bottomLeft.Find("Icon_SoldierLock5").gameObject.SetActive(true);
                    bottomLeft.Find("Icon_SoldierLock5Tips").gameObject.SetActive(true);
                    bottomLeft.Find("Icon_SoldierLock5Tips").GetComponent<TotemUILabel>().SetText(slot5UnlockInfo.m_ConditionParam + new TotemString(36000164).GetSystemString());
                }
            }
            else
            {
                GameController.Instance.UnlockSoldierIndex = 5;
                bottomLeft.Find("Icon_SoldierLock5").gameObject.SetActive(false);
                bottomLeft.Find("Icon_SoldierLock5Tips").gameObject.SetActive(false);
            }
        }
        HLog.LogError("  ~~~~~~~~~~ GameController.Instance.UnlockSoldierIndex " + GameController.Instance.UnlockSoldierIndex);

        //战术卡检查
        GameController.Instance.UnlockMagicIndex = 0;
        // UnlockMagicIndex becomes i+1 for the last threshold the player's level meets. With
        // thresholds {5, 10, 20} and level 12, the loop sets 1, then 2, and skips 20, ending at 2.
        var playerInfo = PNet.pNet.Instance.GetLocalPlayer();
        for (int i = 0; i < GameConf.Magic_Unlock_Level.Length; i++ )
        {
            if (playerInfo.GetPlayerLevel() >= GameConf.Magic_Unlock_Level[i])
            {
                GameController.Instance.UnlockMagicIndex = i+1;
            }
        }
        HLog.LogError("  ~~~~~~~~~~ GameController.Instance.UnlockMagicIndex " + GameController.Instance.UnlockMagicIndex);

        // The soldier tutorial finger lives under m_option_ui, a public field that must be
        // assigned in the scene. The tactic finger may already have been found by
        // initPlayerFightConf, hence the null check.
        tutorial_soldier_create = m_option_ui.transform.FindChild("Camera/tutorial_create_soldier").gameObject;
        if (tutorial_magic_create == null)
        {
            tutorial_magic_create = base.transform.FindChild("BottomLeft/btn_magic_1/Icon_finger").gameObject;
        }

        SetMaskActive(false);

        // Sets the main camera's field of view to 21 for all modes.
        Camera.mainCamera.fieldOfView = 21;
        m_mainCamera = Camera.mainCamera.gameObject;
        // Qualifying battles clone the main camera with a fixed position, rotation and field of
        // view 20, then deactivate the original. Update keeps the clone's field of view from
        // rising above 20.
        if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying)
        {
            myCamera = Instantiate(m_mainCamera) as GameObject;
            myCamera.transform.parent = m_mainCamera.transform.parent;
            myCamera.transform.localPosition = new Vector3(45.25f, 10, 10);
            Quaternion rotation = new Quaternion();
            rotation.eulerAngles = new Vector3(33, 218, 0);
            myCamera.transform.localRotation = rotation;
            myCamera.transform.localScale = m_mainCamera.transform.localScale;
            m_mainCamera.SetActive(false);

            Camera newC = myCamera.GetComponent<Camera>();
            if (newC != null)
                newC.fieldOfView = 20;

            // Gets the CameraController component from whichever camera Camera.mainCamera returns
            // after the swap and locks it.
            CameraController cc = Camera.mainCamera.GetComponent<CameraController>();
            cc.Locked = true;
        }
        string str1 = string.Format("fighthud start end");
        if (null != DetectLeaks.Instance)
        {
            DetectLeaks.Instance.AddString(str1);
        }

        // The auto-fight button is hidden by default and shown only in normal, non-story battles.
        // There, the battle indices are reset to 0. If auto-fight is unlocked, the click is bound;
        // otherwise the collider is disabled and the lock and unlock tip are shown.
        transform.FindChild("AutofightBtn").gameObject.SetActive(false);
        if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal && GameController.Instance.m_JuQingMode != JuQingMode.yes_JuQing)
        {
            transform.FindChild("AutofightBtn").gameObject.SetActive(true);
            GameController.Instance.BattleSoldierIndex = 0;
            GameController.Instance.BattleMagicIndex = 0;
            var autoFightUnlockInfo = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID(eGameSystemType.eGST_AutoFight,
                eGameMoudleType.eGMT_AutoFight);
            if (autoFightUnlockInfo != null)
            {
                transform.FindChild("AutofightBtn/Tips").GetComponent<TotemUILabel>().SetText(autoFightUnlockInfo.m_ConditionParam + new TotemString(36000164).GetSystemString());
            }
            transform.FindChild("AutofightBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001396));
            transform.FindChild("AutofightBtn/Background").gameObject.SetActive(false);
            if (UnlockMoudleManager.Instance.IsAutoFightUnlock())
            {
                transform.Find("AutofightBtn/Lock").gameObject.SetActive(false);
                transform.FindChild("AutofightBtn/Tips").gameObject.SetActive(false);

                UIEventListener.Get(transform.FindChild("AutofightBtn").gameObject).onClick = OnAutofightBtnClick;
            }
            else
            {
                transform.FindChild("AutofightBtn").GetComponent<BoxCollider>().enabled = false;
                transform.Find("AutofightBtn/Lock").gameObject.SetActive(true);
                transform.FindChild("AutofightBtn/Tips").gameObject.SetActive(true);
            }
        }
        // Read after all the setup above, whether or not the button ended up active.
        m_autoFightPos = base.transform.Find("AutofightBtn").localPosition;
    }

    /// <summary>
    /// Runs every time the component is enabled. It turns auto-fight off, clears the
    /// opening-finished flag and informs OnlinePVPException that the game began. It also enables
    /// automatic time pieces for anything other than a live match against a human, meaning any
    /// non-match game or any robot game.
    /// </summary>
    void OnEnable()
    {
        GameController.Instance.IsAutofight = false;
        isCameraAniEnd = false;

        OnlinePVPException.Instance.SetGameBegin();
        pop_camera_transform = GameObject.Find("ViewSetting/Camera").transform;
        string str = string.Format("fighthud enabled");
        if (null != DetectLeaks.Instance)
        {
            DetectLeaks.Instance.AddString(str);
        }
        if (GameController.Instance.CurGameMode != GameMode.eGM_MatchMode ||
            GameController.Instance.isRobotGame)
        {
            BehaviourMgr.Instance.AutoAddTimePieces = true;
        }
    }

    /// <summary>
    /// Clears the static instance so that callers do not reach a destroyed HUD.
    /// </summary>
    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Marks the game as ended by connection break. This sets the flag HandleFightResult waits for,
    /// blocks further death messages and resets queued network events.
    /// </summary>
    void OnOpponentLost()
    {
        GameController.Instance.EndType = GameEndType.CONNECTION_BREAK;
        BehaviourMgr.Instance.AutoAddTimePieces = true;
        uiHud.Instance.bGameOver = true;
        GameController.Instance.canSentDieMessage = false;
        NetEventManager.Instance.ResetNetEvent();
    }

    // “Pause”按键点击
    void OnClickPause(GameObject go)
    {
        // Any skill the cursor is holding is released when the pause or setting button is pressed.
        CursorInfo.Instance.releasePickedSkill();
    }

    /// <summary>
    /// Story skip: sends a skip request with flag 1 (HandleFightResult uses 0 when the story fight
    /// ends by itself). It stops this component's coroutines, plays the radial blur and starts the
    /// exit sequence. The clicked collider is disabled so that a second tap cannot start the
    /// sequence again.
    /// </summary>
    void OnClickSkip(GameObject go)
    {
        isSkipping = true;
        GameController.Instance.is_need_show_settle_page = false;
        HLog.LogError("=====Click Skip Buttom=====" + GameController.Instance.DurationTime);
        PNet.pNet.Instance.SkipJuqing((byte)1, (int)GameController.Instance.DurationTime);
        StopAllCoroutines();
        StartCoroutine(OnZhuangPingComplete(0f));
        StartCoroutine(ExitGenernalSense());
        BoxCollider _col = go.GetComponent<BoxCollider>();
        _col.enabled = false;
    }
    // Update is called once per frame
    void Update()
    {
        // Stops updating the clock once the game-over flag is set.
        if (!uiHud.Instance.m_bGameOver)
        {
            updateTime();
        }
        // Live HP and coin updates run only in modes whose top panels show headquarters HP. They
        // are skipped in the offline-challenge-style modes and in story battles.
        if (GameController.Instance.gamePlayMode != GamePlayMode.eGPM_Snipe &&
            GameController.Instance.gamePlayMode != GamePlayMode.eGPM_OfflineChallenge &&
            GameController.Instance.gamePlayMode != GamePlayMode.eGPM_Qualifying &&
            GameController.Instance.m_JuQingMode != JuQingMode.yes_JuQing&&
            GameController.Instance.gamePlayMode != GamePlayMode.eGPM_FuBen &&
            GameController.Instance.gamePlayMode != GamePlayMode.eGPM_WorldBoss
            )
        {
            updatePlayerInfoPanel();
        }
        
        // Called every frame. Its own flags ensure the end pages appear once.
        HandleFightResult();
        // When skill names are queued, the first free banner slot, if any, takes the oldest entry.
        // With two entries queued and both slots free, one frame fills slot 0 and the next fills
        // slot 1. A third entry waits until a slot clears after 2 s.
        if (m_SkillStruct.Count > 0)
        {
            int posIndex = -1;
            for (int index = 0; index < SkillShow.Length; index++)
            {
                if (SkillShow[index] == false)
                {
                    posIndex = index;
                    break;
                }
            }
            if (posIndex != -1)
            {
                ShowNextSkillName(posIndex);
            }
        }

        // Only the cloned qualifying camera exists here. Its field of view is clamped back to 20
        // each frame if anything raised it.
        if (myCamera != null)
        {
            Camera newC = myCamera.GetComponent<Camera>();
            if (newC.fieldOfView > 20)
            {
                newC.fieldOfView = 20;
            }
        }

        OnlinePVPException.Instance.Update(base.gameObject);

        // The callback sets this flag on a server timeout. The end dialog depends on whether the
        // connection was lost or only timed out, and the flag is cleared so that the dialog is
        // raised only once per timeout.
        if (m_hud_callback != null && m_hud_callback.bGameServerTimeOut == true)
        {
            if (m_hud_callback.IsPnetLost)
                uiAttachment.Instance.OnGameEndTimeOut(GlobalDef.GameServerLostID);
            else
                uiAttachment.Instance.OnGameEndTimeOut(GlobalDef.GameServerTimeOutID);
            m_hud_callback.bGameServerTimeOut = false;
        }


        // The settings button is hidden every frame in WorldBoss mode and shown in all other
        // modes.
        if (m_setting != null)
        {
            if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss)
            {
                m_setting.gameObject.SetActive(false);
            }
            else
            {
                m_setting.gameObject.SetActive(true);
            }
        }

        // After SwitchLevelLightMap(10, 13), m_runTime grows by each frame's deltaTime. When 10 +
        // m_runTime first exceeds 13, just over 3 s later, the level lightmap is switched back on
        // and the timer resets.
        if (m_switchLightMap)
        {
            m_runTime += Time.deltaTime;
            if (m_beginTime + m_runTime > m_endTime)
            {
                m_runTime = 0;
                m_switchLightMap = false;
                GirdManager.Mgr.SwitchLevelLightMap(true);
            }
        }

        // Called every frame; Autofight itself limits its work to every 0.5 s.
        Autofight();
    }

    /// <summary>
    /// Computes map length and the local party's left-edge distance for GameController, then places
    /// two headquarters markers on the minimap. Markers are created only in modes that show the
    /// map, and are kept hidden in single-player.
    /// </summary>
    void RefreshSmallMap()
    {
        //移动地图显示开关
        bool visiable = true;
        // The listed modes hide the minimap markers. The map length and left point are still
        // stored for them.
        if(GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe ||
           GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge ||
           GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying||
           GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen||
           GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss){
            visiable = false;
        }

         // Map length is the absolute x distance between the two headquarters, truncated to an
         // int.
         GameController.Instance.m_mapLength =(int)Mathf.Abs(m_opponentHeadquarterController.myTransform.position.x - m_selfHeadquarterController.myTransform.position.x);
        float xoffset = GirdManager.Mgr.mLeftUpConer.x;
        float zoffset = GirdManager.Mgr.mLeftUpConer.z;
        //distance from headquarter to leftside of map
        int left_distance = (int)m_selfHeadquarterController.myTransform.position.x - (int)xoffset;
        // left_distance and right_distance are each headquarters' x offset from the grid's
        // upper-left corner. The local player's one becomes m_mapLeftPoint below.
        int right_distance = (int)m_opponentHeadquarterController.myTransform.position.x - (int)xoffset;

        // Vertical marker offset: the negated z difference is scaled by 10/3 with integer
        // division. With a headquarters z of 2 and a corner z of 8, the result is -(2-8)*10/3 =
        // 60/3 = 20.
        int up_distance = -((int)m_selfHeadquarterController.myTransform.position.z - (int)zoffset) * 10 / 3;
        int down_distance = -((int)m_opponentHeadquarterController.myTransform.position.z - (int)zoffset) * 10 / 3;

        // The map lookup happens after the GameController values are stored, so a missing map only
        // skips the markers.
        GameObject small_map = GameObject.Find("UI Root (2D)/Camera/Anchor/HUD_Panel/Top/MapView");
        if (null == small_map)
        {
            HLog.LogWarning("FightHUD RefreshSmallMap, small map is null! ");
            return;
        }
        GameObject self_home_point = null;
        GameObject opponent_home_point = null;

        // Each marker is a new instance of the map_point resource parented under the map. Any
        // failed instantiation ends the method early.
        if (visiable)
        {
            self_home_point = Instantiate(Resources.Load("map_point")) as GameObject;
            if (null == self_home_point)
            {
                HLog.LogWarning("FightHUD RefreshSmallMap, self_home_point is null! ");
                return;
            }
            self_home_point.transform.parent = small_map.transform;
            self_home_point.transform.localRotation = Quaternion.identity;


            opponent_home_point = Instantiate(Resources.Load("map_point")) as GameObject;
            if (null == opponent_home_point)
            {
                HLog.LogWarning("FightHUD RefreshSmallMap, opponent_home_point is null! ");
                return;
            }
            opponent_home_point.transform.parent = small_map.transform;
            opponent_home_point.transform.localRotation = Quaternion.identity;

            if (GameController.Instance.CurGameMode == GameMode.eGM_SinglePlayer)
            {
                opponent_home_point.SetActive(false);
                self_home_point.SetActive(false);
            }
            else
            {
                opponent_home_point.SetActive(true);
                self_home_point.SetActive(true);
            }
        }

        // Party 0 puts the local marker at x = 0 in blue and the opponent at x = 300 in red. Party
        // 1 mirrors this. Both markers are drawn at depth 9.
        if (m_selfHeadquarterController.m_iParty == 0)
        {
            GameController.Instance.m_mapLeftPoint = left_distance;

            if (visiable)
            {
                self_home_point.transform.localPosition = new Vector3(0, up_distance, -1);
                UISprite selfSprite = self_home_point.GetComponent<UISprite>();
                selfSprite.spriteName = TEAM_BLUE;
                selfSprite.MakePixelPerfect();
                selfSprite.depth = 9;

                opponent_home_point.transform.localPosition = new Vector3(300, down_distance, -1);
                UISprite opponentSprite = opponent_home_point.GetComponent<UISprite>();
                opponentSprite.spriteName = TEAM_RED;
                opponentSprite.MakePixelPerfect();
                opponentSprite.depth = 9;
            }
        }
        else
        {
            GameController.Instance.m_mapLeftPoint = right_distance;

            if (visiable)
            {
                self_home_point.transform.localPosition = new Vector3(300, up_distance, -1);
                UISprite selfSprite = self_home_point.GetComponent<UISprite>();
                selfSprite.spriteName = TEAM_RED;
                selfSprite.MakePixelPerfect();
                selfSprite.depth = 9;

                opponent_home_point.transform.localPosition = new Vector3(0, down_distance, -1);
                UISprite opponentSprite = opponent_home_point.GetComponent<UISprite>();
                opponentSprite.spriteName = TEAM_BLUE;
                opponentSprite.MakePixelPerfect();
                opponentSprite.depth = 9;
            }
        }

    }

    /// <summary>
    /// Formats GameController.ShowGameTime as zero-padded mm:ss. For example, 125.7 s floors to
    /// 125, giving minute 2 and second 5, which shows as "02:05". 600 s gives "10:00". Minutes are
    /// not capped, so 6000 s gives "100:00".
    /// </summary>
    void updateTime() {
        int curTime = Mathf.FloorToInt(GameController.Instance.ShowGameTime);
        int minute = curTime / 60;
        int second = curTime % 60;
        string timeStr = string.Empty;
        if (minute < 10)
        {
            timeStr = "0" + minute.ToString() + ":";
        }
        else
        {
            timeStr = minute.ToString() + ":";
        }

        if (second < 10)
        {
            timeStr = timeStr + "0" + second.ToString();
        }
        else
        {
            timeStr += second.ToString();
        }

        // Timed-survival levels show the clock in red; every other win condition shows it in
        // white.
        if (GameController.Instance.WinCondition == NewAILevelTemplate.eWinCondition.eLimitTimeAlive)
        {
            m_label_time.SetText(new TotemString(timeStr, Color.red));
        }
        else
        {
            m_label_time.SetText(new TotemString(timeStr, Color.white));
        }
    }

    // 初始化关卡相关信息
    void initLevelInfo() 
    {
        // Single-player normal and challenge modes show the goal strip. FuBen has its own branch
        // showing the next layer, and every other case hides the goal strip.
        if(GameController.Instance.CurGameMode == GameMode.eGM_SinglePlayer &&
            (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal||
                GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe||
                GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge||
                GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying ||
                GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss))
        {
                transform.FindChild("goal").gameObject.SetActive(true);

                // The level template supplies the goal text for both the centre goal panel and the
                // goal strip label.
                int newLevelID = GameController.Instance.LocalPlayer.CurrentLevelId;
                NewAILevelTemplate ailevel = GameConf.Instance.GetNewAILevelByID(newLevelID);
                if (null != ailevel)
                {
                    GameObject goal_panel = transform.parent.FindChild("GoalPanel").gameObject;
                    Transform target_icon = goal_panel.transform.FindChild("TargetIcon");
                    Transform sandclock =target_icon.FindChild("sandclock");
                    UISprite sandclock_sprite = sandclock.gameObject.GetComponent<UISprite>();
                    Transform backLight = target_icon.FindChild("backLight");
                    Transform goalLabel = goal_panel.transform.FindChild("GoalLabel");
                    goalLabel.GetComponent<TotemUILabel>().SetText(new TotemString(ailevel.WinConditionDetailID));

                    TotemUILabel lab = transform.FindChild("goal/Label").GetComponent<TotemUILabel>();
                    if (lab != null)
                    {

                        lab.SetText(new TotemString(ailevel.WinConditionDetailID));
                    }

                    Transform goal_1 = base.transform.FindChild("goal/goal1");
                    Transform goal_2 = base.transform.FindChild("goal/goal2");
                    Transform goal_3 = base.transform.FindChild("goal/goal3");

                    goal_1.gameObject.SetActive(false);
                    goal_2.gameObject.SetActive(false);
                    goal_3.gameObject.SetActive(false);

                    // Challenge modes replace the level's goal text with fixed strings. Only
                    // normal levels pick an icon from the win condition.
                    if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe ||
                        GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge ||
                        GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying)
                        {
                            lab.SetText(new TotemString(10000394));
                        }
                    else if(GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss)
                    {
                        lab.SetText(new TotemString(10000199));
                    }
                    else
                    {
                        // Each win condition enables at most one goal icon. The kill-count
                        // condition shows none.
                        switch(ailevel.WinCondition)
                        {
                            case NewAILevelTemplate.eWinCondition.eBeatBoss :
                                goal_3.gameObject.SetActive(true);
                                // The boss id comes from the first wave event's first parameter,
                                // so the level must have at least one wave event.
                                int npcId = ailevel.WaveEvents[0].m_EventPara1;
                                NPCAttributeTemplate npcTem = GameConf.Instance.GetNpcTemplateByID(npcId);
                                HLog.Log("------id = " + npcId);
                                UISprite sprite = goal_3.FindChild("icon").GetComponent<UISprite>();
                                if (null != npcTem)
                                {
                                    TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(sprite, npcTem.soldierHeadName);
                                    TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(sandclock_sprite, npcTem.soldierHeadName);
                                }
                                else
                                {
                                    // When no NPC template matches, both the goal icon and the
                                    // centre panel icon fall back to a fixed sprite name.
                                    TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(sprite, "H1101");
                                    TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(sandclock_sprite, "H1101");
                                }
                                // Enlarges the glow behind the boss portrait to three times its
                                // current size.
                                backLight.localScale = backLight.localScale * 3.0f;
                                sandclock_sprite.MakePixelPerfect();
                                break;
                            case NewAILevelTemplate.eWinCondition.eDestroyCrystal :
                                goal_1.gameObject.SetActive(true);
                                break;
                            case NewAILevelTemplate.eWinCondition.eLimitTimeAlive : 
                                goal_2.gameObject.SetActive(true);
                                break;
                            case NewAILevelTemplate.eWinCondition.eKillSoldierMount :
                                break;
                        }
                    }
                }
                else
                {
                    // Without a level template, all goal icons are hidden and only the mode-based
                    // text is set.
                    Transform goal_1 = base.transform.FindChild("goal/goal1");
                    Transform goal_2 = base.transform.FindChild("goal/goal2");
                    Transform goal_3 = base.transform.FindChild("goal/goal3");

                    goal_1.gameObject.SetActive(false);
                    goal_2.gameObject.SetActive(false);
                    goal_3.gameObject.SetActive(false);

                    TotemUILabel lab = transform.FindChild("goal/Label").GetComponent<TotemUILabel>();
                    HLog.LogError(string.Format("wincondition = {0}", GameController.Instance.gamePlayMode));
                    if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe ||
                        GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge ||
                        GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying||
                        GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen)
                    {
                        lab.SetText(new TotemString(10000394));
                    }
                    else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss)
                    {
                        lab.SetText(new TotemString(10000199));
                    }
                    else
                    {
                        HLog.Log("Empty Goal map");
                    }
                }
        }
        else if(GameController.Instance.CurGameMode == GameMode.eGM_SinglePlayer &&(GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen))
        {
            // FuBen battles show the next instance layer and that instance's layer count after a
            // system string. Layer 2 of 5 reads as the prefix followed by "2/5". All goal icons
            // are hidden.
            transform.FindChild("goal").gameObject.SetActive(true);

            TotemUILabel lab = transform.FindChild("goal/Label").GetComponent<TotemUILabel>();
            if(lab != null)
            {
                PNet.UserInstanceInfo nextInfo = GameController.Instance.GetNextUserInstanceInfo(GameController.Instance.CurUserInstanceInfo);
                string msg = new TotemString(36000005).GetSystemString() + nextInfo.layer + "/" +
                    GameController.Instance.GetInstanceLayerCount(nextInfo.id);
                lab.SetText(new TotemString(msg));
            }

            Transform goal_1 = base.transform.FindChild("goal/goal1");
            Transform goal_2 = base.transform.FindChild("goal/goal2");
            Transform goal_3 = base.transform.FindChild("goal/goal3");

            goal_1.gameObject.SetActive(false);
            goal_2.gameObject.SetActive(false);
            goal_3.gameObject.SetActive(false);
        }
        else
        {
            transform.FindChild("goal").gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Binds the HP bars and portraits to the correct side for the local party and resolves both
    /// headquarters controllers. The later HP refresh, button setup and minimap code read those
    /// controllers.
    /// </summary>
    void initPlayerInfoPanel() {
        // 血量
        HiccupPlayer player = GameController.Instance.LocalPlayer;
        // The coin label is filled straight from this controller, so a missing headquarters for
        // the local party/seat fails here.
        m_selfHeadquarterController = GameController.Instance.GetHeaderquarter(player.Party, player.Seat);
        HLog.Log("4444 : m_selfHeadquarterController is NULL ? " + (m_selfHeadquarterController == null) + " Party : " + player.Party + " Seat : " + player.Seat);

        m_self_label_coin = GetComponentInChild<TotemUILabel>("Label_Coin", "BottomLeft");
        m_self_label_coin.SetText(new TotemString(m_selfHeadquarterController.Coins.ToString(), Color.white));

        
        GameObject soldier_list = transform.FindChild("BottomCenter").gameObject;

        // Party 0 plays on the left (TopLeft), and party 1 on the right.
        if (player.Party == 0)
        {
            m_self_bar_HP = GetComponentInChild<UISlider>("HP", "TopLeft");
            m_opponent_bar_HP = GetComponentInChild<UISlider>("HP", "TopRight");
            FillPlayerInfo(true, player);
        }
        else {
            m_self_bar_HP = GetComponentInChild<UISlider>("HP", "TopRight");
            m_opponent_bar_HP = GetComponentInChild<UISlider>("HP", "TopLeft");
            FillPlayerInfo(false, player);
        }

        // The opponent's panel is filled per mode. In each branch below, the BottomCenter soldier
        // list is hidden.
        if (GameController.Instance.IsSinglePlayer)
        {
            if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal)
            {
                // Normal single-player assumes Players[1] is an AI controller. Its portrait comes
                // from the NPC hero template and is scaled like player portraits.
                AIPlayerController opponent = (AIPlayerController)GameController.Instance.Players[1];
                

                m_opponentHeadquarterController = GameController.Instance.GetHeaderquarter(opponent.Party, opponent.Seat);
                HLog.Log("4444 : m_opponentHeadquarterController is NULL ? " + (m_opponentHeadquarterController == null) + " Party : " + opponent.Party + " Seat : " + opponent.Seat);

                if (opponent != null) 
                {
                    NPCHeroTemplate npcHeroTem = GameConf.Instance.GetNPCHeroTemplateByID(opponent.m_LevelHero.HeroID);
                    if (null != npcHeroTem)
                    {
                        string iconName = npcHeroTem.m_HeadPicRes;

                        UISprite iconHead = GetComponentInChild<UISprite>("Icon", "TopRight");
                        TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(iconHead, iconName);
                        iconHead.MakePixelPerfect();
                        Vector3 scale = iconHead.transform.localScale;
                        scale *= PLAYERHEAD_SCALE;
                        iconHead.transform.localScale = scale;
                    }

                    // The level is written even when no hero template is found; the name is
                    // written only when one is found.
                    if (null != npcHeroTem)
                    {
                        GetComponentInChild<TotemUILabel>("Label_Name", "TopRight").SetText(new TotemString(npcHeroTem.m_HeroName_ID, Color.yellow));
                    }
                    // The level comes from the AI level template, and the opponent HP bar starts
                    // full.
                    GetComponentInChild<TotemUILabel>("Level", "TopRight").SetText(new TotemString(opponent.m_NewAILevel.HeroLevel.ToString(), Color.white));

                    UISlider bar_HP3 = GetComponentInChild<UISlider>("HP", "TopRight");
                    bar_HP3.sliderValue = 1;
                }


                soldier_list.active = false;
            }
            else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe ||
                    GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge ||
                    GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying||
                    GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen||
                    GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss)
            {
                // Challenge modes fill the opponent side from the other seat and hide the numeric
                // HP labels on both bars. Update does not refresh these modes' HP.
                soldier_list.active = false;
                HiccupPlayer opponent = null;
                if (player.Party == 0)
                {
                    opponent = GameController.Instance.Players[1];
                    FillPlayerInfo(false, opponent);
                }
                else
                {
                    opponent = GameController.Instance.Players[0];
                    FillPlayerInfo(true, opponent);
                }


                transform.FindChild("TopLeft/HP/Label_HP").GetComponent<TotemUILabel>().enabled = false;
                transform.FindChild("TopRight/HP/Label_HP").GetComponent<TotemUILabel>().enabled = false;


                m_opponentHeadquarterController = GameController.Instance.GetHeaderquarter(opponent.Party, opponent.Seat);
                HLog.Log("4444 : m_opponentHeadquarterController is NULL ? " + (m_opponentHeadquarterController == null) + " Party : " + player.Party + " Seat : " + player.Seat);
            }
        }
        else
        {
            // Multiplayer fills the opponent from the player slot of the other party, using the
            // same side mapping as the local player.
            HiccupPlayer opponent = null;
            if (player.Party == 0)
            {
                opponent = GameController.Instance.Players[1];
                FillPlayerInfo(false, opponent);
            }
            else
            {
                opponent = GameController.Instance.Players[0];
                FillPlayerInfo(true, opponent);
            }

            m_opponentHeadquarterController = GameController.Instance.GetHeaderquarter(opponent.Party, opponent.Seat);
            HLog.Log("4444 : m_opponentHeadquarterController is NULL ? " + (m_opponentHeadquarterController == null) + " Party : " + opponent.Party + " Seat : " + opponent.Seat);


            soldier_list.active = false;
        }


    }

    /// <summary>
    /// Binds the six soldier buttons and three tactic buttons to the local player's configured
    /// soldiers and selected tactics. It needs m_selfHeadquarterController from
    /// initPlayerInfoPanel.
    /// </summary>
    void initPlayerFightConf()
    {
        HiccupPlayer player = GameController.Instance.LocalPlayer;

        SoldierBaseInfo[] info_array = player.SoldierBaseInfo_Array_Conf;
        // Expects at least six soldier config entries. Slots without a matching HUD_SoldierUI
        // button are skipped.
        for (int i = 0; i < 6; ++i)
        {
            HLog.LogWarning("=========================================================================== soldier_id " + info_array[i].soldier_id);
            SoldierBaseAttributeTemplate soldier_att = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(info_array[i].soldier_id);

            HUD_SoldierUI soldierUI = GetComponentInChild<HUD_SoldierUI>("btn_soldier_" + (i + 1), "BottomLeft");
            if (null != soldierUI)
            {
                soldierUI.init(i, soldier_att, m_selfHeadquarterController);
            }

        }

        // The tactic finger is cached here because Start may reach this before its own lookup.
        // Start then sees it is already set.
        if (tutorial_magic_create == null)
        {
            tutorial_magic_create = base.transform.FindChild("BottomLeft/btn_magic_1/Icon_finger").gameObject;
        }
        // 先判断等级
        if (PNet.pNet.Instance.GetLocalPlayer().GetPlayerLevel() < GameConf.Magic_Unlock_Level[0]) 
        {
            // Below the first tactic unlock level, the tactic tutorial finger is hidden.
            set_magic_finger_active(false);
        } 
        // 初始化战术界面
        List<int> magicId_array = player.SelectedJinengs;
        // Expects at least three selected tactic ids. Each one is bound to btn_magic_1 to
        // btn_magic_3.
        for (int i = 0; i < 3; ++i)
        {
            PlayerJinengTemplate tem_magic = GameConf.Instance.GetPlayerJinengByID(magicId_array[i]);
            HUD_MagicUI magicUI = GetComponentInChild<HUD_MagicUI>("btn_magic_" + (i + 1), "BottomLeft");
            magicUI.init(i, tem_magic, m_selfHeadquarterController);
        }
        
    }

    /// <summary>
    /// Finds the named group directly under this HUD, then the named child under it. It returns
    /// null if either is missing, or the component of type T otherwise.
    /// </summary>
    T GetComponentInChild<T>(string childName, string parentName) where T : Component
    {
        Transform parent_trans = this.transform.FindChild(parentName);
        if (null != parent_trans)
        {
            Transform child_trans = parent_trans.FindChild(childName);
            if (null != child_trans)
            {
                return child_trans.GetComponent<T>();
            }
        }
        return null;
    }

    /// <summary>
    /// Fills one side's portrait, name, level, HP bar and flag. isLeft picks TopLeft or TopRight.
    /// The flag is blue for the local player's party and red otherwise.
    /// </summary>
    void FillPlayerInfo(bool isLeft, HiccupPlayer player)
    {
        string parentName = "TopLeft";
        if (!isLeft)
        {
            parentName = "TopRight";
        }
        
        UISprite iconHead = GetComponentInChild<UISprite>("Icon", parentName);
        string iconName = null;
        // A negative head picture id uses a fixed fallback sprite name. Otherwise the player icon
        // is used, replaced by the NPC icon for a non-local player in FuBen or WorldBoss when that
        // level data exists.
        if (player.HeadPic < 0)
        {
            iconName = "P9999";
        }
        else
        {
            iconName = GameController.Instance.GetPlayerHeadIconName(player.HeadPic);
            if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen && !player.IsLocalPlayer && player.FuBenLevel != null)
            {
                iconName = player.FuBenLevel.NpcHeadIcon;
            }
            if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss && !player.IsLocalPlayer && player.WorldBossLevel != null)
            {
                iconName = player.WorldBossLevel.NpcHeadIcon;
            }

        }
        TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(iconHead, iconName);
        iconHead.MakePixelPerfect();
        Vector3 scale = iconHead.transform.localScale;
        scale *= PLAYERHEAD_SCALE;
        iconHead.transform.localScale = scale;

        string nameStr = string.Empty;
        string levelStr = string.Empty;
        // Non-local FuBen or WorldBoss players show the NPC's name and level, and stay blank when
        // that level data is missing. Everyone else shows their own name and level.
        if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen && !player.IsLocalPlayer)
        {
            if (player.FuBenLevel != null)
            {
                nameStr = new TotemString(player.FuBenLevel.NpcNameID).GetSystemString();
                levelStr = player.FuBenLevel.NpcLevel.ToString();
            }

        }
        else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss && !player.IsLocalPlayer)
        {
            if (player.WorldBossLevel != null)
            {
                nameStr = new TotemString(player.WorldBossLevel.NpcNameID).GetSystemString();
                levelStr = player.WorldBossLevel.NpcLevel.ToString();
            }
        }
        else
        {
            nameStr = player.PlayerName;
            levelStr = player.Level.ToString();
        }

        GetComponentInChild<TotemUILabel>("Label_Name", parentName).SetText(new TotemString(nameStr, Color.yellow));
        GetComponentInChild<TotemUILabel>("Level", parentName).SetText(new TotemString(levelStr, Color.white));

        UISlider bar_HP = GetComponentInChild<UISlider>("HP", parentName);
        bar_HP.sliderValue = 1;

        UISprite flag = GetComponentInChild<UISprite>("flag", parentName);
        if (player.m_iParty == GameController.Instance.LocalPlayer.m_iParty)
        {
            flag.spriteName = "flag_blue";
        }
        else
        {
            flag.spriteName = "flag_red";
        }
    }

    /// <summary>
    /// Called from Update. It sets each bar to HP/max HP and writes the value as white current plus
    /// blue "/max". With 750 of 1000, the bar reads 0.75 with "750/1000". Coins are refreshed for
    /// the local side only.
    /// </summary>
    void updatePlayerInfoPanel()
    {

        if (null != m_selfHeadquarterController)
        {
            int hp = m_selfHeadquarterController.Hp;
            int oriHp = m_selfHeadquarterController.OriHp;

            m_self_bar_HP.sliderValue = (float)hp / (float)oriHp;
            m_self_bar_HP.GetComponentInChildren<TotemUILabel>().SetText(new TotemString(hp.ToString(), Color.white) + new TotemString("/" + oriHp.ToString(), Color.blue));

            m_self_label_coin.SetText(new TotemString(m_selfHeadquarterController.Coins.ToString(), Color.white));
        }

        if (null != m_opponentHeadquarterController)
        {
            int hp = m_opponentHeadquarterController.Hp;
            int oriHp = m_opponentHeadquarterController.OriHp;

            m_opponent_bar_HP.sliderValue = (float)hp / (float)oriHp;
            m_opponent_bar_HP.GetComponentInChildren<TotemUILabel>().SetText(new TotemString(hp.ToString(), Color.white) + new TotemString("/" + oriHp.ToString(), Color.blue));

        }
    }

    /// <summary>
    /// Runs every frame. Once the game-over flag is set and the game was not interrupted, it calls
    /// GameEnd and shows the matching page a single time. Tutorials wait until their controller
    /// allows the end screen.
    /// </summary>
    void HandleFightResult() {
        if(uiHud.Instance.m_bGameOver && !GameController.Instance.IsInterrupt()){
            bool bCanShow = true;
            if (GameController.Instance.IsTutorial)
            {
                // In tutorials, the controller at seat 1 decides when the end screen may appear.
                // Until then, the method does nothing and is retried next frame.
                TutorialPlayerController mainPlayerController = (TutorialPlayerController)GameController.Instance.getPlayerBySeat(1);
                if (!mainPlayerController.CanShowGameEnd)
                {
                    bCanShow = false;
                }
            }
            if (!m_has_show_over_page && bCanShow)
            {
                HLog.LogWarning("FighHUD HandleFightResult, can show ");
                m_has_show_over_page = true;
                // GameEnd and the result flag are set before the pages, so the pages see the final
                // winner. Tutorial games stop here and show no page.
                GameController.Instance.GameEnd(false);
                m_bHasCalcGameResule = true;
                if (!GameController.Instance.IsTutorial && !GameController.Instance.IsTutorialMatch)
                {
                if (GameController.Instance.IsSinglePlayer)
                {
                    HLog.LogWarning("FighHUD HandleFightResult, can show and is single player ");
                    if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal)
                    {
                        HLog.LogWarning("~~~~ FightHUD pve end, level " + GameController.Instance.LocalPlayer.CurrentLevelId);
                        NewAILevelTemplate ailevel = GameConf.Instance.GetNewAILevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId,
                                                                                        GameController.Instance.LocalPlayer.CurrentLevelId);
                        if (null != ailevel)
                        {
                            HLog.Log("-----------------------ailevel.Tips " + ailevel.Tips);
                            GameController.Instance.nPVEEndShowLoading = ailevel.Tips;
                        }
                        // Story battles skip the settlement page. They report the skip with flag 0
                        // and duration, play the blur and leave through ExitGenernalSense.
                        if (GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing)
                        {
                            GameController.Instance.is_need_show_settle_page = false;
                            HLog.Log("======DurationTime====" + GameController.Instance.DurationTime);
                          
                            PNet.pNet.Instance.SkipJuqing((byte)0, (int)GameController.Instance.DurationTime);
                            StartCoroutine(OnZhuangPingComplete(0f));
                            StartCoroutine(ExitGenernalSense());
                        }
                        else {

                            // Normal PvE sets is_local_player_win and shows the win page or the
                            // lose page. Only a loss also sends an analytics failure event and a
                            // PvE lose request from here.
                            if (GameController.Instance.LocalPlayer.IsWinner)
                            {
                                HLog.LogWarning("~~~~~~  PvE Win ~~~~~~~");
                                GameController.Instance.is_need_show_settle_page = true;
                                ShowWinPage();
                                GameController.Instance.is_local_player_win = true;
                            }
                            else
                            {
                                HLog.LogWarning("~~~~~~  PvE Lose ~~~~~~~");
                                GameController.Instance.is_need_show_settle_page = true;
                                ShowLosePage();
                                GameController.Instance.is_local_player_win = false;
                                TalkingDataController.OnTalkingDataFailed(
                                    "PVE_" + GameController.Instance.LocalPlayer.CurrentLevelId, 
                                    new TotemString(36000006).GetSystemString());
                                PNet.pNet.Instance.SendPVEEndGameRequest(
                                    GameController.Instance.LocalPlayer.CurrentLevelId,
                                    PNet.PVE_RESULT_TYPE.PVE_RESULT_TYPE_LOSE, 
                                    (short)0, 0, (short)0);
                            }
                        }
                    }
                    else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe ||
                            GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge ||
                            GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying ||
                            GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen ||
                            GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss)
                    {
                        HLog.Log("~~~~ FightHUD  offline pvp end ");
                        if (GameController.Instance.LocalPlayer.IsWinner)
                        {
                            HLog.Log("~~~~~~  FightHUD offline Win ~~~~~~~");
                            GameController.Instance.is_need_show_settle_page = true;
                            ShowWinPage();
                            GameController.Instance.is_local_player_win = true;
                        }
                        else
                        {
                            HLog.Log("~~~~~~  FightHUD offline Lose ~~~~~~~");
                            GameController.Instance.is_need_show_settle_page = true;
                            ShowLosePage();
                            GameController.Instance.is_local_player_win = false;
                        }
                    }
                }
                else if (GameController.Instance.CurGameMode == GameMode.eGM_MatchMode)
                {
                    // In match mode, only surrender and connection-break endings are handled here.
                    // They show the page and write m_isWin for both players, marking everyone in
                    // the local party as winner or loser to match.
                    if (GameController.Instance.EndType == GameEndType.SURREND ||
                        GameController.Instance.EndType == GameEndType.CONNECTION_BREAK)
                    {
                        HLog.LogWarning("FightHUD HandleFightResult, match mode, game over, some one gives up ~~");
                        if (GameController.Instance.LocalPlayer.IsWinner)
                        {
                            HLog.LogWarning("FightHUD HandleFightResult, PvP WIN, opponent gives up ~~");
                            GameController.Instance.is_need_show_settle_page = true;
                            ShowWinPage();
                            GameController.Instance.is_local_player_win = true;
                            for (int i = 0; i < 2; ++i)
                            {
                                if (GameController.Instance.Players[i].m_iParty ==
                                    GameController.Instance.LocalPlayer.m_iParty)
                                {
                                    GameController.Instance.Players[i].m_isWin = true;
                                }
                                else
                                {
                                    GameController.Instance.Players[i].m_isWin = false;
                                }
                            }
                        }
                        else
                        {
                            HLog.LogWarning("FightHUD HandleFightResult, PvP fail, you give up ~~");
                            GameController.Instance.is_need_show_settle_page = true;
                            ShowLosePage();
                            GameController.Instance.is_local_player_win = false;
                            for (int i = 0; i < 2; ++i)
                            {
                                if (GameController.Instance.Players[i].m_iParty ==
                                    GameController.Instance.LocalPlayer.m_iParty)
                                {
                                    GameController.Instance.Players[i].m_isWin = false;
                                }
                                else
                                {
                                    GameController.Instance.Players[i].m_isWin = true;
                                }
                            }
                        }
                    }
                }
                }

                // Runs once with the end pages, and only when m_bWriteStats was set beforehand.
                if (m_bWriteStats)
                {
                    m_bWriteStats = false;
                    m_hud_callback.NotifyWriteStats(PNet.pNet.Instance.GetLocalPlayer());
                }
            }
            
        }
    }

        /// <summary>
        /// Story exit: 1.5 s after start, the role_disappear object is shown and its exit effect
        /// played. After another 1.9 s, the game exits normally.
        /// </summary>
        IEnumerator ExitGenernalSense()
        {
          
           
            yield return new WaitForSeconds(1.5f);
             pop_camera_transform.Find("role_disappear").gameObject.SetActive(true);

            pop_camera_transform.Find("role_disappear").GetComponent<HUD_JuqingExit>().JuqingOutShow();
            yield return new WaitForSeconds(1.9f);
            GameController.Instance.ExitGameNormally();
        }

    /// <summary>
    /// Pool of small falling-rock objects. DestroySmallRock returns each rock here 2 s after it
    /// spawns, and SmallRockShow reuses pooled rocks before creating new ones.
    /// </summary>
    private List<GameObject> LittleStones = new List<GameObject>();
    
    //销毁小的落石
    IEnumerator DestroySmallRock(GameObject go) {
        // Rather than destroying the rock, it is deactivated and pooled for SmallRockShow.
        yield return new WaitForSeconds(2f);
        LittleStones.Add(go);
        go.SetActive(false);
    }
    GameObject smallstone = null;
    //播放小的落石
    IEnumerator SmallRockShow()
    {
        // The prefab is loaded once and cached. If it cannot be loaded, no rocks are shown.
        if (smallstone == null)
        {
            smallstone = Resources.Load("SmallStone") as GameObject;
        }
        if (smallstone == null)
            yield break;
        yield return new WaitForSeconds(2f);
        // After an initial 2 s delay, one rock falls every 0.4 s until GameController reports that
        // the boss exists.
        while (!GameController.Instance.hasCreatedBoss)
        {
            GameObject yunshi_animation = null;
            if (LittleStones.Count > 0)
            {
                yunshi_animation = LittleStones[0];
                LittleStones.RemoveAt(0);
                yunshi_animation.SetActive(true);
            }
            else
                yunshi_animation = Instantiate(smallstone) as GameObject;
            // Random x between -13 and 40 and z between -10 and 10 at a fixed height of 3.2.
            // Stopping and replaying the particle system restarts the effect on reused rocks.
            yunshi_animation.transform.localPosition = new Vector3(UnityEngine.Random.RandomRange(-13f, 40f), 3.2f, UnityEngine.Random.RandomRange(-10f, 10f));
            yunshi_animation.transform.FindChild("yunshi_xiao_animation/Particle System").gameObject.particleSystem.Stop(true);
            yunshi_animation.transform.FindChild("yunshi_xiao_animation/Particle System").gameObject.particleSystem.Play(true);
            StartCoroutine(DestroySmallRock(yunshi_animation));
            yield return new WaitForSeconds(0.4f);
        }
        // The 4 s wait is longer than the 2 s return delay, so every rock still falling has
        // rejoined the pool before the pool is destroyed and the prefab released.
        yield return new WaitForSeconds(4f);
        int size = LittleStones.Count;
        for (int i = 0; i < size; i++)
        {
            Destroy(LittleStones[i]);
        }
        LittleStones.Clear();
        smallstone = null;
        Resources.UnloadUnusedAssets();
    }

     

    /// <summary>
    /// Scripted story boss scene. One frame later, the camera drag and animation flags are cleared.
    /// After 0.5 s the boss speech starts, then two skill events are sent 1.5 s apart, and 1 s
    /// after the second the rock shower begins.
    /// </summary>
    IEnumerator Bosssay(float ti)
    {
        // A single event object is created and sent twice; only its skill id changes between the
        // sends.
        NetEventGameSkillPlay evt = NetEvent.CreateNetEvent(40010) as NetEventGameSkillPlay;
        evt.m_iParty = 0;
        evt.m_iSeat = 0;
         yield return 1;
        CameraController cameraController = Camera.mainCamera.GetComponent<CameraController>();
         cameraController.m_haveDrag = false;
         cameraController.m_CameraAnimationPlaying = false;
          
         yield return new WaitForSeconds(0.5f);
        NPCAttributeTemplate tem = GameConf.Instance.GetNpcTemplateByID(16051121);
        transform.gameObject.GetComponent<HUD_BossSay>().OnPVECreateBoss(tem);
        yield return new WaitForSeconds(4f);
        evt.m_iJineng = 10000301;
        NetEventManager.Instance.SendNetEvent(evt, null);

        yield return new WaitForSeconds(1.5f);
        evt.m_iParty = 0;
        evt.m_iSeat = 0;
        evt.m_iJineng = 10000610;
        NetEventManager.Instance.SendNetEvent(evt, null);
        yield return new WaitForSeconds(1f);
        StartCoroutine(SmallRockShow());
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    public IEnumerator OnZhuangPingComplete(float delay)
    {
        // After the given delay, plays the radial blur on the main camera's TwistEffect, if the
        // camera has one.
        yield return new WaitForSeconds(delay);

        TwistEffect effect = (TwistEffect)Camera.mainCamera.gameObject.GetComponent(typeof(TwistEffect));
        if (effect)
        {
            HLog.LogError("PlayEffect ppt_PastePic");
            effect.PlayEffect(PostProcessType.ppt_RadialBlur, null);
        }

    }

	/// <summary>
	/// Opening sequence, run through uiAttachment. After 1 s it resets duration and win condition.
	/// It then plays the story or level camera animation and, outside story and FuBen battles, a
	/// 3-2-1-Go countdown. Finally it starts the game, hides the full-screen mask and enables
	/// camera moves.
	/// </summary>
	IEnumerator PlayStartAnimation()
    {
        yield return new myDelaySeconds(1);

        GameController.Instance.ResetGameDuration();
        GameController.Instance.ResetWinCondition();
        CameraController cameraController = Camera.mainCamera.GetComponent<CameraController>();
        // Story battles lock camera dragging while the opening clip plays. They then hand over to
        // Bosssay, which clears those flags.
        if (GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing)
        {

            cameraController.m_haveDrag = true;
            cameraController.m_CameraAnimationPlaying = true;

            Animation ani = Camera.mainCamera.GetComponent<Animation>();
        ani.Play("Cam_rc_opening");
        float anicliptime = ani.clip.length;
        yield return new myDelaySeconds(anicliptime);
        // If the skip button was pressed during the clip, the sequence ends here. StartGame and
        // the countdown never run, and the skip path takes over.
        if (isSkipping)
            yield break;
        StartCoroutine(Bosssay(anicliptime));
    
        }
        else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal &&
            GameController.Instance.CurGameMode == GameMode.eGM_SinglePlayer )
        {
            cameraController.m_CameraAnimationPlaying = true;

            // Normal single-player levels map a configured id from 1 to 13 to a camera clip. Id 0
            // or an unmatched id plays nothing, and the camera flag is cleared right away.
            int cameraAnimationId = 0;
            cameraAnimationId = GameConf.Instance.GetCameraAnimationIdByLevelID(GameController.Instance.LocalPlayer.CurrentLevelId);
            if(cameraAnimationId != 0)
            {
                string animationName = string.Empty;
                switch(cameraAnimationId)
                {
                    case 1:
                        animationName = "Cam_rc_01";
                        break;
                    case 2:
                        animationName = "Cam_rc_02";
                        break;
                    case 3:
                        animationName = "Cam_rc_03";
                        break;
                    case 4:
                        animationName = "Cam_rc_04";
                        break;
                    case 5:
                        animationName = "Cam_rc_05";
                        break;
                    case 6:
                        animationName = "Cam_rc_06";
                        break;
                    case 7:
                        animationName = "Cam_rc_07";
                        break;
                    case 8:
                        animationName = "Cam_rc_08";
                        break;
                    case 9:
                        animationName = "Cam_rc_09";
                        break;
                    case 10:
                        animationName = "Cam_rc_10";
                        break;
                    case 11:
                        animationName = "Cam_rc";
                        break;
                    case 12:
                        animationName = "Cam_rc_11";
                        break;
                    case 13:
                        animationName = "Cam_rc_12";
                        break;
                }

                if (animationName != string.Empty)
                {
                    Animation ani = Camera.mainCamera.GetComponent<Animation>();

                    // Clips play at double speed, so the wait is halved. For a 6 s clip, the
                    // coroutine resumes after 3 s.
                    float scale = 2.0f;
                    AnimationState ans = ani[animationName];
                    if (ans != null)
                    {
                        ans.speed = scale;
                    }
                    ani.Play(animationName);
                    float anicliptime = ani.clip.length;
                    yield return new myDelaySeconds(anicliptime/scale);
                }
            }
            cameraController.m_CameraAnimationPlaying = false;
        }
        yield return 1;

        // The countdown prefab is renamed so that HidePageExceptWinLose can find and hide it by
        // name.
        if (GameController.Instance.m_JuQingMode != JuQingMode.yes_JuQing &&
            GameController.Instance.gamePlayMode != GamePlayMode.eGPM_FuBen)
        {
            var start_animation = Instantiate(Resources.Load("BattleStart_Countdown")) as GameObject;
            start_animation.transform.name = COUNT_DOWN_GAMEOBJECT;
            start_animation.transform.parent = GameObject.Find("UI Root (2D)/Camera").transform;
            start_animation.transform.localPosition = new Vector3(10f, 80f, 0f);
            start_animation.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
            start_animation.transform.localScale = new Vector3(400f, 400f, 400f);

            var animation_3 = start_animation.transform.Find("UI_3").gameObject;
            var animation_2 = start_animation.transform.Find("UI_2").gameObject;
            var animation_1 = start_animation.transform.Find("UI_1").gameObject;
            var animation_go = start_animation.transform.Find("UI_Go").gameObject;
            animation_3.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("3DGUI");
            animation_2.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("3DGUI");
            animation_1.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("3DGUI");
            animation_go.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("3DGUI");
            animation_3.SetActiveRecursively(true);
            animation_2.SetActiveRecursively(false);
            animation_1.SetActiveRecursively(false);
            animation_go.SetActiveRecursively(false);
            float clip_length = 0f;
           
            // Each of the four stages (3, 2, 1, Go) activates only its own object, plays at double
            // speed with its sound, and waits half its clip length. Four 1 s clips take 2 s in
            // total.
            float scale = 2.0f;
            Animation an = animation_3.GetComponent<Animation>();
            if (an != null)
            {
                clip_length = an.clip.length;
                AnimationState ans = an["countdown_Number"];
                if (ans != null)
                {
                    ans.speed = scale;
                }
            }
            an.Play();
            PlayUISoundCountdown();
            yield return new myDelaySeconds(clip_length / scale);

            animation_3.SetActiveRecursively(false);
            animation_2.SetActiveRecursively(true);
            an = animation_2.GetComponent<Animation>();
            if (an != null)
            {
                clip_length = an.clip.length;
                AnimationState ans = an["countdown_Number"];
                if (ans != null)
                {
                    ans.speed = scale;
                }
            }
            an.Play();
            PlayUISoundCountdown();
            yield return new myDelaySeconds(clip_length / scale);

            animation_2.SetActiveRecursively(false);
            animation_1.SetActiveRecursively(true);
            an = animation_1.GetComponent<Animation>();
            if (an != null)
            {
                clip_length = an.clip.length;
                AnimationState ans = an["countdown_Number"];
                if (ans != null)
                {
                    ans.speed = scale;
                }
            }
            an.Play();
            PlayUISoundCountdown();
            yield return new myDelaySeconds(clip_length / scale);

            animation_1.SetActiveRecursively(false);
            animation_go.SetActiveRecursively(true);
            an = animation_go.GetComponent<Animation>();
            if (an != null)
            {
                clip_length = an.clip.length;
                AnimationState ans = an["countdown_Go"];
                if (ans != null)
                {
                    ans.speed = scale;
                }

            }
            an.Play();
            PlayUISoundGo();
            yield return new myDelaySeconds(clip_length / scale);

            // The whole countdown object is removed once Go has played.
            Destroy(start_animation);

        }
        yield return 1;
        // From this point show_tutorial_soldier_create is allowed to show its finger.
        isCameraAniEnd = true;

        // Live matches against humans reset the shared random seed and start server updates before
        // the game starts, so that both clients begin in step.
        if (GameController.Instance.CurGameMode == GameMode.eGM_MatchMode &&
            !GameController.Instance.isRobotGame)
        {
            InGameTools.ResetRandom();
            if (PNet.pNet.NetInstance != null)
            {
                PNet.pNet.NetInstance.StartGameServerUpdate();
            }
        }

        // The mask hidden right after StartGame is the one that blocked input during the opening.
        GameController.Instance.StartGame();

        m_full_screen_mask.SetActiveRecursively(false);

        Resources.UnloadUnusedAssets();
        // The goal banner animation runs only outside story battles. OnTweenbegin further limits
        // it to normal single-player.
        if (GameController.Instance.m_JuQingMode != JuQingMode.yes_JuQing)
        {
            OnTweenbegin();
        }
        HUD_CameraMove.m_isCanmove = true;
    }

    /// <summary>
    /// First step of a chain linked by Invoke, using the method names as strings. OnTweenbegin
    /// leads to OnTweenFirstBegin, then OnTweenRotateEnd, OnTweenEnd and OnShineEnd, so renaming
    /// any of them breaks the chain. This step sets the goal icon for the win condition, shows the
    /// panel and enlarges the label by 1.3.
    /// </summary>
    void OnTweenbegin()
    {
        if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal &&
            GameController.Instance.CurGameMode == GameMode.eGM_SinglePlayer)
        {
            GameObject goal_panel = transform.parent.FindChild("GoalPanel").gameObject;
            Transform target_icon = goal_panel.transform.FindChild("TargetIcon");
            Transform sandclock_trans = target_icon.FindChild("sandclock");
            UISprite sandclock = sandclock_trans.gameObject.GetComponent<UISprite>();
            Transform goalLabel = goal_panel.transform.FindChild("GoalLabel");
            if (GameController.Instance.WinCondition == NewAILevelTemplate.eWinCondition.eDestroyCrystal)
            {
                sandclock.spriteName = "red_goal_1";
                target_icon.localScale *= 3.0f;
            }
            else if (GameController.Instance.WinCondition == NewAILevelTemplate.eWinCondition.eLimitTimeAlive)
            {
                sandclock.spriteName = "goal_2";
                target_icon.localScale *= 2.0f;
            }
            goal_panel.SetActive(true);

            if (GameController.Instance.WinCondition == NewAILevelTemplate.eWinCondition.eLimitTimeAlive)
            {
                // The quaternion (0, 0, 1, 0) is a 180° turn about the z axis, flipping the
                // sandclock for timed-survival goals.
                TweenRotation.Begin(target_icon.gameObject, 0.5f, new Quaternion(0.0f, 0.0f, 1.0f, 0.0f));
            }

            TweenScale.Begin(goalLabel.gameObject, 0.5f, goalLabel.localScale * 1.3f);
            Invoke("OnTweenFirstBegin", 0.5f);
        }
    }

    /// <summary>
    /// Second step: flips the sandclock again for timed survival and shrinks the label back by 1.3,
    /// undoing the first step's growth, before the panel flies away.
    /// </summary>
    void OnTweenFirstBegin()
    {
        GameObject goal_panel = transform.parent.FindChild("GoalPanel").gameObject;
        Transform target_icon = goal_panel.transform.FindChild("TargetIcon");
        Transform sandclock_trans = target_icon.FindChild("sandclock");
        UISprite sandclock = sandclock_trans.gameObject.GetComponent<UISprite>();
        Transform goalLabel = goal_panel.transform.FindChild("GoalLabel");
        if (GameController.Instance.WinCondition == NewAILevelTemplate.eWinCondition.eLimitTimeAlive)
        {
            TweenRotation.Begin(target_icon.gameObject, 0.5f, new Quaternion(0.0f, 0.0f, 1.0f, 0.0f));
        }

        TweenScale.Begin(goalLabel.gameObject, 0.5f, goalLabel.localScale / 1.3f);

        Invoke("OnTweenRotateEnd", 0.5f);

    }

    void OnTweenRotateEnd()
    {
        GameObject goal_panel = transform.parent.FindChild("GoalPanel").gameObject;
        if (goal_panel != null)
        {

            // Components are added on each call, moving the panel to (75, 333, 1) while it shrinks
            // to RootScript.minVector over 1 s.
            TweenPosition tween = goal_panel.AddComponent<TweenPosition>();

            tween.method = UITweener.Method.EaseInOut;
            tween.from = goal_panel.transform.localPosition;
            tween.to = new Vector3(75.0f, 333.0f, 1);
            tween.duration = 1.0f;
            tween.enabled = true;

            TweenScale tweenScale = goal_panel.AddComponent<TweenScale>();
            tweenScale.ResetToBeginning();
            tweenScale.from = Vector3.one;
            tweenScale.to = RootScript.minVector;
            tweenScale.method = UITweener.Method.EaseOut;
            tweenScale.duration = 1.0f;
            tweenScale.enabled = true;


            Invoke("OnTweenEnd", 1.0f);
        }
    }

    /// <summary>
    /// Final step: hides the panel and flashes the goal2 glow from half to 1.5 times its original
    /// size over 1 s. OnShineEnd then hides it, while the strip label grows by 1.3.
    /// </summary>
    void OnTweenEnd()
    {
        GameObject goal_panel = transform.parent.FindChild("GoalPanel").gameObject;
        goal_panel.SetActive(false);

        Transform flash_trans = transform.FindChild("goal/goal2/Sprite (flash)");
        if (flash_trans != null)
        {
            GameObject flash = flash_trans.gameObject;
            flash.SetActive(true);
            Vector3 finalscale = flash_trans.localScale * 1.5f;
            flash_trans.localScale = flash_trans.localScale * 0.5f;
            TweenScale.Begin(flash, 1.0f, finalscale);

            Invoke("OnShineEnd", 1f);
        }
        Transform label_trans = transform.FindChild("goal/Label");

        TweenScale.Begin(label_trans.gameObject, 1.0f, label_trans.localScale * 1.3f);




    }

    void OnShineEnd()
    {
        Transform flash_trans = transform.FindChild("goal/goal2/Sprite (flash)");
        if (flash_trans != null)
        {
            GameObject flash = flash_trans.gameObject;
            flash.SetActive(false);
        }

    }

    /// <summary>
    /// Shows a numeric countdown from count down to 0 inclusive, replaying the animation each
    /// second. For count 3 it shows 3, 2, 1, 0 over 4 s, then hides the countdown.
    /// </summary>
    IEnumerator ShowCountDownBegin(int count)
    {
        GameObject countdown = transform.FindChild("countdown").gameObject;
        countdown.SetActive(true);

        TotemUILabel label = countdown.transform.FindChild("second").GetComponent<TotemUILabel>();

        for (int i = 0; i <= count; i++)
        {
            int num = count - i;
            label.SetText(new TotemString(num.ToString()));

            Animation ani = countdown.GetComponent<Animation>();
            ani.Stop();

            ani.Play();


            yield return new WaitForSeconds(1.0f);
        }

        countdown.SetActive(false);

    }



    /// <summary>
    /// Multiplayer and challenge modes show the plain win page. Normal PvE shows the mask and the
    /// settlement page instead, recording the PvE record count first.
    /// </summary>
    public void ShowWinPage()
    {
        HidePageExceptWinLose();
        if (!GameController.Instance.IsSinglePlayer ||
            GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe ||
            GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge ||
            GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying ||
            GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen ||
            GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss
            )
        {
            m_win_page.SetActive(true);
        }
        else
        {
            m_full_screen_mask.SetActiveRecursively(true);
            GameController.Instance.OldPVECount = PNet.pNet.Instance.GetPVEDic().Count;
            m_pve_settlement.SetActive(true);
        }
    }

    public void ShowLosePage()
    {

        HidePageExceptWinLose();

        m_lose_page.SetActive(true);
    }

    public void JuqingExit()
    {
        pop_camera_transform.Find("role_disappear").gameObject.SetActive(true);
    }

    /// <summary>
    /// Stops the opening coroutine, hides a countdown object still on screen and closes the
    /// settings page, so that result pages are not covered.
    /// </summary>
    void HidePageExceptWinLose()
    {
        StopCountDownCoroutine();

        // Looks the countdown up by the name PlayStartAnimation gave it, two levels above this
        // HUD.
        Transform countDown = base.transform.parent.parent.Find(COUNT_DOWN_GAMEOBJECT);
        if (null != countDown)
        {
            countDown.gameObject.SetActiveRecursively(false);
        }

        if (m_setting_page.active)
        {
            m_setting_page.SetActiveRecursively(false);
        }
    }

    void HideAllPage()
    {
        HidePageExceptWinLose();
        m_win_page.SetActive(false);
        m_lose_page.SetActive(false);
    }

    struct SkillNameShow
    {
        public PlayerJinengTemplate jnTemplate;
        public int iPlayerParty;
        public int iPlayerSeat;
    }
    /// <summary>
    /// FIFO queue of skill names waiting for a banner slot, filled by CreateShowPlayerSkillName and
    /// drained in Update.
    /// </summary>
    List<SkillNameShow> m_SkillStruct = new List<SkillNameShow>();

    public void CreateShowPlayerSkillName(PlayerJinengTemplate jnTemplate, int iPlayerParty, int iPlayerSeat)
    {
        SkillNameShow skillData;
        skillData.jnTemplate = jnTemplate;
        skillData.iPlayerParty = iPlayerParty;
        skillData.iPlayerSeat = iPlayerSeat;
        m_SkillStruct.Add(skillData);
    }

    /// <summary>
    /// Shows one skill banner in slot pos and removes the queue head. Callers must pass
    /// m_SkillStruct[0], as ShowNextSkillName does.
    /// </summary>
    void ShowPlayerSkillName(SkillNameShow show_vari, int pos)
    {
        SkillShow[pos] = true;
        m_SkillStruct.RemoveAt(0);
        string prefabName = "zhanshu_cast_";
        string prefabSuffix = "L";
        // Party 1 uses the right-hand template, and any other party uses the left-hand one.
        if (show_vari.iPlayerParty == 1)
        {
            prefabSuffix = "R";
        }
        prefabName += prefabSuffix;
        Transform p_Skill_Trans = pop_camera_transform.FindChild(prefabName); 
        // An existing banner of the same side is destroyed first. Its slot is freed later by its
        // own timer.
        GameObject alreadyGo = GameObject.Find(prefabName + "(Clone)");
        if(alreadyGo != null)
        {
            Destroy(alreadyGo);
        }
        GameObject go = Instantiate(p_Skill_Trans.gameObject) as GameObject;
        go.transform.parent = pop_camera_transform;
        go.transform.localRotation = p_Skill_Trans.localRotation;
        go.transform.localScale = p_Skill_Trans.localScale;
        Vector3 newPos = p_Skill_Trans.localPosition;
        // Each slot sits 100 units lower than the previous one, so slot 1 appears below slot 0.
        newPos.y -= pos * 100;
        go.transform.localPosition = newPos;
        if (GameController.Instance.GetLocalPlayer().m_iParty == show_vari.iPlayerParty)
        {
            if (prefabSuffix == "L")
            {
                go.transform.FindChild("zhanshu_cast_L_P/zhanshu_cast_L_actG/plane_txt_act/plane_txt").GetComponent<TotemUILabel>().SetText(new TotemString(show_vari.jnTemplate.Name_ID, Color.white));
            }
            else
            {
                go.transform.FindChild("zhanshu_cast_R_P/zhanshu_cast_R_actG/plane_txt_act/plane_txt").GetComponent<TotemUILabel>().SetText(new TotemString(show_vari.jnTemplate.Name_ID, Color.white));
            }
        }
        else
        {
            if (prefabSuffix == "L")
            {
                go.transform.FindChild("zhanshu_cast_L_P/zhanshu_cast_L_actG/plane_txt_act/plane_txt").GetComponent<TotemUILabel>().SetText(new TotemString(show_vari.jnTemplate.Name_ID, Color.white));
            }
            else
            {
                go.transform.FindChild("zhanshu_cast_R_P/zhanshu_cast_R_actG/plane_txt_act/plane_txt").GetComponent<TotemUILabel>().SetText(new TotemString(show_vari.jnTemplate.Name_ID, Color.white));
            }
        }
        if(!go.active)
        {
            go.SetActiveRecursively(true);
        }
        if(prefabSuffix == "L")
        {
            StartCoroutine(DestroyGameobject(go, 2f, pos));
        }
        else
        {
            StartCoroutine(DestroyGameobject(go, 2f, pos));
        }
    }

    /// <summary>
    /// After the delay, frees banner slot pos and destroys the banner. ShowTipsText also uses it,
    /// so its slot is freed on the same 2 s schedule.
    /// </summary>
    IEnumerator DestroyGameobject(GameObject obj, float time, int pos)
    {
        yield return new WaitForSeconds(time);
        if (SkillShow[pos] == true)
        {
            SkillShow[pos] = false;
        }
        Destroy(obj);
    }

    void ShowNextSkillName(int pos)
    {
        // In story battles nothing is shown, and queued entries stay until the mode changes.
        if(GameController.Instance.m_JuQingMode != JuQingMode.yes_JuQing)
        ShowPlayerSkillName(m_SkillStruct[0], pos);
    }

    /// <summary>
    /// Shows free text in a banner: left, slot 0 and blue for the local player; right, slot 1 and
    /// magenta otherwise. It does not mark SkillShow, but its timer still clears that slot after 2
    /// s.
    /// </summary>
    public void ShowTipsText(string text, bool bLocalPlayer)
    {
        string prefabName = "zhanshu_cast_";
        string prefabSuffix = "L";
        int pos = 0;
        if (bLocalPlayer == false)
        {
            prefabSuffix = "R";
            pos = 1;
        }
        prefabName += prefabSuffix;
        Transform p_Skill_Trans = pop_camera_transform.FindChild(prefabName); 
        GameObject alreadyGo = GameObject.Find(prefabName + "(Clone)");
        if (alreadyGo != null)
        {
            Destroy(alreadyGo);
        }
        GameObject go = Instantiate(p_Skill_Trans.gameObject) as GameObject;
        go.transform.parent = pop_camera_transform;
        go.transform.localRotation = p_Skill_Trans.localRotation;
        go.transform.localScale = p_Skill_Trans.localScale;
        Vector3 newPos = p_Skill_Trans.localPosition;
        newPos.y -= pos * 100;
        go.transform.localPosition = newPos;
        if (bLocalPlayer == true)
        {
            if (prefabSuffix == "L")
            {
                go.transform.FindChild("zhanshu_cast_L_P/zhanshu_cast_L_actG/plane_txt_act/plane_txt").GetComponent<TotemUILabel>().SetText(new TotemString(text, Color.blue));
            }
            else
            {
                go.transform.FindChild("zhanshu_cast_R_P/zhanshu_cast_R_actG/plane_txt_act/plane_txt").GetComponent<TotemUILabel>().SetText(new TotemString(text, Color.blue));
            }
        }
        else
        {
            if (prefabSuffix == "L")
            {
                go.transform.FindChild("zhanshu_cast_L_P/zhanshu_cast_L_actG/plane_txt_act/plane_txt").GetComponent<TotemUILabel>().SetText(new TotemString(text, Color.magenta));
            }
            else
            {
                go.transform.FindChild("zhanshu_cast_R_P/zhanshu_cast_R_actG/plane_txt_act/plane_txt").GetComponent<TotemUILabel>().SetText(new TotemString(text, Color.magenta));
            }
        }
        if (!go.active)
        {
            go.SetActiveRecursively(true);
        }
        if (prefabSuffix == "L")
        {
            StartCoroutine(DestroyGameobject(go, 2f, pos));
        }
        else
        {
            StartCoroutine(DestroyGameobject(go, 2f, pos));
        }
    }

    IEnumerator DestroyTipsTextObject(GameObject obj, float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(obj);
    }
    /// <summary>
    /// Ignored during story battles. Otherwise, only while loaded level index 3 is active does the
    /// app going to the background pause the game and coming back resume it.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing)
        {
            return;
        }
        if (Application.loadedLevel == 3)
        {//解决进入Home键进入后台时fighthud被enabled
        
            if (paused)
            {
                OnGamePause();
            }
            else
            {
                OnGameResume();
            }
            HLog.LogWarning("FightHud OnApplicationPause " + paused + " m_preTimeScale " + m_preTimeScale);

        }
    }

    /// <summary>
    /// Pauses GameController. In single-player and challenge modes, the settings page opens if the
    /// game is not over; other modes save the time scale and freeze time. The final check then
    /// shows the settings page in every mode except WorldBoss, where it is hidden.
    /// </summary>
    void OnGamePause()
    {
        GameController.Instance.OnGamePause();
        if (GameController.Instance.IsSinglePlayer ||
            GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe ||
            GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge||
            GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying) {
            if (!m_has_show_over_page)
            {
                m_setting_page.SetActiveRecursively(true);
            }
        }
        else
        {
            m_preTimeScale = Time.timeScale;
            Time.timeScale = 0;
        }
        if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss)
        {
            m_setting_page.SetActive(false);
        }
        else
        {
            m_setting_page.SetActive(true);
        }
    }

    void OnGameResume()
    {

        // In match mode, or when GameController says the game cannot resume, resuming instead
        // stops the opening, hides the pages, opens the relogin dialog and freezes time.
        if (GameController.Instance.CurGameMode == GameMode.eGM_MatchMode ||
            !GameController.Instance.CanResumeGame())
        {
            StopCountDownCoroutine();
            HideAllPage();
            ShowReloginDialog();
            Time.timeScale = 0;
        }
        else 
        {
            // After the end pages, the settings page reopened by a pause must not allow surrender,
            // so its surrender button is disabled.
            if (m_has_show_over_page)
            {
                m_setting_page.GetComponent<HUD_OptionPage>().DisableSurrenderButton();
            }
        }

    }

    /// <summary>
    /// Reuses the game-end timeout dialog with id 0 as the relogin prompt.
    /// </summary>
    void ShowReloginDialog()
    {
        uiAttachment.Instance.OnGameEndTimeOut(0);
    }

    /// <summary>
    /// Id returned by uiAttachment.myStartCoroutine for PlayStartAnimation.
    /// </summary>
    int m_count_down_coroutine_id;

    /// <summary>
    /// Stops the count down coroutine.
    /// </summary>
    public void StopCountDownCoroutine()
    {
        HLog.LogWarning("FightHUD StopCountDownCoroutine");
        uiAttachment.Instance.myStopCoroutine(m_count_down_coroutine_id);
    }

    /// <summary>
    /// Keyboard hooks: Escape runs pause and then resume at once, which in match mode leads to the
    /// relogin dialog. F1 pauses and forces the relogin dialog with time frozen.
    /// </summary>
    void OnGUI()
    {
        Event currentEvent = Event.current;
        if (currentEvent.isKey)
        {
            HLog.LogWarning("FightHUD OnGUI key is " + currentEvent.keyCode);
            if (currentEvent.keyCode == KeyCode.Escape)
            {
                OnGamePause();
                OnGameResume();
            }
            else if (currentEvent.keyCode == KeyCode.F1)
            {
                OnGamePause();
                StopCountDownCoroutine();
                HideAllPage();
                ShowReloginDialog();
                Time.timeScale = 0;
            }
        }
    }



    /*=======进度引导代码从此开始=========*/

    /*
     *检查新手创建战士动画完成 
     */
    bool check_tutorial_soldier_create_done() {
        // 本地存储的保存数量至少为2，代表已完成
        if (PlayerPrefs.GetInt(PNet.pNet.Instance.GetLocalPlayer().GetPlayerId().ToString() + "_soldier_create") >= 2 &&
        GameController.Instance.LocalPlayer.CurrentLevelId !=110101 &&
        GameController.Instance.LocalPlayer.CurrentLevelId !=110102
      ) {
         
        } else if (uiAttachment.Instance.m_listPVEInfo.Count > 1 || click_time > 2) {
            // 1、PVE打过一场，2、点击创建按钮，造兵超过2个
        } else {
            // The soldier tutorial counts as done if local prefs record at least 2 creations
            // outside two specific levels, if more than one PvE record exists, or if click_time
            // exceeds 2. Otherwise it returns false.
            return false;
        }
        return true;
    }

    /*
     * 暂定为满足条件就显示创建手指
     */
    public void show_tutorial_soldier_create() {
		// Nothing is shown before the opening camera animation and countdown have finished.
		if(isCameraAniEnd == false){
			return;
		}
        if (!check_tutorial_soldier_create_done()) {
            set_soldier_finger_active(true);
        }
    }

	/// <summary>
	/// Shows or hides the full-screen mask. Start hides it right after setup.
	/// </summary>
	public void SetMaskActive(bool value)
	{ 
		m_full_screen_mask.SetActive(value);
	}
    /// <summary>
    /// The finger can be shown only in normal mode. In any other mode it is forced hidden, whatever
    /// activeValue is.
    /// </summary>
    public void set_soldier_finger_active(bool activeValue) {
		
        // 根据游戏模式判断，非创世英雄逐鹿模式隐藏
        if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal) 
		{
            if (activeValue != tutorial_soldier_create.activeSelf) {
                tutorial_soldier_create.SetActive(activeValue);
                // click_time counts visibility changes, not button presses: showing and then
                // hiding the finger adds 2.
                click_time = click_time + 1;
            }
        } else if (tutorial_soldier_create.activeSelf) {
            tutorial_soldier_create.SetActive(false);
        }
    }
    /*
     * 检查新手放技能动画完成
     */
    bool check_tutorial_magic_create_done()
    {
        // 本地存储的保存数量至少为1，代表已完成
        if (PlayerPrefs.GetInt(PNet.pNet.Instance.GetLocalPlayer().GetPlayerId().ToString() + "_magic_create") >= 1)
        {

        }
        else
        {
            // The tactic tutorial counts as done once local prefs record at least one cast for
            // this player id.
            return false;
        }
        return true;
    }
    /*
     * 满足条件时，显示放技能手指
     */
    public void show_tutorial_magic_create() {
        if (!check_tutorial_magic_create_done()) {
            set_magic_finger_active(true);
        }
    }

    /*
     * 战术手指显示
     */
    public void set_magic_finger_active(bool activeValue) {
        // 根据游戏模式判断，非创世英雄逐鹿模式隐藏
        if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal) {
            // Only a real change of state is applied. Outside normal mode, the finger is hidden.
            if (activeValue != tutorial_magic_create.activeSelf) {
                tutorial_magic_create.SetActive(activeValue);
            }
        } else if (tutorial_magic_create.activeSelf) {
            tutorial_magic_create.SetActive(false);
        }

    }

    /// <summary>
    /// The countdown ticks use the TotemUISound on the HUD's parent, while the Go sound uses the
    /// one on this HUD.
    /// </summary>
    private void PlayUISoundCountdown()
    {
        TotemUISound sound = base.transform.parent.GetComponent<TotemUISound>();
        if (null != sound)
        {
            sound.PlaySound();
        }
    }

    private void PlayUISoundGo()
    {
        TotemUISound sound = base.transform.GetComponent<TotemUISound>();
        if (null != sound)
        {
            sound.PlaySound();
        }
    }

    /// <summary>
    /// Server timeout result: stops this component's coroutines, then ends the game as a connection
    /// break with the given result and rewards.
    /// </summary>
    public void OnTimeOutResult(PNet.PVP_RESULT_TYPE pvp_result, PNet.PVPGameRewardInfo reward_info)
    {
        StopAllCoroutines();

        OnGameInterrupt(pvp_result, reward_info);
    }

    /// <summary>
    /// Sets the same end-state flags as OnOpponentLost, also reports the PvP result and stores the
    /// reward info for the result pages.
    /// </summary>
    void OnGameInterrupt(PNet.PVP_RESULT_TYPE pvp_result, PNet.PVPGameRewardInfo reward_info)
    {
        GameController.Instance.EndType = GameEndType.CONNECTION_BREAK;
        BehaviourMgr.Instance.AutoAddTimePieces = true;
        uiHud.Instance.bGameOver = true;
        GameController.Instance.OnPvpGameEnd(pvp_result);
        GameController.Instance.canSentDieMessage = false;
        NetEventManager.Instance.ResetNetEvent();

        GameController.Instance.PvpRewardInfo = reward_info;
    }

    /// <summary>
    /// Turns the level lightmap off now and arms the Update timer that turns it back on once
    /// endTime - startTime seconds have passed.
    /// </summary>
    public void SwitchLevelLightMap(float startTime, float endTime)
    {
        m_switchLightMap = true;
        m_beginTime = startTime;
        m_endTime = endTime;
        GirdManager.Mgr.SwitchLevelLightMap(false);
    }

    GameObject myCamera;

    /// <summary>
    /// Toggles auto-fight, restarts both rotations at index 1 and marks all five soldier slots as
    /// usable. The button background shows the new state.
    /// </summary>
    private void OnAutofightBtnClick(GameObject go)
    {
        bool isAutofight = GameController.Instance.IsAutofight;
        GameController.Instance.IsAutofight = !isAutofight;
        GameController.Instance.BattleMagicIndex = 1;
        GameController.Instance.BattleSoldierIndex = 1;
        GameController.Instance.UnlockSoldierIndex1 = true;
        GameController.Instance.UnlockSoldierIndex2 = true;
        GameController.Instance.UnlockSoldierIndex3 = true;
        GameController.Instance.UnlockSoldierIndex4 = true;
        GameController.Instance.UnlockSoldierIndex5 = true;
        transform.FindChild("AutofightBtn/Background").gameObject.SetActive(GameController.Instance.IsAutofight);
    }

    private float m_DelayTime = 0;
    /// <summary>
    /// Runs its body when more than 0.5 s of TTime.DeltaTime has built up since the last run. While
    /// auto-fight is on, it picks a soldier button, triggers it if that slot is usable, then picks
    /// a tactic and plays it.
    /// </summary>
    private void Autofight()
    {
        m_DelayTime += TTime.DeltaTime;

        if(m_DelayTime > 0.5f)
        {
            m_DelayTime = 0;
            if (GameController.Instance.IsAutofight)
            {
                //调整小兵的选择优先级
                Transform soldier_1 = transform.Find("BottomLeft/btn_soldier_" + GameController.Instance.BattleSoldierIndex);
                // An inactive soldier button moves the index forward by one, wrapping to 1 after
                // UnlockSoldierIndex. With limit 3, an inactive button 3 makes the next index 1.
                if (null != soldier_1)
                {
                    if (!soldier_1.gameObject.activeSelf)
                    {
                        GameController.Instance.BattleSoldierIndex += 1;
                        if (GameController.Instance.BattleSoldierIndex > GameController.Instance.UnlockSoldierIndex)
                        {
                            GameController.Instance.BattleSoldierIndex = 1;
                        }
                    }
                }


                // Only slots whose UnlockSoldierIndexN flag is set are triggered. Indices outside
                // 1 to 5 trigger nothing.
                bool bSlotUnlock = false;
                switch (GameController.Instance.BattleSoldierIndex)
                {
                    case 1:
                        bSlotUnlock = GameController.Instance.UnlockSoldierIndex1;
                        break;
                    case 2:
                        bSlotUnlock = GameController.Instance.UnlockSoldierIndex2;
                        break;
                    case 3:
                        bSlotUnlock = GameController.Instance.UnlockSoldierIndex3;
                        break;
                    case 4:
                        bSlotUnlock = GameController.Instance.UnlockSoldierIndex4;
                        break;
                    case 5:
                        bSlotUnlock = GameController.Instance.UnlockSoldierIndex5;
                        break;
                }
                if (bSlotUnlock)
                {
                    StartFightting(GameController.Instance.BattleSoldierIndex);
                }

                //调整法术的选择优先级
                Transform magic_1 = transform.Find("BottomLeft/btn_magic_" + GameController.Instance.BattleMagicIndex);
                // Tactic rotation works like the soldier one, wrapping after UnlockMagicIndex.
                if (null != magic_1)
                {
                    if (!magic_1.gameObject.activeSelf)
                    {
                        GameController.Instance.BattleMagicIndex += 1;
                        if (GameController.Instance.BattleMagicIndex > GameController.Instance.UnlockMagicIndex)
                        {
                            GameController.Instance.BattleMagicIndex = 1;
                        }
                    }
                }

                // Whichever of the UnlockMagicIndex1 to 3 flags is set first then replaces the
                // rotated index, so slot 1 is chosen whenever its flag is true.
                if (GameController.Instance.UnlockMagicIndex1)
                {
                    GameController.Instance.BattleMagicIndex = 1;
                }
                else if (GameController.Instance.UnlockMagicIndex2)
                {
                    GameController.Instance.BattleMagicIndex = 2;
                }
                else if (GameController.Instance.UnlockMagicIndex3)
                {
                    GameController.Instance.BattleMagicIndex = 3;
                }

                HLog.LogError("  GameController.Instance.BattleMagicIndex : " + GameController.Instance.BattleMagicIndex);
                PlayMagic(GameController.Instance.BattleMagicIndex);
            }
        }
       
    }

    /// <summary>
    /// Sets the auto-battle soldier flag before asking the button to spawn. Missing buttons or
    /// components are skipped.
    /// </summary>
    private void StartFightting(int index)
    {
        GameController.Instance.BAutoSoldierBattle = true;
        Transform btn_soldier = transform.Find("BottomLeft/btn_soldier_" + index);
        if(btn_soldier)
        {
            HUD_SoldierUI ui = btn_soldier.GetComponent<HUD_SoldierUI>();
            if(ui)
            {
                ui.StartFightting();
            }
        }
    }

    /// <summary>
    /// Sets the auto-battle tactic flag before asking the tactic button to cast. Missing buttons or
    /// components are skipped.
    /// </summary>
    private void PlayMagic(int index)
    {
        GameController.Instance.BAutoMagicBattle = true;
        Transform btn_magic = transform.Find("BottomLeft/btn_magic_" + index);
        if (btn_magic)
        {
            HUD_MagicUI ui = btn_magic.GetComponent<HUD_MagicUI>();
            if(ui)
            {
                ui.PlayMagic();
            }
        }
    }

}
