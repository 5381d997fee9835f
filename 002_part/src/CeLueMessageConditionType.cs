/// <summary>
/// Conditions under which a unit accepts a strategy message.
/// </summary>
public enum CeLueMessageConditionType
{
    mctInState = 0,     //处于某状态 (param 0: CeLueStateType)
    mctUnkown = -1,
}
