/*
 * Tutorial step row filled from nine positional values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 新手引导步骤表的一行。
/// </summary>
[System.Serializable]
public class ConfNewTutorialGuide
{
	public int guide_id;
	public int sub_id;
	public int type;
	public int is_key;
	public int start_delay;
	public int end_type;
	public int force_guide_id;
	public string target_param1 = string.Empty;
	public string target_param2 = string.Empty;

	public ConfNewTutorialGuide(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		// Seven ints come first, each unboxed exactly so that another numeric box throws
		// InvalidCastException, then the two target strings; an array with fewer than nine values
		// throws IndexOutOfRangeException.
		int num = 0;
		guide_id = (int)initobjs[num++];
		sub_id = (int)initobjs[num++];
		type = (int)initobjs[num++];
		is_key = (int)initobjs[num++];
		start_delay = (int)initobjs[num++];
		end_type = (int)initobjs[num++];
		force_guide_id = (int)initobjs[num++];
		target_param1 = (string)initobjs[num++];
		target_param2 = (string)initobjs[num++];
	}
}
