using UnityEngine;
using System.Collections.Generic;

public class LoadingItem
{
    public HLoader m_loaderParent;
	public string m_url;
    public string m_id;
	public bool m_isLoading;
	public bool m_isAutoLoadInMemery;
	public bool m_isDownLoaded;
    public bool m_isNeverUnload;
    public eLoadingState m_state ;
    /// <summary>
    /// m_fPercentLoaded runs from 0 to 1 and is forced to 1 on completion; m_fLastPercentLoaded
    /// keeps the value from the previous started-state poll, and both reset to 0 on retry and on
    /// unload.
    /// </summary>
    public float m_fPercentLoaded;
    public float m_fLastPercentLoaded;
    public int  m_iPriority;
    public bool m_isPause;

    public int m_upgrade_version = 1;
    public int m_iWeight = 1;
    public int m_additionIndex = -1;
    /// <summary>
    /// -1 means no download has finished since construction or the last Unload; otherwise it holds
    /// the realtimeSinceStartup of the last download completion or asset load.
    /// </summary>
    public float m_latestLoadTime = -1f;
    public WWW m_www;

    /// <summary>
    /// Counts retries since construction or the last Unload and is compared against
    /// HLoader.MAX_RETRY_TIMES in UpdateWWW.
    /// </summary>
    private int m_iRetryTimes = 0;      

    /// <summary>
    /// Async requests keyed by asset name, filled by OnAutoLoadAsyncTaskFinish and
    /// TryLoadFromMemoryOrAsync; the load methods return a request's asset once it is done, and
    /// Unload clears the cache.
    /// </summary>
    public Dictionary<string, AssetBundleRequest> m_AsynLoadRequsets = new Dictionary<string, AssetBundleRequest>();

    /// <summary>
    /// Asset names queued for auto-load that have not reported back yet; a name listed twice needs
    /// two reports to leave the list.
    /// </summary>
    private List<string> m_PendingAutoLoadAsyncTask = new List<string>();

    /// <summary>
    /// Multicast download delegate, called on each progress poll and once at completion, and then
    /// set to null.
    /// </summary>
    public OnAssetBundleDownloadDelegate m_listeners;
    /// <summary>
    /// Kept parallel with m_LoadObjs: the listener at index i is called with the object at index i,
    /// so both lists must grow and shrink together.
    /// </summary>
    public List<OnAssetBundleLoadDelegate> m_LoadListeners = new List<OnAssetBundleLoadDelegate>();
    private List<UnityEngine.Object> m_LoadObjs = new List<UnityEngine.Object>();

    public LoadingItem(HLoader parent, string url,string id, int version)
	{
        // A null parent leaves m_loaderParent null, but the completion and error paths call into
        // it.
        if (parent != null)
        {
            m_loaderParent = parent;
        }
        m_url = url;
        m_id = id;
        m_upgrade_version = version;

		m_isLoading = false;
		m_isDownLoaded = false;
        m_isPause = false;

        m_state = eLoadingState.stoped;
        m_www = null;
	}
    /// <summary>
    /// load() sets m_isPause back to false, so the pause flag given here is overwritten once
    /// loading starts.
    /// </summary>
    public void ParseOptions( int iPriority ,int iWeight, bool isAutoLoadInMemery, bool isPauseWhenStart)
    {        
        m_iWeight = iWeight;
        m_isAutoLoadInMemery = isAutoLoadInMemery;
        m_iPriority = iPriority;
        m_isPause = isPauseWhenStart;
    }

