/*
 * Holds one soldier level row. Init reads eight cells in a fixed order, with ID first and
 * recycle_exp last; cell 2 is the name string, and every other cell is a boxed int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 士兵升级属性表的一行：某士兵 (ID) 在某等级的生命、攻击、防御与所需经验。
/// </summary>
[System.Serializable]
public class SoldierLevelupAttributeTemplate
{
	public int ID;
	public int SoldierLevel;
	public string soldier_name = string.Empty;
	public int HP;
	public int Attack;
	public int Defense;
	public int needed_exp;
	public int recycle_exp;

	public SoldierLevelupAttributeTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		ID = (int)initobjs[num++];
		SoldierLevel = (int)initobjs[num++];
		soldier_name = (string)initobjs[num++];
		HP = (int)initobjs[num++];
		Attack = (int)initobjs[num++];
		Defense = (int)initobjs[num++];
		needed_exp = (int)initobjs[num++];
		recycle_exp = (int)initobjs[num++];
	}

	/// <summary>
	/// Read-only alias of SoldierLevel for callers that use the lower-case name; it has no setter,
	/// so changes go through SoldierLevel.
	/// </summary>
	public int soldier_level
	{
		get { return SoldierLevel; }
	}
}
