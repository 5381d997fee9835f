// Stands in for the Android side of the SDKs that the code reaches through AndroidJavaClass/AndroidJavaObject:
// com.unity3d.player.UnityPlayer (its currentActivity) and the game's activity, which carries the sign-in (Prironor
// login, Google sign-in), billing and device-check methods. Answers come back as the Java side sends them, through
// UnitySendMessage to the code's own callbacks. Sign-in signs in StandInSdk.Account; billing answers unpaid (no
// purchase is made, nothing is sent back); device checks answer plainly: no mod app installed, enough memory, Wi-Fi on.
// The push registration hands its device token (SetDeviceToken) when the activity is reached; the exit dialog
// (ExitDialog) stands in as confirmed: the app quits. The account change (ChangeAccount) signs the account out and hands
// the game back to its login (OnReLogin), where signing in again signs in the same account. The game center's entry
// (EnterGameCenter) says in the log that it was asked.
using UnityEngine;

public static class AndroidActivityStandIn
{
	public const string UnityPlayerClass = "com.unity3d.player.UnityPlayer";
	public const string ActivityClass = "com.unity3d.player.UnityPlayerActivity";

	// total memory in kB, as the activity's GetAvailMemory reports it (2 GB)
	const string TotalMemoryKb = "2097152";
	// the push registration's device token
	const string DeviceToken = "standin-device-token-0001";

	static AndroidActivityStandIn()
	{
		AndroidJavaObject.Register(UnityPlayerClass, UnityPlayer);
		AndroidJavaObject.Register(ActivityClass, Activity);
	}

	static object UnityPlayer(string member, object[] args)
	{
		if (member == "currentActivity")
		{
			StandInSdk.SendToScripts("SetDeviceToken", DeviceToken);
			return new AndroidJavaObject(ActivityClass);
		}
		return null;
	}

	static object Activity(string member, object[] args)
	{
		string account = StandInSdk.Account;
		switch (member)
		{
			case "Showlogin":
				// Prironor login: "openId|gameId|sessionId|channelId" to LD_loginCallback, or a cancel
				if (string.IsNullOrEmpty(account)) StandInSdk.SendToScripts("LD_LoginCancle", "");
				else StandInSdk.SendToScripts("LD_loginCallback", account + "|1|" + account + "-session|0");
				return null;
			case "OnSignInGoogleClick":
				if (string.IsNullOrEmpty(account)) StandInSdk.SendToScripts("OnGoogleSignInError", "0");
				else StandInSdk.SendToScripts("OnGoogleAndroidLoginCallBack", account);
				return null;
			case "GetAvailMemory":
				StandInSdk.SendToScripts("Memory_Check_Callback", TotalMemoryKb);
				return null;
			case "CheckInternetConnectionStatusWifi":
				return true;
			case "ExitDialog":
				StandInSdk.Post(Application.Quit);
				return null;
			case "ChangeAccount":
				StandInSdk.SendToScripts("OnReLogin", "");
				return null;
			case "PayItem":
			case "ShowChargeWithPrice":
				Debug.Log("Billing stand-in: " + member + " " + string.Join(",", args) + (StandInSdk.Paid ? " paid" : " unpaid"));
				return null;
			case "EnterGameCenter":
				Debug.Log("Game center stand-in: EnterGameCenter asked");
				return null;
			default:
				// CheckModInstalled (none installed), DoShowAlert, RunInBackGround, OnGoogleLogout,
				// SwitchAccount, Show/HideFloatView, SetXiaomiBundle, SetExtraBundle
				return null;
		}
	}
}
