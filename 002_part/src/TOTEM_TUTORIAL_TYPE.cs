/// <summary>
/// Kinds of tutorial steps tied to quests.
/// </summary>
public enum TOTEM_TUTORIAL_TYPE
{
    TUTORIAL_MAIN,
    TUTORIAL_COMPLETEQUEST,
    TUTORIAL_FINISHEDQUEST,
}
