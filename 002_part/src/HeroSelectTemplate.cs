/*
 * Reads an eight-entry hero selection row: the hero id, five NPC soldier ids, a soldier resource
 * string and a skin id.
 */
using System;
using UnityEngine;

[System.Serializable]
public class HeroSelectTemplate
{
	public int m_iHeroID;
	
	public int[] m_arrNpcSoldiers = new int[5];//显示出来
	
	public int m_ShowHeroSkinID;
	
	public string m_ShowSoldierRes = string.Empty;
	
	public HeroSelectTemplate(params object[] initobjs)
	{
		int num = 0;
		this.m_iHeroID = (int)initobjs[num++];
		
		this.m_arrNpcSoldiers[0] = (int)initobjs[num++];
		this.m_arrNpcSoldiers[1] = (int)initobjs[num++];
		this.m_arrNpcSoldiers[2] = (int)initobjs[num++];
		this.m_arrNpcSoldiers[3] = (int)initobjs[num++];
		this.m_arrNpcSoldiers[4] = (int)initobjs[num++];
		// The resource string comes before the skin id in the row, which is the reverse of the
		// field order.
		this.m_ShowSoldierRes = (string)initobjs[num++];
		this.m_ShowHeroSkinID = (int)initobjs[num++];
	}
}
