/*
 * Serializable wrapper for one table of soldier totem upgrade rows, empty until filled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 士兵图腾合成表。
/// </summary>
[System.Serializable]
public class ConfSoldierTotemUpgradeInfoTemplate
{
	public SoldierTotemUpgradeInfo[] m_SoldierTotemUpgradeInfoTemplates = new SoldierTotemUpgradeInfo[0];
}
