namespace PNet
{
    /// <summary>
    /// Result of an object update reply.
    /// </summary>
    public enum OBJECT_UPDATE_ERROR
    {
        UPDATE_SUCC = 0
    }
}
