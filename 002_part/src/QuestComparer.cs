/*
 * Sorts ConfQuest entries: nulls go last, then quests that uiQuestMgr.IsCanSubmit reports as
 * submittable come first, then ascending m_eQuestType, then descending server quest_state, and
 * finally descending quest_id.
 */
using System.Collections.Generic;

public class QuestComparer : IComparer<ConfQuest>
{
    public QuestComparer()
    {
    }

    public int Compare(ConfQuest a, ConfQuest b)
    {
        // 做null处理.
        if (a == null && b == null)
        {
            return 0;
        }
        else if (a == null && b != null)
        {
            // A null sorts after any non-null quest, so a null a returns 1.
            return 1;
        }
        else if (a != null && b == null)
        {
            return -1;
        }

        // Both quests' server records are fetched by m_iQuestID from the manager's
        // m_listAllPnetQuest, and the later steps read their state and id.
        PNet.quest_info m_aPnetQuestInfo = uiQuestMgr.Instance.m_listAllPnetQuest[a.m_iQuestID];
        PNet.quest_info m_bPnetQuestInfo = uiQuestMgr.Instance.m_listAllPnetQuest[b.m_iQuestID];
        HLog.Log(" a = " + m_aPnetQuestInfo.quest_state + " aID = " + a.m_iQuestID + " b = " + m_bPnetQuestInfo.quest_state
                     + " bID= " + b.m_iQuestID);
        // When both or neither can be submitted, the order falls through to the quest type.
        if (uiQuestMgr.Instance.IsCanSubmit(a, m_aPnetQuestInfo)
            && !uiQuestMgr.Instance.IsCanSubmit(b, m_bPnetQuestInfo))
        {
            return -1;
        }
        else if (!uiQuestMgr.Instance.IsCanSubmit(a, m_aPnetQuestInfo)
                 && uiQuestMgr.Instance.IsCanSubmit(b, m_bPnetQuestInfo))
        {
            return 1;
        }

        if (a.m_eQuestType < b.m_eQuestType)
        {
            return -1;
        }
        else if (a.m_eQuestType > b.m_eQuestType)
        {
            return 1;
        }

        // Higher state sorts first, so state 3 against state 1 returns -1 and a comes before b.
        if (m_aPnetQuestInfo.quest_state > m_bPnetQuestInfo.quest_state)
        {
            return -1;
        }
        else if (m_aPnetQuestInfo.quest_state < m_bPnetQuestInfo.quest_state)
        {
            return 1;
        }

        // Last tiebreak puts the higher id first, and equal ids give 0.
        if (m_aPnetQuestInfo.quest_id > m_bPnetQuestInfo.quest_id)
        {
            return -1;
        }
        else if (m_aPnetQuestInfo.quest_id < m_bPnetQuestInfo.quest_id)
        {
            return 1;
        }

        return 0;
    }
}
