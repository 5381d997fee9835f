/*
 * Serializable holder for the word list, which is empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 聊天敏感词表。
/// </summary>
[System.Serializable]
public class ConfMinGanCiTemplate
{
	public string[] badwords = new string[0];
}
