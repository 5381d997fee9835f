/*
 * Reads one row of the spring table from a flat object array. Each field takes the next cell
 * through the running index num, so the assignment order must follow the column order, and each
 * cell must be a boxed int or the unboxing throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PNet;

/// <summary>
/// 体力泉表的一行 (按 level 升序)。
/// </summary>
[System.Serializable]
public class PowerSpringTemplate
{
	public int level;
	public int player_level_needed;
	public int max_storage;
	public int product_value;
	public PRODUCT_TYPE money_type_levelup;
	public int money_value_levelup;

	public PowerSpringTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		level = (int)initobjs[num++];
		player_level_needed = (int)initobjs[num++];
		max_storage = (int)initobjs[num++];
		product_value = (int)initobjs[num++];
		// The currency is unboxed as int and then cast, and an int with no named PRODUCT_TYPE
		// member still casts without error.
		money_type_levelup = (PRODUCT_TYPE)(int)initobjs[num++];
		money_value_levelup = (int)initobjs[num++];
	}
}
