/*
 * Plain serializable pair with no logic; both fields default to 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 迷雾岛法术组里的一个法术及其随机权重。
/// </summary>
[System.Serializable]
public class MagicItem
{
	public int m_iMagicID;
	public int m_iMagicRandom;
}
