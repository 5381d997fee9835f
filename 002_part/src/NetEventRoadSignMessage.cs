/*
 * Sends a seat and a path node id under the CommnRoadSign id, seat first, after the base fields.
 * It uses the BitStream path when options is non-null and the pNetStream path otherwise.
 */
using System;
using UnityEngine;

public class NetEventRoadSignMessage : NetEvent
{
    /// <summary>
    /// Both default to -1, which is sent for any field left unset.
    /// </summary>
    public int m_iSeat = -1;
    public int m_iPathNodeID = -1;

    public NetEventRoadSignMessage()
    {
        msgId = (int)NetMessage2.CommnRoadSign;
    }

    public override void Serialize(PNet.pNetStream stream, System.Object options)
    {
        base.Serialize(stream, options);

        if (options != null)
        {
            BitStream BitStream = (BitStream)options;
            BitStream.Serialize(ref m_iSeat);
            BitStream.Serialize(ref m_iPathNodeID);
        }
        else
        {
            stream.Write(m_iSeat);
            stream.Write(m_iPathNodeID);
        }
    }

    public override void Deserialize(PNet.pNetStream stream, System.Object options)
    {
        base.Deserialize(stream, options);

        // Reads the two ints back in the order Serialize writes them.
        if (options != null)
        {
            BitStream BitStream = (BitStream)options;
            BitStream.Serialize(ref m_iSeat);
            BitStream.Serialize(ref m_iPathNodeID);
        }
        else
        {
            stream.Read(ref m_iSeat);
            stream.Read(ref m_iPathNodeID);
        }

    }
}
