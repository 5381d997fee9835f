/// <summary>
/// Kinds of the pieces (soul) shops; PiecesShopInfo.shop_type.
/// </summary>
public enum PIECES_SHOP_TYPE : byte
{
    HERO = 0,
    GOLD = 1,
    BOSS = 2,
    OTHER = 3,
    ELITE_INSTANCE_BASIC_PIECES_SHOP = HERO,
    ELITE_INSTANCE_SMALL_PIECES_SHOP = OTHER,
    PIECES_SHOP_TYPE_HERO_EQUIP = 6,
    PIECES_SHOP_WORLD_BOSS = BOSS
}
