/// <summary>
/// The system an in-game grow-up belongs to; the value is the index in
/// InGameGrowUpTemplate.eIGGSystemTypeNames.
/// </summary>
public enum eIGGSystemType
{
    eIGGST_Soldier = 0,     //小兵
    eIGGST_Magic = 1,       //魔法
    eIGGST_Summon = 2,      //召唤
    eIGGST_Income = 3,      //收入
    eIGGST_Talent = 4,      //天赋
    eIGGST_NotValid = 5,
}
