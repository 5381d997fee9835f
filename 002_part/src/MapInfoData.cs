/*
 * A ScriptableObject asset that stores one map: its grid layout (origin, size, cell width, cell
 * counts, blocked cell indices, terrain heights, lighting colours) and a list of placement records
 * for each kind of object. The two methods write the art level ID and the IDs of the source
 * points, map objects and NPCs into a single line of text. One writes it as a C# constructor
 * expression and the other as a "||"-separated string of typed parameters.
 */
using UnityEngine;
using System.Collections.Generic;
public class MapInfoData : ScriptableObject
{
	public string m_name = "MapInfo";
	public List<int> blockCellIdx = new List<int>();		//不可走的cell的索引
	public ConfLevelPlayType m_type;
	public int m_artLevelID;
	public Vector3 mLeftUpConer;		//左上角当是坐标原点
	public float mWidth;
	public float mHeight;
	public float cellWidth;
	public int mZCount;
	public int mXCount;
	public float mSoldierEmissive = 0.5f;	//地图上其他士兵的亮度
	public Color mEnvironmentColor = Color.white;	//环境的颜色
	public float m_averageHeight;
	
	public List<float>  mTerrainHeightList = new List<float>();
	public List<HeadQuarterPlacementInfo> HQInfo = new List<HeadQuarterPlacementInfo>();
	public List<SourcePointPlacementInfo> SPInfo = new List<SourcePointPlacementInfo>();
	public List<PathNodeCTlPlacementInfo> PNInfo = new List<PathNodeCTlPlacementInfo>();//pathnode一定  不能再运行时改变信息   所以没有直接使用	PathNode
	public List<RoadSignPlacementInfo> RSInfo = new List<RoadSignPlacementInfo>();
	public MxdBasePlacementInfo mMxdInfo;
	public List<MapObjectPlacementInfo> MOInfo = new List<MapObjectPlacementInfo>();
	public List<MxdNPCPlacementInfo> MXDNPCInfo = new List<MxdNPCPlacementInfo>();
	public List<int> mStartPathNodeList = new List<int>();

	public string GetArtConfCodeString()
	{
		string f = "new ConfLogicLevelRes(";
		f = f + "\"" + m_name + "\", " ;
		f = f + m_artLevelID + ", " ;
		f = f + SPInfo.Count + ", " ;
		// Each list is written as its count followed by its IDs, so the length of each list can be
		// read back from the flat argument sequence.
		for(int i=0;i<SPInfo.Count;i++)
		{
			f = f + SPInfo[i].m_ID + ", " ;
		}

		f = f + MOInfo.Count + ", " ;
		for(int i=0;i<MOInfo.Count;i++)
		{
			f = f + MOInfo[i].m_ID + ", " ;
		}
		f = f + MXDNPCInfo.Count + ", " ;
		for(int i=0;i<MXDNPCInfo.Count;i++)
		{
			f = f + MXDNPCInfo[i].m_iID + ", " ;
		}

		// Every count step appends ", ", so the string always ends with it and the last two
		// characters are dropped before closing. Example: name "A", art ID 5, one source point
		// with ID 7 and no objects or NPCs gives new ConfLogicLevelRes("A", 5, 1, 7, 0, 0).
		f = f.Substring(0, f.Length-2);
		f += ")";
		return f;
	}
	
	public string  GetArtConfCodeStringTxt()
	{
		// Each value gets an s- (string) or i- (int) prefix and a "||" suffix, and the string ends
		// with "<<". Nothing is trimmed, so the same example gives
		// DataParam:s-A||i-5||i-1||i-7||i-0||i-0||<<.
		string f = "DataParam:";
		f = f + "s-" + m_name + "||";
		f = f + "i-" + m_artLevelID + "||";
		f = f + "i-" + SPInfo.Count + "||";
		for(int i=0;i<SPInfo.Count;i++)
		{
			f = f + "i-" + SPInfo[i].m_ID + "||";
		}

		f = f + "i-" + MOInfo.Count + "||";
		for(int i=0;i<MOInfo.Count;i++)
		{
			f = f + "i-" + MOInfo[i].m_ID + "||";
		}

		f = f + "i-" + MXDNPCInfo.Count + "||";
		for(int i=0;i<MXDNPCInfo.Count;i++)
		{
			f = f + "i-" + MXDNPCInfo[i].m_iID + "||";
		}

		f = f + "<<";
		return f;

	}
}
