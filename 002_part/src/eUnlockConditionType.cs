/// <summary>
/// 功能模块的解锁条件 (UnlockMoudleInfo.m_Condition)。
/// </summary>
public enum eUnlockConditionType
{
	eUCT_None = 0,
	eUCT_PlayerLevel = 1,
	eUCT_StoryEnd = 2,
	eUCT_Manual = 3,
}
