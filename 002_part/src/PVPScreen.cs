using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using UnityEngine;

class PVPScreen : EventMonoBehavior
{
    #region member variable
    private const string PAGELABEL_NAME_PREFIX = "PVP_Type_";
    /// <summary>
    /// Only its length is read here: OnEnable appends one page number per entry to
    /// m_PageLabel_List.
    /// </summary>
    private bool[] m_LableUnlockInfo = new bool[] { true, true };
    /// <summary>
    /// Holds the shown page's PVP_MATCH_TYPE as an int, set by FillPageContent; CanMatch,
    /// StartMatch and UpdateChestState branch on it, and while it is still -1 CanMatch returns
    /// false.
    /// </summary>
    private int m_Current_PageLabel = -1;
    private int[] m_All_PageLabels_Index = new int[] { 1, 2 };
    private List<int> m_PageLabel_List = new List<int>();
    /// <summary>
    /// Created on the first enable and handed back to pNet on every later enable.
    /// </summary>
    private PVPScreenCallback m_callback;
    public GameObject m_GiftListShow;
    public GameObject m_DemoGiftItem;
    public GameObject m_buyStrength;
    public GameObject m_pvpRotation;

    /// <summary>
    /// Last list passed to ShowPVPPlayerRotation with a positive count; only its first eight
    /// entries get a panel.
    /// </summary>
    List<PNet.PVPPlayer> m_player_list = new List<PNet.PVPPlayer>();
    /// <summary>
    /// Share of the progress bar taken by each of the four chest segments; the shares add up to 1.0
    /// (0.22 + 0.25 + 0.25 + 0.28), so reaching the last threshold fills the bar.
    /// </summary>
    float[] fillaccount = new float[] { 0.22f, 0.25f, 0.25f, 0.28f };/*PVP 竞技场 连胜奖励胜利场次值进度条*/

    /// <summary>
    /// Win counts needed for each chest, in template order, filled by GetContionousRewardNumArray;
    /// slots it does not fill stay 0.
    /// </summary>
    int[] numTatol = new int[4];
    bool m_isUnlockRegistered;
    /// <summary>
    /// Set by InitRotation to the opponent of the match that was found; CalculatePVPPlayerPower
    /// reads its soldiers.
    /// </summary>
    HiccupPlayer enemyPlayer = new HiccupPlayer();

    //UI Component
    private TotemUILabel m_NPCTalk_PlayerInfo;
    private TotemUILabel m_NPCTalk_Content;
    private TotemUILabel m_WinTimes;
    /// <summary>
    /// One sprite pair per chest, sized from the static GameConf.ContionousWinRewad when the field
    /// is set up; InitWidgets expects children named Chest0 to ChestN-1 to match.
    /// </summary>
    ChestSprite[] m_Chests_Sprites = new ChestSprite[GameConf.ContionousWinRewad.Length];
    /// <summary>
    /// Index of the chest whose reward popup is open; set by get_reward_got_type and OnChestClick,
    /// and read by ShowReward and GetPvpChest.
    /// </summary>
    private int mCurrentChestIndex = 0;
    /// <summary>
    /// True while the reward that ShowPage auto-claimed is still open; the jump-screen popup waits
    /// until the player presses the get-reward button.
    /// </summary>
    bool m_bContinousWinReward = false;
    public GameObject m_rank_window;

    #region Current Page Content

    /// <summary>
    /// Fill amount from 0 to 1, computed by CalculateFillAccount from the current win streak.
    /// </summary>
    private UIFilledSprite m_Progress_Bar;
    private UISprite m_PvP_Match_Cost_Type;
    private TotemUILabel m_PvP_Match_Cost_Num;
    private TotemUILabel m_Searching;
    private TotemUILabel m_Announce;
    /// <summary>
    /// Hidden while the streak is zero, shown once there is at least one win.
    /// </summary>
    private UISprite m_Round;
    private TotemUILabel m_WinTimes_Des;
    private TotemUILabel m_GiftShow_Title;
    #endregion
    /// <summary>
    /// Set when match is pressed before the server connection exists, so that
    /// OnGlobalGameServerLogin starts the match after login; cleared on enable and by StartMatch.
    /// </summary>
    private bool is_match_click = false;

    #region Button
    private GameObject BtnMatch;
    private GameObject BtnCancel;
    #endregion

    #region Button Collider

    /// <summary>
    /// Collider of the top close button; Update enables it only while the match button is visible,
    /// so during a search the screen cannot be closed from the top bar.
    /// </summary>
    private BoxCollider TopCancelButtonCol;

    #endregion

    /// <summary>
    /// Searching animation, shown and hidden together with the searching label in UpdateAnnounce.
    /// </summary>
    private GameObject m_searching_ani;

    private int[] PAGELABEL_NAME_ID = new int[] { 10000027, 10000028 };
    private const string CHEST_NAME = "Chest";

    /// <summary>
    /// Name suffix for the next gift row; ShowReward sets it before each AddItemToList call.
    /// </summary>
    private int item_index = 0;
    /// <summary>
    /// Gift table in the reward popup; AddItemToList parents new rows here, so ShowReward must set
    /// it before adding rows.
    /// </summary>
    private Transform tableTrans;

    /// <summary>
    /// NPC talk text cut into pages of at most two lines by InitNPCTalkContent and stepped through
    /// by SetTalkContent.
    /// </summary>
    private List<string> m_talk_content = new List<string>();
    private int current_content_index = 0;
    /// <summary>
    /// Direction of the next SetTalkContent step; it flips at the first and last page.
    /// </summary>
    private bool read_order_down = true;

    /// <summary>
    /// Streak and claimed-bit values cached by UpdateChestState for whichever page is shown.
    /// </summary>
    private int max_win_times;
    private int hasGot;
    private int ALL_REWARD_GET_ID = 10000061;
    private int TOKEN_ID = 13000301;
    /// <summary>
    /// Page currently shown; OnEnable resets it to the enum default and ShowEliteMatchPage sets it
    /// to elite, and GetContionousReward only changes a chest sprite when the claimed type equals
    /// it.
    /// </summary>
    [HideInInspector]
    private PNet.PVP_MATCH_TYPE m_current_page_type;
    [HideInInspector]
    private PNet.PVP_MATCH_TYPE m_current_reward_page_type;//用于记录领取了哪种类型的奖励，防止连胜奖励弹窗的时候触发页面状态的改变导致领取成功后奖励弹窗的样式可能会变，例如普通变精英,精英变普通

    /// <summary>
    /// Seconds added up by Update while TD_startMatch is true.
    /// </summary>
    public float TD_matchTime = 0f;
    public bool TD_startMatch = false;
    #endregion

    #region external interface
    /// <summary>
    /// Shows the halo on the rank-info button only while the local player can still claim the daily
    /// reward; if the halo node is missing, nothing happens.
    /// </summary>
    public void RefreshBtnRankInfoHalo()
    {
        Transform halo = transform.Find("Content/Btn_RankInfo/halo");
        if (null != halo)
        {
            if (GameController.Instance.LocalPlayer.PNetPlayer.IsCanGetDailyReward())
            {
                halo.gameObject.SetActive(true);
            }
            else
            {
                halo.gameObject.SetActive(false);
            }
        }
    }
    #endregion

    enum MATCH_COST_TYPE
    {
        GOLD = 0,
        TOKEN = 1
    }

    /// <summary>
    /// State of one chest from get_reward_got_type; ShowReward picks the hint and buttons from it,
    /// and UNKNOW is only the starting value before a case is chosen.
    /// </summary>
    public enum CONTIONOUS_REWARD_GOT_TYPE
    {
        UNKNOW = 0,
        CANNOT_GET = 1,
        CAN_GET = 2,
        ALREADY_GET = 3
    }

    /// <summary>
    /// Icon and glow sprite of one chest, filled in by InitWidgets and switched by FillChestsInfo.
    /// </summary>
    private struct ChestSprite
    {
        public UISprite Chest_Icon;
        public UISprite Bkg_Light;
    }

