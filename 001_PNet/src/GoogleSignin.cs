/*
 * Forwards Google sign-in and sign-out requests from Unity to the current Android activity through
 * JNI and does nothing on other platforms. Each method gets UnityPlayer.currentActivity, calls a
 * Java method on it, and then checks for a pending JNI exception, which it logs, describes and
 * clears.
 */
using System;

/// GoogleSignin 
public class GoogleSignin
{

    /// <summary>
    /// haveP is passed unchanged as the only argument to the activity's OnSignInGoogleClick method.
    /// </summary>
    public static void OnGoogleSignin(bool haveP)
    {
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            HLog.LogError("GoogleSignin Init");
            if (GooglePlayDownloader.RunningOnAndroid())
            {
                // The using block disposes the class wrapper once the activity call returns.
                using (UnityEngine.AndroidJavaClass up = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
					UnityEngine.AndroidJavaObject jo = up.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
                    jo.Call("OnSignInGoogleClick", haveP);
                }
				// Checked after the call so that any Java exception still pending is described and
				// then cleared instead of being left for a later JNI call.
				if (UnityEngine.AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
				{
					UnityEngine.Debug.LogError("Exception occurred while attempting to OnGoogleSignin");
					UnityEngine.AndroidJNI.ExceptionDescribe();
					UnityEngine.AndroidJNI.ExceptionClear();
				}
            }
            else
            {
                UnityEngine.Debug.LogError("Android is not Running");
            }
        }
    }

    public static void OnGoogleSignOut()
    {
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            HLog.LogError("GoogleSignin Init");
            // Both the platform check and GooglePlayDownloader.RunningOnAndroid must pass; if only
            // the first passes, an error is logged and the Java method is not called.
            if (GooglePlayDownloader.RunningOnAndroid())
            {
                using (UnityEngine.AndroidJavaClass up = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    HLog.LogError("Try Start Activity 0");
					UnityEngine.AndroidJavaObject jo = up.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
                    jo.Call("OnGoogleLogout");
                }
				if (UnityEngine.AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
				{
					UnityEngine.Debug.LogError("Exception occurred while attempting to OnGoogleSignOut");
					UnityEngine.AndroidJNI.ExceptionDescribe();
					UnityEngine.AndroidJNI.ExceptionClear();
				}
            }
            else
            {
                UnityEngine.Debug.LogError("Android is not Running");
            }
        }
    }
}
