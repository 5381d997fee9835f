/// <summary>
/// State of a soldier (SoldierBaseInfo.soldier_state), one byte on the wire.
/// </summary>
public enum SOLDIER_STATE : byte
{
    SOLDIER_IDLE = 0,
    SOLDIER_TRAINING = 1,
    training = SOLDIER_TRAINING
}
