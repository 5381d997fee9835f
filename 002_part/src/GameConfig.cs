/// <summary>
/// Screen ids that screens post with their tutorial event (the RootScript.SCREEN_STATE of the
/// screen).
/// </summary>
public static class GameConfig
{
    public enum GetGuiInfo
    {
        PVE_ENTRANCE_SCREEN = (int)RootScript.SCREEN_STATE.PVE_ENTRANCE,
    }
}
