/// <summary>
/// 客户端参数表 (ConfClientParam) 的下标：网页商城地址。
/// </summary>
public enum CLIENT_PARAM
{
	WEBSTORE_URL = 15,
}
