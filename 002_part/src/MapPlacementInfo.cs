/// <summary>
/// 定义每个对象的额外参数，以及要如何存储
/// </summary>


using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Headquarters placement: party, seat, grid cross-line position, full footprint width, spawn point
/// with its half width, and a facing from 0 to 3.
/// </summary>
[System.Serializable]
public class HeadQuarterPlacementInfo : IPlacementInfo
{
    public HeadQuarterPlacementInfo()
    {
    }
    /// <summary>
    /// The argument order differs from the field order, with seat before party. m_iDir and m_iID
    /// keep their default 0.
    /// </summary>
    public HeadQuarterPlacementInfo(int iSeat, int iParty, int iWidth, int iCrossLineX, int iCrossLineZ, int iCreateHalfWidth, int iCreateX, int iCreateZ)
    {
        m_iParty = iParty;
        m_iSeat = iSeat;
        m_CrossLineX = iCrossLineX;
        m_CrossLineZ = iCrossLineZ;
        m_width = iWidth;

        m_iCreateXPoint = iCreateX;
        m_iCreateZPoint = iCreateZ;
        m_iCreateHalfWidth = iCreateHalfWidth;

    }
    public int m_iParty;
    public int m_iSeat;
    public int m_CrossLineX = -1;           //这些默认值无效   
    public int m_CrossLineZ = -1;            //这些默认值无效 
    public int m_width;
    public int m_iCreateXPoint;
    public int m_iCreateZPoint;
    public int m_iCreateHalfWidth;
    public int m_iDir;
    public int m_iID;

    public void SetCrossLineX(int X) { m_CrossLineX = X; }
    public void SetCrossLineZ(int Z) { m_CrossLineZ = Z; }
    public Point GetCrossLine() { return new Point(m_CrossLineX, m_CrossLineZ); }
    public void SetCrossLine(Point pos) { m_CrossLineX = pos.x; m_CrossLineZ = pos.y; }
    public int GetCrossLineX() { return m_CrossLineX; }
    public int GetCrossLineZ() { return m_CrossLineZ; }

    /// <summary>
    /// The full width is stored and halved by integer division, so a width of 5 reads back as 2.
    /// SetHalfWidth(3) stores 6, and negative input stores 0.
    /// </summary>
    public int GetHalfWidth() { return m_width / 2; }
    public void SetHalfWidth(int iHalfWidth) { m_width = Mathf.Max(iHalfWidth * 2, 0); }

    /// <summary>
    /// Facing map: 0 or below gives +X, 1 gives -Z, 2 gives -X, and 3 or more gives +Z. A value
    /// outside 0..3 written straight into the public field still resolves.
    /// </summary>
    public Vector3 GetForward()
    {
        if (m_iDir <= 0)
            return new Vector3(1.0f, 0.0f, 0.0f);
        else if (m_iDir == 1)
            return new Vector3(0.0f, 0.0f, -1.0f);
        else if (m_iDir == 2)
            return new Vector3(-1.0f, 0.0f, 0.0f);
        else
            return new Vector3(0.0f, 0.0f, 1.0f);
    }
    /// <summary>
    /// SetDir(7) stores 3, and SetDir(-2) stores 0.
    /// </summary>
    public void SetDir(int iDir) { m_iDir = Mathf.Clamp(iDir, 0, 3); }
    public int GetDir() { return m_iDir; }
};


/// <summary>
/// Placement for the single base held in MapInfoData.mMxdInfo. Its half width is stored as is, and
/// its facing is fixed at +X.
/// </summary>
[System.Serializable]
public class MxdBasePlacementInfo : IPlacementInfo
{
    public MxdBasePlacementInfo()
    {
    }
    /// <summary>
    /// Copies only the cross-line position and the half width from the source record.
    /// </summary>
    public MxdBasePlacementInfo(MxdBasePlacementInfo info)
    {
        m_CrossLineX = info.GetCrossLineX();
        m_CrossLineZ = info.GetCrossLineZ();
        m_cellhalfwidth = info.GetHalfWidth();
    }

    public int m_CrossLineX = -1;           //这些默认值无效   
    public int m_CrossLineZ = -1;            //这些默认值无效 
    public int m_cellhalfwidth = 2;

    public void SetCrossLineX(int X) { m_CrossLineX = X; }
    public void SetCrossLineZ(int Z) { m_CrossLineZ = Z; }
    public Point GetCrossLine() { return new Point(m_CrossLineX, m_CrossLineZ); }
    public void SetCrossLine(Point pos) { m_CrossLineX = pos.x; m_CrossLineZ = pos.y; }
    public int GetCrossLineX() { return m_CrossLineX; }
    public int GetCrossLineZ() { return m_CrossLineZ; }

    public int GetHalfWidth() { return m_cellhalfwidth; }
    /// <summary>
    /// The half width never drops below 2, which matches the field default. SetHalfWidth(1) stores
    /// 2.
    /// </summary>
    public void SetHalfWidth(int iHalfWidth) { m_cellhalfwidth = Mathf.Max(iHalfWidth, 2); }

