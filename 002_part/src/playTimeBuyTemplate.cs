/// <summary>
/// 购买战斗时长的价格表的一行 (客户端不再读取，Conf.GetPlayTimeBuyTemplateByCount 总是返回空)。
/// </summary>
[System.Serializable]
public class playTimeBuyTemplate
{
}
