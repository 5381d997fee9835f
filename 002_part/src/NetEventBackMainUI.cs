/*
 * Carries only the back-to-main-UI id; the base class handles all serialization.
 */
using UnityEngine;


public class NetEventBackMainUI : NetEvent
{
    public NetEventBackMainUI()
    {
        msgId = (int)NetIdMsg.eMsgIdBackToMainUI;
    }    
}
