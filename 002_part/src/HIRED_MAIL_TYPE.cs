/// <summary>
/// Kind of a hire mail (HiccupMailInfo.social_type).
/// </summary>
public enum HIRED_MAIL_TYPE
{
    SEND = 0,
    SEND_RETURN = 1,
}
