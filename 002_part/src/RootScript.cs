/*
 * Drives a single-scene Unity UI: one RootScript instance holds references to every screen object,
 * decides at Start which screen to show from the battle-result flags on GameController, and offers
 * show/hide methods that other scripts call through the static Instance. Many screens are loaded
 * on first use, either through ResManager in the lazy properties or via Resources.Load and
 * Instantiate under a known parent, and then cached in their fields. After some battles a timer
 * polls every 0.1 s until JumpScreenPop reports it is enabled, then shows a reminder and switches
 * to the PVE or main screen 0.6 s later. Awake must run first: it sets the shared instance, hooks
 * tutorial events and removes extra TopUI objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PNet;
using Object = UnityEngine.Object;

/**
 * This is a singe scene
 */
class RootScript : EventMonoBehavior
{
    /// <summary>
    /// Identifies the active screen for CurrentScreen and PreScreen; UnKnown is the default value
    /// and is never accepted by the CurrentScreen setter.
    /// </summary>
    public enum SCREEN_STATE
    {
        UnKnown,
        CONF_SCREEN,
        PVE_ENTRANCE,
        BARRACK_SCREEN,
        SETTLEMENT_SCREEN,
        PVP_SCREEN,
        PVP_OFFLINE_SCREEN,
        PVE_SCREEN,
        LEVELUP_SCREEN,
        BILLBOARD_SCREEN,
        MAINUI_SCREEN,
        MAILBOX_SCREEN,
        TRAINNING_SCREEN,
        SOLDIER_DETAIL,
        QUEST_SCREEN,
        COMPOUND_SCREEN,
        SOLDIER_SKILL,
        MALL_SCREEN,
        TRAINER_SCREEN,
        POWER_SPRING,
        FRIEND_SCREEN,
        CHAT_SCREEN,
        SUMMON_SCREEN,
        INSTANCE_SCREEN,
        SOLDIER_LIST,
        PACKAGE_SCREEN,
        ACTIVITY_SCREEN,
        RANK_LIST,
        ILLUSTRATION_SCREEN,
        QUALIFY_LIST_SCREEN,
    };

    /// <summary>
    /// Screen roots and cameras assigned in the scene; any left null here are loaded on demand by
    /// the matching property or Set...Prefab method below.
    /// </summary>
    public GameObject m_mainCamera = null;
    public GameObject m_viewPopupCamera = null;
    public GameObject m_viewPopup2Camera = null;
    public GameObject m_pve_entrance = null;
    public GameObject m_manageAnchor = null;
    public GameObject m_pvp_offine = null;
    public GameObject m_settlementAnchor = null;
    public GameObject m_pveAnchor = null;
    public GameObject m_pvp_online = null;
    public GameObject m_viewPopup = null;
    public GameObject m_viewPopup2 = null;
    public GameObject m_confScreen = null;
    public GameObject m_itemInfo = null;
    public GameObject m_giftInfo = null;
    public GameObject m_soldierDetail = null;
    public GameObject m_playerMagicInfo = null;
    public GameObject m_levelupScreen = null;
    public GameObject m_pveSettlement = null;
    public GameObject m_pvpSettlement = null;
    public GameObject m_pvpOfflineSettlement = null;
    public GameObject m_mainUI = null;
    public GameObject m_mailScreen = null;
    public GameObject m_main_3d_sense = null;
    public GameObject m_questScreen = null;
    public GameObject m_GeneralGreyMask = null;
    public GameObject m_story_screen = null;
    public GameObject m_CommonTutorial = null;
    public GameObject m_MallScreen = null;
    public GameObject m_SoldierUpgrade = null;
    public GameObject m_TrainerScreen = null;
    public GameObject m_barrackUI = null;
    public GameObject m_powarSpring = null;
    public GameObject m_friendScreen = null;
    public GameObject m_HonorRankLevelUp = null;
    public GameObject m_SignScreen = null;
    public GameObject m_ExchangeCodeScreen = null;
    public GameObject m_CompoundScreen = null;
    public GameObject m_ChatScreen = null;
    public GameObject m_AnnouncementScreen = null;
    public GameObject m_AndroidAnnouncementScreen = null;
    public GameObject m_summonScreen = null;
    public GameObject m_QualifyingScreen = null;
    public GameObject m_ReinforcementScreen = null;
    public GameObject m_eliteInstanceScreen = null;
    public GameObject m_strengthBuy = null;
    public GameObject m_soldierListScreen = null;
    public GameObject m_PackageScreen = null;
    public GameObject m_ActivityScreen = null;
    public GameObject m_RankDetailScreen = null;
    public GameObject m_RankListScreen = null;
    public GameObject m_RankDescribe = null;
    public GameObject m_PowerSpringScreen = null;
    public GameObject m_WorldTopTenScreen = null;
    public GameObject m_RewardExplainScreen = null;
    public GameObject m_RechargeScreen = null;
	public GameObject m_FastBuyGold = null; 


