/*
 * Declares what callers can ask of, and change on, one player: its seat, host and ready state in a
 * room, its network details, raw data sending, and a long list of profile, currency, inventory,
 * battle-configuration, social, ranking and quest accessors. Many members come as Get/Set pairs,
 * over one value or over a value keyed by an int type, id or position. Several readers return
 * structs from PNetData, so callers receive copies rather than references to stored entries.
 * Request-style members such as QueryBarrierInfo, StartBarrier and SaveBattleConfRequest return
 * void and hand nothing back directly.
 */
using System.Collections.Generic;

namespace PNet
{
    public interface IPNetPlayer
    {
        /// <summary>
        /// The seat is a plain int, the same parameter type that Kick here and
        /// IPNetRoom.GetPlayerBySeat take; the contract fixes no range for it.
        /// </summary>
        int GetSeat();
        void SetSeat(int iSeat);
        /// <summary>
        /// Returns object, so a caller must cast to whatever it stored through SetCustomDataValue;
        /// an explicit cast to the wrong type throws InvalidCastException at run time.
        /// </summary>
        object GetCustomDataValue();
        void SetCustomDataValue(object dataValue);
        void SetPlayerName(string name);
        string GetPlayerName();
        /// <summary>
        /// The player id is an int, matching the key IPNetRoom.GetPlayerById takes, while the name
        /// is a separate string with its own setter.
        /// </summary>
        int GetPlayerId();
        void SetPlayerId(int id);
        string GetInviteCode();
        string GetShareCode();
        int GetShareUserCount();
        int GetProtectTime();
        void SetProtectTime(int protectTime);
        int GetSignTag();
        int GetSignDay();
        /// <summary>
        /// Both return Sign_Reward_Info, one chosen by a day count and one by position; the type is
        /// a struct, so neither can return null and each call yields a copy.
        /// </summary>
        Sign_Reward_Info GetSignRewardByDays(int days);
        Sign_Reward_Info GetSignRewardByIndex(int index);
        Daily_Reward_Info GetDailyRewardByVip(int vipLevel);
        int GetRankClearTime();
        int GetRankUpdateTime();
        
        /// <summary>
        /// Level has two setters, SetLevelupData and SetPlayerLevel, each taking a single int, and
        /// GetPlayerLevel is its only reader; HP and MP are write-only in this contract.
        /// </summary>
        int GetPlayerLevel();
        void SetPlayerHP(int hp);
        void SetPlayerMP(int mp);   
        void SetLevelupData(int level);
        void SetPlayerLevel(int iLevel);
        void SetHost(bool isHost);
        pNetAddress GetNetAddress();
        pNetNatType GetNatType();
        int GetCurrentRtt();
        /// <summary>
        /// These state checks take no arguments and return bool; SetHost and SetReady are the only
        /// setters matching any of them.
        /// </summary>
        bool IsLocal();
        bool IsHost();
        bool IsPrivateSlot();
        bool IsReady();
        bool IsGuest();
        bool IsBoy();
        bool IsPlaying();
        /// <summary>
        /// Story and tutorial progress come back as int arrays, while SetTutorialBitmap takes one
        /// tutorial index rather than an array.
        /// </summary>
        int[] GetStoryBitmap();
        int[] GetTutorialBitmap();
        void SetTutorialBitmap(int tutorial_index);
		bool CanPlayerGetFreeGiftToday();
		void SetPlayerCanGetFreeGiftToday(bool hasGet);

		/// <summary>
		/// Kick takes a seat number and returns void, whereas SetReady returns a pNetResult that
		/// the caller can check.
		/// </summary>
		void Kick(int iSeat);
		pNetResult SetReady(bool bReady);

        /// <summary>
        /// length is passed apart from data, so the buffer may hold more bytes than length counts;
        /// flag is an unsigned value whose meanings the contract leaves open.
        /// </summary>
        pNetResult SendData(IPNetPlayer player, byte[] data, int length, uint flag);
        pNetResult WriteStates(byte[] data, int length);
        bool IsDifficultyPassed(int mapid, int difid);

        int GetPvPMapID();
        /// <summary>
        /// Normal and elite PvP counters come in matching groups of win times, amounts already got
        /// and max wins, each with a one-int setter further down; GetPvPMapID has no setter.
        /// </summary>
        int GetPvPNoramlWinTimes();
        int GetPvPEliteWinTimes();
        int GetPvPNoramlHasGot();
        int GetPvPEliteHasGot();

