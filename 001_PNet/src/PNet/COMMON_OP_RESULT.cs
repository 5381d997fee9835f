namespace PNet
{
    /// <summary>
    /// Result byte of the common operations (mail read, delete, gift).
    /// </summary>
    public enum COMMON_OP_RESULT
    {
        COMMON_OP_SUCC = 0,
        COMMON_OP_FAIL = 1,
        COMMON_OP_CONTINUE = 2,
        COMMON_OP_STOP = 3
    }
}
