/// <summary>
/// Event ids of the player's in-battle actions, as the int that NetEvent.CreateNetEvent takes.
/// </summary>
public static class NetEventType
{
    public const int eNE_GameSkillPlay = (int)NetEventIDs.ID_GAME_SKILLPLAY;
}
