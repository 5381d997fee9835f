/// <summary>
/// State of a friend stamina button as the server sends it: 0 can act, 1 done, 2 not available.
/// </summary>
public enum eStateType
{
    STATE_0 = 0,
    STATE_1 = 1,
    STATE_2 = 2,
}
