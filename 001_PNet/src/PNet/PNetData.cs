using System.Collections.Generic;

namespace PNet
{
    /// <summary> 副本出战配置信息 </summary>
    public struct InstanceBattleArrayInfo
    {
        /// <summary> 出战配置号 </summary>
        public byte config_id;
        /// <summary> 出战武将编号1 </summary>
        public int user_soldier1;
        /// <summary> 出战武将编号2 </summary>
        public int user_soldier2;
        /// <summary> 出战武将编号3 </summary>
        public int user_soldier3;
        /// <summary> 出战武将编号4 </summary>
        public int user_soldier4;
        /// <summary> 出战武将编号5 </summary>
        public int user_soldier5;
        /// <summary> 装备1 </summary>
        public int magic1;
        /// <summary> 装备2 </summary>
        public int magic2;
        /// <summary> 装备3 </summary>
        public int magic3;
    }
    /// <summary> 单个副本详细信息 </summary>
    public struct InstanceDetialInfo
    {
        /// <summary>
        /// The cost_strength and is_boss fields are bytes; is_boss is a flag kept as a byte, not a
        /// bool.
        /// </summary>
        public int id;
        public short layer;
        public byte cost_strength;
        public byte is_boss;
        public int reward_gift;
        public int reward_loot;
    }
    /// <summary> 副本信息 </summary>
    public struct InstanceInfo
    {
        /// <summary> 副本ID </summary>
        public int id;
        /// <summary> 层 </summary>
        public short layer;
        /// <summary> 昵称(名称) </summary>
        public string nick_name;
        /// <summary> 备注(描述) </summary>
        public string remarks;
        /// <summary> boss图片 </summary>
        public string boss_pic;
        /// <summary> 状态位(0表示开放,1表示不开放) </summary>
        public byte status;
        /// <summary> 等级限制 </summary>
        public short level_limit;
        /// <summary> 冷却期 </summary>
        public int cd_time;
        /// <summary> 奖励1 </summary>
        public int reward1;
        /// <summary> 奖励2 </summary>
        public int reward2;
        /// <summary> 奖励3 </summary>
        public int reward3;
        /// <summary> 奖励4 </summary>
        public int reward4;
        /// <summary> 奖励5 </summary>
        public int reward5;
        /// <summary> 挑战次数限制 </summary>
        public int times_limit;
        public int desc_id;
    }
    /// <summary> 道具结构体(从第一阶段开始为玩家设计该结构体的作用是用于保存玩家本地所有道具的位置和id的对应) </summary>
    public struct ItemData
    {
        /// <summary>
        /// Holds the link between a bag position and an item id, so a position points at one item
        /// id.
        /// </summary>
        public int itemPos;
        public int itemId;
        public int itemCount;
        public int itemType;
        /// <summary>
        /// Both times are unsigned, while most other time fields here are signed int.
        /// </summary>
        public uint cd_time;
        public uint itemExpireTime;
    };

    /// <summary> 道具类型枚举（供业务层语法阅读） </summary>
    public enum ItemElementType
    {
        /// <summary>
        /// 图腾
        /// </summary>
        IET_Totem = 0,

        /// <summary>
        /// 战魂
        /// </summary>
        IET_Zhanhun,

        /// <summary>
        /// 双倍道具
        /// </summary>
        IET_DoubleExp,

        /// <summary>
        /// 武将经验
        /// </summary>
        IET_Exp,

        /// <summary>
        /// 宝箱
        /// </summary>
        IET_Box,

        /// <summary>
        /// 捲捲
        /// </summary>
        IET_MagicScroll,

        /// <summary>
        /// 提供游戏币的破烂，据说是信用点，无视守财奴属性
        /// </summary>
        IET_Golds,

        /// <summary>
        /// 喇叭
        /// </summary>
        IET_Laba,

        /// <summary>
        /// 战场经验双倍卡
        /// </summary>
        IET_DoubleExpBattle, 

        /// <summary>
        /// 电卷
        /// </summary>
        IET_Dianquan,

        /// <summary>
        /// 信用点，底层不知道是什么东东
        /// </summary>
        IET_Credits,

        /// <summary>
        /// 增值道具
        /// </summary>
        IET_ZengZhiDaoJu,

        /// <summary>
        /// 玄元大帝铜钱卡
        /// </summary>
        IET_QianXiang,

