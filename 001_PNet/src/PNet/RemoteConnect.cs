using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using UnityEngine;

namespace PNet
{
	public class RemoteConnect
	{
		private bool m_bDisposed ;
		public bool Avaible { get; set; }
		public bool Destroyed { get; set; }
		public bool Logined { get; set; }
		
		private Socket m_Sock ;
		public Socket Sock {
			get { return m_Sock; }
			set { m_Sock = value; }
		}
		
		private pNetAddress m_netAddress;	// remote address
		public pNetAddress NetAddress {
			get { return m_netAddress; }
			set { m_netAddress = value; }
		}
		/// <summary>
		/// Destroy releases every queued packet stream to the pool and sets this queue to null, so
		/// it must not be used afterwards.
		/// </summary>
		private Queue<Packet> m_outgoingPackets = new Queue<Packet>();	// message queue buffer
		public Queue<Packet> OutgoingPackets {
			get { return m_outgoingPackets; }
		}
		
		public bool Disposed {
			get {
				return this.m_bDisposed;
			}
			set {
				this.m_bDisposed = value;
			}
		}
		
		/// <summary>
		/// Held while a packet is written, so one message is never interleaved with another on the
		/// socket.
		/// </summary>
		pNetWaitLock m_packLock = new pNetWaitLock();	// lock for message sending queue.so one message can't be sent splitted
		/// <summary>
		/// Keeps partially received data until the rest of a message arrives.
		/// </summary>
		pNetStream m_connBuffer = new pNetStream();	// some court message recieved buffer.Maybe some message is not recieved just a part of.So remain message is stroed here.
		public pNetStream ConnBuffer {
			get{ return m_connBuffer; }
		}
		
		public RemoteConnect ()
		{
			Avaible = false;
			Destroyed = false;
		}
		
		public void Destroy()
		{
			NetLog.Log("TcpInterface Destroy");
			// Full teardown: address, socket and queue are released and the object is marked
			// destroyed.
			m_netAddress = null;
			
			if (m_Sock != null) {
				m_Sock.Close ();
				m_Sock = null;
			}
			
			while (m_outgoingPackets.Count > 0)
			{
				Packet pack = m_outgoingPackets.Dequeue();
				pNetStreamPool.Instance.ReleaseStream(pack.Stream);
				pack.Stream = null;
			}
			m_outgoingPackets.Clear();
			m_outgoingPackets = null;
			
			Avaible = false;
			Destroyed = true;
		}

		/// <summary>
		/// destroy tcp connect
		/// </summary>
		public  void EasyDestroy()
		{
			// Closes only the socket; the queue and address are kept, unlike Destroy, and Logined
			// is reset.
			if (m_Sock != null) {
				m_Sock.Close ();
				m_Sock = null;
			}
			
			Avaible = false;
			Destroyed = true;
			Logined = false;
		}
		
		// socket send packet
		public int Send(byte[] data, int length)
		{
			return SocketLayer.Instance.Send(m_Sock, data, length);
		}
		
		// socket recieve packet
		public int Recv(byte[] data, int length)
		{
			// Blocks until exactly length bytes arrive; returns -1 when the connection breaks.
			return SocketLayer.Instance.Recv(m_Sock, data, length);
		}
		
		// lock result return tru success False fail
		public bool Lock()
		{
			return m_packLock.Lock ();
		}
		
		public bool Lock(int ms)
		{
			return m_packLock.Lock (ms);
		}
		
		public void Unlock()
		{
			m_packLock.Unlock ();
		}
		
		private uint m_curSeq = 0;
		public uint PacketSeq {
			get{ return m_curSeq;}
			set{ m_curSeq = value;}
		}
	}
}
