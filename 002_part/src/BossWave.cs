/// <summary>
/// The boss of an AI level's wave: at wave BossWavePara the boss BossID comes and says BossSpeak.
/// </summary>
[System.Serializable]
public class BossWave
{
    public int BossWavePara;
    public int BossID;
    public string BossSpeak = string.Empty;
}