    public void load()
    {
        // This guard stops a second load() from starting another coroutine while one runs; Stop,
        // in early states, or Unload clear m_isLoading so a new start is possible.
        if (!m_isLoading)
        {             
            m_state = eLoadingState.started;
			m_isLoading = true;
            m_isPause = false;
            LoaderController.Instance.StartDownloadCoroutine(this, m_upgrade_version, 0f);
        }
    }    
    public void tryLoadAgain()
    {
        // Only a live download that has a request is retried: the old WWW is disposed and progress
        // is reset before a new coroutine starts with the same version.
        if (m_isLoading && m_www != null)
        {
            m_www.Dispose();
            m_www = null;
            m_iRetryTimes++;
            m_fPercentLoaded = 0;
            m_fLastPercentLoaded = 0;
            m_state = eLoadingState.started;
            m_isPause = false;
            LoaderController.Instance.StartDownloadCoroutine(this, m_upgrade_version, 3f);
        }
    }
    public void Stop()
    {
        m_isPause = true;
        // Only states whose numeric value is below 2 go back to stopped and allow a new load();
        // later states keep their state and only gain the pause flag.
        if ((int)m_state < 2)
        {
            m_isLoading = false ;
            m_state = eLoadingState.stoped;
        }
    }
    public void SetWWW(WWW www)
    {
        m_www = www;
    }
    /// <summary>
    /// In the started state this reads m_www without a null check, so a request must have been
    /// supplied through SetWWW first; the other states do nothing.
    /// </summary>
    public void UpdateWWW()
    {
        switch (m_state)
        {
            case eLoadingState.started:
                m_fLastPercentLoaded = m_fPercentLoaded;
                if (m_www.error != null)
                {
                    HLog.LogInfo( "LoadingItem WWW Error!" + m_www.error + " Times:" + m_iRetryTimes, eLogInfo.eLogInfo_error);

                    // Retries while the count is at most the limit, so an error is reported only
                    // after limit + 1 retries: with a limit of 2, failures at counts 0, 1 and 2
                    // retry, and the fourth failure calls _onItemError.
                    if ( m_iRetryTimes > HLoader.MAX_RETRY_TIMES)
                    {
                        m_loaderParent._onItemError(this);
                    }
                    else
                    {
                        tryLoadAgain();
                        break;
                    }                    
                }
                else if ( m_www.isDone )
                {
                    // The state becomes finishedDownload before any listener runs, so from here on
                    // addListener calls new listeners at once and the load methods stop rejecting
                    // the item as unfinished.
                    m_latestLoadTime = Time.realtimeSinceStartup;
                    m_state = eLoadingState.finishedDownload;
                    m_fPercentLoaded = 1.0f;
                    if (m_isAutoLoadInMemery)
                    {
                        // The bundle entry named reference holds an AssetBundleConfig listing the
                        // bundle's assets; without it the item completes at once after a warning.
                        if (m_www.assetBundle.Contains("reference"))
                        {
                            AssetBundleConfig referenceFile = (AssetBundleConfig)m_www.assetBundle.Load("reference");
                            HLog.Log("Start AutoLoadInMemery: " + m_id + " Count:" + referenceFile.m_configList.Count + " At time:" + Time.realtimeSinceStartup);
                            foreach (AssetItemConfig item in referenceFile.m_configList)
                            {
                                // Only entries flagged both auto-load and async are queued, and a
                                // type value of -1 is skipped because the type also indexes
                                // ToEnginType.
                                if ((int)item.m_itemType != -1 && item.m_isAutoLoad && item.m_isAsyncLoad)
                                {
                                    m_PendingAutoLoadAsyncTask.Add( item.m_itemName);
                                    LoaderController.Instance.AddAutoLoadAsyncTask(this, item.m_itemName, AssetBundleConfig.ToEnginType[((int)item.m_itemType)]);
                                }
                            }
                            // Completion is deferred here: no listeners fire and m_isDownLoaded
                            // stays false until every queued async task reports back. If the
                            // reference list yields no matching entries, the item completes at once.
                            if (m_PendingAutoLoadAsyncTask.Count > 0)
                            {
                                break;
                            }
                        }
                        else
                        {
                            HLog.LogWarning("Warning! Try to AutoLoadAsync package:" + m_id + " BUT Not have reference file");
                        }
                    }

                    // Reached directly when auto-load is off, when the reference file is missing,
                    // or when nothing was queued.
                    m_isDownLoaded = true;
                    if (m_url.Contains("/scene/"))
                    {
                        AssetBundle ab = m_www.assetBundle;
                    }
                    // The parent is told first, then the download listeners once, then each load
                    // listener with its own object.
                    m_loaderParent._onItemComplete(this);
                    if (m_listeners != null)
                    {
                        m_listeners(this);
                    }
                    m_listeners = null;

                    if (m_LoadListeners != null && m_LoadListeners.Count > 0)
                    {
                        // Entries are nulled as they are called and both lists are cleared below,
                        // so each load listener runs only once; ResManager.UnloadItem is called
                        // only when at least one load listener existed.
                        for (int i = 0; i < m_LoadObjs.Count; ++i)
                        {
                            m_LoadListeners[i](this, m_LoadObjs[i]);
                            m_LoadObjs[i] = null;
                            m_LoadListeners[i] = null;
                        }
                        ResManager.Instance.UnloadItem(m_id);
                    }

                    m_LoadListeners.Clear();
                    m_LoadObjs.Clear();
                }
                else
                {
                    // With no error and the request not done, progress is copied and the download
                    // listeners are called on every poll, so they receive repeated updates.
                    m_fPercentLoaded = m_www.progress;
                    if (m_listeners != null)
                    {
                        m_listeners(this);
                    }
                }
                break;
            case eLoadingState.finishedDownload:
                break;
        }
    }

