/// <summary>
/// A strategy: the conditions that must all hold, the actions it runs, and how long (ms) it lasts
/// once started (0: ends at once).
/// </summary>
[System.Serializable]
public class CeLueTemplete
{
    public int m_iID;
    public CeLueExecuteConditionItem[] m_CeLueExecuteConditionItems = new CeLueExecuteConditionItem[0];
    public CeLueActionItem[] m_CeLueActionItems = new CeLueActionItem[0];
    public int m_CelueStartLastTime;
}
