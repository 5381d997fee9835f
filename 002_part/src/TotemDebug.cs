/// <summary>
/// Battle-side log calls; they go to HLog.
/// </summary>
public class TotemDebug
{
    public static void LogWarning(object message)
    {
        HLog.LogWarning(message);
    }
}
