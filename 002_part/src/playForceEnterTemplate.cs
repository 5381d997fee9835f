/*
 * The constructor passes the values to Init, which reads the single count from the first array
 * element.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 强行进入关卡的次数表的一行。
/// </summary>
[System.Serializable]
public class playForceEnterTemplate
{
	public int m_nTimes;

	public playForceEnterTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		m_nTimes = (int)initobjs[num++];
	}
}
