/// <summary>
/// A logic level (a battle map as played): its id, how many players (2 or 4), whether it can be
/// used, the package and name of its map data (ConfLogicLevelRes), its music and camera animation.
/// </summary>
[System.Serializable]
public class ConfLogicLevel
{
    public int m_iLeveID;
    public int m_iMaxPlayer = 2;
    public ConfLevelPlayType m_LevelPlayType = ConfLevelPlayType.eCLPT_Any;
    public bool m_isCanUsing = true;
    public string m_LevelLogicResPak = string.Empty;
    public string m_LevelLogicResName = string.Empty;
    public int m_iMusicID;
    public int m_CameraAnimationId;
}
