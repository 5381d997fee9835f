/*
 * Unity asset holding one level's id, name, grid centre and distance, level data id and object
 * placements.
 */
using System.Collections.Generic;
using UnityEngine;


public class MxdLevelData : ScriptableObject
{
	//这是一个纯数据类
	public int m_id = 1234;
	public string m_name = "Name";
	public int m_9GridCenterPosX;
	public int m_9GridCenterPosY;
	public int m_9GridDistance = 4;
	public int m_LevelDataID = -1;
	public List<MxdLeveObjectPlacementInfo> m_LevelObjectList = new List<MxdLeveObjectPlacementInfo>();

	/// <summary>
	/// Only id and name are set; the other fields keep their declared defaults.
	/// </summary>
	public static MxdLevelData GetMxdLevelData(int id, string name, params object[] param)
	{
		MxdLevelData data = MxdLevelData.CreateInstance<MxdLevelData>();
		data.m_id = id;
		data.m_name = name;
		return data;
	}
}
