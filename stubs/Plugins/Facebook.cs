// Stands in for the Facebook Unity SDK (the old global FB API): FB, FBResult and namespace Facebook (HttpMethod,
// FacebookDelegate, InitDelegate, HideUnityDelegate). Plain stand-in: no network. Login signs in the account named to
// the Player (StandInSdk.Account) and answers on a later frame; with no account named, the login is cancelled.
// Graph calls, app requests and deep links answer an empty result.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }

	public delegate void FacebookDelegate(FBResult result);
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
}

public class FBResult
{
	public FBResult(string text) { Text = text; }
	public FBResult(string text, string error) { Text = text; Error = error; }

	public string Error { get; private set; }
	public string Text { get; private set; }
	public Texture2D Texture { get { return null; } }
}

public static class FB
{
	public static string UserId { get; private set; } = "";
	public static string AccessToken { get; private set; } = "";
	public static bool IsLoggedIn { get; private set; }

	public static void Init(Facebook.InitDelegate onInitComplete, Facebook.HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		StandInSdk.Post(delegate
		{
			if (onInitComplete != null) onInitComplete();
		});
	}

	public static void Login(string scope = "", Facebook.FacebookDelegate callback = null)
	{
		StandInSdk.Post(delegate
		{
			string account = StandInSdk.Account;
			IsLoggedIn = !string.IsNullOrEmpty(account);
			UserId = IsLoggedIn ? account : "";
			AccessToken = IsLoggedIn ? account + "-token" : "";
			if (callback != null)
				callback(new FBResult(IsLoggedIn ? "{\"is_logged_in\":true,\"user_id\":\"" + UserId + "\"}" : "{\"is_logged_in\":false}"));
		});
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = "";
		AccessToken = "";
	}

	public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		Answer(callback);
	}

	public static void AppRequest(string message, string[] to = null, string filters = "", string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", Facebook.FacebookDelegate callback = null)
	{
		Answer(callback);
	}

	public static void GetDeepLink(Facebook.FacebookDelegate callback)
	{
		StandInSdk.Post(delegate
		{
			if (callback != null) callback(new FBResult(""));
		});
	}

	static void Answer(Facebook.FacebookDelegate callback)
	{
		StandInSdk.Post(delegate
		{
			if (callback != null) callback(IsLoggedIn ? new FBResult("{}") : new FBResult("", "not logged in"));
		});
	}
}
