/*
 * Serializable holder for the parameter rows, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 客户端参数表，按下标读取。
/// </summary>
[System.Serializable]
public class ConfClientParamTemplate
{
	public ConfClientParam[] m_ConfClientParam = new ConfClientParam[0];
}
