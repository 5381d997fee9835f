/*
 * Holds the buff table and the chat display rules in one asset. The buff lookup returns the first
 * row with a matching ID, or null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 第四份配置 (gameconfig 包的 gameconf4)：技能 buff 表、聊天显示规则。
/// </summary>
public class Conf4 : ScriptableObject
{
	public ConfBuffTemplate m_ConfBuffTemplate = new ConfBuffTemplate();
	public ChatShowingInfoTemplate[] m_ChatShowingInfoTemplates = new ChatShowingInfoTemplate[0];

	public JnBuffTemplate GetJnBuffTemplateByID(int id)
	{
		foreach (JnBuffTemplate temp in m_ConfBuffTemplate.m_JnBuffTemplates)
		{
			if (temp.ID == id)
			{
				return temp;
			}
		}
		return null;
	}

	//接收该频道消息的所有显示规则
	public List<ChatShowingInfoTemplate> findShowingInfoContainChannel(int channel)
	{
		// A new list each call, empty when no rule lists the channel; a rule is added once even if
		// it lists the channel twice.
		List<ChatShowingInfoTemplate> result = new List<ChatShowingInfoTemplate>();
		foreach (ChatShowingInfoTemplate temp in m_ChatShowingInfoTemplates)
		{
			if (Array.IndexOf(temp.channels, channel) >= 0)
			{
				result.Add(temp);
			}
		}
		return result;
	}
}
