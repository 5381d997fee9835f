/*
 * One config row built from a positional object array; the constructor just forwards to Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PVP 连胜奖励表的一行：模式、胜场数与段位对应的礼包。
/// </summary>
[System.Serializable]
public class ContinuousRewardTemplate
{
	public int PVPMode;
	public int winTimes;
	public int socreLevel;
	public int contionousRewardHintsID;
	public int giftID;

	public ContinuousRewardTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	/// <summary>
	/// Reads five boxed ints in field order; a shorter array throws an index error and a non-int
	/// element throws an invalid cast.
	/// </summary>
	public void Init(params object[] initobjs)
	{
		int num = 0;
		PVPMode = (int)initobjs[num++];
		winTimes = (int)initobjs[num++];
		socreLevel = (int)initobjs[num++];
		contionousRewardHintsID = (int)initobjs[num++];
		giftID = (int)initobjs[num++];
	}
}
