/*
 * Row of the main map table, filled by Init from five boxed ints in column order. A wrong type or
 * a short array throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 大地图表的一行：地图名称与解锁条件 (等级、任务或剧情)。
/// </summary>
[System.Serializable]
public class MainMapTemplate
{
	/// <summary>
	/// Named values to compare with nUnlockType.
	/// </summary>
	public const int Unlock_Type_Level = 1;
	public const int Unlock_Type_Task = 2;
	public const int Unlock_Type_Story = 3;
	public int nLandID;
	public int iLevelName_ID;
	public int nUnlockType;
	public int nUnlockValue;
	public int nLockedTextID;

	/// <summary>
	/// Leaves every field 0 for rows made without table data.
	/// </summary>
	public MainMapTemplate()
	{
	}

	public MainMapTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		nLandID = (int)initobjs[num++];
		iLevelName_ID = (int)initobjs[num++];
		nUnlockType = (int)initobjs[num++];
		nUnlockValue = (int)initobjs[num++];
		nLockedTextID = (int)initobjs[num++];
	}
}
