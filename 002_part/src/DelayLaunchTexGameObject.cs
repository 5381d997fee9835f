/*
 * Creates a holder GameObject for one scene unit config, then loads that unit's prefab and
 * textures in the background and attaches them when they arrive. On Start, a coroutine forces any
 * downloads not yet done and registers OnAssetDownloaded as the listener, one asset per frame.
 * When the prefab finishes, it is instantiated with the config's position, rotation and scale, and
 * any textures that finished earlier are replayed onto it. Each texture is written into a renderer
 * material slot found by child tree code, or, for the "scenelightmap" unit, into the near or far
 * slot of LightmapSettings.lightmaps. The m_isDisposed flag is set by both teardown methods and
 * makes later callbacks return early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//延迟加载场景中的模型和Texture的引用对象
public class DelayLaunchTexGameObject : MonoBehaviour
{
    /// <summary>
    /// Set only by the factory. A null config makes Name empty and makes Init do nothing.
    /// </summary>
    private SceneUnitConfig m_config;
    /// <summary>
    /// Filled by Init. OnAssetDownloaded scans these entries to find every material slot that a
    /// finished texture belongs to.
    /// </summary>
    private System.Collections.Generic.List<MaterialWithTextureConfig> m_MaterialWithTextureConfigList = new System.Collections.Generic.List<MaterialWithTextureConfig>();
    /// <summary>
    /// Texture items that finished before the prefab instance existed. They are replayed and
    /// cleared once the prefab arrives.
    /// </summary>
    private System.Collections.Generic.List<LoadingItem> m_downloadedMatlist = new System.Collections.Generic.List<LoadingItem>();
    /// <summary>
    /// Stays null until the prefab download completes, and also for the lightmap unit, which has no
    /// prefab.
    /// </summary>
    private GameObject m_targetGameObject;
    public GameObject TargetGameObject { get { return m_targetGameObject; } }
    private bool m_isDisposed;
    public bool isDisposed { get { return m_isDisposed; } }

    /// <summary>
    /// Returns null when config is null, so callers must check the result. Loading begins only when
    /// Unity calls Start on the new component.
    /// </summary>
    public static DelayLaunchTexGameObject CreateDelayLunchTexGameObject(SceneUnitConfig config ,string name)
    {
        if (config == null)
        {
            return null;
        }
        GameObject go = new GameObject();
        go.name = name;
        DelayLaunchTexGameObject delayLaunchComoponent = go.AddComponent<DelayLaunchTexGameObject>();
        delayLaunchComoponent.m_config = config;

        return delayLaunchComoponent;
    }

    /// <summary>
    /// Comes from the config's root object name, not from the GameObject name passed to the
    /// factory.
    /// </summary>
    public string Name
    {
        get 
        {
            if(m_config == null)
            {
                return string.Empty;
            }

            return m_config.m_rootObjectName;
        }
    }

    void Awake()
    {
    }

    /// <summary>
    /// Destroys only the instantiated prefab and marks this object disposed. Unlike Destroy, it
    /// leaves this component's own GameObject in place.
    /// </summary>
    public void OnDestry()
    {
        if(m_targetGameObject != null)
        {
            Destroy(m_targetGameObject);
            m_targetGameObject = null;
        }

        m_downloadedMatlist.Clear();
        m_isDisposed = true;
    }

    /// <summary>
    /// The m_isDisposed guard makes a second call a no-op. Setting the flag also makes listener
    /// callbacks that are still pending return early.
    /// </summary>
    public void Destroy()
    {
        if (!m_isDisposed && gameObject != null)
        {
            if (m_targetGameObject != null)
            {
                Destroy(m_targetGameObject);
                m_targetGameObject = null;
            }
            
            m_downloadedMatlist.Clear();

            Destroy(gameObject);
            m_isDisposed = true;
        }    
    }


    /// <summary>
    /// Collects the shared materials of every renderer under the instance, keeping duplicates and
    /// skipping legacy particle renderers. Returns an empty list before the prefab is instantiated.
    /// </summary>
    public List<Material> getAllTargetMaterial()
    {
        List<Material> matList = new List<Material>();
        if (TargetGameObject == null)
        {
            return matList;
        }
        Renderer[] renderList = TargetGameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer render in renderList)
        {
            if (render is ParticleRenderer)
            {
                continue;
            }

            matList.AddRange(render.sharedMaterials);
        }

        return matList;
    }

    // Use this for initialization
	void Start () {
        // Init runs as a coroutine so that its yields spread listener registration over several
        // frames.
        StartCoroutine(Init());
	}
    
    public IEnumerator Init()
    {
        if (m_config == null)
        {
        }
        else
        {
            // The lightmap unit has no prefab, so its material configs come from the global
            // lightmap list instead of from ID lookups.
            if (m_config.m_rootObjectName == "scenelightmap")
            {
                m_MaterialWithTextureConfigList.AddRange(GameConf.Conf2Instance.GetLightMapMaterialWithTextureConfig());
                List<string> texresList = new List<string>();
                // texresList removes duplicates, so each texture is requested once and added once
                // to PrepareUnloadList, even when several configs name it.
                foreach (MaterialWithTextureConfig config in m_MaterialWithTextureConfigList)
                {
                    foreach (string texName in config.m_TexAssetNameList)
                    {
                        if (!texresList.Contains(texName))
                        {
							texresList.Add(texName);
                            ResManager.Instance.PrepareUnloadList.Add(texName);
                        }
                    }
                }

                foreach (string texName in texresList)
                {
                    if (!ResManager.Instance.AssetHasDownloaded(texName))
                    {
                        ResManager.Instance.ForceStartDownloadItem(texName, 100);
                    }
                    // The listener is added whether or not the asset was already downloaded.
                    ResManager.Instance.AddDownLoadListener(texName, OnAssetDownloaded);

                    // Yields once per texture, so registering N textures takes N frames.
                    yield return 1;
                }
            }
            else
            {
                // IDs that have no matching config are skipped without any log.
                foreach (int id in m_config.m_MaterialTextureIDList)
                {
                    MaterialWithTextureConfig conf = GameConf.Conf2Instance.GetMaterialWithTextureConfigByID(id);
                    if (conf != null)
                    {
                        m_MaterialWithTextureConfigList.Add(conf);
                    }
                }

                // The prefab key is the header plus the root name, e.g. "scene_prefab_" + "tree01"
                // gives "scene_prefab_tree01". It goes into PrepareUnloadList only when this code
                // forces the download.
                if (!ResManager.Instance.AssetHasDownloaded(ScenePrefabHeader + m_config.m_rootObjectName))
                {
                    ResManager.Instance.ForceStartDownloadItem(ScenePrefabHeader + m_config.m_rootObjectName, 150, 250);
                    ResManager.Instance.PrepareUnloadList.Add(ScenePrefabHeader + m_config.m_rootObjectName);
                }
                ResManager.Instance.AddDownLoadListener(ScenePrefabHeader + m_config.m_rootObjectName, OnAssetDownloaded);

                // The prefab listener is registered one frame before any texture listener.
                yield return 1;

                List<string> texresList = new List<string>();
                foreach(MaterialWithTextureConfig config in m_MaterialWithTextureConfigList)
                {
                    foreach(string texName in config.m_TexAssetNameList)
                    {
                        if(!texresList.Contains(texName))
                        {
                            texresList.Add(texName);
                            ResManager.Instance.PrepareUnloadList.Add(texName);
                        }
                    }
                }

                foreach(string texName in texresList)
                {
                    if(!ResManager.Instance.AssetHasDownloaded(texName))
                    {
                        ResManager.Instance.ForceStartDownloadItem(texName, 100, 200);
                    }
                    ResManager.Instance.AddDownLoadListener(texName, OnAssetDownloaded);

                    yield return 1;
                }
            }
        }
    }

    //用于跟踪加载
    public void OnAssetDownloaded(LoadingItem item)
    {
        // The this == null test uses Unity's destroyed-object comparison, so callbacks that arrive
        // after destruction are ignored.
        if (m_isDisposed || this == null)
        {
            return;
        }
        // Only finished downloads are handled. Items in any other state are ignored.
        if (item.m_state == eLoadingState.finishedDownload)
        {
            if (item.m_id == ScenePrefabHeader+m_config.m_rootObjectName)
            {
                UnityEngine.Object prefab = ResManager.Instance.LoadMainAsset(item.m_id);
                m_targetGameObject = GameObject.Instantiate(prefab) as GameObject;
                m_targetGameObject.name = m_config.m_rootObjectName;
                m_targetGameObject.transform.position = m_config.m_tran.m_position;
                m_targetGameObject.transform.rotation = Quaternion.Euler(m_config.m_tran.m_rotation);
                m_targetGameObject.transform.localScale = m_config.m_tran.m_scale;

                //更新已下载的贴图
                foreach (LoadingItem downloadTexItem in m_downloadedMatlist)
                {
                    OnAssetDownloaded(downloadTexItem);
                }
                m_downloadedMatlist.Clear();
            }
            else if (item.m_id.StartsWith(SceneTextureHeader))
            {
                string texID = item.m_id;
                // The lightmap unit applies textures at once because it never waits for a prefab.
                if (m_targetGameObject != null || m_config.m_rootObjectName == "scenelightmap")
                { 
                    foreach (MaterialWithTextureConfig matconfig in m_MaterialWithTextureConfigList)
                    {
                        //查找配置中符合条件的材质和贴图
                        for(int i=0;i<matconfig.m_TexAssetNameList.Count;i++)
                        {
                            string name = matconfig.m_TexAssetNameList[i];
                            if(name == texID)
                            {
                                UnityEngine.Object tex = ResManager.Instance.LoadMainAsset(item.m_id);
                                if (tex != null)
                                {
									if(m_targetGameObject != null)
									{
	                                    // If the child or its Renderer is missing, the error is
	                                    // logged and only this index is skipped.
	                                    Transform child = Factory.GetChildByTreeCode(m_targetGameObject.transform, matconfig.m_strGameObjectName);
	                                    if (child == null)
	                                    {
	                                        HLog.LogError("[DelayLaunchTexGameObject]:Error! Can not Find Child GameObject:" + matconfig.m_strGameObjectName);
	                                        continue;
	                                    }
	
	                                    Renderer render = child.gameObject.GetComponent<Renderer>();
	                                    if (render == null)
	                                    {
	                                        HLog.LogError("[DelayLaunchTexGameObject]:Error! Can not get Renderer component at:" + matconfig.m_strGameObjectName);
	                                        continue;
	                                    }
	                                    // Changing a shared material affects every renderer that
	                                    // uses it. m_iMaterialIdx indexes the renderer's material
	                                    // array.
	                                    render.sharedMaterials[matconfig.m_iMaterialIdx].SetTexture(matconfig.m_TexPropertyNameList[i], (Texture)tex);
									}
									else
									{
										// Here m_iMaterialIdx is used as the lightmap slot. The
										// property name "near" selects lightmapNear, and any other
										// name selects lightmapFar.
										int lightmapIdx = matconfig.m_iMaterialIdx;
										bool isLightmapNearTex = matconfig.m_TexPropertyNameList[i] == "near";
										List<LightmapData> lightMapDataList = new List<LightmapData>();
										lightMapDataList.AddRange(LightmapSettings.lightmaps);
										// Pads the list with empty entries until the index exists.
										// For example, 2 existing lightmaps and index 4 adds three
										// entries.
										while(lightmapIdx > (lightMapDataList.Count -1))
										{
											lightMapDataList.Add(new LightmapData());
										}

										if(isLightmapNearTex)
											lightMapDataList[lightmapIdx].lightmapNear = (Texture2D)tex;
										else
											lightMapDataList[lightmapIdx].lightmapFar = (Texture2D)tex;	
										// The whole array is assigned back so the updated
										// lightmaps take effect.
										LightmapSettings.lightmaps = lightMapDataList.ToArray();
									}
                                }
                                else
                                {
                                    HLog.LogError("[DelayLaunchTexGameObject]:Error! Can not load texture:" + name);
                                }
                            }
                        }
                    }
                }
                else
                {
                    //场景模型还没下载完,等下载完后再统一更新
                    m_downloadedMatlist.Add(item);
                }
            }
        }     
    }

    /// <summary>
    /// OnAssetDownloaded tells texture items apart by this prefix, so every texture asset name must
    /// begin with it.
    /// </summary>
    public static string SceneTextureHeader { get { return "scene_tex_"; } }
    /// <summary>
    /// Prepended to the root object name to form the prefab download key used in Init and
    /// OnAssetDownloaded.
    /// </summary>
    public static string ScenePrefabHeader { get { return "scene_prefab_"; } }

}
