namespace PNet
{
    /// <summary>
    /// Limit kind of the fast gold purchases (LimitInfo.limit_type).
    /// </summary>
    public enum PLAYER_LIMIT
    {
        PLAYER_LIMIT_FREQ_GOLD_TIMES = 5
    }
}
