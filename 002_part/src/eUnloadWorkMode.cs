/// <summary>
/// When ResManager unloads cached packages: never, or after a time-out without use.
/// </summary>
public enum eUnloadWorkMode
{
    NeverUnload,
    TimeOut,
}
