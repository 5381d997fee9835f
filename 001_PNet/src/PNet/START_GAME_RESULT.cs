namespace PNet
{
    /// <summary>
    /// Result of a PvE start (10432).
    /// </summary>
    public enum START_GAME_RESULT
    {
        START_GAME_RESULT_SUCCESS = 0,
        START_GAME_RESULT_NOT_ENOUTH_MONEY = 1,
        START_GAME_RESULT_NOT_MEET_CONDTION = 2
    }
}