        /// <summary>
        /// 魔法修炼丹
        /// </summary>
        IET_MoFaXiuLian
    };
    /// <summary> 道具信息 </summary>
    public struct ItemInfo
    {
        public byte type;
        public int id;
        public int value;
    }
    /// <summary> 等级奖励信息 </summary>
    public struct LevelRewardInfo
    {
        public short level;
        public int id;
    }
    /// <summary> 玩家各种模块状态结构体 </summary>
    public struct ModuleInfo
    {
        /// <summary> 玩法编号 </summary>
        public byte module_id;
        /// <summary> 此模块状态 </summary>
        public byte module_state;
    };
    public struct MallItemInfo
    {
        /// <summary> 商品编号 </summary>
        public int shop_id;
        /// <summary> 道具编号 </summary>
        public int item_id;
        /// <summary> 道具类型 </summary>
        public byte item_type;
        /// <summary> 货币类型 </summary>
        public short money_type;
        /// <summary> 货币值 </summary>
        public int money_value;
        /// <summary> 道具角标 </summary>
        public short show_tag;
        /// <summary> 道具顺序 </summary>
        public short show_order;
        /// <summary> 限制购买 </summary>
        public byte buy_ind;
        /// <summary> vip购买限制 </summary>
        public short vip_limit;
        /// <summary> 道具数量 </summary>
        public int item_cnt;
        /// <summary> 道具奖励 </summary>
        public int item_bonnus;
        /// <summary> 货币类型 </summary>
        public byte shop_type;
        /// <summary>
        /// The window runs from start_time to end_time, given as int time values.
        /// </summary>
        public int start_time;
        public int end_time;
        public byte gift_ind;
        public int limit_type;
        public int limit_value;
    };
    public struct MallItemInfoToClient
    {
        public int nShopID;
        public int nItemID;
        public int nGold;
        public int nGold_sale;
        public int nPrestige;
        public int nPrestige_sale;
        public int nDiamond;
        public int nDiamond_sale;
        /// <summary>
        /// 商品起始时间
        /// </summary>
        public int nStartTime;
        public int nEndTime;
        public short sCount_inside;
        public int nCanBuyNum;
        public short sLevel_Limit;
        /// <summary>
        /// 道具有限期
        /// </summary>
        public int nExpire_time;
    }
    public struct MallItemInfoToServer
    {
        public int nShopID;
        public int nItemID;
        /// <summary>
        /// Count and buy type are short here, so they must fit in 16 bits.
        /// </summary>
        public short nCount;
        public short nBuyType;
        public int nMoney;
    }
    public struct MallItemToCheck
    {
        public int nResult;
        public int nShopID;
        public int nItemID;
        public int nPrice;
        public int nCount;
    }
    public struct MallItemToFastBuy
    {
        public int nShopID;
        public int nItemID;
        public int nTuTengBi;
        public int nProTuTengBi;
        public int nDianJuan;
        public int nProDianJuan;
        public int nLiJin;
        public int nProLiJin;
    }
    public struct MallStoneInfo
    {
        public int stone_id;
        public short stone_type;
        public short stone_level;
        public short money_type_buy;
        public int money_value_buy;
        public short money_type_upgrade;
        public int money_value_upgrade;
    };
    /// <summary> 武道会关卡信息 </summary>
    public struct MxdLevelInfo
    {
        public int mapID;
        public short difficulty;
        public byte bwin;
    }
    public struct PVE3StarReward
    {
        public int pve_id;
        public int base_coin;
        public int base_exp;
        public PRODUCT_TYPE reward_type;
        public int reward_id;
        public int reward_count;
    }
    public struct PVE3StarReward2
    {
        public int base_coin;
        public int base_exp;
        public PRODUCT_TYPE reward_type;
        public int reward_id;
        public int reward_count;
    }
    public struct PVEEndInfo
    {
        /// <summary> 关卡编号 </summary>
        public int pve_id;
        /// <summary> 挑战关卡次数 </summary>
        public int play_times;
        /// <summary> 打斗结果 </summary>
        public short battle_result;
        /// <summary> 关卡得分 </summary>
        public short pve_score;
        /// <summary> 基础金钱奖励 </summary>
        public int base_coin;
        /// <summary> 基础经验奖励 </summary>
        public int base_exp;
        /// <summary> 随机奖励类型 </summary>
        public PRODUCT_TYPE random_reward_type;
        /// <summary> 随进奖励编号 </summary>
        public int random_reward_id;
        /// <summary> 随机奖励数量 </summary>
        public int random_reward_count;
        /// <summary> 奖励武将兑换卡兑换武将的武将编号 </summary>
        public int soldier_id_reward;
        /// <summary> 玩家通过副本获得的临时性武将编号 </summary>
        public int user_soldier_id_reward;
        //道具位置and，过期时间and，道具类型
        public int  itemPos;
        /// <summary>
        /// The field name is spelled itemExpierTime, unlike itemExpireTime in ItemData; use the
        /// spelling each struct has.
        /// </summary>
        public uint itemExpierTime;
        public int itemType;
        public short RandomLevel;
        public int RandomCoin;
    }
    public struct PVEId
    {
        /// <summary> 通过关卡编号 </summary>
        public int pve_id;
        public int fram_times;
    };
    public struct PVEInfo
    {
        /// <summary> 关卡编号 </summary>
        public int pve_id;
        /// <summary> 关卡最高杀敌分数 </summary>
        public short pve_level;
        /// <summary> 通关次数 </summary>
        public int times;
        /// <summary> 当日是否已经领取（0否1是） </summary>
        public byte istodayget;
        /// <summary> 游戏次数 </summary>
        public int play_times;
        /// <summary> 最大通关次数 </summary>
        public int max_times;
    };
    public struct PVERankInfo
    {
        /// <summary> 玩家userID </summary>
        public int player_id;
        /// <summary> 玩家排名 </summary>
        public int player_rank;
        /// <summary> 玩家等级 </summary>
        public short player_level;
        /// <summary> 玩家昵称 </summary>
        public string player_name;
        /// <summary> 玩家关卡 </summary>
        public int pve_level;
    }
    public struct PVPGameRewardInfo
    {
        public short user_count;
        /// <summary>
        /// Holds user_count entries; both arrive together, so keep them matched.
        /// </summary>
        public List<Player_Detail_Info> players_info;
        public PRODUCT_TYPE random_reward_type;
        public int random_reward_id;
        public int random_reward_count;

