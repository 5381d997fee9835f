/*
 * Serializable row of the skill buff table. GetTotalTime reduces its effects to the longest
 * duration.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能 buff 表的一行：buff 的分类 (type/typeID)、等级与优先级 (同类 buff 的取代关系)、表现与各个效果。
/// </summary>
[System.Serializable]
public class JnBuffTemplate
{
	//数值定义方式的名称，下标即 ParamDataType 的值
	public static readonly string[] JnBuffDingyiTypeNames = {"固定值", "百分比"};

	/// <summary>
	/// 一个效果：效果类型、数值定义方式、参数、持续时间与跳动间隔(秒)。
	/// </summary>
	[System.Serializable]
	public class BuffEffect
	{
		public JnBuffEffectType type = JnBuffEffectType.unknown;
		public ParamDataType dingyiType;
		/// <summary>
		/// Starts with two zero parameters.
		/// </summary>
		public int[] effectParams = new int[2];
		public float totalTime;
		public float dotTime;
	}

	public int ID;
	public string Name = string.Empty;
	public int typeID;
	public JnBuffType type;
	public int Level;
	public int priority;
	public JnBuffSpecialType specialType;
	public int animationID;
	public BuffEffect[] Buffs = new BuffEffect[0];

	//最长的效果持续时间 (整秒，向上取整)
	public int GetTotalTime()
	{
		// Starting from zero means an empty Buffs array gives 0.
		float total = 0f;
		foreach (BuffEffect effect in Buffs)
		{
			total = Mathf.Max(total, effect.totalTime);
		}
		// Rounds up, so effects of 2.5 s and 4.2 s give 5.
		return Mathf.CeilToInt(total);
	}
}
