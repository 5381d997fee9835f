/*
 * Reads a five-entry player hero row: the id, race and gender cast from ints, a description id and
 * a head icon id.
 */
using System;
using UnityEngine;
[System.Serializable]
public class PlayerHeroTemplate
{
	public int m_ID;
	public Race_Type m_race;
	public Gender_Type m_gender;
	public int m_Description;
	public int m_head_icon_id;
	
	public PlayerHeroTemplate(params object[] initobjs)
	{
		this.Init(initobjs);
	}
	
	public void Init(params object[] initobjs)
	{
		int num = 0;
		this.m_ID = (int)initobjs[num++];
		this.m_race = (Race_Type)(int)initobjs[num++];
		this.m_gender = (Gender_Type)(int)initobjs[num++];
		this.m_Description = (int)initobjs[num++];
		this.m_head_icon_id = (int)initobjs[num++];
	}
}
