/*
 * Exit request (id 20014); it carries only the base header.
 */
using UnityEngine;

namespace PNet
{
    public class pNetMsgExitRequest : pNetMessage
    {
        public pNetMsgExitRequest()
        {
            msgId = 20014;
        }
    }
}
