using PNet;
using UnityEngine;

/// <summary>
/// Scrolling line for server-wide notices. uiChatBoxMgr hands it one notice at a time; after
/// m_fShowTime seconds it hides and tells uiChatBoxMgr that the next one may play.
/// </summary>
public class SystemNotice : MonoBehaviour
{
    public float m_fShowTime = 5f;

    private static SystemNotice m_instance = null;
    public static SystemNotice Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    public void ShowNotice(Notice_Message_Info info)
    {
        gameObject.SetActive(true);
        TotemUILabel label = GetComponentInChildren<TotemUILabel>();
        if (label != null)
        {
            label.SetText(new TotemString(info.player_nick + " " + info.type, Color.yellow));
        }
        HLog.Log("SystemNotice " + info.type + " " + info.player_nick);
        CancelInvoke("EndNotice");
        Invoke("EndNotice", m_fShowTime);
    }

    void EndNotice()
    {
        uiChatBoxMgr.Instance.ShowNoticeEnd();
    }
}
