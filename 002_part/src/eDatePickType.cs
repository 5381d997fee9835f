/// <summary>
/// Filters of the soldier lists: by use in the squad, by quality, by attack type.
/// </summary>
public enum eDatePickType
{
    DPT_ALL,
    DPT_InUse,
    DPT_LowerThanBlue,
    DPT_BlueAndHigher,
    DPT_SoldierTypeMelee,
    DPT_SoldierTypeRange,
    DPT_SoldierTypeMagic,
}
