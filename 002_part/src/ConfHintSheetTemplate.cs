/*
 * Serializable holder for the loading hint rows, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 加载提示表。
/// </summary>
[System.Serializable]
public class ConfHintSheetTemplate
{
	public HintSheetTemplate[] m_HintSheetTemplates = new HintSheetTemplate[0];
}
