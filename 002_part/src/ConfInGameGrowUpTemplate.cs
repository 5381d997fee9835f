/*
 * Serializable holder for the in-battle growth rows and their slot definitions, each empty by
 * default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗内英雄成长表及其槽位。
/// </summary>
[System.Serializable]
public class ConfInGameGrowUpTemplate
{
	public InGameGrowUpTemplate[] m_InGameGrowUpTemplates = new InGameGrowUpTemplate[0];
	public InGameGrowUpSlotDefine[] m_InGameGrowUpSlotTemplates = new InGameGrowUpSlotDefine[0];
}
