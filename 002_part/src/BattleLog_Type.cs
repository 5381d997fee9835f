/// <summary>
/// Kind of battle a battle-log mail reports (HiccupMailInfo.BattleLogType): logs without the field
/// read as 0; on 1 pNet takes the plundered prestige off the player.
/// </summary>
public enum BattleLog_Type
{
    PVP = 0,
    SNIPE = 1,
}
