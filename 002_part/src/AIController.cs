using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class AIController : LordarixBehaviour
{
    /// <summary>
    /// Event-driven state machine built in InitStateMachine. Every handler here reports its outcome
    /// by pushing SEvents into it, and OnDestroy tears it down and sets it to null.
    /// </summary>
    public StateMachine m_aiStateMachine;
    /// <summary>
    /// Built and started in InitStateMachine. It receives the clmKill, clmNoNearestKill and
    /// clmNoNearestHQKill messages, and it supplies MeetEnemyStopDistance and the count of runnable
    /// CeLue entries that decide between chasing and attacking.
    /// </summary>
    public CeLueMachine m_CeLueMachine;
    /// <summary>
    /// Side index. The opposing party is derived as 1 when this is 0 and as 0 for any other value,
    /// and MoveToEnemyHeadquarter uses it as the sign of the x direction.
    /// </summary>
    public int m_iParty;

    /// <summary>
    /// Set by AI_Exit and cleared by ResetAll. While it is set, TFixedUpdate stops advancing the
    /// machines and both Refresh* callbacks return at once.
    /// </summary>
    private bool m_isDispose;
    private bool m_isJiaSi;
    private bool m_isJitui;
    private bool m_isBingdong;
    /// <summary>
    /// Stack counters behind HunMi and HuangLuan, so overlapping effects add up instead of
    /// overwriting each other.
    /// </summary>
    private int m_iFaint;
    private int m_iHuangLuan;
    private SeekPathController m_ComonentSeekPath;
    private SoldierController m_ComonentSoldier;
    private EyeController m_ComonentEye;
    private AttackController m_ComonentAttack;
    private AnimationController m_ComonentAnimation;
    /// <summary>
    /// When true, TFixedUpdate returns before the base update and before either machine runs.
    /// </summary>
    private bool m_lockUpdate = false;
    /// <summary>
    /// Read by AI_MoveToHeaderquarter and MoveToEnemy. When false, those paths never start a
    /// search, and MoveToEnemy then returns null, which its callers treat like a dead target.
    /// </summary>
    private bool m_canMoveToHQ = true;
    private bool m_canMoveToSoldier = true;

    public GamePlayMode GamePlayMode { get { return m_GamePlayMode; } set { m_GamePlayMode = value; } }
    public bool canMoveToSoldier { get { return m_canMoveToSoldier; } set { m_canMoveToSoldier = value; } }
    public bool canMoveToHQ { get { return m_canMoveToHQ; } set { m_canMoveToHQ = value; } }
    public bool AchieveHQ { get; set; }
    /// <summary>
    /// Multiplier applied to the global fixed step before that step is handed to both machines.
    /// </summary>
    private float m_fThinkBeilv = 1f;
    public float ThinkBeilv { get { return m_fThinkBeilv; } set { m_fThinkBeilv = value; } }
    public AttackController myAttackController { get { return m_ComonentAttack; } set { m_ComonentAttack = value; } }
    public SeekPathController mySeekPathController { get { return m_ComonentSeekPath; } set { m_ComonentSeekPath = value; } }
    public SoldierController mySoldierController { get { return m_ComonentSoldier; } set { m_ComonentSoldier = value; } }
    public EyeController myEyeController { get { return m_ComonentEye; } set { m_ComonentEye = value; } }
    public AnimationController myAnimationController { get { return m_ComonentAnimation; } set { m_ComonentAnimation = value; } }
    public bool LockUpdate { get { return m_lockUpdate; } set { m_lockUpdate = value; } }
    public float FightingTime { get; set; }
    /// <summary>
    /// Three of the six mode tests in AI_MoveToTarget and MoveToTarget read this field, and the
    /// other three read GameController.Instance.gamePlayMode. It stays eGPM_Unknown until it is set
    /// through GamePlayMode.
    /// </summary>
    private GamePlayMode m_GamePlayMode = GamePlayMode.eGPM_Unknown;
    /// <summary>
    /// Each set to true adds one to m_iFaint and each set to false removes one, and the getter
    /// reads true while the count is above zero. Example: two true sets and then one false leave 1,
    /// which still reads true. Extra false sets drive the count negative, and as many true sets are
    /// then needed before it reads true again.
    /// </summary>
    public bool HunMi
    {
        get { return m_iFaint > 0; }
        set
        {
            if (value)
                m_iFaint++;
            else
                m_iFaint--;
        }
    }
    /// <summary>
    /// Counts the same way as HunMi and also drives CeLueMachine.IsOnlyCastNormalJn: any increment
    /// that leaves the count positive sets it, and a decrement that brings the count to zero or
    /// below clears it. Example: counts going 0→1→2→1 keep it set, and the next decrement to 0
    /// clears it.
    /// </summary>
    public bool HuangLuan {
        get
        {
            return m_iHuangLuan > 0;
        }
        set
        {
            if(value)
            {
                m_iHuangLuan++;
                if (HuangLuan && m_CeLueMachine != null)
                    m_CeLueMachine.IsOnlyCastNormalJn = true;
            }
            else
            {
                m_iHuangLuan--;
                if (!HuangLuan && m_CeLueMachine != null )
                    m_CeLueMachine.IsOnlyCastNormalJn = false;
            }
        }
    }
    public bool Jitui {
        get { return m_isJitui; }
        set { m_isJitui = value; }
    }
    public bool JiaSi {
        get { return m_isJiaSi; }
        set { m_isJiaSi = value; }
    }
    public bool Bingdong
    {
        get { return m_isBingdong; }
        set { m_isBingdong = value; }
    }
    /// <summary>
    /// Resets FightingTime and starts the self-repeating AStarRecover loop that re-enables A*
    /// searching.
    /// </summary>
    public override void TStart()
    {
        FightingTime = 0;
        myStartCoroutine(AStarRecover(5));
    }

    /// <summary>
    /// This can run more than once, because AI_Exit and KillSelf both call it. Each machine is
    /// checked for null and then set to null, so a second pass does not tear it down again. A
    /// pending KillSelf is stopped through its stored ID, and then every coroutine on this
    /// behaviour is stopped.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        if (m_CeLueMachine != null)
        {
            m_CeLueMachine.OnDestroy();
            m_CeLueMachine = null;
        }
        if (m_aiStateMachine != null)
        {
            m_aiStateMachine.OnDestroy();
            m_aiStateMachine = null;
        }
        if (m_destroyCorutinID > 0)
        {
            myStopCoroutine(m_destroyCorutinID);
        }
        StopAllCoroutines();
    }
    /// <summary>
    /// Advances the AI only when the base gate allows it, LockUpdate is off, and the unit is
    /// neither disposed nor under a blocking status. fdelta goes only to the base update. The
    /// machines run interleaved: CeLue update, state update, CeLue late update, then state late
    /// update. Each late pass therefore runs after both main updates of this tick.
    /// </summary>
    public override void TFixedUpdate(float fdelta)
    {
        if (!TryFixedUpdate())
        {
            return;
        }

        if(m_lockUpdate)
        {
            return;
        }

        base.TFixedUpdate(fdelta);
        // A missing soldier controller also blocks both machines.
        if (m_isDispose == false && HunMi == false && mySoldierController != null && mySoldierController.MaBi == false && !m_isJiaSi && !m_isJitui && !m_isBingdong)
        {
            // Example: with UerFixedDeltaTime 0.02 and ThinkBeilv 0.5, both machines advance by
            // 0.01 this tick; with ThinkBeilv 2 they advance by 0.04.
            double newdelta = GlobalDef.UerFixedDeltaTime * m_fThinkBeilv;
            if (m_CeLueMachine != null)
            {
                TotemTools.ProfilerBeginSample("m_CeLueMachine.FixedUpdate()");
                m_CeLueMachine.FixedUpdate((float)newdelta); TotemTools.ProfilerEndSample();
            }
            if (m_aiStateMachine != null)
            {
                TotemTools.ProfilerBeginSample("m_aiStateMachine.FixedUpdate()");
                m_aiStateMachine.FixedUpdate(newdelta); TotemTools.ProfilerEndSample();
            }
            if (m_CeLueMachine != null)
            {
                TotemTools.ProfilerBeginSample("m_CeLueMachine.FixedLateUpdate((float)delta)");
                m_CeLueMachine.FixedLateUpdate((float)newdelta); TotemTools.ProfilerEndSample();
            }
            if (m_aiStateMachine != null)
            {
                TotemTools.ProfilerBeginSample("m_aiStateMachine.FixedLateUpdate(delta)");
                m_aiStateMachine.FixedLateUpdate(newdelta); TotemTools.ProfilerEndSample();
            }
        }
    }

    /// <summary>
    /// Builds both machines from the first entry of GameConf.Instance.AiConfigs only and writes
    /// iAIConfID[0] into that entry's iCeLueID; later elements of iAIConfID are not read. With an
    /// empty config array nothing is built.
    /// </summary>
    public void InitStateMachine(int[] iAIConfID)
    {
        
        AiConfig[] aiconfigs = GameConf.Instance.AiConfigs;
        if (aiconfigs.Length > 0)
        {
            AiConfig aiconfig = aiconfigs[0];
            aiconfig.iCeLueID = iAIConfID[0];
            StateUnit DefaultUnit = null;
            m_aiStateMachine = new StateMachine();
            // Only the SoldierStateUnits name is handled. Any other name leaves the machine with
            // no state units and DefaultUnit null, so Start is skipped below.
            switch (aiconfig.strStateMachine)
            {
                case "SoldierStateUnits":
                    {
                        StateUnit[] StateUnitInfos = GameConf.Instance.SoldierStateUnits;
                        DefaultUnit = StateUnitInfos[0];
                        foreach (StateUnit su in StateUnitInfos)
                        {
                            // Each configured unit is wrapped in a new StateUnit bound to this
                            // machine, and the first configured unit becomes the start state.
                            m_aiStateMachine.addStateUnit(new StateUnit(su, m_aiStateMachine));
                        }
                    }
                    break;
            }

            // Only the SoldierTransitions name assigns transitions; the array from GameConf is
            // assigned by reference.
            switch (aiconfig.strTransition)
            {
                case "SoldierTransitions":
                    {
                        Transition[] transitions = GameConf.Instance.SoldierTransitions;
                        m_aiStateMachine.StateTransition = transitions;
                    }
                    break;
            }
            if (DefaultUnit != null)
	        {
                  m_aiStateMachine.Start(DefaultUnit.m_strStateName, this);
	        }

            m_CeLueMachine = new CeLueMachine();
            ComplexAITemplate wComplexAITemplate = GameConf.Conf2Instance.getComplexAITemplateByID(aiconfig.iCeLueID);
            // If the template is missing, the error is logged and m_CeLueMachine stays constructed
            // but is not initialised or started.
            if (null == wComplexAITemplate)
            {
                HLog.LogError("complexAI==null " + aiconfig.iCeLueID);
                return;
            }
            // The factory call receives null for its last two arguments, and Init is given the
            // template that the factory returns, not the raw one.
            ComplexAITemplate mcat = CeLueMachine.ComplexAITemplateFctory(wComplexAITemplate, null, null);
            m_CeLueMachine.Init(mcat, this);
            m_CeLueMachine.Start();
        }
    }

    public void OnAIEvent(SEvent evt)
    {
        // Forwards an outside event straight into the state machine's queue.
        m_aiStateMachine.pushEvent(evt);
    }

    /// <summary>
    /// The idle and move handlers only clear isAttacking; they start no animation.
    /// </summary>
    public void AI_PlayIdleAnimation(object[] param)
    {
        mySoldierController.isAttacking = false;
    }

    public void AI_PlayMoveAnimation(object[] param)
    {
        mySoldierController.isAttacking = false;
    }

    /// <summary>
    /// Acts only on events whose ID is MoveToTarget. The search result picks the next event: null
    /// pushes AttackTargetDie, an empty list pushes AttackTarget for the same target and stops the
    /// eye's search, and a non-empty list pushes nothing.
    /// </summary>
    public void AI_MoveToTarget(object[] param)
    {
        SEvent evt = (SEvent)param[0];
        if (evt.ID == "MoveToTarget")
        {
            EVENT_MoveToTarget moveTargetEvent = (EVENT_MoveToTarget)evt;
            if (moveTargetEvent != null)
            {
                // A unit that is already moving keeps its current path, and no search runs on this
                // call.
                if (mySoldierController.Movement.isMoving)
                {
                    return;
                }
                if (moveTargetEvent.m_TargetType == TargetType.Headquarter)
                {
                    HeadquarterController statushqobj = (HeadquarterController)moveTargetEvent.target.GetComponent(typeof(HeadquarterController));
                    // A dead headquarter ends the move with AttackTargetDie before any search
                    // runs.
                    if(statushqobj.IsDie)
                    {
                        SEvent DieEvxt = new SEvent();
                        DieEvxt.ID = SEvent.AttackTargetDie;
                        m_aiStateMachine.pushEvent(DieEvxt);
                        return;
                    }
                    ArrayList searchResult = null;
                    // In the listed modes null is passed, so MoveToEnemyHeadquarter only searches
                    // a path to the entrance. Three of these tests read this unit's m_GamePlayMode
                    // and three read the global mode.
                    if (m_GamePlayMode != GamePlayMode.eGPM_MaoXianDao && m_GamePlayMode != GamePlayMode.eGPM_Snipe && m_GamePlayMode != GamePlayMode.eGPM_OfflineChallenge && GameController.Instance.gamePlayMode != GamePlayMode.eGPM_Qualifying && GameController.Instance.gamePlayMode != GamePlayMode.eGPM_FuBen && GameController.Instance.gamePlayMode != GamePlayMode.eGPM_WorldBoss)
                    {
                        // Searching pass to the enemy headquarter
                          searchResult = MoveToEnemyHeadquarter(moveTargetEvent.target);
                    }
                    else
                          searchResult = MoveToEnemyHeadquarter(null);

                    if (searchResult == null)
                    {
                        SEvent attackTargetDieEvt = new SEvent();
                        attackTargetDieEvt.ID = SEvent.AttackTargetDie;
                        m_aiStateMachine.pushEvent(attackTargetDieEvt);
                        return;
                    }

                    if (searchResult.Count == 0)
                    {
                        EVENT_AttackTarget evt1 = new EVENT_AttackTarget();
                        evt1.iTargetParty = moveTargetEvent.iTargetParty;
                        evt1.m_iTargetType = TargetType.Headquarter;
                        m_aiStateMachine.pushEvent(evt1);
                        if(myEyeController != null)
                            myEyeController.StopSearch();
                    }
                }
                else if (moveTargetEvent.target != null)
                {
                    // A target without a SoldierController counts as dead.
                    SoldierController targetsSoldierController = (SoldierController)moveTargetEvent.target.GetComponent(typeof(SoldierController));
                    if (targetsSoldierController == null || targetsSoldierController.IsDie == true)
                    {
                        SEvent attackTargetDieEvt = new SEvent();
                        attackTargetDieEvt.ID = SEvent.AttackTargetDie;
                        m_aiStateMachine.pushEvent(attackTargetDieEvt);
                        return;
                    }

                    ArrayList searchResult = MoveToEnemy(moveTargetEvent.target);

                    if (searchResult == null)
                    {
                        SEvent attackTargetDieEvt = new SEvent();
                        attackTargetDieEvt.ID = SEvent.AttackTargetDie;
                        m_aiStateMachine.pushEvent(attackTargetDieEvt);
                        return;
                    }

                    if (searchResult.Count == 0)
                    {
                        EVENT_AttackTarget evt1 = new EVENT_AttackTarget();
                        evt1.iTargetParty = moveTargetEvent.iTargetParty;
                        evt1.m_iTargetType = TargetType.Enemy;
                        evt1.target = moveTargetEvent.target;
                        m_aiStateMachine.pushEvent(evt1);
                        if (myEyeController != null)
                            myEyeController.StopSearch();
                    }
                }
                else
                {
                    SEvent attackTargetDieEvt = new SEvent();
                    attackTargetDieEvt.ID = SEvent.AttackTargetDie;
                    m_aiStateMachine.pushEvent(attackTargetDieEvt);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Drops the current lock and the attack flag, then pushes AttackTargetDie and sends clmKill so
    /// both machines learn that the target is gone.
    /// </summary>
    public void TaggetSoldierChange()
    {
        mySoldierController.isAttacking = false;
        myEyeController.CurrentLockEnemy = null;
        SEvent attackTargetDieEvt = new SEvent();
        attackTargetDieEvt.ID = SEvent.AttackTargetDie;
        m_aiStateMachine.pushEvent(attackTargetDieEvt);
        
        m_CeLueMachine.PushCeLueMessage(new CeLueMessage(CeLueMessageType.clmKill));
    }

    /// <summary>
    /// Retargets a MoveToTarget event to the eye's nearest enemy. On the way to a headquarter, any
    /// visible enemy takes over. While chasing a soldier, only a different nearest enemy takes
    /// over. The path is cleared afterwards because MoveToTarget returns early while PathCount is
    /// above zero.
    /// </summary>
    public void AI_FindInViewEnemy(object[] param)
    {
        SEvent evt = (SEvent)param[0];
        if (evt.ID == "MoveToTarget")
        {
            EVENT_MoveToTarget moveTargetEvent = (EVENT_MoveToTarget)evt;
            if (moveTargetEvent != null)
            {
                GameObject nearestEnemyObj = null;
                if (myEyeController != null)
                {
                    nearestEnemyObj = myEyeController.GetNearestEnemy();
                }
                if (moveTargetEvent.m_TargetType == TargetType.Headquarter)
                {
                    if (nearestEnemyObj)
                    {
                        EVENT_MoveToTarget evt1 = new EVENT_MoveToTarget();
                        
                        // Opposing party: 0 maps to 1 and every other value maps to 0.
                        if(m_iParty == 0)
                            evt1.iTargetParty = 1;
                        else
                            evt1.iTargetParty = 0;
                        evt1.m_TargetType = TargetType.Enemy;
                        evt1.target = nearestEnemyObj;
                        m_aiStateMachine.pushEvent(evt1);

                        mySeekPathController.ClearMovePath();
                    }
                }
                else
                {
                    // The same object as the current target keeps the current chase, and a null
                    // nearest enemy also pushes nothing.
                    if (nearestEnemyObj == moveTargetEvent.target)
                    {
                        return;
                    }
                    else if (nearestEnemyObj != null)
                    {
                        EVENT_MoveToTarget evt1 = new EVENT_MoveToTarget();
                        if (m_iParty == 0)
                            evt1.iTargetParty = 1;
                        else
                            evt1.iTargetParty = 0;
                        evt1.m_TargetType = TargetType.Enemy;
                        evt1.target = nearestEnemyObj;
                        m_aiStateMachine.pushEvent(evt1);

                        mySeekPathController.ClearMovePath();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Called with a newly nearest enemy. It does nothing once the unit is disposed, has no current
    /// state, or is in DIE. In ATTACK_TARGET it switches to obj when attacking a headquarter or a
    /// different soldier. In any other state it starts attacking obj and clears the path.
    /// </summary>
    public void RefreshCurrentNearstTarget(GameObject obj)
    {
        if (m_isDispose)
        {
            return;
        }
        StateUnit state = m_aiStateMachine.getCurrentState();
        if (state != null && state.m_strStateName != "DIE")
        {
            if (state.m_strStateName == "ATTACK_TARGET")
            {
                // Assumes the forced event of the ATTACK_TARGET state is an EVENT_AttackTarget;
                // the cast throws otherwise.
                EVENT_AttackTarget attackTargetState = (EVENT_AttackTarget)state.GetForceEvent();
                if (attackTargetState.m_iTargetType == TargetType.Headquarter)
                {
                    EVENT_AttackTarget evt = new EVENT_AttackTarget();
                    evt.iTargetParty = m_iParty == 0 ? 1 : 0;
                    evt.m_iTargetType = TargetType.Enemy;
                    evt.target = obj;
                    m_aiStateMachine.pushEvent(evt);
                }
                else
                {
                    if (attackTargetState.target != obj)
                    {
                        EVENT_AttackTarget evt = new EVENT_AttackTarget();
                        evt.iTargetParty = m_iParty == 0 ? 1 : 0;
                        evt.m_iTargetType = TargetType.Enemy;
                        evt.target = obj;
                        m_aiStateMachine.pushEvent(evt);
                    }
                }
            }
            else
            {
                EVENT_AttackTarget evt = new EVENT_AttackTarget();
                evt.iTargetParty = m_iParty == 0 ? 1 : 0;
                evt.m_iTargetType = TargetType.Enemy;
                evt.target = obj;
                m_aiStateMachine.pushEvent(evt);
                mySeekPathController.ClearMovePath();
            }
        }
    }

    /// <summary>
    /// Acts only in ATTACK_TARGET when obj is the soldier being attacked. A non-null nearstObj
    /// becomes the new target; otherwise the attack ends with AttackTargetDie and LeaveAttackState.
    /// Headquarter attacks and all other states are left untouched.
    /// </summary>
    public void RefreshTargetLeftRange(GameObject obj, GameObject nearstObj)
    {
        if (m_isDispose)
        {
            return;
        }
        StateUnit state = m_aiStateMachine.getCurrentState();
        if (state != null && state.m_strStateName != "DIE")
        {
            if (state.m_strStateName == "ATTACK_TARGET")
            {
                EVENT_AttackTarget attackTargetState = (EVENT_AttackTarget)state.GetForceEvent();
                if (attackTargetState.m_iTargetType == TargetType.Headquarter)
                {
                }
                else
                {
                    if (attackTargetState.m_iTargetType == TargetType.Enemy && attackTargetState.target == obj)
                    {
                        if (nearstObj != null)
                        {
                            EVENT_AttackTarget evt = new EVENT_AttackTarget();
                            evt.iTargetParty = m_iParty == 0 ? 1 : 0;
                            evt.m_iTargetType = TargetType.Enemy;
                            evt.target = nearstObj;
                            m_aiStateMachine.pushEvent(evt);
                        }
                        else
                        {
                            SEvent attackTargetDieEvt = new SEvent();
                            attackTargetDieEvt.ID = SEvent.AttackTargetDie;
                            m_aiStateMachine.pushEvent(attackTargetDieEvt);
                            myAttackController.LeaveAttackState();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only sets isAttacking; no animation is started here.
    /// </summary>
    public void AI_PlayAttackAnimation(params object[] param)
    {
        mySoldierController.isAttacking = true;
    }
    /// <summary>
    /// Plays the Death clip when an animation controller is present, then broadcasts
    /// OnPreDieMessage to the components on this GameObject. The empty OnPreDieMessage in this
    /// class means that broadcast always has a receiver here.
    /// </summary>
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public void AI_PlayDieAnimation(params object[] param)
    {
        if (myAnimationController)
        {
            this.myAnimationController.Stop();
            this.myAnimationController.CrossFade("Death");
        }
        this.SendMessage("OnPreDieMessage");
    }
    /// <summary>
    /// Marks the unit disposed first, so TFixedUpdate and the Refresh callbacks stop. It then tears
    /// down both machines and the soldier and eye controllers at once, and only after that starts
    /// KillSelf, so the StopAllCoroutines inside OnDestroy has already run. The stored ID lets a
    /// later OnDestroy stop KillSelf.
    /// </summary>
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public void AI_Exit(params object[] param)
    {
        this.SendMessage("OnPostDieMessage");
        m_isDispose = true;
        this.OnDestroy();
        mySoldierController.OnDestroy();
        myEyeController.OnDestroy();
        m_destroyCorutinID = myStartCoroutine(KillSelf(1));
    }
    /// <summary>
    /// Handle of the pending KillSelf coroutine, or -1 when there is none; OnDestroy stops it only
    /// when the value is above zero.
    /// </summary>
    private int m_destroyCorutinID = -1;
    /// <summary>
    /// Removes the unit's objects after waitTime seconds, which AI_Exit sets to 1. In FuBen mode
    /// the body is always destroyed, and the 3D model is uncached and unloaded only when
    /// CheckIsUnuse reports that nothing still needs it. In other modes that have a headquarter,
    /// the body mesh is offered back to the headquarter and destroyed only if it is not taken. With
    /// no headquarter, or in an editor game, both objects are destroyed outright.
    /// </summary>
    IEnumerator KillSelf(float waitTime) {
       
        yield return new myDelaySeconds(waitTime);
        this.OnDestroy();
        m_destroyCorutinID = -1;
        HeadquarterController hq = GameController.Instance.GetHeaderquarter(mySoldierController.Party, mySoldierController.Seat);
        if (hq != null && !GameController.Instance.isEditorGame)
        {
            if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen)
            {
                bool InUse = CheckIsUnuse(mySoldierController.Attribute.base_attribute.id_3d_model, mySoldierController.Seat);
                if (!InUse)
                {
                    ResManager.Instance.RemoveSoldierGameObjectCache(mySoldierController.Attribute.base_attribute.id_3d_model);
                    ResManager.Instance.UnloadItemForSoldier(mySoldierController.Attribute.base_attribute.id_3d_model);
                    HLog.LogError("Remove ModelId : " + mySoldierController.Attribute.base_attribute.id_3d_model);
                }
                Destroy(mySoldierController.myBodyGameObject);
                Destroy(gameObject);
            }
            else
            {
                bool isRecycled = hq.RecycleSoldierMesh(mySoldierController.myBodyGameObject, mySoldierController.Attribute.base_attribute.id_3d_model, mySoldierController.OrignalScale);
                if (!isRecycled)
                {
                    Destroy(mySoldierController.myBodyGameObject);
                }
                Destroy(gameObject);
            }
        }
        else
        {
            Destroy(mySoldierController.myBodyGameObject);
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Collects the 3D model ID of every NPC slot with an ID above zero in the local player's
    /// current FuBen level. NPCs or soldier templates that fail to resolve are logged and skipped,
    /// and the list can hold duplicates.
    /// </summary>
    List<int> GetFuBenSoldier3DModelIDs()
    {
        List<int> res = new List<int>();
        FuBenLevelTemplate LevelInfo = GameConf.Instance.GetFuBenLevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId, GameController.Instance.LocalPlayer.CurrentLevelId);
        for (int index = 0; index < LevelInfo.Soldiers_Info_Array.Length; index++)
        {
            int[] tempIdarray = LevelInfo.Soldiers_Info_Array[index].NpcIds;
            for (int i = 0; i < tempIdarray.Length; i++)
            {
                if (tempIdarray[i] > 0)
                {
                    NPCAttributeTemplate npcAtt = GameConf.Instance.GetNpcTemplateByID(tempIdarray[i]);
                    if (npcAtt == null)
                    {
                        HLog.LogError("[CTX]!!!!npcAtt is Null!    NpcId: " + tempIdarray[i]);
                        continue;
                    }
                    SoldierBaseAttributeTemplate base_template = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(npcAtt.soldier_id);
                    if (base_template == null)
                    {
                        HLog.LogError("[CTX]!!!!base_template is Null!    soldierId: " + npcAtt.soldier_id);
                        continue;
                    }
                    HLog.LogError("[CTX]!!!!3DModelId: " + base_template.id_3d_model);
                    res.Add(base_template.id_3d_model);
                }
            }
        }
        return res;
    }
    /// <summary>
    /// A true result means the model is still needed and stays loaded. That holds when the level's
    /// NPCs use the model, when it is one of the two fixed IDs tested below, or when a pending
    /// soldier in either player's UnCreateSoldierIds uses it. inP is true only for seat 0, and it
    /// is passed to both player checks.
    /// </summary>
    bool CheckIsUnuse(int Id, int seat)
    {
        List<int> AnemyList = GetFuBenSoldier3DModelIDs();
        if (AnemyList.Contains(Id)) return true;
        if (Id == 59 || Id == 60) return true;//七鬼军
        bool inP = seat == 0 ? true : false;
        HiccupPlayer p0 = GameController.Instance.getPlayerBySeat(0);
        if (CheckPlayer(Id, p0, inP)) return true;
        HiccupPlayer p1 = GameController.Instance.getPlayerBySeat(1);
        if (CheckPlayer(Id, p1, inP)) return true;
        return false;
    }
    /// <summary>
    /// When inP is set, it first removes the first pending soldier whose template uses model Id
    /// from the UnCreateSoldierIds list, then reports whether any remaining entry still uses that
    /// model. Example: pending entries A and B both use model 7 and Id is 7; A is removed, and B
    /// makes the result true. With only A pending, the result is false. Templates that fail to
    /// resolve are skipped.
    /// </summary>
    bool CheckPlayer(int Id, HiccupPlayer p0, bool inP)
    {
        if (p0 != null)
        {
            List<int> l0 = p0.UnCreateSoldierIds;
            int len = l0.Count;
            if (inP)
            {
                for (int i = 0; i < len; i++)
                {
                    SoldierBaseAttributeTemplate temp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(l0[i]);
                    if (temp != null && Id == temp.id_3d_model)
                    {
                        l0.RemoveAt(i);
                        break;
                    }
                }
            }
            // The count is read again because the removal above may have shortened the list.
            len = l0.Count;
            for (int i = 0; i < len; i++)
            {
                SoldierBaseAttributeTemplate temp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(l0[i]);
                if (temp != null && Id == temp.id_3d_model)
                {
                    return true;
                }
            }
        }
        return false;        
    }
    /// <summary>
    /// Empty receiver for the OnPreDieMessage broadcast sent by AI_PlayDieAnimation.
    /// </summary>
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public void OnPreDieMessage()
    {
    }


    /// <summary>
    /// When no enemy is within the CeLue stop distance, the unit walks toward the first headquarter
    /// in GetPathEndHeadquarter's list that is not dead. Otherwise it stands still with isAttacking
    /// set and an empty path. Once AchieveHQ is set, the first soldier of the first headquarter
    /// becomes the eye's GoBackTarget.
    /// </summary>
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public void AI_MoveToHeaderquarter(params object[] param)
    {
		TotemTools.ProfilerBeginSample("AI_MoveToHeaderquarter(params object[] param)");
        if (!myEyeController.HasEnemyInRange(m_CeLueMachine.MeetEnemyStopDistance, m_CeLueMachine.IsMeetEnemyPartyStop))
        {
            mySoldierController.isAttacking = false;

            List<HeadquarterController> target = GameController.Instance.GetPathEndHeadquarter(mySoldierController.Party, mySoldierController.Seat);
            if (AchieveHQ)
            {
                if (target.Count > 0 && target[0].Soldiers.Count > 0)
                    myEyeController.GoBackTarget = target[0].Soldiers[0];
            }
            
            if (m_canMoveToHQ)
            {
                if (target.Count > 0)
                {
                    for (int i = 0; i < target.Count; i++)
                    {
                        if (!target[i].IsDie)
                        {
                            MoveToTarget(target[i].gameObject);
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            mySoldierController.isAttacking = true;
            mySeekPathController.ClearMovePath();
        }
		TotemTools.ProfilerEndSample();
    }
    /// <summary>
    /// After each waitTime, sets m_bAstarFlag back to true, then starts a fresh copy of itself with
    /// a fixed 5-second wait, so the loop repeats until its coroutine is stopped.
    /// </summary>
    public IEnumerator AStarRecover(float waitTime){
        yield return new myDelaySeconds(waitTime);
        if (!m_bAstarFlag)
        {
            m_bAstarFlag = true;
        }
        myStartCoroutine(AStarRecover(5));
    }

    /// <summary>
    /// Chooses a search from the x gap between the unit's PreCrossLine and the headquarter's
    /// m_CrossLineX; null means either no path was found or no search ran. RemoveInfoFromGird2 and
    /// CastInfoToGird2 bracket every search, and every path through the method reaches both calls.
    /// </summary>
    public ArrayList MoveToEnemyHeadquarter(GameObject target)
    {
        ArrayList searchResult = null;
        SeekPathController temp = mySeekPathController;
        temp.RemoveInfoFromGird2();
        HeadquarterController hq = null;
        if(target != null)
        {
            hq = (HeadquarterController)target.GetComponent(typeof(HeadquarterController));
        }
        if (hq != null)
        {
            // deltabxc is the unsigned gap, and deltax is the gap signed by party (+1 for party 0,
            // -1 otherwise). Example: party 0 at x 30 against a crossline at 15 gives a gap of 15,
            // so A* runs if it is enabled. Party 0 at x 5 against 40 gives deltax -35, so no
            // branch runs and null is returned. Party 1 at x 5 against 40 gives deltax 35, so the
            // entrance search runs.
            int deltabxc = Mathf.Abs(temp.PreCrossLine.x - hq.m_CrossLineX);
            int myparty = (m_iParty == 0 ? 1 : -1);
            int deltax = (temp.PreCrossLine.x - hq.m_CrossLineX) * myparty;
            // When A* is switched off, a near headquarter falls through to the entrance branch
            // whenever deltax is above -10.
            if (deltabxc < 20 && m_bAstarFlag)  //距离最近，使用A*
            {
                searchResult = temp.AStarSearchPathToEnemyHeaderquarter(target);
                // A null A* result switches A* off for every later search by this unit, until
                // AStarRecover turns it back on.
                if (searchResult == null)//如果A*失败，不再尝试
                {
                    m_bAstarFlag = false;
                }
            }
            else if (deltax > -10)
            {
                searchResult = temp.searchPathToEntrance();
                // When the entrance search finds nothing, the fake-point search is the fallback,
                // and a null result from it also disables A*.
                if (searchResult == null || searchResult.Count == 0)
                {
                    if (m_bAstarFlag)
                    {
                        searchResult = temp.searchPathToFakePoint();
                        if (searchResult == null)//如果A*失败，不再尝试
                        {
                            m_bAstarFlag = false;
                        }
                    }
                }
            }
        }
        else
        {
            // With a null target or no headquarter component, only the entrance path is tried.
            searchResult = temp.searchPathToEntrance();
        }
        temp.CastInfoToGird2();
        return searchResult;
    }
    /// <summary>
    /// A* switch shared by both search methods and reset by AStarRecover.
    /// </summary>
    private bool m_bAstarFlag = true;
    /// <summary>
    /// Returns null without searching when m_canMoveToSoldier is false. Otherwise it uses A* while
    /// A* is enabled and searchPathToEnemy when it is not. An A* failure returns null for this call
    /// and disables A*.
    /// </summary>
    public ArrayList MoveToEnemy(GameObject target)
    {
        SeekPathController temp = mySeekPathController;
        temp.RemoveInfoFromGird2();
        ArrayList searchResult = null;
        if (m_canMoveToSoldier)
        {
            if (m_bAstarFlag)
            {
                searchResult = temp.AStarSearchPathToEnemy(target);
                if (searchResult == null)//如果A*失败，不再尝试
                {
                    m_bAstarFlag = false;
                }
            }
            else
                searchResult = temp.searchPathToEnemy(target);
        }
        temp.CastInfoToGird2();
        return searchResult;
    }
   
    /// <summary>
    /// Starts a path toward a headquarter or a soldier. A null or dead target pushes
    /// AttackTargetDie and sends clmKill. An existing path (PathCount above zero) is kept, so
    /// callers clear the path first when they need a new search.
    /// </summary>
    public void MoveToTarget(GameObject targetObj)
    {
        HeadquarterController hq = null;
        SoldierController soldier = null;
        if (targetObj != null)
        {
            hq = (HeadquarterController)targetObj.GetComponent(typeof(HeadquarterController));
            soldier = (SoldierController)targetObj.GetComponent(typeof(SoldierController));
        }

        if (targetObj == null || (hq != null && hq.IsDie) || (soldier != null && soldier.IsDie))
        {
            SEvent attackTargetDieEvt = new SEvent();
            attackTargetDieEvt.ID = SEvent.AttackTargetDie;
            m_aiStateMachine.pushEvent(attackTargetDieEvt);
            m_CeLueMachine.PushCeLueMessage(new CeLueMessage(CeLueMessageType.clmKill));
            return;
        }
        if (mySeekPathController.PathCount > 0) return;
        

        if (hq != null)
        {
            if (hq.IsDie)
            {
                return;
            }

            ArrayList searchResult = null;
            if (m_GamePlayMode != GamePlayMode.eGPM_MaoXianDao
                && m_GamePlayMode != GamePlayMode.eGPM_OfflineChallenge
                && m_GamePlayMode != GamePlayMode.eGPM_Snipe
                && GameController.Instance.gamePlayMode != GamePlayMode.eGPM_Qualifying
                && GameController.Instance.gamePlayMode != GamePlayMode.eGPM_FuBen
                && GameController.Instance.gamePlayMode != GamePlayMode.eGPM_WorldBoss)
            {
                // Searching pass to the enemy headquarter
                searchResult = MoveToEnemyHeadquarter(targetObj);
            }
            else
                searchResult = MoveToEnemyHeadquarter(null);

            // A failed headquarter search in the listed global modes sets AchieveHQ, which
            // AI_MoveToHeaderquarter reads to set the eye's GoBackTarget. In other modes a failed
            // search just returns.
            if (searchResult == null)
            {
                if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss
                   || GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen
                   || GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying
                   || GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe
                   || GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge
                   )
                {
                    AchieveHQ = true;
                }
                return;
            }
        }
        else if (soldier != null && !soldier.IsDie)
        {
            // A soldier target with no reachable path is treated like a dead one.
            ArrayList searchResult = MoveToEnemy(targetObj);

            if (searchResult == null)
            {
                SEvent attackTargetDieEvt = new SEvent();
                attackTargetDieEvt.ID = SEvent.AttackTargetDie;
                m_aiStateMachine.pushEvent(attackTargetDieEvt);
                m_CeLueMachine.PushCeLueMessage(new CeLueMessage(CeLueMessageType.clmKill));
                return;
            }
        }

    }
    /// <summary>
    /// Settles the locked target first. A dead lock or no lock is replaced by a new soldier lock,
    /// then by a headquarter lock, and otherwise the fight ends. A live lock that is out of view
    /// only triggers a relock attempt and still reaches the final attack-or-chase branch. Every
    /// return ends the profiler sample begun here, so Begin and End stay paired.
    /// </summary>
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public void AI_AttackAction(params object[] param)
    {
		TotemTools.ProfilerBeginSample("AI_AttackAction");
        bool isFightingEnd = false;
        bool isGotoEnemy = false;
        bool isGotoEnemyHQ = false;
        if (myEyeController != null)
        {
            if (myEyeController.CurrentLockEnemy != null)
            {
                SoldierController enemySdc = myEyeController.CurrentLockEnemy.GetComponent<SoldierController>();
                if (enemySdc == null || enemySdc.IsDie == true)
                {
                    if (myEyeController.TryLockEnemy() != null)
                    {
                        isGotoEnemy = true;
                    }
                    else if (myEyeController.TryLockEnemyHQ() != null)
                    {
                        isGotoEnemyHQ = true;
                    }
                    else
                    {
                        isFightingEnd = true;
                    }
                }
                else if (!myEyeController.IsSoldierInView(myEyeController.CurrentLockEnemy))
                {
                    myEyeController.TryLockEnemy();
                }
            }
            else
            {
                GameObject target = myEyeController.TryLockEnemy();
                if (target == null)
                {
                    if (myEyeController.TryLockEnemyHQ() != null)
                    {
                        isGotoEnemyHQ = true;
                    }
                    else
                    {
                        isFightingEnd = true;
                    }
                }
                else
                {
                    isGotoEnemy = true;
                }
            }
        }
        else
        {
            HLog.LogError("No EYE!!!");
			TotemTools.ProfilerEndSample();
            return;
        }

        if (isGotoEnemy)
        {
            // A new soldier lock only sends clmNoNearestKill; no state event is pushed.
            m_CeLueMachine.PushCeLueMessage(new CeLueMessage(CeLueMessageType.clmNoNearestKill));
			TotemTools.ProfilerEndSample();
            return;
        }
        else if (isGotoEnemyHQ)
        {
            this.mySoldierController.isAttacking = false;

            SEvent evt = new SEvent();
            evt.ID = SEvent.AttackHeadquarter;
            m_aiStateMachine.pushEvent(evt);

            m_CeLueMachine.PushCeLueMessage(new CeLueMessage(CeLueMessageType.clmNoNearestHQKill));
			TotemTools.ProfilerEndSample();
            return;
        }
        else if (isFightingEnd)
        {
            mySoldierController.isAttacking = false;
            SEvent attackTargetDieEvt = new SEvent();
            attackTargetDieEvt.ID = SEvent.AttackTargetDie;
            m_aiStateMachine.pushEvent(attackTargetDieEvt);
            m_CeLueMachine.PushCeLueMessage(new CeLueMessage(CeLueMessageType.clmKill));
			TotemTools.ProfilerEndSample();
            return;
        }
        else
        {
            // canCost is the number of CeLue entries that can run in the fighting state. Example:
            // canCost 0 with the locked enemy's party outside the stop distance means chase;
            // canCost 2 means attack in place even when the enemy is out of range.
            int canCost = m_CeLueMachine.GetInStateCanExecuteCeLueNum(CeLueStateType.stFighting);
            if (canCost == 0 && this.myEyeController.IsLockedEnemyPartyInRange(m_CeLueMachine.MeetEnemyStopDistance) == false)
            {
                this.mySoldierController.isAttacking = false;
                mySoldierController.Movement.attackTargetObj = myEyeController.TryLockEnemy();
                // A path toward the lock is searched only if no path exists yet.
                MoveToTarget(myEyeController.CurrentLockEnemy);
            }
            else
            {
                this.mySoldierController.isAttacking = true;
                mySoldierController.Movement.attackTargetObj = myEyeController.CurrentLockEnemy;
                mySeekPathController.ClearMovePath();
            }
        }
		TotemTools.ProfilerEndSample();
    }
    /// <summary>
    /// Ends the attack when the locked headquarter is dead or nothing is locked; a lock on an
    /// object that is not a headquarter passes these checks. After that, the unit chases when no
    /// stAttackHQ CeLue can run and no enemy headquarter is within the stop distance, and otherwise
    /// it attacks in place.
    /// </summary>
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public void AI_AttackHeadquarter(params object[] param)
    {
		TotemTools.ProfilerBeginSample("AI_AttackHeadquarter");
        if(myEyeController.CurrentLockEnemy != null)
        {
            HeadquarterController enemyHq = myEyeController.CurrentLockEnemy.GetComponent<HeadquarterController>();
            if (enemyHq != null && enemyHq.IsDie == true)
            {
                mySoldierController.isAttacking = false;
                SEvent attackTargetDieEvt = new SEvent();
                attackTargetDieEvt.ID = SEvent.AttackTargetDie;
                m_aiStateMachine.pushEvent(attackTargetDieEvt);
                m_CeLueMachine.PushCeLueMessage(new CeLueMessage(CeLueMessageType.clmKill));
				TotemTools.ProfilerEndSample();
                return;
            }
        }
        else
        {
            mySoldierController.isAttacking = false;
            SEvent attackTargetDieEvt = new SEvent();
            attackTargetDieEvt.ID = SEvent.AttackTargetDie;
            m_aiStateMachine.pushEvent(attackTargetDieEvt);
            m_CeLueMachine.PushCeLueMessage(new CeLueMessage(CeLueMessageType.clmKill));
			TotemTools.ProfilerEndSample();
            return;
        }
        int canCost = m_CeLueMachine.GetInStateCanExecuteCeLueNum(CeLueStateType.stAttackHQ);
        if (canCost == 0 && myEyeController.HasEnemyHeadquarterInRange(m_CeLueMachine.MeetEnemyStopDistance) == false)
        {
            this.mySoldierController.isAttacking = false;
            mySoldierController.Movement.attackTargetObj = null;
            MoveToTarget(myEyeController.TryLockEnemyHQ());
        }
        else
        {
            this.mySoldierController.isAttacking = true;
            GameObject pastobj = myEyeController.CurrentLockEnemy;
            // Relocking may return a different headquarter. If it differs from the previous lock,
            // AttackTargetDie and clmKill are sent so both machines learn that the earlier target
            // is gone.
            mySoldierController.Movement.attackTargetObj = myEyeController.TryLockEnemyHQ();
            if ( pastobj != mySoldierController.Movement.attackTargetObj)
            {
                SEvent attackTargetDieEvt = new SEvent();
                attackTargetDieEvt.ID = SEvent.AttackTargetDie;
                m_aiStateMachine.pushEvent(attackTargetDieEvt);
                m_CeLueMachine.PushCeLueMessage(new CeLueMessage(CeLueMessageType.clmKill));
            }
            mySeekPathController.ClearMovePath();
        }
		TotemTools.ProfilerEndSample();
    }

    /// <summary>
    /// Checks the current lock. A dead headquarter, a dead soldier or no lock at all pushes
    /// AttackTargetDie and clmKill, and a living target changes nothing. A lock that is not a
    /// headquarter is assumed to carry a SoldierController.
    /// </summary>
    public void AI_CheckAttackTarget(object[] param)
    {
        if (myEyeController.CurrentLockEnemy != null)
        {
            HeadquarterController enemyHq = myEyeController.CurrentLockEnemy.GetComponent<HeadquarterController>();
            if (enemyHq != null)
            {
                if (enemyHq.IsDie == true)
                {
                    mySoldierController.isAttacking = false;
                    SEvent attackTargetDieEvt = new SEvent();
                    attackTargetDieEvt.ID = SEvent.AttackTargetDie;
                    m_aiStateMachine.pushEvent(attackTargetDieEvt);
                    m_CeLueMachine.PushCeLueMessage(new CeLueMessage(CeLueMessageType.clmKill));
                }
            }
            else
            {
                SoldierController soldierCtrl = myEyeController.CurrentLockEnemy.GetComponent<SoldierController>();
                if (soldierCtrl.IsDie == true)
                {
                    mySoldierController.isAttacking = false;
                    SEvent attackTargetDieEvt = new SEvent();
                    attackTargetDieEvt.ID = SEvent.AttackTargetDie;
                    m_aiStateMachine.pushEvent(attackTargetDieEvt);
                    m_CeLueMachine.PushCeLueMessage(new CeLueMessage(CeLueMessageType.clmKill));
                }
            }
        }
        else
        {
            mySoldierController.isAttacking = false;
            SEvent attackTargetDieEvt = new SEvent();
            attackTargetDieEvt.ID = SEvent.AttackTargetDie;
            m_aiStateMachine.pushEvent(attackTargetDieEvt);
            m_CeLueMachine.PushCeLueMessage(new CeLueMessage(CeLueMessageType.clmKill));
        }
        
    }
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
	public void AI_OutOfControl(params object[] param)
	{
	}

    public GameObject getCurrentLockedEnemy()
    {
        EyeController temp = myEyeController;
        return temp.CurrentLockEnemy;
    }

    /// <summary>
    /// Both lock callbacks push the matching attack event and clear the move path so the unit stops
    /// to fight.
    /// </summary>
    public void LockEnemySuccess()
    {
        SEvent evt = new SEvent();
        evt.ID = SEvent.AttackTarget;
        m_aiStateMachine.pushEvent(evt);
        mySeekPathController.ClearMovePath();
    }

    public void LockEnemyHQSuccess()
    {
        SEvent evt = new SEvent();
        evt.ID = SEvent.AttackHeadquarter;
        m_aiStateMachine.pushEvent(evt);
        mySeekPathController.ClearMovePath();
    }

    /// <summary>
    /// Forwards attack notifications and, below, the pre-death hook to the CeLue machine; both
    /// calls need InitStateMachine to have built it.
    /// </summary>
    public void OnSoldierAttack(SoldierController attacker)
    {
        m_CeLueMachine.OnAttack(attacker);
    }

    public void OnPreDie()
    {
        m_CeLueMachine.OnPreDie();
    }

    /// <summary>
    /// Pushes AttackTarget, relocks, and makes the resulting lock the movement's attack target.
    /// </summary>
    public void OnAttackChangeToAttackState(SoldierController attacker)
    {
        SEvent evt = new SEvent();
        evt.ID = SEvent.AttackTarget;
        m_aiStateMachine.pushEvent(evt);
        myEyeController.TryLockEnemy();
        mySoldierController.Movement.attackTargetObj = myEyeController.CurrentLockEnemy;
    }

    public EyeController GetEyeController()
    {
        return myEyeController;
    }

    public string ActorIDString
    {
        get
        {
            string tag = " Actor ID: [" + ActorID +"]";
            return tag;
        }
    }

    /// <summary>
    /// Returns -1 when no soldier controller is attached.
    /// </summary>
    public int ActorID
    {
        get
        {
            if (mySoldierController != null)
            {
                return mySoldierController.ActorID;
            }
            return -1;
        }
    }

    /// <summary>
    /// Clears the dispose flag, both stack counters and the JiaSi and Bingdong flags; m_isJitui is
    /// not changed. The params overload below does exactly the same and does not read its
    /// arguments.
    /// </summary>
    public void ResetAll()
    {
        m_isDispose = false;
        m_iFaint = 0;
        m_iHuangLuan = 0;
        m_isJiaSi = false;
        m_isBingdong = false;
    }

    public void ResetAll(params object[] initobjs)
    {
        m_isDispose = false;
        m_iFaint = 0;
        m_iHuangLuan = 0;
        m_isJiaSi = false;
        m_isBingdong = false;
    }
}
