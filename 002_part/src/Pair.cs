/// <summary>
/// Part of a wave: how many of the level's soldier at soldierIndex (counted from 1).
/// </summary>
[System.Serializable]
public class Pair
{
    public int soldierIndex;
    public int soldierNum;
}
