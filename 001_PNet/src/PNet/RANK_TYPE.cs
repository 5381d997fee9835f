/// <summary>
/// Kinds of rank lists (13101 rank_type). RankListScreen names its tabs "Page" + the number and indexes its 8-row tables by it.
/// </summary>
public enum RANK_TYPE
{
    RANK_INIT = 0,
    RANK_HONOUR = 1,
    RANK_PVP = 2,
    RANK_BUY = 5,
    RANK_RESOURCE_SUPPLY = 6,
    RANK_WORLD_BOSS = 7,
    RT_WORLD_BOSS_CONTRIBUTION = 8,
    RANK_TYPE_PLAYER_GUILD_ACTIVITY = RANK_RESOURCE_SUPPLY,
    TROPHY = RANK_INIT,
    PVP = RANK_PVP,
    RT_WORLD_BOSS_DAMAGE = RANK_WORLD_BOSS,
    RANKING_TYPE_WORLD_BOSS_DAMAGE = RANK_WORLD_BOSS
}
