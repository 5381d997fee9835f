using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using UnityEngine;

namespace PNet
{
    public partial class pNet : IPNet
    {
        /// <summary>
        /// StartTime is the same value that SetStartTime writes and GetStartTime reads, so a change
        /// made through either route is seen by the other.
        /// </summary>
        public float StartTime { get; set; }
        /// <summary>
        /// Replaces the single listener that ChangeToState, NotifyDataRecieved, the timeout report
        /// and the tavern shortcut talk to; passing null silences all of them, because each call
        /// site checks for null first.
        /// </summary>
        public void SetCallback(IPNetCallback callback)
        {
            NetLog.Log("Hello Set Callback "+callback);
            Callback = callback;
        }

        public void SetStartTime(float time)
        {
            StartTime = time;
        }

        public float GetStartTime()
        {
            return StartTime;
        }

        /// <summary>
        /// Read-only views over private fields. ChatServerLogined is the only one here with a
        /// setter, and it writes the same flag that ResetChatState and a broken chat connection
        /// clear.
        /// </summary>
        public long curFrameTime { get { return m_curFrameTime; } }
        public IPNetCallback Callback { get { return m_Callback; } set { m_Callback = value; } }
        internal pNetPeer NetPeer { get { return m_netPeer; } }
        internal pNetAddress GameServerAddress { get { return m_gameServerAddress; } }
        internal pNetAddress GatewayAddress { get { return m_gateServerAddress; } }
        internal pNetAddress ChatServerAddress { get { return m_chatServerAddress; } }
        internal bool ChatServerLogined { get { return m_bLogin2ChatServer; } set { m_bLogin2ChatServer = value; } }
        internal pNetPlayer LocalPlayer { get { return m_curLocalPlayer; } }
 
        public void StartLogServer() { }
        public void LogServerUpdate() { }

        /// <summary>
        /// Returns the field itself, so callers edit the same list the client holds.
        /// </summary>
        public List<MallItemToFastBuy> GetMallList()
        {
            return m_FastBuyLst;
        }

        public void SetTeamMaxNum(int num)
        {
            m_nMaxTeamNum = num;
        }

        public int GetTeamMaxNum()
        {
            return m_nMaxTeamNum;
        }

        public List<MallItemInfoToServer> GetBasketList()
        {
            return m_localBasketLst;
        }

        /// <summary>
        /// Stores the caller's list by reference, so later changes the caller makes to it show
        /// through GetBasketList.
        /// </summary>
        public void SetBasketList(List<MallItemInfoToServer> lst)
        {
            m_localBasketLst = lst;
        }
 
