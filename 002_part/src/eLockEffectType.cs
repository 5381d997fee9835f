/// <summary>
/// 功能模块未解锁时的表现。
/// </summary>
public enum eLockEffectType
{
	eLET_Invisible = 0,
	eLET_CannotClick = 1,
}
