/*
 * Holds one row mapping a channel and a mall item to the channel's own product id. Init fills it
 * from an object array in the order partner id, shop id, relative id string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 渠道商品 ID 对照：渠道 + 商城 ID 到渠道自己的商品 ID。
/// </summary>
[System.Serializable]
public class MallIDsTransfer
{
	public int partner_id;
	public int shop_id;
	public string relative_id = string.Empty;

	public MallIDsTransfer(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		partner_id = (int)initobjs[num++];
		shop_id = (int)initobjs[num++];
		relative_id = (string)initobjs[num++];
	}
}
