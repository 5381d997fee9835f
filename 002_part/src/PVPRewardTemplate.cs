/*
 * Holds one PVP reward row. Init reads level, loot id and gold cost in that order, each unboxed as
 * int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PVP 奖励表的一行 (按 level 升序)。
/// </summary>
[System.Serializable]
public class PVPRewardTemplate
{
	public int level;
	public int lootID;
	public int costGold;

	public PVPRewardTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		level = (int)initobjs[num++];
		lootID = (int)initobjs[num++];
		costGold = (int)initobjs[num++];
	}
}
