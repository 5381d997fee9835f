// Stand-in for Unity 4's legacy networking: Network, NetworkView, NetworkViewID, NetworkPlayer, NetworkMessageInfo,
// BitStream, RPCMode, NetworkStateSynchronization, NetworkPeerType, NetworkReachability, MasterServer, HostData.
// No connection is ever made (the game's own PNet does its networking). The values set are kept; an RPC to All runs
// on this machine's receivers only; a BitStream is a real in-memory stream (written values are read back in order).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps settings and allocates view IDs from a static counter that starts at one, while the
	/// peer queries report a disconnected peer with no connections. BitStream stores written values
	/// as a list of boxed objects, which a reading copy returns in order.
	/// </summary>
	public enum RPCMode { Server = 0, Others = 1, OthersBuffered = 5, All = 2, AllBuffered = 6 }
	public enum NetworkStateSynchronization { Off = 0, ReliableDeltaCompressed = 1, Unreliable = 2 }
	public enum NetworkPeerType { Disconnected = 0, Server = 1, Client = 2, Connecting = 3 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum NetworkConnectionError { NoError = 0 }

	public struct NetworkPlayer
	{
		internal int m_index;
		public string ipAddress { get { return "127.0.0.1"; } }
		public int port { get { return 0; } }
		public string guid { get { return m_index.ToString(); } }
		public string externalIP { get { return ipAddress; } }
		public int externalPort { get { return port; } }
		public override string ToString() { return m_index.ToString(); }
		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.m_index == b.m_index; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.m_index != b.m_index; }
		public override bool Equals(object other) { return other is NetworkPlayer && ((NetworkPlayer)other).m_index == m_index; }
		public override int GetHashCode() { return m_index; }
	}

	public struct NetworkViewID
	{
		internal int m_id;
		public static NetworkViewID unassigned { get { return new NetworkViewID(); } }
		public bool isMine { get { return true; } }
		public NetworkPlayer owner { get { return Network.player; } }
		public override string ToString() { return "AllocatedID: " + m_id; }
		public static bool operator ==(NetworkViewID a, NetworkViewID b) { return a.m_id == b.m_id; }
		public static bool operator !=(NetworkViewID a, NetworkViewID b) { return a.m_id != b.m_id; }
		public override bool Equals(object other) { return other is NetworkViewID && ((NetworkViewID)other).m_id == m_id; }
		public override int GetHashCode() { return m_id; }
	}

	public struct NetworkMessageInfo
	{
		public double timestamp { get; set; }
		public NetworkPlayer sender { get; set; }
		public NetworkView networkView { get; set; }
	}

	public sealed class HostData
	{
		public bool useNat;
		public string gameType;
		public string gameName;
		public int connectedPlayers;
		public int playerLimit;
		public string[] ip;
		public int port;
		public bool passwordProtected;
		public string comment;
		public string guid;
	}

	public sealed class Network
	{
		static int s_nextViewId = 1;

		public static string natFacilitatorIP { get; set; } = "facilitator.unity3d.com";
		public static int natFacilitatorPort { get; set; } = 50005;
		public static string connectionTesterIP { get; set; } = "connectiontester.unity3d.com";
		public static int connectionTesterPort { get; set; } = 10737;
		public static int sendRate { get; set; } = 15;
		public static bool isMessageQueueRunning { get; set; } = true;
		public static int minimumAllocatableViewIDs { get; set; } = 100;
		public static bool useProxy { get; set; }
		public static string incomingPassword { get; set; } = "";
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
		public static NetworkPlayer[] connections { get { return new NetworkPlayer[0]; } }
		public static NetworkPeerType peerType { get { return NetworkPeerType.Disconnected; } }
		public static bool isServer { get { return false; } }
		public static bool isClient { get { return false; } }
		public static double time { get { return Time.realtimeSinceStartup; } }
		public static int maxConnections { get; set; }

		public static NetworkViewID AllocateViewID()
		{
			NetworkViewID id = new NetworkViewID();
			id.m_id = s_nextViewId++;
			return id;
		}
		public static void Disconnect() { }
		public static void Disconnect(int timeout) { }
		public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification) { }
		public static void SetSendingEnabled(int group, bool enabled) { }
		public static void SetReceivingEnabled(NetworkPlayer player, int group, bool enabled) { }
		public static void RemoveRPCs(NetworkPlayer playerToRemove) { }
		public static void DestroyPlayerObjects(NetworkPlayer playerID) { }
		public static void Destroy(GameObject gameObject) { Object.Destroy(gameObject); }
		public static int GetAveragePing(NetworkPlayer player) { return 0; }
		public static int GetLastPing(NetworkPlayer player) { return 0; }
	}

	public sealed class NetworkView : Behaviour
	{
		public Component observed { get; set; }
		public NetworkStateSynchronization stateSynchronization { get; set; } = NetworkStateSynchronization.ReliableDeltaCompressed;
		public NetworkViewID viewID { get; set; }
		public int group { get; set; }
		public bool isMine { get { return true; } }
		public NetworkPlayer owner { get { return Network.player; } }

		// Only the local receivers: the [RPC] methods of this object's scripts, when the mode includes this machine.
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (mode != RPCMode.All && mode != RPCMode.AllBuffered) return;
			if (gameObject == null) return;
			args = args ?? new object[0];
			foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = FindRpc(mb.GetType(), name, args.Length);
				if (m != null) m.Invoke(mb, args);
			}
		}
		/// <summary>
		/// Does nothing, even when the target is this machine's own player.
		/// </summary>
		public void RPC(string name, NetworkPlayer target, params object[] args) { }

		/// <summary>
		/// Matches by name and parameter count only, without the check for the RPC attribute that
		/// Unity requires. A method whose extra last parameter is NetworkMessageInfo ends the
		/// search and is not called, whereas Unity calls it and fills in that parameter.
		/// </summary>
		static MethodInfo FindRpc(Type t, string name, int argCount)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == argCount || (ps.Length == argCount + 1 && ps[argCount].ParameterType == typeof(NetworkMessageInfo)))
						return ps.Length == argCount ? m : null;
				}
			}
			return null;
		}
		public void SetScope(NetworkPlayer player, bool relevancy) { }
	}

	public sealed class MasterServer
	{
		static readonly List<HostData> s_hosts = new List<HostData>();

		public static string ipAddress { get; set; } = "masterserver.unity3d.com";
		public static int port { get; set; } = 23466;
		public static int updateRate { get; set; }
		public static bool dedicatedServer { get; set; }

		/// <summary>
		/// Sends no request, so PollHostList always returns an empty array, unlike Unity, which
		/// fills it from the master server's reply.
		/// </summary>
		public static void RequestHostList(string gameTypeName) { }
		public static HostData[] PollHostList() { return s_hosts.ToArray(); }
		public static void ClearHostList() { s_hosts.Clear(); }
		public static void RegisterHost(string gameTypeName, string gameName) { }
		public static void RegisterHost(string gameTypeName, string gameName, string comment) { }
		public static void UnregisterHost() { }
	}

	public sealed class BitStream
	{
		readonly List<object> m_values = new List<object>();
		int m_readPos;
		bool m_reading;

		public BitStream() { }
		// a stream that reads back what another stream wrote
		public BitStream(BitStream written)
		{
			m_values.AddRange(written.m_values);
			m_reading = true;
		}

		public bool isReading { get { return m_reading; } }
		public bool isWriting { get { return !m_reading; } }

		void Do<T>(ref T value)
		{
			if (m_reading)
			{
				// A value of another type, or a read past the end, leaves the caller's variable
				// unchanged but still moves the read position on.
				if (m_readPos < m_values.Count && m_values[m_readPos] is T) value = (T)m_values[m_readPos];
				m_readPos++;
			}
			else m_values.Add(value);
		}

		public void Serialize(ref bool value) { Do(ref value); }
		public void Serialize(ref char value) { Do(ref value); }
		public void Serialize(ref short value) { Do(ref value); }
		public void Serialize(ref int value) { Do(ref value); }
		public void Serialize(ref float value) { Do(ref value); }
		public void Serialize(ref float value, float maxDelta) { Do(ref value); }
		public void Serialize(ref Quaternion value) { Do(ref value); }
		public void Serialize(ref Quaternion value, float maxDelta) { Do(ref value); }
		public void Serialize(ref Vector3 value) { Do(ref value); }
		public void Serialize(ref Vector3 value, float maxDelta) { Do(ref value); }
		public void Serialize(ref NetworkPlayer value) { Do(ref value); }
		public void Serialize(ref NetworkViewID viewID) { Do(ref viewID); }
	}
}
