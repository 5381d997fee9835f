/*
 * Holds one effect entry of a Buff: its countdown, its optional periodic tick and the change it
 * makes to the parent's soldier. Enable applies a change that depends on the effect type to the
 * soldier, its AI and its animation, and Disable reverses it. OnJump fires every dotTime seconds
 * while the unit is enabled. Update counts the unit down, and at expiry OnEnd disables it and
 * notifies the parent. The caculateValue overloads add to or scale a stat when the unit's type
 * matches. Several stat types are recomputed from scratch through the soldier's BuffMgr instead of
 * being changed by a delta.
 */
using UnityEngine;

public class BuffUnit {
	//parent 
	public Buff m_BuffParent;
	/// <summary>
	/// Config entry for this unit. effectParams[0] and effectParams[1] are read differently
	/// depending on type.
	/// </summary>
	public JnBuffTemplate.BuffEffect m_effect;
	
	//state
	public float m_fTotalTimer;
	/// <summary>
	/// Starts at 0, so the first Update with a positive deltaTime fires OnJump at once. The timer
	/// is then reloaded to dotTime.
	/// </summary>
	public float m_fJumpTimer;
	/// <summary>
	/// Remaining absorb pool for xishoushanghai. Enable sets it, OnAttack drains it and Disable
	/// zeroes it.
	/// </summary>
	public float m_xishouxueliang;
	
	/// <summary>
	/// Once true, Update and caculateValue skip the unit. Nothing here resets it to false.
	/// </summary>
	public bool m_isEnd;
	/// <summary>
	/// Set only when dotTime is positive. Without it, OnJump never runs from Update.
	/// </summary>
	public bool m_isJump;
	/// <summary>
	/// True while Enable's changes are applied. The guard stops a second Enable from stacking the
	/// same change.
	/// </summary>
	public bool m_isEnable;
	
	/// <summary>
	/// If effect or parent is null, every field keeps its default value. Halo units get an endless
	/// timer and end only through ForceEnd. A non-halo totalTime below epsilon, such as 0, also
	/// means the unit never expires.
	/// </summary>
	public BuffUnit(JnBuffTemplate.BuffEffect effect, Buff parent, SoldierController attacker) {
		if (effect != null && parent != null) {
			m_BuffParent = parent;
			m_effect = effect;
			
			if(parent.BuffTemplate.specialType == JnBuffSpecialType.guangHuan) {
				m_fTotalTimer = float.MaxValue;
			}
			else {
				m_fTotalTimer = effect.totalTime;
				if(m_fTotalTimer < TMath.Epsilon) {
					m_fTotalTimer = float.MaxValue;
				}
			}
			if(effect.dotTime > 0) {
				m_isJump = true;
			}
			// Kept for the world boss damage scaling and statistics in OnJump.
			Attacker = attacker;
		}

	}