    /// <summary>
    /// Completes the item like the deferred path but tells only the parent and the download
    /// listeners; the load listeners, their objects and the pending list are left as they are.
    /// </summary>
    public void OnAutoLoadAsyncFinshed()
    {
        m_isDownLoaded = true;
        if (m_url.Contains("/scene/"))
        {
            AssetBundle ab = m_www.assetBundle;
        }
        m_loaderParent._onItemComplete(this);
        if (m_listeners != null)
        {
            m_listeners(this);
        }
        m_listeners = null;
    }

    public void addListener(OnAssetBundleDownloadDelegate listener)
    {
        // A listener added after the download has finished or failed is called at once instead of
        // being queued; this includes the window while auto-load tasks are still pending.
        if (m_state < eLoadingState.finishedDownload && m_state != eLoadingState.error )
        {
            m_listeners += listener;
        }
        else
        {
            listener(this);
        }
    }
    public void removeListener(OnAssetBundleDownloadDelegate listener)
    {
        if (m_listeners != null)
        {
            m_listeners -= listener;
        }
    }

    public void addListener(OnAssetBundleLoadDelegate listener, UnityEngine.Object obj)
    {
        // Same rule as the download-listener overload; the object is stored at the same index as
        // its listener.
        if (m_state < eLoadingState.finishedDownload && m_state != eLoadingState.error)
        {
            m_LoadListeners.Add(listener);
            m_LoadObjs.Add(obj);
        }
        else
        {
            listener(this, obj);
        }
    }
    public void removeListener(OnAssetBundleLoadDelegate listener)
    {
        if (m_LoadListeners != null && m_LoadListeners.Contains(listener))
        {
            // The listener and its object at the same index are removed together.
            int index = m_LoadListeners.IndexOf(listener);
            m_LoadListeners.RemoveAt(index);
            m_LoadObjs.RemoveAt(index);
        }
    }



