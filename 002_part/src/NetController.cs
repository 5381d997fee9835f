using UnityEngine;

/// <summary>
/// Pumps the network each frame: pNet's Update (coroutines, connection events) in Update and its
/// FixedUpdate (received messages, retries) in FixedUpdate. It lives on the "NetController"
/// object, kept across levels; Init makes it once, again after LoadingScene has destroyed it.
/// </summary>
public class NetController : MonoBehaviour
{
    static NetController m_Instance;

    public static void Init()
    {
        if (m_Instance != null)
        {
            return;
        }
        GameObject go = new GameObject("NetController");
        m_Instance = go.AddComponent<NetController>();
        GameObject.DontDestroyOnLoad(go);
    }

    void Update()
    {
        PNet.pNet.Instance.Update();
    }

    void FixedUpdate()
    {
        PNet.pNet.Instance.FixedUpdateFrame();
        PNet.pNet.Instance.FixedUpdate();
    }

    void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }
}
