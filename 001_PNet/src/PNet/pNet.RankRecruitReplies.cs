/*
 * Response handlers for a game client's network layer. Each handler casts the packet's decoded
 * message to its response type and applies the outcome to the local player's state or to fields on
 * pNet. Most handlers then build a pNetAction, holding an action type plus the result code and
 * payload in ActionData and AppendData..AppendData3, and pass it to Callback.NotifyActionResult
 * when a callback is set. That call always reports PNET_S_OK, so listeners read the server's own
 * result from the action data. Reward and recruit replies sort each entry by type into currency
 * setters, equipment, items or new soldiers. OnGetServerConfigRespone runs PorcessGameConfig
 * first, which maps config ids onto pNet fields and LocalPlayer setters.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PNet
{
	public partial class pNet : IPNet
	{
		/// <summary>
		/// Applies a server-confirmed equipment change to the local copy: the soldier gets its
		/// three new slot references, the three previously equipped pieces are unbound, and then the
		/// three newly equipped pieces are bound to the soldier. The action is always reported,
		/// carrying the raw result code and the soldier id, even when the update failed.
		/// </summary>
		private void OnUpdateEquipmentRespone(Packet pack)
		{
			// The cast assumes the packet's message really is an equipment-update reply. Any other
			// message type would throw here, before any action is built.
			pNetMsgUpdateEquipmentRespone msg = (pNetMsgUpdateEquipmentRespone)Packet.GetMessage(pack);
			
			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_UPDATE_EQUIPMENT;

			// The same raw code is logged and later copied into ActionData, so listeners compare
			// it against OBJECT_UPDATE_ERROR themselves.
			int retVal = msg.result;
			NetLog.LogWarning("====  OnUpdateEquipmentRespone.result ==="+retVal);

			if (retVal == (int)OBJECT_UPDATE_ERROR.UPDATE_SUCC)
			{
				//update DataSoldier
				var sinfo = m_curLocalPlayer.GetSoldierInfoById(msg.user_solider_id);
				// The soldier stores equipment positions, not equipment ids. These are the same
				// keys that GetEquipmentInfoByPos resolves below.
				sinfo.weaponuId = msg.weapon_pos;
				sinfo.armoruId = msg.armor_pos;
				sinfo.ornamentuId = msg.ornament_pos;
				m_curLocalPlayer.ModifySoldierBaseInfo(sinfo);

				// The old positions are released before the new ones are bound, so a piece whose
				// old position equals its new one (a slot left unchanged) stays bound to the soldier.
				var eInfo4 = m_curLocalPlayer.GetEquipmentInfoByPos(msg.old_weapon_pos);
				// A user_soldier_id of 0 marks a piece as carried by no soldier. This is the same
				// value newly granted equipment gets elsewhere in this class.
				eInfo4.user_soldier_id = 0;
				m_curLocalPlayer.ModifyUserEquipmentInfo(eInfo4);

				var eInfo5 = m_curLocalPlayer.GetEquipmentInfoByPos(msg.old_armor_pos);
				eInfo5.user_soldier_id = 0;
				m_curLocalPlayer.ModifyUserEquipmentInfo(eInfo5);

				var eInfo6 = m_curLocalPlayer.GetEquipmentInfoByPos(msg.old_ornament_pos);
				eInfo6.user_soldier_id = 0;
				m_curLocalPlayer.ModifyUserEquipmentInfo(eInfo6);

				//swap equipment pos
				var eInfo = m_curLocalPlayer.GetEquipmentInfoByPos(msg.weapon_pos);
				eInfo.user_soldier_id = msg.user_solider_id;
				m_curLocalPlayer.ModifyUserEquipmentInfo(eInfo);

				var eInfo2 = m_curLocalPlayer.GetEquipmentInfoByPos(msg.armor_pos);
				eInfo2.user_soldier_id = msg.user_solider_id;
				m_curLocalPlayer.ModifyUserEquipmentInfo(eInfo2);

				var eInfo3 = m_curLocalPlayer.GetEquipmentInfoByPos(msg.ornament_pos);
				eInfo3.user_soldier_id = msg.user_solider_id;
				m_curLocalPlayer.ModifyUserEquipmentInfo(eInfo3);
			}
			action.AppendData2 = msg.user_solider_id;
			action.ActionData = retVal;
			if (Callback != null)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}
		
		/// <summary>
		/// Stores one ranking list under its rank_type and reports that type in ActionData.
		/// Listeners know which list to redraw, then read the entries back from LocalPlayer,
		/// because the action carries no entries.
		/// </summary>
		private void OnRankListRespone(Packet pack)
		{
			pNetMsgGetRankListRespone msg = (pNetMsgGetRankListRespone)Packet.GetMessage(pack);

			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_RANK_LIST;
            action.ActionData = msg.rank_type;

            // Each rank type keeps its own list. A reply for type 2 leaves the stored list for
            // type 1 as it was.
            LocalPlayer.SetRankList(msg.rank_type, msg.rankList_userInfo);

            HLog.LogError("[CTX]--------- rankList_userInfo count: " + msg.rankList_userInfo.Count);
            // Logs every entry at error level. The cost grows with the list size, once per reply.
            foreach (var item in msg.rankList_userInfo)
            {
                HLog.LogError("[CTX]--------- rankList_userInfo id: " + item.userID + "  name: " + item.userName);
            }

			if (Callback != null)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}

        /// <summary>
        /// The player's own rank entries are replaced as a whole list. The action carries only its
        /// type, so listeners must fetch the data from LocalPlayer.
        /// </summary>
        private void OnUserRankInfoRespone(Packet pack)
        {
            pNetMsgGetUserRankPosRespone msg = (pNetMsgGetUserRankPosRespone)Packet.GetMessage(pack);
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_USER_RANK_INFO;

            LocalPlayer.SetSelfRankInfo(msg.userRankInfoList);

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }	
        }

        /// <summary>
        /// Stores which ranking modules are unlocked. As with the other rank replies, the action
        /// holds no data, only the type that tells listeners to re-read LocalPlayer.
        /// </summary>
        private void OnRankListMoudleUnlockInfo(Packet pack)
        {
            pNetMsgGetRankListUnlockMoudleRespone msg = (pNetMsgGetRankListUnlockMoudleRespone)Packet.GetMessage(pack);
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_RANK_LIST_MOUDLE_UNLOCK_INFO;

            LocalPlayer.SetRankListMoudleUnlockInfo(msg.RankMoudleInfoList);

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }	
        }

		/// <summary>
		/// No local state changes here. The whole message is forwarded as ActionData, and the
		/// listener interprets every field of it.
		/// </summary>
		private void OnDailyFirstRechargeRespone(Packet pack)
		{
			pNetMsgDailyFirstRechargeRespone msg = (pNetMsgDailyFirstRechargeRespone)Packet.GetMessage(pack);
			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_FIRST_RECHARGE;
			action.ActionData = msg;

			if (Callback != null)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}

		/// <summary>
		/// Applies the reward list only when result is 0. The limit-info update and the
		/// notification run in every case, so a failed claim still refreshes the player's limit
		/// counter and reaches listeners.
		/// </summary>
		private void OnDailyFirstRechargeRewardRespone(Packet pack)
		{
			pNetMsgDailyFirstRechargeRewardRespone msg = (pNetMsgDailyFirstRechargeRewardRespone)Packet.GetMessage(pack);

			if (msg.result == 0)
			{
				// Each reward is sorted by reward_type: 0 goes to SetGolds, diamonds to
				// SetCredits, strength to SetStrength, items to the item or equipment stores, and
				// soldiers to AddNewSoldier. Any other type is skipped without effect.
				foreach (var var in msg.reward_list)
				{
					if ((int)var.reward_type == 0)
					{
						m_curLocalPlayer.SetGolds(var.reward_count);
					}
					else if (var.reward_type == PRODUCT_TYPE.MONEY_DIAMOND)
					{
						m_curLocalPlayer.SetCredits(var.reward_count);
					}
					else if (var.reward_type == PRODUCT_TYPE.MONEY_STRENGTH)
					{
						m_curLocalPlayer.SetStrength(var.reward_count);
					}
					else if (var.reward_type == PRODUCT_TYPE.OBJECT_ITEM)
					{
                        HLog.LogError("get item id = " + var.reward_id);
						// item_type 3 is stored as equipment at level 1, free of any soldier, at
						// the given position. Every other item type goes through ModifyItemData
						// with the reward's count and expiry time.
						if (var.item_type == 3)
						{
							UserEquipmentInfo itemInfo = new UserEquipmentInfo();
							itemInfo.equip_id = var.reward_id;
							itemInfo.equip_level = 1;
							itemInfo.pos = var.item_pos;
							itemInfo.user_soldier_id = 0;

							m_curLocalPlayer.AddUserEquipment(itemInfo);
						}
						else
						{
							ItemData itemInfo = new ItemData();
							itemInfo.itemId = var.reward_id;
							itemInfo.itemPos = var.item_pos;
							itemInfo.itemType = var.item_type;
							itemInfo.itemCount = var.reward_count;
							itemInfo.itemExpireTime = var.item_expire_time;

							m_curLocalPlayer.ModifyItemData(itemInfo);
						}
					}
					else if (var.reward_type == PRODUCT_TYPE.OBJECT_SOLDIER)
					{
                        HLog.LogError("get soldier id = " + var.reward_id);
						// Soldier rewards reuse the generic reward fields. reward_count carries
						// the user soldier id, item_expire_time carries the first skill level, and
						// item_type carries the second. For example, reward_count 5012 with
						// item_type 2 yields user_soldier_id 5012 with skill2_lv 2.
						SoldierBaseInfo soldier = new SoldierBaseInfo();
						soldier.user_soldier_id = var.reward_count;
						soldier.soldier_id = var.reward_id;
						soldier.skill1_lv = (int)var.item_expire_time;
						soldier.skill2_lv = var.item_type;
						soldier.SoldierLevel = 1;
						soldier.train_position = 0;
						soldier.soldier_state = SOLDIER_STATE.SOLDIER_IDLE;

						TrainingZoneInfo zoneInfo = m_curLocalPlayer.AddNewSoldier(soldier, true);
					}
				}
			}

            // limit_info is read whether or not result was 0, so the message must always carry it.
            m_curLocalPlayer.ModifyPlayerLimitInfo(msg.limit_info.limit_type, msg.limit_info.limit_id, msg.limit_info.cur_limit_value);
			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_DAILY_FIRST_RECHARGE;
			// The whole message, reward list included, goes to listeners, so they can show what
			// was granted.
			action.ActionData = msg;

			if (Callback != null)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}

		/// <summary>
		/// Replaces the announcement list on LocalPlayer and reports only the action type.
		/// </summary>
		private void OnAnnouceInfoListRespone(Packet pack)
		{
			pNetMsgGetAnnounceListRespone msg = (pNetMsgGetAnnounceListRespone)Packet.GetMessage(pack);

			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_ANNOUCE_INFO_LIST;

			LocalPlayer.SetAnnouceInfoList(msg.AnnounceInfoList);

			if (Callback != null)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}	
		}

        /// <summary>
        /// Reached when the same account logs in elsewhere. The message content is not used, and no
        /// action is reported. The only effect is telling the peer that the connection is broken.
        /// </summary>
        private void OnLoginOtherPlaceNotify(Packet pack)
        {
            pNetMsgLoginOtherPlaceNotify msg = (pNetMsgLoginOtherPlaceNotify)Packet.GetMessage(pack);

            m_netPeer.NotifyConnectionBroken();
        }

		/// <summary>
		/// Both the current strength and the time of its last refresh come from the server. The
		/// client therefore resynchronises rather than adds to its own value.
		/// </summary>
		private void OnStrengthRefreshRespone(Packet pack)
		{
			pNetMsgRefreshStrengthRespone msg = (pNetMsgRefreshStrengthRespone)Packet.GetMessage(pack);

			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_STRENGTH_REFRESH;

            // SetMoney receives the absolute strength value from the reply.
            m_curLocalPlayer.SetMoney(msg.strength, PRODUCT_TYPE.MONEY_STRENGTH);
            m_curLocalPlayer.SetStrengthRefreshTime(msg.last_strength_refresh_time);

			if (Callback != null)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}

		/// <summary>
		/// ActionData always holds the result. The reward list and the times value are attached
		/// only on success, so listeners must check result before reading AppendData.
		/// </summary>
		private void OnFarmRespone(Packet pack)
		{
			pNetMsgFarmRespone msg = (pNetMsgFarmRespone)Packet.GetMessage(pack);

			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_FARM_PVE;
			action.ActionData = msg.result;
			
			//此时还没有将奖励添加
			if(msg.result == 0)
			{
				// Gem and strength values are taken as absolute totals from the reply, not as
				// deltas.
				m_curLocalPlayer.SetMoney(msg.gem_value, PRODUCT_TYPE.MONEY_DIAMOND);

                m_curLocalPlayer.SetStrength(msg.curStrength);
                // Each reward entry is passed to OnGetRewardFinal, and its return value becomes
                // the entry's reward_count. The entry is then assigned back by index, so the list
                // that listeners receive holds the final counts.
                for (int i = 0; i < msg.rewardList.Count; ++i)
                {
                    var info = msg.rewardList[i];
                    info.reward_count = m_curLocalPlayer.OnGetRewardFinal(info);
                    msg.rewardList[i] = info;
                }

				// The list handed to listeners is the same one whose counts were just rewritten.
				action.AppendData = msg.rewardList;
				action.AppendData2 = msg.times;
			}
			

			if (Callback != null)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}

		/// <summary>
		/// ActionData carries the result as an int, and AppendData always carries pve_id, even on
		/// failure, so the listener knows which stage's gift bag was involved.
		/// </summary>
		private void OnGetGiftBagRespone(Packet pack)
		{
			pNetMsgGetGiftBagRespone msg = (pNetMsgGetGiftBagRespone)Packet.GetMessage(pack);

			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_GET_GIFT_BAG_GOLD;
			action.ActionData = (int)msg.result;
            action.AppendData = msg.pve_id;
            HLog.LogError("result: " + msg.result + "  pve_id : " + msg.pve_id + "    reward_list.Count : " + msg.reward_list.Count);
			if (msg.result == (byte)MESSAGE_RESULT.MESSAGE_SUCC)
			{
                // The stage's entry is reset to 0 through ModifyPVEDic on success and also on
                // MESSAGE_WRONG. Any other result leaves the entry unchanged.
                ModifyPVEDic(msg.pve_id, 0);

				// Same reward sorting as OnDailyFirstRechargeRewardRespone: type 0 to gold,
				// diamonds to credits, strength, item or equipment by item_type 3, and soldiers
				// built from the reused reward fields.
				foreach (var var in msg.reward_list)
				{
                    HLog.LogError("reward_type : " + var.reward_type + "  item_type : " + var.item_type + " reward_id  : " + var.reward_id + "    reward_count : " + var.reward_count);
					if ((int)var.reward_type == 0)
					{
						m_curLocalPlayer.SetGolds(var.reward_count);
					}
					else if (var.reward_type == PRODUCT_TYPE.MONEY_DIAMOND)
					{
						m_curLocalPlayer.SetCredits(var.reward_count);
					}
					else if (var.reward_type == PRODUCT_TYPE.MONEY_STRENGTH)
					{
						m_curLocalPlayer.SetStrength(var.reward_count);
					}
					else if (var.reward_type == PRODUCT_TYPE.OBJECT_ITEM)
					{
						if (var.item_type == 3)
						{
							UserEquipmentInfo itemInfo = new UserEquipmentInfo();
							itemInfo.equip_id = var.reward_id;
							itemInfo.equip_level = 1;
							itemInfo.pos = var.item_pos;
							itemInfo.user_soldier_id = 0;

							m_curLocalPlayer.AddUserEquipment(itemInfo);
						}
						else
						{
							ItemData itemInfo = new ItemData();
							itemInfo.itemId = var.reward_id;
							itemInfo.itemPos = var.item_pos;
							itemInfo.itemType = var.item_type;
							itemInfo.itemCount = var.reward_count;
							itemInfo.itemExpireTime = var.item_expire_time;

							m_curLocalPlayer.ModifyItemData(itemInfo);
						}
					}
					else if (var.reward_type == PRODUCT_TYPE.OBJECT_SOLDIER)
					{
						SoldierBaseInfo soldier = new SoldierBaseInfo();
						// As in the first-recharge rewards, reward_count is the new soldier's user
						// id here, not a quantity.
						soldier.user_soldier_id = var.reward_count;
						soldier.soldier_id = var.reward_id;
						soldier.skill1_lv = (int)var.item_expire_time;
						soldier.skill2_lv = var.item_type;
						soldier.SoldierLevel = 1;
						soldier.train_position = 0;
						soldier.soldier_state = SOLDIER_STATE.SOLDIER_IDLE;

						TrainingZoneInfo zoneInfo = m_curLocalPlayer.AddNewSoldier(soldier, true);
					}
				}
			}
            else if (msg.result == (byte)MESSAGE_RESULT.MESSAGE_WRONG)
            {
                ModifyPVEDic(msg.pve_id, 0);
            }

			if (Callback != null)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}

		/// <summary>
		/// The action carries the result, then buy_num, buy_cost and buy_times. Listeners can show
		/// the next purchase's terms even when this one failed.
		/// </summary>
		private void OnFastBuyGoldRespone(Packet pack)
		{
            HLog.LogError("[CTX]--------- OnFastBuyGoldRespone");
			pNetMsgFastBuyGoldRespone msg = (pNetMsgFastBuyGoldRespone)Packet.GetMessage(pack);

			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_FAST_BUY_GOLD;
			action.ActionData = msg.result;
            action.AppendData = msg.buy_num;
            action.AppendData2 = msg.buy_cost;
            action.AppendData3 = msg.buy_times;

            HLog.LogError("[CTX]--------- result: " + msg.result + 
                "gold: " + msg.gold + "gems: " + msg.gems +
                "next num: " + msg.buy_num + "next cost: " + msg.buy_cost +
                "buy times: " + msg.buy_times);

            // Gold and gem totals are overwritten with the server's absolute values only on
            // success. A failed reply leaves the local money as it was.
            if (msg.result == (byte)MESSAGE_RESULT.MESSAGE_SUCC)
            {
                m_curLocalPlayer.SetMoney(msg.gold, PRODUCT_TYPE.MONEY_GOLD);
                m_curLocalPlayer.SetMoney(msg.gems, PRODUCT_TYPE.MONEY_DIAMOND);
            }

			if (Callback != null)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}

		/// <summary>
		/// On success BuyStrengthCount is overwritten with buy_count. The same field is also filled
		/// from the BUY_STRENGTH_COUNT config entry, so whichever reply arrives later decides its
		/// value.
		/// </summary>
		private void OnBuyStrengthRespone(Packet pack)
		{
			pNetMsgBuyStrengthRespone msg = (pNetMsgBuyStrengthRespone)Packet.GetMessage(pack);

			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_BUY_STRENGTH;
			action.ActionData = msg.result;
			action.AppendData = msg.buy_cost;
			action.AppendData2 = msg.buy_times;
			action.AppendData3 = msg.buy_count;

			if (msg.result == (byte)MESSAGE_RESULT.MESSAGE_SUCC)
			{
				BuyStrengthCount = msg.buy_count;
                // Strength and gems are set to absolute values, so the gem cost need not be
                // subtracted here.
                m_curLocalPlayer.SetMoney(msg.strength, PRODUCT_TYPE.MONEY_STRENGTH);
				m_curLocalPlayer.SetMoney(msg.gems, PRODUCT_TYPE.MONEY_DIAMOND);
			}

			if (Callback != null)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}

		/// <summary>
		/// Only a result of 0 changes state. The money type arrives as a number and is cast
		/// straight to PRODUCT_TYPE, so the reply decides which currency is overwritten with
		/// moneyValue.
		/// </summary>
		private void OnBuyProtectTimeRespone(Packet pack)
		{
			pNetMsgBuyProtectTimeRespone msg = (pNetMsgBuyProtectTimeRespone)Packet.GetMessage(pack);

			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_BUY_PROTECT_TIME;
			action.ActionData = msg.result;
			
			if (msg.result == 0)
			{
				m_curLocalPlayer.SetMoney(msg.moneyValue, (PRODUCT_TYPE)msg.moneyType);
				
				NetLog.LogWarning("pre protect time = "+m_curLocalPlayer.GetProtectTime()+" cur protect time = "+msg.protectTime+"  cur protect cost = "+msg.protectCost);
				m_curLocalPlayer.SetProtectTime(msg.protectTime);
				// protectCost overwrites AddProtectTimesMoney, the field the PROTECT_TIME_GEM_GEM
				// config entry also sets. The next purchase's price is therefore the one from the
				// latest reply.
				AddProtectTimesMoney = msg.protectCost;
			}

			if (Callback != null)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}

		/// <summary>
		/// Walks the config list in order and routes each entry by config_id to a pNet field or a
		/// LocalPlayer setter. An id seen twice keeps its last value. An unknown id is logged, and
		/// the loop goes on with the next entry.
		/// </summary>
		private void PorcessGameConfig(List<ConfigInfo> conf_list)
		{
			for (int i = 0; i < conf_list.Count; ++i)
			{
				ConfigInfo config = conf_list[i];
                HLog.LogError("[CTX]--------- PorcessGameConfig  id: " + config.config_id);
				int id = (int)config.config_id;
				switch (id)
				{
				case (int)GAME_CONFIG_ID.BUY_STRENGTH_COUNT:
					{
						BuyStrengthCount = config.config_value;

					}break;
				case (int)GAME_CONFIG_ID.PROTECT_TIME_GEM_TIMES:
					{
						AddProtectTimesTime = config.config_value;
					}
					break;
				case (int)GAME_CONFIG_ID.PROTECT_TIME_GEM_GEM:
					{
						AddProtectTimesMoney = config.config_value;
					}
					break;
					
				case (int)GAME_CONFIG_ID.SIGN_TIMES:
					{
						// The casts to short keep only the low 16 bits. If config_value is 40000,
						// SignTimes becomes -25536.
						SignTimes = (short)config.config_value;
					}
					break;

				case (int)GAME_CONFIG_ID.MAX_STRENGTH:
					{
						MaxStrength = (short)config.config_value;
					}
					break;
					
				case (int)GAME_CONFIG_ID.STRENGTH_FRASH_TIME:
					{
						RefrashStrengthTime = (short)config.config_value;
					}
					break;
					
				case (int)GAME_CONFIG_ID.ELITE_START_TIME:
					{
                        // Index 0 of the two time arrays holds the elite match window and index 1
                        // holds the common window, so both arrays need at least two elements.
                        m_start_time_elite_match[0] = config.config_value;
					}
					break;

				case (int)GAME_CONFIG_ID.ELITE_END_TIME:
					{
                        m_end_time_elite_match[0] = config.config_value;
					}
					break;

                case (int)GAME_CONFIG_ID.COMMON_START_TIME:
					{
                        m_start_time_elite_match[1] = config.config_value;
					}
					break;

                case (int)GAME_CONFIG_ID.COMMON_END_TIME:
					{
                        m_end_time_elite_match[1] = config.config_value;
					}
					break;

                case (int)GAME_CONFIG_ID.RAFFLE_TICKET_ID:
                    {
                        LocalPlayer.SetRaffleTicketId(config.config_value);
                    }
                    break;

                case (int)GAME_CONFIG_ID.COUPON_ID:
                    {
                        LocalPlayer.SetCouponId(config.config_value);
                    }
                    break;

                case (int)GAME_CONFIG_ID.COUPON_ADVANCE_COST:
                    {
                        LocalPlayer.SetCouponAdvanceCost(config.config_value);
                    }
                    break;

                case (int)GAME_CONFIG_ID.COUPON_GOLDEN_COST:
                    {
                        LocalPlayer.SetCouponGoldenCost(config.config_value);
                    }
                    break;

                case (int)GAME_CONFIG_ID.SUMMON1_COST:
                    {
                        // The three summon cost ids map in order to the GENERAL, ADVANCHED and
                        // GOLDEN summon types.
                        LocalPlayer.SetSummonTypeCost(SUMMON_TYPE.GENERAL, config.config_value);
                    }
                    break;

                case (int)GAME_CONFIG_ID.SUMMON2_COST:
                    {
                        LocalPlayer.SetSummonTypeCost(SUMMON_TYPE.ADVANCHED, config.config_value);
                    }
                    break;

                case (int)GAME_CONFIG_ID.SUMMON3_COST:
                    {
                        LocalPlayer.SetSummonTypeCost(SUMMON_TYPE.GOLDEN, config.config_value);
                    }
                    break;

                case (int)GAME_CONFIG_ID.SOUL_REFRESH_COST:
                    {
                        LocalPlayer.SetRefreshSoulCost(config.config_value);
                    }
                    break;

                case (int)GAME_CONFIG_ID.COMMON_PVP_COST:
                    {
                        LocalPlayer.SetPvPCostCount(config.config_value);
                    }
                    break;

                case (int)GAME_CONFIG_ID.RND_PVP_COST:
                    {
                        LocalPlayer.SetOfflinePvPCostCount(config.config_value);
                    }
                    break;

                case (int)GAME_CONFIG_ID.PVP_FIREND_POINT:
                    {
                        LocalPlayer.SetFriendPoint(config.config_value);
                    }
                    break;

                case (int)GAME_CONFIG_ID.PVP_OFFLINE_REAPT_POINT:
                    {
                        LocalPlayer.SetOfflinePoint(config.config_value);
                    }
                    break;

                case (int)GAME_CONFIG_ID.QUALIFYING_REFRESH:
                    {
                        LocalPlayer.SetQualifyingRefreshCost(config.config_value);
                    }
                    break;

                case (int)GAME_CONFIG_ID.HERO_INSTANCE_TIMES_GEM_CONSUME:
                    {
                        LocalPlayer.SetHeroInstanceTimesCost(config.config_value);
                    }
                    break;

                case (int)GAME_CONFIG_ID.FARM_LEVEL_LIMIT:
                    {
                        LocalPlayer.SetFarmLevelLimit(config.config_value);
                    }
                    break;

                case (int)GAME_CONFIG_ID.FARM_GEM_COST:
                    {
                        LocalPlayer.SetFarmGemCost(config.config_value);
                    }
                    break;

                case (int)GAME_CONFIG_ID.LUCKY_STONE:
                    {
                        LocalPlayer.SetLuckstoneId(config.config_value);
                    }
                    break;

                case (int)GAME_CONFIG_ID.SWORD_FRAGMENT:
                    {
                        LocalPlayer.SetHeroPiecesId(config.config_value);
                    }
                    break;
                case (int)GAME_CONFIG_ID.LIMIT_DAILY_RECHARGE:
                    {
                        LocalPlayer.SetLimitDailyRechange(config.config_value);
                    }
                    break;
                case (int)GAME_CONFIG_ID.FAST_BUY_GOLD_MAX_TIMES:
                    {
                        HLog.LogError("[CTX]--------- FAST_BUY_GOLD_MAX_TIMES: " + config.config_value);
                        // Unlike most entries, this value is kept on pNet itself rather than on
                        // LocalPlayer.
                        FastBuyGoldMaxTimes = config.config_value;
                    }
                    break;
                case (int)GAME_CONFIG_ID.SNIPED_DIMOND_COST:
                    {
                        HLog.LogError("[CTX]--------- SNIPE_DIMOND_COST: " + config.config_value);
                        LocalPlayer.SetSnipeDiamondCost(config.config_value);
                    }
                    break;
                case (int)GAME_CONFIG_ID.SNIPED_HONOR_REMOVE:
                    {
                        HLog.LogError("[CTX]--------- SNIPE_HONOR_REMOVE: " + config.config_value);
                        LocalPlayer.SetSnipeHonorRemove(config.config_value);
                    }
                    break;
                case (int)GAME_CONFIG_ID.OFFLINE_GOLD_SWITCH:
                    {
                        HLog.LogError("[CTX]--------- OFFLINE_GOLD_SWITCH: " + config.config_value);
                        LocalPlayer.SetOfflineGoldSwitch(config.config_value);
                    }
                    break;
                case (int)GAME_CONFIG_ID.MAX_HERO_LEVEL:
                    {
                        HLog.LogError("[CTX]--------- MAX_HERO_LEVEL: " + config.config_value);
                        LocalPlayer.SetMaxHeroLevel(config.config_value);
                    }
                    break;
				default:
                    // An unrecognised id is logged but not fatal, and the remaining entries are
                    // still processed.
                    NetLog.LogError("====other config type exception=== unmatched type====="+config.config_id);
					break;
				}
			}
		}
		
		private void OnGetServerConfigRespone(Packet pack)
		{
			// Applies the server's configuration in one pass. Config entries run first, then the
			// cost tables, the skill-level dictionary, the module count, the fast-buy-gold tiers
			// and the shop items. The remaining data is not stored here; it is handed to listeners
			// through the action.
			pNetMsgServerConfigRespone msg = (pNetMsgServerConfigRespone)Packet.GetMessage(pack);

			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_SERVER_CONFIG;
			
			//process server config info
			PorcessGameConfig(msg.config_list);
            m_curLocalPlayer.SetPvpCostInfoList(msg.cost_info_list);
            // The shared dictionary in GlobalDef is replaced by the reply's dictionary reference.
            // Code reading GlobalDef afterwards sees the new table.
            GlobalDef.Quality_SkilllvDic = msg.Quality_SkilllvDic;

			Module_num = msg.module_num;
            m_curLocalPlayer.SetFastBuyGoldNumInfos(msg.fast_buy_gold_cost_infos);
            m_curLocalPlayer.SetShopItemInfos(msg.shop_item_infos);

			// ActionData holds the URL, AppendData the module infos, AppendData2 the ten-card
			// evolution costs, and AppendData3 the summon infos.
			action.ActionData = msg.url;
			NetLog.Log("[Morgan] url = "+ msg.url);
			action.AppendData = msg.module_infos;
            action.AppendData2 = msg.evolution_ten_card_cost_infos;
            action.AppendData3 = msg.summon_infos;

			NetLog.Log("module_num = "+Module_num +"-------------------------");
			if (Callback != null)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}	
		}

		/// <summary>
		/// ActionData holds the result and AppendData the message itself. On success the diamond
		/// total is overwritten with stone_num. obj_type 6 adds a soldier, obj_type 4 updates an
		/// item, and other values change nothing beyond money and ticket.
		/// </summary>
		private void OnRecruitRespone(Packet pack)
		{
			pNetMsgRecruitRespone msg = (pNetMsgRecruitRespone)Packet.GetMessage(pack);

			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_RECRUIT;
			action.ActionData = msg.result;
			action.AppendData = msg;
            Debug.LogWarning("result = "+msg.result + " msg.obj_type = "+msg.obj_type);
			if (msg.result == (byte)MESSAGE_RESULT.MESSAGE_SUCC)
			{
				m_curLocalPlayer.SetMoney(msg.stone_num, PRODUCT_TYPE.MONEY_DIAMOND);

				if (msg.obj_type == 6)
				{
					SoldierBaseInfo soldier = new SoldierBaseInfo();
					// obj_value is the new soldier's user id, expire_time its first skill level,
					// and item_type its second skill level, the same reuse seen in the reward
					// handlers.
					soldier.user_soldier_id = msg.obj_value;
					soldier.soldier_id = msg.obj_id;
					soldier.skill1_lv = msg.expire_time;
					soldier.skill2_lv = msg.item_type;
					soldier.SoldierLevel = 1;
					soldier.train_position = 0;
					soldier.soldier_state = SOLDIER_STATE.SOLDIER_IDLE;
                    
					TrainingZoneInfo zoneInfo = m_curLocalPlayer.AddNewSoldier(soldier, true);
				}
				else if (msg.obj_type == 4)
				{

                    // The count held before this recruit is read first, because ModifyItemData
                    // below replaces the stored count with obj_value.
                    int itemCount = m_curLocalPlayer.GetUserItemById(msg.obj_id).itemCount; 
					ItemData itemInfo = new ItemData();
					itemInfo.itemPos = msg.position;
					itemInfo.itemId = msg.obj_id;
					itemInfo.itemCount = msg.obj_value;
                    itemInfo.itemType = msg.item_type;
					itemInfo.itemExpireTime = (uint)msg.expire_time;
					m_curLocalPlayer.ModifyItemData(itemInfo);
                    NetLog.LogWarning("  itemId : " + itemInfo.itemId + " itemCount : " + itemInfo.itemCount);

                    // obj_value is rewritten from the new total to the amount gained. If the
                    // player held 3 and the reply says 5, obj_value becomes 2.
                    msg.obj_value = msg.obj_value - itemCount;

				}

                // A nonzero ticket_pos means a ticket was spent. The item at that position gets
                // ticket_value as its new absolute count.
                if (msg.ticket_pos != 0)
                {
                    NetLog.LogWarning("  msg.ticket_pos : " + msg.ticket_pos);
                    ItemData info = m_curLocalPlayer.GetUserItemByPosition(msg.ticket_pos);
                    NetLog.LogWarning("  data.itemCount : " + info.itemCount + " msg.ticket_value : " + msg.ticket_value);
                    info.itemCount = msg.ticket_value;
                    m_curLocalPlayer.ModifyItemData(info);
                }
			}

			if (Callback != null)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}	
		}

		private void OnRecruitInfoRespone(Packet pack)
		{
			pNetMsgRecruitInfoRespone msg = (pNetMsgRecruitInfoRespone)Packet.GetMessage(pack);

			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_RECRUIT_INFO;

			action.AppendData = msg;

			if (Callback != null)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}

		/// <summary>
		/// Grants the recruited object only on success: type 0 as a gold total, 6 as a soldier, and
		/// 4 as an item or, with item_type 3, as equipment. The cost list is applied afterwards
		/// regardless of result, and the whole message is forwarded to listeners.
		/// </summary>
		private void OnSoulRecruitRespone(Packet pack)
		{
			pNetMsgSoulRecruitRespone msg = (pNetMsgSoulRecruitRespone)Packet.GetMessage(pack);

			if (msg.result == (byte)MESSAGE_RESULT.MESSAGE_SUCC)
			{
				if (msg.obj_type == 0)
				{
					m_curLocalPlayer.SetMoney(msg.obj_value, PRODUCT_TYPE.MONEY_GOLD);
				}
				else if (msg.obj_type == 6)
				{
					SoldierBaseInfo soldier = new SoldierBaseInfo();
					soldier.user_soldier_id = msg.obj_value;
					soldier.soldier_id = msg.obj_id;
					soldier.skill1_lv = msg.expire_time;
					soldier.skill2_lv = msg.item_type;
					soldier.SoldierLevel = 1;
					soldier.train_position = 0;
					soldier.soldier_state = SOLDIER_STATE.SOLDIER_IDLE;

					TrainingZoneInfo zoneInfo = m_curLocalPlayer.AddNewSoldier(soldier, true);
				}
				else if (msg.obj_type == 4)
				{
					if (msg.item_type == 3)
					{
						UserEquipmentInfo itemInfo = new UserEquipmentInfo();
						itemInfo.equip_id = msg.obj_id;
						itemInfo.equip_level = 1;
						itemInfo.pos = msg.position;
						itemInfo.user_soldier_id = 0;

						m_curLocalPlayer.AddUserEquipment(itemInfo);
					}
					else
					{
						ItemData itemInfo = new ItemData();
						itemInfo.itemId = msg.obj_id;
						itemInfo.itemPos = msg.position;
						itemInfo.itemType = msg.item_type;
						itemInfo.itemCount = msg.obj_value;
						itemInfo.itemExpireTime = (uint)msg.expire_time;

						m_curLocalPlayer.ModifyItemData(itemInfo);
					}
                    HLog.LogError(" item_type : " + msg.item_type + "  itemId : " + msg.obj_id + " position : " + msg.position + " obj_value : " + msg.obj_value);
				}
			}

			// Each cost entry states a remaining absolute value. Consumable items get cost_value
			// as their count, type 0 sets the gold total, and type 1 sets the diamond total. Other
			// cost types are skipped.
			for (int i = 0; i < msg.cost_list.Count; ++i)
			{
				CostItemInfo costInfo = msg.cost_list[i];
				if (costInfo.cost_type == (int)ITEM_TYPE.ITEM_TYPE_COSUME)
				{
					// The item at cost_pos is looked up and its count overwritten. This assumes
					// the position resolves to an item.
					ItemData data = m_curLocalPlayer.GetUserItemByPosition(costInfo.cost_pos);
                    HLog.LogError("  itemId : " + data.itemId + "  itemPos : " + data.itemPos);
					data.itemCount = costInfo.cost_value;
					m_curLocalPlayer.ModifyItemData(data);
				}
				else if (costInfo.cost_type == 0)
				{
					m_curLocalPlayer.SetMoney(costInfo.cost_value, PRODUCT_TYPE.MONEY_GOLD);
				}
				else if (costInfo.cost_type == 1)
				{
					m_curLocalPlayer.SetMoney(costInfo.cost_value, PRODUCT_TYPE.MONEY_DIAMOND);
				}
			}

			pNetAction action = new pNetAction(); 
			action.Type = pNetActionType.PNET_ACTION_SOUL_RECRUIT2;
			action.ActionData = msg;

			if (Callback != null)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}
		
		/// <summary>
		/// Only a successful refresh changes state and notifies listeners: shop items, refresh time
		/// and credits are replaced. A failed result, or any exception thrown while decoding or
		/// applying the reply, is caught and discarded, so in those cases no action is reported.
		/// </summary>
		private void OnRefreshSoulShopRespone(Packet pack)
		{
            try
            {
                pNetMsgRefreshSoulShopRespone msg = (pNetMsgRefreshSoulShopRespone)Packet.GetMessage(pack);
                if (msg.result == (byte)MESSAGE_RESULT.MESSAGE_SUCC)
                {
                    m_curLocalPlayer.SetPiecesShopInfoList(msg.shop_items);
                    m_curLocalPlayer.SetPiecesShopRefreshTime(msg.refresh_time);
                    m_curLocalPlayer.SetCredits(msg.credit);

                    pNetAction action = new pNetAction();
                    action.Type = pNetActionType.PNET_ACTION_REFRESH_SOUL_RECRUIT;
                    action.ActionData = msg;

                    if (Callback != null)
                    {
                        Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
                    }
                }
            }
            catch (System.Exception)
            {
            }
		}
		
		/// <summary>
		/// msg.type is overwritten with m_tenCardType, the type held on pNet, so listeners see that
		/// value rather than the one decoded from the reply.
		/// </summary>
		private void OnTenCardRespone(Packet pack)
		{
			pNetMsgTenCardRespone msg = (pNetMsgTenCardRespone)Packet.GetMessage(pack);
            msg.type = m_tenCardType;
            HLog.LogError("[CTX]---------   m_tenCardType  :  " + m_tenCardType);
            // Collects the soldiers added by this summon. On failure it stays empty, yet it is
            // still attached to the action.
            List<SoldierBaseInfo> s_sols = new List<SoldierBaseInfo>();
			if(msg.result == (byte)MESSAGE_RESULT.MESSAGE_SUCC)
			{
				// A position of 0 or less means the summon was paid in diamonds, and num is the
				// remaining diamond total. A positive position names the item slot that paid, and
				// num is its remaining count.
				if(msg.position <= 0)
				{
					m_curLocalPlayer.SetMoney((int)msg.num, PRODUCT_TYPE.MONEY_DIAMOND);
				}
                else if (msg.position > 0)//道具
                {
                    m_curLocalPlayer.ModifyUserItems((int)msg.position, (int)msg.num);
                }

                HLog.Log(string.Format("[CTX]--------- summon sols count:{0},left money:{1},type:{2}", msg.Soldiers.Count, msg.num, msg.position));
				foreach(NetSoldiers ns in msg.Soldiers)
				{
                    HLog.LogError(string.Format("[CTX]--------- summon sol id:{0},uid:{1}", ns.Id, ns.UId));
					SoldierBaseInfo soldier = new SoldierBaseInfo();
					soldier.soldier_id = ns.Id;
					soldier.user_soldier_id = ns.UId;
					// The soldier's level is taken from the Pos field of the net record, cast to
					// short.
					soldier.SoldierLevel = (short)ns.Pos;
					soldier.skill1_lv = ns.Skilllv_1;
					soldier.skill2_lv = ns.Skilllv_2;
					m_curLocalPlayer.AddNewSoldier(soldier, true);
                    s_sols.Add(soldier);
				}
			}
            else
            {
                HLog.LogError(string.Format("Error in Tencard Summon,reanson:{0}", msg.result));
            }
			
			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_TENCARD_SUMMON;
			action.ActionData = (int)msg.result;
            // ActionData holds the result as an int, AppendData the list of new soldiers, and
            // AppendData2 the message with its overwritten type.
            action.AppendData = s_sols;
            action.AppendData2 = msg;

			if (Callback != null)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}

		/// <summary>
		/// Only the result code is reported. Nothing local changes, whatever the exchange granted.
		/// </summary>
		private void OnExchangeGiftRespone(Packet pack)
		{
			pNetMsgExchangeGiftRespone msg = (pNetMsgExchangeGiftRespone)Packet.GetMessage(pack);

			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_EXCHANGE_GIFT;
            action.ActionData = msg.result;
            NetLog.LogWarning("  OnExchangeGiftRespone  result : " + msg.result);
			if (Callback != null)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}

		/// <summary>
		/// ActionData always holds the result. AppendData gets the order id only on MESSAGE_SUCC,
		/// so listeners must check the result before reading it.
		/// </summary>
		private void OnGetOrderIDRespone(Packet pack)
		{
			pNetMsgGetOrderIDRespone msg = (pNetMsgGetOrderIDRespone)Packet.GetMessage(pack);

			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_GETORDERID;
            action.ActionData = msg.result;
            HLog.LogError("[CTX]--------- OnGetOrderIDRespone  result: " + msg.result + "  order_id_length: " + msg.order_id_length + "  order_id: " + msg.order_id);
			if ((int)msg.result == (int)MESSAGE_RESULT.MESSAGE_SUCC)
			{
				action.AppendData = msg.order_id;
			}

			if (Callback != null)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}

	}
}
