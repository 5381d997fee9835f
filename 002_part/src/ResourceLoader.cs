/*
 * Drives all loaders from one persistent MonoBehaviour, LoaderController, and defines small
 * holders for its queued work. Each frame, Update runs one package-asset preload step and one
 * queued asset load. It then delivers finished asynchronous asset requests, polls every in-flight
 * WWW download, reports group progress to every registered HLoader's listeners and performs
 * deferred priority sorts. Downloads enter through StartDownloadCoroutine, which obtains the WWW
 * and adds the item to the polled list. Asynchronous asset requests enter through LoadAsync and
 * are keyed by package and asset name.
 */
#define ASSETBUNDLE
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pairs one pending AssetBundleRequest with a multicast listener; later callers asking for the
/// same asset are combined into m_listener.
/// </summary>
public class AsyncLoadUnit
{
	
	public AsyncLoadUnit(AssetBundleRequest request)
	{
		m_request = request;
	}
	public AssetBundleRequest m_request;

	public OnLoadAsyncCompleateDelegate m_listener;
}

public class AsyncLoadTask
{
	public LoadingItem m_item;
	public Type m_type;
	public string m_assetName = string.Empty;

	public AsyncLoadTask(LoadingItem item, string assetName, Type type)
	{
		m_item = item;
		m_assetName = assetName;
		m_type = type;
	}

	/// <summary>
	/// A task needs an item, a non-empty asset name and a type; invalid tasks are never queued.
	/// </summary>
	public bool IsValid
	{
		get
		{
			if(m_item != null && m_assetName.Length > 0 && m_type != null)
			{
				return true;
			}
			return false;
		}
	}
}

public class AssetsInPackageLoadTask
{
	public Type m_type;
	public LoadingItem m_item;
	public string m_strPackageName = string.Empty;
	public List<string> m_lstAssetNames = new List<string>();

	public AssetsInPackageLoadTask(string itemName, Type type)
	{
		m_strPackageName = itemName;
		m_type = type;
	}

	public List<string> AssetNames
	{
		get
		{
			return m_lstAssetNames;
		}
	}

	public LoadingItem LoadingItemTarget
	{
		get
		{
			return m_item;
		}
		set
		{
			m_item = value;
		}
	}

	/// <summary>
	/// Valid only while the item's asset bundle is loaded and asset names remain.
	/// UpdateAssetsInPackageLoadTask discards the head task once this turns false.
	/// </summary>
	public bool IsValid
	{
		get
		{
			if(m_item != null && m_lstAssetNames != null && m_lstAssetNames.Count > 0
			   && m_type != null && m_item.assetBundle != null)
			{
				return true;
			}
			return false;
		}
	}
}
	
public class LoaderController : MonoBehaviour {
	private static LoaderController m_Instance = null;
	private static bool m_Disposed = false;

	private LoaderController() {
	}

	/// <summary>
	/// Created on first access on a new GameObject marked DontDestroyOnLoad, so it survives scene
	/// changes. Unity creates the component through AddComponent, not through the private
	/// constructor.
	/// </summary>
	public static LoaderController Instance
	{
		get
		{
			if(m_Instance == null)
			{
				GameObject go = new GameObject();
				go.name = "HLoaderController";
				m_Instance = go.AddComponent<LoaderController>();
				GameObject.DontDestroyOnLoad(go);
			}					
				
			return m_Instance;
		}
	}
	
	void Start() {
		HLog.Log("LoaderController start");
	}
	
	
	/// <summary>
	/// Also runs when Unity destroys the object by other means, so the static Destroy skips its
	/// cleanup afterwards.
	/// </summary>
	public void OnDestroy() {
		m_Disposed = true;
		m_Instance = null;		
	}

	public static void Destroy() {
		if(!m_Disposed && m_Instance != null) {
			// The instance reference is dropped and the GameObject is destroyed. Once
			// m_Disposed is set, a later Destroy call does nothing.
			m_Instance.StopAllCoroutines();

			m_Instance.m_LoadRequestMap.Clear ();
			m_Instance.m_LoadingItemList.Clear ();
			m_Instance.m_AsyncLoadTaskList.Clear ();
			m_Instance.m_AssetsInPackageLoadTask.Clear ();
			m_Instance.m_LoadRequestMap  = null;
			m_Instance.m_LoadingItemList = null;
			m_Instance.enabled = false;
			UnityEngine.Object.Destroy(m_Instance.gameObject);
			m_Instance = null;
			m_Disposed = true;
		}	
	}
	
	/// <summary>
	/// fWaitTime delays the request; values at or below float.Epsilon start it without waiting.
	/// </summary>
	public void StartDownloadCoroutine(LoadingItem item,int iVersion,float fWaitTime) {
		StartCoroutine(StartDownload(item,iVersion,fWaitTime));		
	}

