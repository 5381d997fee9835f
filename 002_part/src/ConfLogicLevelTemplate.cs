/*
 * Serializable holder for the logic level rows and the music rows, each empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗地图 (逻辑关卡) 与关卡音乐表。
/// </summary>
[System.Serializable]
public class ConfLogicLevelTemplate
{
	public ConfLogicLevel[] m_ConfLogicLevel = new ConfLogicLevel[0];
	public ConfLevelMusic[] m_ConfLevelMusic = new ConfLevelMusic[0];
}
