namespace PNet
{
    /// <summary>
    /// Bits of the player flag (User_Switch) for the first summons; a set bit means used.
    /// </summary>
    public enum PLAYER_FLAG
    {
        PLAYER_FLAG_FREE_GOLD_SUMMON = 0,
        PLAYER_FLAG_COST_GOLD_SUMMON = 1,
        PLAYER_FLAG_FREE_ADV_SUMMON = 2,
        PLAYER_FLAG_COST_ADV_SUMMON = 3
    }
}
