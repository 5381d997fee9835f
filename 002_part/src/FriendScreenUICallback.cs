/*
 * Routes network action results for the friend screen back into FriendScreenUI. The constructor
 * stores the screen and registers the new instance as the pNet singleton's callback, so result
 * notifications arrive through NotifyActionResult. That method branches on the action type, reads
 * a result byte or a list from the action data and an optional payload from the appended data,
 * updates the screen, and always finishes by passing the action to the base callback.
 */
using PNet;
using System.Collections.Generic;

class FriendScreenUICallback : PNetCallback
{
	FriendScreenUI m_FriendScreen;

	public FriendScreenUICallback(FriendScreenUI FriendScreen)
	{
		m_FriendScreen = FriendScreen;
		PNet.pNet.Instance.SetCallback(this);
	}

	public override void NotifyActionResult(IPNetAction action, pNetResult rst)
	{
		// For a code invite, a success result also posts the add-friend quest action; the screen
		// is told the invite finished and is shown the result message whatever the outcome.
		if ( action.GetActionType() == eFriendScreeneUIAction.ON_INVITE_FRIEND_CODE )
		{
			byte result = (byte) action.GetActionData();
			SocialHumanInfo childrenFriend = (SocialHumanInfo) action.GetAppendData();

            if (result == (byte)pnet_opt_ret_code.POC_SUCC)
            {
                GameActionMgr.Instance.PostTotemAction(eCompleteType.eGetFriends, uiQuestMgr.ACTION_ADD_FRIEND.ACTIVE);
            }

			m_FriendScreen.ResultInviteFriendByCode();
			m_FriendScreen.NotifyResultMessage( result );
		}
		else if ( action.GetActionType() == eFriendScreeneUIAction.ON_REQ_FOLLOW)
		{
			// Here the action data carries the recommended player list itself rather than a result
			// code.
			List<SocialHumanInfo> resultlist = (List<SocialHumanInfo>)action.GetActionData();

			m_FriendScreen.InitLuckyMeetUI(resultlist);
		}
		else if ( action.GetActionType() == eFriendScreeneUIAction.ON_FOLLOW_RESULT)
		{
			byte result = (byte) action.GetActionData();

			if (result == (byte)pnet_opt_ret_code.POC_SUCC)
			{
				List<SocialHumanInfo> resultlist = (List<SocialHumanInfo>)action.GetAppendData();
				m_FriendScreen.RefreshMLFriendsList(resultlist);
			}

			m_FriendScreen.NotifyFollowResultMessage( result );
		}
		else if (action.GetActionType() == eFriendScreeneUIAction.ON_ADD_FRIEND)
		{
			byte result = (byte ) action.GetActionData();

            if (result == (byte)pnet_opt_ret_code.POC_SUCC)
            {
                m_FriendScreen.RefreshCurrFriendUI();
                GameActionMgr.Instance.PostTotemAction(eCompleteType.eGetFriends, uiQuestMgr.ACTION_ADD_FRIEND.ACTIVE);
            }

			m_FriendScreen.NotifyResultMessage( result );
		}
		else if (action.GetActionType() == eFriendScreeneUIAction.ON_DEL_FRIEND)
		{
			byte result = (byte) action.GetActionData();

			// Deletion refreshes the friend view on success and also when the server answers
			// POC_ALREADY_FRIEND.
			if ( (result == (byte)pnet_opt_ret_code.POC_SUCC)
				|| (result == (byte)pnet_opt_ret_code.POC_ALREADY_FRIEND))
			{
				m_FriendScreen.RefreshCurrFriendUI();
			}

			m_FriendScreen.NotifyResultMessage( result );
		}
		else if (action.GetActionType() == eFriendScreeneUIAction.ON_GET_PLAYER_DETAILS)
		{
			byte result = (byte) action.GetActionData();

			// Player details are shown only on success; a failure produces no message.
			if (result == (byte)pnet_opt_ret_code.POC_SUCC)
			{
				SocialHumanDetailInfo socialPlayerInfo = (SocialHumanDetailInfo) action.GetAppendData();

				m_FriendScreen.RefreshPlayerDetails( socialPlayerInfo );
			}
		}
		base.NotifyActionResult(action, rst);
	}
}
