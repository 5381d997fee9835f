/// <summary>
/// Text ids of the TalkingData event names. Compounding is the text that HiccupPlayer reports the
/// same compound purchase with.
/// </summary>
public static class TDString
{
    public enum ID
    {
        Compounding = 36000075,
    }
}
