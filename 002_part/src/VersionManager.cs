/*
 * Tracks the app and resource versions and the resource list ("_maintree.tip", one
 * url@version@md5@upgrade_version line per bundle) that decides where each bundle is loaded from.
 * Init restores the saved resource version from PlayerPrefs, clears every list and Unity's bundle
 * cache, then hands off to OnlineUpgradeManager. parseAndroidAsset fills the local list from the
 * packaged copy, lays newer entries from the user document folder over it, then requests the login
 * tips. ParseServerResourceList compares a server list with the local one to build the upgrade
 * list; SaveResourceList makes the server list local and writes it out; InstanceWWW opens each
 * bundle from the folder its entry names. Config text arrives as key==value lines, goes into
 * GlobalDef.m_Data and is copied into static settings.
 */
using System;
using System.IO;

using System.Collections.Generic;



using UnityEngine;


using System.Globalization;







public class VersionManager
{

	/// <summary>
	/// The same "@" is written as a literal in CreateResourceListItem and SaveMaintreetip, so
	/// changing it here does not change the file format.
	/// </summary>
	private const string SEPARATOR_RESOURCE_ITEM = "@";

	/// <summary>
	/// Matches the literal key that LocalAppVersion writes to PlayerPrefs.
	/// </summary>
	private const string KEY_APP_VERSION = "app_version";

	/// <summary>
	/// Matches the literal key read in Init and written by LocalResourceVersion.
	/// </summary>
	private const string KEY_RESOURCE_VERSION = "resource_version";

	// file list in assetbundles dir and persistence data path
	public const string RESOURCE_LIST_FILE_NAME = "_maintree.tip";

	public const string LOGIN_TIP_FILE_NAME = "config/LoginWord.txt";

	public const string LOGIN_WORD_NAME = "LoginWord";

	public const string GAME_CONFIG_NAME = "gameconfig";

	public const string LOGIN_LICENSE0_PATH = "config/License0.txt";

	public const string LOGIN_LICENSE0_NAME = "License0";

	public const string LOGIN_LICENSE1_PATH = "config/License1.txt";

	public const string LOGIN_LICENSE1_NAME = "License1";

	public const string PRIRONOR_CONFIG_PATH = "config/PrironorConfig.txt";

	public const string PRIRONOR_CONFIG_NAME = "PrironorConfig";

	private string m_server_app_version;

	private string m_server_resource_version;

	private string m_server_resource_url;

	private static VersionManager m_instance = null;

	/// <summary>
	/// Init reads back only the resource version from PlayerPrefs, so a new instance starts from
	/// this app version until LocalAppVersion is set.
	/// </summary>
	private string m_local_app_version = "1.1";

	private string m_local_resource_version = "1.2";

	/// <summary>
	/// Keyed by item id (file name without folder or last extension); filled from the packaged
	/// list, with entries replaced by strictly newer ones from the document folder.
	/// </summary>
	private Dictionary<string, LoaderConfigItem> m_local_resource_list = new Dictionary<string, LoaderConfigItem>();

	/// <summary>
	/// Rebuilt by ParseServerResourceList and copied into the local list by SaveResourceList.
	/// </summary>
	private Dictionary<string, LoaderConfigItem> m_server_resource_list = new Dictionary<string, LoaderConfigItem>();

	/// <summary>
	/// Items missing locally or newer on the server. Only Init clears it; ParseServerResourceList
	/// appends to it.
	/// </summary>
	private List<LoaderConfigItem> m_upgrade_resource_list = new List<LoaderConfigItem>();

	/// <summary>
	/// Set true by Init; while false, ResourceNeedUpgrade reports NO_UPGRADE without comparing and
	/// the document-folder list is not read.
	/// </summary>
	private bool m_enable_version_check = true;

	/// <summary>
	/// Set by parseAndroidAsset once both lists are merged and the login tips have been requested.
	/// </summary>
	public bool androidAssetOK;

	/// <summary>
	/// Taken from the "LoginDelay" config key when it parses as an int.
	/// </summary>
	public int LagDelay
	{
		get;
		set;
	}

	private List<string> m_LagString = new List<string>();

	/// <summary>
	/// False after Init; OnLoginWordsLoaded sets it true, also when it receives null.
	/// </summary>
	public bool XmlLoaded
	{
		get;
		set;
	}

	/// <summary>
	/// Created on first access. OnDestroy clears the field, so the next access builds a fresh
	/// instance with the default versions.
	/// </summary>
	public static VersionManager Instance
	{
		get
		{
			if (VersionManager.m_instance == null)
			{
				VersionManager.m_instance = new VersionManager();
			}
			return VersionManager.m_instance;
		}
	}

