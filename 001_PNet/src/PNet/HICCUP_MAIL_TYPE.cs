namespace PNet
{
    /// <summary>
    /// Kinds of the mails the server pushes, numbered as the mail list reply parses the same
    /// bodies (pNetMsgGetMailRespone: 1 reward with a big type, 2/6/7 a player's social note,
    /// 3 a reward from a player, 4 an item, 5 a battle log, 8 an activity reward, 9 an arena
    /// invitation) and as pNet.OnNewMailResponse reads them (1 reward, 2 friend request, 5 battle log).
    /// </summary>
    public enum HICCUP_MAIL_TYPE
    {
        SYSTEM_REWARD = 1,
        ASK_FROM_FRIENDS = 2,
        ACCEPT_ADD_AS_FANS = 3,
        ITEM_REWARD = 4,
        GET_IN_ATTACK_BATTLE_LOG = 5,
        GIFT_FROM_FRIENDS = 6,
        FANS_ADD = 7,
        ACTIVITY_REWARD = 8,
        INVITE_JOIN_ARENA = 9
    }
}
