// Stands in for the inline web-view plug-in (UIWebView: shows a web page over the game in a screen rectangle).
// Plain stand-in: nothing is shown; it keeps the page and rectangle last asked for until closed.
using UnityEngine;

public static class UIWebView
{
	public static string currentUrl { get; private set; }
	public static Rect currentRect { get; private set; }

	public static void InlineShowWebPage(string url, float x, float y, float width, float height)
	{
		currentUrl = url;
		currentRect = new Rect(x, y, width, height);
	}

	public static void InlineCloseWebPage()
	{
		currentUrl = null;
	}
}