	public void Init()
	{
		this.XmlLoaded = false;
		// Works on the static instance rather than this, so Init is meant to be called through
		// Instance.
		string @string = PlayerPrefs.GetString("resource_version", VersionManager.m_instance.m_local_resource_version);
		// Keeps whichever is newer. With the default "1.2", a saved "1.5" gives 2 - 5 < 0 and
		// replaces it, while a saved "1.1" gives 1 and the default stays.
		if (this.VersionCompare(VersionManager.m_instance.m_local_resource_version, @string) < 0)
		{
			VersionManager.m_instance.m_local_resource_version = @string;
		}
		this.m_server_app_version = null;
		this.m_server_resource_version = null;
		this.m_local_resource_list.Clear();
		this.m_server_resource_list.Clear();
		this.m_upgrade_resource_list.Clear();
		this.m_enable_version_check = true;
		// Empties Unity's asset bundle cache, so later LoadFromCacheOrDownload calls in
		// InstanceWWW start from an empty cache.
		Caching.CleanCache();
		this.LoadLocalResourceList();
	}

	/// <summary>
	/// content must not be null. "a###b" sends "a" and then "b" to the activity's CheckModInstalled
	/// with the same two flags. Text without "###" is sent whole, and empty text sends nothing.
	/// "###" alone splits to no entries and also sends nothing.
	/// </summary>
	public void CheckMODApps(string content, bool isPackageName, bool isExit)
	{
		if (content.Contains("###"))
		{
			string[] array = content.Split(new string[]
			{
				"###"
			}, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < array.Length; i++)
			{
				HLog.Log("CheckAlertApps appNames[i]" + array[i]);
				uiAttachment.Instance.CurrentActivity.Call("CheckModInstalled", new object[]
				{
					array[i],
					isPackageName,
					isExit
				});
			}
		}
		else
		{
			if (!string.IsNullOrEmpty(content))
			{
				HLog.Log("CheckAlertApps ALERT_PACKAGES" + content);
				uiAttachment.Instance.CurrentActivity.Call("CheckModInstalled", new object[]
				{
					content,
					isPackageName,
					isExit
				});
			}
		}
	}

	public void DoShowAlert()
	{
		uiAttachment.Instance.CurrentActivity.Call("DoShowAlert", new object[0]);
	}

	/// <summary>
	/// The class has no Unity base type, so this is not called by the engine; the owner must call
	/// it to drop the singleton.
	/// </summary>
	public void OnDestroy()
	{
		VersionManager.m_instance = null;
	}

	public string LocalAppVersion
	{
		get
		{
			return this.m_local_app_version;
		}
		// Also stores the value under "app_version" in PlayerPrefs.
		set
		{
			this.m_local_app_version = value;
			PlayerPrefs.SetString("app_version", value);
		}
	}

	public string LocalResourceVersion
	{
		get
		{
			return this.m_local_resource_version;
		}
		// Also stores the value in PlayerPrefs, where Init reads it back on the next start.
		set
		{
			this.m_local_resource_version = value;
			PlayerPrefs.SetString("resource_version", value);
		}
	}

	public string ServerAppVersion
	{
		get
		{
			return this.m_server_app_version;
		}
		set
		{
			this.m_server_app_version = value;
		}
	}

	public string ServerResourceVersion
	{
		get
		{
			return this.m_server_resource_version;
		}
		set
		{
			this.m_server_resource_version = value;
		}
	}

	public string ServerResourceURL
	{
		get
		{
			return this.m_server_resource_url;
		}
		// Stores the unescaped URL up to and including its last slash: "cdn/res/_maintree.tip"
		// becomes "cdn/res/". On null input, or input with no slash, it logs and keeps the
		// previous value.
		set
		{
			string text = value;
			if (value == null)
			{
				HLog.LogError("ServerUrl empty");
			}
			else
			{
				text = WWW.UnEscapeURL(text);
				int num = text.LastIndexOf("/");
				if (num >= 0 && num < text.Length)
				{
					this.m_server_resource_url = text.Substring(0, num + 1);
					HLog.Log("ServerResourceURL " + this.m_server_resource_url);
				}
				else
				{
					HLog.Log("ResoureListManager ServerResourceList Error! url is invalid ");
				}
			}
		}
	}

	public string MD5_MAINTREE
	{
		get;
		set;
	}

	/// <summary>
	/// Returns the live dictionary; UpdateMaintreetipItem changes it through this property.
	/// </summary>
	public Dictionary<string, LoaderConfigItem> LocalResourceList
	{
		get
		{
			return this.m_local_resource_list;
		}
	}

	public List<LoaderConfigItem> UpgradeResourceList
	{
		get
		{
			return this.m_upgrade_resource_list;
		}
	}

	public List<string> LagTips
	{
		get
		{
			return this.m_LagString;
		}
	}

