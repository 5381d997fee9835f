namespace PNet
{
    /// <summary>
    /// Ids of the messages that may go out on a connection before it is logged in (see
    /// TcpInterface.IsLoginPacket); ACK_ONLINETIME_TEST is the ping answer that restarts the
    /// receive-time log.
    /// </summary>
    public enum PNetMessageIds
    {
        REQ_LOGIN = 10001,
        REQ_RESTORE_SESSION_MF = 10048,
        REQ_ANONYMOUSLY_LOGIN_MF = 12001,
        INQUIRY_PACKAGE_SIZE = 12011,
        AIROBOT_GETCODE = 13153,
        REQ_PKID = 16001,
        ACK_ONLINETIME_TEST = 20018,
        REQ_PKID_2 = 30001
    }
}
