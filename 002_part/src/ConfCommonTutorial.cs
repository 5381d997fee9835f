/*
 * Serializable gesture row filled from six positional values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 通用引导表的一行：点击或拖动手势的起止位置、时长与次数。
/// </summary>
[System.Serializable]
public class ConfCommonTutorial
{
	public int ID;
	public eEventFunction eEventType;
	public Vector2 startPos;
	public Vector2 endPos;
	public float fPlayTime;
	public int nPlayCount;

	public ConfCommonTutorial(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		ID = (int)initobjs[num++];
		eEventType = (eEventFunction)(int)initobjs[num++];
		// Positions must arrive as boxed Vector2 values.
		startPos = (Vector2)initobjs[num++];
		endPos = (Vector2)initobjs[num++];
		// Convert.ToSingle accepts any numeric box, such as a double or an int, while the other
		// fields need exact boxed types.
		fPlayTime = Convert.ToSingle(initobjs[num++]);
		nPlayCount = (int)initobjs[num++];
	}
}
