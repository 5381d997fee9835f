/*
 * Has only the game-end-request id and no fields; both overrides just call the base, so the wire
 * form is the base header alone.
 */
using UnityEngine;
using PNet;

public class NetEventReqGameEnd : NetEvent
{
    public NetEventReqGameEnd()
    {
        msgId = (int)NetIdMsg.eMsgIdReqGameEnd;
    }

    public override void Serialize(PNet.pNetStream stream, System.Object options)
    {
        base.Serialize(stream, options);
    }

    public override void Deserialize(PNet.pNetStream stream, System.Object options)
    {
        base.Deserialize(stream, options);
    }
}