    public static readonly Vector3 minVector = new Vector3(0.001f, 0.001f, 0.0f);
    /// <summary>
    /// Several methods in this class assign this field directly instead of using CurrentScreen, so
    /// those changes do not update m_pre_screen.
    /// </summary>
    SCREEN_STATE m_current_screen;
    SCREEN_STATE m_pre_screen;
    /// <summary>
    /// Screens that HideAllScreenWithoutMall deactivates; filled by AddIntoList from whichever
    /// fields are non-null at that moment, and m_MallScreen is never added.
    /// </summary>
    List<GameObject> m_listObjScreen = new List<GameObject>();
    /// <summary>
    /// Suffix appended to the SoldierDetailScreen resource name in SetSoldierDetailPrefab.
    /// </summary>
    string REGION = "_CN";
	/// <summary>
	/// Returns the RootScript that last ran Awake; reads before any Awake return null.
	/// </summary>
	public static RootScript Instance
    {
        get
        {
            return m_instance;
        }
    }
    public SCREEN_STATE CurrentScreen
    {
        get
        {
            return m_current_screen;
        }
        // A value equal to the current screen or UnKnown is ignored, so PreScreen only changes on
        // a real switch: going from MAINUI_SCREEN to PVE_SCREEN sets PreScreen to MAINUI_SCREEN,
        // while a second assignment of PVE_SCREEN leaves it unchanged.
        set
        {
            if (value != m_current_screen && value != SCREEN_STATE.UnKnown)
            {
                m_pre_screen = m_current_screen;
                m_current_screen = value;
            }
        }
    }
    public SCREEN_STATE PreScreen
    {
        get
        {
            return m_pre_screen;
        }
        set
        {
            m_pre_screen = value;
        }
    }
    /// <summary>
    /// Each lazy screen property loads its prefab through ResManager.LoadPrefab with a prefab name
    /// and a second name string, then caches the result in the backing field; because Unity reports
    /// a destroyed object as null, a destroyed screen is loaded again on the next read.
    /// </summary>
    public GameObject ReinforcementScreen
    {
        get
        {
            if (m_ReinforcementScreen == null)
            {
                m_ReinforcementScreen = ResManager.Instance.LoadPrefab("ReinforcementScreen", "View Popup_2");
            }
            return m_ReinforcementScreen;
        }
    }
    public GameObject EliteInstanceScreen
    {
        get
        {
            if (m_eliteInstanceScreen == null)
            {
                // EliteInstanceScreen is read by InsanceScreenShow, which Start calls for the
                // FuBen mode.
                m_eliteInstanceScreen = ResManager.Instance.LoadPrefab("EliteInstanceScreen", "UI Root (2D)");
            }
            return m_eliteInstanceScreen;
        }
    }
    public GameObject FriendScreen
    {
        get
        {
            if (null == m_friendScreen)
            {
                m_friendScreen = ResManager.Instance.LoadPrefab("FriendScreenUI", "UI Root (2D)");
            }
            return m_friendScreen;
        }
    }
    public GameObject PvPOfflineScreen
    {
        get
        {
            if (m_pvp_offine == null)
            {
                // The same field is also read by AddIntoList, so it is only in the hide list if it
                // was loaded before that list was built.
                m_pvp_offine = ResManager.Instance.LoadPrefab("PVP_Offline", "UI Root (2D)");
            }
            return m_pvp_offine;
        }
    }
    public GameObject RankListScreen
    {
        get
        {
            if (m_RankListScreen == null)
            {
                m_RankListScreen = ResManager.Instance.LoadPrefab("RankListScreen", "UI Root (2D)");
            }

            return m_RankListScreen;
        }
    }
    public GameObject MailScreen
    {
        get
        {
            if (m_mailScreen == null)
            {
                m_mailScreen = ResManager.Instance.LoadPrefab("MailScreen", "View Popup");
            }
            return m_mailScreen;
        }
    }
    public GameObject SignScreen
    {
        get
        {
            if (m_SignScreen == null)
            {
                m_SignScreen = ResManager.Instance.LoadPrefab("SignScreen", "View Popup_2");
            }
            return m_SignScreen;
        }
    }
    public GameObject ExchangeCodeScreen
    {
        get
        {
            if (m_ExchangeCodeScreen == null)
            {
                m_ExchangeCodeScreen = ResManager.Instance.LoadPrefab("ExchangeCode", "View Popup_2");
            }
            return m_ExchangeCodeScreen;
        }
    }
    public GameObject PvpOnlineScreen
    {
        get
        {
            if (m_pvp_online == null)
            {
                m_pvp_online = ResManager.Instance.LoadPrefab("PVP_Online", "UI Root (2D)");
            }
            return m_pvp_online;
        }
    }
    public GameObject RewardExplainScreen
    {
        get
        {
            if (m_RewardExplainScreen == null)
            {
                m_RewardExplainScreen = ResManager.Instance.LoadPrefab("RewardExplainScreen", "View Popup");
            }
            return m_RewardExplainScreen;
        }
    }
    public GameObject RechargeScreen
    {
        get
        {
            if (m_RechargeScreen == null)
            {
                m_RechargeScreen = ResManager.Instance.LoadPrefab("RechargeScreen", "ViewChat");
            }

            return m_RechargeScreen;
        }
    }

	/// <summary>
	///  快速购买 充值  界面
	/// </summary>
	public GameObject FastBuyGold
	{
		get
		{
			if(m_FastBuyGold == null)
			{
				m_FastBuyGold = ResManager.Instance.LoadPrefab("FastBuyGold","View Popup_2");
			}
			
			return m_FastBuyGold;
		}
	}


