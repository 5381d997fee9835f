/*
 * Wraps System.Net socket calls behind one lazily created shared instance and turns exceptions
 * into integer results: -1 for failure, otherwise a byte count or 0. The instance keeps no
 * per-connection state, so callers such as RemoteConnect pass in their own Socket on every call.
 * Send and Recv loop until exactly the requested length has moved, which lets a caller read a
 * fixed-size header and then a body of known size.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace PNet
{
	/// <summary>
	/// Socket layer.pnet Socket wrap
	/// </summary>
	public class SocketLayer
	{
		#region constructor
		private System.Random m_Random;
		/// <summary>
		/// The constructor stores itself as the shared instance, which is why the Instance getter
		/// can discard the result of new.
		/// </summary>
		protected SocketLayer ()
		{
			m_Instance = this;
			m_Random = new System.Random((int)DateTime.Now.Ticks);
		}
		#endregion
		
		#region singleton
		private static SocketLayer m_Instance = null;
		public static SocketLayer Instance {
			get{
				if(m_Instance == null)
					new SocketLayer ();
				return m_Instance;
			}
		}
		#endregion
		
		public int Connect(Socket sock, long ip, short port)
		{
			// The long is handed straight to IPEndPoint as the IPv4 address value.
			return Connect(sock, new IPEndPoint(ip, port));
		}

		/// <summary>
		/// Returns 0 when the connect succeeds or when a non-blocking socket reports the connect as
		/// still pending; completion must then be checked by the caller, and any other error
		/// returns -1.
		/// </summary>
		public int Connect(Socket sock, EndPoint remoteEP)
		{
			int result = 0;
			try
			{
				sock.Connect(remoteEP);
			}
			catch(SocketException e)
			{
				if(e.ErrorCode == 10035 || e.SocketErrorCode == System.Net.Sockets.SocketError.WouldBlock || e.SocketErrorCode == System.Net.Sockets.SocketError.InProgress)
				{
					result = 0;
				}
				else
				{
					NetLog.Log(e.ErrorCode + " " + e.Message);
					result = -1;
				}
			}
			catch(Exception e)
			{
				NetLog.Log(e.Message);
				result = -1;
			}
			
			return result;
		}
		
		public Socket CreateUdpSocket(long ip, short port, bool blocking)
		{
			Socket sock;
			try
			{
				sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				sock.Blocking = blocking;
				// A positive ip binds to that address; 0 or a negative value binds to every local
				// interface on the given port.
				if (ip > 0)
				{
					//indicate ip and port
					sock.Bind(new IPEndPoint(ip, port));
				}
				else
				{
					//indicate port
					sock.Bind(new IPEndPoint(IPAddress.Any, port));
				}
			}
			catch (Exception e)
			{
				// On failure this logs through Console rather than NetLog and returns null, so
				// callers must null-check.
				Console.WriteLine(e.Message);
				sock = null;
				
				return sock;
			}
			return sock;
		}
		
		public Socket CreateTcpSocket(bool blocking)
		{
			Socket sock;
			try
			{
				sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				sock.ReceiveBufferSize = 262144;
				sock.SendBufferSize = 16384;
				sock.LingerState = new LingerOption(false, 0);
				sock.Blocking = blocking;
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
				sock = null;
				
				return sock;
			}
			return sock;
		}
		
		public int SetSocketOptions(Socket sock)
		{
			sock.SetSocketOption (SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, 262144);
			sock.SetSocketOption (SocketOptionLevel.Socket, SocketOptionName.SendBuffer, 16384); 
			sock.SetSocketOption (SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
			return 0;
		}
		
		public string GetIPByDomainName(string domainName)
		{
			IPAddress[] hostAddresses = Dns.GetHostEntry (domainName).AddressList;
			
			if (hostAddresses.Length > 0) {
				return hostAddresses [0].ToString ();
			} else {
				return "0.0.0.0";
			}
		}
		
		public int Send(Socket sock, byte[] data, int length)
		{
			int sentLength = 0;
			
			try
			{
				// Sock.Send may accept fewer bytes than asked, so the offset advances by each
				// partial count until all length bytes are sent.
				while (sentLength != length) {
					sentLength += sock.Send (data, sentLength, length - sentLength, SocketFlags.None);
				}
				
			}
			catch (Exception e)
			{
				NetLog.Log(e.Message);
				sentLength = -1;
			}
			
			return sentLength;
		}
		
		public int SendTo(Socket sock, byte[] data, int length, pNetAddress netAddress)
		{
			int sentLength = 0;
			
			try
			{
				sentLength = sock.SendTo(data, length, SocketFlags.None, netAddress.EndPoint);
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
				
				sentLength = -1;
			}
			
			return sentLength;
		}
		
		public int Recv(Socket sock, byte[] data, int length)
		{
			int rn = 0;
			
			try
			{
				int receivedLength = 0;
				while (receivedLength != length) {
					rn = sock.Receive (data, receivedLength, length - receivedLength, SocketFlags.None);
					// A zero-byte receive means the peer closed the connection, so it returns -1
					// at once, discarding any partial count.
					if (rn == 0) {
						NetLog.Log ("[PNet]: Recv connect broken");
						return -1;
					}
					receivedLength += rn;
				}
				
				rn = receivedLength;
			} catch (SocketException e) {
				NetLog.Log ("[PNet]: Recv connect broken SocketException " + e.Message);
				rn = -1;
			} catch (Exception e) {
				NetLog.Log ("[PNet]: Recv connect broken Exception " + e.Message);
				rn = -1;
			}
			
			return rn;
		}
		
		public int Peek(Socket sock, byte[] data, int length)
		{
			int rn = 0;
			
			try
			{
				int receivedLength = 0;
				// Peek leaves data in the buffer, so each call reads from the start of the pending
				// data again; a zero return means the peer closed the connection.
				while (receivedLength != length) {
					// Reading always starts at offset 0, so each pass overwrites data from the
					// start and receivedLength is replaced, not summed.
					rn = sock.Receive (data, 0, length, SocketFlags.Peek);
					if (rn == 0) {
						NetLog.Log ("[PNet]: Peek connect broken");
						return -1;
					}
					receivedLength = rn;
				}
				
				rn = receivedLength;
			} catch (SocketException e) {
				NetLog.Log (e.Message);
				rn = -1;
			} catch (Exception e) {
				NetLog.Log (e.Message);
				rn = -1;
			}
			
			return rn;
		}
		
		public int RecvFrom(Socket sock, byte[] data, int length, pNetAddress netAddress)
		{
			int rn = 0;
			
			try
			{
				// Holds a placeholder that ReceiveFrom overwrites with the sender, which is then
				// copied into netAddress for the caller to reply to.
				EndPoint remoteEP = new IPEndPoint(0, 0);
				rn = sock.ReceiveFrom(data, length, SocketFlags.None, ref remoteEP);
				
				netAddress.EndPoint = ((IPEndPoint)remoteEP);
				
			} catch (Exception e) {
				NetLog.Log (e.Message);
				rn = -1;
			}
			
			return rn;
		}
		
		public void SendToTTL(Socket sock, byte[] data, int length, pNetAddress netAddress, int ttl)
		{
			try
			{
				// The old TTL is put back after the send; SendTo catches its own errors, so a
				// failed send still restores it.
				int oldTTL = sock.Ttl;
				sock.Ttl = (short)ttl;
				SendTo(sock, data, length, netAddress);
				sock.Ttl = (short)oldTTL;
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}
		}
		
		public ushort GetLocalPort(Socket sock)
		{
			// Requires a bound or connected socket, since LocalEndPoint is read and cast to
			// IPEndPoint.
			return (ushort)((IPEndPoint)sock.LocalEndPoint).Port;
		}
		
		public bool IsPortUsed(short port)
		{
			try
			{
				// Probes only UDP by trying a bind on all interfaces; any exception counts as in
				// use.
				Socket listener = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				listener.Bind(new IPEndPoint(IPAddress.Any, port));
				listener.Close();
			}
			catch
			{
				return true;
			}
			return false;
		}
	}
}
