/*
 * Holds one player's client-side state (room flags, currencies, scores, progress bitmaps, and
 * stores of soldiers, battle confs, bag items, recipes, equipment, mails, social lists, rank pages
 * and limits) and turns the player's actions into requests on pNet.NetInstance. Reply handlers and
 * the Set and Modify methods update the stores in place, matching entries by one key field such as
 * user_soldier_id, conf_id, itemPos, equipment pos, mailHash, user_id or ranking. Deleting a
 * soldier clears it from every battle conf, and the instance line-up is then rebuilt from the conf
 * dictionary. Changes reach listeners through Notify, and Clear drops an account's stores before
 * the next account loads.
 */
using System;
using System.Collections.Generic;

namespace PNet
{
    /// <summary>
    /// The player's stores (soldiers, items, equipment, mails, social lists, battle confs,
    /// quests, ranks, limits) and the requests the player sends through pNet.
    /// </summary>
    internal partial class pNetPlayer
    {
        // ---- room / identity ----
        int m_Seat = -1;
        /// <summary>
        /// Opaque value the caller attaches to this player; the class only stores and returns it.
        /// </summary>
        object m_CustomDataValue;
        /// <summary>
        /// Whether this is the player on this device; IsGuest is its negation, and SetReady sends a
        /// request only for the local player in a room.
        /// </summary>
        bool m_bLocal;
        /// <summary>
        /// Only a host may kick: Kick does nothing unless this is set.
        /// </summary>
        bool m_bHost;
        bool m_bReady;
        /// <summary>
        /// Together with a non-null gameRoom, this makes IsAtFightMode true.
        /// </summary>
        bool m_bPlaying;
        bool m_bBoy = true;
        bool m_bHasHero;
        string m_PlayerName;                // null until the gateway login names it (StartScreen.OnGatewayServerLogin tells it from "")
        int m_PlayerId;
        int m_PlayerLevel = 1;
        int m_GatewayServerId;
        /// <summary>
        /// The MAC strings start empty and SetMacAddress turns null into empty, so readers never
        /// see null.
        /// </summary>
        string m_MacLocal = string.Empty;
        string m_MacWifi = string.Empty;
        /// <summary>
        /// Null outside a room; SetReady then sets readiness locally instead of sending it.
        /// </summary>
        public pNetGameRoom gameRoom;
        public byte[] SecurityKey;
        /// <summary>
        /// HasGotHeroInfo and WaitingSoldierInfo are reset by Clear, so the next account's hero and
        /// soldier replies are awaited anew.
        /// </summary>
        public bool HasGotHeroInfo;
        public bool WaitingSoldierInfo;
        /// <summary>
        /// Starts locked; IsPowerUnlocked reads its negation.
        /// </summary>
        public bool IsPowerLocked = true;

        // ---- money ----
        int m_Golds;
        int m_Credits;
        int m_Prestige;
        int m_DianQuan;
        int m_Exp;
        int m_Power;
        int m_MaxPower;
        int m_Strength;
        int m_StrengthRefreshTime;
        int m_PVPScore;
        int m_HonorRank;
        /// <summary>
        /// Bit set from the server; the flag methods test PLAYER_BIT_FLAG and PLAYER_FLAG bits in
        /// it.
        /// </summary>
        int m_Flag;
        /// <summary>
        /// Starts true until SetPlayerCanGetFreeGiftToday stores another value.
        /// </summary>
        bool m_bCanGetFreeGiftToday = true;
        LOGIN_REWARD_TYPE m_RewardType;
        int m_RewardValue;
        /// <summary>
        /// Levels reached but not yet shown; SetLevelupData appends to it, and it empties only when
        /// a caller clears the list returned by GetLevelUpList.
        /// </summary>
        List<int> m_LevelUpList = new List<int>();
        /// <summary>
        /// Story and tutorial progress as 32-bit words with one bit per step; each list grows only
        /// when a higher step is set.
        /// </summary>
        List<int> m_StoryBitmap = new List<int>();
        List<int> m_TutorialBitmap = new List<int>();
        /// <summary>
        /// Per-mode records with one slot for each mode type 0 to 3; a type outside that range
        /// makes the accessors throw IndexOutOfRangeException.
        /// </summary>
        int[] m_Scores = new int[4];
        int[] m_Wons = new int[4];
        int[] m_Loses = new int[4];
        int[] m_Flees = new int[4];
        int[] m_Ranks = new int[4];
        /// <summary>
        /// Eight slot ids, indexed 0 to 7.
        /// </summary>
        int[] m_SlotIds = new int[8];
        /// <summary>
        /// Summon types that were never set read as cost 0.
        /// </summary>
        Dictionary<SUMMON_TYPE, int> m_SummonTypeCost = new Dictionary<SUMMON_TYPE, int>();

        // ---- stores ----
        public Dictionary<int, SoldierBaseInfo> m_soldier_base_info_dict = new Dictionary<int, SoldierBaseInfo>();
        /// <summary>
        /// Battle confs keyed by conf_id; the default, offline-defense and instance confs are ids
        /// looked up here.
        /// </summary>
        Dictionary<int, BattleConf> m_BattleConfDict = new Dictionary<int, BattleConf>();
        /// <summary>
        /// Either id may name a conf that is not in the dictionary; the getters then return the
        /// type's default.
        /// </summary>
        int m_DefaultBattleConfId;
        int m_OfflineDefenseBattleConfId;
        /// <summary>
        /// A derived list that SetInstanceBattleConf rebuilds from confs 10 to 12 of the
        /// dictionary; change the dictionary rather than this list.
        /// </summary>
        List<BattleConf> m_InstanceBattleConf = new List<BattleConf>();
        /// <summary>
        /// Bag items, treated as one entry per bag position: the Modify methods find and replace
        /// entries by itemPos.
        /// </summary>
        List<ItemData> m_UserItems = new List<ItemData>();
        List<RecipeData> m_UserRecipes = new List<RecipeData>();
        /// <summary>
        /// Set when the full item or recipe list has arrived; Clear resets them.
        /// </summary>
        bool m_bGotUserItems;
        bool m_bGotUserRecipes;
        /// <summary>
        /// Social lists by relation type, created empty on first access by SocialList; the temp
        /// lists hold a snapshot taken by SetSocialRelationTempList.
        /// </summary>
        Dictionary<SOCIAL_RELATION_TYPE, List<SocialHumanInfo>> m_SocialLists = new Dictionary<SOCIAL_RELATION_TYPE, List<SocialHumanInfo>>();
        Dictionary<SOCIAL_RELATION_TYPE, List<SocialHumanInfo>> m_SocialTempLists = new Dictionary<SOCIAL_RELATION_TYPE, List<SocialHumanInfo>>();
        /// <summary>
        /// Players met through mail; AddSocialHumanTemp adds to it without checking for duplicates.
        /// </summary>
        List<SocialHumanInfo> m_SocialApplyList = new List<SocialHumanInfo>();
        List<PiecesShopInfo> m_PiecesShopInfoList = new List<PiecesShopInfo>();
        /// <summary>
        /// Rank pages by rank type, merged by ranking in SetRankList.
        /// </summary>
        Dictionary<RANK_TYPE, List<RankListUserInfo>> m_RankLists = new Dictionary<RANK_TYPE, List<RankListUserInfo>>();
        List<WorldBossRankRewordInfo> m_WorldBossRankRewordList = new List<WorldBossRankRewordInfo>();
        List<quest_info> m_CurrentQuestInfo = new List<quest_info>();
        List<GiftInfo> m_ConsumeGiftList = new List<GiftInfo>();

        /// <summary>
        /// Returns the stored list for the type, first creating and storing an empty one if needed,
        /// so callers never get null and what they add persists.
        /// </summary>
        static List<SocialHumanInfo> SocialList(Dictionary<SOCIAL_RELATION_TYPE, List<SocialHumanInfo>> lists, SOCIAL_RELATION_TYPE type)
        {
            List<SocialHumanInfo> list;
            if (!lists.TryGetValue(type, out list))
            {
                list = new List<SocialHumanInfo>();
                lists[type] = list;
            }
            return list;
        }

