namespace PNet
{
    /// <summary>
    /// Other bits of the player flag (User_Switch).
    /// </summary>
    public enum PLAYER_BIT_FLAG
    {
        HAS_FIRST_RECHARGE = 4
    }
}
