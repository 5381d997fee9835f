using UnityEngine;

/// <summary>
/// The chat input line: the text entered (the input's submit) goes to the chat server through
/// uiChatBoxMgr.SendPlayerMessage, which refuses an empty line; once the server has taken the
/// player's message, the line is emptied.
/// </summary>
public class MyChatInput : MonoBehaviour
{
    private UIInput m_input;

    void Start()
    {
        m_input = GetComponentInChildren<UIInput>();
        if (m_input != null)
        {
            EventDelegate.Add(m_input.onSubmit, OnSubmit);
        }
    }

    public void OnSubmit()
    {
        uiChatBoxMgr.Instance.SendPlayerMessage(m_input.value);
    }

    public void sendResult(bool success)
    {
        UIInput input = GetComponentInChildren<UIInput>();
        if (success && input != null)
        {
            input.text = string.Empty;
        }
    }
}
