/*
 * Handles network results for the PVE screen. The constructor registers this object with pNet as
 * its callback. StartBarrier records the chosen level and land, sends the start request and
 * disables the start button. NotifyActionResult branches on the action type: start game, level
 * list, daily three-star rewards, farming, farm upgrade, map-farm info, map farming and farm
 * rewards. Each branch reads a result code from GetActionData and payloads from the append-data
 * slots, then updates uiAttachment's shared state and the screen. StartPveGame picks a map level
 * and launches the match, using the level and land saved by StartBarrier.
 */
using UnityEngine;
using System.Collections.Generic;
class PveCallback : PNetCallback
{
    /// <summary>
    /// The screen whose buttons, lists and farming state this callback updates.
    /// </summary>
    private PVEScreen m_pveScreen;
    /// <summary>
    /// Set by StartBarrier and read by StartPveGame and by the level tag sent when a game starts.
    /// </summary>
    private int m_level;
    private int m_landid;
    public PveCallback(PVEScreen pveScreen)
    {
        m_pveScreen = pveScreen;
        // Registers this object with pNet so that pNet's action results are delivered to
        // NotifyActionResult.
        PNet.pNet.Instance.SetCallback(this);
    }
    //开始挑战
    public void StartBarrier(int level,int landID)
    {
        m_level = level;
        m_landid = landID;
        PNet.pNet.Instance.SendPVEStartGameRequest(level);

        // The start button is re-enabled only when a start-game reply arrives with PNET_S_OK. Any
        // other rst leaves it disabled.
        m_pveScreen.SetStartBtnIsEnabled(false);
    }

