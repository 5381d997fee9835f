/*
 * Holds one soldier skill row together with its effects. Init reads 21 scalar cells; cell 21 then
 * holds a nested array with one sub-array per effect, and each sub-array is turned into a
 * JnEffect. The JnEffect constructor parses that effect's parameter string with ParseInts.
 * CanCastInRandom, isMingzhong and CanEffectInRandom each roll InGameTools.SelfRandomRange(1, 100)
 * and compare the roll with a percent field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PNet;

/// <summary>
/// 士兵技能表的一行：技能 ID 与等级唯一确定一行，表按 (skill_id, skill_level) 升序排列。
/// </summary>
[System.Serializable]
public class SoldierSkillTemplate
{
	/// <summary>
	/// 技能的一个效果：效果类型、参数及其按百分比的生效几率。
	/// </summary>
	[System.Serializable]
	public class JnEffect
	{
		public JnEffectType Type;
		public ParamDataType ParamType;
		public int Rate = 100;
		public int[] Params = new int[0];

		/// <summary>
		/// An effect row has four cells: type, parameter type and rate as boxed ints, then the
		/// parameters as one comma-separated string. The default Rate of 100 is overwritten by cell
		/// 2.
		/// </summary>
		public JnEffect(params object[] initobjs)
		{
			int num = 0;
			Type = (JnEffectType)(int)initobjs[num++];
			ParamType = (ParamDataType)(int)initobjs[num++];
			Rate = (int)initobjs[num++];
			// For example, "3,10,-2" gives {3, 10, -2}, and an empty or null cell gives an empty
			// array.
			Params = ParseInts((string)initobjs[num++]);
		}

		public int[] ParamsValue
		{
			get { return Params; }
		}

		public bool CanEffectInRandom()
		{
			// Rate is a percent compared with the roll: with Rate 30, the effect applies when the
			// roll is 30 or less.
			return InGameTools.SelfRandomRange(1, 100) <= Rate;
		}
	}
	public int skill_id;
	public int skill_level;
	public int skill_name_ID;
	public int skill_description_ID;
	public int iIconID;
	public GongjiType TypeHost;
	public AttackType attack_type;
	public JnRangeType Range;
	public TargetObjectType TargetObject;
	public ShifangdianType TargetPoint;
	public int minDistance;
	public int maxDistance;
	public int AMParams;
	public int iShowID;
	public int iTargetShowID;
	public int shouJiEffect;
	public int dieEffect;
	public int CastRate;
	public int MingzhongRate;
	public PRODUCT_TYPE money_type_levelup_needed;
	public int money_levelup_needed;
	public JnEffect[] Effects = new JnEffect[0];

	public SoldierSkillTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		skill_id = (int)initobjs[num++];
		skill_level = (int)initobjs[num++];
		skill_name_ID = (int)initobjs[num++];
		skill_description_ID = (int)initobjs[num++];
		iIconID = (int)initobjs[num++];
		TypeHost = (GongjiType)(int)initobjs[num++];
		attack_type = (AttackType)(int)initobjs[num++];
		Range = (JnRangeType)(int)initobjs[num++];
		TargetObject = (TargetObjectType)(int)initobjs[num++];
		TargetPoint = (ShifangdianType)(int)initobjs[num++];
		minDistance = (int)initobjs[num++];
		maxDistance = (int)initobjs[num++];
		AMParams = (int)initobjs[num++];
		iShowID = (int)initobjs[num++];
		iTargetShowID = (int)initobjs[num++];
		shouJiEffect = (int)initobjs[num++];
		dieEffect = (int)initobjs[num++];
		CastRate = (int)initobjs[num++];
		MingzhongRate = (int)initobjs[num++];
		money_type_levelup_needed = (PRODUCT_TYPE)(int)initobjs[num++];
		money_levelup_needed = (int)initobjs[num++];
		// The effects cell must itself be an object[] of object[] rows; any other type throws
		// InvalidCastException. An empty array gives no effects, while a null cell throws on
		// Length.
		object[] EffectsRows = (object[])initobjs[num++];
		Effects = new JnEffect[EffectsRows.Length];
		for (int i = 0; i < EffectsRows.Length; i++)
		{
			Effects[i] = new JnEffect((object[])EffectsRows[i]);
		}
	}

	//单元格里的整数列表以逗号分隔，空串为空列表
	private static int[] ParseInts(string cell)
	{
		if (string.IsNullOrEmpty(cell))
		{
			return new int[0];
		}
		// Split keeps empty pieces, so "1,,2" or a trailing comma makes int.Parse throw
		// FormatException; a non-numeric piece throws the same way.
		return Array.ConvertAll(cell.Split(','), int.Parse);
	}

	//释放几率(百分比)
	public bool CanCastInRandom(string actorID)
	{
		// This is the same roll as CanEffectInRandom, but against CastRate; each call rolls again,
		// so two calls on the same row can give different answers.
		return InGameTools.SelfRandomRange(1, 100) <= CastRate;
	}

	//命中几率(百分比)
	public bool isMingzhong()
	{
		return InGameTools.SelfRandomRange(1, 100) <= MingzhongRate;
	}
}
