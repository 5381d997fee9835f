/// <summary>
/// The fixed animation clips of a soldier model; the doll tables give them by number.
/// </summary>
public enum eFixedAnimName
{
    eFAN_Unknown = -1,
    eIdle_1 = 0,
    eIdle_2,
    eIdle_weak,
    eOn_ttack,
    eSkill,
    eSkill_1,
    eSkill_2,
    eDie,
    eFaint,
    eAnimStand,
    OnRun,
}
