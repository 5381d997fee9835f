/*
 * Serializable wrapper for the tutorial info table, empty until filled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 教学步骤说明表。
/// </summary>
[System.Serializable]
public class ConfTutorialInfoTemplate
{
	public TutorialInfoTemplate[] m_tutorialInfoTemplates = new TutorialInfoTemplate[0];
}
