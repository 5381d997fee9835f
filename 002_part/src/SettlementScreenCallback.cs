/*
 * Turns network action results into updates of the settlement screen, choosing a branch by action
 * type: mission finish, snipe result, boss battle, follower choice and PvP result. Every branch
 * hides the shared loading indicator when one exists, unpacks the payload the action carries and
 * hands it to the stored screen. Most branches also ask the resource display to refresh. The
 * result code rst is never examined, and the base handler runs last for every action, handled or
 * not.
 */
using System.Collections.Generic;

using UnityEngine;

using PNet;

class SettlementScreenCallback : PNetCallback
{
    /// <summary>
    /// Screen given at construction; every branch below calls into it, so it must be set before any
    /// result arrives.
    /// </summary>
    private SettlementScreen m_settlementScreen;

    public SettlementScreenCallback(SettlementScreen screen)
    {
        m_settlementScreen = screen;
    }

    public override void NotifyActionResult(IPNetAction action, pNetResult rst)
    {
        if (action.GetActionType() == pNetActionType.PNET_ACTION_MIS_FINISH)
        {
            int mis_id = (int)action.GetActionData();
            // The casts here and below unbox or cast the payload directly, so each action type
            // must carry exactly the types read here or the cast throws.
            List<Reward_info> ri = (List<Reward_info>)action.GetAppendData();
            
            m_settlementScreen.ShowRewardItems(ri);
            ResourceScript.Instance.Refresh();

            if(LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }
        }
        else if (action.GetActionType() == pNetActionType.PNET_ACTION_SNIPE_RESULT)
        {
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }
            // Snipe payload: the append data holds the win flag and the second append data holds
            // loseHonro, both as boxed ints.
            int isWin = (int)action.GetAppendData();
            int loseHonro = (int)action.GetAppendData2();
            HLog.LogError("[CTX]--------- PNET_ACTION_SNIPE_RESULT  loseHonro: " + loseHonro);
            m_settlementScreen.ShowSnipeGameResult(isWin,loseHonro);
            ResourceScript.Instance.Refresh();
        }
        else if (action.GetActionType() == pNetActionType.PNET_ACTION_BOSS_BATTLE)
        {
            // Boss result code: 0 shows the rewards from the append data; 1 to 4 each show a
            // message, return to the main screen and hide this screen; any other code only hides
            // the loading indicator.
            int isWin = (int)action.GetActionData();

            if(LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }
            
            if(isWin == 0)
            {
                List<Reward_info> rewardList = (List<Reward_info>)action.GetAppendData();
                m_settlementScreen.ShowRewardItems(rewardList);
                ResourceScript.Instance.Refresh();
            }
            else if(isWin == 1)
            {                
                NotifyScreen.Instance.ShowMessage(new TotemString(10000571).GetSystemString());
                if(RootScript.Instance != null)
                    RootScript.Instance.MainScreenShow();
                SceneSwitchNotify.Instance.Hide();
                m_settlementScreen.gameObject.SetActive(false);
            }
            else if (isWin == 2)
            {
                NotifyScreen.Instance.ShowMessage(new TotemString("aaa").GetSystemString());
                RootScript.Instance.MainScreenShow();
                SceneSwitchNotify.Instance.Hide();
                m_settlementScreen.gameObject.SetActive(false);
            }
            else if (isWin == 3)
            {
                NotifyScreen.Instance.ShowMessage(new TotemString("aaa").GetSystemString());
                RootScript.Instance.MainScreenShow();
                SceneSwitchNotify.Instance.Hide();
                m_settlementScreen.gameObject.SetActive(false);
            }
            else if(isWin == 4)
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(10000572).GetSystemString());
                if(RootScript.Instance != null)
                    RootScript.Instance.MainScreenShow();
                SceneSwitchNotify.Instance.Hide();
                m_settlementScreen.gameObject.SetActive(false);
            }
        }
        else if (action.GetActionType() == pNetActionType.PNET_ACTION_SET_FOLLOW_SOLDIER)
        {
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }
            Debug.Log("follow show face------------------9");
            byte soldierIndex = (byte)action.GetActionData();
            m_settlementScreen.FollowResultCallBack(soldierIndex);
        }
        else if (action.GetActionType() == pNetActionType.PNET_ACTION_PVP_RESULT)
        {
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }

            // Unboxes the action data as a byte and only then converts it to the result enum, so
            // the payload must be a boxed byte.
            PVP_RESULT_TYPE isWin = (PVP_RESULT_TYPE)(byte)action.GetActionData();
            PVPGameRewardInfo tempInfo = (PVPGameRewardInfo)action.GetAppendData();
            List<Reward_info> itemList = (List<Reward_info>)action.GetAppendData2();
            m_settlementScreen.ShowPvpResult(tempInfo, itemList, isWin);
            // The game controller learns of the end only after the screen has been handed the
            // result.
            GameController.Instance.OnPvpGameEnd(isWin);
        }
        base.NotifyActionResult(action, rst);
    }
}