    public AssetBundle assetBundle
    {
        get
        {
            // Returns null until the download completes, and in any other state such as stopped or
            // error.
            if (m_state == eLoadingState.finishedRead || m_state == eLoadingState.finishedDownload)
            {
                return m_www.assetBundle;
            }
            return null;
        }
    }
    /// <summary>
    /// Silent variant that returns null without logging. With auto-load on, a finished cached async
    /// request wins; otherwise the asset is loaded synchronously if the bundle has it, which
    /// updates m_latestLoadTime. A cached request that is still running is bypassed by the
    /// synchronous load.
    /// </summary>
    public UnityEngine.Object LoadImmediately(string assetName, System.Type type)
    {
        if (m_state < eLoadingState.finishedDownload)
        {
            return null;
        }
        if (m_isAutoLoadInMemery)
        {
            AssetBundleRequest req = null;
            if (m_AsynLoadRequsets.TryGetValue(assetName, out req) && req != null && req.isDone)
            {
                return req.asset;
            }
        }
        if (m_www.assetBundle != null && m_www.assetBundle.Contains(assetName))
        {
            m_latestLoadTime = Time.realtimeSinceStartup;
            return m_www.assetBundle.Load(assetName, type);
        }
        return null;
    }
    /// <summary>
    /// Uses the same lookup order as the typed overload but loads untyped, and logs the reason for
    /// each failure.
    /// </summary>
    public UnityEngine.Object LoadImmediately(string assetName)
    {
        if (m_state < eLoadingState.finishedDownload)
        {
            HLog.LogError("Error: Assets download not complete: " + m_url);
            return null;
        }
        if (m_isAutoLoadInMemery)
        {
            AssetBundleRequest req = null;
            if (m_AsynLoadRequsets.TryGetValue(assetName, out req) && req != null && req.isDone)
            {
                return req.asset;
            }
        }
        if (m_www.assetBundle == null)
        {
            HLog.LogError("Error: m_www.assetBundle == null: " + m_url);
        }
        else if ( !m_www.assetBundle.Contains(assetName))
        {
            HLog.LogError("Error: assetBundle do not contain:" + assetName + " in:" + m_url);
        }
        else 
        {
            m_latestLoadTime = Time.realtimeSinceStartup;
            return m_www.assetBundle.Load(assetName);
        }
        return null;
    }
    /// <summary>
    /// Unlike LoadImmediately, checks the async cache whatever the auto-load flag, so assets
    /// requested through TryLoadFromMemoryOrAsync are found here too.
    /// </summary>
    public UnityEngine.Object TryLoadImmediately(string assetName, System.Type type)
    {
        if (m_state < eLoadingState.finishedDownload)
        {
            HLog.LogError("Error: Assets download not complete: " + m_url);
            return null;
        }
        {
            AssetBundleRequest req = null;
            if (m_AsynLoadRequsets.TryGetValue(assetName, out req) && req != null && req.isDone)
            {
                return req.asset;
            }
        }
        if (m_www.assetBundle == null)
        {
            HLog.LogError("Error: m_www.assetBundle == null: " + m_url);
        }
        else if ( !m_www.assetBundle.Contains(assetName))
        {
            HLog.LogError("Error: assetBundle do not contain:" + assetName + " in:" + m_url);
        }
        else
        {
            m_latestLoadTime = Time.realtimeSinceStartup;
            return m_www.assetBundle.Load(assetName , type);
        }
        return null;
    }

