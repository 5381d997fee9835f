/*
 * Serializable holder for the gift rows, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 礼包表。
/// </summary>
[System.Serializable]
public class ConfGiftTemplate
{
	public GiftTemplate[] m_GiftTemplates = new GiftTemplate[0];
}
