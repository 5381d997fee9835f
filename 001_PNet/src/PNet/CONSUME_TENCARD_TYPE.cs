namespace PNet
{
    /// <summary>
    /// What a ten-card summon consumes. The mall sends its raffle-ticket draw as type 3
    /// (MallScreen.OnTenCardClick), and pNet then sends the ticket's bag position; its diamond
    /// draws are 1 and 2. The evolution draw is type 4, as SoldierDetailScreen.OnTenCardRepone
    /// reads the reply's type.
    /// </summary>
    public enum CONSUME_TENCARD_TYPE : byte
    {
        ITEM_TYPE = 3,
        EVOLVE_TYPE = 4
    }
}
