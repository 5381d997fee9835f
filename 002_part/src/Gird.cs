using UnityEngine;

/// <summary>
/// One cell of the battle grid. A value type: GirdManager copies a cell out of its list, changes it
/// and writes it back. A default cell (m_isValid false) stands for "no cell".
/// </summary>
public struct Gird
{
    public int x;
    public int z;
    public int Index;
    public Vector3 CenterPos;
    public bool IsBlock;        //不可走
    public bool IsMoveOn;       //有角色站立
    public bool m_isValid;
}
