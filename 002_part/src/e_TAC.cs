/// <summary>
/// Quest condition codes as the server and the quest table send them. They are the codes of eCompleteType for the same conditions; codes that only quests use follow after them.
/// QuestScreen.IsCanSubmit reads 0 as gold, 1 diamonds, 7 energy, 4 an item in the bag and 16 a soldier in the barrack, as
/// uiQuestMgr hands the same five in as costs (GOLD, CREDIT, POWER, ITEM, SOLDER); PNetCallback treats 4 as items handed in.
/// </summary>
public enum e_TAC
{
    PLAYER_LEVEL = 34,
    VIP_LEVEL = 2,
    PASS_STROY = 3,
    HEROID = 12,
    SOLDIER_LEVEL = 5,
    SOLDIER_SKILL_LEVLE_1 = 6,
    SOLDIER_SKILL_LEVLE_2 = 35,
    SOLDIER_GET_N_STAR = 8,
    TOTEM = 9,
    Equip_GET_N_LEVEL = 10,
    EQUIP_CLASS_ENHANCE_LIFE = 11,
    ITEM = 4,
    BUY_STORE_GOOD = 13,
    SUMMON_TIMES = 14,
    CHEST_OPEN_NUM = 15,
    PVE_STAR = 40,
    INSTANCE_3STAR = 17,
    PVE_RAKE = 18,
    PLAY_HERO_INSTANCE = 20,
    PLAY_ELITE_INSTANCE = 21,
    PLAY_BOUNTY_INSTANCE = 22,
    ElITE_BATTLE = 23,
    OFFLINE_BATTLE = 25,
    QUALIFYING_TIMES = 27,
    PLAY_WORLD_BOSS = 28,
    FRIEND = 30,
    HIRE_FRIEND = 31,
    POWER_SPRING = 32,
    GOLD = 0,
    CREDIT = 1,
    POWER = 7,
    EVOLUTION_EQUIP = 39,
    SOLDER = 16,
}