        int GetPvpNormalMaxWin();
        int GetPvpEliteMaxWin();
        int GetRegisterTime();
        
        bool IsCanGetDailyReward();
        void SetPvPNoramlHasGot(int hasGot);
        void SetPvPEliteHasGot(int hasGot);
        void SetPvPNoramlWinTimes( int winTimes);
        void SetPvPEliteWinTimes(int winTimes);
        void SetPvpNormalMaxWin(int max_win);
        void SetPvpEliteMaxWin(int max_win);
        /// <summary>
        /// SetHonorRank takes a short while GetHonorRank returns int, so a rank set through this
        /// contract fits in -32768 to 32767.
        /// </summary>
        void SetHonorRank(short honor_rank);
        int GetHonorRank();

        int GetHeroType();
        void SetHeroType(int type);
        int GetFlag();

        /// <summary>
        /// 玩家充值过标记
        /// </summary>
        /// <returns></returns>
        bool HasFirstRechargeFlag();

        /// <summary>
        /// 首次碎片抽卡标记
        /// </summary>
        /// <returns></returns>
        bool IsFirstCostAdvencedSummonFlag();

        /// <summary>
        /// 首次免费碎片抽卡标记
        /// </summary>
        /// <returns></returns>
        bool IsFirstFreeAdvencedSummonFlag();

        /// <summary>
        /// 首次灵魂抽卡标记
        /// </summary>
        /// <returns></returns>
        bool IsFirstCostGoldenSummonFlag();

        /// <summary>
        /// 首次灵魂免费抽卡标记
        /// </summary>
        /// <returns></returns>
        bool IsFirstFreeGoldenSummonFlag();
 void SetFlag(int flag);
        /// <summary> 玩家是否获取武将农场 </summary>
        /// <returns></returns>
        bool IsCanFarm();

        int GetPlayerTrainerExpireTime();

        int GetGolds();
        /// <summary>
        /// Golds, credits, prestige, DianQuan and exp setters share the (value, bNotify) shape;
        /// bNotify has no default, so every caller must choose it, and what it triggers is left to
        /// the implementing class.
        /// </summary>
        void SetGolds(int golds, bool bNotify);
        /// <summary>
        /// Values are PlayerGiftInfo and PlayerStoneInfo structs, so dict[key] yields a copy;
        /// changing a field of that copy leaves the stored entry unchanged until the whole value is
        /// stored back under its key.
        /// </summary>
        Dictionary<int, PlayerGiftInfo> GetPlayerGifts();
        Dictionary<int, PlayerStoneInfo> GetStoneInfo();

        /// <summary> 战役信息 </summary>
        Dictionary<int, TaskInfo> GetTaskInfo();

        int GetCredits();
        void SetCredits(int credits, bool bNotify);
        int GetPerstige();
        void SetPrestige(int prestiges, bool bNotify);
        int GetStrength();
        int GetStrenghtRefreshTime();
        int GetPVPScore();
        int GetDianQuan();
        void SetDianQuan(int DianQuan, bool bNotify);
        int GetExp();
        void SetExp(int exp, bool bNotify);
        int GetFightCapacity();
        void SetFightCapacity(int fightCapacity);
        void SetPowerSpringLevel(int level);
        int GetPowerSpringLevel();
        int GetPower();
        int GetPowerLastRefreshTime();
        bool IsPowerUnlocked();
        void SetMaxPower(int max_power);
        /// <summary>
        /// GetMoney takes the PRODUCT_TYPE alone, but SetMoney takes the value first and the type
        /// second, the reverse of SetScore and the other per-type setters below.
        /// </summary>
        int GetMoney(PRODUCT_TYPE money_type);
        void SetMoney(int money_value,PRODUCT_TYPE money_type);
        int GetTrainPositionCount();
        CurrentTrainerInfo GetCurrentTrainerInfo();
        List<GiftInfo> GetConsumeGiftList(); 
        List<GiftInfo> GetConsumeGiftList(int type);
        /// <summary>
        /// Keyed by TimeType, which starts at UNKNOWN = -1, so ACTIVITY_ECHARGE is 0 and
        /// ACTIVITY_COST is 1; each TimeInfo value also carries its own type field beside
        /// start_time and end_time.
        /// </summary>
        Dictionary<TimeType,TimeInfo> GetTimeInfoDic();
        List<HireTrainerInfo> GetTrainerInfoList();
        List<TrainerSlotInfo> GetTrainerSlotList();
        void SetLevelupStatus(int st);
        int GetLevelupStatus();
        int GetHeadPic();
        void SetHeadPic(int picId);

