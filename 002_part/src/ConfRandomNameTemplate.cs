/*
 * Builds a name by joining one random entry from each of two lists; InitNames must run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 随机玩家名：姓与名两张表各取一项拼成。
/// </summary>
[System.Serializable]
public class ConfRandomNameTemplate
{
	public string[] m_FirstNames = new string[0];
	public string[] m_SecondNames = new string[0];
	/// <summary>
	/// Not saved, so it reads false after load until InitNames runs.
	/// </summary>
	[NonSerialized]
	public bool m_isInit = false;

	/// <summary>
	/// Unity does not serialize these private lists, so they are empty after load and GetRandomName
	/// returns an empty string.
	/// </summary>
	private List<string> m_firstList = new List<string>();
	private List<string> m_secondList = new List<string>();

	//去掉空项
	public void InitNames()
	{
		// Fresh lists keep a second call from doubling the entries.
		m_firstList = new List<string>();
		m_secondList = new List<string>();
		foreach (string name in m_FirstNames)
		{
			if (!string.IsNullOrEmpty(name))
			{
				m_firstList.Add(name);
			}
		}
		foreach (string name in m_SecondNames)
		{
			if (!string.IsNullOrEmpty(name))
			{
				m_secondList.Add(name);
			}
		}
		m_isInit = true;
	}

	public string GetRandomName()
	{
		// Random.Range with ints excludes the upper bound, so the index is always valid; an empty
		// list adds an empty string.
		string first = m_firstList.Count > 0 ? m_firstList[UnityEngine.Random.Range(0, m_firstList.Count)] : string.Empty;
		string second = m_secondList.Count > 0 ? m_secondList[UnityEngine.Random.Range(0, m_secondList.Count)] : string.Empty;
		return first + second;
	}
}