    /// <summary>
    /// Non-blocking load meant to be polled: the first call for a name starts LoadAsync, caches the
    /// request and returns false; later calls return false until the request is done, then true
    /// with the asset. If the bundle lacks the asset nothing is cached, so each call tries again
    /// and logs a warning.
    /// </summary>
    public bool TryLoadFromMemoryOrAsync( string assetName, System.Type type,out UnityEngine.Object target)
    {
        target = null;
        if (m_state < eLoadingState.finishedDownload)
        {
            return false;
        }
        AssetBundleRequest req = null;
        if (m_AsynLoadRequsets.TryGetValue(assetName, out req))
        {
            if (req != null )
            {
                if (req.isDone)
                {
                    target = req.asset;
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        else
        {
            req = LoadAsync(assetName, type);
            if (req != null)
            {
                m_AsynLoadRequsets.Add(assetName, req);
            }
        }
        return false;
    }
    public AssetBundleRequest LoadAsync(string assetName, System.Type type)
    {
        if (m_state < eLoadingState.finishedDownload)
        {
            return null;
        }
        // Reads m_www.assetBundle without a null check, so it relies on the finished download
        // holding a bundle.
        if (m_www.assetBundle.Contains(assetName))
        {
            m_latestLoadTime = Time.realtimeSinceStartup;
            AssetBundleRequest req = m_www.assetBundle.LoadAsync(assetName, type);
            return req;
        }
        else
        {
            HLog.LogWarning("Assets " + m_url + " does not contain:" + assetName);
        }
        return null;
    }        

    /// <summary>
    /// Reports one finished auto-load request. Names not in the pending list are ignored, and for a
    /// name already cached the error is logged and the first request kept. Example: pending [a, b];
    /// reporting a leaves [b], and reporting b empties the list and runs the completion steps that
    /// UpdateWWW deferred.
    /// </summary>
    public void OnAutoLoadAsyncTaskFinish( AssetBundleRequest req, string assetName)
    {
        int pendingIndex = m_PendingAutoLoadAsyncTask.IndexOf(assetName);
        if (pendingIndex >= 0)
        {
            m_PendingAutoLoadAsyncTask.RemoveAt(pendingIndex);
            if (m_AsynLoadRequsets.ContainsKey(assetName))
            {
                HLog.LogError("Error!! OnAutoLoadAsyncTaskFinish LoadingItem:" + m_id + " already has asset key:" + assetName );
            }
            else
            {
                m_AsynLoadRequsets.Add(assetName, req);
            }
            if (m_PendingAutoLoadAsyncTask.Count == 0)
            {
                HLog.Log("OnAutoLoadAsyncTaskFinish: All Finished" + m_id + " At time:"  +Time.realtimeSinceStartup);

                // All Asset loaded!
                m_isDownLoaded = true;
                if (m_url.Contains("/scene/"))
                {
                    AssetBundle ab = m_www.assetBundle;
                }
                m_loaderParent._onItemComplete(this);
                if (m_listeners != null)
                {
                    m_listeners(this);
                }
                m_listeners = null;

                if (m_LoadListeners != null && m_LoadListeners.Count > 0)
                {
                    for (int i = 0; i < m_LoadObjs.Count; ++i)
                    {
                        m_LoadListeners[i](this, m_LoadObjs[i]);
                        m_LoadObjs[i] = null;
                        m_LoadListeners[i] = null;
                    }
                    ResManager.Instance.UnloadItem(m_id);
                }

                m_LoadListeners.Clear();
                m_LoadObjs.Clear();
            }
        }
    }
    /// <summary>
    /// True when every cached request is done, including when the cache is empty.
    /// </summary>
    public bool isAllAsyncFinished()
    {
        foreach( AssetBundleRequest req in m_AsynLoadRequsets.Values)
        {
            if (!req.isDone)
            {
                return false;
            }
        }
        return true;
    }
    public void Unload()
    {
        Unload(false);
    }
    /// <summary>
    /// Only a finished item with no download listeners left is reset; m_listeners is nulled at
    /// completion, so this skips items still holding listeners added before completion. The reset
    /// lets load() start again. unloadall is passed to AssetBundle.Unload, where true also destroys
    /// objects already loaded from the bundle.
    /// </summary>
    public void Unload(bool unloadall)
    {
        if (m_state >= eLoadingState.finishedDownload)
        {
            if (m_listeners == null || m_listeners.GetInvocationList().Length == 0)
            {
                m_isPause = true;
                m_state = eLoadingState.stoped;
                m_fPercentLoaded = 0;
                m_fLastPercentLoaded = 0;
                m_isDownLoaded = false;
                m_isLoading = false;
                m_iRetryTimes = 0;
                m_latestLoadTime = -1f;
                m_AsynLoadRequsets.Clear();
                if (m_www != null)
                {
                    // The bundle is unloaded only from a finished request without error; otherwise
                    // an error is logged, but the WWW is still disposed.
                    if (m_www.isDone && m_www.error == null && m_www.assetBundle != null)
                    {
                        HLog.Log("LoadingItem unload item: " + m_id + ", assetbundle " + m_www.assetBundle.name);
                        m_www.assetBundle.Unload(unloadall);
                    }
                    else
                    {
                        HLog.LogError("LoadingItem unload item fail " + m_id);
                    }

                    m_www.Dispose();// free all loaded resources.
                    m_www = null;
                }
                HLog.LogInfo("Hello unload item:" + m_id, eLogInfo.info_ResLoader);
            }
        }
    }
    /// <summary>
    /// Unlike Unload, this runs whatever the state or listeners, always destroys loaded objects
    /// too, and leaves the item in the error state, where addListener calls new listeners at once.
    /// </summary>
    public void Destroy()
    {
        m_AsynLoadRequsets.Clear();
        if (m_www != null)
        {
            if (m_www.isDone && m_www.error == null && m_www.assetBundle != null)
            {
                m_www.assetBundle.Unload(true);
            }
            m_www.Dispose();
            m_www = null;
        }
        m_state = eLoadingState.error;
    }
    /// <summary>
    /// Both byte properties return the same WWW size, or 0 when there is no request.
    /// </summary>
    public int bytesLoaded
    {
        get {
            if (m_www != null)
            {
                return m_www.size;
            }
            return 0;
        }
    }
    public int bytesTotal
    {
        get {
            if (m_www != null)
            {
                return m_www.size;
            }
            return 0;
        }
    }
}
