/// <summary>
/// 通用引导的手势：点一下或拖动。
/// </summary>
public enum eEventFunction
{
	ePoint = 0,
	eMove = 1,
}
