/*
 * Tracks which enemy soldiers and enemy headquarters a unit can perceive, answers targeting
 * queries over them, and adds queries over friendly units. Candidates arrive through Unity trigger
 * callbacks, through ForceSee, or through per-cycle collision reports that OnProcessHCollision
 * turns into enter and exit events; soldiers land in m_arrEnterMonster and headquarters in a
 * three-slot seat array. Each TFixedUpdate moves candidates that are alive, visible to the seek
 * path and neither Jitui nor Jifei into m_arrInRangeMonster, demotes the rest, drops a lock that
 * is no longer confirmed and sorts the in-range list with DisComparer. TryLockEnemy, the range
 * tests, the counts and the area lists then read that list and array, measuring with the static
 * grid Distance in cross-line units. The unit's controller references are assigned from outside,
 * and the parent object's tag decides which side counts as enemy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;



/// <summary>
/// Component placed under a unit's object; the base class supplies the Awake, OnDestroy, TStart,
/// TFixedUpdate and TryFixedUpdate hooks overridden or called here.
/// </summary>
public class EyeController : FixedUpdateLimitBehaviour
{
    /// <summary>
    /// Soldiers reported in the previous OnProcessHCollision pass; compared with
    /// m_SoldierRefreshContainer to find which ones entered or left, then replaced by it.
    /// </summary>
    public List<SoldierController> m_SoldierCollisionContainer = new List<SoldierController>();
    /// <summary>
    /// Soldiers reported through OnHCollisionViewSoldier since the last OnProcessHCollision;
    /// emptied at the end of each pass.
    /// </summary>
    public List<SoldierController> m_SoldierRefreshContainer = new List<SoldierController>();
    /// <summary>
    /// Headquarters from the previous OnProcessHCollision pass, diffed the same way as the soldier
    /// containers.
    /// </summary>
    public List<HeadquarterController> m_HQCollisionContainer = new List<HeadquarterController>();
    /// <summary>
    /// Headquarters reported through OnHCollisionViewHQ since the last pass.
    /// </summary>
    public List<HeadquarterController> m_HQRefreshContainer = new List<HeadquarterController>();
    /// <summary>
    /// Fallback target: TryLockEnemy locks it when no in-range enemy is found, and TFixedUpdate
    /// keeps a lock on it even when it is not among the in-range soldiers.
    /// </summary>
    private SoldierController m_goBackTarget;
    /// <summary>
    /// Created for each SortInRangeMonster call and released right after the sort.
    /// </summary>
    private DisComparer m_disCmp;

    /// <summary>
    /// Gates the sort at the end of TFixedUpdate and the result of GetNearestEnemy; set by
    /// StartSearch, which TStart calls.
    /// </summary>
    private bool m_isCanDoSearch;
    /// <summary>
    /// Set by OnDestroy and OnPreDieMessage; while true, the trigger callbacks, ForceSee and
    /// ForceOtherSee ignore input and the in-range list is no longer sorted. Awake and ResetAll
    /// clear it.
    /// </summary>
    private bool m_isDispose;
    /// <summary>
    /// Enemy soldiers that have been noticed but are not yet usable as targets; TFixedUpdate
    /// promotes them to m_arrInRangeMonster once they pass its checks.
    /// </summary>
    private List<SoldierController> m_arrEnterMonster = new List<SoldierController>();
    /// <summary>
    /// Enemy soldiers that passed the checks on the last TFixedUpdate, in DisComparer order; most
    /// enemy queries below read only this list.
    /// </summary>
    private List<SoldierController> m_arrInRangeMonster = new List<SoldierController>();
    /// <summary>
    /// Returns the current list object; TFixedUpdate swaps in a new list each tick, so a stored
    /// reference stops reflecting later updates.
    /// </summary>
    public List<SoldierController> ArrInRangeMonster
    {
        get { return m_arrInRangeMonster; }
    }

    /// <summary>
    /// Target chosen by TryLockEnemy, TryLockEnemyHQ or SetPriorityLockEnemy; TFixedUpdate nulls it
    /// when it is neither found in range nor the go-back target's object.
    /// </summary>
    private GameObject m_currentLockEnemy;
    /// <summary>
    /// Target preferred by TryLockEnemy while it is alive and inside the attack range band.
    /// </summary>
    private GameObject m_priorityLockEnemy;
    /// <summary>
    /// While true, TFixedUpdate returns before touching the lists or the lock.
    /// </summary>
    private bool m_lockUpdate;
    /// <summary>
    /// Enemy headquarters in view, indexed by m_iSeat modulo half of
    /// GameController.Instance.MaxPlayers; with 6 players, seat 4 lands in slot 4 % 3 = 1.
    /// </summary>
    private HeadquarterController[] m_enemyHeadquarterList = new HeadquarterController[3];

    private Transform m_eyeTransform;
    public SoldierController GoBackTarget
    {
        set
        {
            m_goBackTarget = value;
        }

        get { return m_goBackTarget; }
    }

    public bool LockUpdate
    {
        get { return m_lockUpdate; }
        set { m_lockUpdate = value; }
    }

    public Transform myEyeTransform
    {
        get
        {
            // Caches this component's own transform on first access.
            if (m_eyeTransform == null)
            {
                m_eyeTransform = this.gameObject.transform;
            }
            return m_eyeTransform;
        }
    }

    private SeekPathController m_ComonentSeekPath;
    /// <summary>
    /// Nothing in this class assigns this field; it has to be set before TFixedUpdate, the
    /// headquarter distance checks or Distance(int, int, int) read it.
    /// </summary>
    public SeekPathController mySeekPathController
    {
        get
        {
            return m_ComonentSeekPath;
        }
        set { m_ComonentSeekPath = value; }
    }


    private SoldierController m_ComonentSoldier;
    /// <summary>
    /// Also set from outside; TryLockEnemy, the range checks and the instance Distance overloads
    /// read it.
    /// </summary>
    public SoldierController mySoldierController
    {
        get
        {
            return m_ComonentSoldier;
        }
        set { m_ComonentSoldier = value; }
    }

    private AIController m_ComonentAI;
    /// <summary>
    /// Only stored and returned here.
    /// </summary>
    public AIController myAIController
    {
        get
        {
            return m_ComonentAI;
        }
        set { m_ComonentAI = value; }
    }

    /// <summary>
    /// Forgets in-range soldiers and both collision diffs, so the next OnProcessHCollision treats
    /// every reported unit as newly entered; m_arrEnterMonster and the headquarter slots are kept.
    /// </summary>
    private void OnDisable()
    {
        m_arrInRangeMonster.Clear();
        m_SoldierCollisionContainer.Clear();
        m_SoldierRefreshContainer.Clear();
        m_HQCollisionContainer.Clear();
        m_HQRefreshContainer.Clear();
    }

    /// <summary>
    /// Same clearing as OnDisable, plus marking the component disposed so later trigger callbacks
    /// are ignored.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
       
        m_arrInRangeMonster.Clear();
        m_SoldierCollisionContainer.Clear();
        m_SoldierRefreshContainer.Clear();
        m_HQCollisionContainer.Clear();
        m_HQRefreshContainer.Clear(); 
        m_isDispose = true;
    }

    public void SetPriorityLockEnemy(GameObject gameObj)
    {
        m_priorityLockEnemy = gameObj;
        // The lock is set at once, without any range check; TryLockEnemy applies the range check
        // on later calls.
        CurrentLockEnemy = gameObj;
    }

    /// <summary>
    /// Chooses a target in priority order: the priority enemy if alive and in range, else the
    /// nearest in-range enemy, else a living go-back target; otherwise returns null.
    /// </summary>
    public GameObject TryLockEnemy()
    {
        // A unit that is IsRealDie drops both its lock and its priority target.
        if (mySoldierController.IsRealDie)
        {
            m_priorityLockEnemy = null;
            CurrentLockEnemy = null;
            return null;
        }

        //优先打招人的怪物
        if (m_priorityLockEnemy != null)
        {
            // A priority object without a SoldierController is discarded like a dead one, while a
            // living one that is merely out of range is kept for later calls.
            SoldierController enemyObj = m_priorityLockEnemy.GetComponent<SoldierController>();
            if (enemyObj == null || enemyObj.IsDie) // 已经死亡的单位不判定为优先目标
            {
                m_priorityLockEnemy = null;
            }
            else
                      if (IsSoldierInRange(enemyObj, mySoldierController.Attribute.base_attribute.min_range_enemy / 100f, mySoldierController.Attribute.base_attribute.max_range_enemy / 100f))
                {
                    CurrentLockEnemy = m_priorityLockEnemy;
                    return m_priorityLockEnemy;
                }
        }

      
		// Range attributes are in hundredths of a cross-line unit: min_range_enemy 50 and
		// max_range_enemy 300 give a band from 0.5 to 3. The result is written to the lock first,
		// so a null here leaves the lock null unless the go-back target applies.
		CurrentLockEnemy = GetInRangeNearsetEnemy(mySoldierController.Attribute.base_attribute.min_range_enemy / 100f, mySoldierController.Attribute.base_attribute.max_range_enemy / 100f);
		if (CurrentLockEnemy != null)
		{
			return CurrentLockEnemy;
		}



        // The go-back target is only consulted when nothing is in range; if it is dead the lock
        // stays null.
        if (m_goBackTarget != null && !m_goBackTarget.IsDie)
            CurrentLockEnemy = m_goBackTarget.gameObject;
        
        return CurrentLockEnemy;
    }

    /// <summary>
    /// Locks the nearest enemy headquarter slot within max_range_enemy, with no lower bound; null
    /// when none qualify.
    /// </summary>
    public GameObject TryLockEnemyHQ()
    {
        SoldierController soldier = this.mySoldierController;
        CurrentLockEnemy = GetNearestHQInRange(0, soldier.Attribute.base_attribute.max_range_enemy / 100f);
        return CurrentLockEnemy;
    }
    public GameObject CurrentLockEnemy
    {
        get { return m_currentLockEnemy; }
        set { m_currentLockEnemy = value; }
    }
    /**
     * Awake this instance.
     */
    public override void Awake()
    {
        // Clears the disposed flag, which OnDestroy and OnPreDieMessage set.
        base.Awake();      
        m_isDispose = false;
    }

    /// <summary>
    /// Enables sorting in TFixedUpdate and lets GetNearestEnemy return a result.
    /// </summary>
    public void StartSearch()
    {
        if (!m_isCanDoSearch)
            m_isCanDoSearch = true;
    }

    /// <summary>
    /// After this, GetNearestEnemy returns null and the in-range list keeps whatever order it had.
    /// </summary>
    public void StopSearch()
    {
        if (m_isCanDoSearch)
            m_isCanDoSearch = false;
    }

    /// <summary>
    /// Searching starts as soon as the behaviour's TStart hook runs.
    /// </summary>
    public override void TStart()
    {
        StartSearch();
    }

    /// <summary>
    /// Makes each living in-range enemy notice this unit: the EyeController found on that enemy
    /// gets ForceSee with this unit's object, so this unit enters its candidate list without a
    /// trigger event.
    /// </summary>
    public void ForceOtherSee()
    {
        if (m_isDispose)
            return;
        
        HLog.Log("Force Others See.m_arrInRangeMonster:" + m_arrInRangeMonster.Count);

        // The eye sits under the unit, so the parent object is the unit itself.
        GameObject monsterObject = this.transform.parent.gameObject;

        foreach(SoldierController sol in m_arrInRangeMonster)
        {
            if(sol != null)
            {
                // Looked up on the enemy and its children, matching how this component sits below
                // its own unit.
                EyeController eye = sol.gameObject.GetComponentInChildren<EyeController>();
                if(sol != null && !sol.IsDie)
                {
                    if(eye != null)
                    {
                        eye.ForceSee(monsterObject);
                    }
                    else
                    {
                        HLog.Log("eye==null");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds obj as a candidate when it is a living soldier whose tag contains Monster and differs
    /// from this unit's tag; unlike OnTriggerEnter, it skips soldiers already in either list.
    /// </summary>
    public void ForceSee(GameObject obj)
    {
        HLog.Log("Force See.");
        if (m_isDispose == false)
        {
            GameObject monsterObject = this.transform.parent.gameObject;
            if (monsterObject.tag != obj.tag && obj.tag.Contains("Monster"))
            {
                SoldierController monster = (SoldierController)obj.GetComponent(typeof(SoldierController));
                if (monster != null && !monster.IsDie && !m_arrEnterMonster.Contains(monster) && !m_arrInRangeMonster.Contains(monster))
                    m_arrEnterMonster.Add(monster);
            }
        }
    }


    /// <summary>
    /// 每帧怪物碰撞的是HQ
    /// 有碰撞的是HQ  放入refreshContainer容器中
    /// refresh容器如果看到有放入但是在notrefresh容器中 则执行相应 的进入 逻辑    并做update操作
    /// 调用 refreshContainer notrefresh容器 并做update操作
    /// refresh容器如果看到没有放入但是在notrefresh容器中的执行退出逻辑
    /// </summary>
    public void OnHCollisionViewSoldier(SoldierController sol)
    {
        // Only records the soldier; enter and exit handling waits for OnProcessHCollision, so all
        // reports for a cycle must arrive before that call.
        m_SoldierRefreshContainer.Add(sol);
    }

    public void OnHCollisionViewHQ(HeadquarterController hq)
    {
        // Recorded the same way for headquarters.
        m_HQRefreshContainer.Add(hq);
    }

    /// <summary>
    /// Diffs this cycle's reports against the previous cycle's. Example: previous {A, B}, reported
    /// {B, C}: B is found and removed from the old list, C fires OnSoldierTriggerEnter, A is left
    /// over and fires OnSoldierTriggerExit, and the stored set becomes {B, C}. A call with no
    /// reports makes every previous unit exit.
    /// </summary>
    public void OnProcessHCollision()
    {
        int index = 0;
        foreach (SoldierController sol in m_SoldierRefreshContainer)
        {
            index = m_SoldierCollisionContainer.IndexOf(sol);
            if (index < 0)
            {
                OnSoldierTriggerEnter(sol);
            }
            else
            {
                // Removing matches leaves only units absent this cycle, which the next loop treats
                // as exits.
                m_SoldierCollisionContainer.RemoveAt(index);
            }
        }
        foreach (SoldierController sol in m_SoldierCollisionContainer)
        {
            if (sol != null)
            {
                OnSoldierTriggerExit(sol);
            }
        }

        // This cycle's reports become the baseline for the next one, and the report list is
        // emptied for new reports.
        m_SoldierCollisionContainer.Clear();
        m_SoldierCollisionContainer.AddRange(m_SoldierRefreshContainer);
        m_SoldierRefreshContainer.Clear();



        // Headquarters go through the same enter/exit diff, which fills or clears their seat
        // slots.
        foreach(HeadquarterController hq in m_HQRefreshContainer)
        {
            index = m_HQCollisionContainer.IndexOf(hq);
            if (index < 0)
            {
                OnHQTriggerEnter(hq);
            }
            else
            {
                m_HQCollisionContainer.RemoveAt(index);
            }
        }
        foreach (HeadquarterController hq in m_HQCollisionContainer)
        {
            if (hq != null)
            {
                OnHQTriggerExit(hq);
            }
        }

        m_HQCollisionContainer.Clear();
        m_HQCollisionContainer.AddRange(m_HQRefreshContainer);
        m_HQRefreshContainer.Clear();
    }

	/// <summary>
	/// Entering only makes the soldier a candidate; TFixedUpdate decides whether it becomes in
	/// range. The candidate list is not checked for the soldier first.
	/// </summary>
	private void OnSoldierTriggerEnter(SoldierController sol)
    {
        if(sol!= null)
        {        
            if (! sol.IsRealDie)
                m_arrEnterMonster.Add(sol);
        }
    }
    /// <summary>
    /// Leaving removes the soldier from both lists, so it has to be reported again before it can be
    /// seen.
    /// </summary>
    private void OnSoldierTriggerExit(SoldierController sol)
    {
        if(sol != null)
        {
            m_arrInRangeMonster.Remove(sol);
            m_arrEnterMonster.Remove(sol);// 怪物离开射程时候 清除incomenonster
        }
    }
    /// <summary>
    /// Dead headquarters are not stored; a living one overwrites whatever sits in its seat slot.
    /// </summary>
    private void OnHQTriggerEnter(HeadquarterController hq)
    {
        if (hq != null && !hq.IsDie)
        {
            // Seat to slot: with MaxPlayers 6, iQuarterNum is 3, so seats 1 and 4 both map to slot
            // 1.
            int iQuarterNum = GameController.Instance.MaxPlayers / 2;
            int index = hq.m_iSeat % iQuarterNum;

            m_enemyHeadquarterList[index] = hq;
        }
    }
    
    /// <summary>
    /// Clears the slot for the headquarter's seat, whichever headquarter currently occupies it.
    /// </summary>
    private void OnHQTriggerExit(HeadquarterController hq)
    {
        if (hq != null)
        {
            int iQuarterNum = GameController.Instance.MaxPlayers / 2;
            int index = hq.m_iSeat % iQuarterNum;
            m_enemyHeadquarterList[index] = null;
        }
    }

    /// <summary>
    /// Physics path for the same intake: an enemy soldier is recognised by a differing tag that
    /// contains Monster, and a headquarter only when its Left or Right tag is opposite to this
    /// unit's Left or Right monster tag.
    /// </summary>
    void OnTriggerEnter(Collider obj)
    {
        if (m_isDispose == false)
        {
            GameObject monsterObject = this.transform.parent.gameObject;
            if (monsterObject.tag != obj.gameObject.tag && obj.gameObject.tag.Contains("Monster"))
            {
                SoldierController monster = (SoldierController)obj.gameObject.GetComponent(typeof(SoldierController));
                // Only living soldiers are queued; the list is not checked for the soldier first.
                if (monster != null && !monster.IsDie)
                    m_arrEnterMonster.Add(monster);
            }
            else if ((monsterObject.tag.Contains("RightMonster") && obj.gameObject.tag.Contains("LeftHeaderQuarter"))
                || (monsterObject.tag.Contains("LeftMonster") && obj.gameObject.tag.Contains("RightHeaderQuarter")))
            {
                HeadquarterController monster = (HeadquarterController)obj.gameObject.GetComponent(typeof(HeadquarterController));
                if (monster != null && !monster.IsDie)
                {
                    int iQuarterNum = GameController.Instance.MaxPlayers / 2;
                    int index = monster.m_iSeat % iQuarterNum;

                    m_enemyHeadquarterList[index] = monster;
                }
            }
        }
    }


    /// <summary>
    /// Removes a departing enemy soldier from both the candidate and in-range lists. A headquarter
    /// of either side clears its seat slot, without the side test used on entry.
    /// </summary>
    void OnTriggerExit(Collider obj)
    {
        if (m_isDispose == false)
        {
            GameObject monsterObject = this.transform.parent.gameObject;
            if (monsterObject.tag != obj.gameObject.tag && obj.gameObject.tag.Contains("Monster"))
            {
                SoldierController monster = obj.gameObject.GetComponent<SoldierController>();
                if (monster != null)
                {
                    m_arrInRangeMonster.Remove(monster);
                    m_arrEnterMonster.Remove(monster);
                }
            }
            else if (obj.gameObject.tag.Contains("LeftHeaderQuarter") || obj.gameObject.tag.Contains("RightHeaderQuarter"))
            {
                HeadquarterController monster = (HeadquarterController)obj.gameObject.GetComponent(typeof(HeadquarterController));

                int iQuarterNum = GameController.Instance.MaxPlayers / 2;
                int index = monster.m_iSeat % iQuarterNum;
                m_enemyHeadquarterList[index] = null;
            }
        }
    }





    /// <summary>
    /// Rebuilds the candidate and in-range lists each tick. A soldier from either list goes to
    /// in-range when alive, visible through CanSeeRoadSoldier and neither Jitui nor Jifei, and
    /// otherwise back to candidates, so losing sight demotes it instead of forgetting it. Null
    /// entries are dropped.
    /// </summary>
    public override void TFixedUpdate(float delta)
    {
        // The base class decides whether this tick runs at all.
        if (!base.TryFixedUpdate())
            return;

        if (m_lockUpdate)
            return;

        // Fresh lists are built and swapped in afterwards, so neither loop modifies a list it is
        // iterating.
        List<SoldierController> enterlist = new List<SoldierController>();
        List<SoldierController> inrangelist = new List<SoldierController>();

        SeekPathController seekpathController = this.mySeekPathController;
        // Becomes true when the current lock is found among the in-range soldiers or the
        // headquarter slots.
        bool isinRange = false;
        foreach (SoldierController monster in m_arrEnterMonster)
        {
            if(monster != null)
            {
                if(!monster.IsDie && seekpathController.CanSeeRoadSoldier(monster) && !monster.Jitui && !monster.Jifei)
                {
                    inrangelist.Add(monster);
                    if(CurrentLockEnemy == monster.gameObject)
                    {
                        isinRange = true;
                    }
                }
                else
                {
                    enterlist.Add(monster);
                }
            }
        }

        foreach (SoldierController monster in m_arrInRangeMonster)
        {
            if (monster != null)
            {
                if (!monster.IsDie && seekpathController.CanSeeRoadSoldier(monster) && !monster.Jitui && !monster.Jifei)
                {
                    inrangelist.Add(monster);
                    if (CurrentLockEnemy == monster.gameObject)
                    {
                        isinRange = true;
                    }
                }
                else
                {
                    enterlist.Add(monster);
                }
            }
        }

        m_arrEnterMonster.Clear();
        m_arrEnterMonster = enterlist;

        m_arrInRangeMonster.Clear();
        m_arrInRangeMonster = inrangelist;

        // Slots whose headquarter is IsRealDie are emptied, but the comparison below still uses
        // the local reference, so a lock on that headquarter survives this tick.
        for(int i = 0; i < m_enemyHeadquarterList.Length; i++)
        {
            HeadquarterController hq = m_enemyHeadquarterList[i];
            if (hq == null)
                continue;
            if(hq.IsRealDie)
            {
                m_enemyHeadquarterList[i] = null;
            }

            if(CurrentLockEnemy == hq.gameObject)
            {
                isinRange = true;
            }
        }

        // An unconfirmed lock is cleared unless it is the go-back target's object; for example, a
        // locked soldier that became Jitui drops the lock unless it is the go-back target.
        if (!isinRange)
        {
            if ((m_goBackTarget != null && CurrentLockEnemy != m_goBackTarget.gameObject) || m_goBackTarget == null)
                CurrentLockEnemy = null;
        }


        // Sorting fixes which soldier sits at index 0; GetNearestEnemy and the queries that stop
        // at the first out-of-range soldier depend on this order.
        if (m_isCanDoSearch && m_isDispose == false)
        {
            if (m_arrInRangeMonster.Count > 1)

                SortInRangeMonster();
        }

    }

    void LateUpdate()
    {
    }

    /// <summary>
    /// Sorts in place with a DisComparer built around this unit's SoldierController; lists of zero
    /// or one entry are left as they are.
    /// </summary>
    public void SortInRangeMonster()
    {
        if (m_arrInRangeMonster.Count <= 1)
            return;
        m_disCmp = new DisComparer(mySoldierController);
        m_arrInRangeMonster.Sort(m_disCmp);
        m_disCmp = null;
    }

    /// <summary>
    /// Returns the first in-range soldier as left by the last sort; null while search is stopped or
    /// nothing is in range.
    /// </summary>
    public GameObject GetNearestEnemy()
    {
        if (m_isCanDoSearch && m_arrInRangeMonster.Count > 0)
            return m_arrInRangeMonster[0].gameObject;
        else
            return null;
    }

    /// <summary>
    /// Empties the in-range list and marks the component disposed, which stops trigger intake and
    /// sorting. m_arrEnterMonster is not cleared, so TFixedUpdate can still promote soldiers
    /// already queued.
    /// </summary>
    [ObfuscationAttribute(Exclude = true)]
    public void OnPreDieMessage()
    {
        m_arrInRangeMonster.Clear();
        m_isDispose = true;
    }



    /// <summary>
    /// Gets the in range nearset enemy.
    /// </summary>
    /// <returns>The in range nearset enemy.</returns>
    public GameObject GetInRangeNearsetEnemy(float fRangeMin, float fRangeMax)
    {
        // A reversed range is only logged; the search still runs. Living soldiers are inspected in
        // list order: one closer than a positive fRangeMin is skipped, and the first one not
        // skipped is returned if closer than fRangeMax, otherwise the search ends with null. With
        // band 1 to 3 and sorted distances 0.5, 2, 4 it returns the soldier at 2.
        if (fRangeMin > fRangeMax)
        {
            HLog.LogError("Error! GetInRangeNearsetEnemy: fRangeMin " + fRangeMin + " > fRangeMax " + fRangeMax);
        }


        GirdManager mgr = GirdManager.Mgr;

        foreach (SoldierController monster in m_arrInRangeMonster)
        {
            
            if(monster != null)
            {
                if (monster == null || monster.IsDie) continue;

                float fdis = Distance(monster);
                // A minimum at or below TMath.Epsilon counts as no minimum, so a band starting at
                // 0 admits overlapping units whose Distance is slightly negative.
                if (fRangeMin > TMath.Epsilon && fdis < fRangeMin)
                    continue;

                if (fdis < fRangeMax)
                    return monster.gameObject;
                return null;
            }
        }
        return null;  
    }

    /// <summary>
    /// Same walk as GetInRangeNearsetEnemy, but skips soldiers whose attack_type differs from
    /// attackType; asking for AttackType.melee accepts every type, because the &amp;&amp; binds
    /// before the ||.
    /// </summary>
    public GameObject GetInRangeNearsetEnemyWithAttackType(float fRangeMin, float fRangeMax, AttackType attackType)
    {
        if (fRangeMin > fRangeMax)
        {
            HLog.LogError("Error! GetInRangeNearsetEnemy: fRangeMin " + fRangeMin + " > fRangeMax " + fRangeMax);
        }


        GirdManager mgr = GirdManager.Mgr;

        foreach (SoldierController monster in m_arrInRangeMonster)
        {

            if (monster != null)
            {
                if (monster == null || monster.IsDie || monster.Attribute.attack_type != attackType && attackType != AttackType.melee)
                    continue;

                float fdis = Distance(monster);                
                if (fRangeMin > TMath.Epsilon && fdis < fRangeMin)
                    continue;

                if (fdis < fRangeMax)
                    return monster.gameObject;
                return null;
            }
        }
        return null;
    }


    /// <summary>
    /// Determines whether this instance is HQ in range the specified HQObj fRangeMin fRangeMax.
    /// </summary>
    /// <returns><c>true</c> if this instance is HQ in range the specified HQObj fRangeMin fRangeMax; otherwise, <c>false</c>.</returns>
    /// <param name="HQObj">HQ object.</param>
    /// <param name="fRangeMin">F range minus.</param>
    /// <param name="fRangeMax">F range max.</param>
    public bool IsHQInRange(HeadquarterController HQObj, float fRangeMin, float fRangeMax)
    {
        // Measures from this unit's PreCrossLine and half body width to the headquarter's current
        // cross line and half width, then applies the same band as the soldier checks: closer than
        // a positive minimum fails, closer than the maximum passes.
        if (fRangeMin > fRangeMax)
        {
            HLog.LogError("Error! IsEnemyInRange: fRangeMin " + fRangeMin + " > fRangeMax " + fRangeMax);
        }


        GirdManager mgr = GirdManager.Mgr;

        SoldierController soldier = this.mySoldierController;
        SeekPathController pathControl = this.mySeekPathController;

        HeadquarterController hqctl = HQObj;

        float dis = EyeController.Distance(pathControl.PreCrossLine, soldier.Attribute.width_body / 2, new Point(hqctl.CurrentCrossLineX, hqctl.CurrentCrossLineZ), hqctl.width / 2);
        if (fRangeMin > TMath.Epsilon && dis < fRangeMin) return false;
        if (dis < fRangeMax) return true;

        return false;
    }

    /// <summary>
    /// Gets the HQ in range.
    /// </summary>
    /// <returns>The HQ in range.</returns>
    /// <param name="fRangeMin">F range minus.</param>
    /// <param name="fRangeMax">F range max.</param>
    public List<UnityEngine.Object> GetHQInRange(float fRangeMin, float fRangeMax)
    {
        List<UnityEngine.Object> hqList = new List<UnityEngine.Object>();

        // Unlike the other range helpers, a reversed range returns the empty list instead of
        // continuing.
        if (fRangeMin > fRangeMax)
        {
            HLog.LogError("Error! IsEnemyInRange: fRangeMin " + fRangeMin + " > fRangeMax " + fRangeMax);
            return hqList;
        }


        GirdManager mgr = GirdManager.Mgr;

        SoldierController soldier = this.mySoldierController;
        SeekPathController pathControl = this.mySeekPathController;

        // The slots carry no distance order, so every filled slot is measured.
        foreach (HeadquarterController hqctl in this.m_enemyHeadquarterList)
        {
            if (hqctl == null)
                continue;
            HeadquarterController hqcontroller = hqctl;
            float dis = EyeController.Distance(pathControl.PreCrossLine, soldier.Attribute.width_body / 2, new Point(hqcontroller.CurrentCrossLineX, hqcontroller.CurrentCrossLineZ), hqcontroller.width / 2);
            if (fRangeMin > TMath.Epsilon && dis < fRangeMin)
                continue;

            if (dis < fRangeMax)
            {
                hqList.Add(hqcontroller);
            }
            else
            {
                continue;
            }
        }
        return hqList;
    }

    /// <summary>
    /// Gets the nearest HQ in range.
    /// </summary>
    /// <returns>The nearest HQ in range.</returns>
    /// <param name="fRangeMin">F range minus.</param>
    /// <param name="fRangeMax">F range max.</param>
    public GameObject GetNearestHQInRange(float fRangeMin, float fRangeMax)
    {
        // Keeps the smallest distance below fRangeMax; the strict comparison keeps the lower slot
        // when two headquarters tie, and null means no slot qualified.
        if (fRangeMin > fRangeMax)
        {
            HLog.LogError("Error! IsEnemyInRange: fRangeMin " + fRangeMin + " > fRangeMax " + fRangeMax);
        }


        GirdManager mgr = GirdManager.Mgr;

        SoldierController soldier = this.mySoldierController;
        SeekPathController pathControl = this.mySeekPathController;

        GameObject bestTarget = null;
        float mindis = float.MaxValue;

        foreach (HeadquarterController hqctl in this.m_enemyHeadquarterList)
        {
            if (hqctl == null)
                continue;
            HeadquarterController hqcontroller = hqctl;
            float dis = EyeController.Distance(pathControl.PreCrossLine, soldier.Attribute.width_body / 2, new Point(hqcontroller.CurrentCrossLineX, hqcontroller.CurrentCrossLineZ), hqcontroller.width / 2);
            if (fRangeMin > TMath.Epsilon && dis < fRangeMin)
                continue;

            if (dis < fRangeMax)
            {
                if(dis<mindis)
                {
                    bestTarget = hqcontroller.gameObject;
                    mindis = dis;
                }
                else
                {
                    continue;
                }
            }
            else
            {
                continue;
            }
        }
        return bestTarget;
    }

    /// <summary>
    /// Determines whether this instance is enemy in view the specified monsterObj.
    /// </summary>
    /// <returns><c>true</c> if this instance is enemy in view the specified monsterObj; otherwise, <c>false</c>.</returns>
    /// <param name="monsterObj">Monster object.</param>
    public bool IsSoldierInView(GameObject monsterObj)
    {
        // A null argument gives false, and so does a monsterObj without a SoldierController,
        // because IsSoldierInRange rejects null.
        if (mySoldierController != null && monsterObj != null)
        {
            SoldierController monster = monsterObj.GetComponent<SoldierController>();
            return IsSoldierInRange(monster, mySoldierController.Attribute.base_attribute.min_range_enemy / 100f, mySoldierController.Attribute.base_attribute.max_range_enemy / 100f);
        }
        return false;
    }

	//只提供给小树妖
	public bool HasEnemyHeadquarterInRange(int iMaxDistance)
	{
		// iMaxDistance is in hundredths, so 250 tests living headquarters against 2.5; the first
		// hit ends the search.
		bool bInRange = false;
        SoldierController soldier = this.mySoldierController;
        float fMaxRange = iMaxDistance / 100f;

        foreach (HeadquarterController hqctl in this.m_enemyHeadquarterList)
        {
            if (hqctl == null)
                continue;
            HeadquarterController hqcontroller = hqctl;
            if(!hqcontroller.IsDie)
			{
				bInRange = IsHQInRange(hqctl, 0, (float)iMaxDistance / 100);
				if (bInRange)
				{
					break;
				}
			}
		}
		return bInRange;
    }

    public bool IsLockedEnemyPartyInRange(int iMaxDistance)
    {
        // Checks only the current lock: a soldier must be alive and nearer than iMaxDistance /
        // 100; an object without a SoldierController is tested as a living headquarter, and
        // anything else gives false.
        float fMaxRange = iMaxDistance / 100f;

        if (CurrentLockEnemy != null)
        {
            SoldierController enemyObj = CurrentLockEnemy.GetComponent<SoldierController>();

            if (enemyObj != null)
            {
                if (!enemyObj.IsDie)
                {
                    float fdis = Distance(enemyObj);
                    if (fdis < fMaxRange)
                        return true;
                }
            }
            else
            {
                HeadquarterController enemyHQObj = CurrentLockEnemy.GetComponent<HeadquarterController>();
                if (enemyHQObj != null && !enemyHQObj.IsDie)
                    return IsHQInRange(enemyHQObj, 0, fMaxRange);
            }
        }

        return false;
    }

	public bool HasEnemyInRange(int iMaxDistance, bool isIncludBuilding)
	{
		// Only the first living in-range soldier is measured, the one DisComparer placed first; if
		// it is out of range no other soldier is tried. Headquarters are checked only when
		// isIncludBuilding is set and no soldier qualified.
		bool bInRange = false;
        SoldierController soldier = this.mySoldierController;
        float fMaxRange = iMaxDistance / 100f;
        if(m_arrInRangeMonster.Count>0)
        {
            SoldierController enemyObj = null;
            foreach(SoldierController sol in m_arrInRangeMonster)
            {
                if(sol == null)
                {
                    continue;
                }
                if (sol == null || sol.IsDie)
                    continue;
                enemyObj = sol;
                break;
            }


            if(enemyObj != null)
            {
                float fdis = Distance(enemyObj);

                if (fdis < fMaxRange)
                    bInRange = true;
            }
        }

		if (!bInRange && isIncludBuilding)
		{
			foreach (HeadquarterController hqctl in this.m_enemyHeadquarterList)
            {
				if (hqctl == null)
					continue;
                HeadquarterController hqcontroller = hqctl;
                if(!hqcontroller.IsDie)
                {
                    bInRange = IsHQInRange(hqctl, 0, (float)iMaxDistance / 100);
					if (bInRange)
					{
						break;
					}
				}
			}
		}
		return bInRange;
	}



    /**
     * Determines whether this instance is search [SearchTree nearestObj range] the specified boxes.
     */
    public bool IsSoldierInRange(SoldierController soldier, float fRangeMin, float fRangeMax)
    {
        // Null or dead soldiers fail; otherwise the same band applies. With band 1 to 3, a soldier
        // whose raw distance is exactly 3 passes, because Distance already subtracts
        // TMath.Epsilon.
        if (fRangeMin > fRangeMax)
        {
            HLog.LogError("Error! IsEnemyInRange: fRangeMin " + fRangeMin + " > fRangeMax " + fRangeMax);
        }


        GirdManager mgr = GirdManager.Mgr;

        if (soldier == null || soldier.IsDie) return false;

        float fdis = Distance(soldier);
        if (fRangeMin > TMath.Epsilon && fdis < fRangeMin) return false;
        if (fdis < fRangeMax) return true;

        return false;
    }

    /// <summary>
    /// Counts living soldiers nearer than fRange in list order and stops at the first one that is
    /// not, so the count covers only the soldiers the sort placed before that one.
    /// </summary>
    public int GetInRangeEnemyCount(float fRange)
    {
        int iRet = 0;

        GirdManager mgr = GirdManager.Mgr;

        foreach (SoldierController monster in m_arrInRangeMonster)
        {
            if(monster != null)
            {
                if (monster == null || monster.IsDie)
                    continue;

                float fdis = Distance(monster);
                if (fdis < fRange)
                {
                    iRet++;
                }
                else
                {
                    break;
                }
            }
        }
        return iRet;
    }

    /// <summary>
    /// Same counting walk; an out-of-range soldier still ends the loop, while a type mismatch only
    /// skips the soldier. AttackType.melee counts every type.
    /// </summary>
    public int GetInRangeEnemyAttackTypeCount(float fRange, AttackType attackType)
    {
        int iRet = 0;

        GirdManager mgr = GirdManager.Mgr;

        foreach (SoldierController monster in m_arrInRangeMonster)
        {
            if (monster != null)
            {
                if (monster == null || monster.IsDie)
                    continue;

				float fdis = Distance(monster);
                if (fdis < fRange)
                {
					if (monster.Attribute.attack_type == attackType || attackType == AttackType.melee)
					{
						iRet++;
					}
                }
                else
                {
                    break;
                }
            }
        }
        return iRet;
    }

	/// <summary>
	/// Soldier count as in GetInRangeEnemyCount, plus each living headquarter slot nearer than
	/// fRange; the headquarter loop has no early stop.
	/// </summary>
	public int GetInRangeEnemyPartyCount(float fRange)
    {
        int iRet = 0;

        GirdManager mgr = GirdManager.Mgr;

        foreach (SoldierController monster in m_arrInRangeMonster)
        {
            if (monster != null)
            {
                if (monster == null || monster.IsDie)
                    continue;

                float fdis = Distance(monster);
                if (fdis < fRange)
                {
                    iRet++;
                }
                else
                {
                    break;
                }
            }
        }


        foreach (HeadquarterController hqctl in this.m_enemyHeadquarterList)
        {
            if (hqctl == null)
                continue;
            HeadquarterController hqcontroller = hqctl;
            if (!hqcontroller.IsDie)
            {
                SoldierController soldier = this.mySoldierController;
                SeekPathController pathControl = this.mySeekPathController;
                float dis = EyeController.Distance(pathControl.PreCrossLine, soldier.Attribute.width_body / 2, new Point(hqcontroller.CurrentCrossLineX, hqcontroller.CurrentCrossLineZ), hqcontroller.width / 2);
                if (dis < fRange)
                {
                    iRet++;
                }
            }
        }
        return iRet;
    }

    public GameObject GetCurrentTargetObject()
    {
        return CurrentLockEnemy;
    }

	/// <summary>
	/// 获得指挥官影响范围内的怪物id列表
	/// param[0] 为 <see cref="JnAttackModelType.yuanXing"/> <see cref="JnAttackModelType.fangXing"/>  时：param[0] range maxidstance
	/// param[0]为  <see cref="JnAttackModelType.shanXing"/>时：param[0] range maxdistance  param[1] range angle
	/// param[0] 为 <see cref="JnAttackModelType.xianXing"/> 时 param[0] 线弹距离查找上下限 param[1] 上下线上的距离查找范围
	/// </summary>
	/// <returns></returns>
	public List<UnityEngine.Object> GetTargetObjectList(bool includeHQ, JnAttackModelType type, params int[] param)
	{
		// param values are in hundredths of a grid cell, and both sides are multiplied by
		// cellWidth, so the test matches Distance < param[0] / 100. Example: param[0] 300 and
		// cellWidth 2 give a limit of 6, and a soldier at Distance 2.5 scores 5 and is kept.
		// Soldier loops stop at the first one out of distance; headquarter slots are each checked
		// when includeHQ is set.
		List<UnityEngine.Object> lstRet = new List<UnityEngine.Object>();
		switch (type)
		{
			// yuanXing and fangXing share one distance-only test.
			case JnAttackModelType.yuanXing:
			case JnAttackModelType.fangXing:
				{
					GirdManager mgr = GirdManager.Mgr;
					float fMaxDistance = (float)param[0] * mgr.cellWidth / 100;
                    

					foreach (SoldierController monster in m_arrInRangeMonster)
					{
						if(monster == null)
						{
							continue;
						}
						float fdis = Distance(monster) * mgr.cellWidth;
						if (fdis < fMaxDistance)
						{
							lstRet.Add(monster);
						}
						else
						{
							break;
						}
					}

                    if(includeHQ)
                    {
                        foreach (HeadquarterController hqctl in this.m_enemyHeadquarterList)
                        {
                            if (hqctl == null)
                                continue;
                            HeadquarterController hqcontroller = hqctl;
                            float dis = mgr.cellWidth * EyeController.Distance(this.mySeekPathController.PreCrossLine, this.mySoldierController.Attribute.width_body / 2, new Point(hqcontroller.CurrentCrossLineX, hqcontroller.CurrentCrossLineZ), hqcontroller.width / 2);
                            if (dis < fMaxDistance)
                            {
                                lstRet.Add(hqcontroller);
                            }
                        }
                    }
				}
				break;
			// A cone whose full angle in degrees is param[1], halved here. A soldier within
			// distance is kept when the dot product of its direction and the unit's facing exceeds
			// the cosine of the half angle; param[1] 90 needs more than about 0.707. Soldiers
			// outside the cone are skipped, while one out of distance ends the loop.
			case JnAttackModelType.shanXing:
				{
					GirdManager mgr = GirdManager.Mgr;
					float fMaxDistance = (float)param[0] * mgr.cellWidth / 100;
					float fRangeAngle = (float)param[1] / 2;
					SoldierController enemyObj = this.mySoldierController;

					foreach (SoldierController monster in m_arrInRangeMonster)
					{
						if(monster == null)
						{
							continue;
						}
						float fdis = Distance(monster) * mgr.cellWidth;
						if (fdis < fMaxDistance)
						{
							Vector3 dir = monster.gameObject.transform.position - this.transform.parent.transform.position;
							dir.Normalize();
							// Multiplying forward by localScale.z flips the facing for a unit
							// mirrored with a negative z scale; normalising removes the scale's
							// size.
							Vector3 coneDir = this.transform.parent.transform.forward * this.transform.parent.transform.localScale.z;
							coneDir.Normalize();
							if (Vector3.Dot(dir, coneDir) > Mathf.Cos(fRangeAngle * Mathf.PI / 180))
							{
								lstRet.Add(monster);
							}
						}
						else
						{
							break;
						}
					}

                    if (includeHQ)
                    {
                        foreach (HeadquarterController hqctl in this.m_enemyHeadquarterList)
                        {
                            if (hqctl == null)
                                continue;
                            HeadquarterController hqcontroller = hqctl;
                            float dis = mgr.cellWidth * EyeController.Distance(this.mySeekPathController.PreCrossLine, this.mySoldierController.Attribute.width_body / 2, new Point(hqcontroller.CurrentCrossLineX, hqcontroller.CurrentCrossLineZ), hqcontroller.width / 2);
                            if (dis < fMaxDistance)
                            {
                                Vector3 dir = hqcontroller.gameObject.transform.position - this.transform.parent.transform.position;
                                dir.Normalize();
                                Vector3 coneDir = this.transform.parent.transform.forward * this.transform.parent.transform.localScale.z;
                                coneDir.Normalize();
                                if (Vector3.Dot(dir, coneDir) > Mathf.Cos(fRangeAngle * Mathf.PI / 180))
                                {
                                    lstRet.Add(hqcontroller);
                                }
                            }
                        }
                    }
				}
				break;
			// A line toward the current lock: the plane through both cross-line positions and a
			// point straight above this unit is vertical and contains that line, so
			// GetDistanceToPoint gives a soldier's sideways offset. A soldier is kept when within
			// param[0], in front (positive dot product) and within param[1] of the line, both in
			// hundredths of a cell. CurrentLockEnemy must be set and carry a SeekPathController
			// for this branch.
			case JnAttackModelType.xianXing:
				SeekPathController seekPath = this.mySeekPathController;
				Vector3 selfPos = GirdManager.Mgr.GetCrossLinePos(seekPath.CurrentCrossLine.x, seekPath.CurrentCrossLine.y);
				SeekPathController enemyPath = this.CurrentLockEnemy.GetComponent<SeekPathController>();

				Vector3 enemyPos = GirdManager.Mgr.GetCrossLinePos(enemyPath.CurrentCrossLine.x, enemyPath.CurrentCrossLine.y);
				Plane plane = new Plane(selfPos, enemyPos, selfPos + new Vector3(0, 1, 0));

				float fMaxDistanceBackAndForth = (float)param[0] * GirdManager.Mgr.cellWidth / 100;
				float fMaxLineDeviation = (float)param[1] * GirdManager.Mgr.cellWidth / 100;
				foreach (SoldierController monster in m_arrInRangeMonster)
				{
					SeekPathController monsterSeekPath = monster.gameObject.GetComponent<SeekPathController>();
					// Soldiers without a SeekPathController have no cross line to measure and are
					// skipped.
					if (monsterSeekPath == null)
					{
						continue;
					}
					float fdis = Distance(monster) * GirdManager.Mgr.cellWidth;
					if (fdis < fMaxDistanceBackAndForth)
					{
						Vector3 dir = monster.gameObject.transform.position - this.transform.parent.transform.position;
						dir.Normalize();
						Vector3 coneDir = this.transform.parent.transform.forward * this.transform.parent.transform.localScale.z;
						coneDir.Normalize();
						float cos = Vector3.Dot(dir, coneDir);
						if (cos > 0)
						{
							Vector3 monsterCrossLinePos = GirdManager.Mgr.GetCrossLinePos(monsterSeekPath.CurrentCrossLine.x, monsterSeekPath.CurrentCrossLine.y);
							float hDis = plane.GetDistanceToPoint(monsterCrossLinePos);
							if (Mathf.Abs(hDis) < fMaxLineDeviation)
							{
								lstRet.Add(monster);
							}
						}
					}
					else
					{
						break;
					}
				}

                if (includeHQ)
                {
                    foreach (HeadquarterController hqctl in this.m_enemyHeadquarterList)
                    {
                        if (hqctl == null)
                            continue;
                        HeadquarterController hqcontroller = hqctl;
                        float dis = GirdManager.Mgr.cellWidth * EyeController.Distance(this.mySeekPathController.PreCrossLine, this.mySoldierController.Attribute.width_body / 2, new Point(hqcontroller.CurrentCrossLineX, hqcontroller.CurrentCrossLineZ), hqcontroller.width / 2);
                        if (dis < fMaxDistanceBackAndForth)
                        {
                            Vector3 dir = hqcontroller.gameObject.transform.position - this.transform.parent.transform.position;
                            dir.Normalize();
                            Vector3 coneDir = this.transform.parent.transform.forward * this.transform.parent.transform.localScale.z;
                            coneDir.Normalize();

                            float cos = Vector3.Dot(dir, coneDir);
                            if (cos > 0)
                            {
                                Vector3 hQCrossLinePos = GirdManager.Mgr.GetCrossLinePos(hqcontroller.CurrentCrossLineX, hqcontroller.CurrentCrossLineZ);
                                float hDis = plane.GetDistanceToPoint(hQCrossLinePos);
                                if (Mathf.Abs(hDis) < fMaxLineDeviation)
                                {
                                    lstRet.Add(hqcontroller);
                                }
                            }
                        }
                    }
                }
				break;
		}
		return lstRet;
	}

	/// <summary>
	/// 获得指挥官影响范围内的我方怪物
	/// </summary>
	/// <returns></returns>
	public UnityEngine.Object GetNearsetOurObjectInDis(int iParam, int iSolID, int iBloodLessThan)
	{
        // Searches the soldiers of this unit's own headquarter, found by Party and Seat, for the
        // nearest one within iParam hundredths of a cell. iSolID of 0 or less accepts any
        // soldier_id. iBloodLessThan below 100 keeps only soldiers whose HP / MaxHP is at most
        // iBloodLessThan / 100; 30 admits 25 of 100 HP but not 31.
        UnityEngine.Object objRet = null;
        List<SoldierController> myTeam = new List<SoldierController>();
		SoldierController soldier = this.mySoldierController;
		HeadquarterController hq = GameController.Instance.GetHeaderquarter(soldier.Party, soldier.Seat);
        float fBloodLessThan = (float)iBloodLessThan / 100;
        bool  bCheckBlood = iBloodLessThan < 100;
        float fMaxDistance = iParam * GirdManager.Mgr.cellWidth / 100;

        if (hq != null)
        {
            myTeam = hq.Soldiers;
        }

        // Without a headquarter, or with an empty team, the result is null.
        if (myTeam.Count == 0)
            return objRet;

		GirdManager mgr = GirdManager.Mgr;
		// Starting the minimum at the limit makes the strict < serve as both the range test and
		// the nearest test; ties keep the earlier soldier.
		float fMinDistance = fMaxDistance;
		foreach (SoldierController monster in myTeam)
		{
            
            if (iSolID <= 0
                || iSolID > 0 && iSolID == monster.Attribute.soldier_id)
			if (!bCheckBlood || fBloodLessThan >= ((float)monster.HP/(float)monster.MaxHP))
			{
				float fdis = Distance(monster) * mgr.cellWidth;
				if (fdis < fMinDistance)
				{
					objRet = monster;
					fMinDistance = fdis;
				}
			}
		}
        return objRet;
	}

	/// <summary>
	/// 获得 最近发号令施工的怪物
	/// </summary>
	/// <returns></returns>
	public UnityEngine.Object GetNearsetOurObject()
	{
        // A range of int.MaxValue and an HP bound of 100 turn off both filters, leaving the
        // nearest team member.
        return GetNearsetOurObjectInDis(int.MaxValue, 0, 100);
	}
    /// <summary>
    /// 获得 最近发号令施工但是血量低于param的怪物
    /// </summary>
    /// <returns></returns>
    public UnityEngine.Object GetNearsetOurObjectBloodLessThan(int iBloodLessThan)
    {
        // Only the HP filter applies; any soldier_id is accepted.
        return GetNearsetOurObjectInDis(int.MaxValue, 0, iBloodLessThan);
    }

    /// <summary>
    /// 获得 最近发号令施工但是血量低于param的并且指定ID的怪物
    /// </summary>
    /// <returns></returns>
    public UnityEngine.Object GetNearsetOurObjectBloodLessThanByID(int iSolID, int iBloodLessThan)
    {
        // Both the soldier_id filter and the HP filter apply, with no range limit.
        return GetNearsetOurObjectInDis(int.MaxValue, iSolID, iBloodLessThan);
    }

    /// <summary>
    /// 获得 最近发号令施工但是指定ID的怪物
    /// </summary>
    /// <returns></returns>
    public UnityEngine.Object GetNearsetOurObjectByID(int iSolID)
    {
        // Only the soldier_id filter applies; the HP bound of 100 disables the HP check.
        return GetNearsetOurObjectInDis(int.MaxValue, iSolID, 100);
    }

	/// <summary>
	/// 获得指挥官影响范围内的我方怪物id列表
	/// </summary>
	/// <returns></returns>
	public List<UnityEngine.Object> GetOurObjectListByID(bool checkHas, int iSolID,  int bloodLessThan, JnAttackModelType type, params int[] param)
	{
		// Friendly counterpart of GetTargetObjectList with soldier_id and HP filters. Here only an
		// iSolID below 0 accepts any id, so 0 matches no soldier and yields an empty list. With
		// checkHas the loop stops at the first hit, so the list holds at most one entry. Types
		// other than yuanXing, fangXing and shanXing return an empty list.
		List<UnityEngine.Object> lstRet = new List<UnityEngine.Object>();
		List<SoldierController> myTeam = new List<SoldierController>();
		SoldierController soldier = this.mySoldierController;
		HeadquarterController hq = GameController.Instance.GetHeaderquarter(soldier.Party, soldier.Seat);
        float fBloodLessThan = (float)bloodLessThan / 100;
        bool bCheckBlood = bloodLessThan < 100;
        if (hq != null)
		{
			myTeam = hq.Soldiers;
		}
		switch (type)
		{
			case JnAttackModelType.yuanXing:	
			case JnAttackModelType.fangXing:
				{
					GirdManager mgr = GirdManager.Mgr;
					float fMaxDistance = (float)param[0] * mgr.cellWidth / 100;
					foreach (SoldierController monster in myTeam)
					{

						if (iSolID < 0
							|| iSolID > 0 && iSolID == monster.Attribute.soldier_id)
                        if (!bCheckBlood || fBloodLessThan >= (float)monster.HP / (float)monster.MaxHP)
						{
							float fdis = Distance(monster) * mgr.cellWidth;
							if (fdis < fMaxDistance)
							{
								lstRet.Add(monster);
								if (checkHas)
									break;
							}
						}
					}
				}
				break;
			case JnAttackModelType.shanXing:
				{
					GirdManager mgr = GirdManager.Mgr;
					float fMaxDistance = (float)param[0] * mgr.cellWidth / 100;
					float fRangeAngle = (float)param[1] / 2;
					foreach (SoldierController monster in myTeam)
					{	
						if (iSolID < 0
							|| iSolID > 0 && iSolID == monster.Attribute.soldier_id)
						if (!bCheckBlood || fBloodLessThan >= (float)monster.HP / (float)monster.MaxHP)
                        {
                            float fdis = Distance(monster) * mgr.cellWidth;
							if (fdis < fMaxDistance)
							{
								// The direction here comes from the soldier's myTransform rather
								// than its gameObject's transform.
								Vector3 dir = monster.myTransform.position - this.transform.parent.transform.position;
								dir.Normalize();
								Vector3 coneDir = this.transform.parent.transform.forward * this.transform.parent.transform.localScale.z;
								coneDir.Normalize();
								if (Vector3.Dot(dir, coneDir) > Mathf.Cos(fRangeAngle * Mathf.PI / 180))
								{
									lstRet.Add(monster);
									if (checkHas)
										break;
								}
							}
						}
					}
				}
				break;
		}
		return lstRet;
	}
	/// <summary>
	/// 获得指挥官影响范围内的我方怪物id列表
	/// </summary>
	/// <returns></returns>
	public List<UnityEngine.Object> GetOurObjectList(bool checkHas, JnAttackModelType type, params int[] param)
	{
        // Passing 100 turns the HP filter off.
        return GetOurObjectBloodLessThanList(checkHas, 100, type, param);
	}

    /// <summary>
    /// 获得指挥官影响范围内的我方怪物id列表
    /// </summary>
    /// <returns></returns>
    public List<UnityEngine.Object> GetOurObjectBloodLessThanList(bool checkHas, int iBloodLessThan, JnAttackModelType type, params int[] param)
	{
		// Like GetOurObjectListByID without the id filter; soldiers failing the HP bound are
		// skipped with continue.
		List<UnityEngine.Object> lstRet = new List<UnityEngine.Object>();
		List<SoldierController> myTeam = new List<SoldierController>();
		SoldierController soldier = this.mySoldierController;
		HeadquarterController hq = GameController.Instance.GetHeaderquarter(soldier.Party, soldier.Seat);
        float fBloodLessThan = (float)iBloodLessThan / 100;
        bool bCheckBlood = iBloodLessThan < 100;
        if (hq != null)
		{
			myTeam = hq.Soldiers;
		}
		switch (type)
		{
			case JnAttackModelType.yuanXing:
            case JnAttackModelType.fangXing:
				{
					GirdManager mgr = GirdManager.Mgr;
					float fMaxDistance = (float)param[0] * mgr.cellWidth / 100;
					foreach (SoldierController monster in myTeam)
					{	
                        if (bCheckBlood && fBloodLessThan < (float)monster.HP / monster.MaxHP) continue;

						float fdis = Distance(monster) * mgr.cellWidth;
						if (fdis < fMaxDistance)
						{
							lstRet.Add(monster);
							if (checkHas)
								break;
						}
					}
				}
				break;
			case JnAttackModelType.shanXing:
				{
					GirdManager mgr = GirdManager.Mgr;
					float fMaxDistance = (float)param[0] * mgr.cellWidth / 100;
					float fRangeAngle = (float)param[1] / 2;
					foreach (SoldierController monster in myTeam)
					{
                        if (bCheckBlood && fBloodLessThan < (float)monster.HP / monster.MaxHP) continue;

						float fdis = Distance(monster) * mgr.cellWidth;
						// This cone branch excludes the unit's own object; the distance-only
						// branch above does not.
						if (monster.gameObject != this.transform.parent.gameObject && fdis < fMaxDistance)
						{
							Vector3 dir = monster.myTransform.position - this.transform.parent.transform.position;
							dir.Normalize();
							Vector3 coneDir = this.transform.parent.transform.forward * this.transform.parent.transform.localScale.z;
							coneDir.Normalize();
							if (Vector3.Dot(dir, coneDir) > Mathf.Cos(fRangeAngle * Mathf.PI / 180))
							{
								lstRet.Add(monster);
								if (checkHas)
									break;
							}
						}
					}
				}
				break;
		}
		return lstRet;
	}

	public string ActorIDString
	{
		get
		{
			string str = " Actor ID: [" + ActorID + "]";
			return str;
		}
	}

	public int ActorID
	{
		get
		{
			// Returns -1 while no SoldierController has been assigned.
			if (mySoldierController != null)
			{
				return mySoldierController.ActorID;
			}
			return -1;
		}
	}

    /// <summary>
    /// Distance the specified solObj.
    /// </summary>
    /// <param name="solObj">Sol object.</param>
    public float Distance(SoldierController solObj)
    {
        // Measures from this unit's SoldierController; the result is PositiveInfinity if either
        // side lacks what the static overload needs.
        return Distance(this.mySoldierController, solObj);
    }


    /// <summary>
    /// Distance the specified x, y, halfwidth1.
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="halfwidth1">Halfwidth1.</param>
	public float Distance(int x, int y, int halfwidth1)
    {
        // Distance from this unit's PreCrossLine, with half its body width, to grid point (x, y)
        // with the given half width.
        GameObject monster = this.transform.parent.gameObject;
        SeekPathController pathControl = this.mySeekPathController;
        SoldierController soldier = this.mySoldierController;

        Point point = new Point(x, y);

		return EyeController.Distance(pathControl.PreCrossLine, soldier.Attribute.width_body / 2, point, halfwidth1);
    }



    /// <summary>
    /// Distance the specified solObj0 and solObj1.
    /// </summary>
    /// <param name="solObj0">Sol object 0.</param>
    /// <param name="solObj1">Sol object 1.</param>
    public static float Distance(SoldierController solObj0, SoldierController solObj1)
    {
        // A null soldier or a missing SeekPathController gives PositiveInfinity, which fails every
        // < range test.
        if (solObj0 != null && solObj1 != null)
        {


            SeekPathController path0 = solObj0.mySeekPathController;
            SeekPathController path1 = solObj1.mySeekPathController;

            if (path0 != null && path1 != null && solObj0 != null && solObj1 != null)
            {
                // Half widths come from integer division, so a width_body of 3 counts as 1.
                return EyeController.Distance(path0.PreCrossLine, solObj0.Attribute.width_body / 2, path1.PreCrossLine, solObj1.Attribute.width_body / 2);
            }
        }
        return float.PositiveInfinity;
    }


    /// <summary>
    /// 计算逻辑距离,线格子单位
    /// Distance the specified crossline0, halfwidth0, crossline1 and halfwidth1.
    /// </summary>
    /// <param name="crossline0">Crossline0.</param>
    /// <param name="halfwidth0">Halfwidth0.</param>
    /// <param name="crossline1">Crossline1.</param>
    /// <param name="halfwidth1">Halfwidth1.</param>
    public static float Distance(Point crossline0, int halfwidth0, Point crossline1, int halfwidth1)
    {
        // Euclidean distance between cross-line points, shortened by the two half widths relative
        // to the larger axis gap. Example: gaps 3 and 4 with half widths 1 and 1 give 5 * (1 - 2 /
        // 4) = 2.5. When neither gap exceeds the summed half widths the factor is 0, so
        // overlapping units score about zero.
        float fdis = 0;

        fdis = Mathf.Sqrt(TotemTools.Sqr((float)Mathf.Abs(crossline0.x - crossline1.x)) + TotemTools.Sqr((float)Mathf.Abs(crossline0.y - crossline1.y)));

        fdis *= (1 - (float)(halfwidth0 + halfwidth1) / Mathf.Max(halfwidth0 + halfwidth1, Mathf.Abs(crossline0.x - crossline1.x), Mathf.Abs(crossline0.y - crossline1.y)));

        // Subtracting TMath.Epsilon lets the strict < range checks accept a distance exactly equal
        // to the limit, and puts touching units slightly below zero.
        return fdis - TMath.Epsilon;
    }
	/// <summary>
	/// 把所有数据清空 初始化为构造函数调用后的状态
	/// </summary>
	public void ResetAll()
	{
		// New lists replace the old ones, so references obtained earlier through ArrInRangeMonster
		// keep their old contents. The collision containers, go-back target, lock-update flag and
		// controller references are not reset.
		m_arrEnterMonster = new List<SoldierController>();
		m_arrInRangeMonster = new List<SoldierController>();
		m_isCanDoSearch = false;
		m_isDispose = false;
		CurrentLockEnemy = null;//打脸怪物
		m_enemyHeadquarterList = new HeadquarterController[3];//PVP3个敌人连接点
		m_priorityLockEnemy = null;//打脸怪物
	}
	/// <summary>
	/// Accepts any arguments, ignores them, and performs the same reset as the overload without
	/// parameters.
	/// </summary>
	public void ResetAll(params System.Object[] initobjs)
	{
		m_arrEnterMonster = new List<SoldierController>();
		m_arrInRangeMonster = new List<SoldierController>();
		m_isCanDoSearch = false;
		m_isDispose = false;
		CurrentLockEnemy = null;//打脸怪物
		m_enemyHeadquarterList = new HeadquarterController[3];//PVP3个敌人连接点
		m_priorityLockEnemy = null;//打脸怪物
	}
}