	/// <summary>
	/// ServerAppVersion must be set first, since VersionCompare splits both strings. Only an older
	/// local version yields FORCE.
	/// </summary>
	public UPGRADE_TYPE AppNeedUpgrade()
	{
		UPGRADE_TYPE uPGRADE_TYPE = UPGRADE_TYPE.NO_UPGRADE;
		if (this.VersionCompare(this.m_local_app_version, this.m_server_app_version) < 0)
		{
			uPGRADE_TYPE = UPGRADE_TYPE.FORCE;
		}
		return uPGRADE_TYPE;
	}

	/// <summary>
	/// Splits both strings on '.', dropping empty parts, and parses each part as hex; a part that
	/// fails to parse counts as 0. The first differing pair returns its difference: "1.2" against
	/// "1.10" compares 2 with 0x10 and gives -14. Digit-only parts keep their decimal order. If all
	/// shared parts match, the one with more parts is newer: "1.2" against "1.2.0" gives -1.
	/// </summary>
	private int VersionCompare(string v1, string v2)
	{
		string[] array = v1.Split(new char[]
		{
			'.'
		}, StringSplitOptions.RemoveEmptyEntries);
		string[] array2 = v2.Split(new char[]
		{
			'.'
		}, StringSplitOptions.RemoveEmptyEntries);
		int num = Math.Min(array.Length, array2.Length);
		for (int i = 0; i < num; i++)
		{
			int num2 = 0;
			int num3 = 0;
			CultureInfo invariantCulture = CultureInfo.InvariantCulture;
			bool flag = int.TryParse(array[i], NumberStyles.AllowHexSpecifier | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingWhite, invariantCulture, out num2);
			bool flag2 = int.TryParse(array2[i], NumberStyles.AllowHexSpecifier | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingWhite, invariantCulture, out num3);
			if (num2 != num3)
			{
				return num2 - num3;
			}
		}
		return array.Length - array2.Length;
	}

	public UPGRADE_TYPE ResourceNeedUpgrade()
	{
		HLog.Log("VersionManagerlocal ResourceNeedUpgrade, resource version " + this.m_local_resource_version + ", server resource version " + this.m_server_resource_version);
		UPGRADE_TYPE result = UPGRADE_TYPE.NO_UPGRADE;
		// The short-circuit skips the comparison when checking is off, so a null server version is
		// not split in that case.
		if (!this.m_enable_version_check || this.VersionCompare(this.m_local_resource_version, this.m_server_resource_version) >= 0)
		{
			result = UPGRADE_TYPE.NO_UPGRADE;
		}
		else
		{
			result = UPGRADE_TYPE.FORCE;
		}
		return result;
	}

	private void LoadLocalResourceList()
	{
		this.LoadResourceListInAssetbundle();
	}

	private void LoadLoginTip()
	{
		OnlineUpgradeManager.Instance.LoadLoginXml();
	}

	/// <summary>
	/// Null content marks loading done without applying any settings. Otherwise each line is split
	/// on "==": "Confirm == OK" stores "Confirm" with "OK". Lines with other than two parts, such
	/// as "a==b==c" or "key==", are skipped. Trim also drops a trailing '\r'. An existing key is
	/// never overwritten. XmlLoaded is set before LoadXmlData applies the values.
	/// </summary>
	public void OnLoginWordsLoaded(string contents)
	{
		if (contents == null)
		{
			this.XmlLoaded = true;
			return;
		}
		string[] array = contents.Split(new char[]
		{
			'\n'
		}, StringSplitOptions.RemoveEmptyEntries);
		HLog.Log("items count = " + array.Length);
		for (int i = 0; i < array.Length; i++)
		{
			string[] array2 = array[i].Split(new string[]
			{
				"=="
			}, StringSplitOptions.RemoveEmptyEntries);
			if (array2.Length == 2 && !GlobalDef.m_Data.ContainsKey(array2[0].Trim()))
			{
				GlobalDef.m_Data.Add(array2[0].Trim(), array2[1].Trim());
				HLog.Log(string.Format("readdata {0} where value = {1}", array2[0].Trim(), array2[1].Trim()));
			}
		}
		this.XmlLoaded = true;
		this.LoadXmlData();
	}

