using System;

namespace PNet
{
    /// <summary>
    /// 养成类型
    /// </summary>
    enum ItemType
    {
        /// <summary> 数值型 </summary>
        IT_ValuesItem = 1,
        /// <summary> 卷轴型 </summary>
        IT_ScrollItem = 2,
        /// <summary> 宝箱型 </summary>
        IT_Box =        3,
        /// <summary> 图腾型 </summary>
        IT_Totem =      4,
        /// <summary> 小喇叭 </summary>
        IT_Laba =       5,
        /// <summary>
        /// 战场使用
        /// </summary>
        IT_Ingame =     6,
    }
    /// <summary>
    /// 游戏客户端登录的来源类型
    /// </summary>
    public enum LOGIN_FROM_TYPE : byte
    {
        /// <summary> 游戏中心 </summary>
        LOGIN_FROM_GAMECENTER = 0,
        /// <summary> 台湾PPA </summary>
        LOGIN_FROM_PPA = 1,
        /// <summary> 台湾ND平台 </summary>
        LOGIN_FROM_NDPLATFORM = 2,
        /// <summary> 新浪 </summary>
        LOGIN_FROM_SINA = 3,
        /// <summary> 腾讯 </summary>
        LOGIN_FROM_TENCENT = 4,
        /// <summary> 淘宝 </summary>
        LOGIN_FROM_TB = 5,
        /// <summary> 快雨 </summary>
        LOGIN_FORM_KY = 6,
        /// <summary> 苹果园 </summary>
        LOGIN_FROM_PINGGUOYUAN = 7,
        /// <summary> tw </summary>
        LOGIN_FROM_TW = 8,
        /// <summary>
        /// Explicit values leave gaps, for example 14 to 16 and 18 to 96, so a new source needs a
        /// number that is free.
        /// </summary>
        LOGIN_FROM_SK = 9,
        LOGIN_FROM_NAVER = 10,
        LOGIN_FROM_BAND = 11,
        LOGIN_FROM_SEASIA = 12,
        LOGIN_FROM_TW_RETRY = 13,
        LOGIN_FROM_PRIRONOR = 17,
        /// <summary> ANDROID 单机包/测试版</summary>
        LOGIN_FORM_ANDROID_DEVICE = 97,
        /// <summary> 由于苹果渠道内部存在黑箱，必须将IOS标记为此华将 </summary>
        LOGIN_FROM_APPSTORE = 98,
        /// <summary> 单机包 </summary>
        LOGIN_FROM_MOBILE_DEVICE = 99,
        LOGIN_FROM_FACEBOOK = 101,
        LOGIN_FROM_GOOGLE = 102,

        /// <summary>
        /// UNKNOWN is fixed at 103 and must stay above every real source value.
        /// </summary>
        UNKNOWN = 103,

