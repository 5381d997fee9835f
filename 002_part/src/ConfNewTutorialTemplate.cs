/*
 * Serializable holder for the tutorial page rows, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 新手引导的页面配置。
/// </summary>
[System.Serializable]
public class ConfNewTutorialTemplate
{
	public newTutorialPageInfo[] m_TutorialPageInfoTemplates = new newTutorialPageInfo[0];
}
