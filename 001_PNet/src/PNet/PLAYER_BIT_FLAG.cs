namespace PNet
{
    /// <summary>
    /// Other masks of the player flag (User_Switch); PNetCallback ORs the value itself into the flag.
    /// </summary>
    public enum PLAYER_BIT_FLAG
    {
        HAS_FIRST_RECHARGE = 1 << 4
    }
}
