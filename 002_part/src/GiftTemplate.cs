/*
 * Reads a gift row: an id, ten reward triples of type, item id and count, then a name id and an
 * icon name, for 33 entries in all.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GiftTemplate
{
	public int m_ID;
	[System.Serializable]
	public class Reward
	{
		public int RewardType;
		public int Item_id;
		public int Num;
	}
	public Reward[] rewards = new Reward[10]
		{new Reward(), new Reward(), new Reward(), new Reward(), new Reward(), 
		new Reward(), new Reward(), new Reward(), new Reward(), new Reward()} ;

	public int m_NameID;

	public string m_strIcon;

	public GiftTemplate(params object[] initobjs)
	{
		this.Init(initobjs);
	}
	
	public void Init(params object[] initobjs)
	{
		int num = 0;
		this.m_ID = (int)initobjs[num++];
		for(int i = 0; i < 10; i++)
		{
			Reward r = new Reward();
			r.RewardType = (int)initobjs[num++];
			r.Item_id = (int)initobjs[num++];
			r.Num = (int)initobjs[num++];
			// Init replaces each field-initialized Reward with a fresh one, so rewards always
			// holds ten non-null entries afterward.
			rewards[i] = r;
		}
		this.m_NameID = (int)initobjs[num++];
		this.m_strIcon = (string)initobjs[num++];
	}
}
