/*
 * Serializable row: a group id and its spell items, with the list empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 迷雾岛小关卡可随机得到的法术组。
/// </summary>
[System.Serializable]
public class ConfMagicGroup
{
	public int m_iID;
	public List<MagicItem> m_MagicGroup = new List<MagicItem>();
}
