/*
 * Quest row that Init fills from a positional object array: eleven ints, then an array of
 * completion rows and an array of reward rows. Each nested row is itself an object array of three
 * ints. This parsing leaves every SerialIds list empty; ConfQuestTemplate.Init fills them later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 任务表的一行：前置任务、解锁条件、完成条件与奖励。
/// </summary>
[System.Serializable]
public class ConfQuest
{
	/// <summary>
	/// 一个完成条件：类型、对象 ID、数值。SerialIds 是可计入的同系列士兵 (由 ConfQuestTemplate.Init 填充)。
	/// </summary>
	[System.Serializable]
	public class QuestComplete
	{
		public int m_eCompleteType;
		public int m_iCompleteID;
		public int m_iCompleteValue;
		public List<int> SerialIds = new List<int>();

		/// <summary>
		/// No parameterless constructor is declared, so each condition comes from a three-value
		/// row.
		/// </summary>
		public QuestComplete(params object[] initobjs)
		{
			int num = 0;
			m_eCompleteType = (int)initobjs[num++];
			m_iCompleteID = (int)initobjs[num++];
			m_iCompleteValue = (int)initobjs[num++];
		}
	}

	[System.Serializable]
	public class RewardComplete
	{
		public int m_eRewardType;
		public int m_iRewardID;
		public int m_iRewardValue;

		public RewardComplete()
		{
		}

		public RewardComplete(params object[] initobjs)
		{
			int num = 0;
			m_eRewardType = (int)initobjs[num++];
			m_iRewardID = (int)initobjs[num++];
			m_iRewardValue = (int)initobjs[num++];
		}
	}
	public int m_iQuestID;
	public int m_eQuestType;
	public int m_iPreQuestID;
	public int m_eUnLockCondition;
	public int m_iUnlockConditionValue;
	public int m_strQuestName;
	public int m_strQuestRequire;
	public int m_jumpType;
	public int m_jumpValue_0;
	public int m_jumpValue_1;
	public int m_jumpValue_2;
	public List<QuestComplete> m_listCompleteQuest = new List<QuestComplete>();
	public List<RewardComplete> m_listRewardComplete = new List<RewardComplete>();

	/// <summary>
	/// Keeps the default empty condition and reward lists.
	/// </summary>
	public ConfQuest()
	{
	}

	public ConfQuest(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		m_iQuestID = (int)initobjs[num++];
		m_eQuestType = (int)initobjs[num++];
		m_iPreQuestID = (int)initobjs[num++];
		m_eUnLockCondition = (int)initobjs[num++];
		m_iUnlockConditionValue = (int)initobjs[num++];
		m_strQuestName = (int)initobjs[num++];
		m_strQuestRequire = (int)initobjs[num++];
		m_jumpType = (int)initobjs[num++];
		m_jumpValue_0 = (int)initobjs[num++];
		m_jumpValue_1 = (int)initobjs[num++];
		m_jumpValue_2 = (int)initobjs[num++];
		// Example: a nested value of [[1, 1001, 5]] gives one condition with type 1, ID 1001 and
		// value 5.
		object[] m_listCompleteQuestRows = (object[])initobjs[num++];
		// Both lists are replaced rather than appended to, so calling Init again drops the earlier
		// rows.
		m_listCompleteQuest = new List<QuestComplete>();
		for (int i = 0; i < m_listCompleteQuestRows.Length; i++)
		{
			m_listCompleteQuest.Add(new QuestComplete((object[])m_listCompleteQuestRows[i]));
		}
		// An empty nested array yields an empty list; a null one throws when its Length is read.
		object[] m_listRewardCompleteRows = (object[])initobjs[num++];
		m_listRewardComplete = new List<RewardComplete>();
		for (int i = 0; i < m_listRewardCompleteRows.Length; i++)
		{
			m_listRewardComplete.Add(new RewardComplete((object[])m_listRewardCompleteRows[i]));
		}
	}
}
