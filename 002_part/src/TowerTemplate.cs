/*
 * Holds a tower's id and model resource name, read by Init from cell 0 as a boxed int and cell 1
 * as a string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 防御塔：ID 与模型资源名。
/// </summary>
[System.Serializable]
public class TowerTemplate
{
	public int m_iID;
	public string m_strResName = string.Empty;

	public TowerTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		m_iID = (int)initobjs[num++];
		m_strResName = (string)initobjs[num++];
	}
}
