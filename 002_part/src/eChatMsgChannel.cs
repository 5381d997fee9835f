/// <summary>
/// Channels a chat or error message is sent on.
/// </summary>
public enum eChatMsgChannel
{
    eCMT_UnUsed = 0,
    eCMT_YouXiWorld,
    eCMT_DaTing,
    eCMT_Room,
    eCMT_Team,
    eCMT_Guild,
    eCMT_Private,
    eCMT_DaLaBa,
    eCMT_SystemR,
    eCMT_SystemXX,
    eCMT_SystemY,
    eCMT_SystemZMD,
    eCMT_GMV1,
    eCMT_GMV2,
}
