/*
 * Serializable holder for the gesture rows, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 通用手势引导表。
/// </summary>
[System.Serializable]
public class ConfCommonTutorialTemplate
{
	public ConfCommonTutorial[] m_commonTutorialTemplates = new ConfCommonTutorial[0];
}
