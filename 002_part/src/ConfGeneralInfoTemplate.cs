/*
 * Serializable holder for general settings and server rows, each empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 通用配置与服务地址。
/// </summary>
[System.Serializable]
public class ConfGeneralInfoTemplate
{
	public GeneralConfInfo[] m_general_conf_info = new GeneralConfInfo[0];
	public ServerConfInfo[] m_ServerInfo = new ServerConfInfo[0];
}