        /// <summary>
        /// Reports a change to pNet's callback as a successful action; with no net instance or no
        /// callback, nothing is reported. AppendData is set only when append is given.
        /// </summary>
        static void Notify(pNetActionType type, object data, object append = null)
        {
            pNet net = pNet.NetInstance;
            if (net != null && net.Callback != null)
            {
                pNetAction action = new pNetAction();
                action.Type = type;
                action.ActionData = data;
                if (append != null) action.AppendData = append;
                net.Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// A seat of -1 means none has been assigned; SetSeat stores any value without checking it.
        /// </summary>
        public int GetSeat() { return m_Seat; }
        public void SetSeat(int iSeat) { m_Seat = iSeat; }
        public object GetCustomDataValue() { return m_CustomDataValue; }
        public void SetCustomDataValue(object dataValue) { m_CustomDataValue = dataValue; }
        public bool IsLocal() { return m_bLocal; }
        public void SetLocal(bool bLocal) { m_bLocal = bLocal; }
        public bool IsHost() { return m_bHost; }
        public void SetHost(bool isHost) { m_bHost = isHost; }
        public bool IsReady() { return m_bReady; }
        public void SetLocalReady(bool bReady) { m_bReady = bReady; }
        public bool IsPlaying() { return m_bPlaying; }
        public void SetLocalPlaying(bool bPlaying) { m_bPlaying = bPlaying; }
        public bool IsBoy() { return m_bBoy; }
        public void SetBoy(bool bBoy) { m_bBoy = bBoy; }
        public bool IsPrivateSlot() { return false; }
        public bool IsGuest() { return !m_bLocal; }
        /// <summary>
        /// Address and NAT type are fixed: every player reports the unassigned address and an open
        /// NAT.
        /// </summary>
        public pNetAddress GetNetAddress() { return pNetDefine.UNASSIGNED_PNET_ADDRESS; }
        public pNetNatType GetNatType() { return pNetNatType.PNET_NAT_OPEN; }
        public string GetPlayerName() { return m_PlayerName; }
        /// <summary>
        /// Null becomes the empty string, so after the first call the name is never null.
        /// </summary>
        public void SetPlayerName(string name) { m_PlayerName = name ?? string.Empty; }
        public int GetPlayerId() { return m_PlayerId; }
        public void SetPlayerId(int id) { m_PlayerId = id; }
        public int GetPlayerLevel() { return m_PlayerLevel; }
        public void SetPlayerLevel(int iLevel) { m_PlayerLevel = iLevel; }
        public byte GetHasHero() { return (byte)(m_bHasHero ? 0 : 1); }   // 1 while the hero is still to be made (pNet waits on it, the log sends it as bNew)
        public void SetHasHero(bool bHasHero) { m_bHasHero = bHasHero; }
        public int GetGatewayServerId() { return m_GatewayServerId; }
        public void SetGatewayServerId(int id) { m_GatewayServerId = id; }
        public void SetMacAddress(string mac_local, string mac_wifi) { m_MacLocal = mac_local ?? string.Empty; m_MacWifi = mac_wifi ?? string.Empty; }
        public string GetMacAddressLocal() { return m_MacLocal; }
        public string GetMacAddressWifi() { return m_MacWifi; }
        /// <summary>
        /// The player counts as fighting only while in a room and flagged as playing.
        /// </summary>
        public bool IsAtFightMode() { return gameRoom != null && m_bPlaying; }

        /// <summary>
        /// Clears what the last account left: soldiers, confs, items, mails and lists.
        /// </summary>
        public void Clear()
        {
            // Only account stores are cleared; money, levels, the level-up list, scores, bitmaps,
            // identity and the social temp lists keep their values.
            m_soldier_base_info_dict.Clear();
            m_BattleConfDict.Clear();
            m_InstanceBattleConf.Clear();
            m_UserItems.Clear();
            m_UserRecipes.Clear();
            m_bGotUserItems = false;
            m_bGotUserRecipes = false;
            m_MailList.Clear();
            m_UserEquipmentList.Clear();
            ResetSocialRelationList();
            m_RankLists.Clear();
            m_CurrentQuestInfo.Clear();
            HasGotHeroInfo = false;
            WaitingSoldierInfo = false;
        }

        /// <summary>
        /// Asks the room for readiness; the state changes when the broadcast comes back. The
        /// tutorial player, which is in no room, is set ready at once.
        /// </summary>
        public pNetResult SetReady(bool bReady)
        {
            // A local player in a room goes through the server, so m_bReady is left unchanged here
            // and the call reports success once the request is sent.
            if (gameRoom == null || !m_bLocal)
            {
                m_bReady = bReady;
                return pNetResult.PNET_S_OK;
            }
            pNet.NetInstance.SendPlayerReadyStatus(bReady);
            return pNetResult.PNET_S_OK;
        }

        public void Kick(int iSeat)
        {
            // For a non-host or with no net instance, the call does nothing and reports no error.
            if (m_bHost && pNet.NetInstance != null)
            {
                pNet.NetInstance.SendKickingRequest(iSeat);
            }
        }

        public pNetResult SendData(IPNetPlayer player, byte[] data, int length, uint flag)
        {
            // Passes the data straight to the shared pNet instance and returns its result.
            return pNet.NetInstance.SendData(data, length, flag);
        }

        public pNetResult WriteStates(byte[] data, int length)
        {
            // Returns success once the request is handed over; the outcome of the request is not
            // reported here.
            pNet.NetInstance.SendGameDetailStatsRequest(data, length);
            return pNetResult.PNET_S_OK;
        }

        // ---- bitmaps ----
        public int[] GetStoryBitmap() { return m_StoryBitmap.ToArray(); }
        /// <summary>
        /// The getters return array copies and the setters copy the given list, so later changes on
        /// either side do not reach the other.
        /// </summary>
        public void SetStoryBitmap(List<int> bitmap) { m_StoryBitmap = new List<int>(bitmap); }
        public int[] GetTutorialBitmap() { return m_TutorialBitmap.ToArray(); }
        public void SetTutorialBitmap(List<int> bitmap) { m_TutorialBitmap = new List<int>(bitmap); }

        /// <summary>
        /// Marks one tutorial step done: bit (index % 32) of word (index / 32).
        /// </summary>
        public void SetTutorialBitmap(int tutorial_index)
        {
            // Worked example: index 37 gives word 1 and bit 5, so word 1 is ORed with 32; if only
            // one word is stored, a zero word is appended first. Setting a bit twice changes
            // nothing.
            int word = tutorial_index / 32;
            while (m_TutorialBitmap.Count <= word)
            {
                m_TutorialBitmap.Add(0);
            }
            m_TutorialBitmap[word] |= 1 << (tutorial_index % 32);
        }

        public bool CanPlayerGetFreeGiftToday() { return m_bCanGetFreeGiftToday; }
        public void SetPlayerCanGetFreeGiftToday(bool hasGet) { m_bCanGetFreeGiftToday = hasGet; }

        // ---- money ----
        public int GetGolds() { return m_Golds; }
        /// <summary>
        /// Of the money setters, only those for credits, experience and strength call Notify when
        /// bNotify is true; gold, prestige and DianQuan are stored without notice.
        /// </summary>
        public void SetGolds(int golds, bool bNotify = false) { m_Golds = golds; }
        public int GetCredits() { return m_Credits; }
        public void SetCredits(int credits, bool bNotify = false)
        {
            m_Credits = credits;
            if (bNotify) Notify(pNetActionType.PNET_ACTION_CREDITCHANGED, credits);
        }
        public int GetPerstige() { return m_Prestige; }
        public void SetPrestige(int prestiges, bool bNotify = false) { m_Prestige = prestiges; }
        public int GetDianQuan() { return m_DianQuan; }
        public void SetDianQuan(int DianQuan, bool bNotify = false) { m_DianQuan = DianQuan; }
        public int GetExp() { return m_Exp; }
        public void SetExp(int exp, bool bNotify = false)
        {
            m_Exp = exp;
            if (bNotify) Notify(pNetActionType.PNET_ACTION_EXPCHANGED, exp);
        }
        public int GetStrength() { return m_Strength; }
        public void SetStrength(int strength, bool bNotify = false)
        {
            m_Strength = strength;
            if (bNotify) Notify(pNetActionType.PNET_ACTION_STRENGTH_CHANGED, strength);
        }
        public int GetStrenghtRefreshTime() { return m_StrengthRefreshTime; }
        public void SetStrengthRefreshTime(int time) { m_StrengthRefreshTime = time; }
        public int GetPower() { return m_Power; }
        public void SetPower(int power) { m_Power = power; }
        public void SetMaxPower(int max_power) { m_MaxPower = max_power; }
        public bool IsPowerUnlocked() { return !IsPowerLocked; }
        public int GetPVPScore() { return m_PVPScore; }
        public void SetPVPScore(int score) { m_PVPScore = score; }
        public int GetHonorRank() { return m_HonorRank; }
        /// <summary>
        /// Both overloads store the same field; the short overload widens its value.
        /// </summary>
        public void SetHonorRank(short honor_rank) { m_HonorRank = honor_rank; }
        public void SetHonorRank(int honor_rank) { m_HonorRank = honor_rank; }

        public int GetMoney(PRODUCT_TYPE money_type)
        {
            // Kinds not listed read as 0; diamonds are kept in m_Credits.
            switch (money_type)
            {
                case PRODUCT_TYPE.MONEY_GOLD: return m_Golds;
                case PRODUCT_TYPE.MONEY_DIAMOND: return m_Credits;
                case PRODUCT_TYPE.MONEY_POWER: return m_Power;
                case PRODUCT_TYPE.MONEY_EXP: return m_Exp;
                case PRODUCT_TYPE.MONEY_PRESTIGE: return m_Prestige;
                case PRODUCT_TYPE.MONEY_STRENGTH: return m_Strength;
            }
            return 0;
        }

        public void SetMoney(int money_value, PRODUCT_TYPE money_type)
        {
            // Each kind goes to its setter with bNotify true, except power, whose setter takes no
            // flag; unlisted kinds are ignored.
            switch (money_type)
            {
                case PRODUCT_TYPE.MONEY_GOLD: SetGolds(money_value, true); break;
                case PRODUCT_TYPE.MONEY_DIAMOND: SetCredits(money_value, true); break;
                case PRODUCT_TYPE.MONEY_POWER: SetPower(money_value); break;
                case PRODUCT_TYPE.MONEY_EXP: SetExp(money_value, true); break;
                case PRODUCT_TYPE.MONEY_PRESTIGE: SetPrestige(money_value, true); break;
                case PRODUCT_TYPE.MONEY_STRENGTH: SetStrength(money_value, true); break;
            }
        }

        // ---- flags (User_Switch bits) ----
        public int GetFlag() { return m_Flag; }
        public void SetFlag(int flag) { m_Flag = flag; }
        /// <summary>
        /// HasFirstRechargeFlag is true when its bit is set, while the IsFirst...Flag tests are
        /// true while their bit is still clear.
        /// </summary>
        public bool HasFirstRechargeFlag() { return (m_Flag & (int)PLAYER_BIT_FLAG.HAS_FIRST_RECHARGE) != 0; }
        public bool IsFirstCostAdvencedSummonFlag() { return (m_Flag & (int)PLAYER_FLAG.PLAYER_FLAG_COST_ADV_SUMMON) == 0; }
        public bool IsFirstFreeAdvencedSummonFlag() { return (m_Flag & (int)PLAYER_FLAG.PLAYER_FLAG_FREE_ADV_SUMMON) == 0; }
        public bool IsFirstCostGoldenSummonFlag() { return (m_Flag & (int)PLAYER_FLAG.PLAYER_FLAG_COST_GOLD_SUMMON) == 0; }
        public bool IsFirstFreeGoldenSummonFlag() { return (m_Flag & (int)PLAYER_FLAG.PLAYER_FLAG_FREE_GOLD_SUMMON) == 0; }
        /// <summary>
        /// True once the player level reaches the farm level limit, the limit itself included.
        /// </summary>
        public bool IsCanFarm() { return m_PlayerLevel >= m_FarmLevelLimit; }

        public LOGIN_REWARD_TYPE GetDailyRewardType() { return m_RewardType; }
        public void SetRewardType(LOGIN_REWARD_TYPE type) { m_RewardType = type; }
        public int GetDailyRewardValue() { return m_RewardValue; }
        public void SetRewardValue(int value) { m_RewardValue = value; }

        /// <summary>
        /// Records a level reached; the game reads the list after a battle to show level ups.
        /// </summary>
        public void SetLevelupData(int level)
        {
            // Worked example: at level 3, SetLevelupData(5) appends 4 and 5 and sets the level to
            // 5; an equal or lower level changes nothing, so repeating a reply adds no duplicates.
            if (level > m_PlayerLevel)
            {
                for (int l = m_PlayerLevel + 1; l <= level; l++)
                {
                    m_LevelUpList.Add(l);
                }
                m_PlayerLevel = level;
            }
        }
        public bool BeLevelUp() { return m_LevelUpList.Count > 0; }
        /// <summary>
        /// Returns the stored list itself, so clearing it is how BeLevelUp becomes false again.
        /// </summary>
        public List<int> GetLevelUpList() { return m_LevelUpList; }

        // ---- per-mode scores ----
        public int GetScore(int type) { return m_Scores[type]; }
        public void SetScore(int type, int score) { m_Scores[type] = score; }
        public int GetWons(int type) { return m_Wons[type]; }
        public void SetWons(int type, int wons) { m_Wons[type] = wons; }
        public int GetLoses(int type) { return m_Loses[type]; }
        public void SetLoses(int type, int loses) { m_Loses[type] = loses; }
        public int GetFlees(int type) { return m_Flees[type]; }
        public void SetFlees(int type, int flees) { m_Flees[type] = flees; }
        public int GetRank(int type) { return m_Ranks[type]; }
        public void SetRank(int type, int flees) { m_Ranks[type] = flees; }
        public int GetSlotId(int index) { return m_SlotIds[index]; }
        public void SetSlotId(int index, int slotId) { m_SlotIds[index] = slotId; }
        /// <summary>
        /// A type that was never set reads as 0, TryGetValue's default for int.
        /// </summary>
        public int GetSummonTypeCost(SUMMON_TYPE type) { int v; m_SummonTypeCost.TryGetValue(type, out v); return v; }
        public void SetSummonTypeCost(SUMMON_TYPE type, int cost) { m_SummonTypeCost[type] = cost; }
        public int GetFastBuyGoldCostByTimes(short time)
        {
            // The first entry whose buyTimes matches wins; no match reads as 0, as in the reward
            // lookup below.
            foreach (FastBuyGoldNumInfo info in m_FastBuyGoldNumInfos)
                if (info.buyTimes == time) return info.costDiamond;
            return 0;
        }
        public int GetFastBuyGoldRewardByTimes(short time)
        {
            foreach (FastBuyGoldNumInfo info in m_FastBuyGoldNumInfos)
                if (info.buyTimes == time) return info.buyGold;
            return 0;
        }
        public Sign_Reward_Info GetSignRewardByDays(int days)
        {
            // The first matching day wins; otherwise the type's default is returned.
            foreach (Sign_Reward_Info info in m_SignRewardList)
                if (info.days == days) return info;
            return default(Sign_Reward_Info);
        }
        public Sign_Reward_Info GetSignRewardByIndex(int index)
        {
            // An index outside the list returns the default instead of throwing.
            return (index >= 0 && index < m_SignRewardList.Count) ? m_SignRewardList[index] : default(Sign_Reward_Info);
        }
        public Daily_Reward_Info GetDailyRewardByVip(int vipLevel)
        {
            foreach (Daily_Reward_Info info in m_DailyRewardList)
                if (info.VIPLevel == vipLevel) return info;
            return new Daily_Reward_Info { VIPLevel = -1 };     // a rank without reward data: SignScreen leaves its slots unset
        }
        /// <summary>
        /// Sign and daily reward tables, filled from outside; the lookups above only read them.
        /// </summary>
        public List<Sign_Reward_Info> m_SignRewardList = new List<Sign_Reward_Info>();
        public List<Daily_Reward_Info> m_DailyRewardList = new List<Daily_Reward_Info>();

        public bool IsDifficultyPassed(int mapid, int difid)
        {
            UserInstanceInfo info;
            // A map counts as passed only if it has an entry, bPass is non-zero and the reached
            // layer covers the difficulty: layer 2 passes difid 1 and 2, but not 3.
            return m_UserInstanceInfoDir.TryGetValue(mapid, out info) && info.bPass != 0 && info.layer >= difid;
        }

        public List<GiftInfo> GetConsumeGiftList() { return m_ConsumeGiftList; }
        /// <summary>
        /// FindAll returns a new list, so changing it leaves the stored gift list alone, unlike the
        /// list returned by the overload above.
        /// </summary>
        public List<GiftInfo> GetConsumeGiftList(int type) { return m_ConsumeGiftList.FindAll(g => g.type == type); }

        // ---- soldiers ----
        public int GetSoldierCount() { return m_soldier_base_info_dict.Count; }
        /// <summary>
        /// The live dictionary keyed by user_soldier_id; changes made through it change the store.
        /// </summary>
        public Dictionary<int, SoldierBaseInfo> GetSoldierBaseInfo() { return m_soldier_base_info_dict; }
        public SoldierBaseInfo GetSoldierInfoById(int user_soldier_id)
        {
            SoldierBaseInfo info;
            // An unknown id returns the type's default.
            m_soldier_base_info_dict.TryGetValue(user_soldier_id, out info);
            return info;
        }
        /// <summary>
        /// Adds or replaces by user_soldier_id.
        /// </summary>
        public void ModifySoldierBaseInfo(SoldierBaseInfo soldier_base_info) { m_soldier_base_info_dict[soldier_base_info.user_soldier_id] = soldier_base_info; }
        public TrainingZoneInfo AddNewSoldier(SoldierBaseInfo soldier, bool bNotify = false)
        {
            // Replaces any soldier with the same id.
            m_soldier_base_info_dict[soldier.user_soldier_id] = soldier;
            // The callers' case (PNET_ACTION_ADD_SOLDIER) reads whether to show the promotion.
            if (bNotify) Notify(pNetActionType.PNET_ACTION_ADD_NEW_SOLDIER, soldier, true);
            // The returned zone carries only the soldier's id and train position.
            TrainingZoneInfo zone = new TrainingZoneInfo();
            zone.user_soldier_id = soldier.user_soldier_id;
            zone.train_position = soldier.train_position;
            return zone;
        }
        /// <summary>
        /// Drops the soldier but leaves the battle confs as they are; DeleteSoldierByUserSoldierId
        /// also clears the soldier from every conf.
        /// </summary>
        public void RemoveSoldierBaseInfo(int user_soldier_id) { m_soldier_base_info_dict.Remove(user_soldier_id); }
        public void DeleteSoldierByUserSoldierId(int user_soldier_id)
        {
            m_soldier_base_info_dict.Remove(user_soldier_id);
            DeleteSoldierInAllBattleConfBySoldierId(user_soldier_id);
        }
        /// <summary>
        /// Takes the equipment off a soldier: every piece it wore gets no soldier.
        /// </summary>
        public void UnloadSoldierEquips(int user_soldier_id)
        {
            // Each matching entry is read, changed and stored back at its index; a user_soldier_id
            // of 0 marks a piece as worn by no one.
            for (int i = 0; i < m_UserEquipmentList.Count; i++)
            {
                if (m_UserEquipmentList[i].user_soldier_id == user_soldier_id)
                {
                    UserEquipmentInfo info = m_UserEquipmentList[i];
                    info.user_soldier_id = 0;
                    m_UserEquipmentList[i] = info;
                }
            }
        }
        public List<SoldierBaseInfo> GetFriendSoldierList(int friend_user_id)
        {
            List<SoldierBaseInfo> list;
            m_FriendSoldiers.TryGetValue(friend_user_id, out list);
            // An unknown friend gets a new empty list that is not stored, so adding to it changes
            // nothing here.
            return list ?? new List<SoldierBaseInfo>();
        }
        public Dictionary<int, List<SoldierBaseInfo>> m_FriendSoldiers = new Dictionary<int, List<SoldierBaseInfo>>();

        // ---- battle confs ----
        public Dictionary<int, BattleConf> GetBattleConfDict() { return m_BattleConfDict; }
        public void SetDefaultBattleConfId(int id) { m_DefaultBattleConfId = id; }
        public void SetOfflineDefenseBattleConfId(int id) { m_OfflineDefenseBattleConfId = id; }
        /// <summary>
        /// Returns the type's default when the stored id has no conf in the dictionary.
        /// </summary>
        public BattleConf GetDefaultBattleConf() { BattleConf c; m_BattleConfDict.TryGetValue(m_DefaultBattleConfId, out c); return c; }
        public BattleConf GetOfflineDefenseBattleConf() { BattleConf c; m_BattleConfDict.TryGetValue(m_OfflineDefenseBattleConfId, out c); return c; }
        /// <summary>
        /// A live list that SetInstanceBattleConf rebuilds rather than edits.
        /// </summary>
        public List<BattleConf> GetInstanceBattleConf() { return m_InstanceBattleConf; }

        /// <summary>
        /// The instance confs are the three squads of the instance line-up, conf ids 10, 11 and 12 in that order (as
        /// HiccupPlayer.ResetInstanceBattleConf writes them); a conf the server has not sent is left out.
        /// </summary>
        public void SetInstanceBattleConf()
        {
            // Cleared first so rebuilding never duplicates entries; with confs 10 and 12 stored,
            // for example, the list holds those two in that order.
            m_InstanceBattleConf.Clear();
            for (int id = 10; id <= 12; id++)
            {
                BattleConf conf;
                if (m_BattleConfDict.TryGetValue(id, out conf))
                {
                    m_InstanceBattleConf.Add(conf);
                }
            }
        }
        public void ModifyInstanceBattleConf(BattleConf conf)
        {
            // The conf is stored first and the line-up is rebuilt after, so a conf with an id
            // outside 10 to 12 is saved but not added to the line-up.
            m_BattleConfDict[conf.conf_id] = conf;
            SetInstanceBattleConf();
        }
        static bool RemoveSoldier(ref BattleConf conf, int soldierId)
        {
            // Every slot holding the soldier is cleared, not just the first; the result tells the
            // caller whether to store the conf back.
            bool changed = false;
            if (conf.user_soldier_id_1 == soldierId) { conf.user_soldier_id_1 = 0; changed = true; }
            if (conf.user_soldier_id_2 == soldierId) { conf.user_soldier_id_2 = 0; changed = true; }
            if (conf.user_soldier_id_3 == soldierId) { conf.user_soldier_id_3 = 0; changed = true; }
            if (conf.user_soldier_id_4 == soldierId) { conf.user_soldier_id_4 = 0; changed = true; }
            if (conf.user_soldier_id_5 == soldierId) { conf.user_soldier_id_5 = 0; changed = true; }
            return changed;
        }
        void DeleteSoldierInConf(int confId, int soldierId)
        {
            BattleConf conf;
            // A missing conf, or one without the soldier, is left untouched.
            if (m_BattleConfDict.TryGetValue(confId, out conf) && RemoveSoldier(ref conf, soldierId))
            {
                // Stored back because RemoveSoldier changed the local conf passed by ref.
                m_BattleConfDict[confId] = conf;
            }
        }
        public void DeleteSoldierInInstanceBattleConfBySoldierId(int soldierId)
        {
            // Conf ids come from the current line-up; the line-up is then rebuilt from the
            // dictionary so it matches the changed confs.
            foreach (BattleConf conf in m_InstanceBattleConf.ToArray())
            {
                DeleteSoldierInConf(conf.conf_id, soldierId);
            }
            SetInstanceBattleConf();
        }
        public void DeleteSoldierInDefaultBattleConfBySoldierId(int soldierId) { DeleteSoldierInConf(m_DefaultBattleConfId, soldierId); }
        public void DeleteSoldierInAllBattleConfBySoldierId(int soldierId)
        {
            // Keys are copied first because the loop writes into the dictionary, and changing a
            // Dictionary while enumerating its keys can throw.
            foreach (int id in new List<int>(m_BattleConfDict.Keys))
            {
                DeleteSoldierInConf(id, soldierId);
            }
            // Rebuilt so the line-up reflects any of confs 10 to 12 that were just changed.
            SetInstanceBattleConf();
        }
        /// <summary>
        /// The three shortcuts differ only in their flags: default, offline defense, or neither.
        /// </summary>
        public void SaveDefaultBattleConfRequest(BattleConf conf) { SaveBattleConfRequest(conf, true, false); }
        public void SaveOfflineDefenseBattleConfRequest(BattleConf conf) { SaveBattleConfRequest(conf, false, true); }
        public void SaveBattleConfRequest(BattleConf conf) { SaveBattleConfRequest(conf, false, false); }
        public void SaveBattleConfRequest(BattleConf conf, bool is_default_conf, bool is_offline_defense_conf)
        {
            // The local store is updated before the request is sent, so the conf is visible before
            // any reply arrives.
            m_BattleConfDict[conf.conf_id] = conf;
            pNet.NetInstance.SaveBattleConf(conf, is_default_conf, is_offline_defense_conf);
        }

        // ---- requests ----
        public void GetHeroInfo() { pNet.NetInstance.SendHeroinfoRequest(); }
        /// <summary>
        /// Each request method forwards to the shared pNet instance and returns before any reply;
        /// the reply handlers later update the stores.
        /// </summary>
        public void GetSoldierList() { pNet.NetInstance.SendSoldierinfoRequest(); }
        public void GetReward(int type) { pNet.NetInstance.SendGetRewardRequest(type); }
        public void QueryBarrierInfo() { pNet.NetInstance.SendBarrierInfoRequest(); }
        public void QueryBarrierLevelCount(int iLandId, int iCurLevel) { pNet.NetInstance.SendQueryBarrierCountRequest(iLandId, iCurLevel); }
        public void QueryLastPVEBattleConfig(int iLandId, int iCurLevel, int page) { pNet.NetInstance.SendQueryPVELastConfigRequest(iLandId, iCurLevel, page); }
        public void StartBarrier(int iLandId, int iLevel, int forced) { pNet.NetInstance.SendStartBarrierRequest(iLandId, iLevel, forced); }
        /// <summary>
        /// The short form starts a barrier with forced set to 0.
        /// </summary>
        public void StartBarrier(int iLandId, int iLevel) { StartBarrier(iLandId, iLevel, 0); }
        public void EndBarrier(int iLandId, int iLevel, bool win, int time) { pNet.NetInstance.SendEndBarrierRequest(iLandId, iLevel, win, time); }
        public void BuyBarrierChallenge(int iCount, int creditsType) { pNet.NetInstance.SendBuyBarrierChallengeRequest(iCount, creditsType); }
        public Dictionary<int, int> m_BarrierLevels = new Dictionary<int, int>();
        /// <summary>
        /// Unknown lands read as 0, which GetBarrierWinLoseByType counts as not won.
        /// </summary>
        public int GetBarrierLevelByType(int iLandId) { int v; m_BarrierLevels.TryGetValue(iLandId, out v); return v; }
        public bool GetBarrierWinLoseByType(int iLandId) { return GetBarrierLevelByType(iLandId) > 0; }
        public int GetBarrierLevelTime(int iLandId) { return 0; }
        public int GetBarrierLevelUpdateTime(int iLandId) { return 0; }
        public void RetrieveQuestInfo() { pNet.NetInstance.SendRetrieveQuest(); }
        public List<quest_info> GetCurrentQuestInfo() { return m_CurrentQuestInfo; }
        public void CompleteQuest(int id, int soldierUserID, short cnt, List<quest_cost> list) { pNet.NetInstance.SendCompleteQuest(id, soldierUserID, cnt, list); }
        public void UpdateQuest(quest_info info) { pNet.NetInstance.SendUpdateQuest(info); }
        public void AcceptQuest(int id) { pNet.NetInstance.SendAcceptQuest(id); }
        public void RefreshSoulShopRequest(int item_id, byte flag, PIECES_SHOP_TYPE shop_type) { pNet.NetInstance.SendRefreshSoulShopRequest(item_id, flag, (byte)shop_type); }
        public void SoulRecruitRequest(byte type, int index, int cost_type, int cost_id, int count) { pNet.NetInstance.SendSoulRecruitRequest(type, index, cost_id, count); }

        // ---- items ----
        public bool GetUserItemInfo() { return pNet.NetInstance.SendGetUserItemInfoRequest(); }
        /// <summary>
        /// Item and recipe lists arrive later through OnGetUserItem and OnGetUserRecipe, which set
        /// the received flags.
        /// </summary>
        public void GetUserRecipe() { pNet.NetInstance.SendGetUserRecipeRequest(); }
        public void SubmitRecipe(List<int> recipeIDs, List<int> itemIDs) { pNet.NetInstance.SendSubmitRecipeRequest(recipeIDs, itemIDs); }
        public bool StartCompoundItem(int targetItemID, int targetItemCount, List<material_info> lstMaterial, List<material_info> lstDaoJuExist,
            List<material_info> lstDaoJuWantBuy, int gold, int credit, int energy)
        {
            // Checks gold, diamonds, power and each material's total across bag stacks before
            // sending; any shortfall returns false and sends nothing. For example, 90 gold against
            // a cost of 100 fails.
            if (GetMoney(PRODUCT_TYPE.MONEY_GOLD) < gold || GetMoney(PRODUCT_TYPE.MONEY_DIAMOND) < credit || GetMoney(PRODUCT_TYPE.MONEY_POWER) < energy
                || lstMaterial.Exists(m => GetItemCntByID(m.item_id, false) < m.item_count))
            {
                return false;
            }
            // More than one item goes through the multi-compound request; the bag changes only
            // later, in the reply handlers.
            if (targetItemCount > 1)
                pNet.NetInstance.SendStartMultyCompoundRequest(targetItemID, targetItemCount, lstMaterial, lstDaoJuExist, lstDaoJuWantBuy);
            else
                pNet.NetInstance.SendStartCompoundRequest(targetItemID, lstMaterial, lstDaoJuExist, lstDaoJuWantBuy);
            return true;
        }
        public bool RefreshCompoundCD(int targetItemID)
        {
            // The item is looked up by id only to send its bag position; the call returns true
            // once the request is sent.
            ItemData item = GetUserItemById(targetItemID);
            pNet.NetInstance.SendUpdateCompoundCDRequest(targetItemID, item.itemPos);
            return true;
        }
        public bool HasGotUserItemInfo() { return m_bGotUserItems; }
        public bool HasGotUserRecipe() { return m_bGotUserRecipes; }
        public List<ItemData> GetUserItems() { return m_UserItems; }
        public List<RecipeData> GetUserRecipeData() { return m_UserRecipes; }
        public ItemData GetUserItemById(int id) { return m_UserItems.Find(i => i.itemId == id); }
        public ItemData GetUserItemByPosition(int pos) { return m_UserItems.Find(i => i.itemPos == pos); }
        public void UpgradeItemBags() { pNet.NetInstance.SendUpgradeBagsRequest(); }
        /// <summary>
        /// Sends the whole current bag and its count; the local list is not reordered here.
        /// </summary>
        public void ResortUserItems() { pNet.NetInstance.SendResortBagsRequest(m_UserItems.ToArray(), m_UserItems.Count); }
        public void UseItem(ItemData item) { pNet.NetInstance.SendUseItemRequest(item); }
        public ItemData UseItem(int itemId, int itemPos, int itemQuantity)
        {
            // The bag changes only when the slot holds that item id; the new count is the old
            // count minus the quantity, and zero or below removes the slot.
            ItemData item = GetUserItemByPosition(itemPos);
            if (item.itemId == itemId)
            {
                ModifyUserItems(itemPos, item.itemCount - itemQuantity);
            }
            return item;
        }
        public void DelItem(ItemData item) { pNet.NetInstance.SendDelUserItemRequest(item); }
        public void UseItemIngame(int itemid, int cnt, int iConsumeType)
        {
            // The local count drops first, then the use is logged to the server; ModifyItemCount
            // changes only the first stack with this id.
            ModifyItemCount(itemid, -cnt);
            SendLogUseItem(itemid, cnt, iConsumeType);
        }
        public void SendLogUseItem(int itemId, int cnt, int iConsumeType) { pNet.NetInstance.SendItemConsume(itemId, cnt, iConsumeType); }
        public void ExchangeBagPos(int fromPos, int toPos) { pNet.NetInstance.SendExchangeBagPosRequest(fromPos, toPos); }
        public void DelItemOnClientTimeOut(int itemid, int itempos) { pNet.NetInstance.SendDelItemOnTimeOut(itemid, itempos); }
        public void QueryUserBonus() { pNet.NetInstance.SendGetUsingBufferRequest(); }
        public int GetItemCntByType(int type, bool bCalcOutsideBagItem)
        {
            int cnt = 0;
            // Sums every stack of that type; GetItemCntByID does the same by id.
            foreach (ItemData i in m_UserItems) if (i.itemType == type) cnt += i.itemCount;
            return cnt;
        }
        public int GetItemCntByID(int itemid, bool bCalcOutsideBagItem)
        {
            int cnt = 0;
            foreach (ItemData i in m_UserItems) if (i.itemId == itemid) cnt += i.itemCount;
            return cnt;
        }
        /// <summary>
        /// The items whose expire time (server seconds) has passed, optionally removed.
        /// </summary>
        public List<ItemData> refrushTimeOutItems(bool needRemove, int timeEscapedFromGameStart)
        {
            // Server time, not local time, decides expiry; an expire time of 0 never expires, and
            // a time equal to now already counts as expired.
            uint now = (uint)Tools.GetCurrentGatewayServerTime();
            List<ItemData> outs = m_UserItems.FindAll(i => i.itemExpireTime != 0 && i.itemExpireTime <= now);
            if (needRemove)
            {
                // Removal uses the same test, so the returned list is exactly what was removed.
                m_UserItems.RemoveAll(i => i.itemExpireTime != 0 && i.itemExpireTime <= now);
            }
            return outs;
        }
        public void ModifyItemData(ItemData item)
        {
            // Entries are found by bag position, not by item id.
            int idx = m_UserItems.FindIndex(i => i.itemPos == item.itemPos);
            // A count of zero or below removes the slot if it is present and never adds one.
            if (item.itemCount <= 0)
            {
                if (idx >= 0) m_UserItems.RemoveAt(idx);
            }
            else if (idx >= 0) m_UserItems[idx] = item;
            else m_UserItems.Add(item);
        }
        public void ModifyUserItems(int pos, int num)
        {
            // Sets an absolute count; an unknown position does nothing.
            int idx = m_UserItems.FindIndex(i => i.itemPos == pos);
            if (idx < 0) return;
            ItemData item = m_UserItems[idx];
            item.itemCount = num;
            ModifyItemData(item);
        }
        public void ModifyItemCount(int item_id, int delta)
        {
            // Adds a delta to the first stack with that id: stacks of 5 then 3 and a delta of -6
            // leave the first at -1, which ModifyItemData removes, while the stack of 3 stays.
            int idx = m_UserItems.FindIndex(i => i.itemId == item_id);
            if (idx < 0) return;
            ItemData item = m_UserItems[idx];
            item.itemCount += delta;
            ModifyItemData(item);
        }
        public ItemData DeleteItemOnTimeOut(int itemID, int itemPos)
        {
            // Returns what the slot held, but removes it only when the id matches too.
            ItemData item = GetUserItemByPosition(itemPos);
            m_UserItems.RemoveAll(i => i.itemPos == itemPos && i.itemId == itemID);
            return item;
        }
        public void OnRewardItemsRespone(ItemData item) { ModifyItemData(item); }
        /// <summary>
        /// Applies a reward: money is added to its kind, an item to its bag slot. Returns what the
        /// screens show: money's gain, an item's new total in its slot.
        /// </summary>
        public int OnGetRewardFinal(GameRewardInfo reward)
        {
            // Worked example: with 500 gold, a 200-gold reward stores 700 through SetMoney and
            // returns 200.
            switch (reward.reward_type)
            {
                case PRODUCT_TYPE.MONEY_GOLD:
                case PRODUCT_TYPE.MONEY_DIAMOND:
                case PRODUCT_TYPE.MONEY_POWER:
                case PRODUCT_TYPE.MONEY_EXP:
                case PRODUCT_TYPE.MONEY_PRESTIGE:
                case PRODUCT_TYPE.MONEY_STRENGTH:
                    SetMoney(GetMoney(reward.reward_type) + reward.reward_count, reward.reward_type);
                    return reward.reward_count;
                // Soldier rewards change no store here; only the count is returned.
                case PRODUCT_TYPE.OBJECT_SOLDIER:
                    return reward.reward_count;
            }
            ItemData item = new ItemData();
            item.itemId = reward.reward_id;
            item.itemPos = reward.item_pos;
            item.itemType = reward.item_type;
            item.itemExpireTime = reward.item_expire_time;
            // The reward adds to what the slot already holds: 3 in the slot plus 2 rewarded gives
            // 5, which is returned.
            item.itemCount = GetUserItemByPosition(reward.item_pos).itemCount + reward.reward_count;
            ModifyItemData(item);
            return item.itemCount;
        }

        // ---- equipment ----
        public UserEquipmentInfo GetEquipmentInfoByPos(int pos) { return m_UserEquipmentList.Find(e => e.pos == pos); }
        public void AddUserEquipment(UserEquipmentInfo info)
        {
            // A new pos is added, and an existing pos is replaced.
            if (m_UserEquipmentList.Exists(e => e.pos == info.pos)) ModifyUserEquipmentInfo(info);
            else m_UserEquipmentList.Add(info);
        }
        public void AddUserEquipmentList(UserEquipmentInfo info) { AddUserEquipment(info); }
        public void ModifyUserEquipmentInfo(UserEquipmentInfo info)
        {
            int idx = m_UserEquipmentList.FindIndex(e => e.pos == info.pos);
            // An unknown pos is ignored, not added.
            if (idx >= 0) m_UserEquipmentList[idx] = info;
        }
        public void DeleteUserEquipmentByPostion(int pos) { m_UserEquipmentList.RemoveAll(e => e.pos == pos); }

        // ---- mails ----
        public void AddMailLocal(HiccupMailInfo mail)
        {
            // Mails are keyed by mailHash and a known hash is ignored, so repeated replies add no
            // duplicates; new mail goes to the front, listed mail to the end.
            if (!m_MailList.Exists(m => m.mailHash == mail.mailHash)) m_MailList.Add(mail);
        }
        public void AddNewMailLocal(HiccupMailInfo mail)
        {
            if (!m_MailList.Exists(m => m.mailHash == mail.mailHash)) m_MailList.Insert(0, mail);
        }
        public void DeleteMailLocal(HiccupMailInfo maildelete) { DeleteMailLocal(maildelete.mailHash); }
        /// <summary>
        /// Removes every mail with that hash.
        /// </summary>
        public void DeleteMailLocal(string mailHash) { m_MailList.RemoveAll(m => m.mailHash == mailHash); }
        public void ReadMailLocal(string mailHash)
        {
            int idx = m_MailList.FindIndex(m => m.mailHash == mailHash);
            // Unknown hashes are ignored; the entry is read, marked and stored back.
            if (idx < 0) return;
            HiccupMailInfo mail = m_MailList[idx];
            mail.isRead = true;
            m_MailList[idx] = mail;
        }

        // ---- social ----
        public List<SocialHumanInfo> GetSocialRelationList(SOCIAL_RELATION_TYPE type) { return SocialList(m_SocialLists, type); }
        /// <summary>
        /// Both getters return the stored lists, created empty when missing, so changes made by
        /// callers persist.
        /// </summary>
        public List<SocialHumanInfo> GetSocialRelationTempList(SOCIAL_RELATION_TYPE type) { return SocialList(m_SocialTempLists, type); }
        /// <summary>
        /// An unknown id returns the type's default.
        /// </summary>
        public SocialHumanDetailInfo getSocialHumanDetailByID(int friendID) { SocialHumanDetailInfo d; m_SocialHumanDetails.TryGetValue(friendID, out d); return d; }
        public SocialHumanInfo getSocialRelationByID(int user_id)
        {
            // Searches every relation list and returns the first match; if none matches, the
            // default is returned.
            foreach (List<SocialHumanInfo> list in m_SocialLists.Values)
                foreach (SocialHumanInfo h in list)
                    if (h.user_id == user_id) return h;
            return default(SocialHumanInfo);
        }
        public SocialHumanInfo GetSocialHumanInfo(int user_id, SOCIAL_RELATION_TYPE social_type)
        {
            return SocialList(m_SocialLists, social_type).Find(h => h.user_id == user_id);
        }
        public void AddSocialHuman(SocialHumanInfo info, SOCIAL_RELATION_TYPE type)
        {
            // A follow or a fan who becomes a friend leaves the list it was on.
            if (type == SOCIAL_RELATION_TYPE.SOCIAL_FRIEND)
            {
                DeleteSocialHuman(info.user_id, SOCIAL_RELATION_TYPE.SOCIAL_FOLLOWS);
                DeleteSocialHuman(info.user_id, SOCIAL_RELATION_TYPE.SOCIAL_FANS);
            }
            ModifySocialHuman(info, type);
        }
        public void ModifySocialHuman(SocialHumanInfo info, SOCIAL_RELATION_TYPE type)
        {
            List<SocialHumanInfo> list = SocialList(m_SocialLists, type);
            // Replaces the entry with the same user_id, or appends the entry.
            int idx = list.FindIndex(h => h.user_id == info.user_id);
            if (idx >= 0) list[idx] = info; else list.Add(info);
        }
        public void ModifySocialTempHuman(SocialHumanInfo info, SOCIAL_RELATION_TYPE type)
        {
            List<SocialHumanInfo> list = SocialList(m_SocialTempLists, type);
            int idx = list.FindIndex(h => h.user_id == info.user_id);
            // Only updates entries already in the snapshot; unknown ids are not added.
            if (idx >= 0) list[idx] = info;
        }
        /// <summary>
        /// Players met through mail (applications and answers), kept apart from the lists.
        /// </summary>
        public void AddSocialHumanTemp(SocialHumanInfo info) { m_SocialApplyList.Add(info); }
        /// <summary>
        /// Removes every apply-list entry for that id; AddSocialHumanTemp does not check for
        /// duplicates, so there may be several.
        /// </summary>
        public void RemoveSocialPlayerTemp(int user_id) { m_SocialApplyList.RemoveAll(h => h.user_id == user_id); }
        public SocialHumanInfo DeleteSocialHuman(int target_user_id, SOCIAL_RELATION_TYPE social_type)
        {
            // The entry is found before removal so the removed entry, or the default when absent,
            // can be returned.
            SocialHumanInfo info = GetSocialHumanInfo(target_user_id, social_type);
            SocialList(m_SocialLists, social_type).RemoveAll(h => h.user_id == target_user_id);
            return info;
        }
        public void ResetSocialRelationList()
        {
            // The temp snapshot is kept, so a later comparison still has the old lists.
            m_SocialLists.Clear();
            m_SocialApplyList.Clear();
        }
        /// <summary>
        /// Keeps a copy of the lists, which the screens compare with the next list to mark what
        /// is new.
        /// </summary>
        public void SetSocialRelationTempList()
        {
            // Each list is copied into a new list, so later adds and removes on the live lists do
            // not reach the snapshot.
            m_SocialTempLists.Clear();
            foreach (KeyValuePair<SOCIAL_RELATION_TYPE, List<SocialHumanInfo>> kv in m_SocialLists)
                m_SocialTempLists[kv.Key] = new List<SocialHumanInfo>(kv.Value);
        }

        // ---- shops, ranks, limits, instances ----
        public void SetPiecesShopInfoList(List<PiecesShopInfo> list) { m_PiecesShopInfoList = list; }
        /// <summary>
        /// The setter keeps the caller's list itself, so this getter returns that same list.
        /// </summary>
        public List<PiecesShopInfo> GetPiecesShopInfoList() { return m_PiecesShopInfoList; }
        /// <summary>
        /// Filters by the shop type's byte value into a new list.
        /// </summary>
        public List<PiecesShopInfo> GetPiecesShopInfoList(PIECES_SHOP_TYPE type) { return m_PiecesShopInfoList.FindAll(p => p.shop_type == (byte)type); }
        public List<RankListUserInfo> GetCachedRankListByRankType(RANK_TYPE rank_type)
        {
            List<RankListUserInfo> list;
            // Creates and stores an empty page list on first access, as SocialList does.
            if (!m_RankLists.TryGetValue(rank_type, out list))
            {
                list = new List<RankListUserInfo>();
                m_RankLists[rank_type] = list;
            }
            return list;
        }
        /// <summary>
        /// Adds a page of the rank list; entries with a ranking already known are replaced.
        /// </summary>
        public void SetRankList(RANK_TYPE rank_type, List<RankListUserInfo> page)
        {
            List<RankListUserInfo> list = GetCachedRankListByRankType(rank_type);
            foreach (RankListUserInfo u in page)
            {
                // Ranking is the key: with ranks 1 to 10 stored, a page of ranks 9 to 12 replaces
                // 9 and 10, adds 11 and 12, and the sort restores rank order.
                list.RemoveAll(x => x.ranking == u.ranking);
                list.Add(u);
            }
            list.Sort((a, b) => a.ranking.CompareTo(b.ranking));
        }
        public void ClearRankUserListInfoDic() { m_RankLists.Clear(); }
        public void ClearWorldBossRankList() { m_WorldBossPlayerInfoList.Clear(); }
        public void ClearYesterdayWorldBossRankList() { m_WorldBossRankRewordList.Clear(); }
        public List<WorldBossRankRewordInfo> GetWorldBossRankRewordList() { return m_WorldBossRankRewordList; }
        /// <summary>
        /// Only limits whose type lies from 1 up to GlobalDef.Limite_type.Length minus one count
        /// for a shop.
        /// </summary>
        public LimitInfo GetPlayerLimitByShopId(int shopid) { return m_PlayerLimitList.Find(l => l.limit_id == shopid && l.limit_type >= 1 && l.limit_type < GlobalDef.Limite_type.Length); }
        public LimitInfo GetPlayerLimitInfo(int type, int id)
        {
            // A missing pair returns a new limit with only type and id set, and it is not stored.
            int idx = m_PlayerLimitList.FindIndex(l => l.limit_type == type && l.limit_id == id);
            if (idx >= 0) return m_PlayerLimitList[idx];
            LimitInfo info = new LimitInfo();
            info.limit_type = type;
            info.limit_id = id;
            return info;
        }
        public void ModifyPlayerLimitInfo(int type, int id, int value)
        {
            LimitInfo info = GetPlayerLimitInfo(type, id);
            info.cur_limit_value = value;
            // Any old entry is removed and the updated one appended, so each type and id pair is
            // kept once and the changed entry moves to the end.
            m_PlayerLimitList.RemoveAll(l => l.limit_type == type && l.limit_id == id);
            m_PlayerLimitList.Add(info);
        }
        /// <summary>
        /// Unknown ids return the default; ModifyUserInstanceInfo adds or replaces by id.
        /// </summary>
        public UserInstanceInfo GetUserInstanceInfoById(int id) { UserInstanceInfo i; m_UserInstanceInfoDir.TryGetValue(id, out i); return i; }
        public void ModifyUserInstanceInfo(UserInstanceInfo info) { m_UserInstanceInfoDir[info.id] = info; }
        public QualifyingPlayerInfo GetQualifyingPlayerInfoByID(int userid)
        {
            QualifyingPlayerInfo p;
            // Challengers are checked before ranked players; if neither holds the id, the default
            // is returned.
            if (m_DicCanChallenger.TryGetValue(userid, out p)) return p;
            m_DicRankPlayerInfo.TryGetValue(userid, out p);
            return p;
        }
        /// <summary>
        /// Appends without removing earlier entries or duplicates.
        /// </summary>
        public void AddLevelRewardList(List<LevelRewardInfo> list) { m_LevelRewardList.AddRange(list); }

        // ---- item replies (the fields read are those the neighbouring handlers read) ----
        public void OnGetUserItem(pNetMsgUserItemRespone msg)
        {
            // A full reply replaces the whole bag with a copy of the reply's values and marks the
            // bag as received.
            m_UserItems = new List<ItemData>(msg.item_dict.Values);
            m_bGotUserItems = true;
        }
        public void OnGetUserItem(pNetMsgGetUserItemRespone msg)
        {
            m_UserItems = new List<ItemData>(msg.item_list);
            m_bGotUserItems = true;
        }
        public void OnGetUserRecipe(pNetMsgGetUserRecipeRespone msg)
        {
            m_UserRecipes = new List<RecipeData>(msg.recipe_list);
            m_bGotUserRecipes = true;
        }
        public void OnAddNewUserRecipe(pNetMsgSubmitRecipeRespone msg)
        {
            // Adds only ids not already known, each as a recipe with just its id set.
            foreach (int id in msg.recipe_ids)
            {
                if (!m_UserRecipes.Exists(r => r.recipe_id == id))
                {
                    RecipeData recipe = new RecipeData();
                    recipe.recipe_id = id;
                    m_UserRecipes.Add(recipe);
                }
            }
        }
        public void OnCompoundStartRespone(pNetMsgStartCompoundRespone msg)
        {
            // A non-zero result leaves the bag as it was.
            if (msg.result != 0) return;
            AddMadeItem(msg.item_data);
            // Material slots take the counts the reply gives; a count of zero or below removes the
            // slot.
            foreach (material_info m in msg.arr_material_info) ModifyUserItems(m.item_postion, m.item_count);
        }
        public void OnStartMultyCompoundRespone(pNetMsgStartMultyCompoundRespone msg) { foreach (ItemData item in msg.item_list) AddMadeItem(item); }
        // A made item of type 3 is equipment: a new level-1 unworn piece at its pos, as the reward replies add one; others go to the bag.
        void AddMadeItem(ItemData item)
        {
            if (item.itemType != 3)
            {
                ModifyItemData(item);
                return;
            }
            UserEquipmentInfo info = new UserEquipmentInfo();
            info.equip_id = item.itemId;
            info.equip_level = 1;
            info.pos = item.itemPos;
            AddUserEquipment(info);
        }
        public void OnRefreshCompoundRespone(pNetMsgUpdateCompoundCDRespone msg)
        {
            // Applied only on success and for a positive bag position.
            if (msg.result == 0 && msg.item_data.itemPos > 0) ModifyItemData(msg.item_data);
        }
        /// <summary>
        /// Swaps the contents of two bag slots.
        /// </summary>
        public void OnExchangeUserItemPos(pNetMsgEchangeItemPosRespone msg)
        {
            // Both indexes are found before either item moves, so the swap never finds an item it
            // just moved: A at 2 and B at 5 become A at 5 and B at 2, and if slot 5 is empty, only
            // A moves.
            int a = m_UserItems.FindIndex(i => i.itemPos == msg.curPos);
            int b = m_UserItems.FindIndex(i => i.itemPos == msg.aimPos);
            if (a >= 0) { ItemData x = m_UserItems[a]; x.itemPos = msg.aimPos; m_UserItems[a] = x; }
            if (b >= 0) { ItemData y = m_UserItems[b]; y.itemPos = msg.curPos; m_UserItems[b] = y; }
        }
        /// <summary>
        /// Takes the sold count from the slot; reaching zero or below removes it.
        /// </summary>
        public void OnDelUserItem(pNetMsgSellItemRespone msg) { ModifyUserItems(msg.itemPos, GetUserItemByPosition(msg.itemPos).itemCount - msg.itemDeltaCount); }
        public void OnGetUserBonusList(pNetMsgGetUserBonusInfoRespone msg) { m_UserBonuseInfo = new List<PlayerBonusInfo>(msg.bonus_list); }
        public ItemData OnUseItem(pNetMsgUseItemRespone msg) { return UseItem(msg.itemId, msg.itemPos, msg.itemQuantity); }
        public ItemData OnUseScrollItem(pNetMsgUseScrollRespone msg) { return UseItem(msg.itemId, msg.itemPos, msg.itemQuantity); }
        public void OnUseBoxItem(pNetMsgUseBoxRespone msg)
        {
            // One box is taken from its slot before the contents are added, so contents landing in
            // that slot are not lost when it empties.
            ModifyUserItems(msg.itemPos, GetUserItemByPosition(msg.itemPos).itemCount - 1);
            foreach (ItemData item in msg.itemData) ModifyItemData(item);
        }
        public void OnUseZengZhiItem(pNetMsgQuickbuyZengZhiRespone msg) { }

        // ---- values the replies set ----
        public void SetCurQualifyingRanking(int ranking) { m_CurQualifyingRanking = ranking; }
        /// <summary>
        /// These setters store reply values as given, with no check or notification.
        /// </summary>
        public void SetCanGetQualifyingReward(bool canGet) { m_CanGetQualifyingReward = canGet; }
        public void SetChallengeCount(short count) { m_ChallengeCount = count; }
        public void SetChallengerPlayer(QualifyingPlayerInfo player) { m_ChallengerPlayer = player; }
        public void SetWorldBossInfo(WorldBossInfo info) { m_WorldBossInfo = info; }
        public void SetWorldBossTime(WorldBossTimeInfo info) { m_WorldBossTime = info; }
        public void SetStarStoneId(int id) { m_StarStoneId = id; }
        public void SetCurrentBOSSHP(CurrentBOSSHP hp) { m_CurrentBOSSHP = hp; }
        public void SetWorldBossMyDamageInfo(WorldBossMyDamageInfo info) { m_WorldBossMyDamageInfo = info; }
        /// <summary>
        /// Marks a story step done in the story bitmap (bit index % 32 of word index / 32).
        /// </summary>
        public void SetStoryStep(int story_index)
        {
            // Example: index 64 gives word 2 and bit 0; with one word stored, two zero words are
            // appended first.
            int word = story_index / 32;
            while (m_StoryBitmap.Count <= word) m_StoryBitmap.Add(0);
            m_StoryBitmap[word] |= 1 << (story_index % 32);
        }
    }
}