	IEnumerator StartDownload(LoadingItem item,int iVersion,float fWaitTime) {
		if(item != null) {
			if(fWaitTime > float.Epsilon) {
				yield return new WaitForSeconds(fWaitTime);
			}
			HLog.Log("[HLoader]: Prepare to Download item:"+item.m_url);

			WWW www = null;
			// The WWW is looked up by item id, not url. If this throws, www stays null, the item
			// is not polled, and the yield below only waits one frame.
			try
			{
				//版本控制
                www = VersionManager.Instance.InstanceWWW(item.m_id);
                item.SetWWW(www);
				//start the loading
				m_LoadingItemList.Add(item); 
			}
			catch(System.Exception exp)
			{
				HLog.Log(exp.Message);
			}	
			yield return www;

			// 部分平台会出现启动加载进度卡住，原因未知
			// 为了解决这个问题，强制尝试调用一次加载回调函数
			if(item != null) {
				item.UpdateWWW();
			}
		}
	}
		

	Dictionary<string,AsyncLoadUnit> m_LoadRequestMap = new Dictionary<string, AsyncLoadUnit>();
	/// <summary>
	/// A request that is already done, a null request and an unknown package all call the listener
	/// at once, with null in the last two cases. Otherwise the listener waits in m_LoadRequestMap
	/// under "package#asset" until CheckLoadAsyncUnits sees the request finish.
	/// </summary>
	public void LoadAsync(HLazyLoader loader, string packageKey,string itemName, Type type, OnLoadAsyncCompleateDelegate listener) {
		if(listener == null || loader == null) {
			return;
		}

		string path = packageKey + "#" + itemName;
		LoadingItem item = loader.get(packageKey);
		if(item != null)
		{
			AssetBundleRequest res = item.LoadAsync(itemName,type);
			if(res != null) 
			{
				if(res.isDone) 
				{
					listener(res.asset,packageKey,itemName); // haveload directly
				}
				else 
				{
					AsyncLoadUnit unit = null;
					bool bNew = false;
					// If the path is already pending, the listener joins the existing unit and the
					// new request is not stored; here bNew means the entry already exists.
					if(m_LoadRequestMap.TryGetValue(path,out unit)){
						bNew = true;
					}
					if(unit == null){
						unit = new AsyncLoadUnit(res);
					}
					unit.m_listener += listener;
					if(!bNew){
						m_LoadRequestMap.Add(path, unit);
					}
				}
			}
			else 
			{
				listener(null,packageKey,itemName); //load txt directly
			}
		}
		else 
		{
			listener(null,packageKey,itemName); //file does not exit
			HLog.LogWarning("ResManager::Load() has no resource! in package: " +packageKey+ " item: " + itemName);
		}	
	}

	public void CheckLoadAsyncUnits()
	{
		List<string> removeList = new List<string>();
		// Iterates a copy because entries are removed during the loop. Each entry is removed
		// before its listeners run, so a listener that requests the same asset again gets a fresh
		// entry.
		foreach(KeyValuePair<string,AsyncLoadUnit> kvp in new List<KeyValuePair<string,AsyncLoadUnit>>(m_LoadRequestMap))
		{
			if(kvp.Value.m_listener == null){
				removeList.Add(kvp.Key);
				continue;
			}
			if(kvp.Value.m_request.isDone)
			{
				// Splits the key back into package and asset; a key without '#' passes an empty
				// asset name.
				string[] strKeys=kvp.Key.Split('#');
				m_LoadRequestMap.Remove(kvp.Key);
				if(strKeys.Length == 1)
				kvp.Value.m_listener(kvp.Value.m_request.asset,strKeys[0],string.Empty);
				else
				kvp.Value.m_listener(kvp.Value.m_request.asset,strKeys[0],strKeys[1]); //最好连着Suffix一起，asset是包含后缀的。
			}
		}
		
		foreach(string key in removeList){
			m_LoadRequestMap.Remove(key);
		}
	}

