/*
 * Builds and updates the 3D main-menu scene that shows the local player's selected soldiers and
 * hero. CreateModels queues one create message per soldier and then one for the hero, and a
 * coroutine first sends soldiers that are no longer selected back home. TFixedUpdate works through
 * the queue one head at a time: once the shadow plane is loaded and the scene is active, it marks
 * the head as in progress, has ResManager load the skin's resources if they are not cached, and
 * places the model through SetModelToSense, which removes the head. A 2.5-second stopwatch spaces
 * out the creations and drops a head whose load never finishes. The hero's AnimationController
 * gets a randomly chosen idle or skill clip each time its current clip stops.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MainUISoldierController : FixedUpdateLimitBehaviour
{
    // Fields
    public GameObject m_3dScene;
    /// <summary>
    /// Skin of the hero being created; OnCreateHeroEvent matches the finished group's name against
    /// "SolRes" plus this value.
    /// </summary>
    private int myHeroSkinID;
    private HiccupPlayer m_pnetPlayer;
    /// <summary>
    /// Gates all queue processing; InitMainUISoldier sets it from the cache, and OnShadowLoaded
    /// sets it when the download completes.
    /// </summary>
    private bool m_isShadowLoaded;
    /// <summary>
    /// The hero's controller, replaced each time a hero is placed; TFixedUpdate uses it to chain
    /// clips.
    /// </summary>
    private AnimationController m_playerAnimation;
    /// <summary>
    /// Seconds counted while canCreate is false; the stopwatch in TFixedUpdate reads it.
    /// </summary>
    private float createTime;
    // List
    private List<HLoaderListenerUnit> m_loader_listener_unit_list = new List<HLoaderListenerUnit>();
    /// <summary>
    /// Skin ID to the resource names first requested for it; a later request for the same skin
    /// keeps the first list.
    /// </summary>
    private Dictionary<int, List<string>> m_listCurSoldierSkinList = new Dictionary<int, List<string>>();
    /// <summary>
    /// Create messages in arrival order. Only index 0 is worked on, and because the elements are
    /// structs, a changed copy must be written back to the list.
    /// </summary>
    private List<CreateModelMsgInfo> m_queueCreateMsg = new List<CreateModelMsgInfo>();
    /// <summary>
    /// One entry per placed soldier with its Pos_N slot; the hero is never recorded here.
    /// </summary>
    private List<InSceneModelInfo> m_listInSceneModel = new List<InSceneModelInfo>();
    /// <summary>
    /// User soldier IDs of the current selection, rebuilt on each soldier request and compared by
    /// OnCallSoldierBack.
    /// </summary>
    private List<int> m_listCurSoldierIDArr = new List<int>();
    // variable
    private int createPos = -1;
    private string m_curPlayName = "Idle";
    /// <summary>
    /// Pool for the random clip pick; a name listed several times is picked more often.
    /// </summary>
    private List<string> m_aniList = new List<string>{};
    /// <summary>
    /// Cleared when a head starts creating; it is set again by the stopwatch, by an already placed
    /// soldier, or by Reset and PauseSoldierCreate.
    /// </summary>
    private bool canCreate = true;
    /// <summary>
    /// False while OnCallSoldierBack runs, which holds the whole queue.
    /// </summary>
    private bool hasComeBack = true;

    private static MainUISoldierController m_instance = null;
    /// <summary>
    /// Reuses a scene object named MainUISoldierController if one exists, otherwise creates one,
    /// and caches the component after the first lookup.
    /// </summary>
    public static MainUISoldierController Instance
    {
        get
        { 
            if(m_instance == null)
            {
                GameObject go = GameObject.Find ("MainUISoldierController");
                if(null != go)
                {
                    m_instance = go.transform.GetComponent<MainUISoldierController>();
                }
                else
                {
                    go = new GameObject ("MainUISoldierController");

                    m_instance = go.AddComponent<MainUISoldierController>();
                }
            }
            HLog.LogError("here init MainUISoldierController");
            return m_instance;
        }
    }

    /// <summary>
    /// Write-only; InitMainUISoldier overwrites it whenever RootScript.Instance exists.
    /// </summary>
    public GameObject setScene
    {
        set{
            m_3dScene =   value;
        }
    }

    public enum MODEL_TYPE
    {
        eHERO = 1,
        eSOLDIER,
    };

    /// <summary>
    /// Only eMine produces create messages; other values queue nothing.
    /// </summary>
    public enum AREA_OWNER
    {
        eMine = 1,
        eFriend
    };

    /// <summary>
    /// A message starts in eWait, and TFixedUpdate moves it to eDoing when it reaches the head.
    /// </summary>
    private enum loadingState
    {
        eWait = 0,
        eDoing,
        eDone
    };

    /// <summary>
    /// Hero messages leave soldierUserID at 0 and soldierID at 0.
    /// </summary>
    private struct CreateModelMsgInfo
    {
        public MODEL_TYPE modelType;
        public loadingState state;
        public int skinID;
        public int soldierID;
        public int soldierUserID;
    }

    private struct InSceneModelInfo
    {
        public int pos;
        public int soldierID;
        public int soldierUserID;
    }

    void OnDestroy()
    {
        m_3dScene = null;
        m_aniList.Clear();
        m_loader_listener_unit_list.Clear();
        m_listCurSoldierSkinList.Clear();
        m_queueCreateMsg.Clear();
        m_listInSceneModel.Clear();
        m_listCurSoldierIDArr.Clear();
    }
    
    /// <summary>
    /// Init runs first so the scene reference and shadow load are in place. Clearing the queue
    /// drops stale messages, and soldiers are queued before the hero, so the hero is created last.
    /// </summary>
    public void CreateModels()
    {
        InitMainUISoldier();
        m_queueCreateMsg.Clear();
        CreateModelMessage(MODEL_TYPE.eSOLDIER, AREA_OWNER.eMine);
        CreateModelMessage(MODEL_TYPE.eHERO, AREA_OWNER.eMine);
    }
    
    private void CreateModelMessage(MODEL_TYPE modelType, AREA_OWNER areaOwner)
    {
        if(areaOwner == AREA_OWNER.eMine)
        {
            switch(modelType)
            {
                case MODEL_TYPE.eHERO:
                    CreateModelMsgInfo player_msg = new CreateModelMsgInfo();
                    player_msg.modelType = MODEL_TYPE.eHERO;
                    player_msg.skinID = GameController.Instance.LocalPlayer.get_player_model_id();
                    player_msg.soldierID = 0;
                    player_msg.state = loadingState.eWait;
                    m_queueCreateMsg.Add(player_msg);
                    break;
                case MODEL_TYPE.eSOLDIER:
                    // Clearing here makes the list reflect only this selection before the
                    // send-back coroutine compares against it.
                    List<HiccupPlayer.SoldierId>  soldierArr = GameController.Instance.LocalPlayer.SelectedSoldiers;
                    m_listCurSoldierIDArr.Clear();
                    foreach (HiccupPlayer.SoldierId soldier in soldierArr)
                    {
                        CreateModelMsgInfo soldier_msg = new CreateModelMsgInfo();
                        soldier_msg.modelType = MODEL_TYPE.eSOLDIER;
                        soldier_msg.soldierID = soldier.soldierId;
			            soldier_msg.soldierUserID = soldier.userSoldierId;
                        soldier_msg.state = loadingState.eWait;
						// A soldier without a template is skipped and left out of the current
						// list, so a placed copy of it counts as deselected and is sent home.
						SoldierBaseAttributeTemplate soldier_info = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(soldier.soldierId);
						if (soldier_info != null) 
						{
							soldier_msg.skinID = soldier_info.id_3d_model;
						}
						else
						{
							continue;
						}
                        m_listCurSoldierIDArr.Add(soldier.userSoldierId);
                        m_queueCreateMsg.Add(soldier_msg);
                    }
                    // Started after the list is rebuilt; until it finishes, hasComeBack keeps
                    // TFixedUpdate from creating anything.
                    StartCoroutine(OnCallSoldierBack());
                    break;
            }
        }
    }
    
    /// <summary>
    /// Checks the head again and clears canCreate before dispatching, which starts the stopwatch
    /// for this head.
    /// </summary>
    private void executeCreateMsg()
    {
        if(m_queueCreateMsg.Count > 0 && m_isShadowLoaded)
        {
            if(m_queueCreateMsg[0].state == loadingState.eDoing)
            {
                canCreate = false;
                if(m_queueCreateMsg[0].modelType == MODEL_TYPE.eHERO)
                {
                    OnCreateHero();
                }
                else if(m_queueCreateMsg[0].modelType == MODEL_TYPE.eSOLDIER)
                {
                    OnCreateSoldiers();
                }
            }
        }
    }
    
    /// <summary>
    /// This listener is not kept in m_loader_listener_unit_list, so Reset and PauseSoldierCreate
    /// leave it registered.
    /// </summary>
    void OnLoadShadow()
    {
        List<string>bgNames = new List<string> ();
        bgNames.Add ("shadow_plane");
        HLoaderListenerUnit item_listener = new HLoaderListenerUnit("shadow_plane", OnShadowLoaded, bgNames);
        ResManager.Instance.ForceStartDownloadItemGroup(bgNames, 100);
        ResManager.Instance.AddGroupItemsListeners(item_listener);  

    }
    
    /// <summary>
    /// Only group completion counts; other loader events are ignored.
    /// </summary>
    void OnShadowLoaded(eHloaderEvent eventType, params object[] param)
    {
        if(eventType == eHloaderEvent.eHLE_GroupDownloadComplete)
        {
            m_isShadowLoaded = true;
            PreInstantiateResources();
        }
    }

    void PreInstantiateResources()
    {
        ResManager.Instance.GetCachedGameObjectInMainAsset("shadow_plane");
	}

    bool IsSoldierInScene(int usID)
    {
        return m_listInSceneModel.Exists(x => x.soldierUserID == usID);
    }

    /// <summary>
    /// Example: soldiers 101 in slot 1 and 102 in slot 2 are placed and the new selection is 102
    /// and 103. Soldier 101 gets BACKHOME and its record is removed, freeing slot 1, then the queue
    /// waits two seconds.
    /// </summary>
    IEnumerator OnCallSoldierBack()
    {
        hasComeBack = false;
        int backCount = 0;
        List<int> backSoldierArr = new List<int>();
        for(int i = 0; i < m_listInSceneModel.Count; i ++)
        {
            if(!m_listCurSoldierIDArr.Contains(m_listInSceneModel[i].soldierUserID))
            {
                backCount ++;
                SendBackHomeMsg(m_listInSceneModel[i].pos);
                backSoldierArr.Add(m_listInSceneModel[i].soldierUserID);
            }
        }
        
        // Records are removed after the scan so the indexed loop above is not disturbed.
        if(backSoldierArr.Count > 0)
        {
            foreach(int id in backSoldierArr)
            {
                m_listInSceneModel.RemoveAll(x => x.soldierUserID == id);
            }
        }

        if(backCount > 0)
        {
            yield return new WaitForSeconds(2.0f);
        }
        else
        {
            // Yielding 0 waits one frame, so the gate reopens on the next frame when nobody
            // leaves.
            yield return 0;
        }
        hasComeBack = true;
    }
    
    private void OnCreateSoldiers()
    {
        // An already placed soldier is dropped from the queue, and creation reopens at once
        // instead of waiting for the stopwatch.
        bool isInScene = IsSoldierInScene(m_queueCreateMsg[0].soldierUserID);
        if(isInScene)
        {
            endEvent();
            canCreate = true;
            return;
        }
        // Picks the lowest free slot from 1 to 5. Example: with slots 1 and 3 taken, createPos
        // becomes 2; with all five taken, it stays -1.
        createPos = -1;
        for(int pos = 1; pos < 6; pos ++)
        {
            bool isHave = false;
            foreach(InSceneModelInfo info in m_listInSceneModel)
            {
                if(info.pos == pos)
                {
                    isHave = true;
                    break;
                }
            }
            if(!isHave)
            {
                createPos = pos;
                break;
            }
        }

        //Load model

        {
            // If the skin is not cached, its combined resources are downloaded at priority 100 and
            // placement waits for OnInitResEvent_conf.
            if(!ResManager.Instance.HaveCachedSoldierGameObject(m_queueCreateMsg[0].skinID))
            {
                List<string>bgNames = new List<string> ();
				bgNames.AddRange(SoldierModelHelper.GetResListFromSkinID_CombineRes(m_queueCreateMsg[0].skinID));
                if(!m_listCurSoldierSkinList.ContainsKey(m_queueCreateMsg[0].skinID))
                {
                    m_listCurSoldierSkinList.Add(m_queueCreateMsg[0].skinID, bgNames);
                }
                // The "SolRes" plus skin name lets the callback confirm that the finished group
                // belongs to the current head.
                HLoaderListenerUnit item_listener = new HLoaderListenerUnit("SolRes"+m_queueCreateMsg[0].skinID, OnInitResEvent_conf, bgNames);
                ResManager.Instance.ForceStartDownloadItemGroup(bgNames, 100);
                ResManager.Instance.AddGroupItemsListeners(item_listener);  
                m_loader_listener_unit_list.Add(item_listener);
            }
            else
            {
                SetModelToSense(createPos, m_queueCreateMsg[0].soldierID, m_queueCreateMsg[0].skinID, m_queueCreateMsg[0].soldierUserID, false);
            }
        }
    }

    /// <summary>
    /// Only the first child under Pos_N gets the message; a missing slot, child or
    /// SoldierTalkController means nothing is sent.
    /// </summary>
    void SendBackHomeMsg(int PosID)
    {
            Transform parentPosObj = m_3dScene.transform.FindChild("Pos_" + PosID);
            if (parentPosObj != null && parentPosObj.childCount > 0)
            {
                Transform childObj = parentPosObj.GetChild(0);
                if (childObj != null)
                {
                    SoldierTalkController selfScript = childObj.GetComponent<SoldierTalkController>();
                    if (selfScript != null)
                    {
                        selfScript.PopMessage(new myMessage(eMessageType.BACKHOME));
                    }
                }
            }
    }

    void OnCreateHero()
    {

        myHeroSkinID = m_queueCreateMsg[0].skinID;

        HLog.Log("MainUIScreen OnCreateHero, >>>>>>>>>>>>>>>>onCreate!!!");

        // If the hero's skin is not cached, its resources are loaded and OnCreateHeroEvent places
        // it.
        if(ResManager.Instance.GetCachedSoldierGameObject(myHeroSkinID) == null)
        {
            List<string>bgNames = new List<string> ();
			bgNames.AddRange(SoldierModelHelper.GetResListFromSkinID_CombineRes(myHeroSkinID));
            HLog.Log("MainUIScreen OnCreateHero, >>>>>547log getLisrFromSkinID = " + bgNames.Count);
            
            if(!m_listCurSoldierSkinList.ContainsKey(myHeroSkinID))
            {
                m_listCurSoldierSkinList.Add(myHeroSkinID, bgNames);
            }
            
            HLoaderListenerUnit item_listener = new HLoaderListenerUnit("SolRes"+myHeroSkinID, OnCreateHeroEvent, bgNames);
            ResManager.Instance.ForceStartDownloadItemGroup(bgNames, 100);
            ResManager.Instance.AddGroupItemsListeners(item_listener);  
            m_loader_listener_unit_list.Add(item_listener);
        }
        else
        {
            // The hero branch of SetModelToSense does not read pos, so the 6 has no effect; the
            // hero goes under Pos_7.
            SetModelToSense(6, 0, myHeroSkinID, 0, true);
        }
    }
    
    void OnCreateHeroEvent(eHloaderEvent eventType, params object[] param)
    {
        // The listener name, hero type and eDoing state must all still match, so a callback that
        // arrives after Reset, PauseSoldierCreate or a stopwatch drop places nothing.
        if(eventType == eHloaderEvent.eHLE_GroupDownloadComplete
            && m_queueCreateMsg.Count > 0 && m_queueCreateMsg[0].modelType == MODEL_TYPE.eHERO
            && m_queueCreateMsg[0].state == loadingState.eDoing
            && ((HLoaderListenerUnit)param[0]).m_name == "SolRes"+myHeroSkinID)
        {
            SetModelToSense(6, 0, myHeroSkinID, 0, true);
        }
    }

    void OnInitResEvent_conf(eHloaderEvent eventType, params object[] param)
    {
        // With createPos at -1 (no free slot), the callback places nothing and the stopwatch later
        // drops the head.
        if(eventType == eHloaderEvent.eHLE_GroupDownloadComplete && createPos > 0)
        {
            if(((HLoaderListenerUnit)param[0]).m_name == "SolRes"+m_queueCreateMsg[0].skinID)
            {
                SetModelToSense(createPos, m_queueCreateMsg[0].soldierID, m_queueCreateMsg[0].skinID, m_queueCreateMsg[0].soldierUserID, false);
            }
        }

    }

    void SetModelToSense(int pos, int nSoldierID, int skinID, int userSoldierID, bool isHero)
    {
        if(!isHero)
        {
            // The record is added before the model is built. If doll creation fails below, the
            // early return keeps the record and the head stays in eDoing until the stopwatch
            // removes it.
            InSceneModelInfo modelInfo = new InSceneModelInfo();
            modelInfo.pos = pos;
            modelInfo.soldierID = nSoldierID;
            modelInfo.soldierUserID = userSoldierID;
            m_listInSceneModel.Add(modelInfo);
            
            GameObject objInScene = null;
            // A doll built for an uncached skin is cached as the template, and the scene always
            // gets an instantiated copy.
            if(!ResManager.Instance.HaveCachedSoldierGameObject(skinID))
            {
                GameObject go = SoldierDoll.CreateSoldierDollById_CombineRes(skinID);
                if(go == null)
                {
                    return;
                }
                ResManager.Instance.AddCacheSoldierGameObject(skinID, go);    
                objInScene = GameObject.Instantiate(go) as GameObject;
            }
            else
            {
                objInScene = GameObject.Instantiate(ResManager.Instance.GetCachedSoldierGameObject(skinID)) as GameObject;
            }

            SoldierBaseInfo soldierBaseInfo = new SoldierBaseInfo();
				soldierBaseInfo.soldier_id = nSoldierID;
            
            objInScene = Factory.Instance.CreateSoldierFromDoll_forMainUI(objInScene, null, soldierBaseInfo
					, 0, true, SoldierTalkController.TYPE.MY_SOLDIER);

			objInScene.layer = LayerMask.NameToLayer ("character");

			SoldierTalkController firstScript = objInScene.GetComponent<SoldierTalkController>();
			// OnCreateSoldiers only picks slots 1 to 5, so from that path only the slot 4 flag can
			// be set.
			if(pos == 0)
			{
				firstScript.IsTrainner = true;
			}
			else if(pos == 4)
			{
				firstScript.IsTrainnerPart = true;
			}
			firstScript.UserSoldierID = userSoldierID;
            firstScript.soldierID = nSoldierID;

			firstScript.SoldierIdx = pos;
            firstScript.nTargetID = pos;
            
			firstScript.MoveTime = 3.0f;
            
            if (m_3dScene != null)
            {
                Transform toPosObj = m_3dScene.transform.FindChild("Pos_Home");
                Transform parentPosObj = m_3dScene.transform.FindChild("Pos_" + pos);
                
                // The pose is set while the object has no parent, and assigning the parent
                // afterwards keeps the world pose, so the soldier starts from Pos_Home's local
                // values, with m_parent recording the target slot.
                objInScene.transform.localPosition = toPosObj.localPosition;
                objInScene.transform.localEulerAngles = toPosObj.localEulerAngles;
                
                objInScene.transform.parent = parentPosObj;
                
                firstScript.m_parent = parentPosObj;
                

                if(firstScript.ShadowObj != null)
                {
                    // The shadow is on for every quality level up to and including Beautiful and
                    // off above it.
                    if(QualitySettings.currentLevel <= QualityLevel.Beautiful)
                        firstScript.ShadowObj.SetActive(true);
                    else
                        firstScript.ShadowObj.SetActive(false);
                }

            }



		{
			// Each soldier placement replays this scene object's animation.
			GameObject hero = m_3dScene.transform.FindChild("Home/zjm/zjm_zhangpeng_G").gameObject;  
			if(hero != null)
			{
				Animation player_ani = hero.GetComponent<Animation>();
				if( player_ani != null)
				{
					player_ani.Play("zjm_zhangpeng_Ani");
				}
			}
            
            if(m_3dScene.activeSelf)
            {
                objInScene.SetActive(true);
            }
            
			SoldierDoll.ResfeshDefaultColor (objInScene);





				// A missing template falls back to a body width of 4.
				int soldierWidth=0;
				SoldierBaseAttributeTemplate soldierTemplete=GameConf.Instance.GetSoldierBaseAttributeTemplateByID(nSoldierID);
				if(soldierTemplete == null)
				{
					HLog.LogWarning("CreateSoldierFromDoll_forMainUI not find the SoldierBaseAttributeTemplate "+nSoldierID);
					soldierWidth=4;
				}
				else
				{
					soldierWidth=soldierTemplete.width_body;
				}


				float height = TotemTools.GetGameObjectYHeight (objInScene);
				// radius = max(min(0.3 × width, height / 2), 0.7). For width 4 and height 3:
				// min(1.2, 1.5) gives 1.2. For width 2: 0.6 is raised to 0.7.
				firstScript.radius = Mathf.Max(0.3f * soldierWidth > (height / 2)? (height / 2): (0.3f * soldierWidth) , 0.7f);
				// The height has a floor of 2.5, but the center uses the measured height, so a 1.8
				// model gets height 2.5 and center y 0.9.
				firstScript.height = Mathf.Max(height, 2.5f);
				firstScript.center = new Vector3(0, height/2, 0.15f);

				HLog.LogError("[CTX]--------- soldierName: "+new TotemString(soldierTemplete.soldier_name_ID).GetSystemString()+"  width_body: "+soldierWidth + "  height: "+firstScript.height+"  radius: "+firstScript.radius);
			}
        }
        else
        {
            GameObject objInScene = null;
            if(!ResManager.Instance.HaveCachedSoldierGameObject(skinID))
            {
                GameObject go = SoldierDoll.CreateSoldierDollById_CombineRes(skinID);
                if(go == null)
                {
                    return;
                }
                ResManager.Instance.AddCacheSoldierGameObject(skinID, go);    
                objInScene = GameObject.Instantiate(go) as GameObject;
            }
            else
            {
                objInScene = GameObject.Instantiate(ResManager.Instance.GetCachedSoldierGameObject(skinID)) as GameObject;
            }
			objInScene.SetActive(true);
            // Scales the instance to 90 percent of the template's size.
            objInScene.transform.localScale *= 0.9f;

            Transform parentPosObj = m_3dScene.transform.FindChild("Pos_7");
            if (parentPosObj != null)
            {

                // The previous hero is removed immediately, before the new one is parented, so the
                // slot keeps a single hero.
                if(parentPosObj.childCount > 0)
                    GameObject.DestroyImmediate(parentPosObj.GetChild(0).gameObject);
                objInScene.transform.parent = parentPosObj;
                objInScene.transform.localPosition = Vector3.zero;
                objInScene.transform.localRotation = Quaternion.identity;


            }

            // Adds a shadow_plane child 0.1 above the hero's feet unless the model already has
            // one.
            if(objInScene != null && Factory.FindChild(objInScene.transform, "shadow_plane")== null)
            {
                //加载投影
                GameObject go = ResManager.Instance.GetCachedGameObjectInMainAsset ("shadow_plane");
                GameObject boardGen = GameObject.Instantiate (go) as GameObject;
				boardGen.SetActive(true);
                if (boardGen != null)
                {
                    boardGen.name = "shadow_plane";
                    boardGen.transform.parent = objInScene.transform;
                    boardGen.transform.localPosition = new Vector3(0, 0.1f, 0);
                }
            }
			// Each clip plays once, so it stops and TFixedUpdate picks the next.
			m_playerAnimation = objInScene.AddComponent<AnimationController>();
			if (m_playerAnimation != null) 
			{

				m_playerAnimation.SetAnimPlayOption("Idle", 1, 1.0f, WrapMode.Once);
				m_playerAnimation.SetAnimPlayOption("Idle_1", 1, 1.0f, WrapMode.Once);
				m_playerAnimation.SetAnimPlayOption("Idle_2", 1, 1.0f, WrapMode.Once);
				m_playerAnimation.SetAnimPlayOption("Skill", 1, 1.0f, WrapMode.Once);
				
				m_curPlayName = "Idle";
			}
            
            if(m_3dScene.activeSelf)
            {
                objInScene.SetActive(true);
            }
            
        }
        
        
        // Reached only if neither early return fired, so a failed doll leaves the head to the
        // stopwatch.
        endEvent();
    }
    
    void endEvent()
    {
        if(m_queueCreateMsg.Count > 0 )
        {
            m_queueCreateMsg.RemoveAt(0);
        }
    }

    public override void TFixedUpdate(float delta)
    {
        // The pool holds 10 names: Idle has 6, Skill 2, and Idle_1 and Idle_2 one each, so a new
        // pick is Idle 60 percent of the time.
        if(m_playerAnimation != null && !m_playerAnimation.IsPlaying(m_curPlayName) && m_aniList.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, m_aniList.Count);
            m_curPlayName = m_aniList[index];
            m_playerAnimation.CrossFade (m_curPlayName);
        }
        if(m_queueCreateMsg.Count > 0 && hasComeBack )
        {
            if (m_isShadowLoaded && m_3dScene != null && m_3dScene.activeSelf)
            {
                if(m_queueCreateMsg[0].state == loadingState.eWait && canCreate)
                {
                    // The struct is copied, changed and stored back; changing
                    // m_queueCreateMsg[0].state directly would only change a copy.
                    CreateModelMsgInfo msgInfo = m_queueCreateMsg[0];
                    msgInfo.state = loadingState.eDoing;
                    m_queueCreateMsg[0] = msgInfo;
                    executeCreateMsg();
                }
            }
            // Stopwatch for a stuck head: time adds up only while canCreate is false, and at 2.5
            // seconds creation is allowed again. A head still in eDoing is then taken off the
            // queue, so a lost load callback does not hold back the models behind it.
            if(!canCreate)
            {
                createTime += delta;
            }
            if(createTime >= 2.5f)
            {
                canCreate = true;
                if(m_queueCreateMsg.Count > 0 && m_queueCreateMsg[0].state == loadingState.eDoing)
                {
                    endEvent();
                }
            }
            // Once creation is open, the count starts again from zero. The block only runs while
            // the queue is non-empty, so after the last head leaves, canCreate can stay false
            // until the next queue fills.
            if(canCreate)
            {
                createTime = 0;
            }
        }
    }
	/// <summary>
	/// Like PauseSoldierCreate, but it also forgets placed soldiers, so the next selection treats
	/// every slot as free and sends no one home.
	/// </summary>
	public void Reset()
	{
        m_queueCreateMsg.Clear();
        canCreate = true;
		createTime = 0;
        m_listCurSoldierIDArr.Clear();
        for(int i = 0; i < m_loader_listener_unit_list.Count; i ++)
        {
            HLoaderListenerUnit item = m_loader_listener_unit_list[i];
            ResManager.Instance.RemoveGroupItemsListeners(item);
        }
        m_loader_listener_unit_list.Clear();
        m_listInSceneModel.Clear();
    }

	/// <summary>
	/// Stops pending work and detaches the skin loaders but keeps the placed soldier records, so a
	/// later CreateModels still skips and sends home soldiers correctly.
	/// </summary>
	public void PauseSoldierCreate()
	{
		m_queueCreateMsg.Clear();
		canCreate = true;
		createTime = 0;
		m_listCurSoldierIDArr.Clear();
		for(int i = 0; i < m_loader_listener_unit_list.Count; i ++)
		{
			HLoaderListenerUnit item = m_loader_listener_unit_list[i];
			ResManager.Instance.RemoveGroupItemsListeners(item);
		}
		m_loader_listener_unit_list.Clear();
	}

    /// <summary>
    /// Runs at the start of every CreateModels. When the shadow is already cached, it neither fills
    /// the clip pool nor starts a download.
    /// </summary>
    void InitMainUISoldier()
    {
		if(ResManager.Instance.HaveCachedObjectInMainAsset("shadow_plane"))
		{
			m_isShadowLoaded = true;
		}
		else
		{
			m_isShadowLoaded = false;
		}
        
        if(RootScript.Instance != null)
        {
            m_3dScene =  RootScript.Instance.m_main_3d_sense;

        }
            
        // The pool is filled only on this uncached path, and then the shadow download starts; the
        // queue waits for OnShadowLoaded.
        if(!m_isShadowLoaded)
        {
            m_aniList.Clear();
            m_aniList.Add ("Idle");
            m_aniList.Add ("Idle");
            m_aniList.Add ("Idle");
            m_aniList.Add ("Idle");
            m_aniList.Add ("Idle");
            m_aniList.Add ("Idle");
            m_aniList.Add ("Idle_1");
            m_aniList.Add ("Idle_2");
            m_aniList.Add ("Skill");
            m_aniList.Add ("Skill");
            
            m_curPlayName = "Idle";
            OnLoadShadow();
        }
    }
}
