/*
 * Handles the client's side of offline challenges and snipes, routes incoming packets to handlers,
 * and manages connections to the game and chat servers. Login responses seed the local player,
 * record the server endpoints and clock offsets, and move the client into the main lobby.
 * Coroutines then connect to the game and chat servers. While connected to the game server, a
 * watcher coroutine compares ping send and receive counters and queues timeout or cancel actions.
 * ActionUpdate later delivers those queued actions to Callback one per call. Disconnect methods
 * clear the start-once flags, addresses and local state so that a new login starts fresh.
 */
using System;
using System.Net;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PNet
{
    public partial class pNet : IPNet
    {
        /// <summary>
        /// Replaces the cached snipe target with the given info and then logs each of its fields.
        /// Every array field is walked with .Length, so each one must be non-null or the loop
        /// throws NullReferenceException.
        /// </summary>
        private void RefreshSnipePlayerInfo(OfflineChallengePlayInfo info)
        {
            m_snipePlayerInfo = info;

            HLog.LogError("[CTX]--------- RefreshSnipePlayerInfo  userId: " + m_snipePlayerInfo.user_id );
            HLog.LogError("[CTX]--------- RefreshSnipePlayerInfo  nickname: " + m_snipePlayerInfo.nick_name );
            HLog.LogError("[CTX]--------- RefreshSnipePlayerInfo  head_pic: " + m_snipePlayerInfo.head_pic );
            HLog.LogError("[CTX]--------- RefreshSnipePlayerInfo  hero_level: " + m_snipePlayerInfo.hero_level );
            HLog.LogError("[CTX]--------- RefreshSnipePlayerInfo  vip_level: " + m_snipePlayerInfo.vip_level );
            for (int i = 0; i < m_snipePlayerInfo.soldier_id.Length; i++) {
                HLog.LogError("[CTX]--------- RefreshSnipePlayerInfo  soldier_id: " + m_snipePlayerInfo.soldier_id[i] );
            }
            for (int i = 0; i < m_snipePlayerInfo.soldier_level.Length; i++) {
                HLog.LogError("[CTX]--------- RefreshSnipePlayerInfo  soldier_level: " + m_snipePlayerInfo.soldier_level[i] );
            }
            for (int i = 0; i < m_snipePlayerInfo.soldier_skill_level_1.Length; i++) {
                HLog.LogError("[CTX]--------- RefreshSnipePlayerInfo  soldier_skill_level_1: " + m_snipePlayerInfo.soldier_skill_level_1[i] );
            }
            for (int i = 0; i < m_snipePlayerInfo.soldier_skill_level_2.Length; i++) {
                HLog.LogError("[CTX]--------- RefreshSnipePlayerInfo  soldier_skill_level_2: " + m_snipePlayerInfo.soldier_skill_level_2[i] );
            }
            for (int i = 0; i < m_snipePlayerInfo.weapon_id.Length; i++) {
                HLog.LogError("[CTX]--------- RefreshSnipePlayerInfo  weapon_id: " + m_snipePlayerInfo.weapon_id[i] );
            }
            for (int i = 0; i < m_snipePlayerInfo.armor_id.Length; i++) {
                HLog.LogError("[CTX]--------- RefreshSnipePlayerInfo  armor_id: " + m_snipePlayerInfo.armor_id[i] );
            }
            for (int i = 0; i < m_snipePlayerInfo.ornament_id.Length; i++) {
                HLog.LogError("[CTX]--------- RefreshSnipePlayerInfo  ornament_id: " + m_snipePlayerInfo.ornament_id[i] );
            }
            HLog.LogError("[CTX]--------- RefreshSnipePlayerInfo  reward_honor: " + m_snipePlayerInfo.reward_honor );
            HLog.LogError("[CTX]--------- RefreshSnipePlayerInfo  is_robot: " + m_snipePlayerInfo.is_robot );
            HLog.LogError("[CTX]--------- RefreshSnipePlayerInfo  power_can_get: " + m_snipePlayerInfo.power_can_get );
            for (int i = 0; i < m_snipePlayerInfo.icon_mask.Length; i++) {
                HLog.LogError("[CTX]--------- RefreshSnipePlayerInfo  icon_mask: " + m_snipePlayerInfo.icon_mask[i] );
            }
            for (int i = 0; i < m_snipePlayerInfo.magicIds.Length; i++) {
                HLog.LogError("[CTX]--------- RefreshSnipePlayerInfo  magicIds: " + m_snipePlayerInfo.magicIds[i] );
            }
            HLog.LogError("[CTX]--------- RefreshSnipePlayerInfo  cost_money: " + m_snipePlayerInfo.cost_money );
        }
        
        /// <summary>
        /// Replaces the cached offline challenge list with the first iCount entries of arrInfos
        /// (arrInfos must hold at least that many) and fills each entry's icon_mask from its
        /// soldier slots. icon_mask must be at least as long as soldier_id, because it is indexed
        /// with the same positions.
        /// </summary>
        private void RefeshOfflineChallengePlayInfo(int iCount, OfflineChallengePlayInfo[] arrInfos)
        {
            m_hasCacheOfflineInfo = true;
            // Clearing before adding keeps list index i aligned with loop index i. The reads
            // through m_lstLastOfflineChallengePlayInfos[i] below depend on that.
            m_lstLastOfflineChallengePlayInfos.Clear();

            for (int i = 0; i < iCount; ++i)
            {
                HLog.LogError("[CTX]--------- RefeshOfflineChallengePlayInfo  moneyCanGet: " + arrInfos[i].money_can_get);
                m_lstLastOfflineChallengePlayInfos.Add(arrInfos[i]);
                
                // Counts occupied soldier slots; an id above zero counts as occupied.
                int _SoldierCount = 0;
                for (int s = 0; s < m_lstLastOfflineChallengePlayInfos[i].soldier_id.Length; s++) {
                    if (m_lstLastOfflineChallengePlayInfos[i].soldier_id[s] > 0) {
                        _SoldierCount++;
                    }
                }
                
                // With three or fewer soldiers, the mask just mirrors occupancy: 1 for a filled
                // slot, 0 for an empty one.
                if (_SoldierCount <= 3) {
                    for (int iPos = 0; iPos < m_lstLastOfflineChallengePlayInfos[i].soldier_id.Length; ++iPos)
                    {
                        if (m_lstLastOfflineChallengePlayInfos[i].soldier_id[iPos] > 0) {
                            m_lstLastOfflineChallengePlayInfos[i].icon_mask[iPos] = 1;
                        } else {
                            m_lstLastOfflineChallengePlayInfos[i].icon_mask[iPos] = 0;
                        }
                    }
                } else {
                    // With more than three soldiers, at least two slots end up marked 2. Empty
                    // slots take 2 first, and each one uses up one of the two units of _room.
                    int _room = 2;
                    for (int iPos = 0; iPos < m_lstLastOfflineChallengePlayInfos[i].soldier_id.Length; ++iPos)
                    {
                        if (m_lstLastOfflineChallengePlayInfos[i].soldier_id[iPos] > 0) {
                            m_lstLastOfflineChallengePlayInfos[i].icon_mask[iPos] = 1;
                        } else {
                            m_lstLastOfflineChallengePlayInfos[i].icon_mask[iPos] = 2;
                            _room--;
                        }
                    }
                    
                    // Any _room left over turns filled slots into 2, working back from the last
                    // slot. Example with five slots and slot 2 empty: the first pass gives
                    // [1,1,2,1,1] with _room 1, and this pass turns the last slot into 2, giving
                    // [1,1,2,1,2]. With all five filled, it gives [1,1,1,2,2]. With two or more
                    // empty slots, _room is already 0 and the loop breaks at once.
                    for (int iPos = (m_lstLastOfflineChallengePlayInfos[i].soldier_id.Length - 1); iPos >= 0; --iPos) {
                        if (_room <= 0) break;
                        if (m_lstLastOfflineChallengePlayInfos[i].icon_mask[iPos] == 1) {
                            m_lstLastOfflineChallengePlayInfos[i].icon_mask[iPos] = 2;
                            _room--;
                        }
                    }
                }
            }
        }

        public bool HasCacheOfflineChallengeInfo()
        {
            return m_hasCacheOfflineInfo;
        }

        /// <summary>
        /// Only the flag is reset. The list keeps its entries until the next
        /// RefeshOfflineChallengePlayInfo clears it.
        /// </summary>
        public void ClearCacheOfflineChallengeInfo()
        {
            m_hasCacheOfflineInfo = false;
        }

        /// <summary>
        /// Returns the cached list itself, so callers see later refreshes and any changes they make
        /// alter the cache.
        /// </summary>
        public List<OfflineChallengePlayInfo> GetOfflineChallengeInfo()
        {
            return m_lstLastOfflineChallengePlayInfos;
        }

        /// <summary>
        /// A positive target id records the target, level, type and friend id, marks the challenge
        /// as begun, sends the begin request and returns true. Any other id changes nothing and
        /// returns false.
        /// </summary>
        public bool BeginOfflineChallenge(int iUserID, int iUserLevel, int offline_type, int friend_user_id)
        {
            if (iUserID > 0)
            {
                m_isOffLineChallengeBegin = true;
                m_CurentTargetUserID = iUserID;
                m_CurentTargetUserLevel = iUserLevel;
                m_OfflineChallengeType = offline_type;
                m_friend_user_id = friend_user_id;
                SendBeginOfflineChallenge();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Sends the snipe result to the gate server only when m_CurrentSnipePlayerID is positive.
        /// The win flag is encoded as byte 1 or 0, and the target id comes from
        /// m_CurentTargetUserID. Otherwise it only logs.
        /// </summary>
        public void SubmitSnipeResult(bool isWin, bool isforceEnd)
        {
            if (m_CurrentSnipePlayerID > 0) {
                pNetMsgSnipeGameResultRequest msg = new pNetMsgSnipeGameResultRequest();
                msg.is_win = (byte)(isWin ? 1 : 0);
                msg.target_user_id = m_CurentTargetUserID;
                m_netPeer.Send(msg.ToBytes(), msg.Length(), m_gateServerAddress);
            } else {
                HLog.LogError("[CTX]--------- SubmitSnipeResult wrong player id: " + m_CurrentSnipePlayerID );
            }
        }

        /// <summary>
        /// Result codes: a forced end and a loss both send 1, and a win sends 0.
        /// </summary>
        public void EndSnipe(bool isWin, bool isforceEnd)
        {
            if (isforceEnd) {
                SendSnipeGameResultRequest(m_CurrentSnipePlayerID, 1);
            }
            else
            {
                int iResult = isWin ? 0 : 1;
                SendSnipeGameResultRequest(m_CurrentSnipePlayerID, iResult);
            }
        }

        /// <summary>
        /// Acts only when a challenge has begun and the target id is positive. The begun flag is
        /// cleared before submitting, so a second call returns false and submits nothing.
        /// </summary>
        public bool EndOfflineChallenge(bool isWin, bool isforceEnd)
        {
            if (m_CurentTargetUserID > 0 && m_isOffLineChallengeBegin)
            {
                m_isOffLineChallengeBegin = false;

                if (!isforceEnd)
                {
                    // Result codes here are 1 for win, 0 for loss and 2 for a forced end. This
                    // encoding differs from the one EndSnipe uses.
                    int iResult = isWin ? 1 : 0;
                    SubmitOfflineChallengeResult(iResult);
                }
                else
                {
                    SubmitOfflineChallengeResult(2);
                }

                return true;
            }

            return false;
        }


        //战斗过程中的控制代码
        public bool IsOfflineChallengeBegin()
        {
            return m_isOffLineChallengeBegin;
        }

        public int GetOfflineChallengeType()
        {
            return m_OfflineChallengeType;
        }

        public int CurrentOfflineChallengeTargetUserID()
        {
            return m_CurentTargetUserID;
        }

        public int GetOnlineOpponentPlayerUserID()
        {
            return m_OpponentPlayerUserID;
        }

        public int GetFastBuyGoldCost()
        {
            return FastBuyGoldCost;
        }

        public int GetFastBuyGoldMaxTimes()
        {
            return FastBuyGoldMaxTimes;
        }


		//猎头
        public OfflineChallengePlayInfo GetSnipePlayerInfo()
        {
            return m_snipePlayerInfo;
        }

        public bool IsSnipeBegin()
        {
            return m_isSnipeBegin;
        }

        public int GetSnipeType()
        {
            return m_SnipeType;
        }

        public int GetCurrentSnipePlayerID()
        {
            return m_CurrentSnipePlayerID;
        }

        public int GetBuyStrengthCount()
        {
            return BuyStrengthCount;
        }

        public int GetBuyProtectTime()
        {
            return AddProtectTimesTime;
        }

        public short GetSignTimes()
        {
            return SignTimes;
        }

        public short GetModule_num()
        {
            return Module_num;
        }

        public short GetMaxStrength()
        {
            return MaxStrength;
        }

        public short GetRefrashStrengthTime()
        {
            return RefrashStrengthTime;
        }

        public int GetBuyProtectTimeMoney()
        {
            return AddProtectTimesMoney;
        }
        
        /// <summary>
        /// Stays 0 until SetDailyChallengeCount is called.
        /// </summary>
        private byte m_iDailyChallengeCount = 0;
        public byte GetDailyChallengeCount()
        {
            return m_iDailyChallengeCount;
        }
        public void SetDailyChallengeCount(byte dailyCount)
        {
            m_iDailyChallengeCount = dailyCount;
        }
        
        /// <summary>
        /// Holds 60 until SetQualifyingTimesCost replaces it.
        /// </summary>
        private short m_iQualifyingTimesCost = 60;
        public short GetQualifyingTimesCost()
        {
            return m_iQualifyingTimesCost;
        }
        public void SetQualifyingTimesCost(short cost)
        {
            m_iQualifyingTimesCost = cost;
        }

        private int m_iMaxQualifyingPlayers = 0;
        public int GetMaxQualifyingPlayersCount()
        {
            return m_iMaxQualifyingPlayers;
        }
        public void SetMaxQualifyingPlayersCount(int count)
        {
            m_iMaxQualifyingPlayers = count;
        }
        
        public bool FirstLogin {get; set;}
        public int SeqLoginedCount {get; set;}
        public int OnlineSeconds {get; set;}
        public int OnlineRewardStep {get; set;}
        
        /// <summary>
        /// Set from the login responses in this class and used there to work out the server-local
        /// clock offsets.
        /// </summary>
        int GatewayServerLoginTimeStamp { get; set; }
        int GameServerLoginTimeStamp { get; set; }

        public List<int> TodoListCompIds
        {
            get { return m_TodolistCompleteIds; }
        }

        public List<int> TodoListIds
        {
            get { return m_TodolistEventIds; }
        }

        public List<int> TodoListValues
        {
            get { return m_TodolistEventValues; }
        }

        public List<byte> TodoListShowValues
        {
            get { return m_TodolistEventShowValues; }
        }

        public int UserPrivate
        {
            set { m_iUserPrivate = value; }
            get { return m_iUserPrivate; }
        }
        public int UserPrivateLevel
        {
            set { m_iUserPrivateLevel = value; }
            get { return m_iUserPrivateLevel; }
        }

        /// <summary>
        /// Clears the have-got flags, ends any active offline challenge or snipe, and empties the
        /// pending send-time queue, the PvE caches and both elite match time slots. It also resets
        /// the send retry count. OnUserLoginRepone and ClearData call it, so each login starts from
        /// this state.
        /// </summary>
        void ResetLocalState()
        {
            m_have_got_user_stone_list = false;
            m_have_got_user_item_list = false;
            m_have_got_user_gift_list = false;
            m_have_got_tavern_soldier_list = false;
            m_have_got_mall_hot_list = false;
            m_have_got_mall_stone_list = false;
            m_have_got_mall_gift_list = false;
            m_have_got_mall_gold_list = false;
            m_have_got_mall_strength_list = false;
            m_have_got_mall_item_list = false;
            m_have_got_mall_special_offer_list = false;
            m_have_got_mall_first_shopping_list = false;
            m_have_got_pve_billboard_list = false;
            m_have_got_score_billboard_list = false;
            m_have_got_user_soldier_list = false;
            m_have_got_pve_list = false;
            m_isOffLineChallengeBegin = false;
            m_isSnipeBegin = false;
            m_send_msg_time_queue.Clear();
            m_first_got_pve_list.Clear();
            m_local_pve_dic.Clear();
            // The elite match time arrays are used as two-element arrays: indexes 0 and 1 are the
            // only ones written or copied here.
            m_end_time_elite_match[0] = 0;
            m_start_time_elite_match[0] = 0;

            m_end_time_elite_match[1] = 0;
            m_start_time_elite_match[1] = 0;

            m_try_send_times = 0;
        }

        /// <summary>
        /// Copies two values into the existing array, so start_time must have at least two
        /// elements.
        /// </summary>
        void SetEliteMatchStartTime(int[] start_time)
        {
            m_start_time_elite_match[0] = start_time[0];
            m_start_time_elite_match[1] = start_time[1];
        }

        /// <summary>
        /// Returns the stored array itself, not a copy; writes by the caller change the stored
        /// times.
        /// </summary>
        public int[] GetEliteMatchStartTime()
        {
            return m_start_time_elite_match;
        }

        void SetEliteMatchEndTime(int[] end_time)
        {
            m_end_time_elite_match[0] = end_time[0];
            m_end_time_elite_match[1] = end_time[1];
        }

        public int[] GetEliteMatchEndTime()
        {
            return m_end_time_elite_match;
        }
        /// <summary>
        /// Delegates to Tools. The gateway and game server offsets on Tools are set by the two
        /// login response handlers in this class.
        /// </summary>
        public int  GetCurrentGatewayTime()
        {
            return Tools.GetCurrentGatewayServerTime();
        }

        public int  GetCurrentGameServerTime()
        {
            return Tools.GetCurrentGameServerTime();
        }
        public int GetCurrentLocalTime()
        {
            return Tools.GetCurrentLocalTimeStamp();
        }
        /// <summary>
        /// Maps each message id to its handler for ProcessMessage. InitMessageProcessorG and
        /// InitMessageProcessorDJ add further entries to the same map afterwards.
        /// </summary>
        void InitMessageProcessor()
        {
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_USER_GATEWAY_LOGIN_RESPONE,          new MsgProcessor(OnUserLoginRepone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_GS_LOGIN_RESPONE,                    new MsgProcessor(OnGameServerLoginRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_GS_CREATEROOM_RESPONE,               new MsgProcessor(OnCreateRoomRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_GS_START_GAME_RESPONE,               new MsgProcessor(OnEnterRoomRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_GS_BROADCASTSTATE,                   new MsgProcessor(OnPlayerBroadcastStatus));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_GS_EXIT_RESPONE,                     new MsgProcessor(OnPlayerExitRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_GS_CHANGESEAT_RESPONE,               new MsgProcessor(OnPlayerChangeSeatRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_GS_GAMEEND,                          new MsgProcessor(OnGameEnd));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_ERROR_RESPONE,                       new MsgProcessor(OnErrorRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_CHAT_SERVER_LOGIN_RESPONE,           new MsgProcessor(OnCSLoginRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_PING_RESPONE,                        new MsgProcessor(OnPingTimeRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_PING_BROADCAST,                      new MsgProcessor(OnPingBroadcast));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_OSSIFNO_RESPONE,                     new MsgProcessor(OnOssResponse));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_GS_PING_RESPONE,                     new MsgProcessor(OnPingResponeGlobalGameServer));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_RECONNECT_SOCKET_RESPONE,         new MsgProcessor(OnReconnectSocketRespone));

            InitMessageProcessorG();
            InitMessageProcessorDJ();
        }

        /// <summary>
        /// Only ids present in the map are handled; any other id is logged as skipped and dropped.
        /// </summary>
        void ProcessMessage(Packet pack)
        {
            if (m_MsgProcessorMap.ContainsKey((DefaultMessageIDs)pack.ID))
            {
                // Packets from any address other than the chat server clear their pending send
                // time and raise a RECV_MESSAGE action with ActionData set to the id minus one,
                // before the handler runs. Chat server packets clear only their chat send time.
                if(pack.NetAddress != ChatServerAddress)
                {
                    RemoveSendMsgTime(pack.ID);

                    pNetAction action = new pNetAction();
                    action.Type = pNetActionType.PNET_ACTION_RECV_MESSAGE;
                    action.ActionData = pack.ID - 1;
                    if (NetInstance.Callback != null)
                    {
                        Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
                    }
                }
                else
                {
                    RemoveSendChatTime(pack.ID);
                }
                
                // The handler runs after the bookkeeping above, so the receive notification
                // reaches Callback before the handler changes any state.
                m_MsgProcessorMap[(DefaultMessageIDs)pack.ID](pack);
                
                NetLog.LogWarning("[PNetHQ] Done Message [" + pack.ID + "]");
            }
            else
            {
                NetLog.LogWarning("[PNet] Skipped Message [" + pack.ID + "]");
            }
        }
    
        void OnErrorRespone(Packet pack)
        {
            // Sets m_bGetErrorCode and passes the server's error code to Callback when one is
            // registered.
            pNetMsgErrorRespone msg = (pNetMsgErrorRespone)Packet.GetMessage(pack);

            m_bGetErrorCode = true;
            NetLog.LogWarning("OH!  ErrorCode is " + msg.error_code);
            if (Callback != null)
            {
                Callback.NotifyProtocolError(msg.error_code);
            }
        }

        /// <summary>
        /// Handles the gateway login reply. It resets local state, records server endpoints, clock
        /// offset and session, and fills the local player. It then adds that player to the lobby,
        /// notifies Callback, marks the gate peer as logged in and switches to the main lobby
        /// state.
        /// </summary>
        void OnUserLoginRepone(Packet pack)
        {
            ResetLocalState();

            pNetMsgGateWayLoginRespone msg = (pNetMsgGateWayLoginRespone)Packet.GetMessage(pack);

            StartTime = UnityEngine.Time.realtimeSinceStartup;
            GatewayServerLoginTimeStamp = msg.server_timeStamp;
            // Offset is local time minus server time. Example: local 1000 and server 990 give an
            // offset of 10.
            Tools.GatewayServerLocalOffsetTime = (Tools.GetCurrentLocalTimeStamp() - GatewayServerLoginTimeStamp);
            

            // These game and chat server endpoints are what StartConnectToChatServer and
            // delayConnectToGameServer later connect to. The session is kept for logging into
            // those other servers.
            m_gameServerIP = msg.game_server_IP;
            m_gameServerPort = msg.game_server_port;
            m_gameServerId = msg.game_server_id;
            m_gameServerType = msg.game_server_type;

            m_chatServerIP = msg.chat_server_IP;
            m_chatServerPort = msg.chat_server_port;
            m_chatServerId = msg.chat_server_id;
            m_chatServerType = msg.chat_server_type;
            m_session_other_server = msg.session;
            NetLog.Log("[Bennett] login response session received");

            m_curLocalPlayer.SetRegisterTime(msg.registerTime);
            m_curLocalPlayer.SetCanGetDailyReward(msg.isCanGetDailyReward);
            m_curLocalPlayer.SetPlayerId(msg.user_id);
            m_curLocalPlayer.SetAccountType(msg.account_type);
            m_curLocalPlayer.SetPlayerInviteCode(msg.Invite_code);
            m_curLocalPlayer.SetProtectTime(msg.protectTime);
            m_curLocalPlayer.SetHeroType(msg.hero_type);
            m_curLocalPlayer.SetFlag(msg.User_Switch);
            m_curLocalPlayer.SetPlayerTrainerExpireTime(msg.trainer_expire);
            m_curLocalPlayer.SetSignTag(msg.sign_tag);
            m_curLocalPlayer.SetSignDay(msg.sign_day);
            m_curLocalPlayer.SetRankClearTime(msg.rank_clear_time);
            m_curLocalPlayer.SetRankUpdateTime(msg.rank_update_time);
            m_curLocalPlayer.SetStrength(msg.strength);
            m_curLocalPlayer.SetStrengthRefreshTime(msg.strengthRefreshTime);
            
            m_curLocalPlayer.SetPlayerShareUserCount(msg.share_user_count);
            m_curLocalPlayer.SetPlayerShareCode(msg.share_code);

            // With a created hero, the server's profile values are copied. Without one, the player
            // gets defaults (empty name, level 1, zero counts, score 1000), but golds and credits
            // still come from the message.
            if (HasCreatedHero())
            {
                m_curLocalPlayer.SetPlayerName(msg.nick_name);
                m_curLocalPlayer.SetPlayerLevel(msg.hero_level);
                m_curLocalPlayer.SetGolds(msg.golds);
                m_curLocalPlayer.SetPrestige(msg.prestige);
                m_curLocalPlayer.SetCredits(msg.credits);
                m_curLocalPlayer.SetWons(0,msg.pvp_win);
                m_curLocalPlayer.SetLoses(0,msg.pvp_lose);
                m_curLocalPlayer.SetFlees(0,msg.pvp_escape);
                m_curLocalPlayer.SetHonorRank(msg.vip_level);
                m_curLocalPlayer.SetPvPNoramlWinTimes(msg.pvp_normal_win_times);
                m_curLocalPlayer.SetPvPEliteWinTimes(msg.pvp_elite_win_times);
                m_curLocalPlayer.SetPvPNoramlHasGot(msg.pvp_normal_hasgot);
                m_curLocalPlayer.SetPvPEliteHasGot(msg.pvp_elite_hasgot);
                m_curLocalPlayer.SetPvpNormalMaxWin(msg.pvp_normal_max_win);
                m_curLocalPlayer.SetPvpEliteMaxWin(msg.pvp_elite_max_win);
                m_curLocalPlayer.SetExp(msg.hero_exp);
                m_curLocalPlayer.SetHeadPic(msg.head_icon);
                m_curLocalPlayer.SetHasHero(true);
            }
            else
            {
                m_curLocalPlayer.SetPlayerName(string.Empty);
                m_curLocalPlayer.SetPlayerLevel(1);
                m_curLocalPlayer.SetGolds(msg.golds);
                m_curLocalPlayer.SetPrestige(0);
                m_curLocalPlayer.SetTrainTimes(0);
                m_curLocalPlayer.SetCredits(msg.credits);
                m_curLocalPlayer.SetWons(0,0);
                m_curLocalPlayer.SetLoses(0,0);
                m_curLocalPlayer.SetFlees(0,0);
                m_curLocalPlayer.SetExp(0);
                m_curLocalPlayer.SetHeadPic(0);
                m_curLocalPlayer.SetScore(0, 1000);
                m_curLocalPlayer.SetHasHero(false);
            }
            
            m_curLocalPlayer.SetPVPScore(msg.fight_score);

            m_curLocalPlayer.SetPowerSpringLevel(msg.power_spring_level);
            m_curLocalPlayer.SetMoney(msg.power, PRODUCT_TYPE.MONEY_POWER);
            m_curLocalPlayer.SetPowerLastRefreshTime(msg.power_refresh_time_last);
            // A nonzero last refresh time unlocks power. A zero value leaves IsPowerLocked as it
            // was and only logs.
            if (msg.power_refresh_time_last != 0) 
            {
                m_curLocalPlayer.IsPowerLocked = false;
            }
            else
            {
                NetLog.Log("power locked, pNet refresh time is " + msg.power_refresh_time_last);
            }
            
            m_curLocalPlayer.SetRewardType(msg.reward_type);
            m_curLocalPlayer.SetRewardValue(msg.reward_value);
            OnlineRewardStep = msg.online_reward;
            
            // The lobby entry copies id, name and level from the local player. That is why it
            // comes after the name and level have been set above.
            pNetPlayer player = m_gameLobby.AddPlayer();
            player.SetPlayerId(m_curLocalPlayer.GetPlayerId());
            player.SetPlayerName(m_curLocalPlayer.GetPlayerName());
            player.SetPlayerLevel(m_curLocalPlayer.GetPlayerLevel());            

            m_curLocalPlayer.SetStoryBitmap(msg.story_bitmap);
            m_curLocalPlayer.SetTutorialBitmap(msg.tutorial_bitmap);

            m_bGetUserLogininfo = true;

            if (Callback != null)
            {
                Callback.NotifyPlayerLogined(pNetResult.PNET_S_OK);
            }

            // Login is completed in this order: the callback first, then the peer is marked as
            // logged in, then the state changes to the main lobby.
            m_netPeer.Logined(m_gateServerAddress);
            ChangeToState(pNetState.PNET_STATE_MAINLOBBY, pNetResult.PNET_S_OK);
        }

        /// <summary>
        /// Waits three seconds, then polls every 0.03 seconds while GetHasHero() returns 1. It then
        /// connects to the game server and the chat server and stores both addresses.
        /// </summary>
        IEnumerator delayConnectToGameServer(int gsIp, ushort gsPort, int csIp, ushort csPort)
        {
            yield return new pDelaySeconds(3.0f);

            while (m_curLocalPlayer.GetHasHero() == 1)
            {
                yield return new pDelaySeconds(0.03f);
            }

            if (gsIp == BitConverter.ToInt32((IPAddress.Parse("127.0.0.1").GetAddressBytes()), 0))
            {
                m_gameServerAddress = m_netPeer.Connect(BitConverter.ToInt32(IPAddress.Parse("192.168.0.150").GetAddressBytes(), 0), gsPort);
            }
            else
            {
                m_gameServerAddress = m_netPeer.Connect(gsIp, gsPort);
            }

            m_chatServerAddress = m_netPeer.Connect(csIp, csPort);
        }

        /// <summary>
        /// Resets the ping counters and tick history before the delay, so the timeout watcher does
        /// not see stale pings. After connecting, it starts GameServerUpdate and keeps its id so
        /// the disconnect methods can stop it.
        /// </summary>
        IEnumerator ConnectToGameServer(int gsIp, ushort gsPort, float DelayTime)
        {
            m_PingSendCount = 0;
            timeTick.Clear();
            m_LastLags.Clear();
            m_PingRecCount = 0;
            
            yield return new pDelaySeconds(DelayTime);

            while (m_curLocalPlayer.GetHasHero() == 1)
            {
                yield return new pDelaySeconds(0.03f);
            }

            if (gsIp == BitConverter.ToInt32((IPAddress.Parse("127.0.0.1").GetAddressBytes()), 0))
            {
                m_gameServerAddress = m_netPeer.Connect(BitConverter.ToInt32(IPAddress.Parse("192.168.0.150").GetAddressBytes(), 0), gsPort);
            }
            else
            {
                m_gameServerAddress = m_netPeer.Connect(gsIp, gsPort);
            }
            GameServerCoroutineId = StartCoroutine(GameServerUpdate());
        }

        /// <summary>
        /// Enqueues under m_ActionLock. ActionUpdate dequeues under the same lock.
        /// </summary>
        void AddAction(pNetAction act)
        {
            m_ActionLock.Lock();

            m_ActionQueue.Enqueue(act);

            m_ActionLock.Unlock();
        }

        /// <summary>
        /// Delivers at most one queued action per call to Callback, always with PNET_S_OK. Count is
        /// read outside the lock, and only the dequeue itself is locked.
        /// </summary>
        void ActionUpdate()
        {
            if (m_ActionQueue.Count > 0)
            {
                m_ActionLock.Lock();
                pNetAction action = m_ActionQueue.Dequeue();
                m_ActionLock.Unlock();

                if( Callback != null)
                {
                    Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
                }
            }
        }

        int GameServerCoroutineId { get; set; }
        int TimeOutCheckCount { get; set; }
        /// <summary>
        /// Watches pings to the game server. It stays idle until a ping has been sent, and it only
        /// checks while the receive count lags the send count. _timeOutSend and _timeSend record
        /// whether a timeout action is active and when it was raised.
        /// </summary>
        IEnumerator GameServerUpdate()
        {
            bool _timeOutSend = false;
            DateTime _timeSend = DateTime.Now;
            
            while (true)
            {
                if (m_PingSendCount != 0)
                {
                    long _lastTime = 0;
                    // Looks up the send time stored in timeTick under the current receive count.
                    // If no entry exists, nothing is checked this pass.
                    if (timeTick.TryGetValue(m_PingRecCount, out _lastTime))
                    {
                        if (m_PingRecCount != m_PingSendCount) 
                        {
                            DateTime _now = DateTime.Now;
                            Int64 _diff = _now.Ticks - _lastTime;
                            // DateTime ticks are 100 ns, so 200000000 is 20 seconds and 40000000
                            // is 4 seconds. A gap over 20 s adds one to TimeOutCheckCount, a gap
                            // under 4 s resets it, and anything between leaves it unchanged.
                            if (_diff > 200000000)
                            {
                                TimeOutCheckCount++;
                            }
                            else if (_diff < 40000000)
                            {
                                TimeOutCheckCount = 0;
                            }

                            TimeSpan _span = (_now - _timeSend);
                            // A new timeout is raised only if none is active or more than 30
                            // seconds have passed since the last one. Even then, TimeOutCheckCount
                            // must reach GlobalDef.TimeOutCheck.
                            if (!_timeOutSend || (_timeOutSend && _span.Seconds > 30))
                            {
                                if (TimeOutCheckCount >= GlobalDef.TimeOutCheck)
                                {
                                    // Queues a timeout action, resets the counter, records when it
                                    // was raised and pauses the watcher for 30 seconds.
                                    pNetAction action = new pNetAction();
                                    action.Type = pNetActionType.PNET_ACTION_GAMESERVER_TIMEOUT;
                                    AddAction(action);
                                    TimeOutCheckCount = 0;
                                    _timeOutSend = true;
                                    _timeSend = _now;
                                    NetLog.LogError("Create GAMESERVER_TIMEOUT");
                                    yield return new WaitForSeconds(30);
                                }
                            }

                        } 
                        else if (_timeOutSend)
                        {
                            // Once receives catch up with sends after a timeout was raised, a
                            // cancel action is queued and the timeout flag is cleared.
                            pNetAction action = new pNetAction();
                            action.Type = pNetActionType.PNET_ACTION_CANCEL_GAMESERVER_TIMEOUT;
                            AddAction(action);
                            _timeOutSend = false;
                        }
                    }
                }
                yield return 2;
            }
        }

        /// <summary>
        /// Connects to the chat server after the delay and stores the resulting address.
        /// </summary>
        IEnumerator ConnectToChatServer(int csIp, ushort csPort, float DelayTime)
        {
            yield return new pDelaySeconds(DelayTime);
            NetLog.LogWarning("[Morgan log]: ConnectToChatServer...");
            m_chatServerAddress = m_netPeer.Connect(csIp, csPort);
        }

        /// <summary>
        /// Reconnects the existing chat server address and then sends the chat login one second
        /// later.
        /// </summary>
        IEnumerator ReconnectToChatServer(int csIp, ushort csPort, float DelayTime)
        {
            yield return new pDelaySeconds(DelayTime);
            m_netPeer.ReConnect(m_chatServerAddress);
            yield return new pDelaySeconds(1.0f);
            SendChatServerLogin();
        }

        /// <summary>
        /// m_startcntChatServer makes this start only once. It is the same flag
        /// StartConnectToGlobalChatServer checks, so whichever of the two runs first wins.
        /// </summary>
        public void StartConnectToChatServer(float DelayTime)
        {
            NetLog.LogWarning("connet = "+m_startcntChatServer);

            if (m_startcntChatServer)
            {
                return;
            }
            NetLog.LogWarning("connect to chat server !!! port = "+m_chatServerPort);
            StartCoroutine(ConnectToChatServer(m_chatServerIP, m_chatServerPort, DelayTime));
            m_startcntChatServer = true;
        }

        /// <summary>
        /// Resolves the global game server domain with Str2IP and starts ConnectToGameServer once.
        /// m_startcntgameServer blocks repeat calls until DisconnectGlobalGameServer or
        /// DisconnectAll clears it.
        /// </summary>
        public void StartConnectToGlobalGameServer(float DelayTime)
        {
            if (m_startcntgameServer)
            {
                HLog.LogError("Game Server Conntected");
                return;
            }

            HLog.LogError("Conntect Game Server");
            int serverIp = Str2IP(m_global_game_server_domain);

            StartCoroutine(ConnectToGameServer(serverIp, m_global_game_server_port, DelayTime));

            m_startcntgameServer = true;

            NetLog.LogWarning("pNet connect to global game server, " + serverIp + ":" + m_global_game_server_port);
        }


        /// <summary>
        /// Clears the start flag, disconnects, drops the game server address and stops the watcher
        /// coroutine, so StartConnectToGlobalGameServer can run again.
        /// </summary>
        public void DisconnectGlobalGameServer()
        {
            HLog.LogError("DisConnect GameServer");
            m_startcntgameServer = false;
            m_netPeer.Disconnect(m_gameServerAddress);
            m_gameServerAddress = null;
            StopCoroutine(GameServerCoroutineId);
            GameServerCoroutineId = 0;
        }

        /// <summary>
        /// Stops the watcher if it is running and zeroes the ping counters and history, so a later
        /// StartGameServerUpdate begins with no outstanding pings.
        /// </summary>
        public void StopGameServerUpdate()
        {
            if (GameServerCoroutineId != 0)
                StopCoroutine(GameServerCoroutineId);
            GameServerCoroutineId = 0;
            m_PingSendCount = 0;
            timeTick.Clear();
            m_LastLags.Clear();
            m_PingRecCount = 0;
        }


        /// <summary>
        /// Resets the same ping state as StopGameServerUpdate, then starts a new watcher and stores
        /// its id.
        /// </summary>
        public void StartGameServerUpdate()
        {
            m_PingSendCount = 0;
            timeTick.Clear();
            m_LastLags.Clear();
            m_PingRecCount = 0;
            
            GameServerCoroutineId = StartCoroutine(GameServerUpdate());
        }

        /// <summary>
        /// Drops every peer connection, nulls all four server addresses, stops the watcher if it is
        /// running and rebuilds local data through ClearData.
        /// </summary>
        public void DisconnectAll()
        {
            HLog.LogError("DisConnect All");
            m_startcntgameServer = false;
            m_netPeer.DisconnectAll();

            m_globalLoginServerAddress = null;
            m_gameServerAddress = null;
            m_gateServerAddress = null;
            m_chatServerAddress = null;

            if (GameServerCoroutineId != 0)
                StopCoroutine(GameServerCoroutineId);

            ClearData();
        }

        /// <summary>
        /// Resets local state and replaces both player objects. The local player is flagged as
        /// local. The tutorial opponent is named "AI Player", marked ready and placed in seat 1.
        /// </summary>
        void ClearData()
        {
            ResetLocalState();
            m_curLocalPlayer = new pNetPlayer();
            m_curLocalPlayer.SetLocal(true);

            m_TutorialPlayer = new pNetPlayer();
            m_TutorialPlayer.SetPlayerName("AI Player");
            m_TutorialPlayer.SetReady(true);
            m_TutorialPlayer.SetSeat(1);
        }

        /// <summary>
        /// Same start-once rule as StartConnectToChatServer, but the address comes from the global
        /// chat server domain resolved by Str2IP.
        /// </summary>
        public void StartConnectToGlobalChatServer(float DelayTime)
        {
            if (m_startcntChatServer)
            {
                return;
            }

            int serverIp = Str2IP(m_global_chat_server_domain);
            StartCoroutine(ConnectToChatServer(serverIp, m_global_chat_server_port, DelayTime));

            m_startcntChatServer = true;

            NetLog.LogWarning("pNet connect to global chat server, " + serverIp + ":" + m_global_chat_server_port);
        }

        /// <summary>
        /// Handles the game server login reply. It builds a GLOBAL_GAME_LOGIN action carrying the
        /// server's result and records the game server clock offset the same way as the gateway
        /// one. It then copies the two elite match start and end times, notifies Callback and marks
        /// the game server peer as logged in.
        /// </summary>
        void OnGameServerLoginRespone(Packet pack)
        {
            pNetMsgGameServerLoginRespone msg = (pNetMsgGameServerLoginRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_GLOBAL_GAME_LOGIN;
            action.ActionData = (int)msg.result;

            GameServerLoginTimeStamp = msg.current_time_game_server;
            Tools.GameServerLocalOffsetTime = (Tools.GetCurrentLocalTimeStamp() - GameServerLoginTimeStamp);


            // Both arrays in the message must hold at least two entries, because the setters read
            // indexes 0 and 1.
            SetEliteMatchStartTime(msg.start_time_elite_match);
            SetEliteMatchEndTime(msg.end_time_elite_match);

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }

            m_netPeer.Logined(m_gameServerAddress);
        }
    }
}
