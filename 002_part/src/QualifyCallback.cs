/*
 * Handles network results for the qualifying screen, which is registered with pNet in the
 * constructor. m_dicQualifyingInfo holds one arrival flag for each of three responses: personal
 * info, challengeable opponents and the top ten. GetPlayerQualifyingInfo resets all three flags to
 * false, and GetQualifyingList resets only the opponents flag. The handlers set a flag to true and
 * refresh the screen. NotifyActionResult dispatches only when rst equals zero, and then handles
 * list refresh, power buying, upgrade, reward claiming and challenge payment results.
 * base.NotifyActionResult always runs last.
 */
using UnityEngine;
using System.Collections.Generic;


class QualifyCallback : PNetCallback
{
    QualifyingScreen m_screen;
    /// <summary>
    /// Keys for the three response flags held in m_dicQualifyingInfo.
    /// </summary>
    enum QUALIFYINFO
    {
        eINFO,
        eCANCHANLLENGE,
        eTOPTEN,

    }
    //需要刷新的界面元素（用于检测网络返回）
    Dictionary<QUALIFYINFO, bool> m_dicQualifyingInfo = new Dictionary<QUALIFYINFO, bool>();

    //自己玩家信息
    public PNet.QualifyingPlayerInfo m_playerinfo = new PNet.QualifyingPlayerInfo();

	/// <summary>
	/// Keeps the screen to refresh and registers this object with pNet so its results arrive here.
	/// </summary>
	public QualifyCallback(QualifyingScreen screen)
	{
		m_screen = screen;
		PNet.pNet.Instance.SetCallback(this);
    }

    //获得自己玩家信息
    public void GetPlayerQualifyingInfo()
    {
        // Clearing first lets the three Add calls run without a duplicate-key exception on a
        // second call.
        m_dicQualifyingInfo.Clear();
        m_dicQualifyingInfo.Add(QUALIFYINFO.eINFO, false);
        m_dicQualifyingInfo.Add(QUALIFYINFO.eCANCHANLLENGE, false);
        m_dicQualifyingInfo.Add(QUALIFYINFO.eTOPTEN, false);
    }

    public void GetQualifyingList()
    {
        // Resets only the opponents flag and leaves the personal-info and top-ten flags untouched.
        // The key is added if it is missing.
        if (!m_dicQualifyingInfo.ContainsKey(QUALIFYINFO.eCANCHANLLENGE))
        {
            m_dicQualifyingInfo.Add(QUALIFYINFO.eCANCHANLLENGE, false);
        }else{
            m_dicQualifyingInfo[QUALIFYINFO.eCANCHANLLENGE] = false;
        }
    }


