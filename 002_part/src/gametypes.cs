/*
 * Declares the shared vocabulary of the game: enums for skills, buffs, AI strategy, items,
 * equipment, login, stories and tasks, plus small data structs, callback delegates and interfaces
 * for loaders, placement, post-processing and module unlocks. Many enums keep -1 or 0 as an
 * unknown sentinel, and several give one value two names, so code that compares or switches on
 * them must treat such aliases as one value. An unset enum field holds 0, which is a real member
 * in some enums and no member in others. The file holds no logic; behaviour lives in the code that
 * takes these types.
 */
using System.ComponentModel;
using UnityEngine;

/// <summary>
/// UNKONW (-1) lies outside the 0 to 8 range of real kinds. Because LIMIT_TIME_LIBAO is 0, a
/// default-initialised field reads as that kind and not as UNKONW, so an unknown kind must be set
/// explicitly.
/// </summary>
public enum ACTIVITY_TYPE
{
    UNKONW = -1,
    LIMIT_TIME_LIBAO = 0,
    TOTAL_RECHARGE = 1,
    TOTAL_COST = 2,
    DAILY_SIGN = 3,
    DAILY_FIRST_RECHARGE = 4,
    GETREWARD = 5,
    STRENGTH = 6,
    BOSS = 7,
    LEVEL_REWARD = 8,
}

public enum AILayerType
{
    eAILT_Sleep = 0,
    eAILT_Soldier = 1,
    eAILT_Unknown = -1,
}

/// <summary>
/// Each member carries a System.ComponentModel.DescriptionAttribute with display text, which is
/// read by reflection on the field, for example typeof(ANNOUNCE_TYPE).GetField(name) and then its
/// DescriptionAttribute. The numbers are not contiguous (10000000, then 10000163 to 10000165), and
/// the default 0 is not a named member.
/// </summary>
public enum ANNOUNCE_TYPE
{
    [Description(" ")]
    ANNOUNCE_EMPTY = 10000000,
    [Description("MATCH TIMEOUT.")]
    ANNOUNCE_MATCH_TIMEOUT = 10000163,
    [Description("YOU WILL JOIN THE BATTLE SOON.")]
    ANNOUNCE_MATCH_SUCCESS = 10000164,
    [Description("WELCOME TO ARENA.")]
    ANNOUNCE_SYSTEM = 10000165,
}

/// <summary>
/// A struct, so assigning or passing it copies all four fields; tagObj is a reference, so every
/// copy still points at the same GameObject.
/// </summary>
public struct ActivityTagInfo
{
    public GameObject tagObj;
    public ACTIVITY_TYPE tagType;
    public string tagName;
    public string tagIconName;
}

public enum AdditionalItemFunctionType
{
    AIFT_unknown = 0,
}

/// <summary>
/// Values run from 2001 to 2023 with no gaps, plus -1 for unknown; the default 0 names no member.
/// </summary>
public enum AssistEventParam1
{
    TiShengDengJi = 2001,
    HuoDeTuTeng = 2002,
    PiPeiSai = 2003,
    MiZhongJing = 2004,
    HuoDeHuoBi = 2005,
    DaoDaJiFen = 2006,
    YongYouHuoBi = 2007,
    HuoDeWuPin = 2008,
    XiaoHaoWuPin = 2009,
    HuodeXiaoBing = 2010,
    JiNengTiHuan = 2011,
    RongHe = 2012,
    KuoChongBeiBao = 2013,
    BeiBaoZongShu = 2014,
    TianJiaHaoYou = 2015,
    HaoYouZongShu = 2016,
    HeChengXiaoBing = 2017,
    TiShengTeQuan = 2018,
    ShouSheng = 2019,
    ZengZhiFuWu = 2020,
    YongYouXiaoBing = 2021,
    XiulianCishu = 2022,
    Fashudian = 2023,
    AssistEventParam1_UnKnow = -1,
}

/// <summary>
/// Values from 1001 to 1006 form a block apart from AssistEventParam1's 2001 to 2023, so numbers of
/// the two kinds never overlap.
/// </summary>
public enum AssistEventType
{
    PVP = 1001,
    FuBen = 1002,
    JingJi = 1003,
    ChengZhang = 1004,
    HuoDong = 1005,
    MofaXiuLian = 1006,
    AssistEventType_UnKnow = -1,
}

public enum AttackType
{
    /// <summary>
    /// There are two sentinels: 0 for unknown, which is also what an unset field holds, and -1 for
    /// the wildcard below. Code matching a type must handle both separately from the real types 1
    /// to 3.
    /// </summary>
    unknown = 0,
    NearAttack = 1,
    MagicAttack = 2,
    FarAttack = 3,
    melee = -1,     //任意攻击类型
}

