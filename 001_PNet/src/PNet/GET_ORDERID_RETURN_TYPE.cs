namespace PNet
{
    /// <summary>
    /// Result of 13128 (order id).
    /// </summary>
    public enum GET_ORDERID_RETURN_TYPE
    {
        GET_ORDERID_SUCCESS = 0,
        GET_ORDERID_NOT_SHOP_ITEM = 1,
        GET_ORDERID_CANT_BUY_BY_RMB = 2,
        GET_ORDERID_CANT_BUY_MCARD_BY_PRODUCT = 3
    }
}
