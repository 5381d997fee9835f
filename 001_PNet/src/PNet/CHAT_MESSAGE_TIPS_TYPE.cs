/// <summary>
/// Who a chat notification (PNET_ACTION_CHAT) is from: 0 is the chat itself.
/// </summary>
public enum CHAT_MESSAGE_TIPS_TYPE
{
    CHAT_MESSAGE_TIPS_OPEN_ACTIVITY_SHOP = 1
}
