/*
 * Holds one science level-up row; Init unboxes cell 0 as science_id and cell 1 as science_level,
 * so the table's column order must match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 科技升级表的一行。
/// </summary>
[System.Serializable]
public class ScienceLevelupInfoTemplate
{
	public int science_id;
	public int science_level;

	public ScienceLevelupInfoTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		science_id = (int)initobjs[num++];
		science_level = (int)initobjs[num++];
	}
}
