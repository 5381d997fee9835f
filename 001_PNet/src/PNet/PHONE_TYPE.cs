namespace PNet
{
    /// <summary>
    /// Device kind sent in the gateway login.
    /// </summary>
    public enum PHONE_TYPE : byte
    {
        DEVICE_OTHER = 0
    }
}
