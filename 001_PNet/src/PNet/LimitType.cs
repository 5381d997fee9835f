/// <summary>
/// Limit kinds (LimitInfo.limit_type) of the hero instances and the level gifts.
/// </summary>
public enum LimitType
{
    LT_HERO_INSTANCE_SINGLE = 6,
    LT_9 = 9,
    LT_10 = 10,
    LT_11 = 11,
    LT_12 = 12,
    LT_13 = 13,
    LT_HERO_INSTANCE_RESET = 14
}
