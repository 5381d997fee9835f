/*
 * Static bridge from C# to natively linked login functions, resolved through DllImport
 * "__Internal" as used for statically linked plugins. Each public wrapper calls its native
 * function directly. The setters store the open ID, token, expiration and account type and log
 * each value; the getters read them back. The type reads 99 until setType replaces it.
 */
using System.Runtime.InteropServices;

public class WBWrapper
{
	[DllImport ("__Internal")]
	private static extern void _WBSetDebugMode();

	[DllImport ("__Internal")]
	private static extern void _WBInit();

	[DllImport ("__Internal")]
	private static extern void _WBLogin();

	[DllImport ("__Internal")]
	private static extern void _FBLogin();

	[DllImport ("__Internal")]
	private static extern void _GoogleLogin();

	[DllImport ("__Internal")]
	private static extern void _QQLogin();

    [DllImport("__Internal")]
    private static extern int _GetIDType();

	private static string m_openID = string.Empty;
	private static string m_token = string.Empty;
	private static string m_expiration = string.Empty;
	/// <summary>
	/// Starts at 99 and keeps that value until setType is called.
	/// </summary>
	private static int m_type = 99;


	public static void SetDebugMode()
	{
		_WBSetDebugMode();
	}

	public static void Init()
	{
		_WBInit();		
	}

	public static void WBLogin()
	{
		_WBLogin();
	}

	public static void FBLogin()
	{
		_FBLogin();
	}

	public static void GoogleLogin()
	{
		_GoogleLogin();
	}

	public static void QQLogin()
	{
		_QQLogin();
	}

	public static void WBAuthorize()
	{}

	public static void setOpenID(string openId)
	{
		m_openID = openId;
		HLog.Log("openid = " + m_openID);
	}

	public static string getOpenID()
	{	
		HLog.Log("openid = " + m_openID);
		return m_openID;
	}

	public static void setToken(string token)
	{
		m_token = token;
		HLog.Log("token = " + m_token);
	}

	public static string getToken()
	{
		return m_token;
	}

	public static void setExpiration(string expiration)
	{
		m_expiration = expiration;
		HLog.Log("expiration = " + expiration);
	}

	public static string getExpiration()
	{
		return m_expiration;
	}

	public static void setType(int type)
	{
		m_type = type;
		HLog.Log("type = " + type);
	}

	public static int getType()
	{
		return m_type;
	}

    public static int GetIDType()
    {
        // Queries the native side on every call instead of returning the stored m_type.
        return WBWrapper._GetIDType();
    }
}
