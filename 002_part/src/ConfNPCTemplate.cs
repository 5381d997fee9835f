using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// NPC 属性表，按 ID 升序。
/// </summary>
[System.Serializable]
public class ConfNPCTemplate
{
	public NPCAttributeTemplate[] m_NPCTemplates = new NPCAttributeTemplate[0];

	//载入后重建 NPC 攻防血的加密副本 (副本不随表保存)
	public void Init()
	{
		foreach (NPCAttributeTemplate npc in m_NPCTemplates)
		{
			npc.SetEncryptData();
		}
	}
}
