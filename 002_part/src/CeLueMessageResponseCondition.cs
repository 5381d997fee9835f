/// <summary>
/// A condition a unit checks before it accepts a strategy message.
/// </summary>
[System.Serializable]
public class CeLueMessageResponseCondition
{
    public CeLueMessageConditionType m_ConditionType = CeLueMessageConditionType.mctUnkown;
    public int[] m_Params = new int[3];
}
