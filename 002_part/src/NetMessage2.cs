/// <summary>
/// Ids of the in-battle sync messages (the NetEventIDs values they travel under).
/// </summary>
public enum NetMessage2
{
    CommnRoadSign = 40009,
    CommnCompareData = 40012,
    CommnLoadStep = 40013,
    CommnResetSoldier = 40014,
    CommnAsyncTime = 40015,
    CommnHQDieInfo = 40016,
    CommnHQDieAction = 40017,
    CommnAutoInGameGrowUp = 40018,
    CommnEndPlayOutOfTime = 40026,
}
