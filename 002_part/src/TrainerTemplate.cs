/*
 * Holds one trainer row; Init reads four cells in order: ID, getType and quality as boxed ints,
 * then the head icon name as a string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 训练师表的一行 (按 ID 升序)。
/// </summary>
[System.Serializable]
public class TrainerTemplate
{
	public int ID;
	public int getType;
	public int quality;
	public string str_head_icon = string.Empty;

	public TrainerTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		ID = (int)initobjs[num++];
		getType = (int)initobjs[num++];
		quality = (int)initobjs[num++];
		str_head_icon = (string)initobjs[num++];
	}
}
