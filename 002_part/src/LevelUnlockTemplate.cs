/*
 * Row of the level unlock table, read from four boxed ints in column order. A wrong type or a
 * short array throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡解锁表的一行。
/// </summary>
[System.Serializable]
public class LevelUnlockTemplate
{
	public int ID;
	public int UnlockCondition;
	public int UnlockValue1;
	public int UnlockValue2;

	public LevelUnlockTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		ID = (int)initobjs[num++];
		UnlockCondition = (int)initobjs[num++];
		UnlockValue1 = (int)initobjs[num++];
		UnlockValue2 = (int)initobjs[num++];
	}
}
