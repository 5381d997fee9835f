/// <summary>
/// The saved data of a path node (way point) of a battle map.
/// </summary>
[System.Serializable]
public class PathNode
{
    public int m_iNodeID = -1;
    public PathEntrance[] m_arrEntrances = new PathEntrance[0];
}
