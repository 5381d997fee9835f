using System.Collections.Generic;

/// <summary>
/// One wave of a wave strategy: the wait before it (s) and its first length parts.
/// </summary>
[System.Serializable]
public class WaveInfo
{
    public float time_piece;
    public int length;
    public List<Pair> soldier_info = new List<Pair>();
}
