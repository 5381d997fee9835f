/// <summary>
/// Opening hours of the world boss, as server times.
/// </summary>
public struct WorldBossTimeInfo
{
    public int open_time;
    public int close_time;
}
