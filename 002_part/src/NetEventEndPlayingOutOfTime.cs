/*
 * Sends six bool flags, one per seat from 0 to 5, under the CommnEndPlayOutOfTime id. The flags
 * follow the base fields in seat order on both paths, and the BitStream path is used when options
 * is non-null. The set of seats is fixed by the six fields, so another seat means a new field plus
 * a new line in each of the four branches.
 */
using System;
using UnityEngine;

public class NetEventEndPlayingOutOfTime : NetEvent
{
    /// <summary>
    /// Each flag is a bool and defaults to false, so a seat never set goes out as false.
    /// </summary>
    public bool m_iSeat0;
    public bool m_iSeat1;
    public bool m_iSeat2;
    public bool m_iSeat3;
    public bool m_iSeat4;
    public bool m_iSeat5;

    public NetEventEndPlayingOutOfTime()
    {
        msgId = (int)NetMessage2.CommnEndPlayOutOfTime;
    }

    public override void Serialize(PNet.pNetStream stream, System.Object options)
    {
        base.Serialize(stream, options);

        if (options != null)
        {
            BitStream BitStream = (BitStream)options;
            BitStream.Serialize(ref m_iSeat0);
            BitStream.Serialize(ref m_iSeat1);
            BitStream.Serialize(ref m_iSeat2);
            BitStream.Serialize(ref m_iSeat3);
            BitStream.Serialize(ref m_iSeat4);
            BitStream.Serialize(ref m_iSeat5);
        }
        else
        {
            stream.Write(m_iSeat0);
            stream.Write(m_iSeat1);
            stream.Write(m_iSeat2);
            stream.Write(m_iSeat3);
            stream.Write(m_iSeat4);
            stream.Write(m_iSeat5);
        }
    }

    public override void Deserialize(PNet.pNetStream stream, System.Object options)
    {
        base.Deserialize(stream, options);

        if (options != null)
        {
            BitStream BitStream = (BitStream)options;
            BitStream.Serialize(ref m_iSeat0);
            BitStream.Serialize(ref m_iSeat1);
            BitStream.Serialize(ref m_iSeat2);
            BitStream.Serialize(ref m_iSeat3);
            BitStream.Serialize(ref m_iSeat4);
            BitStream.Serialize(ref m_iSeat5);
        }
        else
        {
            // The pNetStream reads mirror the writes in Serialize one for one, seat 0 first.
            stream.Read(ref m_iSeat0);
            stream.Read(ref m_iSeat1);
            stream.Read(ref m_iSeat2);
            stream.Read(ref m_iSeat3);
            stream.Read(ref m_iSeat4);
            stream.Read(ref m_iSeat5);
        }
    }
}
