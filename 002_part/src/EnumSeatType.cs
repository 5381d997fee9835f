/// <summary>
/// The four seats of a match as the int seat numbers.
/// </summary>
public static class EnumSeatType
{
    public const int eST_0 = 0;
    public const int eST_1 = 1;
    public const int eST_2 = 2;
    public const int eST_3 = 3;
}