    /// <summary>
    /// Caches widgets, sets the fixed labels and wires buttons once per instance; the per-visit
    /// state is left to OnEnable.
    /// </summary>
    void Awake()
    {
        Transform gameObject = this.transform;

        // Title starts empty; ShowEliteMatchPage writes the real title.
        gameObject.FindChild("Panel/Top/Label_title").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));

        gameObject.FindChild("Content/Btn_Match/Label_Match").GetComponent<TotemUILabel>().SetText(new TotemString(10000030));

        gameObject.FindChild("Content/Btn_Cancel/Label_Match").GetComponent<TotemUILabel>().SetText(new TotemString(10000137));

        gameObject.FindChild("Content/Btn_Match/Xiaohao").GetComponent<TotemUILabel>().SetText(new TotemString(36000553));
        // Anchors are pointed at the 2D UI camera only if it is found; otherwise the prefab's
        // anchor cameras stay as they are.
        GameObject gb = GameObject.Find("UI Root (2D)/2D Camera");
        if (gb != null)
        {
            Camera camera = gb.GetComponent<Camera>();
            gameObject.FindChild("Panel/Bkg_background").GetComponent<UIAnchor>().uiCamera = camera;
            gameObject.FindChild("Panel/Top").GetComponent<UIAnchor>().uiCamera = camera;
            gameObject.FindChild("Panel/Bottom").GetComponent<UIAnchor>().uiCamera = camera;
            gameObject.FindChild("Panel/Top/Button").GetComponent<UIAnchor>().uiCamera = camera;
            gameObject.FindChild("Content").GetComponent<UIAnchor>().uiCamera = camera;
            gameObject.FindChild("Bkg").GetComponent<UIAnchor>().uiCamera = camera;

        }
        // Each of the three optional content buttons is wired and labelled only if its node
        // exists.
        Transform rule = base.transform.Find("Content/Btn_RuleDesc");
        if (null != rule)
        {
            UIEventListener.Get(rule.gameObject).onClick = OnRuleDescClick;
            rule.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000177));
        }
        Transform toRank = base.transform.Find("Content/Btn_ToRank");
        if (null != toRank)
        {
            UIEventListener.Get(toRank.gameObject).onClick = OnToRankClick;
            toRank.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000178));
        }
        Transform rankInfo = base.transform.Find("Content/Btn_RankInfo");
        if (null != rankInfo)
        {
            UIEventListener.Get(rankInfo.gameObject).onClick = OnHonorClick;
            rankInfo.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000179));
        }
        //提示字段
        base.transform.FindChild("Content/Text_List/tips_1").GetComponent<TotemUILabel>().SetText(new TotemString(10001275, Color.yellow));

        // Fetched here because Unity runs Awake before OnEnable, and OnEnable reaches
        // ShowEliteMatchPage, which writes to this label.
        m_WinTimes_Des = gameObject.FindChild("Content/Text_List/Des_WinTimes").GetComponent<TotemUILabel>();
        // The inspector reference may be empty; in that case ShowReward loads the popup prefab
        // when it is first needed.
        if (m_GiftListShow != null)
        {
            m_GiftListShow.transform.FindChild("BtnGetReward/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000045, Color.white));
            m_GiftShow_Title = m_GiftListShow.transform.FindChild("TopTitle/Title").GetComponent<TotemUILabel>();
        }

        // InitWidgets also computes the chest thresholds, so the chest labels show win counts
        // before the first OnEnable.
        InitWidgets();

        BtnMatch = transform.FindChild("Content/Btn_Match").gameObject;

        // OnEnable and Update use this collider without a null check, so the prefab needs this
        // node with a BoxCollider.
        Transform transBtnCancel = transform.FindChild("Panel/Top/Button");
        if (transBtnCancel != null)
            TopCancelButtonCol = transBtnCancel.GetComponent<BoxCollider>();
     }

    /// <summary>
    /// Resets the per-visit flags and rebuilds everything that CloseScreen or OnDisable destroyed,
    /// then sends login, builds the page and wires the close and popup buttons.
    /// </summary>
    void OnEnable()
    {
        is_match_click = false;
        m_bContinousWinReward = false;
        m_marchedPlayer = false;

        // CloseScreen and OnDisable destroy the rotation object, so each enable loads the "Spin"
        // prefab under "View Popup" again and places it.
        if (m_pvpRotation == null)
        {
            m_pvpRotation = ResManager.Instance.LoadPrefab("Spin", "View Popup");
            m_pvpRotation.transform.localPosition = new Vector3(410f, -255f, 0f);
        }

        // Taken again from RootScript each time because CloseScreen and OnDisable destroy the rank
        // window.
        if (null != RootScript.Instance)
        {
            m_rank_window = RootScript.Instance.RankDescribe;
        }

        if (m_rank_window != null)
        {
            m_rank_window.SetActive(false);
            UIEventListener.Get(m_rank_window.transform.FindChild("Close").gameObject).onClick = OnRankWindowCloseClick;
            m_rank_window.transform.FindChild("Describe").GetComponent<TotemUILabel>().SetText(new TotemString(10000794));
            m_rank_window.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000818));
        }

        OnlinePVPException.Instance.Reset();
        RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.PVP_SCREEN;
        // Reset before ShowPage, which sets it to elite through ShowEliteMatchPage.
        m_current_page_type = default(PNet.PVP_MATCH_TYPE);

        // The first enable creates the callback; later enables give the existing one back to pNet.
        if (m_callback == null)
        {
            m_callback = new PVPScreenCallback(this);
        }
        else
        {
            PNet.pNet.Instance.SetCallback(m_callback);
        }

        // Because islocalplayer is true and isRobot is false, InitPlayerInfo reads everything from
        // the local pNet player and ignores this empty PVPPlayer.
        PNet.PVPPlayer localPlayerInfo = new PNet.PVPPlayer();
        List<PNet.PVPPlayer> emptyPlayerList = new List<PNet.PVPPlayer>();
        InitPlayerInfo(transform.FindChild("Player").gameObject, localPlayerInfo, true, false);
        InitMySoldiers(GameController.Instance.GetLocalPlayer().SelectedSoldiers);
        // A count of 0 keeps m_player_list as it is and fills the panels after it with
        // placeholders.
        ShowPVPPlayerRotation(0, emptyPlayerList);
        SetClickMaskActive(false);

        // TopCancelButtonCol is turned off here; Update turns it back on in the next frame because
        // the match button is active.
        if (BtnMatch != null)
        {
            BtnMatch.SetActive(true);
            TopCancelButtonCol.enabled = false;
        }

        // Either resends the login or opens a connection; the answer arrives in
        // OnGlobalGameServerLogin, which starts the delay watcher.
        ReloginGameServer();
        ShowPage();
        RefreshBtnRankInfoHalo();

        for (int i = 0; i < m_LableUnlockInfo.Length; i++)
        {
            m_PageLabel_List.Add(i + 1);
        }

        // Both the top and the bottom close buttons end in OnCloseButtonClick.
        UIEventListener.Get(transform.FindChild("Panel/Top/Button").gameObject).onClick = OnCloseButtonClick;
        UIEventListener.Get(transform.FindChild("Panel/Bottom/Button").gameObject).onClick += OnCloseButtonClick;

        if (m_GiftListShow != null)
        {
            UIEventListener.Get(m_GiftListShow.transform.FindChild("Btn_Close").gameObject).onClick = OnRewardPopBtnCloseClick;
            UIEventListener.Get(m_GiftListShow.transform.FindChild("BtnGetReward").gameObject).onClick = OnGetContionousRewardClick;
        }

        // Opponent name stays hidden until InitRotation fills it in after a match is found.
        transform.Find("MatchPlayer/Name").gameObject.SetActive(false);

        if (FadeBlackScreen.Instance.gameObject.activeSelf)
        {
            FadeBlackScreen.Instance.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 获取每日连胜奖励的胜利次数数组
    /// </summary>
    /// <returns></returns>
    void GetContionousRewardNumArray()
    {
        // Collects the distinct winTimes of templates whose PVPMode is 2 into numTatol, up to four
        // values. An entry is skipped when it equals the previous such entry or a value already in
        // any slot. For example, mode-2 winTimes 3,3,5,10,15,20 give {3,5,10,15}, and 20 is
        // dropped once index reaches 4. Entries with winTimes 0 never count, because first starts
        // at 0.
        int first = 0;
        int index = 0;
        bool is_exit = false;

        ContinuousRewardTemplate[] contionousRewardTemplateArray = GameConf.Instance.m_ConfContinuousRewardTemplate.m_ContinuousRewardTemplates;
        if (contionousRewardTemplateArray == null)
        {
            HLog.LogError("===============empty=============");
        }
        else
        {
            for (int i = 0; i < contionousRewardTemplateArray.Length; i++)
            {
                is_exit = false;
                if(contionousRewardTemplateArray[i].PVPMode == 2 && contionousRewardTemplateArray[i].winTimes != first)
                {
                    first = contionousRewardTemplateArray[i].winTimes;

                    // Checks all four slots, including unfilled zeros and values left from an
                    // earlier call, so a second call with the same templates leaves numTatol
                    // unchanged.
                    for (int j = 0; j < 4; j++)
                    {
                        if(numTatol[j] == contionousRewardTemplateArray[i].winTimes)
                        {
                            is_exit = true;
                        }
                    }

                    if(!is_exit && index < 4)
                    {
                        numTatol[index] = contionousRewardTemplateArray[i].winTimes;
                        index += 1;
                    }
                }
            }
        }

        // Copies the thresholds into the shared static array that the chest labels and ShowReward
        // read; that array may be at most four long, or numTatol[i] goes out of range.
        for (int i = 0; i < GameConf.ContionousWinRewad.Length; i++)
        {
            GameConf.ContionousWinRewad[i] = numTatol[i];
        }
    }

    /// <summary>
    /// Builds the elite page and then claims at most one reward: the first elite chest whose state
    /// is CAN_GET. The jump-screen popup is shown only when nothing was claimed.
    /// </summary>
    void ShowPage()
    {
        if (LoadingNotify.Instance != null)
        {
            LoadingNotify.Instance.Show(true);
        }

        GetContionousRewardNumArray();
        ShowEliteMatchPage();

        for (int i = 0; i < GameConf.ContionousWinRewad.Length; i++)
        {
            // The claim uses the match type GameController last recorded and falls back to elite
            // when none is set, while the chest state is always checked against elite.
            PNet.PVP_MATCH_TYPE match_type = GameController.Instance.PvpMatchType;
            CONTIONOUS_REWARD_GOT_TYPE got_type = get_reward_got_type(i, PNet.PVP_MATCH_TYPE.PVP_ELITE_MATCH);
            HLog.Log("4444 : Elite reward got type : " + got_type.ToString() + "  chest index " + i);
            if (got_type == CONTIONOUS_REWARD_GOT_TYPE.CAN_GET)
            {
                if (match_type == default(PNet.PVP_MATCH_TYPE))
                {
                    match_type = PNet.PVP_MATCH_TYPE.PVP_ELITE_MATCH;
                }

                // Recorded before the claim so that the popup title and GetPvpChest use the type
                // that was claimed, even if the page changes in the meantime.
                m_current_reward_page_type = match_type;
                GetContionousReward(i, match_type);
                m_bContinousWinReward = true;
                break;
            }
        }

        // When a claim was made, OnGetContionousRewardClick shows this popup later instead.
        if (!m_bContinousWinReward)
        {
            ShowJumpScreenPop();
        }
    }

    /// <summary>
    /// Cleared on enable; once it is true, CheckNetState gives up its robot fallback.
    /// </summary>
    public bool m_marchedPlayer { get; set; }

    /// <summary>
    /// Sends five pings one second apart, then checks every two seconds while a search is running
    /// (cancel button visible, no player found yet). If the delay reported by GetGlobeServerDelay
    /// reaches 4000000, it waits two more seconds. If still unmatched, it closes the screen and
    /// requests an elite robot match, or opens the strength shop when the cost cannot be paid. It
    /// is started by name so StopCoroutine("CheckNetState") can end it.
    /// </summary>
    IEnumerator CheckNetState()
    {
        for (int i = 0; i < 5; i++)
        {
            PNet.pNet.Instance.SendPingRequestToGameServer();
            yield return new WaitForSeconds(1f);
        }

        // The loop has no exit of its own; it ends only through yield break, StopCoroutine or the
        // component being disabled.
        while (true)
        {
            if (BtnCancel.activeSelf && !m_marchedPlayer
                && PNet.pNet.Instance.GetGlobeServerDelay() >= 4000000L)
            {
                // Checking again after the wait lets a match that arrives in these two seconds win
                // over the robot fallback.
                yield return new WaitForSeconds(2f);
                if (m_marchedPlayer)
                {
                    yield break;
                }

                HLog.LogError("Start LagMatch:" + PNet.pNet.Instance.GetGlobeServerDelay());
                if (!CanMatch())
                {
                    OpenBuyStrengthMenu();
                    yield break;
                }

                CloseScreen();
                GameController.Instance.gamePlayMode = GamePlayMode.eGPM_Normal;
                GameController.Instance.CurGameMode = GameMode.eGM_MatchMode;
                GameController.Instance.PvpMatchType = PNet.PVP_MATCH_TYPE.PVP_ELITE_MATCH;
                PNet.pNet.Instance.SendPvpMatchRobotRequest(PNet.PVP_MATCH_TYPE.PVP_ELITE_MATCH);
                SetBtnCancelActive(true);
                BtnMatch.SetActive(false);
                UpdateAnnounce(ANNOUNCE_TYPE.ANNOUNCE_EMPTY, true);
                yield break;
            }

            yield return new WaitForSeconds(2f);
        }
    }

    /// <summary>
    /// Needs at least two windows from pNet; shows the random text for its ID followed by both
    /// windows as "(HH:MM-HH:MM) (HH:MM-HH:MM)".
    /// </summary>
    public void ShowEliteMatchTime()
    {
        int[] startTime = PNet.pNet.Instance.GetEliteMatchStartTime();
        int[] endTime = PNet.pNet.Instance.GetEliteMatchEndTime();

        string tips = GameConf.Instance.GetRandomTextByID(10000279)
            + "(" + TotemTools.GetHHMMTime(startTime[0]) + "-" + TotemTools.GetHHMMTime(endTime[0]) + ") "
            + "(" + TotemTools.GetHHMMTime(startTime[1]) + "-" + TotemTools.GetHHMMTime(endTime[1]) + ")";
        transform.FindChild("Content/Text_List/tips").GetComponent<TotemUILabel>().SetText(new TotemString(tips, Color.yellow));
    }

    /// <summary>
    /// Makes elite the current page: title, time tips, the cost widgets on the match button, and
    /// the time check, which is called only to show or hide the match button's background and halo.
    /// It ends with FillPageContent.
    /// </summary>
    void ShowEliteMatchPage()
    {
        m_current_page_type = PNet.PVP_MATCH_TYPE.PVP_ELITE_MATCH;
        transform.FindChild("Panel/Top/Label_title").GetComponent<TotemUILabel>().SetText(new TotemString(10000028));

        // The gateway time is only logged here; IsAtEliteMatchTime reads it again.
        int now = GameController.Instance.GetCurrentGatewayServerTime();
        HLog.LogError(" _now : " + TotemTools.GetHHMMTime(now));

        ShowEliteMatchTime();
        // "[-]" is NGUI's color-reset tag, added after the description text.
        m_WinTimes_Des.SetText(new TotemString(10000029) + new TotemString("[-]"));

        BtnMatch.transform.FindChild("resource_type").gameObject.SetActive(true);
        BtnMatch.transform.FindChild("Label_Cost").gameObject.SetActive(true);

        IsAtEliteMatchTime();
        FillPageContent(PNet.PVP_MATCH_TYPE.PVP_ELITE_MATCH);
    }

    /// <summary>
    /// Normal-page version: switches the background sprite, shows only the first elite window
    /// before the text, hides the cost widgets on the match button and fills the page as normal.
    /// </summary>
    void ShowNormalMatchPage()
    {
        m_current_page_type = PNet.PVP_MATCH_TYPE.PVP_NORMAL_MATCH;
        transform.FindChild("Panel/Top/Label_title").GetComponent<TotemUILabel>().SetText(new TotemString(10000027));

        UISprite background = transform.Find("Bkg/bkg_human").GetComponent<UISprite>();
        background.spriteName = "normal_back";
        background.MakePixelPerfect();

        int[] startTime = PNet.pNet.Instance.GetEliteMatchStartTime();
        int[] endTime = PNet.pNet.Instance.GetEliteMatchEndTime();
        string start = TotemTools.GetHHMMTime(startTime[0]);
        string end = TotemTools.GetHHMMTime(endTime[0]);
        transform.FindChild("Content/Text_List/tips").GetComponent<TotemUILabel>().SetText(
            new TotemString(start + "~" + end, Color.yellow) + new TotemString(10000279, Color.yellow));
        m_WinTimes_Des.SetText(new TotemString(10000029) + new TotemString("[-]"));

        BtnMatch.transform.FindChild("resource_type").gameObject.SetActive(false);
        BtnMatch.transform.FindChild("Label_Cost").gameObject.SetActive(false);

        FillPageContent(PNet.PVP_MATCH_TYPE.PVP_NORMAL_MATCH);
    }

    /// <summary>
    /// With a live connection only the login message is sent again; otherwise a loading indicator
    /// covers the connect, and OnGlobalGameServerLogin hides it.
    /// </summary>
    void ReloginGameServer()
    {
        if (GameController.Instance.HasConnectGameServer)
        {
            HLog.Log("======SendGameServerLoginMsg===2===");
            PNet.pNet.Instance.SendGameServerLoginMsg();
        }
        else
        {
            HLog.Log("======ConnectToGlobalGameServer===2===");
            LoadingNotify.Instance.Show(true);
            GameController.Instance.ConnectToGlobalGameServer();
        }
    }

    /// <summary>
    /// Returns true when the gateway time falls inside either elite window, bounds included. For
    /// example, starts {100,500} and ends {200,600} give true for now=200 and false for now=300.
    /// Outside both windows it hides the match button's Background child, which carries the click
    /// listener, and the halo.
    /// </summary>
    public bool IsAtEliteMatchTime()
    {
        int now = GameController.Instance.GetCurrentGatewayServerTime();
        int[] startTime = PNet.pNet.Instance.GetEliteMatchStartTime();
        int[] endTime = PNet.pNet.Instance.GetEliteMatchEndTime();
        Transform background = BtnMatch.transform.FindChild("Background");
        Transform halo = BtnMatch.transform.FindChild("halo");

        bool inTime = (startTime[0] <= now && now <= endTime[0]) || (startTime[1] <= now && now <= endTime[1]);

        if (null != background)
        {
            background.gameObject.SetActive(inTime);
        }
        if (null != halo)
        {
            halo.gameObject.SetActive(inTime);
        }
        return inTime;
    }

    /// <summary>
    /// Caches the widgets of the text list, chests, match and cancel buttons and the background,
    /// using the fixed child paths of the prefab; a missing path throws here.
    /// </summary>
    void InitWidgets()
    {
        Transform root = transform;
        Transform textList = root.FindChild("Content/Text_List");
        m_NPCTalk_PlayerInfo = textList.FindChild("PlayerInfo").GetComponent<TotemUILabel>();
        m_NPCTalk_Content = textList.FindChild("TalkingContent").GetComponent<TotemUILabel>();
        m_WinTimes = textList.FindChild("WinTimes").GetComponent<TotemUILabel>();

        Transform chests = transform.FindChild("Content/Chests");
        for (int i = 0; i < m_Chests_Sprites.Length; i++)
        {
            m_Chests_Sprites[i].Chest_Icon = chests.FindChild(CHEST_NAME + i + "/Icon_Chest").GetComponent<UISprite>();
            m_Chests_Sprites[i].Bkg_Light = chests.FindChild(CHEST_NAME + i + "/Bkg_Chest_Light").GetComponent<UISprite>();
        }
        m_Progress_Bar = chests.FindChild("ProgressBar_Chest").GetComponent<UIFilledSprite>();

        BtnMatch = root.FindChild("Content/Btn_Match").gameObject;
        m_PvP_Match_Cost_Type = BtnMatch.transform.FindChild("resource_type").GetComponent<UISprite>();
        m_PvP_Match_Cost_Num = BtnMatch.transform.FindChild("Label_Cost").GetComponent<TotemUILabel>();
        m_Searching = textList.FindChild("Des_Search").GetComponent<TotemUILabel>();
        m_Announce = textList.FindChild("Announce").GetComponent<TotemUILabel>();
        m_Round = root.FindChild("Bkg/Bkg_Round").GetComponent<UISprite>();
        BtnCancel = root.FindChild("Content/Btn_Cancel").gameObject;
        m_searching_ani = root.FindChild("Bkg/Animation").gameObject;

        // Thresholds are computed before the chest labels are written so the labels show the win
        // counts.
        GetContionousRewardNumArray();
        for (int i = 0; i < GameConf.ContionousWinRewad.Length; i++)
        {
            chests.FindChild(CHEST_NAME + i + "/Label").GetComponent<TotemUILabel>().SetText(new TotemString(GameConf.ContionousWinRewad[i].ToString(), Color.white));
            chests.FindChild(CHEST_NAME + i + "/chang").GetComponent<TotemUILabel>().SetText(new TotemString(new TotemString(36000032).GetSystemString(), Color.white));
        }

        // The match click listener sits on the Background child, the same node IsAtEliteMatchTime
        // shows and hides.
        UIEventListener.Get(BtnMatch.transform.FindChild("Background").gameObject).onClick = OnBtnMatchClick;
        UIEventListener.Get(BtnCancel).onClick = OnBtnCancelClick;
        for (int i = 0; i < GameConf.ContionousWinRewad.Length; i++)
        {
            UIEventListener.Get(chests.FindChild(CHEST_NAME + i).gameObject).onClick = OnChestClick;
        }
    }

    void InitNPCTalkContent(int ID)
    {
        if (ID == 0)
        {
            ID = 10000053;
        }
        current_content_index = 0;

        string text = GameConf.Instance.GetRandomTextByID(ID);
        text = text.Replace("[P1]", GetHonorOffsetValue().ToString());
        string[] lines = text.Split(new char[] { '\n' });
        m_talk_content.Clear();

        int linesPerPage = 2;
        int page = 0;
        for (int start = 0; start < lines.Length; start += linesPerPage)
        {
            string content = string.Empty;
            for (int j = 0; j < linesPerPage; j++)
            {
                int lineIndex = page * linesPerPage + j;
                if (lineIndex < lines.Length)
                {
                    content = content + lines[lineIndex] + "\n";
                }
            }
            if (content != string.Empty)
            {
                m_talk_content.Add(content);
            }
            page++;
        }
    }

    /// <summary>
    /// Shows the page at current_content_index, then moves the index for the next call, going back
    /// and forth. With three pages, successive calls show 0,1,2,1,0,1. With a single page both
    /// arrow icons are hidden and the index stays 0. The icons show the direction of the next step.
    /// </summary>
    void SetTalkContent()
    {
        string content = string.Empty;
        if (current_content_index < m_talk_content.Count)
        {
            content = m_talk_content[current_content_index];
        }

        UISprite nextIcon = transform.FindChild("Bkg/Icon_Next_Talk").GetComponent<UISprite>();
        UISprite preIcon = transform.FindChild("Bkg/Icon_Pre_Talk").GetComponent<UISprite>();
        if (current_content_index == m_talk_content.Count - 1 && current_content_index == 0)
        {
            nextIcon.enabled = false;
            preIcon.enabled = false;
        }
        else
        {
            if (current_content_index == m_talk_content.Count - 1)
            {
                read_order_down = false;
            }
            if (current_content_index == 0)
            {
                read_order_down = true;
            }

            if (read_order_down)
            {
                nextIcon.enabled = true;
                preIcon.enabled = false;
                current_content_index++;
            }
            else
            {
                nextIcon.enabled = false;
                preIcon.enabled = true;
                current_content_index--;
            }
        }
        m_NPCTalk_Content.SetText(new TotemString(content, Color.white));
    }

    /// <summary>
    /// Draws the shared page content for the given type: announce reset, cancel hidden, chest state
    /// and chest rewards, main sections shown, main UI hidden. If a rank-up is pending, it also
    /// shows the honor rank-up popup.
    /// </summary>
    void FillPageContent(PNet.PVP_MATCH_TYPE match_type)
    {
        UpdateAnnounce(ANNOUNCE_TYPE.ANNOUNCE_SYSTEM, false);
        // Set before UpdateChestState, which chooses the normal or elite counters from it.
        m_Current_PageLabel = (int)match_type;
        BtnCancel.SetActive(false);
        UpdateChestState();
        InitChestItem();

        transform.FindChild("Player").gameObject.SetActive(true);
        transform.FindChild("Bkg").gameObject.SetActive(true);
        transform.FindChild("Content").gameObject.SetActive(true);
        transform.FindChild("Panel").gameObject.SetActive(true);
        m_pvpRotation.SetActive(true);

        if (RootScript.Instance.m_mainUI.activeSelf)
        {
            RootScript.Instance.m_mainUI.SetActive(false);
        }

        if (uiAttachment.Instance.bIsHonorRankLevelUp)
        {
            HonorRankLevelUp.Instance.ShowHonorRankLevelUp(PNet.pNet.Instance.GetLocalPlayer().GetHonorRank());
        }
    }

    /// <summary>
    /// Fills each chest's reward icons from the elite gift for its threshold and the player's honor
    /// rank, using only rewards with Num &gt; 0 in the Item0, Item1 and later children. A missing
    /// gift template stops the whole loop, so later chests keep whatever they showed before.
    /// </summary>
    void InitChestItem()
    {
        GameObject itemRoot;
        GameObject item;
        Transform chests = transform.FindChild("Content/Chests");
        for (int i = 0; i < GameConf.ContionousWinRewad.Length; i++)
        {
            int giftId = GameConf.Instance.GetContionousRewardgiftID((int)PNet.PVP_MATCH_TYPE.PVP_ELITE_MATCH, numTatol[i], PNet.pNet.Instance.GetLocalPlayer().GetHonorRank());
            GiftTemplate giftTemplate = GameConf.Instance.GetGiftTemplateByID(giftId);
            if (giftTemplate == null)
            {
                HLog.LogError("4444 : giftID is not found,giftID value is " + giftId);
                return;
            }

            List<GiftTemplate.Reward> rewardList = new List<GiftTemplate.Reward>();
            for (int j = 0; j < giftTemplate.rewards.Length; j++)
            {
                if (giftTemplate.rewards[j].Num > 0)
                    rewardList.Add(giftTemplate.rewards[j]);
            }

            itemRoot = chests.FindChild(CHEST_NAME + i + "/Item").gameObject;
            for (int j = 0; j < rewardList.Count; j++)
            {
                item = itemRoot.transform.FindChild("Item" + j).gameObject;
                InitItem((PRODUCT_TYPE)rewardList[j].RewardType, rewardList[j].Item_id, rewardList[j].Num, item);
            }

            chests.FindChild(CHEST_NAME + i + "/Label").GetComponent<TotemUILabel>().SetText(new TotemString(GameConf.ContionousWinRewad[i].ToString(), Color.white));
            chests.FindChild(CHEST_NAME + i + "/chang").GetComponent<TotemUILabel>().SetText(new TotemString(new TotemString(36000032).GetSystemString(), Color.white));
        }
    }

    /// <summary>
    /// Passes no name label, so setRewardPic only sets the icon, count and quality frame.
    /// </summary>
    void InitItem(PRODUCT_TYPE item_type2, int item_id, int item_count, GameObject new_Obj)
    {
        UISprite Icon = new_Obj.transform.FindChild("Icon").GetComponent<UISprite>();
        TotemUILabel item_num = new_Obj.transform.FindChild("Label_Count").GetComponent<TotemUILabel>();
        UISprite Quality = new_Obj.transform.FindChild("Quality").GetComponent<UISprite>();

        setRewardPic((int)item_type2, item_id, item_count, null, Icon, item_num, Quality);
    }

    /// <summary>
    /// Shows the reminder only right after a lost normal multiplayer battle that did not end by
    /// surrender; the flag is cleared in every case so the check runs once per battle.
    /// </summary>
    void ShowJumpScreenPop()
    {
        if (uiAttachment.Instance.isJustAfterBattle
            && !GameController.Instance.is_local_player_win
            && GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal
            && !GameController.Instance.IsSinglePlayer
            && GameController.Instance.EndType != GameEndType.SURREND)
        {
            JumpScreenPop.Instance.ShowJumpScreenPop(JumpScreenPop.JUMP_TYPE.FRIENDLY_REMINDER, new List<GameObject>(new GameObject[] { gameObject }));
        }
        uiAttachment.Instance.isJustAfterBattle = false;
    }

    /// <summary>
    /// Writes the elite cost for the current streak into the match button's cost label while the
    /// screen is active.
    /// </summary>
    public void RefrashStrengthValue()
    {
        if (null != gameObject && gameObject.activeSelf)
        {
            string Value_Str = string.Empty;
            int cost_count = GetStrengthCostByTimes();
            int strength = PNet.pNet.Instance.GetLocalPlayer().GetStrength();
            if (cost_count > strength)
            {
                Value_Str = TotemTools.Color_string(strength.ToString(), Color.red);
            }
            else
            {
                Value_Str = TotemTools.Color_string(strength.ToString(), Color.white);
            }

            Value_Str = TotemTools.Color_string(cost_count.ToString(), Color.white);
            transform.FindChild("Content/Btn_Match/Label_Cost").GetComponent<TotemUILabel>().SetText(new TotemString(Value_Str));
        }
    }

    /// <summary>
    /// Returns the cost of the first tier whose times value is above the current elite streak, or 0
    /// if no tier is above it. With tiers times {3,6,10} and cost {1,2,3}, a streak of 4 costs 2
    /// and a streak of 10 costs 0. The result depends on the server list being in ascending order.
    /// </summary>
    public int GetStrengthCostByTimes()
    {
        List<PNet.CostInfo> cost_info_list = PNet.pNet.Instance.GetLocalPlayer().GetPvpCostInfoList(); 
        int continuous_win_num = PNet.pNet.Instance.GetLocalPlayer().GetPvpEliteMaxWin();
        int cost_value = 0;

        for (int i = 0; i < cost_info_list.Count; i++)
        {
            if (cost_info_list[i].times > continuous_win_num)
            {
                cost_value = cost_info_list[i].cost_value;
                break;
            }
        }
        return cost_value;
    }
    /// <summary>
    /// Picks the normal or elite counters by m_Current_PageLabel, writes the streak label, then
    /// sets the progress bar and the chest looks from the streak and the claimed bits.
    /// </summary>
    public void UpdateChestState()
    {
        PNet.IPNetPlayer player = PNet.pNet.Instance.GetLocalPlayer();
        int currentRank = player.GetHonorRank();
        int curWinMaxTimes = 0;
        MATCH_COST_TYPE type = MATCH_COST_TYPE.GOLD;
        string temp_str = string.Empty;

        if (m_Current_PageLabel == (int)PNet.PVP_MATCH_TYPE.PVP_NORMAL_MATCH)
        {
            curWinMaxTimes = player.GetPvpNormalMaxWin();
            max_win_times = player.GetPvpNormalMaxWin();
            hasGot = player.GetPvPNoramlHasGot();

            type = MATCH_COST_TYPE.GOLD;
            temp_str = TotemTools.Color_string(PNet.pNet.Instance.GetLocalPlayer().GetStrength().ToString(),Color.white);
        }
        else
        {
            curWinMaxTimes = player.GetPvpEliteMaxWin();
            max_win_times = player.GetPvpEliteMaxWin();
            hasGot = player.GetPvPEliteHasGot();

            type = MATCH_COST_TYPE.TOKEN;

            int cost_count = player.GetPvPCostCount();
            int strength = PNet.pNet.Instance.GetLocalPlayer().GetStrength();
            if (cost_count > strength)
            {
                temp_str = TotemTools.Color_string(strength.ToString(),Color.red);
            }
            else
            {
                temp_str = TotemTools.Color_string(strength.ToString(),Color.white);
            }

            temp_str = TotemTools.Color_string(cost_count.ToString(), Color.white);
        }

        m_WinTimes.SetText(new TotemString(curWinMaxTimes.ToString(), Color.yellow));

        HLog.Log("4444 : Max Win Times is : " + max_win_times);
        // With no wins the bar is empty and FillChestsInfo(0, ...) gives every chest the unlit,
        // still-clickable look.
        if(max_win_times <= 0)
        {
            m_Round.enabled = false;
            m_Progress_Bar.fillAmount = 0;
            FillChestsInfo(0, hasGot, false);
        }
        else
        {
            m_Round.enabled = true;

            float everyFillValue = (float)(1f / (numTatol.Length));

            // A streak above the last threshold fills the bar and counts all four chests as
            // reached.
            if (max_win_times > numTatol[numTatol.Length - 1])
            {
                m_Progress_Bar.fillAmount = 1f;
                FillChestsInfo(numTatol.Length, hasGot, false);
            }
            else
            {
                bool flag = true;
                // Stops at the first threshold the streak does not pass. With numTatol
                // {3,5,10,15}, a streak of 7 gives i=2 and 0.22+0.25+(2/5)*0.25 = 0.57 with two
                // chests reached. A streak of exactly 5 gives i=1 and 0.47, and isEqual counts
                // chest 1 as reached too.
                for (int i = 0; i < numTatol.Length; i++)
                {
                    if (flag == false)
                        break;

                    if (max_win_times < numTatol[i])
                    {
                        m_Progress_Bar.fillAmount = CalculateFillAccount(max_win_times, i, false);
                        FillChestsInfo(i, hasGot, false);
                        flag = false;
                    }
                    else if (max_win_times == numTatol[i])
                    {
                        m_Progress_Bar.fillAmount = CalculateFillAccount(max_win_times, i, true);
                        FillChestsInfo(i, hasGot, true);
                        flag = false;
                    }
                }
            }
        }

        
        // RefrashStrengthValue then writes the cost label again from the streak-based cost.
        m_PvP_Match_Cost_Num.SetText(new TotemString(temp_str));
        RefrashStrengthValue();
    }
    /// <summary>
    /// 计算填充数值
    /// </summary>
    /// <param name="win_times">本次胜利的次数</param>
    /// <param name="index">填充到数组的位置</param>
    /// <param name="is_equal">是否与数组的值相同</param>
    /// <returns></returns>
    private float CalculateFillAccount(int win_times, int index, bool is_equal)
    {
        // If the streak equals threshold index, it returns the sum of the segment shares up to
        // that index. Otherwise it fills segment index in proportion to the progress between the
        // previous threshold and this one, and adds the full earlier segments. For example, a
        // streak of 2 with numTatol[0]=3 gives (2/3)*0.22 ≈ 0.147.
        float fillAccount = 0f;

        if (is_equal == true)
        {
            for (int i = index; i >= 0; i--)
            {
                fillAccount += fillaccount[i];
            }
            return fillAccount;
        }
        

        if (index == 0)
        {
            fillAccount = ((float)win_times / numTatol[0]) * fillaccount[0];
        }
        else if (index == 1)
        {
            fillAccount = (((float)(win_times - numTatol[0])) / ((numTatol[1] - numTatol[0]))) * fillaccount[1] + fillaccount[0];
        }
        else if (index == 2)
        {
            fillAccount = (((float)(win_times - numTatol[1])) / ((numTatol[2] - numTatol[1]))) * fillaccount[2] + fillaccount[0] + fillaccount[1];
        }
        else if (index == 3)
        {
            fillAccount = (((float)(win_times - numTatol[2])) / ((numTatol[3] - numTatol[2]))) * fillaccount[3] + fillaccount[0] + fillaccount[1] + fillaccount[2];
        }

        return fillAccount;
    }
    /// <summary>
    /// 寻找值为1的标志位
    /// </summary>
    /// <param name="variable">变量（里面必须含有1）</param>
    /// <returns>四个位中，值为1的位数（从左到右）</returns>
    private List<int> FindByteValue_1_InInt(int variable)
    {
        // Checks bits 0 to 3 (values 1, 2, 4, 8) and returns the set bit positions in ascending
        // order. For example, 10 (binary 1010) gives [1,3], 0 gives an empty list, and bits above
        // 3 are ignored.
        var result = new List<int>();
        result.Clear();
        for (int i = 0; i < 4; i++)
        {
            if ((variable & ((int)Mathf.Pow(2, i))) != 0)
            {
                result.Add(i);
            }
        }
        return result;
    }
    /// <summary>
    /// 填充奖励的物品信息
    /// </summary>
    /// <param name="MaxReward">解锁奖励的次数</param>
    /// <param name="hasGot">已经获得过的对应次数的奖励标志位</param>
    /// <param name="isEqual">与最大值是否相等</param>
    /// <returns></returns>
    private void FillChestsInfo(int MaxReward, int hasGot,bool isEqual)
    {
        //寻找已经获得过的奖励等级
        List<int> BytePos_1 = new List<int>();
        // MaxReward is the number of chests reached, and isEqual adds the chest whose threshold
        // was hit exactly. A reached chest with its bit set gets the empty sprite, no glow and no
        // collider; a reached chest without its bit glows and stays clickable. An unreached chest
        // keeps its normal sprite without glow and stays clickable for previewing. For example,
        // hasGot 5 (bits 0 and 2) with MaxReward 3 gives chest 0 empty, chest 1 glowing, chest 2
        // empty and chest 3 unlit.
        BytePos_1.Clear();
        BytePos_1 = FindByteValue_1_InInt(hasGot);

        int theBiggestHasGot = 0;
        HLog.Log("4444: BytePos_1.Count : " + BytePos_1.Count);
        if (BytePos_1.Count == 0)
        {
            theBiggestHasGot = -1;
        }
        else
        {
            theBiggestHasGot = BytePos_1[BytePos_1.Count - 1];
        }

        
        if (isEqual)
        {
            MaxReward += 1;
        }

        HLog.Log("4444 : MaxReard Value is " + MaxReward);

        for (int i = 0; i < MaxReward; i++)
        {
            // Contains decides the case; i <= theBiggestHasGot always holds when Contains is true,
            // because the largest set bit comes last in the list.
            if(i <=  theBiggestHasGot && BytePos_1.Contains(i))
            {
                m_Chests_Sprites[i].Chest_Icon.spriteName = "Icon_Chest_Empty_Bright_" + i;
                m_Chests_Sprites[i].Bkg_Light.enabled = false;
                m_Chests_Sprites[i].Chest_Icon.transform.parent.GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                m_Chests_Sprites[i].Chest_Icon.spriteName = "Icon_Chest" + i;
                m_Chests_Sprites[i].Bkg_Light.enabled = true;
                m_Chests_Sprites[i].Chest_Icon.transform.parent.GetComponent<BoxCollider>().enabled = true;
            }
        }

        // Keeps counting from the first unreached chest up to the end of the chest row.
        for (; MaxReward < GameConf.ContionousWinRewad.Length; MaxReward++)
        {
            m_Chests_Sprites[MaxReward].Chest_Icon.spriteName = "Icon_Chest" + MaxReward;
            m_Chests_Sprites[MaxReward].Bkg_Light.enabled = false;
            m_Chests_Sprites[MaxReward].Chest_Icon.transform.parent.GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Looks up the StrengthBuy panel under "View Popup_2" each time; if that root is missing,
    /// nothing opens.
    /// </summary>
    void OpenBuyStrengthMenu()
    {
        GameObject popParent = GameObject.Find("View Popup_2");
        if (null != popParent)
        {
            m_buyStrength = popParent.transform.FindChild("StrengthBuy").gameObject;
            m_buyStrength.SetActive(true);
        }
    }

  

    /// <summary>
    /// Works only when the store button is active and the mall prefab could be set. It closes this
    /// screen's connection first, and it switches screens only when the mall is not already current
    /// or active.
    /// </summary>
    void SwapToMallPage()
    {
        if (uiAttachment.Instance.m_buttonStoreActiveState
                && RootScript.Instance.SetMallScreenPrefab()
            )
        {
            CloseScreen();
            if (RootScript.Instance.CurrentScreen != RootScript.SCREEN_STATE.MALL_SCREEN
                && RootScript.Instance.m_MallScreen.active == false)
            {
                if (LoadingNotify.Instance != null)
                {
                    LoadingNotify.Instance.Show(true);
                }

                gameObject.SetActive(false);
                RootScript.Instance.m_MallScreen.SetActive(true);
            }
        }
    }


    /// <summary>
    /// Runs the checks in this order: at least one selected soldier with an id above 0, the elite
    /// time window, the cost, and the server connection. The first check that fails decides what
    /// the player sees, and only when all pass does the match start at once.
    /// </summary>
    void OnBtnMatchClick(GameObject btnMatch)
    {
        HLog.Log("~~~～～OnBtnMatchClick~~~~");

        HiccupPlayer pvpPlayer = GameController.Instance.GetLocalPlayer();
        bool allSoldiersIdNoExist = true;
        if(pvpPlayer.SelectedSoldiers != null && pvpPlayer.SelectedSoldiers.Count > 0)
        {
            foreach (var item in pvpPlayer.SelectedSoldiers)
            {
                 if(item.soldierId > 0)
                 {
                     allSoldiersIdNoExist = false;
                     break;
                 }
            }
        }

        // With no valid soldier the "PVpopScreen" popup under "View Popup" is shown and nothing
        // else happens.
        if(allSoldiersIdNoExist)
        {
            GameObject mallPopObj = GameObject.Find("View Popup");
            if(mallPopObj != null)
            {
                mallPopObj = mallPopObj.transform.FindChild("PVpopScreen").gameObject;
                mallPopObj.SetActiveRecursively(true);
                mallPopObj.transform.FindChild("Label_banner").GetComponent<TotemUILabel>().SetText(new TotemString(10000110));
                mallPopObj.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000138,Color.white));
            }
            else
            {
                HLog.LogError("cant find view popup");
            }
            return;
        }
        //time 
        if(!IsAtEliteMatchTime())
        {
            // Outside the elite windows a message dialog is shown instead.
            ShowModeSwitchPage();
        }
        else if (!CanMatch())
        {
            //here we open the buy strength menu
            OpenBuyStrengthMenu();
        }
        else if (!GameController.Instance.HasConnectGameServer)
        {
            // Without a connection, the match is remembered in is_match_click and started from
            // OnGlobalGameServerLogin after login.
            LoadingNotify.Instance.Show(true);
            is_match_click = true;
            GameController.Instance.ConnectToGlobalGameServer();
        }
        else
        {
            //if we have already connect to the global game server, we can request match now
            StartMatch();
            // Stopping first makes sure only one delay watcher runs; the string form is needed so
            // the name-based stop works.
            StopCoroutine("CheckNetState");
            StartCoroutine("CheckNetState");

            GameController.Instance.PlayUISoundEnterBattle();
        }
    }

    /// <summary>
    /// Shows the message for the closed match time through the shared MessageDialog.
    /// </summary>
    void ShowModeSwitchPage()
    {
        string tempMsg = new TotemString(10000281).GetSystemString();
        MessageDialog.Instance.Show(tempMsg);
    }

    /// <summary>
    /// Reverts the search as if cancel had been pressed (the null button is not read), then tells
    /// the player the mode is closed.
    /// </summary>
    public void OnPvpServerClose()
    {
        OnBtnCancelClick(null);
        ShowModeSwitchPage();
    }

    void OnClickMessageDialog(GameObject btnOK)
    {
        HLog.Log("PvpScreen OnclickMessageDialog");
    }

    /// <summary>
    /// Normal page: the player's gold must be at least costGold of the normal reward template for
    /// their honor rank. Elite page: strength must be at least GetStrengthCostByTimes, so strength
    /// 2 against a cost of 3 fails. Any other page value returns false.
    /// </summary>
    bool CanMatch()
    {
        bool blRet = false;
        var player = PNet.pNet.Instance.GetLocalPlayer();
        HLog.Log("~~~ PVP_MATCH_TYPE : " + m_Current_PageLabel);
        if (m_Current_PageLabel == (int)PNet.PVP_MATCH_TYPE.PVP_NORMAL_MATCH)
        {
            if (player.GetMoney(PRODUCT_TYPE.PRODUCT_TYPE_MONEY) < GameConf.Instance.GetPVPNormalRewardInfoTemplateByHonorRank(player.GetHonorRank()).costGold)
            {
                blRet = false;
            }
            else
            {
                blRet = true;
            }
        }
        else if (m_Current_PageLabel == (int)PNet.PVP_MATCH_TYPE.PVP_ELITE_MATCH)
        {
            HLog.Log("~~~current have count : " + player.GetStrength() + "  need count : " + GetStrengthCostByTimes());
            if (player.GetStrength() < GetStrengthCostByTimes())
            {
                blRet = false;
            }
            else
            {
                blRet = true;
            }
        }

        HLog.Log("~~~result : " + blRet);
        return blRet;
    }

    /// <summary>
    /// Checks the cost again because this can run after a login delay. It sets the global play mode
    /// and match type before sending the request, then switches the UI to searching: cancel shown,
    /// match hidden, faster spin and searching text.
    /// </summary>
    void StartMatch()
    {
        is_match_click = false;
        HLog.Log("~~~~~~PVP   StartMatch~~~~");
        if (!CanMatch())
        {
            OpenBuyStrengthMenu();
            return;
        }

        HLog.Log("~~~~~m_Current_PageLabel : " + m_Current_PageLabel);
        if (m_Current_PageLabel == (int)PNet.PVP_MATCH_TYPE.PVP_NORMAL_MATCH)
        {
            GameController.Instance.gamePlayMode = GamePlayMode.eGPM_Normal;
            GameController.Instance.CurGameMode = GameMode.eGM_MatchMode;
            GameController.Instance.PvpMatchType = PNet.PVP_MATCH_TYPE.PVP_NORMAL_MATCH;

            var player = PNet.pNet.Instance.GetLocalPlayer();
            int tempByte = player.GetFlag();
            // Normal matches go to a robot while bit 0 of the player flag is clear, and to real
            // matchmaking once it is set; elite always uses real matchmaking.
            if ((tempByte & 1) == 0)
            {
                PNet.pNet.Instance.SendPvpMatchRobotRequest(PNet.PVP_MATCH_TYPE.PVP_NORMAL_MATCH);
            }
            else
            {
                PNet.pNet.Instance.JoinMatchGame(PNet.PVP_MATCH_TYPE.PVP_NORMAL_MATCH);
            }
        }
        else
        {
            GameController.Instance.gamePlayMode = GamePlayMode.eGPM_Normal;
            GameController.Instance.CurGameMode = GameMode.eGM_MatchMode;
            GameController.Instance.PvpMatchType = PNet.PVP_MATCH_TYPE.PVP_ELITE_MATCH;
            PNet.pNet.Instance.JoinMatchGame(PNet.PVP_MATCH_TYPE.PVP_ELITE_MATCH);
        }
        SetBtnCancelActive(true);
        BtnMatch.SetActive(false);

        var Ani = m_pvpRotation.transform.FindChild("Spin").GetComponent<Spin>();
        // -0.8 is the searching spin speed; cancelling sets it back to the idle -0.1.
        Ani.rotationsPerSecond = new Vector3(-0.8f, 0f, 0f);
        
        UpdateAnnounce(ANNOUNCE_TYPE.ANNOUNCE_EMPTY,true);
    }

    /// <summary>
    /// Sends the cancel, puts the idle UI back and stops the delay watcher; the button argument is
    /// not read, so null is accepted.
    /// </summary>
    void OnBtnCancelClick(GameObject btnCancel)
    {
        PNet.pNet.Instance.CancelMatchGame();
        UpdateAnnounce(ANNOUNCE_TYPE.ANNOUNCE_EMPTY, false);
        if (m_pvpRotation != null)
        {
            var Ani = m_pvpRotation.transform.FindChild("Spin").GetComponent<Spin>();
            Ani.rotationsPerSecond = new Vector3(-0.1f, 0f, 0f);
        }
        SetBtnCancelActive(false);
        BtnMatch.SetActive(true);
        UpdateAnnounce(ANNOUNCE_TYPE.ANNOUNCE_SYSTEM,false);

        StopCoroutine("CheckNetState");
    }

   

    /// <summary>
    /// The clickMask blocks input between the match being found and the game starting.
    /// </summary>
    public void MatchSuccessResult()
    {
        SetBtnCancelActive(false);
        SetClickMaskActive(true);
    }

    public void SetClickMaskActive(bool Value)
    {
        transform.FindChild("clickMask").gameObject.SetActive(Value);
    }

    public void SetBtnCancelActive(bool Value)
    {
        BtnCancel.SetActive(Value);
    }

    /// <summary>
    /// Puts the idle UI back and removes the click mask, but sends no cancel to the server and
    /// leaves the delay watcher running.
    /// </summary>
    public void CancelGame()
    {
        UpdateAnnounce(ANNOUNCE_TYPE.ANNOUNCE_EMPTY, false);
        var Ani = m_pvpRotation.transform.FindChild("Spin").GetComponent<Spin>();
        Ani.rotationsPerSecond = new Vector3(-0.1f, 0f, 0f);
        SetBtnCancelActive(false);
        BtnMatch.SetActive(true);
        SetClickMaskActive(false);
        UpdateAnnounce(ANNOUNCE_TYPE.ANNOUNCE_SYSTEM, false);
    }

    /// <summary>
    /// 获取领取奖励类型
    /// </summary>
    /// <param name="chest_index"></param>
    /// <param name="match_type"></param>
    /// <returns></returns>
    private CONTIONOUS_REWARD_GOT_TYPE get_reward_got_type(int chest_index, PNet.PVP_MATCH_TYPE match_type)
    {
        // Only elite chests are evaluated; any other type returns ALREADY_GET. As a side effect it
        // sets mCurrentChestIndex, which must be 0 to 3 for numTatol.
        int curWinMaxTimes = 0;
        int eliteHasGot = 0;

        if (match_type == PNet.PVP_MATCH_TYPE.PVP_ELITE_MATCH)
        {
            curWinMaxTimes = PNet.pNet.Instance.GetLocalPlayer().GetPvpEliteMaxWin();
            eliteHasGot = PNet.pNet.Instance.GetLocalPlayer().GetPvPEliteHasGot();
        }
        else
        {
            return CONTIONOUS_REWARD_GOT_TYPE.ALREADY_GET;
        }

        mCurrentChestIndex = chest_index;

        List<int> BytePos_1 = new List<int>();
        BytePos_1.Clear();
        BytePos_1 = FindByteValue_1_InInt(eliteHasGot);

        CONTIONOUS_REWARD_GOT_TYPE tmpType = CONTIONOUS_REWARD_GOT_TYPE.UNKNOW;

        // "Not reached" is checked before "claimed". For example, a streak of 6 with numTatol[1]=5
        // gives CAN_GET when hasGot is 1 and ALREADY_GET when hasGot is 3.
        if (curWinMaxTimes < numTatol[mCurrentChestIndex])
        {
            tmpType = CONTIONOUS_REWARD_GOT_TYPE.CANNOT_GET; 
        }
        else if (BytePos_1.Contains(mCurrentChestIndex))
        {
            tmpType = CONTIONOUS_REWARD_GOT_TYPE.ALREADY_GET;
        }
        else
        {
            tmpType = CONTIONOUS_REWARD_GOT_TYPE.CAN_GET;
        }
        return tmpType;
    }
    void OnChestClick(GameObject Chest)
    {
        // The chest index is the digits after "Chest" in the clicked object's name, so "Chest2"
        // gives 2; a name that does not parse is logged and ignored.
        string chest = Chest.name;
        chest = chest.Substring(PVPScreen.CHEST_NAME.Length);

        bool isOK = Int32.TryParse(chest, out mCurrentChestIndex);
        if (!isOK)
        {
            HLog.LogError("Int32.TryParse Error.");
            return;
        }
        // The popup for a clicked chest belongs to the page shown when it was clicked.
        m_current_reward_page_type = m_current_page_type;
        ShowReward(get_reward_got_type(mCurrentChestIndex, m_current_page_type));
    }

    private void GetContionousReward(int chest_index, PNet.PVP_MATCH_TYPE match_type)
    {
        // Updates the chest and the local claimed bits before the server answers, then sends the
        // request.
        if (LoadingNotify.Instance != null)
        {
            LoadingNotify.Instance.Show(true);
        }

        // The sprite changes only when the chest belongs to the page currently shown.
        if (match_type == m_current_page_type)
        {
            m_Chests_Sprites[chest_index].Chest_Icon.spriteName = "Icon_Chest_Empty_Bright_" + chest_index;
        }

        PNet.IPNetPlayer player = PNet.pNet.Instance.GetLocalPlayer();
        if (match_type == PNet.PVP_MATCH_TYPE.PVP_NORMAL_MATCH)
        {
            int pvp_normal_has_got = player.GetPvPNoramlHasGot();

            //获取当前记录中领取连胜天数的标识位
            int account = (int)Mathf.Pow(2.0f, chest_index);
            
            // Bit 2^index marks the chest as claimed; for example, chest 2 gives 4, so hasGot 1
            // becomes 5.
            pvp_normal_has_got |= account;
            player.SetPvPNoramlHasGot(pvp_normal_has_got);
        }
        else
        {
            int pvp_elite_has_got = player.GetPvPEliteHasGot();

            //获取当前记录中领取连胜天数的标识位
            int account = (int)Mathf.Pow(2.0f, chest_index);
            pvp_elite_has_got |= account;
            player.SetPvPEliteHasGot(pvp_elite_has_got);
        }
        //发送 领取奖励 的请求
        GetReward(chest_index,match_type);
    }

    private void GetReward(int chest_index,PNet.PVP_MATCH_TYPE match_type)
    {
        // The request carries the chest's bit value, not its threshold: chest 0 gives 1 and chest
        // 3 gives 8.
        int account = (int)Mathf.Pow(2.0f, chest_index); 
        HLog.Log("4444 : Send Get Contionous Reward Request Wintimes : " + account);
        PNet.pNet.Instance.SendContinuousWinRewardRequest(account, match_type);
    }   

    //关闭领取对话框
    private void OnRewardPopBtnCloseClick(GameObject BtnClose)
    {
        // Destroys the rows and the popup itself; with m_GiftListShow set to null, the next
        // ShowReward loads a fresh popup and finds its title again.
        m_GiftListShow.SetActiveRecursively(false);
        Transform tableTrans = m_GiftListShow.transform.FindChild("GiftList/DragPanel/Table");
        // Destroy takes effect at the end of the frame, so the child count does not shrink while
        // this loop runs.
        for (int i = 0; i < tableTrans.GetChildCount(); i++)
            Destroy(tableTrans.GetChild(i).gameObject);
        Destroy(m_GiftListShow);
        m_GiftListShow = null;
    }

    /// <summary>
    /// Hides the popup and removes its rows but keeps the popup for reuse; if an auto-claim was
    /// pending, the deferred jump-screen popup is shown now.
    /// </summary>
    void OnGetContionousRewardClick(GameObject go)
    {
        m_GiftListShow.SetActiveRecursively(false);
        Transform tableTrans = m_GiftListShow.transform.FindChild("GiftList/DragPanel/Table");
        for (int i = 0; i < tableTrans.GetChildCount(); i++)
            Destroy(tableTrans.GetChild(i).gameObject);
        if (m_bContinousWinReward)
        {
            m_bContinousWinReward = false;
            ShowJumpScreenPop();
        }
     
        return;
    }

    /// <summary>
    /// Loads the popup if needed, titles it by the claimed type, lists the gift rewards for the
    /// chest at mCurrentChestIndex and sets the hint and buttons by the chest state. It ends by
    /// refreshing the chest row.
    /// </summary>
    public void ShowReward(CONTIONOUS_REWARD_GOT_TYPE type)
    {
        if (null == m_GiftListShow)
        {
            HLog.LogError("m_GiftListShow is null, Please Value it in inspector.");
            m_GiftListShow = ResManager.Instance.LoadPrefab("ContionousWinReward", "View Popup");
            m_GiftListShow.transform.localPosition = new Vector3(0, 0, -100);

            m_GiftListShow.transform.FindChild("BtnGetReward/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000045, Color.white));

            m_GiftShow_Title = m_GiftListShow.transform.FindChild("TopTitle/Title").GetComponent<TotemUILabel>();

            m_GiftListShow.SetActive(true);
            UIEventListener.Get(m_GiftListShow.transform.FindChild("Btn_Close").gameObject).onClick = OnRewardPopBtnCloseClick;
            UIEventListener.Get(m_GiftListShow.transform.FindChild("BtnGetReward").gameObject).onClick = OnGetContionousRewardClick;
        }

        if (null == m_DemoGiftItem)
        {
            HLog.LogError(m_GiftListShow.name + "/DemoItem");
            m_DemoGiftItem = m_GiftListShow.transform.FindChild("DemoItem").gameObject;
        }
        if (m_current_reward_page_type == PNet.PVP_MATCH_TYPE.PVP_NORMAL_MATCH)
            m_GiftShow_Title.SetText(new TotemString(10000031, Color.blue));
        else
            m_GiftShow_Title.SetText(new TotemString(10000353, Color.blue));

        for (int i = 0; i < GameConf.ContionousWinRewad.Length; i++)
        {
            GameConf.ContionousWinRewad[i] = numTatol[i];
        }

        // The gift depends on the reward type, the chest's win threshold and the player's current
        // honor rank, so mCurrentChestIndex must already be set.
        int id = GameConf.Instance.GetContionousRewardgiftID((int)m_current_reward_page_type, GameConf.ContionousWinRewad[mCurrentChestIndex],
            PNet.pNet.Instance.GetLocalPlayer().GetHonorRank());

        GiftTemplate giftTemplate = GameConf.Instance.GetGiftTemplateByID(id);

        if (giftTemplate == null)
        {
            HLog.LogError("4444 : giftID is not found,giftID value is " + id);
            return;
        }

        //获取奖励图片
        List<GiftTemplate.Reward> rewardList = new List<GiftTemplate.Reward>();
        // Rewards with a count of 0 or less are left out of the list.
        for (int i = 0; i < giftTemplate.rewards.Length;++i)
        {
            if (giftTemplate.rewards[i].Num > 0)
                rewardList.Add(giftTemplate.rewards[i]);
        }

        //显示奖励图片列表
        if (rewardList != null)
        {
            // tableTrans must be set before AddItemToList parents rows to it; repositionNow then
            // lays the rows out on the table's next update.
            tableTrans = m_GiftListShow.transform.FindChild("GiftList/DragPanel/Table");
            for (int i = 0; i < rewardList.Count; i++)
            {
                item_index = i;
                AddItemToList((PRODUCT_TYPE)rewardList[i].RewardType, rewardList[i].Item_id, rewardList[i].Num);
            }
            tableTrans.GetComponent<UITable>().repositionNow = true;
            tableTrans.GetComponent<UITable>().keepWithinPanel = true;
            m_GiftListShow.SetActiveRecursively(true);
        }

        TotemUILabel Label_Hint = m_GiftListShow.transform.FindChild("Label_Hint").GetComponent<TotemUILabel>();
        GameObject Btn_Get = m_GiftListShow.transform.FindChild("BtnGetReward").gameObject;
        // CANNOT_GET shows the hint and hides the get button; ALREADY_GET hides the hint, shows
        // the button and hides close; CAN_GET shows both the button and close.
        if (type == CONTIONOUS_REWARD_GOT_TYPE.CANNOT_GET)
        {
            Label_Hint.SetText(new TotemString(10000155, Color.white));
            Label_Hint.enabled = true;
            Btn_Get.SetActiveRecursively(false);

            SetButtonsActive(true);
        }
        else if(type == CONTIONOUS_REWARD_GOT_TYPE.ALREADY_GET)
        {
            Label_Hint.SetText(new TotemString(10000156, Color.white));
            Label_Hint.enabled = false;
            Btn_Get.SetActiveRecursively(true);

            SetButtonsActive(false);
        }
        else if(type == CONTIONOUS_REWARD_GOT_TYPE.CAN_GET)
        {
            Label_Hint.enabled = false;
            Btn_Get.SetActiveRecursively(true);
            SetButtonsActive(true);
        }
        UpdateChestState();
    }

    /// <summary>
    /// Btn_OK is hidden in every case; only the close button changes.
    /// </summary>
    private void SetButtonsActive(bool btnCloseActive)
    {
        m_GiftListShow.transform.FindChild("Btn_Close").gameObject.SetActive(btnCloseActive);
        m_GiftListShow.transform.FindChild("Btn_OK").gameObject.SetActive(false);
    }

    /// <summary>
    /// Posts the chest-opening action with x = the claimed match type and y = the chest's bit value
    /// (1, 2, 4, 8 for chests 0 to 3; any other index falls back to 1).
    /// </summary>
    public void GetPvpChest()
    {
        Vector2 info = new Vector2(0, 0);
        if (m_current_reward_page_type == PNet.PVP_MATCH_TYPE.PVP_NORMAL_MATCH)
        {
            info.x = (float)PNet.PVP_MATCH_TYPE.PVP_NORMAL_MATCH;
        }
        else
        {
            info.x = (float)PNet.PVP_MATCH_TYPE.PVP_ELITE_MATCH;
        }

        int times = 1;
        switch (mCurrentChestIndex)
        {
            case 0:
                times = 1;
                break;
            case 1:
                times = 2;
                break;
            case 2:
                times = 4;
                break;
            case 3:
                times = 8;
                break;
        }

        info.y = times;

        GameActionMgr.Instance.PostTotemAction(eCompleteType.eGetPVPBox, info);
    }
       
    /// <summary>
    /// Clones the demo row under tableTrans with an identity local transform, names it "Gift" plus
    /// item_index, and fills its icon, count, quality frame and name. A 104x104 collider and a
    /// ContentContainer holding the reward type and id let a press open the info popup.
    /// </summary>
    void AddItemToList(PRODUCT_TYPE item_type2, int item_id, int item_count)
    {
        GameObject new_Obj = Instantiate(m_DemoGiftItem) as GameObject;
        new_Obj.SetActiveRecursively(false);
        new_Obj.name = "Gift" + item_index;
        new_Obj.transform.parent = tableTrans;
        new_Obj.transform.localPosition = Vector3.zero;
        new_Obj.transform.localRotation = Quaternion.identity;
        new_Obj.transform.localScale = Vector3.one;

        UISprite Icon = new_Obj.transform.FindChild("Icon").GetComponent<UISprite>();
        TotemUILabel item_num = new_Obj.transform.FindChild("Label_Count").GetComponent<TotemUILabel>();
        UISprite Quality = new_Obj.transform.FindChild("Quality").GetComponent<UISprite>();
        TotemUILabel item_name = new_Obj.transform.FindChild("ItemName").GetComponent<TotemUILabel>();

        setRewardPic((int)item_type2, item_id, item_count, item_name, Icon, item_num, Quality);
        
        BoxCollider bc = new_Obj.GetComponent<BoxCollider>();
        if (bc == null)
            bc = new_Obj.AddComponent<BoxCollider>();
        bc.center = new Vector3(bc.center.x,bc.center.y,-11f);
        bc.size = new Vector3(104f,104f,1f);

        ContentContainer cc = new_Obj.GetComponent<ContentContainer>();
        if(cc == null)
        {
            cc = new_Obj.AddComponent<ContentContainer>();
        }
        cc.extraValue = (int)item_type2;
        cc.id = item_id;
        UIEventListener.Get(new_Obj).onPress = OnRewardClick;
    }

    /// <summary>
    /// Passes the press state through, so the info popup follows pressing and releasing.
    /// </summary>
    void OnRewardClick(GameObject go, bool state)
    {
        ContentContainer cc = go.GetComponent<ContentContainer>();
        if (cc != null && uiAttachment.Instance != null)
        {
            PRODUCT_TYPE item_type = (PRODUCT_TYPE)cc.extraValue;
            uiAttachment.Instance.ShowInfoPopUp(item_type, cc.id, 0, string.Empty, Input.mousePosition, state);
        }
    }

    /// <summary>
    /// Each click moves the NPC talk one page in the current direction.
    /// </summary>
    void OnTalkNextClick(GameObject btnNext)
    {
        SetTalkContent();
    }

    /// <summary>
    /// Starts with the quality-1 frame, then picks the icon and name by reward type. -1 shows the
    /// empty-reward icon, soldier and PVP-strength rewards clear the icon, items take their
    /// template icon, quality and name (or a question mark if the template is missing), and unknown
    /// types are only logged. The count label shows "X" plus the count when the count is above 0;
    /// otherwise it is enabled with its old text.
    /// </summary>
    void setRewardPic(int rewardType, int rewardID, int rewardCount, TotemUILabel targetName, UISprite targetSprite, TotemUILabel targetNum, UISprite quality)
    {
        targetSprite.enabled = true;
        quality.enabled = true;
        quality.spriteName = GameConf.Instance.GetQualitySpriteNameByQuality(1);

        switch (rewardType)
        {
            case (int)PRODUCT_TYPE.PRODUCT_TYPE_MONEY:
                targetSprite.spriteName = "resource_gold";
                targetSprite.MakePixelPerfect();
                if (null != targetName)
                    targetName.SetText(new TotemString(10000157, Color.white));
                break;
            case (int)PRODUCT_TYPE.PRODUCT_TYPE_DIAMOND:
                targetSprite.spriteName = "resource_diamond";
                targetSprite.MakePixelPerfect();
                if (null != targetName)
                    targetName.SetText(new TotemString(10000158, Color.white));
                break;
            case (int)PRODUCT_TYPE.PRODUCT_TYPE_ACHIEVEMENT_POINT:
                targetSprite.spriteName = "resource_honor";
                targetSprite.MakePixelPerfect();
                if (null != targetName)
                    targetName.SetText(new TotemString(10000159, Color.white));
                break;
            case (int)PRODUCT_TYPE.PRODUCT_TYPE_EXP:
                targetSprite.spriteName = "exp";
                targetSprite.MakePixelPerfect();
                if (null != targetName)
                    targetName.SetText(new TotemString(10000160, Color.white));
                break;
            case -1:
                targetSprite.spriteName = "resource_nullReward";
                targetSprite.MakePixelPerfect();
                if (null != targetName)
                    targetName.SetText(new TotemString(10000161, Color.white));
                break;
            case (int)PRODUCT_TYPE.PRODUCT_ITEM_SOLDIER:
                targetSprite.spriteName = string.Empty;
                break;
            case (int)PRODUCT_TYPE.PRODUCT_ENERGY:
                targetSprite.spriteName = "resource_energy";
                targetSprite.MakePixelPerfect();
                if (null != targetName)
                    targetName.SetText(new TotemString(10000162, Color.white));
                break;
            case (int)PRODUCT_TYPE.PRODUCT_PVP_STRENGTH:
                targetSprite.spriteName = string.Empty;
                break;
            case (int)PRODUCT_TYPE.PRODUCT_ITEM_ONLY:
                {
                    ItemInfoTemplate item = GameConf.Instance.GetItemInfoTemplateByID(rewardID);
                    if (item != null)
                    {
                        targetSprite.spriteName = item.m_strIcon;
                        quality.spriteName = GameConf.Instance.GetQualitySpriteNameByQuality((int)item.m_ItemLevel);
                        targetSprite.MakePixelPerfect();
                        if (null != targetName)
                            targetName.SetText(new TotemString(item.m_ItemName_ID, Color.white));
                    }
                    else
                    {
                        targetSprite.spriteName = "Icon_Question";
                    }
                }
                break;
            default:
                HLog.LogWarning("PveSettlement SetRewardPic, no match reward type for " + rewardType);
                break;
        }

        targetSprite.enabled = true;
        if (rewardCount > 0)
        {
            targetNum.enabled = true;
            targetNum.SetText(new TotemString("X" + rewardCount, Color.yellow));
        }
        else
        {
            targetNum.enabled = true;
        }
    }

    /// <summary>
    /// Same mapping as setRewardPic without a name label; items change the icon only for material
    /// or equip types, and any other item type keeps the sprite the widget already had.
    /// </summary>
    void SetReward(int rewardType, int rewardID, int rewardCount, UISprite targetSprite, TotemUILabel targetNum, UISprite quality)
    {
        targetSprite.enabled = true;
        quality.enabled = true;
        quality.spriteName = GameConf.Instance.GetQualitySpriteNameByQuality(1);

        switch (rewardType)
        {
            case (int)PRODUCT_TYPE.PRODUCT_TYPE_MONEY:
                targetSprite.spriteName = "resource_gold";
                targetSprite.MakePixelPerfect();
                break;
            case (int)PRODUCT_TYPE.PRODUCT_TYPE_DIAMOND:
                targetSprite.spriteName = "resource_diamond";
                targetSprite.MakePixelPerfect();
                break;
            case (int)PRODUCT_TYPE.PRODUCT_TYPE_ACHIEVEMENT_POINT:
                targetSprite.spriteName = "resource_honor";
                targetSprite.MakePixelPerfect();
                break;
            case (int)PRODUCT_TYPE.PRODUCT_TYPE_EXP:
                targetSprite.spriteName = "exp";
                targetSprite.MakePixelPerfect();
                break;
            case -1:
                targetSprite.spriteName = "resource_nullReward";
                targetSprite.MakePixelPerfect();
                break;
            case (int)PRODUCT_TYPE.PRODUCT_ITEM_SOLDIER:
                targetSprite.spriteName = string.Empty;
                break;
            case (int)PRODUCT_TYPE.PRODUCT_ENERGY:
                targetSprite.spriteName = "resource_energy";
                targetSprite.MakePixelPerfect();
                break;
            case (int)PRODUCT_TYPE.PRODUCT_PVP_STRENGTH:
                targetSprite.spriteName = string.Empty;
                break;
            case (int)PRODUCT_TYPE.PRODUCT_ITEM_ONLY:
                {
                    ItemInfoTemplate item = GameConf.Instance.GetItemInfoTemplateByID(rewardID);
                    if (item != null)
                    {
                        if (item.m_ItemType == ITEM_TYPE.ITEM_TYPE_MATERIAL || item.m_ItemType == ITEM_TYPE.ITEM_TYPE_EQUIP)
                        {
                            targetSprite.spriteName = item.m_strIcon;
                            quality.spriteName = GameConf.Instance.GetQualitySpriteNameByQuality((int)item.m_ItemLevel);
                            targetSprite.MakePixelPerfect();
                        }
                    }
                    else
                    {
                        targetSprite.spriteName = "Icon_Question";
                    }
                }
                break;
            default:
                HLog.LogWarning("PveSettlement SetRewardPic, no match reward type for " + rewardType);
                break;
        }

        targetSprite.enabled = true;
        if (rewardCount > 0)
        {
            targetNum.enabled = true;
            targetNum.SetText(new TotemString("X" + rewardCount, Color.yellow));
        }
        else
        {
            targetNum.enabled = true;
        }
    }

    /// <summary>
    /// Keeps the top close button's collider and color in step with the match button every frame:
    /// white and clickable while matching is possible, gray and blocked during a search.
    /// </summary>
    void Update()
    {
        if (TD_startMatch)
        {
            TD_matchTime += Time.deltaTime;
        }

        if (BtnMatch.activeSelf)
        {
            if (!TopCancelButtonCol.enabled)
            {
                TopCancelButtonCol.enabled = true;
                TopCancelButtonCol.transform.Find("Background").GetComponent<UISprite>().color = Color.white;
            }
        }
        else
        {
            if (TopCancelButtonCol.enabled)
            {
                TopCancelButtonCol.enabled = false;
                TopCancelButtonCol.transform.Find("Background").GetComponent<UISprite>().color = Color.gray;
            }
        }
    }

    /// <summary>
    /// Shows or hides the searching label and animation, then reads the [Description] of the enum
    /// member by reflection. With a description the announce label is cleared and enabled; without
    /// one it is hidden. type must be a named member, or GetField returns null. A timeout also
    /// brings back the match button.
    /// </summary>
    public void UpdateAnnounce(ANNOUNCE_TYPE type,bool IsSearchingTextEnable)
    {
        if(IsSearchingTextEnable == true)
        {
            m_Searching.enabled = true;
            m_searching_ani.SetActiveRecursively(true);
        }
        else
        {
            m_Searching.enabled = false;
            m_searching_ani.SetActiveRecursively(false);
        }

        FieldInfo fInfo = type.GetType().GetField(type.ToString());
        DescriptionAttribute[] attributes = (DescriptionAttribute[])fInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);

        if (attributes.Length > 0)
        {
            if(m_Announce == null)
            {
                HLog.LogError("-----TotemUILabel is not get !");
                return;
            }

            if(attributes[0].Description == null)
            {
                HLog.Log("-------Description is null !");
                return;
            }
            string labelString = attributes[0].Description;
            if (type == ANNOUNCE_TYPE.ANNOUNCE_EMPTY)
            {
                m_Announce.SetText(new TotemString(string.Empty));
            }
            else
            {
                m_Announce.SetText(new TotemString(string.Empty));
            }
            m_Announce.enabled = true;
        }
        else
        {
            m_Announce.enabled = false;
        }

        if (type == ANNOUNCE_TYPE.ANNOUNCE_MATCH_TIMEOUT)
        {
            //show match button cancel button
            BtnMatch.SetActiveRecursively(true);
            BtnCancel.SetActive(false);
        }
    }


    /// <summary>
    /// Hides the loading indicator whatever the result. On result 0 it starts the delay watcher,
    /// asks for the PVP player list and runs a match that was waiting for the connection. Other
    /// results are only logged.
    /// </summary>
    public void OnGlobalGameServerLogin(int login_result)
    {
        HLog.Log("~~~～～OnGlobalGameServerLogin login_result ：" + login_result + "  m_current_page_type : " + m_current_page_type);
        if(LoadingNotify.Instance != null)
        {
            LoadingNotify.Instance.Show(false);
        }

        if (login_result == 0)
        {    //on login result, enable all buttons

            StartCoroutine("CheckNetState");
            HLog.Log("========GetPVPPlayerList========");

            PNet.pNet.Instance.GetPVPPlayerList();

            if (is_match_click == false)
            {

            }
            else
            {
                is_match_click = false;
                StartMatch();
            }

        }
        else
        {
            HLog.LogError("PvpScreen OnGlobalGameServerLogin, login fail, result " + login_result);
        }
    }

    #region other show content

    /// <summary>
    /// Returns the honor still needed for the current rank: the rank template's honor minus the
    /// player's prestige, or 0 if the rank has no template. For example, 500 minus 320 gives 180.
    /// </summary>
    private int GetHonorOffsetValue()
    {
        int tempResult = 0;
        int iCurVip = PNet.pNet.Instance.GetLocalPlayer().GetPerstige();
        int honorLv = PNet.pNet.Instance.GetLocalPlayer().GetHonorRank();

        PvpRankTemplate curTemplate = GameConf.Instance.GetPvpRankTemplateByHonorLV(honorLv);
        if (curTemplate != null)
        {
            HLog.Log(" curVipValue : " + iCurVip + "  currTemplate.honor : " + curTemplate.honor);
            tempResult = curTemplate.honor - iCurVip;
        }
        return tempResult;
    }

    private void OnCloseButtonClick(GameObject go)
    {
        CloseScreen();
    }

    /// <summary>
    /// Points the sign screen and its daily part at the "View Camera_2" camera and marks the sign
    /// screen as opened from here before activating it; the activation happens even when a lookup
    /// fails.
    /// </summary>
    private void OnHonorClick(GameObject go)
    {
        SignScreen signScreen = RootScript.Instance.SignScreen.GetComponent<SignScreen>();
        UIAnchor signAnchor = RootScript.Instance.SignScreen.GetComponent<UIAnchor>();

        UIAnchor dailyPartAnchor = RootScript.Instance.SignScreen.transform.Find("DailyPart").GetComponent<UIAnchor>();

        Camera vpCamera = GameObject.Find("View Popup_2/View Camera_2").GetComponent<Camera>();
        
        if (signScreen != null && signAnchor != null && vpCamera != null)
        {
            signScreen.fromPVPScreen = true;
            signAnchor.uiCamera = vpCamera;
            dailyPartAnchor.uiCamera = vpCamera;
        }
        else
        {
            HLog.LogError("SignScren为空！！！！！！！！！！！！！！！！！！！！！");
        }
        RootScript.Instance.SignScreen.gameObject.SetActive(true);
    }

    private void OnRankWindowCloseClick(GameObject go)
    {
        m_rank_window.SetActive(false);
    }

    /// <summary>
    /// Destroys the rotation object and the rank window, disconnects from the global server and
    /// clears the pending message coroutines; the screen object itself stays active.
    /// </summary>
    void CloseScreen()
    {
        //hide ourself
        if (m_pvpRotation)
        {
            m_pvpRotation.SetActive(false);
            Destroy(m_pvpRotation);
            m_pvpRotation = null;
        }

        if (m_rank_window)
        {
            m_rank_window.SetActive(false);
            Destroy(m_rank_window);
            m_rank_window = null;
        }

        GameController.Instance.DisConnectToGlobalGameServer();
        CoroutineLiteForMessage.ClearAll();
    }

    /// <summary>
    /// Same destruction as CloseScreen, so OnEnable reloads both objects, and any open jump-screen
    /// popup is closed; the server connection is left alone here.
    /// </summary>
    void OnDisable()
    {
        if (m_pvpRotation)
        {
            m_pvpRotation.SetActive(false);
            Destroy(m_pvpRotation);
            m_pvpRotation = null;
        }

        if (m_rank_window)
        {
            m_rank_window.SetActive(false);
            Destroy(m_rank_window);
            m_rank_window = null;
        }


        if (null != JumpScreenPop.Instance)
        {
            JumpScreenPop.Instance.CloseJumpScreen();
        }
    }

    /// <summary>
    /// Plays the sound on the chest row if it has a TotemUISound.
    /// </summary>
    public void PlayUISoundTreasureBox()
    {
        TotemUISound Sound = transform.FindChild("Content/Chests").GetComponent<TotemUISound>();
        if (null != Sound)
        {
            Sound.PlaySound();
        }
    }

    /// <summary>
    /// A positive num replaces the stored list with player_list. Each stored player, up to eight,
    /// fills "PanelN/Player1" of the rotation, and the panels from num+1 to 8 get placeholders.
    /// Because isRobot is true here, InitPlayerInfo shows "????" for every panel whatever the data.
    /// </summary>
    public void ShowPVPPlayerRotation(int num, List<PNet.PVPPlayer> player_list)
    {
        string str;
        GameObject go;

        if (num > 0)
        {
            if (m_player_list != null)
            {
                m_player_list.Clear();
                m_player_list.AddRange(player_list);
            }
            else
            {
                m_player_list.AddRange(player_list);
            }
        }

        if ((bool)m_pvpRotation)
        {
            int i = 1;
            for (i=1;i<=m_player_list.Count;i++)
            {
                if (i <= 8)
                {
                    str = "Panel" + i + "/Player" + 1;
                    go = m_pvpRotation.transform.FindChild(str).gameObject;

                    InitPlayerInfo(go, m_player_list[i - 1], true,true);
                }
            }
            int m = num + 1;
            if (m <= 8)
            {
                for (int l = m; l <= 8; l++)
                {
                    str = "Panel" + l + "/Player" + 1;
                    go = m_pvpRotation.transform.FindChild(str).gameObject;

                    InitPlayerInfo(go, new PNet.PVPPlayer(), true, true);
                }
            }
        }   

    }

    /// <summary>
    /// Random honor inside the rank's band, from the previous rank's honor up to but not including
    /// this rank's (UnityEngine.Random.Range with ints excludes the maximum); rank 1 or below
    /// starts at 0. For example, rank 2 honor 200 and rank 3 honor 300 give 200 to 299.
    /// </summary>
    private int GetRandomHonor(int rank_level)
    {
        int result = 0;
        if( rank_level <= 1)
        {
            result = UnityEngine.Random.Range(0, GameConf.Instance.GetPvpRankTemplateByHonorLV(rank_level).honor);
        }
        else
        {
            result = GameConf.Instance.GetPvpRankTemplateByHonorLV(rank_level - 1).honor;
            int temp = GameConf.Instance.GetPvpRankTemplateByHonorLV(rank_level).honor;

            result += UnityEngine.Random.Range(0, (temp - result));
        }
        return result;
    }
    /// <summary>
    /// With isRobot set, every field shows "????" with a question-mark icon. For another player it
    /// shows the name, a rank title, a random honor from GetRandomHonor and hidden power. For the
    /// local player it reads everything from pNet and GameController and ignores the player
    /// argument.
    /// </summary>
    private void InitPlayerInfo(GameObject go, PNet.PVPPlayer player, bool islocalplayer, bool isRobot)
    {
        if (isRobot == false)
        {
            if (islocalplayer == false)
            {
                //show other player info
                go.transform.FindChild("Name").GetComponent<TotemUILabel>().SetText(new TotemString(player.nick_name, Color.yellow));
                go.transform.FindChild("Lab_junxian").GetComponent<TotemUILabel>().SetText(new TotemString(10000436));
                go.transform.FindChild("Lab_rongyu").GetComponent<TotemUILabel>().SetText(new TotemString(10000159));
                go.transform.FindChild("Lab_zhanli").GetComponent<TotemUILabel>().SetText(new TotemString(10000738));
                go.transform.FindChild("Lab_junxian_value").GetComponent<TotemUILabel>().SetText(new TotemString(uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.TITLE, player.vip_level)));
                go.transform.FindChild("Lab_rongyu_value").GetComponent<TotemUILabel>().SetText(new TotemString(GetRandomHonor(player.vip_level).ToString()));
                go.transform.FindChild("Lab_zhanli_value").GetComponent<TotemUILabel>().SetText(new TotemString("????"));
                UISprite Icon = go.transform.FindChild("Icon").GetComponent<UISprite>();
                TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(Icon, GameController.Instance.GetPlayerHeadIconName(player.head_pic_id));
                Icon.MakePixelPerfect();
                go.transform.FindChild("Icon").localPosition = new Vector3(-42, -43, -2);
            }
            else
            {
                //show localplayer info
                var localplayer = PNet.pNet.Instance.GetLocalPlayer();
                int honorlv = localplayer.GetHonorRank();
                go.transform.FindChild("Name").GetComponent<TotemUILabel>().SetText(new TotemString(localplayer.GetPlayerName(), Color.yellow));
                go.transform.FindChild("Lab_junxian").GetComponent<TotemUILabel>().SetText(new TotemString(10000790));
                go.transform.FindChild("Lab_rongyu").GetComponent<TotemUILabel>().SetText(new TotemString(10000791));
                go.transform.FindChild("Lab_zhanli").GetComponent<TotemUILabel>().SetText(new TotemString(10000792));
                go.transform.FindChild("Lab_junxian_value").GetComponent<TotemUILabel>().SetText(new TotemString(uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.TITLE, localplayer.GetHonorRank())));
                PvpRankTemplate rankTemp = GameConf.Instance.GetPvpRankTemplateByHonorLV(honorlv);
                go.transform.FindChild("Lab_rongyu_value").GetComponent<TotemUILabel>().SetText(new TotemString(localplayer.GetPerstige().ToString() + (rankTemp != null ? "/" + rankTemp.honor.ToString() : string.Empty)));
                go.transform.FindChild("Lab_zhanli_value").GetComponent<TotemUILabel>().SetText(new TotemString(GameController.Instance.GetLocalPlayer().AllPowerInGameSoldiers().ToString()));
                UISprite Icon = go.transform.FindChild("Icon").GetComponent<UISprite>();
                TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(Icon, GameController.Instance.GetPlayerHeadIconName(localplayer.GetHeadPic()));
                Icon.MakePixelPerfect();
                UISprite rankIcon = go.transform.FindChild("honor_icon").GetComponent<UISprite>();
                rankIcon.spriteName = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, honorlv);
                rankIcon.MakePixelPerfect();
                go.transform.FindChild("Descripe").GetComponent<TotemUILabel>().SetText(new TotemString(10000793));
            }
        }
        else
        {       //盘面上玩家信息
            //show robot info
            go.transform.FindChild("Name").GetComponent<TotemUILabel>().SetText(new TotemString("????", Color.yellow));
            go.transform.FindChild("Lab_junxian").GetComponent<TotemUILabel>().SetText(new TotemString(10000436));//军衔
            go.transform.FindChild("Lab_rongyu").GetComponent<TotemUILabel>().SetText(new TotemString(10000159));//荣誉
            go.transform.FindChild("Lab_zhanli").GetComponent<TotemUILabel>().SetText(new TotemString(10000738));//战力
            go.transform.FindChild("Lab_junxian_value").GetComponent<TotemUILabel>().SetText(new TotemString("????"));
            go.transform.FindChild("Lab_rongyu_value").GetComponent<TotemUILabel>().SetText(new TotemString("????"));
            go.transform.FindChild("Lab_zhanli_value").GetComponent<TotemUILabel>().SetText(new TotemString("????"));
            UIAtlas atlas = transform.FindChild("Panel/Top/panel_top_left").GetComponent<UISprite>().atlas;
            UISprite Icon = go.transform.FindChild("Icon").GetComponent<UISprite>();
            Icon.atlas = atlas;
            Icon.spriteName = "Icon_Question";
            Icon.MakePixelPerfect();
            go.transform.FindChild("Icon").localPosition = new Vector3(-42,-17, -2);
        }
    }

    /// <summary>
    /// Clears the end-result flag. If the screen is visible, the opponent is shown for five seconds
    /// before the game starts; otherwise the game starts at once.
    /// </summary>
    public void PreStartGame()
    {
        GameController.Instance.ReceivedPVPEndResult = false;

        if(gameObject.activeSelf)
        {
            StartCoroutine(InitRotationAndPreStarGame());
        }
        else
        {
            uiAttachment.Instance.PreStartGame(false);
        }
    }

    /// <summary>
    /// Shows the opponent, waits five seconds, then hands over to uiAttachment to start the game.
    /// </summary>
    IEnumerator InitRotationAndPreStarGame()
    {
        InitRotation();
        yield return new WaitForSeconds(5f);
        uiAttachment.Instance.PreStartGame(false);
        yield return 1;
    }

    /// <summary>
    /// Takes as opponent each of the first two players whose seat differs from the local player's,
    /// so if both differ the second one wins. It shows that player's name and head icon in
    /// MatchPlayer and hides the rotation.
    /// </summary>
    private void InitRotation()
    {
        HiccupPlayer Op = new HiccupPlayer();
        for (int i = 0; i < 2; i++)
        {
            if (GameController.Instance.GetLocalPlayer().Seat != GameController.Instance.Players[i].Seat)
            {
                Op = GameController.Instance.Players[i];
                enemyPlayer = GameController.Instance.Players[i];
            }
        }

        if (Op == null)
        {
            HLog.LogError("OppoPlayer==NULL");
            return;
        }

        PNet.PVPPlayer player;
        player = new PNet.PVPPlayer();

        player.nick_name = Op.PlayerName;
        player.honor = Op.PNetPlayer.GetPerstige();
        player.vip_level = (short)Op.GetPvpRank();
        player.head_pic_id = (short)Op.HeadPic;

        GameObject go = transform.Find("MatchPlayer").gameObject;
        transform.Find("MatchPlayer/Name").gameObject.SetActive(true);
        transform.Find("MatchPlayer/Name").GetComponent<TotemUILabel>().SetText(new TotemString(Op.PlayerName));

        UISprite Icon = transform.Find("MatchPlayer/Icon").GetComponent<UISprite>();
        TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(Icon, GameController.Instance.GetPlayerHeadIconName(player.head_pic_id));
        Icon.MakePixelPerfect();

        m_pvpRotation.SetActive(false);
    }

    /// <summary>
    /// Adds up the final PVP power of enemyPlayer's soldiers with an id above 0, skipping any
    /// soldier whose attribute cannot be computed.
    /// </summary>
    private int CalculatePVPPlayerPower(HiccupPlayer hp)
    {
        int sum = 0;

        for (int i = 0; i < enemyPlayer.SoldierBaseInfo_Array_Conf.Length; i++)
        {
            if (enemyPlayer.SoldierBaseInfo_Array_Conf[i].soldier_id > 0)
            {
                var attr = SoldierAttribute.ComputeSoldierFinalAttributeForPVPOtherPlayers(enemyPlayer.SoldierBaseInfo_Array_Conf[i], enemyPlayer.EquipList);
                if(attr != null)
                {
                    sum += attr.Power;
                }
            }
        }

        return sum;
    }

    /// <summary>
    /// Fills up to five slots, Item0 to Item4, in list order; slots past the end of the list are
    /// not touched and keep what they showed before.
    /// </summary>
    public void InitMySoldiers(List<HiccupPlayer.SoldierId> soldierId_list)
    {
        Transform content = transform.Find("MySoldiers");
        for (int i = 0; i < 5; i++)
        {
            GameObject go = content.Find("Item" + i).gameObject;
            if (soldierId_list.Count > i)
            {
                InitSoldiers(go, soldierId_list[i]);
            }
        }
    }

    /// <summary>
    /// Shows the soldier's frame, stars, level, head icon and element badge when DataSaver has its
    /// attributes, and hides those parts otherwise. The slot's ContentContainer gets the local
    /// soldier's power (-1 if the player has no such soldier) and its soldier id for the press
    /// popup.
    /// </summary>
    private void InitSoldiers(GameObject _item, HiccupPlayer.SoldierId soldierId)
    {
        SoldierAttribute soldierAttr = DataSaver.GetSoldierAttribute(soldierId.userSoldierId);
        if (soldierAttr != null)
        {
            _item.transform.FindChild("Icon").gameObject.SetActive(true);
            _item.transform.FindChild("Level").gameObject.SetActive(true);
            _item.transform.FindChild("Level_bg").gameObject.SetActive(true);
            _item.transform.FindChild("EvolutionIcon").gameObject.SetActive(true);

            string name = string.Format("Head_{0}", (int)soldierAttr.base_attribute.star_rank);
            _item.transform.FindChild("Box").GetComponent<UISlicedSprite>().spriteName = name;
            GameController.Instance.FillCardStar(_item, soldierAttr.base_attribute);
            UISprite Icon = _item.transform.FindChild("Icon").GetComponent<UISprite>();
            _item.transform.Find("Level").GetComponent<TotemUILabel>().SetText(new TotemString(soldierAttr.SoldierLevel.ToString()));
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(Icon, soldierAttr.base_attribute.id_head_icon, new OnAssetBundleLoadDelegate(GameController.Instance.OnAtlasLoaded));
            uiAttachment.Instance.ShowFireWindWaterEarthLogo(soldierAttr.base_attribute.ID, _item.transform.Find("EvolutionIcon").GetComponent<UISprite>());
        }
        else
        {
            _item.transform.FindChild("Icon").gameObject.SetActive(false);
            _item.transform.FindChild("Level").gameObject.SetActive(false);
            _item.transform.FindChild("Level_bg").gameObject.SetActive(false);
            _item.transform.FindChild("EvolutionIcon").gameObject.SetActive(false);
        }

        ContentContainer cc = _item.gameObject.GetComponent<ContentContainer>();
        if (cc == null)
        {
            cc = _item.gameObject.AddComponent<ContentContainer>();
        }

        SoldierAttribute sa = null;
        int power = -1;
        if (GameController.Instance.GetLocalPlayer().Soldiers.TryGetValue(soldierId.userSoldierId, out sa))
        {
            power = sa.Power;
        }

        cc.extraValue = power;
        cc.id = soldierId.soldierId;
        UIEventListener.Get(_item.gameObject).onPress = OnItemDetialClick;
    }
    /// <summary>
    /// Passes the stored power as the popup's extra value, so an unknown soldier shows -1.
    /// </summary>
    void OnItemDetialClick(GameObject go, bool state)
    {
        ContentContainer cc = go.GetComponent<ContentContainer>();
        if (cc != null && uiAttachment.Instance != null)
        {
            uiAttachment.Instance.ShowInfoPopUp(PRODUCT_TYPE.PRODUCT_ITEM_SOLDIER, cc.id, cc.extraValue, string.Empty, Input.mousePosition, state);
        }
    }

    /// <summary>
    /// Opens the shared rank description window held by RootScript, if there is one.
    /// </summary>
    private void OnRuleDescClick(GameObject go)
    {
        if (null != RootScript.Instance && null != RootScript.Instance.RankDescribe)
        {
            RootScript.Instance.RankDescribe.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Once the leaderboard is unlocked, it hides this screen (which runs OnDisable) and opens the
    /// rank list on its PVP tab, flagged as opened from here. Otherwise it shows the unlock
    /// condition.
    /// </summary>
    private void OnToRankClick(GameObject go)
    {
        if (UnlockMoudleManager.Instance.IsLeadBoardUnlock())
        {
            gameObject.SetActive(false);
            if (null != RootScript.Instance && null != RootScript.Instance.RankListScreen)
            {
                RankListScreen rankScreen = RootScript.Instance.RankListScreen.GetComponent<RankListScreen>();
                if (null != rankScreen)
                {
                    rankScreen.isFromPVPScreen = true;
                    rankScreen.SetCurrentSelectedType(RANK_TYPE.PVP);
                    RootScript.Instance.RankListScreen.SetActive(true);
                }
            }
        }
        else
        {
           uiAttachment.Instance.ShowUnlockCondition(eGameSystemType.eGST_LeadBoard, eGameMoudleType.eGMT_Leadboard);
        }
    }
    private void OnRankInfoClick(GameObject go)
    {

    }
    #endregion
}
