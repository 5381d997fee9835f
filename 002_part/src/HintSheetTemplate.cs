/*
 * One loading-hint row holding a single content text ID, read from the first element of a
 * positional array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 加载提示表的一行。
/// </summary>
[System.Serializable]
public class HintSheetTemplate
{
	public int m_content_ID;

	public HintSheetTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		m_content_ID = (int)initobjs[num++];
	}
}
