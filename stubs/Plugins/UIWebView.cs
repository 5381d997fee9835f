// Stands in for the inline web-view plug-in (UIWebView: shows a web page over the game in a screen rectangle).
// Plain stand-in: it keeps the page and rectangle last asked for until closed, and fetches the page: its text shows on
// the web view's object (WebViewPage, a kept root object "WebView", active while a page is open), as the view shows it.
using System.Collections;
using System.Net;
using System.Text.RegularExpressions;
using UnityEngine;

public static class UIWebView
{
	public static string currentUrl { get; private set; }
	public static Rect currentRect { get; private set; }

	public static void InlineShowWebPage(string url, float x, float y, float width, float height)
	{
		currentUrl = url;
		currentRect = new Rect(x, y, width, height);
		WebViewPage.Show(url);
	}

	public static void InlineCloseWebPage()
	{
		currentUrl = null;
		WebViewPage.Close();
	}
}

// The web view over the game (one, shared by the web-view plug-ins): the open page's text, fetched from its URL.
public class WebViewPage : MonoBehaviour
{
	static WebViewPage s_view;

	public string url { get; private set; }
	// the page as shown: its text without the markup; empty until it has come, or when it can't be had
	public string text { get; private set; }

	public static void Show(string url)
	{
		if (s_view == null)
		{
			GameObject go = new GameObject("WebView");
			DontDestroyOnLoad(go);
			s_view = go.AddComponent<WebViewPage>();
		}
		s_view.gameObject.SetActive(true);
		s_view.StopAllCoroutines();
		s_view.url = url;
		s_view.text = string.Empty;
		s_view.StartCoroutine(s_view.Load(url));
	}

	public static void Close()
	{
		if (s_view != null)
		{
			s_view.StopAllCoroutines();
			s_view.gameObject.SetActive(false);
		}
	}

	IEnumerator Load(string pageUrl)
	{
		WWW www = new WWW(pageUrl);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			text = WebUtility.HtmlDecode(Regex.Replace(www.text, "<[^>]*>", " ")).Trim();
		}
		else
		{
			Debug.LogWarning("Web view stand-in: " + pageUrl + ": " + www.error);
		}
	}
}
