/// <summary>
/// The two parties as the int party numbers (GameController: left 0, right 1).
/// </summary>
public static class EnumPartyType
{
    public const int ePT_Left = 0;
    public const int ePT_Right = 1;
}
