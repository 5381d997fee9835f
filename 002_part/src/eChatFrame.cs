/// <summary>
/// The chat windows a message can be shown in.
/// </summary>
public enum eChatFrame
{
    eCC_Current = 0,
    eCC_System = 1,
    eCC_Guild = 2,
    eCC_Private = 3,
    eCC_SystemGG = 4,
    eCC_ZouMaDeng = 5,
}