public enum BuffRelationType
{
    brtCoexist = 0,
    brtQuDai = 1,
    btrPriorityQudai = 2,
    brtHuChi = 3,
    brtUnknown = -1,
}

public enum CACHED_OBJECT_TYPE
{
    UNKNOWN = 0,
    SOLDIER_GAME_OBJECT = 1,
    MAIN_ASSET_GAME_OBJECT = 2,
    PARTICAL_OBJECT = 3,
    SCENE_MAP_INFO_DATA = 4,
    SCENE_RELATED_OBJECT = 5,
}

/// <summary>
/// Pairs a cached Unity object with its kind and an int access stamp. Because it is a value type,
/// changing the stamp on a copy taken out of a collection leaves the stored entry unchanged unless
/// the copy is written back.
/// </summary>
public struct CachedObject
{
    public UnityEngine.Object cached_object;
    public CACHED_OBJECT_TYPE cache_type;
    public int recent_access_time_stamp;
}

public enum CeLueActionTargetSelectType
{
    atstInRangeEnemy = 0,
    atstEnemyList = 1,
    atstNoTarget = 2,
    atstCurrentTarget = 3,
    atstSelf = 4,
    atstEnemyHQ = 5,
    atstNearestEnemy = 6,
    atstInRangeFriend = 7,
    atstInRangeFriendBloodLessThan = 8,
    atstInRangeFriendBloodLessThanHasID = 9,
    atstSelfConditionEnemy = 10,
    atstyuanchengEnemy = 11,
    atstUnkown = -1,
}

public enum CeLueActionType
{
    atCastJiNeng = 0,
    atSeaching = 1,
    atMoving = 2,
    atTalking = 3,
    atMeetEnemySotpMoving = 4,
    atUnkown = -1,
}

public enum CeLueExecuteConditionType
{
    ctBloodLessThan = 0,
    ctInRangeEnemyMoreThan = 1,
    ctInRangeEnemyPartyMoreThan = 2,
    ctSoldierDangCiMoreThan = 3,
    ctCastSpell = 4,
    ctLose = 5,
    ctWin = 6,
    ctInRangeFriendIDMoreThan = 7,
    ctInRangeAttackTypeEnemyPartyMoreThan = 8,
    ctInRangeFriendMoreThan = 9,
    ctUnknown = -1,
}

public enum CeLueMessageContolType
{
    mctDeactiveCeLue = 0,
    mctActiveCeLue = 1,
    mctExecuteCelue = 2,
    mctUnkown = -1,
}

public enum CeLueMessageResponseConditionType
{
    mrctInState = 0,
    mrctUnkown = -1,
}

/// <summary>
/// Numbering jumps from 3 to 10, so 4 to 9 name no member, and a range check such as value &lt;=
/// mtExecuteCeLue would miss the clm kinds.
/// </summary>
public enum CeLueMessageType
{
    mtCeLueEnd = 0,
    mtBeiJi = 1,
    mtOnDie = 2,
    mtExecuteCeLue = 3,
    clmKill = 10,
    clmNoNearestKill = 11,
    clmNoNearestHQKill = 12,
    mtUnkown = -1,
}

public enum CeLueStateType
{
    stFighting = 0,
    stXunluo = 1,
    stDie = 2,
    stJiyun = 3,
    stTalking = 4,
    stAttackHQ = 5,
    stAnyState = 6,
    stBeiJi = 7,
    stUnkown = -1,
}

public enum ChatMessageType
{
    mAllMsg = 0,
    mPlayerMsg = 1,
    mSystemMsg = 2,
}

public enum ConfLevelDefineType
{
    eCLDT_Unknown = 0,
    eCLDT_Standard = 1,
    eCLDT_Instance = 2,
}

public enum ConfLevelPlayType
{
    eCLPT_Any = 0,
    eCLPT_Only_PVE = 1,
    eCLPT_Only_Online_PVP = 2,
    eCLPT_Only_Offline_PVP = 3,
    eCLPT_PVE_MXD = 4,
    eCLPT_Unknown = -1,
    /// <summary>
    /// Alias of eCLPT_Any (0). Both names denote one value, so only one may be a case label in a
    /// switch, and ToString on 0 may print either name.
    /// </summary>
    eCLPT_Common = eCLPT_Any,
}

public enum CuresorShowState
{
    CSS_Noraml = 0,
    CSS_RangeTarget = 1,
    CSS_SingleTargetYes = 2,
    CSS_SingleTargetNo = 3,
    CSS_NotValid = -1,
}

/// <summary>
/// Backed by uint, so it has no negative sentinel, and an unset field reads as CursorState_Idle.
/// </summary>
public enum CursorState : uint
{
    CursorState_Idle = 0,
    CursorState_PickUpSkill = 1,
}

