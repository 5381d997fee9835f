/// <summary>
/// Events sent to a HLoaderListenerUnit's listener while its group of items downloads.
/// </summary>
public enum eHloaderEvent
{
    eHLE_GroupDownLoadStep,
    eHLE_GroupDownLoadItemStep,
    eHLE_GroupDownloadComplete,
    eHLE_GroupDownloadError,
    eHLE_ResLoadFail,
}
