/*
 * Reads a three-entry row of id, show name and position. The position entry must already be a
 * boxed Vector3, not separate numbers.
 */
using System;
using UnityEngine;
[System.Serializable]
public class HeroHorseTemplate
{
	public int m_iID = -1;
	public Vector3 m_iPositon;
	public string m_ShowName = string.Empty;

	public HeroHorseTemplate(params object[] initobjs)
	{
		this.Init(initobjs);
	}

	public HeroHorseTemplate(HeroHorseTemplate template)
	{
		this.m_iID = template.m_iID;
		this.m_ShowName = template.m_ShowName;
		// Vector3 is a struct, so the copy gets its own position value.
		this.m_iPositon = template.m_iPositon;
	}
	
	public void Init(params object[] initobjs)
	{
		int num = 0;
		this.m_iID = (int)initobjs[num++];
		this.m_ShowName = (string)initobjs[num++];
		this.m_iPositon = (Vector3)initobjs[num++];
	}
}
