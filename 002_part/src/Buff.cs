/*
 * Groups the effect units built from one buff template, drives their timers each frame, and
 * reports start and end to the owning BuffManager. The constructor creates one BuffUnit per known
 * template entry, and Start marks the buff started before OnBuffStart optionally enables the
 * units, spawns a JnShow visual and notifies the manager. Update ends the buff once every unit has
 * ended, while ForceEnd ends all units at once. Both end paths share OnBuffEnd, which releases the
 * visual and notifies the manager. While started, not ended and enabled, the caculateValue
 * overloads pass a stat through each unit in turn.
 */
using System.Collections.Generic;
using UnityEngine;

public class Buff {
	//data
	private JnBuffTemplate m_template;
	private BuffManager m_mgr;

	/// <summary>
	/// Set by Start and cleared by both end paths, so ForceEnd and SubHaloBuffCount do nothing on a
	/// buff that is not running.
	/// </summary>
	private bool m_isStart;
	/// <summary>
	/// Becomes true once all units have ended or the buff is forced to end. caculateValue ignores
	/// the buff from then on.
	/// </summary>
	private bool m_isEnd;
	/// <summary>
	/// Tracks whether the units' effects are applied. Enable and Disable check it, so calling
	/// either one twice has no extra effect.
	/// </summary>
	private bool m_isEnable;

	private JnShow m_jnShow;
	/// <summary>
	/// Reference count for halo buffs only. The constructor adds the first reference.
	/// </summary>
	private int m_iHaloBuffCount;

	private GameObject m_Owner;

    public AttackType m_attack_type;

	public int m_iOwnerParty = -1;

	public int m_iOwnerSeat = -1;
    public int m_iOwnerID;
    public int m_iJiNengID;

	//units
	private List<BuffUnit> m_Units = new List<BuffUnit>();

	public Buff(BuffManager mgr, JnBuffTemplate template, GameObject ownerSol, int iJiNengID,int iOwnerParty, int iOwnerSeat, AttackType attackType,SoldierController attacker) {
		if(mgr!=null) {
			m_mgr = mgr;
			m_template = template;
			for(int i=0;i<m_template.Buffs.Length;++i) {
				// Entries typed unknown are skipped, so the unit list can be shorter than the
				// template's Buffs array.
				if(m_template.Buffs[i].type != JnBuffEffectType.unknown) {
					m_Units.Add(new BuffUnit(m_template.Buffs[i], this, attacker));
				}
			}
		}
		m_Owner = ownerSol;
		SoldierController solCtrl = null;
		if(m_Owner != null)
			solCtrl = m_Owner.GetComponent<SoldierController>();
		if(solCtrl != null)
			m_iOwnerID = solCtrl.ID;
		m_iOwnerParty = iOwnerParty;
		m_iOwnerSeat = iOwnerSeat;
        m_iJiNengID = iJiNengID;
		m_isStart = false;
		m_isEnd = false;

		m_attack_type = attackType;

		// For a halo buff the count starts at 1. For other buffs this returns -1 and changes
		// nothing.
		AddHaloBuffCount();
	}
	
	/// <summary>
	/// Stops and drops the visual before clearing the units, so the buff holds no effect objects
	/// afterwards.
	/// </summary>
	protected void Destroy() {
		if(m_jnShow != null) {
			m_jnShow.Stop();
			m_jnShow.Destroy();
			m_jnShow = null;
		}
		m_Units.Clear();
	}

	public bool IsEnable {
		get { return m_isEnable; }
	}

	public GameObject Owner {
		get { return m_Owner; }
	}

	public bool IsHaloBuff {
		get { return m_template.specialType == JnBuffSpecialType.guangHuan; }
	}

	/// <summary>
	/// Returns the new count for a halo buff, or -1 when the template is not the guangHuan special
	/// type.
	/// </summary>
	public int AddHaloBuffCount() {
		if(IsHaloBuff) {
			++m_iHaloBuffCount;
			return m_iHaloBuffCount;
		}
		return -1;
	}

	public int SubHaloBuffCount() {
		if(IsHaloBuff) {
			--m_iHaloBuffCount;
			// Example: a count of 2 drops to 1 and the buff keeps running. When a count of 1 drops
			// to 0 on a started buff that has not ended, ForceEnd runs.
			if(m_iHaloBuffCount <= 0 && !m_isEnd && m_isStart) {
				ForceEnd();
			}
			return m_iHaloBuffCount;
		}
		return -1;
	}

	public JnBuffTemplate BuffTemplate {
		get { return m_template; }
	}

	public int ID {
		get { return m_template.ID; }
	}

	/// <summary>
	/// Soldier, Ai and AnimCtrl come from the manager. The units apply and revert their effects
	/// through these three.
	/// </summary>
	public SoldierController Soldier {
		get { return m_mgr.Soldier; }
	}

	public AIController Ai {
		get { return m_mgr.Ai; 	}
	}

	public AnimationController AnimCtrl {
		get { return m_mgr.AnimCtrl; }
	}

	public bool IsEnd {
		get { return m_isEnd; }
	}
	
	/// <summary>
	/// m_isStart is set before OnBuffStart, so any stat recomputation that runs while the units
	/// enable already counts this buff. Start(false) runs timers but leaves the effects unapplied
	/// until Enable is called.
	/// </summary>
	public void Start(bool isEnable) {
		m_isStart = true;
		OnBuffStart(isEnable);
	}

	public void Start() {
		Start(true);
	}
	
