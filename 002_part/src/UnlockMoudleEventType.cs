/// <summary>
/// Why the unlock handlers are called: first setup, or a module that changed state.
/// </summary>
public enum UnlockMoudleEventType
{
    eUMET_Init,
    eUMET_Change,
}
