namespace PNet
{
    /// <summary>
    /// Kinds of the common operation results: the doType of a mail process reply (pNet deletes
    /// the mail on 0 and marks it read on 1, as MailOperationType asks), and the mail type of an
    /// attachment reply whose entries are a mixed gift bag (pNet dispatches type 11 per entry).
    /// </summary>
    public enum COMMON_OP_TYPE
    {
        COMMON_OP_DEL_MAIL = 0,
        COMMON_OP_READ_MAIL = 1,
        COMMON_OP_GET_MAILBOX_GIFT = 11
    }
}
