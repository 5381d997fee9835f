// Stands in for UnityEngine.WWW (Unity 4): http(s) on a background task (HttpClient); file:// from disk; the package's
// "jar:file://...!/assets/<path>" from Assets/StreamingAssets/<path>. A coroutine may yield it until isDone.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly string m_url;
        byte[] m_bytes;
        string m_error;
        volatile bool m_isDone;
        AssetBundle m_bundle;
        Texture2D m_texture;

        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, byte[] postData)
        {
            m_url = url;
            if (url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
                Task.Run(() => Fetch(url, postData));
            else
                ReadFile(url);
        }

        async Task Fetch(string url, byte[] postData)
        {
            try
            {
                HttpResponseMessage res = postData == null ? await s_http.GetAsync(url)
                    : await s_http.PostAsync(url, new ByteArrayContent(postData));
                byte[] body = await res.Content.ReadAsByteArrayAsync();
                if (!res.IsSuccessStatusCode) m_error = (int)res.StatusCode + " " + res.ReasonPhrase;
                m_bytes = body;
            }
            catch (Exception e)
            {
                m_error = e is TaskCanceledException ? "timed out" : "couldn't connect to host: " + e.Message;
                m_bytes = new byte[0];
            }
            m_isDone = true;
        }

        void ReadFile(string url)
        {
            string path = LocalPath(url);
            try
            {
                m_bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                m_bytes = new byte[0];
                m_error = "Couldn't open file " + path + ": " + e.Message;
            }
            m_isDone = true;
        }

        // The disk file a file:// or jar:file:// URL names.
        internal static string LocalPath(string url)
        {
            if (url == null) return "";
            int q = url.IndexOf('?');
            if (q >= 0) url = url.Substring(0, q);
            int jar = url.IndexOf("!/assets/", StringComparison.Ordinal);
            if (jar >= 0) return Path.Combine(Application.StreamingAssetsFolder, url.Substring(jar + "!/assets/".Length));
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) url = url.Substring("file://".Length);
            return Uri.UnescapeDataString(url);
        }

        public string url { get { return m_url; } }
        public bool isDone { get { return m_isDone; } }
        /// <summary>
        /// Jumps from 0 to 1 when done, unlike Unity, which reports the fraction received so far.
        /// </summary>
        public float progress { get { return m_isDone ? 1f : 0f; } }
        public float uploadProgress { get { return m_isDone ? 1f : 0f; } }
        public int size { get { return m_isDone && m_bytes != null ? m_bytes.Length : 0; } }
        public string error { get { return m_isDone ? m_error : null; } }
        public byte[] bytes { get { return m_isDone ? m_bytes : new byte[0]; } }
        public string text
        {
            get
            {
                if (!m_isDone || m_bytes == null) return "";
                string s = System.Text.Encoding.UTF8.GetString(m_bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }
        public AssetBundle assetBundle
        {
            get
            {
                if (m_bundle == null && m_isDone && m_error == null) m_bundle = AssetBundle.FromBytes(m_bytes, m_url);
                return m_bundle;
            }
        }
        public Texture2D texture
        {
            get
            {
                if (m_texture == null && m_isDone)
                {
                    m_texture = new Texture2D(2, 2);
                    if (m_error == null) m_texture.LoadImage(m_bytes);
                }
                return m_texture;
            }
        }

        /// <summary>
        /// Does nothing here, unlike Unity, where Dispose stops a download still running and frees
        /// its data.
        /// </summary>
        public void Dispose() { }

        /// <summary>
        /// Both overloads ignore version and crc and just load the URL anew, unlike Unity, which
        /// keeps downloaded bundles in a cache keyed by version and checks the crc.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
        public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
    }
}
