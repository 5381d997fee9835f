using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using PNet;
using UnityEngine;

/// <summary>
/// The application's own object. It sits on a root GameObject of the first scene, is kept across
/// scene loads, and holds the state the screens share between scenes: the chosen server, module
/// switches from the server, stamina and summon costs, battle flags. It shows the login screen,
/// takes the player into a battle (loading scene, then the battle scene loaded asynchronously)
/// and back to the login on relogin, and runs the network time-outs.
/// </summary>
public class uiAttachment : MonoBehaviour
{
    public enum RANK_SHOW_TYPE
    {
        ICON,
        TITLE,
    }

    public enum TW_USER_FROM
    {
        UNKNOWN,
        USER_DEVICE,
        USER_Facebook,
        USER_Google,
    }

    public enum TW_SYSTEM
    {
        SYS_WINDOWS,
        SYS_ANDROID,
        SYS_IOS,
    }

    public delegate void OnPNetTimeOut(int timeOutID);

    public const int LOGIN_LEVEL = 0;
    public const int MAIN_LEVEL = 1;
    public const int LOADING_LEVEL = 2;
    public const int BATTLE_LEVEL = 3;
    // The prologue story battle; the PVE level lists leave it out.
    public const int JUQING_LEVEL_ID = 110400;

    private const string KEY_CUR_SERVER_ID = "CUR_SERVER_ID";
    private const string KEY_CUR_SERVER_NAME = "CUR_SERVER_NAME";
    private const string KEY_CUR_SERVER_DOMAIN = "CUR_SERVER_DOMAIN";
    private const string KEY_CUR_SERVER_PORT = "CUR_SERVER_PORT";
    private const string KEY_CUR_SERVER_TAG = "CUR_SERVER_TAG";
    private const string KEY_CUR_SERVER_STATUS = "CUR_SERVER_STATUS";
    private const string KEY_CUR_SERVER_DESC = "CUR_SERVER_DESC";
    private const string DES_KEY = "TOTEM_01";

    // Channel switches read from the LoginWord configuration.
    public static string BaiduMsg = string.Empty;
    public static string Prironor_Channel = string.Empty;
    public static bool ChangeAcount;
    public static bool EnterGameCenter;
    public static bool SetExtraBundle;
    public static bool InBattleSceneProcess;

    private static uiAttachment m_instance = null;
    public static uiAttachment Instance
    {
        get
        {
            return m_instance;
        }
    }

    // The login screen object of the first scene (UI Root (2D)/StartScreen).
    public GameObject loginScreen;
    public InfoPopUps PopUpInfo;
    public AndroidJavaObject CurrentActivity;
    public AssetBundle Bundle;

    // Login and server
    public ServerListInfo CurServerInfo;
    public bool IsServerClosed;
    public bool IsGetServerInfo;
    public bool IsSetUserIdAndSession;
    public bool isNewPlayer;
    public bool Useobb;
    public int m_memory_limit = 512;
    public string DeviceToken = string.Empty;
    public bool has_send_token;
    private string m_sinaToken = string.Empty;
    private string m_facebookUserId = string.Empty;
    private string m_facebookToken = string.Empty;

    // Switches and costs sent by the server
    public List<ModuleInfo> info = new List<ModuleInfo>();
    public int module_num;
    public bool m_buttonStoreActiveState = true;
    public bool m_buttonPVPActiveState = true;
    public bool m_bottonOfflinePVPActivestate = true;
    public bool m_buttonChatActiveState = true;
    public Dictionary<int, int> m_summon_infos = new Dictionary<int, int>();
    public Dictionary<int, int> m_evolution_ten_card_cost_infos = new Dictionary<int, int>();
    public int strength_cost;
    public int offline_cost;
    // The stamina cap and its refill period: the server's config (13126 MAX_STRENGTH, STRENGTH_FRASH_TIME) as pNet keeps it.
    public int MAX_STRENGTH { get { return pNet.Instance.GetMaxStrength(); } }
    public int REFRASH_STRENGTH_TIME { get { return pNet.Instance.GetRefrashStrengthTime(); } }
    public int m_protectTime;
    public string NotifyTexURL;
    public Texture2D m_ActivityPic;
    public string m_TexUrl;
    public bool mainui_notify;
    public bool mall_notify;
    public bool elite_notify;
    public bool compound_notify;

    // Screens
    public bool CanBuy = true;
    public int cur_mall_screen_tagIndex;
    public int shopIDRecord;
    public bool internalMallTest;
    public PIECES_SHOP_TYPE ShopType;
    public bool isMainUIOpenedFirst = true;
    public bool isOpenFirstRechargeHalo = true;
    public bool hasAlert;
    public bool needShowReachMaxHeroLevelNotify;
    public bool bIsHonorRankLevelUp;
    public bool QualifyingScreenCanRefresh;
    public bool CanSendStrength = true;
    public bool CanGetStrength = true;
    public bool has_got_daily_quest;
    public int curSignDays;
    public int totalSignDays;
    public List<string> prefabNames = new List<string>();
    public List<int> ListNewMagicUnlcokClassID = new List<int>();
    public List<VitActInfo> Vitacts = new List<VitActInfo>();
    public Dictionary<int, bool> Strength_get_or_not = new Dictionary<int, bool>();
    public Dictionary<int, MainMapTemplate> DicSmallLevel = new Dictionary<int, MainMapTemplate>();

