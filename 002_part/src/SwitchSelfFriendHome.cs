/*
 * Click handler for a page-swap button that either sends the player to a friend's home or brings
 * them back to their own, then runs the base swap.
 */
using UnityEngine;
using System.Collections.Generic;
using PNet;


public class SwitchSelfFriendHome : SwapPage
{
    public bool is_go_to_friend_home;

    public void OnClick()
    {
        SendMessageUpwards("OnClickPve", SendMessageOptions.DontRequireReceiver);
        if (is_go_to_friend_home)
        {
            // The friend index comes from the object name after "social_human_", so
            // "social_human_3" selects entry 3 of the friend relation list; a name without a
            // number makes int.Parse throw.
            int index = int.Parse(name.Substring("social_human_".Length));
            List<SocialHumanInfo> list = GameController.Instance.LocalPlayer.PNetPlayer.GetSocialRelationList(SOCIAL_RELATION_TYPE.NTF_SOCIAL_RELATION_TYPE_FRIEND);

            // Both values are set before VisitFriendHome is sent so receivers can read the
            // friend's id.
            GameController.Instance.IsAtHome = false;
            GameController.Instance.CurrentFriendUserID = list[index].user_id; 
            HLog.LogWarning("-------- SwitchSelfFriendHome OnClick, friend_user_id " + GameController.Instance.CurrentFriendUserID);
            SendMessageUpwards("VisitFriendHome", SendMessageOptions.DontRequireReceiver);
        }
        else 
        {
            // Soldiers are reinitialized only when leaving a friend's home, so clicking while
            // already home does nothing extra.
            if (GameController.Instance.IsAtHome == false)
            {
                GameController.Instance.IsAtHome = true;
                SendMessageUpwards("InitSenseSoldiers", SendMessageOptions.DontRequireReceiver);
            }
        }
        base.OnClick();
    }    
}
