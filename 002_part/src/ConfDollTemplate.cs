using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 纸娃娃 (士兵外观组合) 表。
/// </summary>
[System.Serializable]
public class ConfDollTemplate
{
	public DollDataCore[] m_dollDateList = new DollDataCore[0];
}
