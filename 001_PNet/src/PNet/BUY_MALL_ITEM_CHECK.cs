namespace PNet
{
    /// <summary>
    /// Result of a mall purchase (10354), in the order of BUY_SHOP_ITEM_RESULT.
    /// </summary>
    public enum BUY_MALL_ITEM_CHECK
    {
        BUY_MALL_ITEM_SUCCESS = 0,
        BUY_MALL_ITEM_NOT_EXIST = 1,
        BUY_MALL_ITEM_NOT_SUPPORT_SHOP = 2,
        BUY_MALL_ITEM_NOT_ENOUGH_MONEY = 3,
        BUY_MALL_ITEM_NOT_EQUAL_VIP = 4,
        BUY_MALL_ITEM_NOT_ENOUGH_LIMIT = 5,
        BUY_MALL_NOT_ENOUGH_MOUDLE_CARD = 6
    }
}