        /// <summary>
        /// Slot ids are addressed by an int index passed first to both accessors; the contract sets
        /// no range for it.
        /// </summary>
        int GetSlotId(int index);
        void SetSlotId(int index,int slotId);

        int GetTrainTimes();
        void SetTrainTimes(int trainTimes);

        /// <summary>
        /// Score, wins, losses, flees and rank are each read and written per int type, with the
        /// type passed first and the value second.
        /// </summary>
        int GetScore(int type);
        void SetScore(int type, int score);

        int GetWons(int type);
        void SetWons(int type, int wons);

        int GetLoses(int type);
        void SetLoses(int type, int loses);

        int GetFlees(int type);
        void SetFlees(int type, int flees);

        int GetRank(int type);
        void SetRank(int type, int flees);

        //武将相关
        int GetSoldierCount();
        Dictionary<int, SoldierBaseInfo> GetSoldierBaseInfo();
        SoldierBaseInfo GetSoldierInfoById(int user_soldier_id);
        void ModifySoldierBaseInfo(SoldierBaseInfo soldier_base_info);

        //出阵配置相关
        BattleConf GetDefaultBattleConf();
        /// <summary>
        /// Default and offline-defense configurations each have a getter and a save request, while
        /// instance configurations come back as a list and are changed one BattleConf at a time.
        /// </summary>
        void SaveDefaultBattleConfRequest(BattleConf conf);
        List<BattleConf> GetInstanceBattleConf();
        void ModifyInstanceBattleConf(BattleConf conf);
        void DeleteSoldierInInstanceBattleConfBySoldierId(int soldierId);
        void DeleteSoldierInDefaultBattleConfBySoldierId(int soldierId);
        /// <summary>
        /// Soldier removal comes in three scopes, instance, default and all configurations, each
        /// keyed by soldier id alone.
        /// </summary>
        void DeleteSoldierInAllBattleConfBySoldierId(int soldierId);
        BattleConf GetOfflineDefenseBattleConf();
        void SaveOfflineDefenseBattleConfRequest(BattleConf conf);

        //抽象保存出阵信息接口
        void SaveBattleConfRequest(BattleConf conf, bool is_default_conf, bool is_offline_defense_conf);

        //获得缓存的出战配置(BattleConfPanel界面专用)
        void SaveBattleConfRequest(BattleConf conf);

        Dictionary<int, BattleConf > GetBattleConfDict();
        //武将招募
        int GetCurSuccessRate();
        int GetCurTimeInterval();
        int GetCurCooldownTime();

        //关卡相关
        int GetAccountType();

        //获取角色信息
        void GetHeroInfo();

        //获取武将信息
        void GetSoldierList();

        //领取奖励
        void GetReward(int type);

        // 获取上次出战配置
        bool GetNeedToGetLastFightConfig();

        /// <summary> 设置需要拉取记录 </summary>
        void SetNeedToGetLastFightConfig(bool needGet);
        
        //访问关卡相关
        void QueryBarrierInfo();
        /// <summary>
        /// Barrier queries are keyed by land id and current level; the PVE configuration query adds
        /// an int page.
        /// </summary>
        void QueryBarrierLevelCount(int iLandId, int iCurLevel);
        void QueryLastPVEBattleConfig(int iLandId, int iCurLevel, int page);
        //当前关卡
        int GetBarrierLevelByType(int iLandId);
        //是否获得当前关卡胜利
        bool GetBarrierWinLoseByType(int iLandId);
        //获得关卡当前次数
        int GetBarrierLevelTime(int iLandId);
        //获得关卡当次更新时间
        int GetBarrierLevelUpdateTime(int iLandId);

