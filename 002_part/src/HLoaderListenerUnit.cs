using System.Collections.Generic;

/// <summary>
/// A listener waiting for a named group of loader items. HLoader removes finished ids from
/// m_CheckList and moves their weight from m_iCurrentWeight into m_iCurrentCompleteWeight.
/// </summary>
public class HLoaderListenerUnit
{
    public string m_name;
    public HLoaderDelegate m_Listeners;
    public List<string> m_CheckList;
    public List<LoadingItem> m_ItemCallBackList = new List<LoadingItem>();
    public int m_iTotalWeight;
    public int m_iCurrentWeight;
    public int m_iCurrentCompleteWeight;

    public HLoaderListenerUnit(string name, HLoaderDelegate listener, List<string> checkList)
    {
        m_name = name;
        m_Listeners = listener;
        m_CheckList = checkList != null ? new List<string>(checkList) : new List<string>();
    }

    public bool Complete
    {
        get { return m_CheckList.Count == 0; }
    }

    /// <summary>
    /// Progress of the group, 0 to 1.
    /// </summary>
    public float Process
    {
        get
        {
            if (m_iTotalWeight <= 0)
            {
                return Complete ? 1f : 0f;
            }
            float process = (float)(m_iCurrentCompleteWeight + m_iCurrentWeight) / m_iTotalWeight;
            return process > 1f ? 1f : process;
        }
    }
}
