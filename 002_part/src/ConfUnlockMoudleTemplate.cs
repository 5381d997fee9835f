/*
 * Serializable wrapper for the module unlock table, empty until filled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 功能模块解锁表。
/// </summary>
[System.Serializable]
public class ConfUnlockMoudleTemplate
{
	public UnlockMoudleInfo[] m_UnlockMoudleInfoTemplate = new UnlockMoudleInfo[0];
}
