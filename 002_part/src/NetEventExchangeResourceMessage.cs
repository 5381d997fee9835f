/*
 * Carries a coin count with a source seat, a target seat and a party index. Both methods handle
 * the four ints after the base header in the same order: seat from, seat to, party, coin. They go
 * through a Unity BitStream when options is non-null, or through the pNetStream otherwise.
 */
using UnityEngine;
using PNet;


public class NetEventExchangeResourceMessage : NetEvent
{
	public int m_iCoin;
	/// <summary>
	/// Seats and party default to -1, so a field left unset goes over the wire as -1.
	/// </summary>
	public int m_iSeatFrom = -1;
	public int m_iSeatTo = -1;
	public int m_iParty = -1;
	
	public NetEventExchangeResourceMessage()
	{
		msgId = (int)NetIdMsg.eMsgIdExchangeResourceMsg;
	}
	
	public override void  Serialize(pNetStream stream, System.Object options)
	{
		base.Serialize(stream, options);
		
		if (options != null)
		{
			// BitStream.Serialize writes or reads according to the stream's own direction, which
			// is why Deserialize repeats these exact calls.
			BitStream bitStream = (BitStream)options;
			bitStream.Serialize(ref m_iSeatFrom);
			bitStream.Serialize(ref m_iSeatTo);
			bitStream.Serialize(ref m_iParty);
			bitStream.Serialize(ref m_iCoin);
		}
		else
		{
			stream.Write(m_iSeatFrom);
			stream.Write(m_iSeatTo);
			stream.Write(m_iParty);
			stream.Write(m_iCoin);
		}
	}

	public override void Deserialize(pNetStream stream, System.Object options)
	{
		base.Deserialize(stream,  options);
		
		if (options != null)
		{
			BitStream bitStream = (BitStream)options;
			bitStream.Serialize(ref m_iSeatFrom);
			bitStream.Serialize(ref m_iSeatTo);
			bitStream.Serialize(ref m_iParty);                
			bitStream.Serialize(ref m_iCoin);
		}
		else
		{
			stream.Read(ref m_iSeatFrom);
			stream.Read(ref m_iSeatTo);
			stream.Read(ref m_iParty);
			stream.Read(ref m_iCoin);
		}
	}	
}
