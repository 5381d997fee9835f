/*
 * Plain pair linking a player's equipment to its equipment row and its enhance row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家的一件装备对应的装备表行与强化表行。
/// </summary>
public class EquipMapEnhanceTemplate
{
	public EquipEnhanceTemplate equip_enhance;
	public EquipTemplate equip_template;
}
