/// <summary>
/// Phases of the coin counter: counting up, slowing down, speeding up.
/// </summary>
public enum eSHAKESTATE
{
    eStatistics,
    eSlow,
    eFast,
}
