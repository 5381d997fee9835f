using UnityEngine;

/// <summary>
/// "AttackTarget": attack the target object (a soldier) or the headquarters of the target party.
/// </summary>
public class EVENT_AttackTarget : SEvent
{
    public int iTargetParty = -1;
    public TargetType m_iTargetType = TargetType.Enemy;
    public GameObject target = null;

    public EVENT_AttackTarget() : base(SEvent.AttackTarget)
    {
    }
}
