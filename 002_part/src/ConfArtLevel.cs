/// <summary>
/// An art level (the scene of a battle map): its id and the packages and asset names of its
/// terrain data, its pure scene art and its scene settings (empty: none).
/// </summary>
[System.Serializable]
public class ConfArtLevel
{
    public int m_iArtLeveID;
    public string m_SceneDataResName = string.Empty;
    public string m_ScencePureAssetsName = string.Empty;
    public string m_ScencePureName = string.Empty;
    public string m_SceneSettingName = string.Empty;
}