    public GameObject WorldTopTenScreen
    {
        get
        {
            if (m_WorldTopTenScreen == null)
            {
                m_WorldTopTenScreen = ResManager.Instance.LoadPrefab("WorldTopTenScreen", "View Popup");
            }
            return m_WorldTopTenScreen;
        }
    }
    public GameObject RankDescribe
    {
        get
        {
            if (m_RankDescribe == null)
            {
                m_RankDescribe = ResManager.Instance.LoadPrefab("Rank_describe", "View Popup_2");
            }
            return m_RankDescribe;
        }
    }
    public GameObject RankDetailScreen
    {
        get
        {
            if (m_RankDetailScreen == null)
            {
                m_RankDetailScreen = ResManager.Instance.LoadPrefab("RankPlayer", "View Popup_2");
            }
            return m_RankDetailScreen;
        }
    }
    public GameObject PowerSpringScreen
    {
        get
        {
            if (null == m_PowerSpringScreen)
            {
                m_PowerSpringScreen = ResManager.Instance.LoadPrefab("PowerSpringScreen", "UI Root (2D)");
            }
            return m_PowerSpringScreen;
        }
    }
    public GameObject ActivityScreen
    {
        get
        {
            if (m_ActivityScreen == null)
            {
                m_ActivityScreen = ResManager.Instance.LoadPrefab("ActivitiesScreen", "UI Root (2D)");
            }
            return m_ActivityScreen;
        }
    }
    public GameObject CompoundScreen
    {
        get
        {
            if (m_CompoundScreen == null)
            {
                m_CompoundScreen = ResManager.Instance.LoadPrefab("CompoundUI", "UI Root (2D)");
            }
            return m_CompoundScreen;
        }
    }
    public GameObject BarrackScreen
    {
        get
        {
            if (m_barrackUI == null)
            {
                m_barrackUI = ResManager.Instance.LoadPrefab("BarrackUI", "UI Root (2D)");
            }
            return m_barrackUI;
        }
    }
    public GameObject PackageScreen
    {
        get
        {
            if (m_PackageScreen == null)
            {
                m_PackageScreen = ResManager.Instance.LoadPrefab("Package", "UI Root (2D)");
            }
            return m_PackageScreen;
        }
    }
    public GameObject SummonScreen
    {
        get
        {
            if (m_summonScreen == null)
            {
                m_summonScreen = ResManager.Instance.LoadPrefab("Package", "UI Root (2D)");
            }
            return m_summonScreen;
        }
    }
    /// <summary>
    /// Shared instance behind the Instance property; each new RootScript that wakes overwrites it.
    /// </summary>
    static RootScript m_instance;

    /// <summary>
    /// Order matters here: the instance is published before the tutorial handler is hooked, so
    /// OnScreenOpen can run against this object as soon as events arrive.
    /// </summary>
    void Awake()
    {
        m_instance = this;
        // CommonTutorialMgr calls OnScreenOpen whenever it reports a screen opening; the
        // subscription is never removed in this class.
        CommonTutorialMgr.instance.OnOpenScreenHandler += OnScreenOpen;
        
        //show honor_rank_level_up
        m_HonorRankLevelUp.SetActive(true);

        // Leaves one TopUI object in the scene; see RemoveNoUsedObject.
        RemoveNoUsedObject();
    }
 