	List<LoadingItem> m_LoadingItemList = new List<LoadingItem>();
    void Update() {
		// 异步加载该清单上的CommonAssets至内存保留备用
		UpdateAssetsInPackageLoadTask ();
		// 异步资源加载任务队列处理
		UpdateAutoLoadAsyncTasks ();

		CheckLoadAsyncUnits ();

        int i = 0;
		// The index advances only when an entry is kept. After this loop, the list holds only
		// downloads still in progress, which the group step below relies on.
		while (i < m_LoadingItemList.Count) {
			LoadingItem item = m_LoadingItemList[i];
			if (item == null) {
					m_LoadingItemList.RemoveAt(i);
					continue;
			} else if (item.m_www == null || item.m_www.isDone || item.m_www.error != null) {
						m_LoadingItemList.RemoveAt(i);
			} else {
						item.UpdateWWW();
						i++;
			}
		}

		// For each group unit, adds the progress gained by each in-progress item it waits for and
		// queues that item for per-item callbacks. A step event fires every frame for every
		// registered unit. The item-step event reports the head of m_ItemCallBackList, which is
		// dropped once downloaded.
		Dictionary<string,HLoader>.ValueCollection loaders = HLoader._allLoaders.Values;
		foreach(HLoader loader in loaders)
		{
			for (int j = 0; j < loader.m_GroupDownloadListeners.Count; j++) {						
				HLoaderListenerUnit unit = loader.m_GroupDownloadListeners[j];

				foreach(LoadingItem item in m_LoadingItemList){
					if(unit.m_CheckList.Contains(item.m_id))
					{
						loader.UpdateHLoaderListenerUnitCurrentWeight(ref unit, item);
						if(!unit.m_ItemCallBackList.Contains(item))
						{
							unit.m_ItemCallBackList.Add(item);
						}
					}
				}
				unit.m_Listeners(eHloaderEvent.eHLE_GroupDownLoadStep, new object[]{unit});
				if(unit.m_ItemCallBackList.Count > 0)
				{				
					unit.m_Listeners(eHloaderEvent.eHLE_GroupDownLoadItemStep, new object[]{unit,unit.m_ItemCallBackList[0]});
					if(unit.m_ItemCallBackList[0].m_isDownLoaded)
					{
						unit.m_ItemCallBackList.RemoveAt(0);
					}
				}
			}
	
            // Completes a sort that sortItemsByPriority deferred in an earlier frame.
            if (loader.m_isNeedSort) {
				loader.sortItemsByPriority();
            }
		}
		           
    }

	#region 加载包内CommonAsset
	private List<AssetsInPackageLoadTask> m_AssetsInPackageLoadTask = new List<AssetsInPackageLoadTask>();
	public void AddAssetsInPackageLoadTask (AssetsInPackageLoadTask task)
	{
		if (task.IsValid) {
			m_AssetsInPackageLoadTask.Add(task);
		}
	}

	/// <summary>
	/// Handles one asset name per frame from the first task: it loads the asset synchronously,
	/// caches an inactive instance when it is a GameObject, and removes the name. When no names are
	/// left, the task is dropped. On devices reporting under 512 MB of system memory, the package
	/// is then unloaded through ResManager.
	/// </summary>
	private void UpdateAssetsInPackageLoadTask()
	{
		if (m_AssetsInPackageLoadTask.Count > 0) {
			AssetsInPackageLoadTask task = m_AssetsInPackageLoadTask[0];
			if (task == null || !task.IsValid) {
     				m_AssetsInPackageLoadTask.RemoveAt (0);
					return;
			}
			string strAssetName = task.m_lstAssetNames[0];
			GameObject obj = task.m_item.LoadImmediately(strAssetName,task.m_type) as GameObject;
			if(obj != null) {
				GameObject prefab = Instantiate(obj) as GameObject;
				prefab.SetActive(false);
				ResManager.Instance.AddCacheParticle(strAssetName,prefab);
			}
			task.m_lstAssetNames.RemoveAt(0);
			if(task.m_lstAssetNames.Count == 0) {
				m_AssetsInPackageLoadTask.RemoveAt(0);
				int phyMemSize = Mathf.Abs(SystemInfo.systemMemorySize); 
				if(phyMemSize < 512) {
					ResManager.Instance.UnloadItem(task.m_strPackageName);
				}
			}
		}

	}
	#endregion

	#region 异步加载资源队列
	private List<AsyncLoadTask> m_AsyncLoadTaskList = new List<AsyncLoadTask>();  
	//最大并发数量
	public static readonly int MaxDoingAsyncLoadCount = 20;
	private int m_currentDoingAsyncLoadCount = 0;
	/// <summary>
	/// The break limits this to at most one task per frame, and an invalid head task is discarded
	/// without running.
	/// </summary>
	public void UpdateAutoLoadAsyncTasks()
	{
		while (m_AsyncLoadTaskList.Count > 0 && m_currentDoingAsyncLoadCount < MaxDoingAsyncLoadCount+1) {
			AsyncLoadTask loadTask = m_AsyncLoadTaskList[0];
			if(loadTask.IsValid){
				AutoLoadAsyncTask(loadTask.m_item,loadTask.m_assetName,loadTask.m_type);
			}
			m_AsyncLoadTaskList.RemoveAt(0);
			break;
		}
	}

	public void AddAutoLoadAsyncTask(LoadingItem item,string assetName, Type type)
	{
		AsyncLoadTask task = new AsyncLoadTask(item,assetName,type);
		if (task.IsValid) {
			m_AsyncLoadTaskList.Add (task);
		}
	}

	/// <summary>
	/// Loads the asset synchronously, then reports completion to the item with a null request.
	/// </summary>
	public void AutoLoadAsyncTask(LoadingItem item,string assetName, Type type)
	{
		AssetBundleRequest res = null;
		item.LoadImmediately(assetName,type);
		item.OnAutoLoadAsyncTaskFinish (res, assetName);
	}
	#endregion
}
