namespace PNet
{
    /// <summary>
    /// Result of the friend operations.
    /// </summary>
    public enum pnet_opt_ret_code
    {
        POC_SUCC = 0,
        POC_ALREADY_FRIEND = 1
    }
}