	public void OnPrironorConfLoaded(string contents)
	{
		// Null or empty input returns without touching GlobalDef.m_Data.
		if (contents == null || contents == string.Empty || contents == string.Empty)
		{
			return;
		}
		HLog.LogError(contents);
		string[] array = contents.Split(new char[]
		{
			'\n'
		}, StringSplitOptions.RemoveEmptyEntries);
		HLog.Log("items count = " + array.Length);
		for (int i = 0; i < array.Length; i++)
		{
			string[] array2 = array[i].Split(new string[]
			{
				"=="
			}, StringSplitOptions.RemoveEmptyEntries);
			// Shares GlobalDef.m_Data with the login words, so whichever text loads a key first
			// keeps it.
			if (array2.Length == 2 && !GlobalDef.m_Data.ContainsKey(array2[0].Trim()))
			{
				GlobalDef.m_Data.Add(array2[0].Trim(), array2[1].Trim());
				HLog.LogError(string.Format("readdata {0} where value = {1}", array2[0].Trim(), array2[1].Trim()));
			}
		}
		this.LoadPrironorConf();
	}

	/// <summary>
	/// Copies known keys into static settings. A missing key leaves its setting unchanged, and a
	/// numeric key also needs int.TryParse to succeed.
	/// </summary>
	private void LoadXmlData()
	{
		string s;
		int lag;
		if (GlobalDef.m_Data.TryGetValue("LoginDelay", out s) && int.TryParse(s, out lag))
		{
			this.LagDelay = lag;
		}
		if (GlobalDef.m_Data.TryGetValue("LoginDelay1", out s))
		{
			// "LoginDelay1" clears the tips before adding. Without it, the "LoginDelay2" and
			// "LoginDelay3" values are appended to whatever the list already holds.
			this.LagTips.Clear();
			this.LagTips.Add(s);
		}
		if (GlobalDef.m_Data.TryGetValue("LoginDelay2", out s))
		{
			this.LagTips.Add(s);
		}
		if (GlobalDef.m_Data.TryGetValue("LoginDelay3", out s))
		{
			this.LagTips.Add(s);
		}
		if (GlobalDef.m_Data.TryGetValue("TimeOutString", out s))
		{
			GlobalDef.TimeOutString = s;
		}
		if (GlobalDef.m_Data.TryGetValue("ConnectBreak", out s))
		{
			GlobalDef.ConnectBrokenString = s;
		}
		if (GlobalDef.m_Data.TryGetValue("Confirm", out s))
		{
			GlobalDef.ConfirmString = s;
		}
		if (GlobalDef.m_Data.TryGetValue("Cancel", out s))
		{
			GlobalDef.CancelString = s;
		}
		if (GlobalDef.m_Data.TryGetValue("KoreaForumURL", out s))
		{
			GlobalDef.KoreaForumURL = s;
		}
		if (GlobalDef.m_Data.TryGetValue("KoreaFeedBackURL", out s))
		{
			GlobalDef.KoreaFeedBackURL = s;
		}
		if (GlobalDef.m_Data.TryGetValue("LoginAnnouncementURL", out s))
		{
			GlobalDef.LoginAnnouncementURL = s;
		}
		if (GlobalDef.m_Data.TryGetValue("CheckVersionURL", out s))
		{
			GlobalDef.CheckVersionURL = s;
		}
		if (GlobalDef.m_Data.TryGetValue("ServerListURL", out s))
		{
			GlobalDef.ServerListURL = s;
		}
		if (GlobalDef.m_Data.TryGetValue("IncrementalUpdateTip", out s))
		{
			GlobalDef.IncrementalUpdateTip = s;
		}
		if (GlobalDef.m_Data.TryGetValue("SystemNotice", out s))
		{
			GlobalDef.SystemNotice = s;
		}
		if (GlobalDef.m_Data.TryGetValue("ID_INITIALIZING", out s))
		{
			GlobalDef.ID_INITIALIZING = s;
		}
		if (GlobalDef.m_Data.TryGetValue("ID_GOOGLEUPDATE", out s))
		{
			GlobalDef.ID_GOOGLEUPDATE = s;
		}
		if (GlobalDef.m_Data.TryGetValue("ID_IOSUPDATE", out s))
		{
			GlobalDef.ID_IOSUPDATE = s;
		}
		if (GlobalDef.m_Data.TryGetValue("IOS_UPDATE_URL", out s))
		{
			GlobalDef.IOS_UPDATE_URL = s;
		}
		if (GlobalDef.m_Data.TryGetValue("ANDROID_UPDATE_URL", out s))
		{
			GlobalDef.ANDROID_UPDATE_URL = s;
		}
		if (GlobalDef.m_Data.TryGetValue("NAVER_UPDATE_URL", out s))
		{
			GlobalDef.NAVER_UPDATE_URL = s;
		}
		if (GlobalDef.m_Data.TryGetValue("SK_UPDATE_URL", out s))
		{
			GlobalDef.SK_UPDATE_URL = s;
		}
		if (GlobalDef.m_Data.TryGetValue("ALERT_PACKAGES", out s))
		{
			GlobalDef.ALERT_PACKAGES = s;
		}
		if (GlobalDef.m_Data.TryGetValue("ALERT_APPLICATIONS", out s))
		{
			GlobalDef.ALERT_APPLICATIONS = s;
		}
		if (GlobalDef.m_Data.TryGetValue("MOD_PACKAGES", out s))
		{
			GlobalDef.MOD_PACKAGES = s;
		}
		if (GlobalDef.m_Data.TryGetValue("MOD_APPLICATIONS", out s))
		{
			GlobalDef.MOD_APPLICATIONS = s;
		}
		if (GlobalDef.m_Data.TryGetValue("ConfigShow", out s))
		{
			GlobalDef.ConfigShow = s;
		}
		if (GlobalDef.m_Data.TryGetValue("VersionShow", out s))
		{
			GlobalDef.VersionShow = s;
		}
		if (GlobalDef.m_Data.TryGetValue("IncrementalUpdateTip", out s))
		{
			GlobalDef.IncrementalUpdateTip = s;
		}
		if (GlobalDef.m_Data.TryGetValue("SystemNotice", out s))
		{
			GlobalDef.SystemNotice = s;
		}
		if (GlobalDef.m_Data.TryGetValue("ServerListShow", out s))
		{
			GlobalDef.ServerListShow = s;
		}
		if (GlobalDef.m_Data.TryGetValue("TWUIDShow", out s))
		{
			GlobalDef.TWUIDShow = s;
		}
		if (GlobalDef.m_Data.TryGetValue("ConfigDownloadShow", out s))
		{
			GlobalDef.ConfigDownloadShow = s;
		}
		if (GlobalDef.m_Data.TryGetValue("GameServerConnectShow", out s))
		{
			GlobalDef.GameServerConnectShow = s;
		}
		if (GlobalDef.m_Data.TryGetValue("DragCount", out s))
		{
			int iCardPerPage = 0;
			if (int.TryParse(s, out iCardPerPage))
			{
				GameUISettings.iCardPerPage = iCardPerPage;
			}
		}
		if (GlobalDef.m_Data.TryGetValue("DragCount", out s))
		{
			int iCardPerPage2 = 0;
			if (int.TryParse(s, out iCardPerPage2))
			{
				GameUISettings.iCardPerPage = iCardPerPage2;
			}
		}
		if (GlobalDef.m_Data.TryGetValue("EatPageCount", out s))
		{
			int num = 0;
			if (int.TryParse(s, out num))
			{
				// One "EatPageCount" value sets all four page sizes.
				GameUISettings.BarrackCardPerPage = num;
				GameUISettings.InstanceCardPerPage = num;
				GameUISettings.EatCardPerPage = num;
				GameUISettings.SoldierListCardPerPage = num;
			}
		}
		if (GlobalDef.m_Data.TryGetValue("DailyQuestCount", out s))
		{
			int dAILYQUEST_PER_DAY = 0;
			if (int.TryParse(s, out dAILYQUEST_PER_DAY))
			{
				GlobalDef.DAILYQUEST_PER_DAY = dAILYQUEST_PER_DAY;
			}
		}
		if (GlobalDef.m_Data.TryGetValue("MaxShowEquipCount", out s))
		{
			int maxShowEqiupCount = 0;
			if (int.TryParse(s, out maxShowEqiupCount))
			{
				GameUISettings.MaxShowEqiupCount = maxShowEqiupCount;
			}
		}
		if (GlobalDef.m_Data.TryGetValue("BBS1_URL", out s))
		{
			GlobalDef.BBS1_URL = s;
		}
		if (GlobalDef.m_Data.TryGetValue("BBS2_URL", out s))
		{
			GlobalDef.BBS2_URL = s;
		}
		if (GlobalDef.m_Data.TryGetValue("BBS3_URL", out s))
		{
			GlobalDef.BBS3_URL = s;
		}
		if (GlobalDef.m_Data.TryGetValue("BBS4_URL", out s))
		{
			GlobalDef.BBS4_URL = s;
		}
		if (GlobalDef.m_Data.TryGetValue("BBS5_URL", out s))
		{
			GlobalDef.BBS5_URL = s;
		}
		if (GlobalDef.m_Data.TryGetValue("BBS6_URL", out s))
		{
			GlobalDef.BBS6_URL = s;
		}
		if (GlobalDef.m_Data.TryGetValue("APPSTORE_URL", out s))
		{
			GlobalDef.APPSTORE_URL = s;
		}
		if (GlobalDef.m_Data.TryGetValue("FACEBOOK_URL", out s))
		{
			GlobalDef.FACEBOOK_URL = s;
		}
		if (GlobalDef.m_Data.TryGetValue("WEIBO_URL", out s))
		{
			GlobalDef.WEIBO_URL = s;
		}
	}

