using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PVP 精英赛奖励表的一行 (按 level 升序，level 从 1 起连续)。
/// </summary>
[System.Serializable]
public class PVPEliteRewardTemplate
{
	public int level;
	public int lootID;

	public PVPEliteRewardTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		level = (int)initobjs[num++];
		lootID = (int)initobjs[num++];
	}
}
