/// <summary>
/// Kinds of rank lists (13101 rank_type).
/// </summary>
public enum RANK_TYPE : byte
{
    RANK_INIT = 0,
    RANK_PVP = 1,
    RANK_HONOUR = 2,
    RANK_WORLD_BOSS = 3,
    RANK_BUY = 4,
    RANK_RESOURCE_SUPPLY = 5,
    RT_WORLD_BOSS_CONTRIBUTION = 6,
    RANK_TYPE_PLAYER_GUILD_ACTIVITY = 7,
    TROPHY = 8,
    PVP = RANK_PVP,
    RT_WORLD_BOSS_DAMAGE = RANK_WORLD_BOSS,
    RANKING_TYPE_WORLD_BOSS_DAMAGE = RANK_WORLD_BOSS
}