	/// <summary>
	/// Each flag changes only for the values 1 or 0; any other number, or text that does not parse,
	/// leaves it as it was.
	/// </summary>
	private void LoadPrironorConf()
	{
		string text;
		if (GlobalDef.m_Data.TryGetValue("ChannelName", out text))
		{
			uiAttachment.Prironor_Channel = text;
		}
		int num;
		if (GlobalDef.m_Data.TryGetValue("ChangeAccount", out text) && int.TryParse(text, out num))
		{
			if (num == 1)
			{
				uiAttachment.ChangeAcount = true;
			}
			if (num == 0)
			{
				uiAttachment.ChangeAcount = false;
			}
		}
		if (GlobalDef.m_Data.TryGetValue("EnterGameCenter", out text) && int.TryParse(text, out num))
		{
			if (num == 1)
			{
				uiAttachment.EnterGameCenter = true;
			}
			if (num == 0)
			{
				uiAttachment.EnterGameCenter = false;
			}
		}
		if (GlobalDef.m_Data.TryGetValue("SetExtraBundle", out text) && int.TryParse(text, out num))
		{
			if (num == 1)
			{
				uiAttachment.SetExtraBundle = true;
			}
			if (num == 0)
			{
				uiAttachment.SetExtraBundle = false;
			}
		}
	}

