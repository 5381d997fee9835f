/*
 * Quest table whose Init links each completion condition to a soldier evolution chain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 任务表。
/// </summary>
[System.Serializable]
public class ConfQuestTemplate
{
	public ConfQuest[] m_ConfQuestTemplate = new ConfQuest[0];

	/// <summary>
	/// 完成条件的对象是士兵时，同系列 (该士兵及其逐级进化) 的士兵都可计入：把它们填进 SerialIds。
	/// </summary>
	public void Init()
	{
		foreach (ConfQuest quest in m_ConfQuestTemplate)
		{
			foreach (ConfQuest.QuestComplete complete in quest.m_listCompleteQuest)
			{
				complete.SerialIds = new List<int>();
				SoldierBaseAttributeTemplate soldier = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(complete.m_iCompleteID);
				// Follows NextSoldierId until a lookup returns null or a soldier repeats, which
				// ends any cycle. For example, 101 to 102 to 103 with no next soldier gives 101,
				// 102, 103. The soldier table in GameConf.Instance must already be loaded.
				while (soldier != null && !complete.SerialIds.Contains(soldier.ID))
				{
					complete.SerialIds.Add(soldier.ID);
					soldier = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(soldier.NextSoldierId);
				}
			}
		}
	}
}
