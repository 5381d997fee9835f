/*
 * Holds one science table row; Init unboxes the first cell into science_id, so that cell must be a
 * boxed int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 科技表的一行。
/// </summary>
[System.Serializable]
public class ScienceBaseInfoTemplate
{
	public int science_id;

	public ScienceBaseInfoTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		science_id = (int)initobjs[num++];
	}
}
