/// <summary>
/// Which side a player skill aims at (PlayerJinengTemplate.targetZhenying, a table number).
/// </summary>
public enum TargetZhenyingType
{
    ziJi = 0,           //自己
    youShan = 1,        //友方
    diDui = 2,          //敌对
    totalFriends = 3,   //全体友方
    totalEnemy = 4,     //全体敌方
    FriendInScreen = 5, //屏幕内友方
    EnemyInScreen = 6,  //屏幕内敌方
}
