/*
 * Serialized equipment, enhance and upgrade tables, which Init sorts in place by their keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 装备表 (按 equipClassID)、强化表与升级表 (按 equipID)。查找用二分法。
/// </summary>
[System.Serializable]
public class ConfEquipTemplate
{
	public EquipTemplate[] m_equipTemplates = new EquipTemplate[0];
	public EquipEnhanceTemplate[] m_equipEnhanceTemplates = new EquipEnhanceTemplate[0];
	public EquipUpgradeTemplate[] m_equipUpgradeTemplates = new EquipUpgradeTemplate[0];

	//载入后排序：强化表按 equipID 排序后同一装备的各级相邻
	public void Init()
	{
		// Array.Sort is not stable, so rows that share a key may change their relative order.
		// Sorting rewrites the arrays themselves, so any lookup that relies on order must come
		// after Init.
		Array.Sort(m_equipTemplates, delegate(EquipTemplate a, EquipTemplate b)
		{
			return a.equipClassID.CompareTo(b.equipClassID);
		});
		Array.Sort(m_equipEnhanceTemplates, delegate(EquipEnhanceTemplate a, EquipEnhanceTemplate b)
		{
			return a.equipID.CompareTo(b.equipID);
		});
		Array.Sort(m_equipUpgradeTemplates, delegate(EquipUpgradeTemplate a, EquipUpgradeTemplate b)
		{
			return a.equipID.CompareTo(b.equipID);
		});
	}
}
