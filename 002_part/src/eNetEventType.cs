/// <summary>
/// Event ids of the player's in-battle grow-up and resource exchange.
/// </summary>
public enum eNetEventType
{
    eNET_INGAME_GROW_UP = 40018,
    eNET_EXCHANGE_RESOURCE = 40019,
}
