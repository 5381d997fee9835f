namespace PNet
{
    /// <summary>
    /// Result codes of the replies, grouped by reply. RT_WORLD_BOSS is the result of 13228
    /// (world boss start battle).
    /// </summary>
    public class PNetDefine
    {
        public enum RT_WORLD_BOSS
        {
            SUCCESS = 0,
            NO_VIT = 1,
            CD_TIME_NO_END = 2,
            NOT_ENOUGH_DIAMOND = 3,
            FIGHTING = 4
        }
    }
}
