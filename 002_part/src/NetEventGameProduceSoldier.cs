/*
 * Network message 40008 carrying the seat, party, soldier id, button slot, queue flag and serial
 * id of one produce request.
 */
using System;
using System.Net.Sockets;
using UnityEngine;

using PNet;
// 召唤用
public class NetEventGameProduceSoldier : NetEvent
{
	public int m_iSeat = -1;
    public int m_iParty = -1;
    public int m_iSoldierID = -1;//战士ID
	public int m_iButtonID = -1;//技能插槽位置
	public int m_isQueued = -1;//是否入队列
	public int m_SeriId;//同一武将连续召唤
	public NetEventGameProduceSoldier()
	{
		msgId = 40008;
	}
	/// <summary>
	/// When options is set, it must be a BitStream, whose Serialize(ref) handles each field.
	/// Otherwise the six ints are written straight to the stream in declaration order.
	/// </summary>
	public override void Serialize(pNetStream stream, System.Object options)
	{
		base.Serialize (stream, options);
		if(options !=null)
		{
            BitStream helper = (BitStream)options;
            helper.Serialize(ref m_iSeat);
			helper.Serialize(ref m_iParty);
			helper.Serialize(ref m_iSoldierID);
			helper.Serialize(ref m_iButtonID);
			helper.Serialize(ref m_isQueued);
			helper.Serialize(ref m_SeriId);
		}
		else
		{
			stream.Write(m_iSeat);
			stream.Write(m_iParty);
			stream.Write(m_iSoldierID);
			stream.Write(m_iButtonID);
			stream.Write(m_isQueued);
			stream.Write(m_SeriId);
		}
	}
	/// <summary>
	/// Reads the fields back in the order Serialize writes them; changing one list without the
	/// other shifts every later field.
	/// </summary>
	public override void Deserialize(pNetStream stream, System.Object options)
	{
		base.Deserialize (stream, options);
		if(options !=null)
		{
			BitStream helper = (BitStream)options;
			helper.Serialize(ref m_iSeat);
			helper.Serialize(ref m_iParty);
			helper.Serialize(ref m_iSoldierID);
			helper.Serialize(ref m_iButtonID);
			helper.Serialize(ref m_isQueued);
			helper.Serialize(ref m_SeriId);

        }
		else
		{
			stream.Read(ref m_iSeat); 
			stream.Read(ref m_iParty);
			stream.Read(ref m_iSoldierID);
			stream.Read(ref m_iButtonID);
			stream.Read(ref m_isQueued);
			stream.Read(ref m_SeriId);
		}
	}
}
