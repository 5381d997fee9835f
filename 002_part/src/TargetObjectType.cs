/// <summary>
/// Whom a soldier skill aims at (SoldierSkillTemplate.TargetObject, a table number).
/// </summary>
public enum TargetObjectType
{
    ziJi = 0,               //自己
    youShanTarget = 1,      //友方
    diDuiTarget = 2,        //敌对
    diDuiAndZiJi = 3,       //敌对和自己
    diDuiYuanCheng = 4,     //敌对远程
}
