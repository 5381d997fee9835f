/*
 * Bridges to the Android activity through AndroidJavaObject, calling activity methods by name for
 * login, charging, account switching, the float view and player info. It keeps the ids and price
 * details those calls need in static fields. The static constructor resets the fields and, only on
 * Android, fetches UnityPlayer.currentActivity. On any other platform mCurrentActivity stays null,
 * and every method that calls it throws NullReferenceException. The setters ignore empty strings,
 * so a stored id is kept until a non-empty value replaces it.
 */
using System.Security.Cryptography;
using UnityEngine;

public class Prironor
{
    private static AndroidJavaObject mCurrentActivity = null;

    private static string m_openId = string.Empty; 
	
	private static string m_gameId = string.Empty; 
	
	private static string m_sessionId = string.Empty;

	private static string m_channelId = string.Empty;

    public static string m_price = string.Empty;

    public static string m_productDes = string.Empty;

    public static string m_playerlevel;

    public static string m_playerName;

    public static string m_serverName;

    public static string m_playerId;

    static Prironor()
	{
        m_openId = string.Empty;
        m_gameId = string.Empty;
        m_sessionId = string.Empty;
        m_channelId = string.Empty;
        m_price = string.Empty;
        m_productDes = string.Empty;

        if (Application.platform != RuntimePlatform.Android)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            mCurrentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
	}

    public static void ShowLogin()
    {
        mCurrentActivity.Call("Showlogin");
    }

    public static void ShowTencentLogin(string loginType)
    {
        mCurrentActivity.Call("Showlogin", loginType);
    }

    public static void SetOpenId(string str)
	{
		// An empty string leaves the previous value in place. null does not equal string.Empty, so
		// a null argument is stored; the other three setters behave the same way.
		if (str != string.Empty) 
		{
			m_openId = str;
				}
			}
	public static void SetGameId(string str) 
	{
		if (str != string.Empty) 
		{
			m_gameId = str;
				}
			}
	
	public static void SetSessionId(string str) 
	{
		if (str != string.Empty)
		{
			m_sessionId = str;    
				}
			}
	
	public static void SetChannelId(string str) 
	{
		if (str != string.Empty)
		{
			m_channelId = str;    
				}
			}
	
	public static string GetOpenId() 
	{
        return m_openId;
    }

	public static string GetGameId() 
	{
		return m_gameId;
    }

	public static string GetSessionId() 
	{
		return m_sessionId;    
            }

    public static string GetChannelId()
    {
        // An empty channel id reads as "0", while the other getters return empty strings as they
        // are.
        if (m_channelId == string.Empty)
        {
            return "0";
        }
        else
        return m_channelId;
    }

    public static void SetPriceWithDes(string price, string productDes)
    {
        m_price = price;
        m_productDes = productDes;
    }

	public static void ShowChargeWithPrice(string shopId, string serverId) 
	{
        // Needs SetPriceWithDes called first with non-empty values. If the shop id, price or
        // description is empty, the call is skipped without an error, and serverId is not checked
        // at all.
        if (shopId != string.Empty && m_price != string.Empty && m_productDes != string.Empty)
        {
		    mCurrentActivity.Call ("ShowChargeWithPrice", m_price, m_productDes , shopId, serverId);
        }
	}
	
	public static void ChangeAccount () 
	{
		mCurrentActivity.Call("ChangeAccount");
	}

    public static void SwitchAccount()
    {
        mCurrentActivity.Call("SwitchAccount");
    }

    public static void ShowFloatView()
    {
        mCurrentActivity.Call("ShowFloatView");
    }

    public static void HideFloatView()
    {
        mCurrentActivity.Call("HideFloatView");
    }

    public static void EnterGameCenter()
    {
        mCurrentActivity.Call("EnterGameCenter");
    }

    public static void SetXiaomi()
    {
        // Sends the level and name stored by SetExtraBundle, so SetExtraBundle must run first;
        // otherwise both arguments are null.
        mCurrentActivity.Call("SetXiaomiBundle", m_playerlevel, m_playerName, m_openId);
    }

    public static void SetExtraBundle(string serverId, string serverName) 
    {
        // Reads the local player from PNet.pNet.Instance three times and stores the id and level
        // as strings. It then passes them to the activity together with the server values.
        m_playerId = PNet.pNet.Instance.GetLocalPlayer().GetPlayerId().ToString();
        m_playerlevel = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLevel().ToString();
        m_playerName = PNet.pNet.Instance.GetLocalPlayer().GetPlayerName();
        mCurrentActivity.Call("SetExtraBundle", m_playerId, m_playerName, m_playerlevel, serverId, serverName);
    }
}
