/*
 * Serializable holder for the level unlock rows, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡解锁表。
/// </summary>
[System.Serializable]
public class ConfLevelUnlockTemplate
{
	public LevelUnlockTemplate[] m_LevelUnlockTemplates = new LevelUnlockTemplate[0];
}