public enum DRAG_STATE
{
    UNKNOWN = 0,
    LEFT_RIGHT_DRAG = 1,
    UP_DOWN_DRAG = 2,
}

/// <summary>
/// Starts at 1, so the default 0 is not a named member and an unset field matches no platform.
/// </summary>
public enum DeviceSystem
{
    Iphone = 1,
    Android = 2,
    Windows = 3,
    Others = 4,
}

public enum DieEffectType
{
    ZhuangPing = 0,
    unknown = -1,
}

/// <summary>
/// CHN is 0, so an unset field reads as CHN.
/// </summary>
public enum ELanguageType
{
    CHN = 0,
    EN = 1,
    TH = 2,
    RU = 3,
    AR = 4,
    JAP = 5,
}

public enum EMAIL_OPERATE_TYPE
{
    UNKONW = -1,
    DELETE = 0,
    BE_READED = 1,
}

public enum EMESSAGEDIALOG
{
    DIALOG_BOX = 0,
    SELECT_BOX = 1,
}

public enum EOFFLINE_CHALLENGE_TYPE
{
    UNKNOWN = -1,
    NORMAL = 0,
    REVENGE = 1,
    FRIENDLY = 2,
}

public enum EQUIP_LIMIT
{
    LIMIT_NOLIMIT = 0,
    LIMIT_MELEE = 1,
    LIMIT_MAGIC = 2,
    LIMIT_REMOTE = 3,
    LIMIT_CLOTH = 4,
    LIMIT_LEATHER = 5,
    LIMIT_PLATE = 6,
}

/// <summary>
/// POS_INVALID is -1 and the slots start at 1, so the default 0 is neither a slot nor POS_INVALID.
/// </summary>
public enum EQUIP_POSITION
{
    POS_INVALID = -1,
    POS_WEAPON = 1,
    POS_ARMOR = 2,
    POS_ACCESSORIES = 3,
}

public enum EQUIP_PROPERTY
{
    /// <summary>
    /// This is the enum's default, so an unset property field already counts as no property under
    /// every alias below.
    /// </summary>
    UNKOWN = 0,
    PROPERTY_ATTACK = 1,
    PROPERTY_DEFENSE = 2,
    PROPERTY_HP = 3,
    PROPERTY_HIT = 4,
    PROPERTY_DODGE = 5,
    PROPERTY_CRIT = 6,
    // Names the screens use for "no property".
    NONE = UNKOWN,
    none = UNKOWN,
    EP_NULL = UNKOWN,
    enumEquipPropertyNone = UNKOWN,
}

/// <summary>
/// Listed out of numeric order, and 0 names no member, so the default value is neither kind.
/// </summary>
public enum EQUIP_PROPERTY_TYPE
{
    baifengbi = 2,
    gudingzhi = 1,
}

public enum EquipItemError
{
    EE_Unknown = 0,
    EE_Quality = 1,
    EE_AttackType = 2,
    EE_DefenceType = 3,
}

/// <summary>
/// A callback that compares an item of any type with a float value and returns the result as an
/// int.
/// </summary>
public delegate int FloatCompare<T>(T item, float fValue);

public enum GameEndType
{
    UNKNOWN = 0,
    NORMAL = 1,
    SURREND = 2,
    CONNECTION_BREAK = 3,
}

/// <summary>
/// Numbered from 1, with eGM_Unknown as the last value, 6; the default 0 matches neither a mode nor
/// eGM_Unknown.
/// </summary>
public enum GameMode
{
    eGM_SinglePlayer = 1,
    eGM_RoomMode = 2,
    eGM_MatchMode = 3,
    eGM_Tutorial = 4,
    eGM_TutorialMatchMode = 5,
    eGM_Unknown = 6,
}

/// <summary>
/// eGPM_Unknown is 9, one past the last mode, and the default 0 names no member.
/// </summary>
public enum GamePlayMode
{
    eGPM_Normal = 1,
    eGPM_MaoXianDao = 2,
    eGPM_OfflineChallenge = 3,
    eGPM_Qualifying = 4,
    eGPM_FuBen = 5,
    eGPM_PvP = 6,
    eGPM_WorldBoss = 7,
    eGPM_Snipe = 8,
    eGPM_Unknown = 9,
}

/// <summary>
/// eGS_Invalid is 0, so an unset GameState reads as invalid rather than as any phase.
/// </summary>
public enum GameState
{
    eGS_Invalid = 0,
    eGS_PrepareStar = 1,
    eGS_Start = 2,
    eGS_Playing = 3,
    eGS_Pause = 4,
    eGS_End = 5,
}

public enum Gender
{
    UNKNOW = 0,
    MALE = 1,
    FEMALE = 2,
}

