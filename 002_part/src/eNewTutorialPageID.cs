/// <summary>
/// Pages of the new tutorial.
/// </summary>
public enum eNewTutorialPageID
{
    ASSISTANT,
    TRAINER,
}
