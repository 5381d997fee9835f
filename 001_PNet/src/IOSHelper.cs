/*
 * Returns device identifiers and opens URLs through native iOS functions. Each method branches on
 * Application.platform, so only the iPhone player calls into native code. On other platforms the
 * address getter returns "0", the IDFA getter returns an empty string, and OpenURL does nothing.
 * Native results arrive as pointers and are turned into managed strings with
 * Marshal.PtrToStringAuto.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class IOSHelper
{
    public enum MAC_TYPE
    {
        LOCAL,
        WIFI,
        BLUETOOTH
    }

    [DllImport ("__Internal")]
    private static extern IntPtr _GetMacAddress(string type);

    [DllImport ("__Internal")]
    private static extern IntPtr _GetDeviceIDFA();

    [DllImport ("__Internal")]
    private static extern void _OpenURL(string url);


    public static string GetDeviceMacAddress(MAC_TYPE mac_type) {
        switch (Application.platform) {
        case RuntimePlatform.WindowsEditor:
            return "0";
        case RuntimePlatform.IPhonePlayer:
            string mac_address = null;
            // LOCAL asks for en0 and WIFI asks for ap0. BLUETOOTH matches neither branch, so on
            // iPhone it returns null rather than "0".
            if (mac_type == MAC_TYPE.LOCAL)
            {
                mac_address = Marshal.PtrToStringAuto(_GetMacAddress("en0"));
            }
            else if (mac_type == MAC_TYPE.WIFI) 
            {
                mac_address = Marshal.PtrToStringAuto(_GetMacAddress("ap0"));
            }
            return mac_address;
        case RuntimePlatform.Android:
            return "0";
        default:
            return "0";
        }
    }

    public static string GetDeviceIDFA()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
                return "";
            case RuntimePlatform.IPhonePlayer:
                string IDFA = null;
                IDFA = Marshal.PtrToStringAuto(_GetDeviceIDFA());
                return IDFA;
            case RuntimePlatform.Android:
                return "";
            default:
                return "";
        }
    }

	public static void OpenURL(string url)
	{
		// Only the iPhone player forwards the address. The editor, Android and every other
		// platform drop it without any error.
		switch (Application.platform)
		{
			case RuntimePlatform.WindowsEditor:
				break;
			case RuntimePlatform.IPhonePlayer:
				_OpenURL(url);
				break;
			case RuntimePlatform.Android:
				break;
			default:
				break;
		}
	}

}