/// <summary>
/// Uses the same numbers as Gender (0, 1, 2), so a value converts between the two enums by a cast.
/// </summary>
public enum Gender_Type
{
    Gender_Not_Valid = 0,
    Gender_Male = 1,
    Gender_Female = 2,
}

public enum GongjiType
{
    putonggongji = 1,
    beidongjineng = 2,
    zhudongjineng = 3,
    unknown = 0,
}

/// <summary>
/// A loader event callback. Because of params, a caller may pass any number of extra arguments;
/// they arrive as an object array that may be empty, and the handler must cast each element itself.
/// </summary>
public delegate void HLoaderDelegate(eHloaderEvent eventType, params object[] param);

/// <summary>
/// Placement data: a cross-line position that can be read as one Point and written either whole or
/// per axis, a half width, and a direction stored as an int, with GetForward giving the direction
/// as a Vector3.
/// </summary>
public interface IPlacementInfo
{
    void SetCrossLineX(int X);
    void SetCrossLineZ(int Z);
    Point GetCrossLine();
    void SetCrossLine(Point pos);
    int GetHalfWidth();
    void SetHalfWidth(int iHalfWidth);
    Vector3 GetForward();
    void SetDir(int iDir);
    int GetDir();
}

/// <summary>
/// Init prepares the effect; TwistImage then renders from the source texture into the destination
/// texture.
/// </summary>
public interface IPostProcessEffect
{
    void Init();
    void TwistImage(RenderTexture source, RenderTexture dest);
}

/// <summary>
/// Implementers register and unregister themselves for unlock events, each returning a bool result.
/// OnUnlockMoudleEvent receives the event kind, the system, the module and a lock flag.
/// </summary>
public interface IUnlockMoudleUnit
{
    bool RegisterUnlockEvenListener();
    bool UnregisterUnlockEvenListener();
    void OnUnlockMoudleEvent(UnlockMoudleEventType eventType, eGameSystemType systemType, eGameMoudleType moudleType, bool islcok);
}

public enum InstanceType
{
    ELITE = 1,
    BOUNTY = 2,
    HERO = 3,
}

public enum ItemInfoType2
{
    IIT2_unknown = 0,
    IIT2_Rune_Wind = 1,
    IIT2_Rune_Erath = 2,
    IIT2_Rune_Water = 3,
    IIT2_Rune_Fire = 4,
    IIT2_Weapon = 5,
    IIT2_Defence = 6,
    IIT2_Offhand = 7,
    IIT2_Totem = 8,
    IIT2_ITEM = 9,
    /// <summary>
    /// Alias of IIT2_unknown (0).
    /// </summary>
    UNKNOWN = IIT2_unknown,
}

public enum ItemQuality
{
    Quality_unknown = 0,
    Quality_white = 1,
    Quality_green = 2,
    Quality_blue = 3,
    Quality_purple = 4,
    Quality_orange = 5,
    Quality_red = 6,
    Quality_golden = 7,
    /// <summary>
    /// One past Quality_golden, so a loop from Quality_white while q &lt; Quality_End visits 1
    /// through 7, the seven real qualities.
    /// </summary>
    Quality_End = 8,
}

public enum ItemSubType
{
    TYPE_0 = 0,
    TYPE_1 = 1,
    TYPE_2 = 2,
    TYPE_3 = 3,
}

public enum JinengType
{
    soldierJineng = 0,
    specialJineng = 1,
    unknown = -1,
}

public enum JnAttackModelType
{
    yuanXing = 0,
    fangXing = 1,
    shanXing = 2,
    xianXing = 3,
    ZhiDingTarget = 4,
    unknown = -1,
}

/// <summary>
/// Effect kinds are numbered from 0 to 58 with no gaps, 59 in all, with -1 for unknown. Because
/// shangHai is 0, an unset field reads as that effect.
/// </summary>
public enum JnBuffEffectType
{
    shangHai = 0,
    zhiLiao = 1,
    jiDao = 2,
    jiTui = 3,
    hunMi = 4,
    tingZhi = 5,
    jiaSpeed = 6,
    jianSpeed = 7,
    jiaAttackSpeed = 8,
    jianAttackSpeed = 9,
    jiaNearGongJi = 10,
    jianNearGong = 11,
    jiaFangYu = 12,
    jianFangYu = 13,
    mianYiXingDongKongZhi = 14,
    zangHun = 15,
    jianYuanChengHurt = 16,
    jiaYuanChengHurt = 17,
    jiaShanbi = 18,
    jianShanbi = 19,
    jiaBaoji = 20,
    jianBaoji = 21,
    jianChengShouShang = 22,
    beiChao = 23,
    jiaSi = 24,
    dingShen = 25,
    maBi = 26,
    jiaChengShouShang = 27,
    jiaMochengshoushang = 28,
    jianMochengshoushang = 29,
    bingdong = 30,
    jianmingzhong = 31,
    jiamingzhong = 32,
    bianda = 33,
    wushiwufang = 34,
    wushimofang = 35,
    caoHun = 36,
    xishoushanghai = 37,
    mianyi = 38,
    jianmianJinZhanHurt = 39,
    jiaJinZhanHurt = 40,
    puGongXiXue = 41,
    jiaMogong = 42,
    jianMogong = 43,
    xuanYun = 44,
    huangLuan = 45,
    guiHun = 46,
    jiaGongJi = 47,
    jianGongJi = 48,
    shuFu = 49,
    qianXing = 50,
    overAddAttack = 51,
    unbeatable = 52,
    jianmianMofaHurt = 53,
    jiaMofaHurt = 54,
    jianRenyiHurt = 55,
    jiaRenyiHurt = 56,
    mianyiDuoCang = 57,
    meiHuo = 58,
    unknown = -1,
}

