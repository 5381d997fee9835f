/*
 * Serves as the game's single network client. It holds the addresses of the gateway, chat, game,
 * log and global login servers that pNetPeer connects to. It also keeps the local player, lobby
 * and rooms, and a state in m_curState that the lobby and room calls move through ChangeToState.
 * Callers reach it through Instance, which builds and initialises it on first use. They then call
 * Update and FixedUpdate once per frame, and FixedUpdateFrame once per fixed step. Update runs the
 * coroutine engine and the peer. FixedUpdate consumes reconnect flags, sends timed pings, drains
 * queued connection events under m_NotifyLock and then runs ActionUpdate. Destroy releases
 * everything and clears the static instance so the next Instance read starts over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PNet
{
    public partial class pNet : IPNet
    {
        #region Public Members
        public const string KEY = "YOUR_KEY_HERE";

        public const int PNET_MAX_PLAYERS = 8;// max player count
        #endregion

        private const int BAN_TIME_VISIT_FRIEND = 600;// 10 minute
        private const int PING_TIME_OUT = 5;// second
        private const int CHAT_TIME_OUOT = 2;// second
        private const int MAX_TIME_TRY_SEND = 1;// seconds try to send a message, or else, return immediately
        private const int MAX_CHAT_MESSAGE = 60;
        private static int MAXSendingException = 5;

        public const int GET_MAIL_EVERY_NUM = 10;
        public const int GET_EQUIPMENT_EVERY_NUM = 50;
        public const int GET_PVE_LIST_EVERY_NUM = 50;
        /// <summary>
        /// Orders a coroutine against a key by comparing the key with the enumerator's GetHashCode
        /// value: 0 when equal, -1 when the key is smaller, 1 when larger. For example, key 10
        /// against a hash of 25 gives -1.
        /// </summary>
        public static int comp_coroutine(int key, IEnumerator ractor)
        {
            if (key == ractor.GetHashCode())
            {
                return 0;
            }
            else if (key < ractor.GetHashCode())
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
        /// <summary>
        /// The one live instance. The constructor sets it, Instance reads it, and Destroy and the
        /// finalizer clear it.
        /// </summary>
        static pNet m_Instance;
        /// <summary>
        /// The finalizer clears the static instance only while it still refers to this object, so
        /// the next Instance read builds a new one; it only runs once nothing else holds a reference.
        /// </summary>
        ~pNet() { if (m_Instance == this) m_Instance = null; }
        /// <summary>
        /// Every collection and helper object is allocated here, so later calls can use them
        /// without null checks until Destroy clears them. m_curLocalPlayer is not created here.
        /// </summary>
        protected pNet()
        {
            m_coroutineEngine = new CoroutineEngine();
            m_curQueryTopUserList = new List<TopUserInfo>();
            m_strUserName = string.Empty;
            m_strUserPasswd = string.Empty;
            m_session_key = "0000";
            m_game_name = "totem";
            m_game_version = string.Empty;
            m_session_login = string.Empty;
            m_session_other_server = string.Empty;
            // A fixed 2048-byte buffer that Destroy sets to null.
            m_updatePacketData = new byte[2048];
            m_gameLobby = new pNetLobby();
            m_currentChatState = -1;

            m_netSearchingResult = new pNetSearchingResult();
            m_netPlayerSearchingResult = new pNetSearchingResult();

            m_NotifyLock = new pNetWaitLock();

            m_bMatchGame = true;

            // All timers start at construction time, so no heart, game or gateway ping is due
            // until its full interval has passed after creation.
            m_preHeartTime = pNetTime.GetTimeMS();
            m_prePingTime = pNetTime.GetTimeMS();
            m_lastSendMsgTime = pNetTime.GetTimeMS();

            m_curFrameTime = pNetTime.GetTimeMS();

            m_LogServer = new pNetAddress();
            m_FastBuyLst = new List<MallItemToFastBuy>();
            m_MallShops = new Dictionary<ShopShootID, Dictionary<int, List<MallItemInfoToClient>>>();
            m_localBasketLst = new List<MallItemInfoToServer>();

            m_localPlayerMagic = new PlayerMagic();
            m_first_got_pve_list = new List<PVEInfo>();
            m_local_pve_dic = new Dictionary<int, short>();

            m_pve_end_soldier_list = new List<SoldierId>();

            m_OutputActivities = new List<OutputActivity>();
            m_ConnectionEvents = new List<ConnectionEvent>();
            m_send_msg_time_queue = new Queue<int>();

            m_send_chat_msg = new Queue<int>();

            pNetDefine.Instance.Init();
            // The Instance getter depends on this assignment: it discards the local from new
            // pNet() and calls Init through m_Instance. The peer is created only after this line.
            m_Instance = this;
            m_netPeer = new pNetPeer();
        }

        /// <summary>
        /// Lazily creates the singleton on first read and calls Init on it once. Each read,
        /// including ones that create nothing, also copies the instance into
        /// GlobalDef.pNetInstance.
        /// </summary>
        public static IPNet Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    // The constructor stores itself in m_Instance, so the next line can call Init
                    // through the static field even though netImpl is not used again.
                    pNet netImpl = new pNet();
                    m_Instance.Init();
                }

                GlobalDef.pNetInstance = m_Instance;

                return m_Instance;
            }
        }

        /// <summary>
        /// Re-publishes the current instance to GlobalDef without creating one. If nothing has been
        /// created yet, it publishes null.
        /// </summary>
        public void SetGlobalDefinePnet()
        {
            GlobalDef.pNetInstance = m_Instance;
        }

        #region Account Info
        public string UserSession
        {
            get { return m_session_login; }
            set { m_session_login = value; }
        }

        public string SessionKey
        {
            get { return m_session_key; }
            set { m_session_key = value; }
        }

        public string GameName
        {
            get { return m_game_name; }
            set { m_game_name = value; }
        }

        public byte UserFrom
        {
            get { return m_user_from; }
            set { m_user_from = value; }
        }

        public byte SystemFrom
        {
            get { return m_system_from; }
            set { m_system_from = value; }
        }

        public string GameVersion
        {
            get { return m_game_version; }
            set { m_game_version = value; }
        }
        public string UserAccount
        {
            get { return m_strUserName; }
            set { m_strUserName = value; }
        }

        #endregion

        public bool bRefreshSRList
        {
            get { return bRefreshSocialRelationList; }
            set { bRefreshSocialRelationList = value; }
        }

        #region Interfaces Impl
        /// <summary>
        /// The login source is kept as a byte, so only enum values from 0 to 255 survive the round
        /// trip through this property.
        /// </summary>
        public LOGIN_FROM_TYPE LoginFromType
        {
            get { return (LOGIN_FROM_TYPE)m_login_from_id; }
            set { m_login_from_id = (byte)value; }
        }
        // Control
        public void Destroy()
        {
            // Empties the lobby's players and rooms before dropping it. It then stops the
            // coroutine engine and destroys the peer, the two search results and the notify lock,
            // checking each for null first. After this the object cannot run Update or
            // FixedUpdate; callers must go back through Instance.
            NetLog.Log("PNetImpl Destroy");
            m_gameLobby.RemoveAllPlayer();
            m_gameLobby.RemoveAllRoom();
            m_gameLobby = null;
            m_coroutineEngine.Destroy();
            if (m_curQueryTopUserList != null)
            {
                m_curQueryTopUserList.Clear();
                m_curQueryTopUserList = null;
            }

            m_globalLoginServerAddress = null;
            m_gameServerAddress = null;
            m_gateServerAddress = null;
            m_chatServerAddress = null;
            m_updatePacketData = null;

            m_gameLobby = null;
            m_curLocalPlayer = null;
            m_TutorialPlayer = null;

            if (m_netPeer != null)
            {
                m_netPeer.Destroy();
                m_netPeer = null;
            }
            if (m_netSearchingResult != null)
            {
                m_netSearchingResult.Destroy();
                m_netSearchingResult = null;
            }
            if (m_netPlayerSearchingResult != null)
            {
                m_netPlayerSearchingResult.Destroy();
                m_netPlayerSearchingResult = null;
            }
            if (m_NotifyLock != null)
            {
                m_NotifyLock.Destroy();
                m_NotifyLock = null;
            }

            // Clearing the static field last makes the next Instance read construct and initialise
            // a fresh pNet.
            m_Instance = null;
        }
        /// <summary>
        /// While paused, Update and FixedUpdate return at once, so no coroutines, peer updates,
        /// pings or queued events are processed. FixedUpdateFrame still counts frames.
        /// </summary>
        public void Pause()
        {
            m_bPaused = true;
        }
        public void Awake()
        {
            m_bPaused = false;
        }
        // update in Update
        public void Update()
        {
            // Checked first, so a paused client does not even refresh m_curFrameTime.
            if (m_bPaused)
                return;

            // Ticks drive the coroutine engine, and milliseconds drive the heartbeat timer and
            // m_curFrameTime.
            long ticks = pNetTime.GetTicks();
            long curMS = pNetTime.GetTimeMS();
            m_curFrameTime = curMS;

            m_coroutineEngine.Update(ticks);
            m_netPeer.Update();

            // The heartbeat mark moves once more than 295 seconds have passed, for example from 0
            // to 300000 ms. The frame check means it moves at most once per value of m_curFrames.
            // This block only resets the heartbeat timestamps.
            if (curMS - m_preHeartTime > 295 * 1000 && m_curLogheartPingFrames != m_curFrames)
            {
                m_preHeartTime = curMS;
                m_curLogheartPingFrames = m_curFrames;
            }
        }

        /// <summary>
        /// Advances the fixed-step counter. Update and FixedUpdate compare the ping and heartbeat
        /// frame marks against it so that no timer fires twice within one counted frame.
        /// </summary>
        public void FixedUpdateFrame()
        {
            m_curFrames++;
        }

        // update in FixedUpdate
        public void FixedUpdate()
        {
            if (m_bPaused)
                return;

            // The peer is updated before the flags below are read.
            m_netPeer.FixedUpdate();


            long ticks = pNetTime.GetTicks();
            long curMS = pNetTime.GetTimeMS();

            // Each reconnect flag is a one-shot request. It is cleared right after use, so a
            // failed Connect is not retried unless something sets the flag again.
            if (m_bTryLoginLogServer)
            {
                m_LogServer = m_netPeer.Connect(m_LogServer);
                m_bTryLoginLogServer = false;
            }
            if (m_bTryLoginGateServer)
            {
                m_gateServerAddress = m_netPeer.Connect(m_gateServerAddress);
                m_bTryLoginGateServer = false;
            }

            // Reconnects to the last stored chat IP and port with no delay, through a coroutine
            // rather than inline.
            if (m_tryCntChatServer)
            {
                m_tryCntChatServer = false;
                StartCoroutine(ReconnectToChatServer(m_chatServerIP, m_chatServerPort, 0.0f));
            }

            // Game-server pings are only sent while a game server address exists. In fight mode
            // the interval is 4 seconds; otherwise it is 180 seconds. For example, with
            // m_prePingTime at 0 and curMS at 4500, a ping goes out only in fight mode.
            if (m_gameServerAddress != null)
            {
                // m_curLocalPlayer is read here without a null check whenever a game server
                // address is set.
                if (m_curLocalPlayer.IsAtFightMode())
                {
                    if (curMS - m_prePingTime > 4 * 1000 && m_curPingFrames != m_curFrames)
                    {
                        m_prePingTime = curMS; m_curPingFrames = m_curFrames; SendPingRequestToGameServer();
                    }
                }
                else
                {
                    if (curMS - m_prePingTime > 180 * 1000 && m_curPingFrames != m_curFrames)
                    {
                        m_prePingTime = curMS; m_curPingFrames = m_curFrames; SendPingRequestToGameServer();
                    }
                }
            }

            // A gateway ping is sent only after 180 seconds with no recorded gateway traffic.
            // Resetting m_lastSendMsgTime here starts the next 180-second window.
            if (m_gateServerAddress != null)
            {
                if (curMS - m_lastSendMsgTime > 180 * 1000 && m_curGatewayPingFrames != m_curFrames)
                { // Ping every 3 minutes
                    NetLog.Log("SendPingRequestToGateWay() curMS:" + curMS + " m_lastSendMsgTime:" + m_lastSendMsgTime + " m_curGatewayPingFrames:" + m_curGatewayPingFrames + " m_curFrames:" + m_curFrames);
                    m_curGatewayPingFrames = m_curFrames; m_lastSendMsgTime = curMS; SendPingRequestToGateWay();
                }
            }

            // The events are processed and the list is cleared while m_NotifyLock is held. As a
            // result, every event seen in this pass is handled exactly once, and none can be lost
            // between the loop and the Clear.
            if (m_ConnectionEvents.Count > 0)
            {
                m_NotifyLock.Lock();
                for (int i = 0; i < m_ConnectionEvents.Count; ++i)
                {
                    ProcessConnectionChanged(m_ConnectionEvents[i].netAddress, m_ConnectionEvents[i].netState, m_ConnectionEvents[i].result);
                }
                m_ConnectionEvents.Clear();
                m_NotifyLock.Unlock();
            }

            // Runs after the pings and connection events, so actions queued this frame see the
            // connection state those steps produced.
            ActionUpdate();
        }

        /// <summary>
        /// Accepted only from PNET_STATE_INVALID; any other state returns PNET_S_FALSE and starts
        /// nothing. The state becomes CONNECTING at once, but m_gateServerAddress is set only when
        /// the coroutine resumes after its delay yield.
        /// </summary>
        public pNetResult ConnectToGatewayServer(string ip, int port)
        {
            if (m_curState != pNetState.PNET_STATE_INVALID)
            {
                return pNetResult.PNET_S_FALSE;
            }

            // The text address goes through Str2IP to the integer form that pNetPeer.Connect
            // takes. The port is narrowed to UInt16, so values above 65535 wrap.
            int gsIp = Str2IP(ip);

            StartCoroutine(ConnectToGateServer(gsIp, (UInt16)port, 0.0f));

            NetLog.Log("[PNet]: Connect to IP:" + ip + " port:" + port);
            ChangeToState(pNetState.PNET_STATE_CONNECTING, pNetResult.PNET_S_OK);

            return pNetResult.PNET_S_OK;
        }

        /// <summary>
        /// Has the same INVALID-only rule and immediate CONNECTING state as the gateway connect,
        /// but starts the chat-server connection coroutine with the parsed address instead.
        /// </summary>
        public pNetResult ConnectToChatServer(string ip, int port)
        {
            if (m_curState != pNetState.PNET_STATE_INVALID)
            {
                return pNetResult.PNET_S_FALSE;
            }

            int gsIp = Str2IP(ip);

            StartCoroutine(ConnectToChatServer(gsIp, (UInt16)port, 0.0f));

            NetLog.Log("[PNet]: Connect to IP:" + ip + " port:" + port);

            ChangeToState(pNetState.PNET_STATE_CONNECTING, pNetResult.PNET_S_OK);

            return pNetResult.PNET_S_OK;
        }

        /// <summary>
        /// Has no state check and always reports PNET_S_OK. It reuses the stored chat IP and port
        /// and waits 0.1 seconds before reconnecting.
        /// </summary>
        public pNetResult ReConnectToChatServer()
        {
            NetLog.LogWarning("Start reconnect !!!");
            StartCoroutine(ReconnectToChatServer(m_chatServerIP, m_chatServerPort, 0.1f));
            return pNetResult.PNET_S_OK;
        }

        /// <summary>
        /// The yield comes first, so the Connect call and the address assignment happen only after
        /// the coroutine engine resumes the routine past pDelaySeconds.
        /// </summary>
        IEnumerator ConnectToGateServer(int gsIp, UInt16 gsPort, float DelayTime)
        {
            yield return new pDelaySeconds(DelayTime);
            m_gateServerAddress = m_netPeer.Connect(gsIp, gsPort);
        }
        /// <summary>
        /// Connects inline, with no state check and no change to m_curState, and always returns
        /// PNET_S_OK.
        /// </summary>
        public pNetResult ConnectToLogServer(string ip, int port)
        {
            int lsIp = Str2IP(ip);
            m_LogServer = m_netPeer.Connect(lsIp, (UInt16)port);
            return pNetResult.PNET_S_OK;
        }
        /// <summary>
        /// Like the log-server connect, this runs inline, skips the state check, leaves m_curState
        /// alone and always reports PNET_S_OK.
        /// </summary>
        public pNetResult ConnectToGlobalLoginServer(string ip, int port)
        {
            int gsIp = Str2IP(ip);
            m_globalLoginServerAddress = m_netPeer.Connect(gsIp, (UInt16)port);
            return pNetResult.PNET_S_OK;
        }
        /// <summary>
        /// Stores the name, password and auto-login flag, and copies the name onto the local
        /// player, which must already exist.
        /// </summary>
        public pNetResult Login(string userName, string passwd, bool bAutologin)
        {
            m_strUserName = userName;
            m_strUserPasswd = passwd;
            m_bAutoLogin = bAutologin;

            m_curLocalPlayer.SetPlayerName(userName);
            // Either branch sends the login message when the state is CONNECTED, whatever
            // bAutologin is. In any other state the credentials are only stored in fields.
            if (!m_bAutoLogin && m_curState == pNetState.PNET_STATE_CONNECTED)
            {
                SendLoginMsg();
            }
            else if (m_curState == pNetState.PNET_STATE_CONNECTED)
            {
                SendLoginMsg();
            }

            NetLog.Log("----------- pNet Login, m_strUserName:" + m_strUserName);

            return pNetResult.PNET_S_OK;
        }
        /// <summary>
        /// Sets the player id and session and forces auto-login. The web login goes out only when
        /// already CONNECTED; otherwise the values are just kept.
        /// </summary>
        public pNetResult LoginFromWeb(int userId, string session)
        {

            m_curLocalPlayer.SetPlayerId(userId);
            m_session_login = session;
            m_bAutoLogin = true;
            if (m_curState == pNetState.PNET_STATE_CONNECTED)
            {
                SendUnityLogin(userId, m_session_login);
            }
            return pNetResult.PNET_S_OK;
        }

        #region CoroutineEngine
        /// <summary>
        /// Returns the engine's id for the coroutine, which StopCoroutine takes.
        /// </summary>
        public int StartCoroutine(IEnumerator coroutine)
        {
            return m_coroutineEngine.StartCoroutine(coroutine);
        }

        public void StopCoroutine(int coroutineId)
        {
            m_coroutineEngine.StopCoroutine(coroutineId);
        }
        #endregion

        // Lobby
        public pNetResult HostGame(string roomName, string password, int maxPlayerCount, int levelThresold, IPNetSerialize customData)
        {
            // The host flag and m_curHostPlayer are set before the lobby check, so they stay
            // changed even when PNET_E_FAILED is returned.
            m_curLocalPlayer.SetHost(true);
            m_curHostPlayer = m_curLocalPlayer;
            if (m_curState != pNetState.PNET_STATE_LOBBY)
            {
                return pNetResult.PNET_E_FAILED;
            }

            // The room is created locally and filled in before the create request is sent, and the
            // local player starts as not ready.
            m_curLocalPlayer.gameRoom = m_gameLobby.AddGameRoom();
            m_curLocalPlayer.gameRoom.SetRoomName(roomName);
            m_curLocalPlayer.gameRoom.SetRoomPassword(password);
            m_curLocalPlayer.gameRoom.SetMaxPlayerCount(maxPlayerCount);
            m_curLocalPlayer.gameRoom.SetCustomDataValue(customData);
            m_curLocalPlayer.SetLocalReady(false);

            // After the request is sent the state moves to ROOM_STARTING and the game is marked as
            // not a match game.
            SendCreateRoomRequest(roomName,maxPlayerCount,levelThresold,password);

            ChangeToState(pNetState.PNET_STATE_ROOM_STARTING, pNetResult.PNET_S_OK);

            m_bMatchGame = false;
            return pNetResult.PNET_S_OK;
        }

        /// <summary>
        /// Hosts with no custom room data.
        /// </summary>
        public pNetResult HostGame(string roomName, string password, int maxPlayerCount, int levelThresold)
        {
            return HostGame(roomName, password, maxPlayerCount, levelThresold, null);
        }

        /// <summary>
        /// Collects the rooms that are not playing and have a free seat, then picks one of them at
        /// random.
        /// </summary>
        public pNetResult QuickJoinGame()
        {
            List<pNetGameRoom> roomlist = new List<pNetGameRoom>();

            for (int i = 0; i < m_gameLobby.GetRoomCount(); i++)
            {
                pNetGameRoom room = (pNetGameRoom)m_gameLobby.GetRoomByIndex(i);
                if (!room.IsPlaying() && (room.GetPlayerCount() < room.GetMaxPlayerCount()))
                    roomlist.Add(room);
            }

            if (roomlist.Count == 0)
                return pNetResult.PNET_E_FAILED;

            // UnityEngine.Random.Range with int arguments excludes the upper bound. With 3 open
            // rooms it returns 0, 1 or 2.
            int iRoomIdx = UnityEngine.Random.Range(0, roomlist.Count);

            // If the chosen room is private the call fails with the password error and tries no
            // other room.
            if (roomlist[iRoomIdx].IsPrivateRoom())//PRIVATE ROOM
                return pNetResult.PNET_E_GS_INVALIDPASSWD_ROOM;

            return JoinGame(roomlist[iRoomIdx].GetRoomId());
        }

        /// <summary>
        /// Sends an empty password and enters ROOM_STARTING without checking the current state. It
        /// also clears the host and ready flags and marks the game as not a match game.
        /// </summary>
        public pNetResult JoinGame(int iRoomId)
        {
            m_curLocalPlayer.SetHost(false);
            m_curLocalPlayer.SetLocalReady(false);

            string strPasswd = string.Empty;

            SendEnterRoomRequest(iRoomId, strPasswd);
            ChangeToState(pNetState.PNET_STATE_ROOM_STARTING, pNetResult.PNET_S_OK);

            m_bMatchGame = false;

            return pNetResult.PNET_S_OK;
        }

        /// <summary>
        /// Same as the one-argument JoinGame, but passes the given password to the enter-room
        /// request.
        /// </summary>
        public pNetResult JoinGame(int iRoomId, string password)
        {
            m_curLocalPlayer.SetHost(false);
            m_curLocalPlayer.SetLocalReady(false);

            SendEnterRoomRequest(iRoomId, password);
            ChangeToState(pNetState.PNET_STATE_ROOM_STARTING, pNetResult.PNET_S_OK);

            m_bMatchGame = false;

            return pNetResult.PNET_S_OK;
        }

        public void StartTutorialStep(int step)
        {
            SendLogStartTutorialStep(step);
        }

        public void SendLogShop( List<REWARDINFO> sItemLst,int golds,int bcredits,int credits)
        {
            SendLogShopBuy(sItemLst,golds,bcredits,credits);
        }
        public pNetResult JoinFromGameInvite(int iRoomId, int iPlayerId)
        {

            return pNetResult.PNET_S_OK;
        }

        public pNetResult JoinFromGameSearch()
        {

            return pNetResult.PNET_S_OK;
        }

        public pNetResult ChangeSeat(int aimSeat)
        {
            SendChangeSeatRequest(aimSeat);

            return pNetResult.PNET_S_OK;
        }

        /// <summary>
        /// Only moves the state to ROOM_LEAVING, and only from ROOM, ROOM_STARTING, GAMEPLAY,
        /// PLAY_STARTING or PLAY_ENDING. From any other state it returns PNET_S_FALSE.
        /// </summary>
        public pNetResult LeaveGame()
        {
            if (m_curState == pNetState.PNET_STATE_ROOM || m_curState == pNetState.PNET_STATE_ROOM_STARTING ||
                m_curState == pNetState.PNET_STATE_GAMEPLAY || m_curState == pNetState.PNET_STATE_PLAY_STARTING || m_curState == pNetState.PNET_STATE_PLAY_ENDING)
            {
                ChangeToState(pNetState.PNET_STATE_ROOM_LEAVING, pNetResult.PNET_S_OK);
                return pNetResult.PNET_S_OK;
            }
            return pNetResult.PNET_S_FALSE;
        }
        public void SetPNetDebugVersion(bool isDebug)
        {
            NetLog.DebugVersion = isDebug;
        }
        /// <summary>
        /// Returns to LOBBY in every case. When the local player has a room, that room is first
        /// taken out of the lobby and then cleared; the cleared object stays attached to the
        /// player.
        /// </summary>
        public pNetResult LeaveMatchGame()
        {
            if (m_curLocalPlayer.gameRoom != null)
            {
                NetLog.Log("pNet: LeaveMatchGame");
                m_gameLobby.RemoveGameRoom(m_curLocalPlayer.gameRoom);
                m_curLocalPlayer.gameRoom.Clear();
            }

            ChangeToState(pNetState.PNET_STATE_LOBBY, pNetResult.PNET_S_OK);

            return pNetResult.PNET_S_OK;
        }

        /// <summary>
        /// Starts only when three things hold: the state is ROOM, every player is ready and the
        /// local player is host. Otherwise it returns PNET_S_FALSE with nothing sent.
        /// </summary>
        public pNetResult StartGame()
        {
            if (m_curState == pNetState.PNET_STATE_ROOM && IsEveryoneReady() && IsHost())
            {
                SendGameStart();
                ChangeToState(pNetState.PNET_STATE_PLAY_STARTING, pNetResult.PNET_S_OK);
                return pNetResult.PNET_S_OK;
            }

            return pNetResult.PNET_S_FALSE;
        }

        public pNetResult EndGame()
        {
            // The match-game flag is set back to true even when the state is not GAMEPLAY and the
            // call returns PNET_S_FALSE.
            m_bMatchGame = true;
            NetLog.Log("EndGame m_curState:" + m_curState);
            if (m_curState == pNetState.PNET_STATE_GAMEPLAY)
            {
                ChangeToState(pNetState.PNET_STATE_PLAY_ENDING, pNetResult.PNET_S_OK);
                return pNetResult.PNET_S_OK;
            }

            return pNetResult.PNET_S_FALSE;
        }

        /// <summary>
        /// true refreshes rooms and false refreshes players. A refresh is ignored while the
        /// previous search of the same kind is still incomplete.
        /// </summary>
        public void RefrushRoomOrPlayer(bool roomOrPlayer)
        {
            if (m_netSearchingResult.Complete == false && roomOrPlayer == true)
            {
                return;
            }
            if (m_netPlayerSearchingResult.Complete == false && roomOrPlayer == false)
            {
                return;
            }

            // The room refresh marks the search as incomplete, then empties the lobby rooms and
            // the result list. It also clears m_bGotAllRoom so later page requests are allowed.
            if (roomOrPlayer == true)
            {
                m_netSearchingResult.RoomOrPlayer = roomOrPlayer;
                m_netSearchingResult.Complete = false;
                m_gameLobby.RemoveAllRoom();
                m_netSearchingResult.RoomList.Clear ();
                m_bGotAllRoom = false;
            }
            else
            {
                m_netPlayerSearchingResult.RoomOrPlayer = roomOrPlayer;
                m_netPlayerSearchingResult.Complete = false;
                m_gameLobby.RemoveAllPlayer();
                m_netPlayerSearchingResult.PlayerList.Clear ();
                // After the player list is emptied, the local player is added back to the lobby
                // with its name, level and gender copied, so it stays listed.
                pNetPlayer localplayer = m_gameLobby.AddPlayer(m_curLocalPlayer.GetPlayerId());
                localplayer.SetPlayerName(m_curLocalPlayer.GetPlayerName());
                localplayer.SetPlayerLevel(m_curLocalPlayer.GetPlayerLevel());
                localplayer.SetBoy (m_curLocalPlayer.IsBoy ());
                m_bGotAllUsers = false;
                NetLog.Log("[seldenor log]:RefrushRoomOrPlayer localplayer " + m_curLocalPlayer.GetPlayerName () + ",level " + m_curLocalPlayer.GetPlayerLevel ());
            }

            // A refresh always asks again from page 0 with direction 0.
            SendSearchingRequest(0, 0, roomOrPlayer);
        }


        /// <summary>
        /// Needs the LOBBY state and a completed room search, even when searching for players;
        /// otherwise it returns PNET_E_FAILED. It still returns PNET_S_OK when nothing is sent
        /// because all rooms or users were already received or the player search is pending.
        /// </summary>
        public pNetResult SearchRoomOrPlayer(int curPage, int downOrUp, bool roomOrPlayer)
        {
            if (m_curState == pNetState.PNET_STATE_LOBBY && m_netSearchingResult.Complete)
            {
                if (roomOrPlayer && !m_bGotAllRoom)
                {
                    m_netSearchingResult.RoomOrPlayer = roomOrPlayer;
                    m_netSearchingResult.Complete = false;
                    m_netSearchingResult.PlayerList.Clear();
                    m_netSearchingResult.RoomList.Clear();
                    SendSearchingRequest(curPage, downOrUp, roomOrPlayer);

                }// end if Have not got all room
                else if (!roomOrPlayer && m_netPlayerSearchingResult.Complete && !m_bGotAllUsers)
                {
                    // Clearing both lists and marking the search incomplete makes any further
                    // search call wait until the server's answer completes it.
                    m_netPlayerSearchingResult.RoomOrPlayer = roomOrPlayer;
                    m_netPlayerSearchingResult.Complete = false;
                    m_netPlayerSearchingResult.PlayerList.Clear();
                    m_netPlayerSearchingResult.RoomList.Clear();
                    SendSearchingRequest(curPage, downOrUp, roomOrPlayer);
                }
            }
            else
            {
                return pNetResult.PNET_E_FAILED;
            }

            return pNetResult.PNET_S_OK;
        }

        public bool IsHost()
        {
            return m_curLocalPlayer.IsHost();
        }

        public IPNetPlayer GetHostPlayer()
        {
            return m_curHostPlayer;
        }

        public IPNetPlayer GetPlayerById(int iPlayerId)
        {
            return m_gameLobby.GetPlayerById(iPlayerId);
        }

        public IPNetPlayer GetPlayerByName(string playername)
        {
            return m_gameLobby.GetPlayerByName(playername);
        }

        public IPNetPlayer GetLocalPlayer()
        {
            return m_curLocalPlayer;
        }

        public void CleanTopUseInfo()
        {
            m_curQueryTopUserList.Clear();
        }

        public void SaveTopUseInfo(TopUserInfo info)
        {
            m_curQueryTopUserList.Add(info);
        }

        public List<TopUserInfo> GetCurQueryChallengeRankResult()
        {
            return m_curQueryTopUserList;
        }

        public IPNetPlayer GetTutorialMarchPlayer()
        {
            return m_TutorialPlayer;
        }

        public IPNetLobby GetCurrentLobby()
        {
            return m_gameLobby;
        }

        public IPNetRoom GetCurrentRoom()
        {
            return m_curLocalPlayer.gameRoom;
        }

        public void ResetReady()
        {
            if (GetCurrentRoom() != null) m_curLocalPlayer.gameRoom.ResetReady();
        }

        // Everyone in room is ready ?
        public bool IsEveryoneReady()
        {
            // With no current room this logs a warning and reports false, so StartGame cannot
            // proceed.
            if (GetCurrentRoom() != null) return m_curLocalPlayer.gameRoom.IsEveryoneReady();
            NetLog.LogWarning("~~ pNet IsEveryoneReady, CurrentRoom is null");
            return false;
        }

        public pNetState GetState()
        {
            return m_curState;

        }

        public pNetResult GetLastStateResult()
        {
            return pNetResult.PNET_S_OK;
        }
        public IPNetSearchingResult GetCurrentSearchingResult()
        {
            return m_netSearchingResult;
        }
        #endregion

        #region Members

        IPNetCallback m_Callback;

        CoroutineEngine m_coroutineEngine;

        List<TopUserInfo> m_curQueryTopUserList;

        /// <summary>
        /// Read by the connect, login, lobby and room calls to decide whether they may act; every
        /// change here goes through ChangeToState.
        /// </summary>
        pNetState m_curState;
        pNetState m_prevState;

        //IP Address
        pNetAddress m_globalLoginServerAddress;
        pNetAddress m_gateServerAddress;

        string m_strUserName;
        string m_strUserPasswd;
        string m_session_key;
        string m_game_name;
        byte m_user_from;
        byte m_system_from;
        string m_game_version;

        string m_session_login;

        bool bRefreshSocialRelationList;

        byte m_login_from_id;

        bool m_bAutoLogin;

        bool m_is_global_login;
        string m_session_other_server;

        byte[] m_updatePacketData;

        pNetLobby m_gameLobby;
        pNetPlayer m_curLocalPlayer;
        pNetPlayer m_TutorialPlayer;
        pNetPlayer m_curHostPlayer;


        // game server
        pNetAddress m_gameServerAddress;
        int m_gameServerId;
        int m_gameServerType;


        //chat server
        pNetAddress m_chatServerAddress;
        int m_chatServerId;
        int m_chatServerType;

        bool m_bLogin2ChatServer;
        short m_currentChatState;// -1 : not logined.

        int m_chatServerIP;
        UInt16 m_chatServerPort;

        int m_gameServerIP;
        UInt16 m_gameServerPort;

        string m_global_game_server_domain;
        UInt16 m_global_game_server_port;

        string m_global_chat_server_domain;
        UInt16 m_global_chat_server_port;

        bool m_startcntgameServer;
        bool m_startcntChatServer;

        pNetPeer m_netPeer;
        pNetSearchingResult m_netSearchingResult;
        pNetSearchingResult m_netPlayerSearchingResult;
        //cache, for protocol lag
        pNetWaitLock m_NotifyLock;

        bool m_bMatchGame;


        // ping
        long m_preHeartTime;
        long m_prePingTime;
        long m_lastSendMsgTime;//经过Gateway协议转发的消息记录此时间，用于决定是否要发送Gateway-Ping

        long m_curFrameTime;

        /// <summary>
        /// Advanced only by FixedUpdateFrame. The three frame marks below hold the value seen when
        /// each timer last fired.
        /// </summary>
        uint m_curFrames;

        uint m_curPingFrames;
        uint m_curGatewayPingFrames;
        uint m_curLogheartPingFrames;

        //Log
        pNetAddress m_LogServer;
        int m_LogTryConnectAgain;
        bool m_bTryLoginLogServer;

        //Gate
        int m_gateTryConnectAgain;
        bool m_bTryLoginGateServer;
        bool m_bGateServerhasBroken;


        //ChatState
        bool m_tryCntChatServer;
        int m_tryCntChatServerTimes;

        PVE_RESULT_TYPE m_qualifyingResult;
        List<MallItemToFastBuy> m_FastBuyLst;
        Dictionary<ShopShootID, Dictionary<int, List<MallItemInfoToClient>>> m_MallShops;

        int m_nMaxTeamNum;
        List<MallItemInfoToServer> m_localBasketLst;
        PlayerMagic m_localPlayerMagic;
        List<PVEInfo> m_first_got_pve_list;
        Dictionary<int, short> m_local_pve_dic;
        List<SoldierId> m_pve_end_soldier_list;
        int m_nation = 0;
        bool m_bGotAllRoom = false;
        bool m_bGotAllUsers = false;

        bool m_bPaused;
        public List<OutputActivity> m_OutputActivities;
        /// <summary>
        /// Drained and cleared in FixedUpdate while m_NotifyLock is held; anything else adding to
        /// it should take the same lock.
        /// </summary>
        internal List<ConnectionEvent> m_ConnectionEvents;
        private Queue<int> m_send_msg_time_queue;
        private Queue<int> m_send_chat_msg;
        private int m_try_send_times;

        //Game Message Sequence For Json
        private short m_messageSequence;

        //Player
        string m_CreateHeroName;
        int m_CreateHeroType;
        int m_CreateHeroIcon;

        //Todolist
        List<int> m_TodolistCompleteIds = new List<int>();
        List<int> m_TodolistEventIds = new List<int>();
        List<int> m_TodolistEventValues = new List<int>();
        List<byte> m_TodolistEventShowValues = new List<byte>();
        bool m_bGotTodoListInfo;
        int m_iUserPrivate;
        int m_iUserPrivateLevel;

        PVERankInfo m_pveRank = default(PVERankInfo);
        ScoreRankInfo m_scoreRank = default(ScoreRankInfo);
        List<PVERankInfo> m_pve_rank_list = new List<PVERankInfo>();
        List<ScoreRankInfo> m_score_rank_list = new List<ScoreRankInfo>();
        TavernInfo m_tavern_info = default(TavernInfo);

        List<MallItemInfo> m_mall_hot_list = new List<MallItemInfo>();
        List<MallItemInfo> m_mall_stone_list = new List<MallItemInfo>();
        List<MallItemInfo> m_mall_gold_list = new List<MallItemInfo>();
        List<MallItemInfo> m_mall_first_shopping_list = new List<MallItemInfo>();
        List<MallItemInfo> m_mall_gift_list = new List<MallItemInfo>();
        List<MallItemInfo> m_mall_strength_list = new List<MallItemInfo>();
        List<MallItemInfo> m_mall_item_list = new List<MallItemInfo>();
        List<MallItemInfo> m_mall_special_offer_list = new List<MallItemInfo>();

        bool m_have_got_user_stone_list = false;
        bool m_have_got_user_item_list = false;
        bool m_have_got_user_gift_list = false;
        bool m_have_got_tavern_soldier_list = false;
        bool m_have_got_mall_hot_list = false;
        bool m_have_got_mall_strength_list = false;
        bool m_have_got_mall_item_list = false;
        bool m_have_got_mall_special_offer_list = false;
        bool m_have_got_mall_gift_list = false;
        bool m_have_got_mall_stone_list = false;
        bool m_have_got_mall_first_shopping_list = false;
        bool m_have_got_mall_gold_list = false;
        bool m_have_got_pve_billboard_list = false;
        bool m_have_got_score_billboard_list = false;
        bool m_have_got_user_soldier_list = false;
        bool m_have_got_pve_list = false;

        List<Chat_Message_Info> m_chat_message_list = new List<Chat_Message_Info>();
        List<Chat_Message_Info> m_notice_list = new List<Chat_Message_Info>();

        int m_OpponentPlayerUserID = 0;

        List<OfflineChallengePlayInfo> m_lstLastOfflineChallengePlayInfos = new List<OfflineChallengePlayInfo>();
        bool m_hasCacheOfflineInfo = false;

        //玩家争暗部战斗的目标玩家ID以及目标玩家名字 
        int m_CurentTargetUserID = 0;
        int m_CurentTargetUserLevel;
        int m_friend_user_id;

        bool m_isOffLineChallengeBegin = false;
        bool m_isSnipeBegin = false;

        int m_OfflineChallengeType;

        
        int[] m_start_time_elite_match = new int[2];
        int[] m_end_time_elite_match = new int[2];
        

        int m_CurrentSnipePlayerID;
        int m_SnipeType;
        OfflineChallengePlayInfo m_snipePlayerInfo = default(OfflineChallengePlayInfo);


        
        
                
        bool m_bGetUserLogininfo = false;
        bool m_bGetErrorCode = false;
        Dictionary<DefaultMessageIDs, MsgProcessor> m_MsgProcessorMap = new Dictionary<DefaultMessageIDs, MsgProcessor>();
        Queue<pNetAction> m_ActionQueue = new Queue<pNetAction>();
        pNetLock m_ActionLock = new pNetLock();


        int m_PingRecCount = 0;
        int m_curPingTime = 0;
        string m_myGuidString;

        int m_iSendingException = 0;

        float m_lastLogTime;

        int m_PingSendCount = 0;

        Dictionary<int, long> timeTick = new Dictionary<int, long>();
        private const int lagCount = 5;
        private List<long> m_LastLags = new List<long>();

        bool m_bGotUserItems = false;
        bool m_bGotUserRecipe = false;
        bool m_bGotBounesList = false;
        bool m_bNeedGetMailList = true;

        string m_LastprocessMailHash = string.Empty;

        short m_tenCardType = 0;
        #endregion
    }
}
