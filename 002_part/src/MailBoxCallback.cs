/*
 * Handles the server replies behind the mail box. Mail-list and delete replies refresh the unread
 * count. An add-friend result posts a friend quest action and deletes the matching friend-response
 * mail. A snipe or challenge start reply either sets up a single-player match on map 7 and deletes
 * the mail through the screen, or shows the outcome. Every reply then goes on to the base handler.
 */
using UnityEngine;

class MailBoxCallback: PNetCallback
{
    private MailBoxScreen m_mailScreen;
    private int m_level = 0;
    private int m_landid = 0;

    public MailBoxCallback(MailBoxScreen mailBox)
    {
        m_mailScreen = mailBox;
    }
    public override void NotifyActionResult(PNet.IPNetAction action, PNet.pNetResult rst)
    {
        if (action.GetActionType() == PNet.pNetActionType.PNET_ACTION_GET_MAIL_LIST)
        {           
            uiMailMgr.Instance.RefreshUnreadMailCount();
            
        }
        else if (action.GetActionType() == PNet.pNetActionType.PNET_ACTION_ADD_FRIEND)
        {
        }
        else if (action.GetActionType() == PNet.pNetActionType.PNET_ADD_FRIEND_RESULT)
        {
            // The action data is a byte result code, and the append data is the sender's player
            // id.
            int ret = (byte)(action.GetActionData());
            int sender = (int)(action.GetAppendData());
            PNet.HiccupMailInfo info = uiMailMgr.Instance.getMailByPlayerID(sender, (int)MAIL_TYPE.MAIL_ADD_FRIEND_RESPONSE);
            GameActionMgr.Instance.PostTotemAction(eCompleteType.eGetFriends,uiQuestMgr.ACTION_ADD_FRIEND.ACTIVE);
            // The mail is deleted only when the lookup returned a non-empty hash. The quest action
            // above is posted either way.
            if (info.mailHash != string.Empty)
                uiMailMgr.Instance.sendDeleteMail(info.mailHash);
        }
        else if (action.GetActionType() == PNet.pNetActionType.PNET_ACTION_DELETE_MAIL)
        {
            uiMailMgr.Instance.RefreshUnreadMailCount();
        }
        else if (action.GetActionType() == PNet.pNetActionType.PNET_CLOSE_SNIPE_BEGIN)
        {
            if (LoadingNotify.Instance != null)
                LoadingNotify.Instance.Show(false);


            int result = (int)(action.GetActionData());

            // 0 means the snipe starts. The game controller is set up in order (map, play mode,
            // single-player mode, players, robot seat) before PreStartGame. Then the screen
            // deletes the mail. Codes 1, 2 and 3 lead to the mall or a localized message, and any
            // other code is only logged.
            if (0 == result)
            {
                HLog.LogError("[QXZ]--------- PNET_ACTION_SNIPE_BEGIN result: " + result);

                GameController.Instance.CurrentSelectedMapID = 7;
                GameController.Instance.gamePlayMode = GamePlayMode.eGPM_Snipe;
                GameController.Instance.CurGameMode = GameMode.eGM_SinglePlayer;
                GameController.Instance.PreparePlayers(7);
                GameController.Instance.RobotSeat = 1;
                uiAttachment.Instance.PreStartGame(true);

                //  delete mail mail_id
                m_mailScreen.DeleteMailAfterCallback();
            }
            else if (1 == result)
            {
                uiAttachment.Instance.ToMall();
            }
            else if (2 == result)
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(10001384).GetSystemString(), Color.white);
            }
            else if (3 == result)
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(10001385).GetSystemString(), Color.white);
            }
            else
            {
                HLog.LogError("[QXZ]--------- PNET_ACTION_SNIPE_BEGIN  uknown result: " + result);
            }
        }
        else if (action.GetActionType() == PNet.pNetActionType.PNET_CHALLENGE_BEGIN)
        {
            LoadingNotify.Instance.Show(false);
            int result = (int)(action.GetActionData());
            // 0 starts an offline challenge set up like the snipe, but without a robot seat. Any
            // other code goes to the screen's OnBeginFightResult.
            if (0 == result)
            {
                GameController.Instance.CurrentSelectedMapID = 7;
                GameController.Instance.gamePlayMode = GamePlayMode.eGPM_OfflineChallenge;
                GameController.Instance.CurGameMode = GameMode.eGM_SinglePlayer;
                GameController.Instance.PreparePlayers(7);
                uiAttachment.Instance.PreStartGame(true);

                //  delete mail mail_id
                m_mailScreen.DeleteMailAfterCallback();

                // 进入陌生人战斗则把支援调整成推荐队伍
                RootScript.Instance.ReinforcementScreen.GetComponent<SelectReinforcementScreen>().AddReinfrocement();
            }
            else
            {
                m_mailScreen.OnBeginFightResult(result);
            }
        }
        base.NotifyActionResult(action, rst);
    }

}
