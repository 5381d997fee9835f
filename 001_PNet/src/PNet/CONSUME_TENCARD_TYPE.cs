namespace PNet
{
    /// <summary>
    /// What a ten-card summon consumes.
    /// </summary>
    public enum CONSUME_TENCARD_TYPE : byte
    {
        ITEM_TYPE = 1,
        EVOLVE_TYPE = 2
    }
}
