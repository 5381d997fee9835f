/// <summary>
/// Module ids of the server hot configuration that switch features on or off.
/// </summary>
public enum MODULE_ID
{
    ID_STORE = 1,
    ID_PVP_BATTLE = 2,
    ID_OFFLINE_PVP_BATTLE = 3,
}
