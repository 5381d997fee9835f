/*
 * Wraps a TcpInterface and decides how each outgoing message is sent. Init starts the interface's
 * loop as a coroutine on the shared pNet instance and then fills three id lists. Send reads the
 * message id from the first two bytes, records send times and raises a send notification through
 * pNet's callback. It then routes the bytes to SendRSA, SendDES or a plain Send, depending on
 * which list holds the id. The owner must pump Update and FixedUpdate, and Destroy ends the peer.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace PNet
{
	//peer network class
	internal class pNetPeer
	{
		//the thread to connect to sever
		private TcpInterface m_InternalToServer = new TcpInterface();

        /// <summary>
        /// When false, Send, SendRSA and SendDES all fall back to the plain TcpInterface.Send.
        /// </summary>
        private bool m_UseSecrite = true;

        /// <summary>
        /// These are the routing tables for Send: ids here go to SendRSA, ids in m_DESMsgID go to
        /// SendDES, and all others go to a plain send.
        /// </summary>
        private List<int> m_RSAMsgID = new List<int>();
        private List<int> m_DESMsgID = new List<int>();

        /// <summary>
        /// Ids in this list skip both the send notification and the send-failure notification that
        /// Send raises for ids between 10000 and 40000.
        /// </summary>
        private List<int> m_NeedNotTimeoutIDs = new List<int>();

		public pNetPeer()
		{
		}

		//Init thread peer
		public void Init()
		{
			// Init must run before Send. While the lists are empty, Send routes every id to the
			// plain path and notifies for every in-range id.
			pNet.NetInstance.StartCoroutine(m_InternalToServer.TcpInterfaceLoops());
            InitSecriteList();
            InitNeedNotTimeoutIDList();
		}

        public void Update()
        {
            // Forwards the frame tick to the TcpInterface; none of that work runs unless the owner
            // calls this.
            m_InternalToServer.Update();
        }

        public void FixedUpdate()
        {
            m_InternalToServer.FixedUpdate();
        }

        public void InitSecriteList()
        {
            // Membership is tested with List.Contains, so the order of these entries and any
            // repeats don't change routing; each lookup is a linear scan.
            m_RSAMsgID.Add(10048);

            m_DESMsgID.Add(10002);
            m_DESMsgID.Add(10003);
            m_DESMsgID.Add(10004);
            m_DESMsgID.Add(10005);
            m_DESMsgID.Add(10006);
            m_DESMsgID.Add(10007);
            m_DESMsgID.Add(10008);
            m_DESMsgID.Add(10009);
            m_DESMsgID.Add(10010);
            m_DESMsgID.Add(10011);
            m_DESMsgID.Add(10012);
            m_DESMsgID.Add(10013);
            m_DESMsgID.Add(10014);
            m_DESMsgID.Add(10015);
            m_DESMsgID.Add(10016);
            m_DESMsgID.Add(10017);
            m_DESMsgID.Add(10018);
            m_DESMsgID.Add(10019);
            m_DESMsgID.Add(10020);
            m_DESMsgID.Add(10021);
            m_DESMsgID.Add(10022);
            m_DESMsgID.Add(10023);
            m_DESMsgID.Add(10024);
            m_DESMsgID.Add(10025);
            m_DESMsgID.Add(10026);
            m_DESMsgID.Add(10027);
            m_DESMsgID.Add(10028);
            m_DESMsgID.Add(10029);
            m_DESMsgID.Add(10030);
            m_DESMsgID.Add(10031);
            m_DESMsgID.Add(10032);
            m_DESMsgID.Add(10033);
            m_DESMsgID.Add(10034);
            m_DESMsgID.Add(10035);
            m_DESMsgID.Add(10036);
            m_DESMsgID.Add(10037);
            m_DESMsgID.Add(10038);
            m_DESMsgID.Add(10039);
            m_DESMsgID.Add(10040);
            m_DESMsgID.Add(10041);
            m_DESMsgID.Add(10042);
            m_DESMsgID.Add(10043);
            m_DESMsgID.Add(10044);
            m_DESMsgID.Add(10045);
            m_DESMsgID.Add(10046);
            m_DESMsgID.Add(10049);
            m_DESMsgID.Add(10050);
            m_DESMsgID.Add(10051);
            m_DESMsgID.Add(10052);
            m_DESMsgID.Add(10053);
            m_DESMsgID.Add(10054);
            m_DESMsgID.Add(10055);
            m_DESMsgID.Add(10056);
            m_DESMsgID.Add(10057);
            m_DESMsgID.Add(10058);
            m_DESMsgID.Add(10059);
            m_DESMsgID.Add(10060);
            m_DESMsgID.Add(10061);
            m_DESMsgID.Add(10062);
            m_DESMsgID.Add(10063);
            m_DESMsgID.Add(10064);
            m_DESMsgID.Add(10065);
            m_DESMsgID.Add(10066);
            m_DESMsgID.Add(10067);
            m_DESMsgID.Add(10068);
            m_DESMsgID.Add(10075);
            m_DESMsgID.Add(10069);
            m_DESMsgID.Add(10070);
            m_DESMsgID.Add(10071);
            m_DESMsgID.Add(10072);
            m_DESMsgID.Add(10073);
            m_DESMsgID.Add(10074);
            m_DESMsgID.Add(10076);
            m_DESMsgID.Add(10077);
            m_DESMsgID.Add(10078);
            m_DESMsgID.Add(10079);
            m_DESMsgID.Add(10080);
            m_DESMsgID.Add(10081);
            m_DESMsgID.Add(10082);
            m_DESMsgID.Add(10083);
            m_DESMsgID.Add(10084);
            m_DESMsgID.Add(10085);
            m_DESMsgID.Add(10090);
            m_DESMsgID.Add(10091);
            m_DESMsgID.Add(10092);
            m_DESMsgID.Add(10093);
            m_DESMsgID.Add(10096);
            m_DESMsgID.Add(10097);
            m_DESMsgID.Add(20004);
            m_DESMsgID.Add(20005);
            m_DESMsgID.Add(20006);
            m_DESMsgID.Add(20007);
            m_DESMsgID.Add(20008);
            m_DESMsgID.Add(20011);
            m_DESMsgID.Add(20012);
            m_DESMsgID.Add(20013);
            m_DESMsgID.Add(20014);
            m_DESMsgID.Add(20015);
            m_DESMsgID.Add(20021);
            m_DESMsgID.Add(20022);
            m_DESMsgID.Add(20025);
            m_DESMsgID.Add(20034);
            m_DESMsgID.Add(20035);
            m_DESMsgID.Add(20036);
            m_DESMsgID.Add(20037);
            m_DESMsgID.Add(20038);
            m_DESMsgID.Add(20039);
            m_DESMsgID.Add(20040);
            m_DESMsgID.Add(20041);
            m_DESMsgID.Add(20042);
            m_DESMsgID.Add(20043);
            m_DESMsgID.Add(20025);
            m_DESMsgID.Add(20044);
            m_DESMsgID.Add(20045);
            m_DESMsgID.Add(30002);
        }

        public void InitNeedNotTimeoutIDList()
        {
            // Uses the same Contains lookup as the routing lists. An id listed here still gets its
            // send time recorded; only the notifications are skipped.
            m_NeedNotTimeoutIDs.Add(16006);
            m_NeedNotTimeoutIDs.Add(13155);
            m_NeedNotTimeoutIDs.Add(16011);
            m_NeedNotTimeoutIDs.Add(10357);
            m_NeedNotTimeoutIDs.Add(13074);
            m_NeedNotTimeoutIDs.Add(10451);
            m_NeedNotTimeoutIDs.Add(13165);
            m_NeedNotTimeoutIDs.Add(16099);
            m_NeedNotTimeoutIDs.Add(13117);
            m_NeedNotTimeoutIDs.Add(13109);
            m_NeedNotTimeoutIDs.Add(13079);
            m_NeedNotTimeoutIDs.Add(10185);
            m_NeedNotTimeoutIDs.Add(13141);
            m_NeedNotTimeoutIDs.Add(13173);
            m_NeedNotTimeoutIDs.Add(13153);
            m_NeedNotTimeoutIDs.Add(10501);
            m_NeedNotTimeoutIDs.Add(13117);
            m_NeedNotTimeoutIDs.Add(10191);
            m_NeedNotTimeoutIDs.Add(13019);
            m_NeedNotTimeoutIDs.Add(13175);
            m_NeedNotTimeoutIDs.Add(13135);
            m_NeedNotTimeoutIDs.Add(15005);
            m_NeedNotTimeoutIDs.Add(13085);
            m_NeedNotTimeoutIDs.Add(13133);
            m_NeedNotTimeoutIDs.Add(13199);
            m_NeedNotTimeoutIDs.Add(20017);
            m_NeedNotTimeoutIDs.Add(10189);
            m_NeedNotTimeoutIDs.Add(10421);
            m_NeedNotTimeoutIDs.Add(13239);
            m_NeedNotTimeoutIDs.Add(13241);
            m_NeedNotTimeoutIDs.Add(13243);
        }
		public void Logined( pNetAddress address )
		{
			m_InternalToServer.Logined(address);
		}

		//connect sever
		public pNetAddress Connect( pNetAddress address )
		{
			return m_InternalToServer.Connect(address);
		}

		public pNetAddress Connect( int ip, ushort port )
		{
			// The int ip is reinterpreted as a uint without any range check, keeping the bit
			// pattern, so -1 becomes 4294967295.
			return m_InternalToServer.Connect((uint)ip, port);
		}
        /// <summary>
        /// 重连服务器
        /// </summary>
        public void ReConnect(pNetAddress netAddress)
        {
            m_InternalToServer.ReConnect(netAddress);
        }
		//notify this connection broken
		public void NotifyConnectionBroken()
		{
			m_InternalToServer.NotifyConnectionBroken();
		}

		//notify chat connection broken
		public void NotifyChatBroken()
		{
			m_InternalToServer.NotifyChatBroken();
		}

		//send data to another peer
		public void SendTo( byte[] data, int length, pNetAddress netAddress )
		{


            // SendTo skips the gateway, chat-time and notification bookkeeping and the RSA/DES
            // routing that Send does; here the id is read only for the log line.
            int msgid = BitConverter.ToUInt16(data, 0);

            NetLog.Log("[kelm log]: send msg no m_UseSecrite, id " + msgid);
            m_InternalToServer.Send(data, length, netAddress, default(BroadcastType));
		}
		
		//send data to another peer
		public void SendLog(byte[] data, int length, pNetAddress netAddress)
		{
			// Log sends pass BROADCAST_NO explicitly, while plain sends pass
			// default(BroadcastType).
			m_InternalToServer.SendLog (data, length, netAddress, BroadcastType.BROADCAST_NO);
		}

		//send data to another peer
		public void Send( byte[] data, int length, pNetAddress netAddress )
		{
			// A null address is logged and dropped, with no send time recorded and no notification
			// raised.
			if (netAddress == null) {
				NetLog.LogWarning("pNet pNetPeer Send, netAddress is null !!! ");
				return;
			}
            if (netAddress == pNet.NetInstance.GatewayAddress)
            {
                // Only sends to the gateway address update the last-send time kept on the pNet
                // instance.
                pNet.NetInstance.SetLastSendMsgTime();
            }
	
            // The id is the first two bytes, read with BitConverter in host byte order; on a
            // little-endian machine, bytes 0x11 0x27 give 10001. This read sits outside the try,
            // so a buffer shorter than two bytes throws to the caller.
            int msgid = BitConverter.ToUInt16(data, 0);

            if (netAddress != pNet.NetInstance.ChatServerAddress)
            {
                // Every non-chat send records its time by id, whether or not it passes the range
                // check below.
                pNet.NetInstance.AddSendMsgTime(msgid);

                // The bounds are exclusive, so 10000 and 40000 raise nothing. 10001 raises a
                // notification unless it is listed in m_NeedNotTimeoutIDs; 13155, for example, is
                // listed and so is skipped.
                if ((msgid > 10000) && (msgid < 40000) && (!m_NeedNotTimeoutIDs.Contains(msgid)))
                {

                    pNetAction tmpAction = new pNetAction();
                    tmpAction.Type = pNetActionType.PNET_ACTION_SEND_MESSAGE;
                    tmpAction.ActionData = msgid;

                    if (pNet.NetInstance.Callback != null)
                    {
                        // The send notification goes out before the bytes reach the TcpInterface
                        // and reports PNET_S_OK whatever the later outcome.
                        pNet.NetInstance.Callback.NotifyActionResult(tmpAction, pNetResult.PNET_S_OK);
                    }
                }

            }
            else
            {
                // Messages to the chat server only record a chat send time and never raise send or
                // failure notifications.
                pNet.NetInstance.AddSendChatTime(msgid);
            }

            try
            {
                if (m_UseSecrite)
                {
                    // RSA is checked before DES, so an id present in both lists would take the RSA
                    // path.
                    if (m_RSAMsgID.Contains(msgid))
                    {
                        SendRSA(data, length, netAddress);
                    }
                    else if (m_DESMsgID.Contains(msgid))
                    {
                        SendDES(data, length, netAddress);
                    }
                    else
                    {
                        m_InternalToServer.Send(data, length, netAddress, default(BroadcastType));

                    }
                }
                else
                {
                    NetLog.Log("[kelm log]: send msg no m_UseSecrite, id " + msgid);
                    m_InternalToServer.Send(data, length, netAddress, default(BroadcastType));
                }
            } 
            catch (Exception)
            {

                // Any exception from routing or sending is logged and swallowed here, so Send
                // never rethrows a send failure.
                NetLog.LogError("[torv log]: send msg id Exception : " + msgid);

                if ((msgid > 10000) && (msgid < 40000) && (!m_NeedNotTimeoutIDs.Contains(msgid)))
                {

                    pNetAction tmpAction = new pNetAction();
                    // In-range ids that aren't exempt get a second notification of type
                    // PNET_ACTION_SHUT_DOWN_MESSAGE, still with PNET_S_OK as the result. Listeners
                    // must therefore tell a failure apart by the action type.
                    tmpAction.Type = pNetActionType.PNET_ACTION_SHUT_DOWN_MESSAGE;
                    tmpAction.ActionData = msgid;

                    if (pNet.NetInstance.Callback != null)
                    {
                        pNet.NetInstance.Callback.NotifyActionResult(tmpAction, pNetResult.PNET_S_OK);
                    }
                }
            }
		}

        public void SendRSA(byte[] data, int length, pNetAddress netAddress)
        {
            // SendRSA and SendDES check m_UseSecrite again, so a direct call still falls back to a
            // plain send when it is off. Unlike Send, they do no time recording, notification or
            // exception handling.
            if (m_UseSecrite)
            {
                this.m_InternalToServer.SendRSA(data, length, netAddress, BroadcastType.BROADCAST_NO);
            }
            else
            {
                this.m_InternalToServer.Send(data, length, netAddress, default(BroadcastType));
            }
        }

        public void SendDES(byte[] data, int length, pNetAddress netAddress)
        {
            if (m_UseSecrite)
            {
                this.m_InternalToServer.SendDES(data, length, netAddress, BroadcastType.BROADCAST_NO);
            }
            else
            {
                this.m_InternalToServer.Send(data, length, netAddress, default(BroadcastType));
            }
        }


		//destroy peer
		public void Destroy()
		{
           // After Destroy the TcpInterface field is null, so any later call on this peer other
           // than Destroy throws a NullReferenceException. Calling Destroy twice does nothing more
           // because of the null check.
           NetLog.Log("pNetPeer Destroy");

            if (m_InternalToServer != null)
            {
                m_InternalToServer.Destroy();
            }
            this.m_InternalToServer = null;
		}

		//client disconect to sever
		public void Disconnect( pNetAddress net_address )
		{

            // Disconnect only forwards to the TcpInterface, as do NotifyConnectionBroken and
            // NotifyChatBroken.
            m_InternalToServer.Disconnect(net_address);
		}

		//client disconect to all 
		public void DisconnectAll()
		{
            m_InternalToServer.DisconnectAll();
		}
	}
}
