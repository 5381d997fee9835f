/*
 * Network message 40032 creating a trap. It carries seven ints: seat, party, soldier id, birth X
 * and Y, a direction and a serial id.
 */
using System;
using System.Net.Sockets;
using UnityEngine;

using PNet;

public class NetEventTrapCreate : NetEvent
{
	public int m_iSeat = -1;
	public int m_iParty = -1;
	public int m_iSoldierID = -1;
	public int BornX;
    public int BornY;
    public int Dir;
	public int m_SeriId;//同一武将连续召唤
	
	public NetEventTrapCreate()
	{
		msgId = 40032;
	}
	/// <summary>
	/// A non-null options must be a BitStream; either path sends the seven fields in the order they
	/// are declared.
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
			helper.Serialize(ref BornX);
			helper.Serialize(ref BornY);
			helper.Serialize(ref Dir);
			helper.Serialize(ref m_SeriId);
		}
		else
		{
			stream.Write(m_iSeat);
			stream.Write(m_iParty);
			stream.Write(m_iSoldierID);
			stream.Write(BornX);
			stream.Write(BornY);
			stream.Write(Dir);
			stream.Write(m_SeriId);
		}
	}
	/// <summary>
	/// Reads in the same seven-field order as Serialize; a mismatch would shift every later field.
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
			helper.Serialize(ref BornX);
			helper.Serialize(ref BornY);
			helper.Serialize(ref Dir);
			helper.Serialize(ref m_SeriId);
		}
		else
		{
			stream.Read(ref m_iSeat);
			stream.Read(ref m_iParty);
			stream.Read(ref m_iSoldierID);
			stream.Read(ref BornX);
			stream.Read(ref BornY);
			stream.Read(ref Dir);
			stream.Read(ref m_SeriId);
		}
	}
}
