/// <summary>
/// 任务类型 (ConfQuest.m_eQuestType)。
/// </summary>
public enum eQuestType
{
	eMain = 0,
	eBranch = 1,
	eDaily = 2,
}
