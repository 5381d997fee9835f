/*
 * Serializable holder for one array of boss rows, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// BOSS 表现表。
/// </summary>
[System.Serializable]
public class ConfBossInfoTemplate
{
	public BossInfoTemplate[] m_BossInfoTemplate = new BossInfoTemplate[0];
}
