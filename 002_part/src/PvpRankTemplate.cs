/*
 * Reads one rank row from a flat object array in column order through the running index num. Every
 * cell except the icon must be a boxed int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PVP 荣誉段位表的一行 (按 honor 升序)。
/// </summary>
[System.Serializable]
public class PvpRankTemplate
{
	public int rank;
	public int honor;
	public int title_id;
	public string str_icon_rank = string.Empty;
	public int fans_num_toplimit;
	public int focus_num_toplimit;

	public PvpRankTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		rank = (int)initobjs[num++];
		honor = (int)initobjs[num++];
		title_id = (int)initobjs[num++];
		// The icon cell must be a string or null; a null cell replaces the empty default with
		// null.
		str_icon_rank = (string)initobjs[num++];
		fans_num_toplimit = (int)initobjs[num++];
		focus_num_toplimit = (int)initobjs[num++];
	}
}
