/*
 * Holds one offline PVP challenge cost row, read positionally: opponent level, currency kind cast
 * from an int to PRODUCT_TYPE, and the amount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PNet;

/// <summary>
/// 离线 PVP 挑战花费表的一行 (按 opponent_level 升序)。
/// </summary>
[System.Serializable]
public class OfflinePvpGetLoseTemplate
{
	public int opponent_level;
	public PRODUCT_TYPE money_type_challenge;
	public int money_value_challenge;

	public OfflinePvpGetLoseTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		opponent_level = (int)initobjs[num++];
		money_type_challenge = (PRODUCT_TYPE)(int)initobjs[num++];
		money_value_challenge = (int)initobjs[num++];
	}
}
