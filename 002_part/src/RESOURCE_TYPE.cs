/// <summary>
/// 战术卡升级花费的货币：值与 PlayerMagicScreen 的判断一致 (0 金币、1 钻石、7 体力)。
/// </summary>
public enum RESOURCE_TYPE
{
	ORE = 0,
	MAGIC = 1,
	POWER = 7,
}
