/// <summary>
/// What a soldier standing on the main screen is doing.
/// </summary>
public enum eSoldierEventType
{
    IDLE_1,
    IDLE_2,
    IDLE_WEAK,
    ON_ATTACK,
    SKILL,
    SKILL_1,
    SKILL_2,
    DIE,
    FAINT,
    SLEEPING,
    TALKING,
    TRAINNING,
    TRAINNINTSOON,
    MOVINGHOME,
    MOVINGPOS,
    ROTATING,
}