        //total挑战次数
        int GetBarrierChallenge();
        //totalextra挑战次数
        int GetTotalExtra();
        int GetBarrierExtra();
        //富甲天下
        int GetBarrierForce();
        //武道会冷却时间上限
        int GetMXDCheerUpTimeTotal();
        int GetMXDCheerUpTimeLeft();

        /// <summary>
        /// StartBarrier has two overloads; only the three-argument form carries the int forced
        /// value, and EndBarrier reports the outcome as a bool win plus an int time.
        /// </summary>
        void StartBarrier(int iLandId, int iLevel, int forced);
        void StartBarrier(int iLandId, int iLevel);
        void EndBarrier(int iLandId, int iLevel, bool win, int time);

        /// <summary> 购买挑战次数 </summary>
        void BuyBarrierChallenge(int iCount, int creditsType);

        //获得玩家物品信息
        bool GetUserItemInfo();
        //获得玩家图纸信息
        void GetUserRecipe();
        //向服务器提交合成所需要的道具和图纸
        void SubmitRecipe(List<int> recipeIDs, List<int> itemIDs);
        //发送合成材料
        bool StartCompoundItem(int targetItemID, int targetItemCount,
            List<material_info> lstMaterial, List<material_info> lstDaoJuExist,
            List<material_info> lstDaoJuWantBuy, int gold, int credit, int energy);

        //刷新目标材料CD
        bool RefreshCompoundCD(int targetItemID);

        //检验是否接收到该类数据(黑盒)
        bool HasGotUserItemInfo();

        //检验是否接收到该类数据
        bool HasGotUserRecipe();
        
        //获得玩家拥有的道具
        List<ItemData> GetUserItems();

        //获得玩家拥有的图纸
        List<RecipeData> GetUserRecipeData();

        //通过id获取玩家拥有的道具
        ItemData GetUserItemById(int id);

        //获得玩家道具by pos
        ItemData GetUserItemByPosition(int pos);

        //刷新抽将包所需要的道具
        int GetRefreshSoulCost();
        //获得道具招将符id
        int GetRaffleTicketId();

        
        //抽卡花费
        int GetSummonTypeCost(SUMMON_TYPE type);

        //获取pvp挑战花费货币类型
        int GetPvPCostCount();
        int GetOfflinePvPCostCount();

        List<CostInfo> GetPvpCostInfoList();

        List<FastBuyGoldNumInfo> GetFastBuyGoldNumInfos();

        int GetFastBuyGoldCostByTimes(short time);
        int GetFastBuyGoldRewardByTimes(short time);


        Dictionary<int, int>  GetShopItemInfos();
        int GetFriendPoint();
        int GetOfflinePoint();

        //武王挑战重置cost
        int GetQualifyingRefreshCost();
        //武将副本刷新cost
        int GetHeroInstanceTimesCost();
        //获得农场解锁等级
        int GetFarmLevelLimit();
        //获得农场刷新消耗的钻石
        int GetFarmGemCost();

        //幸运石ID
        int GetLuckstoneId();
        int GetHeroPiecesId();
        //每日限制充值金额
        int GetLimitDailyRechange();
        //狙击boos钻石消耗
        int GetSnipeDiamondCost();
        //狙击消耗荣誉
        int GetSnipeHonorRemove();
        //离线开关
        int GetOfflineGoldSwitch();

        int GetMaxHeroLevel();
        int GetCouponId();
        int GetCouponAdvanceCost();
        int GetCouponGoldenCost();

        //玩家特殊加成属性
        List<PlayerBonusInfo> GetUserBonuseInfo();

        /// <summary>
        /// Limits can be found by shop id or by a (type, id) pair; ModifyPlayerLimitInfo uses the
        /// same (type, id) pair plus a new int value.
        /// </summary>
        List<LimitInfo> GetPlayerLimitList();
        List<ChestKeyRelationship> GetChestRelationshipList();
        LimitInfo GetPlayerLimitByShopId(int shopid);
        LimitInfo GetPlayerLimitInfo(int type, int id);
        void ModifyPlayerLimitInfo(int type, int id, int value);


