/// <summary>
/// State of a LoadingItem. The order matters: Stop() resets states below doing, and the code
/// compares states with &lt; and &gt; (error sorts before ok and finishedDownload).
/// </summary>
public enum eLoadingState
{
    stoped,
    started,
    doing,
    error,
    ok,
    finishedDownload,
    finishedRead,
}
