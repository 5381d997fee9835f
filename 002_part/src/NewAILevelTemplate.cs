/*
 * Holds one PVE level row, built from a positional object array. Init reads the columns in a fixed
 * order and unboxes the ints. It casts two codes to the nested enums and splits comma-separated
 * cells into soldier, item and score arrays. Each nested row of the last column becomes a
 * WaveEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PVE 关卡表的一行：所在大地图、关卡类型、胜利条件、敌方士兵与波次事件。
/// </summary>
[System.Serializable]
public class NewAILevelTemplate
{
	// The PVE screen's tabs Tag_1, Tag_4 and Tag_5 carry these values; the easy tab is the main line.
	public enum eLevelType1
	{
		eUnknown = 0,
		eMain = 1,
		eGeneral = 4,
		/// <summary>
		/// eEasy has value 1, the same as eMain, so the two compare equal and cannot both appear as
		/// case labels of one switch.
		/// </summary>
		eEasy = 1,
		eDifficult = 5,
		eBoss = 2,
	}

	public enum eLevelType2
	{
		eNormal = 0,
		eTopLimit = 1,
	}

	public enum eLevelType_boss
	{
		eOrdinary = 0,
		eElite = 1,
	}

	public enum eWinCondition
	{
		eDestroyCrystal = 0,
		eLimitTimeAlive = 1,
		eBeatBoss = 2,
		eKillSoldierMount = 3,
	}

	public enum eForceBackToHome
	{
		eFalse = 0,
		eTrue = 1,
	}
	public int LevelRealID;
	public int LandRealID;
	public int LandIndex;
	public int LevelIndex;
	public int LevelRealNameID;
	/// <summary>
	/// Kept as a raw int rather than eLevelType1, so any code in the table loads unchanged.
	/// </summary>
	public int LevelType1;
	public int LevelType2;
	public int MapID;
	public int HeroID;
	public int HeroLevel;
	public int hero_hp;
	public eWinCondition WinCondition;
	public int WinValue;
	public int WinConditionDetailID;
	public int Tips;
	public eForceBackToHome ForceBackToHome;
	public int AttackXiShu;
	public int DefenseXiShu;
	public int Tizhixishu;
	public int[] SoldierIDs = new int[0];
	public string[] arrItemExpat = new string[0];
	public float[] arrScoreDefine = new float[0];
	public WaveEvent[] WaveEvents = new WaveEvent[0];

	public NewAILevelTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		LevelRealID = (int)initobjs[num++];
		LandRealID = (int)initobjs[num++];
		LandIndex = (int)initobjs[num++];
		LevelIndex = (int)initobjs[num++];
		LevelRealNameID = (int)initobjs[num++];
		LevelType1 = (int)initobjs[num++];
		LevelType2 = (int)initobjs[num++];
		MapID = (int)initobjs[num++];
		HeroID = (int)initobjs[num++];
		HeroLevel = (int)initobjs[num++];
		hero_hp = (int)initobjs[num++];
		// The cast does not check the value, so a number outside eWinCondition is stored as it is.
		WinCondition = (eWinCondition)(int)initobjs[num++];
		WinValue = (int)initobjs[num++];
		WinConditionDetailID = (int)initobjs[num++];
		Tips = (int)initobjs[num++];
		ForceBackToHome = (eForceBackToHome)(int)initobjs[num++];
		AttackXiShu = (int)initobjs[num++];
		DefenseXiShu = (int)initobjs[num++];
		Tizhixishu = (int)initobjs[num++];
		SoldierIDs = ParseInts((string)initobjs[num++]);
		// There is no empty check here, so an empty cell yields an array holding one empty string.
		arrItemExpat = ((string)initobjs[num++]).Split(',');
		// This cell must hold at least one number: "1,2.5" gives {1, 2.5}, while an empty cell
		// makes float.Parse throw.
		arrScoreDefine = Array.ConvertAll(((string)initobjs[num++]).Split(','), float.Parse);
		// The final column is an array of rows, and each row is itself an object array passed to
		// the WaveEvent constructor.
		object[] WaveEventsRows = (object[])initobjs[num++];
		WaveEvents = new WaveEvent[WaveEventsRows.Length];
		for (int i = 0; i < WaveEventsRows.Length; i++)
		{
			WaveEvents[i] = new WaveEvent((object[])WaveEventsRows[i]);
		}
	}

	//单元格里的整数列表以逗号分隔，空串为空列表
	private static int[] ParseInts(string cell)
	{
		// Null is treated like an empty cell. "3,7" gives {3, 7}.
		if (string.IsNullOrEmpty(cell))
		{
			return new int[0];
		}
		return Array.ConvertAll(cell.Split(','), int.Parse);
	}
}
