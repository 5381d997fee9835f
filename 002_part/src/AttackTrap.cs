/*
 * Runs a skill trap that either rides on a soldier or sits at a grid cross-line point, and applies
 * a TrapTemplate's effects to soldiers near it. A CreateAttackTrap overload builds the GameObject
 * and calls an Init overload, which sets the trigger distance, the optional physics trigger, the
 * party to search, the countdown and the effect show. HCollisionManager.m_isUsingUserCollision
 * picks how soldiers arrive. When it is false, Unity trigger callbacks stage them in a candidate
 * list until TFixedUpdate finds them within the trigger distance. When it is true, soldiers passed
 * to OnHCollisionViewSoldier are diffed in OnProcessHCollision. TFixedUpdate applies the per-type
 * rules and counts the timer down, and once m_isDispose is set it tears the trap down and destroys
 * its GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/*
 * 使用轨迹，只对体积以及圆参数配置，移动轨迹有SeekPathController决定
 */
public class AttackTrap : LordarixBehaviour
{
    /// <summary>
    /// When set, the trap is a child of this soldier and reads the soldier's PreCrossLine each
    /// fixed tick as its own position; when null, the trap stays at m_crossLinePos.
    /// </summary>
    SoldierController m_solParent = null;
    SoldierController m_Attacker = null;
	/// <summary>
	/// Trigger distance, taken from AMParams / 100 in Init; for example AMParams 250 gives 2.5,
	/// compared with EyeController.Distance results.
	/// </summary>
	float m_ChufaDis = 0;
	TrapTemplate m_trapTemplate = null;

    /// <summary>
    /// Set of soldiers reported in the previous HCollision pass; OnProcessHCollision diffs it
    /// against m_SoldierRefreshContainer and then replaces it.
    /// </summary>
    public List<SoldierController> m_SoldierCollisionContainer = new List<SoldierController>();
    /// <summary>
    /// Soldiers reported through OnHCollisionViewSoldier in the current pass; emptied at the end of
    /// every OnProcessHCollision.
    /// </summary>
    public List<SoldierController> m_SoldierRefreshContainer = new List<SoldierController>();

    /// <summary>
    /// Once true, the next TFixedUpdate tears the trap down and destroys its GameObject, and the
    /// Unity trigger callbacks ignore new contacts.
    /// </summary>
    protected bool m_isDispose = false;

    public bool Disposed { get { return m_isDispose; } }
	
	public int Party{ get; set;}
    public SoldierController Attacker { get { return m_Attacker; } set { m_Attacker = value; } }
	public int Seat{ get; set;}
	
    public float ChufaDis { get { return m_ChufaDis; } }

    /// <summary>
    /// Stays (-1, -1) until Init receives a cross line, or until the first fixed tick with a parent
    /// soldier copies the parent's PreCrossLine.
    /// </summary>
    Point m_crossLinePos = new Point(-1, -1);
    public Point CrossLinePos { get { return m_crossLinePos; } }

    /// <summary>
    /// -1 means no party filter, so OnTriggerEnter accepts any tag containing "Monster"; Init sets
    /// 0 or 1 from the template's TargetObject.
    /// </summary>
    protected int m_iSearchParty = -1;
    public int iSearchParty { get { return m_iSearchParty; } }
	
	bool m_InitOK=false;
	
	/// <summary>
	/// Remaining lifetime in milliseconds. Each fixed tick after a successful Init subtracts
	/// RoundToInt(UerFixedDeltaTime * 1000); with a 0.02 s step, 3000 lasts 150 ticks.
	/// </summary>
	public int m_Timer = 0;

    int iMyPart = -1;
    int iMySeat = -1;


    /// <summary>
    /// The target must be alive, except for zhidingDian templates, which only read its PreCrossLine
    /// and so also accept a dead target. Party and Seat come from the attacker and are assigned
    /// after Init, so Init works from the explicit party argument. Returns null when the template,
    /// target or attacker is missing.
    /// </summary>
    public static AttackTrap CreateAttackTrap(int iTrapID, SoldierController targetSoldier, SoldierController attacker)
    {
        TrapTemplate template = GameConf.Instance.GetTrapTemplateByID(iTrapID);
        if (template != null && targetSoldier != null && (!targetSoldier.IsRealDie || template.TargetPoint==ShifangdianType.zhidingDian) && attacker != null)
        {
            GameObject go = new GameObject();
            go.tag = "attacktrap";
            AttackTrap trap = go.AddComponent<AttackTrap>();
            if (template.TargetPoint == ShifangdianType.zhidingDian)
            {
                SeekPathController scp = targetSoldier.gameObject.GetComponent<SeekPathController>();
                // A zhidingDian trap is placed at the target's current cross line and stays there;
                // any other type is attached to the target and moves with it.
                trap.Init(template, attacker.Party, attacker.Seat, scp.PreCrossLine);
            }
            else 
            {
                trap.Init(template, attacker.Party, targetSoldier);
            }
            HLog.Log("attacker.Seat:" + attacker.Seat + " targetSoldier.seat:" + targetSoldier.Seat);

            trap.Party = attacker.Party;
            trap.Seat = attacker.Seat;
            trap.Attacker = attacker;
            return trap;
        }
		HLog.LogWarning("template != null && targetSoldier!=null && !targetSoldier.IsRealDie && attacker!=null");
        return null;
    }

