/// <summary>
/// The event that makes a hero act; the value is the index in HeroActionTemplate.HeroEventTypeNames.
/// </summary>
public enum eHeroEventType
{
    eHET_BeAttacked = 0,    //受击事件
    eHET_Produce = 1,       //生产事件
    eHET_CastSpell = 2,     //施法事件
    eHET_GameEnd = 3,       //结局事件
    eHET_SearchEnemy = 4,   //索敌事件
    eHET_Unknown = -1,
}
