namespace PNet
{
    /// <summary>
    /// One address of the URL reply (13240): its kind and the URL.
    /// </summary>
    public struct UrlInfo
    {
        public byte type;
        public string url;
    }
}
