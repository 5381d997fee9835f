/*
 * Ping to the global game server (id 16099), header only, no payload.
 */
using UnityEngine;

namespace PNet
{
    public class pNetMsgPingGlobalGameServer : pNetMessage
    {
        public pNetMsgPingGlobalGameServer()
        {
            msgId = 16099;
        }
    }
}