    // PVE
    public List<PVEInfo> m_listPVEInfo = new List<PVEInfo>();
    public Dictionary<int, PVEEndInfo> m_PVE3StarDailyRewardBuff = new Dictionary<int, PVEEndInfo>();
    public int m_pveID;
    public int pveFarmTimes;
    public byte first3star;
    public PVE3StarReward2 daily3StarReward;
    private List<GameRewardInfo> m_generalRewards = new List<GameRewardInfo>();

    // Battle
    public bool isJustAfterBattle;
    public bool fromJuqing;
    public bool isInQualifiChallenge;
    public bool bSkipKeyBoardInputInGame;
    public bool bHuiXin;
    public List<AssistAttributeTemplate> m_listAssistAttribute = new List<AssistAttributeTemplate>();
    public int SolFactor = 100;
    public int AttackFactor = 100;
    public bool m_bLoading;
    public bool m_completeLoading;
    public AsyncOperation m_loadingAsyn;
    public AsyncOperation AsyncLoader;
    public bool AsyncLoadComleteExit;

    private Dictionary<int, Coroutine> m_timeOuts = new Dictionary<int, Coroutine>();
    private Dictionary<int, bool> m_myCoroutines = new Dictionary<int, bool>();
    private int m_myCoroutineID;
    private GameObject m_soldierModel;

    void Awake()
    {
        // Each scene brings its own copy; the one kept from before stays, and the copy goes at once (before the level's
        // OnLevelWasLoaded and the next Update).
        if (m_instance != null && m_instance != this)
        {
            DestroyImmediate(gameObject);
            return;
        }
        m_instance = this;
        DontDestroyOnLoad(gameObject);
        FindLoginScreen();
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                CurrentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
    }

    // TTime and StrengthMgr are no behaviours: the app's object ticks them (the frame time that StrengthMgr, the
    // battle's auto fight and the soldiers' talk read; the stamina refresh request when due).
    void Update()
    {
        TTime.Update();
        StrengthMgr.Instance.Update();
    }

    void OnLevelWasLoaded(int level)
    {
        if (level == LOGIN_LEVEL)
        {
            FindLoginScreen();
        }
        else if (level == LOADING_LEVEL && GameController.Instance.IsLoadFromMainUI && LoadingScene.Instance != null)
        {
            StartCoroutine(StartDownloadGameRes());
        }
        else if (level == BATTLE_LEVEL)
        {
            LoadBattleMap();
        }
    }

    /// <summary>
    /// On the way into a battle: the "GameRes" group, the bundles the battle needs (the level's map and
    /// scene data, each side's soldiers and effects, the soldiers' shadow), brought forward in the loader.
    /// The loading scene hears its progress and starts the battle once it is complete. It starts a frame
    /// later, after the loading scene's Start (which clears its download flag): a group already downloaded
    /// (the bundles of the battle before) is complete at once.
    /// </summary>
    private IEnumerator StartDownloadGameRes()
    {
        yield return null;
        Hashtable haveToResList = null;
        Hashtable selectableResList = null;
        GameController.Instance.CollectAllResInLevel(ref haveToResList, ref selectableResList, new Dictionary<string, List<string>>());
        List<string> resList = new List<string>();
        foreach (string res in haveToResList.Keys)
        {
            resList.Add(res);
        }
        if (!resList.Contains(ResManager.NAME_SHADOW) && !ResManager.Instance.HaveCachedObjectInMainAsset(ResManager.NAME_SHADOW))
        {
            resList.Add(ResManager.NAME_SHADOW);
        }
        ResManager.Instance.ForceStartDownloadItemGroup(resList, 100);
        ResManager.Instance.AddGroupItemsListeners(new HLoaderListenerUnit("GameRes", LoadingScene.Instance.OnResEvent, resList));
    }

    /// <summary>
    /// The battle scene is shared by every level: the level's map data (downloaded with the level's
    /// resources) places the headquarters, path nodes and map objects before the scene's scripts start.
    /// </summary>
    private void LoadBattleMap()
    {
        ConfLogicLevel level = GameController.Instance.CurrentSelectedLevel;
        GirdManager grid = (GirdManager)FindObjectOfType(typeof(GirdManager));
        if (level == null || grid == null)
        {
            return;
        }
        GirdManager.Mgr = grid;
        // The collision world starts empty before the map's headquarters register in it.
        HCollisionManager.Instance.OnStartGame();
        grid.GameInitRefresh(ResManager.Instance.GetCachedMapInfoInAssetByItemName(level.m_LevelLogicResPak, level.m_LevelLogicResName) as MapInfoData);
    }

    private void FindLoginScreen()
    {
        if (loginScreen != null)
        {
            return;
        }
        GameObject root = GameObject.Find("UI Root (2D)");
        if (root != null)
        {
            Transform start = root.transform.FindChild("StartScreen");
            if (start != null)
            {
                loginScreen = start.gameObject;
            }
        }
    }

