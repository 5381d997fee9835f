/// <summary>
/// Module ids of the server hot configuration, as the main screen reads them (the same ids as MODULE_ID).
/// </summary>
public enum GameMoudleType
{
    GMT_ONLINE_STORE = 1,
    GMT_ROB_UNION = 3,
    GMT_CHAT = 4,
}
