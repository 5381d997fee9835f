namespace PNet
{
    /// <summary>
    /// Result of 13212 (open chest).
    /// </summary>
    public enum eChestOpenStatus
    {
        eChestOpen_OK = 0,
        eChestOpenError_NotExist = 1,
        eChestOpenError_Invalid = 2,
        eChestOpenError_NotStackable = 3
    }
}
