/*
 * The constructor passes the values to Init, which casts the first array element to int as the
 * type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战术卡解锁说明页的一行。
/// </summary>
[System.Serializable]
public class playerSkillUnlockInfo
{
	public int nType;

	public playerSkillUnlockInfo(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		nType = (int)initobjs[num++];
	}
}