    #region Login

    public void LoginScreenShow(bool show)
    {
        FindLoginScreen();
        if (loginScreen != null)
        {
            loginScreen.SetActive(show);
        }
    }

    public void SetLoadingCirleActive(bool active_value)
    {
        if (loginScreen != null)
        {
            loginScreen.GetComponent<StartScreen>().SetLoadingCirleActive(active_value);
        }
        else if (LoadingNotify.Instance != null)
        {
            LoadingNotify.Instance.Show(active_value);
        }
    }

    public ServerListInfo GetCurServerInfo()
    {
        ServerListInfo server = new ServerListInfo();
        if (!PlayerPrefs.HasKey(KEY_CUR_SERVER_ID))
        {
            return server;
        }
        server.server_id = PlayerPrefs.GetInt(KEY_CUR_SERVER_ID);
        server.server_name = PlayerPrefs.GetString(KEY_CUR_SERVER_NAME);
        server.server_domain = PlayerPrefs.GetString(KEY_CUR_SERVER_DOMAIN);
        server.server_port = PlayerPrefs.GetInt(KEY_CUR_SERVER_PORT);
        server.tag = PlayerPrefs.GetInt(KEY_CUR_SERVER_TAG);
        server.status = PlayerPrefs.GetInt(KEY_CUR_SERVER_STATUS);
        server.server_desc = PlayerPrefs.GetString(KEY_CUR_SERVER_DESC);
        return server;
    }

