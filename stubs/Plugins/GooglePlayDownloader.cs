// Stands in for the Google Play APK-expansion downloader plug-in (GooglePlayDownloader). Plain stand-in: it reports
// running on Android exactly when the engine stand-in's platform is Android; nothing is downloaded.
using UnityEngine;

public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}
}
