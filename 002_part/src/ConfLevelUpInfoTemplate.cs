/*
 * Serializable holder for the player level rows, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家等级表。
/// </summary>
[System.Serializable]
public class ConfLevelUpInfoTemplate
{
	public LevelUpInfoTemplate[] m_LevelUpInfoTemplates = new LevelUpInfoTemplate[0];
}
