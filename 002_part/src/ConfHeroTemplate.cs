/*
 * Serializable holder for the avatar rows and the level growth rows, each empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家头像与等级成长表。
/// </summary>
[System.Serializable]
public class ConfHeroTemplate
{
	public PlayerHeroTemplate[] m_player_hero_templates = new PlayerHeroTemplate[0];
	public PlayerHeroGrowUpTemplate[] m_HeroGrowUpTemplates = new PlayerHeroGrowUpTemplate[0];
}
