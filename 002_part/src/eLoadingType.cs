/// <summary>
/// Which battle the loading scene is loading.
/// </summary>
public enum eLoadingType
{
    ePveLoading,
    ePvpLoading,
}
