using System.Collections.Generic;

/// <summary>
/// What a level's map data (MapInfoData, by its name) needs: the art level, and the ids of its
/// source points, map objects and adventure NPCs. MapInfoData.GetArtConfCodeString writes a row as
/// this constructor's call: name, art level, then each id list as its count and its ids.
/// </summary>
[System.Serializable]
public class ConfLogicLevelRes
{
    public string m_logicLevelName = string.Empty;
    public int m_iArtLevel;
    public List<int> m_SourcePointList = new List<int>();
    public List<int> m_MapObjectList = new List<int>();
    public List<int> m_MxdNpcList = new List<int>();

    public ConfLogicLevelRes()
    {
    }

    public ConfLogicLevelRes(string name, int iArtLevel, params int[] lists)
    {
        m_logicLevelName = name;
        m_iArtLevel = iArtLevel;
        int i = 0;
        foreach (List<int> list in new List<int>[] { m_SourcePointList, m_MapObjectList, m_MxdNpcList })
        {
            int count = (i < lists.Length) ? lists[i++] : 0;
            for (int j = 0; j < count && i < lists.Length; j++)
            {
                list.Add(lists[i++]);
            }
        }
    }
}
