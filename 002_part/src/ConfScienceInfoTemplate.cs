/*
 * Serializable holder of two config tables, science base rows and science level-up rows, each
 * empty until filled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 科技与科技升级表。
/// </summary>
[System.Serializable]
public class ConfScienceInfoTemplate
{
	public ScienceBaseInfoTemplate[] m_sicenceBaseInfoTemplates = new ScienceBaseInfoTemplate[0];
	public ScienceLevelupInfoTemplate[] m_scienceLevelupInfoTemplates = new ScienceLevelupInfoTemplate[0];
}
