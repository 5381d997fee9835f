/// <summary>
/// State of a quest (quest_info.quest_state): 0 being done, 1 finished and waiting for its reward
/// (QuestScreen.IsCanSubmit), 2 ended, once its reward is taken (PNetCallback sets 2 on completion).
/// </summary>
public enum eQuestState
{
    eQST_Doing = 0,
    eQST_Finished = 1,
    eQST_Done = 2,
}
