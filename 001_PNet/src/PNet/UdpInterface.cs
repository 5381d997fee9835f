/*
 * Binds one UDP socket and keeps a slot list of remote connections, each with its own queue of
 * outgoing packets. Send frames data and queues it on the target connection. A pump pass reads at
 * most one datagram into m_IncomingPackets and sends up to eight queued packets per connection.
 * The pump is either UpdInterfaceUpdate, called each frame, or the coroutine UdpInterfaceLoops.
 * FixedUpdate hands received packets to GlobalDef.pNetInstance and returns their streams to
 * pNetStreamPool. Update destroys connections flagged Disposed, and their slots stay in the list
 * so that Connect can reuse them.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;

namespace PNet
{
	public class UdpInterface
	{
		Socket m_LocalUdpSocket = null;
		// List of all remote endpoints that we are connected to
		List<RemoteConnect> m_remoteConns = new List<RemoteConnect>();
		Queue<Packet> m_IncomingPackets = new Queue<Packet>();

		/// <summary>
		/// Guards m_remoteConns during Connect, the pump passes and Update.
		/// </summary>
		pNetWaitLock m_connsLock = new pNetWaitLock();
		/// <summary>
		/// Held while FixedUpdate drains m_IncomingPackets.
		/// </summary>
		pNetWaitLock m_packetsLock = new pNetWaitLock();

		/// <summary>
		/// Filled by RecvFrom with the sender's address; replaced after each received packet so the
		/// packet keeps its own instance.
		/// </summary>
		pNetAddress m_RemoteNetAddress = new pNetAddress();

		byte[] m_UdpRecvData = new byte[2048];

		/// <summary>
		/// Tries port 9079, then 9080 and upward, until CreateUdpSocket returns a socket.
		/// </summary>
		public UdpInterface()
		{
			int retry = 0;
			while (m_LocalUdpSocket == null)
			{
				m_LocalUdpSocket = SocketLayer.Instance.CreateUdpSocket(0, (short)(9079 + retry), false);
				++retry;
			}
		}
		
		/// <summary>
		/// Returns the streams of packets still waiting in m_IncomingPackets to the pool, then
		/// drops both collections and closes the socket.
		/// </summary>
		public void Destroy()
		{
			NetLog.Log("UdpInterface Destroy");

			while (m_IncomingPackets.Count > 0)
			{
				Packet packet = m_IncomingPackets.Dequeue();
				pNetStreamPool.Instance.ReleaseStream(packet.Stream);
				packet.Stream = null;
			}
			m_IncomingPackets = null;
			m_remoteConns.Clear();
			m_remoteConns = null;

			if (m_LocalUdpSocket != null)
			{
				m_LocalUdpSocket.Close();
				m_LocalUdpSocket = null;
			}
		}
		
		/// <summary>
		/// For example, a 16-byte datagram whose length field is 8 passes (8 &lt;= 16 - 8), while a
		/// length field of 9 fails.
		/// </summary>
		private static bool IsCompleteDatagram(byte[] data, long received)
		{
			// header: broadcast (2), data length (4), packet id (2)
			if (received < 8 || received > data.Length)
			{
				return false;
			}
			uint length = BitConverter.ToUInt32(data, 2);
			return length <= received - 8;
		}

		private RemoteConnect FindConnect(pNetAddress netAddress)
		{
			// Looks up by the stored index first. The endpoint scan runs when the index is out of
			// range or its slot holds another endpoint.
			if (netAddress.Index >= 0 && netAddress.Index < m_remoteConns.Count
			    && m_remoteConns[netAddress.Index].NetAddress.EndPoint.Equals(netAddress.EndPoint))
			{
				return m_remoteConns[netAddress.Index];
			}
			
			foreach (RemoteConnect conn in m_remoteConns)
			{
				if (conn.NetAddress.EndPoint.Equals(netAddress.EndPoint))
				{
					return conn;
				}
			}
			
			// Callers treat null as "drop the operation", as Send does.
			Console.WriteLine("UdpInterface::FindConnect() Can't Find remote connection.");
			return null;
		}

		/// <summary>
		/// The new connection takes the last disposed slot found, or is appended if there is none.
		/// The slot number is stored in netAddress.Index so FindConnect can take its fast path. Any
		/// exception makes the method return null.
		/// </summary>
		public pNetAddress Connect(long ip, int port)
		{
			pNetAddress netAddress = null;

			try
			{
				netAddress = new pNetAddress(ip, port);
				RemoteConnect conn = new RemoteConnect();
				
				int disposedIndex = -1;
				m_connsLock.Lock();

				for (int i = 0; i < m_remoteConns.Count; i++)
				{
					if (m_remoteConns[i].Disposed)
						disposedIndex = i;
				}

				if (disposedIndex < 0)
				{
					m_remoteConns.Add(conn);
					netAddress.Index = m_remoteConns.Count - 1;
				}
				else
				{
					// Clears the lifecycle flags on the fresh object before it replaces the
					// disposed one in the list.
					conn.Destroyed = false;
					conn.Avaible = false;					
					
					m_remoteConns[disposedIndex] = conn;
					netAddress.Index = disposedIndex;
				}
				
				conn.NetAddress = netAddress;

				m_connsLock.Unlock();
			}
			catch
			{
				netAddress = null;
			}
			
			return netAddress;
		}
		
		/// <summary>
		/// Silently drops the data when there are no connections or the target is missing or
		/// disposed.
		/// </summary>
		public void Send(byte[] data, int length, pNetAddress netAddress, BroadcastType broadcast)
		{
			if (m_remoteConns.Count == 0)
			{
				return;
			}
			
			RemoteConnect conn = FindConnect(netAddress);
			if (conn == null || conn.Disposed)
			{
				return;
			}

			// Size is the 2-byte broadcast field plus the 4-byte length field plus the data. The
			// length field counts only the bytes after the 2-byte packet id at the start of data.
			// For example, length 10 gives a length field of 8 and a 16-byte datagram, which
			// IsCompleteDatagram on the receiver accepts.
			Packet packet = new Packet(pNetStreamPool.Instance.AllocateStream(), (uint)(length + 6));
			int dataLength = length - 2;
			short sendBroadcast = (short)broadcast;
			
			packet.NetAddress = netAddress;
			packet.Broadcast = broadcast;
			packet.Stream.Write(BitConverter.GetBytes(sendBroadcast), 0, 2);
			packet.Stream.Write(BitConverter.GetBytes(dataLength), 0, 4);
			packet.Stream.Write(data, 0, length);

			// data must hold at least two bytes; its first two are taken as the packet id.
			packet.ID = BitConverter.ToUInt16(data, 0);
			
			// Enqueued under the connection's lock because the pump dequeues from the same queue.
			conn.Lock();
			conn.OutgoingPackets.Enqueue(packet);
			conn.Unlock();
		}
		
		public void Send(byte[] data, int length, IPNetPlayer destPlayer)
		{
		}
		
		/// <summary>
		/// Does nothing until pNetInstance reports connected. If m_connsLock can't be taken by
		/// Lock(1), the whole pass is skipped and retried on the next call.
		/// </summary>
		public void UpdInterfaceUpdate()
		{
			byte[] tcp_pack_header = new byte[16];
			byte[] sendBuffer = new byte[8192];
			
			if (GlobalDef.pNetInstance.GetState() < pNetState.PNET_STATE_CONNECTED)
			{
				return;
			}

			if (!m_connsLock.Lock(1))
			{
					return;
			}

			// Only one datagram is read per pass; anything further waits for later passes.
			var recvBytes = SocketLayer.Instance.RecvFrom(m_LocalUdpSocket, m_UdpRecvData, 2048, m_RemoteNetAddress);
			if (recvBytes > 0 && IsCompleteDatagram(m_UdpRecvData, recvBytes))
			{
				Packet pack = new Packet(pNetStreamPool.Instance.AllocateStream(), (uint)pNetDefine.DEFAULT_MTU_SIZE);
				pack.Broadcast = (BroadcastType)BitConverter.ToUInt16(m_UdpRecvData, 0);
				pack.Length = BitConverter.ToUInt32(m_UdpRecvData, 2);
				pack.ID = BitConverter.ToUInt16(m_UdpRecvData, 6);
				// Handlers read the id at offset 10 and the body at 12, so a zero sequence goes in
				// after the broadcast and length fields.
				pack.Stream.Write(m_UdpRecvData, 0, 6);
				pack.Stream.Write(BitConverter.GetBytes(0), 0, 4);
				// Copies the 2-byte id plus pack.Length body bytes, giving the 12-byte header
				// layout described above.
				pack.Stream.Write(m_UdpRecvData, 6, 2 + (int)pack.Length);
				pack.NetAddress = m_RemoteNetAddress;
				m_RemoteNetAddress = new pNetAddress();
				
				m_IncomingPackets.Enqueue(pack);
			}
			
			foreach (RemoteConnect conn in m_remoteConns)
			{
				if (conn.Disposed)
				{
					continue;
				}

				int sendBytes = 0;

				// A connection whose lock is busy is skipped this pass, and its queue is kept for
				// the next one.
				if (!conn.Lock(1))
				{
					continue;
				}

				while (conn.OutgoingPackets.Count > 0)
				{
					Packet pack = conn.OutgoingPackets.Dequeue();
					NetLog.Log("Send upd packet " + pack.ID);
					if (pack.Length > 0)
					{
							// A failed send is only logged; the stream is returned to the pool
							// either way and the packet is not requeued.
							if (SocketLayer.Instance.SendTo(m_LocalUdpSocket, pack.Stream.GetBuffer(), (int)pack.Length, conn.NetAddress)
							    <= 0)
							{
								NetLog.Log("Connection is broken in SendLoops");
							}
						
							pNetStreamPool.Instance.ReleaseStream(pack.Stream);
						pack.Stream = null;
						sendBytes ++;
					}

					// At most eight sent packets per connection per pass, so one busy connection
					// can't hold m_connsLock for long.
					if (sendBytes >= 8)
					{
						break;
					}
				}
				
				conn.Unlock();
			}
			
			m_connsLock.Unlock();
		}

		/// <summary>
		/// Coroutine form of the same receive-and-send pass, without the connection-state check. It
		/// yields once before starting, yields 0 when m_connsLock is busy, and waits 0.01 seconds
		/// between passes.
		/// </summary>
		public IEnumerator UdpInterfaceLoops()
		{
			yield return 0;
			
			byte[] tcp_pack_header = new byte[16];
			byte[] sendBuffer = new byte[8192];
			
			while (true)
			{
				if (!m_connsLock.Lock(1))
				{
					yield return 0;
					continue;
				}
				
				var recvBytes = SocketLayer.Instance.RecvFrom(m_LocalUdpSocket, m_UdpRecvData, 2048, m_RemoteNetAddress);
				if (recvBytes > 0 && IsCompleteDatagram(m_UdpRecvData, recvBytes))
				{
					Packet pack = new Packet(pNetStreamPool.Instance.AllocateStream(), (uint)pNetDefine.DEFAULT_MTU_SIZE);
					pack.Broadcast = (BroadcastType)BitConverter.ToUInt16(m_UdpRecvData, 0);
					pack.Length = BitConverter.ToUInt32(m_UdpRecvData, 2);
					pack.ID = BitConverter.ToUInt16(m_UdpRecvData, 6);
					pack.Stream.Write(m_UdpRecvData, 0, 6);
					pack.Stream.Write(BitConverter.GetBytes(0), 0, 4);
					pack.Stream.Write(m_UdpRecvData, 6, 2 + (int)pack.Length);
					pack.NetAddress = m_RemoteNetAddress;
					m_RemoteNetAddress = new pNetAddress();
					
					m_IncomingPackets.Enqueue(pack);
				}
				
				foreach (RemoteConnect conn in m_remoteConns)
				{
					if (conn.Disposed)
					{
						continue;
					}

					int sendBytes = 0;

					if (!conn.Lock(1))
					{
						continue;
					}

					while (conn.OutgoingPackets.Count > 0)
					{
						Packet pack = conn.OutgoingPackets.Dequeue();
						NetLog.Log("Send upd packet " + pack.ID);
						if (pack.Length > 0)
						{
							if (SocketLayer.Instance.SendTo(m_LocalUdpSocket, pack.Stream.GetBuffer(), (int)pack.Length, conn.NetAddress)
							    <= 0)
							{
								NetLog.Log("Connection is broken in SendLoops");
							}
							
							pNetStreamPool.Instance.ReleaseStream(pack.Stream);
							pack.Stream = null;
							sendBytes ++;
						}

						if (sendBytes >= 8)
						{
							break;
						}
					}
					
					conn.Unlock();
				}
				
				m_connsLock.Unlock();
				
				yield return new pDelaySeconds(0.01f);
			}
		}
		
		/// <summary>
		/// Blocks until m_packetsLock is taken. Each packet's stream goes back to the pool right
		/// after NotifyDataRecieved returns, so handlers must not keep packet.Stream.
		/// </summary>
		public void FixedUpdate()
		{
			m_packetsLock.Lock();
			while (m_IncomingPackets.Count > 0)
			{
				Packet packet = m_IncomingPackets.Dequeue();
				
				GlobalDef.pNetInstance.NotifyDataRecieved(packet);

				pNetStreamPool.Instance.ReleaseStream(packet.Stream);
				packet.Stream = null;
			}
			
			m_packetsLock.Unlock();
		}
		
		/// <summary>
		/// Runs Destroy once per disposed connection; the Destroyed flag stops repeats on later
		/// frames. If the lock is busy, the sweep waits for the next call.
		/// </summary>
		public void Update()
		{
			if (m_connsLock.Lock(1))
			{
				foreach (RemoteConnect conn in m_remoteConns)
				{
					if (conn.Disposed && !conn.Destroyed)
					{
						conn.Destroy();
					}
				}
				m_connsLock.Unlock();
			}
		}
	}
}
