/*
 * Row that maps a soldier ID to a doll name and size, filled from three positional values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 士兵 ID 到纸娃娃名称与缩放的对照。
/// </summary>
[System.Serializable]
public class ConfDollDefine
{
	public int ID;
	public string DollName = string.Empty;
	public float DollSize;

	public ConfDollDefine(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		ID = (int)initobjs[num++];
		DollName = (string)initobjs[num++];
		// Convert.ToSingle lets the size arrive as any numeric box.
		DollSize = Convert.ToSingle(initobjs[num++]);
	}
}
