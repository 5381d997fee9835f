/*
 * Network message 49999 carrying one unsigned 32-bit time value.
 */
using System;
using System.Net.Sockets;
using UnityEngine;


using PNet;


public class NetEventTimePiece : NetEvent
{
	public UInt32 m_uCurTime = 0;
	
	public NetEventTimePiece()
	{
		msgId = 49999;
	}
	public override void Serialize(pNetStream stream, System.Object options)
	{
		base.Serialize (stream, options);
		if(options !=null)
		{
			BitStream helper = (BitStream)options;
			// BitStream takes an int, so the value is reinterpreted by an unchecked cast; for
			// example, 3000000000 becomes -1294967296, and casting back restores 3000000000.
			int temptime = (int)m_uCurTime;
			helper.Serialize(ref temptime);
			m_uCurTime = (UInt32)temptime;
		}
		else
			stream.Write(m_uCurTime);
	}
	public override void Deserialize(pNetStream stream, System.Object options)
	{
		base.Deserialize (stream, options);
		if(options !=null)
		{
			BitStream helper = (BitStream)options;
			int temptime = 0;
			helper.Serialize(ref temptime);
			// The received int is cast back to UInt32, so values above int.MaxValue survive the
			// round trip.
			m_uCurTime = (UInt32)temptime;
		}
		else
			stream.Read(ref m_uCurTime );
	}
}
