/*
 * Serializable holder for the loot rows, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 掉落表。
/// </summary>
[System.Serializable]
public class ConfLootTemplate
{
	public LootTemplate[] m_lootTemplates = new LootTemplate[0];
}
