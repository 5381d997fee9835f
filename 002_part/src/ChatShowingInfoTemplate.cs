/*
 * Builds one chat display rule from a table row: cell 0 is the id, and cell 1 is a comma-separated
 * list of channel numbers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 聊天显示规则：显示框 (eChatFrame) 及其接收的频道。
/// </summary>
[System.Serializable]
public class ChatShowingInfoTemplate
{
	public int id;
	public int[] channels = new int[0];

	public ChatShowingInfoTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		// Cell 0 must be a boxed int and cell 1 a string, or these casts throw.
		id = (int)initobjs[num++];
		channels = ParseInts((string)initobjs[num++]);
	}

	//单元格里的整数列表以逗号分隔，空串为空列表
	private static int[] ParseInts(string cell)
	{
		if (string.IsNullOrEmpty(cell))
		{
			return new int[0];
		}
		return Array.ConvertAll(cell.Split(','), int.Parse);
	}
}
