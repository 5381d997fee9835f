/*
 * Serializable wrapper for one table of soldier evolution rows, empty until filled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 士兵进化表。
/// </summary>
[System.Serializable]
public class ConfSoldierEvolutionTemplate
{
	public SoldierEvolutionTemplate[] m_SoldierEvolutionTemplates = new SoldierEvolutionTemplate[0];
}
