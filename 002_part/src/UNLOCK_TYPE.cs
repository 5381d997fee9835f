/// <summary>
/// What an unlock opens: a game module or a player magic.
/// </summary>
public enum UNLOCK_TYPE
{
    SYSTEM_MODULE,
    PLAYER_MAGIC,
}
