/*
 * Row of the player level table. Init reads only the first boxed int as the level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家等级表的一行。
/// </summary>
[System.Serializable]
public class LevelUpInfoTemplate
{
	public int m_nLevel;

	public LevelUpInfoTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		m_nLevel = (int)initobjs[num++];
	}
}
