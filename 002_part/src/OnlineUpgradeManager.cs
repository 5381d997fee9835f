/*
 * Fetches the server's resource list, checks it against an expected MD5, hands it to
 * VersionManager to parse, then downloads each upgrade item one at a time and writes it under
 * persistentDataPath. DownloadResourceList starts the list coroutine, which calls
 * DownloadUpgradeResources. Each successful DownloadAndCache starts the next item from a shared
 * enumerator, and the last one calls UpgradeFinished. A single retry counter is shared by the list
 * download and the item downloads. Per-URL timeout ids are kept so that a retry reuses its timer
 * id. The class also loads the locally packaged list and the login and config text files.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 负责连网下载补丁 并且将下载完毕的补丁缓存到硬盘
/// </summary>
public class OnlineUpgradeManager : MonoBehaviour
{
    /// <summary>
    /// Retries are counted in m_curTryCount and tested with &gt;= (or &lt; on network errors), so
    /// one item gets the first attempt plus up to five retries, six attempts in all, before giving
    /// up.
    /// </summary>
    private const int MAX_TRY_LOAD_COUNT = 5; //重试五次

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the Instance getter only searches the scene when this
    /// is null.
    /// </summary>
    private static OnlineUpgradeManager m_instance = null;

    /// 需要缓存的文件列表
    private static List<LoaderConfigItem> m_upgrade_resource_list = new List<LoaderConfigItem>();

    /// 下载完毕的文件列表
    private static List<LoaderConfigItem>.Enumerator m_resource_list_enum;

    /// 下载完毕的文件数量
    private int m_downloaded_count;

    /// <summary>
    /// Shared by the list coroutine and every item coroutine. It is reset to 0 after each
    /// successful download and when the list download gives up.
    /// </summary>
    private int m_curTryCount;

    /// 当前下载的item
    private string m_curItem = string.Empty;

    /// <summary>
    /// Starts true, and Init sets it true again, so IsFinished reports true until
    /// DownloadResourceList clears it.
    /// </summary>
    private bool m_has_download_finished = true;

    /// <summary>
    /// Lazily finds the scene object named "OnlineUpgrade" and attaches this component if it is
    /// missing; that object must exist for the lookup to succeed.
    /// </summary>
    public static OnlineUpgradeManager Instance
    {
        get 
        {
            if (null == m_instance)
            {
                GameObject go = GameObject.Find("OnlineUpgrade");
                m_instance = go.GetComponent<OnlineUpgradeManager>();
                if (m_instance == null)
                {
                    m_instance = go.AddComponent<OnlineUpgradeManager>();
                }
            }
            return m_instance;
        }
    }

    //添加一个连接超时的错误管理
    private Dictionary<string,int> timeoutList = new Dictionary<string, int>();
    /// <summary>
    /// Static counter used to give each new URL its own timeout id.
    /// </summary>
    private static int timeout_id = 0;
    [HideInInspector]
    public GameObject m_MsgBox;

    /// <summary>
    /// One-based position of the item being downloaded. With 5 items and 2 done it returns 3; with
    /// all 5 done it stays at 5; an empty list gives 0.
    /// </summary>
    public int LoadingIndex
    {
        get
        {
            if (m_downloaded_count < m_upgrade_resource_list.Count)
            {
                return m_downloaded_count+1;
            }
            return m_upgrade_resource_list.Count;
        }
    }

    public List<LoaderConfigItem> UpgradeResourceList
    {
        get { return m_upgrade_resource_list; }
    }

    /// <summary>
    /// Init clears the static list, so a newly awakened instance discards any list left by an
    /// earlier one.
    /// </summary>
    void Awake()
    {
        Init();
        m_instance = null;
        m_instance = this;
    }

    public void Init()
    {
        m_upgrade_resource_list.Clear();
        m_downloaded_count = 0;
        m_has_download_finished = true;
    }

    /// <summary>
    /// 下载补丁列表
    /// </summary>
    public void DownloadResourceList()
    {
        // Cleared before the coroutine starts so that GetUpgradeProcess reports 0 rather than 1
        // while the list is still empty and unparsed.
        m_has_download_finished = false;
        StartCoroutine(WWWDownloadResourceList());
    }

    public void DownloadUpgradeResources()
    {
        HLog.Log("OnlineUgradeManager DownloadUpgradeResources");

        //创建需要升级的游戏资源列表
        m_upgrade_resource_list.Clear();
        // The items are copied into this class's own list, which is what the stored enumerator
        // walks.
        foreach (LoaderConfigItem resource_item in VersionManager.Instance.UpgradeResourceList)
        {
            m_upgrade_resource_list.Add(resource_item);
        }

        m_downloaded_count = 0;
        //检查需要升级的资源个数
        if (m_upgrade_resource_list.Count > 0)
        {
            // The enumerator is kept in a field so that each finished DownloadAndCache advances
            // the same position and starts the next item.
            m_resource_list_enum = m_upgrade_resource_list.GetEnumerator();
            if (m_resource_list_enum.MoveNext())
            {
                LoaderConfigItem m_loader_item = m_resource_list_enum.Current;
                StartCoroutine(DownloadAndCache(m_loader_item));
            }
            else
            {
                HLog.LogWarning("OnlineUpgradeManager DownloadUpgradeResources, no resource need download, total " + m_upgrade_resource_list.Count);
                UpgradeFinished();
            }
        }
        else
        {
            UpgradeFinished();
        }
    }

    /// <summary>
    /// 获取当前升级进度
    /// </summary>
    /// <returns></returns>
    public float GetUpgradeProcess()
    {
        // With 3 of 4 items done this returns 0.75. An empty list gives 1.0 once finished, or 0
        // while the list download is still running.
        float process = 1.0f;
        if (m_upgrade_resource_list.Count > 0)
        {
            process = ((float)(m_downloaded_count) / m_upgrade_resource_list.Count);
        }
        else if (m_has_download_finished == false)
        {
            process = 0;
        }
        return process;
    }

    /// <summary>
    /// 获取正在升级的物品
    /// </summary>
    /// <returns></returns>
    public string GetCurItem()
    {
        return m_curItem;
    }

    /// <summary>
    /// 升级是否完成
    /// </summary>
    /// <returns></returns>
    public bool IsFinished()
    {
        return m_has_download_finished;
    }

    /// <summary>
    /// 下载资源列表
    /// </summary>
    /// <returns></returns>
    IEnumerator WWWDownloadResourceList()
    {
        // The list file sits at the root of the server resource URL.
        string url = VersionManager.Instance.ServerResourceURL + "_maintree.tip";

        HLog.Log("OnlineUpgradeManager download list url " + url);
        if (DetectLeaks.Instance != null)
        {
            DetectLeaks.Instance.AddString("OnlineUpgradeManager download list url " + url);
        }

        // The timestamp query makes every request URL distinct, so a cached copy is not reused.
        string _url = $"{WWW.UnEscapeURL(url)}?{TotemTools.GetTimeStamp()}";
        WWW www = new WWW(_url);
        yield return www;
        // A transport error ends the flow through OnTimeOut, which stops every coroutine on this
        // behaviour.
        if (www.isDone)
        {
            if (www.error != null)
            {
                HLog.LogError("[Watson] WWW error " + www.error);
                OnTimeOut(LoginTimeOutEnum.mainTreeDownload);
                yield break;
            }

            
            // The list is verified only when VersionManager supplies a non-empty hash. The
            // comparison ignores case, so upper- and lower-case hex both match.
            if (VersionManager.Instance.MD5_MAINTREE != null && VersionManager.Instance.MD5_MAINTREE.Length > 0)
            {
                string _md5          = PNet.Tools.ComputeMD5StringFromBytes(www.bytes);
                bool   _same         = string.Compare(_md5, VersionManager.Instance.MD5_MAINTREE, true) == 0;
                HLog.LogError($"resList:{url} has hash:{_md5},server:{VersionManager.Instance.MD5_MAINTREE}");
                if (!_same)
                {
                    HLog.LogError("content of tip is " + www.text);

                    // On a mismatch the flow waits 2 seconds and starts a fresh coroutine for the
                    // list. After five retries it reports a timeout instead.
                    www.Dispose();
                    if (m_curTryCount >= MAX_TRY_LOAD_COUNT)
                    {
                        m_curTryCount = 0;
                        OnTimeOut(LoginTimeOutEnum.mainTreeDownload);
                        yield break;
                    }
                    m_curTryCount++;
                    yield return new WaitForSeconds(2);
                    StartCoroutine(WWWDownloadResourceList());
                    yield break;
                }
            }
            else
            {
                // With no expected hash, the list is accepted without verification.
                HLog.LogError($"Server maintree md5 is not getted");
            }
            
            
            HLog.LogError("content of tip is " + www.text);
            // The counter is reset here so that item downloads start their own retry budget at
            // zero.
            m_curTryCount = 0;
            //解析远程服务器资源列表
            VersionManager.Instance.ParseServerResourceList(www.text);
            //开始下载资源
            OnlineUpgradeManager.Instance.DownloadUpgradeResources();
        }
    }

    /// <summary>
    /// Stopping all coroutines also cancels any pending retries or chained downloads. The negated
    /// enum value is passed as the end-of-game code.
    /// </summary>
    private void OnTimeOut(LoginTimeOutEnum ltoe)
    {
        StopAllCoroutines();
        if (uiAttachment.Instance != null)
        {
            uiAttachment.Instance.OnGameEndTimeOut(-(int)ltoe);
        }
    }

    /// <summary>
    /// 下载资源 并且缓存
    /// </summary>
    /// <param name="resource_item"></param>
    /// <returns></returns>
    IEnumerator DownloadAndCache(LoaderConfigItem resource_item)
    {
        // Debug builds expose the full URL as the current item; other builds expose only the item
        // id.
        string full_url = VersionManager.Instance.ServerResourceURL + resource_item.url;
        if (Debug.isDebugBuild)
        {
            m_curItem = full_url;
        }
        else
        {
            m_curItem = resource_item.id;
        }
        
        //缓存升级到版本
        int version = resource_item.upgrade_version;
        HLog.Log("full Url = " + full_url + "?" + TotemTools.GetTimeStamp());
        
        WWW www = new WWW(full_url + "?" + TotemTools.GetTimeStamp());
        
        string _download = $"LoadFromCacheOrDownload in oumanager: {full_url}";
        if (DetectLeaks.Instance != null)
        {
            DetectLeaks.Instance.AddString(_download);
        }

        //-----打点 处理超时资源下载
        if (timeoutList.ContainsKey(full_url))//由于超时没有下载成功,再次尝试时使用之前超时的时间,以免超时时间越来越长
        {
            // A URL that was tried before reuses its earlier id, so the new 20-unit timer replaces
            // the old one instead of adding another id.
            uiAttachment.Instance.StartPNetTimeOut(new uiAttachment.OnPNetTimeOut(uiAttachment.Instance.OnGameEndTimeOut), 20, timeoutList[full_url]);
        }
        else
        {
            // Ids are 88888 plus the counter, so the first new URL gets 88888 and the next gets
            // 88889. The id is stored before the timer starts because the timer is looked up again
            // on every exit path.
            timeoutList.Add(full_url, 88888 + timeout_id);
            timeout_id++;
            uiAttachment.Instance.StartPNetTimeOut(new uiAttachment.OnPNetTimeOut(uiAttachment.Instance.OnGameEndTimeOut), 20, timeoutList[full_url]);
        }

        yield return www;
        // Success requires a finished request with an empty error. Anything else falls through to
        // the retry branch below.
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            //加入MD5判定
            bool md5Right = true;
            // An empty server hash counts as a match, so such items are saved without being
            // checked.
            if (resource_item.m_MD5 != null && resource_item.m_MD5.Length > 0)//先判断服务器端是否为空
            {
                string md5Str = PNet.Tools.ComputeMD5StringFromBytes(www.bytes);
                HLog.Log("local md5 = " + md5Str + " server md5 = " + resource_item.m_MD5);
                md5Right = string.Compare(md5Str, resource_item.m_MD5, true) == 0;
            }
            else
            {
                HLog.Log($"Server md5 is empty:{resource_item.url}");//服务器端为空时,则判定本地与服务器一致,不需要重新下载
                md5Right = true;
            }
            if (!md5Right)//md5不正确时重新下载
            {
                // The timer is shut down before retrying so the old one cannot fire during the
                // 2-second wait.
                www.Dispose();
                int timeoutid = timeoutList[full_url];
                uiAttachment.Instance.ShutDownPNetTimeOut(timeoutid);
                // When retries run out, a dialog is shown and the coroutine ends without calling
                // UpgradeFinished, so IsFinished stays false.
                if (m_curTryCount >= MAX_TRY_LOAD_COUNT)
                {
                    HLog.LogError("OnlineUpgradeManager DownloadAndCache, md5 mismatch, upgrade fail!!!  " + resource_item.url);
                    if (MessageDialog.Instance == null && m_MsgBox != null)
                    {
                        m_MsgBox.SetActive(true);
                        UIEventListener.Get(MessageDialog.Instance.transform.FindChild("Button").gameObject).onClick +=
                            OnRelogin;
                        MessageDialog.Instance.Show(new TotemString(10000585).GetSystemString(), EMESSAGEDIALOG.DIALOG_BOX,
                            gameObject, "OnRelogin");
                    }
                    yield break;
                }
                m_curTryCount++;
                yield return new WaitForSeconds(2);

                StartCoroutine(DownloadAndCache(resource_item));
                yield break;
            }
            // This is the only point where a verified item resets the shared counter.
            m_curTryCount = 0;
            //关闭超时
            int timeoutid2 = timeoutList[full_url];
            uiAttachment.Instance.ShutDownPNetTimeOut(timeoutid2);
            //下载完成
            if (resource_item.id.Equals("gameconfig"))
            {
                // The gameconfig bundle is handed over before the unload below runs.
                uiAttachment.Instance.ResetGameConfig(www.assetBundle);
            }

            // Every item except LoginWord is treated as an asset bundle and unloaded together with
            // its loaded objects; LoginWord is passed on as text.
            if (!resource_item.id.Equals("LoginWord"))
            {
                www.assetBundle.Unload(true);
            }
            else
            {
                VersionManager.Instance.OnLoginWordsLoaded(www.text);
            }

            // The raw downloaded bytes are saved, so this still works after the bundle has been
            // unloaded. A write failure ends the flow as a timeout.
            if (!SaveAssets(www, resource_item.url))
            {
                OnTimeOut(LoginTimeOutEnum.GameConfigDownload);
                yield break;
            }

            // The count drives GetUpgradeProcess and LoadingIndex. VersionManager then records the
            // item as up to date.
            m_downloaded_count++;

            VersionManager.Instance.UpdateMaintreetipItem(resource_item);

            string _download1 = $"OnlineUpgradeManager has downloaded resoure：{full_url} ";
            HLog.LogError(_download1);
            if (DetectLeaks.Instance != null)
            {
                DetectLeaks.Instance.AddString(_download1);
            }

            // Each item chains the next one, so downloads run strictly one after another.
            if (m_resource_list_enum.MoveNext())
            {
                LoaderConfigItem m_loader_item = m_resource_list_enum.Current;
                StartCoroutine(DownloadAndCache(m_loader_item));
            }
            else
            {
                UpgradeFinished();
            }
        }
        else
        {
            // Network failures retry at once, with no wait, after shutting down the timer; the MD5
            // branch above waits 2 seconds instead.
            if (m_curTryCount < MAX_TRY_LOAD_COUNT)
            {
                HLog.LogError("OnlineUpgradeManager DownloadAndCache, upgrade fail!!!  Will try again" + www.error);
                m_curTryCount++;
                //关闭超时
                int timeoutid = timeoutList[full_url];
                uiAttachment.Instance.ShutDownPNetTimeOut(timeoutid);
                StartCoroutine(DownloadAndCache(resource_item));
            }
            else
            {
                HLog.LogError("OnlineUpgradeManager DownloadAndCache, upgrade fail!!!  " + www.error);
                if (MessageDialog.Instance == null && m_MsgBox != null)
                {
                    m_MsgBox.SetActive(true);
                    UIEventListener.Get(MessageDialog.Instance.transform.FindChild("Button").gameObject).onClick +=
                        OnRelogin;
                    MessageDialog.Instance.Show(new TotemString(10000585).GetSystemString(), EMESSAGEDIALOG.DIALOG_BOX,
                        gameObject, "OnRelogin");
                }
            }
        }
    }

    /// <summary>
    /// 保存assets到本地
    /// </summary>
    /// <param name="www"></param>
    /// <returns>false when the file was not written</returns>
    bool SaveAssets(WWW www, string url)	
    {
        // 写入 PersistentData 目录
        string fileName = Application.persistentDataPath + "/" + url;

        // The url is resolved to a full path, and the write is refused unless that path starts
        // with the data folder. For example, "a/b.ab" resolves inside it, while "../x" resolves
        // outside and returns false.
        try	
        {
            string basePath = System.IO.Path.GetFullPath(Application.persistentDataPath + "/");
            // The trailing separator keeps a sibling folder whose name merely begins with the same
            // text from passing the prefix test.
            if (!basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                basePath += System.IO.Path.DirectorySeparatorChar;
            }
            string fullPath = System.IO.Path.GetFullPath(fileName);
            if (!fullPath.StartsWith(basePath, System.StringComparison.Ordinal))
            {
                HLog.LogError("save file error : path outside persistent data folder : " + url);
                return false;
            }

            // Every directory level except the file name is created in turn. For "a/b/c.ab" that
            // means "a/" and then "a/b/".
            string[] temp = url.Split(new char[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (temp.Length >=2)
            {
                System.Text.StringBuilder direName = new System.Text.StringBuilder(Application.persistentDataPath +"/");
                for (int i = 0; i < temp.Length-1; i++)
                {
                    direName.Append(temp [i]).Append('/');
                    if (!System.IO.Directory.Exists(direName.ToString()))
                    {
                        System.IO.Directory.CreateDirectory(direName.ToString());
                    }
                }
            }
            
            //保存
            System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Create);
            HLog.Log("create item  : " + fileName);	
            // FileMode.Create truncates any earlier copy, so a re-download replaces the cached
            // file.
            file.Write(www.bytes, 0, www.bytes.Length);
            file.Close();

            HLog.Log("has saved asset : " + url);
        }
        catch (System.Exception e) 
        {
            HLog.LogError("save file error : " + e.ToString());
            // The false return is what makes DownloadAndCache end the upgrade.
            return false;
        }
        return true;
    }

    //加载游戏到本地
    public void LoadAssets()
    {
        HLog.Log("here");
        // The coroutine is started by its method name rather than by an IEnumerator instance.
        StartCoroutine("LoadAndroidAssets");
    }

    public IEnumerator LoadAndroidAssets()
    {
        HLog.Log("[Watson] here");
        // Reads the list packaged with the app from the asset bundle location. On failure it only
        // logs, and VersionManager is not called.
        string AssetBundlePath = TotemFileSystem.GetAssetbundlesURL () + "_maintree.tip";
        HLog.Log ("[Watson] Create Loader config items in assetbundle path [start] " + AssetBundlePath);

        WWW www = new WWW (AssetBundlePath);
        
        yield return www;
        if (www.isDone && string.IsNullOrEmpty (www.error)) {
            VersionManager.Instance.parseAndroidAsset (www.text);
        } else {
            HLog.LogError ("[Watson] something wrong");
        }
    }


    /// <summary>
    /// 加载登陆的XML
    /// </summary>
    public void LoadLoginXml()
    {       
        //加载登录文字
        StartCoroutine(LoadLoginXmlCoroutine());
    }

    /// <summary>
    /// Loads two text files in sequence. Each one prefers the request from
    /// VersionManager.InstanceWWW and falls back to the local config path when that is null. On
    /// failure the handler gets null, so its callback always runs.
    /// </summary>
    IEnumerator LoadLoginXmlCoroutine()
    {
        string xml_path = TotemFileSystem.GetAssetbundlesURL() + "config/LoginWord.txt";
        HLog.Log("[Watson] LoadLoginword");
        WWW www = VersionManager.Instance.InstanceWWW("LoginWord");
        if (www == null)
        {
            HLog.LogError("here login word www is null");
            www = new WWW(xml_path);
        }
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            VersionManager.Instance.OnLoginWordsLoaded(www.text);
        }
        else
        {
            string _error = string.Empty;
            if (www.error != null)
            {
                _error = www.error;
            }
            HLog.LogError($"[-_-] xml wrong,path:{xml_path},error:{_error}");
            VersionManager.Instance.OnLoginWordsLoaded(null);
        }
        
        //加载礼包数据
        xml_path = TotemFileSystem.GetAssetbundlesURL() + "config/PrironorConfig.txt";
        HLog.Log("Load prironor config!");
        www = VersionManager.Instance.InstanceWWW("PrironorConfig");
        if (www == null)
        {
            HLog.LogError("here prironor config is null");
            www = new WWW(xml_path);
        }
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            HLog.LogError("www is loaded done");
            VersionManager.Instance.OnPrironorConfLoaded(www.text);
        }
        else
        {
            string _error = string.Empty;
            if (www.error != null)
            {
                _error = www.error;
            }
            HLog.LogError($"[-_-] xml wrong,path:{xml_path},error:{_error}");
            VersionManager.Instance.OnPrironorConfLoaded(null);
        }
    }

    /// <summary>
    /// Button handler registered on the failure dialog; it hands control to the relogin flow.
    /// </summary>
    void OnRelogin(GameObject go)
    {
        uiAttachment.Instance.OnReLogin();
    }

    /// <summary>
    /// The resource list is saved before the flag is set, so IsFinished turns true only after it
    /// has been written.
    /// </summary>
    void UpgradeFinished()
    {
        HLog.Log("OnlineUpgradeManager UpgradeFinished");
        VersionManager.Instance.SaveResourceList();
        m_has_download_finished = true;
    }

    /// <summary>
    /// The list is static and would outlive this object, so it is cleared here. Clearing m_instance
    /// makes the next Instance access search the scene again.
    /// </summary>
    public void OnDestroy()
    {
        m_upgrade_resource_list.Clear();
        m_instance = null;
    }
}
