/// <summary>
/// Errors of the first scene passed to uiAttachment.OnGameEndTimeOut.
/// </summary>
public enum HSHErrType
{
    UI_ERROR_DOWNLOAD = 1,
    UI_ERROR_TIMEOUT_IMAGE = 2,
}
