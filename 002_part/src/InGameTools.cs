/// <summary>
/// The battle's own random source. Both sides of a match reset it at the start, so the same
/// sequence of calls gives the same numbers on every client.
/// </summary>
public static class InGameTools
{
    private const int RANDOM_SEED = 20130501;
    private static int m_iSeed = RANDOM_SEED;

    public static void ResetRandom()
    {
        m_iSeed = RANDOM_SEED;
    }

    /// <summary>
    /// A number from min to max, both included.
    /// </summary>
    public static int SelfRandomRange(int min, int max)
    {
        if (max <= min)
        {
            return min;
        }
        m_iSeed = (int)(((uint)m_iSeed * 1103515245u + 12345u) & 0x7fffffff);
        return min + (m_iSeed >> 8) % (max - min + 1);
    }

    /// <summary>
    /// A number from min to max, both included, drawn from the same sequence.
    /// </summary>
    public static float SelfRandomRange(float min, float max)
    {
        if (max <= min)
        {
            return min;
        }
        m_iSeed = (int)(((uint)m_iSeed * 1103515245u + 12345u) & 0x7fffffff);
        return min + (max - min) * (m_iSeed >> 8) / (float)(0x7fffffff >> 8);
    }
}