        // Names the login code uses for the sources above, and further sources it names.
        LOGIN_FROM_FB = LOGIN_FROM_FACEBOOK,
        LOGIN_FROM_GP = LOGIN_FROM_GOOGLE,
        LOGIN_FROM_TYPE_SINA = LOGIN_FROM_SINA,
        LOGIN_FROM_TYPE_QQ = LOGIN_FROM_TENCENT,
        LFT_FACEBOOK_USER = LOGIN_FROM_FACEBOOK,
        LFT_GOOGLE_USER = LOGIN_FROM_GOOGLE,
        LFT_SINA_USER = LOGIN_FROM_SINA,
        LFT_TENTACLE_USER = LOGIN_FROM_TENCENT,
        LFT_PP_USER = LOGIN_FROM_PPA,
        LFT_DEVICE_USER = LOGIN_FROM_MOBILE_DEVICE,
        LOGIN_FROM_TAPJOY = 20,
        LFT_DEVICE_USER_PASSWORD,
        LFT_ANDROID_USER,
        LFT_BAIDU_USER,
        LFT_JAPAN_USER,
        LFT_KOREA_USER,
        LFT_QQ_USER,
        LFT_TEST_USER,
        LFT_WECHAT_USER,
        LFT_XIAOMI_USER,
        LFT_YY_USER
    };
    public enum NoticeType : byte
    {
        eSystemNotice = 0,//后台系统公告
        eKillBoss = 1,//狙击boss
        eRaidLevel = 2,//通关副本
        ePlayerReachLevel = 3,//玩家升级
        eSoldierReachLevel = 4,//武将升级
        eGetBattleBox = 5,//开启副本宝箱
        eCompoundEquip = 6,//合成神器
        eGetSoldier = 7,//抽到将
        eRandomGetEquip = 8,//生成神器
        eUpgradeEquip = 9,//强化神器
        /// <summary>
        /// No value 10 is defined, so a received 10 does not match any named member.
        /// </summary>
        eKillWorldBoss = 11,//击杀武道会boss
        // Names the client's notice table (ConfNotice) uses.
        eRaidAllWinVipLevel = eRaidLevel,
        eLevelUp = ePlayerReachLevel,
        eSoldierLvUp = eSoldierReachLevel,
        eGainItem = eGetBattleBox,
        eGainEquip = eRandomGetEquip,
        eEquipLvUpEx = eUpgradeEquip,
        eGainSkill = 12,
        eICanFullWin = 13,
        eDecomposeEquipEx = 14,
        NOTICE_KILLBOSS = eKillBoss,
        NOTICE_RAID = eRaidLevel,
        NOTICE_PLAYER_LEVEL = ePlayerReachLevel,
        NOTICE_LVUP_MERCHNARY = eSoldierReachLevel,
        NOTICE_COMPOUND = eCompoundEquip,
        NOTICE_RANDOM_GET = eRandomGetEquip,
        NOTICE_EQUIP_ENHANCE = eUpgradeEquip,
        NOTICE_KILL_WORLDBOSS = eKillWorldBoss,

        // Names the game's screens use for the members above.
        NOTICE_GET_MERCNNARY = eGetSoldier,
        NOTICE_PVP_BOX = 15
    }
    /// <summary>
    /// 公告消息信息
    /// </summary>
    public struct Notice_Message_Info
    {
        public int time;
        public string player_nick;
        public NoticeType type;
        public int relativeID;
        public int relativeValue;
    }
    /// <summary>
    /// 离线竞技场玩家的基本信息
    /// </summary>
    public struct OfflineChallengePlayInfo
    {
        /// <summary>
        /// 玩家userid
        /// </summary>
        public int user_id;
        /// <summary>
        /// 玩家昵称
        /// </summary>
        public string nick_name;
        /// <summary>
        /// 玩家头像
        /// </summary>
        public short head_pic;
        /// <summary>
        /// 玩家等级
        /// </summary>
        public short hero_level;
        /// <summary>
        /// 玩家VIP等级
        /// </summary>
        public short vip_level;
        /// <summary>
        /// 玩家武将[3-5个]:SoldieriD
        /// </summary>
        public int[] soldier_id;
        /// <summary>
        /// 玩家武将[3-5个]:soldier_Level
        /// </summary>
        public int[] soldier_level;
        /// <summary>
        /// 玩家武将[3-5个]:soldier_skill_level_1
        /// </summary>
        public int[] soldier_skill_level_1;
        /// <summary>
        /// 玩家武将[3-5个]:soldier_skill_level_2
        /// </summary>
        public int[] soldier_skill_level_2;
        /// <summary>
        /// 玩家武将[3-5个]:weapon_id
        /// </summary>
        public int[] weapon_id;
        /// <summary>
        /// 玩家武将[3-5个]:armor_id
        /// </summary>
        public int[] armor_id;
        /// <summary>
        /// 玩家武将[3-5个]:ornament_id
        /// </summary>
        public int[] ornament_id;
        /// <summary>
        /// 击败该玩家可获得的荣誉
        /// </summary>
        public int reward_honor;
        /// <summary>
        ///  是否为机器人
        /// </summary>
        public byte is_robot;
        /// <summary>
        ///  可以获得战斗力
        /// </summary>
        public int power_can_get;
        /// <summary>
        /// 玩家出战武将头像
        /// </summary>
        public byte[] icon_mask;
        /// <summary>
        /// 玩家魔法补充
        /// </summary>
        public int[] magicIds;
        /// <summary>
        /// 挑战消耗信用点数
        /// </summary>
        public int cost_money;
        /// <summary>
        /// 挑战获得信用点数
        /// </summary>
        public int money_can_get;
    }
    /// <summary>
    /// 从服务器获取长期活动或周期活动信息结构证
    /// </summary>
    public struct OutputActivity
    {
        /// <summary> 公告种类 </summary>
        public int type;
        /// <summary>
        /// 活动时间类型，一次性活动或者周期性活动
        /// </summary>
        public OutputActivityType timetype;
        /// <summary>
        /// 活动开始时间
        /// </summary>
        public DateTime start;
        /// <summary>
        /// 活动结束时间
        /// </summary>
        public DateTime end;
        /// <summary>
        /// 活动优先级
        /// </summary>
        public int priority;
        /// <summary>
        /// 活动目的URL
        /// </summary>
        public string TargetURL;
        /// <summary>
        /// 活动图片URL
        /// </summary>
        public string ImageURL;

    };
    /// <summary>
    /// 活动时间类型
    /// </summary>
    public enum OutputActivityType : UInt32
    {
        /// <summary>
        /// 一次性活动
        /// </summary>
        OAT_OneTime = 1, 
        /// <summary>
        /// 每周循环活动
        /// </summary>
        OAT_WeekRepeat = 2,
    }
    /// <summary>
    /// PVE结束结果枚举定义
    /// </summary>
    public enum PVE_RESULT_TYPE
    {
        /// <summary> 胜利 </summary>
        PVE_RESULT_WIN = 1,
        /// <summary> 失败 </summary>
        PVE_RESULT_LOSE = 0,
        /// <summary> 投降 </summary>
        PVE_RESULT_SURREND = 2,
        /// <summary>
        /// Without an explicit value UNKNOWN becomes 3, one past SURREND.
        /// </summary>
        UNKNOWN,
        PVE_RESULT_UNKNOWN = UNKNOWN,

