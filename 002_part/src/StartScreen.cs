/*
 * Runs the start screen's login sequence as a Unity component. OnEnable restores preferences and
 * music and starts Init, which fetches version info over HTTP; Update then follows resource
 * upgrade progress, loads the game config bundle and moves on to the server list or to a platform
 * login button. Every web request goes through BeginRequestUrl, whose callbacks store the reply in
 * a field and set m_bHttpSet, which the waiting coroutine polls. After the server list is parsed,
 * the current server is chosen, its gateway registered and a LoginCallback created. OnTimeOut
 * stops every coroutine and reports a negated LoginTimeOutEnum to uiAttachment.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PNet;

class StartScreen : EventMonoBehavior
{
    /// <summary>
    /// Current step of the login flow. Google sign-in sets it to LS_BeginGetAccoount, and a server
    /// list request sets it to LS_GetServerList.
    /// </summary>
    private LoginStatus m_LoginStatus = LoginStatus.LS_NotBegin;
    /// <summary>
    /// Dialog asking whether to bind the account. ShowAccountBindDialog shows it only when both
    /// this and pop_login_page are assigned.
    /// </summary>
    public  GameObject  account_bind_dialog;  
    /// <summary>
    /// Loading circle toggled by SetLoadingCirleActive. Its parent must have a child named
    /// PopScreenCamera, because turning the circle on also turns that camera on.
    /// </summary>
    public  GameObject  m_circle;
    /// <summary>
    /// Test login page. Its LoginScreen/Button child carries the LoginButtonClick whose UserName
    /// and Password inputs OnGlobalLoginServerConnected reads on platforms other than iPhone and
    /// Android.
    /// </summary>
    public GameObject pop_login_page;
    public  GameObject  m_AccountClose;
    public  GameObject  m_MsgBox;
    /// <summary>
    /// Server selection screen. It must carry a ServerListScreen component, which gets the parsed
    /// list and draws the status of the chosen server.
    /// </summary>
    public  GameObject  m_ServertList;		
    public  GameObject  m_RegistPage;	
    public  GameObject  m_LicensePage;  
    public  GameObject  m_AnnouncementPop;	
	/// <summary>
	/// Announcement popup that OnGlobalLogin activates and sends ShowAnnouncePop to once the global
	/// login reply arrives.
	/// </summary>
	public GameObject  m_AndroidAnnouncementPop;	
   
    /// <summary>
    /// Query-string and JSON field names shared by the version, server list and TW requests. The
    /// strings must match what the web services send and expect, so renaming one breaks parsing or
    /// the request.
    /// </summary>
    public const string PARTNER_ID   = "partner_id";
    public const string TIMESTAMP    = "timestamp";
    public const string SIGN         = "sign";
    public const string VERSION      = "version";
    public const string RETURN_CODE  = "return_code";
    public const string RETURN_MSG   = "return_msg";
    public const string APP_VERSION  = "app_version";
    public const string RESOURCE_VERSION = "resource_version";
    public const string RESOURCE_PATH = "resource_path";
    public const string MD5_MAINTREE = "tip_md5";
    public const string TOTAL_ROW        = "total_row";
    public const string SERVER_INFO      = "server_info";
    public const string TW_CODE          = "Code";
    public const string TW_UID           = "uid";
    public const string TW_BIND_TYPE     = "bind_type";
    public const string TW_USERINFO      = "userinfo";
    public const string TW_BIND_USER_FROM= "bind_userfrom";
    public const string TW_BINDTIME      = "bindtime";
    // tw post param
    public const string TW_DEVICE_ID   = "device_id";
    public const string TW_USERNAME    = "username";
    public const string TW_PASSWORD    = "password";
    public const string TW_USERFROM    = "userfrom";
    public const string TW_GAMENAME    = "gamename";
    public const string TW_ADID        = "ad_id";
    public const string TW_SYSTEM      = "system";
    public const string TW_IP          = "ip";
    public const string TW_GAMEID      = "game";
    public const string TW_SERVER_ID   = "sid";
    public const string TW_TYPE        = "type";
    public const string TW_TIME        = "time";
    public const string TW_VALIDATE    = "validate";
    /// <summary>
    /// Appended last to the text that ComposeLoginURL hashes for the validate parameter, so the
    /// server can only accept the hash if it uses the same key.
    /// </summary>
    public const string TW_PUBLIC_KEY  = "YOUR_TW_PUBLIC_KEY";
    /// <summary>
    /// TW_GAME goes into the gamename parameter and into the validate hash, while TW_BL goes into
    /// the game parameter. Both hold the same text, but they feed different parts of the request.
    /// </summary>
    public const string TW_GAME        = "bl";
    public const string TW_BL   = "bl";
    public const string TW_BL_RETRY = "bl_retry";
    /// <summary>
    /// 2*24*3600 = 172800. ReadCachedUids drops any cached uid whose stored stamp is this far or
    /// further behind the current TotemTools stamp.
    /// </summary>
    public const long EXPIRE_TIME = 2*24*3600;
    /// <summary>
    /// Separator between the five fields of one line in uids.cf. SaveCachedUids writes it and
    /// ReadCachedUids splits on it, so both must use the same value.
    /// </summary>
    private const string SEPARATOR_RESOURCE_ITEM = "###";

    private TotemUILabel m_label_network_state;
    private TotemUILabel m_lable_version;
    private Transform appStore_trans;
    private Transform login_trans;
    private Transform loading_trans;
    private Transform register_trans;
    private Transform bottom_trans;
    private Transform android_trans;
    private GameObject sound_res;
    private UISlider mSlider;
    private UIInput mNickNameInput;
    private TotemUILabel mNameInputTips;
    private TotemUILabel mBtnPlatfolrmLabel;
    private UIInput mInviteCodeInput;

    private LoginCallback m_callback;

    /// <summary>
    /// Servers parsed from the last successful server list reply. InitServerListInfo clears it
    /// before refilling, and it is the source for GetRecommendServer and InitCurServerBtn.
    /// </summary>
    private List<ServerListInfo> m_server_list = new List<ServerListInfo>();
    private ServerListInfo m_curServerListInfo = new ServerListInfo();
    /// <summary>
    /// Filled field by field from the version reply by InitVersionInfo, then handed to
    /// VersionManager by OnVersionChecked.
    /// </summary>
    private PNet.pNet.VersionInfo m_version_info = new PNet.pNet.VersionInfo();

    /// <summary>
    /// Set when the player accepts binding. OnGatewayServerConnected sends the bind request once
    /// and clears it.
    /// </summary>
    private bool m_need_bind     = false;
    /// <summary>
    /// True when the global login reply lists no accounts. PrepareShowLoadingScreen then shows the
    /// nickname registration page instead of loading straight into the game.
    /// </summary>
    private bool is_new_player   = false;

    /// <summary>
    /// Guards the once-only block in Update that shows the login UI after upgrade and config
    /// loading have both finished.
    /// </summary>
    private bool m_upgrade_finished = false;

    /// <summary>
    /// m_configloading keeps Update from starting StartConfigDownload more than once.
    /// m_configloaded is set at the end of that coroutine and lets the login step proceed.
    /// </summary>
    private bool m_configloading   = false;
    private bool m_configloaded    = false;
    /// <summary>
    /// Gate for all upgrade handling in Update. GameInit clears it and OnVersionChecked sets it
    /// unless a forced app upgrade is needed.
    /// </summary>
    private bool m_has_check_version= false;
    /// <summary>
    /// While set, Update counts waitTime up. After 3 seconds it hides the circle and shows the
    /// Android login button again, unless LD_loginCallback or LD_LoginCancle clears the flag first.
    /// </summary>
    private bool m_connect_Sdk=false;
    /// <summary>
    /// Set by OnGlobalLogin. LoginTip checks it after 20 seconds to decide whether the tap-to-start
    /// button must be re-enabled.
    /// </summary>
    private bool m_hasConnected = false;
    /// <summary>
    /// Return code of the last server list reply. Only the value 1 lets InitServerListInfo
    /// continue.
    /// </summary>
    private int  m_nHttpWeb_result= 0;
    private float waitTime=0;
    /// <summary>
    /// Retry counter. ServerListTimeOut shows it in brackets when it is above zero, and each new
    /// request phase resets it.
    /// </summary>
    private int ReconnectCount = 0;
    private bool m_checked_memory = false;
    /// <summary>
    /// True once the loading panel is shown. It changes how SetSliderValue fills and labels the
    /// progress bar, and it drives the automatic creep in Update.
    /// </summary>
    private bool isInLoadingScreen = false;
    private bool isNotifyShow     = false;
    /// <summary>
    /// Session key taken from the login or fast registration reply. OnGlobalLogin copies it into
    /// pNet.
    /// </summary>
    private string m_SessionKey=string.Empty;
    public GameObject BackString;
    private LoginNotifyScreen loginNotifyScreen;    
    /// <summary>
    /// Text that the ServerListTimeOut animation shows. Each request phase replaces it with that
    /// phase's message.
    /// </summary>
    private string LoadShowString = string.Empty;
	/// <summary>
	/// InitLoginUI falls back to fast registration while this is 0, whatever the stored login type
	/// is.
	/// </summary>
	private int m_bind_tips = 0;
	/// <summary>
	/// SetRegistString only goes on to SendLogin after a successful registration while this is
	/// true.
	/// </summary>
	private bool m_bStartLogin = false;
    /// <summary>
    /// Raw TW reply stored by SetTWUid. StartGame treats null as a timeout and otherwise hands it
    /// to InitTWInfo.
    /// </summary>
    private string m_sUid;
    /// <summary>
    /// Handle returned by CoroutineLite for the running connect timeout, so ShutDownTimeOut can
    /// stop it.
    /// </summary>
    private int m_ConnectTimeOutID = 0;

    /// <summary>
    /// Latest global login reply. It supplies the gateway and global server addresses, the account
    /// list for the popup, and the session data copied into pNet.
    /// </summary>
    private PNet.pNet.GlobalLoginResult m_global_login_result = new PNet.pNet.GlobalLoginResult();
    /// <summary>
    /// Cleared when the gateway login reports an empty player name, which makes
    /// PrepareShowLoadingScreen show the registration page.
    /// </summary>
    private bool is_nick_name_register = true;
    private bool Loaded = false;
    private USER_TYPE user_type = USER_TYPE.PP_USER;

    private TotemUILabel m_Name;
    private TotemUILabel m_Password;
    private TotemUILabel m_NameTips;
    private TotemUILabel m_PasswordTips;
    private Transform m_agree0;
    private Transform m_agree1;
    private Transform m_confirmTrans;
    private UISlicedSprite m_OkSprite;
    private bool m_bAgree0;
    private bool m_bAgree1;

    /// <summary>
    /// Registration page mode: -1 until InitLoginUI reads KOREA_LOGIN_TYPE, 0 binds an account, 1
    /// logs in, 2 fast-registers the device. LoginTip also leaves tap-to-start disabled while it is
    /// 1.
    /// </summary>
    private int LoginType = -1;
    private string m_LoginName = string.Empty;
    private string m_LoginPwd = string.Empty;
 
    /// <summary>
    /// One line of uids.cf. This nested type hides the global AccountInfo used by the login result,
    /// which is why SetTapToStartClickState must write global::AccountInfo to reach the other one.
    /// </summary>
    private struct AccountInfo {
        public string client_id;	//device id or facebook id
        public string userfrom;
        public string TW_uid;
        public string timestamp;
        public string bind_type;
    }
    /// <summary>
    /// Cached TW uids keyed by the client id that requested them. ReadCachedUids loads it and
    /// InitTWInfo adds to it.
    /// </summary>
    private Dictionary<string, AccountInfo> cached_uids = new Dictionary<string,AccountInfo>();
    /// <summary>
    /// Callback run by OnStartTimeOut once the delay given to StartConnectTimeOut has passed.
    /// </summary>
    public delegate void OnConnectTimeOut();

    enum USER_TYPE
    {
        LOCAL_USER = 0,
        PP_USER    = 1
    }

    bool IsDebugBuild { get { return Debug.isDebugBuild; } }
    /// <summary>
    /// Caches the child panels and widgets by hierarchy path and wires the tap and server list
    /// clicks. The paths must match the scene: a missing BackLabel or any other path whose result
    /// is dereferenced throws NullReferenceException here.
    /// </summary>
    private void Awake()
    {	
		BackString = transform.parent.FindChild("BackLabel").gameObject;
		BackString.SetActive(false);
        appStore_trans = transform.FindChild("AppStore");
        login_trans = transform.FindChild("Login");
        loading_trans = transform.FindChild("Loading");
        register_trans = transform.FindChild("Register");
        bottom_trans = transform.FindChild("Bottom");
        android_trans = transform.FindChild("Android");
        sound_res = GameObject.Find("SoundRes");
        mBtnPlatfolrmLabel = login_trans.FindChild("Buttons/btn_PPLogin/Label").GetComponent<TotemUILabel>();

        m_lable_version    = transform.FindChild("Top/Label_build_version").GetComponent<TotemUILabel>(); 
        mSlider            = bottom_trans.FindChild("Progress Bar").GetComponent<UISlider>();
        mNickNameInput     = register_trans.FindChild("InputContent/Input").GetComponent<UIInput>();
        mNameInputTips     = register_trans.FindChild("Text_Labels/Panel/Label_Tips").GetComponent<TotemUILabel>();
        mInviteCodeInput   = register_trans.FindChild("InputContent/Input_Code").GetComponent<UIInput>();

        // The test login button is wired only when a test login page is assigned, so builds
        // without that page skip it.
        if(pop_login_page!=null)
			UIEventListener.Get(pop_login_page.transform.FindChild("LoginScreen/Button").gameObject).onClick = OnBtnLoginClick;

        // The whole Login panel is the tap-to-start target. SetTapToStartClickState turns its
        // collider on and off to allow or block the tap.
        UIEventListener.Get(login_trans.gameObject).onClick = tap_to_start;
        UIEventListener.Get(login_trans.FindChild("RightBtn").gameObject).onClick = OnEnterServerListClick;
        // Looked up from the scene, so a value assigned in the inspector is replaced.
        m_AnnouncementPop = transform.parent.FindChild("Annoucement").gameObject;

        // fix the pixel of dice
        transform.Find("Register/InputContent/Btn_Dice").GetComponent<UISprite>().MakePixelPerfect();

        m_LoginStatus = LoginStatus.LS_NotBegin;
    }
	
    /// <summary>
    /// Sets the fixed texts of the login panel from text ids. Update calls it only after the game
    /// config bundle has loaded and the upgrade is done.
    /// </summary>
    private void InitScreenUI()
    {     
        mBtnPlatfolrmLabel.SetText(new TotemString(10000554));
		m_AccountClose.transform.FindChild("Label_Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000110,Color.white));
		m_AccountClose.transform.FindChild("Label_Des").GetComponent<TotemUILabel>().SetText(new TotemString(10000347,Color.white));
        login_trans.FindChild("RightBtn/Label_1").GetComponent<TotemUILabel>().SetText(new TotemString(10000556));	
		login_trans.FindChild("LeftBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001351));
    }

    /// <summary>
    /// Music stops whenever the screen is disabled. OnEnable turns it back on only if the
    /// preference allows.
    /// </summary>
    void OnDisable()
    {
        SetBackgroundMusic(false);
    }

    /// <summary>
    /// Each enable resets the panels and flags and restarts the whole flow from the version request
    /// through Init.
    /// </summary>
    void OnEnable()
    {     
        // Lets BehaviourMgr add time pieces automatically while this screen runs.
        BehaviourMgr.Instance.AutoAddTimePieces = true;  
        bottom_trans.gameObject.SetActive(false);
        loading_trans.gameObject.SetActive(false);
        register_trans.gameObject.SetActive(false);
        
        isInLoadingScreen = false;
 
        SetBottomLabelTipsText(new TotemString(GlobalDef.ID_INITIALIZING, Color.white));
        // only enable back and top at the beginning
        transform.FindChild("Background_1").gameObject.SetActive(true);
        transform.FindChild("Top").gameObject.SetActive(true);

        // Preferences must be read before they are applied, because the music choice below depends
        // on OpenMusic from the saved data.
        PlayerPreferences.Instance.ReadData();
        PlayerPreferences.Instance.ApplySetting();
        string log_content = "[CTX]--------- PlayerPreferences.Instance.OpenMusic: " + PlayerPreferences.Instance.OpenMusic;
        HLog.LogError(log_content);
        if(DetectLeaks.Instance != null) DetectLeaks.Instance.AddString(log_content);
        // Only the value 1 turns music on. Any other value, including an unset one, leaves it off.
        if (PlayerPreferences.Instance.OpenMusic == 1)
        {            
            SetBackgroundMusic(true);
        }
        else
        {            
            SetBackgroundMusic(false);
        }
        
        // Tap-to-start stays disabled until a global login reply or the LoginTip timeout enables
        // it.
        SetTapToStartClickState(false);		
        login_trans.gameObject.SetActive(true);
        uiAttachment.Instance.SetLoadingCirleActive(true);
        // The notify screen is looked up under PopScreen/LoginNotifScreen. If either is missing it
        // stays null, and the uses of it in this class check for null.
        GameObject screen = GameObject.Find("PopScreen");
        if (screen != null)
        {
            Transform loginnotifscreen = screen.transform.Find("LoginNotifScreen");
            if (loginnotifscreen != null)
            {
                loginNotifyScreen = loginnotifscreen.GetComponent<LoginNotifyScreen>();
            }
        }
       
		StartCoroutine(Init());
    }

    /// <summary>
    /// Lets other code re-run the version check and upgrade pipeline without disabling the screen.
    /// </summary>
    public void CheckResourceVersion()
    {
        StartCoroutine(Init());
    }
	
    /// <summary>
    /// Turns the SoundRes/BackgroundMusic object on or off. The clip is played again only when
    /// switching on, and missing objects are only logged.
    /// </summary>
    void SetBackgroundMusic(bool on)
    {
        string log_content = "[CTX]--------- SetBackgroundMusic  on: " + on;
        HLog.LogError(log_content);
        if (DetectLeaks.Instance != null) DetectLeaks.Instance.AddString(log_content);
        if (sound_res != null)
        {
            Transform background_music_trans = sound_res.transform.Find("BackgroundMusic");
            if (background_music_trans != null)
            {
                background_music_trans.gameObject.SetActive(on);
                if (on)
                {
                    AudioSource clip = background_music_trans.GetComponent<AudioSource>();
					if(null!= clip){
						clip.Play();
					}
                }
            }
            else
            {
                HLog.LogError("[CTX]--------- background_music_trans is null!");
            }
        }
        else
        {
            HLog.LogError("[CTX]--------- sound_res is null!");
        }		
    }

    /// <summary>
    /// Runs the version request, waits for it, parses the reply and schedules CheckVersion. Any
    /// failure ends the coroutine, either through OnTimeOut or after InitVersionInfo has already
    /// reported the failure.
    /// </summary>
    private IEnumerator Init()
    {
        LoadShowString    = GlobalDef.ConfigShow;
        ReconnectCount    = 0;
        
        // Started by name so that StopServerListTimeOut can stop it with
        // StopCoroutine("ServerListTimeOut").
        StartCoroutine("ServerListTimeOut");
        // GameInit runs before the request so that m_has_check_version is false and Update stays
        // idle until the new version info is applied.
        GameInit();
        
        // first to get version
        BeginRequestHttpWebVersionInfo();
        // Polls every 2 seconds. SetVersionString or OnVersionTimeout sets the flag, so the loop
        // ends on success as well as on failure.
        while (!m_bHttpSet)
        {
            yield return new WaitForSeconds(2.0f);
        }
        // OnVersionTimeout stores null here, and an empty reply is treated the same way. Both end
        // the login with a VersionInfo timeout.
        if(m_VersionString == null || m_VersionString.Length <= 0)
        {
            if(DetectLeaks.Instance != null) DetectLeaks.Instance.AddString("m_VersionString null");
            OnTimeOut(LoginTimeOutEnum.VersionInfo);  
            yield break;
        }
        bool getVer = InitVersionInfo(m_VersionString);
        if (!getVer)
        {   
            yield break;
        }
        
        // CheckVersion is scheduled only when the app version, resource URL and resource version
        // are all set.
        if(string.Empty != m_version_info.app_version && 
			string.Empty != m_version_info.resource_url && 
				string.Empty != m_version_info.resource_version)
        {
            StartCoroutine(GetVersionInfo(0.5f));
        }
    }

    /// <summary>
    /// Asks the current Android activity to run GetAvailMemory. Without a current activity it does
    /// nothing.
    /// </summary>
    private void Check_Memory()
    {
        if( uiAttachment.Instance.CurrentActivity != null )
            uiAttachment.Instance.CurrentActivity.Call("GetAvailMemory");
    }

    /// <summary>
    /// Waits delay_time seconds before CheckVersion. Init uses 0.5 seconds.
    /// </summary>
    private IEnumerator GetVersionInfo(float delay_time)
    {
        yield return new WaitForSeconds(delay_time);
        CheckVersion();
    }

    /// <summary>
    /// Initialises the resource, compound, upgrade and tutorial managers and resets the network and
    /// version flags before each version check.
    /// </summary>
    private void GameInit() 
    { 
        PlayerPreferences.Instance.LimitTextureByDevice();
        ResourceScript.Instance.Init();
        CompoundMgr.Instance.Init();
      
        OnlineUpgradeManager.Instance.Init();
        CommonTutorialMgr.instance.Init();
        uiAttachment.Instance.IsSetUserIdAndSession = false;
        NetEventManager.Instance.IsUseUnityNetwork = false;
       
        NetEventManager.Instance.IsLocal = false;
        m_upgrade_finished           = false;
        m_has_check_version          = false;   
    }

    /// <summary>
    /// Picks the current server. The saved server is kept only if the new list contains its id,
    /// taking the list's entry when domain, status, port or tag differ; otherwise the recommended
    /// server is used. Example: saved id 5 with the list holding id 5 on a new port gives the list
    /// entry, while saved id 9 missing from the list gives GetRecommendServer.
    /// </summary>
    public void InitCurServerBtn()
    {
        ServerListInfo src = uiAttachment.Instance.GetCurServerInfo();
        if (src.server_id == 0)
        {
            src = GetRecommendServer();
        }
        else
        {
            // Stays true only when no list entry has the saved server id, which sends the code to
            // the recommended server.
            bool sameServerId = true;
            foreach (ServerListInfo dst in m_server_list)
            {
                if (dst.server_id == src.server_id)
                {
                    sameServerId = false;
                    if (dst.server_domain != src.server_domain || 
                        dst.status != src.status || 
                        dst.server_port != src.server_port || 
                        dst.tag != src.tag)
                    {
                        //fill value from current server info
                        src = dst;
                    }
                }
            }

            if (sameServerId)
            {
                src = GetRecommendServer();
            }
        }
        // Storing the choice here makes it the server that ConnectGlobalServer, ComposeLoginURL
        // and tap_to_start read.
        uiAttachment.Instance.CurServerInfo = src;
        GameObject rightBtn = login_trans.FindChild("RightBtn").gameObject;
        if (null != rightBtn)
        {
            m_ServertList.GetComponent<ServerListScreen>().SetServerStatusUI(rightBtn, src.status);
        }
        // An empty server name shows the fixed text "Default" on the button instead.
        if (string.Empty != src.server_name)
        {
            login_trans.FindChild("RightBtn/Label_0").GetComponent<TotemUILabel>().SetText(new TotemString(src.server_name));
        }
        else
        {
            login_trans.FindChild("RightBtn/Label_0").GetComponent<TotemUILabel>().SetText(new TotemString("Default"));
        }
    }

    /// <summary>
    /// Redraws the server button from the stored current server without checking it against the
    /// list, then reconnects to the global server with it. An id of 0 falls back to the recommended
    /// server.
    /// </summary>
    public void RefreshCurServerBtn()
    {
        ServerListInfo src = uiAttachment.Instance.CurServerInfo;
        if (src.server_id == 0)
        {
            src = GetRecommendServer();
        }
        GameObject rightBtn = login_trans.FindChild("RightBtn").gameObject;
        if (null != rightBtn)
        {
            m_ServertList.GetComponent<ServerListScreen>().SetServerStatusUI(rightBtn, src.status);
        }
        if (string.Empty != src.server_name)
        {
            login_trans.FindChild("RightBtn/Label_0").GetComponent<TotemUILabel>().SetText(new TotemString(src.server_name));
        }
        else
        {
            login_trans.FindChild("RightBtn/Label_0").GetComponent<TotemUILabel>().SetText(new TotemString("Default"));
        }
        ConnectGlobalServer();
    }
	
	/// <summary>
	/// Starts analytics on iPhone and Android, records the tip label's starting position and resets
	/// the progress bar before the version label is shown.
	/// </summary>
	void Start () {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            TalkingDataWrapper.StartTalkingData();
            TalkingDataController.OnStart("YOUR_TALKINGDATA_APP_ID", "PRIRONOR");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            TalkingDataController.OnStart("YOUR_TALKINGDATA_APP_ID", "PRIRONOR");
        }
        // OnInputClick and OnCodeInputClick move the tip label back here after its tween has moved
        // it.
        cachedPostion = mNameInputTips.transform.localPosition;
        ResetSliderValue();
        ShowVersionInfo();
	}
	
    /// <summary>
    /// Shows the BuildInfo text on the version label in debug and release builds alike, if the
    /// label exists.
    /// </summary>
    void ShowVersionInfo()
    {
        if (Debug.isDebugBuild)
        {
            if (m_lable_version != null)
            {
                m_lable_version.SetText(new TotemString(BuildInfo.GetBuildInfo()));
            }
        }
        else
        {
            if (m_lable_version != null)
            {
                m_lable_version.SetText(new TotemString(BuildInfo.GetBuildInfo()));
            }    
        }
    }

    /// <summary>
    /// Linear search of the last global login reply for an account with this user id.
    /// </summary>
    bool ContainsCachedUID(int uid)
    {
        for (int i = 0; i < m_global_login_result.accountInfos.Count; i++)
        {
            if (uid.Equals(m_global_login_result.accountInfos[i].user_id))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Handles the global login reply. It marks a new player when no accounts come back, stops the
    /// waiting animation, chooses the player id, copies account and session data into pNet and
    /// shows the announcement popup.
    /// </summary>
    public void OnGlobalLogin(PNet.pNet.GlobalLoginResult login_result)
    {
        m_hasConnected = true;
        if (login_result.accountInfos.Count == 0)
        {
            is_new_player = true;
        }
        else
        {
            is_new_player = false;
        }
        HLog.LogWarning("Start Screen onGlobalLogin from type " + login_result.from_type + ", count = " + login_result.accountInfos.Count);
        StopServerListTimeOut();
        m_global_login_result = login_result;
        
        if (login_result.accountInfos.Count > 0)
        {
            // -1 means no account was chosen before. OnSelectUserID writes this key when the
            // player picks an account.
            int cached_uid = PlayerPrefs.GetInt("GAME_SERVER_USER_ID", -1);

            // The cached id is used only if the reply still contains it. Example: cached 42 with
            // accounts 10 and 42 gives 42; cached 42 with only 10 gives 10.
            if (cached_uid == -1)
            {
                PNet.pNet.Instance.GetLocalPlayer().SetPlayerId(login_result.accountInfos[0].user_id);
            }
            else
            {
                if (ContainsCachedUID(cached_uid))
                {
                    PNet.pNet.Instance.GetLocalPlayer().SetPlayerId(cached_uid);
                }
                else
                {
                    PNet.pNet.Instance.GetLocalPlayer().SetPlayerId(login_result.accountInfos[0].user_id);
                }
            }
        }
        else
        {
            // With no accounts the id is 0, and the registration page will follow through
            // PrepareShowLoadingScreen.
            PNet.pNet.Instance.GetLocalPlayer().SetPlayerId(0);
        }

        PNet.pNet.Instance.UserAccount = m_global_login_result.account;
        PNet.pNet.Instance.UserSession = m_global_login_result.user_session;
        PNet.pNet.Instance.LoginFromType = m_global_login_result.from_type;
        PNet.pNet.Instance.GameName = GlobalDef.GameName;
		PNet.pNet.Instance.SessionKey = m_SessionKey;
        m_AndroidAnnouncementPop.SetActive(true);
        m_AndroidAnnouncementPop.SendMessage("ShowAnnouncePop", SendMessageOptions.DontRequireReceiver);        
        // Tap-to-start stays disabled while the announcement is up.
        SetTapToStartClickState(false);
    }

    public void OnAccountBind(int result)
    {
    }

    /// <summary>
    /// Shows the bind dialog on top of the login page and wires its Yes and No buttons. If either
    /// object is unassigned it only logs a warning.
    /// </summary>
    private void ShowAccountBindDialog()
    {
        if (null != account_bind_dialog && null != pop_login_page)
        {   
            // enable our dialog
            account_bind_dialog.SetActiveRecursively(true);

            // bring the login page foreground
            pop_login_page.SetActive(true);
            
            Transform trans = account_bind_dialog.transform;
            UIEventListener.Get(trans.FindChild("ButtonNo").gameObject).onClick = OnAccountBindNoClick;
            UIEventListener.Get(trans.FindChild("ButtonYes").gameObject).onClick = OnAccountBindYesClick;
        }
        else
        {
            HLog.LogWarning("StartScreen ShowAccountBindDialog, dialog or pop camera is not assigned");
        }
    }

    /// <summary>
    /// Both answers connect to the gateway. Yes also sets m_need_bind, so OnGatewayServerConnected
    /// sends the bind request.
    /// </summary>
    private void OnAccountBindYesClick(GameObject obj)
    {     
        ConnectGameServer();
        m_need_bind = true;
        account_bind_dialog.SetActiveRecursively(false);
    }

    private void OnAccountBindNoClick(GameObject obj)
    {
        HLog.LogWarning("---------------- StartScreen OnAccountBindNoClick");
        ConnectGameServer();
    }

    /// <summary>
    /// Sets the global game and chat server addresses from the login reply before connecting to the
    /// gateway, so they are in place when the gateway session proceeds.
    /// </summary>
    private void ConnectGameServer()
    {
        HLog.LogWarning("StartScreen ConnectGameServer, gateway server " + m_global_login_result.gateway_server_domain + ":" + m_global_login_result.gateway_server_port);
        HLog.LogWarning("StartScreen ConnectGameServer, Global game server " + m_global_login_result.global_game_server_domain + ":" + m_global_login_result.global_game_server_port);
        HLog.LogWarning("StartScreen ConnectGameServer, Global chat server " + m_global_login_result.global_chat_server_domain + ":" + m_global_login_result.global_chat_server_port);
        PNet.pNet.Instance.SetGlobalGameServerAddress(m_global_login_result.global_game_server_domain, 
            m_global_login_result.global_game_server_port);
        PNet.pNet.Instance.SetGlobalChatServerAddress(m_global_login_result.global_chat_server_domain, 
            m_global_login_result.global_chat_server_port);
        PNet.pNet.Instance.ConnectToGatewayServer(m_global_login_result.gateway_server_domain,(int)m_global_login_result.gateway_server_port);      
    }

    /// <summary>
    /// Sends the pending bind request at most once per Yes answer, then clears the flag.
    /// </summary>
    public void OnGatewayServerConnected()
    {
        if (m_need_bind)
        {
            PNet.pNet.Instance.SendAccountBindRequest(m_global_login_result.account, PNet.LOGIN_FROM_TYPE.LFT_TEST_USER);
            m_need_bind = false;
        }
    }

    /// <summary>
    /// Called after the gateway login. An empty player name means no nickname yet, which routes
    /// PrepareShowLoadingScreen to the registration page.
    /// </summary>
    public void OnGatewayServerLogin()
    {
        StopServerListTimeOut();
        
        HLog.Log("4444 : nick name string value is " + PNet.pNet.Instance.GetLocalPlayer().GetPlayerName());
        if (PNet.pNet.Instance.GetLocalPlayer().GetPlayerName() == string.Empty)
        {
            is_nick_name_register = false;
        }
        if (pop_login_page != null)
        {
            pop_login_page.SetActive(false);
        }
        
    }

    /// <summary>
    /// Hides the Android login panel and starts the server list request.
    /// </summary>
    private void OnAndroidLoginClick(GameObject go)
    {
        android_trans.gameObject.SetActive(false);
        StartCoroutine(BeginGetServerList());        
    }

    /// <summary>
    /// Hands the current parsed list to the server list screen before showing it, so it always
    /// shows the latest reply.
    /// </summary>
    private void OnEnterServerListClick(GameObject go)
    {
        if (null != m_ServertList)
        {
			HLog.Log("~~~  start  server list ~~~~");
            m_ServertList.transform.GetComponent<ServerListScreen>().SetServertInfoList(m_server_list);
            m_ServertList.SetActive(true);
        }
    }

    private void OnAppStoreLoginClick(GameObject go)
    {
        appStore_trans.gameObject.SetActive(false);        
        StartCoroutine(BeginGetServerList());
    }

    /// <summary>
    /// Starts Facebook login and shows the loading circle. The result arrives through other
    /// callbacks.
    /// </summary>
    private void OnFacebookLoginClick(GameObject go)
    {
        FacebookWrapper.FBLogin ();
        SetLoadingCirleActive(true);
    }

    /// <summary>
    /// Starts Google sign-in. bChange is true when an app store login id has been saved before, and
    /// it is passed on to GoogleSignin.
    /// </summary>
    private void OnGoogleLoginClick(GameObject go)
    {
        m_LoginStatus = LoginStatus.LS_BeginGetAccoount;
        appStore_trans.gameObject.SetActive(false);
		bool bChange = false;
		if(PlayerPrefs.HasKey("KEY_APPSTORE_USER_ID"))
		{
			bChange = true;
		}
		GoogleSignin.OnGoogleSignin(bChange);
        SetLoadingCirleActive(true);
        SetAndroidBtnActive(false);
       
    }

    /// <summary>
    /// Called with the Google account id. A non-empty id is saved as a Google login before the
    /// server list is fetched; an empty or null id is only logged.
    /// </summary>
    private void OnGoogleAndroidLoginCallBack(string OpenId)
    {
        SetLoadingCirleActive(false);
        if (OpenId != null && OpenId.Length > 0)
        {
            string content = string.Format("Google Sign In Success ,Id:{0}", OpenId);
            HLog.LogError(content);
            if (DetectLeaks.Instance != null) DetectLeaks.Instance.AddString(content);

            UserLoginInfo _user;
            _user = new UserLoginInfo();
            _user.login_id = OpenId;
            _user.type = (int)(LOGIN_FROM_TYPE.LFT_GOOGLE_USER);
            SetAppStoreLoginUserInfo(_user);
            SetAppStoreBtnActive(false);
            SetPPLoginBtnActive(false);
            m_LoginStatus = LoginStatus.LS_GetServerList;
            StartCoroutine(BeginGetServerList());
            SetAndroidBtnActive(false);
        }
        else
        {
            string content = "Wrong Google Sign In Id";
            HLog.LogError(content);
            if (DetectLeaks.Instance != null) DetectLeaks.Instance.AddString(content);
        }
    }

    /// <summary>
    /// Turns the error argument into an index into ConnectResultStrings and shows that text. Index
    /// 0 is the default: a value that does not parse, 0, a negative value, or one at or past the
    /// array length keeps it. Example: "3" with a 10-entry array shows entry 3.
    /// </summary>
    private void OnGoogleSignInPlayServicesError(string arg)
    {
        SetLoadingCirleActive(false);
        SetAndroidBtnActive(true);
        HLog.LogError("GooglePlayServices Error");
        int signInState;
        bool converted = int.TryParse(arg, out signInState);
        string msg = GameConf.Instance.GetRandomTextByID(GlobalDef.ConnectResultStrings[0]);
        if (signInState > 0 && signInState < GlobalDef.ConnectResultStrings.Length)
        {
            msg = GameConf.Instance.GetRandomTextByID(GlobalDef.ConnectResultStrings[signInState]);
        }
        MessageDialog.Instance.Show(msg);
    }

    /// <summary>
    /// Same mapping as the Play Services error handler: only parsed values from 1 to Length-1 pick
    /// their own message, and all others show entry 0.
    /// </summary>
    private void OnGoogleSignInError(string arg)
    {
        
        SetLoadingCirleActive(false);
        SetAndroidBtnActive(true);
		int signInState;
		bool converted = int.TryParse(arg,out signInState);
        string msg = GameConf.Instance.GetRandomTextByID(GlobalDef.ConnectResultStrings[0]);
        if (signInState > 0 && signInState < GlobalDef.ConnectResultStrings.Length)
        {
            msg = GameConf.Instance.GetRandomTextByID(GlobalDef.ConnectResultStrings[signInState]);
        }
        MessageDialog.Instance.Show(msg);
    }

    /// <summary>
    /// Hides the app store panel and hands login to the Weibo wrapper. SetOpenID, SetToken, SetType
    /// and SetExpiration take the results.
    /// </summary>
    private void OnSinaLoginClick(GameObject go)
    {
        appStore_trans.gameObject.SetActive(false);
        WBWrapper.WBLogin();
    }

    private void OnTencentLoginClick(GameObject go)
    {
        appStore_trans.gameObject.SetActive(false);        
		WBWrapper.QQLogin();
    }    
 
    //---------------- get login server info ---------------------- 
    string TWUID_URL = string.Empty;

    // server list string
    string m_ServerListString  = string.Empty;

    /// <summary>
    /// Builds the version URL by appending the numeric GOOGLE_PLAY type straight onto
    /// CheckVersionURL, then adding client_version. CheckVersionURL must therefore end with a
    /// parameter waiting for that number.
    /// </summary>
    void BeginRequestHttpWebVersionInfo()
    {
        string _url = string.Empty;
        _url = GlobalDef.CheckVersionURL;
        //add os_type as the end of webservice's url
        _url += (int)FROM_TYPE.GOOGLE_PLAY;
        _url = string.Format("{0}&client_version={1}", _url, GlobalDef.GameVersion);
        HLog.LogError("GetVersionString:" + _url);
        if (DetectLeaks.Instance != null) DetectLeaks.Instance.AddString("GetVersionString:" + _url);
        // The flag is cleared before the request so that Init's polling loop waits for this reply
        // and not an older one.
        m_bHttpSet   = false;
        TWUID_URL    = _url;  

        LoadShowString    = GlobalDef.VersionShow;
        ReconnectCount    = 0;
        
        // 10-second timeout with a single attempt. SetVersionString gets the body and
        // OnVersionTimeout gets the error text.
        BeginRequestUrl(TWUID_URL, SetVersionString, OnVersionTimeout,10f,1);
    }

    // coroutine for BeginRequestUrl
    IEnumerator BeginRequestUrlInner(RequestData data)
    {
        string _connectChar = "?";
        if(data.innerurl.Contains(_connectChar)){_connectChar = "&";}

        // A tick parameter with the current DateTime ticks makes every request URL unique. "?" is
        // used unless the URL already contains one, in which case "&" is used.
        string url = string.Format("{0}{1}tick={2}",data.innerurl,_connectChar,DateTime.Now.Ticks);
        WWW www= new WWW(url);

        float begintime = Time.realtimeSinceStartup;
        // Yielding a plain number waits one frame in Unity, and the yield inside the loop does the
        // same, so isDone is checked once per frame.
        yield return 1;
        while(www.isDone==false)
        {
            float now = Time.realtimeSinceStartup;
            if((now-begintime)>=data.TimeOutSecond)
            {//timeout
                if(data.ReconnectTime>1)
                {//reconnect
                    data.ReconnectTime--;
                    ReconnectCount ++;
                    // The retry is started by name with the same RequestData object, so the
                    // decremented ReconnectTime carries over to the next attempt.
                    StartCoroutine("BeginRequestUrlInner",data);
                }
                else
                {
                    data.tocb("final time out");
                }                
                www.Dispose();
                www = null;
                yield break;
            }
            yield return 3;
        }

        // Success is isDone with no error and passes the body text. A transport error passes its
        // message to the timeout callback instead.
        if(www.isDone && www.error == null)
        {
            data.rdcb(www.text);
        }
        else if(www.error!=null)
        {
            data.tocb(www.error);
        }
        else
        {
            data.tocb("unknown error");
        }
    }

    /// <summary>
    /// Holds one request's URL, callbacks, timeout and remaining attempts. The same object is
    /// reused across retries.
    /// </summary>
    class RequestData
    {
        public string innerurl;
        public ReadData rdcb;
        public OnWebTimeOut tocb;
        public float TimeOutSecond;
        public int ReconnectTime;
        public RequestData()
        {
            
        }
    }
    //Generic web query function. default to 5 sec time out and 1 retry
    void BeginRequestUrl(string url,ReadData readcallback,OnWebTimeOut tocallback,float timeOutTime,int ReconnectTime)
    {
        if(null != DetectLeaks.Instance)
        {
            DetectLeaks.Instance.AddString("  BeginRequestUrl  : "+url+"     timeOutTime : "+timeOutTime+"    ReconnectTime "+ReconnectTime);
        }
        RequestData data = new RequestData();
        data.innerurl = url;
        data.rdcb = readcallback;
        data.tocb = tocallback;
        if(timeOutTime<=1.0f){timeOutTime=5.0f;}
        data.TimeOutSecond = timeOutTime;
        if(ReconnectTime<1){ReconnectTime = 1;}
        data.ReconnectTime = ReconnectTime;
        StartCoroutine("BeginRequestUrlInner",data);
    }

    /// <summary>
    /// Shared completion flag. Each request clears it and its success and timeout callbacks set it,
    /// so requests must run one at a time for the polling loops to read the right reply.
    /// </summary>
    bool m_bHttpSet {get;set;}
    string m_VersionString = string.Empty;
    delegate void ReadData(string _str);
    void SetVersionString(string _str)
    {
        m_VersionString = _str;
        m_bHttpSet = true;
    }
    string TimeOutString = string.Empty;
    delegate void OnWebTimeOut(string _str);
    /// <summary>
    /// A null version string is how Init tells a timeout from a reply. TimeOutString keeps the
    /// error for OnTimeOut's log.
    /// </summary>
    void OnVersionTimeout(string _str)
    {
        TimeOutString = _str;
        m_VersionString = null;
        m_bHttpSet      = true;
    }
    /// <summary>
    /// Parses the version JSON into m_version_info. A present return_code other than 1 reports a
    /// VersionInfo timeout and returns false; a missing one is accepted. int.Parse throws on a
    /// non-numeric code. Fields are copied only when present, and a null md5 becomes empty.
    /// </summary>
    bool InitVersionInfo(string strContent)
    {
        if(DetectLeaks.Instance != null) DetectLeaks.Instance.AddString("VersionString:" + strContent);
        JSONObject jsonConent = new JSONObject(strContent);
        JSONObject jsonCode = jsonConent.GetField(RETURN_CODE);
        if (null != jsonCode)
        {
            int code = int.Parse(jsonCode.str);            
            HLog.LogWarning("  return_code : " + code);

            if (code != 1)
            {
                OnTimeOut(LoginTimeOutEnum.VersionInfo);
                return false;
            }
        }

        JSONObject jsonReturnMsg = jsonConent.GetField(RETURN_MSG);

        string strMsg = string.Empty;
        if (null != jsonReturnMsg && null != jsonReturnMsg.str)
        {
            strMsg = jsonReturnMsg.str;
        }
        JSONObject jsonAppVersion = jsonConent.GetField(APP_VERSION);
        if (null != jsonAppVersion && null != jsonAppVersion.str)
        {
            m_version_info.app_version = jsonAppVersion.str;
        }

        JSONObject jsonResourceVersion = jsonConent.GetField(RESOURCE_VERSION);
        if (null != jsonResourceVersion && null != jsonResourceVersion.str)
        {
            m_version_info.resource_version = jsonResourceVersion.str;
        }

        JSONObject jsonResourcePath = jsonConent.GetField(RESOURCE_PATH);
        if (null != jsonResourcePath && null != jsonResourcePath.str)
        {
            m_version_info.resource_url = jsonResourcePath.str;
        }
        JSONObject jsonMaintreeMd5 = jsonConent.GetField(MD5_MAINTREE);
        if(null != jsonMaintreeMd5 && null != jsonMaintreeMd5.str)
        {
            m_version_info.md5_maintree = jsonMaintreeMd5.str;
        }
        if(null == m_version_info.md5_maintree)
        {
            m_version_info.md5_maintree = String.Empty;
        }
        string strLog = "  strMsg : " + strMsg +
                        "  app_version : " + m_version_info.app_version + 
                        "  resource_version : " + m_version_info.resource_version + 
                        "  resource_url : " + m_version_info.resource_url+",maintree md5:"+m_version_info.md5_maintree;
        HLog.LogWarning(strLog);
        return true;
    }
    //server list
    void BeginRequestHttpWebServerList()
    {
        string url = GlobalDef.ServerListURL;        
        int partner_id = 17;
        int timestamp  = PNet.pNet.Instance.GetCurrentGatewayTime();
        string key     = GameConf.Instance.m_ConfClientParamTemplate.m_ConfClientParam[0].value;
        string orgString = partner_id.ToString() + timestamp + key;
        string keyMD5  = PNet.Tools.ComputeMD5Str(orgString).ToLower();
        string tempUrl = url;
        url = tempUrl + PARTNER_ID + "="+ partner_id + "&" + TIMESTAMP + "=" + timestamp + "&" + SIGN + "="+keyMD5+"&"+VERSION + "="+ GlobalDef.GameVersion;  
        
        HLog.LogWarning("  strURL : " + url + 
            " keyMD5 : " + keyMD5 +"  nPartner : " + partner_id +"   timestamp : " + timestamp);

        TWUID_URL      = url;
        LoadShowString = GlobalDef.ServerListShow;
        ReconnectCount = 0;

        BeginRequestUrl(TWUID_URL,SetServerListString,OnServerListTimeOut,10f,1);
    }	
    /// <summary>
    /// Parses the server list JSON. A return_code other than 1 gives a ServerList timeout. A
    /// missing or zero total_row gives ServerListEmpty. A missing or non-array server_info is only
    /// logged and still returns true, leaving m_server_list unchanged.
    /// </summary>
    bool InitServerListInfo(string strContent)
    {
        string strMsg     = string.Empty;
        int    nTotalRow  = 0;
        JSONObject jsonConent = new JSONObject(strContent);        

        JSONObject jsonCode = jsonConent.GetField(RETURN_CODE);
        if (null != jsonCode)
        {
            m_nHttpWeb_result = int.Parse(jsonCode.str);            
            if (m_nHttpWeb_result != 1)
            {
                OnTimeOut(LoginTimeOutEnum.ServerList);
                PNet.pNet.Instance.SendLogExceptionMsg("InitServerListInfo failed");
                return false;    
            }          
            
        }

        JSONObject jsonReturnMsg = jsonConent.GetField(RETURN_MSG);
        if (null != jsonReturnMsg)
        {
            strMsg = jsonReturnMsg.str;            
        }

        JSONObject jsonTotalRow = jsonConent.GetField(TOTAL_ROW);
        if (null != jsonTotalRow)
        {
            nTotalRow = int.Parse(jsonTotalRow.str);            
        }
        HLog.LogWarning("  return_code : " + m_nHttpWeb_result + "  return_msg : " + strMsg +  "  total_row : " + nTotalRow);
        if (nTotalRow == 0)
        {
            OnTimeOut(LoginTimeOutEnum.ServerListEmpty);
            PNet.pNet.Instance.SendLogExceptionMsg("InitServerListInfo failed");
            return false;
        }

        JSONObject jsonServerInfo = jsonConent.GetField(SERVER_INFO);
        if (null != jsonServerInfo)
        {
            if (jsonServerInfo.type == JSONObject.Type.ARRAY)
            {
                // The list is cleared only once a server_info array is known to exist, so a bad
                // reply keeps the previous servers.
                m_server_list.Clear();
                foreach(JSONObject _json in jsonServerInfo.list)
                {
                    // Entries without a key/value list are skipped. For the others, keys[i] names
                    // the value in list[i].
                    if(null == _json.list) continue;
                    ServerListInfo info = new ServerListInfo();
                    for (int i = 0; i < _json.list.Count; i++)
                    {
                        string key = (string)_json.keys[i];
                        JSONObject json = (JSONObject)_json.list[i];
                        HLog.LogWarning("  key : " + key + "  value : " + json.str);

                        if ("server_id" == key)
                        {
                            // The server_id test stands alone, so the else-if chain below is still
                            // checked for the same key. No other branch matches "server_id", so
                            // the result is unchanged.
                            info.server_id = int.Parse(json.str);
                        }
                        if ("server_name" == key)
                        {
                            // Names and descriptions come escaped and are converted through
                            // UnicodeToString before display.
                            string strServerName = uiAttachment.Instance.UnicodeToString(json.str);
                            HLog.LogWarning("  name " + strServerName);
                            info.server_name = strServerName;
                        }
                        else if ("server_domain" == key)
                        {
                            info.server_domain = json.str;                           
                        }
                        else if ("server_port" == key)
                        {
                            info.server_port = int.Parse(json.str);                            
                        }
                        else if ("server_tag" == key)
                        {
                            info.tag = int.Parse(json.str);
                        }
                        else if ("server_state" == key)
                        {
                            info.status = int.Parse(json.str);
                        }
                        else if ("server_desc" == key)
                        {
                            string strDes = uiAttachment.Instance.UnicodeToString(json.str);
                            info.server_desc = strDes;                                                    
                        } 
                    }
                    m_server_list.Add(info);
                }                
            }
            else
            {
                HLog.LogError(" HttpWebResponse info is error !");
            }
        }
        else
        {
            HLog.LogError(" HttpWebResponse info is error !");
        }
         return true;
    }
    /// <summary>
    /// Builds the TW login URL and requests it with a 10-second timeout. SetTWUid stores the reply;
    /// a timeout goes to OnServerListTimeOut.
    /// </summary>
    void BeginRequestTWuid()
    {
        ComposeLoginURL();
        BeginRequestUrl(TWUID_URL,SetTWUid,OnServerListTimeOut,10f,1);
    }

    /// <summary>
    /// Sends the same TW request through HttpWebAsynchronousResponseUtility without timeout
    /// handling. ResetTWUid only logs the reply and clears the callback.
    /// </summary>
    void RequestTWuidWithoutTimeout()
    {
        ComposeLoginURL();
        HttpWebAsynchronousResponseUtility.BeginRequestHttpWebInfo(TWUID_URL, ResetTWUid, null, null);
    }

    /// <summary>
    /// Builds the TW login URL on client parameter 13. A device user is turned into a
    /// device-password user keyed by the device id and saved. The query carries the login id, user
    /// source, game, system, IP, server and time, plus a validate MD5.
    /// </summary>
    void ComposeLoginURL()
    {
        string url = GameConf.Instance.m_ConfClientParamTemplate.m_ConfClientParam[13].value;

        TWUID_URL = string.Empty;

        UserLoginInfo Info = GetAppStoreLoginUserInfo();

        if (Info.type == (int)LOGIN_FROM_TYPE.LFT_DEVICE_USER)
        {
            Info.type = (int)LOGIN_FROM_TYPE.LFT_DEVICE_USER_PASSWORD;
            Info.login_id = SystemInfo.deviceUniqueIdentifier;
            Info.type = (int)LOGIN_FROM_TYPE.LFT_DEVICE_USER_PASSWORD;
            SetAppStoreLoginUserInfo(Info);
        }
        StringBuilder parameters = new StringBuilder("?");        
        parameters.Append(TW_USERNAME + "=" + Info.login_id);
        parameters.Append("&" + TW_PASSWORD + "=");   //no more password

        // Source code sent to TW. Device, device-password, PP and KOREA users map to USER_DEVICE;
        // Facebook and Google map to their own codes; any other type stays UNKNOWN.
        uiAttachment.TW_USER_FROM userfrom = uiAttachment.TW_USER_FROM.UNKNOWN;
        switch (Info.type)
        {
            case (int)LOGIN_FROM_TYPE.LFT_DEVICE_USER:
            case (int)LOGIN_FROM_TYPE.LFT_DEVICE_USER_PASSWORD:
            case (int)LOGIN_FROM_TYPE.LFT_PP_USER:
            case (int)LOGIN_FROM_TYPE.LFT_KOREA_USER:
                userfrom = uiAttachment.TW_USER_FROM.USER_DEVICE;
                break;
            case (int)LOGIN_FROM_TYPE.LFT_FACEBOOK_USER:
                userfrom = uiAttachment.TW_USER_FROM.USER_Facebook;
                break;
            case (int)LOGIN_FROM_TYPE.LFT_GOOGLE_USER:
                userfrom = uiAttachment.TW_USER_FROM.USER_Google;
                break;
            
        }        
        parameters.Append("&" + TW_USERFROM + "=" + (int)userfrom);
        parameters.Append("&" + TW_GAMENAME + "=" + TW_GAME);
        parameters.Append("&" + TW_ADID + "=" + 0);
        uiAttachment.TW_SYSTEM syst = uiAttachment.TW_SYSTEM.SYS_WINDOWS;
        // The system sent is always SYS_ANDROID, because this assignment overrides the Windows
        // value above.
        syst = uiAttachment.TW_SYSTEM.SYS_ANDROID;
        parameters.Append("&" + TW_SYSTEM + "=" + (int)syst);
        parameters.Append("&" + TW_IP + "=" + Network.player.ipAddress);
        parameters.Append("&" + TW_GAMEID + "=" + TW_BL);
        parameters.Append("&" + TW_SERVER_ID + "=" + uiAttachment.Instance.CurServerInfo.server_id);
        parameters.Append("&" + TW_TYPE + "=1");
        string timestamp = TotemTools.GetTimeStamp();
        parameters.Append("&" + TW_TIME + "=" + timestamp);

        // validate is the lowercase MD5 of server id, timestamp, login id, TW_GAME, numeric
        // userfrom and TW_PUBLIC_KEY joined in that order. Example: server 3, time 1000, id abc
        // and userfrom 1 hash "31000abcbl1" followed by the key.
        StringBuilder md5_src;
        {
            ServerListInfo serverinfo = uiAttachment.Instance.CurServerInfo;
            md5_src = new StringBuilder(serverinfo.server_id.ToString());
        }
        md5_src.Append(timestamp);
        md5_src.Append(Info.login_id);
        md5_src.Append(TW_GAME);
        md5_src.Append((int)userfrom);
        md5_src.Append(TW_PUBLIC_KEY);
        
        parameters.Append("&" + TW_VALIDATE + "=" + PNet.Tools.ComputeMD5Str(md5_src.ToString()).ToLower());
        
        HLog.LogError("[Corvin] TW : URL = " + url + parameters.ToString());
        
        TWUID_URL      = url + parameters.ToString();
        LoadShowString = GlobalDef.TWUIDShow;
        ReconnectCount = 0;
        // The same source, system, version and name are stored on pNet for its later login
        // messages.
        PNet.pNet.Instance.UserFrom    = (byte)(int)userfrom;
        PNet.pNet.Instance.SystemFrom  = (byte)(int)syst;
        PNet.pNet.Instance.GameVersion = GlobalDef.GameVersion;
        PNet.pNet.Instance.GameName    = GlobalDef.GameName;
    }

    /// <summary>
    /// Sets pNet's user source to the fixed value 17 and the system to Android for logins through
    /// the Prironor SDK.
    /// </summary>
    void SetPriroNorLoginInfo()
    {
        uiAttachment.TW_SYSTEM syst = uiAttachment.TW_SYSTEM.SYS_WINDOWS;
        syst = uiAttachment.TW_SYSTEM.SYS_ANDROID;
        PNet.pNet.Instance.UserFrom    = (byte)17;
        PNet.pNet.Instance.SystemFrom  = (byte)(int)syst;
        PNet.pNet.Instance.GameVersion = GlobalDef.GameVersion;
        PNet.pNet.Instance.GameName    = GlobalDef.GameName;

        string log_content = "[CTX]--------- SetPriroNorLoginInfo  userfrom: " + (byte)17 + 
            "  sys: " + syst + "  version: " + GlobalDef.GameVersion + "  gamename: " + GlobalDef.GameName;
        HLog.LogError(log_content);
        if (DetectLeaks.Instance != null) DetectLeaks.Instance.AddString(log_content);
    }

    /// <summary>
    /// Success callback for the TW request. It stores the raw reply and releases StartGame's
    /// polling loop.
    /// </summary>
    void SetTWUid(string str)
    {
		HLog.LogError("[Corvin] TW SetTWUid : response from tw is "+str);
        m_sUid  = str;
        m_bHttpSet = true;
    }

    void ResetTWUid(string str)
    {
        HLog.LogError("[Corvin] TW ResetTWUid : response from tw is " + str);
        HttpWebAsynchronousResponseUtility.ClearCallBack();
    }
    /// <summary>
    /// Returns the first server whose tag is not SERVER_TAG_CLOSE. If every server is closed it
    /// returns the first one, and with an empty list it returns a new blank ServerListInfo with id
    /// 0.
    /// </summary>
    public ServerListInfo GetRecommendServer()
    {
        if(m_server_list.Count == 0)
        {
            return new ServerListInfo();
        }
        foreach (ServerListInfo info in m_server_list)
        {
            if (info.tag != (int)Tag.SERVER_TAG_CLOSE)
            {
                return info;
            }
        }
        
       return m_server_list[0];
    }
    /// <summary>
    /// Recursively writes every string, number, bool and null value of a JSON tree to the log.
    /// Object keys are read but not logged.
    /// </summary>
    void accessData(JSONObject obj)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:                
                for (int i = 0; i < obj.list.Count; i++)
                {
                    string key = (string)obj.keys[i];
                    JSONObject json = (JSONObject)obj.list[i];                   
                    accessData(json);
                }
                break;

            case JSONObject.Type.ARRAY:
                foreach (JSONObject j in obj.list)
                {
                    accessData(j);
                }
                break;

            case JSONObject.Type.STRING:
                HLog.Log(obj.str);
                break;

            case JSONObject.Type.NUMBER:
                HLog.Log(obj.n);
                break;

            case JSONObject.Type.BOOL:
                HLog.Log(obj.b);
                break;

            case JSONObject.Type.NULL:
                HLog.Log("NULL");
                break;
        }
    }

    /// <summary>
    /// The test login page's button marks the user as local and starts the server list request.
    /// </summary>
    private void OnBtnLoginClick(GameObject BtnLogin)
    {
        user_type = USER_TYPE.LOCAL_USER;
        pop_login_page.SetActive(false);
        StartCoroutine(BeginGetServerList());
    }
    //serverlist
    void SetServerListString(string _str)
    {
        m_ServerListString = _str;
        m_bHttpSet = true;
    }
    /// <summary>
    /// A null list string is how BeginGetServerList tells a timeout from a reply.
    /// </summary>
    void OnServerListTimeOut(string _str)
    {        
        TimeOutString      = _str;
        m_ServerListString = null;
        m_bHttpSet         = true;
    }
    void OnHttpTryTimes(int Times)
    {
        HLog.LogError("net state,tryTimes:" + Times);
    }

    /// <summary>
    /// Endless status animation: once a second it shows LoadShowString with one to three dots,
    /// adding the retry count when above zero. It runs until stopped by name or by
    /// StopAllCoroutines. Example: count 2 at tick 4 shows "text(2)..".
    /// </summary>
    private IEnumerator ServerListTimeOut()
    {
        isNotifyShow = true;
        SetLoadingCirleActive(true);
        // A zero-second wait still yields once, so the first message appears on a later frame.
        yield return new WaitForSeconds(0f);
        int index = 0;
        string [] dots = new string[]{".","..","..."};
        while(true)
        {
            int i = index % 3;
            string shows = string.Empty;
            if (0 >= ReconnectCount)
            {
                shows = string.Format("{0}{1}", LoadShowString, dots[i]);
            }
            else
            {
                shows = string.Format("{0}({1}){2}", LoadShowString, ReconnectCount, dots[i]);
            }            

            if (loginNotifyScreen != null)
            {                
                loginNotifyScreen.ShowMessageWithoutTimeOut(shows, Color.yellow);
            }
            yield return new WaitForSeconds(1f);
            index++;
        }
    }
	public void ShowMessage(string msg){
		if (loginNotifyScreen != null)
        {
            loginNotifyScreen.ShowMessage(msg);
        }
	}
	
    /// <summary>
    /// Stops the animation coroutine by name, hides the circle and clears the notify message. It is
    /// safe to call when nothing is running.
    /// </summary>
    public void StopServerListTimeOut()
    {
        isNotifyShow = false;
        SetLoadingCirleActive(false);
        StopCoroutine("ServerListTimeOut");
        if (loginNotifyScreen != null)
        {
            loginNotifyScreen.StopShow();
        }
    }


    /// <summary>
    /// Fetches and parses the server list, picks the current server, then connects to the global
    /// server. The animation is stopped first so only one copy runs. A timeout ends in
    /// ServerListTimeOut, and a parse failure has already been reported by InitServerListInfo.
    /// </summary>
    IEnumerator BeginGetServerList()
    {
		HLog.LogError ("get serverList");
        StopServerListTimeOut();
        StartCoroutine("ServerListTimeOut");
        m_LoginStatus = LoginStatus.LS_GetServerList;

        m_bHttpSet   = false;
        BeginRequestHttpWebServerList();
        // Polls once a second. The flag is set by SetServerListString or OnServerListTimeOut.
        while (!m_bHttpSet)
        {
            yield return new WaitForSeconds(1f);
        }
        if(null == m_ServerListString)
        {
            OnTimeOut(LoginTimeOutEnum.ServerListTimeOut);
            yield break;
        }
        bool getServerInfo = InitServerListInfo(m_ServerListString);
        if (!getServerInfo)
        {
            yield break;
        }
        InitCurServerBtn();
       
        StopServerListTimeOut();

        SetTapToStartClickState(false);
        StopServerListTimeOut();
        // Waits one frame before connecting, after the server button and tap state have been
        // updated.
        yield return 1;
        ConnectGlobalServer();
    }

    /// <summary>
    /// For a closed server or status 0, only the gateway IP and port are copied into the global
    /// config; otherwise the server is saved and its gateway registered. Either way it restarts the
    /// status animation and creates a new LoginCallback.
    /// </summary>
    private void ConnectGlobalServer()
    {
        SetTapToStartClickState(false);
        ServerListInfo curServerInfo = uiAttachment.Instance.CurServerInfo;
        if (curServerInfo.status == (int)Tag.SERVER_TAG_CLOSE || curServerInfo.status==0)
        {
            GameConf.GlobalInstance.GatewayIP = curServerInfo.server_domain;
            GameConf.GlobalInstance.GatewayPort = curServerInfo.server_port;
			HLog.LogError("no server");
        }
        else
        {
            uiAttachment.Instance.SaveCurServerInfo(curServerInfo);
            uiAttachment.Instance.RegisterGatewayInfo(curServerInfo);
        }
        m_bHttpSet = false;
        LoadShowString = GlobalDef.GameServerConnectShow;
        ReconnectCount = 0;
         StartCoroutine("ServerListTimeOut");
        m_callback = new LoginCallback(this);
    }

    /// <summary>
    /// Looks for a cached TW uid for the stored login. Device users are keyed by the device id. On
    /// a hit it stores the TW uid as the TW login and restores the bind type; it returns true only
    /// in that case.
    /// </summary>
    private bool CheckHasCachedUid()
    {
        // UID cached, bypass device login to get serverlist info
        if (ReadCachedUids(TotemFileSystem.GetUserDocumentPath() + "uids.cf"))
        {
            UserLoginInfo Info = GetAppStoreLoginUserInfo();
            if (Info.type == (int)LOGIN_FROM_TYPE.LFT_DEVICE_USER)
            {
                Info.type = (int)LOGIN_FROM_TYPE.LFT_DEVICE_USER_PASSWORD;
                Info.login_id = SystemInfo.deviceUniqueIdentifier;
            }
            if (cached_uids.ContainsKey(Info.login_id))
            {
                UserLoginInfo newInfo;
                newInfo = new UserLoginInfo();
                newInfo.login_id = cached_uids[Info.login_id].TW_uid;
                newInfo.type = (int)LOGIN_FROM_TYPE.LFT_DEVICE_USER_PASSWORD;
                SetTWLoginUserInfo(newInfo);

                PlayerPrefs.SetString(TW_BIND_TYPE, cached_uids[Info.login_id].bind_type);
                if (DetectLeaks.Instance != null) DetectLeaks.Instance.AddString("login with cached tw uid = " + newInfo.login_id);
                return true;
            }
            if (DetectLeaks.Instance != null) DetectLeaks.Instance.AddString("no container this user");
        }
        if (DetectLeaks.Instance != null) DetectLeaks.Instance.AddString("no cached file");
        return false;
    }

    // cache the uid related to the user login info
    private bool ReadCachedUids(string document_path)
    {
        if (TotemFileSystem.Exists(document_path))
        {
            try
            {
                HLog.Log("[Corvin] Read cached uids" + document_path);
                FileStream fs = new FileStream(document_path, FileMode.Open, FileAccess.Read);
                StreamReader srd = new StreamReader(fs);
                string line = srd.ReadLine();
                while (line != null)
                {
                    AccountInfo info = new AccountInfo();
                    // Empty pieces are removed, so a line with an empty field yields four pieces
                    // and is not copied.
                    string[] items = line.Split(new string[] { SEPARATOR_RESOURCE_ITEM }, StringSplitOptions.RemoveEmptyEntries);
                    if (items.Length == 5)
                    {
                        info.userfrom = items[0];
                        info.TW_uid = items[1];
                        info.timestamp = items[2];
                        info.client_id = items[3];
                        info.bind_type = items[4];
                    }
                    long cached_timestamp;
                    long now_timestamp;
                    // A line that did not split into five pieces leaves timestamp null, TryParse
                    // fails, and the line is skipped.
                    if (long.TryParse(info.timestamp, out cached_timestamp) &&
                        long.TryParse(TotemTools.GetTimeStamp(), out now_timestamp))
                    {
                        if (now_timestamp - cached_timestamp < EXPIRE_TIME)
                        {
                            cached_uids.Add(info.client_id, info);
                        }
                        else
                        {
                            HLog.Log("cached uid expire time");
                            if (DetectLeaks.Instance != null) DetectLeaks.Instance.AddString("cached uid expire time");
                        }
                    }
                    line = srd.ReadLine();
                }
                srd.Close();
                fs.Close();
                return true;
            }
            catch (IOException e)
            {
                HLog.LogError("read cached uids exception " + e);
            }
        }
        return false;
    }

    /// <summary>
    /// Rewrites uids.cf from scratch (FileMode.Create truncates). Fields are written in the order
    /// userfrom, TW uid, timestamp, client id, bind type, which is the order ReadCachedUids
    /// expects. Any exception is logged and ignored.
    /// </summary>
    private void SaveCachedUids(string document_path)
    {
        // write information about all the uids to the doucment path
        try
        {
            FileStream fs = new FileStream(document_path, FileMode.Create);
            StreamWriter swt = new StreamWriter(fs);
            foreach (AccountInfo info in cached_uids.Values)
            {
                string line = string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}", SEPARATOR_RESOURCE_ITEM,
                    info.userfrom, info.TW_uid, info.timestamp, info.client_id, info.bind_type);
                swt.WriteLine(line);
            }
            swt.Close();
            fs.Close();
        }
        catch (Exception)
        {            
            HLog.Log("try to save cache uid from tw failed " + document_path);
        }
    }

    /// <summary>
    /// Parses the TW reply. On success it stores the uid as the TW login and saves the bind type.
    /// With use_timeout it also caches the uid to file, and for bind type "1" it keeps the bind
    /// source and time from userinfo.
    /// </summary>
    bool InitTWInfo(string strContent, bool use_timeout)
    {
        HLog.Log("[Corvin] TW_Info : " + strContent);
        string strMsg = string.Empty;
        int nTotalRow = 0;

        JSONObject jsonConent = new JSONObject(strContent);
        JSONObject jsonCode = jsonConent.GetField(TW_CODE);
        if (null != jsonCode)
        {
            HLog.LogError("return code = " + jsonCode.str + "  " + jsonCode.ToString());
            // Success is a Code of "1" in either its JSON text or its string value.
            if (!"1".Equals(jsonCode.ToString()) && !"1".Equals(jsonCode.str))
            {
                int error_msg = 0;
                // The error number comes from the JSON text, then the string value, else 3. With
                // use_timeout it is negated into the enum, and OnTimeOut negates again. Example:
                // Code 5 becomes (LoginTimeOutEnum)(-5), and 5 reaches OnGameEndTimeOut.
                bool convert_success = int.TryParse(jsonCode.ToString(), out error_msg);
                if (!convert_success)
                {
                    convert_success = int.TryParse(jsonCode.str, out error_msg);
                    if (!convert_success)
                    {
                        error_msg = 3;
                    }
                }
                if (use_timeout)
                {
                    OnTimeOut((LoginTimeOutEnum)(-error_msg));
                }
                HLog.Log("Corvin TW get uid failed, error id = " + m_nHttpWeb_result);
                PNet.pNet.Instance.SendLogExceptionMsg("InitTWInfo failed error id = " + m_nHttpWeb_result);
                return false;
            }
        }

        JSONObject jsonReturnMsg = jsonConent.GetField(TW_UID);
        if (null != jsonReturnMsg)
        {
            strMsg = jsonReturnMsg.str;            
        }
        HLog.LogError("uid = " + strMsg + "   msg = " + jsonReturnMsg.ToString().Trim());

        UserLoginInfo tw_info;
        tw_info = new UserLoginInfo();
        tw_info.login_id = strMsg;
        UserLoginInfo Info = GetAppStoreLoginUserInfo();
        tw_info.type = (int)LOGIN_FROM_TYPE.LFT_DEVICE_USER_PASSWORD;
        SetTWLoginUserInfo(tw_info);

        

        jsonReturnMsg = jsonConent.GetField(TW_BIND_TYPE);

        if (null != jsonReturnMsg)
        {
            strMsg = jsonReturnMsg.ToString().Trim();         
        }

        PlayerPrefs.SetString(TW_BIND_TYPE, strMsg);
        if (use_timeout)
        {
            AccountInfo account;
            account = new AccountInfo();
            account.client_id = Info.login_id;
            account.TW_uid = tw_info.login_id;
            account.timestamp = TotemTools.GetTimeStamp();
            account.bind_type = strMsg;
            if (Info.type == (int)LOGIN_FROM_TYPE.LFT_FACEBOOK_USER)
            {
                account.userfrom = "Facebook";
            }
            else if (Info.type == (int)LOGIN_FROM_TYPE.LFT_GOOGLE_USER)
            {
                account.userfrom = "Google";
            }
            else
            {
                account.userfrom = "Device";
            }

            // An existing entry for this login id is kept as it is. The file is still rewritten,
            // which also saves entries loaded by ReadCachedUids.
            if (!cached_uids.ContainsKey(Info.login_id))
            {
                cached_uids.Add(Info.login_id, account);
            }
            SaveCachedUids(TotemFileSystem.GetUserDocumentPath() + "uids.cf");
        }
        HLog.Log("bind_type : " + strMsg + " msg = " + jsonReturnMsg.ToString());

        // Only bound accounts carry a userinfo array. Its bind_userfrom and bindtime values are
        // copied into PlayerPrefs.
        if ("1".Equals(strMsg))
        {
            JSONObject jsonServerInfo = jsonConent.GetField(TW_USERINFO);
            if (null != jsonServerInfo)
            {
                if (jsonServerInfo.type == JSONObject.Type.ARRAY)
                {
                    foreach (JSONObject _json in jsonServerInfo.list)
                    {
                        for (int i = 0; i < _json.list.Count; i++)
                        {
                            string key = (string)_json.keys[i];
                            JSONObject json = (JSONObject)_json.list[i];

                            if (TW_BIND_USER_FROM.Equals(key))
                            {
                                PlayerPrefs.SetString(TW_BIND_USER_FROM, json.str);                               
                                HLog.Log("bind_userfrom : " + json.str);
                            }
                            else if (TW_BINDTIME.Equals(key))
                            {
                                PlayerPrefs.SetString(TW_BINDTIME, json.str);                               
                                HLog.Log("bindtime : " + json.str);
                            }                            
                        }                        
                    }
                }
            }
        }  
        return true;
    }

    /// <summary>
    /// Handles tap-to-start. If the server is flagged closed it shows a message and stops. A closed
    /// or status-0 current server shows its description, or text 10000553 when the description is
    /// empty. Otherwise it connects to the gateway and disables the tap.
    /// </summary>
    void tap_to_start (GameObject go)
    {
        if(uiAttachment.Instance.IsServerClosed)
        {
             ShowMessage( new TotemString(10001209).GetSystemString());
            return;
        }
        ServerListInfo curServerInfo = uiAttachment.Instance.CurServerInfo;
        if (curServerInfo.status == (int)Tag.SERVER_TAG_CLOSE || curServerInfo.status == 0)
        {
			if("" == curServerInfo.server_desc)
			{
				curServerInfo.server_desc = GameConf.Instance.GetRandomTextByID(10000553);
			}
			if(null != loginNotifyScreen)
			{
				loginNotifyScreen.ShowMessage(curServerInfo.server_desc);
			}
            return;
        }
        ConnectGameServer();
        
        SetTapToStartClickState(false);
        return;
    }

    /// <summary>
    /// Requests the TW uid, waits for it, and on a valid reply creates the LoginCallback and
    /// restarts the status animation. A null uid ends in a TWUid timeout; a rejected reply has
    /// already been reported by InitTWInfo.
    /// </summary>
    IEnumerator StartGame()
    {
        SetTapToStartClickState(false);
        SetLoadingCirleActive(true);             
        m_bHttpSet = false;
        BeginRequestTWuid();
        while (!m_bHttpSet)
        {
            yield return new WaitForSeconds(1f);
        }
        if(null == m_sUid)
        {
            OnTimeOut(LoginTimeOutEnum.TWUid);
            yield break;
        }
        bool logined = InitTWInfo(m_sUid, true);
        if (!logined)
        {
            yield break;
        }
        m_callback = new LoginCallback(this);
        m_bHttpSet = false;
        StartCoroutine("ServerListTimeOut");
        
    }
    
    /// <summary>
    /// Started and stopped by name, so StopTryReLogin can cancel the countdown.
    /// </summary>
    public void NotifyTryReLogin() 
    {
        StartCoroutine("NotifyTryReLoginTimes");
    }

    public void StopTryReLogin()
    {
        StopCoroutine("NotifyTryReLoginTimes");
    }

    /// <summary>
    /// When more than one login attempt has been made, shows a countdown message each second and
    /// then retries the global login. Example: later_seconds 3 shows 3, 2, 1, 0 over four seconds,
    /// then calls OnGlobalLoginServerConnected.
    /// </summary>
    private IEnumerator NotifyTryReLoginTimes()
    {
        int try_login_times = GameController.Instance.m_try_login_times;
        if (try_login_times > 1)
        {
            int later_seconds = GameController.Instance.m_later_seconds;
            for (int i = 0; ; ++i)
            {
                if (i > later_seconds)
                {
                    OnGlobalLoginServerConnected();
                    break;
                }
                // i never exceeds later_seconds here, so the modulo leaves i unchanged and tmp
                // counts down from later_seconds to 0.
                int tmp = later_seconds - i % (later_seconds + 1);
                if (loginNotifyScreen != null)
                {
                    string str = GameConf.Instance.GetRandomTextByID(10000851);
                    str = str.Replace("[P0]", later_seconds.ToString()) + "(" + tmp + ")";
                    loginNotifyScreen.ShowMessageWithoutTimeOut(str, Color.yellow);
                }
                yield return new WaitForSeconds(1f);
            }
        }
    }
    //login time out
    public void StartConnectTimeOut(OnConnectTimeOut onTimeOutProcess,float time,int msgid)
    {
        m_ConnectTimeOutID = CoroutineLite.StartCoroutine(OnStartTimeOut(onTimeOutProcess,time));
    }
    public void ShutDownTimeOut()
    {
        CoroutineLite.StopCoroutine(m_ConnectTimeOutID);
        m_ConnectTimeOutID = 0;
    }
    protected IEnumerator OnStartTimeOut(OnConnectTimeOut onTimeOutProcess,float time)
    {      
        yield return new myDelaySeconds(time);
        onTimeOutProcess();
        
    }
    /// <summary>
    /// Common failure exit. It logs the last URL and error, stops every coroutine on this component
    /// (polling loops, animation and retries), hides the circle and passes the enum negated to
    /// uiAttachment.
    /// </summary>
    private void OnTimeOut(LoginTimeOutEnum totype)
    {
        if (DetectLeaks.Instance != null)
        {
            DetectLeaks.Instance.AddString("TryGet: "+TWUID_URL);
            DetectLeaks.Instance.AddString(TimeOutString);
        }
        StopAllCoroutines();
        if (loginNotifyScreen != null)
        {
            loginNotifyScreen.StopShow();
        }
        SetLoadingCirleActive(false);
        if (uiAttachment.Instance != null)
        {
            uiAttachment.Instance.OnGameEndTimeOut(-(int)totype);
        }
    }

    //-------------------------walkthrough user login info save----------
    // save app store user login info, login id and password
    void SetAppStoreLoginUserInfo(UserLoginInfo user_info)
    {
        PlayerPrefs.SetString("KEY_APPSTORE_USER_ID", user_info.login_id);
        PlayerPrefs.SetString("KEY_APPSTORE_USER_PASSWORD", user_info.password);
        PlayerPrefs.SetInt("KEY_APPSTORE_USER_TYPE", user_info.type);
        HLog.LogWarning(" SetAppStoreLoginUserInfo -- login_id : " + user_info.login_id + "  type : " + user_info.type);
    }

    void SetTWLoginUserInfo(UserLoginInfo info)
    {
        PlayerPrefs.SetString("KEY_TW_USER_ID", info.login_id);
        PlayerPrefs.SetInt("KEY_TW_USER_TYPE", info.type);
    }

    /// <summary>
    /// Reads the TW login from PlayerPrefs. A missing type reads as 0 and is reported as
    /// LFT_DEVICE_USER.
    /// </summary>
    UserLoginInfo GetTWLoginUserInfo()
    {
        UserLoginInfo user_info;
        user_info = new UserLoginInfo();
        user_info.login_id = PlayerPrefs.GetString("KEY_TW_USER_ID", string.Empty);
        user_info.type = PlayerPrefs.GetInt("KEY_TW_USER_TYPE", 0);
        
        if (user_info.type == 0)
        {
            user_info.type = (int)LOGIN_FROM_TYPE.LFT_DEVICE_USER;
        }
        HLog.LogWarning(" GetAppStoreLoginUserInfo -- login_id : " + user_info.login_id + "  type : " + user_info.type);
        return user_info;
    }

    // get app store user login info, login id and password
    UserLoginInfo GetAppStoreLoginUserInfo()
    {
        UserLoginInfo user_info;
        user_info = new UserLoginInfo();
        user_info.login_id = PlayerPrefs.GetString("KEY_APPSTORE_USER_ID", string.Empty);
        user_info.password = PlayerPrefs.GetString("KEY_APPSTORE_USER_PASSWORD", string.Empty);
        user_info.type = PlayerPrefs.GetInt("KEY_APPSTORE_USER_TYPE", 0);
        if (user_info.type == 0)
        {
            user_info.type = (int)LOGIN_FROM_TYPE.LFT_DEVICE_USER;
        }
        HLog.LogWarning(" GetAppStoreLoginUserInfo -- login_id : " + user_info.login_id + "  type : " + user_info.type);
        return user_info;
    }

    /// <summary>
    /// Same keys as GetAppStoreLoginUserInfo, but without the device-user default and without the
    /// password.
    /// </summary>
    UserLoginInfo GetUserInfo()
    {
        UserLoginInfo user_info = new UserLoginInfo
        {
            login_id = PlayerPrefs.GetString("KEY_APPSTORE_USER_ID", string.Empty),
            type = PlayerPrefs.GetInt("KEY_APPSTORE_USER_TYPE", 0),
        };
        return user_info;
    }

    /// <summary>
    /// Values are text ids; SetNameInputTipsString passes them to TotemString. INVAILD_CHAR and
    /// SENSITIVE_WORDS share one value, so they show the same text and compare equal.
    /// </summary>
    enum NICKNAME_INPUT_TYPE
    {
        CORRECT_STRING    = 0,  // input right name
        ALREADY_EXIST     = 10000336,  // same name already exist
        STRING_EMPTY      = 10000339,  // string length is empty
        LENGTH_OVERTOP    = 10000338,  // over length limit
        INVAILD_CHAR      = 10000337, //String contains invaild character
        SENSITIVE_WORDS   = 10000337 //String contains sensitive words
    }

    /// <summary>
    /// Checks the entered nickname. A failure clears the input and shows the reason. A pass
    /// disables the input's collider while the change request runs; NotifyNickNameResult re-enables
    /// it when the name is taken.
    /// </summary>
    private void OnNickNameEnter()
    {                
        SetLoadingCirleActive(true);        
        string src  =   mNickNameInput.value;
        // check whether input name is valid

        NICKNAME_INPUT_TYPE type   = IsValidNick(src);
        if (type != NICKNAME_INPUT_TYPE.CORRECT_STRING)
        {
            HLog.Log("4444 : type != NICKNAME_INPUT_TYPE.CORRECT_STRING " + type);
            mNickNameInput.value = string.Empty;
            SetNameInputTipsString(type);
            SetLoadingCirleActive(false);
        }
        else
        {
            HLog.Log("4444 : type == NICKNAME_INPUT_TYPE.CORRECT_STRING " + type);
            mNickNameInput.GetComponent<Collider>().enabled = false;
            PNet.pNet.Instance.ChangeNickNameRequest(src);
        }

    }

    /// <summary>
    /// An empty invite code goes straight to the nickname step. Otherwise the code is sent to the
    /// server, and onCheckCallBack gets the answer.
    /// </summary>
    private void onCheckInviteCode(GameObject btnEnter)
    {
        if (mInviteCodeInput.value == string.Empty)
        {
            OnNickNameEnter();
        }
        else
        {
            // to check the code
            PNet.pNet.Instance.SetShareCodeRequest(mInviteCodeInput.value);
        }
    }

    /// <summary>
    /// Result 0 accepts the code and continues with the nickname. Any other value clears the code,
    /// shows a red tip slid up by twice the label height, and re-enables the nickname input.
    /// </summary>
    public void onCheckCallBack(byte result)
    {
        if (result == 0)
        {
            // can use the invite code
            OnNickNameEnter();
        }
        else
        {
            // invite code enter cannot use
            mInviteCodeInput.value = string.Empty;
            HLog.Log("pNetActionType.PNET_ACTION_SHARE_CODE + 分享码不存在");
            mNameInputTips.SetText(new TotemString(10000641, Color.red));

            // The tween ends at its start y plus twice the printed label height. Example: a
            // 20-unit label moves the tip up by 40.
            float height = mNickNameInput.label.printedSize.y * 2f;
            TweenPosition fromTopOne = mNameInputTips.GetComponent<TweenPosition>();
            Vector3 temp = fromTopOne.to;
            temp.y = fromTopOne.from.y + height;
            fromTopOne.to = temp;
            fromTopOne.enabled = true;
            fromTopOne.ResetToBeginning();
            fromTopOne.Play(true);
            mNickNameInput.GetComponent<Collider>().enabled = true;
        }
    }

    /// <summary>
    /// Result 0 hides the input, shows the chosen name and moves to loading after 2 seconds. Result
    /// 1 shows "already exists" and re-enables input. Other results are only logged.
    /// </summary>
    public void NotifyNickNameResult(int result)
    {
        SetLoadingCirleActive(false);
        if (result == 0)
        {
            uiAttachment.Instance.isNewPlayer = true;
            {
                // register from facebook/user device
                register_trans.FindChild("InputContent").gameObject.SetActive(false);
                register_trans.FindChild("Text_Labels/Label_Nick_Name").GetComponent<TotemUILabel>().SetText(new TotemString(mNickNameInput.text, Color.black));
                StartCoroutine(ShowLoadingAndLoginGame(2.0f));
                
                HLog.LogError("current serverId="+uiAttachment.Instance.CurServerInfo.server_id);


            }
        }
        else if (result == 1) // have the same name
        {
            SetNameInputTipsString(NICKNAME_INPUT_TYPE.ALREADY_EXIST);
            mNickNameInput.GetComponent<Collider>().enabled = true;
        }
        else
        {
            HLog.LogError("4444: Change Nick Name Error");
        }
    }

    /// <summary>
    /// Shows the tip text for the given result in red and plays the same slide-up tween used for a
    /// bad invite code.
    /// </summary>
    private void SetNameInputTipsString(NICKNAME_INPUT_TYPE type)
    {
        mNameInputTips.SetText(new TotemString((int)type, Color.red));

        // locate the y position of tips info
        float height = mNickNameInput.label.printedSize.y * 2f;
        TweenPosition fromTopOne = mNameInputTips.GetComponent<TweenPosition>();
        Vector3 temp = fromTopOne.to;
        temp.y = fromTopOne.from.y + height;
        fromTopOne.to = temp;
        fromTopOne.enabled = true;
        fromTopOne.ResetToBeginning();
        fromTopOne.Play(true);
    }

    /// <summary>
    /// Needs m_callback, which ConnectGlobalServer or StartGame creates before this runs.
    /// </summary>
    private IEnumerator GetPalyerInfo(float stay_time)
    {
        yield return new WaitForSeconds(stay_time);
        m_callback.GetPlayerInfo();
    }

    /// <summary>
    /// Switches from the login panel to the registration panel, fills its texts, wires its buttons
    /// and prefills a random nickname.
    /// </summary>
    private void ShowRegisterScreen()
    {
        bottom_trans.gameObject.SetActive(false);
        login_trans.gameObject.SetActive(false);
        register_trans.gameObject.SetActive(true);
        // set all the label and text
		register_trans.FindChild("Text_Labels/Label_Dear").GetComponent<TotemUILabel>().SetText(new TotemString(10000334, Color.white));
        register_trans.FindChild("InputContent/Label_Input_Guide").GetComponent<TotemUILabel>().SetText(new TotemString(10000335, Color.yellow));
        register_trans.FindChild("InputContent/Label_Invite_Code").GetComponent<TotemUILabel>().SetText(new TotemString(10000629, Color.yellow));
        register_trans.FindChild("InputContent/Tips").gameObject.SetActive(true);
        register_trans.FindChild("InputContent/Tips").GetComponent<TotemUILabel>().SetText(new TotemString(10000630));
        register_trans.FindChild("InputContent/Btn_Enter/Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000175));
        register_trans.FindChild("InputContent/Label_Invite_Tip").GetComponent<TotemUILabel>().SetText(new TotemString(36000176));


        //onclick button
        UIEventListener.Get(register_trans.FindChild("InputContent/Btn_Enter").gameObject).onClick = onCheckInviteCode;
        UIEventListener.Get(mNickNameInput.transform.gameObject).onClick = OnInputClick;
        UIEventListener.Get(register_trans.FindChild("InputContent/Btn_Dice").gameObject).onClick = OnDiceClick;
        UIEventListener.Get(mInviteCodeInput.transform.gameObject).onClick = OnCodeInputClick;

        mNickNameInput.value = GetRandomNickname();
    }

    /// <summary>
    /// A new player or a player without a nickname goes through registration first; everyone else
    /// goes to the loading panel at once.
    /// </summary>
    public void PrepareShowLoadingScreen()
    {
        HLog.Log("4444 : PrepareShowLoadingScreen is called");
        if (is_new_player == true)
        {
            ShowRegisterScreen();
        }
        else if (is_nick_name_register == false)
        {
            ShowRegisterScreen();
        }
        else
        {
            StartCoroutine(ShowLoadingAndLoginGame(0f));
        }
    }

    /// <summary>
    /// After stay_time it shows the loading panel, resets the bar, starts the automatic creep in
    /// Update and asks for player info one second later.
    /// </summary>
    private IEnumerator ShowLoadingAndLoginGame(float stay_time)
    {
        yield return new WaitForSeconds(stay_time);
        login_trans.gameObject.SetActive(false);
        register_trans.gameObject.SetActive(false);
        bottom_trans.gameObject.SetActive(true);
        SetBottomLabelTipsText(new TotemString(10000340, Color.white));
        loading_trans.gameObject.SetActive(true);
        isInLoadingScreen = true;

        ResetSliderValue();
        Invoke("ShowIphoneLabel", 0.5f);
        StartCoroutine(GetPalyerInfo(1f));
    }

    /// <summary>
    /// Clears the loading label. On Android it shows a warning once per game version: the stored
    /// version is compared with GameVersion, and the current one is written after showing it.
    /// Example: stored "1.2" with version "1.3" shows the warning and stores "1.3".
    /// </summary>
    private void ShowIphoneLabel()
    {
        transform.Find("Loading/Label").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
        if (Application.platform == RuntimePlatform.Android)
        {
            //if first load or the value of first load not are the current version ,then show the tips
            string str = ReadCachedAndroidWarning(TotemFileSystem.GetUserDocumentPath() + "FirstLoadWarning.txt");

            if (str != null && str.Length > 0 && str == GlobalDef.GameVersion)
            {
                //this is not first load
                return;
            }

            //first time load or new version
            SaveCachedAndroidWarning(TotemFileSystem.GetUserDocumentPath() + "FirstLoadWarning.txt");
            transform.Find("Loading/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000627));
        }
    }

    /// <summary>
    /// Forces download of one map item with priority 100 and registers TerrainLoadOk as the
    /// listener for the group.
    /// </summary>
    private IEnumerator LoadTest()
    {
        yield return 1;
        List<string> MapKeys = new List<string>();
        MapKeys.Add("map_zzpy_pve_03_terrain_tr");
        ResManager.Instance.ForceStartDownloadItemGroup(MapKeys, 100);
        HLoaderListenerUnit _unit = new HLoaderListenerUnit("MapTest",
                                                   TerrainLoadOk,
                                                   MapKeys);
        ResManager.Instance.AddGroupItemsListeners(_unit);
    }

    /// <summary>
    /// When the MapTest group finishes downloading, loads the terrain asset and unloads the item
    /// again.
    /// </summary>
    private void TerrainLoadOk(eHloaderEvent eventType, params object[] param)
    {
        if (((HLoaderListenerUnit)param[0]).m_name == "MapTest" && eventType == eHloaderEvent.eHLE_GroupDownloadComplete)
        {
            GameObject obj = ResManager.Instance.Load("map_zzpy_pve_03_terrain_tr", "TerrainData", typeof(GameObject)) as GameObject;
            obj = null;
            ResManager.Instance.UnloadItem("map_zzpy_pve_03_terrain_tr"); 
        }
    }

    /// <summary>
    /// Returns the first line of the file. It returns empty when the file is missing or an
    /// IOException occurs, and null when the file is empty; ShowIphoneLabel checks for both.
    /// </summary>
    string ReadCachedAndroidWarning(string document_path)
    {
        string str = string.Empty;
        if (TotemFileSystem.Exists(document_path))
        {
            try
            {
                HLog.Log("[Corvin] Read cached AndroidWarning" + document_path);
                FileStream fs = new FileStream(document_path, FileMode.Open, FileAccess.Read);
                StreamReader srd = new StreamReader(fs);
                str = srd.ReadLine();
                srd.Close();
                fs.Close();

                return str;

            }
            catch (IOException e)
            {
                HLog.LogError("read cached uids exception " + e);
            }

        }
        return str;
    }

    /// <summary>
    /// Overwrites the file with the current GameVersion. Any exception is logged and ignored.
    /// </summary>
    void SaveCachedAndroidWarning(string document_path)
    {
        try
        {
            FileStream fs = new FileStream(document_path, FileMode.Create);
            StreamWriter swt = new StreamWriter(fs);

            swt.WriteLine(GlobalDef.GameVersion);

            swt.Close();
            fs.Close();
        }
        catch (Exception)
        {
            HLog.Log("try to save cache uid from tw failed " + document_path);
        }
    }

    /// <summary>
    /// Sends the global login. A non-empty name is sent lowercased with the given type. Without a
    /// name, iPhone uses the Wi-Fi MAC when it is not "0", Android uses the device id, and other
    /// platforms send a test-user login. LoginTip then starts a 20-second watch.
    /// </summary>
    void LoginToGlobalServer(string user_name, PNet.LOGIN_FROM_TYPE type)
    {
        
        string wifiMac = IOSHelper.GetDeviceMacAddress(IOSHelper.MAC_TYPE.WIFI);
        string blueMac = IOSHelper.GetDeviceMacAddress(IOSHelper.MAC_TYPE.BLUETOOTH);
        string device_unique_id = SystemInfo.deviceUniqueIdentifier;
        HLog.LogError(Application.platform + "     device_unique_id=" + device_unique_id);
        string openUDID = SystemInfo.deviceUniqueIdentifier;
        if (user_name != null && user_name.Length > 0)
        {
            string log_content = "[CTX]--------- LoginToGlobalServer  user_name: " + user_name + "  type: " + type;
            HLog.LogError(log_content);
            if (DetectLeaks.Instance != null) DetectLeaks.Instance.AddString(log_content);
            PNet.pNet.Instance.SendGlobalLoginMsgRequest(user_name.ToLower(), 
                device_unique_id, type, wifiMac, blueMac, 
                GameController.Instance.m_try_login_times);
            GameController.Instance.player_name = user_name.ToLower();
        }
        else
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    // work from the wifi mac address to the device one
                    if (wifiMac != "0")
                    {
                        PNet.pNet.Instance.SendGlobalLoginMsgRequest(wifiMac,
                            device_unique_id,
                            PNet.LOGIN_FROM_TYPE.LFT_DEVICE_USER_PASSWORD, 
                            wifiMac, blueMac, GameController.Instance.m_try_login_times);
                        GameController.Instance.player_name = wifiMac;
                    }
                    break;

                case RuntimePlatform.Android:
                    // replace with openudid
                    PNet.LOGIN_FROM_TYPE facebook_type = PNet.LOGIN_FROM_TYPE.LFT_ANDROID_USER;
                    if(openUDID.Length > 0)
                    {
                        PNet.pNet.Instance.SendGlobalLoginMsgRequest(openUDID, 
                            device_unique_id,
                            facebook_type, openUDID, openUDID, GameController.Instance.m_try_login_times);
                        GameController.Instance.player_name = openUDID;
                    }
                    else
                    {
                       HLog.LogWarning("Got Error Mac address as : + macadd");
                    }
            
                    break;
                default:
                    PNet.pNet.Instance.SendGlobalLoginMsgRequest(user_name, 
                        device_unique_id, PNet.LOGIN_FROM_TYPE.LFT_TEST_USER,
                        wifiMac, blueMac, GameController.Instance.m_try_login_times);
                    GameController.Instance.player_name = user_name;
                    break;
            }
        }
        StartCoroutine(LoginTip(20f));
    }

    /// <summary>
    /// If no global login reply has arrived after the wait, stops the status animation and
    /// re-enables tap-to-start, except in login mode 1.
    /// </summary>
    IEnumerator LoginTip(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        HLog.LogError("has connected ? " + m_hasConnected);
        if (m_hasConnected) yield break;
        StopServerListTimeOut();
        if (LoginType != 1)
        {
            SetTapToStartClickState(true);
        }
        yield break;
    }

    /// <summary>
    /// Sina and Tencent buttons are always hidden. When showing the panel it runs the memory check
    /// once, stops the animation and wires the login button to OnPrironorLoginClick in both
    /// branches.
    /// </summary>
    private void SetAndroidBtnActive(bool value)
    {
        android_trans.gameObject.SetActive(value);
        android_trans.FindChild("Partner/Sina").gameObject.active = false;
        android_trans.FindChild("Partner/Tencent").gameObject.active = false;
        
        if (value)
        {
			if(!m_checked_memory){
				m_checked_memory = true;
				Check_Memory();
			}
			StopServerListTimeOut();
            if (uiAttachment.Prironor_Channel != string.Empty && uiAttachment.Prironor_Channel != null)
            {
                android_trans.FindChild("Partner").gameObject.SetActive(false);
                android_trans.FindChild("LoginBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000554));
                UIEventListener.Get(android_trans.FindChild("LoginBtn").gameObject).onClick = OnPrironorLoginClick;
            }
            else
            {
                android_trans.FindChild("Partner").gameObject.SetActive(false);
                android_trans.FindChild("LoginBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000554));
				UIEventListener.Get(android_trans.FindChild("LoginBtn").gameObject).onClick = OnPrironorLoginClick;
            }
        }
    }

    /// <summary>
    /// The dialog's handler is cleared first so a second click cannot run this again. Then the
    /// message box and its PopScreenCamera are hidden, and tap-to-start runs.
    /// </summary>
    private void OnClickMessageDialog(GameObject btnOK)
    {
        HLog.Log("StartScreen OnclickMessageDialog");
        StopCoroutine("LoginTip");
        // avoid call twice
        UIEventListener.Get(MessageDialog.Instance.transform.FindChild("Button").gameObject).onClick = null;

        if (m_MsgBox != null)
        {
            m_MsgBox.SetActive(false);
            m_MsgBox.transform.parent.FindChild("PopScreenCamera").gameObject.SetActiveRecursively(false);
        }
        tap_to_start(null);
    }

    public void ResetSliderValue()
    {
        mSlider.sliderValue = 0f;
    }

    // used to set slider value, min value is 0, maxvalue is 1
    public void SetSliderValue(float value)
    {
        //always update progress slider here
        if(!isInLoadingScreen && mSlider.sliderValue >= 1) return;
        if (mSlider.sliderValue < value)
        {
            mSlider.sliderValue = value;
            mSlider.ForceUpdate();
        }

        string oldString = string.Empty;
        if (isInLoadingScreen)
        {
            oldString = GameConf.Instance.GetRandomTextByID(10000340);
        }
        else
        {
            oldString = GameConf.Instance.GetRandomTextByID(10000340);
        }

        oldString = oldString + ((int)(value * 100f)).ToString() + "%"; 
        oldString = TotemTools.Color_string(oldString,Color.white);
        SetBottomLabelTipsText(new TotemString(oldString));
        //when we reach 100%, clear label
        if(1 <= value && !isInLoadingScreen)
        {
            SetBottomLabelTipsText(new TotemString(string.Empty));
        }
    }

    /// <summary>
    /// Same fill rules as the other overload, without ForceUpdate. The label shows tipStr outside
    /// loading and the loading text inside it, with no percentage.
    /// </summary>
    public void  SetSliderValue(string tipStr,float value)
    {
        //always update progress slider here
        if(!isInLoadingScreen && mSlider.sliderValue >= 1) return;
        if (mSlider.sliderValue < value)
        {
            mSlider.sliderValue = value;
        }
        string oldString = string.Empty;
        if (isInLoadingScreen)
        {
            oldString = GameConf.Instance.GetRandomTextByID(10000340);
        }
        else
        {
            oldString = tipStr;
        }

        oldString = TotemTools.Color_string(oldString, Color.white);
        SetBottomLabelTipsText(new TotemString(oldString));
        //when we reach 100%, clear label
        if (1 <= value && !isInLoadingScreen)
        {
            SetBottomLabelTipsText(new TotemString(string.Empty));
        }
    }

    public float GetSliderValue()
    {
        return mSlider.sliderValue;
    }


    /// <summary>
    /// Substrings that make a nickname invalid. Matching is plain and case-sensitive, so any name
    /// containing a space, or "or" as in "Gordon", is rejected.
    /// </summary>
    readonly string[] BAD_NICK = { "and",
										"exec",
										"insert",
										"select",
										"delete",
										"update",
										"count",
										"or",
										"*",
										"%",
										"@",
                                        ":",
                                        "'",
                                        "\"",
										"chr",
										"mid",
										"master",
										"truncate",
										"char",
										"declare",
										"SiteName",
										"net user",
										"xp_cmdshell",
										"/add",
										"exec master.dbo.xp_cmdshell",
										"net localgroup administrators",
										@"\",
										"/",
										"-",
										"=", 
                                          " "
					                    					};

    /// <summary>
    /// Checks in order: empty, too long, forbidden substring, then the chat filter. Too long means
    /// over 20 UTF-8 bytes or over 180 units of printed width. Example: seven 3-byte characters are
    /// 21 bytes and are rejected.
    /// </summary>
    private NICKNAME_INPUT_TYPE IsValidNick(string user_name)
    {
        float length_size = 0;
        NICKNAME_INPUT_TYPE result = NICKNAME_INPUT_TYPE.CORRECT_STRING;
		// need get the length size of the input name
		int length_bytes = System.Text.Encoding.UTF8.GetByteCount(user_name);

		length_size = mNickNameInput.transform.GetComponentInChildren<TotemUILabel>().printedSize.x;

        if (user_name == null || length_bytes < 1)
        {
            result = NICKNAME_INPUT_TYPE.STRING_EMPTY;
        }
		else if (length_bytes > 20 || length_size>180)
        {
            result = NICKNAME_INPUT_TYPE.LENGTH_OVERTOP;
        }
        else if (ContainsInvalidString(user_name))
        {
            result = NICKNAME_INPUT_TYPE.INVAILD_CHAR;
        }
        else if(user_name!=ChatDetailCheckController.DetailCheck(user_name))
        {
            result = NICKNAME_INPUT_TYPE.INVAILD_CHAR;
        }
        HLog.Log("4444 : NICKNAME_INPUT_TYPE value is " + result);
        return result;
    }

    private string GetRandomNickname()
    {
        string nickname_info = GameConf.Instance.GatRandomPlayerName();
        return nickname_info;
    }

    /// <summary>
    /// Clears the tip, spins the dice and fills in a new random name from GameConf.
    /// </summary>
    private void OnDiceClick(GameObject btnDice)
    {
        mNameInputTips.SetText(new TotemString(string.Empty));
        btnDice.transform.GetComponent<TweenRotation>().Toggle();
        mNickNameInput.value = GetRandomNickname();

    }

    /// <summary>
    /// Returns true as soon as any BAD_NICK entry occurs in the name.
    /// </summary>
    private bool ContainsInvalidString(string user_name)
    {
        for (int i = 0; i < BAD_NICK.Length; ++i)
        {
            if (user_name.Contains(BAD_NICK[i]))
            {
                return true;
            }
        }
        return false;
    }

    Vector3 cachedPostion = Vector3.zero;
    /// <summary>
    /// Moves the tip back to its start position, clears the tip, and empties the input so the
    /// player starts from a blank name.
    /// </summary>
    private void OnInputClick(GameObject input)
    {
        mNameInputTips.transform.localPosition = cachedPostion;
        mNameInputTips.SetText(new TotemString(string.Empty));
        input.transform.GetComponent<UIInput>().text = string.Empty;
    }
    /// <summary>
    /// Clears the tip and hides the invite code hint when the code field is clicked.
    /// </summary>
    private void OnCodeInputClick(GameObject code_input)
    {
        mNameInputTips.transform.localPosition = cachedPostion;
        mNameInputTips.SetText(new TotemString(string.Empty));
        register_trans.FindChild("InputContent/Tips").gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs the nickname checks when input ends. It clears the field and shows the reason only on
    /// failure; a valid name is left for the Enter button.
    /// </summary>
    private void OnNickInputDone(string text)
    {
        NICKNAME_INPUT_TYPE type = IsValidNick(text);
        if (type != NICKNAME_INPUT_TYPE.CORRECT_STRING)
        {
            mNickNameInput.value = string.Empty;
            SetNameInputTipsString(type);
            SetLoadingCirleActive(false);
        }
    }

    private void OnClickInviteCodeDone()
    {
        if(null != register_trans)
        {
            register_trans.FindChild("InputContent/Tips").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows or hides the app store login panel. When showing, Facebook and Google are hidden, and
    /// QQ or Weibo are greyed and made unclickable when client parameter 6 or 7 parses as 0. A
    /// non-numeric value leaves them enabled.
    /// </summary>
    private void SetAppStoreBtnActive(bool value)
    {
        HLog.LogError(string.Format("SetAppStoreBtnActive：{0}", value));
        appStore_trans.gameObject.SetActive(value);        
        if (value)
        {
            StopServerListTimeOut();
            appStore_trans.FindChild("Partner/Facebook").gameObject.active = false;
            appStore_trans.FindChild("Partner/Google").gameObject.active = false;

            string str_qq_login = GameConf.Instance.GetClientParam(6);
            int is_qq_enable = 0;

            if ((int.TryParse(str_qq_login, out is_qq_enable)) && is_qq_enable == 0)
            {
                appStore_trans.FindChild("Partner/Tencent").GetComponent<BoxCollider>().enabled = false;
                appStore_trans.FindChild("Partner/Tencent").GetComponent<UIButton>().disabledColor = new Color(0.25f, 0.25f, 0.25f);
            }

            string str_weibo_login = GameConf.Instance.GetClientParam(7);
            int is_weibo_enable = 0;

            if ((int.TryParse(str_weibo_login, out is_weibo_enable)) && is_weibo_enable == 0)
            {
                appStore_trans.FindChild("Partner/Sina").GetComponent<BoxCollider>().enabled = false;
                appStore_trans.FindChild("Partner/Sina").GetComponent<UIButton>().disabledColor = new Color(0.25f, 0.25f, 0.25f);
            }

            appStore_trans.FindChild("LoginBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000554));
            appStore_trans.FindChild("Partner/Tips").GetComponent<TotemUILabel>().SetText(new TotemString(10000555));

            UIEventListener.Get(appStore_trans.FindChild("LoginBtn").gameObject).onClick = OnAppStoreLoginClick;
            UIEventListener.Get(appStore_trans.FindChild("Partner/Sina").gameObject).onClick = OnSinaLoginClick;
            UIEventListener.Get(appStore_trans.FindChild("Partner/Tencent").gameObject).onClick = OnTencentLoginClick;
        }
    }

    /// <summary>
    /// Wires the PP button and shows it as asked. btn_Test is hidden in both debug and release
    /// builds, and the Buttons group is always made visible.
    /// </summary>
    private void SetPPLoginBtnActive(bool active_value)
    {
        Transform buttons_trans = login_trans.FindChild("Buttons");
        Transform ppbutton_trans = buttons_trans.FindChild("btn_PPLogin");
        UIEventListener.Get(ppbutton_trans.gameObject).onClick = OnBtnPPLoginClick;
        ppbutton_trans.gameObject.SetActive(active_value);

        Transform accountbutton_trans = buttons_trans.FindChild("btn_Test");
        if (Debug.isDebugBuild)
        {
            accountbutton_trans.gameObject.SetActive(false);
        }
        else
        {
            accountbutton_trans.gameObject.SetActive(false);
        }

        buttons_trans.gameObject.SetActive(true);
    }

    /// <summary>
    /// Marks the player as a PP user and hides the test button next to it.
    /// </summary>
    private void OnBtnPPLoginClick(GameObject btn_PP)
    {
        user_type = USER_TYPE.PP_USER;
        btn_PP.transform.parent.FindChild("btn_Test").gameObject.SetActive(false);
    }
    public void EndLoadingCirleActive()
    {
        HLog.Log("~~~EndLoadingCirleActive~~~~");
        SetLoadingCirleActive(false);
    }

    private void OnAccountTestBtnClick(GameObject btn_Text)
    {
        pop_login_page.SetActive(true);
        SetPPLoginBtnActive(false);
    }

    /// <summary>
    /// An SDK login failure hides the circle and brings the PP button back so the player can retry.
    /// </summary>
    public void PriroNorLoginError()
    {
        SetLoadingCirleActive(false);
        SetPPLoginBtnActive(true);
        HLog.LogError("[CTX]--------- PriroNorLoginError");
        if (DetectLeaks.Instance != null) DetectLeaks.Instance.AddString("[CTX]--------- PriroNorLoginError");
    }

    /// <summary>
    /// A successful PP login hides the PP button and fetches the server list.
    /// </summary>
    public void PPLoginSuccess()
    {
        SetLoadingCirleActive(false);
        HLog.LogError(" Application.platform : " + Application.platform);
        SetPPLoginBtnActive(false);
        StartCoroutine(BeginGetServerList());
    }

    //----------------- FB login error--------
    public void SetFBLoadingCirleActive(string str)
    {
        HLog.LogError(" str : " + str);
    }

    //----------------- cancel login-----------------
    public void CancelLogin()
    {
        appStore_trans.gameObject.SetActive(true);
    }

    //------------ set weibo user info------------
    public void SetOpenID(string openId)
    {
        WBWrapper.setOpenID(openId);
    }

    public void SetToken(string token)
    {
        WBWrapper.setToken(token);
		uiAttachment.Instance.SetSinaToken(token);
    }

	/// <summary>
	/// A type string that does not parse is sent to the wrapper as 99.
	/// </summary>
	public void SetType(string strType)
	{
		int iType = 99;
		if(!int.TryParse(strType,out iType)){
			iType = 99;
		}
		WBWrapper.setType(iType);
	}

    public void SetExpiration(string expiration)
    {
        WBWrapper.setExpiration(expiration);
    }

    // ------------------Login circles cover
    public void SetLoadingCirleActive(bool active_value)
    {
        m_circle.SetActive(active_value);
        if (active_value)
        {
            m_circle.transform.parent.FindChild("PopScreenCamera").gameObject.SetActiveRecursively(active_value);
        }
    }

    private void SetBottomLabelTipsText(TotemString totem_string)
    {
        if (bottom_trans != null)
        {
            bottom_trans.FindChild("Label_Tips").GetComponent<TotemUILabel>().SetText(totem_string);
        }
    }

    private string GetBottomLabelTipText()
    {
        return bottom_trans.FindChild("Label_Tips").GetComponent<TotemUILabel>().GetText();
    }

    /// <summary>
    /// Enables or disables the server button, the tap hint and the tap collider together. When
    /// enabling with accounts, it fills the account popup, selecting the first account and then the
    /// local player's one. The popup is hidden when the server is closed or there is at most one
    /// account.
    /// </summary>
    public void SetTapToStartClickState(bool active_value)
    {
        HLog.LogError("~~~ SetTapToStartClickState : " + active_value);
        login_trans.FindChild("RightBtn").gameObject.SetActive(active_value);
        login_trans.FindChild("RightBtn").GetComponent<BoxCollider>().enabled = active_value;
        login_trans.FindChild("Tap_Pic").gameObject.SetActive(active_value);
        login_trans.GetComponent<Collider>().enabled = active_value;
        GameObject accounts = login_trans.FindChild("Accounts").gameObject;
        if (accounts == null)
        {
            return;
        }
        if (active_value && null != m_global_login_result && m_global_login_result.accountInfos.Count > 0)
        {
            accounts.SetActive(true);
            UIPopupList popList = accounts.GetComponent<UIPopupList>();
            if (popList != null)
            {
                popList.offset = new Vector3(0f, -20f, 0f);
                popList.selection = m_global_login_result.accountInfos[0].nick_name;
                popList.items.Clear();

                for (int i = 0; i < m_global_login_result.accountInfos.Count; ++i)
                {
                    // Accounts without a nickname are listed under text 10001208. OnSelectUserID
                    // maps that text back to an empty name.
                    if (m_global_login_result.accountInfos[i].nick_name.Equals(string.Empty))
                    {
                        popList.items.Add(new TotemString(10001208).GetSystemString());
                    }
                    else
                    {
                        popList.items.Add(m_global_login_result.accountInfos[i].nick_name);
                    }
                    global::AccountInfo data = m_global_login_result.accountInfos[i];
                    if (data.user_id.Equals(PNet.pNet.Instance.GetLocalPlayer().GetPlayerId()))
                    {
                        if (m_global_login_result.accountInfos[i].nick_name.Equals(string.Empty))
                        {
                            popList.selection = new TotemString(10001208).GetSystemString();
                        }
                        else
                        {
                            popList.selection = m_global_login_result.accountInfos[i].nick_name;
                        }
                    }                   
                }
                EventDelegate.Add(popList.onChange, OnSelectUserID);
            }
        }
        accounts.SetActive(active_value);
        
        if (uiAttachment.Instance.IsServerClosed 
            || (null != m_global_login_result && m_global_login_result.accountInfos.Count <= 1))
        {
            accounts.SetActive(false);
        }
    }
    /// <summary>
    /// Maps the chosen popup entry back to an account by nickname, the first match winning. It sets
    /// that player id and stores it under GAME_SERVER_USER_ID so OnGlobalLogin picks it again next
    /// time.
    /// </summary>
    public void OnSelectUserID()
    {        
        GameObject accounts = login_trans.FindChild("Accounts").gameObject;
        UIPopupList popList = accounts.GetComponent<UIPopupList>();
        string nick_name = popList.value;
        HLog.LogError("here select user " + nick_name);

        {//server return no nickname   
            if (nick_name.Equals(new TotemString(10001208).GetSystemString()))
            {
                nick_name = string.Empty;
            }
        }
        
        HLog.Log("account count = " + m_global_login_result.accountInfos.Count);
        for (int i = 0; i < m_global_login_result.accountInfos.Count; ++i)
        {
            HLog.Log("account info : nick_name = " + m_global_login_result.accountInfos[i].nick_name +
                "  user_id = " + m_global_login_result.accountInfos[i].user_id);
            if (nick_name.Equals(m_global_login_result.accountInfos[i].nick_name))
            {
                PNet.pNet.Instance.GetLocalPlayer().SetPlayerId(m_global_login_result.accountInfos[i].user_id);
                PlayerPrefs.SetInt("GAME_SERVER_USER_ID", m_global_login_result.accountInfos[i].user_id);
                HLog.Log("account found");
                break;
            }
        }
    }
    /// <summary>
    /// Sends the global login for the platform. iPhone PP users only hide the test button. Android
    /// logs in with the Prironor open id as a BAIDU user. Other platforms use the test page, where
    /// the password field holds the numeric login type.
    /// </summary>
    public void OnGlobalLoginServerConnected()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer && user_type == USER_TYPE.PP_USER)
        {
            this.transform.FindChild("Login/Buttons/btn_Test").gameObject.SetActive(false);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            UserLoginInfo tw_info;
            tw_info = new UserLoginInfo();
            tw_info.login_id = Prironor.GetOpenId();
            HLog.LogError("baidu openid" + Prironor.GetOpenId());
            tw_info.type = (int)LOGIN_FROM_TYPE.LFT_BAIDU_USER;
            // The type was just set to LFT_BAIDU_USER, so this branch is entered only if that
            // equals LFT_DEVICE_USER.
            if (tw_info.type == (int)LOGIN_FROM_TYPE.LFT_DEVICE_USER)
            {
                tw_info.login_id = SystemInfo.deviceUniqueIdentifier;
                tw_info.type = (int)LOGIN_FROM_TYPE.LFT_ANDROID_USER;
                SetAppStoreLoginUserInfo(tw_info);

            }

            HLog.LogError(" user_info.login_id : " + tw_info.login_id + "  user_info.type : " + tw_info.type);
            LoginToGlobalServer(tw_info.login_id, (PNet.LOGIN_FROM_TYPE)tw_info.type);
        }
        else
        {
            UIInput userName = pop_login_page.transform.FindChild("LoginScreen/Button").GetComponent<LoginButtonClick>().UserName;
            UIInput userPassword = pop_login_page.transform.FindChild("LoginScreen/Button").GetComponent<LoginButtonClick>().Password;
            if (userPassword.text != string.Empty)
            {
                // int.Parse throws when the test page's password field is not a number. A number
                // matching no case logs in as a test user.
                int _type = int.Parse(userPassword.text);
                switch (_type)
                {
                    case (int)PNet.LOGIN_FROM_TYPE.LFT_DEVICE_USER:
                        LoginToGlobalServer(userName.text, PNet.LOGIN_FROM_TYPE.LFT_DEVICE_USER);
                        break;
                    case (int)PNet.LOGIN_FROM_TYPE.LFT_FACEBOOK_USER:
                        LoginToGlobalServer(userName.text, PNet.LOGIN_FROM_TYPE.LFT_FACEBOOK_USER);
                        break;
                    case (int)PNet.LOGIN_FROM_TYPE.LFT_GOOGLE_USER:
                        LoginToGlobalServer(userName.text, PNet.LOGIN_FROM_TYPE.LFT_GOOGLE_USER);
                        break;
                    case (int)PNet.LOGIN_FROM_TYPE.LFT_SINA_USER:			
                    case (int)PNet.LOGIN_FROM_TYPE.LFT_TENTACLE_USER:
                        LoginToGlobalServer(userName.text, PNet.LOGIN_FROM_TYPE.LFT_SINA_USER);
                        break;
                    case (int)PNet.LOGIN_FROM_TYPE.LFT_QQ_USER:
                        LoginToGlobalServer(userName.text, PNet.LOGIN_FROM_TYPE.LFT_QQ_USER);
                        break;
					case (int)PNet.LOGIN_FROM_TYPE.LFT_KOREA_USER:
						LoginToGlobalServer(userName.text,PNet.LOGIN_FROM_TYPE.LFT_KOREA_USER);
						break;
					case (int)PNet.LOGIN_FROM_TYPE.LFT_JAPAN_USER:
						LoginToGlobalServer(userName.text,PNet.LOGIN_FROM_TYPE.LFT_JAPAN_USER);
						break;
					case (int)PNet.LOGIN_FROM_TYPE.LFT_WECHAT_USER:
						LoginToGlobalServer(userName.text,PNet.LOGIN_FROM_TYPE.LFT_WECHAT_USER);
						break;
					case (int)PNet.LOGIN_FROM_TYPE.LFT_PP_USER:
						LoginToGlobalServer(userName.text,PNet.LOGIN_FROM_TYPE.LFT_PP_USER);
						break;
					case (int)PNet.LOGIN_FROM_TYPE.LFT_BAIDU_USER:
						LoginToGlobalServer(userName.text,PNet.LOGIN_FROM_TYPE.LFT_BAIDU_USER);
						break;
                    case (int)PNet.LOGIN_FROM_TYPE.LFT_XIAOMI_USER:
                        LoginToGlobalServer(userName.text, PNet.LOGIN_FROM_TYPE.LFT_XIAOMI_USER);
                        break;
                    case (int)PNet.LOGIN_FROM_TYPE.LFT_ANDROID_USER:
                        LoginToGlobalServer(userName.text, PNet.LOGIN_FROM_TYPE.LFT_ANDROID_USER);
                        break;
					case (int)PNet.LOGIN_FROM_TYPE.LFT_DEVICE_USER_PASSWORD:
					    LoginToGlobalServer(userName.text, PNet.LOGIN_FROM_TYPE.LFT_DEVICE_USER_PASSWORD);
						break;
                    case (int)PNet.LOGIN_FROM_TYPE.LFT_YY_USER:
                        LoginToGlobalServer(userName.text, PNet.LOGIN_FROM_TYPE.LFT_YY_USER);
                        break;
                    default:
                        LoginToGlobalServer(userName.text, PNet.LOGIN_FROM_TYPE.LFT_TEST_USER); //default use device login  
                        break;
                }
            }
            else
            {
                LoginToGlobalServer(userName.text, PNet.LOGIN_FROM_TYPE.LFT_TEST_USER);
            }
        }
    }
    /// <summary>
    /// Resets the progress bar and applies the version info parsed by InitVersionInfo.
    /// </summary>
    void CheckVersion()
    {
        FROM_TYPE m_nFrom_Type = FROM_TYPE.GOOGLE_PLAY;
        ResetSliderValue();
        OnVersionChecked(m_version_info);       
    }
    /// <summary>
    /// Pushes the server versions into VersionManager. A forced app upgrade shows the update dialog
    /// and returns before m_has_check_version is set, so Update never starts the download. A forced
    /// resource upgrade starts the list download. Any exception ends with a VersionInfo timeout.
    /// </summary>
    public void OnVersionChecked(PNet.pNet.VersionInfo version_info)
    {
        try
        {
            VersionManager.Instance.ServerAppVersion     = version_info.app_version;
            VersionManager.Instance.ServerResourceVersion = version_info.resource_version;
            VersionManager.Instance.ServerResourceURL    = version_info.resource_url;
            VersionManager.Instance.MD5_MAINTREE = version_info.md5_maintree;
            if (VersionManager.Instance.AppNeedUpgrade() == UPGRADE_TYPE.FORCE)
            {
                HLog.LogError("force download app");
                uiAttachment.Instance.ShowAndroidDialog(GlobalDef.ID_GOOGLEUPDATE);
                return;
            }
            if(VersionManager.Instance.ResourceNeedUpgrade() == UPGRADE_TYPE.FORCE)
            {
                HLog.LogError("force download");
                OnlineUpgradeManager.Instance.DownloadResourceList();
            }

            m_has_check_version = true;
            bottom_trans.gameObject.SetActive(true);
        }
        catch (Exception e)
        {
            HLog.Log("catch some exception  " + e.ToString());
            if (DetectLeaks.Instance != null) DetectLeaks.Instance.AddString("catch some exception  " + e.ToString());
            OnTimeOut(LoginTimeOutEnum.VersionInfo);
        }
    }
    //对话框确定
    public void UpdateApp()
    {
        // The store URL is opened only when OBB files are not used. The app quits in both cases.
        if (!uiAttachment.Instance.Useobb)
        {
            string url = GlobalDef.ANDROID_UPDATE_URL;
            Application.OpenURL(url);
        }
        Application.Quit();
    }

    /// <summary>
    /// Each frame: while version checking is done it shows upgrade progress, starts the config
    /// download once the upgrade finishes, and then shows the login once. It also creeps the
    /// loading bar and times out an SDK login after 3 seconds.
    /// </summary>
    void Update()
    {
        if (m_has_check_version)
        {
            float process = OnlineUpgradeManager.Instance.GetUpgradeProcess();
            if (!m_upgrade_finished)
            {
                    // Tip reads "(loaded/total) tip current item", and the bar follows
                    // GetUpgradeProcess.
                    string tipStr = "(" + OnlineUpgradeManager.Instance.LoadingIndex.ToString() + "/" + OnlineUpgradeManager.Instance.UpgradeResourceList.Count.ToString()+") " + GlobalDef.IncrementalUpdateTip + " " + OnlineUpgradeManager.Instance.GetCurItem();
                    SetSliderValue(tipStr, process);
            }
            if (OnlineUpgradeManager.Instance.IsFinished() && !m_configloading)
            {
                bottom_trans.gameObject.SetActive(false);
                string config = "gameconfig";
                StartCoroutine(StartConfigDownload(config));
                m_configloading = true;
            }
            if (OnlineUpgradeManager.Instance.IsFinished() && !m_upgrade_finished && m_configloaded)
            {
                // show login
                InitScreenUI();
                m_upgrade_finished = true;
                ResManager.Instance.Init();
                if (pop_login_page != null)
                {
                    pop_login_page.SetActive(false);
                }
                
                // A stored non-device login goes straight to the server list. A device user uses a
                // pending BaiduMsg if there is one and clears it; otherwise the Android login
                // button is shown.
                UserLoginInfo _userInfo = GetAppStoreLoginUserInfo();
                if (_userInfo.type != (int)LOGIN_FROM_TYPE.LFT_DEVICE_USER)
                {
                    StartCoroutine(BeginGetServerList());
                }
                else
                {
                    if (uiAttachment.BaiduMsg
                        != null && uiAttachment.BaiduMsg != string.Empty && uiAttachment.BaiduMsg != string.Empty)
                    {
                        LD_loginCallback(uiAttachment.BaiduMsg);
                        uiAttachment.BaiduMsg=string.Empty;
                    }
                    else
                    {
                        SetAndroidBtnActive(true);
                    }
                }
            }
        }

        if (isInLoadingScreen)
        {
            float old_value = GetSliderValue();
            // Adds 0.1 per second while at or below 0.95, so the bar stops just past 0.95 until
            // real progress arrives. Example: at 60 fps each frame adds about 0.0017.
            if (old_value <= 0.95f)
            {
                old_value += Time.deltaTime * 0.1f;

            }
            SetSliderValue(old_value);
        }

        if (m_connect_Sdk)
        {
            waitTime += Time.deltaTime;
            if (waitTime > 3f)
            {
                waitTime = 0;
                m_connect_Sdk = false;
                SetLoadingCirleActive(false);
                SetAndroidBtnActive(true);
            }
        }
    }

        

    /// <summary>
    /// Downloads the config bundle, loads its four Conf assets in sequence and resets the game
    /// config from them. It then reapplies preferences, initialises the network and sets
    /// m_configloaded. A bundle that fails to load ends the game with code -5.
    /// </summary>
    IEnumerator StartConfigDownload(string config_name)
    {
        ReconnectCount = 0;
        
        yield return 2;
        Loaded = false;
        
        WWW www = VersionManager.Instance.InstanceWWW(config_name);

        yield return www;
        if (null != www)
        {
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                // An empty bundle only logs. m_configloaded stays false, so Update never shows the
                // login.
                if(null==www.assetBundle)
                {
                    HLog.LogError("empty asset bunlde,may mismatch version");
                    yield break;
                }
                //find config file
                if (uiAttachment.Instance != null)
                {
                    
                    AssetBundleRequest conf_req1 = www.assetBundle.LoadAsync("GameConf".ToLower(), typeof(Conf));
                    yield return conf_req1;
                    AssetBundleRequest conf_req2 = www.assetBundle.LoadAsync("GameConf2".ToLower(), typeof(Conf2));
                    yield return conf_req2;
                    AssetBundleRequest conf_req3 = www.assetBundle.LoadAsync("GameConf3".ToLower(), typeof(Conf3));
                    yield return conf_req3;
                    AssetBundleRequest conf_req4 = www.assetBundle.LoadAsync("GameConf4".ToLower(), typeof(Conf4));
                    yield return conf_req4;
                    //reset value loaded from asset bundle
                    uiAttachment.Instance.ResetGameConfig(conf_req1.asset as Conf,
                                                            conf_req2.asset as Conf2,
                                                            conf_req3.asset as Conf3,
                                                            conf_req4.asset as Conf4);
                    uiAttachment.Instance.Bundle = www.assetBundle;

                    GC.Collect();

                    // read player preferences
                    PlayerPreferences.Instance.ReadData();
                    PlayerPreferences.Instance.ApplySetting();
                    //init net from configuration
                    NetController.Init();
                    m_configloaded = true;
                }
            }
            else
            {
                HLog.LogError("StartScreen Download Game Config Error!!! From:" + www.url + " Error: " + www.error);
                if (uiAttachment.Instance != null)
                {
                    uiAttachment.Instance.OnGameEndTimeOut(-5);
                    yield break;
                }
            }
        }
        else
        {
            HLog.LogError("  config_name : " + config_name);
            HLog.LogError("www is null !!!!!!!!!!!!!!!!!!");
        }        
    }

    /// <summary>
    /// Caches the registration page's labels and inputs and wires its buttons and submit events. It
    /// does nothing when the page is not assigned.
    /// </summary>
    private void InitRegistPage()
    {
        if (null == m_RegistPage) return;
        m_RegistPage.SetActive(false);        
        
        m_Name = m_RegistPage.transform.Find("Name/Label").GetComponent<TotemUILabel>();
        m_Password = m_RegistPage.transform.Find("Password/Label").GetComponent<TotemUILabel>();
        m_NameTips = m_RegistPage.transform.Find("Name_tips").GetComponent<TotemUILabel>();
        m_PasswordTips = m_RegistPage.transform.Find("Pwd_tips").GetComponent<TotemUILabel>();

        Transform RightBtn = m_RegistPage.transform.Find("RightBtn");
        UIEventListener.Get(RightBtn.gameObject).onClick = OnRightBtnClick;
        Transform LeftBtn = m_RegistPage.transform.Find("LeftBtn");
        UIEventListener.Get(LeftBtn.gameObject).onClick = OnLeftBtnClick;
        HLog.LogError("  m_LoginName : " + m_LoginName);

        name_input = m_RegistPage.transform.Find("Name").GetComponent<UIInput>();
        password_input = m_RegistPage.transform.Find("Password").GetComponent<UIInput>();
        EventDelegate.Add(name_input.onSubmit, SetNameText);
        EventDelegate.Add(password_input.onSubmit, SetPasswordText);
    }

    /// <summary>
    /// Reads the stored login mode, where unset counts as 2. Mode 2, or m_bind_tips equal to 0,
    /// runs the fast device registration; otherwise the page opens in that mode.
    /// </summary>
    private void InitLoginUI()
    {
        LoginType = PlayerPrefs.GetInt("KOREA_LOGIN_TYPE", -1);
        HLog.LogError(" LoginType : " + LoginType+" m_bind_tips : "+m_bind_tips);
        if (LoginType == -1)
            LoginType = 2;
        if (LoginType == 2 || m_bind_tips == 0)
        {
            SendFastRegist();
        }
        else
        {
            InitRegistUI(LoginType);
        }
    }

    /// <summary>
    /// Fills the page for mode 0 (bind, no back button) or mode 1 (login, with back button). Other
    /// modes leave the labels empty and still show the page.
    /// </summary>
    private void InitRegistUI(int type)
    {
        string strname = string.Empty;
        string strpwd = string.Empty;
        string strok = string.Empty;
        string strcancel = string.Empty;

        m_Name.SetText(string.Empty);
        m_Password.SetText(string.Empty);
        if (type == 0)
        {
            strname = new TotemString(10001349).GetSystemString();
            strpwd = new TotemString(10001350).GetSystemString();
            strok = new TotemString(10001346).GetSystemString();
            strcancel = new TotemString(10001351).GetSystemString();
            m_NameTips.SetText(new TotemString(10001352));
            m_PasswordTips.SetText(new TotemString(10001352));
            m_RegistPage.transform.Find("LeftBtn").gameObject.SetActive(false);
        }
        else if (type == 1)
        {
            strname = new TotemString(10001363).GetSystemString();
            strpwd = new TotemString(10001364).GetSystemString();
            strok = new TotemString(10000090).GetSystemString();
            strcancel = new TotemString(10001347).GetSystemString();
            m_NameTips.SetText(string.Empty);
            m_PasswordTips.SetText(string.Empty);
            m_RegistPage.transform.Find("LeftBtn").gameObject.SetActive(true);
        }

        if (null != m_RegistPage)
        {
            m_RegistPage.SetActive(true);
        }
        m_RegistPage.transform.Find("Login_Id").GetComponent<TotemUILabel>().SetText(new TotemString(strname));
        m_RegistPage.transform.Find("Login_Password").GetComponent<TotemUILabel>().SetText(new TotemString(strpwd));
        m_RegistPage.transform.Find("RightBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(strok));
        m_RegistPage.transform.Find("LeftBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000638));

        UIInput nameinput = m_RegistPage.transform.Find("Name").GetComponent<UIInput>();
        nameinput.activeTextColor = Color.black;
        password_input.activeTextColor = Color.black;
    }

    UIInput name_input;
    UIInput password_input;

    /// <summary>
    /// The name is lowercased when submitted, and the password is cleared so it must be entered
    /// again for the new name.
    /// </summary>
    public void SetNameText()
    {
        m_LoginName = name_input.value.ToLower();
        m_NameTips.SetText(string.Empty);
        m_PasswordTips.SetText(string.Empty);
        m_LoginPwd = string.Empty;
        HLog.LogError(" m_LoginName : " + m_LoginName);
        m_Password.SetText(string.Empty);
    }

    public void SetPasswordText()
    {
        m_LoginPwd = password_input.value;
        m_PasswordTips.SetText(string.Empty);
    }

    /// <summary>
    /// Switches the page into login mode with empty name and password and disables tap-to-start
    /// meanwhile.
    /// </summary>
    private void OnLoginLeftClick(GameObject go)
    {
        SetTapToStartClickState(false);
        m_LoginName = string.Empty;
        m_LoginPwd = string.Empty;
        LoginType = 1;
        InitRegistUI(LoginType);
    }

    /// <summary>
    /// Closes the page and re-enables tap-to-start.
    /// </summary>
    private void OnLeftBtnClick(GameObject go)
    {
        SetTapToStartClickState(true);
        if (null != m_RegistPage)
        {
            m_RegistPage.SetActive(false);
        }
    }

    /// <summary>
    /// Name and password must both pass IsCharsAndNumbers. Mode 0 then binds and mode 1 logs in. A
    /// bad name is reported before a bad password.
    /// </summary>
    private void OnRightBtnClick(GameObject go)
    {        
        bool IsValidName = uiAttachment.Instance.IsCharsAndNumbers(m_LoginName);
        bool IsValidPswd = uiAttachment.Instance.IsCharsAndNumbers(m_LoginPwd);
        HLog.LogError(" LoginType : " + LoginType +
            " m_LoginName : " + m_LoginName +
            "  bValidName : " + IsValidName + 
            " bValidPwd : " + IsValidPswd);
        if(IsValidName && IsValidPswd)
        {
			if(LoginType == 0 )
            {
				SendBindAccounts();
            }
            else if (LoginType == 1)
            {
                SendLoginRequest();
            } 
        }
        else if(!IsValidName)
        {
            if (loginNotifyScreen != null)
            {
                loginNotifyScreen.ShowMessage(new TotemString(10001355).GetSystemString());
            }
        }
        else if(!IsValidPswd)
        {
            if (loginNotifyScreen != null)
            {
                loginNotifyScreen.ShowMessage(new TotemString(10001356).GetSystemString());
            }
        }
    }

    private void SendLoginRequest()
    {
        HLog.LogError("  SendLoginRequest LoginType : " + LoginType);

        SendLogin();  
    }

    string m_RegistString = string.Empty;
    string m_RequestRegist = string.Empty;
    string m_RegistName = string.Empty;
    
    /// <summary>
    /// Registers name and password. The sign is the lowercase MD5 of game, name, gateway time and
    /// key, cut to 28 characters from index 2. Example: a 32-character digest loses its first two
    /// and last two characters.
    /// </summary>
    private void SendRegist()
    {
        string _url = GlobalDef.RegistURL;
        string game = GlobalDef.GameName;
        int timestamp = PNet.pNet.Instance.GetCurrentGatewayTime();
        string key = GlobalDef.RegistKey;
        string src = game + m_LoginName + timestamp + key;
        string md5 = PNet.Tools.ComputeMD5Str(src).ToLower();

        HLog.LogError("  signMD5 : " + md5);
        md5 = md5.Substring(2, 28);

        HLog.LogError("  signMD5.Substring(2, 28) : " + md5);
        string regisURL = string.Format("{0}{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}", 
            _url, GlobalDef.string_user, m_LoginName, 
            GlobalDef.string_pwd, m_LoginPwd,
            GlobalDef.string_game, game,
            GlobalDef.string_timestamp, timestamp, 
            GlobalDef.string_sign, md5);

        SetLoadingCirleActive(true);
        m_bHttpSet = false;
        BeginRequestUrl(regisURL, SetRegistString, OnRegistTimeout, 10f, 1);
    }

    /// <summary>
    /// Registration callback. It releases the polling flag and hides the circle. Code "1" logs in
    /// only while m_bStartLogin is set; code -2502012 shows its own message, and other codes are
    /// only logged.
    /// </summary>
    void SetRegistString(string str)
    {
        m_RegistString = str;
        m_bHttpSet = true;

        string return_code = uiAttachment.Instance.GetValueInStringJsonByKey(str, GlobalDef.return_code);
        string return_msg = uiAttachment.Instance.GetValueInStringJsonByKey(str, GlobalDef.return_msg);

        HLog.LogError("  SetRegistString    str : " + str +
                 "  return_code : " + return_code +
                 "  return_msg : " + return_msg+"  m_bStartLogin : "+m_bStartLogin);        

        SetLoadingCirleActive(false);
        
		if (return_code.Equals("1"))
        {
			if(m_bStartLogin){
            	SendLogin();
			}
        }
        else
        {
            if (loginNotifyScreen != null)
            {
                if (return_code.Equals("-2502012"))
                {
                    loginNotifyScreen.ShowMessage(new TotemString(10001362).GetSystemString());
                }
            }
            HLog.LogError("SetRegistString Error :" + return_code);
        }
    }

    private void OnRegistTimeout(string str)
    {
        OnTimeOut(LoginTimeOutEnum.KoreaRegistTimeOut);
    }

    string m_LoginString = string.Empty;
    string m_FastRegistString = string.Empty;
    string m_BindAccountsString = string.Empty;
    /// <summary>
    /// Asks the server for a generated account name, signed with game, gateway time and key only,
    /// cut the same way as in SendRegist.
    /// </summary>
    private void RequestRegistName()
    {
        string _url = GlobalDef.AutoRegistURL;
        string game = GlobalDef.GameName;
        int timestamp = PNet.pNet.Instance.GetCurrentGatewayTime();
        string key = GlobalDef.RegistKey;
        string src = game + timestamp + key;
        string md5 = PNet.Tools.ComputeMD5Str(src).ToLower();
        md5 = md5.Substring(2, 28);

        string regisURL = string.Format("{0}{1}={2}&{3}={4}&{5}={6}", _url,
            GlobalDef.string_game, game,
            GlobalDef.string_timestamp, timestamp,
            GlobalDef.string_sign, md5);

        HLog.LogError("  _url : " + regisURL);

        SetLoadingCirleActive(true);
        m_bHttpSet = false;
        BeginRequestUrl(regisURL, SetRequestRegistString, OnRegistNameTimeout, 10f, 1);
    }

    /// <summary>
    /// On code "1" the generated name fills the name label and becomes the lowercased login name.
    /// Other codes are shown as an error message.
    /// </summary>
    void SetRequestRegistString(string str)
    {
        m_RequestRegist = str;
        m_bHttpSet = true;

        string return_code = uiAttachment.Instance.GetValueInStringJsonByKey(str, GlobalDef.return_code);
        string return_msg = uiAttachment.Instance.GetValueInStringJsonByKey(str, GlobalDef.return_msg);
        m_RegistName = uiAttachment.Instance.GetValueInStringJsonByKey(str, GlobalDef.string_user);
        HLog.LogError("  SetRequestRegistString    str : " + str +
                 "  return_code : " + return_code +
                 "  return_msg : " + return_msg +" return_user : "+m_RegistName);

        SetLoadingCirleActive(false);

        if (return_code.Equals("1"))
        {
            m_Name.SetText(new TotemString(m_RegistName));
            m_LoginName = m_RegistName.ToLower();
        }
        else
        {
            if (loginNotifyScreen != null)
            { 
                loginNotifyScreen.ShowMessage("SetFastRegist Error :" + return_code);
            }
        }
    }

    private void OnRegistNameTimeout(string str)
    {
        OnTimeOut(LoginTimeOutEnum.KoreaRegistNameTimeOut);
    }

    /// <summary>
    /// Logs in with name and password. The sign uses game, name, time and key, cut to 28 characters
    /// from index 2. The reply goes to SetLoginString.
    /// </summary>
    private void SendLogin()
    {
        string _url = GlobalDef.LoginURL;
        string game = GlobalDef.GameName;
        int timestamp = PNet.pNet.Instance.GetCurrentGatewayTime();
        string key = GlobalDef.RegistKey;
        string src = game + m_LoginName + timestamp + key;
        string md5 = PNet.Tools.ComputeMD5Str(src).ToLower();
        md5 = md5.Substring(2, 28);

        string loginURL = string.Format("{0}{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}", 
            _url, 
            GlobalDef.string_game, game,
            GlobalDef.string_user, m_LoginName,
            GlobalDef.string_pwd, m_LoginPwd,
            GlobalDef.string_timestamp, timestamp,
            GlobalDef.string_sign, md5);

        SetLoadingCirleActive(true);
        m_bHttpSet = false;
        BeginRequestUrl(loginURL, SetLoginString, OnLoginTimeout, 10f, 1);

    }

    /// <summary>
    /// Login callback. The session key is read before the code is checked. On code "1" it closes
    /// the pages, saves the DES-encrypted name and password as the stored login and fetches the
    /// server list. Two known failure codes get their own texts, and others show the raw code.
    /// </summary>
    void SetLoginString(string str)
    {
        SetLoadingCirleActive(false);

        m_bHttpSet = true;
        m_LoginString = str;
        m_SessionKey = uiAttachment.Instance.GetValueInStringJsonByKey(m_LoginString, GlobalDef.session_key);
        string return_code = uiAttachment.Instance.GetValueInStringJsonByKey(str, GlobalDef.return_code);
        string return_msg = uiAttachment.Instance.GetValueInStringJsonByKey(str, GlobalDef.return_msg);

        HLog.LogError("  SetLoginString   return_code : " + return_code +"  return_msg : " + return_msg);
        
        if (return_code.Equals("1"))
        {
            if (null != m_RegistPage)
            {
                m_RegistPage.SetActive(false);
            }
            if (null != m_LicensePage)
            {
                m_LicensePage.SetActive(false);
            }
            if (null != m_RegistPage)
            {
                m_RegistPage.SetActive(false);
            }
			 UserLoginInfo _user;
            _user = new UserLoginInfo();
            
            string _des_name = uiAttachment.Instance.DesEncrypt(m_LoginName);
            string _des_password = uiAttachment.Instance.DesEncrypt(m_LoginPwd);
            _user.login_id = _des_name;
			_user.password = _des_password;

            HLog.LogError(" m_LoginName : " + m_LoginName + "  des_name : " + _des_name);

            SetAppStoreLoginUserInfo(_user);
            HLog.LogError(" user_info.login_id : " + _user.login_id +
                          " user_info.type : " + _user.type);
            StartCoroutine(BeginGetServerList());
        }
        else
        {
            if (loginNotifyScreen != null)
            {
                if (return_code.Equals("-2501033"))
                {
                    loginNotifyScreen.ShowMessage(new TotemString(10001360).GetSystemString());
                }
                else if (return_code.Equals("-2501023"))
                {
                    loginNotifyScreen.ShowMessage(new TotemString(10001361).GetSystemString());
                }
                else
                {
                    loginNotifyScreen.ShowMessage("Error code : " + return_code);
                }
            }            
            HLog.LogError("SetLoginString Error :" + return_code);
        }
    }

    private void OnLoginTimeout(string str)
    {
        OnTimeOut(LoginTimeOutEnum.TWParamError);
    }

    /// <summary>
    /// Registers this device without a name. The sign covers game, device id, gateway time and key,
    /// and is cut to 28 characters from index 2.
    /// </summary>
    private void SendFastRegist()
    {
        string _url = GlobalDef.FastRegistURL;
        string game = GlobalDef.GameName;
        string key = GlobalDef.RegistKey;
        string device_id = SystemInfo.deviceUniqueIdentifier;

        HLog.LogError("  device_id : " + device_id);
        int timestamp = PNet.pNet.Instance.GetCurrentGatewayTime();
        string src = game + device_id + timestamp + key;
        string md5 = PNet.Tools.ComputeMD5Str(src).ToLower();
        
        HLog.LogError("  signMD5 : " + md5);       
        md5 = md5.Substring(2, 28);
        HLog.LogError("  signMD5.Substring(2, 28) : " + md5);

        string regisURL = string.Format("{0}{1}={2}&{3}={4}&{5}={6}&{7}={8}", _url,
            GlobalDef.string_game,game,
            GlobalDef.device_id,device_id,
            GlobalDef.string_timestamp,timestamp,
            GlobalDef.string_sign,md5);

        HLog.LogError("  _url : " + regisURL);

        SetLoadingCirleActive(true);
        m_bHttpSet = false;
        BeginRequestUrl(regisURL, SetFastRegistString, OnFastRegistTimeout, 10f, 1);
    }

    /// <summary>
    /// Fast registration callback. It records the bind flag and session key whatever the code. On
    /// code "1" it stores login mode 2, saves the encrypted current name as the stored login and
    /// fetches the server list.
    /// </summary>
    void SetFastRegistString(string str)
    {
        m_FastRegistString = str;
        m_bHttpSet = true;

        string return_code = uiAttachment.Instance.GetValueInStringJsonByKey(str, GlobalDef.return_code);
        string return_msg = uiAttachment.Instance.GetValueInStringJsonByKey(str, GlobalDef.return_msg);
        string is_bind = uiAttachment.Instance.GetValueInStringJsonByKey(str, GlobalDef.is_bind);
        if ("1" == is_bind)
        {
            PlayerPrefs.SetInt("KOREA_IS_BIND_ACCOUNT",1);
        }
        m_SessionKey = uiAttachment.Instance.GetValueInStringJsonByKey(str, GlobalDef.session_key);

        HLog.LogError("  SetFastRegistString    return_code : " + return_code +
                 "  return_msg : " + return_msg);

        SetLoadingCirleActive(false);

        if (return_code.Equals("1"))
        {			
			PlayerPrefs.SetInt("KOREA_LOGIN_TYPE",2);

            UserLoginInfo _user;
            _user = new UserLoginInfo();

            string _des_name = uiAttachment.Instance.DesEncrypt(m_LoginName);
            _user.login_id = _des_name;

            HLog.LogError(" m_LoginName : " + m_LoginName + "  des_name : " + _des_name);

            SetAppStoreLoginUserInfo(_user);
            HLog.LogError(" user_info.login_id : " + _user.login_id +" user_info.type : " + _user.type);

            StartCoroutine(BeginGetServerList());
        }
        else
        {
            if (loginNotifyScreen != null)
            {
                loginNotifyScreen.ShowMessage("Error code : " + return_code);
            }
            HLog.LogError("SetRegistString Error :" + return_code);
        }
    }

    private void OnFastRegistTimeout(string str)
    {
        OnTimeOut(LoginTimeOutEnum.KoreaFastRegistTimeOut);
    }

    /// <summary>
    /// Binds this device to the entered name and password. The sign covers game, device id, name,
    /// time and key, and is cut like the others.
    /// </summary>
    private void SendBindAccounts()
    {
        string _url = GlobalDef.BindAccountURL;
        string game = GlobalDef.GameName;
        string device_id = SystemInfo.deviceUniqueIdentifier;
        int timestamp = PNet.pNet.Instance.GetCurrentGatewayTime();
        string key = GlobalDef.RegistKey;
        string src = game + device_id + m_LoginName + timestamp + key;
        string md5 = PNet.Tools.ComputeMD5Str(src).ToLower();
        
        HLog.LogError("  signMD5 : " + md5);
        md5 = md5.Substring(2, 28);
        HLog.LogError("  signMD5.Substring(2, 28) : " + md5);

        string bilURL = string.Format("{0}{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}&{11}={12}",_url,
            GlobalDef.string_game, game,
            GlobalDef.device_id, device_id,
            GlobalDef.string_user, m_LoginName,
            GlobalDef.string_pwd, m_LoginPwd,
            GlobalDef.string_timestamp, timestamp,
            GlobalDef.string_sign, md5);

        SetLoadingCirleActive(true);
        m_bHttpSet = false;
        BeginRequestUrl(bilURL, SetBindAccountsString, SetBindAccountsString, 10f, 1);
    }

    /// <summary>
    /// On code "1" it marks the account bound and logs in with the same name and password.
    /// Otherwise it shows the code.
    /// </summary>
    void SetBindAccountsString(string str)
    {
        m_BindAccountsString = str;
        m_bHttpSet = true;

        string return_code = uiAttachment.Instance.GetValueInStringJsonByKey(str, GlobalDef.return_code);
        string return_msg = uiAttachment.Instance.GetValueInStringJsonByKey(str, GlobalDef.return_msg);
        
        HLog.LogError("  SetBindAccountsString    str : " + str +
                 "  return_code : " + return_code +
                 "  return_msg : " + return_msg);

        SetLoadingCirleActive(false);

        if (return_code.Equals("1"))
        {
            PlayerPrefs.SetInt("KOREA_IS_BIND_ACCOUNT",1);

            SendLogin();
        }
        else
        {
            if (loginNotifyScreen != null)
            { 
                loginNotifyScreen.ShowMessage("Error code : " + return_code);
            }
            HLog.LogError("SetRegistString Error :" + return_code);
        }
    }

    private void OnBindAccountsTimeout(string str)
    {
        OnTimeOut(LoginTimeOutEnum.KoreaBindAccountsTimeOut);
    }

    /// <summary>
    /// Resets both agreements to unchecked with the scrollbars at the top. The confirm button stays
    /// disabled and grey until both boxes are checked.
    /// </summary>
    private void InitLicensePage()
    {
        if (null == m_LicensePage) return;
        m_bAgree0 = m_bAgree1 = false;

		m_LicensePage.transform.Find("TextList_0/ItemList/Table/Text").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.License0));
		m_LicensePage.transform.Find("TextList_1/ItemList/Table/Text").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.License1));

        m_agree0 = m_LicensePage.transform.Find("Button0/Ok");
        m_agree0.gameObject.SetActive(false);
        m_agree1 = m_LicensePage.transform.Find("Button1/Ok");
        m_agree1.gameObject.SetActive(false);
		Transform scrollbar0 = m_LicensePage.transform.Find("TextList_0/ScrollBar");
		if(null != scrollbar0)
		{
			scrollbar0.GetComponent<UIScrollBar>().value = 0f;
		}
		
		Transform scrollbar1 = m_LicensePage.transform.Find("TextList_1/ScrollBar");
		if(null != scrollbar1)
		{
			scrollbar1.GetComponent<UIScrollBar>().value = 0f;
		}
        Transform cancelTrans = m_LicensePage.transform.Find("CancelBtn");
        if (null != cancelTrans)
        {
            cancelTrans.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000543));
            UIEventListener.Get(cancelTrans.gameObject).onClick = OnCancelLicenseClick;
        }

        m_confirmTrans = m_LicensePage.transform.Find("ConfirmBtn");
        if (null != m_confirmTrans)
        {
            m_confirmTrans.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000542));
            UIEventListener.Get(m_confirmTrans.gameObject).onClick = OnAgreeLicenseClick;
            m_OkSprite = m_confirmTrans.Find("Background").GetComponent<UISlicedSprite>();
            m_confirmTrans.GetComponent<BoxCollider>().enabled = false;
            m_OkSprite.spriteName = "btn_grey_small";
        }

        m_LicensePage.transform.Find("Label_0").GetComponent<TotemUILabel>().SetText(new TotemString(36000541));
        m_LicensePage.transform.Find("Label_1").GetComponent<TotemUILabel>().SetText(new TotemString(36000541));
        Transform agree0 = m_LicensePage.transform.Find("Button0");
        if (null != agree0)
        {
            UIEventListener.Get(agree0.gameObject).onClick = OnAgree0Click;
        }
        Transform agree1 = m_LicensePage.transform.Find("Button1");
        if (null != agree1)
        {
            UIEventListener.Get(agree1.gameObject).onClick = OnAgree1Click;
        }
    }

    /// <summary>
    /// Login proceeds only when both license boxes are checked.
    /// </summary>
    private void OnAgreeLicenseClick(GameObject go)
    {
        if(m_bAgree0 && m_bAgree1)
        {
            SendLoginRequest();
        }
    }

    private void OnCancelLicenseClick(GameObject go)
    {
        if (null != m_LicensePage)
        {
            m_LicensePage.SetActive(false);
        }
    }

    /// <summary>
    /// Each click toggles its agreement and tick mark, then updates the confirm button.
    /// </summary>
    private void OnAgree0Click(GameObject go)
    {
        m_bAgree0 = !m_bAgree0;
        if(null != m_agree0)
        {
            m_agree0.gameObject.SetActive(m_bAgree0);
        }
        SetConfirmBtnState();
      
    }

    private void OnAgree1Click(GameObject go)
    {
        m_bAgree1 = !m_bAgree1;
        if(null != m_agree1)
        {
            m_agree1.gameObject.SetActive(m_bAgree1);
        }
        SetConfirmBtnState();
    }

    /// <summary>
    /// The confirm button's collider and sprite follow whether both agreements are set.
    /// </summary>
    private void SetConfirmBtnState()
    {
        if (m_bAgree0 && m_bAgree1)
        {
            m_confirmTrans.GetComponent<BoxCollider>().enabled = true;
            m_OkSprite.spriteName = "btn_blue_small";
        }
        else
        {
            m_confirmTrans.GetComponent<BoxCollider>().enabled = false;
            m_OkSprite.spriteName = "btn_grey_small";
        }
    }

	/// <summary>
	/// Opens the SDK login and sets m_connect_Sdk. If no callback arrives within 3 seconds, Update
	/// hides the circle and shows the login button again.
	/// </summary>
	private void OnPrironorLoginClick(GameObject go)
	{
        if (DetectLeaks.Instance != null) DetectLeaks.Instance.AddString("[CTX]--------- OnPrironorLoginClick");
		HLog.LogError("[CTX]--------- OnPrironorLoginClick");
		
		SetLoadingCirleActive(true);
		m_connect_Sdk=true;
		Prironor.ShowLogin();
		SetAndroidBtnActive(false);
	}
    /// <summary>
    /// Same as the Prironor button, but opens the SDK's Tencent login with "wechat";
    /// OnAndroidQQLogin passes "qq".
    /// </summary>
    private void OnAndroidWeChatLogin(GameObject go)
    {
        if (DetectLeaks.Instance != null) DetectLeaks.Instance.AddString("[CTX]--------- OnPrironorLoginClick");

        SetLoadingCirleActive(true);
        m_connect_Sdk = true;
        Prironor.ShowTencentLogin("wechat");
        SetAndroidBtnActive(false);
    }
    private void OnAndroidQQLogin(GameObject go)
    {
        if (DetectLeaks.Instance != null) DetectLeaks.Instance.AddString("[CTX]--------- OnPrironorLoginClick");

        SetLoadingCirleActive(true);
        m_connect_Sdk = true;
        Prironor.ShowTencentLogin("qq");
        SetAndroidBtnActive(false);
    }
	
    /// <summary>
    /// SDK login result "openid|gameid|sessionid|channelid". The four parts are passed to Prironor,
    /// the login info is set and the server list is fetched. A message with fewer than four parts
    /// makes the indexing throw, and an empty one only hides the circle.
    /// </summary>
    public void LD_loginCallback(string msg)
    {
        m_connect_Sdk = false;
		HLog.LogError("loginCallback  beigin"+msg);
        SetLoadingCirleActive(false);
        if (msg != string.Empty && msg.Length > 0)
        {
			string[] loginInfo = msg.Split('|');
            if (msg != null)
            {
				Prironor.SetOpenId(loginInfo[0]);
				Prironor.SetGameId(loginInfo[1]);
				Prironor.SetSessionId(loginInfo[2]);
				Prironor.SetChannelId(loginInfo[3]);
				SetPriroNorLoginInfo();
				SetAppStoreBtnActive(false);
				SetAndroidBtnActive(false);
				SetPPLoginBtnActive(false);
				m_LoginStatus = LoginStatus.LS_GetServerList;
				StartCoroutine(BeginGetServerList());
				SetAndroidBtnActive(false);
            }
        }
    }

    /// <summary>
    /// A cancelled SDK login clears the pending flag so Update does not act, and shows the login
    /// button again.
    /// </summary>
    public void LD_LoginCancle(string msg)
    {
        m_connect_Sdk = false;
        SetLoadingCirleActive(false);
        SetAndroidBtnActive(true);
        HLog.LogError("[CTX]--------- PriroNorLoginCancle");
        if (DetectLeaks.Instance != null)
            DetectLeaks.Instance.AddString("[CTX]--------- PriroNorLoginCancle");
    }

    /// <summary>
    /// Receives the device's total memory as text and divides it by 1024 with integer division, so
    /// "2097152" gives 2048. Below m_memory_limit it creates the Memory_Check prefab under the UI
    /// root. Parse errors are caught and logged.
    /// </summary>
    public void Memory_Check_Callback(string msg)
    {
        if (msg != null && msg != string.Empty && msg != string.Empty)
        {
            try
            {
				HLog.LogError("android device total memory="+msg);
				int curMem = Int32.Parse(msg)/1024;
				if(curMem<uiAttachment.Instance.m_memory_limit)
				{
					GameObject MemCommonRound = GameObject.Find("Memory_Check");
					if(null==MemCommonRound)
					{
						GameObject prefab =Resources.Load("Memory_Check") as GameObject;
						if(null!=prefab)
	                	{
							MemCommonRound = Instantiate(prefab) as GameObject;
							prefab = null;
							Resources.UnloadUnusedAssets();

							GameObject uiroot = GameObject.Find("UI Root (2D)");
							MemCommonRound.name = this.name;
							if(uiroot != null)
							{
								MemCommonRound.transform.parent = uiroot.transform;
								uiroot = null;
							}
							MemCommonRound.transform.localPosition = new Vector3(0f, 0f, 0f);
							MemCommonRound.transform.localScale = new Vector3(1f, 1f, 1f);
							HLog.LogError("here loaded "+ this.name);
							MemCommonRound.SetActive(true);
						}
						else
						{
							HLog.LogError("prefab is null");
						}
					}
					
				}
            }
            catch (Exception e)
            {
                HLog.LogError(e.ToString());
            }
        }
    }
}
