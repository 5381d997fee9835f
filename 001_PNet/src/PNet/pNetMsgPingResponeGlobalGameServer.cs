/*
 * Reply to the global game server ping (id 16100), header only.
 */
using UnityEngine;

namespace PNet
{
    public class pNetMsgPingResponeGlobalGameServer : pNetMessage
    {
        public pNetMsgPingResponeGlobalGameServer()
        {
            msgId = 16100;
        }
    }
}
