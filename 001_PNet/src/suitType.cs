/// <summary>
/// 镶嵌类型
/// </summary>
public enum suitType
{
    /// <summary>
    /// 镶嵌宝石
    /// </summary>
    suit,
    /// <summary>
    /// 水晶
    /// </summary>
    fashion

}
