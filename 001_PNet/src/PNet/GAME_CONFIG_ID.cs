/*
 * Names the server's config entries, so code can ask for a value by name instead of a raw
 * config_id.
 */
namespace PNet
{
    /// <summary>
    /// Ids of the server config values (13126 config_id).
    /// </summary>
    public enum GAME_CONFIG_ID : short
    {
        /// <summary>
        /// Ids run from 1 to 34 with no gaps. The enum is based on short, so a 16-bit config_id
        /// casts straight to it, and an id outside this range becomes an unnamed value rather than
        /// an error.
        /// </summary>
        COMMON_PVP_COST = 1,
        RND_PVP_COST = 2,
        SOUL_REFRESH_COST = 3,
        RAFFLE_TICKET_ID = 4,
        COUPON_ID = 5,
        COUPON_ADVANCE_COST = 6,
        COUPON_GOLDEN_COST = 7,
        SUMMON1_COST = 8,
        SUMMON2_COST = 9,
        SUMMON3_COST = 10,
        PVP_FIREND_POINT = 11,
        PVP_OFFLINE_REAPT_POINT = 12,
        QUALIFYING_REFRESH = 13,
        HERO_INSTANCE_TIMES_GEM_CONSUME = 14,
        FARM_LEVEL_LIMIT = 15,
        FARM_GEM_COST = 16,
        LUCKY_STONE = 17,
        SWORD_FRAGMENT = 18,
        LIMIT_DAILY_RECHARGE = 19,
        SNIPED_DIMOND_COST = 20,
        SNIPED_HONOR_REMOVE = 21,
        OFFLINE_GOLD_SWITCH = 22,
        MAX_HERO_LEVEL = 23,
        MAX_STRENGTH = 24,
        STRENGTH_FRASH_TIME = 25,
        BUY_STRENGTH_COUNT = 26,
        PROTECT_TIME_GEM_GEM = 27,
        PROTECT_TIME_GEM_TIMES = 28,
        SIGN_TIMES = 29,
        FAST_BUY_GOLD_MAX_TIMES = 30,
        COMMON_START_TIME = 31,
        COMMON_END_TIME = 32,
        ELITE_START_TIME = 33,
        ELITE_END_TIME = 34
    }
}
