/// <summary>
/// A soft event of the soldier state machine. ID is the event name that the transition table
/// (GameConf.Instance.SoldierTransitions) lists under EVENT.
/// </summary>
public class SEvent
{
    public const string AttackTarget = "AttackTarget";
    public const string AttackHeadquarter = "AttackHeadquarter";
    public const string AttackTargetDie = "AttackTargetDie";
    public const string KillDie = "KillDie";
    public const string MoveToTarget = "MoveToTarget";

    public string ID = string.Empty;

    public SEvent()
    {
    }

    public SEvent(string id)
    {
        ID = id;
    }
}
