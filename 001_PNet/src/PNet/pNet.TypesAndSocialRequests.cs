/*
 * Builds client request messages and sends them to the servers, mostly the gate server, and also
 * declares a few small types used alongside them. Most request methods follow one path: they
 * create a new message object, copy the arguments or local player data into its fields, and pass
 * msg.ToBytes() and msg.Length() to m_netPeer with the address of the target server. A few methods
 * first check data cached on the local player (rank lists, friend recommendations, recent friend
 * visits). They then either return early or report the cached data through Callback instead of
 * using the network. Some methods also set shared fields of the partial class, such as
 * m_tenCardType and m_qualifyingResult, just before the request goes out.
 */
using System;
using System.Collections.Generic;

namespace PNet
{
    public partial class pNet : IPNet
    {
        /// <summary>
        /// Delegate shape for a routine that takes a single Packet and returns nothing; it is
        /// private to pNet.
        /// </summary>
        private delegate void MsgProcessor(Packet pack);

        /// <summary>
        /// Groups one connection change (the peer address, the state it moved to and the result
        /// code) so the three travel together as one value; because this is a struct, each copy is
        /// independent.
        /// </summary>
        internal struct ConnectionEvent
        {
            public pNetAddress netAddress;
            public pNetState netState;
            public pNetResult result;

            /// <summary>
            /// Sets all three fields straight from the arguments; no checks are made on the state
            /// or result values.
            /// </summary>
            public ConnectionEvent(pNetAddress address, pNetState state, pNetResult rt)
            {
                netAddress = address;
                netState = state;
                result = rt;
            }
        }

        /// <summary>
        /// Every member has an explicit number from 1 to 8, so reordering the members does not
        /// change their values. No member is 0, so default(SHOP_AREA) matches no named area.
        /// </summary>
        private enum SHOP_AREA
        {
            HOT_SHOP_AREA = 1,
            FIRST_SHOPPING_AREA = 2,
            STONE_SHOP_AREA = 3,
            GOLD_SHOP_AREA = 4,
            GIFT_SHOP_AREA = 5,
            STRENGTH_SHOP_AREA = 6,
            Item_Shop_AREA = 7,
            SHOP_SPECIAL_OFFER = 8
        }

        /// <summary>
        /// Plain holder of four strings; a default instance has every field null, so readers should
        /// not assume they are filled.
        /// </summary>
        public struct VersionInfo
        {
            public string app_version;
            public string resource_version;
            public string resource_url;
            public string md5_maintree;
        }
        /// <summary>
        /// Holds the fields of a global login reply: account, session, and a domain plus port for
        /// the gateway, game and chat servers. The ports are ushort, so they range from 0 to 65535.
        /// </summary>
        public class GlobalLoginResult
        {
            public LOGIN_FROM_TYPE from_type;
            public string account;
            public int user_id;
            public List<AccountInfo> accountInfos;
            public string user_session;
            public string gateway_server_domain;
            public ushort gateway_server_port;
            public string global_game_server_domain;
            public ushort global_game_server_port;
            public string global_chat_server_domain;
            public ushort global_chat_server_port;

            /// <summary>
            /// Creates an empty accountInfos list so callers can add to it right away; the string
            /// fields stay null until they are set.
            /// </summary>
            public GlobalLoginResult()
            {
                accountInfos = new List<AccountInfo>();
            }
        }

