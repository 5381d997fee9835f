/// <summary>
/// 教学步骤编号 (TutorialInfoTemplate.StepID)。
/// </summary>
public enum TUTORIAL_STEP
{
	NONE = 0,
}
