/*
 * Turns decoded server replies into changes to the local player and notifications for listeners.
 * The replies cover shop and real-money purchases, item lists, battle configs, matchmaking, chat,
 * profile edits, leaderboards, soldier upgrades and evolution, instances, login, version checks,
 * power and mail. Each handler casts Packet.GetMessage(pack) to its message type and writes
 * changes into m_curLocalPlayer, usually only when the result code shows success. It then fills a
 * pNetAction with Type, ActionData and AppendData and passes it to Callback when Callback is
 * non-null. Callback is always given PNET_S_OK, so the server's real outcome travels inside
 * ActionData or AppendData. State shared across handlers includes m_curLocalPlayer, m_gameLobby,
 * the cached leaderboard rows with their m_have_got_* flags (which OnNotifyUpdate clears), and
 * m_LastprocessMailHash for mail replies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PNet
{
    public partial class pNet : IPNet
    {
        /// <summary>
        /// Handles a shop purchase reply. The balance is written before the result is checked, so
        /// the server's current balance is stored whatever the outcome. A money_type of 1 maps to
        /// diamonds and 0 to gold; any other value leaves both balances untouched.
        /// </summary>
        void OnBuyItemResponse(Packet pack)
        {
            pNetMsgMallItemBuyRespone msg = (pNetMsgMallItemBuyRespone)Packet.GetMessage(pack);
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_BUY_MALL;

            if (msg.money_type == 1)
            {
                // change local credit
                m_curLocalPlayer.SetMoney(msg.money_value_current, PRODUCT_TYPE.MONEY_DIAMOND);
            }
            else if (msg.money_type == 0)
            {
                // change gold
                m_curLocalPlayer.SetMoney(msg.money_value_current, PRODUCT_TYPE.MONEY_GOLD);
            }

            // Rewards are granted only when result is 0. Each Reward_info is copied field by field
            // into a fresh GameRewardInfo and passed to OnGetRewardFinal, in list order. A list of
            // three rewards makes three calls.
            if (msg.result == 0)
            {
                var items = new List<Reward_info>();
                items = msg.m_reward_list;
                for (int i = 0; i < items.Count; i++)
                {
                    GameRewardInfo rewardInfo;
                    rewardInfo = new GameRewardInfo();
                    rewardInfo.reward_type = items[i].obj_type;
                    rewardInfo.reward_id = items[i].Obj_id;
                    rewardInfo.reward_count = items[i].obj_value;
                    rewardInfo.item_pos = items[i].Position;
                    rewardInfo.item_expire_time = items[i].Expire_time;
                    rewardInfo.item_type = items[i].Item_type;                   
                    m_curLocalPlayer.OnGetRewardFinal(rewardInfo);
                }
            }
            // The purchase limit record is changed only for a positive limit_type. A limit_type of
            // 0 or below skips the update, and the limit record keyed by this type and shop_id
            // stays as it was.
            if (msg.limit_type > 0)
            {
                m_curLocalPlayer.ModifyPlayerLimitInfo(msg.limit_type, msg.shop_id, msg.limit_value);
            }
            // ActionData carries the server result as an int, while Callback always gets
            // PNET_S_OK, so listeners must read ActionData to tell success from failure.
            // AppendData holds the reward list and AppendData2 the shop id, both set whether or
            // not the purchase succeeded.
            action.ActionData = (int)msg.result;
            action.AppendData = msg.m_reward_list;
            action.AppendData2 = msg.shop_id;
            
            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// The flag is set before the message is cast or applied, so other code sees the item list
        /// as received from the first line of this handler onward.
        /// </summary>
        void OnUserItemListResponse(Packet pack)
        {
            m_have_got_user_item_list = true;
            pNetMsgUserItemRespone msg = (pNetMsgUserItemRespone)Packet.GetMessage(pack);
            m_curLocalPlayer.OnGetUserItem(msg);
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_GET_USER_ITEM;

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// Handles a real-money purchase reply. moneyType is cast straight to PRODUCT_TYPE, so the
        /// server's numeric code has to line up with the enum's values. The balance is written only
        /// on result 0.
        /// </summary>
        void OnRMBBuyItemResponse(Packet pack)
        {
            pNetMsgRMBBuyRespone msg = (pNetMsgRMBBuyRespone)Packet.GetMessage(pack);

            if(msg.result == 0)
            {
                m_curLocalPlayer.SetMoney(msg.moneyValue, (PRODUCT_TYPE)msg.moneyType);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_RMBBUYITEM;
            action.ActionData = msg.result;
            // Packs both amounts into a Vector2 as floats: x is moneyDelta and y is the new
            // moneyValue. For example, a delta of 60 and a balance of 160 arrive as (60, 160).
            action.AppendData = new Vector2(msg.moneyDelta, msg.moneyValue);
            
            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// Replaces the cached battle configs as a whole. The dictionary is cleared first, so
        /// configs missing from the reply do not survive locally. It is then refilled from the
        /// first conf_count entries of conf_list, keyed by conf_id.
        /// </summary>
        void OnGetBattleConfRespone(Packet pack)
        {
            pNetMsgGetBattleConfResponse msg = (pNetMsgGetBattleConfResponse)Packet.GetMessage(pack);

            // store battle conf
            m_curLocalPlayer.GetBattleConfDict().Clear();
            // conf_count drives the loop rather than conf_list.Count. A count larger than the list
            // throws an out-of-range error, and a repeated conf_id makes Dictionary.Add throw.
            for (int i = 0; i < msg.conf_count; i++)
            {
                m_curLocalPlayer.GetBattleConfDict().Add(msg.conf_list[i].conf_id, msg.conf_list[i]);
            }
            // Runs only after the dictionary is fully refilled, so it works from the new set of
            // configs. The default and offline-defense ids are assigned afterwards.
            m_curLocalPlayer.SetInstanceBattleConf();
            m_curLocalPlayer.SetDefaultBattleConfId(msg.default_conf_id);
            m_curLocalPlayer.SetOfflineDefenseBattleConfId(msg.offline_defense_id);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_GET_SOLDIER_CONF;
            action.ActionData = msg.conf_list;
            
            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// Handles a save reply for one battle config. On result 0, the default and offline-defense
        /// flags are checked independently, so a single save can make the saved conf_id both the
        /// default and the offline-defense config. AppendData is assigned only on success.
        /// </summary>
        void OnSaveBattleConfRespone(Packet pack)
        {
            pNetMsgSetBattleConfRespone msg = (pNetMsgSetBattleConfRespone)Packet.GetMessage(pack);
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_SET_BATTLE_CONF;
            action.ActionData = (int)msg.result;
            if (msg.result == 0)
            {
                action.AppendData = msg.is_default_conf;
                if (msg.is_default_conf)
                {
                    m_curLocalPlayer.SetDefaultBattleConfId(msg.battle_conf.conf_id);
                }
                if (msg.is_offline_defense_conf)
                {
                    m_curLocalPlayer.SetOfflineDefenseBattleConfId(msg.battle_conf.conf_id);
                }
            }
            else
            {
                NetLog.LogWarning("-------------- pNet OnSaveBattleConfRespone, failed to save battle conf id " + msg.battle_conf.conf_id);
            }

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// The elite match start and end times are stored on every reply, whatever msg.result
        /// holds. Only the result itself goes to listeners.
        /// </summary>
        void OnGameMatchRespone(Packet pack)
        {
            pNetMsgMatchRespone msg = (pNetMsgMatchRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_MATCH_RESPONE;
            action.ActionData = msg.result;

            SetEliteMatchStartTime(msg.start_time_elite_match);
            SetEliteMatchEndTime(msg.end_time_elite_match);

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// Passes the player count and list through unchanged. Nothing is cached locally.
        /// </summary>
        void OnGetPlayerListRespone(Packet pack)
        {
            pNetMsgGetPlayerListRespone msg = (pNetMsgGetPlayerListRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_GET_PLAYER_LIST;
            action.ActionData = (int)msg.player_num;
            action.AppendData = msg.player_list;

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// Creates and attaches a new lobby room on every match notification, regardless of
        /// msg.result. Unlike OnPvpRobotRespone, it does not make the player leave a room they are
        /// already in.
        /// </summary>
        void OnGameMatchNotify(Packet pack)
        {
            pNetMsgMatchResultNotify msg = (pNetMsgMatchResultNotify)Packet.GetMessage(pack);

            // create a room
            m_curLocalPlayer.gameRoom = m_gameLobby.AddGameRoom();

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_MATCH_RESULT;
            action.ActionData = msg.result;
            

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// Builds a two-seat robot match locally. The player first leaves any current room so they
        /// are never in two rooms. Then a new room with a two-player cap is created, with the local
        /// player as host in seat 0 and the robot in seat 1.
        /// </summary>
        void OnPvpRobotRespone(Packet pack)
        {
            pNetMsgPvpRobotRespone msg = (pNetMsgPvpRobotRespone)Packet.GetMessage(pack);

            if (m_curLocalPlayer.gameRoom != null)
            {
                m_curLocalPlayer.gameRoom.PlayerLeave(m_curLocalPlayer);
            }
            
            m_curLocalPlayer.gameRoom = m_gameLobby.AddGameRoom();
            m_curLocalPlayer.gameRoom.SetMaxPlayerCount(2);
            m_curLocalPlayer.SetHost(true);
            m_curLocalPlayer.SetSeat(0);

            // add a player
            int playerId = 8888;
            // The robot is added to the lobby under the fixed id set just above, not an id from
            // the message. Its name, level, head picture and rank come from robot_player_info,
            // with the rank narrowed to short.
            pNetPlayer player = m_gameLobby.AddPlayer(playerId);

            player.SetPlayerName(msg.robot_player_info.nick);
            player.SetPlayerLevel(msg.robot_player_info.level);
            player.SetHeadPic(msg.robot_player_info.head_icon);
            player.SetHonorRank((short)msg.robot_player_info.rank);
            player.SetSeat(1);

            // ActionData is the raw robot info from the server, and AppendData is the lobby player
            // object built from it.
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_PVP_ROBOT;
            action.ActionData = msg.robot_player_info;
            action.AppendData = player;
            
            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }

            // The state changes to gameplay only after Callback returns. Listeners therefore
            // handle the PVP_ROBOT action while the previous state is still current.
            ChangeToState(pNetState.PNET_STATE_GAMEPLAY, pNetResult.PNET_S_OK);
        }

        /// <summary>
        /// Listeners get an action with only its Type set; no ActionData or AppendData is filled
        /// in.
        /// </summary>
        void OnFightCapacityRespone(Packet pack)
        {
            pNetMsgFightCapacityRespone msg = (pNetMsgFightCapacityRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_GET_FIGHT_CAPACITY;
            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// In this reply the chat message info goes in ActionData and the result byte in
        /// AppendData, the reverse of the slot order most handlers here use.
        /// </summary>
        void OnChatMsgBroadcastRespone(Packet pack)
        {
            pNetMsgChatBroadcastResponse msg = (pNetMsgChatBroadcastResponse)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_CLIENT_SEND_MSG;

            byte res = msg.result;

            action.ActionData = msg.chat_message_info;
            action.AppendData = res;

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// The local nick name changes only on result 0. AppendData still carries the nick_name
        /// from the reply on failure.
        /// </summary>
        void OnChangeNickNameRespone(Packet pack)
        {
            pNetMsgChangeNickNameResponse msg = (pNetMsgChangeNickNameResponse)Packet.GetMessage(pack);

            if (msg.result == 0)
            {
                //change local nick name
                m_curLocalPlayer.SetPlayerName(msg.nick_name);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_CHANGE_NICK_NAME;
            action.ActionData = msg.result;
            action.AppendData = msg.nick_name;

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// Applies the new head picture with no result check, then reports it to listeners.
        /// </summary>
        void OnChangeHeadPicRespone(Packet pack)
        {
            pNetMsgChangeHeadPicResponse msg = (pNetMsgChangeHeadPicResponse)Packet.GetMessage(pack);

            //change local head_pic
            m_curLocalPlayer.SetHeadPic(msg.new_headPic);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_CHANGE_HEADPIC;
            action.ActionData = msg.new_headPic;

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// Builds the player's own PVE leaderboard row from the local profile (id, name, level
        /// narrowed to short) plus the server's user_rank and user_value. The row and the list are
        /// cached together with a received flag, which an update notice of type 1 clears.
        /// </summary>
        void OnPVEBillboardRespone(Packet pack)
        {
            pNetMsgPVEBillboardResponse msg = (pNetMsgPVEBillboardResponse)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_PVE_BILLBOARD;
            PVERankInfo rankInfo = new PVERankInfo();

            rankInfo.player_id = m_curLocalPlayer.GetPlayerId();
            rankInfo.player_level = (short)m_curLocalPlayer.GetPlayerLevel();
            rankInfo.player_name = m_curLocalPlayer.GetPlayerName();
            rankInfo.player_rank = msg.user_rank;
            rankInfo.pve_level = msg.user_value;

            action.ActionData = rankInfo;
            action.AppendData = msg.rank_list;

            // These cached fields keep the last reply for later reads. They are overwritten whole
            // on each reply rather than merged.
            m_pveRank = rankInfo;
            m_pve_rank_list = msg.rank_list;
            m_have_got_pve_billboard_list = true;

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// Same pattern as the PVE leaderboard: the player's own row comes from the local profile
        /// plus user_rank and user_score from the server, and the row, list and flag are cached.
        /// OnNotifyUpdate clears the flag.
        /// </summary>
        void OnScoreBillboardRespone(Packet pack)
        {
            pNetMsgScoreBillboardResponse msg = (pNetMsgScoreBillboardResponse)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_SCORE_BILLBOARD;
            ScoreRankInfo rankInfo = new ScoreRankInfo();

            rankInfo.player_id = m_curLocalPlayer.GetPlayerId();
            rankInfo.player_level = (short)m_curLocalPlayer.GetPlayerLevel();
            rankInfo.player_name = m_curLocalPlayer.GetPlayerName();
            rankInfo.player_rank = msg.user_rank;
            rankInfo.user_score = msg.user_value;

            action.ActionData = rankInfo;
            action.AppendData = msg.rank_list;

            m_scoreRank = rankInfo;
            m_score_rank_list = msg.rank_list;
            m_have_got_score_billboard_list = true;

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// Handles a soldier upgrade in which other soldiers are consumed. ActionData is the whole
        /// reply. originalLevel stays 0 unless result is 0, so listeners get 0 in AppendData for a
        /// failed upgrade.
        /// </summary>
        void OnSoldierUpgradeRespone(Packet pack)
        {
            pNetMsgSoldierUpgradeRespone msg = (pNetMsgSoldierUpgradeRespone)Packet.GetMessage(pack);
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_UPGRADE_SOLDIER;
            action.ActionData = msg;
            // save origin level
            int originalLevel = 0;

            if (msg.result == 0)
            {
                HLog.LogError(string.Format("Eat Success! id:{0},exp:{1}",
                        msg.user_soldier_id, msg.exp));

                // change local soldier
                SoldierBaseInfo upgrade_soldier = m_curLocalPlayer.GetSoldierInfoById(msg.user_soldier_id);
                // The level is read before it is overwritten so that AppendData can report the
                // earlier level. For example, a soldier at level 5 raised to 7 gives AppendData 5
                // and a stored level of 7.
                originalLevel = upgrade_soldier.SoldierLevel;
                upgrade_soldier.SoldierLevel = msg.soldier_level;
                // The upgraded soldier is set to idle and its experience replaced with the server
                // value before the record is written back through ModifySoldierBaseInfo.
                upgrade_soldier.soldier_state = SOLDIER_STATE.SOLDIER_IDLE;
                upgrade_soldier.Exp = msg.exp;
                m_curLocalPlayer.ModifySoldierBaseInfo(upgrade_soldier);
                 
                // delete local soldier
                foreach (int user_soldier_id in msg.EatList)
                {
                     m_curLocalPlayer.UnloadSoldierEquips(user_soldier_id);
                    m_curLocalPlayer.RemoveSoldierBaseInfo(user_soldier_id);
                }

                string log = string.Format("eat success up tarId:{0},tarLv:{1},tarexp:{2}", msg.user_soldier_id, msg.soldier_level, msg.exp);
                HLog.LogError(log);
                // Builds one log line listing the count and then every consumed id. An EatList of
                // 2 and 7 gives "eat tar count : 2,sol Id:2,sol Id:7".
                string log2 = string.Format("eat tar count : {0}",msg.EatList.Count);
                for (int i=0; i< msg.EatList.Count; i++)
                {
                    log2 += string.Format(",sol Id:{0}", msg.EatList[i]);
                }
                HLog.LogError(log2);
            }
            else
            {
                HLog.LogError(string.Format("Eat sol fail! reason:{0}",msg.result));
            }

            action.AppendData = originalLevel;
            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// Evolution swaps soldier records: on result 0 a new record is added under the returned
        /// user_soldier_id, then the old record and every used soldier are deleted. ActionData is
        /// the whole reply.
        /// </summary>
        void OnSoldierEvolutionRespone(Packet pack)
        {
            pNetMsgSoldierEvolutionRespone msg = (pNetMsgSoldierEvolutionRespone)Packet.GetMessage(pack);
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_EVOLUTION_SOLDIER;
            action.ActionData = msg;
            NetLog.LogError(string.Format("Evolution bcak result : {0}", msg.result));
            if (msg.result == 0)
            {
                // change local soldier
                var evolutionSoldier = new SoldierBaseInfo();
                // The new record takes its type, skill levels, equipment ids, level and experience
                // from the reply. Its train_position is 0 and its state is idle.
                evolutionSoldier.user_soldier_id = msg.user_soldier_id;
                evolutionSoldier.soldier_id = msg.soldier_id;
                evolutionSoldier.skill1_lv = msg.skill1lv;
                evolutionSoldier.skill2_lv = msg.skill2lv;
                evolutionSoldier.weaponuId = msg.weaponuId;
                evolutionSoldier.armoruId = msg.armoruId;
                evolutionSoldier.ornamentuId = msg.ornamentuId;
                evolutionSoldier.SoldierLevel = (short)msg.soldier_lv;
                evolutionSoldier.Exp = msg.exp;
                evolutionSoldier.train_position = 0;
                evolutionSoldier.soldier_state = SOLDIER_STATE.SOLDIER_IDLE;
                // The new soldier is added before the old one is deleted, so the player never has
                // neither record at any point.
                m_curLocalPlayer.AddNewSoldier(evolutionSoldier, true);

                // delete target soldier
                m_curLocalPlayer.DeleteSoldierByUserSoldierId(msg.old_user_soldier_id);
                // delete use soldier
                for (int i = 0; i < msg.UsedSoldiers.Count; i++)
                {
                    m_curLocalPlayer.UnloadSoldierEquips(msg.UsedSoldiers[i]);
                    m_curLocalPlayer.DeleteSoldierByUserSoldierId(msg.UsedSoldiers[i]);
                }
                NetLog.LogError(string.Format("Evolution id:{0} exp:{1}: ",msg.user_soldier_id,msg.exp));
                NetLog.Log(string.Format("Evolution turn id:{0} to id{1}: ", msg.old_user_soldier_id, msg.user_soldier_id));
                // This reads the first three entries of UsedSoldiers directly, so it runs only
                // when the list holds at least three.
                if (msg.UsedSoldiers.Count >= 3)
                    NetLog.Log(string.Format("Evolution use id:{0},{1},{2}",msg.UsedSoldiers[0],msg.UsedSoldiers[1],msg.UsedSoldiers[2]));

                // Looks up each of the three equipment entries by the id from the reply and
                // re-points it at the new user_soldier_id, so the gear moves to the evolved
                // soldier rather than staying tied to the deleted one.
                UserEquipmentInfo weaponuEquip = m_curLocalPlayer.GetEquipmentInfoByPos(msg.weaponuId);
                
                weaponuEquip.user_soldier_id = msg.user_soldier_id;
                m_curLocalPlayer.ModifyUserEquipmentInfo(weaponuEquip);

                UserEquipmentInfo armouruEquip = m_curLocalPlayer.GetEquipmentInfoByPos(msg.armoruId);
                armouruEquip.user_soldier_id = msg.user_soldier_id;
                m_curLocalPlayer.ModifyUserEquipmentInfo(armouruEquip);

                UserEquipmentInfo ornamentuEquip = m_curLocalPlayer.GetEquipmentInfoByPos(msg.ornamentuId);
                ornamentuEquip.user_soldier_id = msg.user_soldier_id;
                m_curLocalPlayer.ModifyUserEquipmentInfo(ornamentuEquip);
            }
            else
            {
                NetLog.LogError("================= Evolution soldier fail================ "+msg.result);
            }

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// On result 0, the diamond balance is replaced with credit_value and the instance's
        /// cd_time is set to 0 and written back. AppendData gets the updated instance info only on
        /// success.
        /// </summary>
        void OnSpeedUpInstanceRespone(Packet pack)
        {
            pNetMsgSpeedUpInstanceResponse msg = (pNetMsgSpeedUpInstanceResponse)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_SPEEDUP_INSTANCE;
            action.ActionData = (int)msg.result;

            if (msg.result == 0)
            {
                m_curLocalPlayer.SetMoney(msg.credit_value, PRODUCT_TYPE.MONEY_DIAMOND);

                UserInstanceInfo orgInfo = m_curLocalPlayer.GetUserInstanceInfoById(msg.instanceID);
                orgInfo.cd_time = 0;
                m_curLocalPlayer.ModifyUserInstanceInfo(orgInfo);
                
                action.AppendData = orgInfo;
            }
            else
            {
                NetLog.LogWarning("---------------- pnet OnSpeedUpTrainingRespone result " + msg.result);
            }

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// On result 0, the diamond balance is replaced and two limit records for instanceID are
        /// updated: type 6 with times and type 14 with clear_times. ActionData is the whole reply
        /// in every case.
        /// </summary>
        void OnResetInstanceTimesRespone(Packet pack)
        {
            pNetMsgResetInstanceTimesResponse msg = (pNetMsgResetInstanceTimesResponse)Packet.GetMessage(pack);

            if (msg.result == 0)
            {
                // credit decrease
                m_curLocalPlayer.SetMoney(msg.credit_value, PRODUCT_TYPE.MONEY_DIAMOND);

                // limit amount
                m_curLocalPlayer.ModifyPlayerLimitInfo(6, msg.instanceID, msg.times);
                m_curLocalPlayer.ModifyPlayerLimitInfo(14, msg.instanceID, msg.clear_times);
            }
            else
            {
                NetLog.LogWarning("---------------- pnet OnSpeedUpTrainingRespone result " + msg.result);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_INSTANCE_TIME;
            action.ActionData = msg;

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }


        
        /// <summary>
        /// Only update_type 1 is handled. It clears both leaderboard flags, so they read false
        /// until new leaderboard replies set them again. Other types fall through the switch with
        /// no effect and no callback.
        /// </summary>
        void OnNotifyUpdate(Packet pack)
        {
            pNetMsgNotifyUpdate msg = (pNetMsgNotifyUpdate)Packet.GetMessage(pack);
            short type = msg.update_type;
            switch (type)
            {
                case 1:
				m_have_got_score_billboard_list = false;
				m_have_got_pve_billboard_list = false;
				break;
            }
        }

        /// <summary>
        /// Handles the global login reply. Result 1 is success, and result 5 fails without the
        /// warning log that other codes get. AppendData2 holds the raw message whatever the result;
        /// AppendData gets a GlobalLoginResult only on success.
        /// </summary>
        void OnGlobalLoginRespone(Packet pack)
        {
            pNetMsgGlobalLoginRespone msg = (pNetMsgGlobalLoginRespone)Packet.GetMessage(pack);
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_GLOBAL_LOGIN;
            action.ActionData = msg.result;
            action.AppendData2 = msg;
            
            HLog.LogError("  try_times :  " + msg.try_times + "   later_seconds : " + msg.later_seconds + "   result="+msg.result);
            
            if (msg.result == 1)
            {
                
                // login success
                if(msg.from_id == (byte)LOGIN_FROM_TYPE.LOGIN_FROM_TAPJOY || msg.from_id == (byte)LOGIN_FROM_TYPE.LOGIN_FROM_FB 
                   || msg.from_id == (byte)LOGIN_FROM_TYPE.LOGIN_FROM_GP)
                {
                    // The player id comes from the first account entry when account_len is
                    // positive. Otherwise it is reset to 0.
                    if(msg.account_len > 0)
                    {
                        m_curLocalPlayer.SetPlayerId(msg.infos[0].user_id);
                        NetLog.LogError("[Marlow] user_id = "+ msg.infos[0].user_id + " user_name = " + msg.account + " from_id = " + msg.from_id);
                    }else
                    {
                        m_curLocalPlayer.SetPlayerId(0);
                    }
                    m_strUserName = msg.account;
                    m_login_from_id = msg.from_id;
                    UserSession = msg.session;
                    m_curLocalPlayer.SetGatewayServerId(msg.gateway_server_id);

                    NetLog.LogWarning("--------------------- pnet OnGlobalLoginRespone, session received");
                    NetLog.LogWarning("--------------------- pnet OnGlobalLoginRespone, gateway server " + msg.gateway_server_domain + ": " + msg.gateway_server_port);
                    NetLog.LogWarning("--------------------- pnet OnGlobalLoginRespone, global game server " + msg.global_server_domain + ": " + msg.global_server_port);
                    NetLog.LogWarning("--------------------- pnet OnGlobalLoginRespone, chat server " + msg.global_chat_server_domain + ": " + msg.global_chat_server_port);
                }
                NetLog.LogError("[Marlow] user_name = " + msg.account + " from_id = " + msg.from_id);

                // Copies the account list, session and the gateway, game and chat server addresses
                // into one object. Listeners can then connect onward without reading the raw
                // message.
                GlobalLoginResult res = new GlobalLoginResult();
                res.from_type = (LOGIN_FROM_TYPE)msg.from_id;
                res.accountInfos.AddRange(msg.infos);
                res.account = msg.account;
                res.user_session = msg.session;
                res.gateway_server_domain = msg.gateway_server_domain;
                res.gateway_server_port = msg.gateway_server_port;
                res.global_game_server_domain = msg.global_server_domain;
                res.global_game_server_port = msg.global_server_port;
                res.global_chat_server_domain = msg.global_chat_server_domain;
                res.global_chat_server_port = msg.global_chat_server_port;
                action.AppendData = res;
            }
            else if(msg.result != 5)
            {
                // login fail
                NetLog.LogWarning("---------------------------- pnet OnGlobalLoginRespone, error " + msg.result);
            }
            // The peer is marked as logged in to the global login server for every reply, success
            // or failure, and before listeners are told.
            m_netPeer.Logined(m_globalLoginServerAddress);

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// Passes the bind result and the source id through to listeners without changing local
        /// state.
        /// </summary>
        void OnAccountBindRespone(Packet pack)
        {
            pNetMsgAccountBindRespone msg = (pNetMsgAccountBindRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_ACCOUNT_BIND;
            action.ActionData = msg.result;
            action.AppendData = msg.from_id;

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }
        /// <summary>
        /// The skip reply and the device token reply below are only logged. Neither changes local
        /// state or notifies Callback.
        /// </summary>
        void OnSkipJuqingRespone(Packet pack)
        {
            pNetMsgSkipJuqingRespone msg = (pNetMsgSkipJuqingRespone)Packet.GetMessage(pack);
            byte res = msg.result;
            HLog.Log("============skip  Juqing================= " + res);
        }
        void OnDeviceTokenRespone(Packet pack)
        {
            pNetMsgDeviceTokenRespone msg = (pNetMsgDeviceTokenRespone)Packet.GetMessage(pack);
            byte res = msg.result;
            HLog.Log("============device token================= " + res);
        }

        /// <summary>
        /// ActionData holds the check result. AppendData holds the server's current app version,
        /// resource version and resource path, gathered into a VersionInfo.
        /// </summary>
        void OnVersionCheckRespone(Packet pack)
        {
            pNetMsgVersionCheckRespone msg = (pNetMsgVersionCheckRespone)Packet.GetMessage(pack);

            VersionInfo verInfo;
            verInfo = new VersionInfo();
            verInfo.app_version = msg.current_app_version;
            verInfo.resource_version = msg.current_resource_version;
            verInfo.resource_url = msg.resource_path;

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_VERSION_CHECK;
            action.ActionData = msg.result;
            action.AppendData = verInfo;
            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// Power is stored as a money type together with its last refresh time, with no result
        /// check. The action sent carries only its Type.
        /// </summary>
        void OnPowerRefreshRespone(Packet pack)
        {
            pNetMsgPowerRefreshRespone msg = (pNetMsgPowerRefreshRespone)Packet.GetMessage(pack);
            m_curLocalPlayer.SetMoney(msg.power_left, PRODUCT_TYPE.MONEY_POWER);
            m_curLocalPlayer.SetPowerLastRefreshTime(msg.power_refresh_time);
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_POWER_REFRESH;
            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// The protect time is replaced with remainTime whatever the result. The result goes in
        /// ActionData and remainTime in AppendData.
        /// </summary>
        void OnSaveTimeOutRespone(Packet pack)
        {
            pNetMsgSaveTimeOutRespone msg = (pNetMsgSaveTimeOutRespone)Packet.GetMessage(pack);
            byte result = msg.result;
            pNetAction action = new pNetAction();
            action.ActionData = result;
            action.AppendData = msg.remainTime;
            m_curLocalPlayer.SetProtectTime(msg.remainTime);
            action.Type = pNetActionType.PNET_ACTION_SAVE_TIMEOUT;
            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// On success this replaces the balance of the currency that paid for the upgrade, the
        /// spring level, the power amount and its refresh time, and AddProtectTimesMoney.
        /// ActionData is the result in every case.
        /// </summary>
        void OnPowerSpringLevelupRespone(Packet pack)
        {
            pNetMsgPowerSpringLevelupRespone msg = (pNetMsgPowerSpringLevelupRespone)Packet.GetMessage(pack);
            if (msg.result == 0)
            {
                m_curLocalPlayer.SetMoney(msg.money_value, msg.money_type);
                m_curLocalPlayer.SetPowerSpringLevel(msg.new_level);
                m_curLocalPlayer.SetMoney(msg.power_left, PRODUCT_TYPE.MONEY_POWER);
                m_curLocalPlayer.SetPowerLastRefreshTime(msg.power_refresh_time);
                AddProtectTimesMoney = msg.protect_money;
            }
            else
            {
                NetLog.LogWarning("------------------------ pNet OnPowerSpringLevelupRespone fail, result " + msg.result);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_POWER_SPRING_LEVELUP;
            action.ActionData = msg.result;

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }
        /// <summary>
        /// Always replaces power and protect time. The gold balance is replaced only when
        /// GetOfflineGoldSwitch returns 1. Listeners get the power lost in ActionData and the
        /// protect time in AppendData.
        /// </summary>
        void OnPowerRobNotice(Packet pack)
        {
            pNetMsgPowerRobNotice msg = (pNetMsgPowerRobNotice)Packet.GetMessage(pack);
            HLog.LogError("[CTX]--------- OnPowerRobNotice  power: " + msg.power_left + "  power_rob: " + msg.power_lose
                + "  money: " + msg.money_left + "  money_rob: " + msg.money_lose+ "  switch: " + m_curLocalPlayer.GetOfflineGoldSwitch());
            m_curLocalPlayer.SetMoney(msg.power_left, PRODUCT_TYPE.MONEY_POWER);
            m_curLocalPlayer.SetProtectTime(msg.protectTime);
            if (m_curLocalPlayer.GetOfflineGoldSwitch() == 1)
            {
                 m_curLocalPlayer.SetMoney(msg.money_left, PRODUCT_TYPE.MONEY_GOLD);
            }
           
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_POWER_ROB_NOTICE;
            action.ActionData = msg.power_lose;
            action.AppendData = msg.protectTime;
            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }
        /// <summary>
        /// Applies goldused through SetGolds without checking Result, and reports Result to
        /// listeners.
        /// </summary>
        void OnSendMailResponse(Packet pack)
        {
            pNetMsgSendMailRespone msg = (pNetMsgSendMailRespone)Packet.GetMessage(pack);
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_SENDMAILRESULT;
            action.ActionData = msg.Result;
            m_curLocalPlayer.SetGolds(msg.goldused, false);
            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }
        /// <summary>
        /// The reply carries no mail identifier, so the mail is found by matching
        /// m_LastprocessMailHash against each local mail. That field has to hold the target mail's
        /// hash when this reply arrives. ActionData packs Result and doType into a Vector2.
        /// </summary>
        void OnProcessMailResponse(Packet pack)
        {
            pNetMsgProcessMailRespone msg = (pNetMsgProcessMailRespone)Packet.GetMessage(pack);
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_PROCESSMAILRESULT;
            action.ActionData = new Vector2(msg.Result, msg.doType);
            // If no mail matches, or doType is neither case below, AppendData is this freshly
            // created empty mail info.
            HiccupMailInfo mailInfo;
            mailInfo = new HiccupMailInfo();
            NetLog.LogWarning(" msg.Result " + msg.Result + " msg.doType : " + msg.doType + " m_LastprocessMailHash : " + m_LastprocessMailHash);
            // A doType of 0 deletes the matching mail locally without checking Result. The loop
            // stops at the first match, so only one mail is removed even if two share a hash.
            if (msg.doType == 0)
            {
                List<HiccupMailInfo> mailList = m_curLocalPlayer.GetMailList();
                for (int i = 0; i < mailList.Count; i++)
                {
                    if (m_LastprocessMailHash == mailList[i].mailHash)
                    {
                        NetLog.LogWarning("  Delete  Mail ");
                        mailInfo = mailList[i];
                        m_curLocalPlayer.DeleteMailLocal(mailInfo);
                        break;
                    }
                }
            }
            else if (msg.Result == 1 && msg.doType == 1)
            {
                List<HiccupMailInfo> mailList = m_curLocalPlayer.GetMailList();
                for (int i = 0; i < mailList.Count; i++)
                {
                    if (m_LastprocessMailHash == mailList[i].mailHash)
                    {
                        mailInfo = mailList[i];
                        mailInfo.mailContent = msg.mailContent;
                        mailInfo.isRead = true;
                        mailList[i] = mailInfo;
                        break;
                    }
                }
            }
            
            action.AppendData = mailInfo;
            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }
        
    }
}
