/*
 * Defines four Surrend messages whose only difference is the message id their constructors set.
 * Each carries a seat and a party index, both -1 until set, after the base header in
 * seat-then-party order. They use a Unity BitStream when options is non-null or the pNetStream
 * otherwise. Deserialize reads back in the same order.
 */
using UnityEngine;
using PNet;

public class NetEventSurrendRequestMessage : NetEvent
{
	/// <summary>
	/// -1 marks an unset seat or party and is sent as-is if the caller never assigns them.
	/// </summary>
	public int m_iSeat = -1;
	public int m_iParty = -1;
	
	public NetEventSurrendRequestMessage()
	{
		msgId = (int)NetIdMsg.eMsgIdSurrendRequestMsg;
	}
	public override void  Serialize(pNetStream stream, System.Object options)
	{
		base.Serialize(stream, options);
		
		if (options != null)
		{
			// A non-null options must be a Unity BitStream or the cast throws; its Serialize calls
			// write here and read in Deserialize.
			BitStream bitStream = (BitStream)options;
			bitStream.Serialize(ref m_iSeat);
			bitStream.Serialize(ref m_iParty);
		}
		else
		{
			stream.Write(m_iSeat);
			stream.Write(m_iParty);
		}
	}

	public override void Deserialize(pNetStream stream, System.Object options)
	{
		base.Deserialize(stream,  options);
		
		if (options != null)
		{
			BitStream bitStream = (BitStream)options;
			bitStream.Serialize(ref m_iSeat);
			bitStream.Serialize(ref m_iParty);
		}
		else
		{
			// The stream has no field tags, so seat must be read before party, exactly as
			// Serialize writes them, or both values come out swapped.
			stream.Read(ref m_iSeat);
			stream.Read(ref m_iParty);
		}
	}	
}

/// <summary>
/// Same payload as the request message; the receiver tells the two apart only by the message id.
/// </summary>
public class NetEventSurrendActionMessage : NetEvent
{
    public int m_iSeat = -1;
    public int m_iParty = -1;

    public NetEventSurrendActionMessage()
    {
        msgId = (int)NetIdMsg.eMsgIdSurrendActionMsg;
    }
	public override void  Serialize(pNetStream stream, System.Object options)
	{
		base.Serialize(stream, options);
		
		if (options != null)
		{
			BitStream bitStream = (BitStream)options;
			bitStream.Serialize(ref m_iSeat);
			bitStream.Serialize(ref m_iParty);
		}
		else
		{
			stream.Write(m_iSeat);
			stream.Write(m_iParty);
            
		}
	}

	public override void Deserialize(pNetStream stream, System.Object options)
	{
		base.Deserialize(stream,  options);
		
		if (options != null)
		{
			BitStream bitStream = (BitStream)options;
			bitStream.Serialize(ref m_iSeat);
            bitStream.Serialize(ref m_iParty);
            
		}
		else
		{
			stream.Read(ref m_iSeat);
			stream.Read(ref m_iParty);
		}
	}	
}

/// <summary>
/// Same seat-and-party payload again, under its own id.
/// </summary>
public class NetEventSurrendVoteAnswMessage : NetEvent
{
	public int m_iSeat = -1;
	public int m_iParty = -1;
	
	public NetEventSurrendVoteAnswMessage()
	{
		msgId = (int)NetIdMsg.eMsgIdSurrendVoteAnswMsg;
	}
	public override void  Serialize(pNetStream stream, System.Object options)
	{
		base.Serialize(stream, options);
		
		if (options != null)
		{
			BitStream bitStream = (BitStream)options;
			bitStream.Serialize(ref m_iSeat);
			bitStream.Serialize(ref m_iParty);
		}
		else
		{
			stream.Write(m_iSeat);
			stream.Write(m_iParty);
		}
	}

	public override void Deserialize(pNetStream stream, System.Object options)
	{
		base.Deserialize(stream,  options);
		
		if (options != null)
		{
			BitStream bitStream = (BitStream)options;
			bitStream.Serialize(ref m_iSeat);
			bitStream.Serialize(ref m_iParty);
		}
		else
		{
			stream.Read(ref m_iSeat);
			stream.Read(ref m_iParty);
		}
	}	
}

/// <summary>
/// Fourth variant with the identical payload; a change to the fields has to be made in every
/// class's Serialize and Deserialize.
/// </summary>
public class NetEventSurrendVoteAskMessage : NetEvent
{
	public int m_iSeat = -1;
	public int m_iParty = -1;
	
	public NetEventSurrendVoteAskMessage()
	{
		msgId = (int)NetIdMsg.eMsgIdSurrendVoteAskMsg;
	}
	public override void  Serialize(pNetStream stream, System.Object options)
	{
		base.Serialize(stream, options);
		
		if (options != null)
		{
			BitStream bitStream = (BitStream)options;
			bitStream.Serialize(ref m_iSeat);
			bitStream.Serialize(ref m_iParty);
		}
		else
		{
			stream.Write(m_iSeat);
			stream.Write(m_iParty);
		}
	}

	public override void Deserialize(pNetStream stream, System.Object options)
	{
		base.Deserialize(stream,  options);
		
		if (options != null)
		{
            BitStream bitStream = (BitStream)options;
            bitStream.Serialize(ref m_iSeat);
            bitStream.Serialize(ref m_iParty);
		}
		else
		{
			stream.Read(ref m_iSeat);
			stream.Read(ref m_iParty);
		}
	}	
}
