namespace PNet
{
    /// <summary>
    /// Result of the first-recharge reward.
    /// </summary>
    public enum FIRST_RECHARGE_USED_FLAG
    {
        FLAG_HAVE_GOT_FIRST_RECHARGE_VIP = 1
    }
}
