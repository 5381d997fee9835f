/*
 * Serializable holder for the normal and elite PVP reward rows, each empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PVP 普通与精英赛奖励表。
/// </summary>
[System.Serializable]
public class ConfPVPRewardTemplate
{
	public PVPRewardTemplate[] m_PVPRewardTemplates = new PVPRewardTemplate[0];
	public PVPEliteRewardTemplate[] m_PVPEliteRewardTemplates = new PVPEliteRewardTemplate[0];
}
