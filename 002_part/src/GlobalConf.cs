/*
 * Client-side settings kept in code rather than loaded from config: sound and fog values, plus
 * lookups that map item quality, equipment property and equipment limit to colors or text IDs,
 * each returning a default for an out-of-range value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 客户端全局设置 (GameConf.GlobalInstance)：品质颜色、音效距离与数量上限、战争迷雾、网关地址、UI 资源包映射。
/// </summary>
public class GlobalConf
{
	public bool WarFogOpen = true;
	public bool UsingTeamColor = false;
	public float SoundMinDis = 5f;
	public float SoundMaxDis = 40f;
	public int MaxPlaySoundCount = 16;
	public int MaxPlayOneSoundCount = 3;
	public string GatewayIP = "127.0.0.1";
	public int GatewayPort = 18101;
	public string UIPackageName = "uiOne";

	//按 ItemQuality 下标的 NGUI 颜色(rrggbb)
	public string[] m_QualityColors = {"ffffff", "ffffff", "2ce62c", "2c9ce6", "c82ce6", "ff8c00", "ff2c2c", "ffd700"};

	public float SqrSoundMaxDis
	{
		// Squared form of the maximum distance, 1600 with the default 40.
		get { return SoundMaxDis * SoundMaxDis; }
	}

	public string GetColorString(ItemQuality quality)
	{
		int index = (int)quality;
		if (index < 0 || index >= m_QualityColors.Length)
		{
			// Qualities outside the table fall back to the first color.
			index = 0;
		}
		return m_QualityColors[index];
	}

	//按 EQUIP_PROPERTY 下标的属性名称文本 ID：攻击、防御、生命、命中、闪避、暴击
	public int[] m_EquipPropTextIds = {0, 10000307, 10000308, 10000737, 10000312, 10000311, 10000310};

	public int GetEquipPropTextId(EQUIP_PROPERTY property)
	{
		int index = (int)property;
		if (index < 0 || index >= m_EquipPropTextIds.Length)
		{
			return 0;
		}
		return m_EquipPropTextIds[index];
	}

	//装备限制：1..3 为攻击类型，4..6 为防御类型
	public int GetEquipLimitTextId(EQUIP_LIMIT limit)
	{
		int index = (int)limit;
		if (index >= (int)EQUIP_LIMIT.LIMIT_MELEE && index <= (int)EQUIP_LIMIT.LIMIT_REMOTE)
		{
			return GlobalDef.TempAttackTypeNames[index];
		}
		if (index >= (int)EQUIP_LIMIT.LIMIT_CLOTH && index <= (int)EQUIP_LIMIT.LIMIT_PLATE)
		{
			// Defence limits shift down by 3, so limit 5 reads element 2.
			return GlobalDef.TempDefenceTypeNames[index - 3];
		}
		return 0;
	}

	//界面资源都在同一个 UI 包里
	public string SearchUIMappedAsstesByName(string name)
	{
		// The name is ignored; every asset maps to the one UI package.
		return UIPackageName;
	}
}