public enum JnBuffSpecialType
{
    normal = 1,
    guangHuan = 2,
    unknown = -1,
}

public enum JnBuffType
{
    unknow = 0,
    JBT_1 = 1,
    JBT_2 = 2,
    JBT_3 = 3,
    JBT_4 = 4,
    JBT_5 = 5,
    JBT_6 = 6,
    JBT_7 = 7,
    JBT_8 = 8,
    JBT_9 = 9,
    JBT_10 = 10,
    JBT_11 = 11,
    JBT_12 = 12,
    JBT_13 = 13,
    JBT_14 = 14,
    JBT_15 = 15,
    JBT_16 = 16,
    JBT_17 = 17,
    JBT_18 = 18,
    JBT_19 = 19,
    JBT_20 = 20,
    JBT_21 = 21,
}

/// <summary>
/// Kinds from 0 to 33 are contiguous, 34 in all, with -1 for unknown; as with the buff effects,
/// shangHai at 0 is what an unset field holds.
/// </summary>
public enum JnEffectType
{
    shangHai = 0,
    gudingShangHai = 1,
    jituiShanghai = 2,
    duShanghai = 3,
    lianJi = 4,
    lianXuShangHai = 5,
    juLiShangHai = 6,
    zhanShou = 7,
    moFaFeiDan = 8,
    buff = 9,
    trap = 10,
    jiFei = 11,
    zhiLiao = 12,
    ziShenShangHai = 13,
    zishenZhiLiao = 14,
    jiaMP = 15,
    qumiwu = 16,
    jiaMPZhijie = 17,
    dantihuicheng = 18,
    chuangjianchubingdian = 19,
    dianjinshu = 20,
    killself = 21,
    shanxian = 22,
    wulizhiliao = 23,
    mofazhiliao = 24,
    tizhizhiliao = 25,
    wulizishenzhiliao = 26,
    mofazhishenzhiliao = 27,
    tizhizishenzhiliao = 28,
    beishuwulishanghai = 29,
    beishumofashanghai = 30,
    fenshen = 31,
    GraveyardStarshangHai = 32,
    zhaohuan = 33,
    unknown = -1,
}

public enum JnGaoduType
{
    gaoWei = 0,
    diWei = 1,
    unknown = -1,
}

public enum JnMingzhongType
{
    wuliMingzhong = 0,
    wuliBizhong = 1,
    wuliBizhongOrBaoji = 2,
    mofaMingzhong = 3,
    mofaBizhong = 4,
    mofaBizhongOrBaoji = 5,
    unknown = -1,
}

public enum JnProcessType
{
    xunFa = 0,
    yanChan = 1,
    yinDao = 2,
    unknown = -1,
}

public enum JnRangeType
{
    danTi = 1,
    quYu = 2,
    quanTi = 3,
    /// <summary>
    /// Listed last but equal to 0, the default, so an unset range reads as unknown rather than as
    /// danTi (1).
    /// </summary>
    unknown = 0,
}

public enum JnShowEventType
{
    Close = 0,
    OnAttack = 1,
    CameraShake = 2,
    OnSpecialEffect = 3,
    Invisible = 4,
    ResultOK = 5,
}

public enum JnShowLayerType
{
    eJSLT_Event = 0,
    eJSLT_Effect = 1,
    eJSLT_Animation = 2,
    eJSLT_Sound = 3,
    eJSLT_Unknown = -1,
}

public enum JnXiaohaoType
{
    killSelf = 0,
    xiaoHP = 1,
    unknown = -1,
}

public enum JnshowAnimationType
{
    Idle = 0,
    Wlak = 1,
    Run = 2,
    Attack = 3,
    Death = 4,
    Skill = 5,
    Skill1 = 6,
    Skill2 = 7,
    OnAttack = 8,
    Faint = 9,
    Idle_Weak = 10,
}

