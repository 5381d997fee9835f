/// <summary>
/// An old-format AI level: the map, the soldiers the AI may send, the power of a wave, the
/// soldier strength factor (percent), and the boss and special waves.
/// </summary>
[System.Serializable]
public class AILevelTemplate
{
    public int MapID;
    public int[] SoldierIDs = new int[0];
    public int WaveCapacity;
    public int XiaobingXishu = 100;
    public BossWave[] BossWaves = new BossWave[0];
    public SpecialWave[] SpecialWaves = new SpecialWave[0];
}
