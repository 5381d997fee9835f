/// <summary>
/// 界面音效种类：值是 UISoundConfig.UISoundTypeNames 中名称的下标。
/// </summary>
public enum eUISoundType
{
	/// <summary>
	/// Minus one lies outside any name list, so it marks no valid sound type.
	/// </summary>
	eUIST_NotValid = -1,
	eUIST_Event_PVPWin = 7,
	eUIST_Event_PVPLose = 8,
	eUIST_Event_PVEWin = 9,
	eUIST_Event_PVELose = 10,
	eUIST_Event_PVPReward = 11,
	eUIST_Event_PVEReward = 12,
}