	public SoldierController Attacker {
		get;
		set;
	}
	/// <summary>
	/// The tick runs before the expiry check, so a unit can still fire on its last frame. The
	/// overshoot is dropped when the timer reloads. Example: with dotTime 1 and deltaTime 0.5,
	/// ticks fire on updates 1, 3 and 5.
	/// </summary>
	public void Update(float deltaTime) {
		if(!m_isEnd) {
			m_fTotalTimer -= deltaTime;
			
			if(m_isJump) {
				m_fJumpTimer -= deltaTime;
				if(m_fJumpTimer < TMath.Epsilon) {
					m_fJumpTimer = m_effect.dotTime;
					OnJump();
				}

			}
			
			if(m_fTotalTimer < TMath.Epsilon) {
				m_isEnd = true;
				OnEnd();
			}
		}
	}
	/// <summary>
	/// Example for an absorb unit: a pool of 50 hit for 30 gives max(-20, 0) = 0 and leaves 20. A
	/// second hit of 30 passes 10 through, and the unit ends with its pool at 0. A xuanYun unit is
	/// disabled by any hit, but its timer runs on until Update ends it.
	/// </summary>
	public float OnAttack (float hurt, int fangyuleixing) {
		float ret = hurt;
		if(m_effect.type == JnBuffEffectType.xishoushanghai) {
			ret = hurt - m_xishouxueliang;
			m_xishouxueliang -= hurt;
			if (m_xishouxueliang <= float.Epsilon) {
				m_xishouxueliang = 0;
				m_isEnd = true;
				OnEnd();
			}
		}
		else if(m_effect.type == JnBuffEffectType.xuanYun){
			OnEnd();
		}
		return Mathf.Max(ret, 0);
	}
	/// <summary>
	/// typeAdd adds and typeSub subtracts, and both branches need a typeAdd other than unknown. For
	/// BaiFenBi, a parameter of 20 multiplies by 1.2, or by 0.8 when subtracting. For guDingZhi the
	/// parameter is added as is. Any other dingyiType leaves the value unchanged. The enabled state
	/// is checked by the parent Buff, not here.
	/// </summary>
	public float caculateValue(float curValue, JnBuffEffectType typeAdd, JnBuffEffectType typeSub) {
		if(!m_isEnd) {
			float addition = m_effect.effectParams[0];
			bool isClose = false;
			if(typeAdd != JnBuffEffectType.unknown && m_effect.type == typeAdd) {
				isClose = true;
			}
			else if(typeAdd != JnBuffEffectType.unknown && m_effect.type == typeSub) {
				isClose = true;
				addition = -addition;
			}
			
			if(isClose) {
				if(m_effect.dingyiType == ParamDataType.BaiFenBi) {
                    addition = 1 + addition / 100;
					return curValue * addition;
				}
				else if(m_effect.dingyiType == ParamDataType.guDingZhi) {
					return curValue + addition;
				}
			}
		}
		return curValue;
	}
	/// <summary>
	/// Same matching as the overload above. It also changes the value only when this unit's
	/// dingyiType equals the requested type.
	/// </summary>
	public float caculateValue(float curValue, JnBuffEffectType typeAdd, JnBuffEffectType typeSub, ParamDataType type) {
		if(!m_isEnd) {
			float addition = m_effect.effectParams[0];
			bool isClose = false;
			if(typeAdd != JnBuffEffectType.unknown && m_effect.type == typeAdd) {
				isClose = true;
			}
			else if(typeAdd != JnBuffEffectType.unknown && m_effect.type == typeSub) {
				isClose = true;
				addition = -addition;
			}
			
			if(isClose && m_effect.dingyiType == type) {
				if(m_effect.dingyiType == ParamDataType.BaiFenBi) {
                    addition = 1 + addition / 100;
					return curValue * addition;
				}
				else if(m_effect.dingyiType == ParamDataType.guDingZhi) {
					return curValue + addition;
				}
			}
		}
		return curValue;
	}
	/// <summary>
	/// Types that have no case here change nothing on enable.
	/// </summary>
	public void Enable() {
		if(m_isEnable) {
			return;
		}
		m_isEnable = true;

		switch(m_effect.type) {
		case JnBuffEffectType.jiaNearGongJi:
			break;
		case JnBuffEffectType.jiaMogong:
			break;
		// hunMi, xuanYun and huangLuan set a flag on both the soldier and its AI, break any attack
		// in progress and switch the animation to Idle.
		case JnBuffEffectType.hunMi:
			{
				m_BuffParent.Soldier.HunMi = true;
				AttackController pmAttackController =  m_BuffParent.Soldier.gameObject.GetComponent<AttackController>();
				if(pmAttackController) {
					pmAttackController.BreakAllTricks();  
				}
				m_BuffParent.Ai.HunMi = true;
				m_BuffParent.AnimCtrl.Stop();
				m_BuffParent.AnimCtrl.Play("Idle");
			}
			break;
		case JnBuffEffectType.xuanYun:
			{
				m_BuffParent.Soldier.HunMi = true;
				AttackController pmAttackController =  m_BuffParent.Soldier.gameObject.GetComponent<AttackController>();
				if(pmAttackController) {
					pmAttackController.BreakAllTricks();  
				}
				m_BuffParent.Ai.HunMi = true;
				m_BuffParent.AnimCtrl.Stop();
				m_BuffParent.AnimCtrl.Play("Idle");
			}
			break;
		case JnBuffEffectType.huangLuan:
			{
				m_BuffParent.Soldier.HuangLuan = true;
				AttackController pmAttackController =  m_BuffParent.Soldier.gameObject.GetComponent<AttackController>();
				if(pmAttackController) {
					pmAttackController.BreakAllTricks();  
				}
				m_BuffParent.Ai.HuangLuan = true;
				m_BuffParent.AnimCtrl.Stop();
				m_BuffParent.AnimCtrl.Play("Idle");
			}
			break;
		case JnBuffEffectType.unbeatable:
			{
				m_BuffParent.Soldier.Unbeatable = true;
			}
			break;
		// The unit's duration is replaced by the value OnJituiStartCaculate returns for params 0
		// and 1. If that value is not positive, or the soldier already has Jitui set, the unit is
		// marked ended without setting any flags.
		case JnBuffEffectType.jiTui:
			{
				m_fTotalTimer = m_BuffParent.Soldier.OnJituiStartCaculate(m_effect.effectParams[0], m_effect.effectParams[1]);
				if(m_fTotalTimer > TMath.Epsilon && !m_BuffParent.Soldier.Jitui){
					m_BuffParent.Soldier.Jitui = true;
					AttackController pmAttackController =  m_BuffParent.Soldier.gameObject.GetComponent<AttackController>();
					if(pmAttackController) {
						pmAttackController.BreakAllTricks();  
					}
					m_BuffParent.Ai.Jitui = true;
					m_BuffParent.AnimCtrl.Stop();
					m_BuffParent.AnimCtrl.CrossFade("Idle");
				}
				else {
					m_isEnd = true;
				}
			}
			break;
		// The reduction factors stack by multiplication: J = 1 - (1 - J)(1 - v). Example: J 0.2
		// with a parameter of 25 percent gives 1 - 0.8 × 0.75 = 0.4. Disable divides by the same
		// factor instead: 1 - 0.6 / 0.75 = 0.2. A guDingZhi parameter is used as the fraction
		// unchanged.
		case JnBuffEffectType.jianChengShouShang:
			{
				float value = m_effect.effectParams[0];
				if(m_effect.dingyiType == ParamDataType.BaiFenBi) {
                    value = value / 100;
				}
				m_BuffParent.Soldier.Jianshang = 1.0f - (1.0f - m_BuffParent.Soldier.Jianshang) * (1.0f - value);
			}
			break;
		// A negative v makes (1 - v) equal 1 plus the percent, which shrinks J. Example: J 0 with
		// a parameter of 25 gives -0.25.
		case JnBuffEffectType.jiaChengShouShang:
			{
				float value = m_effect.effectParams[0];
				if(m_effect.dingyiType == ParamDataType.BaiFenBi) {
                    value = -value / 100;
				}
				m_BuffParent.Soldier.Jianshang = 1.0f - (1.0f - m_BuffParent.Soldier.Jianshang) * (1.0f - value);
			}
			break;
		case JnBuffEffectType.jiaMochengshoushang:
			{
				float value = m_effect.effectParams[0];
				if(m_effect.dingyiType == ParamDataType.BaiFenBi) {
                    value = -value / 100;
				}
				m_BuffParent.Soldier.JianMoshang = 1.0f - (1.0f - m_BuffParent.Soldier.JianMoshang) * (1.0f - value);
			}

			break;
		case JnBuffEffectType.jianMochengshoushang:
			{
				float value = m_effect.effectParams[0];
				if(m_effect.dingyiType == ParamDataType.BaiFenBi) {
                    value = value / 100;
				}
				m_BuffParent.Soldier.JianMoshang = 1.0f - (1.0f - m_BuffParent.Soldier.JianMoshang) * (1.0f - value);
			}
			break;
		// The rate is rebuilt from 1.0 through the manager over every active buff, not changed by
		// this unit alone.
		case JnBuffEffectType.jianmingzhong:
			{
				float pmMingzhonglv = 1.0f;
				pmMingzhonglv = m_BuffParent.Soldier.BuffMgr.caculateValue(pmMingzhonglv, JnBuffEffectType.jiamingzhong, JnBuffEffectType.jianmingzhong);
				m_BuffParent.Soldier.selfMingzhonglv = pmMingzhonglv;
			}
			break;
		// The rate is rebuilt from 0 and cast to int. Percent entries scale 0 to 0, so only
		// guDingZhi entries move it.
		case JnBuffEffectType.jiaShanbi:
			{
				int pmShanbilv = 0;
				pmShanbilv = (int)m_BuffParent.Soldier.BuffMgr.caculateValue(pmShanbilv, JnBuffEffectType.jiaShanbi, JnBuffEffectType.jianShanbi);
				m_BuffParent.Soldier.selfShanbilv = pmShanbilv;
			}
			break;
		case JnBuffEffectType.jianShanbi:
			{
				int pmShanbilv = 0;
				pmShanbilv = (int)m_BuffParent.Soldier.BuffMgr.caculateValue(pmShanbilv, JnBuffEffectType.jiaShanbi, JnBuffEffectType.jianShanbi);
				m_BuffParent.Soldier.selfShanbilv = pmShanbilv;
			}
			break;
		case JnBuffEffectType.bingdong:
			{
				m_BuffParent.Soldier.Bingdong = true;
				m_BuffParent.Ai.Bingdong = true;
				m_BuffParent.AnimCtrl.Stop();
				m_BuffParent.AnimCtrl.CrossFade("Idle");
			}
			break;
		case JnBuffEffectType.jiaSi:
			{
				m_BuffParent.Soldier.JiaSi = true;
				m_BuffParent.Ai.JiaSi = true;
				m_BuffParent.AnimCtrl.Stop();
				m_BuffParent.AnimCtrl.CrossFade("Death");
			}
			break;
		case JnBuffEffectType.dingShen:
			{
				m_BuffParent.Soldier.DingShen = true;
				m_BuffParent.AnimCtrl.Stop();
				m_BuffParent.AnimCtrl.CrossFade("Idle");
			}
			break;
		case JnBuffEffectType.shuFu:
			{
				m_BuffParent.Soldier.DingShen = true;
				m_BuffParent.AnimCtrl.Stop();
				m_BuffParent.AnimCtrl.CrossFade("Idle");
			}
			break;
		// Makes the soldier's eye controller lock first onto the object that owns the buff.
		case JnBuffEffectType.beiChao:
			{
				if (m_BuffParent.Owner != null)
				{
					EyeController pmEyeController = (EyeController)m_BuffParent.Soldier.gameObject.GetComponentInChildren(typeof(EyeController));
					pmEyeController.SetPriorityLockEnemy(m_BuffParent.Owner);
				}
			}
			break;
		// The result is rounded up to an integer, e.g. speed 5 with a parameter of 30 becomes 7.
		// Disable divides by the same factor and rounds up again.
		case JnBuffEffectType.jiaSpeed:
			{
				float percent = (float)m_effect.effectParams[0] / 100.0f;
				m_BuffParent.Soldier.MoveSpeed = Mathf.CeilToInt(m_BuffParent.Soldier.MoveSpeed * (1.0f + percent));
			}
			break;
		case JnBuffEffectType.jianSpeed:
			{
				float percent = (float)m_effect.effectParams[0] / 100.0f;
				m_BuffParent.Soldier.MoveSpeed = Mathf.CeilToInt(m_BuffParent.Soldier.MoveSpeed * (1.0f - percent));
			}
			break;
		// All attack speed buffs are combined into one multiplier, and its offset from 1 is added
		// to the base attack_speed / 100. The result has a floor of 0.01. Example: attack_speed
		// 100 and one +20 percent unit give 1.2, which goes to both the AI and the attack
		// controller.
		case JnBuffEffectType.jiaAttackSpeed:
		case JnBuffEffectType.jianAttackSpeed:
            {
                float value = 1.0f;
                value = m_BuffParent.Soldier.BuffMgr.caculateValue(value, JnBuffEffectType.jiaAttackSpeed, JnBuffEffectType.jianAttackSpeed); 
                value = m_BuffParent.Soldier.Attribute.attack_speed / 100.0f + (value - 1);
                value = Mathf.Max(0.01f, value);
                m_BuffParent.Soldier.myAIController.ThinkBeilv = value;
                m_BuffParent.Soldier.myAttackController.ThinkBeilv = value;
            }
			break;
		// Tweens the body to params[0] percent of OrignalScale. Disable tweens it back to
		// OrignalScale.
		case JnBuffEffectType.bianda:
			{
				iTween.ScaleTo(m_BuffParent.Soldier.myBodyGameObject, m_BuffParent.Soldier.OrignalScale * (float)m_effect.effectParams[0]/100.0f, 2, false);
			}
			break;
		case JnBuffEffectType.wushiwufang:
			{
				m_BuffParent.Soldier.WuShiWuFang = true;
			}
			break;
		case JnBuffEffectType.xishoushanghai:
			{
				m_xishouxueliang = m_effect.effectParams[0];
			}
			break;
		// Stores params 0 and 1 on the soldier's m_iChongsheng fields. Disable clears them only
		// while HP is above epsilon.
		case JnBuffEffectType.caoHun:
			{
				m_BuffParent.Soldier.m_bChongsheng = true;
				m_BuffParent.Soldier.m_iChongshengRandom = m_effect.effectParams[0];
				m_BuffParent.Soldier.m_iChongshengxiaobingID = m_effect.effectParams[1];
			}
			break;
		// This is a counter, so overlapping zangHun units nest. The multiplier comes from the unit
		// enabled most recently.
		case JnBuffEffectType.zangHun:
			{
				++(m_BuffParent.Soldier.iZangHun);
				m_BuffParent.Soldier.ZangHunBeiLv = ((float)m_effect.effectParams[0])/100.0f;
			}
			break;
		case JnBuffEffectType.guiHun:
			{
				m_BuffParent.Soldier.RefreshColor();
			}
			break;
		case JnBuffEffectType.meiHuo:
			{

			}
			break;
		// Hides the body and locks onto the nearest enemy within params[0] / 100 that has the
		// attack type given by params[1]. OnJump repeats the search on every tick.
		case JnBuffEffectType.qianXing:
			{
				m_BuffParent.Soldier.QianXing = true;
				if(m_BuffParent.Soldier != null && m_BuffParent.Soldier.myBodyGameObject != null) {
					m_BuffParent.Soldier.myBodyGameObject.SetActiveRecursively(false);
				}
				float range = (float)m_effect.effectParams[0]/100.0f;
				GameObject sel = m_BuffParent.Soldier.myEyeController.GetInRangeNearsetEnemyWithAttackType(0.0f, range, (AttackType) m_effect.effectParams[1]);
				if(sel != null) {
					m_BuffParent.Soldier.myEyeController.SetPriorityLockEnemy(sel);
				}
			}
			break;
		}
	}
	/// <summary>
	/// Ticks do nothing while the unit is disabled.
	/// </summary>
	public void OnJump() {
		if(!m_isEnable) {
			return;
		}
		switch(m_effect.type) {
		// For BaiFenBi, damage is the parameter percent of DefaultAttribute.current_hp, e.g. 5
		// with 2000 HP deals 100.
		case JnBuffEffectType.shangHai:
			{
                float attack = 0;
				if (m_effect.dingyiType == ParamDataType.BaiFenBi)
				{
				    // In world boss mode, when the owner's seat is the local player's, a status
				    // text is shown and the break leaves the switch. No damage is dealt and no
				    // statistics are recorded.
				    if(GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss &&  m_BuffParent.m_iOwnerSeat == GameController.Instance.LocalPlayer.Seat)
				    {
					    attack = 0;
					    m_BuffParent.Soldier.AddCoroutineId(m_BuffParent.Soldier.myStartCoroutine(m_BuffParent.Soldier.addStatus(m_BuffParent.Soldier, "闪避",-1)));
					    break;
				    }
					attack = (m_effect.effectParams[0]/100.0f) * m_BuffParent.Soldier.DefaultAttribute.current_hp; 
				}
				else if(m_effect.dingyiType == ParamDataType.guDingZhi)
				{
					attack = m_effect.effectParams[0];
				}
			// This runs only when the attacker sits in the local player's seat. Damage is zeroed
			// if the owning headquarters has no soldiers. Otherwise it is scaled by the special
			// soldier factor and the huixin factor.
			if(GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss 
					&&  Attacker!= null && Attacker.Seat == GameController.Instance.LocalPlayer.Seat){
					HeadquarterController hqCtrl = GameController.Instance.GetHeaderquarter(m_BuffParent.m_iOwnerParty,m_BuffParent.m_iOwnerSeat);
				if( hqCtrl.Soldiers.Count > 0 ){
						bool isSolFactor = GameController.Instance.IsSpecialSoldier(Attacker.ID);
						if(isSolFactor){
							attack= attack * (uiAttachment.Instance.SolFactor/100.0f);
						}
						
						if(uiAttachment.Instance.bHuiXin == true ){
							HLog.LogError("hurt value = " + attack + " and will * by huixin factor " + uiAttachment.Instance.AttackFactor);
							attack = attack * (uiAttachment.Instance.AttackFactor/100.0f);
							HLog.LogError("hurt value = " + attack);
						}
					
						if(m_BuffParent.Soldier.isWorldBoss){
							SoldierAttackStatistic soldierHurt = GameController.Instance.GetSoldierAttackStatistic(Attacker.ID);
						soldierHurt.m_TotalHurt = TotemTools.EncryptAdd(soldierHurt.m_TotalHurt,(int)attack);
						float baseHurt = GameController.Instance.CalcBaseHurt(Attacker.ID, attack);
						soldierHurt.m_BaseHurt= TotemTools.EncryptAdd(soldierHurt.m_BaseHurt,(int)baseHurt);
						
						float specialHurt = GameController.Instance.CalcSpecialSolHurt(Attacker.ID,attack);
						// The remainder after base and special damage is booked as huixin damage.
						// Without huixin it is folded into the special share, so the shares add up
						// to attack.
						float extraHurt = attack -baseHurt-specialHurt;
						if(uiAttachment.Instance.bHuiXin == false){
							specialHurt+= extraHurt;
							extraHurt = 0;
						}
						soldierHurt.m_SpecialSoldierHurt = TotemTools.EncryptAdd(soldierHurt.m_SpecialSoldierHurt,(int)specialHurt);
						soldierHurt.m_HuiXinHurt = TotemTools.EncryptAdd(soldierHurt.m_HuiXinHurt,(int)extraHurt);
					}
				}else {
						attack = 0;
				}
			}
		
				// The damage value, possibly zero, is applied, and it is added to the skill
				// statistics when both the owner ID and the skill ID are positive.
				m_BuffParent.Soldier.Soldier_OnBuffAttack(attack, m_BuffParent.BuffTemplate,m_BuffParent.m_iOwnerParty,m_BuffParent.m_iOwnerSeat,m_BuffParent.m_attack_type);
				if(m_BuffParent.m_iOwnerID > 0 && m_BuffParent.m_iJiNengID > 0){
					SoldierSkillStatisticItem pmSkillFileter = GameController.Instance.GetSoldierSkillStatistics(m_BuffParent.m_iOwnerID,m_BuffParent.m_iJiNengID);
					pmSkillFileter.m_iTotalHurt  += (int)(attack);
				}

			}
			break;
		case JnBuffEffectType.maBi:
			{
				m_BuffParent.Soldier.MaBi = true;
			}
			break;
		// Heals by params[0] on each tick.
		case JnBuffEffectType.zhiLiao:
			{
				int amount = m_effect.effectParams[0];
				m_BuffParent.Soldier.Soldier_OnGetHp(amount, false);
			}
			break;
		case JnBuffEffectType.qianXing:{
				float range = (float)m_effect.effectParams[0]/100.0f;
				GameObject sel = m_BuffParent.Soldier.myEyeController.GetInRangeNearsetEnemyWithAttackType( 0.0f, range, (AttackType)m_effect.effectParams[1]);
				if(sel != null) {
					m_BuffParent.Soldier.myEyeController.SetPriorityLockEnemy(sel);
				}
			}
			break;
		// Adds to Attack on every tick, so the gain builds up. Disable has no case that removes
		// it.
		case JnBuffEffectType.overAddAttack: {
				if(m_effect.dingyiType == ParamDataType.BaiFenBi) {
					
				}
				else if(m_effect.dingyiType == ParamDataType.guDingZhi) {
					m_BuffParent.Soldier.Attribute.Attack += m_effect.effectParams[0];
				}
			}
			break;
		}
	}
	/// <summary>
	/// Disable runs before the parent is told, so the effect has already been reverted when the
	/// notification arrives.
	/// </summary>
	public void OnEnd() {
		Disable();
		HLog.LogWarning("buffUnit ERND");
		m_BuffParent.OnBuffUnitEnd(this);
	}
	/// <summary>
	/// Reverses Enable for each type that has a case. guiHun is the exception: it kills the soldier
	/// and plays an effect.
	/// </summary>
	public void Disable() {
		if(!m_isEnable) {
			return;
		}
		m_isEnable = false;
		switch (m_effect.type) {
		case JnBuffEffectType.hunMi:
			{
				m_BuffParent.Soldier.HunMi = false;
				m_BuffParent.Ai.HunMi = false;
			}
			break;
		case JnBuffEffectType.xuanYun:
			{
				m_BuffParent.Soldier.HunMi = false;
				m_BuffParent.Ai.HunMi = false;
			}
			break;
		case JnBuffEffectType.huangLuan:
			{
				m_BuffParent.Soldier.HuangLuan = false;
				m_BuffParent.Ai.HuangLuan = false;
			}
			break;
		case JnBuffEffectType.unbeatable:
			{
				m_BuffParent.Soldier.Unbeatable = false;
				m_BuffParent.Soldier.ForceOtherSee();
			}
			break;
		case JnBuffEffectType.jiTui:
			{
				m_BuffParent.Soldier.Jitui = false;
				m_BuffParent.Ai.Jitui = false;
				m_BuffParent.Soldier.MoveToCross();
			}
			break;
		case JnBuffEffectType.jianChengShouShang:
			{
				float value = m_effect.effectParams[0];
				if(m_effect.dingyiType == ParamDataType.BaiFenBi) {
                    value = value / 100;
				}
				m_BuffParent.Soldier.Jianshang = 1.0f - (1.0f - m_BuffParent.Soldier.Jianshang) / (1.0f - value);
			}
			break;
		case JnBuffEffectType.jiaChengShouShang:
			{
				float value = m_effect.effectParams[0];
				if(m_effect.dingyiType == ParamDataType.BaiFenBi) {
                    value = -value / 100;
				}
				m_BuffParent.Soldier.Jianshang = 1.0f - (1.0f - m_BuffParent.Soldier.Jianshang) / (1.0f - value);
			}
			break;
		case JnBuffEffectType.jianMochengshoushang:
			{
				float value = m_effect.effectParams[0];
				if(m_effect.dingyiType == ParamDataType.BaiFenBi) {
                    value = value / 100;
				}
				m_BuffParent.Soldier.JianMoshang = 1.0f - (1.0f - m_BuffParent.Soldier.JianMoshang) / (1.0f - value);
			}
			break;
		case JnBuffEffectType.jiaMochengshoushang:
			{
				float value = m_effect.effectParams[0];
				if(m_effect.dingyiType == ParamDataType.BaiFenBi) {
                    value = -value / 100;
				}
				m_BuffParent.Soldier.JianMoshang = 1.0f - (1.0f - m_BuffParent.Soldier.JianMoshang) / (1.0f - value);
			}
			break;
		// On the end paths in Update and ForceEnd m_isEnd is set before this runs, and
		// Buff.Disable clears the buff's flag first, so the rebuild leaves this unit out.
		case JnBuffEffectType.jianmingzhong:
			{
				float pmMingzhonglv = 1.0f;
				pmMingzhonglv = m_BuffParent.Soldier.BuffMgr.caculateValue(pmMingzhonglv, JnBuffEffectType.jiamingzhong, JnBuffEffectType.jianmingzhong);
				m_BuffParent.Soldier.selfMingzhonglv = pmMingzhonglv;
			}
			break;
		case JnBuffEffectType.jiaShanbi:
			{
				int pmShanbilv = 0;
				pmShanbilv = (int)m_BuffParent.Soldier.BuffMgr.caculateValue(pmShanbilv, JnBuffEffectType.jiaShanbi, JnBuffEffectType.jianShanbi);
				m_BuffParent.Soldier.selfShanbilv = pmShanbilv;
			}
			break;
		case JnBuffEffectType.jianShanbi:
			{
				int pmShanbilv = 0;
				pmShanbilv = (int)m_BuffParent.Soldier.BuffMgr.caculateValue(pmShanbilv, JnBuffEffectType.jiaShanbi, JnBuffEffectType.jianShanbi);
				m_BuffParent.Soldier.selfShanbilv = pmShanbilv;
			}
			break;
		case JnBuffEffectType.bingdong:
			{
				m_BuffParent.Soldier.Bingdong = false;
				m_BuffParent.Ai.Bingdong = false;
				m_BuffParent.Soldier.ForceOtherSee();
			}
			break;
		case JnBuffEffectType.jiaSi:
			{
				m_BuffParent.Soldier.JiaSi = false;
				m_BuffParent.Ai.JiaSi = false;
				m_BuffParent.Soldier.ForceOtherSee();
			}
			break;
		case JnBuffEffectType.dingShen:
			{
				m_BuffParent.Soldier.DingShen = false;
			}
			break;
		case JnBuffEffectType.shuFu:
			{
				m_BuffParent.Soldier.DingShen = false;
			}
			break;
		case JnBuffEffectType.jiaSpeed:
			{
				float percent = (float)m_effect.effectParams[0] / 100.0f;
				m_BuffParent.Soldier.MoveSpeed = Mathf.CeilToInt(m_BuffParent.Soldier.MoveSpeed / (1.0f + percent));
			}
			break;
		case JnBuffEffectType.jianSpeed:
			{
				float percent = (float)m_effect.effectParams[0] / 100.0f;
				m_BuffParent.Soldier.MoveSpeed = Mathf.CeilToInt(m_BuffParent.Soldier.MoveSpeed / (1.0f - percent));
			}
			break;
		case JnBuffEffectType.jiaAttackSpeed:
		case JnBuffEffectType.jianAttackSpeed:
            {
                float value = 1.0f;
                value = m_BuffParent.Soldier.BuffMgr.caculateValue(value, JnBuffEffectType.jiaAttackSpeed, JnBuffEffectType.jianAttackSpeed); 
                value = m_BuffParent.Soldier.Attribute.attack_speed / 100.0f + (value - 1);
                value = Mathf.Max(0.01f, value);
                m_BuffParent.Soldier.myAIController.ThinkBeilv = value;
                m_BuffParent.Soldier.myAttackController.ThinkBeilv = value;
            }
			break;
		case JnBuffEffectType.bianda:
			{
				iTween.ScaleTo(m_BuffParent.Soldier.myBodyGameObject, m_BuffParent.Soldier.OrignalScale, 2, false);
			}
			break;
		case JnBuffEffectType.wushiwufang:
			{
				m_BuffParent.Soldier.WuShiWuFang = false;
			}
			break;
		case JnBuffEffectType.meiHuo:
			{

			}
			break;
		case JnBuffEffectType.caoHun:
			{
				if(m_BuffParent.Soldier.HP > float.Epsilon)
				{
					m_BuffParent.Soldier.m_bChongsheng = false;
					m_BuffParent.Soldier.m_iChongshengxiaobingID = -1;
					m_BuffParent.Soldier.m_iChongshengRandom = -1;
				}
			}
			break;
		case JnBuffEffectType.xishoushanghai:
			{
				m_xishouxueliang = 0;
			}
			break;
		case JnBuffEffectType.zangHun:
			{
				--(m_BuffParent.Soldier.iZangHun);
			}
			break;
		case JnBuffEffectType.guiHun:
			{
				m_BuffParent.Soldier.Soldier_KillSelf();
                m_BuffParent.Soldier.PlayOnJnAttackedEffect(50011, null);
			}
			break;
		case JnBuffEffectType.qianXing:
			{
				m_BuffParent.Soldier.QianXing = false;
				if(m_BuffParent.Soldier != null && m_BuffParent.Soldier.myBodyGameObject != null) {
					m_BuffParent.Soldier.myBodyGameObject.SetActiveRecursively(true);
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Checks only the type, not whether the unit has ended or is enabled.
	/// </summary>
	public bool OnDieCheck() {
		if(m_effect.type == JnBuffEffectType.caoHun) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// m_isEnd is set before OnEnd, so recomputations inside Disable skip this unit. A repeated
	/// call does nothing.
	/// </summary>
	public void ForceEnd() {
		if(!m_isEnd) {
			m_isEnd = true;
			OnEnd();
		}
	}
}
