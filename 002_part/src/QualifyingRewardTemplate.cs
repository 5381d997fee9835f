/*
 * Reads one reward row from two cells, ranking then rewardCount, and each cell must be a boxed
 * int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 排位赛名次奖励表的一行 (按 ranking 升序)。
/// </summary>
[System.Serializable]
public class QualifyingRewardTemplate
{
	public int ranking;
	public int rewardCount;

	public QualifyingRewardTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		ranking = (int)initobjs[num++];
		rewardCount = (int)initobjs[num++];
	}
}
