/*
 * Starts the native TalkingData session through a DllImport call. Only the last name assigned to
 * itemName, channel_ld, is passed.
 */
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using UnityEngine;

public class TalkingDataWrapper
{
    [DllImport("__Internal")]
    private static extern void _startTalkingData(string itemName);

    public static void StartTalkingData()
    {
        string itemName = "channel_pp";
        itemName = "channel_ld";
        _startTalkingData(itemName);
    }
}
