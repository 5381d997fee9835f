/// <summary>
/// A wave of an AILevelTemplate whose capacity differs: wave number and capacity percent.
/// </summary>
[System.Serializable]
public class SpecialWave
{
    public int SWave;
    public int SWavePara;
}
