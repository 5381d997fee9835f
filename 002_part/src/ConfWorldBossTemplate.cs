using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 世界 BOSS 表。
/// </summary>
[System.Serializable]
public class ConfWorldBossTemplate
{
	public WorldBossTemplate[] m_WorldBossTemplates = new WorldBossTemplate[0];
}
