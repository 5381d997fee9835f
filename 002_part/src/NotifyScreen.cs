/*
 * Every public entry point ends in Enqueue, which starts display only when nothing is up. Update
 * then rotates the queue once the current message's deadline passes. A null m_current is the
 * shared idle flag. SetVisible switches the label object and the camera together.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pop-up notice line. Messages wait in a queue and are shown one after another, each for
/// m_fShowTime seconds of real time; a message's end handler runs when it is taken down.
/// viewCamera is the pop-up camera, active while a message is up.
/// </summary>
public class NotifyScreen : MonoBehaviour
{
    public enum NOTIFY_TYPE
    {
        NOTIFY_GOLD_NOT_ENOUGH,
        NOTIFY_POWER_NOT_ENOUGH,
        NOTIFY_ENERGY_IS_ENYOUGH,
        NOTIFY_NOSOLDIER_INCONF,
    }

    /// <summary>
    /// Indexed by NOTIFY_TYPE, so the order of these texts must match the order of the enum
    /// members.
    /// </summary>
    private static readonly string[] NOTIFY_TEXTS = new string[]
    {
        "Not enough gold",
        "Not enough stamina",
        "Energy is full",
        "No soldier in the line-up",
    };

    private class NotifyMessage
    {
        public string m_text;
        public Color m_color;
        public OnMessageEndHandler m_onEnd;
    }

    public GameObject viewCamera;
    public float m_fShowTime = 2f;

    private Queue<NotifyMessage> m_messages = new Queue<NotifyMessage>();
    private NotifyMessage m_current;
    /// <summary>
    /// The deadline is measured on Time.realtimeSinceStartup, so pausing via Time.timeScale does
    /// not hold a message on screen.
    /// </summary>
    private float m_fEndTime;
    private TotemUILabel m_label;

    private static NotifyScreen m_instance = null;
    public static NotifyScreen Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        // The latest instance to wake replaces any earlier one.
        m_instance = this;
        m_label = GetComponentInChildren<TotemUILabel>();
        // The notice starts hidden until the first message arrives.
        SetVisible(false);
    }

    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    public void ShowMessage(string msg)
    {
        ShowMessage(msg, Color.white);
    }

    public void ShowMessage(string msg, Color color)
    {
        Enqueue(msg, color, null);
    }

    public void Show(NOTIFY_TYPE type)
    {
        ShowMessage(NOTIFY_TEXTS[(int)type], Color.yellow);
    }

    public void ShowError(int error_code)
    {
        // If GameConf or the template is missing, or the template text is empty, the raw code is
        // shown instead.
        ErrorCodeAttTemplate template = GameConf.Instance != null ? GameConf.Instance.GetErrorCodeTemplateByID(error_code) : null;
        if (template != null && !string.IsNullOrEmpty(template.m_strShowMsg))
        {
            ShowMessage(template.m_strShowMsg, Color.red);
        }
        else
        {
            ShowMessage("Error code : " + error_code, Color.red);
        }
    }

    public void ShowMoneyTip(PRODUCT_TYPE type)
    {
        ShowMessage(new TotemString(TextIdDefine.ID_STRENGTH_NOT_ENOUGH).GetSystemString(), Color.yellow);
    }

    public void ShowUnlockMoudleMessage(UnlockMoudleInfo info, OnMessageEndHandler handler)
    {
        Enqueue(GameConf.Instance.GetRandomTextByID(info.m_name_ID), Color.green, handler);
    }

    private void Enqueue(string msg, Color color, OnMessageEndHandler handler)
    {
        NotifyMessage message = new NotifyMessage();
        message.m_text = msg;
        message.m_color = color;
        message.m_onEnd = handler;
        m_messages.Enqueue(message);
        HLog.Log("NotifyScreen: " + msg);
        // While a message is up, the new one only waits in the queue, and Update shows it after
        // the current one expires.
        if (m_current == null)
        {
            ShowNext();
        }
    }

    private void ShowNext()
    {
        m_current = m_messages.Dequeue();
        // Example: with the default 2 s and a start at realtime 10.0, the message comes down on
        // the first Update at or after 12.0.
        m_fEndTime = Time.realtimeSinceStartup + m_fShowTime;
        SetVisible(true);
        if (m_label != null)
        {
            m_label.SetText(new TotemString(m_current.m_text, m_current.m_color));
        }
    }

    void Update()
    {
        if (m_current == null || Time.realtimeSinceStartup < m_fEndTime)
        {
            return;
        }
        NotifyMessage done = m_current;
        // m_current is cleared before the handler runs. If the queue was empty, a handler that
        // enqueues sees the screen idle and shows its message at once. Otherwise ShowNext has
        // already set m_current and the handler's message waits.
        m_current = null;
        if (m_messages.Count > 0)
        {
            ShowNext();
        }
        else
        {
            SetVisible(false);
        }
        if (done.m_onEnd != null)
        {
            done.m_onEnd();
        }
    }

    private void SetVisible(bool visible)
    {
        // The label's object is left alone when it is this object, because deactivating it would
        // stop Update and the queue would never advance.
        if (m_label != null && m_label.gameObject != gameObject)
        {
            m_label.gameObject.SetActive(visible);
        }
        if (viewCamera != null)
        {
            viewCamera.SetActive(visible);
        }
    }
}
