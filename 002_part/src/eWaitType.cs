/// <summary>
/// How a main-screen soldier event waits before it happens again: a time, or a number of tries.
/// </summary>
public enum eWaitType
{
    TIME,
    FREQUENCY,
}
