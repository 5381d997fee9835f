/*
 * Receives network action results for the settlement screen and turns each successful one into
 * calls on the PVESettlement screen and on shared game state. The constructor stores the screen
 * and registers this object with the pNet singleton, after which results arrive through
 * NotifyActionResult. It branches on action type: PVE end, PVP end, follow result, instance info,
 * instance entry and world-boss result. Each branch unpacks its payload from the action's data
 * slots by casting. Failed results skip every branch, but all results are still passed to the base
 * class.
 */
using UnityEngine;
using PNet;
using System.Collections.Generic;

class PVESettlementCallback : PNetCallback
{
    PVESettlement m_pveScreen;

    public PVESettlementCallback(PVESettlement screen)
    {
        m_pveScreen = screen;
        // m_pveScreen is assigned before registering, since any result arriving after registration
        // uses it.
        PNet.pNet.Instance.SetCallback(this);
    }


    public override void NotifyActionResult(IPNetAction action, pNetResult rst)
    {
        if (rst == pNetResult.enSuccess)
        {
            if (action.GetActionType() == pNetActionType.PNET_S_PVE_END_FIGTH)
            {
                byte m_3star = (byte)action.GetAppendData2();
                PVE3StarReward2 info = (PVE3StarReward2)action.GetAppendData3();
                HLog.Log("PVESettlementCallback recive PVE result from server======m_3star=" + m_3star);
                HLog.Log("PVESettlementCallback recive PVE result from server");
                // The PVE payload is split over three slots: the star byte in slot 2, the
                // three-star reward in slot 3 and the end info in the main append slot.
                PVEEndInfo Info = (PVEEndInfo)action.GetAppendData();
                
                // Fill the player list info when player get some new player info when fight
                uiAttachment.Instance.UpdatePVEInfoList( Info );

                m_pveScreen.InitPveReward(Info);
                //Talkingdata event statistic:
                TalkingDataController.OnTalkingDataComplete("PVE_" + GameController.Instance.LocalPlayer.CurrentLevelId);
                // Only a victory counts toward ePVEWinTimes; other battle_result values only fill
                // the reward screen and send the completion event keyed by level id.
                if (Info.battle_result == (byte)GameController.PVE_RESULT_TYPE.PVE_RESULT_TYPE_VICTORY)
                {
                    GameActionMgr.Instance.PostTotemAction(eCompleteType.ePVEWinTimes,GameController.Instance.LocalPlayer.CurrentLevelId);

                }
                HLog.Log("PVESettlementCallback recive PVE result from server============settlement========");
            }
            else if (action.GetActionType() == pNetActionType.PNET_S_PVP_END)
            {
                //ret_type: 1-胜利 0-失败 4-平局 
                PVP_RESULT_TYPE ret_type = (PVP_RESULT_TYPE)(byte)action.GetActionData();
                // The byte from the action data is cast straight to the enum. A value matching
                // none of the three results adds no DefeatResult entry.
                GameController.Instance.OnPvpGameEnd(ret_type);
				PVPGameRewardInfo info=(PVPGameRewardInfo)action.GetAppendData();


                Dictionary<string, object> eventDataDic = new Dictionary<string, object>();
                eventDataDic.Add("PlayerLevel", GameController.Instance.LocalPlayer.Level.ToString());

                bool isPVPNormalGame = true;
                int winTimes = 0;
                // Elite matches are the only non-normal case; every other match type takes the
                // normal branch.
                if (GameController.Instance.PvpMatchType == PVP_MATCH_TYPE.PVP_ELITE_MATCH)
                {
                    isPVPNormalGame = false;
                }
                if (isPVPNormalGame)
                {
                    winTimes = PNet.pNet.Instance.GetLocalPlayer().GetPvpNormalMaxWin();

                    if (ret_type == PVP_RESULT_TYPE.PVP_RESULT_TYPE_VICTORY)
                    {
                        eventDataDic.Add("DefeatResult", new TotemString(36000013).GetSystemString());
                        winTimes += 1;
                    }
                    else if (ret_type == PVP_RESULT_TYPE.PVP_RESULT_TYPE_FAIL)
                    {
                        eventDataDic.Add("DefeatResult", new TotemString(36000014).GetSystemString());
                    }
                    else if (ret_type == PVP_RESULT_TYPE.PVP_RESULT_TYPE_TIE)
                    {
                        eventDataDic.Add("DefeatResult", new TotemString(36000015).GetSystemString());
                    }
                    // Only the normal branch records the opponent type, depending on whether the
                    // game was against a robot.
                    if (GameController.Instance.isRobotGame)
                    {

                        eventDataDic.Add("TargetType", new TotemString(36000016).GetSystemString());
                    }
                    else
                    {
                        eventDataDic.Add("TargetType", new TotemString(36000008).GetSystemString());
                    }
               
                    int FightTime = (int)GameController.Instance.DurationTime;
                    // Integer division rounds up to the next multiple of 15, and an exact multiple
                    // also moves up a step: 40 gives 55/15 = 3, so 45; 30 gives 45/15 = 3, so 45;
                    // 0 gives 15.
                    FightTime = (FightTime + 15) / 15 * 15;
                    eventDataDic.Add("FightTime", FightTime.ToString());
                    eventDataDic.Add("RewardType", info.random_reward_type.ToString());
                }
                else
                {
                    winTimes = PNet.pNet.Instance.GetLocalPlayer().GetPvpEliteMaxWin();

                    if (ret_type == PVP_RESULT_TYPE.PVP_RESULT_TYPE_VICTORY)
                    {
                        eventDataDic.Add("DefeatResult", new TotemString(36000013).GetSystemString());
                        winTimes += 1;
                        // Only the elite branch sets is_local_player_win, and a tie sets it false,
                        // the same as a loss.
                        GameController.Instance.is_local_player_win = true;
                    }
                    else if (ret_type == PVP_RESULT_TYPE.PVP_RESULT_TYPE_FAIL)
                    {
                        eventDataDic.Add("DefeatResult", new TotemString(36000014).GetSystemString());
                        GameController.Instance.is_local_player_win = false;
                    }
                    else if (ret_type == PVP_RESULT_TYPE.PVP_RESULT_TYPE_TIE)
                    {
                        eventDataDic.Add("DefeatResult", new TotemString(36000015).GetSystemString());
                        GameController.Instance.is_local_player_win = false;
                    }

                    int FightTime = (int)GameController.Instance.DurationTime;
                    FightTime = (FightTime + 15) / 15 * 15;
                    eventDataDic.Add("FightTime", FightTime.ToString());
                    eventDataDic.Add("RewardType", info.random_reward_type.ToString());

                }
                // The event name depends on the mode, while the fields are the same apart from
                // TargetType.
                if (isPVPNormalGame)
                {
                    TalkingDataController.OnTalkingDataEvent(new TotemString(36000017).GetSystemString(), eventDataDic);
                }
                else
                {
                    TalkingDataController.OnTalkingDataEvent(new TotemString(36000018).GetSystemString(), eventDataDic);
                }

                // The screen is filled after the analytics event is sent, and this runs for every
                // PVP result type.
                m_pveScreen.InitPvpBaseReward(info);
                m_pveScreen.SetActionBtnIsAction();
				HLog.Log("PveSettlementCallback pvp game result ------------- random reward "
						 + info.random_reward_type + ", " 
						 + info.random_reward_id   + ", "
						 + info.random_reward_count + ", " 
                         + info.item_type);
            }
            else if (action.GetActionType() == pNetActionType.PNET_S_PVP_INFORM_FOLLOW_RESULT)
            {
                byte result = (byte)action.GetActionData();
                m_pveScreen.NotifyFollowResultMS(result);
            }
            else if (action.GetActionType() == pNetActionType.PNET_S_GET_INSTANCE_INFO)
            {
                int result = (int)action.GetActionData();
                // Zero is the only success code; any other value updates nothing and leaves
                // CurUserInstanceInfo as it was.
                if (result == 0)//成功
                {
                    List<Reward_info> lstInfo = (List<Reward_info>)action.GetAppendData2();
                    UserInstanceInfo instanceInfo = (UserInstanceInfo)action.GetAppendData();
                    m_pveScreen.InitInstanceReward(lstInfo, instanceInfo);
                    GameController.Instance.CurUserInstanceInfo = instanceInfo;

                }
            }

            else if (action.GetActionType() == pNetActionType.PNET_S_ENTER_INSTANCE)
            {
                int result = (int)action.GetActionData();
                // Only a zero result starts the instance; any other result gets no handling here
                // beyond the base call.
                if (result == 0)
                {
                    GameController.Instance.StartInstance();
                }
            }
            else if (action.GetActionType() == pNetActionType.PNET_S_WORLDBOSS_KILL_RESULT)
            {
                // This response comes whole in the action data rather than an append slot. The
                // reward screen is always initialised before a message is chosen from info.result.
                pNetMsgWorldBossResultRespone info = (pNetMsgWorldBossResultRespone)action.GetActionData();
                m_pveScreen.InitWorldBossReward(info.result, info.flag);
                if (info.result == (byte)GameController.GAME_RESULT.GAME_RESULT_WIN)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(10001178).GetSystemString());//"恭喜您获得了胜利！");
                }
                else if (info.result == (byte)GameController.GAME_RESULT.GAME_RESULT_LOST)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(10001175).GetSystemString());//"对方的战力太强了！");
                }
                else if (info.result == (byte)GameController.GAME_RESULT.GAME_RESULT_EVENEVED)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(10001080).GetSystemString());//"双方不分上下！");
                }
                else if (info.result == 4)//世界Boss战胜之后提示可以获得的奖励
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(10001177).GetSystemString());//"恭喜您通关了！");
                }
                else if (info.result == 5)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(10001178).GetSystemString());//"恭喜您通关了！");
                }
                else if (info.result == 6)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(36000019).GetSystemString());//"您的体力正在增加！");
                }
            }

        }
        base.NotifyActionResult(action, rst);
    }
}
