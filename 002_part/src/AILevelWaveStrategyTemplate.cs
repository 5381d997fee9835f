using System.Collections.Generic;

/// <summary>
/// The rhythm of an AI's waves: the waves in order, how many of them are played, and from which
/// wave (counted from 1) it loops afterwards (0: no loop).
/// </summary>
[System.Serializable]
public class AILevelWaveStrategyTemplate
{
    public int ID;
    public int length;
    public int index_loop_start;
    public List<WaveInfo> wave_array = new List<WaveInfo>();
}
