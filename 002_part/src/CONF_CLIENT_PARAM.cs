/// <summary>
/// 客户端参数表 (ConfClientParam) 的下标：官网地址。
/// </summary>
public enum CONF_CLIENT_PARAM
{
	OFFICIAL_WEBSITE = 16,
}
