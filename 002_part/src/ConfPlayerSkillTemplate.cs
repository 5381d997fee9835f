/*
 * Serializable holder for the tactic card rows, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家战术卡表。
/// </summary>
[System.Serializable]
public class ConfPlayerSkillTemplate
{
	public PlayerJinengTemplate[] m_PlayerJinengTems = new PlayerJinengTemplate[0];
}
