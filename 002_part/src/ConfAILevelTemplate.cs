/*
 * Serializable holder, with no logic, for three arrays: PVE levels, their wave strategies and
 * force-enter rows, each empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PVE 关卡、出兵策略与强行进入表。
/// </summary>
[System.Serializable]
public class ConfAILevelTemplate
{
	public NewAILevelTemplate[] m_NewAILevelTemplates = new NewAILevelTemplate[0];
	public AILevelWaveStrategyTemplate[] m_AILevelWaveStrategyTemplates = new AILevelWaveStrategyTemplate[0];
	public playForceEnterTemplate[] m_PlayerForceEnterTemplates = new playForceEnterTemplate[0];
}
