/*
 * Keeps one player's state as private fields behind getter and setter pairs, and nothing here
 * checks or derives a value except SetShopItemInfos, which turns a list of shop entries into a
 * price-by-id map. Scalar fields start at 0 or false, and reference fields without an initializer
 * (the codes, the trainer, team, world boss and challenger objects) start as null. A getter read
 * before its setter therefore returns that default. Collection getters hand out the stored
 * collection itself, while the list setters swap in the caller's collection, so readers and
 * writers share objects rather than copies.
 */
using System.Collections.Generic;

namespace PNet
{
    /// <summary>
    /// A player as pNet knows it: the local player, the tutorial player and the players of the
    /// lobby and room. Its values come from the replies (pNet's handlers set them); the plain
    /// values are kept here, the stores and requests are in pNetPlayer.StoresAndRequests.cs.
    /// </summary>
    internal partial class pNetPlayer : IPNetPlayer
    {
        /// <summary>
        /// No initializer: GetInviteCode returns null until SetPlayerInviteCode stores a value, and
        /// GetShareCode does the same until SetPlayerShareCode runs, so string work on them needs a
        /// null check before then.
        /// </summary>
        string m_InviteCode;
        string m_ShareCode;
        /// <summary>
        /// Written through SetPlayerShareUserCount and read through GetShareUserCount; the setters'
        /// Player prefix is not mirrored by the getters for this field and the two codes above it.
        /// </summary>
        int m_ShareUserCount;
        int m_ProtectTime;
        int m_SignTag;
        int m_SignDay;
        int m_RankClearTime;
        int m_RankUpdateTime;
        int m_PlayerHP;
        int m_PlayerMP;
        int m_CurrentRtt;
        int m_PvPMapID;
        /// <summary>
        /// The normal and elite PvP values form matching trios (win times, has got, max win), each
        /// field with its own getter and setter, so a change to how one mode's values are stored
        /// has a counterpart in the other mode's three fields.
        /// </summary>
        int m_PvPNoramlWinTimes;
        int m_PvPEliteWinTimes;
        int m_PvPNoramlHasGot;
        int m_PvPEliteHasGot;
        int m_PvpNormalMaxWin;
        int m_PvpEliteMaxWin;
        int m_RegisterTime;
        /// <summary>
        /// Defaults to false, so IsCanGetDailyReward answers false until SetCanGetDailyReward(true)
        /// has been called.
        /// </summary>
        bool m_CanGetDailyReward;
        int m_HeroType;
        int m_PlayerTrainerExpireTime;
        /// <summary>
        /// These three maps are created with the object, so GetPlayerGifts, GetStoneInfo and
        /// GetTaskInfo return an empty map rather than null before any entry is added.
        /// </summary>
        Dictionary<int, PlayerGiftInfo> m_PlayerGifts = new Dictionary<int, PlayerGiftInfo>();
        Dictionary<int, PlayerStoneInfo> m_StoneInfo = new Dictionary<int, PlayerStoneInfo>();
        Dictionary<int, TaskInfo> m_TaskInfo = new Dictionary<int, TaskInfo>();
        int m_FightCapacity;
        int m_PowerSpringLevel;
        int m_PowerLastRefreshTime;
        int m_TrainPositionCount;
        /// <summary>
        /// No initializer: GetCurrentTrainerInfo returns null until the field is assigned, so
        /// callers must not dereference it unguarded.
        /// </summary>
        CurrentTrainerInfo m_CurrentTrainerInfo;
        /// <summary>
        /// Keyed by the TimeType enum, so it holds at most one TimeInfo per kind of time;
        /// GetTimeInfoDic hands this map out live.
        /// </summary>
        Dictionary<TimeType,TimeInfo> m_TimeInfoDic = new Dictionary<TimeType,TimeInfo>();
        List<HireTrainerInfo> m_TrainerInfoList = new List<HireTrainerInfo>();
        List<TrainerSlotInfo> m_TrainerSlotList = new List<TrainerSlotInfo>();
        int m_LevelupStatus;
        int m_HeadPic;
        int m_TrainTimes;
        int m_CurSuccessRate;
        int m_CurTimeInterval;
        int m_CurCooldownTime;
        int m_AccountType;
        /// <summary>
        /// Starts false; GetNeedToGetLastFightConfig reports it with a Get prefix rather than the
        /// Is prefix used by IsCanGetDailyReward.
        /// </summary>
        bool m_NeedToGetLastFightConfig;
        int m_BarrierChallenge;
        int m_TotalExtra;
        int m_BarrierExtra;
        int m_BarrierForce;
        int m_MXDCheerUpTimeTotal;
        int m_MXDCheerUpTimeLeft;
        int m_RefreshSoulCost;
        int m_RaffleTicketId;
        int m_PvPCostCount;
        int m_OfflinePvPCostCount;
        /// <summary>
        /// Starts as an empty list, but SetPvpCostInfoList replaces it with the caller's list as
        /// is, so after that call GetPvpCostInfoList returns exactly that object, or null if null
        /// was passed.
        /// </summary>
        List<CostInfo> m_PvpCostInfoList = new List<CostInfo>();
        List<FastBuyGoldNumInfo> m_FastBuyGoldNumInfos = new List<FastBuyGoldNumInfo>();
        /// <summary>
        /// Maps a shop id to its price; SetShopItemInfos rebuilds it in full, and it is empty until
        /// something fills it.
        /// </summary>
        Dictionary<int, int> m_ShopItemInfos = new Dictionary<int, int>();
        int m_FriendPoint;
        int m_OfflinePoint;
        int m_QualifyingRefreshCost;
        int m_HeroInstanceTimesCost;
        int m_FarmLevelLimit;
        int m_FarmGemCost;
        int m_LuckstoneId;
        int m_HeroPiecesId;
        int m_LimitDailyRechange;
        int m_SnipeDiamondCost;
        int m_SnipeHonorRemove;
        int m_OfflineGoldSwitch;
        int m_MaxHeroLevel;
        int m_CouponId;
        int m_CouponAdvanceCost;
        int m_CouponGoldenCost;
        List<PlayerBonusInfo> m_UserBonuseInfo = new List<PlayerBonusInfo>();
        List<LimitInfo> m_PlayerLimitList = new List<LimitInfo>();
        List<ChestKeyRelationship> m_ChestRelationshipList = new List<ChestKeyRelationship>();
        /// <summary>
        /// The world boss objects have no initializer and read as null until assigned, so a caller
        /// that reads, for example, GetWorldBossInfo().id must run after the value has been stored.
        /// </summary>
        WorldBossMyDamageInfo m_WorldBossMyDamageInfo;
        WorldBossTimeInfo m_WorldBossTime;
        WorldBossInfo m_WorldBossInfo;
        int m_StarStoneId;
        List<WorldBossDamageRewordInfo> m_WorldBossDamageRewordList = new List<WorldBossDamageRewordInfo>();
        List<WorldBossRecomendSoldierInfo> m_RecomendSoldierList = new List<WorldBossRecomendSoldierInfo>();
        List<StarStoneInfo> m_StarStoneList = new List<StarStoneInfo>();
        CurrentBOSSHP m_CurrentBOSSHP;
        List<WorldBossPlayerInfo> m_WorldBossPlayerInfoList = new List<WorldBossPlayerInfo>();
        Dictionary<int, SocialHumanDetailInfo> m_SocialHumanDetails = new Dictionary<int, SocialHumanDetailInfo>();
        List<SocialHumanInfo> m_RecommendList = new List<SocialHumanInfo>();
        TeamInfo m_Team;
        List<LevelRewardInfo> m_LevelRewardList = new List<LevelRewardInfo>();
        List<HiccupMailInfo> m_MailList = new List<HiccupMailInfo>();
        List<UserEquipmentInfo> m_UserEquipmentList = new List<UserEquipmentInfo>();
        int m_PiecesShopRefreshTime;
        List<UserRankInfo> m_SelfRankInfo = new List<UserRankInfo>();
        List<RankListUnlockMoudleInfo> m_RankListMoudleUnlockInfo = new List<RankListUnlockMoudleInfo>();
        /// <summary>
        /// Both instance maps keep one value per int key and are exposed live by their getters,
        /// while InstanceDetialInfo entries sit in a list that can hold duplicates.
        /// </summary>
        Dictionary<int, InstanceInfo> m_InstanceInfoDir = new Dictionary<int, InstanceInfo>();
        List<InstanceDetialInfo> m_InstanceDetialInfoList = new List<InstanceDetialInfo>();
        Dictionary<int, UserInstanceInfo> m_UserInstanceInfoDir = new Dictionary<int, UserInstanceInfo>();
        List<AnnounceInfo> m_AnnouceInfoList = new List<AnnounceInfo>();
        /// <summary>
        /// The two challenge counters are short, unlike the int counters around them, so their
        /// getters return short and the values are limited to -32768..32767.
        /// </summary>
        short m_ChallengeCount;
        short m_CurLeftChallengeCount;
        int m_CurQualifyingRanking;
        bool m_CanGetQualifyingReward;
        List<CostInfo> m_ChallengeCostList = new List<CostInfo>();
        /// <summary>
        /// A single QualifyingPlayerInfo with no initializer, so GetChallengerPlayer returns null
        /// until the field is assigned.
        /// </summary>
        QualifyingPlayerInfo m_ChallengerPlayer;
        List<QualifyingPlayerInfo> m_QualifyingTopTen = new List<QualifyingPlayerInfo>();
        Dictionary<int, QualifyingPlayerInfo> m_DicCanChallenger = new Dictionary<int, QualifyingPlayerInfo>();
        Dictionary<int, QualifyingPlayerInfo> m_DicRankPlayerInfo = new Dictionary<int, QualifyingPlayerInfo>();