public enum JuQingMode
{
    no_JuQing = 1,
    yes_JuQing = 2,
}

public enum LevelObjectType
{
    eLOT_HQ = 0,
    eLOT_ResTower = 1,
    eLOT_RoadPoint = 2,
    eLOT_RoadSign = 3,
    eLOT_Object = 4,
    eLOT_MxdNPC = 5,
    eLOT_unknown = -1,
}

public struct LevelupUnlockContent
{
    public UNLOCK_TYPE type;
    public string icon;
    public string name;
}

public enum LoginStatus
{
    LS_NotBegin = 0,
    LS_GetVersion = 1,
    LS_updating = 2,
    LS_updated = 3,
    LS_GetThirdPartyAccountInfo = 4,
    LS_GetTWInfo = 5,
    LS_BeginGetAccoount = 6,
    LS_GetServerList = 7,
    LS_Login = 8,
}

/// <summary>
/// Codes range from 1 to 103. TWParamError and KoreaLoginTimeOut both equal 99, so a received 99
/// matches both names, only one of them may be a case label in a switch, and ToString on 99 may
/// return either name.
/// </summary>
public enum LoginTimeOutEnum
{
    VersionInfo = 1,
    ServerList = 2,
    TWInfo = 3,
    TWUid = 4,
    GameConfigDownload = 5,
    mainTreeDownload = 6,
    OnLoginFail = 7,
    ServerListEmpty = 8,
    ServerListTimeOut = 9,
    TWParamError = 99,
    TWGameCodeError = 92,
    TWVerifyFail = 93,
    TWTimeOut = 94,
    TWAccountNotFound = 95,
    TWAccountLocked = 96,
    TWAccountRegisterFail = 97,
    TWIpError = 98,
    KoreaLoginTimeOut = 99,
    KoreaRegistTimeOut = 100,
    KoreaRegistNameTimeOut = 101,
    KoreaFastRegistTimeOut = 102,
    KoreaBindAccountsTimeOut = 103,
}

public enum MxdJiLeiRewardType
{
    eMJLRT_Soldier = 0,
    eMJLRT_TotemCoin = 1,
    eMJLRT_EXP = 2,
    eMJLRT_Item = 3,
    eMJLRT_unKnown = -1,
}

public enum MxdLevelObjectType
{
    eMLOT_Npc = 0,
    eMLOT_Object = 1,
    eMLOT_unknown = -1,
}

public enum MxdTiaoZhanRewardType
{
    eMTZRT_Buff = 0,
    eMTZRT_BaiFenBi_AddHP = 1,
    eMTZRT_GuDingZhi_AddHP = 2,
    eMTZRT_AddLingJian = 3,
    eMTZRT_unKnown = -1,
}

/// <summary>
/// Pairs an equipment slot number with an equipment id. pos is a plain int, not EQUIP_POSITION, so
/// comparing it with a slot needs a cast.
/// </summary>
public struct NetEventPlayerEquip
{
    public int pos;
    public int equipID;
}

public delegate void OnAssetBundleDownloadDelegate(LoadingItem item);

public delegate void OnAssetBundleLoadDelegate(LoadingItem item, UnityEngine.Object obj);

/// <summary>
/// An async load callback that receives the loaded object together with the package and item names
/// it came from.
/// </summary>
public delegate void OnLoadAsyncCompleateDelegate(UnityEngine.Object res, string packageName, string itemName);

public delegate void OnMessageEndHandler();

public enum PACKAGE_TYPE
{
    ALL = 0,
    ITEM = 1,
    EQUIPMENT = 2,
    CHEST = 3,
}

/// <summary>
/// PARTY_BLUE is 0, so an unset party field reads as blue; PARTY_NOT_SURE (2) must be set
/// explicitly.
/// </summary>
public enum PARTY_TYPE
{
    PARTY_BLUE = 0,
    PARTY_RED = 1,
    PARTY_NOT_SURE = 2,
}

public enum ParamDataType
{
    guDingZhi = 1,
    BaiFenBi = 2,
    unknown = 0,
}

public enum PlayerBuffType
{
    PBT_WeiShengji = 0,
    PBT_JuanZhou = 1,
    PBT_NotValid = -1,
}

public enum PlayerJnCastType
{
    zhijie = 1,
    jianjie = 2,
    camera = 3,
    unknown = 0,
}

public enum PostProcessType
{
    ppt_Twist = 0,
    ppt_PastePic = 1,
    ppt_WarFog = 2,
    ppt_RadialBlur = 3,
    ppt_Unknown = -1,
}