    /// <summary>
    /// Same as the first overload, but party and seat are passed in and a dead target is always
    /// rejected; attacker is stored as given.
    /// </summary>
    public static AttackTrap CreateAttackTrap(int iTrapID, SoldierController targetSoldier, int attackerParty, int attackerSeat,SoldierController attacker)
    {
        TrapTemplate template = GameConf.Instance.GetTrapTemplateByID(iTrapID);
        if (template != null && targetSoldier != null && !targetSoldier.IsRealDie)
        {
            GameObject go = new GameObject();
            go.tag = "attacktrap";
            AttackTrap trap = go.AddComponent<AttackTrap>();
            if (template.TargetPoint == ShifangdianType.zhidingDian)
            {
                SeekPathController scp = targetSoldier.mySeekPathController;
                trap.Init(template, attackerParty, attackerSeat, scp.PreCrossLine);
            }
            else
            {
                trap.Init(template, attackerParty, targetSoldier);
            }
            trap.Party = attackerParty;
            trap.Seat = attackerSeat;
            trap.Attacker = attacker;
            return trap;
        }
        return null;
    }

    /// <summary>
    /// Needs no soldier: a zhidingDian template is initialised at the given crossPoint.
    /// </summary>
    public static AttackTrap CreateAttackTrap(int iTrapID, Point crossPoint, int attackerParty, int attackerSeat,SoldierController attacker)
    {
        TrapTemplate template = GameConf.Instance.GetTrapTemplateByID(iTrapID);
        if (template != null)
        {
            GameObject go = new GameObject();
            go.tag = "attacktrap";
            AttackTrap trap = go.AddComponent<AttackTrap>();
            if (template.TargetPoint == ShifangdianType.zhidingDian)
            {
                trap.Init(template, attackerParty, attackerSeat, crossPoint);
            }
            trap.Party = attackerParty;
            trap.Seat = attackerSeat;
            trap.Attacker = attacker;
            return trap;
        }
        return null;
    }
	/// <summary>
	/// Stops and drops the show, and empties all four soldier lists so a disabled trap keeps no
	/// references to soldiers.
	/// </summary>
	private void OnDisable()
	{ 
		if (m_JnShow != null)
        {
            m_JnShow.Stop();
            m_JnShow.Destroy();
            m_JnShow = null;
        }
		m_SoldierCollisionContainer.Clear ();
		m_SoldierRefreshContainer.Clear ();
		m_arrInRangeMonster.Clear();
        m_arrInTriggerMonster.Clear();
	}
	
	public override void Awake()
	{
		base.Awake ();
	}
	
	public override void TStart ()
	{
		HCollisionManager.Instance.AddAttackTrap(this);
	}
	
	/// <summary>
	/// Also called directly by other methods as cleanup without destroying the GameObject; the flag
	/// it sets makes the next TFixedUpdate destroy the object. Repeat calls find the show already
	/// null and the lists empty.
	/// </summary>
	public override void OnDestroy()
	{
		m_isDispose = true;
		m_arrInRangeMonster.Clear();
        m_arrInTriggerMonster.Clear();
		m_SoldierCollisionContainer.Clear ();
		m_SoldierRefreshContainer.Clear ();
        if (m_JnShow != null)
        {
            m_JnShow.Stop();
            m_JnShow.Destroy();
            m_JnShow = null;
        }
 
		base.OnDestroy ();
	}
	
	/// <summary>
	/// For GuangHuan traps, OnTrapEnd must run before OnDestroy: it walks m_arrInRangeMonster to
	/// remove halo buffs, and OnDestroy clears that list.
	/// </summary>
	public void ForceEnd()
	{
		m_isDispose = true;
		if(m_trapTemplate.ChufaType == TrapTemplate.TriggerType.eTT_GuangHuan)
		{
			OnTrapEnd();
		}
		OnDestroy();
		
		HLog.Log("Trap GameObject.Destroy!!!" + m_trapTemplate.Name);
		GameObject.Destroy(gameObject);
	}
	
