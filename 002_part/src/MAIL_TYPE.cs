/// <summary>
/// The mail box's tabs (MAIL_APPLY to MAIL_TYPE_MAX, which index its lists) and the kinds of mail
/// (HiccupMailInfo.mailType, as the server sends them) that its rows tell apart.
/// </summary>
public enum MAIL_TYPE
{
    MAIL_APPLY = 0,
    MAIL_MSG = 1,
    MAIL_BATTLE_LOG = 2,
    MAIL_TYPE_MAX = 3,

    // mailType values: 2 carries the sender of a friend request (pNet.OnNewMailResponse), 3 the hire
    // reward, 8 and 9 are claimed and parsed as such (GetMailItemRequest(hash, 8), pNetMsgGetMailRespone).
    MAIL_ADD_FRIEND_RESPONSE = 2,
    MAIL_HIRED = 3,
    MAIL_PUBLIC = 8,
    MAIL_BATTLE_NOTICE = 9,
    // Kinds no mail of this server version carries (pNetMsgGetMailRespone parses 1 to 9 only).
    MAIL_SNIPE = 10,
    MAIL_REMIND = 11,
    MAIL_PRIVATE = 12,
}
