/*
 * Serializable row filled from a positional object array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 客户端参数表的一行：按下标取值 (签名密钥、登录与绑定地址等)。
/// </summary>
[System.Serializable]
public class ConfClientParam
{
	public int index;
	public string value = string.Empty;

	public ConfClientParam(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		// The order is index, then value; the casts are exact, so a boxed long throws
		// InvalidCastException.
		index = (int)initobjs[num++];
		value = (string)initobjs[num++];
	}
}
