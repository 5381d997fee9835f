/// <summary>
/// Plain holder of three damage totals and an earlier rank, which starts at -2 until set.
/// </summary>
public class WorldBossMyDamageInfo
{
    public int damage_yestoday;
    public int damage_today;
    public int damage_max;
    public int rank_old = -2;

    public WorldBossMyDamageInfo()
    {
    }
}
