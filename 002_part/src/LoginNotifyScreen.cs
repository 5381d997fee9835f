using UnityEngine;

/// <summary>
/// One-line notice of the login screen (PopScreen/LoginNotifScreen). ShowMessage hides the notice
/// again after m_fShowTime seconds; ShowMessageWithoutTimeOut keeps it until StopShow or the next
/// message.
/// </summary>
public class LoginNotifyScreen : MonoBehaviour
{
    public float m_fShowTime = 3f;

    private TotemUILabel m_label;

    void Awake()
    {
        m_label = GetComponentInChildren<TotemUILabel>();
    }

    public void ShowMessage(string msg)
    {
        ShowMessageWithoutTimeOut(msg, Color.white);
        Invoke("StopShow", m_fShowTime);
    }

    public void ShowMessageWithoutTimeOut(string msg, Color color)
    {
        CancelInvoke("StopShow");
        gameObject.SetActive(true);
        if (m_label == null)
        {
            m_label = GetComponentInChildren<TotemUILabel>();
        }
        if (m_label != null)
        {
            m_label.SetText(new TotemString(msg, color));
        }
        HLog.Log("LoginNotifyScreen: " + msg);
    }

    public void StopShow()
    {
        CancelInvoke("StopShow");
        gameObject.SetActive(false);
    }
}
