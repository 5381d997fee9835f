/*
 * Reports memory figures from native iOS functions, dividing each raw int by 1024 twice, so
 * 268435456 becomes 256. Other platforms skip the native call, and each method returns a fixed
 * 1024.
 */
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using UnityEngine;

public class MemoryToolsWrapper
{
    [DllImport("__Internal")]
    private static extern int _get_free_memory();

    [DllImport("__Internal")]
    private static extern int _get_used_memory();

    [DllImport("__Internal")]
    private static extern int _get_self_used_memory();

    public static float GetFreeMemory()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The division is done in float, so fractions are kept: 1572864 gives 1.5.
            return (_get_free_memory() / 1024f / 1024f);
        }
        return 1024f;
    }
    public static float GetUsedMemory()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return (_get_used_memory() / 1024f / 1024f);
        }
        return 1024f;
    }
    public static float GetSelfUsedMemory()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return (_get_self_used_memory() / 1024f / 1024f);
        }
        return 1024f;
    }
}
