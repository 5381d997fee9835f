/// <summary>
/// Kinds of quest reward the server grants.
/// </summary>
public enum e_QUEST_REWARD_TYPE
{
    e_QUEST_REWARD_GOLD = 1,
    e_QUEST_REWARD_CREDIT = 2,
    e_QUEST_REWARD_OIL = 3,
    e_QUEST_REWARD_RESOURCE = 4,
    e_QUEST_REWARD_DIAMOND = 5,
}