	/// <summary>
	/// Each rendered frame, the show's visibility follows the parent soldier's Visable, so the
	/// effect hides together with its carrier.
	/// </summary>
	public void Update()
    {
        if (m_solParent != null && m_JnShow != null)
        {
            m_JnShow.Visible = m_solParent.Visable;
        }

    }
    public override void TFixedUpdate(float delta)
    {
        if(!TryFixedUpdate())  return;
        base.TFixedUpdate(delta);
        Point curPos = null;

        // Refreshing from the parent each tick makes all the distance checks below follow a moving
        // soldier.
        if (m_solParent != null)
        {
			SeekPathController scp = m_solParent.mySeekPathController;
			
			m_crossLinePos = scp.PreCrossLine;
            curPos = m_crossLinePos;
        }
        else
        {
            curPos = m_crossLinePos;
        }

        float trigDis = m_ChufaDis;
        // In collider mode, candidates inside the wider sphere collider move to the range list
        // once within m_ChufaDis. The index advances only when nothing was removed, because
        // RemoveAt shifts later items down. Null or dead entries are skipped, not removed.
        if (!HCollisionManager.m_isUsingUserCollision)
        {
            for (int index = 0; index < m_arrInTriggerMonster.Count; )
            {
                SoldierController tSol = m_arrInTriggerMonster[index];
                if (tSol == null || tSol.IsRealDie) { index++; continue; }
				
				 SeekPathController scp2 = tSol.mySeekPathController;
				
                float tDis = EyeController.Distance(scp2.PreCrossLine, tSol.Attribute.width_body, curPos, 0);
                if (tDis <= trigDis)
                {
                    m_arrInRangeMonster.Add(tSol);
                    m_arrInTriggerMonster.RemoveAt(index);

                    // A halo buff is granted at the moment a soldier crosses into range and is
                    // taken back when it drops out below.
                    if (m_trapTemplate.ChufaType == TrapTemplate.TriggerType.eTT_GuangHuan)
                    {
                        AddHaloEffectToTarget(tSol);
                    }
                }
                else { index++; }
            }
        }
		
		// Null entries are skipped but dead soldiers are still measured here.
		for (int index = 0; index < m_arrInRangeMonster.Count;)
        {
            SoldierController s = m_arrInRangeMonster[index];
            if (s == null) { index++; continue; }
				
			SeekPathController scp3 = s.mySeekPathController;
			
            float dis = EyeController.Distance(scp3.PreCrossLine, s.Attribute.width_body, curPos, 0);
            if (m_trapTemplate.ChufaType == TrapTemplate.TriggerType.eTT_ChuFa)
            {
                // EffectiveDistance is also in hundredths; for example 150 gives 1.5. The first
                // soldier strictly closer than this fires the effects on every in-range soldier,
                // and DoEffectToTarget marks the trap disposed, so the loop stops.
                float eff_dis = m_trapTemplate.EffectiveDistance / 100.0f;
                if (dis < eff_dis)
                {
                    DoEffectToTarget();
                    break;
                }
            }

            // In HCollision mode, OnSoldierTriggerEnter and OnSoldierTriggerExit alone manage the
            // range list, so the loop only advances.
            if (!HCollisionManager.m_isUsingUserCollision)
            {
                if (dis > trigDis)
                {
                    m_arrInTriggerMonster.Add(s);
                    m_arrInRangeMonster.RemoveAt(index);

                    if (m_trapTemplate.ChufaType == TrapTemplate.TriggerType.eTT_GuangHuan)
                    {
                        RemoveHaloEffectToTarget(s);
                    }
                }
                else
                {
                    index++;
                }
            }
            else { index++; }
        }
		// A timed trap, or a delayed trap that has summoned, disposes itself as soon as its effect
		// show has finished playing, not when the timer runs out.
		if(m_JnShow!=null) 
        {
            // A stopped show is released; a running one is advanced one fixed step from here,
            // since the trap drives it.
            if(m_JnShow.Stopped == true)
            {
                m_JnShow.Destroy();
                m_JnShow = null;
                if (m_trapTemplate.ChufaType == TrapTemplate.TriggerType.eTT_DingShi || (m_trapTemplate.ChufaType == TrapTemplate.TriggerType.eTT_YanShi && hadZhaohuan == true))
                {
                    m_isDispose = true;
                    OnDestroy();
                }
            }
            else
            {
                m_JnShow.FixedUpdate();
            }
        }
		// After a summon has happened, a delayed trap ends in the block above once its show stops,
		// so this block only sees a show that is still playing.
		if(m_JnShow!=null && hadZhaohuan == true)
		{   
            if(m_JnShow.Stopped == true)
            {
                m_JnShow.Destroy();
                m_JnShow = null;

                if (m_trapTemplate.ChufaType == TrapTemplate.TriggerType.eTT_YanShi && hadZhaohuan == true)
                {
                    m_isDispose = true;
                    OnDestroy();
                }
            }
            else
            {
                m_JnShow.FixedUpdate();
            }
        }
		// Teardown order matters: halo buffs are removed while the range list is still filled,
		// then the lists are cleared and the GameObject is destroyed.
		if (m_isDispose)
        {
        	if (m_JnShow != null)
            {
                m_JnShow.Stop();
                m_JnShow.Destroy();
                m_JnShow = null;
            }
        	if(m_trapTemplate.ChufaType == TrapTemplate.TriggerType.eTT_GuangHuan)
			{
				OnTrapEnd();
			}
			m_arrInRangeMonster.Clear();
            m_arrInTriggerMonster.Clear();
			OnDestroy();
			
			HLog.Log("Trap GameObject.Destroy!!!" + m_trapTemplate.Name);
            GameObject.Destroy(gameObject);
        }
        else
        {
            // The countdown waits for a successful Init, so a trap whose Init failed or was never
            // called is never timed out here.
            if (m_InitOK)
            {
                m_Timer -= Mathf.RoundToInt(GlobalDef.UerFixedDeltaTime * 1000);
                if (m_Timer <= 0)
                {
					HLog.LogWarning("fixed time = " + m_Timer 
									 + " " + m_trapTemplate.ChufaType + " dingshieffected " 
									 + dingshieffected + " yanshieffected = " + yanshieffected);
                    // Timed and delayed traps fire once when the timer runs out and stay alive
                    // afterwards, a delayed trap only while its show plays; the flags keep later
                    // ticks with a timer at or below zero from firing again. Every other type ends
                    // and disposes here.
                    if (m_trapTemplate.ChufaType == TrapTemplate.TriggerType.eTT_DingShi)
                    {
						if(dingshieffected == false)
						{
                        OnTrapEnd();
							dingshieffected = true;
						}
                    }
                    else if (m_trapTemplate.ChufaType == TrapTemplate.TriggerType.eTT_YanShi )
                    {
						if(yanshieffected == false)
						{
							yanshieffected = true;
                        	OnTrapEnd();
							if (m_JnShow == null)
							{
								m_isDispose = true;
								OnDestroy();
							}
						}
                    }
                    else
                    {
                        // Every other type ends here; OnTrapEnd does work for GuangHuan only among
                        // these. With LastTime <= 0 the timer starts at int.MaxValue, roughly 24.8
                        // days of milliseconds.
                        OnTrapEnd();
						HLog.Log("m_trapTemplate.ChufaType != TrapTemplate.TriggerType.eTT_DingShi. m_isDispose = true;");
                        m_isDispose = true;
                        OnDestroy();
                    }
                }
                else if(!HCollisionManager.m_isUsingUserCollision && m_solParent!=null && rigidbody!=null)
                {
                	rigidbody.MovePosition(myTransform.position);
                }
            }
        }
    }
	
