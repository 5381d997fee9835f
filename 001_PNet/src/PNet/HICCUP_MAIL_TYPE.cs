namespace PNet
{
    /// <summary>
    /// Kinds of the mails the server pushes.
    /// </summary>
    public enum HICCUP_MAIL_TYPE
    {
        SYSTEM_REWARD = 0,
        ITEM_REWARD = 1,
        ACTIVITY_REWARD = 2,
        GIFT_FROM_FRIENDS = 3,
        ASK_FROM_FRIENDS = 4,
        FANS_ADD = 5,
        ACCEPT_ADD_AS_FANS = 6,
        INVITE_JOIN_ARENA = 7,
        GET_IN_ATTACK_BATTLE_LOG = 8
    }
}
