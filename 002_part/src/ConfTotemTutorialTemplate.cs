/*
 * Serializable holder of the tutorial guide rows and the tutorial trigger rows, two tables that
 * start empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 新手引导步骤与触发表。
/// </summary>
[System.Serializable]
public class ConfTotemTutorialTemplate
{
	public ConfNewTutorialGuide[] m_ConfNewTutorialGuides = new ConfNewTutorialGuide[0];
	public ConfNewTutorialTrigger[] m_ConfNewTutorialTriggers = new ConfNewTutorialTrigger[0];
}
