/*
 * Trap table; Init sorts its rows in place by ascending ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 陷阱表。
/// </summary>
[System.Serializable]
public class ConfTrapTemplate
{
	public TrapTemplate[] m_TrapTemplates = new TrapTemplate[0];

	//载入后按 ID 排序
	public void Init()
	{
		// Array.Sort is unstable, so rows sharing an ID may swap order.
		Array.Sort(m_TrapTemplates, delegate(TrapTemplate a, TrapTemplate b)
		{
			return a.ID.CompareTo(b.ID);
		});
	}
}
