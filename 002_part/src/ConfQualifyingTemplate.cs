/*
 * Serializable holder for the qualifying robot rows and the rank reward rows, each empty by
 * default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 排位赛机器人与名次奖励表。
/// </summary>
[System.Serializable]
public class ConfQualifyingTemplate
{
	public QualifyingNPCTemplate[] m_qualifyingNPCTemplates = new QualifyingNPCTemplate[0];
	public QualifyingRewardTemplate[] m_qualifyingRewardTemplates = new QualifyingRewardTemplate[0];
}
