using UnityEngine;

/// <summary>
/// The chat input line; once the server has taken the player's message, the line is emptied.
/// </summary>
public class MyChatInput : MonoBehaviour
{
    public void sendResult(bool success)
    {
        UIInput input = GetComponentInChildren<UIInput>();
        if (success && input != null)
        {
            input.text = string.Empty;
        }
    }
}
