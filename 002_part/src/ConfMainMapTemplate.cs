/*
 * Serializable holder for the main map rows, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 大地图表。
/// </summary>
[System.Serializable]
public class ConfMainMapTemplate
{
	public MainMapTemplate[] m_MainMapTemplates = new MainMapTemplate[0];
}
