// Named tutorialStep.enum.cs: a file named tutorialStep.cs would clash with TutorialStep.cs (the compiler takes
// source paths without regard to case and drops one of them).
/// <summary>
/// Screen ids that buttons post with their tutorial event (see RootScript.SCREEN_STATE).
/// </summary>
public enum tutorialStep
{
    BTN_BACKFROM_MAILBOX = (int)RootScript.SCREEN_STATE.MAILBOX_SCREEN,
}