	/// <summary>
	/// Cached on first access to avoid repeated transform lookups.
	/// </summary>
	Transform m_Transform = null;
    public Transform myTransform
    {
        get
        {
            if (m_Transform == null) m_Transform = gameObject.transform;
            return m_Transform;
        }
    }

    /// <summary>
    /// Shared setup for both public Init overloads. A null template or AMParams &lt;= 0 marks the
    /// trap disposed and returns early, and the callers check m_isDispose before going on.
    /// </summary>
    protected void Init(TrapTemplate template, int iParty)
    {
		m_Timer = 0;
		
        if (template == null)
        {
            HLog.LogError("Null TrapTemplate!");
            m_isDispose = true;
            OnDestroy();
            return;
        }
        m_trapTemplate = template;
		
		if (m_trapTemplate.AMParams > 0)
        {
			m_ChufaDis = m_trapTemplate.AMParams / 100.0f;
			HLog.Log("[Morgan] Trap  m_ChufaDis:" + m_ChufaDis);
			if (!HCollisionManager.m_isUsingUserCollision)
            {
				SphereCollider sCol = gameObject.AddComponent(typeof(SphereCollider)) as SphereCollider;
				Rigidbody rb = gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
				
                if(rb)
                {
            	                // Unity reports trigger contacts only when one of the objects has
            	                // a Rigidbody; kinematic and gravity-free, it is moved only by
            	                // MovePosition.
            	                rb.collisionDetectionMode = CollisionDetectionMode.Discrete;
            	                rb.isKinematic = true;
                                rb.useGravity = false;
                }
				if(sCol)
				{
					sCol.isTrigger = true;
					// Radius in world units, 5 cells wider than the trigger distance; for example
					// AMParams 250 and cellWidth 1 give (2.5 + 5) * 1 = 7.5. The exact range test
					// is done in TFixedUpdate.
					sCol.radius = (m_trapTemplate.AMParams / 100.0f + 5f)* GirdManager.Mgr.cellWidth;
                    gameObject.layer = LayerMask.NameToLayer("eyeview");
				}
			}
			
			switch (template.TargetObject)
            {
                case TargetObjectType.youShanTarget:
                    m_iSearchParty = iParty;
                    break;
                case TargetObjectType.diDuiTarget:
                case TargetObjectType.diDuiYuanCheng:
                    // Opposite party: 0 maps to 1, and any other value maps to 0.
                    m_iSearchParty = iParty == 0 ? 1 : 0;
                    break;
                default:
                    // m_iSearchParty then stays -1, so OnTriggerEnter matches any "Monster" tag.
                    HLog.LogError("Error!" + template.TargetObject + " DO NOT support!");
                    break;
            }
        }
        else
        {
            HLog.LogWarning("TrapTemplate: " + m_trapTemplate.Name + " Model radius <= 0!");
            m_isDispose = true;
            OnDestroy();
            return;
        }
    }

