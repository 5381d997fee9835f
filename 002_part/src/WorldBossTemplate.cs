/*
 * Fills one world-boss row from a flat object array: the constructor passes it to Init, which
 * reads six scalar fields, then one id per soldier slot, then three factors, in that fixed order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 世界 BOSS 表的一行。
/// </summary>
[System.Serializable]
public class WorldBossTemplate
{
	public int ID;
	public int MapID;
	public int NpcNameID;
	public string NpcHeadIcon = string.Empty;
	public int NpcLevel;
	public int AttackFactor;
	public Soldiers_Info Boss_Info = new Soldiers_Info();

	public WorldBossTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		// Each cast needs that exact boxed type, and a short array throws
		// IndexOutOfRangeException.
		ID = (int)initobjs[num++];
		MapID = (int)initobjs[num++];
		NpcNameID = (int)initobjs[num++];
		NpcHeadIcon = (string)initobjs[num++];
		NpcLevel = (int)initobjs[num++];
		AttackFactor = (int)initobjs[num++];
		//五个 NPC ID 之后是攻击、防御、生命系数
		for (int i = 0; i < Soldiers_Info.MAX_SOLDIER_COUNT; i++)
		{
			Boss_Info.NpcIds[i] = (int)initobjs[num++];
		}
		Boss_Info.GongjiXishu = (int)initobjs[num++];
		Boss_Info.FangyuXishu = (int)initobjs[num++];
		Boss_Info.HPXishu = (int)initobjs[num++];
	}
}
