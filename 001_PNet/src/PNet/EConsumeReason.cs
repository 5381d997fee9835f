namespace PNet
{
    /// <summary>
    /// Why an item was consumed, as the consume log sends it.
    /// </summary>
    public enum EConsumeReason
    {
        USE_ITEM = 1
    }
}
