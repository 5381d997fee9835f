/// <summary>
/// What a strategy message does to strategies: deactivate, activate or run at once the strategies
/// of the listed ids.
/// </summary>
[System.Serializable]
public class MessageControlItem
{
    public CeLueMessageContolType m_MessageControlType = CeLueMessageContolType.mctUnkown;
    public int[] m_iTargetCeLueIDs = new int[0];
}
