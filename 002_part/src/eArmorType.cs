/// <summary>
/// 受击音效按护甲种类分组；作为受击音效表的列下标。
/// </summary>
public enum eArmorType : int
{
	eAT_Bu,//布甲
	eAT_Pi,//皮甲
	eAT_Jia,//铠甲
	/// <summary>
	/// -1 lies outside the column range. undefined has the same value, so both compare equal.
	/// </summary>
	eAT_NotValid = -1,
	undefined = eAT_NotValid,
}
