/*
 * Reads a seven-entry NPC hero row: id, name id, race and gender as ints cast to enums, action id,
 * head picture resource and 3D model id.
 */
using System;
using UnityEngine;

[System.Serializable]
public class NPCHeroTemplate
{
	public int m_ID;
	
	public int m_HeroName_ID;
	
	public Race_Type m_race;
	public Gender_Type m_gender;
	
	public int m_ActionID;

	public string m_HeadPicRes = string.Empty;
	public int id_3d_model;
	public static readonly string[] eZhongZuTypeNames = new string[]{"人族英雄","毛利英雄"};
	
	public NPCHeroTemplate(params object[] initobjs)
	{
		this.Init(initobjs);
	}
	
	public void Init(params object[] initobjs)
	{
		int num = 0;
		this.m_ID = (int)initobjs[num++];
		
		this.m_HeroName_ID = (int)initobjs[num++];
		
		// The casts do not check range, so any int is accepted as a race or gender.
		this.m_race = (Race_Type)(int)initobjs[num++];
		this.m_gender = (Gender_Type)(int)initobjs[num++];
		
		this.m_ActionID = (int)initobjs[num++];
		
		this.m_HeadPicRes = (string)initobjs[num++];

		this.id_3d_model = (int)initobjs[num++];
	}
	
}
