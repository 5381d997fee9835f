/*
 * Holds the program's shared constants and static settings. These include fixed-step timing
 * derived from Time.timeScale, int and string tables looked up by index, sprite and frame names,
 * power-calculation factors, user-facing strings, and the addresses used for account, version and
 * server-list requests. Everything is static, so each value is shared by the whole process, and a
 * change made by one caller is seen by all. Fields marked const or readonly cannot change. The
 * others are plain public statics, and those built from other fields are computed once, when the
 * type initializes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PNet;
using System.Security.Cryptography;

public class GlobalDef
{
    public const string normal_shader_string = "Unlit/Transparent Colored";
    public const string grey_shader_string = "Totem/GrayScale";
    public const int ErrorCode = 36000138;
    public const int ENCRYPT_CODE = 140313;
    public const string CTXDebugInfoHead = "[CTX]--------- ";
    /// <summary>
    /// Kept readonly rather than const, so it is read at run time. UerFixedDeltaTime multiplies by
    /// it, which makes its step twice the base step.
    /// </summary>
    public static readonly int FIXEDUPDATE_SKIP_FRAME = 2;
    public static float fixedDeltaTime
    {
        // Scales the 0.05-second base step by the current time scale: timeScale 1 gives 0.05, 0.5
        // gives 0.025, and 0 gives 0.
        get { return 0.05f * Time.timeScale; }
    }
    public static uint uFixedDeltaTime
    {
        // The same step in whole milliseconds, computed as 50 times the time scale. A negative
        // scale is clamped to 0 before rounding, so the uint cast never sees a negative value. For
        // example, timeScale 1.5 gives 75 and -1 gives 0.
        get { return (uint)(Mathf.RoundToInt(50f * Mathf.Max(Time.timeScale, 0f))); }
    }
    public static readonly int randomSoundNum = 5;
    public static float UerFixedDeltaTime
    {
        // The time scale enters once, through fixedDeltaTime. At
        // timeScale 1 this is 0.1; at timeScale 2 it is 0.2.
        get { return fixedDeltaTime * FIXEDUPDATE_SKIP_FRAME; }
    }
    /// <summary>
    /// A single dictionary shared by every caller. It starts empty, and this class neither fills
    /// nor reads it.
    /// </summary>
    public static Dictionary<string, string> m_Data = new Dictionary<string, string>();


    /// <summary>
    /// These tables are plain arrays looked up by index. Each one keeps 0 at index 0, so its other
    /// entries start at index 1. The same value can sit at several indices, as here, where one
    /// value fills indices 1 to 3.
    /// </summary>
    public static int[] TempEvolutionFailReasons = new int[]
    {
        0,
        36000092,
        36000092,
        36000092
     };
    public static int[] TempEquipItemFailReasons = new int[]
    {
        0,
        36000092,
        36000095,
        36000096,
        36000097,
        36000098
     };
    public static int[] TempUnequipItemFailReasons = new int[]
    {
        0,
        36000092,
        36000095,
        36000099,
        36000097
     };
    public static int[] TempEnhanceEquipFailReasons = new int[]
    {
        0,
        36000095,
        36000100,
        36000101,
        36000102,
        36000103,
        36000104,
        36000105,
        36000106
     };
    public static int[] TempSellEquipFailReasons = new int[]
    {
        0,
        36000103,
        36000095,
        36000107
     };
    public static int[] TempSoldierSkillUpdateFailReasons = new int[]
    {
        0,
        36000108,
        36000092,
        36000109,
        36000103,
        36000110,
        36000111,
        36000112,
        36000113
     };
    /// <summary>
    /// Like the tables above, this one has a placeholder at index 0 and three entries at indices 1
    /// to 3.
    /// </summary>
    public static int[] TempSoldierUpdateFailReasons = new int[]
    {
        0,
        36000114,
        36000092,
        36000115
    };






    /// <summary>
    /// The attack and defence tables share a shape: a 0 or an empty string at index 0 and three
    /// entries at indices 1 to 3. An index of 4 or more throws IndexOutOfRangeException.
    /// </summary>
    public static int[] TempAttackTypeNames = new int[]
    {
        0,
        36000116,
        36000117,
        36000118
    };
    public static string[] TempAttackTypeIconNames = new string[]
    {
        "",
        "Attack_1",
        "Attack_2",
        "Attack_3",
    };
    public static string[] TempDefenceTypeIconNames = new string[]
    {
        "",
        "Defence_1",
        "Defence_2",
        "Defence_3",
    };
    public static int[] TempDefenceTypeNames = new int[]
    {
        0,
        36000119,
        36000120,
        36000121
    };
    /// <summary>
    /// Each disabled-icon array has an empty string at index 0 and three names at indices 1 to 3.
    /// The ornament slot has a single name rather than an array.
    /// </summary>
    public static string[] TempWeaponDisableIcon = new string[]{ "", "weapon_closed", "weapon_magic", "weapon_remote" };
    public static string[] TempArmorDisableIcon = new string[] { "", "armor_cloth", "armor_leather", "armor_steel" };
    public static string TempOrnamentDisableIcon = "equipment_accessory";
    /// <summary>
    /// Indices 4 to 6 hold empty strings, which keeps resource_energy at index 7. A lookup at 4, 5
    /// or 6 returns an empty name, and any index above 7 throws.
    /// </summary>
    public static string[] TempResourceNames = new string[]
    {
        "resource_nullReward",
        "resource_gold",
        "resource_diamond",
        "resource_honor",
        "",
        "",
        "",
        "resource_energy"
    };

    /// <summary>
    /// Index 0 holds 0, and indices 1 to 6 hold six values.
    /// </summary>
    public static int[] TempColorNames = new int[]
     {
         0,
         36000122,
         36000123,
         36000124,
         36000125,
         36000126,
         36000127
     }; 
    /// <summary>
    /// Unlike the tables above, this one has no placeholder, so its first value sits at index 0 and
    /// its last at index 6.
    /// </summary>
    public static int[] TempCountNames = new int[]
    {
        36000128,
        36000129,
        36000130,
        36000131,
        36000132,
        36000133,
        36000134 
    } ;
    /// <summary>
    /// Six frame names for indices 0 to 5. GeneralItemQualityNames below has only five, so an index
    /// that is valid here can be out of range there.
    /// </summary>
    public static string[] TempItemQualityNames = new string[]
    {
        "frame_0",
        "frame_1",
        "frame_2",
        "frame_3",
        "frame_4",
        "frame_5"
    };
    public static string[] GeneralItemQualityNames = new String[]
    {
        "frame_white",
        "frame_green",
        "frame_blue",
        "frame_pink",
        "frame_orange"
    };
    public static int TempSameSoldierString = 36000135;
    public static int Temp3SoldierString = 36000136;
    public static int BeHappy = 36000137;
    /// <summary>
    /// Both tables hold 0 at index 0 and three values at indices 1 to 3.
    /// </summary>
    public static int[] Limite_type = new int[] { 0, 32000511, 32000512, 32000513 };
    public static int[] Empty_Limite_type = new int[] { 0, 32000514, 32000515, 32000516 };

    /// <summary>
    /// 天空岛星级的表示字符串
    /// </summary>
    public static readonly string StarString = "star";
    /// <summary>
    /// These three are sprite-name strings, in the same form as StarString above.
    /// </summary>
    public static readonly string StarDarkString = "star_black";
    public static readonly string StarSmallString = "star_small";
    public static readonly string StarSmallDarkString = "star_small_grey";
    /// <summary>
    /// 武将共用的图集名称
    /// </summary>
    public static readonly string MATERIAL_ATLAS = "Material_Atlas";

    /// <summary>
    /// 进化所需的武将数
    /// </summary>
    public static readonly int EvolutionNeedCount = 3;
    /// <summary>
    /// 经验物品的基础id
    /// </summary>
    public static readonly int EnhanceStoneId = 13000201;

    #region 战力相关
    /// <summary>
    /// 不同等级的武将在计算战力时对应的比例 （基数   props.csv 的Power_basic）
    /// </summary>
    public static float[] QualityScale = new float[] { 0.2f, 0.2f, 0.3f, 0.5f, 0.8f, 1.2f, 1.4f }; 
    /// <summary>
    /// 不同星级的武将在计算战力时对应的比例
    /// </summary>
    public static float[] StarScale = new float[] { 0.8f, 0.88f, 0.96f, 1.06f, 1.17f, 1.28f };

    /// <summary>
    /// 一般武将计算战力时的基数
    /// </summary>
    public static float SoldierBasePower = 200;
    /// <summary>
    /// 技能技能计算战力时的基数
    /// </summary>
    public static float SoldierSkillBasePower = 150;
    /// <summary>
    /// 装备计算战力时的基数
    /// </summary>
    public static float EquipBasePower = 150;
    /// <summary>
    /// 等级指数
    /// </summary>
    public static float ExpBasePowerScale = 1.5f;
    /// <summary>
    /// 根号x系数
    /// </summary>
    public static float SqrtBasePowerScale = 0.6666667f;
    /// <summary>
    /// 品阶->技能等级上限
    /// </summary>
    public static Dictionary<int, int> Quality_SkilllvDic = new Dictionary<int, int>();

    #endregion

    /// <summary>
    /// 武将最大数量
    /// </summary>
    public static int MaxSoldier = 120;
    public static int MaxSoldierWarning = 36000139;
    /// <summary>
    /// 可吃武将最大数量
    /// </summary>
    public static int MaxEatSoldier = 5;
    public static int MaxEatSoldierWarning = 36000140;
    /// <summary>
    /// 快于因果律点击的提示
    /// </summary>
    public static string ClickTooSoonString = ("處理上次請求中,過快點擊已導致未知錯誤");
    /// <summary>
    /// 十连抽换成艺术字后el代码
    /// </summary>
    public static string TenCardDescString = ("一次用300魔法石購買十個經驗英雄");
    /// <summary>
    /// 十连抽的标志
    /// </summary>
    public static int TenCardString = 36000141;
    /// <summary>
    /// 元素武将战力倍率
    /// </summary>
    public static float ElemetScale = 1.5f;
    /// <summary>
    /// FailPayString is an int like the tables above, while the verification and loading messages
    /// that follow are literal strings.
    /// </summary>
    public static int FailPayString = 36000142;
    public static string FailAppVerifyString = ("蘋果驗證失敗，請稍候重試或與客服聯繫");
    public static string FailGoogleVerifyString = ("訂單處理中，請稍候");
    public static string FailOtherVerifyString = ("付款驗證失敗，請稍候：");
    public static string FiveSecWarning = ("努力加載中,請稍候");
    public static string TenSecWarning = ("加載好像有點問題,正在努力");
    public static string ConfigShow = ("正在读取配置文件");
    public static string VersionShow = ("正在获取版本信息");
    public static string IncrementalUpdateTip = ("正在下载");
    public static string SystemNotice = ("系统");
    public static string ServerListShow = ("正在获取服务器列表");
    public static string TWUIDShow = ("正在获取平台 ID");
    public static string ConfigDownloadShow = ("正在下载新的配置文件");
    public static string GameServerConnectShow = ("正在连接游戏服务器");
    /// <summary>
    /// Base address for the account endpoints. The five URLs below are concatenated from it once,
    /// when GlobalDef initializes, so assigning URL later leaves them built on the old base.
    /// </summary>
    public static string URL = "https://member.portal.example/";
    public static string FastRegistURL = GlobalDef.URL + "openid/rand_request?";//快速注册URL
    public static string BindAccountURL = GlobalDef.URL + "openid/rand_regist?";//绑定游客账号URL
    public static string RegistURL = GlobalDef.URL + "openid/openid_regist?";//注册URL
    public static string AutoRegistURL = GlobalDef.URL + "openid/openid_request_regist?"; //游客自动注册URL
    public static string LoginURL = GlobalDef.URL + "openid/openid_login?";//登录URL

    /// <summary>
    /// These are literal key strings. For most of them the text matches the field name, but is_bind
    /// holds is_rand_regist and device_id holds device_no.
    /// </summary>
    public static string return_code = "return_code";
    public static string return_msg = "return_msg";
    public static string is_bind = "is_rand_regist";
    public static string session_key = "sessionkey";
    public static string GameName = "tmob_korea"; //游戏缩写
    /// <summary>
    /// Copied from BuildInfo.GAME_VERSION_MARK_SHOW once, at type initialization, so a later
    /// assignment to either field does not update the other.
    /// </summary>
    public static string GameVersion = BuildInfo.GAME_VERSION_MARK_SHOW;
    public static string RegistKey = "<REGIST_KEY>";//加密码
    public static string string_user = "user";
    public static string string_pwd = ("pwd");
    public static string rand_user = ("rand_user");
    public static string rand_pwd = ("rand_pwd");
    public static string string_game = ("game");
    public static string device_id = ("device_no");
    public static string string_timestamp = ("timestamp");
    public static string string_sign = ("sign");
    public static string REGIST_NAME = "REGIST_NAME";
    public static string REGIST_PASSWORD = "REGIST_PASSWORD";
    /// <summary>
    /// These start as empty strings, so any code that reads them before they are assigned gets
    /// string.Empty, not null.
    /// </summary>
    public static string License0 = string.Empty;
    public static string License1 = string.Empty;
    public static string TimeOutString = string.Empty;
    public static string ConnectBrokenString = string.Empty;
    public static string ConfirmString = ("确认");
    public static string CancelString = ("取消");
    public static string LoginAnnouncementURL = string.Empty;
    public static string KoreaForumURL = string.Empty;
    public static string KoreaFeedBackURL = string.Empty;
    /// <summary>
    /// CheckVersionURL ends with from_id= and ServerListURL ends with ?, so each needs its query
    /// value or parameters appended before use.
    /// </summary>
    public static string CheckVersionURL = "http://gs.portal.example/version_check.php?from_id=";
    public static string ServerListURL = "http://api.portal.example/game_api/server_list?";
    public static string ID_INITIALIZING = ("版本資源更新中，請您稍等片刻. . .");
    public static string ID_GOOGLEUPDATE = ("檢查到新的遊戲版本，請前往Google Play進行更新");
    public static string ID_GUANWANGUPDATE = ("檢查到新的遊戲版本，請前往官网進行更新");
    public static string ID_IOSUPDATE = ("檢查到新的遊戲版本，請前往App Store進行更新");
    public static string IOS_UPDATE_URL = "https://apps.example/app/game-title/id000000000";
    /// <summary>
    /// Empty until assigned, unlike IOS_UPDATE_URL above, which has a literal value.
    /// </summary>
    public static string ANDROID_UPDATE_URL = string.Empty;
    public static string NAVER_UPDATE_URL = string.Empty;
    public static string SK_UPDATE_URL = string.Empty;
    public static string ALERT_PACKAGES = string.Empty;
    public static string ALERT_APPLICATIONS = string.Empty;
    public static string MOD_PACKAGES = string.Empty;
    public static string MOD_APPLICATIONS = string.Empty;
    /// <summary>
    /// The six forum addresses differ only in the param value at the end.
    /// </summary>
    public static string BBS1_URL = "http://www.portal.example/admin/fun/locate?param=bbs1";
    public static string BBS2_URL = "http://www.portal.example/admin/fun/locate?param=bbs2";
    public static string BBS3_URL = "http://www.portal.example/admin/fun/locate?param=bbs3";
    public static string BBS4_URL = "http://www.portal.example/admin/fun/locate?param=bbs4";
    public static string BBS5_URL = "http://www.portal.example/admin/fun/locate?param=bbs5";
    public static string BBS6_URL = "http://www.portal.example/admin/fun/locate?param=bbs6";
    public static string APPSTORE_URL = "https://apps.example/app/game-title/id000000000";
    public static string FACEBOOK_URL = "https://social.example/gamepage";
    public static string WEIBO_URL = "http://microblog.example/gamepage";
    //The Strings bellow are for connect games
    /// <summary>
    /// 连接游戏服务器相关的错误提示字符串
    /// </summary>
    public static int[] ConnectResultStrings = new int[]
    {
        36000145,
        36000146,
        36000147,
        36000148,
        36000149,
        36000150,
        36000151,
        36000152,
        36000153,
        36000154,
        36000155,
        36000156,
        36000157,
        36000158,
        36000159, 
        36000160,
        36000161
    };
    /// <summary>
    /// 十连抽的消耗钻石数量
    /// </summary>
    public static int TenCardCost = 299;
    /// <summary>
    /// 每次合并装备的最大数量
    /// </summary>
    public static int CompoundEquipMax = 10;
    /// <summary>
    /// 主线2星的关卡等级
    /// </summary>
    public static int Pve2StarLevel = 8;
    /// <summary>
    /// 扫荡次数
    /// </summary>
    public static int PveRakeTime = 5;
    /// <summary>
    /// 三星数量
    /// </summary>
    public static int Pve3Stars = 3;
    public static int InstanceValue1 = 1000;
    public static int InstanceValue2 = 2000;
    public static int InstanceValue3 = 3000;
    public static int TimeOutCheck = 5;
    public static int GameServerTimeOutID = 44;
    public static int GameServerLostID = 43;
    public static int NextPageStr = 36000144;
    public static int PrePageStr = 36000143;
    /// <summary>
    /// Starts null, so code that reads it must wait until something assigns a PNet.IPNet instance.
    /// </summary>
    public static PNet.IPNet pNetInstance = null;
    public static int DAILYQUEST_PER_DAY = 10; //每日任务项数

    /// <summary>
    /// Starts null, like pNetInstance, and nothing in this class assigns it.
    /// </summary>
    public static byte[] SecurityKey = null;
}
