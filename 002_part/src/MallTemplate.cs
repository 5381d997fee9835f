/*
 * Holds one mall product row. Init reads five positional values: id, name, detail, icon string and
 * sort order. Each value is unboxed as exactly int or string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 商城商品表的一行。
/// </summary>
[System.Serializable]
public class MallTemplate
{
	public int shopID;
	public int shopName;
	public int shopDetail;
	public string shopIcon = string.Empty;
	public int sortOrder;

	public MallTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		shopID = (int)initobjs[num++];
		shopName = (int)initobjs[num++];
		shopDetail = (int)initobjs[num++];
		shopIcon = (string)initobjs[num++];
		sortOrder = (int)initobjs[num++];
	}
}
