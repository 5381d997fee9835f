using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 物品表，按 m_ID 升序。
/// </summary>
[System.Serializable]
public class ConfItemInfoTemplate
{
	public ItemInfoTemplate[] m_ItemInfoTemplates = new ItemInfoTemplate[0];
}
