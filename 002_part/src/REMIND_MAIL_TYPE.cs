/// <summary>
/// Kind of a remind mail (HiccupMailInfo.social_type).
/// </summary>
public enum REMIND_MAIL_TYPE
{
    GIFT_ENERGY = 0,
    GIFT_HIRED = 1,
    JUST_CHAT = 2,
}
