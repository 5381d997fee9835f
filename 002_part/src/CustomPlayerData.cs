/// <summary>
/// A player's own data in a battle room (HiccupPlayer.CustomPlayerData); nothing reads or writes
/// it yet.
/// </summary>
public class CustomPlayerData
{
}
