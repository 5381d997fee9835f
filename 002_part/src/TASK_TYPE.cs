/// <summary>
/// 任务系统 (TaskTemplate) 的任务类型。
/// </summary>
public enum TASK_TYPE
{
	MAIN = 0,
	BRANCH = 1,
	DAILY = 2,
}
