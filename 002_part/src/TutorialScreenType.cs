/// <summary>
/// Screen ids that screens post with their tutorial event; the tutorial starts only on the screen
/// that is current (RootScript.SCREEN_STATE).
/// </summary>
public enum TutorialScreenType
{
    TSCR_MainUIScreenQuest = (int)RootScript.SCREEN_STATE.MAINUI_SCREEN,
}