        public string GetInviteCode()
        {
            return m_InviteCode;
        }

        public string GetShareCode()
        {
            return m_ShareCode;
        }

        public int GetShareUserCount()
        {
            return m_ShareUserCount;
        }

        public int GetProtectTime()
        {
            return m_ProtectTime;
        }

        public void SetProtectTime(int protectTime)
        {
            m_ProtectTime = protectTime;
        }

        public int GetSignTag()
        {
            return m_SignTag;
        }

        public int GetSignDay()
        {
            return m_SignDay;
        }

        public int GetRankClearTime()
        {
            return m_RankClearTime;
        }

        public int GetRankUpdateTime()
        {
            return m_RankUpdateTime;
        }

        public void SetPlayerHP(int hp)
        {
            m_PlayerHP = hp;
        }

        public void SetPlayerMP(int mp)
        {
            m_PlayerMP = mp;
        }

        public int GetCurrentRtt()
        {
            return m_CurrentRtt;
        }

        public int GetPvPMapID()
        {
            return m_PvPMapID;
        }

        public int GetPvPNoramlWinTimes()
        {
            return m_PvPNoramlWinTimes;
        }

        public int GetPvPEliteWinTimes()
        {
            return m_PvPEliteWinTimes;
        }

        public int GetPvPNoramlHasGot()
        {
            return m_PvPNoramlHasGot;
        }

