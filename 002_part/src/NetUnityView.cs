/*
 * Moves queued NetEvents over Unity's legacy networking. When a state sync writes, it sends a
 * count and then drains NetEventManager's SendPending queue into the BitStream. When a sync reads,
 * it reads a count, rebuilds each event from its id and passes it to RecvNetEvent. Connection
 * callbacks broadcast CreateNetView, which builds an object whose NetworkView observes a new
 * instance of this component.
 */
using UnityEngine;
using PNet;

public class NetUnityView : MonoBehaviour
{
	void Start()
	{        
        DontDestroyOnLoad(gameObject);

        // SET_NETWORK is static, so the master server and NAT settings are applied at most once,
        // even when several instances start.
        if (!SET_NETWORK && NetEventManager.Instance.IsUseSelfMasterServer)
        {
            SET_NETWORK = true;
            MasterServer.ipAddress = "192.168.0.150";
            MasterServer.port = 5535;
            Network.natFacilitatorIP = "192.168.0.150";
            Network.natFacilitatorPort = 50005;
        }
	}

    static bool SET_NETWORK = false;

    void Update()
    {
        // Any host list received is discarded each frame.
        if (MasterServer.PollHostList().Length > 0)
        {
            MasterServer.ClearHostList(); 
        }
    }

    //每帧向服务器反馈消息
    void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
    {                   
        if (stream.isWriting)
        {
            //没有数据需要发送
            if (NetEventManager.Instance.SendPending.Count > 0)
            {
                // The count is taken before draining, because Dequeue shrinks the queue the loop
                // tests.
                int msgCount = NetEventManager.Instance.SendPending.Count;
                stream.Serialize(ref msgCount);
                while (NetEventManager.Instance.SendPending.Count > 0)
                {
                    NetEvent ma = NetEventManager.Instance.SendPending.Dequeue();
                    // A null stream with the BitStream as options selects each event's BitStream
                    // branch.
                    ma.Serialize(null, stream);
                }
            }
        }
        else if (stream.isReading)
		{
			//接收消息
			int msgCount = 0;
			stream.Serialize(ref msgCount);
			while (msgCount > 0)
			{
                //查询协议id
                int msgid = NetEvent.GetMsgIdFromBitstream(stream);
               
                NetEvent ma = NetEvent.CreateNetEvent(msgid);
                // For an unknown id the loop stops, and the rest of the counted messages in this
                // packet are not read.
                if (ma == null)
                {
                    break;
                }
				ma.Deserialize(null, stream);		
				NetEventManager.Instance.RecvNetEvent(ma);

				msgCount--;
			}			
		}
	}


    void OnServerInitialized()
    {
    }

    
    void OnConnectedToServer()
    {        
        //创建对方的NetUnityView
        GetComponent<NetworkView>().RPC("CreateNetView", RPCMode.All, "ClientNet", Network.AllocateViewID());
    } 

    void OnPlayerConnected(NetworkPlayer player)
    {
        //创建对方的NetUnityView
        GetComponent<NetworkView>().RPC("CreateNetView", RPCMode.All, "ServerNet", Network.AllocateViewID());
    }    

    [RPC]
    void StartGame()
    {
    }

    [RPC]
    void CreateNetView(string name, NetworkViewID viewId)
    {
        GameObject player = new GameObject(name);
        player.AddComponent<NetUnityView>();
        player.AddComponent<NetworkView>();
        // Observing this component makes Unity call OnSerializeNetworkView on it, and the view id
        // comes from the sender's AllocateViewID.
        player.GetComponent<NetworkView>().observed = player.GetComponent<NetUnityView>();
        player.GetComponent<NetworkView>().stateSynchronization = NetworkStateSynchronization.Unreliable;
        player.GetComponent<NetworkView>().viewID = viewId;
    }

        
}
