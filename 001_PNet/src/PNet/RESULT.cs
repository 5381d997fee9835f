namespace PNet
{
    /// <summary>
    /// Result codes of the instance replies and of the player lookup (speed up, reset, unlock, enter).
    /// </summary>
    public enum RESULT
    {
        RESULT_SUCCESS = 0,
        RESULT_NO_MONEY = 1,
        RESULT_NO_STAMINA = 2,
        RESULT_NOT_ENOUGH = 3,
        RESULT_MISS = 4,
        RESULT_NOT_MATCH = 5,
        RESULT_SOLIDER_FATIGUE = 6,
        RESULT_INSTANCE_NOT_UNLOCK = 7,
        RESULT_INSTANCE_DIFF_COMBAT = 8,
        RESULT_INSTANCE_HAVEPAYED = 9,
        RESULT_INSTANCE_NO_COST = 10,
        RESULT_INSTANCE_NO_REWARD = 11,
        USR_NOT_FIND = 12
    }
}
