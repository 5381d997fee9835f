/*
 * Serializable holder for the win-streak reward rows, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PVP 连胜奖励表。
/// </summary>
[System.Serializable]
public class ConfContinuousRewardTemplate
{
	public ContinuousRewardTemplate[] m_ContinuousRewardTemplates = new ContinuousRewardTemplate[0];
}
