/*
 * Equipment row built from six positional values: two plain ints, then four ints cast to enums.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 装备表的一行 (按 equipClassID 升序)：名称、品质、部位与穿戴限制。
/// </summary>
[System.Serializable]
public class EquipTemplate
{
	public int equipClassID;
	public int equipNameID;
	public ItemQuality equipQuality;
	public EQUIP_POSITION equipPosition;
	public EQUIP_LIMIT equipLimit;
	public AttackType soldierLimit;

	public EquipTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	/// <summary>
	/// Each element is unboxed as int before any enum cast, so the source must supply boxed ints in
	/// exactly this order.
	/// </summary>
	public void Init(params object[] initobjs)
	{
		int num = 0;
		equipClassID = (int)initobjs[num++];
		equipNameID = (int)initobjs[num++];
		equipQuality = (ItemQuality)(int)initobjs[num++];
		equipPosition = (EQUIP_POSITION)(int)initobjs[num++];
		equipLimit = (EQUIP_LIMIT)(int)initobjs[num++];
		soldierLimit = (AttackType)(int)initobjs[num++];
	}
}
