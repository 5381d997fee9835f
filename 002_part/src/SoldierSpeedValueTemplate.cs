/*
 * Holds one speed row: an int ID, a name and six floats for walking and running, read from eight
 * cells in order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 士兵移动速度：走、跑的基础速度与修正系数。
/// </summary>
[System.Serializable]
public class SoldierSpeedValueTemplate
{
	public int ID;
	public string Name = string.Empty;
	public float WalkSpeed;
	public float WalkRate;
	public float WalkFix;
	public float RunSpeed;
	public float RunRate;
	public float RunFix;

	public SoldierSpeedValueTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		ID = (int)initobjs[num++];
		Name = (string)initobjs[num++];
		// Unlike an unboxing cast, Convert.ToSingle accepts any numeric cell (int, double or a
		// numeric string) and converts it; a null cell gives 0.
		WalkSpeed = Convert.ToSingle(initobjs[num++]);
		WalkRate = Convert.ToSingle(initobjs[num++]);
		WalkFix = Convert.ToSingle(initobjs[num++]);
		RunSpeed = Convert.ToSingle(initobjs[num++]);
		RunRate = Convert.ToSingle(initobjs[num++]);
		RunFix = Convert.ToSingle(initobjs[num++]);
	}
}
