/*
 * Drives the client from the first server connection to the main scene. The constructor registers
 * this object as the pNet callback and connects to the global login server. NotifyStateChanged
 * moves the start screen through the gateway login. When the connection is ready on an open
 * account, it resets the received-data table. GetPlayerInfo fires the data requests.
 * NotifyActionResult ticks off each tracked reply and, once all are in, OnGetAllPlayerInfo
 * initializes player data a single time and starts loading models. OnLoadModelEvent counts the
 * loaded models down, and OnLoginToMainScreen loads the main scene and drops the screen reference.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PNet;

class LoginCallback : PNetCallback
{
    private enum ACCOUNT_TYPE
    {
        NORMAL = 0,
        CLOSE = 1,
    }

    private enum PLAYER_INFO_ENUM
    {
        BATTLE_CONF,
        SOLDIER_LIST,
        RELATION_LIST,
        MAIL_LIST,
        QUEST_LIST,
        MAGIC_LIST,
        PVE_LIST,
        EQUIPMENT_LIST,
        DAILYREWARD_LIST,
        SIGNREWARD_LIST,
        PLAYER_LIMIT_LIST,
        CHEST_KEY_RELATIONSHIP,
    }
    
    const int ID_RESTART_GAME = 10000180;
    const int ID_CONNECTED_GLOBAL_SERVER = 10000181; 
    const int ID_CONNECTING_SERVER = 10000182;       
    const int ID_CONNECTED_SERVER = 10000183;        
    const int ID_CONNECT_FAILED = 10000184; 

    const short GET_MAIL_EVERY_NUM = 10;
    const int GET_EQUIPMENT_EVERY_NUM = 50;
    const int GET_PVE_LIST_EVERY_NUM = 50;
    const int NEED_NOTIFY_COUNT_FOR_CREATE_SOLDIER = 2;

    /// <summary>
    /// Set to null by OnLoginToMainScreen, so every screen update below is skipped after that
    /// point.
    /// </summary>
    StartScreen m_screen;
	/// <summary>
	/// Makes OnGetAllPlayerInfo initialize once, and tells OnLoadModelEvent that initialization has
	/// already happened.
	/// </summary>
	bool m_has_init = false;
    /// <summary>
    /// Set only after a CONNECTED state on an open account while a screen exists. Until then,
    /// OnGetAllPlayerInfo stops before initializing.
    /// </summary>
    bool m_isLoby = false;
	private Dictionary<PLAYER_INFO_ENUM, bool> m_player_info_got_dict = new Dictionary<PLAYER_INFO_ENUM, bool>();

    /// <summary>
    /// Number of model groups still to load. OnLoginToMainScreen is reached only when this is zero
    /// or less.
    /// </summary>
    private int needDownLoadCount = 0;
    /// <summary>
    /// Guards the two paths into OnLoginToMainScreen, so the main scene loads once.
    /// </summary>
    private bool m_HadLoadMainUI = false;
    private int count;
    /// <summary>
    /// With no network, or if the connect call fails right away, the screen gets OnTimeOut. A
    /// successful call only starts the connection, and its outcome arrives in NotifyStateChanged.
    /// </summary>
    public LoginCallback(StartScreen screen)
    {
        m_screen = screen;
        NetEventManager.Instance.IsUseUnityNetwork = false;
        NetEventManager.Instance.IsLocal = false;
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            HLog.LogWarning("------ 游戏需要连网才能继续 ------");
            if (null != m_screen)
            {
                m_screen.SendMessage("OnTimeOut", SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            // 连接全局登录服务器
            pNet.Instance.SetCallback(this);
            HLog.LogWarning("^^^^^^^^Login global login ip " + GameConf.GlobalInstance.GatewayIP + " Port " + GameConf.GlobalInstance.GatewayPort);
            if (PNet.pNetResult.PNET_RESULT_SUCCESS != pNet.Instance.ConnectToGlobalLoginServer(GameConf.GlobalInstance.GatewayIP, GameConf.GlobalInstance.GatewayPort))
            {
                HLog.LogWarning("Hello connet failed " + pNet.Instance.GetState());
                if (null != m_screen)
                {
                    m_screen.SendMessage("OnTimeOut", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    void OnRelogin(GameObject go)
    {
        uiAttachment.Instance.OnReLogin();
    }

	/// <summary>
	/// Tracks which replies must arrive before login continues. MAIL_LIST is left out, so mail
	/// replies never hold up loading.
	/// </summary>
	public void InitPlayerInfoGotDict()
	{
		m_player_info_got_dict.Clear();
		m_player_info_got_dict.Add(PLAYER_INFO_ENUM.BATTLE_CONF, false);
		m_player_info_got_dict.Add(PLAYER_INFO_ENUM.SOLDIER_LIST, false);
		m_player_info_got_dict.Add(PLAYER_INFO_ENUM.RELATION_LIST, false);
		m_player_info_got_dict.Add(PLAYER_INFO_ENUM.QUEST_LIST, false);
		m_player_info_got_dict.Add(PLAYER_INFO_ENUM.PVE_LIST, false);
		m_player_info_got_dict.Add(PLAYER_INFO_ENUM.MAGIC_LIST, false);
		m_player_info_got_dict.Add(PLAYER_INFO_ENUM.EQUIPMENT_LIST, false);
		m_player_info_got_dict.Add(PLAYER_INFO_ENUM.DAILYREWARD_LIST, false);
		m_player_info_got_dict.Add(PLAYER_INFO_ENUM.SIGNREWARD_LIST, false);
        m_player_info_got_dict.Add(PLAYER_INFO_ENUM.PLAYER_LIMIT_LIST, false);
        m_player_info_got_dict.Add(PLAYER_INFO_ENUM.CHEST_KEY_RELATIONSHIP, false);
	}

    /// <summary>
    /// Every request is sent without waiting. Replies come back in NotifyActionResult in any order,
    /// and the table set up by InitPlayerInfoGotDict decides when enough has arrived. Equipment and
    /// PVE lists are asked for from index 0 with a page size of 50.
    /// </summary>
    public void GetPlayerInfo()
    //拉取用户数据
    {
		pNet.Instance.GetServerConfRequest();
        pNet.Instance.GetBattleConfRequest();
        pNet.Instance.GetLocalPlayer().GetSoldierList();
        pNet.Instance.GetSocialRelationList();
        pNet.Instance.SendGiftListRequest();
        pNet.Instance.GetMailListRequest();
        pNet.Instance.GetLocalPlayer().RetrieveQuestInfo();
        pNet.Instance.SendPlayerLimitRequest();
        pNet.Instance.SendChestRelationshipRequest();
        pNet.Instance.SendWorldBossInfoRequest();
        pNet.Instance.SendWorldBossMyDamageRequest();
        pNet.Instance.SendWorldBossHPRequest();

        // 装备合成用数据
        HLog.LogWarning("<><><><><><><>[Morgan][Coumpound] GetUserItemInfo() GetUserRecipe()");
        pNet.Instance.GetLocalPlayer().GetUserItemInfo();
        pNet.Instance.GetLocalPlayer().GetUserRecipe();
        pNet.Instance.ApplyGetUserEquipmentList(0, GET_EQUIPMENT_EVERY_NUM);
        pNet.Instance.SendPVEListRequest(0, GET_PVE_LIST_EVERY_NUM);
        pNet.Instance.SendQualifyingInfoRequest();
        pNet.Instance.SendQualifyingCanChallengeRequest();
        pNet.Instance.SendQualifyingTopTenRequest();
        pNet.Instance.SendSignRewardListRequest();
        pNet.Instance.SendDailyLoginRewardListRequest();
        uiAttachment.Instance.m_protectTime = pNet.Instance.GetLocalPlayer().GetProtectTime();
        pNet.Instance.StartConnectToChatServer(0.1f);
        pNet.Instance.GetOutputActivitiesRequest();
        // New tutorial task
        NewTutorialManager.Instance.Init(); 
        pNet.Instance.SendInstanceInfoRequest();
        pNet.Instance.SendInstanceDetialInfoRequest();
        pNet.Instance.SendUserInstanceInfoRequest();
        pNet.Instance.GetLocalPlayer().RefreshSoulShopRequest(0, 0, PIECES_SHOP_TYPE.PIECES_SHOP_TYPE_HERO_EQUIP);
        //level reward
        pNet.Instance.SendLevelRewardInfoRequest();
        pNet.Instance.SendConsumeGiftInfoRequest();
    }

    public override void NotifyPlayerLogined(PNet.pNetResult hr)
    {
        if (PNet.pNetResult.PNET_RESULT_SUCCESS != hr)
        {
            // error
        }
    }

    /// <summary>
    /// Any non-success result marks the server closed and re-enables tap-to-start, whatever the new
    /// state is.
    /// </summary>
    public override void NotifyStateChanged(PNet.pNetState oldState, PNet.pNetState newState, PNet.pNetResult hr)
    {
        HLog.LogWarning("^^^^^^notify^^^^^ " + hr);
        if (PNet.pNetResult.PNET_RESULT_SUCCESS != hr) // 连接失败
        {
            HLog.LogWarning("~~ LoginCallback notify, connection failed, result " + hr);
            if (null != m_screen)
            {
                uiAttachment.Instance.IsServerClosed = true;
                m_screen.StopServerListTimeOut();
                m_screen.SetTapToStartClickState(true);
                m_screen.ShowMessage(new TotemString(10001209).GetSystemString());
            }
            return;
        }
        HLog.LogWarning("^^^^^^^^^^ LoginCallback PNetState " + newState );
        if (PNet.pNetState.PNET_STATE_S_GATEWAY_LOGIN == newState)
        {
            uiAttachment.Instance.IsServerClosed = false;

            //connect to gateway and login
            if (null != m_screen)
            {
                m_screen.OnGlobalLoginServerConnected();
            }
        }
        else if (PNet.pNetState.PNET_STATE_CONNECTING_SECOND == newState || PNet.pNetState.PNET_STATE_CONNECTING_THIRD == newState)
        {
        }
        else
        {
            // A closed account shows the account-closed popup and returns. m_isLoby stays false,
            // so player data is never initialized for it.
            if (PNet.pNetState.PNET_STATE_CONNECTED == newState)
            {
                if (PNet.pNet.Instance.GetLocalPlayer().GetAccountType() == (int)ACCOUNT_TYPE.CLOSE)
                {
                    if (null != m_screen)
                    {
                        m_screen.m_AccountClose.SetActive(true);
                        m_screen.m_AccountClose.transform.parent.FindChild("PopScreenCamera").gameObject.SetActive(true);
                        m_screen.SetTapToStartClickState(true);
                    }
                    return;
                }

                // InitPlayerInfoGotDict has to run here, before replies come in. An empty table
                // counts as complete in HaveGotAllPlayerInfo.
                if (null != m_screen)
                {
                    m_screen.OnGatewayServerLogin();
                    m_isLoby = true;
                    InitPlayerInfoGotDict();
                    m_screen.PrepareShowLoadingScreen();
                }
            }
        }
    }

    /// <summary>
    /// Handles the login replies and marks the player-data replies as received. Whatever the action
    /// type, the completion check runs afterwards, and the base handler always runs last.
    /// </summary>
    public override void NotifyActionResult(PNet.IPNetAction action, PNet.pNetResult rst)
    {
        HLog.LogWarning("LoginCallback action type " + action.GetActionType());

        switch (action.GetActionType())
        {
            case PNet.pNetActionType.PNET_ACTION_GET_VERSION:
                {
                    // A result of 0 means the append data holds the VersionInfo. Any other value
                    // is only logged.
                    int resultType = (int)action.GetActionData();
                    if (0 == resultType)
                    {
                        PNet.pNet.VersionInfo info = (PNet.pNet.VersionInfo)action.GetAppendData();
                        if (null != m_screen)
                        {
                            m_screen.OnVersionChecked(info);
                        }
                    }
                    else
                    {
                        HLog.LogError("LoginCallback version check error, " + resultType);
                    }
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_GLOBAL_LOGIN:
                {
                    int resultType = (int)action.GetActionData();
                    HLog.LogWarning("LoginCallback result " + resultType);
                    PNet.pNetMsgGlobalLoginRespone respone = (PNet.pNetMsgGlobalLoginRespone)action.GetAppendData2();
                    // Result 1 means success. The retry state is reset to one try with no wait.
                    if (resultType == 1)
                    {
                        //停止重试登录
                        if (null != m_screen)
                        {
                            m_screen.StopTryReLogin();
                        }

                        PNet.pNet.GlobalLoginResult result = (PNet.pNet.GlobalLoginResult)action.GetAppendData();
                        if (null != m_screen)
                        {
                            m_screen.OnGlobalLogin(result);
                        }

                        GameController.Instance.m_try_login_times = 1;
                        GameController.Instance.m_later_seconds = 0;
                    }
                    //如果返回5表示network服务器满了
                    else if (5 == resultType)
                    {
                        //通知开始重试登录服务器
                        if (null != m_screen)
                        {
                            m_screen.NotifyTryReLogin();
                        }

                        // The try count is raised on the response and copied to GameController. A
                        // response carrying 2 leaves both at 3, and later_seconds gives the wait
                        // before the next try.
                        GameController.Instance.m_try_login_times = respone.try_times = (short)(respone.try_times + 1);
                        GameController.Instance.m_later_seconds = respone.later_seconds;
                    }
                    else
                    {
                        // Any other code is treated like a closed server, and the raw code is
                        // appended to the message.
                        uiAttachment.Instance.IsServerClosed = true;
                        if (null != m_screen)
                        {
                            m_screen.StopServerListTimeOut();
                            m_screen.SetTapToStartClickState(true);
                            m_screen.ShowMessage(new TotemString(10001209).GetSystemString() + "   result: " + resultType);
                        }
                    }
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_PNET_ACTION_BIND_ACCOUNT:
                {
                    int resultType = (int)action.GetActionData();
                    if (null != m_screen)
                    {
						m_screen.OnAccountBind(resultType);
                    }
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_GET_USER_MAGICLIST:
                {
                    HiccupPlayer ltplayer = GameController.Instance.LocalPlayer;
                    ltplayer.ComputeSelfHeroHPByScience();

                    OnGetEnumPlayerInfo(PLAYER_INFO_ENUM.MAGIC_LIST);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_GET_BATTLE_CONF:
                {
                    OnGetEnumPlayerInfo(PLAYER_INFO_ENUM.BATTLE_CONF);
					GameController.Instance.GetLocalPlayer().ReGetSoldierFrompNet();
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_SOCIAL_GET_LIST:
                {
                    OnGetEnumPlayerInfo(PLAYER_INFO_ENUM.RELATION_LIST);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_PLAYER_LIMIT_TIFF:
                {
                    OnGetEnumPlayerInfo(PLAYER_INFO_ENUM.PLAYER_LIMIT_LIST);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_CHEST_RELATIONSHIP:
                {
                    OnGetEnumPlayerInfo(PLAYER_INFO_ENUM.CHEST_KEY_RELATIONSHIP);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_GET_SIGN_REWARD_INFOLIST:
                {
                    // The action data carries the sign interval that calculateSignTagCanGetCount
                    // uses.
                    GameController.Instance.Sign_Diff = (short)action.GetActionData();
                    OnGetEnumPlayerInfo(PLAYER_INFO_ENUM.SIGNREWARD_LIST);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_GET_DAILYLOGINREWARD_INFOLIST:
                {
                    OnGetEnumPlayerInfo(PLAYER_INFO_ENUM.DAILYREWARD_LIST);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_GET_QUEST_LIST:
                {
                    OnGetEnumPlayerInfo(PLAYER_INFO_ENUM.QUEST_LIST);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_GET_MAIL_LIST:
                {
                    OnGetEnumPlayerInfo(PLAYER_INFO_ENUM.MAIL_LIST);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_GET_PVE_LIST:
                {
                    // Here the append data holds the strength cost, and the action data holds the
                    // PVE list.
                    uiAttachment.Instance.strength_cost = (int)action.GetAppendData();
                    uiAttachment.Instance.m_listPVEInfo = (List<PNet.PVEInfo>)action.GetActionData();
                    OnGetEnumPlayerInfo(PLAYER_INFO_ENUM.PVE_LIST);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_GET_USER_EQUIPMENT_LIST:
                {
                    HLog.LogError("[QXZ]--------- PNET_ACTION_GET_USER_EQUIPMENT_LIST");

                    GameController.Instance.GetLocalPlayer().GetAllEquipListFromPNet();
                    OnGetEnumPlayerInfo(PLAYER_INFO_ENUM.EQUIPMENT_LIST);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_RESET_NICKNAME:
                {
                    //change name
                    short resultType = (short)action.GetActionData();
                    if (null != m_screen)
                    {
                        m_screen.NotifyNickNameResult(resultType);
                    }
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_GET_ALL_SOLDIER:
                {
                    OnGetEnumPlayerInfo(PLAYER_INFO_ENUM.SOLDIER_LIST);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_VALIDATION_GODKING:
                {
                    byte result = (byte)action.GetActionData();
                    if (null != m_screen)
                    {
                        m_screen.onCheckCallBack(result);
                    }
                }
                break;
            default:
                break;
        }
        // HaveGotAllPlayerInfo is true on an empty table, so this can fire before the table is set
        // up. OnGetAllPlayerInfo then stops at its m_isLoby check.
        if (HaveGotAllPlayerInfo())
            OnGetAllPlayerInfo();
        base.NotifyActionResult(action, rst);
    }



    /// <summary>
    /// Adds to GameController.CanSignCount the sign rewards that can be collected now. It does not
    /// reset the count first.
    /// </summary>
    void calculateSignTagCanGetCount()
    {
        int registerTime = PNet.pNet.Instance.GetLocalPlayer().GetRegisterTime();
        int nowTime = PNet.Tools.GetCurrentGatewayServerTime();

        // Counts the days since registration, starting at 1. 90000 seconds gives TimeSpan.Days 1,
        // so AllDay is 2.
        int sec = nowTime - registerTime;
        TimeSpan ts = new TimeSpan(0, 0, sec);
        int AllDay = ts.Days + 1;

        List<int> list = GameController.Instance.GetSignList(true);
        int LastIndex = 0;
        // Starts from the entry just before the first 0 flag, or from 0 if the first entry is 0.
        // If no flag is 0, LastIndex stays 0.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == 0)
            {
                if (i == 0)
                    LastIndex = 0;
                else
                    LastIndex = i - 1;
                break;
            }
        }

        int lastList = 0;
        bool getDouble = false;
        List<PNet.Sign_Reward_Info> ListInfo = new List<PNet.Sign_Reward_Info>();
        List<int> ListTag = new List<int>();
        // Only entries whose days value is at least 1 are kept. A kept entry with days of at least
        // 20 whose flag is already 1 sets getDouble.
        for (int i = LastIndex; i < list.Count; i++)
        {
            PNet.Sign_Reward_Info info = (GameController.Instance.LocalPlayer.PNetPlayer.GetSignRewardByIndex(i));
            if (info.days >= 1)
            {
                if (info.days >= 20 && list[i] == 1)
                    getDouble = true;
                ListInfo.Add(info);
                ListTag.Add(list[i]);
                lastList = list[i];
            }
        }
        // The last reward is listed a second time. Its tag is 1 only if fewer than Sign_Diff days
        // have passed since the last sign, the last flag is 1, and the sign day differs from that
        // entry's days. Otherwise the tag is 0.
        if (getDouble)
        {
            ListInfo.Add(ListInfo[ListInfo.Count - 1]);

            HLog.LogWarning("GameController.Instance.Sign_Diff = " + GameController.Instance.Sign_Diff);

            if ((AllDay - GameController.Instance.LocalPlayer.PNetPlayer.GetSignDay()) < GameController.Instance.Sign_Diff && lastList == 1)
            {
                if (GameController.Instance.LocalPlayer.PNetPlayer.GetSignDay() != ListInfo[ListInfo.Count - 1].days)
                    ListTag.Add(1);
                else
                    ListTag.Add(0);
            }
            else
                ListTag.Add(0);
        }


        // An untagged entry counts once AllDay reaches its days value. The duplicated last entry
        // counts once AllDay reaches the sign day plus Sign_Diff; with sign day 20 and Sign_Diff
        // 3, that means AllDay 23.
        for (int i = 0; i < ListInfo.Count; i++)
        {
            if (i == ListInfo.Count - 1 && getDouble == true)
            {
                if (ListTag[i] == 0 && AllDay >= GameController.Instance.LocalPlayer.PNetPlayer.GetSignDay() + GameController.Instance.Sign_Diff)
                    GameController.Instance.CanSignCount++;
            }
            else
            {
                if (ListTag[i] == 0 && AllDay >= ListInfo[i].days)
                {
                    GameController.Instance.CanSignCount++;
                }
            }
        }
    }

    /// <summary>
    /// Only players with more than 512 MB of memory get the opening story. Everyone else goes
    /// straight to scene index 1.
    /// </summary>
    void OnLoginToMainScreen()
    {
        GameController.Instance.IsLogined = true;
        GameController.Instance.IsAtHome = true;

        HLog.LogError("^^^^^^^^^^ LoginCallback OnLoginToMainScreen LoadLevel 1");
		ResManager.Instance.SetUnloadWorkMode(eUnloadWorkMode.TimeOut);

        // 是新玩家，且设备不是ipod，则播序章剧情
        if (uiAttachment.Instance.isNewPlayer && Math.Abs(SystemInfo.systemMemorySize) > 512)
        {
            uiAttachment.Instance.isNewPlayer = false;
            uiAttachment.Instance.StartJuqing();
        }
        else
        {
            Application.LoadLevel(1);
        }

        // Drops the references to the login screen. After this, later callbacks leave the screen
        // alone.
        if (null != m_screen)
        {
            m_screen.pop_login_page = null;
        }

        uiAttachment.Instance.loginScreen = null;
        m_screen = null;
    }


    /// <summary>
    /// The order matters. StoryController.Init runs before InitNewStoryList, and CheckDataIntegrity
    /// runs last, once the quest manager is set up.
    /// </summary>
    void InitPlayerData()
    {
        GameActionMgr.Instance.Init();
        StoryController.Instance.Init();
        UnlockMoudleManager.Instance.Init();
        uiQuestMgr.Instance.Init();
        StoryController.Instance.InitNewStoryList();

        uiChatBoxMgr.Instance.RegisterEvent();
        NewTutorialManager.Instance.Init(); 
        if (GameController.Instance.LocalPlayer.PNetPlayer.IsPowerUnlocked())
        {
            List<int> list = new List<int>();
            list.Add(8); list.Add(27); 
            GameActionMgr.Instance.PostTotemAction(eCompleteType.eManualUnlcokMoudle, list);
        }


        CheckDataIntegrity();
    }

    /// <summary>
    /// Sends an unlock request for each level-1 skill template whose required level has been
    /// reached and whose class the player does not yet own. A level-10 player missing a template
    /// that needs level 5 gets that request.
    /// </summary>
    void CheckDataIntegrity()
    {
        // 检查任务完整性
        uiQuestMgr.Instance.CheckDataIntegrity();
        //检查现在技能
        int playerLevel = GameController.Instance.LocalPlayer.Level;
        for (int j = 0; j < GameConf.Instance.m_ConfPlayerSkillTemplate.m_PlayerJinengTems.Length; j++)
        {
            if (GameConf.Instance.m_ConfPlayerSkillTemplate.m_PlayerJinengTems[j].player_level_needed <= playerLevel
                && GameConf.Instance.m_ConfPlayerSkillTemplate.m_PlayerJinengTems[j].Level == 1
                && !GameController.Instance.LocalPlayer.PlayerMagicList.ContainsKey(GameConf.Instance.m_ConfPlayerSkillTemplate.m_PlayerJinengTems[j].classID))
            {
                PNet.pNet.Instance.SendUnlockPlayerMagicRequest(GameConf.Instance.m_ConfPlayerSkillTemplate.m_PlayerJinengTems[j].ID);
            }
        }
    }

    /// <summary>
    /// Keys that are not in the table, such as MAIL_LIST, are ignored.
    /// </summary>
    private void OnGetEnumPlayerInfo(PLAYER_INFO_ENUM info_enum)
    {
        if (m_player_info_got_dict.ContainsKey(info_enum))
        {
            m_player_info_got_dict[info_enum] = true;
            HLog.Log("LoginCallback OnGetEnumPlayerInfo " + info_enum.ToString());
        }
    }

    /// <summary>
    /// Stops at the first missing entry and logs only that one.
    /// </summary>
    private bool HaveGotAllPlayerInfo()
    {
        bool have_got_all_info = true;
        foreach (PLAYER_INFO_ENUM key in m_player_info_got_dict.Keys)
        {
            if (!m_player_info_got_dict[key])
            {
                have_got_all_info = false;
                HLog.LogWarning("not got player info " + key.ToString());
                break;
            }
        }
        return have_got_all_info;
    }

    /// <summary>
    /// Each call that gets past the null check sets the slider to 0.4, even one that then stops at
    /// the guards below.
    /// </summary>
    private void OnGetAllPlayerInfo()
    {
        if (m_screen == null)
        {
            return;
        }

        if (m_screen != null)
        {
            m_screen.SetSliderValue(0.4f);
        }

        // m_has_init is set before the models start loading, so OnLoadModelEvent can finish the
        // login later.
        if (m_has_init)
            return;

        if (!m_isLoby)
            return;
        m_has_init = true;

        // 重置本地玩家属性
        HiccupPlayer localPlayer = GameController.Instance.LocalPlayer;
        localPlayer.ResetAllSoldierAttribute();
        localPlayer.ResetBattleConf();
        localPlayer.ComputeSelfHeroHPByScience();

        InitPlayerData();
        StartLoadMainUIModel();
        HLog.LogWarning("needDownLoadCount = " + needDownLoadCount);
        // If every model was already cached, the count is 0 here and the main scene loads right
        // away. Otherwise the last OnLoadModelEvent does it.
        if (needDownLoadCount <= 0 && !m_HadLoadMainUI)
        {
            m_HadLoadMainUI = true;
            OnLoginToMainScreen();
        }

        GameController.Instance.GetLocalPlayer().ReGetSoldierFrompNet();

		TalkingDataController.SetTalkingDataAccount(
			localPlayer.PlayerId.ToString(),
			localPlayer.PlayerName,
			AccountType.PRIRONOR,
			localPlayer.Level,
			Gender.UNKNOW
		);
    }

    /// <summary>
    /// Collects the 3D model of each configured soldier that has a template, plus the player's own
    /// model.
    /// </summary>
    public void StartLoadMainUIModel()
    {
        List<int> needLoadSoldier = new List<int>();
        SoldierBaseInfo[] sDB_Array = GameController.Instance.LocalPlayer.SoldierBaseInfo_Array_Conf;
        List<SoldierBaseInfo> resSBArray = new List<SoldierBaseInfo>();
        resSBArray.AddRange(sDB_Array);
        foreach (SoldierBaseInfo info in resSBArray)
        {
            SoldierBaseAttributeTemplate sBaseATe = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(info.soldier_id);
            if (sBaseATe != null)
            {
                needLoadSoldier.Add(sBaseATe.id_3d_model);
            }
            else
            {
                continue;
            }
        }
        needLoadSoldier.Add(GameController.Instance.LocalPlayer.get_player_model_id());

        // Every model is counted; one already cached raises no completion event, so it is taken off
        // the count here, and OnLoadModelEvent takes off each one the loader brings in.
        needDownLoadCount = needLoadSoldier.Count;

        foreach (int hero_3DModel in needLoadSoldier)
        {
            if (!ResManager.Instance.GetCachedSoldierGameObject(hero_3DModel))
            {
                List<string> needLoadSoldierRes = new List<string>();
                needLoadSoldierRes.AddRange(SoldierModelHelper.GetResListFromSkinID_CombineRes(hero_3DModel));
                // The loader name is "SolRes" followed by the model id. OnLoadModelEvent reads the
                // id back from it.
                HLoaderListenerUnit Loader = new HLoaderListenerUnit("SolRes" + hero_3DModel, OnLoadModelEvent, needLoadSoldierRes);
                ResManager.Instance.ForceStartDownloadItemGroup(needLoadSoldierRes, 100);
                ResManager.Instance.AddGroupItemsListeners(Loader);
            }
            else
            {
                needDownLoadCount--;
            }
        }
    }

    /// <summary>
    /// Only a finished group lowers the count. After a load failure the count stays up and the
    /// screen gets OnTimeOut, so this handler does not reach the main scene.
    /// </summary>
    private void OnLoadModelEvent(eHloaderEvent eventType, params object[] param)
    {
        if (eventType == eHloaderEvent.eHLE_GroupDownloadComplete)
        {
            needDownLoadCount--;
            string id = ((HLoaderListenerUnit)param[0]).m_name;
            // Skips the six-character prefix, so "SolRes1203" gives 1203.
            id = id.Substring(id.IndexOf("SolRes") + 6);

            GameObject obj = SoldierDoll.CreateSoldierDollById_CombineRes(int.Parse(id));
            if (obj != null)
            {
                ResManager.Instance.AddCacheSoldierGameObject(int.Parse(id), obj);
                obj.transform.localPosition = new Vector3(100, 100, 100);
            }
            HLog.LogWarning("needCount = " + needDownLoadCount);
            if (null != m_screen)
            {
                // Moves the slider up in proportion to the models left. From 0.4 with 2 left, it
                // goes to 1 - 0.6 × 2/3 = 0.6; with 1 left, to 1 - 0.4 × 1/2 = 0.8; with none
                // left, to 1.
                m_screen.SetSliderValue(1 - (1 - m_screen.GetSliderValue()) * needDownLoadCount / (needDownLoadCount + 1));
            }
            if (m_has_init && needDownLoadCount <= 0 && !m_HadLoadMainUI)
            {
                m_HadLoadMainUI = true;
                OnLoginToMainScreen();
            }
        }
        else if (eventType == eHloaderEvent.eHLE_GroupDownLoadStep)
        {
            HLog.Log("[Quinn] load step");
        }
        else if (eventType == eHloaderEvent.eHLE_ResLoadFail)
        {
            // Reports the failure to the server, then tells the screen to show the time-out.
            HLog.Log("[Quinn loading] error");
            // 统计
            PNet.pNet.Instance.SendLogExceptionMsg("Loading failed");
            if (null != m_screen)
            {
                m_screen.SendMessage("OnTimeOut", SendMessageOptions.DontRequireReceiver);
            }
            return;
        }
    }
}
