/*
 * Exit reply (id 20015), with no payload beyond the base message.
 */
using UnityEngine;

namespace PNet
{
    public class pNetMsgExitRespone : pNetMessage
    {
        public pNetMsgExitRespone()
        {
            msgId = 20015;
        }
    }
}
