/*
 * Carries one int id after the base header. It is written and read at the same point, through the
 * Unity BitStream when options is non-null or the pNetStream otherwise.
 */
using UnityEngine;
using PNet;

public class NetEventSoldierKillMessage : NetEvent
{
    /// <summary>
    /// Has no initializer, so an unset id goes out as 0.
    /// </summary>
    public int m_SeriId;

    public NetEventSoldierKillMessage()
    {
        msgId = (int)NetIdMsg.eMsgIdSoldierKillMsg;
    }

    public override void Serialize(pNetStream stream, System.Object options)
    {
        base.Serialize(stream, options);
        if (options != null)
        {
            BitStream bitStream = (BitStream)options;
            bitStream.Serialize(ref m_SeriId);
        }
        else
        {
            stream.Write(m_SeriId);
        }
    }

    public override void Deserialize(pNetStream stream, System.Object options)
    {
        base.Deserialize(stream, options);
        if (options != null)
        {
            BitStream bitStream = (BitStream)options;
            bitStream.Serialize(ref m_SeriId);
        }
        else
        {
            stream.Read(ref m_SeriId);
        }
    }
}