    public override void NotifyActionResult(PNet.IPNetAction action, PNet.pNetResult rst)
    {
        //请求PVE开始游戏结果
        if (action.GetActionType() == PNet.pNetActionType.PNET_ACTION_PVE_START_GAME)
        {
            if (rst == PNet.pNetResult.PNET_S_OK)
            {
                m_pveScreen.SetStartBtnIsEnabled(true);

                // Codes 0, 1, 2 and 4 have their own branches. Every other value, including 3,
                // only writes the prerequisite log line.
                short result = (short)action.GetActionData();
                if (result == 0)
                {
                    //成功
                    if (LoadingNotify.Instance != null)
                    {
                        LoadingNotify.Instance.Show(true);
                    }
                    // Relies on m_level and m_landid from the earlier StartBarrier call.
                    StartPveGame();

                    //统计talkingdata
                    TalkingDataController.OnTalkingDataBegin("PVE_" + m_level);
                }
                else if (result == 1)
                {
                    //体力不足
                    HLog.LogWarning("~~~~ PVECallBack startGame ---- current energy " 
                        + GameController.Instance.LocalPlayer.PNetPlayer.GetPower() 
                        + ", not enough"
                        );

                    NotifyScreen.Instance.Show(NotifyScreen.NOTIFY_TYPE.NOTIFY_POWER_NOT_ENOUGH);
                }
                else if (result == 2)
                {
                    //前置关卡不符
                    HLog.Log("-----------------prerequisite  unmatched");
                }
                else if (result == 4)
                {
                    //vip等级不够
                    NotifyScreen.Instance.ShowMessage(new TotemString(10000621).GetSystemString(), Color.yellow);
                }
                else
                {
                    //前置关卡不符
                    HLog.Log("-----------------prerequisite unmatched");
                }
            }
        }
        
        //请求pve列表
        else if (action.GetActionType() == PNet.pNetActionType.PNET_ACTION_PVE_LIST)
        {
            HLog.Log("-------------------callback PNET_ACTION_PVE_LIST");
            // The action data holds the level list and the append data holds the strength cost.
            List<PNet.PVEInfo> pveList = (List<PNet.PVEInfo>)action.GetActionData();                    

            uiAttachment.Instance.strength_cost = (int)action.GetAppendData();
            // The old list object is emptied before the field is pointed at the new list, so any
            // other holder of the old reference sees an empty list.
            uiAttachment.Instance.m_listPVEInfo.Clear();
            uiAttachment.Instance.m_listPVEInfo = pveList;
            
            // The PVE screen is shown only after its level data and strength cost are in place.
            m_pveScreen.gameObject.SetActive(true);
        }
        else if (action.GetActionType() == PNet.pNetActionType.PNET_ACTION_3STAR_DAILYREWARD_INFO)
        {
            // The short in the action data is only logged. The reward entries themselves come from
            // the append data.
            short list_num = (short)action.GetActionData();
            HLog.Log("-------------------callback PNET_ACTION_3STAR_REWARD--------------list_num = " + list_num);

            List<PNet.PVE3StarReward> pveList = (List<PNet.PVE3StarReward>)action.GetAppendData();
            if(pveList == null)
            {
                HLog.LogError("----------no GetAppendData-----------list_num = " );
            }
            // The null check in the loop condition lets a missing list fall through after the
            // error log without throwing.
            for (int i = 0; pveList != null && i < pveList.Count; i++)
            {
                // Only pve_ids not yet in the buffer are added. A later entry with an id already
                // present is ignored, so the first reward stored for each level is kept.
                if(!uiAttachment.Instance.m_PVE3StarDailyRewardBuff.ContainsKey(pveList[i].pve_id))
                {
                    PNet.PVEEndInfo rewardInfo = new PNet.PVEEndInfo();
                    rewardInfo.pve_id = pveList[i].pve_id;
                    rewardInfo.base_coin = pveList[i].base_coin;
                    rewardInfo.base_exp = pveList[i].base_exp;
                    rewardInfo.random_reward_type = pveList[i].reward_type;
                    rewardInfo.random_reward_id = pveList[i].reward_id;
                    rewardInfo.random_reward_count = pveList[i].reward_count;
                    HLog.Log("===========m_PVE3StarDailyRewardBuff======add==========" + rewardInfo.pve_id);
                    uiAttachment.Instance.m_PVE3StarDailyRewardBuff.Add(rewardInfo.pve_id, rewardInfo);                 
                } 
            }            
        }
        //菜园
        else if (action.GetActionType() == PNet.pNetActionType.PNET_ACTION_PVE_FARM_DO_FARM_REQ)
        {
            // Result byte 0 means success. On success, strength is refreshed, the farm count is
            // read from AppendData2 and the reward list from AppendData. Every non-zero branch
            // clears IsFarming so the screen can try again. The success branch leaves IsFarming as
            // it is.
            if ((byte)action.GetActionData() == 0)
            {
                //成功
                StrengthMgr.Instance.Refresh();
                // Stored before ModifyPVEList and FarmSuccess run, so the screen sees the new farm
                // count.
                uiAttachment.Instance.pveFarmTimes =(int) action.GetAppendData2();

                m_pveScreen.ModifyPVEList();
                m_pveScreen.FarmSuccess((List<PNet.GameRewardInfo>)action.GetAppendData());

                // Reports the completed farming action with the GlobalDef.PveRakeTime value.
                GameActionMgr.Instance.PostTotemAction(
                    eCompleteType.ePveRake,
                    GlobalDef.PveRakeTime
                    );
            }
            else if ((byte)action.GetActionData() == 1)
            {
                //此功能没开启
                NotifyScreen.Instance.ShowMessage(new TotemString(10000472).GetSystemString());
                m_pveScreen.IsFarming = false;
            }
            //VIP等级不足
            else if ((byte)action.GetActionData() == 3)
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(10000621).GetSystemString());
                m_pveScreen.IsFarming = false;
            }
            //耐力不足，弹出购买工作
            else if ((byte)action.GetActionData() == 4)
            {
                uiAttachment.Instance.ToMall();
                m_pveScreen.IsFarming = false;
            }
            //收获倍数已满
            else if ((byte)action.GetActionData() == 5)
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(10001100).GetSystemString());
                m_pveScreen.IsFarming = false;
            }
            else
            {
                //服务器返回失败消息提示
                NotifyScreen.Instance.ShowMessage(new TotemString(10000473).GetSystemString());
                m_pveScreen.IsFarming = false;
            }
        }
        //菜园升级
        else if (action.GetActionType() == PNet.pNetActionType.PNET_ACTION_PVE_FARM_UPGRADE_REQ)
        {
            // 0 means success. The int in the append data is the next farm credit, which sets the
            // gift button state. Codes 1 and 2 show messages, and any other code does nothing.
            if ((int)action.GetActionData() == 0)
            {
                GameController.Instance.PlayUISoundReward();

                string showString = new TotemString(10001197).GetSystemString();
                uiAttachment.Instance.ShowSuccessUpgradeFX(showString);
                int nextFarmCredit = (int)action.GetAppendData();

                // Level data is rebuilt before the gift button is updated from the new credit.
                m_pveScreen.InitLevelDataList();
                m_pveScreen.SetLibaoBtnState(nextFarmCredit);
            }
            //金币不足
            else if ((int)action.GetActionData() == 1)
            {
                if (null != NotifyScreen.Instance)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(10001314).GetSystemString());
                }

            }
            //要领取的不是下一级礼包
            else if ((int)action.GetActionData() == 2)
            {
                if (null != NotifyScreen.Instance)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(10001317).GetSystemString());
                }
            }
        }
        else if (action.GetActionType() == PNet.pNetActionType.PNET_ACTION_PVE_FARM_GET_MAP_FRAM_INFO)
        {
            // The loading overlay is hidden before the result is checked, so it closes whatever
            // the outcome.
            if(null != LoadingNotify.Instance)
            {
                LoadingNotify.Instance.Show(false);
            }

            // Result 0 opens the map farms with the full response. Results 1 and 2 show messages,
            // and any other value does nothing.
            PNet.pNetMsgMapFramInfoRespone respone = (PNet.pNetMsgMapFramInfoRespone)action.GetActionData();
            if (respone.result == 0)
            {
                m_pveScreen.OpenMapFarms(respone);
            }
            //key错误
            else if (respone.result == 1)
            {
                if (null != NotifyScreen.Instance)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(10001392).GetSystemString(),Color.yellow);
                }
            }
            //已经没有次数了
            else if (respone.result == 2)
            {
                if (null != NotifyScreen.Instance)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(10001391).GetSystemString());
                }
            }
        }
        else if (action.GetActionType() == PNet.pNetActionType.PNET_ACTION_PVE_FARM_DO_MAP_FARM_REQ)
        {
            if (null != LoadingNotify.Instance)
            {
                LoadingNotify.Instance.Show(false);
            }
            // Result 0 means success. Result 1 opens the strength menu and result 2 opens the
            // mall. Other values do nothing.
            if ((int)action.GetActionData() == 0)
            {
                //成功
                List<PNet.PVEId> pveidList = (List<PNet.PVEId>)action.GetAppendData();

                // Each returned level gets its new play count written to both uiAttachment and the
                // screen, so the two stay in step.
                foreach(PNet.PVEId p in pveidList)
                {
                    uiAttachment.Instance.UpdatePVEInfoPlayTimesById(p.pve_id, p.fram_times);
                    m_pveScreen.SetLevelPlayTimes(p.pve_id, p.fram_times);
                }


                int nextcredit = (int)action.GetAppendData3();

                // The reward list and next credit must be set before InitFramSoldiers, which runs
                // after them.
                m_pveScreen.MapFarmRewardList = (List<PNet.GameRewardInfo>)action.GetAppendData2();
                m_pveScreen.m_NextCredit = nextcredit;
                m_pveScreen.InitFramSoldiers();

                //通知成功
                if (GameController.Instance.m_InstanceType == InstanceType.ELITE)
                {
                    GameActionMgr.Instance.PostTotemAction(eCompleteType.ePlayEliteInstance, 0);
                }
                else if (GameController.Instance.m_InstanceType == InstanceType.BOUNTY)
                {
                    GameActionMgr.Instance.PostTotemAction(eCompleteType.ePlayBountyInstance, 0);
                }
                else if (GameController.Instance.m_InstanceType == InstanceType.HERO)
                {
                    GameActionMgr.Instance.PostTotemAction(eCompleteType.ePlayHeroInstance, 0);
                }
            }
            //体力不足，弹出购买工作
            else if ((int)action.GetActionData() == 1)
            {
                m_pveScreen.OpenStrengthMenu();
            }
            //没有次数了
            else if ((int)action.GetActionData() == 2)
            {
                m_pveScreen.OpenMallMenu();
            }
        }
        //获取菜园奖励
        else if (action.GetActionType() == PNet.pNetActionType.PNET_ACTION_PVE_FARM_GET_FRAM_REWARD)
        {
            if (null != LoadingNotify.Instance)
            {
                LoadingNotify.Instance.Show(false);
            }

            // Same payload layout as map farming: AppendData3 holds the next credit and
            // AppendData2 the rewards. Code 1 opens the mall and code 2 is ignored.
            if ((int)action.GetActionData() == 0)
            {
                //成功
                int nextcredit = (int)action.GetAppendData3();

                m_pveScreen.MapFarmRewardList = (List<PNet.GameRewardInfo>)action.GetAppendData2();
                m_pveScreen.m_NextCredit = nextcredit;
                m_pveScreen.InitMapFarmReward();
            }
            else if ((int)action.GetActionData() == 1)
            {
                uiAttachment.Instance.ToMall();
            }
            else if ((int)action.GetActionData() == 2)
            {
            }
        }

        // Runs for every action type, including ones this class does not handle and start-game
        // replies that were not OK.
        base.NotifyActionResult(action, rst);
    }


    /// <summary>
    /// Copies the saved level and land ids into the local player, chooses the map level and starts
    /// the game.
    /// </summary>
    void StartPveGame()
    {
        GameController.Instance.LocalPlayer.CurrentLevelId = m_level;
        GameController.Instance.LocalPlayer.CurrentMapId = m_landid;
        HiccupPlayer player = GameController.Instance.LocalPlayer;
        // 2个玩家，随机电脑,首先使用等关卡的地图
        int searchedLevelID = 0;
        // A positive id from the configured land/level mapping is used directly.
        int _mapID = GameConf.Instance.GetMapIDByNewLevelID(player.CurrentMapId, player.CurrentLevelId);
        if(_mapID > 0)
        {
            searchedLevelID = _mapID;
        }
        else 
        {
            // Otherwise every level that is usable and has m_iMaxPlayer equal to 2 is collected.
            // One is picked with Random.Range, whose int upper bound is exclusive; for example, 3
            // entries give an index from 0 to 2.
            List<int> listEnd = new List<int>();
            foreach(ConfLogicLevel level in GameConf.Instance.ConfLevelTemplates)
            {
                if(level.m_isCanUsing && level.m_iMaxPlayer == 2)
                {
                    listEnd.Add(level.m_iLeveID);
                }
            }
            
            int index = Random.Range(0, listEnd.Count);
            searchedLevelID = listEnd[index];
            
        }

        // Players are prepared for the chosen level before PreStartGame(true) starts the match.
        GameController.Instance.PreparePlayers(searchedLevelID);
        HLog.LogWarning("~~~~ PVECallBack startGame ---- current energy " + player.PNetPlayer.GetPower());
        uiAttachment.Instance.PreStartGame(true);
    }
}
