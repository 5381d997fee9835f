using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 迷雾岛大关卡：进入时的初始金钱与灵件 (法术) 数。
/// </summary>
[System.Serializable]
public class ConfMxdBigLevel
{
	public int m_iID;
	public int m_iOrignMoney;
	public int m_iOrignLingjian;
}
