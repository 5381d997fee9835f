namespace PNet
{
    /// <summary>
    /// Result byte of the config and update replies.
    /// </summary>
    public enum MESSAGE_RESULT
    {
        MESSAGE_SUCC = 0,
        MESSAGE_WRONG = 1
    }
}
