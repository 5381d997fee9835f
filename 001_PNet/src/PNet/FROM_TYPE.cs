namespace PNet
{
    /// <summary>
    /// Store the client comes from, sent in the version check.
    /// </summary>
    public enum FROM_TYPE : byte
    {
        GOOGLE_PLAY = 1
    }
}