        // Names the game's screens use for the members above.
        PVE_FIGHT_SUCCESS = PVE_RESULT_WIN,
        PVE_PLAYER_WIN = PVE_RESULT_WIN,
        PVE_RESPONSE_VICTOREY = PVE_RESULT_WIN,
        PVE_FIGHT_FAIL = PVE_RESULT_LOSE,
        PVE_PLAYER_FAIL = PVE_RESULT_LOSE,
        PVE_RESULT_TYPE_LOSE = PVE_RESULT_LOSE,
        PVE_RESULT_TYPE_ESCAPE = PVE_RESULT_SURREND
    }
    public enum PVP_MATCH_TYPE : short
    {
        //未知
        UNKNOWN = 0,
        //普通
        NORMAL = 1,
        //精英
        ELITE = 2,

        // Names the game's screens use for the members above.
        PVP_NORMAL_MATCH = NORMAL,
        PVP_ELITE_MATCH = ELITE,
        PVP_MATCH_TYPE_FREE = 3,
        PVP_MATCH_TYPE_1V1_FREE = 4,
        PVP_MATCH_TYPE_2V2_FREE = 5
    }
    /// <summary>
    /// PVP结束信息头
    /// </summary>
    public enum PVP_RESULT_TYPE : byte
    {
        WIN = 1, 
        LOSE = 0,
        /// <summary> 主动逃跑 </summary>
        ESCAPE = 4,
        /// <summary>
        /// Without an explicit value UNKNOWN becomes 5, one past ESCAPE, since the previous member
        /// is 4.
        /// </summary>
        UNKNOWN,

