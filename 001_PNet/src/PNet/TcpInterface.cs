/*
 * Manages outbound TCP connections for the networking layer. Each connection is opened on its own
 * background thread and gets its own queue of outgoing packets. A coroutine, TcpInterfaceLoops,
 * reads socket bytes, splits them into frames with a 12-byte header, decrypts secured bodies and
 * queues them, then sends whatever each connection has queued. Received packets wait in
 * m_IncomingPackets until FixedUpdate passes them to GlobalDef.pNetInstance.NotifyDataRecieved,
 * and Update reports connections marked Disposed as broken. Connections are found by pNetAddress,
 * whose Index is a slot in m_remoteConns, with an endpoint match as the fallback.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using UnityEngine;

namespace PNet
{
    /// <summary>
    /// Nothing in this class starts TcpInterfaceLoops; the owner runs it as a coroutine and calls
    /// FixedUpdate and Update each frame, so that received packets and broken connections get
    /// reported.
    /// </summary>
    public class TcpInterface
    {
        /// <summary>
        /// Set only by EasyDestroy. It ends the TcpInterfaceLoops while loop and makes FixedUpdate
        /// and Update return without touching the lists.
        /// </summary>
        private bool m_bDestroyed = false;

        /// <summary>
        /// Slot table of connections. A connection's position here is what pNetAddress.Index refers
        /// to, so Connect replaces entries in place instead of removing them.
        /// </summary>
        private List<RemoteConnect> m_remoteConns = new List<RemoteConnect>();
        /// <summary>
        /// Received packets, plus locally built notice packets, waiting for FixedUpdate. Entries at
        /// the front are delivered first, which is why some packets are inserted at index 0.
        /// </summary>
        private List<Packet> m_IncomingPackets = new List<Packet>();

        /// <summary>
        /// Guards m_remoteConns in Connect, DisConnect, ReConnect, Update and the loop. The loop
        /// and Update only try it with Lock(1) and skip their work for that round when it returns
        /// false.
        /// </summary>
        private pNetEmptyLock m_connsLock = new pNetEmptyLock();
        /// <summary>
        /// Guards m_IncomingPackets between the receive half of the loop, FramePostMessage,
        /// FixedUpdate and both teardown methods.
        /// </summary>
        private pNetWaitLock m_packetsLock = new pNetWaitLock();

        public TcpInterface()
        {
        }

        /// <summary>
        /// Full teardown. It returns the pooled streams of queued incoming packets, then destroys
        /// connections one by one from the end of the list and removes them. Afterwards both lists
        /// are null; EasyDestroy is the variant that also sets m_bDestroyed.
        /// </summary>
        public void Destroy()
        {
            // Taking the packets lock first keeps the loop and FixedUpdate from using the incoming
            // list while its streams go back to the pool.
            m_packetsLock.Lock();
            foreach(Packet pack in m_IncomingPackets)
            {
                // Streams come from pNetStreamPool. Clearing pack.Stream after release keeps the
                // packet from pointing at a stream the pool may hand out again.
                pNetStreamPool.Instance.ReleaseStream(pack.Stream);
                pack.Stream = null;
            }
            m_IncomingPackets = null;
            m_packetsLock.Unlock();

            // Removing from the tail each time leaves the earlier entries at their indexes while
            // each connection is destroyed.
            while(m_remoteConns.Count > 0)
            {
                RemoteConnect conn = m_remoteConns[m_remoteConns.Count-1];
                conn.Destroy();
                m_remoteConns.RemoveAt(m_remoteConns.Count-1);
            }
            m_remoteConns.Clear();
            m_remoteConns = null;
        }

        /// <summary>
        /// Soft teardown that only acts once; a second call returns at once. It frees queued
        /// incoming streams and calls EasyDestroy on each connection but keeps the connections in
        /// the list. It then sets m_bDestroyed, so TcpInterfaceLoops leaves its while loop at its
        /// next check and FixedUpdate and Update do nothing.
        /// </summary>
        public void EasyDestroy()
        {
            if (IsEasyDestroy)
            {
                return;
            }

            m_packetsLock.Lock();
            foreach (Packet pack in m_IncomingPackets)
            {
                pNetStreamPool.Instance.ReleaseStream(pack.Stream);
                pack.Stream = null;
            }
            m_IncomingPackets = null;
            m_packetsLock.Unlock();

            foreach (RemoteConnect conn in m_remoteConns)
            {
                conn.EasyDestroy();
            }

            IsEasyDestroy = true;
            m_bDestroyed = true;
        }

        /// <summary>
        /// Makes EasyDestroy act once, and makes Connect(pNetAddress) and ReConnect return early
        /// once teardown has begun.
        /// </summary>
        private bool IsEasyDestroy { get; set; }

        /// <summary>
        /// The fast path uses the slot index stored in the address. It trusts that slot only if the
        /// slot's endpoint still equals the address's endpoint, because a later Connect can reuse
        /// the slot. Otherwise it scans every connection and returns the first endpoint match. It
        /// logs a warning and returns null when the address is null or nothing matches. Example: an
        /// address with Index 2 whose slot now holds another endpoint falls through to the scan.
        /// </summary>
        RemoteConnect FindConnect(pNetAddress netAddress)
        {
            if(netAddress != null)
            { 
                if (netAddress.Index >= 0 && netAddress.Index < m_remoteConns.Count
                    && m_remoteConns[netAddress.Index].NetAddress.EndPoint.Equals(netAddress.EndPoint))
                {
                    return m_remoteConns[netAddress.Index];
                }
                else
                {
                    foreach (RemoteConnect conn in m_remoteConns)
                    {
                        if (conn.NetAddress.EndPoint.Equals(netAddress.EndPoint))
                        {
                            return conn;
                        }
                    }
                }
            }

            NetLog.LogWarning("TcpInterface::FindConnect() Can't Find remote connection.");
            return null;
        }

        /// <summary>
        /// Marks the connection as past login. From then on the send pass drains its whole queue
        /// instead of sending only login packets. An unknown address is ignored after FindConnect's
        /// warning.
        /// </summary>
        public void Logined(pNetAddress netAddress)
        {
            RemoteConnect conn = FindConnect(netAddress);
            if (conn != null)
            {
                conn.Logined = true;
            }
        }

        /// <summary>
        /// Registers a new connection under the caller's address object, writes the chosen slot
        /// into its Index, creates a socket and starts the connect thread. It returns an empty
        /// pNetAddress after EasyDestroy, null if setup throws, and otherwise the same object.
        /// Whether the connection succeeds is reported later through NotifyConnectionChanged, not
        /// by the return value.
        /// </summary>
        public pNetAddress Connect(pNetAddress address)
        {
            if (IsEasyDestroy)
            {
                return new pNetAddress();
            }
            // The caller's object is used directly, so its Index changes even when setup throws
            // later and null is returned.
            pNetAddress netAddress = address;
            m_connsLock.Lock();
            try
            {
                RemoteConnect conn = new RemoteConnect();
                // Scans every slot and keeps the last Disposed one. For example, with slots 1 and
                // 3 disposed, slot 3 is reused. A value of -1 means no slot is free, so the list
                // grows.
                int disposeConn = -1;
                for (int i = 0; i < m_remoteConns.Count; ++i)
                {
                    if (m_remoteConns[i].Disposed)
                    {
                        disposeConn = i;
                    }
                }

                if (disposeConn < 0)
                {
                    m_remoteConns.Add(conn);
                    // The new connection is last after Add, so its index is Count-1.
                    netAddress.Index = m_remoteConns.Count - 1;
                }
                else
                {
                    // The fresh RemoteConnect takes over the disposed slot. Stale addresses that
                    // still carry this index are caught by FindConnect's endpoint check.
                    conn.Destroyed = false;
                    conn.Avaible = false;
                    conn.PacketSeq = 0;
                    m_remoteConns[disposeConn] = conn;
                    netAddress.Index = disposeConn;
                }

                conn.NetAddress = netAddress;
                // StartConnect returns at once. The connection stays not Avaible until the thread
                // confirms it, so Send calls can queue packets but the loop does not send them
                // yet.
                conn.Sock = SocketLayer.Instance.CreateTcpSocket(false);
                StartConnect(conn);

            }
            catch (Exception e)
            {
                netAddress = null;
                NetLog.Log("  pNetAddress Connect Error :" + e.Message);
            }
            finally
            {
                m_connsLock.Unlock();
            }

            return netAddress;
        }

        /// <summary>
        /// Uses the same slot choice and start-up as the other overload, but builds its own
        /// pNetAddress from ip and port. It returns that address with Index set, or null when
        /// anything in the setup throws.
        /// </summary>
        public pNetAddress Connect(long ip, int port)
        {
            pNetAddress netAddress = null;
            m_connsLock.Lock();
            try
            {
                netAddress = new pNetAddress(ip, port);

                RemoteConnect conn = new RemoteConnect();
                int disposeConn = -1;
                for (int i = 0; i < m_remoteConns.Count; ++i)
                {
                    if (m_remoteConns[i].Disposed)
                    {
                        disposeConn = i;
                    }
                }

                if (disposeConn < 0)
                {
                    m_remoteConns.Add(conn);
                    netAddress.Index = m_remoteConns.Count - 1;
                }
                else
                {
                    conn.Destroyed = false;
                    conn.Avaible = false;
                    conn.PacketSeq = 0;
                    m_remoteConns[disposeConn] = conn;
                    netAddress.Index = disposeConn;
                }

                conn.NetAddress = netAddress;
                conn.Sock = SocketLayer.Instance.CreateTcpSocket(false);
                StartConnect(conn);

            }
            catch (Exception e)
            {
                netAddress = null;
                NetLog.Log("  pNetAddress Connect Error :" + e.Message);
            }
            finally
            {
                m_connsLock.Unlock();
            }
            return netAddress;
        }

        /// <summary>
        /// Marks a connection Disposed. Update then reports it as broken if it had connected, and
        /// the next Connect may reuse the slot. A non-negative Index must be below the list count;
        /// that path does not compare endpoints. When Index is negative, the scan marks every
        /// connection whose endpoint matches.
        /// </summary>
        public void DisConnect(pNetAddress netAddress)
        {
            NetLog.Log("[Harlow log]: TcpInterface DisConnect!");
            m_connsLock.Lock();
            RemoteConnect conn;

            if (netAddress.Index >= 0 && (m_remoteConns[netAddress.Index] != null))
            {
                NetLog.Log("[Harlow log]: netAddress.Index >= 0 && m_remoteConns[netAddress.Index] != null!");
                conn = m_remoteConns[netAddress.Index];
                conn.Disposed = true;
            }
            else
            {
                foreach (RemoteConnect c in m_remoteConns)
                {
                    if (c.NetAddress.EndPoint.Equals(netAddress.EndPoint))
                    {
                        NetLog.Log("[Harlow log]: c.NetAddress.EndPoint.Equals(netAddress.EndPoint)");
                        conn = c;
                        conn.Disposed = true;
                    }
                }
            }

            m_connsLock.Unlock();
        }

        /// <summary>
        /// Queues a locally built packet for delivery through FixedUpdate, as if it had been
        /// received. The append runs in a coroutine on the pNet instance, so the caller does not
        /// wait on m_packetsLock.
        /// </summary>
        public void PostMessage(pNetAddress endServer, Packet pack)
        {
            GlobalDef.pNetInstance.StartCoroutine(FramePostMessage(pack));
        }


        private System.Collections.IEnumerator FramePostMessage(Packet pack)
        {
            while(true)
            {
                // Tries the lock once per resume with Lock(1) and yields until it succeeds, so a
                // busy loop or FixedUpdate only delays the append.
                if (m_packetsLock.Lock(1))
                {
                    m_IncomingPackets.Add(pack);
                    m_packetsLock.Unlock();
                    yield break;
                }
                else
                {
                    yield return 1;
                }
            }
        }

        /// <summary>
        /// Gives an existing connection a new socket and restarts the connect thread, keeping the
        /// same slot, address and queued outgoing packets. PacketSeq goes back to 0. The Index
        /// precondition is the same as in DisConnect, and the scan fallback restarts every
        /// connection whose endpoint matches.
        /// </summary>
        public void ReConnect(pNetAddress netAddress)
        {
            if(IsEasyDestroy)
            {
                return;
            }
            NetLog.Log("[Harlow log]: TcpInterface ReConnect!");
            m_connsLock.Lock();
            RemoteConnect conn;

            if (netAddress.Index >= 0 && (m_remoteConns[netAddress.Index] != null))
            {
                NetLog.Log("[Harlow log]: netAddress.Index >= 0 && m_remoteConns[netAddress.Index] != null!");
                conn = m_remoteConns[netAddress.Index];
                // The old socket is closed before its replacement is created, so the previous
                // session ends first.
                if( conn.Sock != null)
                    conn.Sock.Close();
                conn.Sock = SocketLayer.Instance.CreateTcpSocket(false);
                conn.PacketSeq = 0;
                StartConnect(conn);
            }
            else
            {
                foreach (RemoteConnect c in m_remoteConns)
                {
                    if (c.NetAddress.EndPoint.Equals(netAddress.EndPoint))
                    {
                        conn = c;
                        if(conn.Sock!=null)
                            conn.Sock.Close();
                        conn.Sock = SocketLayer.Instance.CreateTcpSocket(false);
                        conn.PacketSeq = 0;
                        StartConnect(conn);
                    }
                }
            }
            
            m_connsLock.Unlock();
        }

        //connect need thread, other none blocking task use coroutine.
        private void StartConnect(RemoteConnect conn)
        {
            // Each attempt gets a new thread that runs ConnectThreadProc with the connection as
            // its argument. Nothing here waits for it; the thread ends once it has reported a
            // result.
            Thread thread = new Thread(ConnectThreadProc);
            thread.Start(conn);
        }

        /// <summary>
        /// Runs on a worker thread. It waits 500 ms, starts a connect through SocketLayer, and if
        /// that returns 0 polls every 10 ms until the socket reports an error or becomes writable.
        /// The poll loop has no limit of its own; only an error, writability or an exception ends
        /// it. On success it reports PNET_STATE_CONNECTED and sets Avaible, which admits the
        /// connection to the loop's passes. Every failure path reports PNET_STATE_CONNECTING with a
        /// failure result. NotifyConnectionChanged is called on this worker thread.
        /// </summary>
        static void ConnectThreadProc(object obj)
        {
            RemoteConnect conn = (RemoteConnect)obj;
            NetLog.Log("[Harlow log]: ConnectRoutine(RemoteConnect conn) ConnectThreadProc" + conn.NetAddress.EndPoint.Address.ToString());
            NetLog.Log("Web_Version");
            
            Thread.Sleep(500);

            NetLog.Log("Hello conn " + conn.NetAddress.EndPoint.Address + "[0] " + pNetTime.GetTimeMS());
            // A return of 0 is taken to mean the connect was started. Any other value is reported
            // at once as PNET_E_CONNECTION_FAILED, without polling.
            if (SocketLayer.Instance.Connect(conn.Sock, conn.NetAddress.EndPoint) == 0)
            { 
                bool connectfailed = false;
                while (true)
                {
                    Thread.Sleep(10);
                    try
                    {
                        // Poll with a timeout of 0 does not block. SelectError reports a failed
                        // pending connect and SelectWrite a completed one.
                        if (conn.Sock.Poll(0, SelectMode.SelectError))
                        {
                            GlobalDef.pNetInstance.NotifyConnectionChanged(conn.NetAddress, pNetState.PNET_STATE_CONNECTING, pNetResult.PNET_E_GS_CONNECTTIMEOUT);
                            NetLog.Log("Hello conn  " + conn.NetAddress.EndPoint.Address + "[2] " + pNetTime.GetTimeMS());
                            connectfailed = true;
                            break;
                        }
                        else if (conn.Sock.Poll(0, SelectMode.SelectWrite))
                        {
                            break;
                        }
                    }
                    catch (SocketException e)
                    {
                        //get error code;
                        NetLog.Log(e.ErrorCode + " " + e.Message);

                        GlobalDef.pNetInstance.NotifyConnectionChanged(conn.NetAddress, pNetState.PNET_STATE_CONNECTING, pNetResult.PNET_E_GS_CONNECTTIMEOUT);
                        NetLog.Log("Hello conn  " + conn.NetAddress.EndPoint.Address + "[4] " + pNetTime.GetTimeMS());
                        connectfailed = true;
                        break;
                    }
                    catch (Exception se)
                    {
                        NetLog.Log(se.Message);
                        GlobalDef.pNetInstance.NotifyConnectionChanged(conn.NetAddress, pNetState.PNET_STATE_CONNECTING, pNetResult.PNET_E_GS_CONNECTTIMEOUT);
                        NetLog.Log("Hello conn  " + conn.NetAddress.EndPoint.Address + "[5] " + pNetTime.GetTimeMS());
                        connectfailed = true;
                        break;
                    }
                }

                if (!connectfailed)
                {
                    // Clearing Disposed and Destroyed lets a slot that was marked broken, for
                    // example one restarted by ReConnect, take part in the loop again. These flags
                    // are set after the notification call.
                    GlobalDef.pNetInstance.NotifyConnectionChanged(conn.NetAddress, pNetState.PNET_STATE_CONNECTED, pNetResult.PNET_S_OK);
                    conn.Avaible = true;
                    conn.Disposed = false;
                    conn.Destroyed = false;
                    NetLog.Log("Hello conn  " + conn.NetAddress.EndPoint.Address + "[1] " + pNetTime.GetTimeMS());                    
                }
            }
            else
            {
                NetLog.Log("Hello conn  " + conn.NetAddress.EndPoint.Address + "[3] " + pNetTime.GetTimeMS());
                GlobalDef.pNetInstance.NotifyConnectionChanged(conn.NetAddress, pNetState.PNET_STATE_CONNECTING, pNetResult.PNET_E_CONNECTION_FAILED);
            }
        }
        
        /// <summary>
        /// Coroutine form of ConnectThreadProc with the same steps and results. It waits with
        /// pDelaySeconds yields instead of Thread.Sleep, so its notifications come from the
        /// coroutine rather than a worker thread. StartConnect uses the thread form.
        /// </summary>
        private System.Collections.IEnumerator ConnectRoutine(RemoteConnect conn)
        {
            NetLog.Log("[Harlow log]: ConnectRoutine(RemoteConnect conn) ConnectRoutine" + conn.NetAddress.EndPoint.Address.ToString());
            NetLog.Log("Web_Version");
            yield return new pDelaySeconds(0.5f);

            if (SocketLayer.Instance.Connect(conn.Sock, conn.NetAddress.EndPoint) == 0)
            {
                bool connectfailed = false;

                while (true)
                {
                    yield return new pDelaySeconds(0.01f);
                    try
                    {
                        if (conn.Sock.Poll(0, SelectMode.SelectError))
                        {
                            NetLog.LogWarning("~~~~ pNet TcpInterface ConnectRoutine connect failed ~~~~ " + conn.NetAddress);
                            GlobalDef.pNetInstance.NotifyConnectionChanged(conn.NetAddress, pNetState.PNET_STATE_CONNECTING, pNetResult.PNET_E_GS_CONNECTTIMEOUT);
                            connectfailed = true;
                            break;
                        }
                        else if (conn.Sock.Poll(0, SelectMode.SelectWrite))
                        {
                            break;
                        }
                    }
                    catch (SocketException e)
                    {
                        //get error code;
                        NetLog.Log(e.ErrorCode + " " + e.Message);

                        GlobalDef.pNetInstance.NotifyConnectionChanged(conn.NetAddress, pNetState.PNET_STATE_CONNECTING, pNetResult.PNET_E_GS_CONNECTTIMEOUT);
                        NetLog.Log("Hello conn  " + conn.NetAddress.EndPoint.Address + "[4] " + pNetTime.GetTimeMS());
                        connectfailed = true;
                        break;
                    }
                    catch (Exception se)
                    {
                        NetLog.Log(se.Message);
                        GlobalDef.pNetInstance.NotifyConnectionChanged(conn.NetAddress, pNetState.PNET_STATE_CONNECTING, pNetResult.PNET_E_GS_CONNECTTIMEOUT);
                        NetLog.Log("Hello conn  " + conn.NetAddress.EndPoint.Address + "[5] " + pNetTime.GetTimeMS());
                        connectfailed = true;
                        break;
                    }
                }

                if (!connectfailed)
                {
                    GlobalDef.pNetInstance.NotifyConnectionChanged(conn.NetAddress, pNetState.PNET_STATE_CONNECTED, pNetResult.PNET_S_OK);
                    conn.Avaible = true;
                    conn.Disposed = false;
                    conn.Destroyed = false;
                    NetLog.Log("Hello conn  " + conn.NetAddress.EndPoint.Address + "[1] " + pNetTime.GetTimeMS());
                }
            }
            else
            {
                NetLog.LogWarning("~~~~ pNet TcpInterface ConnectRoutine Connect " + conn.NetAddress + " failed ");
                GlobalDef.pNetInstance.NotifyConnectionChanged(conn.NetAddress, pNetState.PNET_STATE_CONNECTING, pNetResult.PNET_E_CONNECTION_FAILED);
            }
        }

        /// <summary>
        /// Builds a secured packet. The 12-byte header holds the flag, the length of the encrypted
        /// body, a sequence placeholder and the 2-byte message id in clear; the body is the RSA
        /// encryption of data bytes 2 to length. The flag is the broadcast value ORed with the
        /// security and RSA bits. Sequence stamping and header encryption happen later in SendSeq.
        /// Example: for length 40, 38 bytes are encrypted and pack.Length is 12 plus the cipher
        /// length.
        /// </summary>
        public void SendRSA(byte[] data, int length, pNetAddress netAddress, BroadcastType broadcast)
        {
            // The packet is dropped without notice when there are no connections, or when the
            // address matches none or only a Disposed one.
            if (m_remoteConns.Count == 0)
            {
                return;
            }

            RemoteConnect conn = FindConnect(netAddress);
            if ((conn == null) || conn.Disposed)
            {
                return;
            }

            // The connection's lock keeps this enqueue from interleaving with the loop's send
            // pass, which takes the same lock with Lock(1).
            conn.Lock();

            Packet pack = new Packet(pNetStreamPool.Instance.AllocateStream(),(uint)(length + 10));
            int encryptInDataLen = length - 2;
            short flag = (short)broadcast;
            byte[] encryptOutData = SecurityLayer.Instance.RSAEncrypt(data, 2, encryptInDataLen);

            pack.NetAddress = netAddress;
            pack.PacketFlag = (ushort)((ushort)broadcast | Packet.SCURITY_PACKET | Packet.SCURITY_RSA);

            pack.Stream.Reset();
            pack.Stream.Write(BitConverter.GetBytes(pack.PacketFlag), 0, 2);
            pack.Stream.Write(BitConverter.GetBytes(encryptOutData.Length), 0, 4);
            pack.Stream.Write(BitConverter.GetBytes(pack.PacketSeq), 0, 4);
            pack.Stream.Write(data, 0, 2);
            if (encryptInDataLen > 0)
            {
                pack.Stream.Write(encryptOutData, 0, encryptOutData.Length);
            }
            pack.Length = (uint)(12 + encryptOutData.Length);
            pack.ID = BitConverter.ToUInt16(data, 0);

            // ProcessLoginPacket decides whether this packet goes ahead of the packets already
            // queued.
            ProcessLoginPacket(conn, pack);

            conn.Unlock();
        }

        /// <summary>
        /// Same layout as SendRSA, but the body is DES-encrypted with GlobalDef.SecurityKey, the
        /// key the receive pass also uses for DES bodies. The pooled stream's capacity is raised to
        /// Length+1024 first if it is smaller than the packet.
        /// </summary>
        public void SendDES(byte[] data, int length, pNetAddress netAddress, BroadcastType broadcast)
        {
            if (m_remoteConns.Count == 0)
            {
                return;
            }

            RemoteConnect conn = FindConnect(netAddress);
            if ((conn == null) || conn.Disposed)
            {
                return;
            }

            conn.Lock();
            Packet pack = new Packet(pNetStreamPool.Instance.AllocateStream(),(uint)(length + 10));
            int encryptInDataLen = length - 2;
            short flag = (short)broadcast;
            byte[] encryptOutData = SecurityLayer.Instance.DESEncrypt(data, 2, encryptInDataLen, GlobalDef.SecurityKey);

            pack.Length = (uint)(12 + encryptOutData.Length);
            pack.ID = BitConverter.ToUInt16(data, 0);
            if (pack.Stream.Capacity < pack.Length)
            {
                pack.Stream.Capacity = (int)pack.Length + 1024;
            }
            pack.NetAddress = netAddress;
            pack.PacketFlag = (ushort)((ushort)broadcast | Packet.SCURITY_PACKET | Packet.SCURITY_DES);
            pack.Stream.Reset();
            pack.Stream.Write(BitConverter.GetBytes(pack.PacketFlag), 0, 2);
            pack.Stream.Write(BitConverter.GetBytes(encryptOutData.Length), 0, 4);
            pack.Stream.Write(BitConverter.GetBytes(pack.PacketSeq), 0, 4);
            pack.Stream.Write(data, 0, 2);
            if (encryptInDataLen > 0)
            {
                pack.Stream.Write(encryptOutData, 0, encryptOutData.Length);
            }

            ProcessLoginPacket(conn, pack);

            conn.Unlock();
        }

        /// <summary>
        /// Builds a packet without a sequence field: a 2-byte flag with bit 16384 set, a 4-byte
        /// size, then the whole of data. IsLogPack makes SendSeq send it without stamping a
        /// sequence or encrypting a header. Because bLogin is always true, the size field gets 16
        /// added. Example: length 20 gives pack.Length 26 and a size field of 34.
        /// </summary>
        public void SendLog(byte[] data, int length, pNetAddress netAddress, BroadcastType broadcast)
        {
            if (m_remoteConns.Count == 0)
            {
                return;
            }

            RemoteConnect conn = FindConnect(netAddress);
            if ((conn == null) || conn.Disposed)
            {
                return;
            }

            conn.Lock();
            bool bLogin = true;
            Packet pack = new Packet(pNetStreamPool.Instance.AllocateStream(), (uint)(length + 6));
            int size = length - 2;
            short flag = (short)broadcast;
            if (bLogin)
            {
                flag = (short)(flag | 16384);
            }

            pack.Length = (uint)(8 + size);
            if (bLogin)
            {
                size += 16;
            }
            if (pack.Stream.Capacity < pack.Length)
            {
                pack.Stream.Capacity = (int)pack.Length + 1024;
            }
            pack.NetAddress = netAddress;
            pack.Broadcast = broadcast;

            pack.Stream.Reset();
            pack.Stream.Write(BitConverter.GetBytes(flag), 0, 2);
            pack.Stream.Write(BitConverter.GetBytes(size), 0, 4);
            pack.Stream.Write(data, 0, length);
            pack.ID = BitConverter.ToUInt16(data, 0);
            pack.IsLogPack = true;

            ProcessLoginPacket(conn, pack);

            conn.Unlock();
        }

        /// <summary>
        /// Plain packet: a 2-byte flag (the broadcast value), a 4-byte body size of length-2, a
        /// 4-byte sequence placeholder, then data including its leading 2-byte id. The id therefore
        /// lands at header offset 10, and pack.Length is length+10. Example: length 30 writes size
        /// 28 and sets pack.Length to 40. SendSeq overwrites the placeholder and encrypts the
        /// header at send time.
        /// </summary>
        public void Send(byte[] data, int length, pNetAddress netAddress, BroadcastType broadcast)
        {
            if (m_remoteConns.Count == 0)
            {
                return;
            }

            RemoteConnect conn = FindConnect(netAddress);
            if ((conn == null) || conn.Disposed)
            {
                return;
            }

            NetLog.Log("Hello id Send");
            conn.Lock();

            Packet pack = new Packet(pNetStreamPool.Instance.AllocateStream(), (uint)(length + 10));
            int size = length - 2;
            short flag = (short)broadcast;

            pack.Length = (uint)(12 + size);
            if (pack.Stream.Capacity < pack.Length)
            {
                pack.Stream.Capacity = (int)pack.Length + 1024;
            }
            pack.NetAddress = netAddress;
            pack.Broadcast = broadcast;

            pack.Stream.Reset();
            pack.Stream.Write(BitConverter.GetBytes(flag), 0, 2);
            pack.Stream.Write(BitConverter.GetBytes(size), 0, 4);
            pack.Stream.Write(BitConverter.GetBytes(pack.PacketSeq), 0, 4);
            pack.Stream.Write(data, 0, length);
            pack.ID = BitConverter.ToUInt16(data, 0);
            NetLog.Log("Hello id " + pack.ID);

            ProcessLoginPacket(conn, pack);

            conn.Unlock();
            NetLog.Log("Send Data " + BitConverter.ToUInt16(data, 0) + " End");
        }

        public void Send(byte[] data, int length, IPNetPlayer destPlayer)
        {

        }

        /// <summary>
        /// Before Logined is set, the send pass sends only when the head of the queue is a login
        /// packet, so login packets must be placed first. Rebuilding the queue through ToArray,
        /// Clear and Enqueue keeps the older packets in their order. Example: a queue of A and B
        /// plus login packet L becomes L, A, B.
        /// </summary>
        void ProcessLoginPacket(RemoteConnect conn, Packet pack)
        {
            //如果是登录包，则放到队列前端
            if (IsLoginPacket(pack))
            {
                //把队列数据存储下来
                Packet[] packets = conn.OutgoingPackets.ToArray();
                //清空
                conn.OutgoingPackets.Clear();
                //登录包放前面
                conn.OutgoingPackets.Enqueue(pack);
                //另存的队列数据 放到后面
                for (int i = 0; i < packets.Length; i++)
                {
                    Packet oldPack = packets[i];
                    conn.OutgoingPackets.Enqueue(oldPack);
                }
            }
            else
            {
                conn.OutgoingPackets.Enqueue(pack);
            }
        }

        /// <summary>
        /// Seven message ids count as login traffic. These are the only packets sent before
        /// Logined, and they move ahead of queued packets.
        /// </summary>
        bool IsLoginPacket(Packet pack)
        {
            if (pack.ID == (int)PNetMessageIds.REQ_PKID
                || pack.ID == (int)PNetMessageIds.REQ_PKID_2
                || pack.ID == (int)PNetMessageIds.AIROBOT_GETCODE
                || pack.ID == (int)PNetMessageIds.INQUIRY_PACKAGE_SIZE
                || pack.ID == (int)PNetMessageIds.REQ_LOGIN
                || pack.ID == (int)PNetMessageIds.REQ_ANONYMOUSLY_LOGIN_MF
                || pack.ID == (int)PNetMessageIds.REQ_RESTORE_SESSION_MF)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called by the loop at send time. For non-log packets it takes a new sequence from
        /// Packet.GetPacketSeq, writes it at offset 6 (after the flag and size), then encrypts the
        /// first 12 bytes in place. It returns SocketLayer.Send's result, which the loop treats as
        /// broken when it is 0 or less. Because encryption is in place, the loop decrypts the
        /// header back when a send fails.
        /// </summary>
        public int SendSeq(RemoteConnect conn, Packet pack)
        {
            if (!pack.IsLogPack)
            {
                pack.PacketSeq = Packet.GetPacketSeq();
                Array.Copy(BitConverter.GetBytes(pack.PacketSeq), 0, pack.Stream.GetBuffer(), 6, 4);
                SecurityLayer.Instance.HeaderEncrypt(pack.Stream.GetBuffer(), 12);
            }
            return SocketLayer.Instance.Send(conn.Sock, pack.Stream.GetBuffer(), (int)pack.Length);
        }
        
        /// <summary>
        /// The I/O coroutine. Each round that gets m_connsLock runs a receive pass, if
        /// m_packetsLock is also free, then a send pass, and then waits about 5 ms. Partial frames
        /// are carried between rounds in each connection's ConnBuffer, so a frame split across TCP
        /// reads is rebuilt before it is queued.
        /// </summary>
        public System.Collections.IEnumerator TcpInterfaceLoops()
        {
            yield return 0;

            // tcp_pack_header holds a copy of one header so it can be decrypted without changing
            // the buffered bytes. sendBuffer is used by the receive pass as read scratch and as
            // the area for carried-over bytes, and it is replaced with a larger array when
            // leftover bytes exceed it.
            byte[] tcp_pack_header = new byte[16];
            byte[] sendBuffer = new byte[8192];
            // Zero until an ACK_ONLINETIME_TEST packet arrives. The log lines print milliseconds
            // relative to it.
            UInt32 gameStartTime = 0;

            while (!m_bDestroyed)
            {
                if (!m_connsLock.Lock(1))
                {
                }
                else
                {
                    //RECV
                    if (m_packetsLock.Lock(1))
                    {
                        foreach (RemoteConnect conn in m_remoteConns)
                        {
                            // Skips connections that are not connected yet, are Disposed, or have
                            // no bytes waiting in the socket.
                            if (!conn.Avaible || conn.Sock.Available == 0 || conn.Disposed)
                            {
                                continue;
                            }

                            int recvBytes = 0;

                            int canRecvedBytes = conn.Sock.Available;
                            if (canRecvedBytes > 0)
                            {
                                // At most 8192 bytes per connection per round, the initial size of
                                // sendBuffer. Further bytes are read in later rounds.
                                canRecvedBytes = Math.Min(canRecvedBytes, 8192);
                                // ConnBuffer holds bytes carried over from earlier rounds, meaning
                                // a partial frame; its Length is their count.
                                int preRecvedBytes = (int)conn.ConnBuffer.Length;

                                if (conn.ConnBuffer.Capacity < canRecvedBytes + preRecvedBytes)
                                {
                                    // Rounds capacity up past the next multiple of 1024. For
                                    // example, a need of 5000 gives 5120, and an exact 5120 still
                                    // adds a full 1024 to give 6144.
                                    conn.ConnBuffer.Capacity = canRecvedBytes + preRecvedBytes + (1024 - ((canRecvedBytes + preRecvedBytes) % 1024));
                                }

                                recvBytes = conn.Recv(sendBuffer, canRecvedBytes);
                                // A short read is treated as a broken connection. The break also
                                // ends the receive pass for the remaining connections this round.
                                if (recvBytes != canRecvedBytes)
                                {
                                    conn.Disposed = true;
                                    NetLog.LogWarning("Connection is broken in recv loops");
                                    break;
                                }

                                NetLog.Log("Hello MS[" + ((UInt32)(pNetTime.GetTimeMS()) - gameStartTime) + "] Recv Package " + conn.NetAddress.EndPoint.Port + " recvData: " + recvBytes + " preRecved: " + preRecvedBytes);
                                // New bytes are appended after the carried-over bytes in
                                // ConnBuffer's backing array. recvBytes then counts the whole
                                // unprocessed span.
                                Array.Copy(sendBuffer, 0, conn.ConnBuffer.GetBuffer(), preRecvedBytes, recvBytes);
                                recvBytes = preRecvedBytes + recvBytes;

                                int precessOff = 0;
                                bool bResetPrerecved = false;
                                // Parses frames while a full 12-byte header remains. precessOff is
                                // the read position within ConnBuffer.
                                while (precessOff + 12 <= recvBytes)
                                {
                                    Array.Copy(conn.ConnBuffer.GetBuffer(), precessOff, tcp_pack_header, 0, 12);
                                    precessOff += 12;

                                    // Headers arrive encrypted, since SendSeq encrypts the first
                                    // 12 bytes, so the copy is decrypted before its fields are
                                    // read: flag at 0, body length at 2, sequence at 6, id at 10.
                                    SecurityLayer.Instance.HeaderDecrypt(tcp_pack_header, 12);
                                    Packet pack = new Packet(pNetStreamPool.Instance.AllocateStream(), (uint)pNetDefine.DEFAULT_MTU_SIZE);
                                    pack.PacketFlag = BitConverter.ToUInt16(tcp_pack_header, 0);
                                    pack.Length = BitConverter.ToUInt32(tcp_pack_header, 2);
                                    pack.PacketSeq = BitConverter.ToUInt32(tcp_pack_header, 6);
                                    pack.ID = BitConverter.ToUInt16(tcp_pack_header, 10);
                                    pack.NetAddress = conn.NetAddress;

                                    // A body over 8192 bytes is discarded. The bytes not yet
                                    // received are read in chunks of up to sendBuffer's size and
                                    // thrown away, ConnBuffer is cleared, and parsing stops.
                                    // Frames parsed earlier stay queued, but any buffered bytes
                                    // after this header are dropped. Example: Length 10000 with
                                    // 3000 bytes buffered leads to 7000 more bytes read and
                                    // dropped.
                                    if (pack.Length > 8192)
                                    {
                                        int length_received = recvBytes - precessOff;
                                        int length_not_received = (int)pack.Length - length_received;
                                        NetLog.LogError("recyBytes " + recvBytes + ", length_received " + length_received + ", length_not_received " + length_not_received);
                                        while (length_not_received > 0)
                                        {
                                            int received_size = 0;
                                            if (length_not_received > sendBuffer.Length)
                                            {
                                                received_size = conn.Recv(sendBuffer, sendBuffer.Length);
                                            }
                                            else
                                            {
                                                received_size = conn.Recv(sendBuffer, length_not_received);
                                            }
                                            // A read of 0 or less marks the connection Disposed.
                                            // The check after the parse loop then ends the receive
                                            // pass.
                                            if (received_size <= 0)
                                            {
                                                conn.Disposed = true;
                                                break;
                                            }
                                            length_not_received -= received_size;
                                        }
                                        conn.ConnBuffer.Reset();

                                        bResetPrerecved = true;

                                        NetLog.LogError("receive invalid package, buff overflow, pack length " + pack.Length + ", pack id "
                                                  + pack.ID + ", connect at " + conn.NetAddress.EndPoint.ToString()
                                                  + " preLength: " + conn.ConnBuffer.Length);
                                        break;
                                    }

                                    // The whole body is present. The packet stream gets the
                                    // decrypted header followed by the body, so listeners see the
                                    // header in clear.
                                    if (precessOff + pack.Length <= recvBytes)
                                    {
                                        // Same rounding as for ConnBuffer. For example, Length
                                        // 1000 needs 1012 bytes, which gives a capacity of 1024.
                                        if (pack.Stream.Capacity <= (12 + pack.Length))
                                        {
                                            pack.Stream.Capacity = 12 + (int)pack.Length
                                                + (1024 - ((12 + (int)pack.Length) % 1024));
                                        }

                                        pack.Stream.Reset();
                                        pack.Stream.Write(tcp_pack_header, 0, 12);

                                        if (pack.Length > 0)
                                        {
                                            pack.Stream.Write(conn.ConnBuffer.GetBuffer(), precessOff, (int)pack.Length);
                                            precessOff += (int)pack.Length;
                                        }

                                        NetLog.Log("Hello MS[" + ((UInt32)(pNetTime.GetTimeMS()) - gameStartTime) + "] Recv Package packID: " + pack.ID + " packLength: " + ((int)pack.Length + 12) + " seq: " + pack.PacketSeq);
                                        // Secured bodies are decrypted and the plain text
                                        // overwrites the bytes from offset 12. pack.Length still
                                        // holds the cipher length.
                                        if (pack.IsSecurityPacket)
                                        {
                                            byte[] mText = null;
                                            if (pack.IsRSA)
                                            {
                                                mText = SecurityLayer.Instance.RSADecrypt(pack.Stream.GetBuffer(), 12, (int)pack.Length);
                                                pack.Stream.Seek(12, System.IO.SeekOrigin.Begin);
                                                pack.Stream.Write(mText, 0, mText.Length);
                                            }
                                            else if (pack.IsDES)
                                            {
                                                mText = SecurityLayer.Instance.DESDecrypt(pack.Stream.GetBuffer(), 12, (int)pack.Length, GlobalDef.SecurityKey);
                                                pack.Stream.Seek(12, System.IO.SeekOrigin.Begin);
                                                pack.Stream.Write(mText, 0, mText.Length);
                                            }
                                        }

                                        if (pack.ID == (int)PNetMessageIds.ACK_ONLINETIME_TEST)
                                        {
                                            // Sets the zero point for the timing logs.
                                            gameStartTime = (UInt32)(pNetTime.GetTimeMS());
                                        }

                                        // Packets with id 20018 go ahead of everything already
                                        // waiting, so FixedUpdate delivers them first.
                                        if (pack.ID == 20018)
                                        {
                                            m_IncomingPackets.Insert(0, pack);
                                        }
                                        else
                                        {
                                            m_IncomingPackets.Add(pack);
                                        }
                                    }
                                    else
                                    {
                                        // The body is incomplete. The code steps back to the
                                        // header start, returns the unused stream to the pool, and
                                        // moves the tail (header plus partial body) to the front
                                        // of ConnBuffer so the next round appends to it. Example:
                                        // with recvBytes 500 and a frame starting at 480, 20 bytes
                                        // are kept. sendBuffer grows to a 1024 multiple if the
                                        // tail is larger than it.
                                        precessOff -= 12;
                                        pNetStreamPool.Instance.ReleaseStream(pack.Stream);
                                        if (recvBytes - precessOff > sendBuffer.Length)
                                        {
                                            int t_len = recvBytes - precessOff;
                                            sendBuffer = new byte[t_len + (1024 - (t_len % 1024))];
                                        }
                                        Array.Copy(conn.ConnBuffer.GetBuffer(), precessOff, sendBuffer, 0, recvBytes - precessOff);
                                        conn.ConnBuffer.Reset();
                                        conn.ConnBuffer.Write(sendBuffer, 0, recvBytes - precessOff);
                                        bResetPrerecved = true;
                                        break;
                                    }
                                }

                                // A broken connection ends the whole receive pass, so connections
                                // after it in the list are read next round.
                                if (conn.Disposed)
                                {
                                    break;
                                }

                                // Fewer than 12 bytes remained, too few for a header, and the tail
                                // was not already moved. They are carried to the front of
                                // ConnBuffer the same way. Example: with recvBytes 40 and one
                                // 32-byte frame consumed, 8 bytes are carried.
                                if (!bResetPrerecved && (recvBytes > precessOff))
                                {
                                    if (recvBytes - precessOff > sendBuffer.Length)
                                    {
                                        int t_len = recvBytes - precessOff;
                                        sendBuffer = new byte[t_len + (1024 - (t_len % 1024))];
                                    }
                                    Array.Copy(conn.ConnBuffer.GetBuffer(), precessOff, sendBuffer, 0, recvBytes - precessOff);
                                    conn.ConnBuffer.Reset();
                                    conn.ConnBuffer.Write(sendBuffer, 0, recvBytes - precessOff);
                                }

                                // Every byte was consumed, so ConnBuffer is cleared and the next
                                // round starts writing at offset 0.
                                if (precessOff == recvBytes)
                                {
                                    conn.ConnBuffer.Reset();
                                }
                            }
                        }

                        m_packetsLock.Unlock();
                    }


                    //SEND
                    foreach (RemoteConnect conn in m_remoteConns)
                    {
                        // Skips connections that are not connected or are Disposed. The send pass
                        // runs even when the receive pass was skipped because m_packetsLock was
                        // busy.
                        if (!conn.Avaible || conn.Disposed)
                        {
                            continue;
                        }

                        int sendBytes = 0;

                        // If a sender holds this connection's lock, the connection waits for a
                        // later round and the others are not held up.
                        if (!conn.Lock(1))
                        {
                            continue;
                        }
                        // The socket is made blocking for these sends, and its previous mode is
                        // restored afterward, on the failure path as well.
                        bool bBlocking = conn.Sock.Blocking;
                        conn.Sock.Blocking = true;

                        // Before login, at most one packet per round is sent, and only when the
                        // head of the queue is a login packet. Other packets wait behind it until
                        // Logined is called.
                        if (!conn.Logined)
                        {
                            if (conn.OutgoingPackets.Count > 0)
                            {
                                Packet loginPack = conn.OutgoingPackets.Peek();

                                if (IsLoginPacket(loginPack))
                                {
                                    loginPack = conn.OutgoingPackets.Dequeue();

                                    // The login packet was already dequeued, so on failure it is
                                    // dropped and its stream freed. The break also ends the send
                                    // pass for the remaining connections this round.
                                    if (SendSeq(conn, loginPack) <= 0)
                                    {
                                        NetLog.Log("[Harlow log]: Connection is broken in SendLoops 002");
                                        pNetStreamPool.Instance.ReleaseStream(loginPack.Stream);
                                        loginPack.Stream = null;

                                        conn.Disposed = true;
                                        sendBytes = 0;
                                        conn.Sock.Blocking = bBlocking;
                                        conn.Unlock();
                                        break;
                                    }

                                    NetLog.Log("Hello MS[" + (UInt32)(pNetTime.GetTimeMS()) + "]Send Packet " + loginPack.ID +
                                        " seq " + loginPack.PacketSeq + " Len " + loginPack.Length);
                                    pNetStreamPool.Instance.ReleaseStream(loginPack.Stream);
                                    loginPack.Stream = null;
                                }
                            }
                        }
                        else
                        {
                            // After login the queue drains in order. A packet is dequeued only
                            // after a successful send, so a failed one stays at the head with its
                            // header decrypted back. There SendSeq can stamp and encrypt it again
                            // once ConnectThreadProc clears Disposed after a ReConnect.
                            while (conn.OutgoingPackets.Count > 0)
                            {
                                Packet pack = conn.OutgoingPackets.Peek();
                                if (SendSeq(conn, pack) <= 0)
                                {
                                    NetLog.Log("IP " + conn.NetAddress.EndPoint.ToString());
                                    NetLog.Log("[Harlow log]: Connection is broken in SendLoops 001");
                                    if (!pack.IsLogPack)
                                    {
                                        SecurityLayer.Instance.HeaderDecrypt(pack.Stream.GetBuffer(), 12);
                                    }
                                    conn.Disposed = true;
                                    break;
                                }

                                conn.OutgoingPackets.Dequeue();
                                // About 8 KB per connection per round: the loop stops once the
                                // running total passes 8192, and a packet that crosses the mark is
                                // still sent whole. Example: packets of 5000 and 4000 are both
                                // sent, giving 9000, and then the loop stops.
                                sendBytes += (int)pack.Length;
                                pNetStreamPool.Instance.ReleaseStream(pack.Stream);
                                pack.Stream = null;
                                NetLog.Log("time: " + DateTime.Now.ToString());
                                NetLog.Log("Hello MS[" + (UInt32)(pNetTime.GetTimeMS()) + "]Send Packet Port " + conn.NetAddress.EndPoint.Port + " ID "
                                    + pack.ID + " seq " + pack.PacketSeq + " Len " + pack.Length);
                                if (sendBytes > 8192)
                                {
                                    break;
                                }
                            }
                        }

                        conn.Sock.Blocking = bBlocking;
                        conn.Unlock();
                    }

                    m_connsLock.Unlock();

                    yield return new pDelaySeconds(0.005f);
                }
            }
        }

        /// <summary>
        /// Builds a local pNetMsgConnectionBroken packet in the same layout as Send (flag 0, body
        /// size, sequence, message bytes). It appends the packet to m_IncomingPackets so listeners
        /// get it through FixedUpdate. The header is encrypted the way SendSeq encrypts an outgoing
        /// one.
        /// </summary>
        public void NotifyConnectionBroken()
        {
            pNetMsgConnectionBroken ack = new pNetMsgConnectionBroken();
            ack.result = 0;

            Packet packet = new Packet(pNetStreamPool.Instance.AllocateStream(), (uint)(ack.Length() + 10));

            int size = ack.Length() - 2;

            packet.Length = (uint)(12 + size);
            if (packet.Stream.Capacity < packet.Length)
            {
                packet.Stream.Capacity = (int)packet.Length + 1024;
            }
            packet.Broadcast = BroadcastType.BROADCAST_NO;

            packet.Stream.Reset();
            // BitConverter.GetBytes(0) gives the 4 bytes of an int. Only the first 2 are written,
            // which makes a zero flag.
            packet.Stream.Write(BitConverter.GetBytes(0), 0, 2);
            packet.Stream.Write(BitConverter.GetBytes(size), 0, 4);
            packet.Stream.Write(BitConverter.GetBytes(packet.PacketSeq), 0, 4);
            packet.Stream.Write(ack.ToBytes(), 0, ack.Length());
            packet.ID = BitConverter.ToUInt16(ack.ToBytes(), 0);
            
            SecurityLayer.Instance.HeaderEncrypt(packet.Stream.GetBuffer(), 12);
            
            m_IncomingPackets.Add(packet);
        }

        /// <summary>
        /// Same construction for pNetMsgChatBroken. Update calls it while holding m_connsLock when
        /// the pNet instance reports a chat message timeout.
        /// </summary>
        public void NotifyChatBroken()
        {
            pNetMsgChatBroken ack = new pNetMsgChatBroken();
            ack.result = 0;

            Packet packet = new Packet(pNetStreamPool.Instance.AllocateStream(), (uint)(ack.Length() + 10));
            int size = ack.Length() - 2;
            short flag = 0;

            packet.Length = (uint)(12 + size);
            if (packet.Stream.Capacity < packet.Length)
            {
                packet.Stream.Capacity = (int)packet.Length + 1024;
            }
            packet.Broadcast = BroadcastType.BROADCAST_NO;

            packet.Stream.Reset();
            packet.Stream.Write(BitConverter.GetBytes(0), 0, 2);
            packet.Stream.Write(BitConverter.GetBytes(size), 0, 4);
            packet.Stream.Write(BitConverter.GetBytes(packet.PacketSeq), 0, 4);
            packet.Stream.Write(ack.ToBytes(), 0, ack.Length());
            packet.ID = BitConverter.ToUInt16(ack.ToBytes(), 0);
            SecurityLayer.Instance.HeaderEncrypt(packet.Stream.GetBuffer(), 12);
            m_IncomingPackets.Add(packet);
        }

        /// <summary>
        /// Delivers the queued incoming packets under m_packetsLock until the list is empty or
        /// m_bDestroyed is set. Each packet's stream goes back to the pool after its callback, so a
        /// listener must copy anything it keeps. A listener's exception is logged and sent through
        /// SendLogExceptionMsg, and delivery continues with the next packet.
        /// </summary>
        public void FixedUpdate()
        {
            // m_bDestroyed is tested before Count, so the list, which teardown sets to null, is
            // not read after EasyDestroy.
            if (m_bDestroyed || m_IncomingPackets.Count == 0)
            {
                return;
            }

            int nTimes = 0;
            m_packetsLock.Lock();
            while (m_IncomingPackets.Count > 0 && !m_bDestroyed)
            {
                // Taking index 0 keeps arrival order and delivers first the packets the loop
                // inserted at the front.
                Packet pack = m_IncomingPackets[0];
                m_IncomingPackets.RemoveAt(0);
                try {
	                GlobalDef.pNetInstance.NotifyDataRecieved(pack);
                }
                catch (Exception ex) {
	                GlobalDef.pNetInstance.SendLogExceptionMsg(ex.StackTrace);
	                NetLog.LogError("NotifyDataRecieved " + ex.Message + " msgId: "+ pack.ID + " callback:" + ex.StackTrace);
                }
                // The stream goes back to the pool even when the listener threw.
                pNetStreamPool.Instance.ReleaseStream(pack.Stream);
                pack.Stream = null;
                nTimes++;
            }
            m_packetsLock.Unlock();
        }

        /// <summary>
        /// Per-frame check that is skipped when m_connsLock is busy. A connection that is Disposed,
        /// not Destroyed and had connected is reported as PNET_E_CONNECTION_BROKEN with the pNet
        /// instance's current state, then EasyDestroy is called on it. Connections that never
        /// became Avaible are not reported here; the connect thread reports their failure.
        /// </summary>
        public void Update()
        {
            if (!m_bDestroyed)
            {
                if (m_connsLock.Lock(1))
                {
                    foreach (RemoteConnect conn in m_remoteConns)
                    {
                        if (conn.Disposed && !conn.Destroyed && conn.Avaible)
                        {
                            GlobalDef.pNetInstance.NotifyConnectionChanged(conn.NetAddress, GlobalDef.pNetInstance.GetState(), pNetResult.PNET_E_CONNECTION_BROKEN);
                            conn.EasyDestroy();
                        }
                    }

                    // The chat timeout is checked only in rounds where the lock was taken.
                    if (GlobalDef.pNetInstance.CheckChatMessageTimeOut())
                    {
                        NetLog.LogWarning("pNet TcpInterface update chat message time out");
                        NotifyChatBroken();
                    }

                    m_connsLock.Unlock();
                }
            }
        }

        /// <summary>
        /// Like DisConnect's index path, this marks the slot Disposed for Update to report. A null
        /// address does nothing, and there is no endpoint fallback. A non-negative Index must be
        /// below the list count.
        /// </summary>
        public void Disconnect(pNetAddress netAddress)
        {
            if (netAddress != null)
            {
                NetLog.Log("pNet TcpInterface, disconnect to " + netAddress.EndPoint.Address + ":"
                    + netAddress.EndPoint.Port);
                if (netAddress.Index >= 0 && m_remoteConns[netAddress.Index] != null)
                {
                    RemoteConnect conn = m_remoteConns[netAddress.Index];
                    conn.Disposed = true;
                }
            }
        }

        /// <summary>
        /// Marks each registered connection Disposed through its own address. Reporting and cleanup
        /// follow in Update.
        /// </summary>
        public void DisconnectAll()
        {
            foreach (RemoteConnect conn in m_remoteConns)
            {
                if(conn != null && conn.NetAddress != null)
                {
                    Disconnect(conn.NetAddress);
                }
            }
        }
    }
}