    public Vector3 GetForward()
    {
        return new Vector3(1.0f, 0.0f, 0.0f);
    }
    /// <summary>
    /// Direction is ignored here: GetDir always returns 0, consistent with the fixed forward
    /// vector.
    /// </summary>
    public void SetDir(int iDir) { }
    public int GetDir() { return 0; }
};



/// <summary>
/// NPC placement that only has the default constructor. The cross-line starts at -1, and width and
/// facing follow the same rules as the headquarters record. Its m_iID is the value MapInfoData
/// exports for NPCs.
/// </summary>
[System.Serializable]
public class MxdNPCPlacementInfo : IPlacementInfo
{
    public int m_width;
    public int m_iDir;
    public int m_iID;
    public bool m_isSolidPos;

    public int m_CrossLineX = -1;
    public int m_CrossLineZ = -1;


    public void SetCrossLineX(int X) { m_CrossLineX = X; }
    public void SetCrossLineZ(int Z) { m_CrossLineZ = Z; }
    public Point GetCrossLine() { return new Point(m_CrossLineX, m_CrossLineZ); }
    public void SetCrossLine(Point pos) { m_CrossLineX = pos.x; m_CrossLineZ = pos.y; }
    public int GetCrossLineX() { return m_CrossLineX; }
    public int GetCrossLineZ() { return m_CrossLineZ; }

    public int GetHalfWidth() { return m_width / 2; }
    public void SetHalfWidth(int iHalfWidth) { m_width = Mathf.Max(iHalfWidth * 2, 0); }

    public Vector3 GetForward()
    {
        if (m_iDir <= 0)
            return new Vector3(1.0f, 0.0f, 0.0f);
        else if (m_iDir == 1)
            return new Vector3(0.0f, 0.0f, -1.0f);
        else if (m_iDir == 2)
            return new Vector3(-1.0f, 0.0f, 0.0f);
        else
            return new Vector3(0.0f, 0.0f, 1.0f);
    }
    public void SetDir(int iDir) { m_iDir = Mathf.Clamp(iDir, 0, 3); }
    public int GetDir() { return m_iDir; }
}

[System.Serializable]
public class SourcePointPlacementInfo : IPlacementInfo
{
    public SourcePointPlacementInfo()
    {
    }
    /// <summary>
    /// m_iDir and m_vecOffset keep their defaults. The trigger half width is stored separately from
    /// the footprint width.
    /// </summary>
    public SourcePointPlacementInfo(int iID, int iCrossLineX, int iCrossLineZ, int iWidth, int iTriggerHalfWidth)
    {
        m_ID = iID;
        m_CrossLineX = iCrossLineX;
        m_CrossLineZ = iCrossLineZ;
        m_width = iWidth;
        m_iTriggerHalfWidth = iTriggerHalfWidth;
    }

    /// <summary>
    /// MapInfoData exports this ID for each source point. Unlike the other cross-line fields, the
    /// ones below default to 0, not -1.
    /// </summary>
    public int m_ID = -1;
    public int m_CrossLineX;            //这些默认值无效 
    public int m_CrossLineZ;            //这些默认值无效 
    public int m_width;
    public int m_iTriggerHalfWidth;
    public int m_iDir;
    public Vector3 m_vecOffset = Vector3.zero;


    public Point GetCrossLine() { return new Point(m_CrossLineX, m_CrossLineZ); }
    public void SetCrossLine(Point pos) { m_CrossLineX = pos.x; m_CrossLineZ = pos.y; }
    public void SetCrossLineX(int X) { m_CrossLineX = X; }
    public void SetCrossLineZ(int Z) { m_CrossLineZ = Z; }
    public int GetCrossLineX() { return m_CrossLineX; }
    public int GetCrossLineZ() { return m_CrossLineZ; }

    public int GetHalfWidth() { return m_width / 2; }
    public void SetHalfWidth(int iHalfWidth) { m_width = Mathf.Max(iHalfWidth * 2, 0); }

    public Vector3 GetForward()
    {
        if (m_iDir <= 0)
            return new Vector3(1.0f, 0.0f, 0.0f);
        else if (m_iDir == 1)
            return new Vector3(0.0f, 0.0f, -1.0f);
        else if (m_iDir == 2)
            return new Vector3(-1.0f, 0.0f, 0.0f);
        else
            return new Vector3(0.0f, 0.0f, 1.0f);
    }

    public void SetDir(int iDir) { m_iDir = Mathf.Clamp(iDir, 0, 3); }
    public int GetDir() { return m_iDir; }
}


/// <summary>
/// 系统定义的前方为  x正方向  
/// </summary>
[System.Serializable]
public class RoadSignPlacementInfo : IPlacementInfo
{

