/*
 * Serializable holder of two tutorial step tables of the same row type, one current and one old.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 教学步骤表 (新版与旧版)。
/// </summary>
[System.Serializable]
public class ConfTutorialTemplate
{
	public TutorialStep[] m_TutorialStepTemplate = new TutorialStep[0];
	public TutorialStep[] m_oldTutorialStepTemplate = new TutorialStep[0];
}
