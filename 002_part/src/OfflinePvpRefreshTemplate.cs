/*
 * Holds one offline PVP opponent-refresh cost row, read positionally: level, currency kind cast
 * from an int to PRODUCT_TYPE, and the price.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PNet;

/// <summary>
/// 离线 PVP 刷新对手花费表的一行 (按 level 升序)。
/// </summary>
[System.Serializable]
public class OfflinePvpRefreshTemplate
{
	public int level;
	public PRODUCT_TYPE money_type_refresh;
	public int money_value_refresh;

	public OfflinePvpRefreshTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		level = (int)initobjs[num++];
		money_type_refresh = (PRODUCT_TYPE)(int)initobjs[num++];
		money_value_refresh = (int)initobjs[num++];
	}
}
