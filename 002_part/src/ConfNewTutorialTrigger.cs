/*
 * Tutorial trigger row filled from five positional values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 新手引导触发表的一行。
/// </summary>
[System.Serializable]
public class ConfNewTutorialTrigger
{
	public int guide_id;
	public int type;
	public int level;
	public int screen_id;
	public string param = string.Empty;

	public ConfNewTutorialTrigger(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		// Four exact int unboxings, then a string; an array with fewer than five values throws
		// IndexOutOfRangeException.
		int num = 0;
		guide_id = (int)initobjs[num++];
		type = (int)initobjs[num++];
		level = (int)initobjs[num++];
		screen_id = (int)initobjs[num++];
		param = (string)initobjs[num++];
	}
}
