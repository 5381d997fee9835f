/// <summary>
/// Log types for HLog.LogInfo, which prints a type only when it is at or above the current one.
/// </summary>
public enum eLogInfo
{
    eLogInfo_debug,
    eLogInfo_normal,
    info_ResLoader,
    ERRORS,
    eLogInfo_error,
}
