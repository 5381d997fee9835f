/// <summary>
/// The damage totals the battle keeps: base, critical (会心), special-soldier and all.
/// </summary>
public enum eHurtType
{
    eBaseHurt = 0,
    eHuiXinHurt = 1,
    eSpecialSolHurt = 2,
    eTotalHurt = 3,
}