        /// <summary>
        /// Sends the position and count exactly as given; nothing is checked on the client before
        /// SendTo goes to the gate server.
        /// </summary>
        public void ApplySellItems(int pos, int num)
        {
            pNetMsgSellItemsRequest msg = new pNetMsgSellItemsRequest();
            msg.pos = pos;
            msg.num = num;
            m_netPeer.SendTo(msg.ToBytes(), msg.Length(), m_gateServerAddress);
        }
        public void ApplyOpenChest(int chest_pos, int key_chest, int num)
        {
            // The key_chest argument is written into the message field key_pos; all three values
            // go out unchanged.
            pNetMsgOpenChestRequest msg = new pNetMsgOpenChestRequest();
            msg.chest_pos = chest_pos;
            msg.key_pos = key_chest;
            msg.num = num;
            m_netPeer.SendTo(msg.ToBytes(), msg.Length(), m_gateServerAddress);
        }
        public void ApplyUpdateEquipment(int user_solider_id, int weapon_pos, int armor_pos, int ornament_pos)
        {
            // The three slot positions travel in one message, so a single call sets weapon, armor
            // and ornament together for the given soldier.
            pNetMsgUpdateEquipmentRequest msg = new pNetMsgUpdateEquipmentRequest();
            msg.user_solider_id = user_solider_id;
            msg.weapon_pos = weapon_pos;
            msg.armor_pos = armor_pos;
            msg.ornament_pos = ornament_pos;
            m_netPeer.SendTo(msg.ToBytes(), msg.Length(), m_gateServerAddress);
        }
        /// <summary>
        /// Sends a request only when the local cache for this rank type is missing or empty. When
        /// the cache already has entries, the method returns without sending anything and without
        /// any callback. In that case startRank and rankNum are ignored, because the cache lookup
        /// uses rank_type alone. Example: a cached list of 20 entries means no message; a null or
        /// zero-length list means a request for rankNum entries starting at startRank.
        /// </summary>
        public void GetRankListFromServer(RANK_TYPE rank_type, short startRank, short rankNum)
        {
            //先从本地取,如果本地有缓存,直接使用;
            List<RankListUserInfo> localList = LocalPlayer.GetCachedRankListByRankType(rank_type);
            // Both conditions matter: a null list and an empty list each fall through to the
            // network request.
            if (localList != null && localList.Count != 0)
            {
                return;
            }
            pNetMsgGetRankListRequest msg = new pNetMsgGetRankListRequest();
            msg.rank_type = rank_type;
            msg.startRank = startRank;
            msg.rankNum = rankNum;
            m_netPeer.SendTo(msg.ToBytes(), msg.Length(), m_gateServerAddress);
        }
        public void GetUserRankInfo()
        {
            // Request without payload; only the message type says what is asked.
            pNetMsgGetUserRankPosRequest msg = new pNetMsgGetUserRankPosRequest();
            m_netPeer.SendTo(msg.ToBytes(), msg.Length(), m_gateServerAddress);
        }
        public void GetRankListUnlockMoudleInfoRequest()
        {
            pNetMsgGetRankListUnlockMoudleRequest msg = new pNetMsgGetRankListUnlockMoudleRequest();
            m_netPeer.SendTo(msg.ToBytes(), msg.Length(), m_gateServerAddress);
        }

        /// <summary>
        /// The two daily first recharge requests carry no fields; they differ only in message type.
        /// </summary>
        public void SendDailyFirstRechargeRequest()
        {
            pNetMsgDailyFirstRechargeRequest msg = new pNetMsgDailyFirstRechargeRequest();
            m_netPeer.SendTo(msg.ToBytes(), msg.Length(), m_gateServerAddress);
        }
        public void SendDailyFirstRechargeRewardRequest()
        {
            pNetMsgDailyFirstRechargeRewardRequest msg = new pNetMsgDailyFirstRechargeRewardRequest();
            m_netPeer.SendTo(msg.ToBytes(), msg.Length(), m_gateServerAddress);
        }

        //公告
        public void GetAnnouceListRequest()
        {
            pNetMsgGetAnnnouceListRequest msg = new pNetMsgGetAnnnouceListRequest();
            // Unlike the other requests here, this one is addressed to m_globalLoginServerAddress
            // rather than the gate server.
            m_netPeer.SendTo(msg.ToBytes(), msg.Length(), m_globalLoginServerAddress);
        }

