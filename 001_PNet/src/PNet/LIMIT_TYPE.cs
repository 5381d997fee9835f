namespace PNet
{
    /// <summary>
    /// Limit kinds (LimitInfo.limit_type) beyond the shop limits 1 to 3.
    /// </summary>
    public enum LIMIT_TYPE
    {
        LIMIT_FIRST_RECHARGE_TYPE = 4,
        LIMIT_BUYGOLD = 5
    }
}
