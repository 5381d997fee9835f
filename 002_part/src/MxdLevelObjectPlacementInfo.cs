/*
 * Serializable records for level layout. One describes the placement of one object on the grid:
 * its type, id, half width, cross line and one of four directions. The other is a level
 * configuration that holds a list of such placements.
 */
using UnityEngine;
using System.Collections.Generic;




[System.Serializable]
public class MxdLeveObjectPlacementInfo
{
	public int m_iObjId;
	public int m_halfWidth;
	public Point m_crossLine = new Point(0,0);
	public int m_iDir;
	public MxdLevelObjectType m_type = MxdLevelObjectType.eMLOT_unknown;
	
	public MxdLeveObjectPlacementInfo()
	{
		
	}
	
	public MxdLeveObjectPlacementInfo(MxdLevelObjectType type, int iObjID, int halfwidth, int crossX, int crossY, int iDir)
	{
		m_type = type;
		m_iObjId = iObjID;
		m_halfWidth = halfwidth;
		m_crossLine.x = crossX;
		m_crossLine.y = crossY;
		SetForward(iDir);
	}
	
	/// <summary>
	/// Builds C# source text for a constructor call whose arguments follow the six-parameter
	/// constructor's order.
	/// </summary>
	public string GetCodeString()
	{
		string str = "new MxdLeveObjectPlacementInfo(";
		str += "MxdLevelObjectType." + m_type + ", ";
		str += m_iObjId + ", ";
		str += m_halfWidth + ", ";
		str += m_crossLine.x + ", ";
		str += m_crossLine.y + ", ";
		str += m_iDir + ")";
		return str;
	}
	
	
	public Vector3 GetForward()
	{
		// Direction 0 or less faces +X, 1 faces -Z, 2 faces -X, and any other value faces +Z.
		if (m_iDir <= 0) return new Vector3(1, 0, 0);
		if (m_iDir == 1) return new Vector3(0, 0, -1);
		if (m_iDir == 2) return new Vector3(-1, 0, 0);
		return new Vector3(0, 0, 1);
	}
	
	/// <summary>
	/// iDir 0, 1, 2, 3
	/// </summary>
	/// <param name="iDir"></param>
	public void SetForward(int iDir)
	{
		m_iDir = Mathf.Clamp (iDir, 0, 3);
	}
}



[System.Serializable]
public class MxdLevelConfData
{
	public int 				m_id = 1234;
	public string 			m_name = "Name";
	public int				m_9GridCenterPosX = 0;
	public int				m_9GridCenterPosY = 0;
	public int				m_9GridDistance = 4;
	public int				m_LevelDataID = -1;
	public List<MxdLeveObjectPlacementInfo> m_LevelObjectList = new List<MxdLeveObjectPlacementInfo>();
	
	public MxdLevelConfData()
	{
		
	}
	
	/// <summary>
	/// The params are positional: grid centre X, grid centre Y, grid distance and level data id as
	/// boxed ints, then any number of placements. Fewer than four entries, or entries of other
	/// types, make the indexing or the casts throw.
	/// </summary>
	public MxdLevelConfData(int id, string name, params object[] param)
	{
		m_id = id;
		m_name = name;
		int paramIndex = 0;
		m_9GridCenterPosX = (int)param[paramIndex++];
		m_9GridCenterPosY = (int)param[paramIndex++];
		m_9GridDistance = (int)param[paramIndex++];
		m_LevelDataID = (int)param[paramIndex++];
		for(int i = paramIndex; i < param.Length; ++i)
		{
			m_LevelObjectList.Add((MxdLeveObjectPlacementInfo)param[paramIndex++]);
		}
	}
	
}
