/*
 * Describes a hero action read from a 14-entry row. The row holds ids, a name, an event type
 * chosen by matching a Chinese label, speech text, two execution conditions of four entries each,
 * and a show id. The copy constructor copies the same fields across one by one.
 */
using System;
using UnityEngine;
[System.Serializable]
public class HeroActionTemplate
{
	public int m_iActionID;
	public int m_iID = -1;
	public eHeroEventType m_eventType = eHeroEventType.eHET_Unknown;
	public string m_strActionName = string.Empty;
	public string m_strSpeakingContent = "Hello!";
	public CeLueExecuteConditionItem[] m_conditions = new CeLueExecuteConditionItem[2];
	public static string[] HeroEventTypeNames =
		new string[]{"受击事件","生产事件","施法事件",
		"结局事件","索敌事件"};
	public int m_iShowID = -1;

	public HeroActionTemplate(params object[] initobjs)
	{
		this.Init(initobjs);
	}
	
	public HeroActionTemplate(HeroActionTemplate template)
	{
		this.m_iActionID = template.m_iActionID;
		this.m_iID = template.m_iID;
		this.m_strActionName = template.m_strActionName;
		this.m_eventType = template.m_eventType;
		this.m_strSpeakingContent = template.m_strSpeakingContent;
		this.m_conditions[0] = template.m_conditions[0];
		this.m_conditions[1] = template.m_conditions[1];
		this.m_iShowID = template.m_iShowID;
	}
	
	public void Init(params object[] initobjs)
	{
		int num = 0;
		this.m_iActionID = (int)initobjs[num++];
		this.m_iID = (int)initobjs[num++];
		this.m_strActionName = (string)initobjs[num++];
		
		string type =  ((string)initobjs[num++]);
		// The matched label's index becomes the enum value, so the order of HeroEventTypeNames
		// must match eHeroEventType. An unmatched label keeps eHET_Unknown.
		for (int i = 0; i < HeroEventTypeNames.Length; i++)
		{
			if (type == HeroEventTypeNames[i])
			{
				this.m_eventType = (eHeroEventType)i;
				break;
			}
		}
		
		this.m_strSpeakingContent = (string)initobjs[num++];
		// Array-initializer elements are evaluated left to right, so each condition takes the next
		// four row entries in order. The first condition takes the entries after the speech text,
		// and the second takes the four after those.
		this.m_conditions[0] = 
			new CeLueExecuteConditionItem(new object[]{initobjs[num++],initobjs[num++],
			initobjs[num++],	initobjs[num++]});
		this.m_conditions[1] = 
			new CeLueExecuteConditionItem(new object[]{initobjs[num++],initobjs[num++],
			initobjs[num++],	initobjs[num++]});
		
		this.m_iShowID = (int)initobjs[num++];
	}
}
