/*
 * Runs an HTTP GET on a worker task and retries it up to MAX_TRY_TIMES times. Every attempt that
 * throws counts as a try, and after the last one the time-out callback gets the address. The
 * callbacks live in static fields shared by all calls. A newer BeginRequestHttpWebInfo or a
 * ClearCallBack replaces them, and an older request, which compares the field with the delegate it
 * started with, then stops reporting. Callbacks run on the worker thread, not on the caller's.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

/// <summary>
/// Asynchronous HTTP GET with retries. The reply text goes to the ReadData callback; each retry is
/// reported to OnTryTimes, and when every try has timed out OnWebTimeOut gets the address.
/// ClearCallBack drops the callbacks, so a reply arriving later is ignored.
/// </summary>
public static class HttpWebAsynchronousResponseUtility
{
    public delegate void ReadData(string str);
    public delegate void OnWebTimeOut(string str);
    public delegate void OnTryTimes(int times);

    private const int TIME_OUT_MS = 10000;
    private const int MAX_TRY_TIMES = 3;

    private static ReadData m_readCallback;
    private static OnWebTimeOut m_timeOutCallback;
    private static OnTryTimes m_tryTimesCallback;

    public static void BeginRequestHttpWebInfo(string url, ReadData readCallback, OnWebTimeOut timeOutCallback, OnTryTimes tryTimesCallback)
    {
        m_readCallback = readCallback;
        m_timeOutCallback = timeOutCallback;
        m_tryTimesCallback = tryTimesCallback;
        // Only readCallback goes to the task, because it marks which request is the current one.
        Task.Run(() => Request(url, readCallback));
    }

    public static void ClearCallBack()
    {
        m_readCallback = null;
        m_timeOutCallback = null;
        m_tryTimesCallback = null;
    }

    private static void Request(string url, ReadData readCallback)
    {
        for (int times = 1; times <= MAX_TRY_TIMES; ++times)
        {
            // Checked before each try: after ClearCallBack or a newer request the field differs,
            // and this request quits silently.
            if (m_readCallback != readCallback)
            {
                return;
            }
            // Tries count from 1 and the first is not reported, so with three tries the callback
            // sees 2 and 3.
            if (times > 1 && m_tryTimesCallback != null)
            {
                m_tryTimesCallback(times);
            }
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(HttpWebResponseUtility.DealUrl(url));
                // Each try waits at most 10 s for the response.
                request.Timeout = TIME_OUT_MS;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    string text = reader.ReadToEnd();
                    // Copied to a local so that a ClearCallBack on another thread cannot null it
                    // between the check and the call.
                    ReadData callback = m_readCallback;
                    if (callback != null && callback == readCallback)
                    {
                        callback(text);
                    }
                    return;
                }
            }
            catch (Exception e)
            {
                HLog.LogError("HttpWebAsynchronousResponseUtility " + url + " try " + times + ": " + e.Message);
            }
        }
        OnWebTimeOut timeOut = m_timeOutCallback;
        // Uses the same ownership check, so a cleared or replaced request reports no time-out.
        if (timeOut != null && m_readCallback == readCallback)
        {
            timeOut(url);
        }
    }
}
