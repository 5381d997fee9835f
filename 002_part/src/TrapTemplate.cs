/*
 * Holds one trap row. Init reads eleven scalar cells; cell 11 then holds one sub-array per effect.
 * Each effect is built with SoldierSkillTemplate.JnEffect, so trap effects share the skill
 * effect's cell layout and its comma-separated parameter parsing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 陷阱表的一行：触发方式、目标、持续时间与效果(效果格式同技能)。
/// </summary>
[System.Serializable]
public class TrapTemplate
{
	public enum TriggerType
	{
		eTT_ChuFa = 0,
		eTT_DingShi = 1,
		eTT_YanShi = 2,
		eTT_GuangHuan = 3,
		eTT_YinDao = 4,
		eTT_LongTimeSingleTargetChuFa = 5,
	}
	public int ID;
	public string Name = string.Empty;
	public TriggerType ChufaType;
	public TargetObjectType TargetObject;
	public ShifangdianType TargetPoint;
	public AttackType attackType;
	public int LastTime;
	public float DotTime;
	public int EffectiveDistance;
	public int AMParams;
	public int iShowID;
	public SoldierSkillTemplate.JnEffect[] Effects = new SoldierSkillTemplate.JnEffect[0];

	public TrapTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		ID = (int)initobjs[num++];
		Name = (string)initobjs[num++];
		ChufaType = (TriggerType)(int)initobjs[num++];
		TargetObject = (TargetObjectType)(int)initobjs[num++];
		TargetPoint = (ShifangdianType)(int)initobjs[num++];
		attackType = (AttackType)(int)initobjs[num++];
		LastTime = (int)initobjs[num++];
		// DotTime is a float read with Convert.ToSingle, so an int or a double cell both work; the
		// other numeric cells must be boxed ints.
		DotTime = Convert.ToSingle(initobjs[num++]);
		EffectiveDistance = (int)initobjs[num++];
		AMParams = (int)initobjs[num++];
		iShowID = (int)initobjs[num++];
		// A null effects cell throws on Length, and an empty array leaves Effects empty.
		object[] EffectsRows = (object[])initobjs[num++];
		Effects = new SoldierSkillTemplate.JnEffect[EffectsRows.Length];
		for (int i = 0; i < EffectsRows.Length; i++)
		{
			Effects[i] = new SoldierSkillTemplate.JnEffect((object[])EffectsRows[i]);
		}
	}
}
