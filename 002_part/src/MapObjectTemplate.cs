/// <summary>
/// A map object (scenery placed on a battle map): its id and the package of its model.
/// </summary>
[System.Serializable]
public class MapObjectTemplate
{
    public int m_ID;
    public string m_res = string.Empty;
}
