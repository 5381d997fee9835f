/// <summary>
/// A player's room data for the battle's top score area (HiccupPlayer.CustomRoomData); nothing
/// reads or writes it yet.
/// </summary>
public class RoomData
{
}