        //道具位置and，过期时间and，道具类型
        public int  item_position;
        public uint item_expire_time;
        public int  item_type;
    }
    public struct PVPPlayer
    {
        public int user_id;
        public short user_level;
        public string nick_name;
        public short head_pic_id;
        public int honor;
        public short vip_level;
    }
    public struct PiecesShopInfo
    {
        /// <summary> 商店类型 </summary>
        public byte shop_type;
        /// <summary> 商店索引 </summary>
        public int index;
        /// <summary> 物品类型 </summary>
        public byte obj_type;
        /// <summary> 物品ID </summary>
        public int obj_id;
        /// <summary> 物品显示数量 </summary>
        public int obj_value;
        /// <summary> 图片边框品质 </summary>
        public byte quality;
        /// <summary> 货币编号ID </summary>
        public int cost_item_id;
        public int cost_item_value;
        public byte cost_type;
        public byte is_purchase;
    }
    public struct PlayerBonusInfo
    {
        /// <summary>
        /// 加成大类型，1，装备加成，2，镶嵌，3，称号加成，4，武将升级加成
        /// </summary>
        public int iBonusMainType;
        /// <summary>
        /// 20000501.铜钱           20000502.经验           20000503.火焰伤害
        /// 20000504.神性伤害       20000505.塔伤害         20000506.刷新虚无体
        /// 20000507.伤害减少       20000508.伤害增加       20000509.随机生成新关卡完成次数
        /// </summary>
        public int iBonusSubType;
        /// <summary>
        /// 加成数值
        /// </summary>
        public int iValue;
        /// <summary>
        /// 加成数值扩展
        /// </summary>
        public int iValueEx;
    }
    public struct PlayerGiftInfo
    {
        public int id;
        public int level;
        public bool is_learned;
    };
    public struct PlayerMagicInfo
    {
        public int magic_id;
        public bool bLearn;
    };
    public struct PlayerStoneInfo
    {
        public int id;
        public int count;
    };
    /// <summary>
    /// 玩家数据
    /// </summary>
    public struct Player_Detail_Info
    {
        public int userID;
        public int exp;
        public int honor;
        public PVP_RESULT_TYPE game_result;
        public short strength;
    }
    /// <summary>
    /// 简单玩家的信息，不带有具体信息
    /// </summary>
    public struct QualifyingPlayerInfo
    {
        public bool isRobot;
        /// <summary>
        /// 玩家排名.
        /// </summary>
        public int iRank;
        /// <summary>
        /// 玩家ID.
        /// </summary>
        public int iUserID;
        /// <summary>
        /// 玩家昵称.
        /// </summary>
        public string strUserName;
        public short iPlayerHeadID;
        public short iPlayerLevel;
        public short iVipLevel;
        /// <summary>
        /// 玩家附带的出战武将信息.
        /// </summary>
        public SoldierBaseInfo[] arrSoldierBaseInfo;
        /// <summary>
        /// 玩家出战的魔法
        /// </summary>
        public int[] MagicIds;
    };
    //抽奖奖励信息
    public struct REWARDINFO
    {
        /// <summary>
        /// 领奖类型
        /// </summary>
        public byte type;
        /// <summary>
        /// 奖励ID
        /// </summary>
        public int id;
        /// <summary>
        /// 奖励数量
        /// </summary>
        public int count;
        /// <summary>
        /// 排名
        /// </summary>
        public byte dangci;
        /// <summary>
        /// 如果是积分兑换那么价格类型
        /// </summary>
        public byte priceType;
        /// <summary>
        /// 如果是积分兑换那么价格数量
        /// </summary>
        public int price;
    }
    //从服务器获得排行榜单模块信息
    public struct RankListUnlockMoudleInfo
    {
        public RANK_TYPE MoudleType;
        /// <summary>
        /// false 是关闭的，true是打开的.
        /// </summary>
        public bool isUnlock;
    }
    //从服务器获得排行榜信息
    public struct RankListUserInfo
    {
        public short ranking;
        public int userID;
        public string userName;
        public short head_pic;
        public short userLevel;
        public short vip_level;
        public byte camp;
        public int honor_value;
        public int user_value;
        public int increment;
        /// <summary>
        /// Even though the struct is copied by value, the list it holds is shared between copies.
        /// </summary>
        public List<soldier_struct> soldierInfos;
    }
    /// <summary> 从服务器取得的图纸信息 </summary>
    public struct RecipeData
    {
        /// <summary> 图纸编号 </summary>
        public int recipe_id;
        /// <summary> 合成次数 </summary>
        public int compound_times;
    };
    public struct RecruitInfo
    {
        public byte recruit_type;
        public byte cost_type;
        public int cost_value;
    };
    /// <summary> 玩家奖励结构体,目前仿照PVE结束玩家的奖励结构 </summary>
    public struct Reward_info
    {
        /// <summary> 奖励类型 </summary>
        public byte type;
        /// <summary> 奖励类型的编号 </summary>
        public PRODUCT_TYPE obj_type;
        /// <summary> 奖励编号 </summary>
        public int Obj_id;
        /// <summary> 奖励值 </summary>
        public int obj_value;
        public int Position;
        /// <summary>
        /// Expire_time is unsigned, matching the item expiry fields in the other reward structs.
        /// </summary>
        public uint  Expire_time;
        public int Item_type;
    };
    public struct Robot_Player_Info
    {
        public string nick;
        public int head_icon;
        public short level;
        public int rank;
        public int magic_id_1;
        public int magic_id_2;
        public int magic_id_3;
        public short soldier_count;
        public SoldierBaseInfo[] soldier_base_info_conf_array;
    }
    public struct ScoreRankInfo
    {
        /// <summary> 玩家userID </summary>
        public int player_id;
        /// <summary> 玩家排名 </summary>
        public int player_rank;
        /// <summary> 玩家等级 </summary>
        public short player_level;
        /// <summary> 玩家昵称 </summary>
        public string player_name;
        /// <summary> 玩家关卡 </summary>
        public int user_score;
    }
    public struct ShopItemInfo
    {
        public int shop_id;
        public int price;
    };
    public struct Sign_Reward_Info
    {
        public int days;
        public int picID;
        public PRODUCT_TYPE rewardType_1;
        public int rewardId_1;
        public int rewardValue_1;
        public PRODUCT_TYPE rewardType_2;
        public int rewardId_2;
        public int rewardValue_2;
        public PRODUCT_TYPE rewardType_3;
        public int rewardId_3;
        public int rewardValue_3;
        public string text;
    }
    //从服务器取得的详细社交信息
    public struct SocialHumanDetailInfo
    {
        public int userID;
        public int Level;
        public int vipLevel;
        public int lastLoginTime;
        public int soldierID;
        public int soldierLevel;
        public int skillLevel1;
        public int skillLevel2;


