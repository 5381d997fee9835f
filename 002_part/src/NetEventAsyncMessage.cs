/*
 * Sends one int, m_iTime, under the CommnAsyncTime message id. Both methods handle the base
 * NetEvent fields first and then this value. They use the BitStream in options when one is given
 * and the pNetStream otherwise.
 */
using System;
using UnityEngine;

public class NetEventAsyncMessage : NetEvent
{
    /// <summary>
    /// Starts at -1 until it is set or read, so an unset time goes out as -1.
    /// </summary>
    public int m_iTime = -1;

    public NetEventAsyncMessage()
    {
        msgId = (int)NetMessage2.CommnAsyncTime;
    }

    public override void Serialize(PNet.pNetStream stream, System.Object options)
    {
        base.Serialize(stream, options);

        if (options != null)
        {
            BitStream BitStream = (BitStream)options;
            BitStream.Serialize(ref m_iTime);
        }
        else
        {
            stream.Write(m_iTime);
        }
    }

    public override void Deserialize(PNet.pNetStream stream, System.Object options)
    {
        base.Deserialize(stream, options);

        if (options != null)
        {
            BitStream BitStream = (BitStream)options;
            BitStream.Serialize(ref m_iTime);
        }
        else
        {
            stream.Read(ref m_iTime);
        }

    }
}
