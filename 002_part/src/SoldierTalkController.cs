/*
 * Drives one soldier or story NPC in the training camp as a queue of event units, and turns clicks
 * on it into tutorial, sound and detail-screen calls. Start sets clip options and sends a BIRTH
 * message, which fills m_eventQueue with randomised units built from the m_arrEventUnits templates
 * according to the controller type and trainer flag. Each frame Update drops the head unit once
 * its counter has run out and no watched clip is playing. Update_frequency then ticks the counter
 * and runs the handler for the unit's event type, which plays clips, walks the soldier to terrain
 * markers, or destroys it at home. PopMessage and OnClick push units in at the head to interrupt
 * the routine, and Update also shows or removes a quest pop-up while this soldier has an active
 * quest.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoldierTalkController : EventMonoBehavior
{   
    /// <summary>
    /// Selects the routine birthInit builds: MY_SOLDIER trains and idles, THEIR_SOLDIER snaps to
    /// its post first, and STORY_NPC idles indefinitely and ignores click interrupts. UNKNOWN has
    /// no birth case, so it only logs a warning and leaves the queue empty.
    /// </summary>
    public enum TYPE
    {
        UNKNOWN = 0,
        MY_SOLDIER = 1,
        THEIR_SOLDIER = 2,
        STORY_NPC = 3
    }

	/// <summary>
	/// Fetched or added in Awake; until then the height, radius and center properties read 0 or
	/// Vector3.zero and ignore writes.
	/// </summary>
	private CapsuleCollider m_Collider;
	private GameObject m_soldierBody;
    private AnimationController m_ComonentAnimation;
	private Transform myTransform;
	private GameObject terrain;
    /// <summary>
    /// Suffix of the terrain child "Pos_" + m_nTargetID that MovingTrainningTest and TrainningSoon
    /// go to; the default 1 picks Pos_1.
    /// </summary>
    private int m_nTargetID = 1;
    private int m_ID = -1;
    private int m_Index = -1;
    /// <summary>
    /// Used as a speed rather than a duration: each frame the soldier steps moveTime *
    /// TTime.DeltaTime along dis, so 2 with a 0.05 s frame moves 0.1 units.
    /// </summary>
    private float moveTime = 2f;
    private float disX;
    private float disZ;
    private float speedX;
    private float speedZ;
    private int curMoveTime;
    private Transform m_moveTarget;
    /// <summary>
    /// Trainers get a short birth routine that ends by walking home, become exchangeable, and
    /// attack on CLICK_TO_ATTACK and on click; isTrainnerPart only gates NOPARTNER.
    /// </summary>
    private bool isTrainner, isTrainnerPart;
    /// <summary>
    /// The head element is the running unit and Update removes index 0 when it finishes, so
    /// interrupts are inserted at 0 and routine steps are appended. m_curEventUnit normally refers
    /// to m_eventQueue[0], but NOPARTNER can empty the list while that unit keeps running.
    /// </summary>
    public List<EventUnit> m_eventQueue = new List<EventUnit>();
    private List<EventUnit> m_tempEventQueue = new List<EventUnit>();
    /// <summary>
    /// Set by MovingTrainningTest to the training marker; MovingHomeTest reparents to its parent
    /// and measures from it, so it must be assigned before a MOVINGHOME unit runs.
    /// </summary>
    public Transform m_parent;
    private EventUnit m_curEventUnit;
    private Vector3 dis = new Vector3();
    /// <summary>
    /// Gates Update's event processing; code that swaps the current unit clears it first and sets
    /// it again afterwards.
    /// </summary>
    private bool m_isEventStart = false;
    private GameObject m_ShadowObj = null;
    /// <summary>
    /// Set when the level-up pop-up starts; the next click ends the eClickSoldierUpdate tutorial
    /// and clears it.
    /// </summary>
    private bool isShowHand = false;
    private TYPE m_type;
    /// <summary>
    /// Quest type the pop-up in child was last started for; Update sets the pop-up up again only
    /// when this changes or child is missing.
    /// </summary>
    private eCompleteType cur_upgrade_type = eCompleteType.eCommitItems;
    private GameObject child=null;
    // If can viewed by click, this flag is true
    private bool m_isCanExchange = false;
    /// <summary>
    /// Set to true only in birthInit, and only for trainers.
    /// </summary>
    public bool IsCanExchange
    {
        get
        {
            return m_isCanExchange;
        }
        set
        {
            m_isCanExchange = value;
        }
    }

    /// <summary>
    /// Templates passed to the EventUnit constructor to build queue entries; the shown code never
    /// queues them directly. Groups: 0-2 MOVINGPOS; 3-5 TRAINNING counted in plays (1, 20, 20); 6-8
    /// TRAINNING counted in seconds; 9-11 SLEEPING in plays (1, 10, 10); 12-14 SLEEPING in seconds;
    /// 15 TALKING; 16-18 MOVINGHOME; 19 TRAINNINTSOON; 20-28 the one-play clips used by
    /// AddNewAction. Inserting or reordering entries shifts every hard-coded index below.
    /// </summary>
    EventUnit[] m_arrEventUnits = new EventUnit[]{
        new EventUnit(eSoldierEventType.MOVINGPOS,eWaitType.FREQUENCY,1f),//回到训练地的路程
        new EventUnit(eSoldierEventType.MOVINGPOS,eWaitType.FREQUENCY,1f),//两个作用 1）出生 移动到自己的训练区域 2）不是训练师的被激活后从训练地到小营帐的移动
        new EventUnit(eSoldierEventType.MOVINGPOS,eWaitType.FREQUENCY,1f),//两个作用 1）出生 移动到自己的训练区域 2）不是训练师的被激活后从训练地到小营帐的移动

        new EventUnit(eSoldierEventType.TRAINNING,eWaitType.FREQUENCY,1f),
        new EventUnit(eSoldierEventType.TRAINNING,eWaitType.FREQUENCY,20f),//训练
        new EventUnit(eSoldierEventType.TRAINNING,eWaitType.FREQUENCY,20f),

        new EventUnit(eSoldierEventType.TRAINNING,eWaitType.TIME,500000f),
        new EventUnit(eSoldierEventType.TRAINNING,eWaitType.TIME,20f),//攻击一次
        new EventUnit(eSoldierEventType.TRAINNING,eWaitType.TIME,20f),

        new EventUnit(eSoldierEventType.SLEEPING,eWaitType.FREQUENCY,1f),//等待睡下
        new EventUnit(eSoldierEventType.SLEEPING,eWaitType.FREQUENCY,10f),//等待一段时间
        new EventUnit(eSoldierEventType.SLEEPING,eWaitType.FREQUENCY,10f),

        new EventUnit(eSoldierEventType.SLEEPING,eWaitType.TIME,10f),//等待一段时间
        new EventUnit(eSoldierEventType.SLEEPING,eWaitType.TIME,10f),//等待一段时间
        new EventUnit(eSoldierEventType.SLEEPING,eWaitType.TIME,10f),//等待一段时间

        new EventUnit(eSoldierEventType.TALKING,eWaitType.FREQUENCY,1f),

        new EventUnit(eSoldierEventType.MOVINGHOME,eWaitType.FREQUENCY,1f),//回到家的路程
        new EventUnit(eSoldierEventType.MOVINGHOME,eWaitType.FREQUENCY,1f),
        new EventUnit(eSoldierEventType.MOVINGHOME,eWaitType.FREQUENCY,1f),

        new EventUnit(eSoldierEventType.TRAINNINTSOON,eWaitType.FREQUENCY,1f),
        new EventUnit(eSoldierEventType.DIE,eWaitType.FREQUENCY,1f),
        new EventUnit(eSoldierEventType.SKILL,eWaitType.FREQUENCY,1f),

        new EventUnit(eSoldierEventType.SKILL_1,eWaitType.FREQUENCY,1f),
        new EventUnit(eSoldierEventType.FAINT,eWaitType.FREQUENCY,1f),
        new EventUnit(eSoldierEventType.SKILL_2,eWaitType.FREQUENCY,1f),

        new EventUnit(eSoldierEventType.IDLE_1,eWaitType.FREQUENCY,1f),
        new EventUnit(eSoldierEventType.IDLE_2,eWaitType.FREQUENCY,1f),
        new EventUnit(eSoldierEventType.IDLE_WEAK,eWaitType.FREQUENCY,1f),
        new EventUnit(eSoldierEventType.ON_ATTACK,eWaitType.FREQUENCY,1f),
    };
    /// <summary>
    /// Write-only; because the step is recomputed every frame, a new value also changes the speed
    /// of a walk already in progress.
    /// </summary>
    public float MoveTime
    {
        set
        {
            moveTime = value;
        }
    }


    /// <summary>
    /// Watches only six clip names, so any other clip, such as Run, counts as not playing both in
    /// Update's removal check and in the handlers' replay checks.
    /// </summary>
    private bool IsPlaying()
    {
        if (myAnimationController.IsPlaying("Idle")
            || myAnimationController.IsPlaying("Death")
            || myAnimationController.IsPlaying("Walk")
            || myAnimationController.IsPlaying("Skill")
            || myAnimationController.IsPlaying("Attack")
            || myAnimationController.IsPlaying("Skill1"))
        {
            return true;
        }

        return false;
    }

    public TYPE ControllerType
    {
        get
        {
            return m_type;
        }
        set
        {
            m_type = value;
        }
    }

    public bool IsTrainner
    {
        get { return isTrainner; }
        set
        {
            isTrainner = value;
        }
    }

    public bool IsTrainnerPart
    {
        get { return isTrainnerPart; }
        set
        {
            isTrainnerPart = value;
        }
    }

    public int nTargetID
    {
        get { return m_nTargetID; }
        set { m_nTargetID = value; }
    }

    /// <summary>
    /// ID for the saved attributes and the detail screen, distinct from soldierID, which the quest
    /// lists and the tutorial event use.
    /// </summary>
    public int UserSoldierID { get; set; }

    public int soldierID
    {
        get { return m_ID; }
        set { m_ID = value; }
    }
    public int SoldierIdx
    {
        get { return m_Index; }
        set { m_Index = value; }
    }


    public float height
    {
        get { if (m_Collider != null) { return m_Collider.height; } return 0; }
        set { if (m_Collider != null) { m_Collider.height = value; } }

    }
    public float radius
    {
        get { if (m_Collider != null) { return m_Collider.radius; } return 0; }
        set { if (m_Collider != null) { m_Collider.radius = value; } }
    }

    public Vector3 center
    {
        get { if (m_Collider != null) { return m_Collider.center; } return Vector3.zero; }
        set { if (m_Collider != null) { m_Collider.center = value; } }
    }
    public GameObject myBodyGameObject
    {
        get { return m_soldierBody; }
        set { m_soldierBody = value; }
    }

    // Use this for initialization
    void Awake()
    {
        // Runs before Start, so the collider exists before any size property is used; direction 1
        // aligns the capsule with the Y axis, and isTrigger stops it from giving a physical
        // collision response.
        m_Collider = gameObject.GetComponent<CapsuleCollider>();
        if (m_Collider == null)
        {
            m_Collider = gameObject.AddComponent<CapsuleCollider>();
        }
        m_Collider.direction = 1;
        m_Collider.isTrigger = true;
    }

    void Start()
    {
        // Every marker lookup (Pos_N and Pos_Home) goes through this tagged object, so the scene
        // must contain an object tagged Finish before Start or the moving handlers throw.
        terrain = GameObject.FindGameObjectWithTag("Finish");
        myTransform = gameObject.transform;

        // myAnimationController must be assigned before Start. Only Walk loops; the other clips
        // play once, which lets the handlers detect a finished play through IsPlaying.
        AnimationController clips = myAnimationController;
        clips.SetAnimPlayOption("Idle", 1, 1f, WrapMode.Once);
        clips.SetAnimPlayOption("Walk", 1, 1f, WrapMode.Loop);
        clips.SetAnimPlayOption("Attack", 2, 1.0f, WrapMode.Once);
        clips.SetAnimPlayOption("Death", 3, 1.0f, WrapMode.Once);
        clips.SetAnimPlayOption("Skill", 2, 1.0f, WrapMode.Once);
        clips.SetAnimPlayOption("Skill1", 2, 1.0f, WrapMode.Once);
        clips.SetAnimPlayOption("Skill2", 2, 1.0f, WrapMode.Once);

        // Builds the birth routine and makes its first unit current, so m_type and the trainer
        // flags must already be set when Start runs.
        PopMessage(new myMessage(eMessageType.BIRTH));

        AddUnlockModule();
    }

    // 演戏的新手引导可能会把训练营隐藏了
    void AddUnlockModule()
    {
        // Adds a new UnlockMoudleUnit, tagged with the barrack system and the training module,
        // every time Start runs.
        UnlockMoudleUnit unlockModuleUnit = transform.gameObject.AddComponent<UnlockMoudleUnit>();
        unlockModuleUnit.mSystemType = eGameSystemType.eGST_Barrack;
        unlockModuleUnit.mMoudleType = eGameMoudleType.eGMT_Trainning;
    }
        
    void Update()
    {
        if(m_isEventStart && m_curEventUnit != null)
        {
            //1 如果该animation已经到时间但是还在播放的话 推迟放弃该Animation 您跳回移动Moving事件
            if (m_curEventUnit.m_waitParam <= TMath.Epsilon && !IsPlaying())
            {
                // A unit is dropped only when its counter has run out and none of the watched
                // clips is playing, so the last play finishes before the next unit starts.
                if (m_eventQueue.Count > 0) m_eventQueue.RemoveAt(0);

                // Story NPCs never run dry: an empty queue gets a new ten-play sleeping unit from
                // template 10, so they idle indefinitely.
                if(m_eventQueue.Count == 0 && m_type == TYPE.STORY_NPC)
                {
                    m_eventQueue.Add(new EventUnit(m_arrEventUnits[10]));
                }

                m_curEventUnit = null;
                // EndEventUnit acts only on a non-empty queue, so when the routine runs out here
                // the soldier is left with no current unit and later frames skip the event logic.
                if (m_eventQueue.Count > 0)
                {
                    m_curEventUnit = m_eventQueue[0];
                }
                else
                {
                    EndEventUnit();
                }
            }
            // Runs in the same frame as a swap, so a unit that has just become current gets its
            // first tick at once.
            Update_frequency();
            
        }


        // 主UI界面未显示时,不出现Buff tip
        if(null != RootScript.Instance && null != RootScript.Instance.m_mainUI && RootScript.Instance.m_mainUI.active)
        {
            if(uiQuestMgr.Instance.ListCurQuestSoldierID.Contains(soldierID) && soldierID > 0)
            {//the soldier which have built for after click it to the upgrade ui
                // ListCurQuestSoldierID and ListCurQuesetTypeOnSoldier are read as parallel lists:
                // the loop gathers the quest type from every slot that holds this soldier's ID.
                List<eCompleteType> temp = new List<eCompleteType>();
                for(int i = 0;i < uiQuestMgr.Instance.ListCurQuestSoldierID.Count; i++)
                {
                    if(soldierID == uiQuestMgr.Instance.ListCurQuestSoldierID[i])
                    {
                        temp.Add(uiQuestMgr.Instance.ListCurQuesetTypeOnSoldier[i]);
                    }
                }
                
                eCompleteType type = eCompleteType.eSoldierLevel;
                // Level quests take priority: if any gathered type is eSoldierLevel the pop-up
                // shows levelling, and any other mix is shown as eSoldierSkillLevel_1.
                if(temp.Contains(eCompleteType.eSoldierLevel))type = eCompleteType.eSoldierLevel;else type = eCompleteType.eSoldierSkillLevel_1;
                // The pop-up is set up only when it is missing or its type has changed; otherwise
                // the frame ends here, so an existing pop-up is reused rather than rebuilt every
                // frame.
                if(type != cur_upgrade_type || null == child)
                {
                    if(null == child) child = GameObject.Instantiate(Resources.Load("MainuiSoldierPop")) as GameObject;
                    cur_upgrade_type = type;
                }else{
                    return;
                }
                

                if (child != null)
                {
                    UICamera main_camera = RootScript.Instance.m_mainCamera.GetComponent<UICamera>();
                    if (main_camera != null)
                    {
                        GameObject cam = main_camera.gameObject;
                        // The pop-up goes under the first UIAnchor below the UI camera if there is
                        // one, otherwise under the camera object itself. Its local transform is
                        // then reset so it takes the parent's placement.
                        UIAnchor anchor = cam.GetComponentInChildren<UIAnchor>();
                        if (anchor != null)
                        {
                            cam = anchor.gameObject;
                        }

                        Transform child_t = child.transform;
                        child_t.parent = cam.transform;//放到MainUI下面
                        child_t.localPosition = Vector3.zero;
                        child_t.localRotation = Quaternion.identity;
                        child_t.localScale = Vector3.one;
                        
                        MainUISoldierDynamicUI dynamic = child.GetComponent<MainUISoldierDynamicUI>();
                        if (dynamic != null)
                        {
                            if(type == eCompleteType.eSoldierLevel)
                            {
                                isShowHand = true;
                            }
                            dynamic.startSoldierPop(transform, type);
                        }
                    }
                    else
                    {
                        HLog.LogWarning("No camera found for layer cam");
                    }
                }
            }else if( !uiQuestMgr.Instance.ListCurQuestSoldierID.Contains(soldierID) && soldierID > 0){
                // Once this soldier has no quest entry left the pop-up is destroyed, and a later
                // quest creates a new one because the destroyed child then compares equal to null.
                GameObject.DestroyImmediate(child);
            }
        }


    }

    public GameObject ShadowObj
    {
        get
        {
            // Builds the shadow lazily, and only when none is stored and the soldier has no child
            // named shadow_plane; if such a child exists but was not made here, the getter keeps
            // returning null.
            if (m_ShadowObj == null && transform != null && Factory.FindChild(transform, "shadow_plane") == null)
            {
                // If the prefab is not cached yet, a download starts with priority 100 and this
                // call returns null. OnInitShadowEvent later creates and stores the shadow, so
                // callers must read the property again.
                if (!ResManager.Instance.HaveCachedObjectInMainAsset("shadow_plane"))
                {
                    List<string> lists = new List<string>();
                    lists.Add("shadow_plane");

                    HLoaderListenerUnit listenerUnit = new HLoaderListenerUnit("shadow_plane",OnInitShadowEvent,lists);
                    ResManager.Instance.ForceStartDownloadItemGroup(lists, 100);
                    ResManager.Instance.AddGroupItemsListeners(listenerUnit);
                }
                else
                {
                    GameObject tpl = ResManager.Instance.GetCachedGameObjectInMainAsset("shadow_plane");
                    GameObject temp = Instantiate(tpl) as GameObject;
                    temp.SetActiveRecursively(true);
                    if (temp != null)
                    {
                        temp.name = "shadow_plane";
                        temp.transform.parent = transform;
                        temp.transform.localPosition = new Vector3(0, 0.1f, 0);
                        m_ShadowObj = temp;
                    }
                }
            }

            return m_ShadowObj;
        }
    }

    /// <summary>
    /// Listener for the download started in ShadowObj. It ignores other loader events, and on
    /// completion it repeats the getter's cached-prefab branch, placing the shadow 0.1 above the
    /// soldier's local origin.
    /// </summary>
    void OnInitShadowEvent(eHloaderEvent eventType, params object[] param)
    {
        if (eventType == eHloaderEvent.eHLE_GroupDownloadComplete)
        {
            GameObject tpl = ResManager.Instance.GetCachedGameObjectInMainAsset("shadow_plane");
            GameObject temp = Instantiate(tpl) as GameObject;
            temp.SetActiveRecursively(true);
            if (temp != null)
            {
                temp.name = "shadow_plane";
                temp.transform.parent = transform;
                temp.transform.localPosition = new Vector3(0, 0.1f, 0);
                m_ShadowObj = temp;

                m_ShadowObj.active = true;
            }
        }
    }

    /// <summary>
    /// Every message, including CLICK_TO_TALK and unknown types, ends with StartEventUnit, so
    /// whatever is at the head of the queue becomes current. Messages that insert at 0 therefore
    /// interrupt the running unit, which later carries on from its remaining count.
    /// </summary>
    public void PopMessage(myMessage myMsg)
    {
        switch(myMsg.m_eType)
        {
            case eMessageType.BIRTH:
                birthInit();
                break;
            case eMessageType.CLICK_TO_ATTACK:
                clickToAttack();
                break;
            case eMessageType.CLICK_TO_TALK:
                break;
            case eMessageType.NOPARTNER:
                noPartner();
            break;
            case eMessageType.BACKHOME:
                backHome();
            break;
            case eMessageType.MOVE_TARGET:
            // Walks to the marker for the current m_nTargetID, so set nTargetID before sending
            // MOVE_TARGET.
            m_eventQueue.Insert(0, new EventUnit(m_arrEventUnits[0]));
            break;
            case eMessageType.PLAY_ANIMATION:
            AddNewAction(myMsg.m_clip_enum);
            break;
            default:
            HLog.LogWarning("SoldierTalkController PopMessage, no match message type for " + myMsg.m_eType);
            break;
        }
        StartEventUnit();
    }
    /// <summary>
    /// Maps each fixed clip to its one-play template (20-28) and puts it at the head. PlayAnimation
    /// counts the single play at the start, so Update drops the unit as soon as the watched clips
    /// stop.
    /// </summary>
    void AddNewAction(eFixedAnimName clip_enum)
    {
        switch(clip_enum)
        {
            case eFixedAnimName.eDie:
            m_eventQueue.Insert(0, new EventUnit(m_arrEventUnits[20]));
            break;

            case eFixedAnimName.eSkill:
            m_eventQueue.Insert(0, new EventUnit(m_arrEventUnits[21]));
            break;

            case eFixedAnimName.eSkill_1:
            m_eventQueue.Insert(0, new EventUnit(m_arrEventUnits[22]));
            break;

            case eFixedAnimName.eFaint:
            m_eventQueue.Insert(0, new EventUnit(m_arrEventUnits[23]));
            break;

            case eFixedAnimName.eSkill_2:
            m_eventQueue.Insert(0, new EventUnit(m_arrEventUnits[24]));
            break;

            case eFixedAnimName.eIdle_1:
            m_eventQueue.Insert(0, new EventUnit(m_arrEventUnits[25]));
            break;

            case eFixedAnimName.eIdle_2:
            m_eventQueue.Insert(0, new EventUnit(m_arrEventUnits[26]));
            break;

            case eFixedAnimName.eIdle_weak:
            m_eventQueue.Insert(0, new EventUnit(m_arrEventUnits[27]));
            break;

            case eFixedAnimName.eOn_ttack:
            m_eventQueue.Insert(0, new EventUnit(m_arrEventUnits[28]));
            break;

            default:
            HLog.LogWarning("SoldierTalkController AddNewAction, no match eFixedAnimName for " + clip_enum);
            break;

        }
    }
    /// <summary>
    /// Unity's Random.Range with int arguments excludes the upper bound, so Range(50, 90) gives 50
    /// to 89, and Range(0, 10) &lt; 1 is a one-in-ten chance.
    /// </summary>
    private void birthInit()
    {
        switch(m_type)
        {           
            case TYPE.MY_SOLDIER:
                m_eventQueue.Add(new EventUnit(m_arrEventUnits[0])); //1 回到训练区域
                if(isTrainner == false)
                {
                    // Non-trainer: 50-89 blocks. Each block is either, one time in ten, five
                    // single Idle plays, or 50-89 repetitions of one attack and two Idle plays. A
                    // block of 50 repetitions adds 150 units, so the routine holds at least 250
                    // units.
                    for (int j = UnityEngine.Random.Range(50, 90), j2 = 0; j2 < j; j2 = j2 + 1)
                    {
                        int i = UnityEngine.Random.Range(50, 90);
                        bool temp_idle = (UnityEngine.Random.Range(0, 10) < 1.0) ? true : false;
                        if(temp_idle)i = 5;
                        for (int i2 = i; i2 > 0; i2--)
                        {
                            if(temp_idle)
                                m_eventQueue.Add(new EventUnit(m_arrEventUnits[9]));
                            else{
                                m_eventQueue.Add(new EventUnit(m_arrEventUnits[3]));
                                m_eventQueue.Add(new EventUnit(m_arrEventUnits[9]));
                                m_eventQueue.Add(new EventUnit(m_arrEventUnits[9]));
                            }
                        }
                    }
                }
                else{
                    // Trainer: 3-5 blocks, each with even odds of being ten Idle plays or 3-5
                    // repetitions of one attack and three Idle plays; for example, three attack
                    // blocks of 3 give 36 units. The MOVINGHOME unit appended after them walks the
                    // trainer home, where MovingHomeTest destroys it.
                    for (int j = UnityEngine.Random.Range(3, 6), j2 = 0; j2 < j; j2 = j2 + 1)
                    {
                        int i = UnityEngine.Random.Range(3, 6);
                        bool temp_idle = (UnityEngine.Random.Range(0, 10) < 5.0) ? true : false;
                        if(temp_idle)i = 10;
                        for (int i2 = i; i2 > 0; i2--)
                        {
                            if(temp_idle)
                                m_eventQueue.Add(new EventUnit(m_arrEventUnits[9]));
                            else{
                                m_eventQueue.Add(new EventUnit(m_arrEventUnits[3]));
                                m_eventQueue.Add(new EventUnit(m_arrEventUnits[9]));
                                m_eventQueue.Add(new EventUnit(m_arrEventUnits[9]));
                                m_eventQueue.Add(new EventUnit(m_arrEventUnits[9]));
                            }
                        }
                    }
                    m_eventQueue.Add(new EventUnit(m_arrEventUnits[16]));

                    // Only trainner can be exchanged
                    m_isCanExchange = true;
                }
                break;

            case TYPE.THEIR_SOLDIER:
                // Opposing soldiers first snap straight to their marker through TRAINNINTSOON
                // instead of walking. They then run 10-49 blocks, each either five Idle plays or
                // 10-19 repetitions of one attack and two Idle plays.
                m_eventQueue.Add(new EventUnit(m_arrEventUnits[19]));
              for (int j = UnityEngine.Random.Range(10, 50), j2 = 0; j2 < j; j2 = j2 + 1)
                {
                    int i = UnityEngine.Random.Range(10, 20);
                    bool temp_idle = (UnityEngine.Random.Range(0, 10) < 1.0) ? true : false;
                    if(temp_idle)i = 5;
                    for (int i2 = i; i2 > 0; i2--)
                    {
                        if(temp_idle)
                            m_eventQueue.Add(new EventUnit(m_arrEventUnits[9]));
                        else{
                            m_eventQueue.Add(new EventUnit(m_arrEventUnits[3]));
                            m_eventQueue.Add(new EventUnit(m_arrEventUnits[9]));
                            m_eventQueue.Add(new EventUnit(m_arrEventUnits[9]));
                        }
                    }
                }
                break;

            case TYPE.STORY_NPC:
            // A single ten-play idle; Update appends another each time the queue runs out.
            m_eventQueue.Add(new EventUnit(m_arrEventUnits[10]));
            break;

            default:
            HLog.LogWarning("------------ SoldierTalkController birth, no match type for " + m_type);
            break;
        }

    }
    /// <summary>
    /// Only trainers react. The inserted 20-play attack unit becomes current through PopMessage,
    /// and the interrupted unit resumes after it.
    /// </summary>
    private void clickToAttack()
    {
        if(isTrainner)
        {
            m_eventQueue.Insert(0,new EventUnit(m_arrEventUnits[4]));
        }
    }
	/// <summary>
	/// Empties the queue for trainer partners but leaves m_curEventUnit running. When that unit
	/// finishes, Update finds nothing to remove or start, so a non-story soldier stops with no
	/// further units.
	/// </summary>
	private void noPartner()
	{
	    if(isTrainnerPart)
        {
            m_isEventStart = false;
            m_eventQueue.Clear();
            m_isEventStart = true;
        }
	}
	/// <summary>
	/// Abandons the whole routine: the clip stops, the queue is replaced by one MOVINGHOME unit
	/// that becomes current at once, and the soldier walks home and is destroyed on arrival.
	/// m_parent must be set, because MovingHomeTest reparents to m_parent.parent.
	/// </summary>
	private void backHome()
	{
        m_isEventStart = false;
        myAnimationController.Stop();
        m_curEventUnit = null;
        m_eventQueue.Clear();
        m_eventQueue.Add(new EventUnit(m_arrEventUnits[16]));
        m_curEventUnit = m_eventQueue[0];
        m_isEventStart = true;
    }
	/// <summary>
	/// With an empty queue the current unit is left untouched.
	/// </summary>
	private void StartEventUnit()
	{
		if(m_eventQueue.Count > 0)
		{
			m_isEventStart = false;
			m_curEventUnit = m_eventQueue[0];
			m_isEventStart = true;
		}
	}
	/// <summary>
	/// Destroys the soldier only when the queue still holds units; Unity applies Destroy after the
	/// current frame's updates.
	/// </summary>
	private void EndEventUnit()
	{
		if(m_eventQueue.Count > 0)
		{
			m_isEventStart = false;
			m_curEventUnit = null;
			m_eventQueue.Clear();
			Destroy(gameObject);
		}
	}
    //加入回家移动事件
    private void addEventUnit(EventUnit unit)
    {
        // Keeps at most two units. With zero or one it appends, with two it replaces the second,
        // and with more it adds nothing; in every case the head is made current again.
        if (unit != null)
        {
            if (m_eventQueue.Count <= 1)
            {
                m_eventQueue.Add(unit);
            }
            else if (m_eventQueue.Count == 2)
            {
                m_eventQueue.RemoveAt(1);
                m_eventQueue.Add(unit);
            }
            StartEventUnit();
        }
    }

    //强制移动到一个区域
    private void forceAddEventUnit(EventUnit unit)
    {
        // Overwrites the head in place, so the queue must already hold a unit; on an empty list
        // the index assignment throws ArgumentOutOfRangeException.
        if (unit != null)
        {
            m_isEventStart = false;
            m_curEventUnit = unit;
            m_eventQueue[0] = unit;
            StartEventUnit();
        }
    }
	/// <summary>
	/// Decrements only when the requested kind matches the unit's own wait type: TIME units lose
	/// TTime.DeltaTime and FREQUENCY units lose 1. Update_frequency passes TIME every frame, and
	/// the handlers pass FREQUENCY once per play or arrival, so a TIME 20 unit lasts about 20
	/// seconds while a FREQUENCY 20 unit lasts 20 plays.
	/// </summary>
	public void UpdateLife(eWaitType type)
	{
		
		if(m_curEventUnit != null)
		{
            if (type == eWaitType.TIME)
            {
                if (m_curEventUnit.m_waitType == eWaitType.TIME)
                {
                    m_curEventUnit.m_waitParam -= TTime.DeltaTime;
                }
            }
            else if (type == eWaitType.FREQUENCY)
            {
                if (m_curEventUnit.m_waitType == eWaitType.FREQUENCY)
                {
                    m_curEventUnit.m_waitParam--;
                }
            }
		}
	}
    private void Update_frequency()
    {
        if (m_curEventUnit != null)
        {
            UpdateLife(eWaitType.TIME);

            // The ROTATING and TALKING handlers do nothing, so a FREQUENCY unit of those types
            // never counts down.
            switch (m_curEventUnit.m_eventType)
            {
                case eSoldierEventType.MOVINGHOME:
                    MovingHomeTest();
                    break;
                case eSoldierEventType.MOVINGPOS:
                    MovingTrainningTest();
                    break;
                case eSoldierEventType.ROTATING:
                    RotateTest();
                    break;
                case eSoldierEventType.SLEEPING:
                    SleepingTest();
                    break;
                case eSoldierEventType.TALKING:
                    TalkTest();
                    break;                
                case eSoldierEventType.TRAINNING:
                    AttackTest();
                    break;
                case eSoldierEventType.TRAINNINTSOON:
                    TrainningSoon();
                    break;
                case eSoldierEventType.DIE:
                    PlayAnimation(eFixedAnimName.eDie);
                    break;
                case eSoldierEventType.SKILL:
                    PlayAnimation(eFixedAnimName.eSkill);
                    break;
                case eSoldierEventType.SKILL_1:
                    PlayAnimation(eFixedAnimName.eSkill_1);
                    break;
                case eSoldierEventType.FAINT:
                    PlayAnimation(eFixedAnimName.eFaint);
                    break;
                case eSoldierEventType.SKILL_2:
                    PlayAnimation(eFixedAnimName.eSkill_2);
                    break;
                case eSoldierEventType.IDLE_1:
                    PlayAnimation(eFixedAnimName.eIdle_1);
                    break;
                case eSoldierEventType.IDLE_2:
                    PlayAnimation(eFixedAnimName.eIdle_2);
                    break;
                case eSoldierEventType.IDLE_WEAK:
                    PlayAnimation(eFixedAnimName.eIdle_weak);
                    break;
                case eSoldierEventType.ON_ATTACK:
                    PlayAnimation(eFixedAnimName.eOn_ttack);
                    break;
                default:
                HLog.LogWarning("SoldierTalkController update frequency, no match SoldierEventType for " + m_curEventUnit.m_eventType);
                break;
            }
        }
    }
    /// <summary>
    /// Uses Run not playing as its first-frame test. It then starts Run, aims at Pos_Home, moves
    /// from the training marker up to that marker's parent and records dis; later frames step along
    /// dis at moveTime units per second.
    /// </summary>
    private void MovingHomeTest()
    {
        if(!myAnimationController.IsPlaying("Run"))
        {
            myAnimationController.Play("Run");

			m_moveTarget = terrain.transform.FindChild("Pos_Home");
            HLog.Log("???????????????????????????????? moveHome");
			//修改士兵走回家的行为
			myTransform.parent = m_parent.parent;
            gameObject.transform.LookAt(m_moveTarget);
            dis = m_moveTarget.position - myTransform.position;
            disX = m_moveTarget.position.x - m_parent.position.x;
            disZ = m_moveTarget.position.z - m_parent.position.z;
            speedX = disX / moveTime;
            speedZ = disZ / moveTime;
        }
        else
        {
			Vector3 nextPos = (Vector3.Normalize(dis) * moveTime * TTime.DeltaTime) + myTransform.position;
            // Arrival is when the next step would reach or pass the marker on the X or Z axis. The
            // soldier is then destroyed at the end of the frame and the tent animation plays.
            if (IsAchiveTarget(m_moveTarget, gameObject.transform,nextPos))
            {
                
                UpdateLife(eWaitType.FREQUENCY);
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localEulerAngles = Vector3.zero;
                myAnimationController.Stop("Run");

                // MainUIScreen.Instance.m_3d_tent must exist; only a missing Animation component
                // on it is tolerated.
                Animation anim = MainUIScreen.Instance.m_3d_tent.GetComponent<Animation>();
                if(null != anim)
                {
                    HLog.Log(">>>>>palayy !!!zjm_zhangpeng_Ani");
                    anim.Play("zjm_zhangpeng_Ani");
                }
				
                Destroy(gameObject);

                int modelId = 0;
                SoldierBaseAttributeTemplate soldier = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(m_ID);
                if (soldier != null)
                {
                    modelId = soldier.id_3d_model;
                }

            }
            else
            {
                transform.position = nextPos;
            }
        }
    }

    /// <summary>
    /// Teleports instead of walking: one call counts down, reparents to the Pos_ marker and zeroes
    /// the local offset and rotation. With the clip stopped, a FREQUENCY 1 unit ends on the next
    /// frame.
    /// </summary>
    private void TrainningSoon()
    {
        UpdateLife(eWaitType.FREQUENCY);

        m_moveTarget = terrain.transform.FindChild("Pos_" + m_nTargetID);	
		myTransform.parent = m_moveTarget;
        myTransform.localPosition = Vector3.zero;
        myTransform.localEulerAngles = Vector3.zero;
		myAnimationController.Stop();
    }

    /// <summary>
    /// Uses Run not playing as its first-frame test. It then restarts Run, picks the Pos_ marker
    /// for m_nTargetID, remembers it in m_parent for a later trip home, faces it and fixes the
    /// direction in dis, so a marker that moves mid-walk is not followed.
    /// </summary>
    private void MovingTrainningTest()
    {
        string str = "Run";
        
        if (!myAnimationController.IsPlaying(str))
        {
			myAnimationController.Stop();
            myAnimationController.Play(str);
            
            m_moveTarget = terrain.transform.FindChild("Pos_" + m_nTargetID);
            m_parent = m_moveTarget;
			gameObject.transform.LookAt(m_moveTarget);
            dis = m_moveTarget.position - myTransform.position;
            HLog.Log("my locol = " + myTransform.localPosition + "  myp = " + myTransform.position + "   tar local = " + m_moveTarget.localPosition + "  tarP = " + m_moveTarget.position);
            disX = m_moveTarget.position.x - myTransform.position.x;
            disZ = m_moveTarget.position.z - myTransform.position.z;
            if (speedX == 0 && speedZ == 0)
            {
                speedX = disX / moveTime;
                speedZ = disZ / moveTime;
            }
        }
        else
        {
			// Example: dis (3,0,4) normalises to (0.6,0,0.8); with moveTime 2 and a 0.5 s frame,
			// the step is (0.6,0,0.8).
			Vector3 nextPos = (Vector3.Normalize(dis) * moveTime * TTime.DeltaTime) + myTransform.position;
			
            // On arrival the soldier becomes a child of the marker at zero local offset, and story
            // NPCs keep their facing and report ARRIVE_DESTINATION instead. Stopping the clip lets
            // the next frame's removal check pass.
            if (IsAchiveTarget(m_moveTarget, gameObject.transform, nextPos))
            {
                UpdateLife(eWaitType.FREQUENCY);
                myTransform.parent = m_moveTarget;
                myTransform.localPosition = Vector3.zero;
                if(m_type != TYPE.STORY_NPC)
                {
                    myTransform.localEulerAngles = Vector3.zero;
                }
                else
                {
                        
                    GameActionMgr.Instance.PostTotemAction(eCompleteType.ARRIVE_DESTINATION, 0);
                }
                myAnimationController.Stop();
            }
            else
            {
				transform.position = nextPos;
                
            }
        }
    }
    
    /// <summary>
    /// The enum value indexes DollData.FixedAnimNameStrings; a value outside it is logged and
    /// skipped, leaving the count unchanged. Otherwise the first call starts the clip and counts
    /// one play, and later calls count and restart only when no watched clip is playing.
    /// </summary>
    private void PlayAnimation(eFixedAnimName clip_index)
    {        
        int index = (int)clip_index;
        if (index < 0 || index >= DollData.FixedAnimNameStrings.Length)
        {
            HLog.LogWarning("SoldierTalkController PlayAnimation, clip index is out of range " + index);
            return;
        }
        string str = DollData.FixedAnimNameStrings[index];
        
        if (!m_curEventUnit.m_isEventUnitStart)
        {
            m_curEventUnit.m_isEventUnitStart = true;
            myAnimationController.CrossFade(str);
            UpdateLife(eWaitType.FREQUENCY);
        }
        else if(!IsPlaying() && m_curEventUnit != null)
        {
            UpdateLife(eWaitType.FREQUENCY);
            myAnimationController.CrossFade(str);
        }
    }

    /// <summary>
    /// Example: a FREQUENCY 10 unit drops to 9 with the first Idle and loses one with each later
    /// Idle, reaching 0 with the tenth. Update drops it once that tenth play ends, because Idle is
    /// a watched clip.
    /// </summary>
    private void SleepingTest()
    {
        if (!m_curEventUnit.m_isEventUnitStart)
        {
            m_curEventUnit.m_isEventUnitStart = true;
            myAnimationController.CrossFade("Idle");
            UpdateLife(eWaitType.FREQUENCY);
        }
        else if(!IsPlaying() && m_curEventUnit != null)
        {
            UpdateLife(eWaitType.FREQUENCY);
            myAnimationController.CrossFade("Idle");
        }
    }
    private void RotateTest()
    {
    }
    private void TalkTest()
    {
    }
    /// <summary>
    /// Prefers Attack, then Skill1, then Skill. A model with none of these still counts plays, and
    /// with no watched clip playing the count drops by one every frame.
    /// </summary>
    private void AttackTest()
    {
        if (!m_curEventUnit.m_isEventUnitStart)
        {
            m_curEventUnit.m_isEventUnitStart = true;
            if (myAnimationController.HasAnim("Attack"))
            {
                myAnimationController.CrossFade("Attack");
            }
            else if (myAnimationController.HasAnim("Skill1"))
            {
                myAnimationController.CrossFade("Skill1");
            }
            else if (myAnimationController.HasAnim("Skill"))
            {
                myAnimationController.CrossFade("Skill");
            }

            UpdateLife(eWaitType.FREQUENCY);
        }
        else if(!IsPlaying())
        {
            UpdateLife(eWaitType.FREQUENCY);
            HLog.Log(" updateLife " + m_curEventUnit.m_waitParam);

            if (myAnimationController.HasAnim("Attack"))
            {
                myAnimationController.CrossFade("Attack");
            }
            else if (myAnimationController.HasAnim("Skill1"))
            {
                myAnimationController.CrossFade("Skill1");
            }
            else if (myAnimationController.HasAnim("Skill"))
            {
                myAnimationController.CrossFade("Skill");
            }
        }
    }
    
    /// <summary>
    /// Tests each axis separately: the result is true when the target's X lies between the current
    /// and next X, or its Z lies between the current and next Z, bounds included. A target sharing
    /// the current X therefore counts as reached at once: current (0,0,0), next (0,0,1) and target
    /// (0,0,5) give true.
    /// </summary>
    private bool IsAchiveTarget(Transform tran1, Transform tran2,Vector3 nextPos)
    {
        if (tran1 != null && tran2 != null)
        {
            if (
                (tran1.position.x >= tran2.position.x && tran1.position.x <= nextPos.x)
                || (tran1.position.x <= tran2.position.x && tran1.position.x >= nextPos.x)
                || (tran1.position.z >= tran2.position.z && tran1.position.z <= nextPos.z)
                || (tran1.position.z <= tran2.position.z && tran1.position.z >= nextPos.z))
                return true;
            else
                return false;
        }
		else
		   return false;
       
    }
    /// <summary>
    /// Not assigned in this class; it must be set before Start, which configures clips through it.
    /// </summary>
    public AnimationController myAnimationController
    {
        get
        {            
             return m_ComonentAnimation;            
        }
        set
        {
            m_ComonentAnimation = value;
        }
    }

    /// <summary>
    /// Non-story soldiers are interrupted: the running unit's started flag is reset so it replays
    /// its opening clip when it resumes, and a three-play unit goes on top (Idle for non-trainers,
    /// attack for trainers). The interrupted unit keeps its remaining count.
    /// </summary>
    void OnClick()
    {
        if (m_type == TYPE.STORY_NPC)
        {
            // story NPCs keep their own action queue
        }
        else if (!IsTrainner)
        {//sleeping        
            if (m_curEventUnit != null)
            {
                m_curEventUnit.m_isEventUnitStart = false;
                m_curEventUnit = null;
            }
            myAnimationController.Stop();
            
            m_isEventStart = false;
            m_eventQueue.Insert(0, new EventUnit(eSoldierEventType.SLEEPING, eWaitType.FREQUENCY, 3f));
            m_curEventUnit = m_eventQueue[0];
            m_isEventStart = true;
        }
        else
        {//attacking 
            if (m_curEventUnit != null)
            {
                m_curEventUnit.m_isEventUnitStart = false;
                m_curEventUnit = null;
            }
            myAnimationController.Stop();
            
            m_isEventStart = false;
            m_eventQueue.Insert(0, new EventUnit(eSoldierEventType.TRAINNING, eWaitType.FREQUENCY, 3f));
            m_curEventUnit = m_eventQueue[0];
            m_isEventStart = true;
        }


        if (soldierID > 0 && m_type != TYPE.STORY_NPC)
        {
            SoldierAttribute soldierAttri = DataSaver.GetSoldierAttribute(UserSoldierID);
            if(soldierAttri != null)
            {
                if(null != RootScript.Instance)
                {
                    if(null != RootScript.Instance.m_mainUI)
                    {
                        PostMessage(new TutorialSoldierTalkEvent(soldierID, RootScript.Instance.m_mainUI.transform));

                        PlayUISoundClickSoldierHead();

                        RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.MAINUI_SCREEN;
                        RootScript.Instance.ShowSoldierDetailInfo(UserSoldierID,TAG_TYPE.UPGRADE);
                    }
                }
            }
        }

        // isShowHand was set by Update when the level-up pop-up started, so a click completes that
        // tutorial step once.
        if(isShowHand)
        {
            CommonTutorialMgr.instance.EndATutorial(eCommonTutorialType.eClickSoldierUpdate,false);
            isShowHand = false;
        }
    }

    void OnDestroy()
    {
    }

    void PlayUISoundClickSoldierHead()
    {
        // GameObject.Find returns null when nothing matches, and GetComponent on that null throws,
        // so AudioClipUIRes/Click_Soldier_Head must exist.
        TotemUISound sound = GameObject.Find("AudioClipUIRes/Click_Soldier_Head").GetComponent<TotemUISound>();
        if(null != sound)
        {
            sound.PlaySound();
        }
    }
}
