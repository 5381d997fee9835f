/// <summary>
/// 功能模块解锁时的表现。
/// </summary>
public enum eUnlockEffectType
{
	eUET_CanClick = 0,
	eUET_FadeIn = 1,
}
