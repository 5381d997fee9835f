/// <summary>
/// State of a quest: being done, done and waiting for its reward, finished.
/// </summary>
public enum eQuestState
{
    eQST_Doing,
    eQST_Done,
    eQST_Finished,
}