        public int GetPvPEliteHasGot()
        {
            return m_PvPEliteHasGot;
        }

        public int GetPvpNormalMaxWin()
        {
            return m_PvpNormalMaxWin;
        }

        public int GetPvpEliteMaxWin()
        {
            return m_PvpEliteMaxWin;
        }

        public int GetRegisterTime()
        {
            return m_RegisterTime;
        }

        public bool IsCanGetDailyReward()
        {
            return m_CanGetDailyReward;
        }

        public void SetPvPNoramlHasGot(int hasGot)
        {
            m_PvPNoramlHasGot = hasGot;
        }

        public void SetPvPEliteHasGot(int hasGot)
        {
            m_PvPEliteHasGot = hasGot;
        }

        public void SetPvPNoramlWinTimes(int winTimes)
        {
            m_PvPNoramlWinTimes = winTimes;
        }

        public void SetPvPEliteWinTimes(int winTimes)
        {
            m_PvPEliteWinTimes = winTimes;
        }

        public void SetPvpNormalMaxWin(int max_win)
        {
            m_PvpNormalMaxWin = max_win;
        }

        public void SetPvpEliteMaxWin(int max_win)
        {
            m_PvpEliteMaxWin = max_win;
        }

        public int GetHeroType()
        {
            return m_HeroType;
        }

