/*
 * Serializable wrapper for the trainer skill table, empty until filled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 训练师技能表。
/// </summary>
[System.Serializable]
public class ConfTrainerSkillTemplate
{
	public TrainerSkillTemplate[] m_trainerSkillTemplates = new TrainerSkillTemplate[0];
}
