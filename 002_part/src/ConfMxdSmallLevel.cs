using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 迷雾岛小关卡：通关后可随机得到的法术组 (Conf3 的 ConfMagicGroup)。
/// </summary>
[System.Serializable]
public class ConfMxdSmallLevel
{
	public int m_iID;
	public int m_iMagicGropeID;
}
