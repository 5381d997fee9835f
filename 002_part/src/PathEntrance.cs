/// <summary>
/// A gate of a path node on the cross-line grid: the x line to cross and the z band
/// (m_ZPoint ± m_ZHalfHeight) through which it can be crossed. It serves the way between its
/// parent node and its child node (-1: any); party 1 walks parent to child, party 0 the other way.
/// </summary>
[System.Serializable]
public class PathEntrance
{
    public int m_XPoint;
    public int m_ZPoint;
    public int m_ZHalfHeight;
    public int m_iParentNodeID = -1;
    public int m_iChildNodeID = -1;

    public int MinZ
    {
        get { return m_ZPoint - m_ZHalfHeight; }
    }

    public int MaxZ
    {
        get { return m_ZPoint + m_ZHalfHeight; }
    }

    public int FromNodeID(int iParty)
    {
        return (iParty == 1) ? m_iParentNodeID : m_iChildNodeID;
    }

    public int ToNodeID(int iParty)
    {
        return (iParty == 1) ? m_iChildNodeID : m_iParentNodeID;
    }
}
