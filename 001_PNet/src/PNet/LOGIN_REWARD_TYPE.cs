namespace PNet
{
    /// <summary>
    /// Kind of the daily login reward of the gateway login reply.
    /// </summary>
    public enum LOGIN_REWARD_TYPE : byte
    {
        LOGIN_REWARD_NONE = 0
    }
}
