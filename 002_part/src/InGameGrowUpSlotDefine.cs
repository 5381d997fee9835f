/*
 * Keeps an ordered chain of grow-up item ids taken from the start of the row and walks it.
 * GetStartItemID gives the first id, and GetNextItemID gives the one after a given id; 0 means
 * none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InGameGrowUpSlotDefine
{
	public List<int> m_GrowUpItemList = new List<int>();

	// oderby 士气buff的花费次数
	public static readonly int[] m_InGameGrowUpiMorale = new int[6] {0, 200, 350, 550, 800, 1000};
	
	public InGameGrowUpSlotDefine(params object[] initobjs)
	{
		// Collection stops at the first entry that is not an int or is at most 0. For example, {5,
		// 7, 0, 9} keeps only 5 and 7.
		foreach (object obj in initobjs)
		{
			if (obj is System.Int32)
			{
				int id = (int)obj;
				if (id > 0)
				{
					m_GrowUpItemList.Add(id);
				}
				else
					break;
			}
			else
				break;
		}
	}

	public int GetStartItemID()
	{
		if (m_GrowUpItemList.Count > 0)
			return m_GrowUpItemList[0];
		return 0;
	}

	/// <summary>
	/// An id of 0 restarts at the first entry. The last id, or an id not in the list, returns 0.
	/// </summary>
	public int GetNextItemID(int iCurItemID)
	{
		if (iCurItemID == 0)
		{
			if (m_GrowUpItemList.Count > 0)
				return m_GrowUpItemList[0];
		}

		for (int i = 0; i < m_GrowUpItemList.Count; i++)
		{
			if (m_GrowUpItemList[i] == iCurItemID)
			{
				if (i < (m_GrowUpItemList.Count - 1))
				{
					return m_GrowUpItemList[i + 1];
				}
			}

		}
		return 0;
	}
}