	/// <summary>
	/// Each unit is marked ended before it is disabled, so the recomputations that run inside the
	/// units' Disable leave this buff's values out. Clearing m_isStart at the end makes a second
	/// call a no-op.
	/// </summary>
	public void ForceEnd() {
		if(m_isStart) {
			foreach(BuffUnit unit in m_Units) {
				unit.ForceEnd();
			}
			m_isEnd = true;
			OnBuffEnd();
			m_isStart = false;
			HLog.Log("Force end " + m_template.Name);
		}
	}
	
	public void Update(float deltaTime) {
		if(m_isStart) {
			// With an empty unit list this stays true, so such a buff ends on its first Update.
			bool isAllEnd = true;
			foreach(BuffUnit unit in m_Units) {
				unit.Update(deltaTime);
				if(!unit.m_isEnd) {
					isAllEnd = false;
				}
			}
			
			if(isAllEnd) {
				m_isEnd = true;
				OnBuffEnd();
				m_isStart = false;
			}
			//not end
			else {
				// The visual is advanced only on frames where the buff goes on running.
				if(m_jnShow != null) {
					m_jnShow.FixedUpdate();
				}
			}
		}
	}
	
	public void OnEnable() {
	}
	
	public void OnDisable() {
	}
	
	/// <summary>
	/// The flag is set before the units enable, so the units' recomputations through the manager
	/// already include this buff.
	/// </summary>
	public void Enable() {
		if(m_isEnable) {
			return;
		}
		m_isEnable = true;
		foreach(BuffUnit unit in m_Units) {
			unit.Enable();
		}
		
		OnEnable();
		
	}
	
	public void Disable() {
		if(!m_isEnable) {
			return;
		}
		m_isEnable = false;
		foreach(BuffUnit unit in m_Units) {
			unit.Disable();
		}
		OnDisable();
	}
	
	public void OnBuffStart(bool isEnable) {
		if(isEnable) {
			Enable();
		}
		// A positive animationID looks up a show config. If none is found, a warning is logged and
		// the buff runs without a visual.
		if(m_template.animationID > 0) {
			JnShowConfData confData = GameConf.Conf2Instance.GetJinengShowById(m_template.animationID);
			if(confData != null) {
				m_jnShow = new JnShow();
				m_jnShow.Initialize(confData);
				
				m_jnShow.TargetPosition = Soldier.myBodyTransform.position;
				m_jnShow.gameobject = Soldier.myBodyGameObject;
				if(Soldier != null)
				{
					HLog.LogError("Buf Soldier 不为 null.----------------------------------------");
				}
				else {
					HLog.LogError("Buf 为null");
				}
				m_jnShow.soldierController = Soldier;
				m_jnShow.Start();
			}
			else {
				HLog.LogWarning("[BuffManager]Cannot Find JnShow:" + m_template.animationID);
			}
		}
		// The manager is notified last, after the units are enabled and the visual is started.
		m_mgr.OnBuffStart(this);
	}

	//四则运算,当前需求只需要最后调用BuffrManager统计值
	public float caculateValue(float curValue,JnBuffEffectType typeAdd, JnBuffEffectType typeSub) {
		// Units are applied in list order and each one sees the previous result. Example: two +10
		// percent units turn 100 into 110 and then 121.
		if(m_isStart && !m_isEnd && m_isEnable) {
			foreach(BuffUnit unit in m_Units) {
				curValue = unit.caculateValue(curValue,typeAdd, typeSub);
			}
		}
		return curValue;
	}
	
	/// <summary>
	/// Works like the overload above, but each unit changes the value only when its dingyiType
	/// equals type.
	/// </summary>
	public float caculateValue(float curValue, JnBuffEffectType typeAdd, JnBuffEffectType typeSub, ParamDataType type) {
		if(m_isStart && !m_isEnd && m_isEnable) {
			foreach(BuffUnit unit in m_Units) {
				curValue = unit.caculateValue(curValue, typeAdd, typeSub,type);
			}
		}
		return curValue;
	}

	/// <summary>
	/// Shared by Update and ForceEnd, which both set m_isEnd first.
	/// </summary>
	public void OnBuffEnd() {
		HLog.Log("OnBuffEnd" + m_template.ID);
		if(m_jnShow != null) {
			m_jnShow.Stop();
			m_jnShow.Destroy();
			m_jnShow = null;
		}
		m_mgr.OnBuffEnd(this);
	}

	/// <summary>
	/// Returns true as soon as any unit is of the caoHun type, whether or not that unit has ended.
	/// </summary>
	public bool OnDieCheck() {
		bool ret = false;
		foreach(BuffUnit unit in m_Units) {
			if(unit.OnDieCheck()){
				ret = true;
				break;
			}
		}
		return ret;
	}
	
	/// <summary>
	/// Hurt is chained through the units in order. An absorb unit can lower it, and each unit's
	/// result is never below 0.
	/// </summary>
	public float OnAttack(float hurt, int leixing) {
		float ret = hurt;
		foreach(BuffUnit unit in m_Units) {
			ret = unit.OnAttack(ret, leixing);
		}
		return ret;
	}
	
	/// <summary>
	/// Casting ends the whole buff when any unit that is still live has the qianXing type.
	/// </summary>
	public void OnCastJiNeng(SoldierSkillTemplate jnTemplate) {
		foreach(BuffUnit unit in m_Units) {
			if(!unit.m_isEnd && unit.m_effect.type == JnBuffEffectType.qianXing) {
				ForceEnd();
				break;
			}
		}
	}
	
	public void OnBuffUnitEnd(BuffUnit unit) {
	}
 }