        // Names the game's screens use for the members above.
        PVP_RESULT_TYPE_WIN = WIN,
        PVP_RESULT_TYPE_VICTORY = WIN,
        PVP_PLAYER_WIN = WIN,
        PVP_RESULT_TYPE_LOSE = LOSE,
        PVP_RESULT_TYPE_FAIL = LOSE,
        PVP_PLAYER_FAIL = LOSE,
        PVP_RESULT_TYPE_ESCAPE = ESCAPE,
        PVP_RESULT_TYPE_TIE = 2
    }
    /// <summary>
    /// 社交处理结果
    /// </summary>
    public enum SOCIAL_HANDLE_RESULT : byte
    {
        /// <summary>
        /// UNKNOWN is 0x64 so that it cannot clash with AGREE 0 or REJECT 1.
        /// </summary>
        UNKNOWN = 0x64,
        AGREE = 0x00,//同意
        REJECT = 0x01//拒绝
    }
    /// <summary>
    /// 社交关系类型
    /// </summary>
    public enum SOCIAL_RELATION_TYPE : byte
    {
        SOCIAL_UNKNOWN = 0x64,
        SOCIAL_FOLLOWS = 0x01,//关注
        /// <summary>
        /// Takes the implicit value 2 and SOCIAL_FRIEND takes 3, following SOCIAL_FOLLOWS 1.
        /// </summary>
        SOCIAL_FANS,//粉丝
        SOCIAL_FRIEND,//好友

        // Names the game's screens use for the members above.
        FRIEND = SOCIAL_FRIEND,
        SOCIAL_RELATION_FRIEND = SOCIAL_FRIEND,
        SOCIAL_RELATION_TYPE_FRIEND = SOCIAL_FRIEND,
        SRT_FRIEND = SOCIAL_FRIEND,
        SR_FRIEND = SOCIAL_FRIEND,
        _SR_FRIEND = SOCIAL_FRIEND,
        NTF_SOCIAL_RELATION_TYPE_FRIEND = SOCIAL_FRIEND,
        FOLLOW = SOCIAL_FOLLOWS,
        SOCIAL_RELATION_TYPE_FOLLOW = SOCIAL_FOLLOWS,
        FANS = SOCIAL_FANS,
        INVALID = SOCIAL_UNKNOWN,
        SOCIAL_RELATION_FRIEND_REQ = 4,
        READY2ADD = SOCIAL_FOLLOWS,
        SOCIAL_RELATION_ENEMY = 6,
        ASSISTANCE,
        REMOTE = SOCIAL_FRIEND,
        SOCIAL_RELATION_ME = 9
    }
    /// <summary>
    /// 特殊行为，用于与服务器处理特殊行为
    /// </summary>
    public enum SPECIAL_ACTION
    {
        UNKNOWN = 0,
        /// <summary>
        /// 玩家解锁聚灵池
        /// </summary>
        UNLOCK_POWER_SPRING,

        // Names the game's screens use for the members above.
        SPECIAL_ACTION_UNLOCK_1_1_BLOOD_BOTTLE = 2
    }
    /// <summary>
    /// Implicit values are GENERAL 1, ADVANCHED 2, GOLDEN 3 and FRIENDLY 4, after UNKNOWN 0.
    /// </summary>
    public enum SUMMON_TYPE
    {
        UNKNOWN = 0,
        /// <summary>
        /// 普通抽
        /// </summary>
        GENERAL,
        /// <summary>
        /// 高级抽
        /// </summary>
        ADVANCHED,
        /// <summary>
        /// 橙卡必出
        /// </summary>
        GOLDEN,
        /// <summary>
        /// 好友卡抽
        /// </summary>
        FRIENDLY,

        // Names the game's screens use for the members above.
        SUMMON_TYPE_GERNERAL = GENERAL,
        SUMMON_TYPE_ADVANCED = ADVANCHED,
        SUMMON_TYPE_GOLDEN = GOLDEN,
        SUMMON_1 = GENERAL
    }
    /// <summary>
    /// 时间类型（枚举）
    /// </summary>
    public enum TimeType
	{
		/// <summary> 未知 </summary>
		UNKNOWN = -1,
        /// <summary> 首冲活动 </summary>
        ACTIVITY_ECHARGE,
        /// <summary> 累积消费返利 </summary>
        ACTIVITY_COST,
	}
    /// <summary>
    /// Values are in reverse order: ePlayer is 2 and eNPC is 1.
    /// </summary>
    public enum TrainerType : short
    {
        /// <summary> 玩家武将 </summary>
        ePlayer = 2,
        /// <summary> NPC </summary>
        eNPC = 1,

        // Names the game's screens use for the members above.
        TT_FRIEND = ePlayer
    }
}