    /// <summary>
    /// Attaches the trap to solParent with zero local position and rotation, so it moves with that
    /// soldier; a null parent disposes the trap.
    /// </summary>
    public void Init(TrapTemplate template, int iParty, SoldierController solParent)
    {
		m_Timer = 0;
		Init(template,iParty);
		HLog.Log("Trap Init solParent: " + solParent);
		if (!m_isDispose)
        {
            if (solParent == null)
            {
                HLog.LogWarning("TrapTemplate: " + m_trapTemplate.Name + " using null soldier parent!");
                m_isDispose = true;
                OnDestroy();
                return;
            }
            m_solParent = solParent;
            myTransform.parent = m_solParent.transform;
            myTransform.localPosition = Vector3.zero;
            myTransform.localRotation = Quaternion.Euler(0,0,0);
			
			if (!HCollisionManager.m_isUsingUserCollision)
            {
            	rigidbody.MovePosition(myTransform.position);
            }
			// LastTime is in seconds and the timer is in milliseconds; for example LastTime 4
			// gives 4000.
			if(template.LastTime > 0)
			{
				m_Timer = template.LastTime*1000;
			}
			else
			{
				m_Timer = int.MaxValue;

				
			}
			
			// A YinDao trap starts a chain of repeating ticks, each applying the effects to every
			// in-range soldier every DotTime seconds.
			if (m_trapTemplate.ChufaType == TrapTemplate.TriggerType.eTT_YinDao)
            {
                 
                    myStartCoroutine(TriggerTrapEffect(m_trapTemplate.DotTime));
                 
            }
			// m_InitOK is set before the show starts, so the countdown and the show begin on the
			// same fixed tick.
			m_InitOK = true;
			PlayJnShow(m_trapTemplate.iShowID);
        }
    }
    /// <summary>
    /// Places the trap at a fixed grid cross line with no parent; its position is not refreshed
    /// afterwards.
    /// </summary>
    public void Init(TrapTemplate template, int iParty, int iSeat, Point crossline)
    {
		m_Timer = 0;

        iMyPart = iParty;
        iMySeat = iSeat;

		Init(template, iParty);
		if (!m_isDispose)
        {
            m_crossLinePos = crossline;
			myTransform.position = GirdManager.Mgr.GetCrossLinePos(m_crossLinePos.x, m_crossLinePos.y);
			if (!HCollisionManager.m_isUsingUserCollision)
            {
            	rigidbody.MovePosition(myTransform.position);
            }
			
			if(template.LastTime > 0)
			{
				m_Timer = template.LastTime*1000;
			}
			else
			{
				m_Timer = int.MaxValue;
			}
			
			
			if (m_trapTemplate.ChufaType == TrapTemplate.TriggerType.eTT_YinDao)
            {
                
                    myStartCoroutine(TriggerTrapEffect(m_trapTemplate.DotTime));
                
            }			
			m_InitOK = true;
			PlayJnShow(m_trapTemplate.iShowID);
        }
    }
	
	/// <summary>
	/// After each wait it applies the effects, then starts a fresh coroutine for the next wait. The
	/// chain ends once the timer has reached zero or the trap is disposed; for example DotTime 0.5
	/// with LastTime 3 gives about six applications.
	/// </summary>
	IEnumerator TriggerTrapEffect(float waitTime)   
	{
        yield return new myDelaySeconds(waitTime);

        if (m_Timer <=0) { }
       	else if (!m_isDispose)
	    {
	    	DoEffectToTarget();
	    	myStartCoroutine(TriggerTrapEffect (waitTime));
	    }
	}
	