        //获得个人boss伤害数据
        WorldBossMyDamageInfo GetWorldBossMyDamageInfo();
        //获得boss信息
        WorldBossTimeInfo GetWorldBossTime();
        WorldBossInfo GetWorldBossInfo();
        //获得攻击次数id
        int GetStarStoneId();
        //获得boss排名
        List<WorldBossRankRewordInfo> GetWorldBossRankRewordList();
        //获得boss伤害排名
        List<WorldBossDamageRewordInfo> GetWorldBossDamageRewordList();
        //获得推荐阵容武将
        List<WorldBossRecomendSoldierInfo> GetRecomendSoldierList();
        //获得DB数据无法计算的数据
        List<StarStoneInfo> GetStarStoneList();
        CurrentBOSSHP GetCurrentBOSSHP();
        //获的boss玩家信息
        List<WorldBossPlayerInfo> GetWorldBossPlayerInfoList();

        //Item 相关
        //升级道具包
        void UpgradeItemBags( );

        //整理背包
        void ResortUserItems( );

        //使用道具
        void UseItem(ItemData item);

        //包外
        ItemData UseItem(int itemId, int itemPos, int itemQuantity);

        //丢弃
        void DelItem(ItemData item);
        //使用无需通知server的道具
        void UseItemIngame(int itemid, int cnt, int iConsumeType);

        void SendLogUseItem(int itemId, int cnt, int iConsumeType);

        //道具位置交换
        void ExchangeBagPos(int fromPos, int toPos);

        /// <summary>
        /// Names the item by both id and bag position, the same pair ItemData holds in itemId and
        /// itemPos.
        /// </summary>
        void DelItemOnClientTimeOut(int itemid, int itempos);

        void QueryUserBonus();

        //通过类型获得道具数量
        int GetItemCntByType(int type, bool bCalcOutsideBagItem);
        //通过id获得道具数量
        int GetItemCntByID(int itemid, bool bCalcOutsideBagItem);

        //刷新超时道具
        List<ItemData> refrushTimeOutItems(
            bool needRemove, int timeEscapedFromGameStart);

        //社交接口：获得社交名录
        List<SocialHumanInfo> GetSocialRelationList(SOCIAL_RELATION_TYPE type);
        //社交接口：获得暂时性社交名录
        List<SocialHumanInfo> GetSocialRelationTempList(
            SOCIAL_RELATION_TYPE type);
        //社交接口：通过武将ID获得武将列表
        List<SoldierBaseInfo> GetFriendSoldierList(int friend_user_id);

        //下面是社交操作详细列表
        Dictionary<int, SocialHumanDetailInfo> getDicSocialHuman();
        /// <summary>
        /// These lookups return SocialHumanDetailInfo and SocialHumanInfo structs, so an unknown id
        /// cannot be signalled with null.
        /// </summary>
        SocialHumanDetailInfo getSocialHumanDetailByID(int friendID);
        List<SocialHumanInfo> getRecommendList();

        SocialHumanInfo getSocialRelationByID(int user_id);


        //获得一个社交详记，如果不存在，将生成一个None的拷贝后返回
        SocialHumanInfo GetSocialHumanInfo(int user_id, 
            SOCIAL_RELATION_TYPE social_type);
        void ResetSocialRelationList();
        void SetSocialRelationTempList();

        /// <summary>
        /// SOCIAL_RELATION_TYPE has many aliases: READY2ADD and FOLLOW equal SOCIAL_FOLLOWS (1),
        /// while FRIEND, SRT_FRIEND and REMOTE equal SOCIAL_FRIEND (3), so any of those names
        /// selects the same type.
        /// </summary>
        SocialHumanInfo DeleteSocialHuman(
            int target_user_id, SOCIAL_RELATION_TYPE social_type);

        void SetTeam(TeamInfo info);
        TeamInfo GetTeam();

        //升级
        bool BeLevelUp();
        List<int> GetLevelUpList();
        LOGIN_REWARD_TYPE GetDailyRewardType();
        int GetDailyRewardValue();
        List<LevelRewardInfo> GetLevelRewardList();
        List<HiccupMailInfo> GetMailList();
        /// <summary>
        /// Mail is removed by passing the HiccupMailInfo value, but marked read by its hash string.
        /// </summary>
        void DeleteMailLocal(HiccupMailInfo maildelete);
        void ReadMailLocal(string mailHash);
        
        /// <summary>
        /// 玩家装备信息
        /// </summary>
        /// <returns></returns>
        List<UserEquipmentInfo> GetUserEquipmentList();