    public override void NotifyActionResult(PNet.IPNetAction action, PNet.pNetResult rst)
    {
        // For any non-zero rst the switch is skipped and only the base handler runs.
        if (rst == 0)
        {
            #region 成功返回
            switch (action.GetActionType())
            {
                //自己的积分
                case PNet.pNetActionType.PNET_ACTION_QUALIFYING_GET_PERSONAL_INFO://222
                    // The indexer assignment adds the key if it is missing, so this works even
                    // before the reset methods have run.
                    m_dicQualifyingInfo[QUALIFYINFO.eINFO] = true;
                    m_screen.RefreshQualifyingScreen();

                    break;

                //可挑战玩家信息
                case PNet.pNetActionType.PNET_ACTION_QUALIFYING_GET_ENEMY_LIST://stc--218
                    m_dicQualifyingInfo[QUALIFYINFO.eCANCHANLLENGE] = true;
                    m_screen.RefreshQualifyingScreen();
                    break;
                case PNet.pNetActionType.PNET_ACTION_QUALIFYING_REFRESH_REUSLT:
                    // 0 marks the opponent list as arrived and refreshes the screen. 1 shows a
                    // random text from the config. In every case the loading overlay is hidden and
                    // refreshing is allowed again.
                    if ((int)action.GetActionData() == 0)
                    {
                        m_dicQualifyingInfo[QUALIFYINFO.eCANCHANLLENGE] = true;
                        m_screen.RefreshQualifyingScreen();

                    }
                    else if ((int)action.GetActionData() == 1)
                    {
                        if (null != NotifyScreen.Instance)
                        {

                            NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000150));
                        }

                    }

                    if (null != LoadingNotify.Instance)
                    {
                        LoadingNotify.Instance.Show(false);
                    }
                    uiAttachment.Instance.QualifyingScreenCanRefresh = true;
                  break; 
                //埋葬之地前十名排行榜
                case PNet.pNetActionType.PNET_ACTION_QUALIFYING_TOP_TEN://217
                    m_dicQualifyingInfo[QUALIFYINFO.eTOPTEN] = true;
                    m_screen.RefreshQualifyingScreen();
                    break;

                //竞技场购买体力
                case PNet.pNetActionType.PNET_ACTION_QUALIFYING_BUY_POWERFUL:
                    // Broadcast to the screen and all its children before the result is read, so
                    // every PlayerInfoScript row re-enables its challenge button whatever the
                    // outcome. DontRequireReceiver skips objects that lack the method.
                    m_screen.BroadcastMessage("RefreshState", null, SendMessageOptions.DontRequireReceiver);
                    byte buyStrengthResult = (byte)action.GetActionData();
                    if (buyStrengthResult == 0)
                    {
                        //成功
                        GameController.Instance.CurrentSelectedMapID = 20;
                        GameController.Instance.gamePlayMode = GamePlayMode.eGPM_Qualifying;
                        GameController.Instance.CurGameMode = GameMode.eGM_SinglePlayer;

                        GameController.Instance.PreparePlayers(20);
                        uiAttachment.Instance.isInQualifiChallenge = true;
                        uiAttachment.Instance.PreStartGame(true);
                        GameActionMgr.Instance.PostTotemAction(eCompleteType.eQualifyingTimes, null);
                    }
                    else
                    {
                        // Codes 1 and 2 do nothing. Codes 3 and 4 show a message and refresh the
                        // screen.
                        switch (buyStrengthResult)
                        {
            
                            case 1:
                                break;

                            case 2:
                                break;

                            case 3:
                                NotifyScreen.Instance.ShowMessage(new TotemString(10000573).GetSystemString());
                                if (m_screen != null)
                                {
                                    m_screen.RefreshQualifyingScreen();
                                }
                                //金币不足
                                break;

                            case 4:
                                NotifyScreen.Instance.ShowMessage(new TotemString(10000572).GetSystemString());
                                if (m_screen != null)
                                {
                                    m_screen.RefreshQualifyingScreen();
                                }
                                //竞技场次数不足
                                break;
                        }
                    }
                    break;

                //升级
                case PNet.pNetActionType.PNET_ACTION_QUALIFYING_UPGRADE_REQ:
                    // 0 plays the reward sound and effect and refreshes the screen. 1 shows a
                    // message. Any other value opens the mall.
                    byte upgrade = (byte)action.GetActionData();

                    if (upgrade == 0)
                    {
                        //playUISoundReward
                        GameController.Instance.PlayUISoundReward();
                        uiAttachment.Instance.ShowSuccessUpgradeFX(new TotemString(10001354).GetSystemString());

                        m_screen.RefreshQualifyingScreen();

                    }
                    else if (upgrade == 1)
                    {
                        NotifyScreen.Instance.ShowMessage(new TotemString(10000574).GetSystemString());

                        //金币不足
                    }
                    else
                    {
                        uiAttachment.Instance.ToMall();
                    }

                    break;


                case PNet.pNetActionType.PNET_ACTION_QUALIFYING_GET_REWARD:
                    LoadingNotify.Instance.Show(false);
                    // The reward message is shown only when an item template exists for
                    // reward.Obj_id, but the reward button is refreshed on every success.
                    int byteResult = (int)action.GetActionData();
                    if (byteResult == 0)
                    {
                        //提示窗口
                        GameController.Instance.PlayUISoundReward();
                        PNet.Reward_info reward = (PNet.Reward_info)action.GetAppendData();
                        string rewardMes = GameConf.Instance.GetRandomTextByID(10000024);
                        ItemInfoTemplate tmp = GameConf.Instance.GetItemInfoTemplateByID(reward.Obj_id);
                        if (tmp != null)
                        {
                            string rewardName = GameConf.Instance.GetRandomTextByID(tmp.m_ItemName_ID);
                            // Joins the three parts with spaces and a final "!". For example,
                            // prefix "A", obj_value 50 and name "B" give "A 50 B!".
                            string allRewardMess =string.Format( "{0} {1} {2}!", rewardMes, reward.obj_value, rewardName);
                            NotifyScreen.Instance.ShowMessage(allRewardMess);

                            HLog.Log("qualify get string:" + allRewardMess);
                        }
           

                        m_screen.RefreshBtnGetReward();
                    }
                    break;

                case PNet.pNetActionType.PNET_ACTION_QUALIFYING_CHALLENGE_RESULT:
                    if(null != LoadingNotify.Instance)
                    {
                        LoadingNotify.Instance.Show(false);
                    }

                    // Results 0, 1 and 4 refresh the screen, and 1 and 4 also show a message.
                    // Results 2 and 3 do nothing.
                    int payResult = (int)action.GetActionData();
                    HLog.LogError("[CTX]--------- PNET_ACTION_QUALIFYING_CHALLENGE_RESULT");
                    if (payResult == 0)//成功
                    {
                        if (m_screen != null)
                        {
                            m_screen.RefreshQualifyingScreen();
                        }
                    }
                    else if (payResult == 1)
                    {
                        NotifyScreen.Instance.ShowMessage(new TotemString(10000573).GetSystemString());
                        if (m_screen != null)
                        {
                            m_screen.RefreshQualifyingScreen();
                        }
                    }
                    else
                    if (payResult == 2)//金币不足
                    {

                    }
                    else if (payResult == 3)
                    {

                    }
                    else if (payResult == 4)
                    {
                        NotifyScreen.Instance.ShowMessage(new TotemString(10000572).GetSystemString());
                        if (m_screen != null)
                        {
                            m_screen.RefreshQualifyingScreen();
                        }
                    }

                    break;
            }
            #endregion
        }

        // Runs for every action, whether rst was zero or not.
        base.NotifyActionResult(action, rst);
    }
}
