/*
 * Sends one float, m_fLoadStep, under the CommnLoadStep id, after the base NetEvent fields. A
 * non-null options selects the BitStream path and null selects the pNetStream path.
 */
using System;
using UnityEngine;

public class NetEventLoadStep : NetEvent
{
    /// <summary>
    /// Unlike the int fields in the other messages it has no initializer, so it defaults to 0.
    /// </summary>
    public float m_fLoadStep;

    public NetEventLoadStep()
    {
        msgId = (int)NetMessage2.CommnLoadStep;
    }

    public override void Serialize(PNet.pNetStream stream, System.Object options)
    {
        base.Serialize(stream, options);

        if (options != null)
        {
            BitStream BitStream = (BitStream)options;
            BitStream.Serialize(ref m_fLoadStep);
        }
        else
        {
            stream.Write(m_fLoadStep);
        }
    }

    public override void Deserialize(PNet.pNetStream stream, System.Object options)
    {
        base.Deserialize(stream, options);

        if (options != null)
        {
            BitStream BitStream = (BitStream)options;
            BitStream.Serialize(ref m_fLoadStep);
        }
        else
        {
            stream.Read(  ref m_fLoadStep);
        }

    }
}
