/// <summary>
/// The effect of an in-game grow-up; the value is the index in
/// InGameGrowUpTemplate.eIGGJiNengTypeNames.
/// </summary>
public enum eIGGJiNengType
{
    eIGGJT_SoldierStrengthen = 0,   //小兵强化
    eIGGJT_LowerJiNengCD = 1,       //减技能冷却
    eIGGJT_LowerZhaoHuanCD = 2,     //减召唤冷却
    eIGGJT_AddIncoming = 3,         //增加收入
    eIGGJT_NotValid = 4,
}
