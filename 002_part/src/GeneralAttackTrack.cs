/*
 * Concrete trick returned by AttackTrick.CreateTrick. The constructor stores the attacker's attack
 * value, max HP and attack type. For shanxian or fenshen effects it also picks a free grid point
 * ahead of time and reserves it. Update runs FirstFrameInit on the first call to settle the
 * targets and start the skill show, then ticks the show on each later call and disposes the trick
 * when the show stops. The public OnAttack rolls hit and critical per target and applies each
 * skill effect: damage, buffs, healing, traps, teleport or clone. OnDestroy frees a reserved point
 * that no move consumed.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeneralAttackTrack : AttackTrick
{
	/// <summary>
	/// After FirstFrameInit this is the same list object as m_targetList, not a copy, so its Add
	/// and Clear also change the list passed to the constructor.
	/// </summary>
	private List<Object> m_allTargetObjects;
	/// <summary>
	/// Set once the teleport (or, below, the clone) has run; limits each move to one per trick and
	/// tells OnDestroy the reserved point was used.
	/// </summary>
	private bool m_ShanxianDone = false;
	private bool m_FenshenDone = false;
	/// <summary>
	/// Grid node pair for m_targetPoint, looked up in the constructor and later given to ResetAll
	/// when the soldier is moved there.
	/// </summary>
	private KeyValuePair<int, int> m_targNodepair;
	/// <summary>
	/// (-1, -1) means no point was chosen; users test x &gt; 0 (and mostly y &gt; 0) before acting.
	/// </summary>
	private Point m_targetPoint = new Point(-1, -1);
    //自身属性
    private float m_Wlgj;
    private float m_Mfgj;
    private int m_MaxHP;
    private AttackType m_Gjlx;
	public GeneralAttackTrack(AttackController controller, TargetType type,GameObject obj, SoldierSkillTemplate Jineng, List<Object> targetList)
		:base(controller, type, obj, Jineng, targetList)
	{
		SoldierController AttackControlls = m_attackCtrl.mySoldierController;
        // Both values read Attribute.Attack once at construction; the healing handlers receive
        // these stored values rather than the current ones.
        m_Wlgj = AttackControlls.Attribute.Attack;
        m_Mfgj = AttackControlls.Attribute.Attack;
        m_MaxHP = AttackControlls.MaxHP;
        m_Gjlx = AttackControlls.Attribute.attack_type;
		foreach(SoldierSkillTemplate.JnEffect effect in m_Jineng.Effects)
		{
			if (effect.Type == JnEffectType.shanxian)
			{
				// A shanxian effect needs targetList to be non-empty with a SoldierController at
				// index 0; the point is a valid position near that target, sized by half the
				// caster's body width.
				SoldierController target = (SoldierController)targetList[0];
				m_targetPoint = target.GetValidPosition(AttackControlls.Attribute.width_body / 2, 0);
				// Only a point with positive coordinates is reserved in the grid, but the node
				// pair is looked up either way.
				if (m_targetPoint.x > 0 && m_targetPoint.y > 0) 
				{
					GirdManager.Mgr.CastInfoToGird(m_targetPoint, AttackControlls.Attribute.width_body / 2);
				}
				m_targNodepair = GirdManager.m_instance.FindCurrentNodePairByPoint(AttackControlls.Party, AttackControlls.Seat, m_targetPoint);
			}

			if (effect.Type == JnEffectType.fenshen)
			{
				// A fenshen effect searches around the caster itself: direction -1 for party 1 and
				// +1 for any other party.
				int dir = AttackControlls.Party == 1 ? -1 : 1;
				m_targetPoint = AttackControlls.GetValidPosition(AttackControlls.Attribute.width_body / 2, dir);
				if (m_targetPoint.x > 0 && m_targetPoint.y > 0) 
				{
					GirdManager.Mgr.CastInfoToGird(m_targetPoint, AttackControlls.Attribute.width_body / 2);
				}
				m_targNodepair = GirdManager.m_instance.FindCurrentNodePairByPoint(AttackControlls.Party, AttackControlls.Seat, m_targetPoint);
			}
		}
	}

	/// <summary>
	/// Frees the reserved point only while neither move has run; after a move the point has become
	/// the soldier's own cross line, so it stays occupied.
	/// </summary>
	public override void OnDestroy ()
	{
		if (m_targetPoint.x > 0 && !m_ShanxianDone && !m_FenshenDone) 
		{
			SoldierController AttackControlls = m_attackCtrl.mySoldierController;
			GirdManager.Mgr.RemoveInfoFormGird(m_targetPoint, AttackControlls.Attribute.width_body / 2);
		}

		if (m_targetPoint.x > 0 && !m_FenshenDone && !m_ShanxianDone) 
		{
			SoldierController AttackControlls = m_attackCtrl.mySoldierController;
			GirdManager.Mgr.RemoveInfoFormGird(m_targetPoint, AttackControlls.Attribute.width_body / 2);
		}
	}

	/// <summary>
	/// Runs once, on frame zero, before any show exists.
	/// </summary>
	private void FirstFrameInit()
	{
		m_allTargetObjects = m_targetList;

		// diDuiAndZiJi appends the caster to the targets; ziJi replaces the whole list with the
		// caster alone.
		if (m_Jineng.TargetObject == TargetObjectType.diDuiAndZiJi)
		{
			m_allTargetObjects.Add(m_attackCtrl.mySoldierController);
		}
		else if (m_Jineng.TargetObject == TargetObjectType.ziJi) {
			m_allTargetObjects.Clear();
			m_allTargetObjects.Add(m_attackCtrl.mySoldierController);
		}
		// With no targets the trick is disposed at once and no show is created; OnAttack checks
		// Count before it touches the show.
		if(m_allTargetObjects.Count > 0)
		{
			CreateJnShow(m_allTargetObjects);
		}
		else
		{
			Disposed = true;
			HLog.Log("----------------------------- attak trick FirstFrameInit target count is "+m_allTargetObjects.Count);
		}
	}

	/// <summary>
	/// Advances the show by one tick; after the show reports Stopped, it is destroyed and the trick
	/// disposed.
	/// </summary>
	private void UpdateJnShow(float fThinkBeilv)
	{
		if(m_JinengShow != null)
		{
			m_JinengShow.FixedUpdate(fThinkBeilv);
			// Rechecked after FixedUpdate so that a show already released through the Disposed
			// setter is not destroyed a second time.
			if(m_JinengShow != null && m_JinengShow.Stopped && !Disposed)
			{
				m_JinengShow.Destroy();
				m_JinengShow = null;
				Disposed = true;
			}
		}
	}

	/// <summary>
	/// Replaces the base Update entirely, so the null-target check there does not apply. Trace: the
	/// first call sees m_Frames 0 and runs FirstFrameInit, then the count becomes 1; every later
	/// call ticks the show.
	/// </summary>
	public override void Update (float fThinkBeilv)
	{
		TotemTools.ProfilerBeginSample("AttackTrick Update");
		if(0 == m_Frames)
		{
			FirstFrameInit();
		}
		else
		{
			UpdateJnShow(fThinkBeilv);
		}
		
		++m_Frames;
		TotemTools.ProfilerEndSample();
	}

	/// <summary>
	/// Percent buffs act as multipliers where 1 means no change, and each one scales the base
	/// Attack, not the running total. Example: Attack 100, general percent 1.2, fixed 15 gives 100
	/// + 20 + 15 = 135; a NearAttack with near percent 1.1 and fixed 0 then adds 10, giving 145.
	/// </summary>
	public static float CalculatePower(SoldierController myCtrol,AttackType attacktype)
	{
		// With no controller there is no attack value, so the power is 0.
		if (myCtrol == null)
			return 0;
		
		//计算攻击力
		float Attack = myCtrol.Attribute.Attack;
		float power = Attack;
		
		//加法buff
		float _buff = myCtrol.BuffMgr.caculateValue(JnBuffEffectType.jiaGongJi, JnBuffEffectType.jianGongJi, ParamDataType.BaiFenBi);
		power += (_buff - 1) * Attack;
		
		float _hardBuff = myCtrol.BuffMgr.caculateValue(JnBuffEffectType.jiaGongJi, JnBuffEffectType.jianGongJi, ParamDataType.guDingZhi);
		power += _hardBuff; 
		
		if(attacktype == AttackType.NearAttack)		
		{
			_buff = myCtrol.BuffMgr.caculateValue(JnBuffEffectType.jiaNearGongJi, JnBuffEffectType.jianNearGong, ParamDataType.BaiFenBi);
			power += (_buff - 1) * Attack;

			_hardBuff = myCtrol.BuffMgr.caculateValue(JnBuffEffectType.jiaNearGongJi, JnBuffEffectType.jianNearGong, ParamDataType.guDingZhi);
			power += _hardBuff; 
		}
		else if(attacktype == AttackType.MagicAttack)
		{
			_buff = myCtrol.BuffMgr.caculateValue(JnBuffEffectType.jiaMogong, JnBuffEffectType.jianMogong, ParamDataType.BaiFenBi);
			power += (_buff - 1) * Attack;
			
			_hardBuff = myCtrol.BuffMgr.caculateValue(JnBuffEffectType.jiaMogong, JnBuffEffectType.jianMogong, ParamDataType.guDingZhi);
			power += _hardBuff; 
		}

		return power;
	}



	//添加BUFF
	private void OnAttackSoldierBuff(SoldierController tagsol ,SoldierSkillTemplate.JnEffect effect)
	{
		TotemTools.ProfilerBeginSample("Trick OnAttack 3");
		if(m_attackCtrl!=null)
		{
			// Pushes the buff named by the effect's first parameter, passing the caster's object,
			// skill ID, party, seat, attack type and controller; nothing happens when m_attackCtrl
			// is null.
			tagsol.PushBuff(effect.ParamsValue[0], m_attackCtrl.gameObject,m_Jineng.skill_id,m_attackCtrl.mySoldierController.Party, m_attackCtrl.mySoldierController.Seat, m_Jineng.attack_type, m_attackCtrl.mySoldierController);
		}
		TotemTools.ProfilerEndSample();
	}

	//攻击杂兵墓地星数
	private void OnAttackGraveyardStarshangHai(SoldierController myCtrol,SoldierController tagsol, SoldierSkillTemplate.JnEffect effect, float attackValue, bool isBaoji,SoldierSkillStatisticItem item)
	{
		if(tagsol != null)
		{
			//英灵值加成
			float effectValue = effect.ParamsValue[0] * GameController.Instance.getPlayerBySeat(myCtrol.Seat).m_iLoseSoldierStars;

			AttackType attacktype = AttackType.unknown;
			
			attacktype = m_Jineng.attack_type;
			
			tagsol.Soldier_OnJinengAttackWithXiangkeType(attackValue, effectValue, m_attackCtrl.gameObject, m_Jineng, myCtrol.Party, myCtrol.Seat, attacktype, isBaoji, myCtrol.ID, tagsol);
		}
	}

	private void OnAttackSoldierShangHai(SoldierController myCtrol,SoldierController tagsol, SoldierSkillTemplate.JnEffect effect, float attackValue, bool isBaoji,SoldierSkillStatisticItem item)
	{
		TotemTools.ProfilerBeginSample("Trick OnAttack 4");
		//加固定伤害 考虑异族攻击
		float effectValue = 0;
		// A first parameter of zero or less adds no fixed damage.
		if(effect.ParamsValue[0] > 0)
		{
			effectValue += effect.ParamsValue[0];
		}

		AttackType attacktype = AttackType.unknown;
		
		attacktype = m_Jineng.attack_type;

		float fhurt = tagsol.Soldier_OnJinengAttackWithXiangkeType(attackValue, effectValue, m_attackCtrl.gameObject, m_Jineng, myCtrol.Party, myCtrol.Seat, attacktype, isBaoji, myCtrol.ID, tagsol);

		// Lifesteal applies only to putonggongji skills with a positive attack value, and it is
		// based on attackValue, not the returned damage. Example: 200 × (1.15 − 1) gives 30 HP.
		if(m_Jineng.TypeHost == GongjiType.putonggongji && attackValue > float.Epsilon)
		{
			//攻击吸血
			float MaxDrainBlow = 0.0f;
			MaxDrainBlow = myCtrol.BuffMgr.caculateValue(JnBuffEffectType.puGongXiXue,JnBuffEffectType.unknown,ParamDataType.BaiFenBi);
			int addNum = (int)Mathf.Floor((float)attackValue * (MaxDrainBlow - 1));
			myCtrol.Soldier_OnGetHp(addNum , true);

		}

		// The damage the target reports is rounded and added to this skill's statistics.
		item.m_iTotalHurt += Mathf.RoundToInt(fhurt);

		TotemTools.ProfilerEndSample();
	}

    /// <summary>
    /// Teleports the caster to the reserved point. The old PreCrossLine is released before it is
    /// overwritten, since its value is lost afterwards. Then the path nodes and cross lines are
    /// reset, movement is cleared and stopped, and the AI is told to pick its target again.
    /// </summary>
    private void OnAttackSoldierShanXian(SoldierController myCtrol)
    {
		if (m_targetPoint.x > 0 && m_targetPoint.y > 0 && !m_ShanxianDone) 
		{
			Vector3 pos = GirdManager.Mgr.GetCrossLinePos(m_targetPoint.x, m_targetPoint.y);
			Transform soldierTransform = m_attackCtrl.mySoldierController.myTransform;
			m_attackCtrl.mySoldierController.myBodyTransform.position = pos;
			soldierTransform.position = pos;
			GirdManager.Mgr.RemoveInfoFormGird(myCtrol.mySeekPathController.PreCrossLine, myCtrol.Attribute.width_body / 2);
			myCtrol.mySeekPathController.ResetAll(m_targNodepair.Key, m_targNodepair.Value);
			myCtrol.mySeekPathController.PreCrossLine = m_targetPoint;
			myCtrol.mySeekPathController.CurrentCrossLine = m_targetPoint;
			myCtrol.mySeekPathController.ForceClearMovePath();
			myCtrol.MoveToCross();
			myCtrol.mySeekPathController.BodyStartTime = Time.time;
			myCtrol.mySeekPathController.BodyArriveTime = Time.time;
			myCtrol.Movement.isMoving = false;
			myCtrol.myAIController.TaggetSoldierChange();
			m_ShanxianDone = true;
		}
    }

	/// <summary>
	/// Moves the caster to the reserved point exactly as shanxian does. Then it spawns a copy at
	/// the caster's former cross line, facing +x for party 1 and -x otherwise, and gives the copy
	/// the former node pair.
	/// </summary>
	private void OnAttackSoldierFenshen(SoldierController myCtrol)
	{
		HLog.Log("要分身了 m_targetPoint.x" + m_targetPoint.x + " m_targetPoint.y" + m_targetPoint.y);
		if (m_targetPoint.x > 0 && m_targetPoint.y > 0 && !m_FenshenDone) 
		{
			HLog.Log("分身了 m_targNodepair.Key:" + m_targNodepair.Key + "  m_targNodepair.Value:" + m_targNodepair.Value);
			// Captured before the move below overwrites CurrentCrossLine.
			Point originPoint = myCtrol.mySeekPathController.CurrentCrossLine;
			KeyValuePair<int, int> SoldierOrignNode = GirdManager.m_instance.FindCurrentNodePairByPoint(myCtrol.Party, myCtrol.Seat, originPoint);
			Vector3 originPos = GirdManager.Mgr.GetCrossLinePos(originPoint.x, originPoint.y);
			Vector3 pos = GirdManager.Mgr.GetCrossLinePos(m_targetPoint.x, m_targetPoint.y);
			Transform soldierTransform = m_attackCtrl.mySoldierController.myTransform;
			m_attackCtrl.mySoldierController.myBodyTransform.position = pos;
			soldierTransform.position = pos;
			GirdManager.Mgr.RemoveInfoFormGird(myCtrol.mySeekPathController.PreCrossLine, myCtrol.Attribute.width_body / 2);
			myCtrol.mySeekPathController.ResetAll(m_targNodepair.Key, m_targNodepair.Value);
			myCtrol.mySeekPathController.PreCrossLine = m_targetPoint;
			myCtrol.mySeekPathController.CurrentCrossLine = m_targetPoint;
			myCtrol.mySeekPathController.ForceClearMovePath();
			myCtrol.MoveToCross();
			myCtrol.mySeekPathController.BodyStartTime = Time.time;
			myCtrol.mySeekPathController.BodyArriveTime = Time.time;
			myCtrol.Movement.isMoving = false;
			myCtrol.myAIController.TaggetSoldierChange();

			int mult = myCtrol.Party == 1 ? 1 : -1;

			HeadquarterController hq = GameController.Instance.GetHeaderquarter(myCtrol.Party, myCtrol.Seat);
			SoldierController newSoldier = null;
			// An NPC with NPCID 0 gets a template built from its current attributes; any other NPC
			// is created by its NPCID.
			if(myCtrol.isNPC)
			{
				HLog.Log("myCtrol.NPCID:" + myCtrol.NPCID);
				if (myCtrol.NPCID == 0)
				{
					NPCAttributeTemplate template = NPCAttributeTemplate.GetNpcTemplateFormSoldierAttribute(myCtrol.Attribute);
					newSoldier = hq.CreateSoldier_SoldierJn_Spesic(template, 0, originPoint, 0f, new Vector3(mult, 0, 0), false);
					newSoldier.mySeekPathController.ResetAll(SoldierOrignNode.Key, SoldierOrignNode.Value);
				}
				else
				{
					newSoldier = hq.CreateSoldierSpesic(myCtrol.NPCID, 0, originPoint, 0f, new Vector3(mult, 0, 0), false);
					newSoldier.mySeekPathController.ResetAll(SoldierOrignNode.Key, SoldierOrignNode.Value);
				}

			}
			else
			{
				// A player soldier is copied from the SoldierBaseInfo at its SoldierInfo index,
				// read from the FuBen array in that play mode and the normal array otherwise, and
				// created with the caster's MaxHP.
				HiccupPlayer player = GameController.Instance.getPlayerBySeat(myCtrol.Seat);
				SoldierBaseInfo sbi;
				if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen)
				{
					sbi = player.FuBen_SoldierBaseInfo_Array_Conf[myCtrol.SoldierInfo];
				}
				else
				{
					sbi = player.SoldierBaseInfo_Array_Conf[myCtrol.SoldierInfo];
				}

				HLog.Log("myCtrol.SoldierInfo: " + myCtrol.SoldierInfo + " info: " + sbi.soldier_id);
				newSoldier = hq.CreateSoldierSpesic(sbi, myCtrol.SoldierInfo ,myCtrol.MaxHP, originPoint, 0f, new Vector3(mult, 0, 0), false, false);
				if(newSoldier != null)
				{
					newSoldier.mySeekPathController.ResetAll(SoldierOrignNode.Key, SoldierOrignNode.Value);
				}
			}
			// Set after spawning so that later effects and OnDestroy treat the reserved point as
			// used.
			m_FenshenDone = true;
		}
	}

	//攻击目体回复治疗
	private void OnAttackSoldierZhiLiao(SoldierController tagsol ,SoldierSkillTemplate.JnEffect effect)
	{
		TotemTools.ProfilerBeginSample("Trick OnAttack 5");
		// A fixed value heals that many HP; otherwise the parameter is a percent of the target's
		// MaxHP, e.g. 800 × 25 / 100 = 200.
		if (effect.ParamType == ParamDataType.guDingZhi)
		{
			tagsol.Soldier_OnGetHp(effect.ParamsValue[0], true);
		}else
		{
			tagsol.Soldier_OnGetHp((int)(tagsol.MaxHP * (effect.ParamsValue[0]/100f)) , true);
		}
		TotemTools.ProfilerEndSample();
	}
    //攻击目体回复治疗 物理
    public static void OnAttackWuliZhiLiao(SoldierController tagsol, SoldierSkillTemplate.JnEffect effect,float Wlgj)
    {
        TotemTools.ProfilerBeginSample("Trick OnAttack 15");
        int EffectVlaue = 0;
        // SelfRandomRange is called with both bounds equal to the first parameter, and the result
        // is a percent of the stored attack, truncated: with 40, 150 × 40 / 100 = 60.
        EffectVlaue = (int)(Wlgj * InGameTools.SelfRandomRange(effect.ParamsValue[0], effect.ParamsValue[0]) / 100);
        tagsol.Soldier_OnGetHp(EffectVlaue, true);
        TotemTools.ProfilerEndSample();
    }
    //攻击目体回复治疗 魔法
    public static void OnAttackMofazhiliao(SoldierController tagsol, SoldierSkillTemplate.JnEffect effect,float mfgj)
    {
        TotemTools.ProfilerBeginSample("Trick OnAttack 16");
        int EffectVlaue = 0;
        EffectVlaue = (int)(mfgj * InGameTools.SelfRandomRange(effect.ParamsValue[0], effect.ParamsValue[0]) / 100);
        tagsol.Soldier_OnGetHp(EffectVlaue, true);
        TotemTools.ProfilerEndSample();
    }
    //攻击目体回复治疗 体质
    public static void OnAttackTizhizhiliao(SoldierController tagsol, SoldierSkillTemplate.JnEffect effect,int MaxHP)
    {
        TotemTools.ProfilerBeginSample("Trick OnAttack 17");
        int EffectVlaue = 0;
        // Same as above, but the percent is of the caster's MaxHP stored at construction, so 1000
        // with 5 heals 50.
        EffectVlaue = (int)(MaxHP * InGameTools.SelfRandomRange(effect.ParamsValue[0], effect.ParamsValue[0]) / 100f);
        tagsol.Soldier_OnGetHp(EffectVlaue, true);
        TotemTools.ProfilerEndSample();
    }
    //攻击自身回复治疗 物理
    public static void OnAttackWulizishenzhiliao(SoldierController myCtrol, SoldierSkillTemplate.JnEffect effect, float Wlgj)
    {
        TotemTools.ProfilerBeginSample("Trick OnAttack 18");
        int EffectVlaue = 0;
        // Self-heal twin of OnAttackWuliZhiLiao: same formula, applied to the caster.
        EffectVlaue = (int)(Wlgj * InGameTools.SelfRandomRange(effect.ParamsValue[0], effect.ParamsValue[0]) / 100);
        myCtrol.Soldier_OnGetHp(EffectVlaue, true);
        TotemTools.ProfilerEndSample();
    }
    //攻击自身回复治疗 魔法
    public static void OnAttackMofazhishenzhiliao(SoldierController myCtrol, SoldierSkillTemplate.JnEffect effect, float mfgj)
    {
        TotemTools.ProfilerBeginSample("Trick OnAttack 18");
        int EffectVlaue = 0;
        EffectVlaue = (int)(mfgj * InGameTools.SelfRandomRange(effect.ParamsValue[0], effect.ParamsValue[0]) / 100);
        myCtrol.Soldier_OnGetHp(EffectVlaue, true);
        TotemTools.ProfilerEndSample();
    }
    //攻击自身回复治疗 体质
    public static void OnAttackTizhizishenzhiliao(SoldierController myCtrol, SoldierSkillTemplate.JnEffect effect, int MaxHP)
    {
        TotemTools.ProfilerBeginSample("Trick OnAttack 17");
        int EffectVlaue = 0;
        EffectVlaue = (int)(MaxHP * InGameTools.SelfRandomRange(effect.ParamsValue[0], effect.ParamsValue[0]) / 100f);
        myCtrol.Soldier_OnGetHp(EffectVlaue, true);
        TotemTools.ProfilerEndSample();
    }
	//机关
	private void OnAttackSoldierTrap(SoldierController myCtrol, SoldierController tagsol, SoldierSkillTemplate.JnEffect effect)
	{
		TotemTools.ProfilerBeginSample("Trick OnAttack 8");
		// Creates a trap from the first parameter, with the target and the caster.
		AttackTrap.CreateAttackTrap(effect.ParamsValue[0], tagsol, myCtrol);
		TotemTools.ProfilerEndSample();
	}
	
	private void OnAttackSoldierZiShenZhiLiao(SoldierController myCtrol ,SoldierSkillTemplate.JnEffect effect)
	{
		TotemTools.ProfilerBeginSample("Trick OnAttack 6");
		myCtrol.Soldier_OnGetHp(effect.ParamsValue[0] , true);
		TotemTools.ProfilerEndSample();
	}
	
	private void OnAttackSoldierKillSelf(SoldierController myCtrol ,SoldierController tagsol ,SoldierSkillTemplate.JnEffect effect, float bodyhurt)
	{
		TotemTools.ProfilerBeginSample("Trick OnAttack 7");
		// Applies only when the target is the caster: the damage is the passed power plus a random
		// value between the first two parameters.
		if(tagsol == myCtrol)
		{
			float hurt = bodyhurt + InGameTools.SelfRandomRange(effect.ParamsValue[0],effect.ParamsValue[1]);
			tagsol.Soldier_OnJinengAttack(hurt, m_attackCtrl.mySoldierController, m_Jineng, myCtrol.Party, myCtrol.Seat);
		}
		TotemTools.ProfilerEndSample();
	}
	
	public void OnAttack()
	{   
		// Acts only while the trick is live, not broken, has targets, and the show is not flying
		// to its target.
		if (!this.Disposed && !this.m_bBreaked&& m_allTargetObjects.Count > 0 && !m_JinengShow.IsFlyToTarget)
		{
			TotemTools.ProfilerBeginSample("Trick OnAttack 1");
			SoldierSkillStatisticItem item = GameController.Instance.GetSoldierSkillStatistics(m_attackCtrl.SoldierID, m_Jineng.skill_id);
			
			
			SoldierController myCtrol = m_attackCtrl.mySoldierController;
			// Power is computed once per call; each target works on its own copy, so a critical on
			// one target does not double another.
			float power = CalculatePower(myCtrol, m_Jineng.attack_type);

			TotemTools.ProfilerEndSample();

			// Stays false unless some target was hit; then the caster shows a miss status at the
			// end.
			bool AttackOnce = false;
			
			foreach(Object tagobject in m_allTargetObjects)
			{
				// Null or destroyed entries are skipped.
				if (tagobject == null)
				{
				}
				else if(tagobject is SoldierController)
				{
					SoldierController tagsol = (SoldierController)tagobject;
					if(tagsol != null)
					{	
						TotemTools.ProfilerBeginSample("Trick OnAttack 2");
						float tepower = power;
						
						bool isBaoji = false;
						bool ishit = true;
						
						// A failed skill-level hit check skips this target without counting toward
						// hits.
						if(!m_Jineng.isMingzhong())
						{
							continue;
						}
						
						//calculate wether hit
						if (m_isPutonggongji)
						{
							int MingZhongLv = 0;
							if (myCtrol != null)
							{
								float fBaseValue = GameConf.Instance.GetMingzhonglv(myCtrol);
								MingZhongLv = (int)(myCtrol.selfMingzhonglv*fBaseValue);
							}
							if(tagsol != null)
							{
								int ShanBiLv = GameConf.Instance.GetShanbilv(tagsol);
								MingZhongLv -= (ShanBiLv + tagsol.selfShanbilv);
							}
							if(MingZhongLv >= 0)
							{
								ishit = GameConf.Instance.isMingzhong(MingZhongLv);
								if(!ishit)
								{
									continue;
								}
								else
								{
									AttackOnce = true;
								}	
							}
							else
							{
								continue;
							}
							
							isBaoji = GameConf.Instance.isBaoji(myCtrol);
						}
						else
						{
							// Other skills always hit and never crit, with power 0, so their
							// damage effects get attack value 0 and no lifesteal.
							ishit = true;
							isBaoji = false;
							AttackOnce = true;
							tepower = 0f;
						}

						item.m_iMingZhongTimes++;
						
						if (isBaoji)
						{
							// A critical doubles this target's power, e.g. 135 becomes 270.
							tepower *= 2;
							item.m_iCriticalTimes++;
						}

						TotemTools.ProfilerEndSample();
						
						foreach(SoldierSkillTemplate.JnEffect effect in m_Jineng.Effects)
						{
							// The first unknown effect ends the list for soldier targets; for
							// headquarters, unknown effects are the ones that carry body damage.
							if(effect.Type == JnEffectType.unknown)
							{
								break;
							}

							// Each effect is rolled separately for each target.
							if(!effect.CanEffectInRandom())
							{
								continue;
							}
							
							switch(effect.Type)
							{
							case JnEffectType.buff:
								OnAttackSoldierBuff(tagsol , effect);
								break;
							case JnEffectType.shangHai:
								OnAttackSoldierShangHai(myCtrol,tagsol,effect,tepower,isBaoji, item);
								break;
							case JnEffectType.GraveyardStarshangHai:
								OnAttackGraveyardStarshangHai(myCtrol,tagsol,effect,0.0f,false, item);
								break;
							case JnEffectType.zhiLiao:
								OnAttackSoldierZhiLiao(tagsol , effect);
								break;
							case JnEffectType.zishenZhiLiao:
								OnAttackSoldierZiShenZhiLiao(myCtrol, effect);
								break;
							case JnEffectType.killself:
								OnAttackSoldierKillSelf(myCtrol,tagsol,effect,tepower);
								break;
							case JnEffectType.trap:
								OnAttackSoldierTrap(myCtrol,tagsol , effect);
								break;
							// Though these run per target, the Done flags limit each move to the
							// first target that gets this far.
							case JnEffectType.shanxian:
								OnAttackSoldierShanXian(myCtrol);
								break;
							case JnEffectType.fenshen:
								OnAttackSoldierFenshen(myCtrol);
								break;
                            case JnEffectType.wulizhiliao:
                                OnAttackWuliZhiLiao(tagsol, effect, m_Wlgj);
                                break;
                            case JnEffectType.mofazhiliao:
                                OnAttackMofazhiliao(tagsol, effect,m_Mfgj);
                                break;
                            case JnEffectType.tizhizhiliao:
                                OnAttackTizhizhiliao(tagsol, effect,m_MaxHP);
                                break;
                            case JnEffectType.wulizishenzhiliao:
                                OnAttackWulizishenzhiliao(myCtrol, effect, m_Wlgj);
                                break;
                            case JnEffectType.mofazhishenzhiliao:
                                OnAttackMofazhishenzhiliao(myCtrol, effect, m_Mfgj);
                                break;
                            case JnEffectType.tizhizishenzhiliao:
                                OnAttackTizhizishenzhiliao(myCtrol, effect, m_MaxHP);
                                break;
							default:
								break;
							}
						}
					}
				}
				else if(tagobject is HeadquarterController)
				{
					HeadquarterController heq = (HeadquarterController)tagobject;
					float tepower = power;

                    {    
						// For headquarters, only normal attacks roll to hit; a critical is rolled
						// for every skill, unlike on soldiers.
						if(m_isPutonggongji)
						{
							bool ishit = GameConf.Instance.isMingzhong(myCtrol);
							if(!ishit)
							{
								continue;
							}
							else
							{
								AttackOnce = true;
							}
						}
						
						bool isBaoji = GameConf.Instance.isBaoji(myCtrol);

						if(heq != null && isBaoji)
						{
							tepower *= 2;
						}

						float bodyhurt = 0f;
						bool isEffectZhuJi = false;
						// Adds a random body damage for each unknown effect with a positive first
						// parameter; the headquarters is attacked only if at least one unknown
						// effect exists.
						foreach(SoldierSkillTemplate.JnEffect effect in m_Jineng.Effects)
						{
							if(effect.Type == JnEffectType.unknown)
							{
								if (effect.ParamsValue[0] > 0)
								{
									bodyhurt += InGameTools.SelfRandomRange(effect.ParamsValue[0],effect.ParamsValue[1]);
								}
								isEffectZhuJi = true;
							}
						}
						
						if(isEffectZhuJi)
						{
							heq.OnAttack(tepower, bodyhurt, m_attackCtrl.gameObject, m_Jineng, myCtrol.Party, myCtrol.Seat, isBaoji);
						}
					}
				}
			}
			
			// Runs when no target in the loop set AttackOnce; the status text runs as a coroutine
			// tracked on the caster.
			if(!AttackOnce)
			{
				//全部未命中时提示
				myCtrol.AddCoroutineId(
					myCtrol.myStartCoroutine(myCtrol.addStatus(myCtrol,"未命中",myCtrol.Party)));
			}
		}
	}
}
