/// <summary>
/// Event ids as the int that NetEvent.CreateNetEvent takes.
/// </summary>
public static class NetEventID
{
    public const int ID_PRODUCESOLDIER = (int)NetEventIDs.ID_GAME_PRODUCE_SOL;
    public const int ID_HQDIE = (int)NetEventIDs.ID_HQDIE;
    public const int ID_SKILLTRAPCREATE = (int)NetEventIDs.ID_TRAP_CREATE;
}
