/*
 * Forwards calls from C# to native store functions linked into the iOS player through
 * DllImport("__Internal"). Each public static method wraps one extern and passes its arguments
 * through unchanged. None of these calls returns a value to C#, so any result has to come back by
 * some other route. The externs only resolve where that native library is linked into the build.
 */
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using UnityEngine;

public class AppStoreWrapper
{
    [DllImport("__Internal")]
    private static extern void _RequestProducts(int len, int[] product_ids);

    [DllImport("__Internal")]
    private static extern void _CanMakePayment();

    [DllImport("__Internal")]
    private static extern void _StartObserver();

    [DllImport("__Internal")]
    private static extern void _StopObserver();

    [DllImport("__Internal")]
    private static extern void _PayProduct(int product_id);

    [DllImport("__Internal")]
    private static extern void _FinishPayment(string product_id);

    [DllImport("__Internal")]
    private static extern void _ShowAlertView(string msg);

    [DllImport("__Internal")]
    private static extern void _SetUp();

    public static void RequestProducts(int len, int[] product_ids)
    {
        // len is passed beside the array and is not checked against product_ids.Length, so the
        // caller has to keep the two in step.
        _RequestProducts(len, product_ids);
    }
    public static void CanMakePayment()
    {
        _CanMakePayment();
    }
    public static void StartObserver()
    {
        _StartObserver();
    }
    public static void StopObserver()
    {
        _StopObserver();
    }
    public static void PayProduct(int product_id)
    {
        _PayProduct(product_id);
    }

    /// <summary>
    /// 显示提示信息
    /// </summary>
    /// <param name="msg"></param>
    public static void ShowAlertView(string msg)
    {
        _ShowAlertView(msg);
    }
    /// <summary>
    /// 完成交易订单项，这样此次支付才真正的生效
    /// </summary>
    /// <param name="product_id"></param>
    public static void FinishPayment(string product_id)
    {
        // Takes the product id as a string, while PayProduct and RequestProducts take ints.
        _FinishPayment(product_id);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public static void SetUp()
    {
        _SetUp();
    }
}
