/*
 * Sends seat, party and m_iNetTime under the CommnHQDieInfo id. The first two fields keep the
 * order used by NetEventHQDieActionMessage, and m_iNetTime is appended last. Both directions and
 * both branches follow that order.
 */
using System;
using UnityEngine;

public class NetEventHQDieMessage : NetEvent
{
    public int m_iSeat = -1;
    public int m_iParty = -1;
    /// <summary>
    /// All three fields default to -1 until set or read.
    /// </summary>
    public int m_iNetTime = -1;

    public NetEventHQDieMessage()
    {
        msgId = (int)NetMessage2.CommnHQDieInfo;
    }

    public override void Serialize(PNet.pNetStream stream, System.Object options)
    {
        base.Serialize(stream, options);

        if (options != null)
        {
            BitStream BitStream = (BitStream)options;
            BitStream.Serialize(ref m_iSeat);
            BitStream.Serialize(ref m_iParty);
            BitStream.Serialize(ref m_iNetTime);
        }
        else
        {
            stream.Write(m_iSeat);
            stream.Write(m_iParty);
            stream.Write(m_iNetTime);
        }
    }

    public override void Deserialize(PNet.pNetStream stream, System.Object options)
    {
        base.Deserialize(stream, options);

        // A non-null options must be a BitStream; the same Serialize calls used on the writing
        // side fill the fields here.
        if (options != null)
        {
            BitStream BitStream = (BitStream)options;
            BitStream.Serialize(ref m_iSeat);
            BitStream.Serialize(ref m_iParty);
            BitStream.Serialize(ref m_iNetTime);
        }
        else
        {
            stream.Read(ref m_iSeat);
            stream.Read(ref m_iParty);
            stream.Read(ref m_iNetTime);
        }

    }
}