        /// <summary>
        /// UserEquipmentInfo is a struct, so a position with no equipment cannot be reported as
        /// null.
        /// </summary>
        UserEquipmentInfo GetEquipmentInfoByPos(int pos);

        /// <summary>
        /// 碎片、灵魂商店显示
        /// </summary>
        /// <returns></returns>
        List<PiecesShopInfo> GetPiecesShopInfoList();

        List<PiecesShopInfo> GetPiecesShopInfoList(PIECES_SHOP_TYPE type);

        int GetPiecesShopRefreshTime();
        //刷新碎片、灵魂商店
        void RefreshSoulShopRequest(int item_id, byte flag, PIECES_SHOP_TYPE shop_type);
        //武将招募
        void SoulRecruitRequest(byte type, int index, int cost_type, int cost_id, int count);
        //排行版相关
        List<RankListUserInfo> GetCachedRankListByRankType(RANK_TYPE rank_type);
        List<UserRankInfo> GetSelfRankInfo();
        List<RankListUnlockMoudleInfo> GetRankListMoudleUnlockInfo();
        /// <summary>
        /// Three clear methods take no arguments and return void: the rank-user cache, the
        /// world-boss rank list and yesterday's world-boss rank list.
        /// </summary>
        void ClearRankUserListInfoDic();
        void ClearWorldBossRankList();
        void ClearYesterdayWorldBossRankList();
        //武将试炼相关
        Dictionary<int, InstanceInfo> GetInstanceInfoDir();
        List<InstanceDetialInfo> GetInstanceDetialInfoList();
        Dictionary<int, UserInstanceInfo> GetUserInstanceInfoDir();
        /// <summary>
        /// UserInstanceInfo is a struct, so editing a value read from GetUserInstanceInfoDir
        /// changes only the copy; ModifyUserInstanceInfo takes the whole value back.
        /// </summary>
        void ModifyUserInstanceInfo(UserInstanceInfo info);

        /// <summary>
        /// 获得公告列表
        /// </summary>
        /// <returns></returns>
        List<AnnounceInfo> GetAnnouceInfoList();

        /// <summary>
        /// 取得玩家当前任务信息
        /// </summary>
        void RetrieveQuestInfo();
        /// <summary>
        /// 玩家当前任务信息
        /// </summary>
        /// <returns></returns>
        List<quest_info> GetCurrentQuestInfo();
        /// <summary>
        /// 完成任务
        /// </summary>
        void CompleteQuest( int id, int soldierUserID, short cnt, List<quest_cost> list );
        /// <summary>
        /// UpdateQuest takes a full quest_info, whereas AcceptQuest needs only the quest id.
        /// </summary>
        void UpdateQuest(quest_info info);
        void AcceptQuest(int id);

        /// <summary>
        /// 挑战次数
        /// </summary>
        /// <returns></returns>
        short GetChallengeCount();

        /// <summary>
        /// 当前剩余次数
        /// </summary>
        /// <returns></returns>
        short GetCurLeftChallengeCount();

        /// <summary>
        /// 当前排名
        /// </summary>
        /// <returns></returns>
        int GetCurQualifyingRanking();

        /// <summary>
        /// 能否领取奖励
        /// </summary>
        /// <returns></returns>
        bool GetCanGetQualifyingReward();

        /// <summary>
        /// 挑战花费
        /// </summary>
        /// <returns></returns>
        List<CostInfo> GetChallengeCostList();

        /// <summary>
        /// 获取挑战者
        /// </summary>
        /// <returns></returns>
        QualifyingPlayerInfo GetChallengerPlayer();

        /// <summary>
        /// 获取排名玩家信息
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        QualifyingPlayerInfo GetQualifyingPlayerInfoByID(int userid);

        /// <summary>
        /// 获取前十
        /// </summary>
        /// <returns></returns>
        List<QualifyingPlayerInfo> GetQualifyingTopTen();

        /// <summary>
        /// 可挑战者
        /// </summary>
        /// <returns></returns>
        Dictionary<int, QualifyingPlayerInfo> GetDicCanChallenger();

        /// <summary>
        /// 可挑战者
        /// </summary>
        /// <returns></returns>
        Dictionary<int, QualifyingPlayerInfo> GetDicRankPlayerInfo();
    };
}
