// Stands in for the Prime31 plug-ins the code uses: Prime31.AbstractManager (the base of the plug-in event managers,
// a MonoBehaviour kept across levels) and EtceteraAndroid (its inline web view). Plain stand-in: no web view is shown.
using UnityEngine;

namespace Prime31
{
	public abstract class AbstractManager : MonoBehaviour
	{
		public virtual void Awake()
		{
			gameObject.name = GetType().ToString();
			DontDestroyOnLoad(gameObject);
		}
	}
}

public static class EtceteraAndroid
{
	public static string inlineWebViewUrl { get; private set; }

	public static void inlineWebViewShow(string url, int x, int y, int width, int height) { inlineWebViewUrl = url; }
	public static void inlineWebViewClose() { inlineWebViewUrl = null; }
}
