/// <summary>
/// Modules that the story opens.
/// </summary>
public enum eMoudleID
{
    MOUDLE_FIRST_BLOOD_BOTTLE = 1,
    MOUDLE_HOT_TEACH = 2,
}
