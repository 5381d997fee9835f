/*
 * Row of the loot table. Init reads the id and reward level, then builds one Reward per nested
 * row, each from four boxed ints in column order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 掉落表的一行：掉落等级与若干奖励。
/// </summary>
[System.Serializable]
public class LootTemplate
{
	[System.Serializable]
	public class Reward
	{
		public int RewardType;
		public int Item_id;
		public int Num;
		public int Probability;

		/// <summary>
		/// Leaves every field 0, for rows built without table data.
		/// </summary>
		public Reward()
		{
		}

		public Reward(params object[] initobjs)
		{
			int num = 0;
			RewardType = (int)initobjs[num++];
			Item_id = (int)initobjs[num++];
			Num = (int)initobjs[num++];
			Probability = (int)initobjs[num++];
		}
	}
	public int m_ID;
	public int m_rewardLevel;
	public Reward[] rewards = new Reward[0];

	public LootTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		m_ID = (int)initobjs[num++];
		m_rewardLevel = (int)initobjs[num++];
		// The third column is an array of rows, each itself an object array. A row of another type
		// throws InvalidCastException.
		object[] rewardsRows = (object[])initobjs[num++];
		rewards = new Reward[rewardsRows.Length];
		for (int i = 0; i < rewardsRows.Length; i++)
		{
			rewards[i] = new Reward((object[])rewardsRows[i]);
		}
	}
}
