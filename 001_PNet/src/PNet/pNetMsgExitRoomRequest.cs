/*
 * Exit-room request (id 20013), sent as the bare base header.
 */
using UnityEngine;

namespace PNet
{
    public class pNetMsgExitRoomRequest : pNetMessage
    {
        public pNetMsgExitRoomRequest()
        {
            msgId = 20013;
        }
    }
}
