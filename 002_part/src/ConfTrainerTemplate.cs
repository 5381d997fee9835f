/*
 * Serializable wrapper for the trainer table, empty until filled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 训练师表。
/// </summary>
[System.Serializable]
public class ConfTrainerTemplate
{
	public TrainerTemplate[] m_trainerTemplates = new TrainerTemplate[0];
}
