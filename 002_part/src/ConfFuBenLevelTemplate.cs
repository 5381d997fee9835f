/*
 * Serializable holder for the dungeon level rows, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 副本关卡表。
/// </summary>
[System.Serializable]
public class ConfFuBenLevelTemplate
{
	public FuBenLevelTemplate[] m_FuBenLevelTemplates = new FuBenLevelTemplate[0];
}
