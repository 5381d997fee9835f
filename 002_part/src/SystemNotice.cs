using PNet;
using UnityEngine;

/// <summary>
/// Line for server-wide notices. Each frame it asks uiChatBoxMgr for the next notice; it shows the notice's own
/// text (its config row's) and hands it to the chat as a system line, and after m_fShowTime seconds it hides and
/// tells uiChatBoxMgr that the next one may play.
/// </summary>
public class SystemNotice : MonoBehaviour
{
    public float m_fShowTime = 5f;
    public TotemUILabel m_label;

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

    void Update()
    {
        uiChatBoxMgr.Instance.UpdateShowNotice();
    }

    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
            // a notice still showing when the scene goes is ended, so the next scene's line takes the rest
            if (IsInvoking("EndNotice"))
            {
                uiChatBoxMgr.Instance.ShowNoticeEnd();
            }
        }
    }

    public void ShowNotice(Notice_Message_Info info)
    {
        // a row names its notice by type and value where the notice's id is the player's own (a soldier's)
        ConfNotice conf = GameConf.Instance.GetNoticeForShowNotice(info.type, info.relativeID, info.relativeValue);
        if (conf == null)
        {
            conf = GameConf.Instance.GetNoticeForShowNotice(info.type, 0, info.relativeValue);
        }
        HLog.Log("SystemNotice " + info.type + " " + info.player_nick);
        if (conf == null)
        {
            uiChatBoxMgr.Instance.ShowNoticeEnd();
            return;
        }
        string text = string.Format(new TotemString(conf.textID).GetSystemString(), info.player_nick, info.relativeID, info.relativeValue);
        pNet.Instance.TransformNoticeToChat(info, text);
        m_label.gameObject.SetActive(true);
        m_label.SetText(new TotemString(text, Color.yellow));
        CancelInvoke("EndNotice");
        Invoke("EndNotice", m_fShowTime);
    }

    void EndNotice()
    {
        m_label.gameObject.SetActive(false);
        uiChatBoxMgr.Instance.ShowNoticeEnd();
    }
}
