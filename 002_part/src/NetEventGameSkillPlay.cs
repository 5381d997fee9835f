/*
 * Network message 40010 carrying a skill cast: seat, party, skill id, item id, button slot, an
 * integer X/Z position and a soldier id.
 */
using System;
using System.Net.Sockets;
using UnityEngine;

using PNet;
// 释放技能
public class NetEventGameSkillPlay : NetEvent
{
	public int m_iSeat = -1;
	public int m_iParty = -1;
	public int m_iJineng = -1;//技能ID
	public int m_iItemInfoID = -1;//物品ID
	public int m_iButtonID = -1;//技能插槽位置
	
	public int m_vPositionX = 0;
	public int m_vPositionZ = 0;//按钮中心点位置
	public int m_iSoldierID = 0;
	
	public NetEventGameSkillPlay()
	{
		msgId = 40010;
	}
	/// <summary>
	/// A non-null options must be a BitStream, since the cast throws otherwise. That path passes
	/// each field by ref, while the plain stream path writes the same eight ints in the same order.
	/// </summary>
	public override void Serialize(pNetStream stream, System.Object options)
	{
		base.Serialize (stream, options);
		if(options !=null)
		{
			BitStream helper = (BitStream)options;
			helper.Serialize(ref m_iSeat);
			helper.Serialize(ref m_iParty);
			helper.Serialize(ref m_iJineng);
			helper.Serialize(ref m_iItemInfoID);
			helper.Serialize(ref m_iButtonID);
			helper.Serialize(ref m_vPositionX);
			helper.Serialize(ref m_vPositionZ);
			helper.Serialize(ref m_iSoldierID);

		}
		else
		{
			stream.Write(m_iSeat);
			stream.Write(m_iParty);
			stream.Write(m_iJineng);
			stream.Write(m_iItemInfoID);
			stream.Write(m_iButtonID);
			stream.Write(m_vPositionX);
			stream.Write(m_vPositionZ);
			stream.Write(m_iSoldierID);
		}
	}
	/// <summary>
	/// The field order here mirrors Serialize exactly; adding, removing or reordering a field in
	/// one method but not the other misreads every value after it.
	/// </summary>
	public override void Deserialize(pNetStream stream, System.Object options)
	{
		base.Deserialize (stream, options);
		if(options !=null)
		{
			BitStream helper = (BitStream)options;
			helper.Serialize(ref m_iSeat);
			helper.Serialize(ref m_iParty);
			helper.Serialize(ref m_iJineng);
			helper.Serialize(ref m_iItemInfoID);
			helper.Serialize(ref m_iButtonID);
			helper.Serialize(ref m_vPositionX);
			helper.Serialize(ref m_vPositionZ);
			helper.Serialize(ref m_iSoldierID);
		}
		else
		{
			stream.Read(ref m_iSeat);
			stream.Read(ref m_iParty);
			stream.Read(ref m_iJineng);
			stream.Read(ref m_iItemInfoID);
			stream.Read(ref m_iButtonID);
			stream.Read(ref m_vPositionX);
			stream.Read(ref m_vPositionZ);
			stream.Read(ref m_iSoldierID);
		}
	}

}
