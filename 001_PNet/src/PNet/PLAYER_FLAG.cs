namespace PNet
{
    /// <summary>
    /// Masks of the player flag (User_Switch) for the first summons; a set bit means used. The
    /// mall ORs the value itself into the flag (MallScreen: SetFlag(val | (int)PLAYER_FLAG.X)).
    /// </summary>
    public enum PLAYER_FLAG
    {
        PLAYER_FLAG_FREE_GOLD_SUMMON = 1 << 0,
        PLAYER_FLAG_COST_GOLD_SUMMON = 1 << 1,
        PLAYER_FLAG_FREE_ADV_SUMMON = 1 << 2,
        PLAYER_FLAG_COST_ADV_SUMMON = 1 << 3
    }
}