	/// <summary>
	/// dingshieffected and yanshieffected make the timed and delayed end effects fire once.
	/// hadZhaohuan, set by DoYanShiEffect, lets TFixedUpdate dispose a delayed trap after its
	/// summon.
	/// </summary>
	bool dingshieffected = false;
	bool yanshieffected = false;
	bool hadZhaohuan = false;
	/// <summary>
	/// Applies the end-of-life effect for the trap's type; types not listed here do nothing.
	/// </summary>
	void OnTrapEnd()
    {
		HLog.Log("OnTrapEnd:type " + m_trapTemplate.ChufaType);
		if (m_trapTemplate.ChufaType == TrapTemplate.TriggerType.eTT_DingShi )
		{
            HLog.LogWarning("TrapEnd " + m_trapTemplate.ID);
			DoEffectToTarget();
		}
        else if (m_trapTemplate.ChufaType == TrapTemplate.TriggerType.eTT_YanShi )
		{
			DoYanShiEffect();
		}
		else if(m_trapTemplate.ChufaType == TrapTemplate.TriggerType.eTT_GuangHuan)
		{
			// Halo buffs come off every remaining soldier before the list is cleared, so later
			// clears find it empty.
			foreach(SoldierController sol in m_arrInRangeMonster)
			{
				if(sol != null)
				{
					RemoveHaloEffectToTarget(sol);
				}
			}
			m_arrInRangeMonster.Clear();
		}
    }
	
	/// <summary>
	/// HCollision entry point. A soldier goes straight into the range list with no m_ChufaDis
	/// check; duplicates and dead soldiers are ignored, and diDuiYuanCheng accepts only FarAttack
	/// soldiers. A GuangHuan trap grants its halo on entry, and LongTimeSingleTargetChuFa applies
	/// all effects once to the new soldier.
	/// </summary>
	public void OnSoldierTriggerEnter(SoldierController soldier)
	{
		if(soldier != null && !soldier.IsRealDie && m_arrInRangeMonster.IndexOf(soldier) == -1)
		{
			bool CanAdd = true;
			switch(m_trapTemplate.TargetObject)
			{
				case TargetObjectType.diDuiYuanCheng:
					if(soldier.Attribute.attack_type != AttackType.FarAttack)
					{
						CanAdd = false;
					}
					break;
			}
			
			if(CanAdd)
			{
				m_arrInRangeMonster.Add(soldier);
				
				if (m_trapTemplate.ChufaType == TrapTemplate.TriggerType.eTT_GuangHuan)
	            {
	                AddHaloEffectToTarget(soldier);
	            }
				else if(m_trapTemplate.ChufaType == TrapTemplate.TriggerType.eTT_LongTimeSingleTargetChuFa)
				{
					DoEffectToTarget(soldier);
				}
			}
		}
	}
	
	/// <summary>
	/// Only soldiers already in the range list are affected; for GuangHuan the halo buff is removed
	/// when they leave.
	/// </summary>
	public void OnSoldierTriggerExit(SoldierController soldier)
	{
		if(soldier != null)
		{
			int index = m_arrInRangeMonster.IndexOf(soldier);
			if(index >= 0)
			{
				m_arrInRangeMonster.RemoveAt(index);
				
				if (m_trapTemplate.ChufaType == TrapTemplate.TriggerType.eTT_GuangHuan)
	            {
	                RemoveHaloEffectToTarget(soldier);
	            }
			}
		}
	}
	
    /// <summary>
    /// m_arrInRangeMonster holds the soldiers that receive effects; m_arrInTriggerMonster holds
    /// collider-mode candidates not yet within m_ChufaDis.
    /// </summary>
    List<SoldierController> m_arrInRangeMonster = new List<SoldierController>();
    List<SoldierController> m_arrInTriggerMonster = new List<SoldierController>();
	
    /// <summary>
    /// The tag test uses Contains, so a search party of -1 ("Monster") matches both "LeftMonster"
    /// and "RightMonster". Accepted soldiers go into the candidate list only; TFixedUpdate decides
    /// when they are in range.
    /// </summary>
    void OnTriggerEnter(Collider obj)
    {
        if (m_isDispose) return;
        string tag = "Monster";
        if (m_iSearchParty == 0)
        {
            tag = "LeftMonster";
        }
        else if (m_iSearchParty == 1)
        {
            tag = "RightMonster";
        }
        if (obj.gameObject.tag.Contains(tag))
        {
            SoldierController sol = obj.gameObject.GetComponent<SoldierController>();
			if(sol != null && !sol.IsRealDie && m_arrInTriggerMonster.IndexOf(sol) == -1)
			{
				bool CanAdd = true;
				switch(m_trapTemplate.TargetObject)
				{
					case TargetObjectType.diDuiYuanCheng:
						if(sol.Attribute.attack_type != AttackType.FarAttack)
						{
							CanAdd = false;
						}
						break;
				}
				
				if(CanAdd)
				{
					m_arrInTriggerMonster.Add(sol);
				}
			}
        }
    }

