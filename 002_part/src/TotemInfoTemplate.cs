/*
 * Reads a four-entry totem row: the item id, the soldier id, a quality level cast from an int, and
 * the unlock cost.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TotemInfoTemplate
{
	public int m_ItemID;
	public int m_SoldierID;
	public ItemQuality m_QualityLevel;
	public int m_iUnlockCost;
	
	public TotemInfoTemplate(params object[] initobjs)
	{
		this.Init(initobjs);
	}
	
	public void Init(params object[] initobjs)
	{
		int num = 0;
		this.m_ItemID = (int)initobjs[num++];
		this.m_SoldierID = (int)initobjs[num++];
		this.m_QualityLevel = (ItemQuality)(int)initobjs[num++];
		this.m_iUnlockCost = (int)initobjs[num++];
	}
}
