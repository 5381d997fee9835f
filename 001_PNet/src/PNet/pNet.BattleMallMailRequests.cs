/*
 * Builds the client's outgoing request messages for barrier battles, online rewards, tavern,
 * gifts, stones, sniping, PVE, world boss, mall, items, PVP matching, chat, login, mail, offline
 * challenges and equipment. Nearly every method creates one message object, copies its arguments
 * or player fields into it, and passes ToBytes() and Length() to m_netPeer, addressed to the gate,
 * game, chat or global login server. Several list requests first check an m_have_got_* flag; when
 * it is set they answer at once through Callback with PNET_S_OK and send nothing, while the
 * matching Force* method always sends. A few methods also change shared state around the send:
 * snipe fields, the last processed mail hash, the local item count, and the connection state after
 * a match is accepted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/////////////////////////////////////////////////////////////////////
namespace PNet
{
	public partial class pNet : IPNet
    {
        
        /// <summary>
        /// Sends a caller-filled stats buffer to the game server. The length travels as a separate
        /// argument rather than being read from the array, so the caller must keep dataLength
        /// consistent with the bytes actually held in data.
        /// </summary>
        internal void SendGameDetailStatsRequest(byte[] data, int dataLength)
        {
            pNetMsgPlayerWriteDetailStates tmpMsg = new pNetMsgPlayerWriteDetailStates();
            tmpMsg.detailLength = dataLength;
            tmpMsg.detailData = data;

            m_netPeer.Send(tmpMsg.ToBytes(), tmpMsg.Length(), m_gameServerAddress);
        }

        /// <summary>
        /// The reward step comes from the OnlineRewardStep member, not an argument, and is narrowed
        /// to a byte. In the default unchecked context only the low 8 bits survive, so a step of
        /// 256 would be sent as 0.
        /// </summary>
        internal void SendOnlineRewardRequest()
        {
            pNetMsgOnlineRewardRequest tmpMsg = new pNetMsgOnlineRewardRequest();
            tmpMsg.rewardStep = (byte) OnlineRewardStep;
            m_netPeer.Send(tmpMsg.ToBytes(), tmpMsg.Length(), m_gateServerAddress);
        }

        /// <summary>
        /// Carries no fields; the message type alone identifies the request to the gate server.
        /// </summary>
        internal void SendBarrierInfoRequest()
        {
            pNetMsgBarrierInfoRequest tmpMsg = new pNetMsgBarrierInfoRequest();
            m_netPeer.Send(tmpMsg.ToBytes(), tmpMsg.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Opens a barrier on the gate server. The land id and the forced flag are narrowed to
        /// bytes, while the level stays a full int. For example, forced = 1 sends isForceEnter 1,
        /// but forced = 257 would also arrive as 1 because only the low byte is kept.
        /// </summary>
        internal void SendStartBarrierRequest(int iLandId, int iLevel, int forced)
        {
            pNetMsgStartBarrierRequest tmpMsg = new pNetMsgStartBarrierRequest();
            tmpMsg.barrierLevel = iLevel;
            tmpMsg.barrierType = (byte) iLandId;
            tmpMsg.isForceEnter = (byte)forced;

            // Logs the level as stored in the message, after assignment, so the value logged is
            // the one that will be serialized.
            NetLog.Log("[zf log]：msg.barrierLevel: " + tmpMsg.barrierLevel);

            m_netPeer.Send(tmpMsg.ToBytes(), tmpMsg.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Reports the end of a barrier to the game server, not the gate server that
        /// SendStartBarrierRequest uses. On a loss it also raises PNET_ACTION_ENDBARRIER locally
        /// without waiting for any server reply. On a win this method raises no notification.
        /// </summary>
        internal void SendEndBarrierRequest(int iLandId, int iLevel, bool win, int time)
        {
            pNetMsgBarrierResultRequest tmpMsg = new pNetMsgBarrierResultRequest();

            NetLog.Log("Send iLandId " + iLandId + " curLevel " + iLevel + " Win " + win);
            tmpMsg.barrierLevel = iLevel;
            tmpMsg.barrierType = (byte) iLandId;
            // Encodes the outcome as 1 for a win and 0 for a loss. The loss branch below relies on
            // this: the value it passes on is this same byte.
            tmpMsg.result = (byte) (win ? 1 : 0);
            tmpMsg.time = time;

            m_netPeer.Send(tmpMsg.ToBytes(), tmpMsg.Length(), m_gameServerAddress);

            // Runs only after Send has been called, and only when a listener is registered. With
            // Callback null the loss is still sent to the server but nothing is reported locally.
            if (false == win && Callback != null)
            {
                pNetAction actionObj = new pNetAction();
                actionObj.Type = pNetActionType.PNET_ACTION_ENDBARRIER;
                // AppendData holds the boxed result byte, which in this branch can only be 0,
                // since the branch is entered only when win is false.
                actionObj.AppendData = tmpMsg.result;
                NetLog.LogWarning("~~~~ pnet onEndBarriesrRespone result is " + tmpMsg.result);
                Callback.NotifyActionResult(actionObj, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// Both the purchase count and the credit type are narrowed to bytes, so counts above 255
        /// wrap; for example, 300 would be sent as 44.
        /// </summary>
        internal void SendBuyBarrierChallengeRequest(int iCount, int iCreditsType)
        {
            pNetMsgBuyBarrierRequest tmpMsg = new pNetMsgBuyBarrierRequest();
            tmpMsg.count = (byte) iCount;
            tmpMsg.creditType = (byte) iCreditsType;
            m_netPeer.Send(tmpMsg.ToBytes(), tmpMsg.Length(), m_gateServerAddress);

        }
        /// <summary>
        /// Map type and page number are each sent as one byte; pages beyond 255 wrap around to low
        /// page numbers.
        /// </summary>
        internal void SendChallengeRankRequest(int imapType, int ipage)
        {
            pNetChallengeRankRequest tmpMsg = new pNetChallengeRankRequest();
            tmpMsg.mapType = (byte) imapType;
            tmpMsg.page = (byte) ipage;
            m_netPeer.Send(tmpMsg.ToBytes(), tmpMsg.Length(), m_gateServerAddress);

        }
        /// <summary>
        /// Asks the gate server for a count on one barrier, identified by land id (sent as a byte)
        /// and level (sent as an int).
        /// </summary>
        internal void SendQueryBarrierCountRequest(int iLandId, int iCurLevel)
        {
            pNetMsgQueryBarrierCountRequest tmpMsg = new pNetMsgQueryBarrierCountRequest();
            tmpMsg.barrierLevel = iCurLevel;
            tmpMsg.barrierType = (byte) iLandId;
            m_netPeer.Send(tmpMsg.ToBytes(), tmpMsg.Length(), m_gateServerAddress);
        }

        /// <summary>
        /// Pages through the last configuration for a PVE land and level. The page is narrowed to a
        /// byte while the level stays an int.
        /// </summary>
        internal void SendQueryPVELastConfigRequest(int iLandId, int iCurLevel, int page)
        {
            pNetMsgQueryLastConfigRequest tmpMsg = new pNetMsgQueryLastConfigRequest();
            tmpMsg.curLevel = iCurLevel;
            tmpMsg.landType = (byte) iLandId;
            tmpMsg.curPage = (byte) page;

            m_netPeer.Send(tmpMsg.ToBytes(), tmpMsg.Length(), m_gateServerAddress);
        }

        internal void SendMarkSoldierRequest(int soldierid, int mark)
        {
        }

        /// <summary>
        /// Carries no fields; asks the gate server for tavern data.
        /// </summary>
        internal void SendGetTavernInfoRequest()
        {
            pNetMsgGetTavernInfoRequest tmpMsg = new pNetMsgGetTavernInfoRequest();
            m_netPeer.Send(tmpMsg.ToBytes(), tmpMsg.Length(), m_gateServerAddress);
        }

        /// <summary>
        /// Buys a tavern entry by soldier id. The price value and money type are passed straight
        /// through, with money_type kept as a short.
        /// </summary>
        internal void SendBuyTavernItemRequest(int soldier_id, int money_value, short money_type)
        {
            pNetMsgBuyTavernItemRequest tmpMsg = new pNetMsgBuyTavernItemRequest();

            tmpMsg.soldier_id = soldier_id;
            tmpMsg.money_value = money_value;
            tmpMsg.money_type = money_type;
            m_netPeer.Send(tmpMsg.ToBytes(), tmpMsg.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Maps the six arguments onto seat0..seat5, so s1 fills seat0 and s6 fills seat5. Each is
        /// narrowed to a byte, and the message goes to the game server rather than the gate server.
        /// </summary>
        internal void SendSubmitOnlineStatusRequest(int s1, int s2, int s3, int s4, int s5, int s6)
        {
            pNetMsgSubmitOnlineStatusRequest tmpMsg = new pNetMsgSubmitOnlineStatusRequest();
            tmpMsg.seat0 = (byte) s1;
            tmpMsg.seat1 = (byte) s2;
            tmpMsg.seat2 = (byte) s3;
            tmpMsg.seat3 = (byte) s4;
            tmpMsg.seat4 = (byte) s5;
            tmpMsg.seat5 = (byte) s6;

            m_netPeer.Send(tmpMsg.ToBytes(), tmpMsg.Length(), m_gameServerAddress);
        }

        /// <summary>
        /// The gift id is written into the message's magicID field; no other field is set.
        /// </summary>
        public void SendGiftUpgradeRequest(int gift_id)
        {
            pNetMsgGiftUpgradeRequest tmp = new pNetMsgGiftUpgradeRequest();
            // Same field name as in SendUnlockPlayerMagicRequest, but a different message type, so
            // the two requests stay distinct on the wire.
            tmp.magicID = gift_id;
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }

        /// <summary>
        /// Uses a cache-or-fetch pattern. Once m_have_got_user_gift_list is set, the request is
        /// answered locally with PNET_ACTION_GIFT_LIST. That action carries no ActionData, so the
        /// listener receives only the signal, not the list itself.
        /// </summary>
        public void SendGiftListRequest()
        {
            if (m_have_got_user_gift_list)
            {
                pNetAction actionObj = new pNetAction();
                actionObj.Type = pNetActionType.PNET_ACTION_GIFT_LIST;
                if (null != Callback)
                {
                    Callback.NotifyActionResult(actionObj, pNetResult.PNET_S_OK);
                }
                // Returns even when Callback is null, so with the flag set and no listener the
                // call does nothing at all.
                return;
            }

            // Reached only while the flag is false. This method does not change the flag itself.
            ForceSendGiftListRequest();
        }

        /// <summary>
        /// Always sends, whatever the cache flag says. Use it when the held gift list must be
        /// refreshed.
        /// </summary>
        public void ForceSendGiftListRequest()
        {
            pNetMsgGiftListRequest tmp = new pNetMsgGiftListRequest();
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Asks the gate server to unlock the magic with the given id.
        /// </summary>
        public void SendUnlockPlayerMagicRequest(int magicID)
        {
           pNetMsgMagicUnlockRequest tmp = new pNetMsgMagicUnlockRequest();
            tmp.magicID = magicID;
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Sends the soldier id and the four stone ids in argument order, so the first stone
        /// argument always fills stone_id_1. Callers fill each of the four slots explicitly.
        /// </summary>
        public void SendStoneFixRequest(int user_soldier_id, int stone_id_1, int stone_id_2, int stone_id_3, int stone_id_4)
        {
            pNetMsgStoneFixRequest tmp = new pNetMsgStoneFixRequest();
            tmp.user_soldier_id = user_soldier_id;
            tmp.stone_id_1 = stone_id_1;
            tmp.stone_id_2 = stone_id_2;
            tmp.stone_id_3 = stone_id_3;
            tmp.stone_id_4 = stone_id_4;
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }

        /// <summary>
        /// The cost value is stored in money_value_cost. Its argument order (stone, type, value)
        /// differs from SendBuyTavernItemRequest (id, value, type), so callers must match each
        /// signature carefully.
        /// </summary>
        public void SendStoneUpgradeRequest(int stone_id, short money_type, int money_value)
        {
            pNetMsgStoneUpgradeRequest tmp = new pNetMsgStoneUpgradeRequest();
            tmp.stone_id = stone_id;
            tmp.money_type = money_type;
            tmp.money_value_cost = money_value;
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Same cache-or-fetch pattern as the gift list, keyed on m_have_got_user_stone_list and
        /// reporting PNET_ACTION_STONE_LIST with no data attached.
        /// </summary>
        public void SendStoneListRequest()
        {
            if (m_have_got_user_stone_list)
            {
                pNetAction actionObj = new pNetAction();
                actionObj.Type = pNetActionType.PNET_ACTION_STONE_LIST;
                if (null != Callback)
                {
                    Callback.NotifyActionResult(actionObj, pNetResult.PNET_S_OK);
                }
                return;
            }

            ForceSendStoneListRequest();
        }

        /// <summary>
        /// Sends unconditionally and leaves m_have_got_user_stone_list untouched.
        /// </summary>
        public void ForceSendStoneListRequest()
        {
            pNetMsgStoneListRequest tmp = new pNetMsgStoneListRequest();
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Records that a snipe has begun, along with its type and target, before sending. Only
        /// playerId goes into the message; snipeType is kept solely in m_SnipeType for local use.
        /// </summary>
        public void SendSnipeStartGameRequest(int playerId, int snipeType)
        {
            HLog.LogError("[CTX]--------- SendSnipeStartGameRequest id: " + playerId + "  snipeType: " + snipeType);
            m_isSnipeBegin = true;
            m_SnipeType = snipeType;
            m_CurrentSnipePlayerID = playerId;
            pNetMsgSnipeStartGameRequest snipeStartGameRequest = new pNetMsgSnipeStartGameRequest();
            snipeStartGameRequest.playerId = playerId;
            m_netPeer.Send(snipeStartGameRequest.ToBytes(), snipeStartGameRequest.Length(), m_gateServerAddress);
        }

        /// <summary>
        /// Clears m_isSnipeBegin before sending, but leaves m_SnipeType and m_CurrentSnipePlayerID
        /// as they were. The result int is narrowed to a byte in is_win.
        /// </summary>
        public void SendSnipeGameResultRequest(int playerId, int result)
        {
            HLog.LogError("[CTX]--------- SendSnipeGameResultRequest playerId: " + playerId + "  result: " + result);
            m_isSnipeBegin = false;
            pNetMsgSnipeGameResultRequest snipeGameResultRequest = new pNetMsgSnipeGameResultRequest();
            snipeGameResultRequest.target_user_id = playerId;
            snipeGameResultRequest.is_win = (byte)result;
            m_netPeer.Send(snipeGameResultRequest.ToBytes(), snipeGameResultRequest.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Starts the PVE stage with the given id on the gate server.
        /// </summary>
        public void SendPVEStartGameRequest(int pve_id)
        {
            pNetMsgPVEStartGameRequest tmp = new pNetMsgPVEStartGameRequest();
            tmp.pve_id = pve_id;
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Converts the result enum to short for the wire. The score and factor are already shorts,
        /// while the id and the elapsed time stay ints.
        /// </summary>
        public void SendPVEEndGameRequest(int pve_id, PVE_RESULT_TYPE pve_result, short pve_score, int spend_time, short pve_factor)
        {
            pNetMsgPVEEndGameRequest tmp = new pNetMsgPVEEndGameRequest();
            tmp.pve_id = pve_id;
            tmp.pve_result = (short)pve_result;
            tmp.pve_score = pve_score;
            tmp.spend_time = spend_time;
            tmp.pve_factor = pve_factor;
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }

        /// <summary>
        /// With the PVE list already held, it reports PNET_ACTION_PVE_LIST and ignores start and
        /// num entirely. Otherwise it sends a paged request for num entries from index start.
        /// </summary>
        public void SendPVEListRequest(int start, int num)
        {
            if (m_have_got_pve_list)
            {
                pNetAction actionObj = new pNetAction();
                actionObj.Type = pNetActionType.PNET_ACTION_PVE_LIST;
                if (null != Callback)
                {
                    Callback.NotifyActionResult(actionObj, pNetResult.PNET_S_OK);
                }
                return;
            }

            HLog.LogError("[CTX]--------- SendPVEListRequest  start: " + start + "  num: " + num);
            pNetMsgPVEUserListRequest pVEListRequest = new pNetMsgPVEUserListRequest();
            pVEListRequest.start = start;
            pVEListRequest.num = num;
            m_netPeer.Send(pVEListRequest.ToBytes(), pVEListRequest.Length(), m_gateServerAddress);
        }

        /// <summary>
        /// Carries no fields; asks the gate server for a card pick.
        /// </summary>
        public void SendPickCardRequest()
        {
            pNetMsgPVEPickCardRequest tmp = new pNetMsgPVEPickCardRequest();
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Carries no fields; asks the gate server for player limits.
        /// </summary>
        public void SendPlayerLimitRequest()
        {
            pNetMsgPlayerLimitRequest tmp = new pNetMsgPlayerLimitRequest();
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Carries no fields; asks the gate server for chest relationship data.
        /// </summary>
        public void SendChestRelationshipRequest()
        {
            pNetMsgChestRelationshipRequest tmp = new pNetMsgChestRelationshipRequest();
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }

        #region -----------world boss---------------------
        /// <summary>
        /// Carries no fields; asks the gate server for world boss information.
        /// </summary>
        public void SendWorldBossInfoRequest()
        {
            pNetMsgWorldBossInfoRequest tmp = new pNetMsgWorldBossInfoRequest();
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Reports damage dealt at a position. Both values are sent as ints, exactly as given.
        /// </summary>
        public void SendWorldBossResultRequest(int pos, int damage)
        {
            pNetMsgWorldBossResultRequest tmp = new pNetMsgWorldBossResultRequest();
            tmp.pos = pos;
            tmp.damage = damage;
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// The type is already a byte, so unlike most requests here nothing is narrowed.
        /// </summary>
        public void SendWorldBossStartBattleRequest(byte type, int pos)
        {
            pNetMsgWorldBossStartBattleRequest tmp = new pNetMsgWorldBossStartBattleRequest();
            tmp.type = type;
            tmp.pos = pos;
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Carries no fields; asks the gate server for the world boss HP.
        /// </summary>
        public void SendWorldBossHPRequest()
        {
            pNetMsgWorldBossHPRequest tmp = new pNetMsgWorldBossHPRequest();
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Carries no fields; asks the gate server for the player's own damage total.
        /// </summary>
        public void SendWorldBossMyDamageRequest()
        {
            pNetMsgWorldBossMyDamageRequest tmp = new pNetMsgWorldBossMyDamageRequest();
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }        
        #endregion -------worldboss-------

        /// <summary>
        /// The count comes from num, not from pveinfo.Count, so the caller must pass the list's
        /// real length. The list reference itself is stored in the message for serialization, and
        /// num above 32767 wraps when cast to short.
        /// </summary>
        public void SendPVE3StarRewardRequest(int num, List<PVEId> pveinfo)
        {
            pNetMsgPVE3StarRewardRequest tmp = new pNetMsgPVE3StarRewardRequest();
            tmp.count = (short)num;
            tmp.pveinfo = pveinfo;
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }

        /// <summary>
        /// Maps shop_area 1 to 8 onto a cache flag, a cached list and an action type. For example,
        /// area 3 with force false and m_have_got_mall_stone_list set reports
        /// PNET_ACTION_MALL_STONE with m_mall_stone_list; the same call with force true sends a
        /// request for area 3 instead.
        /// </summary>
        public void SendMallItemListRequest(byte shop_area, bool force)
        {
            HLog.LogError("[CTX]--------- sending shop_area: " + shop_area);
            
            // Area 1 is backed by the hot list. Unlike the gift and stone caches, each mall branch
            // attaches the cached list as ActionData.
            if(1==shop_area)
            {
                if (m_have_got_mall_hot_list && !force)
                {
                    pNetAction actionObj = new pNetAction();
                    actionObj.Type = pNetActionType.PNET_ACTION_MALL_HOT_LIST;
                    actionObj.ActionData = m_mall_hot_list;
                    if (null != Callback)
                    {
                        Callback.NotifyActionResult(actionObj, pNetResult.PNET_S_OK);
                    }
                    return;
                }
            }else if(2==shop_area)
            {
                // Area 2 is backed by the first-shopping list and its own flag; it is checked
                // independently of the other areas.
                if (m_have_got_mall_first_shopping_list && !force)
                {
                    pNetAction actionObj = new pNetAction();
                    actionObj.Type = pNetActionType.PNET_ACTION_MALL_FIRST_SHOPPING_LIST;
                    actionObj.ActionData = m_mall_first_shopping_list;
                    if (null != Callback)
                    {
                        Callback.NotifyActionResult(actionObj, pNetResult.PNET_S_OK);
                    }
                    return;
                }
            }else if (3 == shop_area)
            {
                // Area 3 is backed by the stone list; this cache is separate from the user stone
                // list used by SendStoneListRequest.
                if (m_have_got_mall_stone_list && !force)
                {
                    pNetAction actionObj = new pNetAction();
                    actionObj.Type = pNetActionType.PNET_ACTION_MALL_STONE;
                    actionObj.ActionData = m_mall_stone_list;
                    if (null != Callback)
                    {
                        Callback.NotifyActionResult(actionObj, pNetResult.PNET_S_OK);
                    }
                    return;
                }
            }else if (4 == shop_area)
            {
                // Area 4 is backed by the gold list.
                if (m_have_got_mall_gold_list && !force)
                {
                    pNetAction actionObj = new pNetAction();
                    actionObj.Type = pNetActionType.PNET_ACTION_MALL_GOLD;
                    actionObj.ActionData = m_mall_gold_list;
                    if (null != Callback)
                    {
                        Callback.NotifyActionResult(actionObj, pNetResult.PNET_S_OK);
                    }
                    return;
                }
            }else if (5 == shop_area)
            {
                // Area 5 is backed by the mall gift list, which is separate from
                // m_have_got_user_gift_list.
                if (m_have_got_mall_gift_list && !force)
                {
                    pNetAction actionObj = new pNetAction();
                    actionObj.Type = pNetActionType.PNET_ACTION_MALL_GIFT;
                    actionObj.ActionData = m_mall_gift_list;
                    if (null != Callback)
                    {
                        Callback.NotifyActionResult(actionObj, pNetResult.PNET_S_OK);
                    }
                    return;
                }
            }else if (6 == shop_area)
            {
                // Area 6 is backed by the strength list.
                if (m_have_got_mall_strength_list && !force)
                {
                    pNetAction actionObj = new pNetAction();
                    actionObj.Type = pNetActionType.PNET_ACTION_MALL_STRENGTH;
                    actionObj.ActionData = m_mall_strength_list;
                    if (null != Callback)
                    {
                        Callback.NotifyActionResult(actionObj, pNetResult.PNET_S_OK);
                    }
                    return;
                }
            }else if(7==shop_area)
            {
                // Area 7 is backed by the mall item list; m_have_got_user_item_list is a separate
                // flag.
                if (m_have_got_mall_item_list && !force)
                {
                    pNetAction actionObj = new pNetAction();
                    actionObj.Type = pNetActionType.PNET_ACTION_MALL_ITEM;
                    actionObj.ActionData = m_mall_item_list;
                    if (null != Callback)
                    {
                        Callback.NotifyActionResult(actionObj, pNetResult.PNET_S_OK);
                    }
                    return;
                }
            }else if(8==shop_area)
            {
                // Area 8 is backed by the special offer list.
                if (m_have_got_mall_special_offer_list && !force)
                {
                    pNetAction actionObj = new pNetAction();
                    actionObj.Type = pNetActionType.PNET_ACTION_MALL_SPECIAL_OFFER;
                    actionObj.ActionData = m_mall_special_offer_list;
                    if (null != Callback)
                    {
                        Callback.NotifyActionResult(actionObj, pNetResult.PNET_S_OK);
                    }
                    return;
                }
            }else
            {
                // Any area outside 1 to 8, including 0, returns here without sending a request or
                // notifying anyone, even when force is true.
                return;
            }

            // Reached only for a known area whose cache is empty, or whenever force is true.
            ForceSendMallItemListRequest(shop_area);
        }
        /// <summary>
        /// Sends the area byte directly and skips the range check, so any area value reaches the
        /// server.
        /// </summary>
        public void ForceSendMallItemListRequest(byte shop_area)
        {
            pNetMsgMallItemListRequest tmp = new pNetMsgMallItemListRequest();
            tmp.shop_area = shop_area;
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Buys one mall entry by its shop id. No local counts are changed here.
        /// </summary>
        public void SendBuyItemRequest(int shop_id)
        {
            pNetMsgBuyItemRequest tmp = new pNetMsgBuyItemRequest();
            tmp.shop_id = shop_id;
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Same cache-or-fetch pattern, keyed on m_have_got_user_item_list and reporting
        /// PNET_ACTION_GET_USER_ITEM with no data.
        /// </summary>
        public void SendGetUserItemListRequest()
        {
            if (m_have_got_user_item_list)
            {
                pNetAction actionObj = new pNetAction();
                actionObj.Type = pNetActionType.PNET_ACTION_GET_USER_ITEM;
                if(null!=Callback)
                {
                    Callback.NotifyActionResult(actionObj, pNetResult.PNET_S_OK);
                }

                return;
            }
           
            ForceSendGetUserItemListRequest();
        }
         /// <summary>
         /// Sends unconditionally and leaves m_have_got_user_item_list unchanged.
         /// </summary>
         public void ForceSendGetUserItemListRequest()
        {
             pNetMsgUserItemRequest tmp = new pNetMsgUserItemRequest();
             m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }
        
        //PVP
        internal void SendRequestMatchGame(PVP_MATCH_TYPE match_type)
        {
            // Matchmaking requests go to the game server, unlike the robot match request, which
            // goes to the gate server.
            HLog.LogError("[CTX]--------- SendRequestMatchGame  match_type: " + match_type.ToString());
            pNetMsgMatchRequest net_match_request = new pNetMsgMatchRequest();
            net_match_request.match_type = match_type;
            m_netPeer.Send(net_match_request.ToBytes(), net_match_request.Length(), m_gameServerAddress);
        }
        /// <summary>
        /// Carries no fields; asks the game server for the player list.
        /// </summary>
        internal void SendRequestGetPlayerList()
        {
            pNetMsgGetPlayerListRequest getPlayerlistRequest = new pNetMsgGetPlayerListRequest();
            m_netPeer.Send(getPlayerlistRequest.ToBytes(), getPlayerlistRequest.Length(), m_gameServerAddress);
        }
        /// <summary>
        /// Carries no fields; goes to the game server like the match request it cancels.
        /// </summary>
        internal void SendCancelMatchGame()
        {
            pNetMsgMatchCancelRequest match_cancel_request = new pNetMsgMatchCancelRequest();
            m_netPeer.Send(match_cancel_request.ToBytes(), match_cancel_request.Length(), m_gameServerAddress);
        }
        /// <summary>
        /// Sends confirm 1 to accept and 2 to decline; 0 is never used. On acceptance the local
        /// state moves to PNET_STATE_ROOM_STARTING right after the send, while a decline leaves the
        /// state unchanged.
        /// </summary>
        internal void SendAcceptMatchGame(bool bAccept)
        {
            pNetMsgMatchResultCommit accept_request = new pNetMsgMatchResultCommit();
            accept_request.confirm = bAccept ? (byte)1 : (byte)2;
            m_netPeer.Send(accept_request.ToBytes(), accept_request.Length(), m_gameServerAddress);

            if (bAccept)
            {
                ChangeToState(pNetState.PNET_STATE_ROOM_STARTING, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// Requests a robot opponent of the given match type from the gate server.
        /// </summary>
        public void SendPvpMatchRobotRequest(PVP_MATCH_TYPE match_type)
        {
            HLog.LogError("[CTX]--------- SendPvpMatchRobotRequest");
            pNetMsgPvpMatchRobot robot_request = new pNetMsgPvpMatchRobot();
            robot_request.match_type = match_type;
            m_netPeer.Send(robot_request.ToBytes(), robot_request.Length(), m_gateServerAddress);
        }

        /// <summary>
        /// The range_int argument is written into the rank field; the result and match type enums
        /// are assigned as they are.
        /// </summary>
        public void SendPvPGameResult(PVP_RESULT_TYPE result, PVP_MATCH_TYPE match_type, int range_int, int spend_time)
        {
            pNetMsgPvpResultCommit game_result = new pNetMsgPvpResultCommit();
            game_result.result = result;
            game_result.match_type = match_type;
            game_result.rank = range_int;
            game_result.spend_time = spend_time;
            m_netPeer.Send(game_result.ToBytes(), game_result.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Lowers the local player's count for this item by one before the request is sent, so the
        /// local count drops whatever the server later replies.
        /// </summary>
        internal void SendUseItemRequest(int item_id)
        {
            pNetMsgUseItemInGameRequest useItemInGameRequest = new pNetMsgUseItemInGameRequest();
            useItemInGameRequest.item_id = item_id;
            m_curLocalPlayer.ModifyItemCount(item_id, -1);
            m_netPeer.Send(useItemInGameRequest.ToBytes(), useItemInGameRequest.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Reports a story step to the gate server; the log line fires before the send.
        /// </summary>
        public void SendStoryStepRequest(int step_id)
        {
            pNetMsgStoryStepRequest tmp = new pNetMsgStoryStepRequest();
            tmp.step_id = step_id;
            HLog.LogError("[CTX]--------- SendStoryStepRequest  storyEnd story id = " + step_id);
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Reports a tutorial step id to the gate server.
        /// </summary>
        public void SendTutorialStepRequest(int step_id)
        {
            pNetMsgTutorialStepRequest tmp = new pNetMsgTutorialStepRequest();
            tmp.step_id = step_id;
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Chat text goes to the chat server, and only after that server's login has completed.
        /// Otherwise the message is logged and dropped, with no callback.
        /// </summary>
        public void SendChatMessageRequest(string msg_string)
        {    
            if(false==ChatServerLogined)
            {
                NetLog.Log("[rechild log]: SendChatMessageRequest return on  ChatServerLogined");
                return;
            }

            pNetMsgSendChatStringRequest scsr = new pNetMsgSendChatStringRequest();
            scsr.msg_string = msg_string;
            m_netPeer.Send(scsr.ToBytes(), scsr.Length(), m_chatServerAddress);
            
        }
        /// <summary>
        /// The device token is sent to the gate server, not the chat server, and needs no chat
        /// login.
        /// </summary>
        public void SendDeviceTokenRequest(string msg_string)
        {
            pNetMsgSendDeviceTokenRequest sdtr = new pNetMsgSendDeviceTokenRequest();
            sdtr.msg_string = msg_string;
            m_netPeer.Send(sdtr.ToBytes(), sdtr.Length(), m_gateServerAddress);
        }

        /// <summary>
        /// Silently returns, without logging, while the chat server is not logged in.
        /// </summary>
        public void SendGetChatMessages()
        {
            if(false==ChatServerLogined)
                return;

            pNetMsgChatRequest tmp = new pNetMsgChatRequest();
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_chatServerAddress);

        }
        /// <summary>
        /// Also targets the chat server, but unlike the chat methods above it does not check
        /// ChatServerLogined first. The event type is already a byte.
        /// </summary>
        public void SendSubmitEventRequest(byte eventType, int relativeID, int relativeValue)
        {
            pNetSendEventRequest tmp = new pNetSendEventRequest();
            tmp.eventType = eventType;
            tmp.relativeID = relativeID;
            tmp.relativeValue = relativeValue;
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_chatServerAddress);
        }
        /// <summary>
        /// Sends the new nickname to the gate server as given.
        /// </summary>
        public void SendChangeNickNameRequest(string nick_name)
        {
            pNetMsgChangeNickNameRequest change_nick_name_request = new pNetMsgChangeNickNameRequest();
            change_nick_name_request.nick_name = nick_name;
            m_netPeer.Send(change_nick_name_request.ToBytes(), change_nick_name_request.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// The head picture id is already a short, so it is sent unchanged.
        /// </summary>
        public void SendChangeHeadPicRequest(short headPic)
        {
            pNetMsgChangeHeadPicRequest change_head_pic_request = new pNetMsgChangeHeadPicRequest();
            change_head_pic_request.headPic_id = headPic;
            m_netPeer.Send(change_head_pic_request.ToBytes(), change_head_pic_request.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Serves from cache only when both the PVE and score billboards are held; if either is
        /// missing, both are fetched again. One pNetAction object is reused for the two
        /// notifications and changed in between, so a listener that keeps the reference will later
        /// see the score values.
        /// </summary>
        public void SendBillboardListRequest()
        {
            if(m_have_got_pve_billboard_list && m_have_got_score_billboard_list)
            {
                pNetAction actionObj = new pNetAction();
                actionObj.Type = pNetActionType.PNET_ACTION_PVE_BILLBOARD;
                actionObj.ActionData = m_pveRank;
                actionObj.AppendData = m_pve_rank_list;
                if (null != Callback)
                {
                    Callback.NotifyActionResult(actionObj,pNetResult.PNET_S_OK);
                }
                // Overwrites Type, ActionData and AppendData on the same object that was just
                // passed to the PVE notification.
                actionObj.Type = pNetActionType.PNET_ACTION_SCORE_BILLBOARD;
                actionObj.ActionData = m_scoreRank;
                actionObj.AppendData = m_score_rank_list;
                if (null != Callback)
                {
                    Callback.NotifyActionResult(actionObj, pNetResult.PNET_S_OK);
                }
                return;
            }

            ForceSendBillboardListRequest();
        }

        /// <summary>
        /// Sends unconditionally; one request covers both billboards.
        /// </summary>
        public void ForceSendBillboardListRequest()
        {
            pNetMsgBillboardListRequest tmpMsg = new pNetMsgBillboardListRequest();
            m_netPeer.Send(tmpMsg.ToBytes(), tmpMsg.Length(), m_gateServerAddress);
        }

        /// <summary>
        /// Stores both MAC addresses on the local player and sets m_is_global_login before sending
        /// to the global login server. The retry count is copied through unchanged, and from_id is
        /// narrowed to a byte.
        /// </summary>
        public void SendGlobalLoginMsgRequest(string user_name, string device_id, LOGIN_FROM_TYPE from_id, string mac_local, string mac_wifi, short time)
        {
            m_curLocalPlayer.SetMacAddress(mac_local, mac_wifi);
            m_is_global_login = true;
            short retryTime = time;
            pNetMsgGlobalLoginRequest tmp = new pNetMsgGlobalLoginRequest();
            tmp.userName = user_name;
            tmp.device_id = device_id;
            tmp.from_id = (byte)from_id;
            tmp.try_times = (short)retryTime;
            HLog.LogError("  user_name : " + user_name + "  device_id : " + device_id + " from_id : " + from_id + "  try_times : " + retryTime);
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_globalLoginServerAddress);
        }
        /// <summary>
        /// Fills the user id and gateway server id from the local player, so it is only meaningful
        /// after login has set them.
        /// </summary>
        public void SendAccountBindRequest(string account, LOGIN_FROM_TYPE from_type)
        {
            pNetMsgAccountBindRequest abr = new pNetMsgAccountBindRequest();
            abr.account = account;
            abr.from_id = (byte)from_type;
            abr.user_id = m_curLocalPlayer.GetPlayerId();
            abr.server_id = m_curLocalPlayer.GetGatewayServerId();
            m_netPeer.Send(abr.ToBytes(), abr.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// The version check goes to the global login server, like the global login request, not to
        /// the gate server.
        /// </summary>
        public void SendVersionCheckRequest(FROM_TYPE from_id)
        {
            
            pNetMsgVersionCheckRequest tmp = new pNetMsgVersionCheckRequest();
            tmp.from_id = from_id;
            m_netPeer.Send(tmp.ToBytes(), tmp.Length(), m_globalLoginServerAddress);
        }
        /// <summary>
        /// Asks the gate server to speed up the instance with the given id.
        /// </summary>
        public void SpeedUpInstanceRequest(int instanceID)
        {
            pNetMsgSpeedUpInstanceRequest speedUpInstanceRequest = new pNetMsgSpeedUpInstanceRequest();
            speedUpInstanceRequest.instanceID = instanceID;
            m_netPeer.Send(speedUpInstanceRequest.ToBytes(), speedUpInstanceRequest.Length(), m_gateServerAddress);
        }

        /// <summary>
        /// Asks the gate server to reset the run count for the given instance id.
        /// </summary>
        public void ResetInstanceTimesRequest(int instanceID)
        {
            pNetMsgResetInstanceTimesRequest resetInstanceTimesRequest = new pNetMsgResetInstanceTimesRequest();
            resetInstanceTimesRequest.instanceID = instanceID;
            m_netPeer.Send(resetInstanceTimesRequest.ToBytes(), resetInstanceTimesRequest.Length(), m_gateServerAddress);
        }

        /// <summary>
        /// Carries no fields; sent to the gate server.
        /// </summary>
        public void SendSaveTimeOutRequest()
        {
            pNetMsgSaveTimeOutRequest saveTimeOutRequest = new pNetMsgSaveTimeOutRequest();
            m_netPeer.Send(saveTimeOutRequest.ToBytes(), saveTimeOutRequest.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Sends only while the local player's IsPowerLocked is false. When it is locked the call
        /// does nothing and no callback is raised.
        /// </summary>
        public void SendPowerRefreshRequest()
        {
            if (false == m_curLocalPlayer.IsPowerLocked)
            {
                pNetMsgPowerRefreshRequest powerRequest = new pNetMsgPowerRefreshRequest();
                m_netPeer.Send(powerRequest.ToBytes(), powerRequest.Length(), m_gateServerAddress);
            }
        }
        /// <summary>
        /// Carries no fields; requests a power spring level-up from the gate server.
        /// </summary>
        public void SendPowerSpringLevelupRequest()
        {
            pNetMsgPowerSpringLevelupRequest springLevelupRequest = new pNetMsgPowerSpringLevelupRequest();
            m_netPeer.Send(springLevelupRequest.ToBytes(), springLevelupRequest.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Every mail sent through this method is marked as type 3, whatever the caller intends; no
        /// argument can change it.
        /// </summary>
        internal void SendSendMailRequest(int toID, int senderID, string senderName, string title, string content)
        {
            pNetMsgSendMailRequest smr = new pNetMsgSendMailRequest();
            smr.toID = toID;
            smr.senderName = senderName;
            smr.senderID = senderID;
            smr.mailType = 3;
            smr.title = title;
            smr.content = content;
            m_netPeer.Send(smr.ToBytes(), smr.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Remembers mailHash in m_LastprocessMailHash before sending, so the most recent call
        /// always overwrites the previous hash. The user id comes from the local player, and the
        /// type and action are narrowed to bytes.
        /// </summary>
        internal void SendProcessMailRequest(string mailHash, int process, int mailtype)
        {
            pNetMsgProcessMailRequest pmr = new pNetMsgProcessMailRequest();
            pmr.userid = m_curLocalPlayer.GetPlayerId();
            pmr.mailType = (byte)mailtype;
            pmr.mailHash = mailHash;
            pmr.process = (byte)process;
            m_LastprocessMailHash = mailHash;
            m_netPeer.Send(pmr.ToBytes(), pmr.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Claims a mail's attachment by hash. The user id is taken from the local player rather
        /// than from an argument.
        /// </summary>
        internal void SendGetMailItemRequest(string mailHash, int mailtype)
        {
            pNetMsgGetMailItemRequest gmr = new pNetMsgGetMailItemRequest();
            gmr.userid = m_curLocalPlayer.GetPlayerId();
            gmr.mailType = (byte)mailtype;
            gmr.mailHash = mailHash;
            m_netPeer.Send(gmr.ToBytes(), gmr.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Requests num mails starting at startIdx for the local player.
        /// </summary>
        internal void SendGetMailRequest(int startIdx, int num)
        {
            pNetMsgGetMailRequest gmr = new pNetMsgGetMailRequest();
            gmr.userid = m_curLocalPlayer.GetPlayerId();
            gmr.startIdx = startIdx;
            gmr.num = num;
            m_netPeer.Send(gmr.ToBytes(), gmr.Length(), m_gateServerAddress);
        }

        /// <summary>
        /// The array length is taken from mail_list.Count and cast to short. A null list throws at
        /// Count before anything is sent.
        /// </summary>
        internal void SendGroupProcessMailRequest(List<GroupMailInfo> mail_list)
        {
            pNetMsgProcessGroupMailRequest pmr = new pNetMsgProcessGroupMailRequest();
            pmr.arrLen = (short)mail_list.Count;
            pmr.mail_list = mail_list;
            m_netPeer.Send(pmr.ToBytes(), pmr.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// need_refesh is 1 when useEnergy is true and 0 otherwise.
        /// </summary>
        public void SendOfflineChallengeTargetRequest(bool useEnergy)
        {
            pNetMsgOfflineChallengeTargetRequest targetRequest = new pNetMsgOfflineChallengeTargetRequest();
            targetRequest.need_refesh = (true == useEnergy ? (byte)1 : (byte)0);
            m_netPeer.Send(targetRequest.ToBytes(), targetRequest.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Takes no arguments: the type, target user, target level and friend id all come from
        /// fields, so those fields must be set before this is called.
        /// </summary>
        public void SendBeginOfflineChallenge()
        {
            pNetMsgOfflineChallengeBeginRequest beginRequest = new pNetMsgOfflineChallengeBeginRequest();
            beginRequest.offline_type = (byte)m_OfflineChallengeType;
            beginRequest.target_user_id = m_CurentTargetUserID;
            beginRequest.target_user_level = (short)m_CurentTargetUserLevel;
            beginRequest.freind_user_id = m_friend_user_id;
            m_netPeer.Send(beginRequest.ToBytes(), beginRequest.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Sends only when a target user id greater than 0 is stored. Zero or negative ids skip the
        /// request with no notification, and the result int is narrowed to a byte.
        /// </summary>
        public void SubmitOfflineChallengeResult(int isWin)
        {
            if (0 < m_CurentTargetUserID)
            {
                pNetMsgOfflineChallengeResultRequest resultRequest = new pNetMsgOfflineChallengeResultRequest();
                resultRequest.is_win = (byte)isWin;
                resultRequest.target_user_id = m_CurentTargetUserID;
                resultRequest.target_user_level = (short)m_CurentTargetUserLevel;
                m_netPeer.Send(resultRequest.ToBytes(), resultRequest.Length(), m_gateServerAddress);
            }
        }

        // equipment
        public void ApplyGetUserEquipmentList(int start, int num)
        {
            // Requests one page of the player's equipment, num entries from index start, from the
            // gate server.
            pNetMsgUserEquipmentListRequest listRequest = new pNetMsgUserEquipmentListRequest();
            listRequest.start = start;
            listRequest.num = num;
            HLog.LogError("[CTX]--------- ApplyGetUserEquipmentList start: " + listRequest.start + "  num: " + listRequest.num);
            m_netPeer.Send(listRequest.ToBytes(), listRequest.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Fits equipment into a soldier by position. It uses Send, while the other equipment
        /// methods below use m_netPeer.SendTo.
        /// </summary>
        public void ApplyInstallEquipment(int user_solider_id, int equip_pos)
        {
            pNetMsgInstallEquipmentRequest installRequest = new pNetMsgInstallEquipmentRequest();
            installRequest.user_solider_id = user_solider_id;
            installRequest.pos = equip_pos;
            m_netPeer.Send(installRequest.ToBytes(), installRequest.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// The position argument is written into the euId field.
        /// </summary>
        public void ApplyUnloadEquipment(int user_solider_id, int equip_pos)
        {
            pNetMsgUnloadEquipmentRequest unloadRequest = new pNetMsgUnloadEquipmentRequest();
            unloadRequest.user_solider_id = user_solider_id;
            unloadRequest.euId = equip_pos;
            m_netPeer.SendTo(unloadRequest.ToBytes(), unloadRequest.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// The cost type is a short and the cost position an int; both are stored alongside the
        /// target position.
        /// </summary>
        public void ApplyStrengthenEquipment(int equip_pos, short cost_type, int cost_pos)
        {
            pNetMsgStrengthenEquipmentRequest strengthRequest = new pNetMsgStrengthenEquipmentRequest();
            strengthRequest.pos = equip_pos;
            strengthRequest.cost_type = cost_type;
            strengthRequest.cost_pos = cost_pos;
            m_netPeer.SendTo(strengthRequest.ToBytes(), strengthRequest.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Takes the same arguments as strengthening, but builds a different message type.
        /// </summary>
        public void ApplyUpgradeEquipment(int equip_pos, short cost_type, int cost_pos)
        {
            pNetMsgUpgradeEquipmentRequest upgradeRequest = new pNetMsgUpgradeEquipmentRequest();
            upgradeRequest.pos = equip_pos;
            upgradeRequest.cost_type = cost_type;
            upgradeRequest.cost_pos = cost_pos;
            m_netPeer.SendTo(upgradeRequest.ToBytes(), upgradeRequest.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Identifies the equipment to sell by position alone.
        /// </summary>
        public void ApplySellEquipment(int equip_pos)
        {
            pNetMsgSellEquipmentRequest sellRequest = new pNetMsgSellEquipmentRequest();
            sellRequest.pos = equip_pos;
            m_netPeer.SendTo(sellRequest.ToBytes(), sellRequest.Length(), m_gateServerAddress);
        }
    }
}
