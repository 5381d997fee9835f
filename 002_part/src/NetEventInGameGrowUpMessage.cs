/*
 * Sends four ints under the CommnAutoInGameGrowUp id: party, seat, m_iIndex and
 * m_iGrowUpTemplateID, in that order after the base fields. Unlike the HQ die messages, party
 * comes before seat here, so the order cannot be assumed from those classes.
 */
using System;
using UnityEngine;

public class NetEventInGameGrowUpMessage : NetEvent
{
    /// <summary>
    /// Every field starts at -1, which is what goes out for any field left unset.
    /// </summary>
    public int m_iParty = -1;
    public int m_iSeat = -1;
    public int m_iIndex = -1;
    public int m_iGrowUpTemplateID = -1;

    public NetEventInGameGrowUpMessage()
    {
        msgId = (int)NetMessage2.CommnAutoInGameGrowUp;
    }

    public override void Serialize(PNet.pNetStream stream, System.Object options)
    {
        base.Serialize(stream, options);

        if (options != null)
        {
            BitStream BitStream = (BitStream)options;
            BitStream.Serialize(ref m_iParty);
            BitStream.Serialize(ref m_iSeat);
            BitStream.Serialize(ref m_iIndex);
            BitStream.Serialize(ref m_iGrowUpTemplateID);
        }
        else
        {
            stream.Write(m_iParty);
            stream.Write(m_iSeat);
            stream.Write(m_iIndex);
            stream.Write(m_iGrowUpTemplateID);
        }
    }

    public override void Deserialize(PNet.pNetStream stream, System.Object options)
    {
        base.Deserialize(stream, options);

        // Both branches read the four values in the order Serialize writes them.
        if (options != null)
        {
            BitStream BitStream = (BitStream)options;
            BitStream.Serialize(ref m_iParty);
            BitStream.Serialize(ref m_iSeat);
            BitStream.Serialize(ref m_iIndex);
            BitStream.Serialize(ref m_iGrowUpTemplateID);
        }
        else
        {
            stream.Read(ref m_iParty);
            stream.Read(ref m_iSeat);
            stream.Read(ref m_iIndex);
            stream.Read(ref m_iGrowUpTemplateID);
        }
    }
}
