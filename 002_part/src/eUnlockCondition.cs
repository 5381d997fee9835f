/// <summary>
/// 任务的解锁条件 (ConfQuest.m_eUnLockCondition)：前置任务之外的图鉴或剧情条件。
/// </summary>
public enum eUnlockCondition
{
	eUCT_None = 0,
	eUCT_Library = 1,
	eUCT_Stroy = 2,
}
