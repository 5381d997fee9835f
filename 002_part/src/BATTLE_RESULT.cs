/// <summary>
/// Result of the battle a battle-log mail reports (HiccupMailInfo.result), as PVP_RESULT_TYPE counts it.
/// </summary>
public enum BATTLE_RESULT
{
    LOSE = 0,
    WIN = 1,
}
