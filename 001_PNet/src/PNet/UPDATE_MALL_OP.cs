namespace PNet
{
    /// <summary>
    /// Result of a mall update.
    /// </summary>
    public enum UPDATE_MALL_OP
    {
        UPDATE_MALL_COST_MONEY_SUCC = 0,
        UPDATE_MALL_ERR = 1
    }
}
