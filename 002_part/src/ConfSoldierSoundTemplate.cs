/*
 * Serializable holder of four sound tables: per-soldier sounds, UI sounds, on-hit sounds and the
 * units of on-hit sound groups, each starting empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 士兵、界面与受击音效表。
/// </summary>
[System.Serializable]
public class ConfSoldierSoundTemplate
{
	public SoldierSoundConfig[] m_SoldierSoundList = new SoldierSoundConfig[0];
	public UISoundConfig[] m_UISoundList = new UISoundConfig[0];
	public OnAttackSoundConfig[] m_OnAttackSoundList = new OnAttackSoundConfig[0];
	public OnAttackSoundConfigUnit[] m_OnAttackSoundGroup = new OnAttackSoundConfigUnit[0];
}