	private void LoadResourceListInAssetbundle()
	{
		// The path is built only for the log line; loading is done by OnlineUpgradeManager.
		string p = TotemFileSystem.GetAssetbundlesPath() + "_maintree.tip";
		HLog.Log("[Halden] load res in assetbundle " + p);
		try
		{
			OnlineUpgradeManager.Instance.LoadAssets();
		}
		catch (Exception ev)
		{
			HLog.LogError("VersionManager LoadResourceListInAssetbunlde exception " + ev);
		}
	}

	public WWW loadAndroidAsset()
	{
		string text = TotemFileSystem.GetAssetbundlesURL() + "_maintree.tip";
		HLog.Log("[Halden] Create Loader config items in assetbundle path [start] " + text);

		// Unity's WWW starts the request on construction; the returned object is the only handle
		// to its result.
		WWW www = new WWW(text);
		return www;
	}

	/// <summary>
	/// Lines become items in local format and are marked as packaged. Two lines with the same id,
	/// such as "a/x.unity3d" and "b/x.unity3d", make Dictionary.Add throw. The document folder list
	/// must be merged after this, so its newer entries replace the packaged ones.
	/// </summary>
	public void parseAndroidAsset(string str)
	{
		HLog.Log("[Halden] res list file : " + str);
		string[] array = str.Split(new char[]
		{
			'\n'
		}, StringSplitOptions.RemoveEmptyEntries);
		HLog.Log("items count = " + array.Length);
		for (int i = 0; i < array.Length; i++)
		{
			LoaderConfigItem loaderConfigItem = this.CreateResourceListItem(array[i], false);
			if (loaderConfigItem != null)
			{
				loaderConfigItem.is_at_document_path = false;
				this.m_local_resource_list.Add(loaderConfigItem.id, loaderConfigItem);
			}
		}
		this.LoadResourceListInDocument();
		this.LoadLoginTip();
		this.androidAssetOK = true;
	}

	private void LoadResourceListInDocument()
	{
		if (this.m_enable_version_check)
		{
			string listPath = TotemFileSystem.GetUserDocumentPath() + "_maintree.tip";
			if (TotemFileSystem.Exists(listPath))
			{
				try
				{
					HLog.Log("[Halden] Create Loader config items in document path [start] " + listPath);
					FileStream fileStream = new FileStream(listPath, FileMode.Open, FileAccess.Read);
					StreamReader streamReader = new StreamReader(fileStream);
					string line = streamReader.ReadLine();
					while (line != null)
					{
						LoaderConfigItem loaderConfigItem = this.CreateResourceListItem(line, false);
						if (loaderConfigItem != null)
						{
							if (this.m_local_resource_list.ContainsKey(loaderConfigItem.id))
							{
								LoaderConfigItem localItem = this.m_local_resource_list[loaderConfigItem.id];
								// Replaces the packaged entry only when the document copy is
								// strictly newer; equal or older versions keep the packaged entry.
								if (this.VersionCompare(localItem.version, loaderConfigItem.version) < 0)
								{
									loaderConfigItem.is_at_document_path = true;
									this.m_local_resource_list[loaderConfigItem.id] = loaderConfigItem;
									HLog.Log("[Halden] add to local resource list,  item " + loaderConfigItem.url);
								}
							}
							else
							{
								HLog.Log("[Halden] add to local resource list,  item " + loaderConfigItem.url);
								loaderConfigItem.is_at_document_path = true;
								this.m_local_resource_list.Add(loaderConfigItem.id, loaderConfigItem);
							}
						}
						line = streamReader.ReadLine();
					}
					HLog.Log("[Halden] Create Loader config items in document path [end]");
					streamReader.Close();
					fileStream.Close();
				}
				catch (IOException ev)
				{
					HLog.LogError("VersionManager LoadResourceListInDocument exception " + ev);
				}
			}
			else
			{
				// No document folder list is the normal state before any download, and the
				// packaged list is then used alone.
				HLog.LogError("VersionManager LoadResourceListInDocument fail, not find resource list file at " + listPath);
			}
		}
	}