    /// <summary>
    /// Chooses the first screen from GameController flags in priority order: pending settlement
    /// page, pending PVE page, FuBen mode, Qualifying mode, then the main UI; it finishes by
    /// building the hide list.
    /// </summary>
    void Start()
    {
        HLog.Log("startroot  GameController.Instance.is_need_show_pve_page " + GameController.Instance.is_need_show_pve_page +"  "+ GameController.Instance.is_need_show_settle_page);
        // The settlement flag is cleared on every path through this block so a later return to
        // this scene does not show the settlement again.
        if (GameController.Instance.is_need_show_settle_page)
        {
            // These three modes always use the offline PvP settlement, whatever the battle result.
            if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe ||
                GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge ||
                GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying)
            {
                PvPOfflineSettmentScreenShow();
            }
            else
            {
                // A lost single-player battle never shows a settlement screen except in WorldBoss
                // mode; the other modes go back to a lobby screen instead.
                if (!GameController.Instance.is_local_player_win && GameController.Instance.IsSinglePlayer)
                {
                    if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen)
                    {
                        // Sends the instance id and layer of the current instance with a fixed
                        // byte argument before showing the elite instance screen.
                        PNet.pNet.Instance.SendInstanceResultRequest(GameController.Instance.CurUserInstanceInfo.id, GameController.Instance.CurUserInstanceInfo.layer, (byte) 1);
                        InsanceScreenShow();
                    }
                    else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss)
                    {
                        PveSettmentScreenShow();
                    }
                    else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal)
                    {
						//剧情
                        if (GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing)
                        {
                            uiAttachment.Instance.fromJuqing = true;
                        }
                        // Starts polling every 0.1 s; ShowPVEScreenAndReminder cancels the repeat
                        // once JumpScreenPop is enabled.
                        InvokeRepeating("ShowPVEScreenAndReminder", 0.0f, 0.1f);
                        GameController.Instance.is_need_show_settle_page = false;
                    }
                    else
                    {
                        m_current_screen = SCREEN_STATE.MAINUI_SCREEN;
                        MainScreenShow();
                        GameController.Instance.is_need_show_settle_page = false;
                    }
                    // The early return skips AddIntoList, so on these paths the hide list stays
                    // empty until HideAllScreenWithoutMall builds it on first use.
                    GameController.Instance.is_need_show_settle_page = false;
                    return;
                }
                // Reached after a won single-player battle or any multiplayer battle: Normal mode
                // goes through ShowPvePage, other single-player modes show the PVE settlement, and
                // multiplayer shows the PvP settlement.
                if (GameController.Instance.IsSinglePlayer && GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal)
                {
                    ShowPvePage();
                }
                else if (GameController.Instance.IsSinglePlayer)
                {
                    PveSettmentScreenShow();
                }
                else
                {
                    PvpSettmentScreenShow();
                }
            }
            GameController.Instance.is_need_show_settle_page = false;
        }
        else if (GameController.Instance.is_need_show_pve_page)
        {
            // The flag is consumed before the screen is shown, so the PVE page is shown once per
            // request.
            GameController.Instance.is_need_show_pve_page = false;
            m_current_screen = SCREEN_STATE.PVE_SCREEN;
            uiAttachment.Instance.isJustAfterBattle = false;
            PveScreenShow();
        }
        else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen)
        {
            // Same request as the lost FuBen case above, sent here when no settlement or PVE page
            // is pending.
            PNet.pNet.Instance.SendInstanceResultRequest(GameController.Instance.CurUserInstanceInfo.id, GameController.Instance.CurUserInstanceInfo.layer, (byte)1);

            InsanceScreenShow();
        }
        else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying)
        {
			HLog.LogError("[CTX]--------- rootscript  ShowQualifyingScreen");
            // Instance is this object once Awake has run, so the null check only matters if
            // another RootScript replaced and then lost the shared instance.
            if (null != Instance)
            {
                Instance.ShowQualifyingScreen();
            }
        }
        else
        {
            m_current_screen = SCREEN_STATE.MAINUI_SCREEN;
            MainScreenShow();
        }

        // Runs after the screen choice so that any screen loaded by the calls above is already in
        // its field when the list is built.
        AddIntoList();
    }


    /// <summary>
    /// Rebuilds the hide list from scratch; a screen field that is still null at this point is left
    /// out and stays out until the list is rebuilt.
    /// </summary>
    void AddIntoList()
    {
        m_listObjScreen.Clear();

        if (m_barrackUI != null)
        {
            m_listObjScreen.Add(m_barrackUI);
        }

        if (m_pve_entrance != null)
        {
            m_listObjScreen.Add(m_pve_entrance);
        }

        if (m_manageAnchor != null)
        {
            m_listObjScreen.Add(m_manageAnchor);
        }

        if (m_pvp_offine != null)
        {
            m_listObjScreen.Add(m_pvp_offine);
        }

        if (m_settlementAnchor != null)
        {
            m_listObjScreen.Add(m_settlementAnchor);
        }

        if (m_pveAnchor != null)
        {
            m_listObjScreen.Add(m_pveAnchor);
        }

        if (m_pvp_online != null)
        {
            m_listObjScreen.Add(m_pvp_online);
        }

        if (m_confScreen != null)
        {
            m_listObjScreen.Add(m_confScreen);
        }

        if (m_itemInfo != null)
        {
            m_listObjScreen.Add(m_itemInfo);
        }

        if (m_giftInfo != null)
        {
            m_listObjScreen.Add(m_giftInfo);
        }

        if (m_soldierDetail != null)
        {
            m_listObjScreen.Add(m_soldierDetail);
        }

        if (m_playerMagicInfo != null)
        {
            m_listObjScreen.Add(m_playerMagicInfo);
        }

        if (m_pveSettlement != null)
        {
            m_listObjScreen.Add(m_pveSettlement);
        }

        if (m_pvpSettlement != null)
        {
            m_listObjScreen.Add(m_pvpSettlement);
        }

        if (m_pvpOfflineSettlement != null)
        {
            m_listObjScreen.Add(m_pvpOfflineSettlement);
        }

        if (m_mainUI != null)
        {
            m_listObjScreen.Add(m_mainUI);
        }

        if (m_mailScreen != null)
        {
            m_listObjScreen.Add(m_mailScreen);
        }
        
        if (m_questScreen != null)
        {
            m_listObjScreen.Add(m_questScreen);
        }
        
        if(m_SoldierUpgrade != null)
        {
            m_listObjScreen.Add(m_SoldierUpgrade);
        }

        if (m_TrainerScreen != null)
        {
            m_listObjScreen.Add(m_TrainerScreen);
        }
        
        if (m_powarSpring != null)
        {
            m_listObjScreen.Add(m_powarSpring);
        }

        if (m_friendScreen != null)
        {
            m_listObjScreen.Add(m_friendScreen);
        }

        if (m_summonScreen != null)
        {
            m_listObjScreen.Add(m_summonScreen);
        }
        if (m_eliteInstanceScreen != null)
        {
            m_listObjScreen.Add(m_eliteInstanceScreen);
        }
        if (m_soldierListScreen != null)
        {
            m_listObjScreen.Add(m_soldierListScreen);
        }
    }

    /// <summary>
    /// Deactivates each active screen in the hide list; the mall screen is not in the list, so it
    /// is unaffected. An empty list is rebuilt first, which covers the early-return paths in Start.
    /// </summary>
    void HideAllScreenWithoutMall()
    {
        if (m_listObjScreen.Count <= 0)
        {
            AddIntoList();
        }

        foreach (GameObject go in m_listObjScreen)
        {
            if ((go != null) && (go.active))
            {
                go.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Leaves story mode first, then shows one thing in priority order: the level-up screen, a new
    /// story, a reminder after a lost Normal battle, or the main UI itself.
    /// </summary>
    public void MainScreenShow()
    {
		//剧情 cancle juqing 
        if (GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing)
        {
            GameController.Instance.m_JuQingMode = JuQingMode.no_JuQing;
            GameController.Instance.hasCreatedBoss = false;
        }

        if (GameController.Instance.IsPlayerLevelup)
        {
            ShowPlayerLevelupScreen();
        }
        else if (StoryController.Instance.HasNewStory())
        {
            ShowStoryScreen();
        }
        //add jump screen  
        else if (uiAttachment.Instance.isJustAfterBattle && !GameController.Instance.is_local_player_win && GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal)
		{
            
			//剧情
            if (GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing)
            {
                uiAttachment.Instance.fromJuqing = true;
            }
            // Polls every 0.1 s; ShowJumpScreenPop stops the repeat and schedules SetMainUIState
            // once the pop-up is ready.
            InvokeRepeating("ShowJumpScreenPop", 0.0f, 0.1f);
        }
        else
        {
            SetMainUIState();
        }

    }

    /// <summary>
    /// Does nothing until JumpScreenPop is enabled; on that call it shows the reminder over the
    /// main UI unless the battle came from story mode, cancels its own repeat and opens the main UI
    /// 0.6 s later.
    /// </summary>
    private void ShowJumpScreenPop()
    {
        if (JumpScreenPop.Instance.GetScreenEnabelState() == true)
        {
            HLog.LogError("4444 : JumpScreen Pop enabled");
			//剧情 
            if (uiAttachment.Instance.fromJuqing == false)
            {
                JumpScreenPop.Instance.ShowJumpScreenPop(JumpScreenPop.JUMP_TYPE.FRIENDLY_REMINDER, new List<GameObject> { Instance.m_mainUI });
            }
            CancelInvoke("ShowJumpScreenPop");
            Invoke("SetMainUIState", 0.6f);
        }
    }

    /// <summary>
    /// PVE counterpart of ShowJumpScreenPop: marks the PVE screen current on every poll, and once
    /// JumpScreenPop is enabled shows the reminder over the PVE anchor and calls SetPveState 0.6 s
    /// later.
    /// </summary>
    private void ShowPVEScreenAndReminder()
    {
        m_current_screen = SCREEN_STATE.PVE_SCREEN;
        if (JumpScreenPop.Instance.GetScreenEnabelState() == true)
        {
            HLog.LogError("4444 : JumpScreen Pop enabled");
			//剧情
            if (uiAttachment.Instance.fromJuqing == false)
            {
                JumpScreenPop.Instance.ShowJumpScreenPop(JumpScreenPop.JUMP_TYPE.FRIENDLY_REMINDER, new List<GameObject> { Instance.m_pveAnchor });
            }
            CancelInvoke("ShowPVEScreenAndReminder");
            Invoke("SetPveState", 0.6f);
        }
    }

    /// <summary>
    /// Final step of the delayed PVE path; clears the story-mode flag that Start set before
    /// polling.
    /// </summary>
    private void SetPveState()
    {
        uiAttachment.Instance.fromJuqing = false;
        m_current_screen = SCREEN_STATE.PVE_SCREEN;
        m_pveAnchor.SetActive(true);

    }

    /// <summary>
    /// Also clears the story-mode flag set by Start or MainScreenShow before the reminder polling.
    /// </summary>
    private void SetMainUIState()
    {
        //剧情
        uiAttachment.Instance.fromJuqing = false;

        bool show3DSense = false;
        // Only an inactive main UI is switched on together with the 3D scene; if it is already
        // showing, the tutorial message is posted instead.
        if (!m_mainUI.active)
        {
            m_current_screen = SCREEN_STATE.MAINUI_SCREEN;
            m_mainUI.SetActive(true);
            Set3dSceneVisible();
            show3DSense = true;
        }
        if (!show3DSense)
        {
            m_mainUI.GetComponent<MainUIScreen>().TutorialPostMessage();
        }
 
    }

    /// <summary>
    /// Turns on the whole 3D scene, then hides the well child again when the spring module is still
    /// locked.
    /// </summary>
    private void Set3dSceneVisible()
    {
        if (m_main_3d_sense != null)
        {
            m_main_3d_sense.SetActiveRecursively(true);
            if (!UnlockMoudleManager.Instance.isSpringUnlock())
			{    //不显示泉眼
                m_main_3d_sense.transform.FindChild("Home/Home_ef/ZJM_Well").gameObject.SetActiveRecursively(false);
            }
        }
    }

    /// <summary>
    /// Looks up the tutorial configuration whose ID equals the numeric value of the event type and
    /// opens it only when both the configuration and the target transform exist; it returns false
    /// in every case.
    /// </summary>
    bool OnScreenOpen(eCommonTutorialType param,Transform trans)
    {
        ConfCommonTutorial conf = GameConf.Instance.GetCommonTutorialByID((int)param);
        HLog.Log("conf commontutorial == null " + (conf == null));
        HLog.Log("-----confID = " + (conf != null ? conf.ID.ToString() : "null") + "  eCommonTutorialType : " + param);
        if (conf != null && trans != null)
        {
            OpenCommonTutorial(conf, trans);
        }
        return false;
    }

    /// <summary>
    /// Records the tutorial ID on the manager, then either sets a move animation from the
    /// configured start and end positions, play time and count (eMove) or asks the manager to
    /// create a pointer tutorial on the target transform (ePoint); other event types only record
    /// the ID.
    /// </summary>
    private void OpenCommonTutorial(ConfCommonTutorial conf, Transform trans)
    {
        if (m_CommonTutorial != null)
        {
            CommonTutorial tutorial = m_CommonTutorial.GetComponent<CommonTutorial>();
            if (tutorial != null)
            {
                CommonTutorialMgr.instance.m_curTurorialID = conf.ID;
                if (conf.eEventType == eEventFunction.eMove)
                {
                    tutorial.SetMoveWay(conf.startPos, conf.endPos, conf.fPlayTime, conf.nPlayCount);
                }
                if (conf.eEventType == eEventFunction.ePoint)
                {
                    CommonTutorialMgr.instance.NewATutorial(conf.ID, trans);
                }
            }
        }
    }

    /// <summary>
    /// Swaps the main UI and 3D scene out for the manage anchor, showing the loading screen in
    /// between.
    /// </summary>
    public void ManageScreenShow()
    {
        m_mainUI.SetActive(false);
        if (m_main_3d_sense != null)
            m_main_3d_sense.SetActive(false);

        LoadingScreen.Instance.Show(true);
        m_manageAnchor.active = true;
    }

    /// <summary>
    /// Reading EliteInstanceScreen loads the prefab on first use; the loading screen is shown only
    /// if it exists.
    /// </summary>
    public void InsanceScreenShow()
    {

        EliteInstanceScreen.SetActive(true);

        if (null != LoadingScreen.Instance)
        {
            LoadingScreen.Instance.Show(true);
        }
    }

    //pve
    public void PveScreenShow()
    {
        // Assigns the field directly, so PreScreen keeps its old value.
        m_current_screen = SCREEN_STATE.PVE_SCREEN;
        m_mainUI.SetActive(false);
        if (m_main_3d_sense != null)
            m_main_3d_sense.SetActive(false);

        if (null != LoadingScreen.Instance )
        {
            LoadingScreen.Instance.Show(true);
        } 

        m_pveAnchor.SetActiveRecursively(true);
    }

    /// <summary>
    /// Uses the lazily loaded offline PvP screen rather than m_pvp_online.
    /// </summary>
    public void PVPAnchorShow()
    {
        m_mainUI.SetActive(false);
        if (m_main_3d_sense != null)
            m_main_3d_sense.SetActive(false);

        LoadingScreen.Instance.Show(true);
        
        PvPOfflineScreen.SetActive(true);
    }

    /// <summary>
    /// Uses the legacy active property, which only switches this object itself.
    /// </summary>
    void SettlementScreenShow()
    {
        m_settlementAnchor.active = true;
    }
    /// <summary>
    /// BOSS, STRENGTH and DAILY_FIRST_RECHARGE are each checked against their unlock state and,
    /// when locked, show the unlock condition and return; any other type opens without a check.
    /// </summary>
    public void OpenActivityScreen(ACTIVITY_TYPE type)
    {
        if (type == ACTIVITY_TYPE.BOSS)
        {
            if (!UnlockMoudleManager.Instance.IsActivityBOSSUnlock())//功能未开启判断
            {
                uiAttachment.Instance.ShowUnlockCondition(eGameSystemType.eGST_Activity, eGameMoudleType.eGMT_Activity_BOSS);
                return;
            }
        }
        else if (type == ACTIVITY_TYPE.STRENGTH)
        {
            if (!UnlockMoudleManager.Instance.IsActivityStrengthUnlock())
            {
                uiAttachment.Instance.ShowUnlockCondition(eGameSystemType.eGST_Activity, eGameMoudleType.eGMT_Activity_Strength);
                return;
            }
        }
        else if (type == ACTIVITY_TYPE.DAILY_FIRST_RECHARGE)
        {
            if (!UnlockMoudleManager.Instance.IsActivityDailyRechargeUnlock())
            {
                uiAttachment.Instance.ShowUnlockCondition(eGameSystemType.eGST_Activity, eGameMoudleType.eGMT_Activity_Daily_Recharge);
                return;
            }
        }
        // The type is stored on GameController before the screen is activated.
        GameController.Instance.CurActivityType = type;
        this.ActivityScreen.SetActive(true);
    }

    /// <summary>
    /// Reading ActivityScreen may load the screen as a side effect; the reward list is passed on
    /// only if the ActivityScreen component is present.
    /// </summary>
    public void SetDailyFirstRewardList(List<ItemInfo> item_list)
    {
        var script = this.ActivityScreen.GetComponent<ActivityScreen>();
        if (null != script)
        {
            script.InitRewardList(item_list);
        }
    }

    /// <summary>
    /// Consumes the pending-PVE flag and the just-after-battle flag before choosing the page.
    /// </summary>
    void ShowPvePage()
    {
        GameController.Instance.is_need_show_pve_page = false;
        uiAttachment.Instance.isJustAfterBattle = false;
        ShowPVEPageOrMainPage();
    }

    /// <summary>
    /// After a newly raided level, goes home when that level's template has ForceBackToHome set to
    /// eTrue; in every other case, including a missing template, the PVE screen is shown.
    /// </summary>
    void ShowPVEPageOrMainPage()
    {
        HLog.LogError("~!~~~~~~~~~startFlexedReward~~~~~~~~~~~");
        NewAILevelTemplate nextLevelResult = GameConf.Instance.GetNewAILevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId, GameController.Instance.LocalPlayer.CurrentLevelId + 1);
        NewAILevelTemplate curLevelResult = GameConf.Instance.GetNewAILevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId, GameController.Instance.LocalPlayer.CurrentLevelId);

        if (GameController.Instance.IsRaidedNewLevel)
        {
           
            HLog.LogError("~!~~~~~~~~~ForceBackToHome~~~~~~" + (curLevelResult != null ? curLevelResult.ForceBackToHome.ToString() : "null"));
            if (curLevelResult != null && curLevelResult.ForceBackToHome == NewAILevelTemplate.eForceBackToHome.eTrue)
            {
                MainScreenShow();
            }
            else
            {
                PveScreenShow();
            }
        }
        else
        {
            PveScreenShow();
        }
    }

    //pve结算界面
    void PveSettmentScreenShow()
    {
        // Hides the 3D scene and shows the PVE settlement through the legacy active property.
        m_main_3d_sense.active = false;
        m_pveSettlement.active = true;
    }

    //pvp offline settlement screen
    void PvPOfflineSettmentScreenShow()
    {
        // Reuses the existing settlement object or loads the SettlementScreen prefab, places it at
        // local position (0, 385, 1) and keeps it in the field for later calls.
        m_main_3d_sense.active = false;
        if (null != m_pvpOfflineSettlement)
        {
            m_pvpOfflineSettlement.SetActive(true);
        }
        else
        {
            m_pvpOfflineSettlement = ResManager.Instance.LoadPrefab("SettlementScreen", "UI Root (2D)");
            m_pvpOfflineSettlement.transform.localPosition = new Vector3(0, 385, 1);
            m_pvpOfflineSettlement.SetActive(true);
        }
    }

    //pvp settlement screen
    void PvpSettmentScreenShow()
    {
        // Same loading path as the offline settlement, with the result kept in a separate field.
        m_main_3d_sense.active = false;
        if (null != m_pvpSettlement)
        {
            m_pvpSettlement.SetActive(true);
        }
        else
        {
            m_pvpSettlement = ResManager.Instance.LoadPrefab("SettlementScreen", "UI Root (2D)");
            m_pvpSettlement.transform.localPosition = new Vector3(0, 385, 1);
            m_pvpSettlement.SetActive(true);
        }
    }

    /// <summary>
    /// Calls the game-end timeout handler with 0.
    /// </summary>
    public void ShowReLoginDialog()
    {
        uiAttachment.Instance.OnGameEndTimeOut(0);
    }

    /// <summary>
    /// Only the first level-up before the screen is shown is recorded: going from level 4 stores 5,
    /// and a further level-up from 5 before display leaves 5 in place.
    /// </summary>
    public void OnPlayerLevelup(int old_level)
    {
        if (!GameController.Instance.IsPlayerLevelup)
        {
            // Held until ShowPlayerLevelupScreen shows it and resets this value to 0.
            GameController.Instance.FirstNewPlayerLevel = old_level + 1;
            GameController.Instance.IsPlayerLevelup = true;
        }
    }

    /// <summary>
    /// Both mask methods do nothing when no mask object is assigned.
    /// </summary>
    public void ShowGreyMask()
    {
        if (m_GeneralGreyMask != null)
        {
            m_GeneralGreyMask.SetActive(true);
        }
    }

    public void HideGreyMask()
    {
        if (m_GeneralGreyMask != null)
        {
            m_GeneralGreyMask.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the main UI and its scene soldiers, makes sure the 3D scene is visible, then starts
    /// the story.
    /// </summary>
    private void ShowStoryScreen()
    {
        MainUIScreen script = m_mainUI.GetComponent<MainUIScreen>();
        script.HideMainUI();
        script.RemoveSoldiersInMainScene();

        if (m_main_3d_sense != null && (!m_main_3d_sense.active))
            Set3dSceneVisible();

        m_story_screen.GetComponent<StoryScreen>().StartStory();
    }

    /// <summary>
    /// Passes the stored level to the level-up screen, then clears both level-up values so
    /// MainScreenShow does not show this screen again.
    /// </summary>
    private void ShowPlayerLevelupScreen()
    {
        PlayerLevelupScreen script = m_levelupScreen.transform.GetComponent<PlayerLevelupScreen>();
        int old_level = GameController.Instance.FirstNewPlayerLevel;
        script.Show(old_level);

        GameController.Instance.IsPlayerLevelup = false;
        GameController.Instance.FirstNewPlayerLevel = 0;


        if (m_main_3d_sense != null && (!m_main_3d_sense.active))
            Set3dSceneVisible();
    }

    /// <summary>
    /// Destroys every TopUI object found except the one at the last index of the returned array;
    /// with none or one found, nothing is destroyed.
    /// </summary>
    private void RemoveNoUsedObject()
    {
        TopUI[] topUIs = Object.FindObjectsOfType(typeof(TopUI)) as TopUI[];

        // The bound Length - 1 is what keeps the last entry: with 3 found, indices 0 and 1 are
        // destroyed and index 2 stays.
        for (int i = 0; i < topUIs.Length - 1; i++)
        {
            Destroy(topUIs[i].transform.gameObject);
        }
    }

    /// <summary>
    /// Opens the qualifying screen only when the module is unlocked and the screen can be found or
    /// created.
    /// </summary>
    public void ShowQualifyingScreen()
    {
        if (UnlockMoudleManager.Instance.isQualifyingUnlock() && SetQualifyingScreenPrefab())
        {
            m_QualifyingScreen.SetActive(true);
        }
    }
    
    /// <summary>
    /// Returns true if a child named QualifyingScreen already exists under this object or the
    /// resource can be instantiated; returns false only when the resource fails to load.
    /// </summary>
    public bool SetQualifyingScreenPrefab()
    {
        bool ret = false;

        GameObject parentGameObject = this.gameObject;
        if (null != parentGameObject)
        {
            Transform realScreenTransform = parentGameObject.transform.FindChild("QualifyingScreen");
            if (null == (Object)realScreenTransform)
            {
                GameObject gameObject = Resources.Load("QualifyingScreen") as GameObject;
                if (null != (Object)gameObject)
                {
                    GameObject realMb = Object.Instantiate(gameObject) as GameObject;
                    // Renaming the clone to the resource name lets the FindChild lookup above find
                    // it on the next call instead of creating a second copy.
                    realMb.name = "QualifyingScreen";
                    realMb.transform.parent = parentGameObject.transform;
                    realMb.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                    realMb.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    m_QualifyingScreen = realMb;
                    realMb = null;
                    ret = true;
                }
            }
            else
            {
                m_QualifyingScreen = realScreenTransform.gameObject;
                ret = true;
            }
        }

        return ret;
    }

    /// <summary>
    /// Requires the mall to be unlocked and the mall object to exist; when it is already active, an
    /// error is logged and nothing else changes.
    /// </summary>
    public void OnOpenMallScreen(int mall_type)
    {
        if (UnlockMoudleManager.Instance.isMallUnlock() && SetMallScreenPrefab())
        {
            if (!Instance.m_MallScreen.active)
            {
                showMall(mall_type);
            }
            else
            {
                HLog.LogError("[CTX]--------- m_mall is true");
            }
        }
    }

    /// <summary>
    /// Gated by the store button state; it hides the other screens before setting the tag on both
    /// the mall script and uiAttachment and showing the mall.
    /// </summary>
    private void showMall(int mall_type)
    {
        if (uiAttachment.Instance.m_buttonStoreActiveState)
        {
            HideAllScreenWithoutMall();
            m_MallScreen.GetComponent<MallScreen>().CurTagType = mall_type;
            uiAttachment.Instance.cur_mall_screen_tagIndex = mall_type;
            m_MallScreen.SetActive(true);
        }
    }

    /// <summary>
    /// Same find-or-instantiate path as SetQualifyingScreenPrefab, under this object with the name
    /// MallScreen.
    /// </summary>
    public bool SetMallScreenPrefab()
    {
        bool ret = false;
        GameObject parentGameObject = this.gameObject;
        if (null != parentGameObject)
        {
            Transform realMallScreenTransform = parentGameObject.transform.FindChild("MallScreen");
            if (null == (Object)realMallScreenTransform)
            {
                GameObject gameObject = Resources.Load("MallScreen") as GameObject;
                if (null != (Object)gameObject)
                {
                    GameObject realMb = Object.Instantiate(gameObject) as GameObject;
                    realMb.name = "MallScreen";
                    realMb.transform.parent = parentGameObject.transform;
                    realMb.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                    realMb.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    m_MallScreen = realMb;
                    // References are wired only for a newly created mall; a mall found as an
                    // existing child keeps whatever it already has.
                    SetMallScreenPrefabReferences();
                    ret = true;
                }
            }
            else
            {
                m_MallScreen = realMallScreenTransform.gameObject;
                ret = true;
            }
        }

        return ret;
    }

    /// <summary>
    /// Links the charge window from the second popup to the mall, but only when both popups and
    /// both popup cameras are assigned.
    /// </summary>
    void SetMallScreenPrefabReferences()
    {
        if (null != m_viewPopup && null != m_viewPopup2 && null != m_viewPopupCamera && null != m_viewPopup2Camera)
        {
            m_MallScreen.GetComponent<MallScreen>().m_Charge_window = m_viewPopup2.transform.FindChild("ChargeInfo").gameObject;
        }
    }
    public void ShowSummonUIScreenPage()
    {
    }

    private bool SetSummonUIScreenPrefab()
    {
        return true;
    }

    private void SetSummonUIScreenPrefabReferences()
    {


    }
    /// <summary>
    /// Runs only at home with the module unlocked and the detail screen present; the main UI is
    /// hidden before the soldier id is resolved.
    /// </summary>
    public void ShowSoldierDetailInfo(int usId,TAG_TYPE type)
    {
        if (GameController.Instance.IsAtHome && UnlockMoudleManager.Instance.isSoldierDetailUnlock() && SetSoldierDetailPrefab())
        {
            m_mainUI.SetActive(false);
            var viewPopup = GameObject.Find("View Popup");
            if (viewPopup != null)
            {
                var transform = viewPopup.transform.Find("SoldierDetailScreen");
                if (transform != null)
                {
                    transform.gameObject.SetActive(true);
                    var script = transform.GetComponent<SoldierDetailScreen>();
                    if (script != null)
                    {
                        var listIDs = GameUISettings.Instance.DataPickAndSort();
                        // An id of 0 or less means "pick the first": with a sorted list of [5, 8],
                        // an id of 0 becomes 5.
                        if (listIDs.Count > 0 && usId <= 0)
						{    // 选择第一个
                            usId = listIDs[0];
                        }
                        // An id missing from the first list is looked up in the full list; for
                        // example, an id of 12 that is not in [5, 8] is searched for in the full
                        // list and used if found there.
                        if (!listIDs.Contains(usId))
						{  //查看兵列表是否包含
                            listIDs = GameUISettings.Instance.PickAllAndSort();
                            if (usId <= 0)
                            {
                                usId = listIDs[0];
                            }
                            // When the id is in neither list, a message is shown, the detail
                            // screen is closed again and the main UI is restored.
                            if (!listIDs.Contains(usId))
                            {
                                NotifyScreen.Instance.ShowMessage(string.Format("Soldier List dont contain id:{0}", usId));
                                transform.gameObject.SetActive(false);
                                m_mainUI.SetActive(true);
                                return;
                            }
                        }
                        script.Init(usId,  listIDs);
                        script.SelectTag(type);
                    }
                }
            }          
        }
    }

    /// <summary>
    /// Creates SoldierDetailScreen under m_viewPopup from the REGION-suffixed resource, or returns
    /// true if a child with that name already exists; it returns false when m_viewPopup is null or
    /// the resource fails to load, and it does not set m_soldierDetail.
    /// </summary>
    public bool SetSoldierDetailPrefab()
    {
        bool ret = false;
        GameObject parentGameObject = m_viewPopup;
        if (null != parentGameObject)
        {
            Transform realSoldierDetailScreenTransform = parentGameObject.transform.FindChild("SoldierDetailScreen");
            if (null == (Object)realSoldierDetailScreenTransform)
            {
                GameObject gameObject = Resources.Load("SoldierDetailScreen"+REGION) as GameObject;

                if (null != (Object)gameObject)
                {
                    GameObject realMb = Object.Instantiate(gameObject) as GameObject;
                    realMb.name = "SoldierDetailScreen";
                    realMb.transform.parent = parentGameObject.transform;
                    realMb.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                    realMb.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                    SetSoldierDetailPrefabReferences(realMb);
                    ret = true;
                }
            }
            else
            {
                ret = true;
            }
        }

        return ret;
    }

    /// <summary>
    /// Points the UIAnchor on Top, Top/Anchor and Top/Button at the first popup camera; it is
    /// skipped unless both popups and both cameras are assigned.
    /// </summary>
    private void SetSoldierDetailPrefabReferences(GameObject go)
    {
        if (null != m_viewPopup && null != m_viewPopup2 && null != m_viewPopupCamera && null != m_viewPopup2Camera)
        {
            go.transform.FindChild("Top").GetComponent<UIAnchor>().uiCamera =  m_viewPopupCamera.camera;
            go.transform.FindChild("Top/Anchor").GetComponent<UIAnchor>().uiCamera = m_viewPopupCamera.camera;
            go.transform.FindChild("Top/Button").GetComponent<UIAnchor>().uiCamera = m_viewPopupCamera.camera;
        }
    }
}
