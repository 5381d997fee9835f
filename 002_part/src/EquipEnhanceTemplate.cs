/*
 * One enhance row decoded from a positional object array: seven ints, then a nested array of
 * property rows, each turned into an EquipProperty of three values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 装备强化表的一行 (按 equipID 升序，同一 equipClassID 的各级相邻)：强化花费与属性。
/// </summary>
[System.Serializable]
public class EquipEnhanceTemplate
{
	[System.Serializable]
	public class EquipProperty
	{
		public EQUIP_PROPERTY equip_pro;
		public EQUIP_PROPERTY_TYPE equip_pro_value_type;
		public int PropertyValue;

		/// <summary>
		/// Each property row is [property, value type, value]; the first two are unboxed as int and
		/// then cast to their enums.
		/// </summary>
		public EquipProperty(params object[] initobjs)
		{
			int num = 0;
			equip_pro = (EQUIP_PROPERTY)(int)initobjs[num++];
			equip_pro_value_type = (EQUIP_PROPERTY_TYPE)(int)initobjs[num++];
			PropertyValue = (int)initobjs[num++];
		}
	}
	public int equipID;
	public int equipClassID;
	public int equipLevel;
	public int enhance_need_gold;
	public int enhanceGoodsCount;
	public int saleEquipGetGold;
	public int success_rate;
	public List<EquipProperty> listProperty = new List<EquipProperty>();

	public EquipEnhanceTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		equipID = (int)initobjs[num++];
		equipClassID = (int)initobjs[num++];
		equipLevel = (int)initobjs[num++];
		enhance_need_gold = (int)initobjs[num++];
		enhanceGoodsCount = (int)initobjs[num++];
		saleEquipGetGold = (int)initobjs[num++];
		success_rate = (int)initobjs[num++];
		// The eighth element must be an object[] whose items are themselves object[] rows; an
		// empty array leaves no properties, and one three-value row gives one property.
		object[] listPropertyRows = (object[])initobjs[num++];
		// Recreated on each Init, so re-initializing replaces the properties instead of appending
		// to them.
		listProperty = new List<EquipProperty>();
		for (int i = 0; i < listPropertyRows.Length; i++)
		{
			listProperty.Add(new EquipProperty((object[])listPropertyRows[i]));
		}
	}
}
