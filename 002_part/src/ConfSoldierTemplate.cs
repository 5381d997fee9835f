/*
 * Holds the soldier tables and builds an index over the level-up rows. Init must run once the
 * arrays are filled: it groups m_SoldierLevelupAttributes by soldier ID and sorts each group by
 * level. Both getters read only that index, so before Init they return null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 士兵表：基础属性 (按 ID 升序)、各等级属性、技能列表 (按 ID 升序)。
/// </summary>
[System.Serializable]
public class ConfSoldierTemplate
{
	public SoldierBaseAttributeTemplate[] m_SoldierBaseAttributes = new SoldierBaseAttributeTemplate[0];
	public SoldierLevelupAttributeTemplate[] m_SoldierLevelupAttributes = new SoldierLevelupAttributeTemplate[0];
	public SoldierSkillListTemplate[] m_SoldierSkillListTemplates = new SoldierSkillListTemplate[0];

	//士兵 ID -> 该士兵按等级升序的各级属性
	private Dictionary<int, SoldierLevelupAttributeTemplate[]> m_dicLevelupAttributes = new Dictionary<int, SoldierLevelupAttributeTemplate[]>();

	public void Init()
	{
		// Rows are first gathered per ID in table order, e.g. rows (5, lv2), (5, lv1), (7, lv1)
		// give 5 -> [lv2, lv1] and 7 -> [lv1], which the sort below turns into 5 -> [lv1, lv2].
		Dictionary<int, List<SoldierLevelupAttributeTemplate>> lists = new Dictionary<int, List<SoldierLevelupAttributeTemplate>>();
		foreach (SoldierLevelupAttributeTemplate temp in m_SoldierLevelupAttributes)
		{
			if (!lists.ContainsKey(temp.ID))
			{
				lists.Add(temp.ID, new List<SoldierLevelupAttributeTemplate>());
			}
			lists[temp.ID].Add(temp);
		}
		// A new dictionary each time, so calling Init again rebuilds the index instead of failing
		// on duplicate keys.
		m_dicLevelupAttributes = new Dictionary<int, SoldierLevelupAttributeTemplate[]>();
		foreach (KeyValuePair<int, List<SoldierLevelupAttributeTemplate>> pair in lists)
		{
			pair.Value.Sort(delegate(SoldierLevelupAttributeTemplate a, SoldierLevelupAttributeTemplate b)
			{
				return a.SoldierLevel.CompareTo(b.SoldierLevel);
			});
			m_dicLevelupAttributes.Add(pair.Key, pair.Value.ToArray());
		}
	}

	public SoldierLevelupAttributeTemplate[] GetSoldierLevelupAttributeArrayTemplate(int id)
	{
		SoldierLevelupAttributeTemplate[] result = null;
		m_dicLevelupAttributes.TryGetValue(id, out result);
		return result;
	}

	/// <summary>
	/// Linear scan of the ID's level-sorted array; returns the first row with a matching level, and
	/// null for an unknown ID or level.
	/// </summary>
	public SoldierLevelupAttributeTemplate GetSoldierLevelupAttributeTemplate(int id, int level)
	{
		SoldierLevelupAttributeTemplate[] array = GetSoldierLevelupAttributeArrayTemplate(id);
		if (array == null)
		{
			return null;
		}
		foreach (SoldierLevelupAttributeTemplate temp in array)
		{
			if (temp.SoldierLevel == level)
			{
				return temp;
			}
		}
		return null;
	}
}
