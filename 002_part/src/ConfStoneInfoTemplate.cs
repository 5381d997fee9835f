/*
 * Serializable wrapper for the stone info table, empty until filled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 宝石表。
/// </summary>
[System.Serializable]
public class ConfStoneInfoTemplate
{
	public StoneInfoTemplate[] m_stoneInfoTemplates = new StoneInfoTemplate[0];
}
