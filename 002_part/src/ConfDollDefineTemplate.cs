/*
 * Serialized doll rows plus a lookup dictionary that Init rebuilds from them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 士兵 ID 到纸娃娃名称与缩放的对照表；Init 建立按 ID 的字典。
/// </summary>
[System.Serializable]
public class ConfDollDefineTemplate
{
	public ConfDollDefine[] m_DollDefines = new ConfDollDefine[0];
	public Dictionary<int, ConfDollDefine> m_dicDollDefine = new Dictionary<int, ConfDollDefine>();

	public void Init()
	{
		// Unity does not serialize Dictionary fields, so this stays empty after load until Init
		// runs; when an ID repeats, only its last row is kept.
		m_dicDollDefine = new Dictionary<int, ConfDollDefine>();
		foreach (ConfDollDefine define in m_DollDefines)
		{
			m_dicDollDefine[define.ID] = define;
		}
	}
}
