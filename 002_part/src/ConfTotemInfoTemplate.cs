/*
 * Serializable wrapper for the totem info table, empty until filled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 图腾表。
/// </summary>
[System.Serializable]
public class ConfTotemInfoTemplate
{
	public TotemInfoTemplate[] m_TotemInfoTemplates = new TotemInfoTemplate[0];
}
