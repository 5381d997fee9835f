/*
 * Reads a 13-entry item row whose order differs from the field order. The description comes third,
 * before level and type, and the icon comes after the expiry value. The ints are cast to enums
 * without range checks.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ItemInfoTemplate
{
	public int m_ID;
	public int m_ItemName_ID;
	public ItemQuality m_ItemLevel;
	public ITEM_TYPE m_ItemType = ITEM_TYPE.UNKNOWN;
	public int m_ItemSubType;
	public bool m_bCanSell;
	public int m_iItemCoinSell;
	public int m_iGuoQiShiJian;
	public string m_Description = String.Empty;
	public string m_strIcon = String.Empty;
	public int m_easyBuyCost;
	public int m_functionType;		//2015.5月添加for自动练习中的买药功能
	public int m_functionID;		//2015.5月添加for自动练习中的买药功能
	public ItemInfoTemplate(params object[] initobjs)
	{
		this.Init(initobjs);
	}
	
	public void Init(params object[] initobjs)
	{
		int num = 0;
		m_ID = (int)initobjs[num++];
		
		m_ItemName_ID = (int)initobjs[num++];
		
		m_Description = (string)initobjs[num++];
		m_ItemLevel = (ItemQuality)(int)initobjs[num++];
		m_ItemType = (ITEM_TYPE)(int)initobjs[num++];
		m_ItemSubType = (int)initobjs[num++];
		// Any positive int makes the item sellable; 0 or a negative value does not.
		m_bCanSell = ((int)initobjs[num++] > 0);

		m_iItemCoinSell = (int)initobjs[num++];
		m_iGuoQiShiJian = (int)initobjs[num++];
		m_strIcon = (string)initobjs[num++];

		// The last three entries are the easy-buy cost, the function type and the function id, in
		// that order.
		m_easyBuyCost = (int)initobjs[num++];

		m_functionType = (int)initobjs[num++];
		m_functionID = (int)initobjs[num++];
	}
}
