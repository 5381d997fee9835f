/*
 * Builds one table row from a flat object array read in column order: each field takes the next
 * cell through the running index num, so the order of the assignments must match the order of the
 * columns. Two cells hold comma-separated integer lists that ParseInts turns into arrays. The last
 * cell is an array of sub-rows, and each sub-row becomes a PlayerJinengEffect read the same way.
 * Cells are unboxed directly, so a cell boxed as any type other than the expected one throws
 * InvalidCastException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家战术卡(法术)表的一行：同一 classID 的各等级各占一行。
/// </summary>
[System.Serializable]
public class PlayerJinengTemplate
{
	[System.Serializable]
	public class PlayerJinengEffect
	{
		public JnEffectType xiaoguoType;
		public ParamDataType ParamType;
		public int[] iParam = new int[0];

		/// <summary>
		/// A sub-row has three cells in this order: the effect type, the parameter type and a
		/// comma-separated integer list; for example, "3,5" gives iParam {3, 5}.
		/// </summary>
		public PlayerJinengEffect(params object[] initobjs)
		{
			int num = 0;
			xiaoguoType = (JnEffectType)(int)initobjs[num++];
			ParamType = (ParamDataType)(int)initobjs[num++];
			iParam = ParseInts((string)initobjs[num++]);
		}
	}
	public int ID;
	public int classID;
	public int Level;
	public int Name_ID;
	public int Description;
	public string strIcon = string.Empty;
	public int IconShowID;
	public int jinengShowID;
	public int Showjibiaoxian;
	public int SiwangShowID;
	public JnRangeType Range;
	public PlayerJnCastType jnShifangType;
	public TargetZhenyingType targetZhenying;
	public AttackType attackType;
	public float AMParam;
	public int CDTime;
	public int jiangeTime;
	public int processTime;
	public int countLimit;
	public int value_effect;
	public int xiaohaoType;
	public int[] xiaohaoParams = new int[0];
	public int player_level_needed;
	public RESOURCE_TYPE money_type_levelup_needed;
	public int money_levelup_needed;
	public PlayerJinengEffect[] jnEffects = new PlayerJinengEffect[0];

	/// <summary>
	/// The constructor only forwards to Init, so a row can also be read again into an existing
	/// object.
	/// </summary>
	public PlayerJinengTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		// num moves on by one per cell, so a new column needs a new read at the same position, or
		// every later field takes its neighbour's cell.
		int num = 0;
		ID = (int)initobjs[num++];
		classID = (int)initobjs[num++];
		Level = (int)initobjs[num++];
		Name_ID = (int)initobjs[num++];
		Description = (int)initobjs[num++];
		strIcon = (string)initobjs[num++];
		IconShowID = (int)initobjs[num++];
		jinengShowID = (int)initobjs[num++];
		Showjibiaoxian = (int)initobjs[num++];
		SiwangShowID = (int)initobjs[num++];
		Range = (JnRangeType)(int)initobjs[num++];
		jnShifangType = (PlayerJnCastType)(int)initobjs[num++];
		targetZhenying = (TargetZhenyingType)(int)initobjs[num++];
		attackType = (AttackType)(int)initobjs[num++];
		// Convert.ToSingle accepts a cell boxed as int, double or a numeric string, where the
		// (int) unboxing on the other lines would throw.
		AMParam = Convert.ToSingle(initobjs[num++]);
		CDTime = (int)initobjs[num++];
		jiangeTime = (int)initobjs[num++];
		processTime = (int)initobjs[num++];
		countLimit = (int)initobjs[num++];
		value_effect = (int)initobjs[num++];
		xiaohaoType = (int)initobjs[num++];
		xiaohaoParams = ParseInts((string)initobjs[num++]);
		player_level_needed = (int)initobjs[num++];
		money_type_levelup_needed = (RESOURCE_TYPE)(int)initobjs[num++];
		money_levelup_needed = (int)initobjs[num++];
		// This cell must be an object[] whose items are themselves object[] sub-rows; an empty
		// array gives no effects, and a null cell throws at .Length.
		object[] jnEffectsRows = (object[])initobjs[num++];
		jnEffects = new PlayerJinengEffect[jnEffectsRows.Length];
		for (int i = 0; i < jnEffectsRows.Length; i++)
		{
			jnEffects[i] = new PlayerJinengEffect((object[])jnEffectsRows[i]);
		}
	}

	//单元格里的整数列表以逗号分隔，空串为空列表
	private static int[] ParseInts(string cell)
	{
		if (string.IsNullOrEmpty(cell))
		{
			return new int[0];
		}
		// "1,2,3" gives {1, 2, 3}; an empty piece such as in "1,,2" makes int.Parse throw
		// FormatException, and a null or empty cell gives an empty array.
		return Array.ConvertAll(cell.Split(','), int.Parse);
	}
}
