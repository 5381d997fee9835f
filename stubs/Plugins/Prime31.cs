// Stands in for the Prime31 plug-ins the code uses: Prime31.AbstractManager (the base of the plug-in event managers,
// which receive the native side's messages; none come here) and EtceteraAndroid (its inline web view). Plain stand-in:
// the inline web view keeps the URL and shows the page's text on the web view's object (WebViewPage, UIWebView.cs).
using UnityEngine;

namespace Prime31
{
	public abstract class AbstractManager : MonoBehaviour
	{
	}
}

public static class EtceteraAndroid
{
	public static string inlineWebViewUrl { get; private set; }

	public static void inlineWebViewShow(string url, int x, int y, int width, int height)
	{
		inlineWebViewUrl = url;
		WebViewPage.Show(url);
	}
}
