/// <summary>
/// One action of a strategy: what to do (cast a skill, search, stop on meeting enemies…) with its
/// parameters (cast: param 0 is the skill id), and how to pick the targets with their parameters.
/// </summary>
[System.Serializable]
public class CeLueActionItem
{
    public CeLueActionType m_ActionType = CeLueActionType.atUnkown;
    public int[] m_iActionParams = new int[3];
    public CeLueActionTargetSelectType m_ActionTargetSlectType = CeLueActionTargetSelectType.atstUnkown;
    public int[] m_iActionTargetSlectParams = new int[3];
}
