/// <summary>
/// State of the daily recharge in the player's limit LT_9: 1 when recharged and the reward not yet
/// taken, as FIRST_RECHARGE_USED_FLAG counts the first recharge.
/// </summary>
public enum Activity
{
    DAILY_RECHARGE = 1,
}
