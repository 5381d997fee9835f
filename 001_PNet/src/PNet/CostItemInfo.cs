namespace PNet
{
	/// <summary>
	/// cost_type is a byte, so only values 0 to 255 fit.
	/// </summary>
	public struct CostItemInfo
	{
		public byte		cost_type;		//消耗类型
		public int		cost_pos;		//位置
		public int		cost_value;		//消耗的数量
	};
}
