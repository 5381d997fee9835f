/*
 * Holds a level's rectangular cell grid and path-node graph, and prepares the scene art, lighting
 * and placed objects for play or editing. GameInitRefresh drives startup: DoStartStaff loads the
 * art, Refresh and RefreshBaseInfo rebuild the cells from a MapInfoData, and LoadLevelObject
 * creates headquarters, map objects, path nodes, road signs and NPCs. Cells live in one row-major
 * list indexed z * XCount + x. Crossline (cell-corner) heights use z * (XCount + 1) + x instead,
 * and the lookup, occupancy and export methods all share these two layouts. A static instance set
 * in Start exposes the manager, and the path queries search the trees that hang from the
 * start-node list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GirdManager : MonoBehaviour 
{
    #region define and clsss
    /// <summary>
    /// 创建关卡的几何信息
    /// </summary>	
    public Vector3 mLeftUpConer = new Vector3();

    /// <summary>
    /// 场景宽
    /// </summary>	
    public float mWidth = 1; 

    /// <summary>
    /// 场景高 
    /// </summary>	
    public float mHeight = 1;

    /// <summary>
    /// 场景网格大小为cellWidth*cellWidth 
    /// </summary>	
    public float cellWidth = 0.5F;

    /// <summary>
    /// 存储所有的网格
    /// </summary>	
    public List<Gird> m_arrGirds = new List<Gird>();
    /// <summary>
    /// Static, so it is shared by every instance. Ctrl+Shift+B in Update and DisableEffect toggle
    /// it, and TryGetBSplineCameraPos gathers spline positions only while it is true.
    /// </summary>
    public static bool USE_BSPLINE = false;
    #endregion
	
	/// <summary>
	/// Set only in Refresh, as the upper-left corner moved by +mWidth on x and -mHeight on z. For
	/// example, a corner of (0,0,10) with width 8 and height 6 gives (8,0,4).
	/// </summary>
	public Vector3 mRightDownConer = new Vector3();//关卡右下角坐标位子
    private int m_Penwidth = 1;
    #region 创建路径
    /// <summary>
    /// Roots of the path trees. Entries may be null (see StartPathNodeCount), and every loop over
    /// this list skips nulls.
    /// </summary>
    public List<PathNodeController> m_arrStartNodesController = new List<PathNodeController>(); //每个路径的开始点
    /// <summary>
    /// Filled by refreshPathNode through GetEndNode on each start node. GetBornNode picks from it
    /// for party 0.
    /// </summary>
    public List<PathNodeController> m_arrEndNodesController = new List<PathNodeController>(); //每个路径的结束点 =m_arrChildren空的PathNodeController
    public List<PathNodeController> m_arrSwitchNodeControllers = new List<PathNodeController>();
    #endregion
    private List<UnityEngine.Object> m_InGameLightList = new List<UnityEngine.Object>();
    private List<UnityEngine.Object> m_InGameHighQualityObjects = new List<UnityEngine.Object>();
    private List<UnityEngine.Object> m_InGameMediumQualityObjects = new List<UnityEngine.Object>();
    private List<UnityEngine.Object> m_InGameLowQualityObjects = new List<UnityEngine.Object>();
    /// <summary>
    /// Every PathNodeController that LoadLevelObject creates, looked up by EditorFindPathNodeByID
    /// while children and start nodes are linked by ID.
    /// </summary>
    private List<PathNodeController> m_editorPathNode = new List<PathNodeController>();
    public LevelObjectType m_selectMapObjectType = LevelObjectType.eLOT_unknown;

    public List<string> m_LevelObjTypeNames = new List<string>();
    public List<string> m_MapObjTypeNames = new List<string>();
    public List<int> m_MapObjTypeIDs = new List<int>();
    public List<string> m_MapHQNames = new List<string>();
    public List<int> m_MapHQIDs = new List<int>();
    public List<string> m_MapRTNames = new List<string>();
    public List<int> m_MapRTIDs = new List<int>();
    private List<string> m_mxdNpcNames = new List<string>();
    private List<int> m_mxdNpcId = new List<int>();
    private Vector2 m_scrollView = new Vector2();
    /// <summary>
    /// Gate for OnClickGird. While it is false, clicks leave the block flags unchanged.
    /// </summary>
    public bool m_CanEditor = false;
    /// <summary>
    /// 技能释放区域范围
    /// </summary>
    private float m_SkillMaxX = 0.0f;
    /// <summary>
    /// These four bounds only count while m_LockSpace is true. Unlocking keeps the old values, but
    /// the Skill_* properties then ignore them.
    /// </summary>
    private float m_SkillMinX = 0.0f;
    private float m_SkillMaxZ = 0.0f;
    private float m_SkillMinZ = 0.0f;
    /// <summary>
    /// 锁定技能区域
    /// </summary>
    private bool m_LockSpace = false;
    #region Resource
    /// <summary>
    /// Set by DoStartStaff from the loaded terrain object. OnQualityChange and the BaseMapDistance
    /// / heightmapMaximumLOD properties only act when it is non-null.
    /// </summary>
    private Terrain m_levelTerrain;
    GameObject m_TerrainObject;
    GameObject m_SceneArtObject;
    #endregion

    #region property
    /// <summary>
    /// Static instance assigned in Start and cleared in OnDestroy. Path nodes receive it through
    /// Mgr, and AddGameInitLevelObject calls through it for NPC road lookup.
    /// </summary>
    public static GirdManager m_instance = null;
    private bool m_isShowLow = true;
    private bool m_isShowMedium = true;
    private bool m_isShowHigh = true;
    /// <summary>
    /// Art level chosen by DoStartStaff. The lightmap methods read its ID and scene-data resource
    /// name, so they need DoStartStaff to have run first.
    /// </summary>
    private ConfArtLevel m_currentSelectedLevel = null;
    public bool m_isLevelEditorMode = false;
    List<LevelObjectController> m_LevelObject = new List<LevelObjectController>();
    /// <summary>
    /// Becomes true only at the end of GameInitRefresh, after grid, objects and camera spline are
    /// ready.
    /// </summary>
    bool m_isInitOK = false;
    private bool m_skipmouseEvent = false;
    /// <summary>
    /// Parent object for resource tower models. Start finds it by name or creates it.
    /// </summary>
    private GameObject m_resourceTower;
    public static GirdManager Mgr
    {
       get
       {
           return m_instance;
       }
        set
        {
            m_instance = value;
        }
    }
    public int Penwidth
    {
        get { return m_Penwidth; }
        set { m_Penwidth = value; }
    }
    public bool IsInitOK
    {
        get { return m_isInitOK; }
    }
    public ConfArtLevel CurrentArtLevel
    {
        get { return m_currentSelectedLevel; }
    }
    private MxdBasePlacementInfo m_mxdBasePlacement;

    /// <summary>
    /// 当前选中的地图物件
    /// </summary>
    private LevelObjectController m_currentPickedObject;

	/// <summary>
	/// Level data that Refresh copies geometry and blocked cells from. GetCrossLinePos and
	/// GetCrossLineHeight read terrain heights from it, and OnClickGird edits its blockCellIdx.
	/// </summary>
	public MapInfoData m_InitMapInfoObj;
    public MapInfoData InitMapInfoObj
    {
        get { return m_InitMapInfoObj; }
        set
        {
            m_InitMapInfoObj = value;

        }
    }

    public bool IsLevelEditorMode
    {
        get { return m_isLevelEditorMode; }
        set { m_isLevelEditorMode = value; }
    }

    #region 网格信息
    // the real seat of the whole scene.
    int mZCount = 0; // the max Z number of the Girds
    /// <summary>
    /// Number of cell rows. Crossline row indices run from 0 to this value inclusive.
    /// </summary>
    public int ZCount
    {
        get
        {
            return mZCount;
        }
    }
    /// <summary>
    /// Number of cell columns. RefreshBaseInfo recomputes it by truncating mWidth / cellWidth.
    /// </summary>
    int mXCount = 0; //the max X number of the Girds
    public int XCount
    {
        get
        {
            return mXCount;
        }
    }
    /// <summary>
    /// Max X of the Map
    /// </summary>
    public float Max_X
    {
        get
        {
            // Uses the truncated column count, so it can be smaller than mLeftUpConer.x + mWidth.
            // With width 10.3 and cell 0.5, mXCount is 20 and Max_X is corner.x + 10.
            return mLeftUpConer.x + (mXCount) * cellWidth;
        }
    }
    /// <summary>
    /// Min X of the Map
    /// </summary>
    public float Min_X
    {
        get
        {
            return mLeftUpConer.x;
        }
    }

    /// <summary>
    ///  Max Z of the Map
    /// </summary>
    public float Max_Z
    {
        get
        {
            // The upper-left corner carries the largest z; rows grow toward smaller z.
            return mLeftUpConer.z;
        }
    }
    /// <summary>
    /// Min Z of the Map
    /// </summary>
    public float Min_Z
    {
        get
        {
            // Row count times cell size below the corner. For example, corner z 10 with 12 rows of
            // 0.5 gives 4.
            return mLeftUpConer.z - (mZCount) * cellWidth;
        }
    }
    #endregion
    #region PathNode
    public int StartPathNodeCount
    {
        get
        {
            return m_arrStartNodesController.Count;
        }
        set
        {
            // Allows at most three start nodes. Shrinking removes from the end; growing pads with
            // null slots. For example, count 1 set to 5 clamps to 3 and adds two nulls.
            int num = Mathf.Clamp(value, 0, 3);
            if (num < m_arrStartNodesController.Count)
            {
                while (num < m_arrStartNodesController.Count)
                {
                    m_arrStartNodesController.RemoveAt(m_arrStartNodesController.Count - 1);
                }
            }
            else if (num > m_arrStartNodesController.Count)
            {
                while (num > m_arrStartNodesController.Count)
                {
                    m_arrStartNodesController.Add(null);
                }
            }
        }
    }
    #endregion
    
    /// <summary>
    /// Clears the static instance and the lists. It then destroys the map data object and every
    /// current lightmap texture with asset destruction allowed, and empties the lightmap settings.
    /// </summary>
    void OnDestroy()
    {
        m_instance = null;
        m_arrStartNodesController.Clear();
        m_arrEndNodesController.Clear();
        m_arrSwitchNodeControllers.Clear();
        m_InGameLightList.Clear();
        m_InGameHighQualityObjects.Clear();
        m_InGameMediumQualityObjects.Clear();
        m_InGameLowQualityObjects.Clear();
        m_levelTerrain = null;
        DestroyImmediate(m_InitMapInfoObj, true);
        for (int i = 0; i < LightmapSettings.lightmaps.Length; ++i)
        {
            DestroyImmediate(LightmapSettings.lightmaps[i].lightmapNear, true);
            DestroyImmediate(LightmapSettings.lightmaps[i].lightmapFar, true);
        }
        LightmapSettings.lightmaps = null;
    }
    #endregion
    #region function
    #region 技能区域范围
    /// <summary>
    /// Rect y values are treated as world z. Passing false only clears the lock flag and keeps the
    /// stored bounds.
    /// </summary>
    public void LockSkillRange(bool isLock, Rect rect)
    {
        this.m_LockSpace = isLock;
        if (isLock)
        {
            this.m_SkillMaxX = rect.xMax;
            this.m_SkillMinX = rect.xMin;
            // Rect.yMax and yMin become the z limits.
            this.m_SkillMaxZ = rect.yMax;
            this.m_SkillMinZ = rect.yMin;
        }
    }

    public float Skill_Max_X
    {
        get
        {
            // While locked, the result is the tighter of the stored bound and the map edge. For
            // example, with a map x from 0 to 10 and a locked rect x from -2 to 6, Skill_Min_X is
            // 0 and Skill_Max_X is 6.
            if (this.m_LockSpace)
                return Mathf.Min(this.m_SkillMaxX, this.Max_X);
            // While unlocked, this is the same value as Max_X.
            return mLeftUpConer.x + (mXCount) * cellWidth;
        }
    }

    public float Skill_Min_X
    {
        get
        {
            if (this.m_LockSpace)
                return Mathf.Max(this.m_SkillMinX, this.Min_X);
            return mLeftUpConer.x;
        }
    }

    public float Skill_Max_Z
    {
        get
        {
            if (this.m_LockSpace)
                return Mathf.Min(this.m_SkillMaxZ, this.Max_Z);
            return mLeftUpConer.z;
        }
    }

    public float Skill_Min_Z
    {
        get
        {
            if (this.m_LockSpace)
                return Mathf.Max(this.m_SkillMinZ, this.Min_Z);
            return mLeftUpConer.z - (mZCount) * cellWidth;
        }
    }
    #endregion

    /// <summary>
    /// Debug toggles, each on key release while left Ctrl and left Shift are held. The else-if
    /// chain means only the first of L, M, H, S, A, B released in a frame takes effect.
    /// </summary>
    public void Update()
    {
        bool ctrl = GInput.Instance.GetKey(KeyCode.LeftControl);
        bool shift = GInput.Instance.GetKey(KeyCode.LeftShift);

        bool l = GInput.Instance.GetKeyUp(KeyCode.L);
        bool m = GInput.Instance.GetKeyUp(KeyCode.M);
        bool h = GInput.Instance.GetKeyUp(KeyCode.H);
        bool s = GInput.Instance.GetKeyUp(KeyCode.S);
        bool a = GInput.Instance.GetKeyUp(KeyCode.A);
        bool b = GInput.Instance.GetKeyUp(KeyCode.B);

        // L, M and H flip one quality tier's visibility and push it through
        // EnableGameObjectAndChildren with that tier's tag. S, A and B flip global effect, sound
        // and spline flags.
        if (ctrl && shift)
        {
            if (l)
            {
                m_isShowLow = !m_isShowLow;
                foreach (GameObject var in m_InGameLowQualityObjects)
                {
                    EnableGameObjectAndChildren(var.transform, "LowQuality", m_isShowLow);
                }
            }
            else if (m)
            {
                m_isShowMedium = !m_isShowMedium;
                foreach (GameObject var in m_InGameMediumQualityObjects)
                {
                    EnableGameObjectAndChildren(var.transform, "MediumQuality", m_isShowMedium);
                }
            }
            else if (h)
            {
                m_isShowHigh = !m_isShowHigh;
                foreach (GameObject var in m_InGameHighQualityObjects)
                {
                    EnableGameObjectAndChildren(var.transform, "HighQuality", m_isShowHigh);
                }
            }
            else if (s)
            {
                JnShowLayer.m_SHOW_EFFECT = !JnShowLayer.m_SHOW_EFFECT;
            }
            else if (a)
            {
                AudioManager.PLAY_SOUND = !AudioManager.PLAY_SOUND;
            }
            else if (b)
            {
                USE_BSPLINE = !USE_BSPLINE;
            }
        }
    }


    /// <summary>
    /// Only acts at runtime. Quality below 2 forces vertex lighting, removes shadows and turns off
    /// tree billboards; 2 or 3 only removes shadows; 4 and above changes nothing. Nothing here
    /// restores earlier settings when quality rises.
    /// </summary>
    public void OnQualityChange()
    {
        if (!Application.isPlaying) return;

        // Reads the quality level from PlayerPreferences each call, so repeated calls follow the
        // current preference.
        if (PlayerPreferences.Instance.GameQuality < 2)
        {
            foreach (Light light in m_InGameLightList)
            {
                light.renderMode = LightRenderMode.ForceVertex;
                light.shadows = LightShadows.None;
            }
            // Only writes and flushes the terrain when billboarding is still on, so calling this
            // again does not repeat the Flush.
            if (m_levelTerrain!=null && m_levelTerrain.treeBillboardDistance > TMath.Epsilon)
            {
                m_levelTerrain.treeBillboardDistance = 0f;
                m_levelTerrain.treeCrossFadeLength = 0f;
                m_levelTerrain.Flush();
            }
            HLog.Log("OnQualityChange: Close Pixelight for [" + m_InGameLightList.Count + "] lights");
        }
        else if (PlayerPreferences.Instance.GameQuality < 4)
        {
            // Lights here keep their render mode and only lose shadows.
            foreach (Light light in m_InGameLightList)
            {
                light.shadows = LightShadows.None;
            }
        }
        else
        {

        }
    }

    /// <summary>
    /// Sets active on an object and then recurses through its children. An object whose tag is
    /// neither "Untagged" nor the given tag stops the walk, and its whole subtree is left as it
    /// was.
    /// </summary>
    void EnableGameObjectAndChildren(Transform tran, string tag, bool isEnable)
    {
        // For example, with tag "LowQuality", a child tagged "HighQuality" and all of its
        // descendants are skipped.
        if (tran.gameObject.tag != "Untagged" && tran.gameObject.tag != tag)
        {
            return;
        }
        tran.gameObject.active = isEnable;
        foreach (Transform child in tran)
        {
            EnableGameObjectAndChildren(child, tag, isEnable);
        }
    }

    /// <summary>
    /// Runtime-only level art setup. It takes the art level config by ID and then loads terrain,
    /// lightmaps, the scene art object and scene settings from cached resources. Finally it records
    /// every Light in the scene and applies quality rules unless in level editor mode.
    /// </summary>
    public void DoStartStaff(int iArtLevelID)
    {
        if (Application.isPlaying)
        {
            ConfArtLevel confLevel = GameConf.Conf3Instance.GetArtLevelConfByID(iArtLevelID);
            m_currentSelectedLevel = confLevel;
            // Each asset step is skipped when its name string is empty. A failed load logs an
            // error and leaves the matching field unchanged.
            if (Application.isPlaying && confLevel.m_SceneDataResName.Length > 0)
			{
                HLog.Log("Hello : Load Terrain--" + confLevel.m_SceneDataResName);
                GameObject objterrain = ResManager.Instance.GetCachedSceneGameObject(confLevel.m_iArtLeveID, confLevel.m_SceneDataResName, "TerrainData");
                if (objterrain != null)
                {
                    HLog.Log("here terrain is not null " + objterrain.name);
                    m_levelTerrain = objterrain.GetComponent<Terrain>();
                    m_TerrainObject = objterrain;
                }
                else
                {
                    HLog.LogError("Load Terrain Error!!!--" + confLevel.m_SceneDataResName);
                }
                // Runs after the terrain is fetched from the same SceneDataResName resource,
                // because ApplyLevelLightMap unloads that resource when it finishes. It also needs
                // m_currentSelectedLevel, which is set above.
                ApplyLevelLightMap();

                if (confLevel.m_ScencePureName.Length > 0 && confLevel.m_ScencePureAssetsName.Length > 0)
                {
                    HLog.Log("Hello : Load  pure scence--" + confLevel.m_ScencePureName);
                    GameObject sceneArt = ResManager.Instance.GetCachedSceneGameObject(confLevel.m_iArtLeveID, confLevel.m_ScencePureAssetsName, confLevel.m_ScencePureName);
                    // The resource is unloaded right after the object is taken from the cache;
                    // only the returned object is kept.
                    ResManager.Instance.UnloadItem(confLevel.m_ScencePureAssetsName);
                    if (sceneArt != null)
                    {
                        m_SceneArtObject = sceneArt;
                    }
                    else
                    {
                        HLog.LogError("Load pure scence Error!!!--" + confLevel.m_ScencePureName + "--in--" + confLevel.m_ScencePureAssetsName);
                    }
                }

                if (confLevel.m_SceneSettingName.Length > 0)
                {
                    HLog.Log("Hello : Load  m_SceneSettingName--" + confLevel.m_SceneSettingName);
                    SceneSettingConfig settingConfig = (SceneSettingConfig)ResManager.Instance.GetCachedSceneObjectInMainAsset(confLevel.m_iArtLeveID, confLevel.m_SceneSettingName);
                    if (settingConfig != null)
                    {
                        Camera mainCamera = Camera.mainCamera;
                        // A parent object is created only when the camera has no parent yet, so
                        // calling again does not nest another father. The father sits at (0, m_y,
                        // m_z) from the settings.
                        if (settingConfig.m_hasfathercamera)
                        {
                            if (mainCamera != null && mainCamera.transform.parent == null)
                            {
                                GameObject father = new GameObject("CameraFather");
                                father.transform.position = new Vector3(0,
                                                                            settingConfig.m_y,
                                                                            settingConfig.m_z);
                                mainCamera.transform.parent = father.transform;
                            }
                        }
                        
                        RenderSettings.fog = settingConfig.m_fog;
                        RenderSettings.fogColor = settingConfig.m_FogColor;
                        RenderSettings.fogMode = (FogMode)settingConfig.m_FogMode;
                        RenderSettings.fogDensity = settingConfig.m_FogDensity;
                        RenderSettings.fogStartDistance = settingConfig.m_start;
                        RenderSettings.fogEndDistance = settingConfig.m_end;
                        if (mainCamera != null)
                        {
                            mainCamera.farClipPlane = settingConfig.m_farClipPlane;
                            mainCamera.nearClipPlane = settingConfig.m_nearClipPlane;
                        }
                        // already used up, no longer need it, for hot update support, we should make sure it's unloadable
                        DestroyImmediate(settingConfig, true);
                        HLog.Log("SceneSettingConfig Set Ok!");
                    }
                    else
                    {
                        HLog.LogError("GirdManager DoStartStaff, can not load asset " + confLevel.m_SceneSettingName);
                    }
                }
            }
            // Collects lights after all art is loaded so that lights from the terrain and scene
            // art are included. Each call appends again without clearing.
            m_InGameLightList.AddRange(FindObjectsOfType(typeof(Light)));
            if (!IsLevelEditorMode)
                OnQualityChange();
        }
    }
    // Use this for initialization
    public void Start()
    {
        // In level editor mode the grid is not rebuilt here; otherwise Refresh builds it from
        // InitMapInfoObj or the inspector fields.
        if (IsLevelEditorMode)
        {
        }
        else
        {
            Refresh();
        }
        // Assigned after Refresh, so Mgr is null during that call unless it was set elsewhere
        // first.
        m_instance = this;
        // Reuses an existing "ResourceTower" object by name, which keeps repeated starts from
        // creating duplicates.
        m_resourceTower = GameObject.Find("ResourceTower");
        if (null == m_resourceTower)
        {
            m_resourceTower = new GameObject();
            m_resourceTower.name = "ResourceTower";
        }
    }

    /// <summary>
    /// Download callback. Lightmaps are applied only when the item reports finishedDownload; other
    /// states are ignored.
    /// </summary>
    public void OnLightMapDownloaded(LoadingItem item)
    {
        if (item.m_state == eLoadingState.finishedDownload)
        {
            ApplyLevelLightMap();
        }
    }

    /// <summary>
    /// Builds at most one lightmap entry, using the "LightMapFar_0" texture from the current
    /// level's scene data as the far map. If it is missing, the lightmap array becomes empty. The
    /// scene data resource is unloaded afterwards.
    /// </summary>
    public void ApplyLevelLightMap()
    {
        HLog.Log("ApplyLevelLightMap");
        List<LightmapData> dataList = new List<LightmapData>();
        LightmapData item = new LightmapData();
        string nearMap = "LightMapFar_0";
        item.lightmapFar = (Texture2D)ResManager.Instance.GetCachedSceneObject(m_currentSelectedLevel.m_iArtLeveID, m_currentSelectedLevel.m_SceneDataResName, nearMap);
        // A new LightmapData starts with no near map, so in practice this tests only whether the
        // far texture loaded.
        if (item.lightmapFar != null || item.lightmapNear != null)
        {
            dataList.Add(item);
        }
        ResManager.Instance.UnloadItem(m_currentSelectedLevel.m_SceneDataResName);
        HLog.Log("dataList count:" + dataList.Count);
        // Replaces the whole lightmap array; any earlier entries are dropped.
        LightmapSettings.lightmaps = dataList.ToArray();
    }

    /// <summary>
    /// Switches between two single-entry lightmap sets from the same scene data: false selects
    /// "LightMapFar_1" and true selects "LightMapFar_0". A missing texture leaves the lightmaps
    /// empty.
    /// </summary>
    public void SwitchLevelLightMap(bool isSwitched)
    {
        List<LightmapData> dataList = new List<LightmapData>();
        if (!isSwitched)
        {
            LightmapData item = new LightmapData();
            string nearMap = "LightMapFar_1";
            item.lightmapFar = (Texture2D)ResManager.Instance.GetCachedSceneObject(m_currentSelectedLevel.m_iArtLeveID, m_currentSelectedLevel.m_SceneDataResName, nearMap);
            if (item.lightmapFar != null || item.lightmapNear != null)
            {
                dataList.Add(item);
            }
        }
        else
        {
            LightmapData item = new LightmapData();
            string nearMap = "LightMapFar_0";
            item.lightmapFar = (Texture2D)ResManager.Instance.GetCachedSceneObject(m_currentSelectedLevel.m_iArtLeveID, m_currentSelectedLevel.m_SceneDataResName, nearMap);
            if (item.lightmapFar != null || item.lightmapNear != null)
            {
                dataList.Add(item);
            }
        }
        ResManager.Instance.UnloadItem(m_currentSelectedLevel.m_SceneDataResName);
        HLog.Log("dataList count:" + dataList.Count);
        LightmapSettings.lightmaps = dataList.ToArray();
    }


    public void OnPreLightMapDownloaded(LoadingItem item)
    {
        if (item.m_state == eLoadingState.finishedDownload)
        {
            ApplyLevelPreLightMap();
        }
    }

    /// <summary>
    /// Loads up to two textures, "PreLightMapFar_0" then "PreLightMapFar_1", as far lightmaps. It
    /// stops at the first missing one, so the result has 0, 1 or 2 entries, and entry 1 is used
    /// only when entry 0 exists.
    /// </summary>
    public void ApplyLevelPreLightMap()
    {
        List<LightmapData> dataList = new List<LightmapData>();
        for (int i = 0; i < 2; i++)
        {
            LightmapData item = new LightmapData();
            string name = "PreLightMapFar_" + i.ToString();
            item.lightmapFar = (Texture2D)ResManager.Instance.GetCachedSceneObject(m_currentSelectedLevel.m_iArtLeveID, m_currentSelectedLevel.m_SceneDataResName, name);
            if (item.lightmapFar != null || item.lightmapNear != null)
            {
                dataList.Add(item);
            }
            else
            {
                break;
            }
        }
        ResManager.Instance.UnloadItem(m_currentSelectedLevel.m_SceneDataResName);
        HLog.Log("dataList count:" + dataList.Count);
        LightmapSettings.lightmaps = dataList.ToArray();
    }
    /// <summary>
    /// refresh gird info
    /// </summary>
    public void Refresh()
    {
        // Copies geometry from the level data when present; otherwise the current inspector values
        // stay. The counts copied here are recomputed right after by RefreshBaseInfo from width,
        // height and cellWidth.
        if (InitMapInfoObj != null)
        {
            mLeftUpConer = InitMapInfoObj.mLeftUpConer;
            mWidth = InitMapInfoObj.mWidth;
            mHeight = InitMapInfoObj.mHeight;
            cellWidth = InitMapInfoObj.cellWidth;
            mZCount = InitMapInfoObj.mZCount;
            mXCount = InitMapInfoObj.mXCount;
            mRightDownConer = new Vector3(mLeftUpConer.x + mWidth,mLeftUpConer.y,mLeftUpConer.z - mHeight);
        }
        else
        {

        }           
        // Rebuilds every cell as unblocked before the saved block list is applied, so old block
        // flags never survive a refresh.
        RefreshBaseInfo();

        //set the is block
        if (InitMapInfoObj != null)
        {
            // Saved indices at or past the cell count are skipped, for example after the grid
            // shrinks. Each listed cell is read, flagged and written back into the list.
            foreach (int index in InitMapInfoObj.blockCellIdx)
            {
                if (index >= m_arrGirds.Count)
                {
                    continue;
                }
                Gird gird = m_arrGirds[index];
                gird.IsBlock = true;
                m_arrGirds[index] = gird;
            }
        }
    }

    /// <summary>
    /// Rebuilds the path graph: parent links on all start trees are cleared first, then each tree
    /// is relinked and its end nodes are appended to m_arrEndNodesController.
    /// </summary>
    public void refreshPathNode()
    {
        // Emptied first because GetEndNode appends through the ref parameter.
        m_arrEndNodesController.Clear();
        foreach (PathNodeController item in m_arrStartNodesController)
        {
            if (item == null) continue;
            item.ClearParents();
        }

        // Runs only after every start node has been cleared, so no clear runs after another tree's
        // links are built.
        foreach (PathNodeController item in m_arrStartNodesController)
        {
            if (item == null) continue;
            item.CreateDoubleLinkedList(null);
            item.GetEndNode(ref m_arrEndNodesController);
        }
    }

    /// <summary>
    /// refresh basic gird info
    /// </summary>
    public void RefreshBaseInfo()
    {
        // Discards all cells, including block and occupancy flags; Refresh reapplies blocks
        // afterwards.
        m_arrGirds.Clear();
        // Counts are truncated. For example, height 5.2 with cell 0.5 gives 10 rows, and the
        // leftover 0.2 strip gets no cells.
        mZCount = (int)(mHeight / cellWidth);
        mXCount = (int)(mWidth / cellWidth);

        if (m_arrGirds != null)
        {
            // Rows in the outer loop and columns in the inner loop make the list row-major, so a
            // cell at (x, z) sits at z * mXCount + x. Lookups elsewhere rely on this.
            for (int z = 0; z < this.mZCount; z++)
            {
                for (int x = 0; x < mXCount; x++)
                {
                    Gird gird = new Gird();
                    gird.IsBlock = false;

                    gird.x = x;
                    gird.z = z;
                    // Cell centre is half a cell in from its corner, stepping +x and -z from the
                    // upper-left corner. For example, cell (3,2) with size 0.5 centres at corner +
                    // (1.75, 0, -1.25).
                    float zResult = this.cellWidth * z +this.cellWidth / 2;
                    float xResult = this.cellWidth * x +this.cellWidth / 2;                    
                    gird.CenterPos = new Vector3(this.mLeftUpConer.x + xResult, this.mLeftUpConer.y, this.mLeftUpConer.z - zResult);
                    // Index equals the cell's list position, which OnClickGird uses to write the
                    // cell back.
                    gird.Index = m_arrGirds.Count;
                    gird.m_isValid = true;
                    m_arrGirds.Add(gird);
                }
            }
        }
    }

    /// <summary>
    /// get scrpting file info
    /// </summary>
    /// <returns></returns>
    public string GetExportInfo()
    {
        // Builds a comma-separated list of blocked cell indices, for example "3,7"; the trailing
        // comma is removed below. The result is the text of a C# MonoBehaviour holding the grid
        // geometry as field initialisers.
        string arrStr = string.Empty;
        foreach (Gird var in m_arrGirds)
        {
            if (var.m_isValid && var.IsBlock)
            {
                arrStr += var.Index + ",";
            }
        }
        if (arrStr.Length > 0)
        {
            arrStr = arrStr.Remove(arrStr.Length - 1);
        }
        // Numbers are concatenated with their default string form and an "f" suffix, so each float
        // lands in the text as a float literal.
        string script = string.Empty;
        script += "using UnityEngine;\n";
        script += "using System.Collections;\n";
        script += "public class MapInfo:MonoBehaviour\n";
        script += "{\n";
        script += "[System.NonSerialized]\n";
        script += "public Vector3 mLeftUpConer = new Vector3(" + mLeftUpConer.x + "f," + mLeftUpConer.y + "f," + mLeftUpConer.z + "f);\n";
        script += "[System.NonSerialized]\n";
        script += "public float mWidth = " + mWidth + "f;\n";
        script += "[System.NonSerialized]\n";
        script += "public float mHeight = " + mHeight + "f;\n";
        script += "[System.NonSerialized]\n";
        script += "public float cellWidth = " + cellWidth + "f;\n";
        script += "[System.NonSerialized]\n";
        script += "public int[] blockCellIdx = new int[] {" + arrStr + "};\n";
        script += "[System.NonSerialized]\n";
        script += "public int mZCount = " + mZCount + ";\n";
        script += "[System.NonSerialized]\n";
        script += "public int mXCount = " + mXCount + ";\n";
        script += "}\n";
        return script;
    }

    /// <summary>
    /// Returns a new ScriptableObject with the geometry, blocked cell indices, sampled terrain
    /// heights and cell counts.
    /// </summary>
    public MapInfoData GetExportInfoData()
    {
        MapInfoData mapData = ScriptableObject.CreateInstance<MapInfoData>();
        mapData.mLeftUpConer = mLeftUpConer;
        mapData.mWidth = mWidth;
        mapData.mHeight = mHeight;
        mapData.cellWidth = cellWidth;
        foreach (Gird var in m_arrGirds)
        {
            if (var.m_isValid && var.IsBlock)
            {
                mapData.blockCellIdx.Add(var.Index);
            }
        }
        // Samples heights using this manager's counts and corner, not mapData's; the counts are
        // copied over after.
        RefreshTerrainHeightInfo(mapData);
        mapData.mXCount = mXCount;
        mapData.mZCount = mZCount;
        return mapData;
    }

    /// <summary>
    /// Clears and refills the crossline height list, only when an active terrain exists. Otherwise
    /// the list stays empty and the average is left unchanged.
    /// </summary>
    public void RefreshTerrainHeightInfo(MapInfoData mapdata)
    {
        mapdata.mTerrainHeightList.Clear();
        if (Terrain.activeTerrain != null)
        {
            float averageHeight = 0;
            // Samples (mZCount + 1) * (mXCount + 1) crosslines in row-major order, matching the
            // height index used by GetCrossLinePos. For example, 20 × 10 cells give 21 × 11 = 231
            // heights.
            for (int z = 0; z < mZCount + 1; z++)
            {
                for (int x = 0; x < mXCount + 1; x++)
                {
                    Vector3 pos = this.GetCrossLinePos(x, z);
                    float height = 0;
                    // Casts straight down from 100 units above the crossline. That start height
                    // includes any height already stored in InitMapInfoObj.
                    Ray ray = new Ray(pos + new Vector3(0,100,0), new Vector3(0, -1, 0));
                    // Only colliders on the "terrain" layer count; AddGameInitLevelObject moves
                    // placed map objects onto it, so they are hit too.
                    int layer = 1 << LayerMask.NameToLayer("terrain");
                    RaycastHit hitInfo = new RaycastHit();
                    // A missed ray records height 0, which also goes into the average.
                    if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity, layer))
                    {
                        height = hitInfo.point.y;
                    }
                    mapdata.mTerrainHeightList.Add(height);
                    averageHeight += height;
                }
            }
            // The mean over all sampled crosslines, including misses counted as 0.
            mapdata.m_averageHeight = averageHeight / mapdata.mTerrainHeightList.Count;
        }
    }

    /// <summary>
    /// draw the Girds to the screen, easy to view
    /// </summary>
    public void DrawGrids()
    {
        // Gizmos calls like these only draw inside Unity's OnDrawGizmos callbacks, so this is
        // meant to be called from one.
        Gizmos.color = Color.blue;
        Vector3 horizontalGirdStart = new Vector3(mLeftUpConer.x, mLeftUpConer.y, mLeftUpConer.z);
        Vector3 horizontalGirdEnd = new Vector3(mLeftUpConer.x + mWidth, mLeftUpConer.y, mLeftUpConer.z);
        //horiztal grids
        int x = (int)(mHeight / cellWidth);
        // Draws count + 1 lines so both outer edges appear. For example, height 3 with cell 0.5
        // gives 7 horizontal lines.
        if (x > 0)
        {
            for (int i = 0; i <= x; i++)
            {
                Gizmos.DrawLine(horizontalGirdStart, horizontalGirdEnd);
                horizontalGirdStart.z -=cellWidth;
                horizontalGirdEnd.z -=cellWidth;
            }
        }
        //vertical grids
        Vector3 verticalGirdStart = new Vector3(mLeftUpConer.x, mLeftUpConer.y, mLeftUpConer.z);
        Vector3 verticalGirdEnd = new Vector3(mLeftUpConer.x, mLeftUpConer.y, mLeftUpConer.z - mHeight);
        // Line counts come from width and height directly rather than mXCount / mZCount, so they
        // match the cell grid only after RefreshBaseInfo.
        x = (int)(mWidth / cellWidth);
        if (x > 0)
        {
            for (int i = 0; i <= x; i++)
            {
                Gizmos.DrawLine(verticalGirdStart, verticalGirdEnd);
                verticalGirdStart.x += cellWidth;
                verticalGirdEnd.x += cellWidth;
            }
        }

        // Blocked cells show as small red wire cubes at their centres.
        Gizmos.color = Color.red;
        foreach (Gird var in m_arrGirds)
        {
            if (var.m_isValid && var.IsBlock)
            {
                Gizmos.DrawWireCube(var.CenterPos, 0.2f*Vector3.one);
            }
            else if (!var.m_isValid)
            {
            }
        }

        Gizmos.color = Color.blue;
        for (int m = 0; m < mZCount + 1; m++)
        {
            for (int n = 0; n < mXCount + 1; n++)
            {
                Vector3 posCross = this.GetCrossLinePos(n, m);
            }
        }
    }

    /// <summary>
    /// cast the pos to the crossline index
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public Point GetCrossLineByPos(Vector3 pos)
    {
        // Rounds to the nearest crossline on each axis. For example, offset (1.3, -0.8) with cell
        // 0.5 gives (3, 2). The Point's y carries the z index.
        Vector3 posOffset = pos - mLeftUpConer;
        Point crossLine = new Point(0, 0);
        // A position left of the corner keeps x index 0; the result is not clamped on the far
        // side.
        if (posOffset.x >= -TMath.Epsilon)
        {
            crossLine.x = Mathf.RoundToInt(posOffset.x / cellWidth);
        }
        // A position above the corner (larger z) keeps z index 0.
        if (posOffset.z < TMath.Epsilon)
        {
            crossLine.y = Mathf.RoundToInt(-posOffset.z / cellWidth);
        }
        return crossLine;
    }

    /// <summary>
    /// be called when click the gird
    /// </summary>
    /// <param name="clickPos"></param>
    public void OnClickGird(Vector3 clickPos)
    {
        // Clicks do nothing outside edit mode.
        if (!m_CanEditor)
        {
            return;
        }
        // Builds the grid on first click if it is still empty.
        if (this.m_arrGirds.Count == 0)
        {
            Refresh();
        }
        // Positions outside the grid come back as the fallback Gird, and its validity flag decides
        // whether anything is toggled.
        Gird gird = GetGridByPos(clickPos);
        if (gird.m_isValid)
        {
            bool isBluck = !gird.IsBlock;
            gird.IsBlock = isBluck;
            m_arrGirds[gird.Index] = gird;
            // Keeps the saved block list in step with the cell flags, so a later Refresh or export
            // sees the change. Unblocking removes only the first matching entry.
            if (m_InitMapInfoObj != null)
            {
                if (isBluck)
                {
                    m_InitMapInfoObj.blockCellIdx.Add(gird.Index);
                }
                else
                {
                    int index = m_InitMapInfoObj.blockCellIdx.IndexOf(gird.Index);
                    if (index >= 0)
                    {
                        m_InitMapInfoObj.blockCellIdx.RemoveAt(index);                        
                    }
                }
            }
        }
    }

    /// <summary>
    /// cast the pos to to the Gird
    /// just in game ,not in level editor
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public Gird GetGridByPos(Vector3 pos)
    {
        // With no cells built, a fresh Gird is returned instead of a list element.
        if (this.m_arrGirds.Count == 0)
        {
            return new Gird();
        }
        // Bounds use mWidth and mHeight, which can exceed the area covered by whole cells; points
        // in that leftover strip fall through to the checks below.
        if (pos.x > mLeftUpConer.x + mWidth ||
            pos.x < mLeftUpConer.x ||
            pos.z > mLeftUpConer.z ||
            pos.z < mLeftUpConer.z - mHeight
            )
        {
            return new Gird();
        }
        // Offset z is negative inside the grid, so its absolute value is the distance down from
        // the corner.
        Vector3 posOffset = pos - mLeftUpConer;
        // Floor picks the containing cell. For example, offset (3.2, -1.7) with cell 0.5 gives row
        // 3, column 6, and index 3 * mXCount + 6.
        int iRow = Mathf.FloorToInt(Mathf.Abs(posOffset.z) / cellWidth);
        int iColumn = Mathf.FloorToInt(posOffset.x / cellWidth);
        // Row-major lookup that matches RefreshBaseInfo. A point exactly on the right or bottom
        // edge passes the bounds test above, but its column or row equals the count. On the right
        // edge the column check below, and on the bottom edge the index check below, return the
        // default Gird.
        int index = iRow * mXCount + iColumn;
        if (iColumn < mXCount && index < m_arrGirds.Count)
        {
           return m_arrGirds[index];
        }
        return new Gird();
    }

    /// <summary>
    /// cast the crossline idex to the whorl pos
    /// </summary>
    /// <param name="iXIdx"></param>
    /// <param name="iZIdx"></param>
    /// <returns></returns>
    public Vector3 GetCrossLinePos(int iXIdx, int iZIdx)
    {
        // Crossline indices are valid from 0 to the cell count inclusive, one more than cell
        // indices. Out-of-range input returns (-1, -1, -1).
        if (iXIdx > mXCount || iXIdx < 0
            || iZIdx < 0 || iZIdx > mZCount)
        {
            return new Vector3(-1, -1, -1);
        }
        // Row-major over crosslines, so each row has mXCount + 1 entries. For example, with 20
        // columns, crossline (3, 2) is entry 2 * 21 + 3 = 45.
        int idx = iZIdx * (mXCount + 1) + iXIdx;
        float height = 0;
        if (InitMapInfoObj != null && idx < InitMapInfoObj.mTerrainHeightList.Count)
        {
            height = InitMapInfoObj.mTerrainHeightList[idx];
        }

        return new Vector3(this.mLeftUpConer.x + iXIdx * cellWidth, height, this.mLeftUpConer.z - iZIdx * cellWidth);
    }

    /// <summary>
    /// cast the crossline index to the whorl height
    /// </summary>
    /// <param name="p"></param>
    /// <returns></returns>
    public float GetCrossLineHeight(Point p)
    {
        // Point.x is the x index and Point.y the z index, as GetCrossLineByPos produces.
        return GetCrossLineHeight(p.x,p.y);
    }

    /// <summary>
    /// Same range and index rules as GetCrossLinePos, but returns 0 both for out-of-range
    /// crosslines and for missing height data.
    /// </summary>
    public float GetCrossLineHeight(int iXIdx, int iZIdx)
    {
        if (iXIdx > mXCount || iXIdx < 0
            || iZIdx < 0 || iZIdx > mZCount)
        {
            return 0;
        }
        int idx = iZIdx * (mXCount + 1) + iXIdx;
        float height = 0;
        if (InitMapInfoObj != null && idx < InitMapInfoObj.mTerrainHeightList.Count)
        {
            height = InitMapInfoObj.mTerrainHeightList[idx];
        }
        return height;
    }

    /// <summary>
    /// check whether the crossline pos is valid
    /// </summary>
    /// <param name="iXIdx"></param>
    /// <param name="iZIdx"></param>
    /// <returns></returns>
    public bool GirdIndexValid(int iXIdx, int iZIdx)
    {
        // Cell bounds, with both upper limits exclusive, unlike the crossline checks above.
        if (iXIdx >= mXCount || iXIdx < 0
            || iZIdx < 0 || iZIdx >= mZCount)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    ///  check whether a unti can  move to the crossline pos
    /// </summary>
    /// <param name="iXIdx"></param>
    /// <param name="iZIdx"></param>
    /// <param name="iUnitHalfWidth"></param>
    /// <returns></returns>
    public bool canMoveOnCrossLine(int iXIdx, int iZIdx, int iUnitHalfWidth)
    {
        // Tests the 2h × 2h cells around the crossline, from index - h up to index + h - 1 on each
        // axis. For example, h = 1 at crossline (5, 4) checks only cell (4, 3). h = 0 checks
        // nothing and returns true.
        for (int x = iXIdx - iUnitHalfWidth; x < iXIdx+iUnitHalfWidth; x++)
        {
            for (int z = iZIdx - iUnitHalfWidth; z < iZIdx + iUnitHalfWidth; z++)
            {
                if (!GirdIndexValid(x, z))
                {
                    return false;
                }
                // Any part of the footprint outside the grid or on a blocked cell makes the move
                // fail.
                int index = z * mXCount + x;
                if (m_arrGirds[index].IsBlock)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Marks the same 2h × 2h footprint as canMoveOnCrossLine as moved-on, skipping cells outside
    /// the grid. It returns the updated cells in the order visited, with x outer and z inner.
    /// </summary>
    public ArrayList CastInfoToGird(Point crossLine, int iUnitHalfWidth)
    {
        ArrayList effectGirds = new ArrayList();
        for (int x = crossLine.x - iUnitHalfWidth; x < crossLine.x + iUnitHalfWidth; x++)
        {
            for (int z = crossLine.y - iUnitHalfWidth; z < crossLine.y + iUnitHalfWidth; z++)
            {
                if (!GirdIndexValid(x, z))
                    continue;

                int index = z * mXCount + x;
                Gird gird = m_arrGirds[index];
                gird.IsMoveOn = true;
                m_arrGirds[index] = gird;
                // The list holds the values after IsMoveOn was set.
                effectGirds.Add(gird);
            }
        }
        return effectGirds;
    }

    /// <summary>
    /// Clears IsMoveOn over the same footprint CastInfoToGird sets, so passing the same crossline
    /// and half width undoes a cast.
    /// </summary>
    public void RemoveInfoFormGird(Point crossLine, int iUnitHalfWidth)
    {
        for (int x = crossLine.x - iUnitHalfWidth; x < crossLine.x + iUnitHalfWidth; x++)
        {
            for (int z = crossLine.y - iUnitHalfWidth; z < crossLine.y + iUnitHalfWidth; z++)
            {
                if (!GirdIndexValid(x, z))
                    continue;

                int index = z * mXCount + x;
                // Guards against a cell list shorter than the counts imply, for example before
                // RefreshBaseInfo has run; such cases are logged and skipped.
                if (m_arrGirds.Count > index)
                {
                    Gird gird = m_arrGirds[index];
                    gird.IsMoveOn = false;
                    m_arrGirds[index] = gird;
                }
                else
                {
                    HLog.LogError("RemoveInfoFormGirderror from:" + crossLine.x + " ," + crossLine.y + " iUnitHalfWidth :  " + iUnitHalfWidth);
                }
            }
        }
    }

    /// <summary>
    /// Starts from the seat's born node and searches the path tree for the segment containing the
    /// position. The result is a (current, next) node ID pair, or (-1, -1) when none contains it.
    /// </summary>
    public KeyValuePair<int, int> FindCurrentNodePairByPoint(int iParty, int iSeat, Point position)
    {
        int iMaxPlayer = GameController.Instance.MaxPlayers;
        PathNodeController curNode = GetBornNode(iMaxPlayer,iSeat,  iParty);        

        KeyValuePair<int, int> curNodePair = getGoodNodePairID(iParty,iSeat, position, curNode);
        return curNodePair;
    }

    /// <summary>
    /// iterate the child nodes to find the node pair whihc has not already find
    /// </summary>
    /// <param name="iSeat"></param>
    /// <param name="iParty"></param>
    /// <param name="position"></param>
    /// <param name="CurNode"></param>
    /// <returns></returns>
    public KeyValuePair<int, int> getGoodNodePairID(int iParty,int iSeat, Point position, PathNodeController CurNode)
    {        
        // Depth-first: each next node is tested as a segment end and then searched from before its
        // siblings. The first match wins.
        List<PathNodeController> nextNodes = CurNode.GetAllNextNodes(iSeat, iParty);
        foreach (var node in nextNodes)
        {
            if (node==null)
            {
                continue;
            }
            // Null entries from GetAllNextNodes are skipped above.
            if (isBetweenNodes(iParty, iSeat, position, CurNode, node))
            {
                return new KeyValuePair<int, int>(CurNode.m_pathNodeData.m_iNodeID,node.m_pathNodeData.m_iNodeID);
            }
            // A Key of -1 marks a failed subtree, so the search moves on to the next sibling.
            KeyValuePair<int, int> findSuccess = getGoodNodePairID(iParty, iSeat, position, node);
            if (findSuccess.Key != -1)
            {
                return findSuccess;
            }
        }
        return new KeyValuePair<int, int>(-1,-1);      
    }
    /// <summary>
    /// combine the node confitions
    /// </summary>
    /// <param name="iParty"></param>
    /// <param name="iSeat"></param>
    /// <param name="position"></param>
    /// <param name="curNode"></param>
    /// <param name="nextNode"></param>
    /// <returns></returns>
    public bool isBetweenNodes(int iParty, int iSeat, Point position, PathNodeController curNode,PathNodeController nextNode)
    {
        // Only the first entrance's x is used for the segment's x span.
        PathEntrance[] curEn = curNode.m_pathNodeData.m_arrEntrances;
        int curX = curEn[0].m_XPoint;
        PathEntrance[] nextEn = nextNode.m_pathNodeData.m_arrEntrances;
        int nextX = nextEn[0].m_XPoint;

        // Position x must lie between the two nodes' x values inclusive, in either order. For
        // example, nodes at x 10 and 4 accept x 7.
        if (position.x < Mathf.Min( curX, nextX) || position.x > Mathf.Max(curX, nextX))
        {
            return false;
        }

        // On a non-switch map, the x test alone decides.
        if (!GameController.Instance.IsSwitchMap)
        {
            return true;
        }

        // Running maximum and minimum start at 0 and 1000, and the loops widen them across all
        // entrances of each node.
        int zMax_Cur = 0;
        int zMin_Cur = 1000;
        for (int i = 0; i < curEn.Length; i++)
        {
            if (zMax_Cur < curEn[i].MaxZ)
            {
                zMax_Cur = curEn[i].MaxZ;
            }
            if (zMin_Cur > curEn[i].MinZ)
            {
                zMin_Cur = curEn[i].MinZ;
            }
        }

        int zMax_Next = 0;
        int zMin_Next = 1000;
        for (int i = 0; i < nextEn.Length; i++)
        {
            if (zMax_Next < nextEn[i].MaxZ)
            {
                zMax_Next = nextEn[i].MaxZ;
            }
            if (zMin_Next > nextEn[i].MinZ)
            {
                zMin_Next = nextEn[i].MinZ;
            }
        }

        HLog.Log("position.y:" + position.y + " curMinZ:" + zMin_Cur + " nextMinZ:" + zMin_Next + " curMaxZ:" + zMax_Cur + " nextMaxZ:" + zMax_Next);

        // Accepts a z index (carried in position.y) anywhere in the combined span of both nodes.
        // For example, current 2..5 and next 6..8 accept 2..8.
        if (position.y >= Mathf.Min(zMin_Cur, zMin_Next) && position.y <= Mathf.Max(zMax_Cur,zMax_Next))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resolves both IDs with GetNodeByID and uses the node overload, so both IDs must exist.
    /// </summary>
    public bool isBetweenNodes(int iParty, int iSeat, Point position, int curNodeID, int nextNodeID)
    {
        PathNodeController curNode = GetNodeByID(curNodeID);
        PathNodeController nextNode = GetNodeByID(nextNodeID);
        return isBetweenNodes( iParty,  iSeat,  position,  curNode,  nextNode);
    }

    /// <summary>
    /// iterate the childNodes to get the right Path
    /// </summary>
    /// <param name="iID"></param>
    /// <returns></returns>
    public PathNodeController GetNodeByID(int iID)
    {
        // Searches each start tree in list order and returns the first match; null when no tree
        // holds the ID.
        foreach (PathNodeController var in m_arrStartNodesController)
        {
            if (var == null) continue;
            PathNodeController pathnode = var.SearchNodeFromParentToChildren(iID);
            if (pathnode != null)
            {
                return pathnode;
            }
        }        
        return null;
    }

    /// <summary>
    /// Replaces the list with a new one holding the non-null start nodes, and calls
    /// AddNodeListFromParentNode on each.
    /// </summary>
    public void ColletSwitchNodes()
    {
        m_arrSwitchNodeControllers = new List<PathNodeController>();
        foreach (PathNodeController nodeController in m_arrStartNodesController)
        {
            if (nodeController != null)
            {
                m_arrSwitchNodeControllers.Add(nodeController);
                nodeController.AddNodeListFromParentNode();
            }
        }
    }

    /// <summary>
    /// get the born node
    /// </summary>
    /// <param name="iMaxPlayer"></param>
    /// <param name="iSeat"></param>
    /// <param name="iParty"></param> 0:Evil 1:Just
    /// <returns></returns>
    public PathNodeController GetBornNode(int iMaxPlayer, int iSeat, int iParty)
    {        
        // Party 0 takes an end node by seat. Other parties take a start node by seat minus half
        // the player count; for example, with 4 players, seat 3 maps to index 1.
        if (iParty == 0)
        {
            int nodeIndex = iSeat;
            if (nodeIndex >= 0 && nodeIndex < m_arrEndNodesController.Count)
            {
                return m_arrEndNodesController[nodeIndex];
            }
            else
            {
                // An out-of-range seat falls back to the last entry, so the chosen list must be
                // non-empty when this is called.
                return m_arrEndNodesController[m_arrEndNodesController.Count-1];
            }
        }
        else
        {
            int nodeIndex = iSeat - iMaxPlayer/2;
            if (nodeIndex >= 0 && nodeIndex < m_arrStartNodesController.Count)
            {
                return m_arrStartNodesController[nodeIndex];
            }
            else
            {
                return m_arrStartNodesController[m_arrStartNodesController.Count - 1];
            }
        }
        
    }

    /// <summary>
    /// Null when the current ID is unknown; otherwise the node decides the next node for the seat
    /// and party.
    /// </summary>
    public PathNodeController GetNextNode(int iSeat,int iParty, int iCurrentNode)
    {
        PathNodeController curNode = GetNodeByID(iCurrentNode);
        if (curNode != null)
        {
            return curNode.GetNextNode(iSeat,iParty);
        }
        return null;
    }

    /// <summary>
    /// Gives the entrance on the next node that leads from the current one, or null if either node
    /// is missing.
    /// </summary>
    public PathEntrance  GetNextEnterance(int iSeat, int iParty, int iCurrentNode)
    {
        PathNodeController curNode = GetNodeByID(iCurrentNode);
        if (curNode != null)
        {
            PathNodeController nextPathNodeController = curNode.GetNextNode(iSeat, iParty);
            if (nextPathNodeController != null)
            {
                return nextPathNodeController.GetEntrance(iSeat,iParty,curNode);
            }
        } 
        return null;
    }
    /// <summary>
    /// Same as the ID overload but with both nodes given, skipping the tree search.
    /// </summary>
    public PathEntrance GetNextEnterance(int iSeat, int iParty, PathNodeController curNode, PathNodeController nextNode)
    {
        if (curNode != null && nextNode != null)
        {
            return nextNode.GetEntrance(iSeat, iParty, curNode);
        }
        return null;
    }

    /// <summary>
    /// Null for an unknown ID; otherwise the node reports the end of the seat's path.
    /// </summary>
    public PathNodeController GetPathEndNode(int iSeat, int iParty, int iCurrentNode)
    {
        PathNodeController curNode = GetNodeByID(iCurrentNode);
        if (curNode != null)
        {
            return curNode.GetPathEndNode(iSeat, iParty);
        }
        return null;
    }

    /// <summary>
    /// get current road id by pathnodeManager
    /// must be next on the childList
    /// </summary>
    /// <param name="iSeat"></param>
    /// <param name="iParty"></param>
    /// <param name="iCurrentNode"></param>
    /// <returns></returns>
    public KeyValuePair<int, int> GetCurrentRoadPair(int iSeat, int iParty, int iCurrentNode)
    {
        // Pairs the current ID with the ID of its next node for the seat and party; (-1, -1) when
        // there is none.
        PathNodeController curNode = GetNextNode(iSeat, iParty, iCurrentNode);
        if (curNode != null)
        {
            return new KeyValuePair<int, int>(iCurrentNode, curNode.m_pathNodeData.m_iNodeID);
        }
        return new KeyValuePair<int, int>(-1, -1);
    }

    /// <summary>
    /// The current node ID must exist, since the found node is used without a null check.
    /// </summary>
    public bool CanMoveToNodeFrom(int iParty,int iSeat, int iCurrentNode, int iTargetNode)
    {
        PathNodeController curNode = GetNodeByID(iCurrentNode);
        return curNode.CanMoveToNode(iParty, iSeat, iTargetNode);
    }

    /// <summary>
    /// Decides whether two units' road segments can see each other. They can if the segments are
    /// the same road in opposite directions, or if both ends of mine can reach the matching ends of
    /// the enemy's.
    /// </summary>
    public bool CanSeeRoadPair(int iParty, int iSeat, KeyValuePair<int, int> myPair, KeyValuePair<int, int> enemyPair)
    {
        // For example, my (4, 7) and enemy (7, 4) are the same segment travelled in opposite
        // directions.
        if (myPair.Key == enemyPair.Value && myPair.Value == enemyPair.Key)
        {
            return true;
        }
        // Both reachability checks use my party and seat.
        if (CanMoveToNodeFrom(iParty,iSeat, myPair.Value, enemyPair.Value)
            && CanMoveToNodeFrom(iParty,iSeat, myPair.Key, enemyPair.Key))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the scene to an empty state: drops tracked lights and tiers, destroys the terrain
    /// and scene art objects, empties lightmaps and resets fog to defaults.
    /// </summary>
    public void UnLoadEditorArtLevel()
    {
        m_InGameLightList.Clear();
        m_InGameHighQualityObjects.Clear();
        m_InGameMediumQualityObjects.Clear();
        m_InGameLowQualityObjects.Clear();
        m_levelTerrain = null;
        m_currentSelectedLevel = null;

        if (m_SceneArtObject != null)
        {
            DestroyImmediate(m_SceneArtObject);
        }
        if (m_TerrainObject != null)
        {
            DestroyImmediate(m_TerrainObject);
        }
        m_SceneArtObject = null;
        m_TerrainObject = null;
        LightmapSettings.lightmaps = new LightmapData[0];
        RenderSettings.fog = false;
        RenderSettings.fogColor = Color.white;
        RenderSettings.fogMode = FogMode.Linear;
        RenderSettings.fogDensity = 0;
        RenderSettings.fogStartDistance = 0;
        RenderSettings.fogEndDistance = 0;
    }

    /// <summary>
    /// True once RefreshBaseInfo has produced at least one cell.
    /// </summary>
    public bool IsGridsValid
    {
        get
        {
            if (m_arrGirds.Count > 0)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Game startup order: store the level data, load art when it names an art level, rebuild the
    /// grid, place level objects, then init the camera spline. IsInitOK becomes true only after all
    /// of these. A null argument returns with nothing changed.
    /// </summary>
    public void GameInitRefresh(MapInfoData data)
    {
        if (data == null) return;

        m_InitMapInfoObj = data;
        // Overwrites the emissive value in the data object itself, not in a copy.
        m_InitMapInfoObj.mSoldierEmissive = 1f;
        // Art loading is skipped for art level IDs of 0 or below.
        if (m_InitMapInfoObj != null && m_InitMapInfoObj.m_artLevelID > 0)
        {
            DoStartStaff(m_InitMapInfoObj.m_artLevelID);
        }
        
        // The grid is rebuilt before objects are placed, so placement code that queries cells or
        // crossline heights sees the new level.
        Refresh();
        LoadLevelObject(m_InitMapInfoObj);
        // Needs the main camera to carry a CameraController.
        CameraController controller = Camera.mainCamera.gameObject.GetComponent<CameraController>();
        controller.InitBSpline();
        m_isInitOK = true;
    }

    /// <summary>
    /// Creates level objects in a fixed order. Path nodes must all exist before children are linked
    /// by ID, and the graph must be linked before NPCs look up their road pair.
    /// </summary>
    private void LoadLevelObject(MapInfoData data)
    {
        if (data == null)
        {
            return;
        }

        // Null entries in each placement list are skipped.
        foreach (var hqInitinfo in data.HQInfo)
        {
            if (hqInitinfo != null)
            {
                AddGameInitLevelObject(LevelObjectType.eLOT_HQ, hqInitinfo);
				HLog.LogWarning("=========LevelObjectType.eLOT_HQ ");
            }
        }
        foreach (MapObjectPlacementInfo mapObjInitinfo in data.MOInfo)
        {
            if (mapObjInitinfo != null)
            {
                AddGameInitLevelObject(LevelObjectType.eLOT_Object, mapObjInitinfo);
            }
        }

        // Node objects are named "PathNode-" plus their ID and receive the static manager
        // instance.
        m_editorPathNode.Clear();
        foreach (PathNodeCTlPlacementInfo item in data.PNInfo)
        {
            if (item != null)
            {
                GameObject obj = new GameObject();
                int id = item.m_pathNodeDate.m_iNodeID;
                obj.name = "PathNode-" + id.ToString();

                PathNodeController scriptControler = obj.AddComponent<PathNodeController>();
                scriptControler.m_girdMgr = Mgr;
                scriptControler.Init(item);
                m_editorPathNode.Add(scriptControler);
            }
        }
        
        // Second pass: children are resolved by ID only after every node exists. An unknown child
        // ID adds null, which later walks skip.
        foreach (var item in m_editorPathNode)
        {
            PathNodeCTlPlacementInfo value = EditorFindPathNodePlacementInfoByID(item.m_pathNodeData.m_iNodeID, data.PNInfo);
            foreach (var iChildID in value.m_arrChildren)
            { 
                PathNodeController childrenNode =  EditorFindPathNodeByID(iChildID);
                item.m_arrChildren.Add(childrenNode);
            }
        }

        // Start list is rebuilt from saved IDs; unknown IDs become null slots.
        m_arrStartNodesController.Clear();
        foreach (int iNodeID in data.mStartPathNodeList)
        {
            m_arrStartNodesController.Add(EditorFindPathNodeByID(iNodeID)); 
        }

        foreach (RoadSignPlacementInfo roadSign in data.RSInfo)
        {
            if (roadSign != null)
            {
                AddGameInitLevelObject(LevelObjectType.eLOT_RoadSign, roadSign);
            }
        }

        // Links the trees and collects end nodes before the NPCs below need them.
        refreshPathNode();

        // NPCs come last because each one spawns through a headquarters and then finds its road
        // pair in the linked path graph.
        foreach (MxdNPCPlacementInfo mxdNpc in data.MXDNPCInfo)
        {
            if (mxdNpc != null)
            {
                AddGameInitLevelObject(LevelObjectType.eLOT_MxdNPC, mxdNpc);
            }
        }
    }

    /// <summary>
    /// Creates one level object from its placement data according to type. A null initInfo is
    /// logged and ignored, and a failed cast or missing resource skips that object.
    /// </summary>
    public void AddGameInitLevelObject(LevelObjectType type, IPlacementInfo initInfo)
    {                
		HLog.LogWarning("=========LevelObjectType.eLOT_HQ " + type + ", hq is null? "  );
        if (initInfo == null)
        {
            HLog.LogError("Error AddInitLevelObject NULL initInfo!!!");
            return;
        }
        LevelObjectController scriptController = null;
        // Types without a case, including unknown, create nothing.
        switch (type)
        {
            case LevelObjectType.eLOT_Object:
                MapObjectPlacementInfo objectInfoData = initInfo as MapObjectPlacementInfo;
                if (objectInfoData != null)
                {
                    int iID = objectInfoData.m_ID;
                    MapObjectTemplate template = GameConf.Conf3Instance.GetMapObjectTemplateByID(iID);
                    if (template != null)
                    {
                        // Map objects come from their template's resource, get a
                        // LevelObjectController, and move their whole tree to the "terrain" layer
                        // so terrain raycasts also hit them.
                        GameObject res = (GameObject)ResManager.Instance.LoadMainAsset(template.m_res);
                        GameObject obj = (GameObject)Instantiate(res);
                        scriptController = obj.AddComponent<LevelObjectController>();
                        scriptController.ObjectType = type;
                        Factory.AddGameObjectTreeToLayer(obj.transform, LayerMask.NameToLayer("terrain"));
                        scriptController.InitInfoData(type, initInfo);
                    }                    
                }
                else
                {
                    HLog.LogError("Error! cannot init MapObjectPlacementInfo!");
                }
                break;
            case LevelObjectType.eLOT_HQ:
                HeadQuarterPlacementInfo hqInfoData = initInfo as HeadQuarterPlacementInfo;
                ConfLogicLevel confHq = GameController.Instance.CurrentSelectedLevel;
				HLog.LogWarning("=========LevelObjectType.eLOT_HQ " + hqInfoData.m_iParty + ", hq is null? " + confHq + "    " + hqInfoData == null);
                if (hqInfoData != null)
                {
                    string HQname = "ErrorHQName" ;
					// Party 0 names come from the evil list by seat. Other parties index the
					// justice list by seat minus half the level's max players; for example, 4
					// players and seat 3 give index 1.
					if (hqInfoData.m_iParty == 0) {
						HQname= GameController.HQEvilNames[hqInfoData.m_iSeat];
					} else {
						HQname= GameController.HQJusticNames[hqInfoData.m_iSeat- confHq.m_iMaxPlayer/2];
					}
                    GameObject HQObj = new GameObject(HQname);
                    HeadquarterController scriptHQ = HQObj.AddComponent<HeadquarterController>();
					scriptHQ.InitHQ(hqInfoData);

					HLog.LogWarning("=========LevelObjectType.eLOT_HQ " + hqInfoData.m_iParty + ", hq is null? " + HQname );
                }
                break;
            case LevelObjectType.eLOT_ResTower:
                SourcePointPlacementInfo rtInfoData = initInfo as SourcePointPlacementInfo;

                // Both resource tower models are fetched from the cache, deactivated with their
                // children, named, and parented at the origin of the ResourceTower container.
                GameObject RTres = ResManager.Instance.GetCachedGameObjectInMainAsset(ResManager.NAME_RESOURCE_TOWER[0]);
                RTres.SetActiveRecursively(false);
                RTres.name = ResManager.NAME_RESOURCE_TOWER[0];
                RTres.transform.parent = m_resourceTower.transform;
                RTres.transform.localPosition = Vector3.zero;

                GameObject RTres2 = ResManager.Instance.GetCachedGameObjectInMainAsset(ResManager.NAME_RESOURCE_TOWER[1]);
                RTres2.SetActiveRecursively(false);
                RTres2.name = ResManager.NAME_RESOURCE_TOWER[1];
                RTres2.transform.parent = m_resourceTower.transform;
                RTres2.transform.localPosition = Vector3.zero;
                break;
            case LevelObjectType.eLOT_RoadSign:
                RoadSignPlacementInfo rsInfoData = initInfo as RoadSignPlacementInfo;
                // Road signs instantiate one shared asset and take their setup from the placement
                // data.
                UnityEngine.Object resource = ResManager.Instance.LoadMainAsset("mlyl_guide");
                if (resource != null)
                {
                    GameObject roadsignObj = (GameObject)Instantiate(resource);
                    RoadSignController roadsignScpController = roadsignObj.AddComponent<RoadSignController>();
                    roadsignScpController.InitRoadSignController(rsInfoData);
                }
                break;
            case LevelObjectType.eLOT_MxdNPC:
                MxdNPCPlacementInfo npcInfoData = initInfo as MxdNPCPlacementInfo;
                // Every NPC spawns through the headquarters at (1, 1) and is skipped when that
                // headquarters is missing.
                HeadquarterController npcScpController = GameController.Instance.GetHeaderquarter(1, 1);
                if (npcScpController != null)
                {
                    npcScpController.CreateSoldierSpesic(npcInfoData.m_iID, 0, npcInfoData.GetCrossLine(), 0,npcInfoData.GetForward(), true);
                    // Party 1 and seat 1 are used for the road lookup, matching the headquarters
                    // above.
                    KeyValuePair<int,int> pairRoad = m_instance.FindCurrentNodePairByPoint(1,1,npcInfoData.GetCrossLine());
                    HLog.Log("NPC ID = " + npcInfoData.m_iID.ToString());
                    // The last soldier in the list is the one just spawned; its path is reset to
                    // the found node pair.
                    npcScpController.Soldiers[npcScpController.Soldiers.Count - 1].mySeekPathController.ResetAll(pairRoad.Key, pairRoad.Value);
                    npcScpController.Soldiers[npcScpController.Soldiers.Count - 1].myAIController.canMoveToHQ = false;
					// A fixed-position NPC may not chase soldiers; otherwise it may. In both cases
					// it does not head to the headquarters.
					if(npcInfoData.m_isSolidPos)
					{
						npcScpController.Soldiers[npcScpController.Soldiers.Count - 1].myAIController.canMoveToSoldier = false;
					}
					else
					{
						npcScpController.Soldiers[npcScpController.Soldiers.Count - 1].myAIController.canMoveToSoldier = true;
					}
                    
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Linear search over the created nodes; returns the first with the ID, or null.
    /// </summary>
    public PathNodeController EditorFindPathNodeByID(int iID)
    {       
        foreach (var item in m_editorPathNode)
        {
            if (item.m_pathNodeData.m_iNodeID == iID)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Linear search over the saved placement entries; null list or no match gives null.
    /// </summary>
    public PathNodeCTlPlacementInfo EditorFindPathNodePlacementInfoByID(int iID,List<PathNodeCTlPlacementInfo> list)
    {
        if (list == null)
        {
            return null;
        }
        foreach (var item in list)
        {
            if (item.m_pathNodeDate.m_iNodeID == iID)
            {
                return item;
            }
        }
        return null;
    }
   
    /// <summary>
    /// Collects spline positions at x for every branch below pnc whose segment spans x. It returns
    /// at once when x lies before pnc.
    /// </summary>
    public void GetXInRange(PathNodeController pnc,float fX,ref List<Vector3> posList)
    {
        if (fX < pnc.transform.position.x)
        {
            return;
        }

        int count = 0;
        // count follows the child's position in m_arrChildren, so BSplineList must hold one spline
        // per child in the same order.
        foreach (PathNodeController child in pnc.m_arrChildren)
        {
            if (fX < child.transform.position.x)
            {                
                Vector3 pos = new Vector3(0,0,0);
                // x is before this child, so this node's spline to it spans x; a position is added
                // only when the spline yields one.
                if (pnc.BSplineList[count].TryGetBSplinePosByX(fX, out pos))
                {
                    posList.Add(pos);
                }
            }
            else
            {                
                // x is at or past this child, so the search continues into the child's branches.
                GetXInRange(child, fX, ref posList);
            }
            count++;
        }
    }

    /// <summary>
    /// Gathers spline positions at posX from all start trees, only while USE_BSPLINE is on, and
    /// picks one by iDir. It returns false with a zero vector when none are found.
    /// </summary>
    public bool TryGetBSplineCameraPos(int iDir,float posX,out Vector3 pos)
    {
        pos = new Vector3(0, 0, 0);
        List<Vector3> posList = new List<Vector3>();
        if (USE_BSPLINE)
        {
            foreach (PathNodeController item in m_arrStartNodesController)
            {
                GetXInRange(item, posX, ref posList);
            }
        }
        
        if (posList.Count > 0)
        {
            // iDir is clamped into range; for example, 3 positions and iDir 5 pick index 2.
            iDir = Mathf.Clamp(iDir, 0, posList.Count-1);
            pos = posList[iDir];
            return true;
        }
        return false;
    }

    #region test bar
    /// <summary>
    /// Only empties the tracking lists; the objects themselves are left in the scene.
    /// </summary>
    public void destroyObject()
    {
        m_InGameLightList.Clear();
        m_InGameHighQualityObjects.Clear();
        m_InGameMediumQualityObjects.Clear();
        m_InGameLowQualityObjects.Clear();
    }
    /// <summary>
    /// Same low-quality toggle as Ctrl+Shift+L in Update.
    /// </summary>
    public void DisableSomeDraw()
    {
        m_isShowLow = !m_isShowLow;
        foreach (GameObject var in m_InGameLowQualityObjects)
        {
            EnableGameObjectAndChildren(var.transform, "LowQuality", m_isShowLow);
        }
    }

    /// <summary>
    /// Flips the effect flag and the spline flag together.
    /// </summary>
    public void DisableEffect()
    {
        JnShowLayer.m_SHOW_EFFECT = !JnShowLayer.m_SHOW_EFFECT;
        USE_BSPLINE = !USE_BSPLINE;
    }

    public void DisableSound()
    {
        AudioManager.PLAY_SOUND = !AudioManager.PLAY_SOUND;
    }

    private bool m_terrainActive = true;
    /// <summary>
    /// m_TerrainObject must be set, normally by DoStartStaff.
    /// </summary>
    public void DisableTerrain()
    {
        m_terrainActive = !m_terrainActive;
        m_TerrainObject.SetActiveRecursively(m_terrainActive);
    }

    /// <summary>
    /// -1 without a terrain. The getter truncates the float distance to an int, and the setter
    /// flushes the terrain so the new value takes effect.
    /// </summary>
    public int BaseMapDistance
    {
        get
        {
            if (m_levelTerrain != null)
            {
                return (int)(m_levelTerrain.basemapDistance);
            }
            else
            {
                return -1;
            }
        }
        set
        {
            if (m_levelTerrain != null)
            {
                m_levelTerrain.basemapDistance = value;
                m_levelTerrain.Flush();
            }
        }
    }

    /// <summary>
    /// -1 without a terrain; setting flushes the terrain, as BaseMapDistance does.
    /// </summary>
    public int heightmapMaximumLOD
    {
        get
        {
            if (m_levelTerrain != null)
            {
                return m_levelTerrain.heightmapMaximumLOD;
            }
            else
            {
                return -1;
            }
        }
        set
        {
            if (m_levelTerrain != null)
            {
                m_levelTerrain.heightmapMaximumLOD = value;
                m_levelTerrain.Flush();
            }
        }
    }
    #endregion
    #endregion
}