        public int lastRefrashTime;
        public int selfExpireTime;
        public int weapon_id;
        public int armor_id;
        public int ornament_id;
    }
    //从服务器取得的概括社交信息
    public struct SocialHumanInfo
    {
        public int user_id;
        public string nick;
        public short head_icon_id;
        public short user_level;
        public SOCIAL_RELATION_TYPE social_relation_type;
        /// <summary> 被访问时间 </summary>
        public int time_visit_recently;
        /// <summary> vip等级 </summary>
        public short vip_level;
        /// <summary> 客户端管理位，不耗服务器存储 </summary>
        public bool is_used;
        /// <summary> 部分发送信息 </summary>
        public byte send_state;
        /// <summary> 部分获取信息 </summary>
        public byte get_state;
    }
    /// <summary> 武将编号 </summary>
    public struct SoldierId
    {
        public int soldier_id;
    }
    //从服务器获得武将提升技能的消费
    public struct SoldierSkillUpgradeCost
    {
        public PRODUCT_TYPE moneyType;

        /// <summary>
        /// The field is spelled monerCount; it holds the amount paid in moneyType.
        /// </summary>
        public int monerCount;
    }
    public struct StarStoneInfo
    {
        public int count;
        public int price;
    }
    /// <summary> 关卡奖励信息 </summary>
    public struct StoryRewardInfo
    {
        /// <summary> 关卡编号 </summary>
        public int story_id;
        /// <summary> 奖励类型 </summary>
        public PRODUCT_TYPE reward_type;
        /// <summary> 关卡奖励编号 </summary>
        public int reward_id;
        /// <summary> 关卡奖励数量 </summary>
        public int reward_count;

