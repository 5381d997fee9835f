/*
 * Serializable holder for the level reward rows, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡奖励表。
/// </summary>
[System.Serializable]
public class ConfLevelRewardTemplate
{
	public LevelRewardTemplate[] m_LevelRewardTemplates = new LevelRewardTemplate[0];
}
