/*
 * Builds a level record from a flat object row read by one running index. The row holds six scalar
 * fields, then three soldier groups. Each group has five NPC ids and three coefficients. The row
 * therefore needs 6 + 3 × 8 = 30 entries, and a shorter row or a wrong boxed type throws during
 * Init.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Soldiers_Info
{
	public const int MAX_SOLDIER_COUNT = 5;
	public int[] NpcIds = new int[MAX_SOLDIER_COUNT] {0,0,0,0,0};
	public int GongjiXishu = 100;
	public int FangyuXishu = 100;
	public int HPXishu = 100;
}

[System.Serializable]
public class FuBenLevelTemplate
{
	public int FuBenID = -1;
	public int FuBenLevelID = -1;
	public int MapID = -1;
	public int NpcNameID = -1;
	public string NpcHeadIcon = String.Empty;
	public int NpcLevel = 1;
	public Soldiers_Info[] Soldiers_Info_Array = new Soldiers_Info[3]
	{new Soldiers_Info(), new Soldiers_Info(), new Soldiers_Info()}; 
	public FuBenLevelTemplate(params object[] initobjs)
	{
		this.Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		this.FuBenID = (int)initobjs[num++];
		this.FuBenLevelID = (int)initobjs[num++];
		this.MapID = (int)initobjs[num++];
		this.NpcNameID = (int)initobjs[num++];
		// NpcLevel comes before NpcHeadIcon in the row, although the fields are declared the other
		// way round.
		this.NpcLevel = (int)initobjs[num++];
		this.NpcHeadIcon = (string)initobjs[num++];

		// Each group is read as its five NpcIds first, then GongjiXishu, FangyuXishu and HPXishu.
		for (int i = 0; i < Soldiers_Info_Array.Length; i++)
		{
			for (int j = 0; j < Soldiers_Info.MAX_SOLDIER_COUNT; j++)
			{
				Soldiers_Info_Array[i].NpcIds[j] = (int)initobjs[num++];
			}
			Soldiers_Info_Array[i].GongjiXishu = (int)initobjs[num++];
			Soldiers_Info_Array[i].FangyuXishu = (int)initobjs[num++];
			Soldiers_Info_Array[i].HPXishu = (int)initobjs[num++];
		}
	}
}