        //祈福
        public void SendRefreshStrengthRequest()
        {
            pNetMsgRefreshStrengthRequest msg = new pNetMsgRefreshStrengthRequest();
            // From here on the methods call m_netPeer.Send instead of SendTo; both take the bytes,
            // the length and the target address in the same order.
            m_netPeer.Send(msg.ToBytes(), msg.Length(), m_gateServerAddress);
        }
        public void GetSocialRelationList()
        {
            pNetMsgGetSocialListRequest _msg = new pNetMsgGetSocialListRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        public void FarmPVELevelRequeset(int LevelID, short times)
        {
            pNetMsgFarmRequest _msg = new pNetMsgFarmRequest();
            // LevelID is written to pve_id; times is a short, so callers must pass a value that
            // fits in 16 bits.
            _msg.pve_id = LevelID;
            _msg.times = times;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        public void BuyStrengthRequest(short strength)
        {
            pNetMsgBuyStrengthRequest _msg = new pNetMsgBuyStrengthRequest();
            // The strength amount is sent as a short with no client-side limit.
            _msg.strength = strength;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        public void SendFastBuyGoldRequest(short times)
        {
            // Logs at error level on every call before sending, so the count appears in the error
            // log during normal use too.
            HLog.LogError("[CTX]--------- SendFastBuyGoldRequest times: " + times);
            pNetMsgFastBuyGoldRequest _msg = new pNetMsgFastBuyGoldRequest();
            _msg.times = times;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        //弹出礼包
        public void SendGetGiftBagRequest(int pve_id, int gift_id)
        {
            pNetMsgGetGiftBagRequest _msg = new pNetMsgGetGiftBagRequest();
            _msg.pve_id = pve_id;
            _msg.gift_id = gift_id;
            // Both ids go out unchanged, and the pair is also written to the error log.
            HLog.LogError(" msg.pve_id : " + _msg.pve_id + "  msg.gift_id : " + _msg.gift_id);
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        public void BuyProtectTimeRequest()
        {
            pNetMsgBuyProtectTimeRequest _msg = new pNetMsgBuyProtectTimeRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        public void GetServerConfRequest()
        {
            pNetMsgServerConfigRequest _msg = new pNetMsgServerConfigRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        public void GetOutputActivitiesRequest()
        {
            // This method returns nothing; GetOutputActivities only reads m_OutputActivities and
            // never sends.
            pNetOutputActivitiesRequest _msg = new pNetOutputActivitiesRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
            NetLog.Log("send out put request");
        }
        public List<OutputActivity> GetOutputActivities()
        {
            // Returns the stored list object itself, not a copy, so any change a caller makes to
            // it is seen by every later caller.
            return m_OutputActivities;
        }
        public void RecruitRequest(byte type, int pos)
        {
            pNetMsgRecruitRequest _msg = new pNetMsgRecruitRequest();
            // type is a byte and pos an int; both are sent unchanged.
            _msg.type = type;
            _msg.pos = pos;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        public void RecruitInfoRequest()
        {
            pNetMsgRecruitInfoRequest _msg = new pNetMsgRecruitInfoRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        public void SendSoulRecruitRequest(byte obj_type, int index, int position, int count)
        {
            // obj_type, index, position and count all go into one message; count is not checked
            // against zero or negative values here.
            pNetMsgSoulRecruitRequest _msg = new pNetMsgSoulRecruitRequest();
            _msg.obj_type = obj_type;
            _msg.index = index;
            _msg.position = position;
            _msg.count = count;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        public void SendRefreshSoulShopRequest(int position, byte flag, byte shop_type)
        {
            // flag and shop_type are single bytes, so only 0 to 255 fit.
            pNetMsgRefreshSoulShopRequest _msg = new pNetMsgRefreshSoulShopRequest();
            _msg.position = position;
            _msg.flag = flag;
            _msg.shop_type = shop_type;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        public void SendExchangeGiftRequest(string strCodeId)
        {
            pNetMsgExchangeGiftRequest _msg = new pNetMsgExchangeGiftRequest();
            // The code string is passed through as msg_string with no trimming or empty check.
            _msg.msg_string = strCodeId;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        //十连抽
        public void SendTenCardRequest(int _type)
        {
            // The int type is narrowed to ushort for the message, so a negative value wraps; for
            // example, -1 becomes 65535. The same argument is kept in m_tenCardType as a short.
            pNetMsgTenCardRequest _msg = new pNetMsgTenCardRequest();
            _msg.type = (ushort)_type;
            // For the item-paid variant, the message carries the inventory slot of the player's
            // raffle ticket. The item is looked up by the ticket id and its itemPos is read
            // directly, so this branch expects the player to hold that item. Every other type
            // sends slot 0.
            if(_type == (int)CONSUME_TENCARD_TYPE.ITEM_TYPE)
            {
                
                _msg.pos = (uint)m_curLocalPlayer.GetUserItemById(m_curLocalPlayer.GetRaffleTicketId()).itemPos;
                
            }
            else
            {
                _msg.pos = 0;
            }
            // count is fixed at 1 on this path.
            _msg.count = 1;
            // The type is recorded before sending, so the field already holds this draw's type
            // once the request is out.
            m_tenCardType = (short)_type;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
       
        //进化十连抽
        public void SendEvolutionTenCardRequest(int _soldierQuality)
        {
            // Reuses the ten-draw message with type EVOLVE_TYPE. Here the count field carries the
            // soldier quality instead of a number of draws, and pos is always 0; for example,
            // quality 3 goes out as count 3.
            pNetMsgTenCardRequest _msg = new pNetMsgTenCardRequest();
            _msg.type = (int)CONSUME_TENCARD_TYPE.EVOLVE_TYPE;
            _msg.count = (uint)_soldierQuality;
            _msg.pos = 0;
            // Keeps m_tenCardType in step with SendTenCardRequest, so both paths leave the last
            // sent type in the same field.
            m_tenCardType = (int)CONSUME_TENCARD_TYPE.EVOLVE_TYPE;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        //获取充值订单号
        public void GetOrderIDRequest(int shop_item_id,byte channel_id)
        {
            pNetMsgGetOrderIDRequest _msg = new pNetMsgGetOrderIDRequest();
            _msg.shop_item_id = shop_item_id;
            // channel_id is a single byte, while shop_item_id goes out as an int.
            _msg.channel_id = channel_id;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        //发送添加关系请求
        public void ApplySocialRelation(int target_user_id)
        {
            pNetMsgSubmitSocialApplyRequest _msg = new pNetMsgSubmitSocialApplyRequest();
            // Only the target id is sent; nothing here checks whether a relation already exists.
            _msg.target_user_id = target_user_id;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        public void InviteFriendByCode(string inviteCode)
        {
            pNetMsgCodeInviteRequest _msg = new pNetMsgCodeInviteRequest();
            // The invite code string is sent as given.
            _msg.inviteCode = inviteCode;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        public void SetShareCodeRequest(string shareCode)
        {
            pNetMsgCodeShareRequest _msg = new pNetMsgCodeShareRequest();
            _msg.shareCode = shareCode;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        public void FriendMSGRequest(int friendID, SOCIAL_RELATION_TYPE type)
        {
            pNetMsgFriendMessageRequest _msg = new pNetMsgFriendMessageRequest();
            _msg.friendID = friendID;
            // The friend id and the relation type are both sent, so this one message serves any
            // SOCIAL_RELATION_TYPE.
            _msg.type = type;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        public void FriendRecommendRequest()
        {
            pNetMsgFriendRecommendRequest _msg = new pNetMsgFriendRecommendRequest();
            // The message is built before the cache check but sent only when fewer than five
            // recommendations are cached. With five or more, the cached list goes straight to
            // Callback as a PNET_ACTION_FRIEND_RECOMMEND result with PNET_S_OK, synchronously
            // inside this call. Example: 3 cached entries lead to a server request; 5 or 6 lead to
            // the local callback. getRecommendList must return a list, since its Count is read.
            if(m_curLocalPlayer.getRecommendList().Count < 5)
            {
                m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
            }
            else//已缓存直接抛出
            {
                pNetAction action = new pNetAction();
                action.Type = pNetActionType.PNET_ACTION_FRIEND_RECOMMEND;
                action.ActionData = m_curLocalPlayer.getRecommendList();
                // With no Callback set, the cached branch does nothing at all: no callback and no
                // request.
                if(Callback != null)
                {
                    Callback.NotifyActionResult(action,pNetResult.PNET_S_OK);
                }
            }
            
        }
        //发送删除关系请求
        public void DeleteSocialRelation(int target_user_id, SOCIAL_RELATION_TYPE social_type)
        {
            pNetMsgDeleteSocialRelationRequest _msg = new pNetMsgDeleteSocialRelationRequest();
            _msg.target_user_id = target_user_id;
            // The relation type is sent with the id, so each removal names the kind of relation
            // explicitly.
            _msg.social_type = social_type;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        //处理添加好友关系请求
        public void HandleSocialApply(int target_user_id)
        {
            pNetMsgHandleSocialApplyRequest _msg = new pNetMsgHandleSocialApplyRequest();
            // Only the target id is sent; the message has no accept or reject field.
            _msg.target_user_id = target_user_id;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        //拜访好友
        public void SendVisitFriendMessage(int target_user_id)
        {
            // Looks up the friend entry and measures how long ago it was last visited, in the
            // units of Tools.GetCurrentLocalTimeStamp. Example: a current stamp of 5000 and a last
            // visit of 4900 give a time_offset of 100.
            SocialHumanInfo social_data = m_curLocalPlayer.GetSocialHumanInfo(target_user_id, SOCIAL_RELATION_TYPE.SOCIAL_FRIEND);
            int time_offset = Tools.GetCurrentLocalTimeStamp() - social_data.time_visit_recently;
            // Answers locally when the entry is a real friend (user_id not 0) and the last visit
            // falls within BAN_TIME_VISIT_FRIEND. In that case the callback gets ActionData 0 and
            // the friend's cached soldier list. A user_id of 0, or an older visit, sends a visit
            // request to the server instead.
            if (social_data.user_id != 0 && time_offset <= BAN_TIME_VISIT_FRIEND)
            {
                pNetAction _action = new pNetAction();
                _action.Type = pNetActionType.PNET_ACTION_VISIT_FRIEND;
                _action.ActionData = 0;
                _action.AppendData = m_curLocalPlayer.GetFriendSoldierList(target_user_id);
                // Without a Callback, the local branch produces no result and sends nothing.
                if (Callback != null)
                    Callback.NotifyActionResult(_action, pNetResult.PNET_S_OK);
            }
            else
            {
                pNetMsgVisitFriendRequest _msg = new pNetMsgVisitFriendRequest();
                _msg.target_user_id = target_user_id;
                m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
            }
        }
        //请求任务数据
        public void SendRetrieveQuest()
        {
            pNetMsgRetrieveQuestRequest _msg = new pNetMsgRetrieveQuestRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        //发送任务完成请求
        public void SendCompleteQuest(int id,int soldierUserID,short cnt,List<quest_cost> list)
        {
            // Logs the quest and soldier ids at error level before building the message.
            HLog.LogError(" id : "+id+" soldierUserID : "+soldierUserID);
            pNetMsgCompleteQuestRequest _msg = new pNetMsgCompleteQuestRequest();
            _msg.quest_id = id;
            _msg.soldierUserID = soldierUserID;
            // cnt is sent as costCount exactly as passed. It is not taken from list.Count, so the
            // caller has to keep the two in step.
            _msg.costCount = cnt;
            // AddRange puts the same elements into the message's own list, so adding to or
            // removing from the caller's list afterwards does not change the message. A null list
            // throws ArgumentNullException.
            _msg.listCost.AddRange(list);
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        //发送任务更新请求
        public void SendUpdateQuest(quest_info info)
        {
            pNetMsgUpdateQuestRequest _msg = new pNetMsgUpdateQuestRequest();
            // The whole quest_info value goes into the message as one field.
            _msg.questInfo = info;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        //发送接受任务请求
        public void SendAcceptQuest(int id)
        {
            pNetMsgAcceptQuestRequest _msg = new pNetMsgAcceptQuestRequest();
            _msg.quest_id = id;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        //请求征兵阵容信息
        public void GetBattleConfRequest()
        {
            pNetMsgGetBattleConfRequest _msg = new pNetMsgGetBattleConfRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        //发送保存阵容请求
        public void SaveBattleConf(BattleConf conf, bool is_default_conf, bool is_offline_defense_conf)
        {
            pNetMsgSetBattleConfRequest _msg = new pNetMsgSetBattleConfRequest();
            _msg.conf = conf;
            // The two flags travel with the configuration; this method does not check them against
            // each other.
            _msg.is_default_conf = is_default_conf;
            _msg.is_offline_defense_conf = is_offline_defense_conf;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        //解封图腾
        public void SendUnsealTotemRequest(int soldierID, short costType)
        {
            pNetMsgUnsealTotemRequest _msg = new pNetMsgUnsealTotemRequest();
            // soldierID and the short costType go out unchanged.
            _msg.soldierID = soldierID;
            _msg.costType = costType;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        //发送pvp战报
        public void SendGlobalPVPGameResult(PVP_RESULT_TYPE game_result)
        {
            pNetMsgGSPVPGameEndRequest _msg = new pNetMsgGSPVPGameEndRequest();
            _msg.game_result = game_result;
            // This is the only request here addressed to m_gameServerAddress rather than the gate
            // or login server.
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gameServerAddress);
        }
        //连胜
        public void SendContinuousWinRewardRequest(int continous_win_times, PVP_MATCH_TYPE match_type)
        {
            pNetMsgContinuousWinRewardRequest _msg = new pNetMsgContinuousWinRewardRequest();
            // The win count is written into the field named continuous_win_type, together with the
            // match type.
            _msg.continuous_win_type = continous_win_times;
            _msg.match_type = match_type;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        //签到
        public void SendSignRequest(int days)
        {
            pNetMsgSignRequest _msg = new pNetMsgSignRequest();
            // days goes out as an int with no range check.
            _msg.days = days;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        public void SendSignRewardListRequest()
        {
            pNetMsgSignRewardListRequest _msg = new pNetMsgSignRewardListRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        //领取每日登录奖励
        public void SendGetDailyLoginRewardRequest()
        {
            pNetMsgGetDailyLoginRewardRequest _msg = new pNetMsgGetDailyLoginRewardRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        public void SendDailyLoginRewardListRequest()
        {
            pNetMsgDailyLoginRewardListRequest _msg = new pNetMsgDailyLoginRewardListRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        //发送领取top10奖励请求
        public void SendQualifyingTopTenRequest()
        {
            pNetMsgQualifyingTopTenRequest _msg = new pNetMsgQualifyingTopTenRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        //发送查询排位赛可挑战玩家请求
        public void SendQualifyingCanChallengeRequest()
        {
            // This query and the refresh request below are both empty messages; they differ only
            // in message type.
            pNetMsgQualifyingCanChallengeRequest _msg = new pNetMsgQualifyingCanChallengeRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        //发送刷新排位赛可挑战玩家请求
        public void SendQualifyingRefreshCanChallengeRequest()
        {
            pNetMsgQualifyingRefreshCanChallengeRequest _msg = new pNetMsgQualifyingRefreshCanChallengeRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        //发送排位赛挑战请求
        public void SendQualifyingChallengeRequest(bool isRobot, int targetRanking, int targetUserID)
        {
            pNetMsgQualifyingChallengeRequest _msg = new pNetMsgQualifyingChallengeRequest();
            // The bool becomes a byte: true sends 1 and false sends 0.
            _msg.isRobot = (byte)(isRobot ? 1 : 0);
            _msg.targetRanking = targetRanking;
            _msg.targetUserID = targetUserID;

            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        public void SendRankPlayerInfoRequest(int id)
        {
            pNetMsgRankPlayerInfoRequest _msg = new pNetMsgRankPlayerInfoRequest();
            // The ranked player's id goes in user_id.
            _msg.user_id = id;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        //发送排位赛挑战请求结果
        //bIsRobot是否系统人:0不是系统人；1是系统人
        //targetRanking:挑战的人的排名
        //targetUserID:挑战对象ID
        //result: PVE_RESULT_WIN 胜利; PVE_RESULT_LOSE 失败; PVE_RESULT_SURREND 投降;
        public void SendQualifyingChallengeResultRequest(bool isRobot, int targetRanking, int targetUserID, PVE_RESULT_TYPE result)
        {
            pNetMsgQualifyingChallengeResultRequest _msg = new pNetMsgQualifyingChallengeResultRequest();
            _msg.bIsRobot = (isRobot ? (byte)1 : (byte)0);
            _msg.targetRanking = targetRanking;
            _msg.targetUserID = targetUserID;
            // Writes the numeric values of three enum members to the error log on each call; they
            // have no effect on the message.
            HLog.LogError("[CTX]--------- PVE_RESULT_WIN: " + ((int)PVE_RESULT_TYPE.PVE_RESULT_WIN) + "  PVE_RESULT_LOSE: " + ((int)PVE_RESULT_TYPE.PVE_RESULT_LOSE) + "  UNKNOWN: " + ((int)PVE_RESULT_TYPE.PVE_RESULT_UNKNOWN));
            // The wire code is not the enum value. WIN maps to 0, LOSE to 1, SURREND to 2, and
            // every other value, PVE_RESULT_UNKNOWN included, maps to 1, the same code as a loss.
            // Example: UNKNOWN sends bResult 1.
            if (result == PVE_RESULT_TYPE.PVE_RESULT_WIN)
            {
                _msg.bResult = 0;
            }
            else if (result == PVE_RESULT_TYPE.PVE_RESULT_LOSE)
            {
                _msg.bResult = 1;
            }
            else if (result == PVE_RESULT_TYPE.PVE_RESULT_SURREND)
            {
                _msg.bResult = 2;
            }
            else
            {
                _msg.bResult = 1;
            }
            // Stores the caller's original enum, not the mapped byte. After an UNKNOWN result, the
            // field holds UNKNOWN while the server was sent 1.
            m_qualifyingResult = result;
            // Logs the player's exp, challenge count and strength as they stand before the send.
            HLog.LogError("[CTX]--------- SendQualifyingChallengeResultRequest  exp: " + m_curLocalPlayer.GetExp() + "challenge_times: " + m_curLocalPlayer.GetChallengeCount() + "  strength: " + m_curLocalPlayer.GetStrength() + "  result: " + (int)result + "  msg.bResult : " + _msg.bResult + "  m_qualifyingResult: " + (int)m_qualifyingResult);
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);

        }

        //发送排位赛信息请求
        public void SendQualifyingInfoRequest()
        {
            pNetMsgQualifyingInfoRequest _msg = new pNetMsgQualifyingInfoRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        //发送排位赛日奖励请求
        public void SendQualifyingRewardRequest()
        {
            pNetMsgQualifyingRewardRequest _msg = new pNetMsgQualifyingRewardRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        //发送购买游戏次数请求
        public void SendQualifyingTimesBuyRequest()
        {
            pNetMsgQualifyingTimsBuyRequest _msg = new pNetMsgQualifyingTimsBuyRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        //IOS内购
        public void SendAppStoreVerifyRequest(string data)
        {
            pNetMsgAppStoreVerifyRequest _msg = new pNetMsgAppStoreVerifyRequest();
            // length is the string's char count cast to short, not a byte count in any encoding.
            // Above 32767 it wraps; for example, 40000 becomes -25536. data must not be null,
            // since its Length is read.
            _msg.length = (short)data.Length;
            _msg.receipt_data = data;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        //IOS异步内购
        public void SendAppStoreAsynVerifyRequest(string data)
        {
            pNetMsgAppStoreAsynVerifyRequest _msg = new pNetMsgAppStoreAsynVerifyRequest();
            // Same layout and length rule as the receipt request above; only the message type
            // differs.
            _msg.length = (short)data.Length;
            _msg.receipt_data = data;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        // google支付
        public void SendGooglePlayAsynVerifyRequest(int shopid, string data, string purchaseData, string signatureData)
        {
            // Each of the three strings gets its own short length from its char count. All three
            // must be non-null, and under 32768 chars to keep a positive length.
            pNetMsgGooglePlayAsynVerifyRequest _msg = new pNetMsgGooglePlayAsynVerifyRequest();
            _msg.shop_id = shopid;
            _msg.length = (short)data.Length;
            _msg.receipt_data = data;
            _msg.purchase_data_len = (short)purchaseData.Length;
            _msg.purchase_data = purchaseData;
            _msg.signature_len = (short)signatureData.Length;
            _msg.signature = signatureData;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        //Tstore支付
        public void SendTstoreVerifyRequest(int len_tran_id, string tran_id, int len_appId, string appId,
            int len_signature, string signature)
        {
            // The lengths come from the caller, not from the strings, so nothing here makes
            // len_tran_id match tran_id.Length. Each int is cast to short, which drops its higher
            // bits.
            pNetMsgTstoreVerifyRequest _msg = new pNetMsgTstoreVerifyRequest();
            _msg.len_tran_id = (short)len_tran_id;
            _msg.tran_id = tran_id;
            _msg.len_appId = (short)len_appId;
            _msg.appId = appId;
            _msg.len_signature = (short)len_signature;
            _msg.signature = signature;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        //NAVER支付
        public void SendNaverVerifyRequest(int len_tran_id, string tran_id, int len_sign, string sign_data,
            int len_signature, string signature)
        {
            // Same pattern as the Tstore request: caller-supplied lengths, each narrowed to short,
            // sent beside their strings.
            pNetMsgNaverVerifyRequest _msg = new pNetMsgNaverVerifyRequest();
            _msg.len_tran_id = (short)len_tran_id;
            _msg.tran_id = tran_id;
            _msg.len_sign = (short)len_sign;
            _msg.sign_data = sign_data;
            _msg.len_signature = (short)len_signature;
            _msg.signature = signature;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        

        // 累计消费
        public void SendConsumeInfoRequest()
        {
            // Logs at error level, then sends an empty request.
            HLog.LogError("[CTX]--------- sending consume info");
            pNetMsgConsumeInfoRequest _msg = new pNetMsgConsumeInfoRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        public void SendConsumeGiftInfoRequest()
        {
            HLog.LogError("[CTX]--------- SendConsumeGiftInfoRequest");
            pNetMsgConsumeGiftInfoRequest _msg = new pNetMsgConsumeGiftInfoRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        public void SendGetConsumeGiftRequest(byte gift_type, int gift_count)
        {
            HLog.LogError("[CTX]--------- SendGetConsumeGiftRequest");
            pNetMsgGetConsumeGiftRequest _msg = new pNetMsgGetConsumeGiftRequest();
            // gift_type is a byte and gift_count an int; neither is checked.
            _msg.gift_type = gift_type;
            _msg.gift_count = gift_count;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        //勇士祭坛献祭
        //参数:当前士兵ID
        public void SendSoldierImmoRequest(int user_soldier_id)
        {
            pNetMsgSoldierImmoRequest _msg = new pNetMsgSoldierImmoRequest();
            // The soldier instance id is the only field.
            _msg.user_soldier_id = user_soldier_id;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }


        public void SendInstanceInfoRequest()
        {
            // The instance info, detail and user instance requests are all empty messages told
            // apart only by type.
            pNetMsgInstanceInfoRequest _msg = new pNetMsgInstanceInfoRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        public void SendInstanceDetialInfoRequest()
        {
            pNetMsgInstanceDetialInfoRequest _msg = new pNetMsgInstanceDetialInfoRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        public void SendUserInstanceInfoRequest()
        {
            pNetMsgUserInstanceInfoRequest _msg = new pNetMsgUserInstanceInfoRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        public void SendInstanceSetBattleArrayRequest(short list_count, List<InstanceBattleArrayInfo> battle_list)
        {
            pNetMsgInstanceSetBattleArrayRequest _msg = new pNetMsgInstanceSetBattleArrayRequest();
            // list_count is sent as given and is not taken from battle_list.Count. The list itself
            // is assigned by reference, not copied.
            _msg.list_count = list_count;
            _msg.battle_info_list = battle_list;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        public void SendInstanceStartRequest(int instance_id, short layer_id)
        {
            pNetMsgInstanceStartRequest _msg = new pNetMsgInstanceStartRequest();
            _msg.id = instance_id;
            _msg.layer = layer_id;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        public void SendInstanceResultRequest(int instance_id, short layer_id, byte result)
        {
            // Logs the player's current strength and the result before building the message.
            HLog.LogError("[CTX]--------- SendInstanceResultRequest  strength: " + m_curLocalPlayer.GetStrength() + "result: " + result);
            pNetMsgInstanceResultRequest _msg = new pNetMsgInstanceResultRequest();
            _msg.id = instance_id;
            _msg.layer = layer_id;
            _msg.result = result;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        //服务器好友相互作用
        public void SendFriendInterRequest(int friend_id, int type)
        {
            pNetMsgFriendInterRequest _msg = new pNetMsgFriendInterRequest();
            _msg.friend_id = friend_id;
            // type narrows from int to byte, so only its low 8 bits are kept; for example, 300
            // becomes 44.
            _msg.type = (byte)type;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }

        public void SendVitActRequest()
        {
            pNetMsgVitActRequest _msg = new pNetMsgVitActRequest();
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        public void SendVitActGetRequest(int Id)
        {
            pNetMsgVitActGetRequest _msg = new pNetMsgVitActGetRequest();
            // Id is copied into the message field id unchanged.
            _msg.id = Id;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        public void SendBuyStarStoneRequest(int index)
        {
            pNetMsgBuyStarStoneRequest _msg = new pNetMsgBuyStarStoneRequest();
            _msg.index = index;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        public void SendGetDamageRewardRequest(int index)
        {
            pNetMsgGetDamageRewardRequest _msg = new pNetMsgGetDamageRewardRequest();
            _msg.index = index;
            m_netPeer.Send(_msg.ToBytes(), _msg.Length(), m_gateServerAddress);
        }
        //发送异常日志请求
        public void SendLogExceptionMsg(string logStr)
        {
            pNetMsgLogExceptionRequest request = new pNetMsgLogExceptionRequest();

            // The local player's id is attached here, so callers pass only the text.
            request.user_id = m_curLocalPlayer.GetPlayerId();
            // logStrLen is the char count narrowed to short; a string longer than 32767 chars
            // wraps to a negative length.
            request.logStrLen = (short)logStr.Length;
            request.logStr = logStr;
            // The text is logged through NetLog before the send call, so it is recorded locally
            // whatever happens to the request.
            NetLog.LogError("[Watson Exception] logStr = " + logStr);
            
            m_netPeer.Send(request.ToBytes(), request.Length(), m_gateServerAddress);

        }

        public void SendTestTimeOut()
        {
            pNetMsgTestTimeOutRequest request = new pNetMsgTestTimeOutRequest();
            m_netPeer.Send(request.ToBytes(), request.Length(), m_gateServerAddress);
        }

        public void SendUrlRequest(byte type)
        {
            pNetMsgURLRequest request = new pNetMsgURLRequest();
            // type is a single byte, so only 0 to 255 can be asked for.
            request.type = type;
            m_netPeer.Send(request.ToBytes(), request.Length(), m_gateServerAddress);
        }
        public void SendLevelRewardInfoRequest()
        {
            pNetLevelRewardInfoRequest request = new pNetLevelRewardInfoRequest();
            m_netPeer.Send(request.ToBytes(), request.Length(), m_gateServerAddress);

        }

        public void SendLevelRewardRequest(int level)
        {
            pNetLevelRewardRequest request = new pNetLevelRewardRequest();
            // level is narrowed to short; 40000 would wrap to -25536.
            request.level = (short)level;
            m_netPeer.Send(request.ToBytes(), request.Length(), m_gateServerAddress);
        }

        public void SendMapFramInfoRequest(int map_id, int level_type)
        {
            pNetMsgMapFramInfoRequest request = new pNetMsgMapFramInfoRequest();
            // map_id and level_type are both narrowed to short; the result and reward requests
            // below use the same two values with the same casts.
            request.map_id = (short)map_id;
            request.level_type = (short)level_type;
            m_netPeer.Send(request.ToBytes(), request.Length(), m_gateServerAddress);
        }

        public void SendMapFramResultRequest(int map_id, int level_type)
        {
            pNetMsgMapFramResultRequest request = new pNetMsgMapFramResultRequest();
            request.map_id = (short)map_id;
            request.level_type = (short)level_type;
            m_netPeer.Send(request.ToBytes(), request.Length(), m_gateServerAddress);
        }

        public void SendMapFramGetRewardRequest(int map_id, int level_type)
        {
            pNetMsgMapFramGetRewardRequest request = new pNetMsgMapFramGetRewardRequest();
            request.map_id = (short)map_id;
            request.level_type = (short)level_type;
            m_netPeer.Send(request.ToBytes(), request.Length(), m_gateServerAddress);
        }

        public void SendInstanceFramInfoRequest(int instance_id)
        {
            pNetMsgInstanceFramInfoRequest request = new pNetMsgInstanceFramInfoRequest();
            // instance_id keeps its full int width, unlike the map requests above, which narrow to
            // short.
            request.instance_id = instance_id;
            m_netPeer.Send(request.ToBytes(), request.Length(), m_gateServerAddress);
        }
        public void SendInstanceFramResultRequest(int instance_id)
        {
            pNetMsgInstanceFramResultRequest request = new pNetMsgInstanceFramResultRequest();
            request.instance_id = instance_id;
            m_netPeer.Send(request.ToBytes(), request.Length(), m_gateServerAddress);
        }
    }
}
