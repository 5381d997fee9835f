using UnityEngine;

/// <summary>
/// "MoveToTarget": walk to the target object (a soldier or a headquarters) of the target party.
/// </summary>
public class EVENT_MoveToTarget : SEvent
{
    public int iTargetParty = -1;
    public TargetType m_TargetType = TargetType.Enemy;
    public GameObject target = null;

    public EVENT_MoveToTarget() : base(SEvent.MoveToTarget)
    {
    }
}
