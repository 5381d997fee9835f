/*
 * Reads one qualifying robot row from a flat object array through the running index num. Seven
 * scalar cells come first, then two cells that are each an object[] of sub-rows: soldiers first,
 * then equips. Each sub-row is itself an object[] that the nested class's constructor reads from
 * its own index 0, so the nested reads never shift the outer num.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 排位赛机器人表的一行 (按 playerID 升序)：名次、头像、阵容与装备。
/// </summary>
[System.Serializable]
public class QualifyingNPCTemplate
{
	[System.Serializable]
	public class QualifyingSoldier
	{
		public int soldierID;
		public int sodlierLevel;

		public QualifyingSoldier(params object[] initobjs)
		{
			int num = 0;
			soldierID = (int)initobjs[num++];
			// The cell order in a soldier sub-row is id, then level.
			sodlierLevel = (int)initobjs[num++];
		}
	}

	[System.Serializable]
	public class QualifyingEquip
	{
		public int equipID;

		public QualifyingEquip(params object[] initobjs)
		{
			// An equip sub-row is read only at index 0, so any further cells in it are ignored.
			equipID = (int)initobjs[0];
		}
	}
	public int playerID;
	public int iRanking;
	public int firstName;
	public int secondName;
	public string playerHead = string.Empty;
	public int playerLevel;
	public int playerVIPLevel;
	public QualifyingSoldier[] arrSoldiers = new QualifyingSoldier[0];
	public QualifyingEquip[] arrEquips = new QualifyingEquip[0];

	public QualifyingNPCTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		playerID = (int)initobjs[num++];
		iRanking = (int)initobjs[num++];
		firstName = (int)initobjs[num++];
		secondName = (int)initobjs[num++];
		// The head cell must be a string or null; a null cell leaves null in place of the empty
		// default.
		playerHead = (string)initobjs[num++];
		playerLevel = (int)initobjs[num++];
		playerVIPLevel = (int)initobjs[num++];
		// An empty object[] gives an empty soldier array, while a null cell throws at .Length.
		object[] arrSoldiersRows = (object[])initobjs[num++];
		arrSoldiers = new QualifyingSoldier[arrSoldiersRows.Length];
		for (int i = 0; i < arrSoldiersRows.Length; i++)
		{
			arrSoldiers[i] = new QualifyingSoldier((object[])arrSoldiersRows[i]);
		}
		object[] arrEquipsRows = (object[])initobjs[num++];
		arrEquips = new QualifyingEquip[arrEquipsRows.Length];
		for (int i = 0; i < arrEquipsRows.Length; i++)
		{
			arrEquips[i] = new QualifyingEquip((object[])arrEquipsRows[i]);
		}
	}
}