public enum Qualifying_Tag_Enum
{
    QUALIFYING_LIST = 0,
    QUALIFYING_TOP_TEN = 1,
    /// <summary>
    /// Alias of QUALIFYING_TOP_TEN (1); both names compare equal.
    /// </summary>
    QO_TOP100 = QUALIFYING_TOP_TEN,
}

public enum QuestStateEnum
{
    QS_Accepted = 0,
    QS_CanFinish = 1,
    QS_Finished = 2,
}

public enum ROLE_TYPE
{
    UNKNOWN = 0,
    MAIN_NPC = 1,
    FOLLOW_NPC = 2,
    PLAYER = 3,
}

/// <summary>
/// Race_NotValid is 0, so an unset race field reads as invalid.
/// </summary>
public enum Race_Type
{
    Race_NotValid = 0,
    Race_Human = 1,
    Race_Mori = 2,
}

/// <summary>
/// An internal struct, visible only inside this assembly. The reward kind is a PRODUCT_TYPE, while
/// item_type stays a plain int.
/// </summary>
internal struct RandomRewardInfo
{
    public int random_reward_count;
    public int random_reward_id;
    public PRODUCT_TYPE random_reward_type;
    public int item_type;
}

/// <summary>
/// Covers adding and removing download listeners per key, synchronous loading of a package's main
/// asset or of a named item, and an error hook.
/// </summary>
public interface ResDownloadMgrImp
{
    void UiAddDownLoadListener(string key, OnAssetBundleDownloadDelegate listener);
    void UiRemoveDownLoadListener(string key, OnAssetBundleDownloadDelegate listener);
    UnityEngine.Object LoadMainAsset(string packageKey);
    UnityEngine.Object Load(string packageKey, string itemName);
    void OnLoadError();
}

/// <summary>
/// The values are neither contiguous nor ordered: 5000 to 5004 mix with 50101, 50301 and 50401. A
/// range check therefore cannot test membership; Enum.IsDefined or a switch can.
/// </summary>
public enum SCIENCE_TYPE
{
    SCIENCE_PHYSICAL_ATTACK = 5000,
    SCIENCE_PHYSICAL_DEFENSE = 50101,
    SCIENCE_MAGIC_ATTACK = 5001,
    SCIENCE_MAGIC_DEFENSE = 50301,
    SCIENCE_BOOM = 50401,
    SCIENCE_SOLDIER_HEALTH = 5002,
    SCIENCE_PLAYER_HEALTH = 5003,
    SCIENCE_MAGIC_COOL_DOWN = 5004,
}

public enum SNIPE_TYPE
{
    UNKNOWN = -1,
    NORMAL = 0,
    REVENGE = 1,
}

public enum STONE_TYPE
{
    STONE_HEALTH = 0,
    STONE_BOOM = 1,
    STONE_PHYSICAL_ATTACK = 2,
    STONE_PHYSICAL_DEFENSE = 3,
    STONE_MAGIC_ATTACK = 4,
    STONE_MAGIC_DEFENSE = 5,
}

public enum STORY_CONDITION
{
    UNKNOWN = 0,
    PVE_LEVEL = 1,
    TASK = 2,
    STORY = 3,
}

public enum SUB_STORY_TYPE
{
    UNKNOWN = 0,
    MOVE = 1,
    CHAT = 2,
    NPC_ANIMATION = 3,
    DISAPPEAR = 4,
    PVE = 5,
    UNLOCK = 6,
    REWARD = 7,
    NEW_TASK = 8,
    FIGHT_TUTORIAL = 9,
    OFFLINE_PVP = 10,
    SPECIAL_ACTION = 11,
    CHANGE_HEAD_PIC = 12,
    PLAYER_ANIMATION = 13,
    // An empty step ends a story's step list.
    DEF = UNKNOWN,
}

public enum SUMMON_COST_TYPE
{
    UNKNOWN = 0,
    DIAMOND = 1,
    RAFFLE_TICKET = 2,
    COUPON = 3,
}

public enum SUMMON_TAG_TYPE
{
    SUMMON_SOLDIER_PAGE = 0,
    SPIRIT_SHOP_PAGE = 1,
}

/// <summary>
/// Holds one server entry. status and tag are plain ints, so matching them against ServerState or
/// ServerTag needs a cast.
/// </summary>
public struct ServerListInfo
{
    public int server_id;
    public string server_name;
    public string server_domain;
    public int server_port;
    public int tag;
    public int status;
    public string server_desc;
}

public enum ServerState
{
    UNKNOWN = 0,
    HOT = 1,
    FLUENT = 2,
    MAINTENANCE = 3,
}

public enum ServerTag
{
    RECOMMEND = 1,
    NEWSERVER = 2,
    /// <summary>
    /// Alias of NEWSERVER (2).
    /// </summary>
    NEW = NEWSERVER,
}

public enum ShifaguochengType
{
    yindao = 1,
    shunfa = 2,
    unknown = 0,
}

