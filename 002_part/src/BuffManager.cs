/*
 * Keeps the timed effects attached to one soldier, grouped by buff type, and passes combat events
 * and stat queries through each of them. Start must run before any other method, because it is the
 * only place the dictionary is created. FixedUpdate advances every buff, and LateUpdate then drops
 * ended or null entries, so a buff that ends mid-frame stays in its list until LateUpdate runs.
 * TryPushInBuff asks the configuration's relation check which existing buffs a new one ends,
 * disables or stacks onto. Halo buffs stack by count, and OnBuffEnd re-enables the best remaining
 * halo by level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuffManager
{
	/// <summary>
	/// Keyed by template.type, each list holds every instance of that type, and entries leave a
	/// list only in LateUpdate.
	/// </summary>
	private Dictionary<JnBuffType, List<Buff>> m_buffDic;

	private SoldierController m_soldier;

	private AIController m_ai;

	private AnimationController m_animctrl;

	public BuffManager()
	{
	}

	public void OnDestroy()
	{
		this.m_buffDic.Clear();
	}

	public void Start(SoldierController solController)
	{
		// With a null controller nothing is set and the dictionary stays null, so every later call
		// that walks it fails.
		if (solController != null)
		{
			this.m_buffDic = new Dictionary<JnBuffType, List<Buff>>();
			this.m_soldier = solController;
			this.m_ai = this.m_soldier.gameObject.GetComponent<AIController>();
			this.m_animctrl = this.m_soldier.myAnimationController;
		}
	}

	public AIController Ai
	{
		get
		{
			return this.m_ai;
		}
	}

	public SoldierController Soldier
	{
		get
		{
			return this.m_soldier;
		}
	}

	public AnimationController AnimCtrl
	{
		get
		{
			return this.m_animctrl;
		}
	}

	/// <summary>
	/// Ended buffs are still visited here until LateUpdate prunes them.
	/// </summary>
	public void FixedUpdate(float deltaTime)
	{
		foreach (KeyValuePair<JnBuffType, List<Buff>> pair in this.m_buffDic)
		{
			for (int i = 0; i < pair.Value.Count; i++)
			{
				Buff buff = pair.Value[i];
				if (buff != null)
				{
					buff.Update(deltaTime);
				}
			}
		}
	}

	public void LateUpdate()
	{
		foreach (KeyValuePair<JnBuffType, List<Buff>> pair in this.m_buffDic)
		{
			// The index advances only when nothing is removed, so the element shifted into slot i
			// is checked too: [ended, ended, live] takes two removals at i=0 and leaves [live].
			int i = 0;
			while (i < pair.Value.Count)
			{
				if (pair.Value[i] == null || pair.Value[i].IsEnd)
				{
					pair.Value.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
		}
	}

	/// <summary>
	/// Stops at the first buff that reports true; later buffs are not asked.
	/// </summary>
	public bool OnDieCheck()
	{
		foreach (KeyValuePair<JnBuffType, List<Buff>> pair in this.m_buffDic)
		{
			for (int i = 0; i < pair.Value.Count; i++)
			{
				Buff buff = pair.Value[i];
				if (buff != null && buff.OnDieCheck())
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Damage is chained, with each buff receiving the previous buff's output, so dictionary and
	/// list order can change the final value when buffs both scale and add.
	/// </summary>
	public float OnAttack(float hurt, int leixing)
	{
		float result = hurt;
		foreach (KeyValuePair<JnBuffType, List<Buff>> pair in this.m_buffDic)
		{
			for (int i = 0; i < pair.Value.Count; i++)
			{
				Buff buff = pair.Value[i];
				if (buff != null)
				{
					result = buff.OnAttack(result, leixing);
				}
			}
		}
		return result;
	}

	public void OnCastJiNeng(SoldierSkillTemplate jnTemplate)
	{
		foreach (KeyValuePair<JnBuffType, List<Buff>> pair in this.m_buffDic)
		{
			for (int i = 0; i < pair.Value.Count; i++)
			{
				Buff buff = pair.Value[i];
				if (buff != null)
				{
					buff.OnCastJiNeng(jnTemplate);
				}
			}
		}
	}

	/// <summary>
	/// Returns false when the template ID is unknown, or when the relation check finds nothing and
	/// the buff is not a halo.
	/// </summary>
	public bool TryPushInBuff(int iBuffTemplateID, GameObject owner, int iJiNengID, int iOwnerParty, int iOwnerSeat, AttackType attacktype, SoldierController attacker)
	{
		JnBuffTemplate template = GameConf.Conf4Instance.GetJnBuffTemplateByID(iBuffTemplateID);
		if (template == null)
		{
			return false;
		}
		List<KeyValuePair<int, JnBuffType>> relations;
		bool hasRelation = GameConf.Conf4Instance.m_ConfBuffTemplate.CheckBuffRelation(iBuffTemplateID, template.typeID, template.type, template.Level, template.priority, template.specialType == JnBuffSpecialType.guangHuan, out relations, this.m_buffDic);
		if (!hasRelation && template.specialType != JnBuffSpecialType.guangHuan)
		{
			return false;
		}
		Buff buff = new Buff(this, template, owner, iJiNengID, iOwnerParty, iOwnerSeat, attacktype, attacker);
		if (buff.IsHaloBuff)
		{
			List<Buff> list = null;
			// An unrelated halo is appended to its type's list and started with false.
			if (!hasRelation)
			{
				if (this.m_buffDic.TryGetValue(template.type, out list))
				{
					list.Add(buff);
				}
				else
				{
					list = new List<Buff>();
					list.Add(buff);
					this.m_buffDic.Add(template.type, list);
				}
				list = null;
				buff.Start(false);
			}
			else
			{
				// For each related (ID, type) pair, a live halo whose ID equals the incoming
				// template gains a count instead of a new instance, a live halo with another
				// related ID is disabled, and a live non-halo match is force-ended.
				bool stacked = false;
				foreach (KeyValuePair<int, JnBuffType> relation in relations)
				{
					if (this.m_buffDic.TryGetValue(relation.Value, out list))
					{
						foreach (Buff existing in list)
						{
							if (existing.IsHaloBuff)
							{
								if (existing.ID == relation.Key && !existing.IsEnd)
								{
									if (iBuffTemplateID == relation.Key)
									{
										existing.AddHaloBuffCount();
										stacked = true;
									}
									else
									{
										existing.Disable();
									}
								}
							}
							else if (existing.ID == relation.Key && !existing.IsEnd)
							{
								existing.ForceEnd();
							}
						}
					}
					list = null;
				}
				// The new Buff is added and started only when no existing halo absorbed it.
				if (!stacked)
				{
					if (this.m_buffDic.TryGetValue(template.type, out list))
					{
						list.Add(buff);
					}
					else
					{
						list = new List<Buff>();
						list.Add(buff);
						this.m_buffDic.Add(template.type, list);
					}
					buff.Start();
					list = null;
				}
			}
		}
		else
		{
			List<Buff> list;
			// Every live related buff is force-ended before the new one is added; the ended ones
			// stay listed until LateUpdate.
			foreach (KeyValuePair<int, JnBuffType> relation in relations)
			{
				list = null;
				if (this.m_buffDic.TryGetValue(relation.Value, out list))
				{
					foreach (Buff existing in list)
					{
						if (existing.ID == relation.Key && !existing.IsEnd)
						{
							existing.ForceEnd();
						}
					}
				}
			}
			list = null;
			if (this.m_buffDic.TryGetValue(template.type, out list))
			{
				list.Add(buff);
			}
			else
			{
				list = new List<Buff>();
				list.Add(buff);
				this.m_buffDic.Add(template.type, list);
			}
			buff.Start();
		}
		return true;
	}

	public bool hasBuff(int iBuffID)
	{
		// IDs of zero or below never match.
		if (iBuffID <= 0)
		{
			return false;
		}
		foreach (KeyValuePair<JnBuffType, List<Buff>> pair in this.m_buffDic)
		{
			for (int i = 0; i < pair.Value.Count; i++)
			{
				Buff buff = pair.Value[i];
				if (buff != null && buff.ID == iBuffID)
				{
					return true;
				}
			}
		}
		return false;
	}

	public float caculateValue(float curValue, JnBuffEffectType typeAdd, JnBuffEffectType typeSub)
	{
		foreach (KeyValuePair<JnBuffType, List<Buff>> pair in this.m_buffDic)
		{
			for (int i = 0; i < pair.Value.Count; i++)
			{
				Buff buff = pair.Value[i];
				if (buff != null)
				{
					curValue = buff.caculateValue(curValue, typeAdd, typeSub);
				}
			}
		}
		return curValue;
	}

	public float caculateValue(JnBuffEffectType typeAdd, JnBuffEffectType typeSub, ParamDataType type)
	{
		float result = 0f;
		// Percentage values start from 1 as a multiplier base, others from 0.
		if (type == ParamDataType.BaiFenBi)
		{
			result = 1f;
		}
		foreach (KeyValuePair<JnBuffType, List<Buff>> pair in this.m_buffDic)
		{
			for (int i = 0; i < pair.Value.Count; i++)
			{
				Buff buff = pair.Value[i];
				result = buff.caculateValue(result, typeAdd, typeSub, type);
			}
		}
		return result;
	}

	public void RemoveAllBuffs()
	{
		foreach (KeyValuePair<JnBuffType, List<Buff>> pair in this.m_buffDic)
		{
			for (int i = 0; i < pair.Value.Count; i++)
			{
				Buff buff = pair.Value[i];
				buff.ForceEnd();
			}
		}
	}

	/// <summary>
	/// A matching halo loses one count instead of ending.
	/// </summary>
	public bool TryRemoveBuff(int iBuffTemplateID)
	{
		foreach (KeyValuePair<JnBuffType, List<Buff>> pair in this.m_buffDic)
		{
			for (int i = 0; i < pair.Value.Count; i++)
			{
				Buff buff = pair.Value[i];
				if (buff.BuffTemplate.ID == iBuffTemplateID)
				{
					if (buff.BuffTemplate.specialType == JnBuffSpecialType.guangHuan)
					{
						buff.SubHaloBuffCount();
					}
					else
					{
						buff.ForceEnd();
					}
				}
			}
		}
		// The result is true even when no buff matched.
		return true;
	}

	public void OnBuffStart(Buff buf)
	{
	}

	public void OnBuffEnd(Buff buf)
	{
		// When an enabled halo ends, the highest-level live buff with the same typeID in the same
		// type list is enabled if it was disabled.
		if (buf.IsHaloBuff && buf.IsEnable)
		{
			Buff best = null;
			int bestLevel = -1;
			List<Buff> list = null;
			if (this.m_buffDic.TryGetValue(buf.BuffTemplate.type, out list))
			{
				foreach (Buff other in list)
				{
					// The comparison is strict, so on a tie the first one found wins: levels 2, 3,
					// 3 pick the first level-3 buff.
					if (other.BuffTemplate.typeID == buf.BuffTemplate.typeID && !other.IsEnd && other.BuffTemplate.Level > bestLevel)
					{
						best = other;
						bestLevel = other.BuffTemplate.Level;
					}
				}
			}
			if (best != null && !best.IsEnable)
			{
				best.Enable();
			}
		}
	}
}
