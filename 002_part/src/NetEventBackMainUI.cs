using UnityEngine;
using ExitGames.Client.GUI;
using ExitGames.Client.Photon;


/// <summary>
/// Return-to-menu signal. It has no payload and relies entirely on the base serialization.
/// </summary>
public class NetEventBackMainUI : NetEvent
{
    public NetEventBackMainUI()
    {
        msgId = (int)NetIdMsg.eMsgIdBackToMainUI;
    }    
}
