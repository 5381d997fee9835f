/// <summary>
/// 任务类型 (与 eQuestType 同值)。
/// </summary>
public enum QUEST_TYPE
{
	MAIN = 0,
	BRANCH = 1,
	DAILY = 2,
}
