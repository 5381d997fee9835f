/*
 * Serializable holder for the NPC hero rows and the hero select rows, each empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// NPC 英雄与英雄选择表。
/// </summary>
[System.Serializable]
public class ConfNPCHeroTemplate
{
	public NPCHeroTemplate[] m_HeroTemplates = new NPCHeroTemplate[0];
	public HeroSelectTemplate[] m_HeroSelectTemplate = new HeroSelectTemplate[0];
}
