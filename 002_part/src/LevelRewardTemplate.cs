/*
 * Row of the level reward table, filled by Init from boxed ints in column order. A value that is
 * not a boxed int throws InvalidCastException, and a short array throws IndexOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡奖励表的一行：首通与再通的掉落、金币经验与每日次数。
/// </summary>
[System.Serializable]
public class LevelRewardTemplate
{
	public int LevelID;
	public int firstRewardID;
	public int reWinRewardID;
	public int RewardGold;
	public int RewardExp;
	public int money_cost;
	public int times_perday;
	public int LevelLimitTimes;

	public LevelRewardTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		// The read order must match the table's column order.
		int num = 0;
		LevelID = (int)initobjs[num++];
		firstRewardID = (int)initobjs[num++];
		reWinRewardID = (int)initobjs[num++];
		RewardGold = (int)initobjs[num++];
		RewardExp = (int)initobjs[num++];
		money_cost = (int)initobjs[num++];
		times_perday = (int)initobjs[num++];
		LevelLimitTimes = (int)initobjs[num++];
	}
}
