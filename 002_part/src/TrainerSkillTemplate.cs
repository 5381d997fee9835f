/*
 * Holds one trainer skill row; Init unboxes only the first cell into m_ID and ignores any further
 * cells.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 训练师技能表的一行 (按 m_ID 升序)。
/// </summary>
[System.Serializable]
public class TrainerSkillTemplate
{
	public int m_ID;

	public TrainerSkillTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		m_ID = (int)initobjs[num++];
	}
}
