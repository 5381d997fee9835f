/*
 * Serializable holder for the skill unlock page rows, despite the field's name; empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战术卡解锁说明页。
/// </summary>
[System.Serializable]
public class ConfPlayerSkillUnlock
{
	public playerSkillUnlockInfo[] m_TutorialPageInfoTemplates = new playerSkillUnlockInfo[0];
}
