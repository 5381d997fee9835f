/*
 * Holds one soldier evolution row; Init unboxes cell 0 as SoldierEvolutionId and cell 1 as
 * SoldierId, so the table's column order must match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 士兵进化表的一行。
/// </summary>
[System.Serializable]
public class SoldierEvolutionTemplate
{
	public int SoldierEvolutionId;
	public int SoldierId;

	public SoldierEvolutionTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		SoldierEvolutionId = (int)initobjs[num++];
		SoldierId = (int)initobjs[num++];
	}
}
