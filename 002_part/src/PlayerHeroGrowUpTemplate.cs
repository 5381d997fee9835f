/*
 * Holds one hero level's exp, hp, soul and soul growth from a five-entry row. Its static helper
 * computes progress toward the next level using GameConf's template for the current level.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PlayerHeroGrowUpTemplate
{
	public int m_iLevel;
	public int m_iExp;

	public int m_iHp;
	
	public int m_iSoul;
	
	public int m_soul_grow;
	
	public PlayerHeroGrowUpTemplate(params object[] initobjs)
	{
		this.Init(initobjs);
	}
	
	public PlayerHeroGrowUpTemplate(PlayerHeroGrowUpTemplate template)
	{
		this.m_iLevel = template.m_iLevel;
		this.m_iExp = template.m_iExp;
		this.m_iHp = template.m_iHp;
		this.m_iSoul = template.m_iSoul;
		this.m_soul_grow = template.m_soul_grow;
	}
	
	public void Init(params object[] initobjs)
	{
		int num = 0;
		this.m_iLevel = (int)initobjs[num++];
		this.m_iExp = (int)initobjs[num++];
		this.m_iHp = (int)initobjs[num++];
		this.m_iSoul = (int)initobjs[num++];
		this.m_soul_grow = (int)initobjs[num++];
	}

	/// <summary>
	/// Divides exp by the current level's m_iExp and caps the result at 1; for example, 150 against
	/// 200 gives 0.75. A missing level template gives 1. A zero m_iExp gives 1 for positive exp but
	/// NaN for an exp of 0.
	/// </summary>
	public static float HeroGrowUpGetPercentOfNextLevel(int iHeroID, int curLevel, int exp)
	{
		PlayerHeroGrowUpTemplate t0 = GameConf.Instance.GetHeroGrowUpTemplateByLevel(curLevel);
		if (t0 != null)
		{
			float i = (float)exp / (float)t0.m_iExp;
			if (i > 1.0f)
				i = 1.0f;
			return i;
		}
		return 1.0f;
	}
}
