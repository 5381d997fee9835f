/// <summary>
/// 战术卡升级花费的资源种类。
/// </summary>
public enum RESOURCE_TYPE
{
	NONE = 0,
	ORE = 1,
	MAGIC = 2,
	POWER = 3,
}
