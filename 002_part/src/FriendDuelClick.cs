/*
 * Forwards a click as a ChallengeFriend message to this object and its ancestors, with no receiver
 * required.
 */
using UnityEngine;

public class FriendDuelClick : EventMonoBehavior
{
    void OnClick()
    {
        HLog.LogWarning("------------- FriendDuelClick OnClick, SendMessageUpwards ");
        SendMessageUpwards("ChallengeFriend", SendMessageOptions.DontRequireReceiver);
    }
}
