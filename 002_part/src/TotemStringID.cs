/// <summary>
/// Text ids of the soldier statistics line; each value is the text id its name carries.
/// </summary>
public enum TotemStringID
{
    kTotemString_id_36000057_soldier_statistic_82 = 36000057,
    kTotemString_id_36000058_soldier_statistic_83 = 36000058,
    kTotemString_id_36000059_soldier_statistic_84 = 36000059,
    kTotemString_id_36000060_soldier_statistic_85 = 36000060,
    kTotemString_id_36000061_soldier_statistic_86 = 36000061,
}