    public RoadSignPlacementInfo()
    {
    }
    /// <summary>
    /// The three vectors fill m_Rotation slots 0, 1 and 2 in that order. GetForward later returns
    /// the slot chosen by m_iDir.
    /// </summary>
    public RoadSignPlacementInfo(int PathNodeID, int iParty, Vector3 RotationUp, Vector3 RotationMid, Vector3 RotationDown, int iCrossLineX, int iCrossLineZ)
    {
        m_PathNodeID = PathNodeID;
        m_iParty = iParty;
        m_CrossLineX = iCrossLineX;
        m_CrossLineZ = iCrossLineZ;
        m_Rotation[0] = RotationUp;
        m_Rotation[1] = RotationMid;
        m_Rotation[2] = RotationDown;
    }

    public int m_PathNodeID = -1;
    public int m_iParty;
    public int m_CrossLineX;
    public int m_CrossLineZ;
    public int m_width;
    public ePathForkDir m_currentDir;
    /// <summary>
    /// With the default of 2, SetDir cycles through slots 0 and 1 only: SetDir(3) stores 1. Setting
    /// this to 3 also allows slot 2.
    /// </summary>
    public int m_RotationNum = 2;
    public Vector3[] m_Rotation = new Vector3[3];
    public int m_iDir;

    public void SetCrossLineX(int X) { m_CrossLineX = X; }
    public void SetCrossLineZ(int Z) { m_CrossLineZ = Z; }
    public Point GetCrossLine() { return new Point(m_CrossLineX, m_CrossLineZ); }
    public void SetCrossLine(Point pos) { m_CrossLineX = pos.x; m_CrossLineZ = pos.y; }
    public int GetCrossLineX() { return m_CrossLineX; }
    public int GetCrossLineZ() { return m_CrossLineZ; }

    public int GetHalfWidth() { return m_width / 2; }
    public void SetHalfWidth(int iHalfWidth) { m_width = Mathf.Max(iHalfWidth * 2, 0); }
    public Vector3 GetForward()
    {
        HLog.Log("return m_Rotation[m_iDir=" + m_iDir);
        // Returns the stored vector itself. m_iDir must lie in 0..2, because the array has three
        // slots.
        return m_Rotation[m_iDir];
    }
    /// <summary>
    /// The C# remainder keeps the sign of the dividend, so SetDir(-1) stores -1. A count of 0
    /// throws DivideByZeroException.
    /// </summary>
    public void SetDir(int iDir) { m_iDir = iDir%m_RotationNum;}
    public int GetDir() { return m_iDir; }
}

/// <summary>
/// Path node record kept in MapInfoData.PNInfo. Unlike the other records it does not implement
/// IPlacementInfo: it holds node data, a list of int children and a position.
/// </summary>
[System.Serializable]
public class PathNodeCTlPlacementInfo
{
    public PathNode m_pathNodeDate;//易出错   删除某个对象   但是没有重写他的方法  导致无法删除
    public List<int> m_arrChildren = new List<int>();
    public Vector3 m_pos = Vector3.zero;
}

/// <summary>
/// Map object placement that stores its half width directly. MapInfoData exports its m_ID for each
/// object.
/// </summary>
[System.Serializable]
public class MapObjectPlacementInfo : IPlacementInfo
{
    public int m_ID = -1;
    public int m_CrossLineX;
    public int m_CrossLineZ;
    public int m_halfwidth;
    public int m_iDir;

    public MapObjectPlacementInfo()
    {
    }
    /// <summary>
    /// The direction is stored without the clamp that SetDir applies, so a value such as 5 is kept
    /// and GetForward treats it as +Z.
    /// </summary>
    public MapObjectPlacementInfo(int iID, int iCrossLineX, int iCrossLineZ, int ihalfWidth, int iDir)
    {
        m_ID = iID;
        m_CrossLineX = iCrossLineX;
        m_CrossLineZ = iCrossLineZ;
        m_halfwidth = ihalfWidth;
        m_iDir = iDir;
    }

    public Point GetCrossLine() { return new Point(m_CrossLineX, m_CrossLineZ); }
    public void SetCrossLine(Point pos) { m_CrossLineX = pos.x; m_CrossLineZ = pos.y; }
    public void SetCrossLineX(int X) { m_CrossLineX = X; }
    public void SetCrossLineZ(int Z) { m_CrossLineZ = Z; }
    public int GetCrossLineX() { return m_CrossLineX; }
    public int GetCrossLineZ() { return m_CrossLineZ; }

    public int GetHalfWidth() { return m_halfwidth; }
    /// <summary>
    /// Stores the half width as given, with a floor of 0 and no doubling, unlike the records that
    /// keep a full m_width.
    /// </summary>
    public void SetHalfWidth(int iHalfWidth) { m_halfwidth = Mathf.Max(iHalfWidth, 0); }

    public Vector3 GetForward()
    {
        if (m_iDir <= 0)
            return new Vector3(1.0f, 0.0f, 0.0f);
        else if (m_iDir == 1)
            return new Vector3(0.0f, 0.0f, -1.0f);
        else if (m_iDir == 2)
            return new Vector3(-1.0f, 0.0f, 0.0f);
        else
            return new Vector3(0.0f, 0.0f, 1.0f);
    }

    public void SetDir(int iDir) { m_iDir = Mathf.Clamp(iDir, 0, 3); }
    public int GetDir() { return m_iDir; }
}
