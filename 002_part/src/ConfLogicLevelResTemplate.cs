/*
 * Serializable holder for the rows that link logic levels to their resources, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 逻辑关卡对应的美术关卡与场景物件。
/// </summary>
[System.Serializable]
public class ConfLogicLevelResTemplate
{
	public ConfLogicLevelRes[] m_ConfLogicLevelRes = new ConfLogicLevelRes[0];
}
