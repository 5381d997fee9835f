using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResManager : ResDownloadMgrImp
{
    public const string NAME_BOSS_SIGN = "boss_sign_00";
    public const string NAME_SHADOW = "shadow_plane";

    public static string[] NAME_HERO_HORSE = new string[]{"base_blue","base_red"};
    public static string[] NAME_HERO_HORSE_CRASH = new string[]{"base_blue_crash","base_red_crash"};
    public static string[] NAME_RESOURCE_TOWER = new string[] { "zyt_blue", "zyt_red" };
	
	private float m_fUnloadTimeOut = 60.0f;
    private int m_processCountPerFrame = 2;
	
    private ResManager()
    {
        m_Instance = this;
    }

    private static ResManager m_Instance = null;

    public static ResManager Instance
    {
        get 
        {
            if (m_Instance == null)
            {
                new ResManager();
                if (uiAttachment.Instance != null)
                {
                    uiAttachment.Instance.StartCoroutine(m_Instance.ClearMemory());
                }
            }
            return m_Instance; 
        }
    }

    public bool EditorToolMode
    {
        get;
        set;
    }
	
	private HLazyLoader m_loader;
    private List<string> m_PrepareUnloadList = new List<string>();
	private eUnloadWorkMode m_unloadWorkMode;
	private int m_processIdx; 
    private AsyncOperation m_clearMemoryOper = null;
	public List<string> PrepareUnloadList{get{return m_PrepareUnloadList;}}
    static bool IsCheck = false;
    static bool IsSamsungNote3 = false;
	public static void SetHiccupShader(GameObject obj) {

        //只对某一些客户的手机去检查shader的问题。
        if (!IsCheck)
        {
            IsCheck = true;
            string strdeviceModel = SystemInfo.deviceModel.ToLower();
            if (strdeviceModel.Contains("samsung"))
            {
                if (strdeviceModel.Contains("sm-n900") || (strdeviceModel.Contains("note") && strdeviceModel.Contains("3")))
                {
                    IsSamsungNote3 = true;
                }
            }
            PNet.pNet.NetInstance.SendLogExceptionMsg(string.Format("[system info],OS:{0},ShaderLevel:{1},graphicsDeviceVersion:{2},deviceModel:{3} ,DeviceName:{4}", SystemInfo.operatingSystem, SystemInfo.graphicsShaderLevel, SystemInfo.graphicsDeviceVersion, SystemInfo.deviceModel, SystemInfo.deviceName));
        }

        if (!IsSamsungNote3)
            return;
        if (obj != null)
        {
            SkinnedMeshRenderer[] mb = obj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            if (mb.Length > 0)
            {
                foreach (SkinnedMeshRenderer mesh1 in mb)
                {
                    if (mesh1.materials != null && mesh1.materials.Length > 0)
                    {
                        foreach (Material material in mesh1.materials)
                        {
                            if (material.shader != null)
                            {
                                string shaderName = material.shader.name;
                                HLog.LogError(string.Format("shader name :{0},isSupported:{1}", shaderName, material.shader.isSupported));

                                Shader replaceShader = null;
                                //判断shader名称
                                if (shaderName == "Hiccup/Team Diffuse" || shaderName == "Hiccup/Team Diffuse 2"
                                    || shaderName == "Hiccup/TeamDiffuseCullOff" || shaderName == "Hiccup/Team Diffuse FX")
                                {
                                    //替换shader

                                    string strnewshadername = "Self-Illumin/Diffuse";

                                    replaceShader = Shader.Find(strnewshadername);
                                    if (replaceShader != null && replaceShader.isSupported)
                                    {
                                        material.shader = replaceShader;
                                    }

                                }
                            }
                        }
                    }
                }
            }

            MeshRenderer[] mb2 = obj.GetComponentsInChildren<MeshRenderer>(true);
            if (mb2.Length > 0)
            {
                foreach (MeshRenderer mesh1 in mb2)
                {
                    if (mesh1.materials != null && mesh1.materials.Length > 0)
                    {
                        foreach (Material material in mesh1.materials)
                        {
                            if (material.shader != null)
                            {
                                string shaderName = material.shader.name;
                                HLog.LogError(string.Format("shader name :{0},isSupported:{1}", shaderName, material.shader.isSupported));

                                Shader replaceShader = null;
                                //判断shader名称
                                if (shaderName == "Hiccup/Team Diffuse" || shaderName == "Hiccup/Team Diffuse 2"
                                    || shaderName == "Hiccup/TeamDiffuseCullOff" || shaderName == "Hiccup/Team Diffuse FX")
                                {
                                    //替换shader

                                    string strnewshadername = "Self-Illumin/Diffuse";

                                    replaceShader = Shader.Find(strnewshadername);
                                    if (replaceShader != null && replaceShader.isSupported)
                                    {
                                        material.shader = replaceShader;
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }
	
	}

    public bool IsLoadFinished
    {
        get { if (m_loader == null) return false; else return m_loader.IsFinished; }
    }

    public void Destroy()
    {
        if (m_loader != null)
        {
            m_loader.Destroy();
        }

        m_Instance = null;
        m_clearMemoryOper = null;

        HLog.Log("resDestroy");

        foreach (CachedObject co in m_object_in_game_pool.Values)
        {
            Object.DestroyImmediate(co.cached_object, true);
        }
        m_object_in_game_pool.Clear();

        Resources.UnloadUnusedAssets();

    }
	
	
	public void SetUnloadWorkMode(eUnloadWorkMode mode)
    {
        m_unloadWorkMode = mode;
    }

    public void Init(bool isEditorTool,bool isAllLoad)
    {
		if(m_loader == null)
		{
			LoaderConfig config = CreateLoaderConfig(isEditorTool,isAllLoad);
			
			m_loader = new HLazyLoader(config);
            m_loader.SetResMgr(this);
            m_loader.start();
			
            SetUnloadWorkMode(eUnloadWorkMode.NeverUnload); 
		}
    }

    public void Init()
    {
        Init(false,false);
    }

    LoaderConfig CreateLoaderConfig(bool isEditorTool,bool isAllLoad)
    {
        LoaderConfig config = ScriptableObject.CreateInstance<LoaderConfig>();
        config.m_basePath = GameConf.ConfCDN.GetURLBase()
#if UNITY_ANDROID
            + "assetbundles_android/";
#else   // Ios
			+ "assetbundles/";
#endif
        HLog.LogError("[jdoe] basePath = " + config.m_basePath + "   " + Application.platform);
        if (Application.isEditor)
        {
            if (isEditorTool)
            {
                config.m_iConnectNum = 8;
            }
            else
            {
                config.m_iConnectNum = 4;
            }
        }
        else
        {
			config.m_iConnectNum = 2;
        }
		config.m_lName = "MainLoader";
        config.m_AllowAutoID = true;

		int curResCount = VersionManager.Instance.LocalResourceList.Count;
        if (curResCount > 0)
        {
			config.m_Items = new LoaderConfigItem[curResCount];
			VersionManager.Instance.LocalResourceList.Values.CopyTo(config.m_Items, 0);
        }
        if (isEditorTool)
        {
            foreach (LoaderConfigItem tempLoader in config.m_Items)
            {
				tempLoader.isPauseWhenStart = false;
				tempLoader.autoLoadInMemery = false;
            }
        }
        return config;
    }

    /// <summary>
    /// 返回所有loaderItem的平均进度
    /// </summary>
    public float DownloadProgress
    {
        get
        {
            if (m_loader != null)
            {
                return m_loader.DownloadProgress;
            }
            return 0f;
        }
    }

    /// <summary>
    /// 添加资源文件监听
    /// </summary>
    /// <param name="key">资源package的名字</param>
    public void AddDownLoadListener(string key, OnAssetBundleDownloadDelegate listener)
    {
        if (m_loader != null)
        {
            m_loader.addItemListener(key, listener);
        }
    }

    public void AddDownLoadListener(string key, OnAssetBundleLoadDelegate listener, Object obj)
    {
        if (m_loader != null)
        {
            m_loader.addItemListener(key, listener, obj);
        }
    }

    public void RemoveLoadListener(string key, OnAssetBundleLoadDelegate listener)
    {
        if (m_loader != null)
        {
            m_loader.removeItemListener(key, listener);
        }
    }

    /// <summary>
    /// uiAdd
    /// </summary>
    public void UiAddDownLoadListener(string key, OnAssetBundleDownloadDelegate listener)
    {
        if (m_loader != null)
        {
            string packageName = GameConf.GlobalInstance.SearchUIMappedAsstesByName(key);
            if (!m_loader.addItemListener(packageName, listener, 200))
                HLog.LogWarning("[UI Loader]Can not Find ui asset name:" + key + " in package:" + packageName);
        }
    }

    /// <summary>
    /// ui Screen Add
    /// </summary>
    public void UiScreenAddDownLoadListener(string packagename, OnAssetBundleDownloadDelegate listener)
    {
        if (m_loader != null)
        {
            if (!m_loader.addItemListener(packagename, listener, 0))
                HLog.LogWarning("[UI Loader]Can not Find ui asset package: " + packagename);
        }
    }

    public void RemoveDownLoadListener(string key, OnAssetBundleDownloadDelegate listener)
    {
        if (m_loader != null)
        {
            m_loader.removeItemListener(key, listener);
        }
    }

    public void UiRemoveDownLoadListener(string key, OnAssetBundleDownloadDelegate listener)
    {
        if (m_loader != null)
        {
            string packageName = GameConf.GlobalInstance.SearchUIMappedAsstesByName(key);
            if (!m_loader.removeItemListener(packageName, listener))
            {
                HLog.LogWarning("[UI Loader]Can not Find ui asset name:" + key + " in package:" + packageName);
            }
        }
    }

    public void UiScreenRemoveDownLoadListener(string packagename, OnAssetBundleDownloadDelegate listener)
    {
        if (m_loader != null)
        {
            if (!m_loader.removeItemListener(packagename, listener))
            {
                HLog.LogWarning("[UI Loader]Can not Find ui asset package:" + packagename);
            }
        }
    }


    /// <summary>
    /// query package has downloaded
    /// </summary>
    public bool AssetHasDownloaded(string packageKey)
    {
        LoadingItem item = m_loader.get(packageKey);
        if (item != null)
        {
            return (int)item.m_state >= (int)eLoadingState.finishedDownload;
        }
        return false;
    }


    public Object LoadMainAsset(string packageKey)
    {
        LoadingItem item = m_loader.get(packageKey);
        if (item != null && item.m_state == eLoadingState.finishedDownload)
        {
            if (item.assetBundle == null)
            {
                return null;
            }
            if (item.assetBundle.mainAsset == null)
            {
                item.assetBundle.LoadAll();
                if (item.assetBundle.mainAsset == null)
                {
                    HLog.LogError(" LoadMainAsset(): LoadMainAsset null from asset: " + packageKey);
                }
            }
            return item.assetBundle.mainAsset;
        }
        else
        {
            if (item != null)
            {
                if (item.m_state == eLoadingState.finishedDownload)
                {
                    if (item.m_www.error != null)
                        HLog.LogError("ResManager::LoadMainAsset() resource has error: " + packageKey);
                    else
                        HLog.LogWarning("ResManager::LoadMainAsset() has no resource! " + packageKey);
                }
                else
                {
                    HLog.LogWarning("ResManager::LoadMainAsset() resource not start or done! " + packageKey + item.m_state);
                }
            }
            else
                HLog.LogWarning("ResManager::LoadMainAsset() do no have item: " + packageKey);
        }
        return null;
    }

    /// <summary>
    /// Load package for next step immediately.
    /// need call after ResManager has downloaded.
    /// </summary>
    public bool TryLoadFromMemoryOrAsync(string packageKey, string assetName, System.Type type, out UnityEngine.Object target)
    {
        target = null;
        LoadingItem item = m_loader.get(packageKey);
        if (item != null)
        {
            return item.TryLoadFromMemoryOrAsync(assetName, type, out target);
        }
        return false;
    }

    public Object Load(string packageKey, string itemName)
    {
        if (m_loader == null)
            return null;
        LoadingItem item = m_loader.get(packageKey);
        if (item != null)
        {
            HLog.Log("Load Imme:" + packageKey + ",item name:" + itemName);
            return item.LoadImmediately(itemName);
        }
        HLog.LogWarning("ResManager::Load() has no resource! In package: " + packageKey + " res: " + itemName);
        return null;
    }

    /// <summary>
    /// Load package for next step immediately.
    /// need call after ResManager has downloaded.
    /// </summary>
    public Object Load(string packageKey, string itemName, System.Type type)
    {
        LoadingItem item = m_loader.get(packageKey);
        if (item != null)
        {
            Object obj2 = item.LoadImmediately(itemName, type);
            return obj2;
        }
        HLog.LogWarning("ResManager::Load() has no resource! in package: " + packageKey + " item: " + itemName);
        return null;
    }

    /// <summary>
    /// Load ui in uiOne package for next step immediately.
    /// need call after ResManager has downloaded.
    /// </summary>
    public Object Load(string itemName, System.Type type)
    {
        return Load("uiOne", itemName, type);
    }

    /// <summary>
    /// Load try load package immediateky. 
    /// it will not block otherstep if item is not loaded to memery.
    /// </summary>
    public Object TryLoadImmediately(string packageKey, string itemName, System.Type type)
    {
        LoadingItem item = m_loader.get(packageKey);
        if (item != null)
        {
            Object obj2 = item.TryLoadImmediately(itemName, type);
            return obj2;
        }
        HLog.LogError("ResManager::Load() has no package: " + packageKey);
        return null;
    }

    /// <summary>
    /// Load package async
    /// </summary>
    public void LoadAsync(string packageKey, string itemName, System.Type type, OnLoadAsyncCompleateDelegate listener)
    {
        LoaderController.Instance.LoadAsync(m_loader, packageKey, itemName, type, listener);
    }

    /// <summary>
    /// Pause the whole downloading process
    /// </summary>
    public void PauseAll()
    {
        if (m_loader != null)
        {
            m_loader.pauseAll();
        }
    }

    public void ForceStartDownloadItem(string key, int iAddPriority, int iMaxPriority)
    {
        LoadingItem item = m_loader.get(key);
        if (item != null)
        {
            m_loader.changeItemPriority(item, Mathf.Min(item.m_iPriority + iAddPriority, iMaxPriority));
            m_loader.resume(item);
        }
    }
    
    public void ForceStartDownloadItem(string key, int iAddPriority)
    {
        LoadingItem item = m_loader.get(key);
        if (item != null)
        {
            m_loader.changeItemPriority(item, item.m_iPriority + iAddPriority);
            m_loader.resume(item);
        }
    }

    public void ForceStartDownloadItemGroup(List<string> keyList, int iAddPriority)
    {
        foreach (string key in keyList)
        {
            LoadingItem item = m_loader.get(key);
            if (item != null)
            {
                HLog.LogWarning("ForceStartDownloadItemGroup: " + item.m_url);
                m_loader.changeItemPriorityWithoutSort(item, item.m_iPriority + iAddPriority);
                m_loader.resume(item);
            }
        }
        m_loader.sortItemsByPriority();
        
    }
    public void UnloadItem(string key)
    {
		if(EditorToolMode)return;
        LoadingItem item = m_loader.get(key);
        if (item != null && !item.m_isNeverUnload)
        {
            item.Unload();
        }
    }

    public void UnloadAll()
    {
        if (m_loader != null)
        {
            foreach (var i in m_loader.m_items)
            {
                i.Unload(true);
            }
        }

    }
    public void UnloadItemGroup(List<string> keyList)
    {
        HLog.Log("UnloadItemGroup");
        if (EditorToolMode)
        {
            return;
        }
        foreach (string s in keyList)
        {
            UnloadItem(s);
        }
    }
    /// <summary>
    /// Unload all res use by imediately.
    /// Prepare to respawn.
    /// </summary>
    public void UnloadItemGroup()
    {
        if (EditorToolMode)
        {
            return;
        }
        this.UnloadItemGroup(m_PrepareUnloadList);
        m_PrepareUnloadList.Clear();
    }

    public void UnloadItemForSoldier(int id_3d_model)
    {
		if(EditorToolMode)return;
        DollDataCore conf = GameConf.Instance.GetSoldierDollConfigByID(id_3d_model);
        if (conf == null)
        {
            HLog.LogError(" SoldierDoll: Could not find SoldierDollConfig ID: " + id_3d_model);
            return;
        }
		DollDataSuit suit = null;
        if (conf.m_SuitsList.Count > 0)
        {
            suit = conf.m_SuitsList[0];
        }
		
		UnloadItem(conf.m_CharacterName + "_base");
        if (suit == null)
        {
            HLog.LogError(" SoldierDoll: Could not find SUIT by SoldierDollConfig ID: " + id_3d_model);
            return;
        }
        UnloadItem(suit.m_baseMaterialName);
        UnloadItem(conf.m_CharacterName + "_suit");        
    }

    /// <summary>
    /// 所有资源没有下载完，且没有处于暂停状态的情况下。返回true
    /// </summary>
    /// <returns></returns>
    public bool IsDownloadingAllDoneWithoutPaused()
    {
        if (m_loader != null)
        {
            return m_loader._isAllDoneWithoutP();
        }
        return false;
    }

    /// <summary>
    /// 添加对多个下载项的监听
    /// (add Lisener to monitor group item download progress)
    /// </summary>
    public bool AddGroupItemsListeners(HLoaderListenerUnit unit)
    {
        if (m_loader != null)
        {
            m_loader.AddGroupItemsListeners(unit);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 移除多个下载项的监听
    /// (Remove member from Lisener per critera)
    /// </summary>
    public void RemoveGroupItemsListeners(HLoaderListenerUnit unit)
    {
        if (m_loader != null)
        {
            m_loader.RemoveGroupItemsListeners(unit);
        }
    }

    public void Update()
    {
        if (m_loader == null)
            return;
        if (m_unloadWorkMode == eUnloadWorkMode.TimeOut)
        {
            if (m_loader.m_GroupDownloadListeners.Count > 0)
            {
                return;
            }
            for (int i = 0; i < m_processCountPerFrame; i++)
            {
                if (m_processIdx < m_loader.m_items.Count)
                {
                    LoadingItem item = m_loader.m_items[m_processIdx];
                    if(!item.m_isNeverUnload && item.m_latestLoadTime > 0 && Time.realtimeSinceStartup - item.m_latestLoadTime > m_fUnloadTimeOut)
                    {
                        item.Unload();
                    }
                    m_processIdx ++;    
                }
                else
                {
                    m_processIdx = 0;
                    break;
                }
            }            
        }
    }

    public IEnumerator ClearMemory()
    {
        yield return new WaitForSeconds(m_fUnloadTimeOut);

        if (m_unloadWorkMode == eUnloadWorkMode.TimeOut)
        {
            if (m_clearMemoryOper == null || m_clearMemoryOper.isDone)
            {
                HLog.Log("[Memory] ResManager Begin Clear!!!");
                m_clearMemoryOper = Resources.UnloadUnusedAssets();
            }
        }
        if (uiAttachment.Instance != null)
        {
            uiAttachment.Instance.StartCoroutine(ClearMemory());
        }
    }	
	
    public int KByteResLoaded
    {
        get
        {
            if (m_loader != null)
                return m_loader.m_iBytesLoaded;
            return 0;
        }
    }

    public int KByteResFinishLoaded
    {
        get
        {
            if (m_loader != null)
                return m_loader.BytesFinishLoaded;
            return 0;
        }
    }

    //
    // 载入失败请求处理
    //
    public void OnLoadError()
    {

    }

    #region XMLAssetLoad

    public void DoPreLoadAssetsInPackage(Dictionary<string, List<string>> dict, System.Type type)
    {
        if (dict == null)
            return;
        foreach (KeyValuePair<string, List<string>> it in dict)
        {
            HLog.LogError("here " + it.Key + " " + it.Value.Count);
            AssetsInPackageLoadTask task = new AssetsInPackageLoadTask(it.Key, type);
            task.AssetNames.AddRange(it.Value);
            task.m_item = m_loader.get(task.m_strPackageName);
            LoaderController.Instance.AddAssetsInPackageLoadTask(task);
        }
    }


    #endregion

    #region CachePool Management

    private Dictionary<string, CachedObject> m_object_in_game_pool = new Dictionary<string, CachedObject>();

    private const string PRE_KEY_FOR_SOLDIER = "Soldier3dModel_";
    private const string PRE_KEY_FOR_MAIN_ASSET = "MainAsset_";
    private const string PRE_KEY_FOR_MAP_INFO_DATA = "MapInfoData_";       

    //cache the object
    private CachedObject GetCachedObject(string key)
    {
        if (HaveCachedObject(key))
        {
            CachedObject cachedObject = m_object_in_game_pool[key];
            cachedObject.recent_access_time_stamp = GameController.Instance.GetCurrentLocalTime();
            m_object_in_game_pool[key]=cachedObject;
            return cachedObject;
        }
        return new CachedObject();
    }

    private void AddCacheObject( string key, Object object_to_cache, CACHED_OBJECT_TYPE cache_type)
    {
        if (m_object_in_game_pool.ContainsKey(key))
            return;
        CachedObject new_cache_object=new CachedObject();
        new_cache_object.cached_object = object_to_cache;
        new_cache_object.cache_type = cache_type;
        new_cache_object.recent_access_time_stamp =GameController.Instance.GetCurrentLocalTime();
        m_object_in_game_pool.Add(key, new_cache_object);
    }

    //cache particle effects
    public void AddCacheParticle(string key, GameObject go_cache)
    {
        AddCacheObject(key, go_cache, CACHED_OBJECT_TYPE.PARTICAL_OBJECT);
    }

    public GameObject GetCachedParticle(string key)
    {
        if (m_object_in_game_pool.ContainsKey(key))
        {
            GameObject new_game_object =GameObject.Instantiate(m_object_in_game_pool[key].cached_object) as GameObject;
            return new_game_object;
        }
        return null;
    }

    private bool HaveCachedObject(string object_key)
    {
        if (m_object_in_game_pool.ContainsKey(object_key))
            return true;
        return false;
    }

    public GameObject GetCachedGameObjectInMainAsset(string package_name)
    {
        string cache_pool_key = GetCachePoolKeyForMainAsset(package_name);
        GameObject cached_game_object = null;
        if (HaveCachedObject(cache_pool_key))
        {
            cached_game_object =(GameObject)GetCachedObject(cache_pool_key).cached_object;
        }
        else
        {
            Object res = LoadMainAsset(package_name);
            if (res != null)
            {
                cached_game_object = (GameObject)MonoBehaviour.Instantiate(res);
                cached_game_object.SetActive(false);
                Object.DontDestroyOnLoad(cached_game_object);
                AddCacheObject(cache_pool_key, cached_game_object, CACHED_OBJECT_TYPE.MAIN_ASSET_GAME_OBJECT);
                //need to be unload
                UnloadItem(package_name);
            } 
        }
        return cached_game_object;
    }



    public GameObject GetCachedSceneGameObject(int art_level_id, string package_key, string item_name)
    {
        string cache_pool_key = GetCachePoolKeyForSceneObject(art_level_id, package_key, item_name);
        GameObject game_object = null;
        if (HaveCachedObject(cache_pool_key))
        {
            HLog.Log("here cached obj " + item_name);
            game_object = (GameObject)GetCachedObject(cache_pool_key).cached_object;
            game_object.SetActiveRecursively(true);
        }
        else
        {
            Object res = Load(package_key, item_name);
            if (res != null)
            {
                game_object = (GameObject)MonoBehaviour.Instantiate(res);
                AddCacheObject(cache_pool_key, game_object, CACHED_OBJECT_TYPE.SCENE_RELATED_OBJECT);
                //need to be unload
                UnloadItem(package_key);
            }
        }
        return game_object;
    }

    public Object GetCachedSceneObject(int art_level_id, string package_key, string item_name)
    {
        string cache_pool_key = GetCachePoolKeyForSceneObject(art_level_id, package_key, item_name);
        Object obj = null;
        if (HaveCachedObject(cache_pool_key))
        {
            obj = GetCachedObject(cache_pool_key).cached_object;
        }
        else
        {
            obj = Load(package_key, item_name);
            if (obj != null)
            {
                AddCacheObject(cache_pool_key, obj, CACHED_OBJECT_TYPE.SCENE_RELATED_OBJECT);
            }
        }
        return obj;
    }

    public Object GetCachedSceneObjectInMainAsset(int art_level_id, string package_key)
    {
        string cache_pool_key = GetCachePoolKeyForSceneObject(art_level_id, package_key, null);
        Object obj = null;
        if (HaveCachedObject(cache_pool_key))
        {
            obj = GetCachedObject(cache_pool_key).cached_object;
        }
        else
        {
            obj = LoadMainAsset(package_key);
            if (obj != null)
            {
                AddCacheObject(cache_pool_key, obj, CACHED_OBJECT_TYPE.SCENE_RELATED_OBJECT);
            }
            //need to be unload
            UnloadItem(package_key);
        }
        return obj;
    }

    public Object GetCachedMapInfoInAssetByItemName(string package_key,string item_name)
    {
        string cache_pool_key = GetCachePoolKeyForMapInfoData(package_key, item_name);
        Object obj = null;
        if (HaveCachedObject(cache_pool_key))
        {
            obj = GetCachedObject(cache_pool_key).cached_object;
        }
        else
        {

            obj = Load(package_key, item_name);
            if (obj != null)
            {
                AddCacheObject(cache_pool_key, obj, CACHED_OBJECT_TYPE.SCENE_MAP_INFO_DATA);
            }
        }
        return obj;
    }


    bool bAysncLoading = false;
    int AysncLoadCount = 0;
    public bool AysncLoadDone
    {
        get
        {
            return !bAysncLoading;
        }
    }


    public void AddAysncLoadObjectList(List<AysncLoadData> _list)
    {
        if (AysncLoadCount <= 0 && (_list != null) && (_list.Count > 0))
        {
            bAysncLoading = true;
            AysncLoadCount = _list.Count;
            foreach (AysncLoadData obj in _list)
            {
                string cache_pool_key = obj.m_PacName + "#" + obj.m_ItemName;
                if (HaveCachedObject(cache_pool_key))
                {
                    OnLoadAsyncStepDone();
                }
                else
                {
                    LoadAsync(obj.m_PacName, obj.m_ItemName, obj.m_Type, OnLoadAsyncStep);
                }
            }
        }
    }

    void OnLoadAsyncStepDone()
    {
        AysncLoadCount--;
        if (AysncLoadCount <= 0)
        {
            bAysncLoading = false;
        }
    }

    void OnLoadAsyncStep(Object res, string packageName, string itemName)
    {
        if (res != null)
        {
            string cache_pool_key = packageName + "#" + itemName;
            if (!HaveCachedObject(cache_pool_key))
            {
                Object assetObj = null;
                if (res.GetType() == typeof(GameObject))
                {
                    GameObject go = (GameObject)GameObject.Instantiate(res);
                    assetObj = go;
                }
                else
                    assetObj = res;
                AddCacheObject(cache_pool_key, assetObj, CACHED_OBJECT_TYPE.SCENE_RELATED_OBJECT);
            }
        }
        OnLoadAsyncStepDone();
    }

    public void DisableGameObjectInCachePool()
    {
        foreach (CachedObject co in m_object_in_game_pool.Values)
        {
            if (co.cached_object != null && co.cached_object is GameObject)
            {
                (co.cached_object as GameObject).SetActiveRecursively(false);
            }
        }
    }

    public bool HaveCachedObjectInMainAsset(string package_name)
    {
        string cache_pool_key = GetCachePoolKeyForMainAsset(package_name);
        return HaveCachedObject(cache_pool_key);
    }

    public bool HaveCachedSceneObjectInMainAsset(int art_level_id, string package_name)
    {
        string cache_pool_key = GetCachePoolKeyForSceneObject(art_level_id, package_name, null);
        return HaveCachedObject(cache_pool_key);
    }

    public bool HaveCachedSceneObject(int art_level_id, string package_name, string item_name)
    {
        string cache_pool_key = GetCachePoolKeyForSceneObject(art_level_id, package_name, item_name);
        return HaveCachedObject(cache_pool_key);
    }

    public bool HaveCachedObjectInAssetByItemName(string package_name,string item_name)
    {
        string cache_pool_key = GetCachePoolKeyForMapInfoData(package_name, item_name);
        return HaveCachedObject(cache_pool_key);
    }
    public bool HaveCachedSoldierGameObject(int id_3d_model)
    {
        string cache_pool_key = GetCachePoolKeyForSoldier(id_3d_model);
        return HaveCachedObject(cache_pool_key);
    }
    //cache the base model
    private int cleanCount = 0;
    private int warningCount = 0;
    public void AddCacheSoldierGameObject(int id_3d_model, GameObject game_object)
    {
        if (game_object == null)
        {
            HLog.LogError( string.Format("Empty Gameobject add,Id:{0}",id_3d_model) );
            return;
        }
        HLog.Log("AddCacheSoldierGameObject");
        cleanCount++;
        float tempFreeMemory = MemoryToolsWrapper.GetFreeMemory();
        float tempUsedMemory = MemoryToolsWrapper.GetUsedMemory();
        float tempSelfMemory = MemoryToolsWrapper.GetSelfUsedMemory();

        int SoldierCount = 0;
        foreach (CachedObject co in m_object_in_game_pool.Values)
        {
            if (co.cache_type == CACHED_OBJECT_TYPE.SOLDIER_GAME_OBJECT)
            {
                SoldierCount++;
            }
        }

        string soldier_id_str = GetCachePoolKeyForSoldier(id_3d_model);
        if (m_object_in_game_pool.ContainsKey(soldier_id_str))
        {
            return;
        }
        Object.DontDestroyOnLoad(game_object);
        game_object.SetActiveRecursively(false);
        AddCacheObject(soldier_id_str, game_object, CACHED_OBJECT_TYPE.SOLDIER_GAME_OBJECT);
        UnloadItemForSoldier(id_3d_model);
    }
    public GameObject GetCachedSoldierGameObject(int id_3d_model)
    {
        string cache_pool_key = GetCachePoolKeyForSoldier(id_3d_model);
        if (HaveCachedObject(cache_pool_key))
        {
            GameObject cached_game_object = (GameObject)GetCachedObject(cache_pool_key).cached_object;
            return cached_game_object;
        }
        else
        {
            GameObject _go = SoldierDoll.CreateSoldierDollById_CombineRes(id_3d_model); //NOTE: LOAD THE MODEL AND SKIN
            if (_go != null)
            {
                ResManager.Instance.AddCacheSoldierGameObject(id_3d_model, _go);
                return _go;
            }
        }
        return null;
    }

    private struct Soldier_Model_Time
    {
        public int id_model;
        public int time_stamp;
    }

    public void RemoveSoldierGameObjectCache(int id_3d_model)
    {
        string cache_pool_key = GetCachePoolKeyForSoldier(id_3d_model);
        HLog.Log("remove sodlier = " + cache_pool_key);
        if (HaveCachedObject(cache_pool_key))
        {
            GameObject cached_game_object = GetCachedSoldierGameObject(id_3d_model);
            GameObject.Destroy(cached_game_object);
            m_object_in_game_pool.Remove(cache_pool_key);
        }
        else
        {
            HLog.LogError(
                "------------ ResManager RemoveSoldierGameObjectCache, not cache the soldier model " + id_3d_model);
        }
        
        Resources.UnloadUnusedAssets();
    }


    //for memory warning
    public void ClearCachePool()
    {

        List<string> keyList = new List<string>();
        foreach (KeyValuePair<string, CachedObject> co in m_object_in_game_pool)
        {
            if (co.Value.cache_type != CACHED_OBJECT_TYPE.SOLDIER_GAME_OBJECT)
            {
                Object.DestroyImmediate(co.Value.cached_object, true);
                keyList.Add(co.Key);
            }
        }
        for (int i = 0; i < keyList.Count; i++)
        {
            if (m_object_in_game_pool.ContainsKey(keyList[i]))
            {
                m_object_in_game_pool.Remove(keyList[i]);
            }
        }
        keyList.Clear();
        HLog.Log("pool count = " + m_object_in_game_pool.Count);
        Resources.UnloadUnusedAssets();
    }

    public int PoolCount()
    {
        return m_object_in_game_pool.Count;
    }

    public int[] GetAllCachedSoldier3dModelIDArray()
    {
        string[] all_keys = new string[m_object_in_game_pool.Count];

        m_object_in_game_pool.Keys.CopyTo(all_keys, 0);
        List<int> id_3d_model_list = new List<int>();
        for (int i = 0; i < all_keys.Length; i++)
        {
            if (all_keys[i].StartsWith(PRE_KEY_FOR_SOLDIER))
            {
                int id_3d_model = int.Parse(all_keys[i].Substring(PRE_KEY_FOR_SOLDIER.Length));
                id_3d_model_list.Add(id_3d_model);
            }
        }
        return id_3d_model_list.ToArray();
    }

    private string GetCachePoolKeyForSoldier(int id_3d_model)
    {
        return PRE_KEY_FOR_SOLDIER + id_3d_model;
    }
    private string GetCachePoolKeyForMainAsset(string package_name)
    {
        return PRE_KEY_FOR_MAIN_ASSET + package_name;
    }

    private string GetCachePoolKeyForSceneObject(int art_level_id, string package_name, string item_name)
    {
        return package_name + "#" + item_name;
    }

    private string GetCachePoolKeyForMapInfoData(string package_name,string item_name)
    {
        return PRE_KEY_FOR_MAP_INFO_DATA + package_name + "_" + item_name;
    }
    /// <summary>
    /// Clean count is decide arrording the last time used
    /// </summary>
    public bool TryClearLeastRencetUnusedCache(bool _recivedwarning)
    {
        int m_soldier_count = 0;
        bool needgc = false;
        List<Soldier_Model_Time> model_time_ordered_list = new List<Soldier_Model_Time>();
        foreach (string key in m_object_in_game_pool.Keys)
        {
            CachedObject cached_object = m_object_in_game_pool[key];
            if (cached_object.cache_type == CACHED_OBJECT_TYPE.SOLDIER_GAME_OBJECT)
            {
                m_soldier_count++;
                int _time_stamp = cached_object.recent_access_time_stamp;
                int insert_index = model_time_ordered_list.Count - 1;
                for (; insert_index >= 0; insert_index--)
                {
                    if (_time_stamp > model_time_ordered_list[insert_index].time_stamp)
                        break;
                }
                Soldier_Model_Time new_soldier_model_time;
                new_soldier_model_time.id_model = int.Parse(key.Substring(PRE_KEY_FOR_SOLDIER.Length));
                new_soldier_model_time.time_stamp = cached_object.recent_access_time_stamp;
                model_time_ordered_list.Insert(insert_index + 1, new_soldier_model_time);
            }
        }
        
        HashSet<int> soldier_id_set = new HashSet<int>();
        if (GameController.Instance.CurGameMode == GameMode.eGM_SinglePlayer)
        {
            HiccupPlayer player = GameController.Instance.Players[0];
            SoldierBaseInfo[] arrPlayerSoldier = player.SoldierBaseInfo_Array_Conf;
            for (int j = 0; j < arrPlayerSoldier.Length; j++)
            {
                SoldierBaseAttributeTemplate baseinfo =
                    GameConf.Instance.GetSoldierBaseAttributeTemplateByID(arrPlayerSoldier[j].soldier_id);
                if (baseinfo != null)
                {
                    soldier_id_set.Add(baseinfo.id_3d_model);
                }
            }
            NewAILevelTemplate new_ai_level = GameConf.Instance.GetNewAILevelByLevelID(
                GameController.Instance.LocalPlayer.CurrentMapId, GameController.Instance.LocalPlayer.CurrentLevelId);
            if (new_ai_level != null)
            {
                for (int j = 0; j < new_ai_level.SoldierIDs.Length; j++)
                {
                    NPCAttributeTemplate npc_temp = GameConf.Instance.GetNpcTemplateByID(new_ai_level.SoldierIDs[j]);
                    if (npc_temp != null)
                    {
                        SoldierBaseAttributeTemplate baseinfo =
                            GameConf.Instance.GetSoldierBaseAttributeTemplateByID(npc_temp.soldier_id);
                        if (baseinfo != null)
                        {
                            soldier_id_set.Add(baseinfo.id_3d_model);
                        }
                    }
                }
            }  
        }
        else if (GameController.Instance.CurGameMode == GameMode.eGM_MatchMode)
        {
            for (int j = 0; j < 2; j++)
            {            
                HiccupPlayer player = GameController.Instance.Players[j];
                if (player == null)
                    continue;
                SoldierBaseInfo[] arrPlayerSoldier = player.SoldierBaseInfo_Array_Conf;
                for (int i = 0; i < arrPlayerSoldier.Length; i++)
                {
                    SoldierBaseAttributeTemplate baseinfo =
                        GameConf.Instance.GetSoldierBaseAttributeTemplateByID(arrPlayerSoldier[i].soldier_id);
                    if (baseinfo != null)
                    {
                        soldier_id_set.Add(baseinfo.id_3d_model);
                    }
                }
            }
        }

        int m_clean_count = 0;
        for (int i = 0; i < model_time_ordered_list.Count; i++)
        {
            int id_around = model_time_ordered_list[i].id_model;
            if (!(soldier_id_set.Contains(id_around)))
            {
                RemoveSoldierGameObjectCache(id_around);               
                m_clean_count++;
                if (m_clean_count >= 10)
                    break;
            }
        }
        if (m_clean_count > 0)
        {
            needgc = true;
        }
        string s = string.Format("Clean {0} models,soldier Count :{1}", m_clean_count, m_soldier_count);
        HLog.Log(s);
        return needgc;
    }

    public void UnloadOthersSoldierResources()
    {
        int[] un_used_model_soldier_id = GetUnusedSoldier3dModelIDArray();
        for (int i = 0; i < un_used_model_soldier_id.Length; i++)
        {
            HLog.Log("unload" + un_used_model_soldier_id[i]);
            if (Instance.HaveCachedSoldierGameObject(un_used_model_soldier_id[i]))
            {
                Instance.RemoveSoldierGameObjectCache(un_used_model_soldier_id[i]);
            }
        }
    }

    private int[] GetUnusedSoldier3dModelIDArray()
    {
        int[] fight_soldier = GetFightSoldier3dModelIDArray();
        int[] cached_soldier = GetAllCachedSoldier3dModelIDArray();
        HashSet<int> un_used_soldier = new HashSet<int>();
        for (int i = 0; i < cached_soldier.Length; i++)
        {
            HLog.Log("add" + cached_soldier[i]);
            un_used_soldier.Add(cached_soldier[i]);
        }
        for (int i = 0; i < fight_soldier.Length; i++)
        {
            HLog.Log("contain? " + fight_soldier[i]);
            if (un_used_soldier.Contains(fight_soldier[i]))
                un_used_soldier.Remove(fight_soldier[i]);
        }
        int[] un_used_model_soldier_id = new int[un_used_soldier.Count];
        un_used_soldier.CopyTo(un_used_model_soldier_id, 0);
        return un_used_model_soldier_id;
    }

    private int[] GetFightSoldier3dModelIDArray()
    {
        HashSet<int> fight_soldier = new HashSet<int>();
        HiccupPlayer player = GameController.Instance.LocalPlayer;
        SoldierBaseInfo[] sbi_array = player.SoldierBaseInfo_Array_Conf;

        for (int j = 0; j < sbi_array.Length; j++)
        {
            if (null != GameConf.Instance)
            {
                SoldierBaseAttributeTemplate sbat =
                    GameConf.Instance.GetSoldierBaseAttributeTemplateByID(sbi_array[j].soldier_id);
                if (sbat != null)
                {
                    fight_soldier.Add(sbat.id_3d_model);
                }
            }
        }
        int[] fight_model_soldier_id = new int[fight_soldier.Count];
        fight_soldier.CopyTo(fight_model_soldier_id, 0);
        return fight_model_soldier_id;
    }

    public GameObject LoadPrefab(string name, string parent)
    {
        GameObject _go = GameObject.Find(name);
        if (null == _go)
        {
            GameObject _asset = Resources.Load(name) as GameObject;
            if (null != _asset)
            {
                _go = GameObject.Instantiate(_asset) as GameObject;
                _asset = null;

                Resources.UnloadUnusedAssets();

                GameObject _parent = GameObject.Find(parent);
                _go.name = name;
                if (_parent != null)
                {
                    _go.transform.parent = _parent.transform;
                    _parent = null;
                }

                _go.transform.localPosition = new Vector3(0, 0, 0);
                _go.transform.localScale = new Vector3(1, 1, 1);
                HLog.LogError("here loaded " + name);
            }
            else
            {
                HLog.LogError("prefab is null");
            }
        }

        return _go;
    }

    #endregion
}
