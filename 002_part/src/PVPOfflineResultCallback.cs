/*
 * Routes network action results to the offline PVP result screen passed to the constructor. A
 * successful offline-challenge result passes two values from a list to the screen and re-enables
 * its action button. A successful PVP info update branches on an integer code: it either reports a
 * fixed result to the screen, or shows a message, returns to the main screen and hides the result
 * screen. A follow action passes its byte result on without checking rst. Every action, whether
 * handled or not, then goes to the base callback.
 */
using UnityEngine;
using System.Collections.Generic;
internal class PVPOfflineResultCallback: PNetCallback
{
    private PVPOfflineResult m_pvpofflineResultScreen;
    public PVPOfflineResultCallback(PVPOfflineResult screen)
    {
        m_pvpofflineResultScreen = screen;
    }
    public override void NotifyActionResult(global::PNet.IPNetAction action, global::PNet.pNetResult rst)
    {
        if (action.GetActionType() == global::PNet.pNetActionType.PNET_ACTION_OFFLINECHALLENGE_RESULT)
        {
            if (rst == global::PNet.pNetResult.pNetResult_SUCCESS)
            {
                // The append data must be a list of at least two ints. Index 0 is passed first and
                // index 1 second to OnGotServerResult, while the log prints them in the opposite
                // order.
                List<int> tmpRstList = action.GetAppendData() as List<int>;
                HLog.LogWarning("----Got PNET_ACTION_OFFLINECHALLENGE_RESULT----a" +tmpRstList[1]+","+tmpRstList[0] );
                m_pvpofflineResultScreen.OnGotServerResult(tmpRstList[0], tmpRstList[1]);
                m_pvpofflineResultScreen.SetActionBtnIsAction();
            }
        }
        else if (action.GetActionType() == global::PNet.pNetActionType.PNET_ACTION_UPDATE_PVP_INFO)
        {
            if (rst == global::PNet.pNetResult.pNetResult_SUCCESS)
            {
                // The action data is unboxed straight to int, so it must hold a boxed int here.
                int result = (int)action.GetActionData();
                HLog.LogWarning("challenge result === " + result);
                // Codes outside 0 to 4 match no branch and leave the screen unchanged.
                if (result == 0) //challenge success
                {
                    // Code 0 reports a fixed 100 as the first value and 0 as the second, then
                    // refreshes resources.
                    int result2 = 100;
                    m_pvpofflineResultScreen.OnGotServerResult(result2, 0);
                    m_pvpofflineResultScreen.SetActionBtnIsAction();
                    ResourceScript.Instance.Refresh();                    
                }
                else if (result == 1)
                {
                    //challenge failed

                    LoadingNotify.Instance.Show(false);
                    NotifyScreen.Instance.ShowMessage(new TotemString(10000571).GetSystemString());
                    if (RootScript.Instance != null)
                    {
                        RootScript.Instance.MainScreenShow();
                    }
                    // Codes 1 to 4 all end by deactivating the result screen's GameObject. Codes 1
                    // and 4 also hide the loading notice, but codes 2 and 3 do not.
                    this.m_pvpofflineResultScreen.gameObject.SetActive(false);
                }
                else if (result == 2)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString("aaa").GetSystemString());
                    if (RootScript.Instance != null) RootScript.Instance.MainScreenShow();
                    this.m_pvpofflineResultScreen.gameObject.SetActive(false);
                }
                else if (result == 3)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString("aaa").GetSystemString());
                    RootScript.Instance.MainScreenShow();
                    this.m_pvpofflineResultScreen.gameObject.SetActive(false);
                }
                else if (result == 4)
                {
                    LoadingNotify.Instance.Show(false);
                    NotifyScreen.Instance.ShowMessage(new TotemString(10000572).GetSystemString());
                    if (RootScript.Instance != null)
                    {
                        RootScript.Instance.MainScreenShow();
                    }
                    this.m_pvpofflineResultScreen.gameObject.SetActive(false);
                }
            }
        }
        else if (action.GetActionType() == global::PNet.pNetActionType.PNET_ACTION_PLAYER_FOLLOW)
        {
            LoadingNotify.Instance.Show(false);
            // This branch does not look at rst. The action data is unboxed as a byte before it is
            // passed to the screen.
            byte result = (byte)action.GetActionData();
            m_pvpofflineResultScreen.NotifyFollowResultMS(result);
        }
        // Reached after every branch, including action types that no branch matches.
        base.NotifyActionResult(action, rst);
    }
}
