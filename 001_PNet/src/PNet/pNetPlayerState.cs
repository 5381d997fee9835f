namespace PNet
{
    /// <summary>
    /// The player state of a room broadcast (pNetMsgPlayerBroadcastState.playerState); the values
    /// are those of pNetRoomPlayerStatus.
    /// </summary>
    public enum pNetPlayerState
    {
        ready = 1,
        unready = 2,
        gamestart = 3,
        exit = 4,
        enter = 5,
        changehost = 6,
        gameend = 7,
        kick = 8
    }
}
