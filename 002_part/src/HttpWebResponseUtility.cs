using System.Net;

/// <summary>
/// Plain HTTP GET helper. The last request and response are kept until ClearRepAndReq, so a
/// caller that is done with a purchase can release them.
/// </summary>
public static class HttpWebResponseUtility
{
    private static HttpWebRequest m_request;
    private static HttpWebResponse m_response;

    /// <summary>
    /// Trims the address and gives it a scheme when it has none.
    /// </summary>
    public static string DealUrl(string url)
    {
        if (url == null)
        {
            return string.Empty;
        }
        url = url.Trim();
        if (url.Length > 0 && url.IndexOf("://") < 0)
        {
            url = "http://" + url;
        }
        return url;
    }

    public static HttpWebResponse CreateGetHttpResponse(string url, int? timeout, string userAgent, CookieCollection cookies)
    {
        ClearRepAndReq();
        m_request = (HttpWebRequest)WebRequest.Create(DealUrl(url));
        m_request.Method = "GET";
        if (timeout.HasValue)
        {
            m_request.Timeout = timeout.Value;
        }
        if (!string.IsNullOrEmpty(userAgent))
        {
            m_request.UserAgent = userAgent;
        }
        if (cookies != null)
        {
            m_request.CookieContainer = new CookieContainer();
            m_request.CookieContainer.Add(cookies);
        }
        try
        {
            m_response = (HttpWebResponse)m_request.GetResponse();
        }
        catch (WebException e)
        {
            HLog.LogError("HttpWebResponseUtility GET " + url + " failed: " + e.Message);
            m_response = e.Response as HttpWebResponse;
        }
        return m_response;
    }

    public static void ClearRepAndReq()
    {
        if (m_response != null)
        {
            m_response.Close();
            m_response = null;
        }
        if (m_request != null)
        {
            m_request.Abort();
            m_request = null;
        }
    }
}
