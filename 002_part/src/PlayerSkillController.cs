/*
 * Represents one player-cast skill in a battle: it picks a target point and a set of soldiers,
 * applies the skill template's effects to them, and then removes itself. Init reads the template,
 * chooses the party to search, snaps the skill to a grid cross-line and, for area skills, builds
 * the first list of soldiers in range. Until StartJiNeng locks the range, Update makes the skill
 * follow the mouse. CommonOperation then starts either repeating TriggerJiNengEffect ticks or a
 * single StartDanciJineng shot, and both reach DoEffectToTarget and finally EndPlayerSkill. The
 * in-range list is kept up to date in one of two ways: by Unity trigger events with distance
 * checks in TFixedUpdate, or by the HCollisionManager path through OnHCollisionViewSoldier and
 * OnProcessHCollision.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// Shutdown runs in two stages: m_isNeedDispose asks for destruction, and m_isDisposed records that
/// teardown has run. Most entry points check both flags before doing any work.
/// </summary>
public class PlayerSkillController : LordarixBehaviour
{
    /// <summary>
    /// 用于道具玩家技能
    /// </summary>
    public int DaojuIdx = -1;

    /// <summary>
    /// Created by StartJiNeng only when the template has a show ID and a positive processTime. It
    /// is ticked in TFixedUpdate and stopped and destroyed in OnDestroy.
    /// </summary>
    private JnShow m_jnShow = null;
    /// <summary>
    /// Stays null when Init receives no template, and in that case the object destroys itself. Many
    /// members dereference it without a check, so they are only valid after a successful Init.
    /// </summary>
    private PlayerJinengTemplate m_jnTemplate;
    private int m_iPlayerParty; //玩家该技能所属方
    private int m_iPlayerSeat;    //玩家该技能所属哪个位置的玩家
    /// <summary>
    /// False while the player is still aiming. StartJiNeng sets it to true, and from then on Update
    /// stops moving the skill with the mouse.
    /// </summary>
    private bool m_RangeLocked = false;
    /// <summary>
    /// Set to true only at the end of the area setup in Init. OnTriggerEnter and OnTriggerExit
    /// ignore every event that arrives before that point.
    /// </summary>
    private bool m_isCanDoSearch = false;
    /// <summary>
    /// Created only for danTi skills when Init is called with lightOn. CommonOperation and
    /// CancelSkill destroy it.
    /// </summary>
    private InsideSceneCursor m_InsideSceneCursor;

    /// <summary>
    /// This collider and the rigidbody below are added in Init only for quYu skills, and only when
    /// the custom collision system is off.
    /// </summary>
    private SphereCollider m_sphere = null;
    private Rigidbody m_RigidBody = null;

    private float m_fyindaoTimer = 0;
    /// <summary>
    /// Skill duration in seconds, taken from processTime in milliseconds. For example, 5000 becomes
    /// 5.0.
    /// </summary>
    private float m_fProcessTimer = 0;
    private float m_fFirstTriggerTimer = 0.0f;
    /// <summary>
    /// Interval between effect ticks in seconds, taken from jiangeTime in milliseconds. The first
    /// tick waits the same amount, through m_fFirstTriggerTimer.
    /// </summary>
    private float m_fTriggerTimer = 0.0f;
    /// <summary>
    /// Number of effect ticks still to run. CommonOperation sets it and TriggerJiNengEffect counts
    /// it down.
    /// </summary>
    private int m_iTriggerTimes = 0;

    /// <summary>
    /// The values 0 and 1 also choose the tag filter in OnTriggerEnter and the headquarters scanned
    /// in Init.
    /// </summary>
    private int m_iSearchParty = -1;  //指定搜索的对方，-1表示全场搜索，主要给诱饵陷阱用
    /// <summary>
    /// Holds the soldiers reported in the previous HCollisionManager pass. OnProcessHCollision
    /// compares it with m_SoldierRefreshContainer to find which soldiers entered and which left.
    /// </summary>
    public List<SoldierController> m_SoldierCollisionContainer = new List<SoldierController>();
    /// <summary>
    /// Collects the soldiers reported in the current pass through OnHCollisionViewSoldier.
    /// OnProcessHCollision empties it.
    /// </summary>
    public List<SoldierController> m_SoldierRefreshContainer = new List<SoldierController>();

    /// <summary>
    /// The soldiers that every effect is applied to. It can hold null or dead entries, so each
    /// consumer skips them. For danTi skills, entry 0 is the selected or hovered soldier.
    /// </summary>
    private List<SoldierController> m_arrInRangeMonster = new List<SoldierController>();
    /// <summary>
    /// Soldiers that the physics trigger has reported but that are not yet within m_radius.
    /// TFixedUpdate moves them into m_arrInRangeMonster once they come close enough.
    /// </summary>
    private List<SoldierController> m_arrInTriggerMonster = new List<SoldierController>();

    /// <summary>
    /// -1 means no soldier is chosen. Setting it through ChoosedSoldierID rebuilds the target list
    /// for danTi skills.
    /// </summary>
    private int m_iChoosedSoldierID = -1;
    /// <summary>
    /// Stays -1 unless Init sets up a quYu skill, which sets it to AMParam / 100.
    /// </summary>
    private float m_fSearchRadius = -1;

    /// <summary>
    /// Grid cell of the skill. Init sets it, and RecalculateGridPos refreshes it every Update.
    /// </summary>
    public Point m_GridPos = new Point(0, 0);

    private int m_iButton = -1;  //哪个技能按钮的技能，-1无意义

    private int m_iItemInfoID = 0;  //如果是Buff类的，消耗在道具背包中的消耗号 保存

    /// <summary>
    /// Can only run once: a second call logs a warning and returns. It calls the base teardown
    /// directly, restores the colours of soldiers in range, then destroys the cursor and this
    /// object. Any exception thrown during the destroy calls is logged instead of being passed up.
    /// </summary>
    public void CancelSkill()
    {
        if (!m_isDisposed)
        {
            m_isDisposed = true;
            base.OnDestroy();
        }
        else
        {
            TotemDebug.LogWarning("CancelSkill is not Called");
            return;
        }
        // Colours are restored before the list is cleared, so no soldier keeps the highlight
        // colour.
        foreach (SoldierController sol in m_arrInRangeMonster)
        {
            if (sol != null)
                sol.RefreshColor();
        }

        m_arrInRangeMonster.Clear();
        m_arrInTriggerMonster.Clear();

        try 
        {
            if (m_InsideSceneCursor != null)
            {
                GameObject.Destroy(m_InsideSceneCursor.gameObject);
                m_InsideSceneCursor = null;
            }
            if (gameObject != null)
            {
                GameObject.Destroy(gameObject);
            }
        }
        catch (System.Exception ex)
        {
            HLog.LogError("CancelSkill: " + ex.Message);
        }

    }

    /// <summary>
    /// Counts the entries in range that are neither null nor really dead. An empty list gives 0.
    /// </summary>
    public int InRangeAliveMonsterCount
    {
        get
        {
            int iRet = 0;
            foreach (SoldierController sol in m_arrInRangeMonster)
            {
                if (sol != null && !sol.IsRealDie)
                {
                    iRet++;
                }
            }
            return iRet;
        }
    }

    public float SearchRadius
    {
        get
        {
            return m_fSearchRadius;
        }
    }

    /// <summary>
    /// True only for the totalEnemy and totalFriends target types. For these skills,
    /// DoEffectToTarget rebuilds the target list from whole headquarters instead of using range.
    /// </summary>
    public bool IsQuanTi()
    {
        if (m_jnTemplate != null)
            return (m_jnTemplate.targetZhenying == TargetZhenyingType.totalEnemy ||
                m_jnTemplate.targetZhenying == TargetZhenyingType.totalFriends);

        return false;
    }

    /// <summary>
    /// Turns the world position into grid coordinates: the offset from mLeftUpConer is divided by
    /// cellWidth and rounded. Example: with cellWidth 2 and offset (5.2, 0, -3.1), x = round(2.6) =
    /// 3 and y = round(1.55) = 2. An axis stays 0 when the point lies left of or above the corner
    /// by more than epsilon.
    /// </summary>
    public void RecalculateGridPos()
    {
        if (GirdManager.Mgr != null) //防止碰撞检测还在执行的时候已经Destory了
        {
            Point grid = new Point(0, 0);
            Vector3 v = transform.position - GirdManager.Mgr.mLeftUpConer;
            if (v.x >= -TMath.Epsilon)
            {
                grid.x = Mathf.RoundToInt(v.x / GirdManager.Mgr.cellWidth);
            }
            if (v.z < TMath.Epsilon)
            {
                grid.y = Mathf.RoundToInt(-(v.z / GirdManager.Mgr.cellWidth));
            }
            m_GridPos.x = grid.x;
            m_GridPos.y = grid.y;
        }
    }

	/// <summary>
	/// Stops all coroutines so no pending effect tick or end timer fires on a torn-down skill. It
	/// also clears both collision containers and stops and destroys the show.
	/// </summary>
	public override void OnDestroy() {
        base.OnDestroy();

        m_isDisposed = true;
        m_SoldierCollisionContainer.Clear();
        m_SoldierRefreshContainer.Clear();
        base.StopAllCoroutines();

        if (m_jnShow != null)
        {
            m_jnShow.Stop();
            m_jnShow.Destroy();
            m_jnShow = null;
        }

        if (m_jnTemplate != null && IsQuanTi() && m_iItemInfoID > 0)
        {
            m_iItemInfoID = 0;
        }
    }

	/// <summary>
	/// Registers this skill with the shared HCollisionManager when the behaviour starts.
	/// </summary>
	public override void TStart()
	{
		HCollisionManager.Instance.AddPlayerSkill(this);
	}

    /// <summary>
    /// Disposal requested by EndPlayerSkill or DanciPlayerBuffEnd is finished here, on the next
    /// frame. After that come the pause check, the grid refresh and, while aiming, mouse following.
    /// </summary>
    public void Update()
    {
        if (m_isDisposed)
            return;
        if (m_isNeedDispose)
        {
            if (!m_isDisposed)
            {
                m_isDisposed = true;
                base.OnDestroy();
                GameObject.Destroy(gameObject);
            }
            return;
        }

        // When paused, the grid position is not recalculated either, because this return comes
        // before RecalculateGridPos.
        if (FixedUpdateLimitBehaviour.Paused)
            return;

        TotemTools.ProfilerBeginSample("Skill U 1");
        RecalculateGridPos();
        TotemTools.ProfilerEndSample();
     
        // Only an unlocked skill that is not cast as zhijie follows the mouse.
        if (!m_RangeLocked && m_jnTemplate != null 
            && m_jnTemplate.jnShifangType != PlayerJnCastType.zhijie
            )
        {
            TotemTools.ProfilerBeginSample("Skill FU Raycast");
			Ray ray = Camera.mainCamera.ScreenPointToRay( Input.mousePosition );
            RaycastHit hitInfo = new RaycastHit();
            // Raycasts against layer 8 only. If nothing is hit, the position stays where it was.
            int layerMask = 1 << 8;
			if(Physics.Raycast(ray, out hitInfo, float.PositiveInfinity,  layerMask))
				transform.position = hitInfo.point;

            TotemTools.ProfilerEndSample();
            // danTi skills make a second raycast on the character layer to find the soldier under
            // the cursor. They then switch the hover callbacks and move the cursor onto that
            // soldier.
            if (m_jnTemplate.Range == JnRangeType.danTi)
            {
                TotemTools.ProfilerBeginSample("Skill FU Raycast 2");
                ray = Camera.mainCamera.ScreenPointToRay( Input.mousePosition );
                layerMask = 1 << LayerMask.NameToLayer("character");
                hitInfo = new RaycastHit();
                if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, layerMask))
                {
                    TotemTools.ProfilerEndSample();
                    TotemTools.ProfilerBeginSample("Skill FU 4");
                    SoldierController collisionSoldier = hitInfo.collider.gameObject.GetComponent<SoldierController>();
                    if (collisionSoldier != null && (!collisionSoldier.IsRealDie))
                    {
                        if (m_InsideSceneCursor != null)
                        {
                            if (collisionSoldier.Visable)
                            {
                                // Entry 0 of the range list counts as the previously hovered
                                // soldier. Only the enter and exit callbacks change here; the list
                                // itself is left as it is.
                                if (m_arrInRangeMonster.Count > 0)
                                {
                                    if (m_arrInRangeMonster[0] != collisionSoldier)
                                    {
                                        m_arrInRangeMonster[0]._OnMouseExit();
                                        collisionSoldier._OnMouseEnter();
                                    }
                                }
                                else
                                {
                                    collisionSoldier._OnMouseEnter();
                                }

                                m_InsideSceneCursor.FixToSoldier(collisionSoldier);
                                // The cursor is shown as valid only when CursorInfo reports
                                // CSS_SingleTargetYes.
                                m_InsideSceneCursor.ChangeState(CursorInfo.Instance.cursorShow == CuresorShowState.CSS_SingleTargetYes);
                            }
                            else
                            {
                                // The hovered soldier is not visible, so its hover is dropped and
                                // the cursor goes back to the terrain point in the off state.
                                if (m_arrInRangeMonster.Count > 0 && m_arrInRangeMonster[0] == collisionSoldier)
                                {
                                    collisionSoldier._OnMouseExit();
                                }
                                m_InsideSceneCursor.FixToTerrainPos(transform.position);
                                m_InsideSceneCursor.ChangeState(false);
                            }
                        }
                        TotemTools.ProfilerEndSample();
                    }
                    else
                    {
                        TotemTools.ProfilerEndSample();
                        TotemTools.ProfilerBeginSample("Skill FU 5");

                        if (m_InsideSceneCursor != null)
                        {
                            m_InsideSceneCursor.FixToTerrainPos(transform.position);
                            m_InsideSceneCursor.ChangeState(false);
                        }
                        TotemTools.ProfilerEndSample();
                    }
                }
                else
                {
                    TotemTools.ProfilerEndSample();
                    TotemTools.ProfilerBeginSample("Skill FU 6");
                    // The ray hit no character, so the last hovered soldier gets its exit
                    // callback.
                    if (m_arrInRangeMonster.Count > 0)
                    {
                        m_arrInRangeMonster[0]._OnMouseExit();
                    }
                    if (m_InsideSceneCursor != null)
                    {
                        m_InsideSceneCursor.FixToTerrainPos(transform.position);
                        m_InsideSceneCursor.ChangeState(false);
                    }
                    TotemTools.ProfilerEndSample();
                }
                
            }
            
            TotemTools.ProfilerBeginSample("Skill FU 7");
            
            // Clamps x and z into the skill bounds held by GirdManager; y is left unchanged.
            // Example: with Skill_Max_X = 50, an x of 53 becomes 50.
            Vector3 position = transform.position;

            float Skill_Max_X = GirdManager.Mgr.Skill_Max_X;
            float Skill_Min_X = GirdManager.Mgr.Skill_Min_X;
            float Skill_Max_Z = GirdManager.Mgr.Skill_Max_Z;
            float Skill_Min_Z = GirdManager.Mgr.Skill_Min_Z;

            if (transform.position.x > Skill_Max_X)
                position.x = Skill_Max_X;
            else if (transform.position.x < Skill_Min_X)
                position.x = Skill_Min_X;

            if (transform.position.z > Skill_Max_Z)
                position.z = Skill_Max_Z;
            else if (transform.position.z < Skill_Min_Z)
                position.z = Skill_Min_Z;

            transform.position = position;
            TotemTools.ProfilerEndSample();
        }

        
    }
    /// <summary>
    /// Total buff time in milliseconds. It is set only by CommonOperation for item-backed
    /// single-shot skills, and is 0 otherwise.
    /// </summary>
    public int DanciJinengCorouTime
    {
        get
        {
            return m_iDanciBuffTotalTime;
        }
    }
    private int m_iDanciBuffTotalTime = 0;

    public int Seat
    {
        get
        {
            return m_iPlayerSeat;
        }
        set
        {
            m_iPlayerSeat = value;
        }
    }

    public int iSearchParty
    {
        get
        {
            return m_iSearchParty;
        }
    }

    //哪个技能按钮的技能，-1无意义
    public int Button
    {
        get
        {
            return m_iButton;
        }
        set
        {
            m_iButton = value;
        }
    }

    /// <summary>
    /// Reads the template without a null check, so it needs a successful Init first.
    /// </summary>
    public int PlayerJiNengID
    {
        get
        {
            return m_jnTemplate.ID;
        }
    }

    //如果是Buff类的，消耗在道具背包中的消耗号
    public int ItemInfoID
    {
        get
        {
            return m_iItemInfoID;
        }
        set
        {
            m_iItemInfoID = value;
        }
    }

    /// <summary>
    /// Becomes true as soon as an end is requested, before Update has actually destroyed the
    /// object.
    /// </summary>
    public bool Disposed
    {
        get
        {
            return m_isDisposed || m_isNeedDispose;
        }
    }

    /// <summary>
    /// Set by EndPlayerSkill and DanciPlayerBuffEnd. Update finishes the disposal on the next
    /// frame.
    /// </summary>
    private bool m_isNeedDispose = false;
    private bool m_isDisposed = false;
    /// <summary>
    /// Set to true only when the skill belongs to the local player's seat. It decides whether
    /// soldiers are recoloured as they enter or leave range.
    /// </summary>
    private bool m_isNeedInflunceColor = false;

    /// <summary>
    /// Read only in OnTriggerEnter, where a non-zero value is logged.
    /// </summary>
    public int m_flag = 0;

    /// <summary>
    /// For danTi skills, setting an ID of 0 or more replaces the range list. The new list holds the
    /// first soldier, across all headquarters, whose ActorID matches; if none matches, the list
    /// stays empty. Setting -1 leaves the list unchanged. The setter dereferences the template, so
    /// Init must have run first.
    /// </summary>
    public int ChoosedSoldierID
    {
        get
        {
            return m_iChoosedSoldierID;
        }
        set
        {
            m_iChoosedSoldierID = value;
            if (m_jnTemplate.Range == JnRangeType.danTi && m_iChoosedSoldierID >= 0)
            {
                m_arrInRangeMonster.Clear();
                List<HeadquarterController> arr = GameController.Instance.GetAllHeaderquarters();
                foreach (HeadquarterController hcon in arr)
                {
                    if (hcon == null)
                        continue;
                    bool bFinded = false;
                    foreach (SoldierController sol in hcon.Soldiers)
                    {
                        if (sol == null)
                            continue;
                        if (sol.ActorID == m_iChoosedSoldierID)
                        {
                            HLog.Log("Set A Target Soldier");
                            m_arrInRangeMonster.Add(sol);
                            bFinded = true;
                            break;
                        }
                    }
                    if (bFinded)
                        break;
                }
            }
        }
    }

    public PlayerJinengTemplate JnTemplate
    {
        get
        {
            return m_jnTemplate;
        }
    }

    /// <summary>
    /// Looked up once in Init from the caster's party and seat. KickOutMona charges its cost to
    /// this headquarters.
    /// </summary>
    private HeadquarterController m_ownHeader;
    /// <summary>
    /// Range threshold for area skills, AMParam / 100. It is compared against
    /// EyeController.Distance between a soldier's cross-line and m_GridPos.
    /// </summary>
    private float m_radius;

    /// <summary>
    /// Walks the range list with a manual index so that RemoveAt does not skip the next entry.
    /// Nulls and dead soldiers are dropped. On the physics path, a soldier farther than m_radius
    /// moves back to the trigger list. Entering needs a distance below the radius and leaving needs
    /// one above it, so a soldier at exactly the radius keeps its current state.
    /// </summary>
    private void FixedUpdateQuYu()
    {
        TotemTools.ProfilerBeginSample("Skill FU 3");
        int i = 0;
        while (i < m_arrInRangeMonster.Count)
        {
            //这个怪的碰撞结果发生变化
            SoldierController attackTarget = m_arrInRangeMonster[i];
            if (attackTarget != null)
            {
                if (attackTarget.IsRealDie)
                {
                    attackTarget.RefreshColor();
                    m_arrInRangeMonster.RemoveAt(i);
                    if (m_isNeedInflunceColor)
                    {
                        attackTarget.RefreshColor();
                    }
                }
                else
                {
                    // With custom collision on, membership is handled by OnProcessHCollision, so
                    // living soldiers are only stepped past here.
                    if (!HCollisionManager.m_isUsingUserCollision)
                    {
                        SeekPathController seek = attackTarget.mySeekPathController;
                        float fDistance = EyeController.Distance(seek.PreCrossLine,
                            attackTarget.Attribute.width_body, m_GridPos, 0);

                        if (fDistance > m_radius)
                        {
                            m_arrInTriggerMonster.Add(attackTarget);
                            m_arrInRangeMonster.RemoveAt(i);
                            if (m_isNeedInflunceColor)
                            {
                                attackTarget.RefreshColor();
                            }
                        }
                        else
                        {
                            i++;
                        }
                    }
                    else
                    {
                        i++;
                    }
                    
                }
            }
            else
            {
                m_arrInRangeMonster.RemoveAt(i);
            }
        }
        TotemTools.ProfilerEndSample();
    }
    /// <summary>
    /// Runs only when TryFixedUpdate allows a step and the skill is not ending. It moves trigger
    /// candidates that are now within range, runs the quYu upkeep, ticks the show and ends the
    /// skill when its use count is spent.
    /// </summary>
    public override void TFixedUpdate(float delta) 
    {
		if (!TryFixedUpdate())
			return;
		base.TFixedUpdate(delta);

        if(m_isDisposed || m_isNeedDispose)
            return;

        TotemTools.ProfilerBeginSample("Skill FU 1");
        TotemTools.ProfilerEndSample();
        TotemTools.ProfilerBeginSample("Skill FU 2");
        if(!HCollisionManager.m_isUsingUserCollision)
        {
            int i = 0;
            // Manual index walk: the index only advances when no entry was removed at the current
            // position.
            while (i < m_arrInTriggerMonster.Count)
            {
                //这个怪的碰撞结果发生变化
                SoldierController attackTarget = m_arrInTriggerMonster[i];
                if (attackTarget != null)
                {
                    if (attackTarget.IsRealDie)
                    {
                        m_arrInTriggerMonster.RemoveAt(i);
                    }
                    else
                    {
                        SeekPathController seek = attackTarget.mySeekPathController;

                        float fDistance = EyeController.Distance(seek.PreCrossLine,
                        attackTarget.Attribute.width_body, m_GridPos, 0);

                        // A candidate joins the range list only when its distance is strictly
                        // below m_radius.
                        if (fDistance < m_radius)
                        {

                            m_arrInRangeMonster.Add(attackTarget);
                            m_arrInTriggerMonster.RemoveAt(i);
                            if (m_isNeedInflunceColor)
                            {
                                attackTarget.RefreshInflunceColor();
                            }
                        }
                        else
                        {
                            i++;
                        }
                    }
                    
                }
                else
                {
                    m_arrInTriggerMonster.RemoveAt(i);
                }
            }

        }

        TotemTools.ProfilerEndSample();

        if (m_jnTemplate != null && m_jnTemplate.Range == JnRangeType.quYu)
        {
            FixedUpdateQuYu();
        }

        if (m_jnShow != null)
        {
            m_jnShow.FixedUpdate();
        }

        // When the template has a countLimit and UseTimes has reached zero or below, the skill
        // ends in this step.
        if (m_jnTemplate.countLimit > 0 && UseTimes <= 0)
        {
            EndPlayerSkill();
        }
    }
	
	/// <summary>
	/// -1 means unlimited. Init sets it to countLimit, and the chuangjianchubingdian effect sets it
	/// to at least 1.
	/// </summary>
	public int UseTimes = -1;

    /// <summary>
    /// Init must run before StartJiNeng. It stores the owner, works out the search party, converts
    /// the timers, places the skill and, for quYu, sets up range detection and the first scan. A
    /// null template makes the object destroy itself at once.
    /// </summary>
    public void Init(PlayerJinengTemplate jnTemplate, int iPlayerParty, int iPlayerSeat, int iButton, bool lightOn, Point gridPos)
    {
        m_iButton = iButton;
        if (jnTemplate != null)
        {
            m_iPlayerParty = iPlayerParty;
            m_iPlayerSeat = iPlayerSeat;
            m_jnTemplate = jnTemplate;

            // Both branches of the conditional give countLimit here, because the outer check
            // already requires it to be positive.
            if (jnTemplate.countLimit > 0)
            {
                UseTimes = jnTemplate.countLimit > 0 ? jnTemplate.countLimit : -1;
            }

            // Only the local player's own skill recolours soldiers; skills cast by other seats
            // change targets without tinting them.
            if (m_iPlayerSeat == GameController.Instance.LocalPlayer.Seat)
            {
                m_isNeedInflunceColor = true;
            }

            // youShan and FriendInScreen search the caster's party. diDui and EnemyInScreen search
            // the other party, so party 1 gives 0. The two total types give -1, and any other
            // value keeps the default of -1.
            switch (jnTemplate.targetZhenying)
            {
                case TargetZhenyingType.youShan:
                        m_iSearchParty = iPlayerParty;
                    break;
                case TargetZhenyingType.diDui:
                        m_iSearchParty = iPlayerParty == 0 ? 1 : 0;
                    break;
                case TargetZhenyingType.totalEnemy:
                case TargetZhenyingType.totalFriends:
                        m_iSearchParty = -1;
                    break;
                case TargetZhenyingType.FriendInScreen:
                    m_iSearchParty = iPlayerParty;
                    break;
                case TargetZhenyingType.EnemyInScreen:
                    m_iSearchParty = iPlayerParty == 0 ? 1 : 0;
                    break;
            }

            if (m_ownHeader == null)
            {
                m_ownHeader = GameController.Instance.GetHeaderquarter(iPlayerParty, iPlayerSeat);
            }

            // Example: processTime 5000 and jiangeTime 1000 give 5 s of duration with ticks every
            // 1 s. The first tick also comes 1 s after start.
            m_fProcessTimer = m_jnTemplate.processTime / 1000.0f;
            
            m_fTriggerTimer = m_jnTemplate.jiangeTime / 1000.0f;
            m_fFirstTriggerTimer = m_fTriggerTimer;

            // zhijie skills stay at their current transform; there is no grid snapping or range
            // setup.
            if (m_jnTemplate.jnShifangType == PlayerJnCastType.zhijie)
            {
            }
            else if (m_jnTemplate.jnShifangType == PlayerJnCastType.jianjie ||
                m_jnTemplate.jnShifangType == PlayerJnCastType.camera)
            {
                Vector3 crossLinePos = Vector3.zero;
                // When no grid point is passed in, the point is taken from the mouse in the same
                // way as in Update: ground raycast, clamp to the skill bounds, then convert to
                // grid coordinates.
                if (gridPos == null && !m_RangeLocked && m_jnTemplate != null)
                {
                    Ray ray = Camera.mainCamera.ScreenPointToRay( Input.mousePosition );
                    RaycastHit hitInfo = new RaycastHit();
                    int layerMask = 1 << 8;
                    if(Physics.Raycast(ray, out hitInfo, float.PositiveInfinity,  layerMask))
                        transform.position = hitInfo.point;

                    Vector3 position = transform.position;

                    float Skill_Max_X = GirdManager.Mgr.Skill_Max_X;
                    float Skill_Min_X = GirdManager.Mgr.Skill_Min_X;
                    float Skill_Max_Z = GirdManager.Mgr.Skill_Max_Z;
                    float Skill_Min_Z = GirdManager.Mgr.Skill_Min_Z;

                    if (transform.position.x > Skill_Max_X)
                        position.x = Skill_Max_X;
                    else if (transform.position.x < Skill_Min_X)
                        position.x = Skill_Min_X;

                    if (transform.position.z > Skill_Max_Z)
                        position.z = Skill_Max_Z;
                    else if (transform.position.z < Skill_Min_Z)
                        position.z = Skill_Min_Z;

                    transform.position = position;
                    
                    gridPos = new Point(0, 0);
                    Vector3 v = transform.position - GirdManager.Mgr.mLeftUpConer;
                    if (v.x >= -TMath.Epsilon)
                    {
                        gridPos.x = Mathf.RoundToInt(v.x / GirdManager.Mgr.cellWidth);
                    }
                    if (v.z < TMath.Epsilon)
                    {
                        gridPos.y = Mathf.RoundToInt(-(v.z / GirdManager.Mgr.cellWidth));
                    }
                }

                // Snaps the skill onto the grid cross-line position of its cell. The effects and
                // the distance checks use this point.
                if (gridPos != null)
                {
                    m_GridPos = gridPos;
                    crossLinePos = GirdManager.Mgr.GetCrossLinePos(m_GridPos.x, m_GridPos.y);
                    transform.position = crossLinePos;
                }

                if (m_jnTemplate.Range == JnRangeType.quYu)
                {
                    // Example: AMParam 350 gives a search radius of 3.5.
                    m_fSearchRadius = m_jnTemplate.AMParam / 100.0f;
                    m_radius = m_jnTemplate.AMParam / 100.0f;
                    if (!HCollisionManager.m_isUsingUserCollision)
                    {
                        // Unity sends trigger messages only when one of the two colliders has a
                        // Rigidbody. It is kinematic and has no gravity, so it only carries the
                        // trigger.
                        m_sphere = (SphereCollider)gameObject.AddComponent(typeof(SphereCollider));
                        m_RigidBody = (Rigidbody)gameObject.AddComponent(typeof(Rigidbody));
                        if (m_RigidBody != null)
                        {
                            m_RigidBody.collisionDetectionMode = CollisionDetectionMode.Discrete;
                            m_RigidBody.isKinematic = true;
                            m_RigidBody.useGravity = false;
                        }
                        if (m_sphere != null)
                        {
                            m_sphere.isTrigger = true;
                            GirdManager gm = GirdManager.Mgr;
                            m_radius = m_jnTemplate.AMParam / 100.0f;

                            // The physics sphere is wider than m_radius: it measures (AMParam /
                            // 100 + 5) × cellWidth world units. Example: AMParam 300 with
                            // cellWidth 2 gives (3 + 5) × 2 = 16. Soldiers therefore enter the
                            // trigger list early, and the exact distance test decides when they
                            // count as in range.
                            m_sphere.radius = (m_jnTemplate.AMParam / 100.0f + 5.0f) * gm.cellWidth;
                            gameObject.layer = LayerMask.NameToLayer("eyeview");
                        }

                        if (gridPos != null && m_RigidBody != null)
                        {
                            m_RigidBody.MovePosition(crossLinePos);
                        }
                    }
                    // Trigger events only report soldiers entering after this point, so soldiers
                    // that are already inside are collected here once.
                    if (gridPos != null)
                    {
                        //检测军营内怪物
                        //只考虑改变位置，不考虑值改变导致的碰撞情况改变
                        List<HeadquarterController> arrHeader = new List<HeadquarterController>();

                        // Search party 0 scans party 0's headquarters; any other value, including
                        // -1, scans party 1.
                        if (m_iSearchParty == 0)
                        {
                            arrHeader = GameController.Instance.GetHeaderquarters(0);
                        }
                        else
                        {
                            arrHeader = GameController.Instance.GetHeaderquarters(1);
                        }
                        foreach (HeadquarterController header in arrHeader)
                        {
                            if (header == null)
                            {
                                continue;
                            }
                            foreach (SoldierController sol in header.Soldiers)
                            {
                                if (sol == null)
                                {
                                    continue;
                                }

                                if (sol == null || sol.IsRealDie)
                                    continue;
                                SeekPathController seek = sol.mySeekPathController;
                                if (EyeController.Distance(seek.PreCrossLine,
                                    sol.Attribute.width_body, m_GridPos, 0) < m_radius)
                                {

                                    m_arrInRangeMonster.Add(sol);
                                    if (m_isNeedInflunceColor)
                                        sol.RefreshInflunceColor();
                                }
                            }
                        }
                    }
                    // Trigger handling is switched on only after the first scan, so the two do not
                    // overlap.
                    m_isCanDoSearch = true;
                }
                else if (m_jnTemplate.Range == JnRangeType.danTi)
                {
                    // Without lightOn, no aiming cursor exists, and all cursor updates in Update
                    // are skipped.
                    if (lightOn)
                    {
                        m_InsideSceneCursor = InsideSceneCursor.CreateIndiseSceneCusor();
                    }
                }
                else
                {
                }
            }

            // Every valid Init shows the skill name on the fight HUD, whatever the cast type.
            FightHUD fightHud = uiAttachment.Instance.getFightHUD();
            if (fightHud != null)
            {
                fightHud.CreateShowPlayerSkillName(jnTemplate, iPlayerParty, iPlayerSeat);
            }
        }
        else
        {
            m_isDisposed = true;
            base.OnDestroy();
            GameObject.Destroy(gameObject);
            TotemDebug.LogWarning("Logic Error: Player Skill Template is not available.");
        }
    }

    /// <summary>
    /// With xiaohaoType 1, xiaohaoParams[0] is deducted from both Mofazhi and RealMofazhi of the
    /// caster's headquarters, without clamping. Example: 100 with a cost of 30 leaves 70. Any other
    /// type costs nothing here.
    /// </summary>
    public void KickOutMona()
    {
        int xiaohaoType = m_jnTemplate.xiaohaoType;
        switch (xiaohaoType)
        {
            case 0:
                break;
            case 1:
                m_ownHeader.Mofazhi -= m_jnTemplate.xiaohaoParams[0];
                m_ownHeader.RealMofazhi -= m_jnTemplate.xiaohaoParams[0];
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Waits, applies every effect once, then ends the skill processTime seconds later through
    /// EndDanciJineng.
    /// </summary>
    public IEnumerator StartDanciJineng(float waitTime)
    {
        yield return new myDelaySeconds(waitTime);

        DoEffectToTarget();

        myStartCoroutine(EndDanciJineng(m_jnTemplate.processTime / 1000.0f));
        yield return 1;
    }

    /// <summary>
    /// Ends the skill after the given delay in seconds.
    /// </summary>
    public IEnumerator EndDanciJineng(float waitTime)
    {
        yield return new myDelaySeconds(waitTime);
        EndPlayerSkill();
    }

    /// <summary>
    /// Called by StartJiNeng once the range is locked; it removes the aiming cursor. A positive
    /// interval gives repeating ticks, with ticks = floor(duration / interval). Example: 5.0 / 1.5
    /// gives 3 ticks at 1.5, 3.0 and 4.5 s, and the skill ends after the remaining 0.5 s. If either
    /// timer is not positive, there is a single tick.
    /// </summary>
    public void CommonOperation()
    {
        if (m_InsideSceneCursor != null)
        {
            GameObject.Destroy(m_InsideSceneCursor.gameObject);
            m_InsideSceneCursor = null;
        }

        if (m_jnTemplate.jiangeTime > 0)
        {
            if (m_fTriggerTimer > float.Epsilon && m_fProcessTimer > float.Epsilon)
            {
                m_iTriggerTimes = Mathf.FloorToInt(m_fProcessTimer / m_fTriggerTimer);
            }
            else
            {
                m_iTriggerTimes = 1;
            }
            // A process time shorter than one interval yields zero ticks; then no tick runs and
            // the skill ends after its process time.
            if (m_iTriggerTimes <= 0)
            {
                myStartCoroutine(EndDanciJineng(m_fProcessTimer));
                return;
            }
            HLog.Log("myStartCoroutine(TriggerJiNengEffect(m_fFirstTriggerTimer:" + m_fFirstTriggerTimer + " At" + NetEventManager.Instance.curTime);
            myStartCoroutine(TriggerJiNengEffect(m_fFirstTriggerTimer));
        }
        else
        {
            // An item-backed single shot also gives a PBT_JuanZhou player buff. Its length is the
            // longest of the buff effects' total times and, for a qumiwu effect, processTime, in
            // milliseconds. Example: a 8000 ms buff and a 5000 ms qumiwu give 8000, so the buff
            // lasts 8 s.
            if (m_iItemInfoID > 0)
            {
                int BuffTime = 0;
                for (int nLoopBtTime = 0; nLoopBtTime < m_jnTemplate.jnEffects.Length; nLoopBtTime++)
                {
                    if (m_jnTemplate.jnEffects[nLoopBtTime].xiaoguoType == JnEffectType.buff)
                    {
                        JnBuffTemplate jnBuffBT = GameConf.Conf4Instance.GetJnBuffTemplateByID(m_jnTemplate.jnEffects[nLoopBtTime].iParam[0]);
                        if (jnBuffBT != null)
                        {
                            BuffTime = Mathf.Max(BuffTime, jnBuffBT.GetTotalTime());
                        }
                    }
                    else if (m_jnTemplate.jnEffects[nLoopBtTime].xiaoguoType == JnEffectType.qumiwu)
                    {
                        BuffTime = Mathf.Max(BuffTime, m_jnTemplate.processTime);
                    }
                }
                HLog.Log(" Danci jineng Buff: " + new TotemString(m_jnTemplate.Name_ID).GetSystemString() + " Time:" + BuffTime);
                HiccupPlayer hPlayer = GameController.Instance.getPlayerBySeat(m_iPlayerSeat);
                hPlayer.PushPlayerBuff(new PlayerBuff(PlayerBuffType.PBT_JuanZhou, m_jnTemplate, null, BehaviourMgr.fixedTime, BehaviourMgr.fixedTime + BuffTime / 1000.0f));
                hPlayer.RefreshHudShowPlayerBuff();
                m_iDanciBuffTotalTime = BuffTime;
            }

            // On this branch jiangeTime is not positive, so the delay before the single shot is
            // zero or negative seconds.
            myStartCoroutine(StartDanciJineng(m_fFirstTriggerTimer));
        }
    }

    /// <summary>
    /// Marks the tutorial cast flag, tells the caster's headquarters that the skill is active,
    /// locks the range, starts the visuals and then runs CommonOperation.
    /// </summary>
    public void StartJiNeng()
    {
        if (GameController.Instance.IsTutorial)
        {
            TutorialPlayerController hhom = (TutorialPlayerController)GameController.Instance.getPlayerBySeat(1);
            if (hhom != null)
                hhom.HasCastJineng = true;
        }
        if (m_iPlayerSeat == GameController.Instance.LocalPlayer.Seat)
        {
        }
        else
        {
            HiccupPlayer hplayer = GameController.Instance.getPlayerBySeat(m_iPlayerSeat);
        }
        HeadquarterController headerquarter = GameController.Instance.GetHeaderquarter(m_iPlayerParty, m_iPlayerSeat);

        //设置用户技能正在生效
        headerquarter.OnUsingPlayerJiNengForView(this, true);

        // Locking before CommonOperation keeps Update from moving the skill after it has been
        // cast.
        m_RangeLocked = true;

        {
            // With a positive processTime, a JnShow follows the skill's position and is ticked
            // each fixed step. Otherwise an independent show plays once at the current position.
            if (m_jnTemplate.jinengShowID >= 0)
            {
                if (m_jnTemplate.processTime > 0)
                {
                    m_jnShow = new JnShow();

                    JnShowConfData sShowData = GameConf.Conf2Instance.GetJinengShowById(m_jnTemplate.jinengShowID);
                    if (sShowData != null)
                    {
                        m_jnShow.Initialize(sShowData);
                        m_jnShow.TargetPosition = transform.position;
                        m_jnShow.IsPlayerJiNeng = true;
                        m_jnShow.Start();
                    }
                }
                if (m_jnTemplate.processTime <= 0)
                {
                    HLog.Log("技能表现不跟随。" + transform.position);
                    IndependentJnShow.CreateIndependetJnShow(m_jnTemplate.jinengShowID, transform.position);
                }
            }

            // The value passed with the icon show depends on the mode. In normal mode it is 2 for
            // single player and 0 or 1 by the headquarters seat otherwise. In other modes it is 0
            // or 1 by seat.
            if (m_jnTemplate.IconShowID >= 0)
            {
                if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal)
                {
                    if (!GameController.Instance.IsSinglePlayer)
                    {
                        HLog.LogError("游戏模式不为IsSinglePlayer");
                        if (headerquarter.m_iSeat == 0)
                        {
                            IndependentJnShow.CreateIndependetJnShow(m_jnTemplate.IconShowID, 0);
                        }
                        else
                        {
                            IndependentJnShow.CreateIndependetJnShow(m_jnTemplate.IconShowID, 1);
                        }
                    }
                    else
                    {
                        IndependentJnShow.CreateIndependetJnShow(m_jnTemplate.IconShowID, 2);
                    }
                }
                else
                {
                    if (headerquarter.m_iSeat == 0)
                    {
                        IndependentJnShow.CreateIndependetJnShow(m_jnTemplate.IconShowID, 0);
                    }
                    else
                    {
                        IndependentJnShow.CreateIndependetJnShow(m_jnTemplate.IconShowID, 1);
                    }
                }
            }
        }

        CommonOperation();
    }

    /// <summary>
    /// Undoes the create-point effect, ends the headquarters' active-skill state, restores soldier
    /// colours and destroys the show. The object itself is not destroyed here: it is only marked,
    /// and Update destroys it on the next frame.
    /// </summary>
    public void EndPlayerSkill()
    {
        TotemTools.ProfilerBeginSample("EndPlayerSkill");
        EndDoEffectToTarget();
        HeadquarterController headerquarter = GameController.Instance.GetHeaderquarter(m_iPlayerParty, m_iPlayerSeat);
        headerquarter.OnUsingPlayerJiNengForView(this, false);

        if (m_isNeedInflunceColor)
        {
            foreach (SoldierController sol in m_arrInRangeMonster)
            {
                if (sol != null)
                {
                    sol.RefreshColor();
                }
            }
        }

        if (m_jnShow != null)
        {
            m_jnShow.Destroy();
        }
        bool needRefreshItemIndex = IsQuanTi() ? m_iItemInfoID > 0 : false;
        m_isNeedDispose = true;

        m_SoldierCollisionContainer.Clear();
        m_SoldierRefreshContainer.Clear();
        TotemTools.ProfilerEndSample();
    }

    /// <summary>
    /// Does nothing if the skill is already ending. Otherwise, after the wait it removes the
    /// PBT_JuanZhou buff, refreshes the HUD, clears the item ID and marks the skill for disposal.
    /// </summary>
    public IEnumerator DanciPlayerBuffEnd(float waitTime)
    {
        if (m_isDisposed || m_isNeedDispose)
            yield break;
        yield return new myDelaySeconds(waitTime);

        HiccupPlayer hPlayer = GameController.Instance.getPlayerBySeat(m_iPlayerSeat);
        hPlayer.RemovePlayerBuff(new PlayerBuff(PlayerBuffType.PBT_JuanZhou, m_jnTemplate, null, BehaviourMgr.fixedTime, BehaviourMgr.fixedTime + (m_jnTemplate.processTime) / 1000.0f));
        hPlayer.RefreshHudShowPlayerBuff();
        m_iItemInfoID = 0;
        m_isNeedDispose = true;
    }

    //表现
    public IEnumerator TriggerJiNengEffect(float waitTime)
    {
        if (m_isDisposed || m_isNeedDispose)
            yield break;
        yield return new myDelaySeconds(waitTime);
        // Handles an entry with no ticks left: it only waits the remainder and ends, without
        // applying any effect.
        if (m_iTriggerTimes <= 0)
        {
            float fLeftTime = 0;
            if (m_fTriggerTimer > float.Epsilon && m_fProcessTimer > float.Epsilon)
            {
                fLeftTime = m_fProcessTimer - Mathf.FloorToInt(m_fProcessTimer / m_fTriggerTimer) * m_fTriggerTimer;
            }
            if (fLeftTime > float.Epsilon)
                yield return new myDelaySeconds(fLeftTime);
            
            EndPlayerSkill();
            yield break;
        }
        DoEffectToTarget();
        m_iTriggerTimes -= 1;
        if (m_iTriggerTimes <= 0)
        {
            float fLeftTime = 0;
            if (m_fTriggerTimer > float.Epsilon && m_fProcessTimer > float.Epsilon)
            {
                fLeftTime = m_fProcessTimer - Mathf.FloorToInt(m_fProcessTimer / m_fTriggerTimer) * m_fTriggerTimer;
            }
            if (fLeftTime > float.Epsilon)
                yield return new myDelaySeconds(fLeftTime);
            EndPlayerSkill();
            yield break;
        }
        myStartCoroutine(TriggerJiNengEffect(m_fTriggerTimer));
    }

    /// <summary>
    /// BaiFenBi damage is a percentage of the soldier's Attribute.HP. Example: HP 800 with
    /// parameter 25 deals 200. Any other parameter type deals iParam[0] as a flat amount.
    /// </summary>
    private void DoEffectToTargetShangHai(int i)
    {
        foreach (SoldierController sol in m_arrInRangeMonster)
        {
            if (sol == null)
                continue;
            float fPlayerJiNengAttackValue = 0.0f;
            if (m_jnTemplate.jnEffects[i].ParamType == ParamDataType.BaiFenBi)
            {
                fPlayerJiNengAttackValue = (float)sol.Attribute.HP * (float)m_jnTemplate.jnEffects[i].iParam[0] / 100.0f;
            }
            else
            {
                fPlayerJiNengAttackValue = m_jnTemplate.jnEffects[i].iParam[0];
            }
            sol.Soldier_OnPlayerJiNengAttack(fPlayerJiNengAttackValue, m_jnTemplate, m_iPlayerParty, m_iPlayerSeat);
            if (m_jnTemplate.Showjibiaoxian > 0)
                sol.PlayOnJnAttackedEffect(m_jnTemplate.Showjibiaoxian, sol);
        }
    }

    /// <summary>
    /// guDingZhi heals a flat iParam[0]. Otherwise the heal is a percentage of MaxHP, truncated.
    /// Example: MaxHP 450 at 10% heals 45.
    /// </summary>
    private void DoEffectToTargetZhiLiao(int i)
    {
        foreach (SoldierController sol in m_arrInRangeMonster)
        {
            if (sol == null)
                continue;
            if (m_jnTemplate.jnEffects[i].ParamType == ParamDataType.guDingZhi)
            {
                sol.Soldier_OnGetHp(m_jnTemplate.jnEffects[i].iParam[0], true);
            }
            else
            {
                sol.Soldier_OnGetHp((int)(sol.MaxHP * (m_jnTemplate.jnEffects[i].iParam[0] / 100.0f)), true);
            }
            if (m_jnTemplate.Showjibiaoxian > 0)//技能显示id需要模板表中进行配置
                sol.PlayOnJnAttackedEffect(m_jnTemplate.Showjibiaoxian, sol);
        }
    }

    /// <summary>
    /// A trap template of type xiaoBing creates one trap on each living soldier in range.
    /// zhidingDian creates a single trap at m_GridPos, and any other type only logs an error. An
    /// unknown trap ID does nothing.
    /// </summary>
    private void DoEffectToTargetTrap(int i)
    {
        TrapTemplate traptmpl = GameConf.Instance.GetTrapTemplateByID(m_jnTemplate.jnEffects[i].iParam[0]);
        if (traptmpl != null)
        {
            if (traptmpl.TargetPoint == ShifangdianType.xiaoBing && m_arrInRangeMonster.Count > 0)//如果目标放置点的类型是小兵且怪物数目大于0
            {
                for (int a = 0; a < m_arrInRangeMonster.Count; a++)
                {
                    if (m_arrInRangeMonster[a] != null && !m_arrInRangeMonster[a].IsRealDie)
                    {
                        SoldierController echoSoldier = m_arrInRangeMonster[a];
                        if (echoSoldier != null)
                        {
                            AttackTrap.CreateAttackTrap(m_jnTemplate.jnEffects[i].iParam[0], echoSoldier, m_iPlayerParty, m_iPlayerSeat, null);
                            if (m_jnTemplate.Showjibiaoxian > 0)
                                echoSoldier.PlayOnJnAttackedEffect(m_jnTemplate.Showjibiaoxian, echoSoldier);
                        }
                    }
                }
            }
            else if (traptmpl.TargetPoint == ShifangdianType.zhidingDian)
            {
                AttackTrap.CreateAttackTrap(m_jnTemplate.jnEffects[i].iParam[0], m_GridPos, m_iPlayerParty, m_iPlayerSeat, null);
            }
            else
            {
                HLog.LogError("Wrong ShifangdianType");
            }
        }
    }

    /// <summary>
    /// Pushes the buff with ID iParam[0] onto every non-null soldier in range, credited to the
    /// caster's party and seat.
    /// </summary>
    private void DoEffectToTargetBuff(int i)
    {
        foreach (SoldierController sol in m_arrInRangeMonster)
        {
            if (sol == null)
                continue;
            sol.PushBuff(m_jnTemplate.jnEffects[i].iParam[0], null, m_iPlayerParty, m_iPlayerSeat, m_jnTemplate.attackType, null);
        }
    }

    /// <summary>
    /// With a chosen soldier ID above 0, that living soldier of the caster's own headquarters is
    /// killed and MP rises by iParam[0], capped at MaxMofazhi. Example: 90 + 20 with a cap of 100
    /// gives 100. Otherwise the caster's soldier with the lowest positive HP is killed, and the
    /// headquarters gains iParam[0] coins instead of MP.
    /// </summary>
    private void DoEffectToTargetjiaMP(int i)
    {
        HeadquarterController header = GameController.Instance.GetHeaderquarter(m_iPlayerParty, m_iPlayerSeat);
        if(ChoosedSoldierID > 0)
        {
            foreach (SoldierController sol in header.Soldiers)
            {
                if (sol == null)
                    continue;
                if (sol.ActorID == ChoosedSoldierID && !sol.IsDie)
                {
                    header.Mofazhi = Mathf.Min(header.MaxMofazhi, header.Mofazhi + m_jnTemplate.jnEffects[i].iParam[0]);
                    header.RealMofazhi = Mathf.Min(header.MaxMofazhi, header.RealMofazhi + m_jnTemplate.jnEffects[i].iParam[0]);
                    sol.isKillBySelf = true;
                    sol.Soldier_OnPlayerJiNengAttack(float.MaxValue, m_jnTemplate, m_iPlayerParty, m_iPlayerSeat);
                    if (m_jnTemplate.Showjibiaoxian > 0)
                        sol.PlayOnJnAttackedEffect(m_jnTemplate.Showjibiaoxian, sol);
                    break;
                }
            }
        }
        else
        {
            float minLeftHp = float.MaxValue;
            SoldierController minLeftHpSol = null;
            foreach (SoldierController sol in header.Soldiers)
            {
                if (sol != null && !sol.IsRealDie && sol.HP < minLeftHp && sol.HP > 0)
                {
                    minLeftHpSol = sol;
                    minLeftHp = sol.HP;
                }
            }
            if (minLeftHpSol != null)
            {
                header.Coins += m_jnTemplate.jnEffects[i].iParam[0];
                header.RealCoin += m_jnTemplate.jnEffects[i].iParam[0];
                minLeftHpSol.isKillBySelf = true;
                minLeftHpSol.Soldier_OnPlayerJiNengAttack(999999, m_jnTemplate, m_iPlayerParty, m_iPlayerSeat);
                if (m_jnTemplate.Showjibiaoxian > 0)
                    minLeftHpSol.PlayOnJnAttackedEffect(m_jnTemplate.Showjibiaoxian, minLeftHpSol);
            }
        }


    }

    /// <summary>
    /// Only the local player's client sets MapOpentimer, to the skill duration in seconds.
    /// </summary>
    private void DoEffectToTargetQuMiWu(int i)
    {
        if (m_iPlayerSeat == GameController.Instance.LocalPlayer.Seat)
        {
            GameController.Instance.MapOpentimer = m_fProcessTimer;
        }
    }

    /// <summary>
    /// Adds iParam[0] to both MP values of the caster's headquarters, each capped at MaxMofazhi.
    /// canCondition blocks the cast when MP is already at the cap.
    /// </summary>
    private void DoEffectToTargetJiaMPZhijie(int i)
    {
        HeadquarterController header = GameController.Instance.GetHeaderquarter(m_iPlayerParty, m_iPlayerSeat);


        header.Mofazhi = Mathf.Min(header.MaxMofazhi, header.Mofazhi + m_jnTemplate.jnEffects[i].iParam[0]);
        header.RealMofazhi = Mathf.Min(header.MaxMofazhi, header.RealMofazhi + m_jnTemplate.jnEffects[i].iParam[0]);
    }

    /// <summary>
    /// Finds the chosen living soldier of the caster and spawns a replacement through
    /// ForceCreateSoldier, using the same SoldierInfo and current HP. It then kills the original as
    /// a self-kill. FuBen mode reads the config from the FuBen table.
    /// </summary>
    private void DoEffectToTargetDantihuicheng(int i)
    {
        HeadquarterController header = GameController.Instance.GetHeaderquarter(m_iPlayerParty, m_iPlayerSeat);

        foreach (SoldierController sol in header.Soldiers)
		{
            if(sol == null) continue;
            if (sol.ActorID == ChoosedSoldierID && !sol.IsDie)
            {
                HiccupPlayer hPlayer =  GameController.Instance.getPlayerBySeat(m_iPlayerSeat);
                SoldierBaseInfo sbInfo;
                if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen)
                    sbInfo = hPlayer.FuBen_SoldierBaseInfo_Array_Conf[sol.SoldierInfo];
                else
                    sbInfo = hPlayer.SoldierBaseInfo_Array_Conf[sol.SoldierInfo];

                header.ForceCreateSoldier(sbInfo, sol.SoldierInfo, sol.HP);
                sol.isKillBySelf = true;
                sol.IsDie = true;
                sol.SoldierDieSpesic();
                break;
            }
        }
    }

    /// <summary>
    /// Gives this skill to the caster's headquarters as its create-point skill. EndDoEffectToTarget
    /// clears it again when the skill ends.
    /// </summary>
    private void DoEffectToTargetChuangjianchubingdian(int i)
    {
        HeadquarterController header = GameController.Instance.GetHeaderquarter(m_iPlayerParty, m_iPlayerSeat);

        header.SetCreatePointSkill = this;
    }
    /// <summary>
    /// Deals iParam[0] to each soldier in range. For every soldier that dies, the caster receives
    /// iParam[1] percent of that soldier's money_create_soldier, truncated. Example: 200 × 30 / 100
    /// gives 60.
    /// </summary>
    private void DoEffectToTargetDianjinshu(int i)
    {
        foreach (SoldierController sol in m_arrInRangeMonster)
        {
            if (sol == null)
                continue;
            sol.Soldier_OnPlayerJiNengAttack(m_jnTemplate.jnEffects[i].iParam[0], m_jnTemplate, m_iPlayerParty, m_iPlayerSeat);

            if (sol == null || sol.IsDie)
            {

                HeadquarterController header = GameController.Instance.GetHeaderquarter(m_iPlayerParty, m_iPlayerSeat);

                int moneyDrop = (int)(sol.Attribute.money_create_soldier * m_jnTemplate.jnEffects[i].iParam[1] / 100.0f);
                header.OnReceiveMoney(moneyDrop);
            }
        }
    }

    /// <summary>
    /// QuanTi skills first replace the target list with every soldier of the enemy or friendly
    /// headquarters; these can include nulls or dead soldiers, which the effects skip. Then each
    /// configured effect runs in template order against the same list.
    /// </summary>
    private void DoEffectToTarget()
    {
        TotemTools.ProfilerBeginSample("DoEffectToTarget");

        if (IsQuanTi())
        {
            m_arrInRangeMonster.Clear();
            List<HeadquarterController> arr = new List<HeadquarterController>();

            if (m_jnTemplate.targetZhenying == TargetZhenyingType.totalEnemy)
            {
                arr = GameController.Instance.GetHeaderquarters(m_iPlayerParty == 0 ? 1 : 0);
            }
            else if (m_jnTemplate.targetZhenying == TargetZhenyingType.totalFriends)
            {
                arr = GameController.Instance.GetHeaderquarters(m_iPlayerParty);
            }

            foreach (HeadquarterController hcon in arr)
            {
                m_arrInRangeMonster.AddRange(hcon.Soldiers);
            }
        }
        for (int i = 0; i < m_jnTemplate.jnEffects.Length; i++)
        {
            HLog.Log("----m_jnTemplate.jnEffects[i].xiaoguoType : " + m_jnTemplate.jnEffects[i].xiaoguoType);
            switch (m_jnTemplate.jnEffects[i].xiaoguoType)
            {
                case JnEffectType.shangHai:
                    DoEffectToTargetShangHai(i);
                    break;
                case JnEffectType.zhiLiao:
                    DoEffectToTargetZhiLiao(i);
                    break;
                case JnEffectType.trap:
                    DoEffectToTargetTrap(i);
                    break;
                case JnEffectType.buff:
                    DoEffectToTargetBuff(i);
                    break;
                case JnEffectType.jiaMP:
                    DoEffectToTargetjiaMP(i);
                    break;
                case JnEffectType.qumiwu:
                    DoEffectToTargetQuMiWu(i);
                    break;
                case JnEffectType.jiaMPZhijie:
                    DoEffectToTargetJiaMPZhijie(i);
                    break;
                case JnEffectType.dantihuicheng:
                    DoEffectToTargetDantihuicheng(i);
                    break;
                case JnEffectType.chuangjianchubingdian:
                    // Sets the use count that TFixedUpdate checks against countLimit, to at least
                    // 1.
                    UseTimes = Mathf.Max(m_jnTemplate.jnEffects[i].iParam[0], 1);
                    DoEffectToTargetChuangjianchubingdian(i);
                    break;
                case JnEffectType.dianjinshu:
                    DoEffectToTargetDianjinshu(i);
                    break;
            }
        }
        TotemTools.ProfilerEndSample();
    }

    /// <summary>
    /// 技能结束的时候，操作一次
    /// </summary>
    private void EndDoEffectToTarget()
    {
        // Only the create-point effect needs undoing; the other effects are left as they are.
        for (int i = 0; i < m_jnTemplate.jnEffects.Length; i++)
        {
            switch (m_jnTemplate.jnEffects[i].xiaoguoType)
            {
                case JnEffectType.chuangjianchubingdian:
                    HeadquarterController header = GameController.Instance.GetHeaderquarter(m_iPlayerParty, m_iPlayerSeat);
                    header.SetCreatePointSkill = null;
                    break;
            }
        }
    }

    /// <summary>
    /// Adds a living soldier only once, and tints it only if the skill belongs to the local player.
    /// </summary>
    public void OnSoldierTriggerEnter(SoldierController soldier)
    {
        if (soldier != null && !soldier.IsRealDie)
        {
            int i = m_arrInRangeMonster.IndexOf(soldier);
            if (i == -1)
            {
                m_arrInRangeMonster.Add(soldier);
                if (m_isNeedInflunceColor)
                    soldier.RefreshInflunceColor();
            }
        }
    }

    /// <summary>
    /// Removes the soldier if it is in the list and restores its colour for the local player.
    /// </summary>
    public void OnSoldierTriggerExit(SoldierController soldier)
    {
        if (soldier != null)
        {
            int i = m_arrInRangeMonster.IndexOf(soldier);
            if (i >= 0)
            {
                m_arrInRangeMonster.RemoveAt(i);
                if (m_isNeedInflunceColor)
                    soldier.RefreshColor();
            }
        }
    }

    /// <summary>
    /// Unity physics callback. The tag filter depends on m_iSearchParty: 0 needs "LeftMonster", 1
    /// needs "RightMonster" and -1 accepts any tag containing "Monster". A new living soldier goes
    /// only into the trigger list, and TFixedUpdate moves it into range later.
    /// </summary>
    private void OnTriggerEnter(Collider obj)
    {
        if (!m_isCanDoSearch)
        {
            return;
        }
        string filterString = "Monster";
        if (m_iSearchParty == 0)
        {
            filterString = "LeftMonster";
        }
        else if (m_iSearchParty == 1)
        {
            filterString = "RightMonster";
        }
        if (obj.gameObject.tag.Contains(filterString))
        {
            SoldierController sol = (SoldierController)obj.gameObject.GetComponent(typeof(SoldierController));
            if (sol != null && !sol.IsRealDie && m_arrInTriggerMonster.IndexOf(sol) == -1)
            {
                if (m_arrInRangeMonster.IndexOf(sol) == -1)
                {
                    if (m_flag != 0)
                        Debug.LogError("4:m_flag" + m_flag);

                    m_arrInTriggerMonster.Add(sol);
                }
            }
        }
    }

    /// <summary>
    /// Matches any tag containing "Monster", whatever the search party, and removes the soldier
    /// from both lists.
    /// </summary>
    private void OnTriggerExit(Collider obj)
    {
        if (!m_isCanDoSearch)
        {
            return;
        }
        if (obj != null && obj.gameObject.tag.Contains("Monster"))
        {
            SoldierController sol = (SoldierController)obj.gameObject.GetComponent(typeof(SoldierController));
            m_arrInTriggerMonster.Remove(sol);
            m_arrInRangeMonster.Remove(sol);
            if (m_isNeedInflunceColor)
                sol.RefreshColor();
        }
    }

    /// <summary>
    /// Adds a soldier directly, ignoring range. It skips soldiers that are dead by IsDie and those
    /// already present.
    /// </summary>
    public void AddSoldier(SoldierController sol)
    {
        if (sol != null && !sol.IsDie && !m_arrInRangeMonster.Contains(sol))
        {
            m_arrInRangeMonster.Add(sol);
            if (m_isNeedInflunceColor)
                sol.RefreshInflunceColor();
        }
    }

    /// <summary>
    /// Restores the tint of every soldier before emptying the list; the colour change only applies
    /// for the local player.
    /// </summary>
    public void ClearSoldier()
    {
        foreach (SoldierController sol in m_arrInRangeMonster)
        {
            if (sol != null && m_isNeedInflunceColor)
                sol.RefreshColor();
        }
        m_arrInRangeMonster.Clear();
    }

    /// <summary>
    /// Collects one overlap for the current pass. Duplicates are not filtered here.
    /// </summary>
    public void OnHCollisionViewSoldier(SoldierController sol)
    {
        m_SoldierRefreshContainer.Add(sol);
    }

    //玩家技能触发与解除触发
    public void OnProcessHCollision()
    {
        int index = 0;
        //寻找出进入了的单位，其角标是OnProces之前存在，OnProces之后存在(在这里指向Container)
        foreach (SoldierController sol in m_SoldierRefreshContainer)
        {
            index = m_SoldierCollisionContainer.IndexOf(sol);
            if (index < 0)
            {
                OnSoldierTriggerEnter(sol);
            }
            else
            {
                m_SoldierCollisionContainer.RemoveAt(index);
            }
        }
        
        //寻找出已经筛选出离开了的单位，直接扔出去
        foreach (SoldierController sol in m_SoldierCollisionContainer)
        {
            if (sol != null)
            {
                OnSoldierTriggerExit(sol);
            }
        }
        
        m_SoldierCollisionContainer.Clear();
        //把识别到在区域内的单位存储起来
        m_SoldierCollisionContainer.AddRange(m_SoldierRefreshContainer);
        m_SoldierRefreshContainer.Clear();
    }
    
    /// <summary>
    /// Returns false only when the template has a jiaMPZhijie effect and the local player's
    /// headquarters already has full MP. Otherwise it returns true.
    /// </summary>
    public static bool canCondition(PlayerJinengTemplate PLJNTemplate)
    {
        for (int j = 0; j < PLJNTemplate.jnEffects.Length; j++)
        {
            switch (PLJNTemplate.jnEffects[j].xiaoguoType)
            {
                case JnEffectType.jiaMPZhijie:
                    HeadquarterController hcont = GameController.Instance.GetHeaderquarter(
                        GameController.Instance.GetLocalPlayer().Party,
                        GameController.Instance.GetLocalPlayer().Seat);
                    if (hcont.Mofazhi >= hcont.MaxMofazhi)
                    {
                        return false;
                    }
                    break;
            }
        }
        return true;
    }

    public enum GuiEffectPos
    {
        Left,
        Right,
        Center,
        Unknow

    }
}