    /// <summary>
    /// Matches any "Monster" tag and removes the soldier only from the candidate list; soldiers
    /// already in range leave through the distance check in TFixedUpdate.
    /// </summary>
    void OnTriggerExit(Collider obj)
    {
        if (m_isDispose) return;
        if (obj.gameObject.tag.Contains("Monster"))
        {
            SoldierController sol = obj.gameObject.GetComponent<SoldierController>();
            int index = m_arrInTriggerMonster.IndexOf(sol);
            if (index >= 0)
            {
                m_arrInTriggerMonster.RemoveAt(index);
            }
        }
    }
	
	void DoEffectToTarget(SoldierController sol)
	{
		HLog.LogWarning ("targetIS realDie = " + sol.IsRealDie);
		if (sol == null || sol.IsRealDie)
		{
			return;
		}
        for (int j = 0; j < m_trapTemplate.Effects.Length; j++)
        {
            switch (m_trapTemplate.Effects[j].Type)
            {
                case JnEffectType.buff:
                    // Each effect is gated by its own CanEffectInRandom call, made per effect and
                    // per soldier.
                    if (m_trapTemplate.Effects[j].CanEffectInRandom())
                    {
                        if (m_solParent != null)
                        {
                            // The buff source is the parent soldier's object, party and seat when
                            // attached; otherwise null, -1, -1.
                            sol.PushBuff(m_trapTemplate.Effects[j].Params[0], m_solParent.gameObject, m_solParent.Party, m_solParent.Seat, m_trapTemplate.attackType, Attacker);
                        }
                        else
                        {
                            sol.PushBuff(m_trapTemplate.Effects[j].Params[0], null, -1, -1, m_trapTemplate.attackType, Attacker);
                        }
                    }
                    break;
                case JnEffectType.shangHai:
                    if (m_trapTemplate.Effects[j].CanEffectInRandom())
                    {
                        float fpar = m_trapTemplate.Effects[j].Params[0];
                        sol.Soldier_OnTrapAttack(fpar, m_trapTemplate, Party, Seat, Attacker);
                    }
                    break;
                case JnEffectType.zhiLiao:
                    if (m_trapTemplate.Effects[j].CanEffectInRandom())
                    {
                        // guDingZhi heals Params[0] directly; otherwise Params[0] is a percentage
                        // of MaxHP, so MaxHP 800 with 25 heals 200 after the int cast truncates.
                        if (m_trapTemplate.Effects[j].ParamType == ParamDataType.guDingZhi)
                        {
                            sol.Soldier_OnGetHp((int)(m_trapTemplate.Effects[j].Params[0]), true);
                        }
                        else
                        {
                            sol.Soldier_OnGetHp((int)(sol.MaxHP * (m_trapTemplate.Effects[j].Params[0] / 100.0f)), true);
                        }
                    }
                    break;
                case JnEffectType.zhaohuan:

                    if (hadZhaohuan == false)
                    {
                        OnTrapZhaoHuan(m_solParent,m_trapTemplate.Effects[j]);
                    }
                    break;
            }
        }
	}

    /// <summary>
    /// Only zhaohuan effects are used. hadZhaohuan is set after the loop, so every zhaohuan effect
    /// in the template fires in this call and later calls summon nothing.
    /// </summary>
    void DoYanShiEffect()
    {

        for (int j = 0; j < m_trapTemplate.Effects.Length; j++)
        {
            HLog.LogWarning("m_trapTemplate.Effects[i].Type = " + m_trapTemplate.Effects[j].Type);
            switch (m_trapTemplate.Effects[j].Type)
            {
                case JnEffectType.zhaohuan:

                    if (hadZhaohuan == false)
                    {
                        OnTrapZhaoHuan(m_solParent, m_trapTemplate.Effects[j]);
                    }
                    break;
            }
        }


        hadZhaohuan = true;


    }

