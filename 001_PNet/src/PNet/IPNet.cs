/*
 * Declares plain value types exchanged with the networking layer: item deletions, escaping
 * players, costs, rewards, gifts, mail records and trainer hires. It also declares the
 * HackReportType codes. As structs they are copied on assignment, but their array fields still
 * share the same arrays between copies.
 */
namespace PNet
{
    using UnityEngine;

    public struct DelItemData
    {
        public int itemId;
        public short itemCnt;
    }

    public struct EscapePlayerInfo
    {
        public int iPlayerID;
        public int iLeaveType;
    }

    public struct EvolutionTenCardCostInfo
    {
        public byte soldier_quality;
        public int cost;
    }

    public struct FastBuyGoldNumInfo
    {
        public short buyTimes;
        public int costDiamond;
        public int buyGold;
    }

    public struct GameRewardInfo
    {
        public PRODUCT_TYPE reward_type;
        public int reward_id;
        public int reward_count;
        public int item_pos;
        /// <summary>
        /// Unsigned, unlike the other int fields here.
        /// </summary>
        public uint item_expire_time;
        public int item_type;
        public int item_offset;
    }

    public struct GiftInfo
    {
        public byte type;
        public int gift_id;
        public int count;
    }

    public struct GroupMailInfo
    {
        public int result;
        public byte mailType;
        public string mailHash;
        public byte doType;
    }

    /// <summary>
    /// Values are explicit, so declaration order does not matter; casting to int gives 1 to 6, the
    /// form IPNet.LogHackReport takes.
    /// </summary>
    public enum HackReportType
    {
        HRT_ADDORDELSPEED = 3,
        HRT_AUTOATTACK = 1,
        HRT_DLL = 2,
        HRT_EXPERTHACK = 6,
        HRT_MEMORY = 5,
        HRT_MODIFYPACKAGE = 4
    }

    public struct HiccupMailInfo
    {
        public string mailHash;
        public bool isRead;
        public string fromName;
        public int fromID;
        public byte mailType;
        public string mailTitle;
        public bool bHasContent;
        public string mailContent;
        public int sendTime;
        public bool hasAttach;
        public bool showContent;
        public int attachID;
        public int attachType;
        public int attachAccount;
        public int TimeOutDate;
        public int attachBigType;
        public int fromPlayerID;
        public string fromPlayerName;
        public int formPlayerHead;
        public int randomInt;
        public int result;
        public int level;
        public int vipLevel;
        public int isStrikeBack;
        public int ranking;
        public int social_type;
        /// <summary>
        /// These eight arrays are indexed in parallel per soldier, and nothing enforces equal
        /// lengths.
        /// </summary>
        public int[] soldierID;
        public int[] soldierLevel;
        public int[] soldier_skill_level_1;
        public int[] soldier_skill_level_2;
        public int[] weapon;
        public int[] armor;
        public int[] ornament;
        public int[] MagicIds;
        public int BattleLogType;
        public int TakenEngreyVaule;
        public int TakenGoldValue;
    }

    public struct HireTrainerInfo
    {
        public int trainer_id;
        public TrainerType trainer_type;
        public int slot_index;
        public byte isHired;
        public int tiredTime;
        public int expireTime;
    }
}