public enum ShifangdianType
{
    xiaoBing = 1,
    zhidingDian = 2,
    ziJi = 3,
    targetGezi = 4,
    unknown = 0,
}

public enum ShouJiEffectType
{
    JiFei = 0,
    unknown = -1,
}

public enum ShowAttackType
{
    Defense = 0,
    Attack = 1,
    RangedAttack = 2,
    MagicAttack = 3,
    unknow = -1,
}

/// <summary>
/// Codes run from 101 to 107, with -1 for unknown; the default 0 is none of them.
/// </summary>
public enum ShuXingTypeCanShu
{
    SXTCS_ChangCi = 101,
    SXTCS_Tian = 102,
    SXTCS_Shengli = 103,
    SXTCS_ShuZhi = 104,
    SXTCS_BaiFenBi = 105,
    SXTCS_TuTengBi = 106,
    SXTCS_LiJin = 107,
    SXTCS_unknown = -1,
}

public enum ShuxingType
{
    SXT_ShuangBeiJingYan = 1,
    SXT_EWaiTuTengBi = 2,
    SXT_JiFenHuanYuan = 3,
    SXT_ShengFuTiaoQingLing = 4,
    SXT_DakaiBaoXiang = 5,
    SXT_ZengJiaJingYan = 6,
    SXT_ShiFangJiNeng = 7,
    SXT_ZengJiaXiuLianDianShu = 8,
    SXT_JianShaoXiuLianShiJian = 9,
    SXT_TuTengHeCheng = 10,
    SXT_ZengJiaJinQian = 11,
    SXT_unknown = -1,
}

public enum SignType
{
    eDaily = 0,
    eSign = 1,
    eExchange = 2,
}

public enum SlotUnlockType
{
    eJuqing = 1,
    eJueWei = 2,
    eLevel = 3,
    eChengjiu = 4,
}

public enum SoldierCardType
{
    SCT_Normal = 0,
    SCT_Exp = 1,
    SCT_Evolution = 2,
    SCT_Unknown = 3,
    /// <summary>
    /// Alias of SCT_Exp (1); SCT_FoodExp and SCT_Exp compare equal.
    /// </summary>
    SCT_FoodExp = SCT_Exp,
}

/// <summary>
/// START and END alias ThinArmor (1) and ThickArmor (3). Iterating from START to END inclusive
/// yields 1, 2 and 3, the three armors, and skips unknown (0).
/// </summary>
public enum SoldierDefenseType
{
    START = 1,
    unknown = 0,
    ThinArmor = 1,
    MidArmor = 2,
    ThickArmor = 3,
    END = 3,
}

public enum SoldierGotType
{
    unknow = 0,
    eSGT_Origin = 1,
    eSGT_Juqing = 2,
    eSGT_Unlock = 3,
    eSGT_Cannot = 4,
}

public enum SoldierSkillType
{
    unknow = 0,
}

/// <summary>
/// SST_None (4) is a named value in range, while SST_NotValid (-1) lies outside it; an unset field
/// reads as SST_Born (0).
/// </summary>
public enum SoldierSoundType
{
    SST_Born = 0,
    SST_Death = 1,
    SST_Move = 2,
    SST_OnAttack = 3,
    SST_None = 4,
    SST_NotValid = -1,
}

/// <summary>
/// Internal, so visible only within this assembly; Unknown is 5, after the last real tag.
/// </summary>
internal enum TAG_TYPE
{
    DETAIL = 0,
    UPGRADE = 1,
    SKILL = 2,
    EVOLUTION = 3,
    EQUIPMENT = 4,
    Unknown = 5,
}

/// <summary>
/// TASK_UNKNOWN is 0, the default; the action kinds run from 1 to 10.
/// </summary>
public enum TASK_ACTION_TYPE
{
    TASK_UNKNOWN = 0,
    TASK_PLAYER_LEVEL = 1,
    TASK_SINGLE_SCIENCE_LEVEL = 2,
    TASK_ALL_SCIENCE_LEVEL = 3,
    TASK_STONE_LEVEL = 4,
    TASK_SOLDIER_LEVEL = 5,
    TASK_SOLDIER_SKILL_LEVEL = 6,
    TASK_PVP = 7,
    TASK_PVP_WIN = 8,
    TASK_PVE_WIN = 9,
    TASK_FIGHT_CAPACITY = 10,
}

public enum TASK_REWARD_TYPE
{
    TASK_REWARD_UNKNOWN = 0,
    TASK_REWARD_GOLD = 1,
    TASK_REWARD_DIAMOND = 2,
    TASK_REWARD_PRESTIGE = 3,
    TASK_REWARD_EXP = 4,
    TASK_REWARD_ITEM = 5,
}