    void OnTrapZhaoHuan(SoldierController myCtrol, SoldierSkillTemplate.JnEffect effect)
    {


        // Party and Seat are reduced to 0 or 1 to pick the headquarters; for example Party 2
        // selects 1.
        HeadquarterController headerQ = GameController.Instance.GetHeaderquarter(Party == 0 ? 0 : 1, Seat == 0 ? 0 : 1);

        // The direction passed in the Vector3's x component is +1 for party 1 and -1 for any other
        // party; the soldier spawns at the trap's cross line.
        int flag = Party == 1 ? 1 : -1;

        if (effect != null)
        {
            HLog.LogWarning("m_trapTemplate sodlierID = " + effect.Params[0]);

            headerQ.CreateSoldierSpesicForTrapCreate(effect.Params[0], 0, m_crossLinePos, 0, new Vector3(flag, 0, 0), true,effect);
        }

        
    }

    /// <summary>
    /// Applies the full effect list to each living in-range soldier. A ChuFa trap disposes after
    /// one application.
    /// </summary>
    void DoEffectToTarget()
    {
        foreach (SoldierController sol in m_arrInRangeMonster)
        {
            if (sol == null || sol.IsRealDie)
            {
                continue;
            }
            DoEffectToTarget(sol);
        }

        if (m_trapTemplate.ChufaType == TrapTemplate.TriggerType.eTT_ChuFa)
        {
				m_isDispose = true;
            	OnDestroy();
        }
    }

    /// <summary>
    /// Only buff effects apply as halos. The buff carries the trap's Party and Seat, which come
    /// from the attacker, with the parent soldier's object as source when there is one.
    /// </summary>
    void AddHaloEffectToTarget(SoldierController sol)
    {
        for (int j = 0; j < m_trapTemplate.Effects.Length; j++)
        {
            switch (m_trapTemplate.Effects[j].Type)
            {
                case JnEffectType.buff:
                    if (m_trapTemplate.Effects[j].CanEffectInRandom())
                    {
                        bool bRt = sol.PushBuff(m_trapTemplate.Effects[j].Params[0], (m_solParent != null) ? m_solParent.gameObject : null, Party, Seat, m_trapTemplate.attackType, Attacker);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Only buffs whose template has specialType guangHuan are removed, so other buff effects stay
    /// on a soldier after it leaves.
    /// </summary>
    void RemoveHaloEffectToTarget(SoldierController sol)
    {
        for (int j = 0; j < m_trapTemplate.Effects.Length; j++)
        {
            switch (m_trapTemplate.Effects[j].Type)
            {
                case JnEffectType.buff:

                    JnBuffTemplate jt = GameConf.Conf4Instance.GetJnBuffTemplateByID(m_trapTemplate.Effects[j].Params[0]);
                    if (jt == null)
                    {
                        HLog.LogError("Can not find buff by id:" + m_trapTemplate.Effects[j].Params[0]);
                    }
                    else if (jt.specialType == JnBuffSpecialType.guangHuan)
                    {
                        sol.RemoveBuff(m_trapTemplate.Effects[j].Params[0]);
                    }
                    break;
            }
        }
    }

    JnShow m_JnShow;
    void PlayJnShow(int iShowID)
    {

        // A show starts only for a positive ID and when none is running. Its target is the trap's
        // position at start, and for DingShi and YanShi traps its end also ends the trap.
        if (iShowID > 0 && m_JnShow == null)
        {
            m_JnShow = new JnShow();
            m_JnShow.Initialize(GameConf.Conf2Instance.GetJinengShowById(iShowID));
            m_JnShow.gameobject = gameObject;
            m_JnShow.TargetPosition = myTransform.position;
            m_JnShow.Start();
        }
    }

    /// <summary>
    /// Duplicate reports in one pass are kept; the dedupe in OnSoldierTriggerEnter keeps them from
    /// being added twice.
    /// </summary>
    public void OnHCollisionViewSoldier(SoldierController sol)
    {
        m_SoldierRefreshContainer.Add(sol);
    }

    /// <summary>
    /// Diffs the soldiers reported this pass against the last pass. Soldiers seen now but not
    /// before enter, and soldiers seen before but not now exit. For example, previous {A, B} and
    /// current {B, C} make C enter and A exit, and the previous set becomes {B, C}.
    /// </summary>
    public void OnProcessHCollision()
    {
        int idx = 0;
        foreach (SoldierController sol in m_SoldierRefreshContainer)
        {
            idx = m_SoldierCollisionContainer.IndexOf(sol);
            if (idx < 0)
            {
                OnSoldierTriggerEnter(sol);
            }
            else
            {
                m_SoldierCollisionContainer.RemoveAt(idx);
            }
        }
        foreach(SoldierController sol in m_SoldierCollisionContainer){
            if (sol != null)
                OnSoldierTriggerExit(sol);
        }
        m_SoldierCollisionContainer.Clear();
        m_SoldierCollisionContainer.AddRange(m_SoldierRefreshContainer);
        m_SoldierRefreshContainer.Clear();
    }
}