    public void SaveCurServerInfo(ServerListInfo server)
    {
        PlayerPrefs.SetInt(KEY_CUR_SERVER_ID, server.server_id);
        PlayerPrefs.SetString(KEY_CUR_SERVER_NAME, server.server_name ?? string.Empty);
        PlayerPrefs.SetString(KEY_CUR_SERVER_DOMAIN, server.server_domain ?? string.Empty);
        PlayerPrefs.SetInt(KEY_CUR_SERVER_PORT, server.server_port);
        PlayerPrefs.SetInt(KEY_CUR_SERVER_TAG, server.tag);
        PlayerPrefs.SetInt(KEY_CUR_SERVER_STATUS, server.status);
        PlayerPrefs.SetString(KEY_CUR_SERVER_DESC, server.server_desc ?? string.Empty);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The chosen server's address becomes the global login server that LoginCallback connects to.
    /// </summary>
    public void RegisterGatewayInfo(ServerListInfo server)
    {
        CurServerInfo = server;
        GameConf.GlobalInstance.GatewayIP = server.server_domain;
        GameConf.GlobalInstance.GatewayPort = server.server_port;
    }

    /// <summary>
    /// Puts the four configuration tables of the gameconfig bundle in place.
    /// </summary>
    public void ResetGameConfig(Conf conf, Conf2 conf2, Conf3 conf3, Conf4 conf4)
    {
        GameConf.SetEditorConf(conf, conf2, conf3, conf4);
        if (conf == null)
        {
            HLog.LogError("uiAttachment ResetGameConfig: no GameConf in the bundle");
            return;
        }
        conf.Init();
        DicSmallLevel.Clear();
        foreach (MainMapTemplate map in conf.m_ConfMainMapTemplate.m_MainMapTemplates)
        {
            DicSmallLevel[map.nLandID] = map;
        }
    }

    public void ResetGameConfig(AssetBundle bundle)
    {
        ResetGameConfig(bundle.Load("GameConf".ToLower(), typeof(Conf)) as Conf,
                        bundle.Load("GameConf2".ToLower(), typeof(Conf2)) as Conf2,
                        bundle.Load("GameConf3".ToLower(), typeof(Conf3)) as Conf3,
                        bundle.Load("GameConf4".ToLower(), typeof(Conf4)) as Conf4);
    }

    /// <summary>
    /// The hot configuration has changed the module switches; the main screen applies them.
    /// </summary>
    public void RefrashServerConf()
    {
        if (MainUIScreen.Instance != null)
        {
            MainUIScreen.Instance.SetHideConfig();
        }
    }

    /// <summary>
    /// Drops every connection and player state and goes back to the login scene.
    /// </summary>
    public void OnReLogin()
    {
        HLog.LogWarning("uiAttachment OnReLogin");
        StopAllCoroutines();
        m_timeOuts.Clear();
        m_myCoroutines.Clear();
        if (ReloginDialog.Instance != null)
        {
            ReloginDialog.Instance.gameObject.SetActive(false);
        }
        pNet.Instance.DisconnectAll();
        pNet.NetInstance.ResetState();
        // DisconnectAll gives pNet a new local player: the game's local player follows it, or the next login's data
        // (soldiers, squads) would go to the old one.
        GameController.Instance.LocalPlayer.PNetPlayer = pNet.Instance.GetLocalPlayer();
        NetEventManager.Instance.ResetNetEvent();
        GameController.Instance.IsLogined = false;
        GameController.Instance.IsAtHome = false;
        GameController.Instance.m_JuQingMode = JuQingMode.no_JuQing;
        InBattleSceneProcess = false;
        isJustAfterBattle = false;
        m_bLoading = false;
        loginScreen = null;
        Application.LoadLevel(LOGIN_LEVEL);
    }

    public void ShowAndroidDialog(string message)
    {
        if (MessageDialog.Instance != null)
        {
            MessageDialog.Instance.Show(message, EMESSAGEDIALOG.SELECT_BOX, loginScreen, "UpdateApp");
        }
    }

    public void FacebookLoginSuccess(string userId, string accessToken)
    {
        m_facebookUserId = userId;
        m_facebookToken = accessToken;
        if (loginScreen != null)
        {
            loginScreen.SendMessage("SetOpenID", userId, SendMessageOptions.DontRequireReceiver);
            loginScreen.SendMessage("SetToken", accessToken, SendMessageOptions.DontRequireReceiver);
        }
    }

    public string GetSinaToken()
    {
        return m_sinaToken;
    }

    public void SetSinaToken(string token)
    {
        m_sinaToken = token;
    }

    /// <summary>
    /// The native side's push registration hands its device token here (UnitySendMessage);
    /// MainUIScreen.Update sends it to the server once.
    /// </summary>
    public void SetDeviceToken(string token)
    {
        DeviceToken = token;
    }

    /// <summary>
    /// Sharing needs the Weibo/Facebook SDK; with no token there is nothing to post with.
    /// </summary>
    public bool PostSinaWeiBo(string token, string text)
    {
        HLog.Log("PostSinaWeiBo " + text);
        return !string.IsNullOrEmpty(token);
    }

    public bool PostFacebook(string uid, string token, string text)
    {
        HLog.Log("PostFacebook " + uid + " " + text);
        return !string.IsNullOrEmpty(uid) && !string.IsNullOrEmpty(token);
    }

    #endregion

    #region Text helpers

    /// <summary>
    /// Encrypts a login name or password with DES and returns it as Base64.
    /// </summary>
    public string DesEncrypt(string text)
    {
        DES des = DES.Create();
        byte[] key = Encoding.ASCII.GetBytes(DES_KEY);
        using (ICryptoTransform encryptor = des.CreateEncryptor(key, key))
        {
            byte[] input = Encoding.UTF8.GetBytes(text ?? string.Empty);
            return Convert.ToBase64String(encryptor.TransformFinalBlock(input, 0, input.Length));
        }
    }

    /// <summary>
    /// The value of "key" in a flat JSON object, as text, or an empty string.
    /// </summary>
    public string GetValueInStringJsonByKey(string json, string key)
    {
        if (string.IsNullOrEmpty(json))
        {
            return string.Empty;
        }
        JSONObject obj = new JSONObject(json);
        JSONObject value = obj.GetField(key);
        if (value == null)
        {
            return string.Empty;
        }
        return !string.IsNullOrEmpty(value.str) ? value.str : value.ToString();
    }

    /// <summary>
    /// Turns \uXXXX escapes into their characters.
    /// </summary>
    public string UnicodeToString(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        return System.Text.RegularExpressions.Regex.Replace(text, @"\\u([0-9a-fA-F]{4})",
            m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
    }

    public bool IsCharsAndNumbers(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        foreach (char c in text)
        {
            if (!((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9')))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// UI units per screen pixel of the 2D UI root; a screen width times it gives the width in UI
    /// units.
    /// </summary>
    public float NGUI_GetScreenScaleCoefficient(int screen_width)
    {
        GameObject root = GameObject.Find("UI Root (2D)");
        if (root == null || screen_width <= 0)
        {
            return 1f;
        }
        return UIRoot.GetPixelSizeAdjustment(root);
    }

    #endregion

    #region Network time-outs and results

    /// <summary>
    /// Calls onTimeOut with the id after seconds, unless ShutDownPNetTimeOut stops it first. A new
    /// time-out under an id that is still running replaces the old one.
    /// </summary>
    public void StartPNetTimeOut(OnPNetTimeOut onTimeOut, float seconds, int timeOutID)
    {
        ShutDownPNetTimeOut(timeOutID);
        m_timeOuts[timeOutID] = StartCoroutine(PNetTimeOut(onTimeOut, seconds, timeOutID));
    }

    private IEnumerator PNetTimeOut(OnPNetTimeOut onTimeOut, float seconds, int timeOutID)
    {
        yield return new WaitForSeconds(seconds);
        m_timeOuts.Remove(timeOutID);
        HLog.LogWarning("uiAttachment time-out " + timeOutID);
        onTimeOut(timeOutID);
    }

    public void ShutDownPNetTimeOut(int timeOutID)
    {
        Coroutine timeOut;
        if (m_timeOuts.TryGetValue(timeOutID, out timeOut))
        {
            StopCoroutine(timeOut);
            m_timeOuts.Remove(timeOutID);
        }
    }

    public void CancelTimeOut(int timeOutID)
    {
        ShutDownPNetTimeOut(timeOutID);
    }

    /// <summary>
    /// A lost connection or a failed load: the relogin dialog is the only way on.
    /// </summary>
    public void OnGameEndTimeOut(int timeOutID)
    {
        HLog.LogError("uiAttachment OnGameEndTimeOut " + timeOutID);
        if (ReloginDialog.Instance != null)
        {
            ReloginDialog.Instance.Show();
        }
        else if (MessageDialog.Instance != null)
        {
            MessageDialog.Instance.Show(new TotemString(10000086).GetSystemString());
        }
    }

    /// <summary>
    /// The screens' callbacks ask this first; it takes the actions that only start or stop a
    /// network time-out.
    /// </summary>
    public bool NotifyActionResult(IPNetAction action, pNetResult rst)
    {
        switch (action.GetActionType())
        {
            case pNetActionType.PNET_ACTION_SEND_PACKAGE:
            case pNetActionType.PNET_ACTION_RECV_BROADCAST_DISPOSE:
            case pNetActionType.PNET_ACTION_RECV_MESSAGE_DISPOSE:
                ShutDownPNetTimeOut((int)action.GetActionData());
                return true;
            case pNetActionType.PNET_ACTION_RECV_BROADCAST:
                StartPNetTimeOut(OnGameEndTimeOut, 15.0f, (int)action.GetActionData());
                return true;
        }
        return false;
    }

    /// <summary>
    /// A state change that carries a failure (the high bit of the result) shows its error code,
    /// the low 16 bits.
    /// </summary>
    public void NotifyStateChanged(pNetState oldState, pNetState newState, pNetResult hr)
    {
        int code = (int)((uint)hr & 0xffff);
        HLog.LogWarning("uiAttachment NotifyStateChanged " + oldState + " -> " + newState + " code " + code);
        if (((uint)hr & 0x80000000u) != 0 && NotifyScreen.Instance != null)
        {
            NotifyScreen.Instance.ShowError(code);
        }
    }

    public void OnAppStoreVerify(int result, int credit_delta, string transaction_id)
    {
        HLog.Log("OnAppStoreVerify result " + result + " credit " + credit_delta + " " + transaction_id);
        CanBuy = true;
        if (NotifyScreen.Instance != null)
        {
            NotifyScreen.Instance.ShowMessage(result == 0 ? "+" + credit_delta : "Error code : " + result);
        }
    }

    #endregion

    #region Coroutines

    /// <summary>
    /// Runs a coroutine that outlives the object that started it; the id stops it.
    /// </summary>
    public int myStartCoroutine(IEnumerator routine)
    {
        int id = ++m_myCoroutineID;
        m_myCoroutines[id] = true;
        StartCoroutine(RunMyCoroutine(id, routine));
        return id;
    }

    public void myStopCoroutine(int id)
    {
        m_myCoroutines.Remove(id);
    }

    private IEnumerator RunMyCoroutine(int id, IEnumerator routine)
    {
        while (m_myCoroutines.ContainsKey(id) && routine.MoveNext())
        {
            yield return routine.Current;
        }
        m_myCoroutines.Remove(id);
    }

    #endregion

    #region Battle

    /// <summary>
    /// The players are prepared; this goes to the loading scene, which starts RealStartGame once
    /// the battle's resources are in. isLocal is true for battles played on this device alone.
    /// </summary>
    public void PreStartGame(bool isLocal)
    {
        HLog.LogWarning("uiAttachment PreStartGame local " + isLocal + " mode " + GameController.Instance.gamePlayMode);
        NetEventManager.Instance.IsLocal = isLocal;
        GameController.Instance.IsLoadFromMainUI = true;
        m_bLoading = false;
        m_completeLoading = false;
        m_loadingAsyn = null;
        AsyncLoader = null;
        AsyncLoadComleteExit = false;
        InBattleSceneProcess = true;
        Application.LoadLevel(LOADING_LEVEL);
    }

    public IEnumerator RealStartGame()
    {
        yield return StartCoroutine("StartGame");
    }

    /// <summary>
    /// Loads the battle scene in the background. If the match was left meanwhile, the player goes
    /// back to the main scene instead of starting.
    /// </summary>
    private IEnumerator StartGame()
    {
        m_bLoading = true;
        m_loadingAsyn = Application.LoadLevelAsync(BATTLE_LEVEL);
        AsyncLoader = m_loadingAsyn;
        yield return m_loadingAsyn;
        m_completeLoading = true;
        if (AsyncLoadComleteExit)
        {
            AsyncLoadComleteExit = false;
            m_bLoading = false;
            InBattleSceneProcess = false;
            if (GameController.Instance.CurGameMode == GameMode.eGM_MatchMode)
            {
                GameController.Instance.MatchInfo.m_bMatchingGame = false;
                GameController.Instance.CurGameMode = GameMode.eGM_SinglePlayer;
            }
            Application.LoadLevel(MAIN_LEVEL);
            yield break;
        }
        yield return StartCoroutine(GameController.Instance.StartLocalGame());
    }

    /// <summary>
    /// The prologue: a story battle on its own level with a fixed squad.
    /// </summary>
    public void StartJuqing()
    {
        NewAILevelTemplate level = GameConf.Instance.GetNewAILevelByID(JUQING_LEVEL_ID);
        if (level == null)
        {
            HLog.LogError("uiAttachment StartJuqing: no story level " + JUQING_LEVEL_ID);
            Application.LoadLevel(MAIN_LEVEL);
            return;
        }
        GameController.Instance.m_JuQingMode = JuQingMode.yes_JuQing;
        GameController.Instance.gamePlayMode = GamePlayMode.eGPM_Normal;
        GameController.Instance.CurGameMode = GameMode.eGM_SinglePlayer;
        GameController.Instance.LocalPlayer.CurrentLevelId = JUQING_LEVEL_ID;
        GameController.Instance.LocalPlayer.CurrentMapId = level.LandRealID;
        GameController.Instance.PreparePlayers(level.MapID);
        PreStartGame(true);
    }

    /// <summary>
    /// The instance (FuBen) request was accepted: the layer's battle is fought against its
    /// defenders (the FuBen level of the instance and layer, which FuBenInit and the loading
    /// scene read from the local player's map and level ids) on the level's map.
    /// </summary>
    public void startFuben(int layer, int id)
    {
        HLog.Log("uiAttachment startFuben id " + id + " layer " + layer);
        FuBenLevelTemplate fuben = GameConf.Instance.GetFuBenLevelByLevelID(id, layer);
        if (fuben == null)
        {
            HLog.LogError("uiAttachment startFuben: no FuBen level " + id + "/" + layer);
            return;
        }
        GameController.Instance.LocalPlayer.CurrentMapId = id;
        GameController.Instance.LocalPlayer.CurrentLevelId = layer;
        GameController.Instance.gamePlayMode = GamePlayMode.eGPM_FuBen;
        GameController.Instance.CurGameMode = GameMode.eGM_SinglePlayer;
        GameController.Instance.PreparePlayers(fuben.MapID);
        PreStartGame(true);
    }

    public FightHUD getFightHUD()
    {
        return FightHUD.Instance;
    }

    public void SetSolFactor(int factor)
    {
        SolFactor = factor;
    }

    public static int GetXiaobingZhandouli(SoldierAttribute attribute)
    {
        return attribute.Power;
    }

    /// <summary>
    /// The assist events that follow one kind of play.
    /// </summary>
    public List<AssistAttributeTemplate> GetAssistAttributeTemplate(AssistEventType type, AssistEventParam1 param1)
    {
        List<AssistAttributeTemplate> list = new List<AssistAttributeTemplate>();
        foreach (AssistAttributeTemplate template in m_listAssistAttribute)
        {
            if (template.eAssistEventType == type && template.eAssistEventParam1 == param1)
            {
                list.Add(template);
            }
        }
        return list;
    }

    public string GetUISoundRes(eUISoundType type)
    {
        UISoundConfig config = GameConf.Instance.GetUISoundConfig(type);
        return config != null ? config.m_resName : string.Empty;
    }

    public void ShowNoInputsWarning()
    {
        if (NotifyScreen.Instance != null)
        {
            NotifyScreen.Instance.ShowMessage(new TotemString(36000063).GetSystemString(), Color.yellow);
        }
    }

    public void HideNoInputsWarning()
    {
    }

    /// <summary>
    /// Screen resolution is not lowered for battles here, so there is nothing to restore.
    /// </summary>
    public static void RestoreResolution()
    {
    }

    #endregion

    #region PVE data

    public void UpdatePVEInfoList(PVEEndInfo end_info)
    {
        for (int i = 0; i < m_listPVEInfo.Count; i++)
        {
            if (m_listPVEInfo[i].pve_id == end_info.pve_id)
            {
                PVEInfo pve = m_listPVEInfo[i];
                pve.play_times = end_info.play_times;
                if (end_info.battle_result == 1)
                {
                    pve.times++;
                }
                if (end_info.pve_score > pve.pve_level)
                {
                    pve.pve_level = end_info.pve_score;
                }
                m_listPVEInfo[i] = pve;
                return;
            }
        }
        PVEInfo added = new PVEInfo();
        added.pve_id = end_info.pve_id;
        added.play_times = end_info.play_times;
        added.pve_level = end_info.pve_score;
        added.times = end_info.battle_result == 1 ? 1 : 0;
        m_listPVEInfo.Add(added);
    }

    /// <summary>
    /// After a sweep: the level's sweeps today are the server's count (pveFarmTimes, set from the
    /// sweep's reply), which PVEScreen.SetFarmBtnState takes from the daily limit.
    /// </summary>
    public void UpdatePVEInfoListByPVEId(int pve_id)
    {
        for (int i = 0; i < m_listPVEInfo.Count; i++)
        {
            if (m_listPVEInfo[i].pve_id == pve_id)
            {
                PVEInfo pve = m_listPVEInfo[i];
                pve.times = pveFarmTimes;
                m_listPVEInfo[i] = pve;
                return;
            }
        }
    }

    public void UpdatePVEInfoPlayTimesById(int pve_id, int play_times)
    {
        for (int i = 0; i < m_listPVEInfo.Count; i++)
        {
            if (m_listPVEInfo[i].pve_id == pve_id)
            {
                PVEInfo pve = m_listPVEInfo[i];
                pve.play_times = play_times;
                m_listPVEInfo[i] = pve;
                return;
            }
        }
    }

    public void SetGeneralRewards(List<GameRewardInfo> rewards)
    {
        m_generalRewards = rewards;
    }

    public void ShowGeneralRewards()
    {
        if (m_generalRewards.Count == 0 || RootScript.Instance == null || RootScript.Instance.m_pveAnchor == null)
        {
            return;
        }
        // The campaign screen's reward pop-up: its gold and exp rows, its cards and its OK; a level's sweep has no next one.
        PVEScreen pve = RootScript.Instance.m_pveAnchor.GetComponent<PVEScreen>();
        pve.MapFarmRewardList = m_generalRewards;
        pve.m_NextCredit = 0;
        pve.InitMapFarmReward();
    }

    #endregion

    #region Costs and activities

    public int GetSummonTypeCost(int summon_type)
    {
        int cost;
        return m_summon_infos.TryGetValue(summon_type, out cost) ? cost : 0;
    }

    /// <summary>
    /// Stamina for the next challenge: the cost listed for the next try, or the last listed cost
    /// once the tries go past the list.
    /// </summary>
    public int GetStrengthCostByTimes()
    {
        IPNetPlayer player = pNet.Instance.GetLocalPlayer();
        List<CostInfo> costs = player.GetChallengeCostList();
        if (costs == null || costs.Count == 0)
        {
            return strength_cost;
        }
        int next = player.GetChallengeCount() + 1;
        foreach (CostInfo cost in costs)
        {
            if (cost.times == next)
            {
                return cost.cost_value;
            }
        }
        return costs[costs.Count - 1].cost_value;
    }

    public void SetVitActs(List<VitActInfo> vitActs)
    {
        Vitacts = vitActs;
    }

    public static int SortVitAct(VitActInfo a, VitActInfo b)
    {
        return a.BeginTime.CompareTo(b.BeginTime);
    }

    /// <summary>
    /// Result 0: the stamina of that activity has been taken today.
    /// </summary>
    public void SetStrengthGetOrNot(int result, int vitActId)
    {
        if (result == 0)
        {
            Strength_get_or_not[vitActId] = true;
        }
    }

    #endregion

    #region Screens

    /// <summary>
    /// Not enough diamonds: the recharge screen opens when the store is switched on.
    /// </summary>
    public void ToMall()
    {
        if (m_buttonStoreActiveState && RootScript.Instance != null)
        {
            RootScript.Instance.RechargeScreen.SetActive(true);
        }
    }

    public void ShowInstanceScreen(InstanceType type)
    {
        switch (type)
        {
            case InstanceType.ELITE:
                GameController.Instance.m_InstanceType = InstanceType.ELITE;
                break;
            case InstanceType.BOUNTY:
                GameController.Instance.m_InstanceType = InstanceType.BOUNTY;
                break;
            case InstanceType.HERO:
                GameController.Instance.m_InstanceType = InstanceType.HERO;
                break;
        }
        if (RootScript.Instance != null)
        {
            RootScript.Instance.InsanceScreenShow();
        }
    }

    public void ShowExchangeItemScreen()
    {
        ShowLobbyScreen("ExchangeItemScreen");
    }

    public void ShowWorldBossRankAwardScreen()
    {
        ShowLobbyScreen("WorldBossRankAward");
    }

    public void ShowSoldierIllustration(bool show)
    {
        ShowLobbyScreen("SoldierIllustrationScreen", show);
    }

    public void SetMainUIScreenActive(bool active)
    {
        if (RootScript.Instance != null && RootScript.Instance.m_mainUI != null)
        {
            RootScript.Instance.m_mainUI.SetActive(active);
        }
    }

    private void ShowLobbyScreen(string name)
    {
        ShowLobbyScreen(name, true);
    }

    /// <summary>
    /// Screens of the main scene hang under UI Root (2D); one that is not there yet is loaded from
    /// its prefab.
    /// </summary>
    private void ShowLobbyScreen(string name, bool show)
    {
        GameObject root = GameObject.Find("UI Root (2D)");
        if (root == null)
        {
            return;
        }
        Transform screen = root.transform.FindChild(name);
        GameObject screenObject = screen != null ? screen.gameObject : null;
        if (screenObject == null && show)
        {
            screenObject = ResManager.Instance.LoadPrefab(name, "UI Root (2D)");
            if (screenObject != null && !prefabNames.Contains(name))
            {
                prefabNames.Add(name);
            }
        }
        if (screenObject != null)
        {
            screenObject.SetActive(show);
        }
    }

    public void ShowUnlockCondition(eGameSystemType system, eGameMoudleType moudle)
    {
        UnlockMoudleInfo info = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID(system, moudle);
        if (info != null && info.m_Condition == eUnlockConditionType.eUCT_PlayerLevel && NotifyScreen.Instance != null)
        {
            string condition = new TotemString(10001029).GetSystemString();
            NotifyScreen.Instance.ShowMessage(condition.Replace("[P1]", info.m_ConditionParam.ToString()));
        }
    }

    public void ShowSuccessUpgradeFX(string text)
    {
        if (NotifyScreen.Instance != null)
        {
            NotifyScreen.Instance.ShowMessage(text, Color.green);
        }
    }

    public void ShowSuccessUpgradeFX(string text, Vector3 position)
    {
        ShowSuccessUpgradeFX(text);
    }

    /// <summary>
    /// The screen shows the picture of the hot notice once its address is known.
    /// </summary>
    public void ShowNotifyTex(Component screen)
    {
        if (!string.IsNullOrEmpty(NotifyTexURL) && screen != null)
        {
            screen.SendMessage("ShowNotifyTex", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void ShowInfoPopUp(PRODUCT_TYPE type, int itemId, int itemUid, string desc, Vector3 position, bool state)
    {
        if (PopUpInfo == null)
        {
            return;
        }
        PopUpInfo.gameObject.SetActive(state);
        if (state)
        {
            PopUpInfo.transform.position = position;
        }
        PopUpInfo.SetPopups(type, itemId, itemUid, desc, state);
    }

    /// <summary>
    /// Fills a reward icon: its sprite, its count and the container that a click reads; a slot without a reward is hidden.
    /// </summary>
    public void InitRewardItem(GameObject item, ItemInfo reward)
    {
        item.SetActive(reward.value != 0);
        Transform icon = item.transform.FindChild("Icon");
        if (icon != null)
        {
            UISprite sprite = icon.GetComponent<UISprite>();
            string spriteName = TotemSpriteHelper.NGUI_GetResourceNameInGeneralAtlas((PRODUCT_TYPE)reward.type);
            if (sprite != null && spriteName.Length > 0)
            {
                sprite.spriteName = spriteName;
                sprite.MakePixelPerfect();
            }
        }
        Transform count = item.transform.FindChild("Label");
        if (count != null && count.GetComponent<TotemUILabel>() != null)
        {
            count.GetComponent<TotemUILabel>().SetText(new TotemString(reward.value.ToString()));
        }
        ContentContainer container = item.GetComponent<ContentContainer>();
        if (container == null)
        {
            container = item.AddComponent<ContentContainer>();
        }
        container.id = reward.id;
        container.extraValue = reward.value;
    }

    public string get_honor_rank(RANK_SHOW_TYPE type, int honor_level)
    {
        PvpRankTemplate rank = GameConf.Instance.GetPvpRankTemplateByHonorLV(honor_level);
        if (rank == null)
        {
            return string.Empty;
        }
        if (type == RANK_SHOW_TYPE.ICON)
        {
            return rank.str_icon_rank;
        }
        return new TotemString(rank.title_id).GetSystemString();
    }

    /// <summary>
    /// The element (fire, wind, water, earth) mark of a soldier type.
    /// </summary>
    public void ShowFireWindWaterEarthLogo(int soldier_id, UISprite sprite)
    {
        SoldierBaseAttributeTemplate soldier = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(soldier_id);
        if (soldier == null || sprite == null)
        {
            return;
        }
        sprite.spriteName = "element_" + soldier.ElemetType.ToString();
        sprite.MakePixelPerfect();
    }

    public void DestroyAllGameObject(Transform parent)
    {
        // StoryScreen.RemoveAllRole walks its role places from slot 0, which holds none.
        if (parent == null)
        {
            return;
        }
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Destroy(parent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Puts a copy of the soldier's cached model under parent, in place of the one shown before.
    /// </summary>
    public void ShowSoldier3DModel(int soldier_id, GameObject parent)
    {
        CloseSoldier3DModel();
        SoldierBaseAttributeTemplate soldier = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(soldier_id);
        if (soldier == null || parent == null)
        {
            return;
        }
        GameObject cached = ResManager.Instance.GetCachedSoldierGameObject(soldier.id_3d_model);
        if (cached != null)
        {
            m_soldierModel = (GameObject)Instantiate(cached);
            m_soldierModel.transform.parent = parent.transform;
            m_soldierModel.transform.localPosition = Vector3.zero;
            m_soldierModel.SetActive(true);
        }
    }

    public void CloseSoldier3DModel()
    {
        if (m_soldierModel != null)
        {
            Destroy(m_soldierModel);
            m_soldierModel = null;
        }
    }

    public void Show3DModelWhileBossSpeeking(int soldier_id, GameObject parent, BossInfoTemplate boss)
    {
        ShowSoldier3DModel(soldier_id, parent);
    }

    /// <summary>
    /// Puts the equipment into the soldier's slot for its position (weapon, armour or ornament).
    /// </summary>
    public SoldierBaseInfo ModifySoldierEquipTypePos(SoldierBaseInfo soldier, int equip_uid)
    {
        EquipMapEnhanceTemplate equip = GameController.Instance.GetLocalPlayer().GetEquipMapByPos(equip_uid);
        if (equip == null || equip.equip_template == null)
        {
            return soldier;
        }
        switch (equip.equip_template.equipPosition)
        {
            case EQUIP_POSITION.POS_WEAPON:
                soldier.weaponuId = equip_uid;
                break;
            case EQUIP_POSITION.POS_ARMOR:
                soldier.armoruId = equip_uid;
                break;
            case EQUIP_POSITION.POS_ACCESSORIES:
                soldier.ornamentuId = equip_uid;
                break;
        }
        return soldier;
    }

    #endregion
}
