/// <summary>
/// 协议包里的定义。PRODUCT_TYPE 下是以 PNetPacket.PRODUCT_TYPE.X 写出的货币与物品种类，与全局 PRODUCT_TYPE 同值。
/// </summary>
public static class PNetPacket
{
	/// <summary>
	/// Inside PNetPacket this nested name hides the top-level enum, so global:: is needed to reach
	/// it.
	/// </summary>
	public static class PRODUCT_TYPE
	{
		public const global::PRODUCT_TYPE CARD_DIAMOND = global::PRODUCT_TYPE.CARD_DIAMOND;
		public const global::PRODUCT_TYPE CARD_GOLD = global::PRODUCT_TYPE.CARD_GOLD;
		public const global::PRODUCT_TYPE CARD_SKILL = global::PRODUCT_TYPE.CARD_SKILL;
		public const global::PRODUCT_TYPE QING_TONG_SKILL = global::PRODUCT_TYPE.QING_TONG_SKILL;
	}
}
