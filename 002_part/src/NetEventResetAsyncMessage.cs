/*
 * Carries a single int flag, -1 by default, right after the base header. Both methods use a Unity
 * BitStream when options is non-null and the pNetStream otherwise.
 */
using UnityEngine;
using System;



public class NetEventResetAsyncMessage : NetEvent
{    
    public int m_targetFlag = -1;
    public NetEventResetAsyncMessage()
    {
        msgId = (int)NetIdMsg.eMsgIdResetAsyncTime;
    }

    public override void Serialize(PNet.pNetStream stream, System.Object options)
    {
        base.Serialize(stream, options);

        if (options != null)
        {
            // BitStream.Serialize writes or reads depending on the stream's direction, so
            // Deserialize repeats this same call.
            BitStream bitStream = (BitStream)options;
            bitStream.Serialize(ref m_targetFlag);
        }
        else
        {
            stream.Write(m_targetFlag);
        }
    }

    public override void Deserialize(PNet.pNetStream stream, System.Object options)
    {
        base.Deserialize(stream, options);

        if (options != null)
        {
            BitStream bitStream = (BitStream)options;
            bitStream.Serialize(ref m_targetFlag);
        }
        else
        {
            stream.Read(ref m_targetFlag);
        }
    }
}
