/*
 * Reads a 13-entry grow-up row. It turns three Chinese labels into enums by their index in a name
 * table: the system type, the skill type, and a value definition looked up in
 * JnBuffTemplate.JnBuffDingyiTypeNames.
 */
using System;
using UnityEngine;

[System.Serializable]
public class InGameGrowUpTemplate
{
	public int m_iID;
	public string m_Name = string.Empty;
	public int m_iLevel;
	public static readonly string[] eIGGSystemTypeNames = 
		new string[] {"小兵","魔法", "召唤", "收入", "天赋", string.Empty};
	public eIGGSystemType m_eSystem = eIGGSystemType.eIGGST_NotValid;
	public string m_Description = string.Empty;
	public int m_iNeedLevel;
	public int m_iNeedID;
	public int m_iInsteadID;

	public static readonly string[] eIGGJiNengTypeNames = 
		new string[] {"小兵强化","减技能冷却", "减召唤冷却", "增加收入",string.Empty};

	public eIGGJiNengType m_eJnType = eIGGJiNengType.eIGGJT_NotValid;
	public ParamDataType m_eValueDingyi; //值定义
	public int m_iValue;
	public int m_iMaxValue;
	public string m_PicRes = string.Empty;

	public InGameGrowUpTemplate(params object[] initobjs)
	{
		this.Init(initobjs);
	}
	
	public void Init(params object[] initobjs)
	{
		int num = 0;
		this.m_iID = (int)initobjs[num++];
		this.m_Name = (string)initobjs[num++];
		
		this.m_iLevel = (int)initobjs[num++];
		
		string sSystem = (string)initobjs[num++];
		// The loop has no break, so the last matching index wins. The trailing empty string maps
		// an empty label to index 5, and an unmatched label keeps eIGGST_NotValid.
		for(int i = 0; i < InGameGrowUpTemplate.eIGGSystemTypeNames.Length; ++i)
		{
			string sTypeName = InGameGrowUpTemplate.eIGGSystemTypeNames[i];
			if (sTypeName == sSystem)
				m_eSystem = (eIGGSystemType)i;
		}
		m_Description = (string)initobjs[num++];

		m_iNeedLevel = (int)initobjs[num++];
		m_iNeedID = (int)initobjs[num++];

		m_iInsteadID = (int)initobjs[num++];

		string jntype = (string)initobjs[num++];
		// This works the same way as the system lookup: an empty label gives index 4, and an
		// unmatched label keeps eIGGJT_NotValid.
		for(int i = 0; i < eIGGJiNengTypeNames.Length; ++i)
		{
			string sTypeName = InGameGrowUpTemplate.eIGGJiNengTypeNames[i];
			if (sTypeName == jntype)
				m_eJnType = (eIGGJiNengType)i;
		}
		string youxiaoxing = (string)initobjs[num++];
		// m_eValueDingyi has no preset, so an unmatched label leaves it at the enum's zero value.
		for (int i = 0; i < JnBuffTemplate.JnBuffDingyiTypeNames.Length; i++)
		{
			string str = JnBuffTemplate.JnBuffDingyiTypeNames[i];
			if (str == youxiaoxing)
			{
				this.m_eValueDingyi = (ParamDataType)i;
			}
		}
		m_iValue = (int)initobjs[num++];
		m_iMaxValue = (int)initobjs[num++];
		m_PicRes = (string)initobjs[num++];
	}
}
