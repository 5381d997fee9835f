/// <summary>
/// What a new-tutorial step waits for, as the guide table gives it.
/// </summary>
public enum eTutorialType
{
    eNone = 0,
    eEnterMainScene = 1,
    eOnClick = 2,
    eOnMask = 3,
    eOnHalo = 4,
    eOnMove = 5,
}
