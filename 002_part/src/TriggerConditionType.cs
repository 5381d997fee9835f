/// <summary>
/// When a level wave event fires: after a time (s) or when the headquarters' hp falls to a percent.
/// </summary>
public enum TriggerConditionType
{
    unknown = 0,
    time = 1,
    Hprate = 2,
}