        public void SetHeroType(int type)
        {
            m_HeroType = type;
        }

        public int GetPlayerTrainerExpireTime()
        {
            return m_PlayerTrainerExpireTime;
        }

        /// <summary>
        /// Returns the stored dictionary itself, not a copy: entries a caller adds or removes
        /// change the player's state directly, and every holder of the reference sees them.
        /// </summary>
        public Dictionary<int, PlayerGiftInfo> GetPlayerGifts()
        {
            return m_PlayerGifts;
        }

        public Dictionary<int, PlayerStoneInfo> GetStoneInfo()
        {
            return m_StoneInfo;
        }

        public Dictionary<int, TaskInfo> GetTaskInfo()
        {
            return m_TaskInfo;
        }

        public int GetFightCapacity()
        {
            return m_FightCapacity;
        }

        public void SetFightCapacity(int fightCapacity)
        {
            m_FightCapacity = fightCapacity;
        }

        public void SetPowerSpringLevel(int level)
        {
            m_PowerSpringLevel = level;
        }

        public int GetPowerSpringLevel()
        {
            return m_PowerSpringLevel;
        }

        public int GetPowerLastRefreshTime()
        {
            return m_PowerLastRefreshTime;
        }

        public int GetTrainPositionCount()
        {
            return m_TrainPositionCount;
        }

        public CurrentTrainerInfo GetCurrentTrainerInfo()
        {
            return m_CurrentTrainerInfo;
        }

        public Dictionary<TimeType,TimeInfo> GetTimeInfoDic()
        {
            return m_TimeInfoDic;
        }

        public List<HireTrainerInfo> GetTrainerInfoList()
        {
            return m_TrainerInfoList;
        }

        public List<TrainerSlotInfo> GetTrainerSlotList()
        {
            return m_TrainerSlotList;
        }

        public void SetLevelupStatus(int st)
        {
            m_LevelupStatus = st;
        }

        public int GetLevelupStatus()
        {
            return m_LevelupStatus;
        }

        public int GetHeadPic()
        {
            return m_HeadPic;
        }

        public void SetHeadPic(int picId)
        {
            m_HeadPic = picId;
        }

        public int GetTrainTimes()
        {
            return m_TrainTimes;
        }

        public void SetTrainTimes(int trainTimes)
        {
            m_TrainTimes = trainTimes;
        }

        public int GetCurSuccessRate()
        {
            return m_CurSuccessRate;
        }

        public int GetCurTimeInterval()
        {
            return m_CurTimeInterval;
        }

        public int GetCurCooldownTime()
        {
            return m_CurCooldownTime;
        }

        public int GetAccountType()
        {
            return m_AccountType;
        }

        public bool GetNeedToGetLastFightConfig()
        {
            return m_NeedToGetLastFightConfig;
        }

        public void SetNeedToGetLastFightConfig(bool needGet)
        {
            m_NeedToGetLastFightConfig = needGet;
        }

        public int GetBarrierChallenge()
        {
            return m_BarrierChallenge;
        }

        public int GetTotalExtra()
        {
            return m_TotalExtra;
        }

        public int GetBarrierExtra()
        {
            return m_BarrierExtra;
        }

        public int GetBarrierForce()
        {
            return m_BarrierForce;
        }

        public int GetMXDCheerUpTimeTotal()
        {
            return m_MXDCheerUpTimeTotal;
        }

        public int GetMXDCheerUpTimeLeft()
        {
            return m_MXDCheerUpTimeLeft;
        }

        public int GetRefreshSoulCost()
        {
            return m_RefreshSoulCost;
        }

        public int GetRaffleTicketId()
        {
            return m_RaffleTicketId;
        }

