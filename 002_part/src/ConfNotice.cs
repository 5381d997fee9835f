/*
 * Notice row filled from four positional ints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 公告触发表的一行：事件类型与其关联 ID、数值，及公告的文字 ID。
/// </summary>
[System.Serializable]
public class ConfNotice
{
	public PNet.NoticeType noticeType;
	public int relativeID;
	public int relativeValue;
	public int textID;

	public ConfNotice(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		// The type arrives as a boxed int; a number that matches no enum name is kept as it is.
		noticeType = (PNet.NoticeType)(int)initobjs[num++];
		relativeID = (int)initobjs[num++];
		relativeValue = (int)initobjs[num++];
		textID = (int)initobjs[num++];
	}
}
