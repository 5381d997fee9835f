using UnityEngine;

/// <summary>
/// The chat warning pop-up: shows one warning line for m_fShowTime seconds.
/// </summary>
public class WarningList : MonoBehaviour
{
    public float m_fShowTime = 3f;

    public void SendWarning(string msg)
    {
        gameObject.SetActive(true);
        TotemUILabel label = GetComponentInChildren<TotemUILabel>();
        if (label != null)
        {
            label.SetText(new TotemString(msg, Color.yellow));
        }
        CancelInvoke("Hide");
        Invoke("Hide", m_fShowTime);
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }
}
