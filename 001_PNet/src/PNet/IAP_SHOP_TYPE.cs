namespace PNet
{
    /// <summary>
    /// Kind of an in-app purchase.
    /// </summary>
    public enum IAP_SHOP_TYPE
    {
        SHOP_PRODUCT = 0,
        SHOP_POWER = 1
    }
}
