/*
 * Static access point to the game configuration. The four Conf objects start as empty instances
 * until SetEditorConf replaces them, so anything read before that call comes from empty tables.
 * Beside them sit client-side rules: equipment suitability checked against the soldier tables,
 * identity rules between skill and soldier levels, and the base path inside the app package.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏配置的静态入口：StartScreen 从 gameconfig 包载入的四份配置 (Conf, Conf2, Conf3, Conf4)，
/// 以及不随包下发的全局设置 (GlobalInstance) 和几张写死的小表。
/// </summary>
public class GameConf
{
	//配置包载入前是空表 (界面先用到的文本为空)，载入后由 SetEditorConf 换成包里的配置
	public static Conf Instance = ScriptableObject.CreateInstance<Conf>();
	public static Conf2 Conf2Instance = ScriptableObject.CreateInstance<Conf2>();
	public static Conf3 Conf3Instance = ScriptableObject.CreateInstance<Conf3>();
	public static Conf4 Conf4Instance = ScriptableObject.CreateInstance<Conf4>();
	public static GlobalConf GlobalInstance = new GlobalConf();

	//按大地图(LandIndex 1..17)分组的关卡，由 Conf.refrashNewAILevel 填充
	public static List<NewAILevelTemplate>[] m_listNewAiLevel = new List<NewAILevelTemplate>[17];
	//PVP 连胜奖励的四档胜场数，由 PVP 配置表改写
	public static int[] ContionousWinRewad = new int[]{3, 5, 10, 20};
	//三个战术卡槽各自的解锁等级
	public static int[] Magic_Unlock_Level = new int[]{1, 10, 20};
	public static float m_fOutLineWidth = 0.002f;
	//兵种相克是否生效
	public static bool IsXiangke = true;

	/// <summary>
	/// Replaces all four references together; earlier instances are not merged in.
	/// </summary>
	public static void SetEditorConf(Conf conf, Conf2 conf2, Conf3 conf3, Conf4 conf4)
	{
		Instance = conf;
		Conf2Instance = conf2;
		Conf3Instance = conf3;
		Conf4Instance = conf4;
	}

	//士兵技能等级不能超过士兵等级
	public static int GetValidSkillLvBySoldierLv(int soldier_level)
	{
		return soldier_level;
	}

	/// <summary>
	/// The inverse of the rule above: a skill of level 4 needs a soldier of level 4.
	/// </summary>
	public static int GetRequiredSoldierLvBySkillLv(int skill_level)
	{
		return skill_level;
	}

	public static string GetSkillIcon(int iIconID)
	{
		// Builds the sprite name from the icon ID, e.g. 12 gives skill_12.
		return "skill_" + iIconID;
	}

	/// <summary>
	/// 装备品质不能高于士兵品质，限制类型要与士兵的攻击类型(1..3)或防御类型(4..6)相符。
	/// </summary>
	public static bool IsEquipSuit(int equipClassID, int soldier_id, out EquipItemError error)
	{
		// Stays EE_Unknown when either template is missing.
		error = EquipItemError.EE_Unknown;
		EquipTemplate equip = Instance.GetEquipTemplateByEquipClassID(equipClassID);
		SoldierBaseAttributeTemplate soldier = Instance.GetSoldierBaseAttributeTemplateByID(soldier_id);
		if (equip == null || soldier == null)
		{
			return false;
		}
		// Quality is checked first, so equipment failing both quality and type reports EE_Quality.
		if ((int)equip.equipQuality > (int)soldier.star_rank)
		{
			error = EquipItemError.EE_Quality;
			return false;
		}
		int limit = (int)equip.equipLimit;
		if (limit >= (int)EQUIP_LIMIT.LIMIT_MELEE && limit <= (int)EQUIP_LIMIT.LIMIT_REMOTE && limit != (int)soldier.attack_type)
		{
			error = EquipItemError.EE_AttackType;
			return false;
		}
		// Defence limits are offset by 3 from defence types, so limit 5 needs defense_type 2.
		if (limit >= (int)EQUIP_LIMIT.LIMIT_CLOTH && limit - 3 != (int)soldier.defense_type)
		{
			error = EquipItemError.EE_DefenceType;
			return false;
		}
		return true;
	}

	/// <summary>
	/// 资源下载的根地址：安装包内的 assets 目录。
	/// </summary>
	public class ConfCDN
	{
		public static string GetURLBase()
		{
			// A jar URL that reads the assets folder inside the application archive at
			// Application.dataPath.
			return "jar:file://" + Application.dataPath + "!/assets/";
		}
	}
}
