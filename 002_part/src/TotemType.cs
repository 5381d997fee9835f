/// <summary>
/// 士兵的元素属性。相克：火克土、土克水、水克火 (Conf.AttackDefenseFactor)。
/// </summary>
public enum TotemType
{
	Totem_none = 0,
	Totem_fire = 1,
	Totem_earth = 2,
	Totem_water = 3,
}