        /// <summary>
        /// Looks up the cached pages for one area, shop type and credit type, then drops the page
        /// stored under nStartIndex. A missing key or a missing index leaves the cache as it is.
        /// </summary>
        public void DeleteMallPage(int nAreaID, int nShopTypeId, int nCreditTypeId,int nStartIndex)
        {
            ShopShootID curpage= new ShopShootID(nAreaID,nShopTypeId, nCreditTypeId);
            if(m_MallShops.ContainsKey(curpage))
            {
                Dictionary<int, List<MallItemInfoToClient>> dic = m_MallShops[curpage];
                if(dic.ContainsKey(nStartIndex))
                {
                    dic.Remove(nStartIndex);
                }
            }

            // Walks the keys using Equals and removes nStartIndex from the first matching inner
            // dictionary that still holds it. Only the inner dictionary changes, so enumerating
            // m_MallShops.Keys is not disturbed, and the return stops the walk after one removal.
            foreach (ShopShootID key in m_MallShops.Keys)
            {
                if(key.Equals(curpage))
                {
                    Dictionary<int, List<MallItemInfoToClient>> dic = m_MallShops[key];
                    if (dic.ContainsKey(nStartIndex))
                    {
                        dic.Remove(nStartIndex);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Empties every cached page for one area, shop type and credit type, but keeps the key in
        /// m_MallShops with an empty dictionary. Clearing the inner dictionary does not alter the
        /// outer key collection, so the foreach stays valid; only the first equal key is cleared.
        /// </summary>
        public void DeleteMallType(int nAreaID, int nShopTypeId, int nCreditTypeId)
        {
            ShopShootID curpage = new ShopShootID(nAreaID, nShopTypeId, nCreditTypeId);
            foreach (ShopShootID key in m_MallShops.Keys)
            {
                if (key.Equals(curpage))
                {
                    Dictionary<int, List<MallItemInfoToClient>> dic = m_MallShops[key];
                    dic.Clear();
                    return;
                }
            }
        }

        /// <summary>
        /// Unlike DeleteMallType, this removes the keys too, so the whole page cache starts over.
        /// </summary>
        public void DeleteMall()
        {
            m_MallShops.Clear();
        }

        public PlayerMagic GetLocalPlayerMagic()
        {
            return m_localPlayerMagic;
        }

        public Dictionary<int, short> GetPVEDic()
        {
            return m_local_pve_dic;
        }

        /// <summary>
        /// Inserts or overwrites the count for pve_id. The value is cast to short, so anything
        /// outside -32768 to 32767 wraps; for example, 70000 is stored as 4464.
        /// </summary>
        public void ModifyPVEDic(int pve_id, int value)
        {
            if (m_local_pve_dic.ContainsKey(pve_id))
            {
                m_local_pve_dic[pve_id] = (short)value;
            }
            else
            {
                m_local_pve_dic.Add(pve_id, (short)value);
            }
        }

        public List<SoldierId> GetPveEndSoldierList()
        {
            return m_pve_end_soldier_list;
        }

        public int GetNational() {
            return m_nation;
        }

        /// <summary>
        /// Coroutine that waits on pDelaySeconds(300), then calls DeleteMallType on the shared
        /// instance to empty the cached pages for area 2, shop type 3 and credit types 0 through 3.
        /// </summary>
        public IEnumerator DelPage()
        {
            yield return new pDelaySeconds(300);
            NetInstance.DeleteMallType(2, 3, 0);
            NetInstance.DeleteMallType(2, 3, 1);
            NetInstance.DeleteMallType(2, 3, 2);
            NetInstance.DeleteMallType(2, 3, 3);
        }

        public static pNet NetInstance { get { return m_Instance; } }
        /// <summary>
        /// Only records the event in m_ConnectionEvents while holding m_NotifyLock and does not act
        /// on it here. The lock serialises additions to the list. WaitCreateHeroRespone reports
        /// through this path.
        /// </summary>
        public void NotifyConnectionChanged(pNetAddress netAddress, pNetState state, pNetResult rt)
        {
            m_NotifyLock.Lock();
            m_ConnectionEvents.Add(new ConnectionEvent(netAddress, state, rt));
            m_NotifyLock.Unlock();
        }
        /// <summary>
        /// Works in two passes. The first if-chain reacts to the raw result and may rewrite rt into
        /// a server-specific code, and only its two timeout branches return early. Every other case
        /// falls through to the second chain, which sees the rewritten rt; for example, a broken
        /// chat link becomes PNET_E_CS_CONNECTION_FAILED and is then counted as a chat retry.
        /// </summary>
        public void ProcessConnectionChanged(pNetAddress netAddress, pNetState state, pNetResult rt)
        {
            // On success only PNET_STATE_CONNECTED is acted on, and the endpoint decides which
            // server it came from. Each address is null-checked, so servers that have not been set
            // are skipped rather than dereferenced.
            if (rt == pNetResult.PNET_S_OK)
            {
                switch (state)
                {
                    case pNetState.PNET_STATE_CONNECTED:
                        {
                            NetLog.Log("[Avery] gateServerAddress is null ? " + (m_gateServerAddress == null));
                            // Reaching the gate server clears the broken flag, which lets the
                            // second chain below run ChangeToState and the global-login step for
                            // this same event.
                            if (m_gateServerAddress != null && netAddress.EndPoint.Equals(m_gateServerAddress.EndPoint))
                            {
                                m_bGateServerhasBroken = false;
                                if (m_bAutoLogin)
                                {
                                    NetLog.Log("[Avery] autologin = " + m_bAutoLogin);
                                    // With auto-login on, a player id of 0 sends the full login
                                    // message; any other id resumes with SendUnityLogin and the
                                    // stored m_session_login.
                                    int player_id = m_curLocalPlayer.GetPlayerId();
                                    if (player_id == 0)
                                    {
                                        SendLoginMsg();
                                    }
                                    else
                                    {
                                        SendUnityLogin(player_id, m_session_login);
                                    }
                                }
                            }
                            else if (m_gameServerAddress != null && netAddress.EndPoint.Equals(m_gameServerAddress.EndPoint))
                            {
                                // The state change is reported to the callback before the game
                                // server login message is sent.
                                ChangeToState(pNetState.PNET_STATE_LOBBY_STARTING, pNetResult.PNET_S_OK);
                                SendGameServerLoginMsg();
                            }
                            else if (m_chatServerAddress != null && netAddress.EndPoint.Equals(m_chatServerAddress.EndPoint))
                            {
                                NetLog.Log("have connected to chat server!!");
                                SendChatServerLogin();
                            }
                            else if (m_globalLoginServerAddress != null && netAddress.EndPoint.Equals(m_globalLoginServerAddress.EndPoint))
                            {
                                NetLog.Log("here connect global login server");
                                // The callback sees the move to PNET_STATE_GLOBAL_CONNECTED, then
                                // ResetState puts both states back to IDLE without a callback, so
                                // listeners are not told of that second change.
                                ChangeToState(pNetState.PNET_STATE_GLOBAL_CONNECTED, pNetResult.PNET_S_OK);
                                ResetState();
                            }
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            else if (rt == pNetResult.PNET_E_CONNECTION_FAILED)
            {
                // Connection failures are renamed by server: gate to PNET_E_GTS_CONNECTION_FAILED,
                // global login to GBS, game to GS and chat to CS. Each is reported at once through
                // ChangeToState, while an unknown address is only logged. The rewritten rt then
                // reaches the second chain below.
                NetLog.Log("[PNet]: PNET_E_CONNECTION_FAILED, the address " + netAddress.EndPoint);
                if (m_gateServerAddress != null && netAddress.EndPoint.Equals(m_gateServerAddress.EndPoint))
                {
                    rt = pNetResult.PNET_E_GTS_CONNECTION_FAILED;
                    ChangeToState(state, rt);
                }
                else if (m_globalLoginServerAddress != null && netAddress.EndPoint.Equals(m_globalLoginServerAddress.EndPoint))
                {
                    rt = pNetResult.PNET_E_GBS_CONNECTION_FAILED;
                    ChangeToState(state, rt);
                }
                else if (m_gameServerAddress != null && netAddress.EndPoint.Equals(m_gameServerAddress.EndPoint))
                {
                    rt = pNetResult.PNET_E_GS_CONNECTION_FAILED;
                    ChangeToState(state, rt);

                }
                else if (m_chatServerAddress != null && netAddress.EndPoint.Equals(m_chatServerAddress.EndPoint))
                {
                    rt = pNetResult.PNET_E_CS_CONNECTION_FAILED;
                    ChangeToState(state, rt);

                }
            }
            else if (rt == pNetResult.PNET_E_CONNECTION_BROKEN)
            {
                // A broken link changes no state here. Chat marks itself logged out and is renamed
                // to a chat failure for the retry logic below. The gate sets
                // m_bGateServerhasBroken, so the second chain asks for a retry instead of
                // reporting.
                if (m_chatServerAddress != null && netAddress.EndPoint.Equals(m_chatServerAddress.EndPoint))
                {
                    rt = pNetResult.PNET_E_CS_CONNECTION_FAILED;
                    m_bLogin2ChatServer = false;
                }
                else if (m_gateServerAddress != null && netAddress.EndPoint.Equals(m_gateServerAddress.EndPoint))
                {
                    m_bGateServerhasBroken = true;
                    NetLog.LogWarning("[Avery] gate server has broken");
                }
            }
            else if (m_LogServer != null && !netAddress.EndPoint.Equals(m_LogServer.EndPoint) &&
                    (rt == pNetResult.PNET_E_GS_NORESPONE ||
                     rt == pNetResult.PNET_E_GS_CONNECTTIMEOUT))
            {
                if (rt == pNetResult.PNET_E_GS_CONNECTTIMEOUT)
                {
                    if (m_gateServerAddress != null && netAddress.EndPoint.Equals(m_gateServerAddress.EndPoint))
                    {
                        m_gateTryConnectAgain = 0;
                        rt = pNetResult.PNET_E_GTS_CONNECTTIMEOUT;
                    }
                    else if (m_globalLoginServerAddress != null && netAddress.EndPoint.Equals(m_globalLoginServerAddress.EndPoint))
                    {
                        rt = pNetResult.PNET_E_GBLS_CONNECTTIMEOUT;
                    }
                    else if (m_gameServerAddress != null && netAddress.EndPoint.Equals(m_gameServerAddress.EndPoint))
                    {
                        rt = pNetResult.PNET_E_GAMES_CONNECTTIMEOUT;
                    }
                    else if (m_chatServerAddress != null && netAddress.EndPoint.Equals(m_chatServerAddress.EndPoint))
                    {
                        rt = pNetResult.PNET_E_CS_CONNECTTIMEOUT;
                    }
                }

                if (Callback != null)
                {
                    Callback.NotifyStateChanged(m_curState, m_curState, rt);
                }
                return;
            }
            else if (rt == pNetResult.PNET_E_GS_CONNECTTIMEOUT)
            {
                NetLog.Log("[PNet]: PNET_E_CONNECTION_TIMEOUT, the address " + netAddress.EndPoint);
                if (m_gateServerAddress != null && netAddress.EndPoint.Equals(m_gateServerAddress.EndPoint))
                {
                    rt = pNetResult.PNET_E_GTS_CONNECTTIMEOUT;
                    ChangeToState(state, rt);
                }
                else if (m_globalLoginServerAddress != null && netAddress.EndPoint.Equals(m_globalLoginServerAddress.EndPoint))
                {
                    rt = pNetResult.PNET_E_GBLS_CONNECTTIMEOUT;
                    ChangeToState(state, rt);
                }
                else if (m_gameServerAddress != null && netAddress.EndPoint.Equals(m_gameServerAddress.EndPoint))
                {
                    rt = pNetResult.PNET_E_GAMES_CONNECTTIMEOUT;
                    ChangeToState(state, rt);
                }
                else if (m_chatServerAddress != null && netAddress.EndPoint.Equals(m_chatServerAddress.EndPoint))
                {
                    rt = pNetResult.PNET_E_CS_CONNECTTIMEOUT;
                    ChangeToState(state, rt);
                }
                else
                {
                    ChangeToState(state, rt);
                }
                return;
            }

            // Callback from the log server, we ignore it
            if (m_LogServer != null && netAddress.EndPoint.Equals(m_LogServer.EndPoint))
            {
                // Failed log server events set m_bTryLoginLogServer and count one attempt each
                // until m_LogTryConnectAgain reaches GET_MAIL_EVERY_NUM; after that they are
                // dropped.
                if (rt != pNetResult.PNET_S_OK && m_LogTryConnectAgain < GET_MAIL_EVERY_NUM)
                {
                    m_bTryLoginLogServer = true;
                    m_LogTryConnectAgain++;
                }
            }
            else if ((m_gateServerAddress != null && netAddress.EndPoint.Equals(m_gateServerAddress.EndPoint)))
            {
                // Gate events reach the state machine only while the link is not marked broken; a
                // broken link requests a retry instead.
                if (!m_bGateServerhasBroken)
                {
                    ChangeToState(state, rt);
                    if (state == pNetState.PNET_STATE_CONNECTED && m_is_global_login)
                    {
                        // A nonzero m_gateTryConnectAgain sends the reconnect message and clears
                        // the counter; otherwise Login runs with the stored m_strUserName.
                        if (m_gateTryConnectAgain > 0)
                        {
                            SendReconnectMsg();
                            m_gateTryConnectAgain = 0;
                        }
                        else
                        {
                            HLog.Log("[Avery] here login" + m_strUserName);
                            Login(m_strUserName, "8", false);
                        }
                    }
                    // A failed attempt while connecting drops back to PNET_STATE_IDLE after the
                    // failure itself has been reported.
                    if (rt != pNetResult.PNET_S_OK && state == pNetState.PNET_STATE_CONNECTING)
                    {
                        ChangeToState(pNetState.PNET_STATE_IDLE, pNetResult.PNET_S_OK);
                    }
                }
                else
                {
                    // Each failed event while the link is broken sets m_bTryLoginGateServer and
                    // counts one attempt, up to GET_MAIL_EVERY_NUM; past that limit nothing more
                    // is requested.
                    if (rt != pNetResult.PNET_S_OK && m_gateTryConnectAgain < GET_MAIL_EVERY_NUM)
                    {
                        m_bTryLoginGateServer = true;
                        m_gateTryConnectAgain++;
                    }
                }
            }
            else if (m_chatServerAddress != null && rt == pNetResult.PNET_E_CS_CONNECTION_FAILED &&
                netAddress.EndPoint.Equals(m_chatServerAddress.EndPoint))
            {
                NetLog.Log("[Blake log]: pNetResult.PNET_E_CS_CONNECTION_FAILED ! Current trytime:" + m_tryCntChatServerTimes);

                // Chat failures retry until m_tryCntChatServerTimes reaches GET_MAIL_EVERY_NUM,
                // and only then is the failure reported, with the state left at m_curState.
                if (m_tryCntChatServerTimes < GET_MAIL_EVERY_NUM)
                {
                    m_tryCntChatServer = true;
                    m_tryCntChatServerTimes++;
                }
                else
                {
                    ChangeToState(m_curState, rt);
                }
            }
            else if (m_chatServerAddress != null && rt != pNetResult.PNET_S_OK
                && !netAddress.EndPoint.Equals(m_chatServerAddress.EndPoint))
            {
                ChangeToState(m_curState, rt);
            }
        }
        /// <summary>
        /// Packets with an ID of 40000 or above go to the callback as raw data and are dropped when
        /// no callback is set; lower IDs are handled internally by ProcessMessage.
        /// </summary>
        public void NotifyDataRecieved(Packet packet)
        {
            NetLog.Log("[Casey log]: NotifyDataRecieved id: " + packet.ID);
            if (packet.ID >= 40000)
            {
                if (m_Callback != null)
                {
                    // All three branches pass the same buffer with length Length + 2 +
                    // PACKAGE_HEADER_LENGTH; a Length of 30 gives 32 plus the header length. Only
                    // packets with a Length above 11 and an ID other than 48000 or 48001 go
                    // through HeaderDecrypt first.
                    if (packet.Length <= 11)
                    {
                        m_Callback.NotifyDataRecieved(null, packet.Data, (int)packet.Length + 2 + pNetDefine.PACKAGE_HEADER_LENGTH);
                    }
                    else if (packet.ID == 48000 || packet.ID == 48001)
                    {
                        m_Callback.NotifyDataRecieved(null, packet.Data, (int)packet.Length + 2 + pNetDefine.PACKAGE_HEADER_LENGTH);
                    }
                    else
                    {
                        // HeaderDecrypt reads Length - 11 bytes starting at offset 23; with a
                        // Length of 30 that is 19 bytes. BitConverter.ToUInt32 needs at least four
                        // bytes in the result.
                        byte[] bT = SecurityLayer.Instance.HeaderDecrypt(packet.Data, 23, (int)packet.Length - 11);
                        NetLog.Log("Hello MS mLen: " + bT.Length + " cLen: " + ((int)packet.Length - 11) + " uint: " + System.BitConverter.ToUInt32(bT, 0));
                        m_Callback.NotifyDataRecieved(null, packet.Data, (int)packet.Length + 2 + pNetDefine.PACKAGE_HEADER_LENGTH);
                    }

                }
            }
            else
            {
                ProcessMessage(packet);
            }

        }


        /// <summary>
        /// The callback is given m_curState, the state being left, as the old state, and it is
        /// called before either field is updated.
        /// </summary>
        protected void ChangeToState(pNetState newState, pNetResult result)
        {
            NetLog.Log("[Casey log]: ChangeToState newState " + newState + ",m_prevState " + m_curState);
            if (m_Callback != null)
            {
                m_Callback.NotifyStateChanged(m_curState, newState, result);
            }
            m_prevState = m_curState;
            m_curState = newState;
            NetLog.LogWarning("~~~ pNet has Change to new State is " + newState);
        }

        /// <summary>
        /// Sets both states to IDLE directly, without telling the callback. It also clears the game
        /// and chat connect flags, and clears the chat log through ResetChatState.
        /// </summary>
        public void ResetState()
        {
            m_curState = pNetState.PNET_STATE_IDLE;
            m_prevState = pNetState.PNET_STATE_IDLE;
            m_startcntgameServer = false;
            HLog.Log("Reset NetState");
            m_startcntChatServer = false;
            m_bLogin2ChatServer = false;
            ResetChatState();
        }
        /// <summary>
        /// Clears the chat login flag and the whole chat message list, including entries added by
        /// TransformNoticeToChat; m_notice_list is left as it is.
        /// </summary>
        public void ResetChatState()
        {
            m_bLogin2ChatServer = false;
            m_chat_message_list.Clear();
        }

        /// <summary>
        /// Builds the local player and a fixed tutorial opponent that is ready in seat 1,
        /// initialises message handling and the peer, then nulls the server addresses.
        /// ProcessConnectionChanged null-checks every address, so no event matches a server until
        /// its address is assigned.
        /// </summary>
        void Init()
        {
            m_curLocalPlayer = new pNetPlayer();
            m_curLocalPlayer.SetLocal(true);
            m_TutorialPlayer = new pNetPlayer();
            m_TutorialPlayer.SetPlayerName("AI Player");
            m_TutorialPlayer.SetReady(true);
            m_TutorialPlayer.SetSeat(1);
            OnlineRewardStep = 1;
            InitMessageProcessor();
            m_netPeer.Init();
            m_global_chat_server_domain = null;
            m_gameServerAddress = null;
            m_gateServerAddress = null;
            m_chatServerAddress = null;
            ResetLocalState();
        }

		/// <summary>
		/// Tries the string as a literal IP first and falls back to a DNS lookup, taking the first
		/// address returned; if both fail the result is 0. The bytes are read in machine byte
		/// order, so on a little-endian machine the first address byte becomes the lowest byte of
		/// the int. For an IPv6 address only its first four bytes are used.
		/// </summary>
		public int Str2IP(string ipAddress)
        {
            int myAddress = 0;
            try
            {
                System.Net.IPAddress myIpAddress = System.Net.IPAddress.Parse(ipAddress);
                myAddress = BitConverter.ToInt32(myIpAddress.GetAddressBytes(), 0);
            }
            catch
            {
                try
                {
                    System.Net.IPAddress[] addresses = System.Net.Dns.GetHostAddresses(ipAddress);
                    if (addresses.Length > 0)
                    {
                        myAddress = BitConverter.ToInt32(addresses[0].GetAddressBytes(), 0);
                    }
                }
                catch
                {
                    NetLog.LogWarning("pNet DNS getHostAddress Exception");
                }
            }

            return myAddress;
        }

        /// <summary>
        /// Sends through the shared instance's peer to the gate server address and returns
        /// PNET_S_OK as a fixed result.
        /// </summary>
        public pNetResult SendData(byte[] data, int length, uint flag) { 
            NetInstance.NetPeer.Send(data, length, m_gateServerAddress);
            return pNetResult.PNET_S_OK; 
        }

        /// <summary>
        /// Only stores the domain and port; nothing here resolves or connects.
        /// </summary>
        public void SetGlobalGameServerAddress(string domain, ushort port)
        {
            m_global_game_server_domain = domain;
            m_global_game_server_port = port;
        }
        public void SetGlobalChatServerAddress(string domain, ushort port)
        {
            m_global_chat_server_domain = domain;
            m_global_chat_server_port = port;
        }
        /// <summary>
        /// Only ID_GS_MATCH_CANCEL_REQUEST is excluded from reply tracking.
        /// </summary>
        bool IsExceptMsgID(DefaultMessageIDs msg_id)
        {
            bool result = false;
            if (msg_id == DefaultMessageIDs.ID_GS_MATCH_CANCEL_REQUEST)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Records the send time of a tracked request so CheckMessageTimeOut can measure the wait.
        /// IDs of 40000 and above, and the excluded ID, are not queued.
        /// </summary>
        public void AddSendMsgTime(int msg_id)
        {
            if (msg_id < 40000 && !IsExceptMsgID((DefaultMessageIDs)msg_id))
            {
                Int32 currentTime = Tools.GetCurrentLocalTimeStamp();
                m_send_msg_time_queue.Enqueue(currentTime);
                NetLog.Log("pNet AddSendMsgTime id " + (DefaultMessageIDs)(uint)msg_id);
            }
        }

        /// <summary>
        /// Follows the same rule as AddSendMsgTime but feeds the chat queue that
        /// CheckChatMessageTimeOut watches.
        /// </summary>
        public void AddSendChatTime(int msg_id)
        {
            if (msg_id < 40000 && !IsExceptMsgID((DefaultMessageIDs)msg_id))
            {
                
                Int32 currentTime = Tools.GetCurrentLocalTimeStamp();
                m_send_chat_msg.Enqueue(currentTime);
                NetLog.Log("pNet AddSendChatTime id " + (DefaultMessageIDs)(uint)msg_id);
            }
        }

        /// <summary>
        /// Dequeues the oldest timestamp whatever msg_id is, as long as the ID is below 40000. It
        /// also clears m_try_send_times, the counter both timeout checks share.
        /// </summary>
        void RemoveSendMsgTime(int msg_id)
        {
            if (m_send_msg_time_queue.Count > 0 && msg_id < 40000)
            {
                m_send_msg_time_queue.Dequeue();
                m_try_send_times = 0;
                NetLog.Log("pNet RemoveSendMsgTime id " + (DefaultMessageIDs)(uint)msg_id);
            }
        }

        /// <summary>
        /// Works like RemoveSendMsgTime on the chat queue. It also clears the shared counter, so a
        /// chat reply resets the count that the general check has built up.
        /// </summary>
        void RemoveSendChatTime(int msg_id)
        {
            if (m_send_chat_msg.Count > 0 && msg_id < 40000)
            {
                m_send_chat_msg.Dequeue();
                m_try_send_times = 0;
                NetLog.Log("pNet RemoveSendChatTime id " + (DefaultMessageIDs)(uint)msg_id);
            }
        }

        /// <summary>
        /// Checks only the oldest entry. When more than 5 GetCurrentLocalTimeStamp units have
        /// passed, that entry is dropped and m_try_send_times grows, and true is returned only from
        /// the second expiry on. Example: sent at 100 and checked at 106 gives a cost of 6, the
        /// entry is dropped, the count is 1 and the result is false; if the next entry also expires
        /// before any reply, the count reaches 2 and the result is true. A cost of exactly 5 does
        /// not expire.
        /// </summary>
        public bool CheckMessageTimeOut()
        {
            bool result = false;
            if (m_send_msg_time_queue.Count > 0) {
                 Int32 msg_tick = m_send_msg_time_queue.Peek();
                 Int32 time_cost = Tools.GetCurrentLocalTimeStamp() - msg_tick;
                if (time_cost > 5)
                {
                    m_send_msg_time_queue.Dequeue();
                    m_try_send_times++;
                    if (m_try_send_times > 1)
                        result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the same scheme with a limit of 2 units on the chat queue. Because the counter is
        /// shared, one expiry here followed by one in CheckMessageTimeOut makes the second of them
        /// return true.
        /// </summary>
        public bool CheckChatMessageTimeOut()
        {
            bool result = false;
            if (m_send_chat_msg.Count > 0)
            {
                Int32 msg_tick = m_send_chat_msg.Peek();
                Int32 time_cost = Tools.GetCurrentLocalTimeStamp() - msg_tick;
                if (time_cost > 2)
                {
                    m_send_chat_msg.Dequeue();
                    m_try_send_times++;
                    if (m_try_send_times > 1)
                        result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Plain stored values with no range checks.
        /// </summary>
        public int FastBuyGoldCost
        {
            get;
            set;
        }
        public int FastBuyGoldMaxTimes
        {
            get;
            set;
        }
        public int BuyStrengthCount
        {
            get;
            set;
        }
        public int AddProtectTimesTime { get; set; }
        public short SignTimes { get; set; }
        public short Module_num { get; set; }
        public short MaxStrength { get; set; }
        public short RefrashStrengthTime { get; set; }
        public int AddProtectTimesMoney { get; set; }

        /// <summary>
        /// Stores name, type and icon in fields before sending, then clears m_bGetErrorCode and
        /// starts the timed wait. The type is cast to byte and iconId to short, so out-of-range
        /// values wrap; for example, type 300 is sent as 44.
        /// </summary>
        public pNetResult CreateHero(string name, int type, int iconId)
        {
            pNetMsgCreateHero request = new pNetMsgCreateHero();
            request.heroName = name;
            request.heroType = (byte)type;
            request.heroIcon = (short)iconId;
            m_CreateHeroName = name;
            m_CreateHeroType = type;
            m_CreateHeroIcon = iconId;
            NetPeer.Send(request.ToBytes(), request.Length(), m_gateServerAddress);
            m_bGetErrorCode = false;
            StartCoroutine(WaitCreateHeroRespone());
            return pNetResult.PNET_S_OK;
        }

        /// <summary>
        /// After pDelaySeconds(15), if GetHasHero() returns 1 and the error flag is still clear, a
        /// PNET_E_GS_NORESPONE event for the gate address is queued through NotifyConnectionChanged
        /// rather than handled directly.
        /// </summary>
        IEnumerator WaitCreateHeroRespone()
        {
            yield return new pDelaySeconds(15);
            if (m_curLocalPlayer.GetHasHero() == 1 && !m_bGetErrorCode)
            {
                NotifyConnectionChanged(m_gateServerAddress, m_curState, pNetResult.PNET_E_GS_NORESPONE);
            }
        }

        public void SendCheckHeroName(string name)
        {
            pNetMsgCheckHeroNameRequest request = new pNetMsgCheckHeroNameRequest();
            request.heroName = name;
            NetPeer.Send(request.ToBytes(), request.Length(), m_gateServerAddress);
        }

        /// <summary>
        /// A hero type of 255 is read as no hero created.
        /// </summary>
        public bool HasCreatedHero()
        {
            return !(m_curLocalPlayer.GetHeroType() == 255);
        }

        public void GetSuccessRate()
        {
            SendSuccessRateRequest();
        }

        public void GetCooldownTime()
        {
            SendCooldownTimeRequest();
        }

        public void TrainSoldier(int soldierId, int credits, int golds)
        {
            SendSoldierTrainRequest(soldierId, credits, golds);
        }

         public void UpgradeSoldier(int user_soldier_id, List<int> sols)
        {
            SendUpgradeSoldierRequest(user_soldier_id,sols);
        }

        public void EvolutionSoldier(int user_soldier_id, List<int> uids)
        {
            NetLog.Log("============SendEvolutionSoldierRequest;=========="+user_soldier_id);
            SendEvolutionSoldierRequest(user_soldier_id, uids);
        }

        public void SkipJuqing(byte skip, int time)
        {
            SendSkipJuqingRequest(skip, time);
        }

        public void ResetSoldierSkill(int userSoldierID, byte skillIndex)
        {
            SendSoldierSkillResetRequest(userSoldierID, skillIndex);
        }
        public void UpgradeSoldierSkill(int user_soldier_id, int skill_id)
        {
            SendSoldierSkillUpgradeRequest(user_soldier_id, skill_id);
        }

        public void ExchangeSoldierSkillToLogSvr(bool bSuccess, int soldier1, int soldier2,int  dangci1,int dangci2, int skillid, bool useRate,int goldCost, bool useBaTi,int creditsCost)
        {
            SendLogReplaceSkill(bSuccess, soldier1,soldier2,dangci1,dangci2, skillid, useRate, goldCost,useBaTi,creditsCost);
        }

        public void CombieSoldierToLogSvr(int soldier1, int soldier2,int Dangci1,int Dangci2,  int ret,int goldCost, bool useRate, int credateCost)
        {
            SendLogCombieSoldier(soldier1, soldier2,Dangci1,Dangci2,ret, goldCost, useRate, credateCost);
        }

        public void ReduceCooldownTime(int golds, int time)
        {
            SendReduceCooldownTimeRequest(golds, time);
        }
        
        public void SendChatMessage(string message, bool bPrivate, int mode, int channel) {
            SendChatMessageMainRequest(message, bPrivate, mode, channel);
        }

        public void SendDalabaMessage(int id, int pos, string msg) {
            SendUseDalabaRequest(id, pos, msg);
        }

        public void GetRankInformation(int type, int page)
        {
            SendGetRankRequest(type, page);
        }

        public void QuerySoldierFromChat( int userID, int soldierID)
        {
            SendChatQuerySoldierRequest(userID, soldierID);
        }

        public void JoinMatchGame(PVP_MATCH_TYPE match_type)
        {
            SendRequestMatchGame(match_type);
        }

        public void GetPVPPlayerList()
        {
            SendRequestGetPlayerList();
        }

        public void CancelMatchGame()
        {
            SendCancelMatchGame();
        }

        public void AcceptMatchGame(bool bAccept)
        {
            SendAcceptMatchGame(bAccept);
        }

        public void ReportGameDetailStats(byte[] data, int dataLength)
        {
            SendGameDetailStatsRequest(data, dataLength);
        }

        public bool IsFirstLogin()
        {
            return FirstLogin;
        }

        public int GetLoginedCount()
        {
            return SeqLoginedCount;
        }

        public void SetLoginedCount(int count)
        {
            SeqLoginedCount = count;
        }

        public int GetOnlineTime()
        {
            return OnlineSeconds;
        }

        public void SetOnlineTime(int onlineTime)
        {
            OnlineSeconds = onlineTime;
        }

        public int GetOnlineRewardStep()
        {
            return OnlineRewardStep;
        }

        /// <summary>
        /// A step of 0 is raised to 1 before the request is sent, so OnlineRewardStep is at least 1
        /// when the request goes out.
        /// </summary>
        public void GetOnlineReward()
        {
            if (OnlineRewardStep == 0)
            {
                OnlineRewardStep = 1;
            }
            SendOnlineRewardRequest();
        }

        public byte GetMatchNum()
        {
            return MatchNum;
        }

        public void LogFinishGameInfo(byte[] dataBuff)
        {
            SendLogFinishGame(dataBuff);
        }
        public void LogMatchGameSuccess(int roomID, int matchtime)
        {
            SendLogMatchSuccess(roomID, matchtime);
        }
        public void LogFinishPVEGame(byte[] dataBuff)
        {
            SendLogFinishPVEGame(dataBuff);
        }

        public void LogInGameInfo(byte[] dataBuff)
        {
            SendLogIngameInfo(dataBuff);
        }

        public void LogComSoldier(int soldierID, int dangci)
        {
            SendCombSoldier(soldierID, dangci);
        }

        public void LogHackReport(int hackType)
        {
            SendLogHackReport(hackType);
        }

        public void Surrender()
        {
            SendSurrenderRequest();
        }

        public void NoInputLeave()
        {
            SendNoInputRequest();
        }

        public void ChatStateChange(short states) {
            SendChatStateChange(states);
        }

        public void QueryChallengeRank(int mapType, int page)
        {
            SendChallengeRankRequest(mapType, page);
        }

        public void MarkSoldier(int soldierid, int mark)
        {
            NetInstance.SendMarkSoldierRequest(soldierid, mark);
        }

        /// <summary>
        /// Once the tavern list has been received, the cached m_tavern_info is handed to the
        /// callback at once as a PNET_ACTION_GET_TAVERN_INFO result and no request is sent; with no
        /// callback set, that path does nothing. ForceGetTavernInfoRequest skips this cache check.
        /// </summary>
        public void GetTavernInfoRequest()
        {
            if (m_have_got_tavern_soldier_list)
            {
                pNetAction action = new pNetAction();
                action.ActionData = m_tavern_info;
                action.Type = pNetActionType.PNET_ACTION_GET_TAVERN_INFO;
                if (Callback != null)
                {
                    Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
                }
            }
            else
            {
                NetInstance.SendGetTavernInfoRequest();
            }
        }

        public void ForceGetTavernInfoRequest()
        {
            NetInstance.SendGetTavernInfoRequest();
        }

        public void BuyTavernItemRequest(int shop_id, int money_value, short money_type)
        {
            NetInstance.SendBuyTavernItemRequest(shop_id, money_value, money_type);
        }
        public int[] GetCompletedEventIds() 
        {
            return m_TodolistCompleteIds.ToArray();
        }
        public int[] GetTodolistEventIds() 
        {
            return m_TodolistEventIds.ToArray();
        }
        public int[] GetTodolistEventValues() 
        {
            return m_TodolistEventValues.ToArray();
        }
        public byte[] GetTodolistEventShowValues() 
        {
            return m_TodolistEventShowValues.ToArray();
        }
        public int GetUserPrivate()
        {
            return m_iUserPrivate;
        }

        public int GetUserPrivateLevel()
        {
            return m_iUserPrivateLevel;
        }

        public void SetUserPrivateLevel(int iLevel)
        {
            m_iUserPrivateLevel = iLevel;
        }

        public void SubmitOnlineStatus(int s1, int s2, int s3, int s4, int s5, int s6)
        {
            NetInstance.SendSubmitOnlineStatusRequest( s1, s2, s3, s4, s5, s6);
        }
      
        /// <summary>
        /// Unlike the other requests in this file, this one goes out through SendDES; coinType is
        /// cast to byte.
        /// </summary>
        public void QuickBuyZengZhi(int shotID, int coinType) {
            pNetMsgQuickbuyZengZhiRequest request = new pNetMsgQuickbuyZengZhiRequest();
            request.shopId = shotID;
            request.moneyType = (byte)coinType;
            m_netPeer.SendDES(request.ToBytes(), request.Length(), m_gateServerAddress);
        }

        public void ClientDownLoad()
        {
            NetInstance.SendLogClientDownLoad();
        }

        public void ClientDownLoadEnd()
        {
            NetInstance.SendLogClientDownLoadEnd();
        }

        public void MatchOver(byte result, int nTime)
        {
            NetInstance.SendLogMatchOver(result, nTime);
        }

        public void LogBuyTiLi(byte moneyType, int moneused)
        {
            NetInstance.SendLogBuyTiLi(moneyType,moneused);
        }

        public void LogClearCoolDown(int moneused)
        {
            NetInstance.SendLogClearCoolDown(moneused);
        }

        public void LogMagicStudy(int pointGot, int ItemIdUsed)
        {
            NetInstance.SendLogMagicStudy(pointGot, ItemIdUsed);
        }

        public void LogLessMagicCD(byte moneyType, int moneyValue)
        {
            NetInstance.SendLogLessMagicCD(moneyType,moneyValue);
        }

        public void LogBuyExtraMagicStudy(int moneyValue)
        {
            NetInstance.SendLogBuyExtraMagicStudy(moneyValue);
        }

        public void LogUseMagicPoint(int skillid, int pointused)
        {
            NetInstance.SendLogUseMagicPoint(skillid, pointused);
        }

        public void LogExtraEnter(int mapid, byte moneyType, int moneyValue)
        {
            NetInstance.SendLogExtraEnter(mapid, moneyType, moneyValue);
        }

        public void UseItemRequest(int item_id)
        {
            NetInstance.SendUseItemRequest(item_id);
        }

        public void ChangeNickNameRequest(string nick_name)
        {
            NetInstance.SendChangeNickNameRequest(nick_name);
        }

        public void ChangeHeadPicRequest(short pic_id)
        {
            NetInstance.SendChangeHeadPicRequest(pic_id);
        }
        
        public void GetBillboardListRequest()
        {
            NetInstance.SendBillboardListRequest();
        }

        public void SpeedUpInstance(int instanceID)
        {
            NetInstance.SpeedUpInstanceRequest(instanceID);
        }

        public void ResetInstanceTimes(int instanceID)
        {
            NetInstance.ResetInstanceTimesRequest(instanceID);
        }

        public void SendMailRequest(int toID, int senderID, string senderName, string title, string content) 
        {
            NetInstance.SendSendMailRequest(toID,senderID,senderName, title,content);
        }

        public void ProcessMailRequest(string mailHash, int process, int mailtype)
        {
            NetInstance.SendProcessMailRequest(mailHash, process, mailtype);
        }

        public void GetMailItemRequest(string mailHash, int mailtype)
        {
            NetInstance.SendGetMailItemRequest(mailHash, mailtype);
        }

        public void GetMailListRequest() {
            NetInstance.SendGetMailRequest(0, GET_MAIL_EVERY_NUM);
        }

        public void ProcessGroupMailRequest(List<GroupMailInfo> mail_list) {
            NetInstance.SendGroupProcessMailRequest(mail_list);
        }

        public List<Chat_Message_Info> GetChatMessageList() {
            return m_chat_message_list;
        }

        /// <summary>
        /// Wraps a notice as a system chat entry with player id 100, level 0 and the SystemNotice
        /// nickname, keeping the notice's time, and appends it to both the chat list and
        /// m_notice_list. The text must not be null, because its Length is read.
        /// </summary>
        public void TransformNoticeToChat(Notice_Message_Info notice,string text)
        {
            Chat_Message_Info tmp = default(Chat_Message_Info);
            tmp = new Chat_Message_Info();
            tmp.chat_msg = text;
            // chat_length is the character count cast to short, so text longer than 32767
            // characters wraps.
            tmp.chat_length = (short)text.Length;
            tmp.chat_type = ChatType.eSystem;
            tmp.player_id = 100;
            tmp.player_level = 0;
            tmp.player_nick = GlobalDef.SystemNotice;
            tmp.time = notice.time;
            m_chat_message_list.Add(tmp);
            m_notice_list.Add(tmp);
            NetLog.LogWarning(notice.time+ "notice add chat = " + tmp.player_nick + " count = " + m_chat_message_list.Count);
            // Only the chat list is trimmed, by one oldest entry per call. Since each call adds
            // one entry, a list that starts within MAX_CHAT_MESSAGE stays within it.
            if (m_chat_message_list.Count > MAX_CHAT_MESSAGE)
            {
                m_chat_message_list.RemoveAt(0);
            }
        }
    }

}
