/*
 * Sends a seat and a party under the CommnHQDieAction id, seat first and party second after the
 * base fields, on either the BitStream or the pNetStream path.
 */
using System;
using UnityEngine;

public class NetEventHQDieActionMessage : NetEvent
{
    /// <summary>
    /// Both start at -1, so an unset field goes out as -1 rather than 0.
    /// </summary>
    public int m_iSeat = -1;
    public int m_iParty = -1;

    public NetEventHQDieActionMessage()
    {
        msgId = (int)NetMessage2.CommnHQDieAction;
    }

    public override void Serialize(PNet.pNetStream stream, System.Object options)
    {
        base.Serialize(stream, options);

        if (options != null)
        {
            BitStream BitStream = (BitStream)options;
            BitStream.Serialize(ref m_iSeat);
            BitStream.Serialize(ref m_iParty);
        }
        else
        {
            stream.Write(m_iSeat);
            stream.Write(m_iParty);
        }
    }

    public override void Deserialize(PNet.pNetStream stream, System.Object options)
    {
        base.Deserialize(stream, options);

        // Reads in the same seat-then-party order that Serialize writes.
        if (options != null)
        {
            BitStream BitStream = (BitStream)options;
            BitStream.Serialize(ref m_iSeat);
            BitStream.Serialize(ref m_iParty);
        }
        else
        {
            stream.Read(ref m_iSeat);
            stream.Read(ref m_iParty);
        }

    }
}