	private LoaderConfigItem CreateResourceListItem(string line, bool fromServer)
	{
		string[] fields = line.Split(new string[]
		{
			"@"
		}, fromServer ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None);
		LoaderConfigItem loaderConfigItem = new LoaderConfigItem();
		if (fields.Length < 2)
		{
			HLog.LogError("VersionManager CreateResourceListItem Error, line is " + line);
			return null;
		}
		loaderConfigItem.url = fields[0].Trim();
		loaderConfigItem.version = fields[1].Trim();
		if (fromServer)
		{
			if (fields.Length > 2)
			{
				loaderConfigItem.m_MD5 = fields[2].Trim();
				HLog.Log("need update item :" + loaderConfigItem.id + "  md5 is " + loaderConfigItem.m_MD5);
			}
			else
			{
				loaderConfigItem.m_MD5 = string.Empty;
			}
			loaderConfigItem.upgrade_version = 0;
		}
		else if (fields.Length > 2)
		{
			loaderConfigItem.m_MD5 = fields[2].Trim();
			if (fields.Length > 3)
			{
				// int.Parse throws on a non-number here.
				loaderConfigItem.upgrade_version = int.Parse(fields[3].Trim());
			}
		}
		else
		{
			loaderConfigItem.m_MD5 = string.Empty;
			loaderConfigItem.upgrade_version = 0;
		}
		// The id is the file name without folder or last extension:
		// "ui/login/LoginWord.txt.unity3d" becomes "LoginWord.txt". A leading dot (dotIndex == 0) is
		// kept so ".cfg" stays ".cfg" rather than becoming empty.
		string url = loaderConfigItem.url;
		int slashIndex = url.LastIndexOf("/");
		url = url.Substring(slashIndex + 1);
		int dotIndex = url.LastIndexOf(".");
		if (dotIndex > 0)
		{
			url = url.Substring(0, dotIndex);
		}
		loaderConfigItem.id = url;
		loaderConfigItem.autoLoadInMemery = false;
		loaderConfigItem.isPauseWhenStart = true;
		return loaderConfigItem;
	}

	public void ParseServerResourceList(string text)
	{
		this.m_server_resource_list.Clear();
		try
		{
			StringReader stringReader = new StringReader(text);
			string line = stringReader.ReadLine();
			while (line != null)
			{
				LoaderConfigItem loaderConfigItem = this.CreateResourceListItem(line, true);
				if (loaderConfigItem != null)
				{
					// An id unknown locally always needs downloading, into the document folder.
					if (!this.m_local_resource_list.ContainsKey(loaderConfigItem.id))
					{
						this.m_upgrade_resource_list.Add(loaderConfigItem);
						loaderConfigItem.is_at_document_path = true;
						string message = string.Format("need upgrade resource:{0} ,because it does not exist in local", loaderConfigItem.url);
						HLog.LogError(message);
						if (DetectLeaks.Instance != null)
						{
							DetectLeaks.Instance.AddString(message);
						}
					}
					else
					{
						LoaderConfigItem localItem = this.m_local_resource_list[loaderConfigItem.id];
						// When the local copy is as new or newer, the server entry takes over its
						// cache version and folder, so SaveResourceList keeps pointing at the same
						// files.
						if (this.VersionCompare(localItem.version, loaderConfigItem.version) >= 0)
						{
							loaderConfigItem.upgrade_version = localItem.upgrade_version;
							loaderConfigItem.is_at_document_path = localItem.is_at_document_path;
						}
						else
						{
							// This number is the cache version InstanceWWW passes to
							// LoadFromCacheOrDownload, so raising it makes Unity fetch a new
							// bundle: local 2 becomes 3.
							loaderConfigItem.upgrade_version = localItem.upgrade_version + 1;
							this.m_upgrade_resource_list.Add(loaderConfigItem);
							loaderConfigItem.is_at_document_path = true;
							string message = string.Format("need upgrade resource ??{0}, because local res version = {1} , and server res version = {2}", loaderConfigItem.url, localItem.version, loaderConfigItem.version);
							HLog.LogError(message);
							if (DetectLeaks.Instance != null)
							{
								DetectLeaks.Instance.AddString(message);
							}
						}
					}
					// Dictionary.Add throws ArgumentException on a duplicate id, and that is not
					// caught by the IOException handler.
					this.m_server_resource_list.Add(loaderConfigItem.id, loaderConfigItem);
				}
				line = stringReader.ReadLine();
			}
		}
		catch (IOException ev)
		{
			HLog.LogError("VersionManager InitServerResourceList exception " + ev);
		}
	}

