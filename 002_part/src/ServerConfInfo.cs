/*
 * Holds the gateway address and store port; Init reads cell 0 as a string and cell 1 as a boxed
 * int, in that order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 充值服务地址。
/// </summary>
[System.Serializable]
public class ServerConfInfo
{
	public string m_strGatewayIP = string.Empty;
	public int m_store_port;

	public ServerConfInfo(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		m_strGatewayIP = (string)initobjs[num++];
		m_store_port = (int)initobjs[num++];
	}
}
