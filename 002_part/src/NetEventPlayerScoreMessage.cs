/*
 * Carries one int score, -1 until set, placed after the base header. It is written and read at the
 * same point, through the Unity BitStream when options is non-null or the pNetStream otherwise.
 */
using UnityEngine;
using PNet;

public class NetEventPlayerScoreMessage : NetEvent
{
    public int m_iScore = -1;

    public NetEventPlayerScoreMessage()
	{
		msgId = (int)NetIdMsg.eMsgIdPlayerScoreMsg;
	}

    public override void Serialize(PNet.pNetStream stream, System.Object options)
	{
		base.Serialize(stream, options);

        if (options != null)
		{
			BitStream bitStream = (BitStream)options;
            bitStream.Serialize(ref m_iScore);
		}
		else
		{
            stream.Write(m_iScore);
		}
	}


    public override void Deserialize(PNet.pNetStream stream, System.Object options)
	{
		base.Deserialize(stream,  options);

        if (options != null)
		{
			BitStream bitStream = (BitStream)options;
            bitStream.Serialize(ref m_iScore);
		}
		else
		{
            stream.Read(ref m_iScore);
		}
	}
}
