namespace PNet
{
    /// <summary>
    /// Kinds of the common operation results.
    /// </summary>
    public enum COMMON_OP_TYPE
    {
        COMMON_OP_READ_MAIL = 0,
        COMMON_OP_DEL_MAIL = 1,
        COMMON_OP_GET_MAILBOX_GIFT = 2
    }
}