        public int GetPvPCostCount()
        {
            return m_PvPCostCount;
        }

        public int GetOfflinePvPCostCount()
        {
            return m_OfflinePvPCostCount;
        }

        /// <summary>
        /// Returns whichever list is stored now; a reference taken before SetPvpCostInfoList runs
        /// keeps pointing at the old list and does not see the new entries.
        /// </summary>
        public List<CostInfo> GetPvpCostInfoList()
        {
            return m_PvpCostInfoList;
        }

        public List<FastBuyGoldNumInfo> GetFastBuyGoldNumInfos()
        {
            return m_FastBuyGoldNumInfos;
        }

        /// <summary>
        /// The map returned is the one built by the last SetShopItemInfos call; a later call
        /// creates a fresh map, so a reference kept from before stays at the old prices. Reading an
        /// id that is not in the map with the indexer throws KeyNotFoundException, and TryGetValue
        /// avoids that.
        /// </summary>
        public Dictionary<int, int> GetShopItemInfos()
        {
            return m_ShopItemInfos;
        }

        public int GetFriendPoint()
        {
            return m_FriendPoint;
        }

        public int GetOfflinePoint()
        {
            return m_OfflinePoint;
        }

        public int GetQualifyingRefreshCost()
        {
            return m_QualifyingRefreshCost;
        }

        public int GetHeroInstanceTimesCost()
        {
            return m_HeroInstanceTimesCost;
        }

        public int GetFarmLevelLimit()
        {
            return m_FarmLevelLimit;
        }

        public int GetFarmGemCost()
        {
            return m_FarmGemCost;
        }

        public int GetLuckstoneId()
        {
            return m_LuckstoneId;
        }

        public int GetHeroPiecesId()
        {
            return m_HeroPiecesId;
        }

        public int GetLimitDailyRechange()
        {
            return m_LimitDailyRechange;
        }

        public int GetSnipeDiamondCost()
        {
            return m_SnipeDiamondCost;
        }

        public int GetSnipeHonorRemove()
        {
            return m_SnipeHonorRemove;
        }

        public int GetOfflineGoldSwitch()
        {
            return m_OfflineGoldSwitch;
        }

        public int GetMaxHeroLevel()
        {
            return m_MaxHeroLevel;
        }

        public int GetCouponId()
        {
            return m_CouponId;
        }

        public int GetCouponAdvanceCost()
        {
            return m_CouponAdvanceCost;
        }

        public int GetCouponGoldenCost()
        {
            return m_CouponGoldenCost;
        }

        public List<PlayerBonusInfo> GetUserBonuseInfo()
        {
            return m_UserBonuseInfo;
        }

        public List<LimitInfo> GetPlayerLimitList()
        {
            return m_PlayerLimitList;
        }

        public List<ChestKeyRelationship> GetChestRelationshipList()
        {
            return m_ChestRelationshipList;
        }

        public WorldBossMyDamageInfo GetWorldBossMyDamageInfo()
        {
            return m_WorldBossMyDamageInfo;
        }

        public WorldBossTimeInfo GetWorldBossTime()
        {
            return m_WorldBossTime;
        }

        public WorldBossInfo GetWorldBossInfo()
        {
            return m_WorldBossInfo;
        }

        public int GetStarStoneId()
        {
            return m_StarStoneId;
        }

        public List<WorldBossDamageRewordInfo> GetWorldBossDamageRewordList()
        {
            return m_WorldBossDamageRewordList;
        }

        public List<WorldBossRecomendSoldierInfo> GetRecomendSoldierList()
        {
            return m_RecomendSoldierList;
        }

        public List<StarStoneInfo> GetStarStoneList()
        {
            return m_StarStoneList;
        }

        public CurrentBOSSHP GetCurrentBOSSHP()
        {
            return m_CurrentBOSSHP;
        }

        public List<WorldBossPlayerInfo> GetWorldBossPlayerInfoList()
        {
            return m_WorldBossPlayerInfoList;
        }

