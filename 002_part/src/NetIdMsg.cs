/// <summary>
/// Ids of the battle's player and result messages (the NetEventIDs values they travel under).
/// </summary>
public enum NetIdMsg
{
    eMsgIdRewardInfo = 40003,
    eMsgIdExchangeResourceMsg = 40019,
    eMsgIdSurrendRequestMsg = 40020,
    eMsgIdSurrendActionMsg = 40021,
    eMsgIdSurrendVoteAskMsg = 40022,
    eMsgIdSurrendVoteAnswMsg = 40023,
    eMsgIdPlayerScoreMsg = 40024,
    eMsgIdResetAsyncTime = 40028,
    eMsgIdReqGameEnd = 40029,
    eMsgIdBackToMainUI = 40030,
    eMsgIdSoldierKillMsg = 40031,
    eMsgIdSecTimeOfServer = 48000,
}
