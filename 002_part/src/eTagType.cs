/// <summary>
/// 任务界面的页签，与任务类型一一对应。
/// </summary>
public enum eTagType
{
	eTT_MAIN = 0,
	eTT_BRANCH = 1,
	eTT_DAILY = 2,
}