        /// <summary>
        /// Lower-case name, unlike the other getters; it returns the social-detail map itself, so
        /// callers that change it change shared state.
        /// </summary>
        public Dictionary<int, SocialHumanDetailInfo> getDicSocialHuman()
        {
            return m_SocialHumanDetails;
        }

        public List<SocialHumanInfo> getRecommendList()
        {
            return m_RecommendList;
        }

        public void SetTeam(TeamInfo info)
        {
            m_Team = info;
        }

        public TeamInfo GetTeam()
        {
            return m_Team;
        }

        public List<LevelRewardInfo> GetLevelRewardList()
        {
            return m_LevelRewardList;
        }

        public List<HiccupMailInfo> GetMailList()
        {
            return m_MailList;
        }

        public List<UserEquipmentInfo> GetUserEquipmentList()
        {
            return m_UserEquipmentList;
        }

        public int GetPiecesShopRefreshTime()
        {
            return m_PiecesShopRefreshTime;
        }

        public List<UserRankInfo> GetSelfRankInfo()
        {
            return m_SelfRankInfo;
        }

        public List<RankListUnlockMoudleInfo> GetRankListMoudleUnlockInfo()
        {
            return m_RankListMoudleUnlockInfo;
        }

        public Dictionary<int, InstanceInfo> GetInstanceInfoDir()
        {
            return m_InstanceInfoDir;
        }

        public List<InstanceDetialInfo> GetInstanceDetialInfoList()
        {
            return m_InstanceDetialInfoList;
        }

        public Dictionary<int, UserInstanceInfo> GetUserInstanceInfoDir()
        {
            return m_UserInstanceInfoDir;
        }

        public List<AnnounceInfo> GetAnnouceInfoList()
        {
            return m_AnnouceInfoList;
        }

        public short GetChallengeCount()
        {
            return m_ChallengeCount;
        }

        public short GetCurLeftChallengeCount()
        {
            return m_CurLeftChallengeCount;
        }

        public int GetCurQualifyingRanking()
        {
            return m_CurQualifyingRanking;
        }

        public bool GetCanGetQualifyingReward()
        {
            return m_CanGetQualifyingReward;
        }

        public List<CostInfo> GetChallengeCostList()
        {
            return m_ChallengeCostList;
        }

        public QualifyingPlayerInfo GetChallengerPlayer()
        {
            return m_ChallengerPlayer;
        }

        public List<QualifyingPlayerInfo> GetQualifyingTopTen()
        {
            return m_QualifyingTopTen;
        }

        public Dictionary<int, QualifyingPlayerInfo> GetDicCanChallenger()
        {
            return m_DicCanChallenger;
        }

        public Dictionary<int, QualifyingPlayerInfo> GetDicRankPlayerInfo()
        {
            return m_DicRankPlayerInfo;
        }

