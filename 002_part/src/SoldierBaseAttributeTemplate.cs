/*
 * Holds one row of the soldier base attribute table. The constructor hands the row's cells to
 * Init, which walks them with one running index, so each field is bound to a fixed cell position:
 * ID is cell 0 and HitedAnimId is cell 36. Enum fields are stored in the table as ints and
 * converted after unboxing, and the three strings come from cells 18, 19 and 34.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 士兵基础属性表的一行，按 ID 升序。
/// </summary>
[System.Serializable]
public class SoldierBaseAttributeTemplate
{
	public int ID;
	public int soldier_name_ID;
	public int soldierDetailID;
	public ItemQuality star_rank;
	public int star_count;
	public int star_max;
	public int MaxLevel;
	public int NextSoldierId;
	public int soldier_race;
	public AttackType attack_type;
	public SoldierDefenseType defense_type;
	public TotemType ElemetType;
	public SoldierCardType IsExpCard;
	public int CanBeEat;
	public int IsIllustrationShow;
	public SoldierGotType got_type;
	public int honor_unlock_value;
	public int id_3d_model;
	public string id_head_icon = string.Empty;
	public string SoldierHeadIcon = string.Empty;
	public int id_speed_value;
	public int general_strategy_id;
	public int skill_id_1;
	public int skill_id_2;
	public int attack_speed;
	public int move_speed;
	public int rate_hit;
	public int rate_avoid;
	public int rate_boom;
	public int min_range_enemy;
	public int max_range_enemy;
	public int width_body;
	public int money_create_soldier;
	public int cool_down_time_create_soldier;
	public string CreateSoldierSound = string.Empty;
	public int AttackAnimId;
	public int HitedAnimId;

	public SoldierBaseAttributeTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	/// <summary>
	/// Init can also be called on an existing row to overwrite every field from a new cell array;
	/// it needs at least 37 cells, throws IndexOutOfRangeException on fewer, and ignores any extra
	/// ones.
	/// </summary>
	public void Init(params object[] initobjs)
	{
		int num = 0;
		ID = (int)initobjs[num++];
		soldier_name_ID = (int)initobjs[num++];
		soldierDetailID = (int)initobjs[num++];
		// The (int) unboxes first, so the cell must hold a boxed int, not a long or a string, or
		// InvalidCastException is thrown; the enum cast never checks that the number is a defined
		// member, so an unknown table value is kept as it is.
		star_rank = (ItemQuality)(int)initobjs[num++];
		star_count = (int)initobjs[num++];
		star_max = (int)initobjs[num++];
		MaxLevel = (int)initobjs[num++];
		NextSoldierId = (int)initobjs[num++];
		soldier_race = (int)initobjs[num++];
		attack_type = (AttackType)(int)initobjs[num++];
		defense_type = (SoldierDefenseType)(int)initobjs[num++];
		ElemetType = (TotemType)(int)initobjs[num++];
		IsExpCard = (SoldierCardType)(int)initobjs[num++];
		CanBeEat = (int)initobjs[num++];
		IsIllustrationShow = (int)initobjs[num++];
		got_type = (SoldierGotType)(int)initobjs[num++];
		honor_unlock_value = (int)initobjs[num++];
		id_3d_model = (int)initobjs[num++];
		// A null string cell is stored as null and replaces the empty default, so readers of the
		// icon names cannot rely on them being non-null.
		id_head_icon = (string)initobjs[num++];
		SoldierHeadIcon = (string)initobjs[num++];
		id_speed_value = (int)initobjs[num++];
		general_strategy_id = (int)initobjs[num++];
		skill_id_1 = (int)initobjs[num++];
		skill_id_2 = (int)initobjs[num++];
		attack_speed = (int)initobjs[num++];
		move_speed = (int)initobjs[num++];
		rate_hit = (int)initobjs[num++];
		rate_avoid = (int)initobjs[num++];
		rate_boom = (int)initobjs[num++];
		min_range_enemy = (int)initobjs[num++];
		max_range_enemy = (int)initobjs[num++];
		width_body = (int)initobjs[num++];
		money_create_soldier = (int)initobjs[num++];
		cool_down_time_create_soldier = (int)initobjs[num++];
		CreateSoldierSound = (string)initobjs[num++];
		AttackAnimId = (int)initobjs[num++];
		HitedAnimId = (int)initobjs[num++];
	}
}
