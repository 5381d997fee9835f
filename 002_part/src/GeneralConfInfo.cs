/*
 * Holds one setting, the power refresh time in seconds, read from the first element of a
 * positional array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 通用配置：体力刷新时间(秒)。
/// </summary>
[System.Serializable]
public class GeneralConfInfo
{
	public int m_power_refresh_time;

	public GeneralConfInfo(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		m_power_refresh_time = (int)initobjs[num++];
	}
}
