/*
 * Result codes of the mall purchase reply; each number matches the same-numbered
 * BUY_MALL_ITEM_CHECK value, so either enum reads it.
 */
namespace PNet
{
    /// <summary>
    /// Result of 10354 (buy mall item).
    /// </summary>
    public enum BUY_SHOP_ITEM_RESULT
    {
        /// <summary>
        /// Zero is the only success code; 1 to 6 each name a reason the purchase was refused.
        /// </summary>
        BUY_SHOP_ITEM_SUCCESS = 0,
        BUY_SHOP_ITEM_NOT_EXIST = 1,
        BUY_SHOP_ITEM_NOT_SHOP_ITEM = 2,
        BUY_SHOP_ITEM_NOT_ENOUGH_MONEY = 3,
        BUY_SHOP_ITEM_NOT_VIP_LEVEL = 4,
        BUY_SHOP_ITEM_REACH_LIMIT = 5,
        BUY_SHOP_ITEM_CANT_BUY_MCARD_BY_PRODUCT = 6
    }
}