        /// <summary>
        /// These one-line setters store the argument unchecked. The list setters keep the caller's
        /// list reference, so the caller and the player share one list afterwards, and a null
        /// argument makes the matching getter return null.
        /// </summary>
        public void SetAccountType(int value) { m_AccountType = value; }
        public void SetAnnouceInfoList(List<AnnounceInfo> value) { m_AnnouceInfoList = value; }
        public void SetCanGetDailyReward(bool value) { m_CanGetDailyReward = value; }
        public void SetCouponAdvanceCost(int value) { m_CouponAdvanceCost = value; }
        public void SetCouponGoldenCost(int value) { m_CouponGoldenCost = value; }
        public void SetCouponId(int value) { m_CouponId = value; }
        public void SetCurrentRtt(int value) { m_CurrentRtt = value; }
        public void SetFarmGemCost(int value) { m_FarmGemCost = value; }
        public void SetFarmLevelLimit(int value) { m_FarmLevelLimit = value; }
        public void SetFastBuyGoldNumInfos(List<FastBuyGoldNumInfo> value) { m_FastBuyGoldNumInfos = value; }
        public void SetFriendPoint(int value) { m_FriendPoint = value; }
        public void SetHeroInstanceTimesCost(int value) { m_HeroInstanceTimesCost = value; }
        public void SetHeroPiecesId(int value) { m_HeroPiecesId = value; }
        public void SetLimitDailyRechange(int value) { m_LimitDailyRechange = value; }
        public void SetLuckstoneId(int value) { m_LuckstoneId = value; }
        public void SetMaxHeroLevel(int value) { m_MaxHeroLevel = value; }
        public void SetOfflineGoldSwitch(int value) { m_OfflineGoldSwitch = value; }
        public void SetOfflinePoint(int value) { m_OfflinePoint = value; }
        public void SetOfflinePvPCostCount(int value) { m_OfflinePvPCostCount = value; }
        public void SetPiecesShopRefreshTime(int value) { m_PiecesShopRefreshTime = value; }
        /// <summary>
        /// The paired getters drop the Player prefix: SetPlayerInviteCode feeds GetInviteCode,
        /// SetPlayerShareCode feeds GetShareCode and SetPlayerShareUserCount feeds
        /// GetShareUserCount.
        /// </summary>
        public void SetPlayerInviteCode(string value) { m_InviteCode = value; }
        public void SetPlayerShareCode(string value) { m_ShareCode = value; }
        public void SetPlayerShareUserCount(int value) { m_ShareUserCount = value; }
        /// <summary>
        /// Feeds GetPlayerTrainerExpireTime; the value is stored exactly as given, with no
        /// comparison against any clock.
        /// </summary>
        public void SetPlayerTrainerExpireTime(int value) { m_PlayerTrainerExpireTime = value; }
        public void SetPowerLastRefreshTime(int value) { m_PowerLastRefreshTime = value; }
        public void SetPvPCostCount(int value) { m_PvPCostCount = value; }
        public void SetPvpCostInfoList(List<CostInfo> value) { m_PvpCostInfoList = value; }
        public void SetQualifyingRefreshCost(int value) { m_QualifyingRefreshCost = value; }
        public void SetRaffleTicketId(int value) { m_RaffleTicketId = value; }
        /// <summary>
        /// SetRankClearTime and SetRankUpdateTime store the two times read back by GetRankClearTime
        /// and GetRankUpdateTime; no order between the two values is enforced.
        /// </summary>
        public void SetRankClearTime(int value) { m_RankClearTime = value; }
        public void SetRankListMoudleUnlockInfo(List<RankListUnlockMoudleInfo> value) { m_RankListMoudleUnlockInfo = value; }
        public void SetRankUpdateTime(int value) { m_RankUpdateTime = value; }
        public void SetRefreshSoulCost(int value) { m_RefreshSoulCost = value; }
        public void SetRegisterTime(int value) { m_RegisterTime = value; }
        /// <summary>
        /// Stores the caller's list itself, so a result got earlier from GetSelfRankInfo keeps the
        /// old list.
        /// </summary>
        public void SetSelfRankInfo(List<UserRankInfo> value) { m_SelfRankInfo = value; }
        /// <summary>
        /// Keeps the shop prices by shop id.
        /// </summary>
        public void SetShopItemInfos(List<ShopItemInfo> infos)
        {
            // A new map is made instead of clearing the old one, so a dictionary got earlier from
            // GetShopItemInfos is left detached with its old prices rather than emptied under its
            // holder.
            m_ShopItemInfos = new Dictionary<int, int>();
            // Indexer assignment, not Add, so a repeated shop_id keeps the last price: entries
            // (shop_id 5, price 10) then (5, 20) give {5: 20} without an exception. An empty list
            // leaves an empty map, and a null list throws in the foreach after the field has
            // already been replaced by the empty map.
            foreach (ShopItemInfo info in infos) m_ShopItemInfos[info.shop_id] = info.price;
        }
        /// <summary>
        /// SetSignDay and SetSignTag feed GetSignDay and GetSignTag; like the other setters, they
        /// accept any int without a range check.
        /// </summary>
        public void SetSignDay(int value) { m_SignDay = value; }
        public void SetSignTag(int value) { m_SignTag = value; }
        public void SetSnipeDiamondCost(int value) { m_SnipeDiamondCost = value; }
        public void SetSnipeHonorRemove(int value) { m_SnipeHonorRemove = value; }
    }
}