        //道具位置and，过期时间and，道具类型
        public int  item_pos;
        public uint item_expire_time;
        public int  item_type;
    }
    public struct SummonInfo
    {
        public byte summon_type;
        public int summon_cost;
    }
    public struct TaskInfo
    {   
        /// <summary> 任务编号 </summary>
        public int task_id;
        /// <summary> 任务当前状态 </summary>
        public int current_value;
        /// <summary> 不明 </summary>
        public byte state;
    };
    /// <summary>
    /// The type name is spelled Taven here, unlike TavernInfo and TavernItemInfo.
    /// </summary>
    public struct TavenItemToBuy
    {
        public int shop_id;
        public int item_id;
        public short quantity;
        public short money_type;
        public int money_price;
    }
    public struct TavernInfo
    {
        public byte shop_area;
        public byte money_type;
        /// <summary>
        /// startIndex and total_num describe which page of the tavern list this is.
        /// </summary>
        public int startIndex;
        public int total_num;
        public List<TavernItemInfo> itemInfo;
    };
    public struct TavernItemInfo
    {
        public int soldier_id;
        public short money_type;
        public int money_value;
        public short show_tag;
        public int player_honor_needed;
    };
    /// <summary> 组队成员信息 </summary>
    public struct TeamMateInfo
    {
        /// <summary> 玩家编号 </summary>
        public int nPlayerID;
        /// <summary> 玩家姓名 </summary>
        public string strName;
        /// <summary> 职业 </summary>
        public int nType;
        /// <summary> 阵营 </summary>
        public bool bIsA;
        /// <summary> 是否队长 </summary>
        public bool bIsLeader;
        /// <summary> 玩家等级 </summary>
        public short sLevel;
        /// <summary> 是否已准备好 </summary>
        public bool bReady;
    };
	public struct TimeInfo
	{
        public TimeType	type;
		public int start_time;
		public int end_time;
	};
    /// <summary> 前20名玩家信息 </summary>
    public struct TopUserInfo
    {
        /// <summary> 玩家昵称 </summary>
        public string playerName;
        /// <summary> 增益类型 </summary>
        public byte mapType;
        /// <summary> 最高关卡 </summary>
        public short topBarrier;
        /// <summary> 玩家等级 </summary>
        public int playerRank;
    };
    public struct TrainerSlotInfo
    {
        public int slot_id;
        public int trainerID;
        //是否招募
        public byte isHired;
        //下次衰减时间
        public int nextRefrashTime;
    };
    ///<summary>玩家装备信息结构体</summary>
    
    public struct UserEquipmentInfo
    {
        public int pos;
        public int equip_id;
        public short equip_level;
        public int user_soldier_id;
    }
    public struct UserInstanceInfo
    {
        /// <summary> 副本ID </summary>
        public int id;
        /// <summary> 层 </summary>
        public short layer;
        /// <summary> 冷却期 </summary>
        public int cd_time;
        /// <summary> 是否通过 </summary>
        public byte bPass;
    }
};