	/// <summary>
	/// Call after ParseServerResourceList and after the server versions are set. The local list
	/// then holds the same item objects as the server list. The file is written before the versions
	/// are stored in PlayerPrefs.
	/// </summary>
	public void SaveResourceList()
	{
		this.m_local_resource_list.Clear();
		foreach (KeyValuePair<string, LoaderConfigItem> current in this.m_server_resource_list)
		{
			this.m_local_resource_list.Add(current.Key, current.Value);
		}
		this.SaveMaintreetip();
		this.LocalAppVersion = this.m_server_app_version;
		this.LocalResourceVersion = this.m_server_resource_version;
	}

	/// <summary>
	/// Inserts or replaces the entry, then rewrites the whole file.
	/// </summary>
	public void UpdateMaintreetipItem(LoaderConfigItem item)
	{
		if (this.LocalResourceList.ContainsKey(item.id))
		{
			this.LocalResourceList[item.id] = item;
		}
		else
		{
			this.LocalResourceList.Add(item.id, item);
		}
		this.SaveMaintreetip();
	}

	private void SaveMaintreetip()
	{
		try
		{
			string path = TotemFileSystem.GetUserDocumentPath() + "_maintree.tip";
			// FileMode.Create truncates an existing file, so the file ends up holding exactly the
			// current local list.
			FileStream fileStream = new FileStream(path, FileMode.Create);
			StreamWriter streamWriter = new StreamWriter(fileStream);
			foreach (LoaderConfigItem current in this.m_local_resource_list.Values)
			{
				if (current.m_MD5 == null)
				{
					current.m_MD5 = string.Empty;
				}
				// {0} is the separator, giving lines such as "ui/hero.unity3d@3@abc@2". The null
				// md5 above becomes empty so each line keeps four fields for
				// CreateResourceListItem to read back.
				string value = string.Format("{1}{0}{2}{0}{3}{0}{4}", new object[]
				{
					"@",
					current.url,
					current.version,
					current.m_MD5,
					current.upgrade_version
				});
				streamWriter.WriteLine(value);
			}
			streamWriter.Close();
			fileStream.Close();
			HLog.LogError("save Resource list " + path);
			if (DetectLeaks.Instance != null)
			{
				DetectLeaks.Instance.AddString("save Resource list " + path);
			}
		}
		catch (Exception ev)
		{
			HLog.LogError("VersionManager SaveResourceList exception " + ev);
			if (DetectLeaks.Instance != null)
			{
				DetectLeaks.Instance.AddString("SaveResourceList exception " + ev);
			}
		}
	}

	public WWW InstanceWWW(string resource_id)
	{
		WWW wWW = null;
		if (this.m_local_resource_list.ContainsKey(resource_id))
		{
			LoaderConfigItem loaderConfigItem = this.m_local_resource_list[resource_id];
			if (loaderConfigItem.is_at_document_path)
			{
				string url = "file://" + Application.persistentDataPath + "/" + loaderConfigItem.url;
				HLog.LogError("VersionManager InstanceWWW load in document url " + url);
				// Ids containing "LoginWord" bypass the bundle cache with a plain WWW; all others
				// use LoadFromCacheOrDownload keyed by upgrade_version.
				if (resource_id.Contains("LoginWord"))
				{
					wWW = new WWW(url);
				}
				else
				{
					wWW = WWW.LoadFromCacheOrDownload(url, loaderConfigItem.upgrade_version);
				}
				string text = string.Format("LoadFromCacheOrDownload : {0}", url);
				HLog.LogError(text);
				if (DetectLeaks.Instance != null)
				{
					DetectLeaks.Instance.AddString(text);
				}
				HLog.Log(" downloading");
			}
			else
			{
				string url2 = TotemFileSystem.GetAssetbundlesURL() + loaderConfigItem.url;
				string text = string.Format("VersionManager InstanceWWW url :{0} ", url2);
				HLog.Log(text);
				if (resource_id.Contains("LoginWord"))
				{
					wWW = new WWW(url2);
				}
				else
				{
					wWW = WWW.LoadFromCacheOrDownload(url2, loaderConfigItem.upgrade_version);
				}
			}
		}
		else
		{
			HLog.LogError("VersionManager InstanceWWW not find math resource for " + resource_id);
		}
		return wWW;
	}
}
