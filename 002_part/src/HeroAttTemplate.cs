/*
 * Holds a hero's starting health, mana and knowledge points and their grow-up params. They come
 * from an eight-entry row in this order: id, name, the three start values, then the three grow-up
 * params.
 */
using System;
using UnityEngine;
[System.Serializable]
public class HeroAttTemplate
{
	public int m_iID = -1;
	public string m_strHeroName = string.Empty;
	
	public int m_iStartHealthPoint;
	public int m_iStartManaPoint;
	public int m_iStartKnowledgePoint;
	
	public int m_iHealthPointGrowUpParam;
	public int m_iManaPointGrowUpParam;
	public int m_iKnowledgePointGrowUpParam;
	
	public HeroAttTemplate(params object[] initobjs)
	{
		this.Init(initobjs);
	}
	
	/// <summary>
	/// All fields are ints or an immutable string, so later changes to either object do not affect
	/// the other.
	/// </summary>
	public HeroAttTemplate(HeroAttTemplate template)
	{
		this.m_iID = template.m_iID;
		this.m_strHeroName = template.m_strHeroName;
		
		this.m_iStartHealthPoint = template.m_iStartHealthPoint;
		this.m_iStartManaPoint = template.m_iStartManaPoint;
		this.m_iStartKnowledgePoint = template.m_iStartKnowledgePoint;
		
		this.m_iHealthPointGrowUpParam = template.m_iHealthPointGrowUpParam;
		this.m_iManaPointGrowUpParam = template.m_iManaPointGrowUpParam;
		this.m_iKnowledgePointGrowUpParam = template.m_iKnowledgePointGrowUpParam;
	}
	
	/// <summary>
	/// Init overwrites every field, so calling it again reloads an existing instance from a new
	/// row.
	/// </summary>
	public void Init(params object[] initobjs)
	{
		int num = 0;
		this.m_iID = (int)initobjs[num++];
		this.m_strHeroName = (string)initobjs[num++];
		
		this.m_iStartHealthPoint = (int)initobjs[num++];
		this.m_iStartManaPoint = (int)initobjs[num++];
		this.m_iStartKnowledgePoint = (int)initobjs[num++];
		
		this.m_iHealthPointGrowUpParam = (int)initobjs[num++];
		this.m_iManaPointGrowUpParam = (int)initobjs[num++];
		this.m_iKnowledgePointGrowUpParam = (int)initobjs[num++];
	}
}
