/// <summary>
/// Defines numbered constants shared across the game: uint IDs for in-game network events, account
/// kinds and game system kinds. The event IDs run from 40001 to 40032 in listing order, with a
/// time-sync pair at 48000 and 48001 and a separate marker at 49999. The system kinds number their
/// first five members implicitly and the rest explicitly from 5 up.
/// </summary>
internal enum NetEventIDs : uint
{
    ID_TIMESYNC = 40001,
    ID_PLAYERINFO = 40002,
    ID_PLAYERREWARD = 40003,      // 发给客户端，表示玩家胜利获得的奖励

    ID_LOADCOMPLETE = 40004, //完成资源加载
    ID_PAUSE = 40005,   //暂停游戏
    ID_STARTPLAYING = 40006, //开始游戏
    ID_ENDPLAYING = 40007, //结束游戏
    ID_GAME_PRODUCE_SOL = 40008,   //游戏中产出士兵
    ID_GAME_ROADSIGN   = 40009,  //交换关卡中的路标点
    ID_GAME_SKILLPLAY = 40010,  //游戏中播放非技能的效果
	ID_PLAYERCONF = 40011,

    ID_COMPAREDATA = 40012,      // 发给客户端，对比服务器和客户端数据

    ID_LOADSTEP = 40013, //加载阶段

    ID_RESETALLSOLDIER = 40014,// 恢复所有士兵

	ID_ASYNCMESSAGE = 40015, // 聊天

    ID_HQDIE = 40016, //PvP场景中的HQ死亡通知
    ID_HQDIEACTION = 40017, //HQ死亡的表演

    ID_INGAME_GROWUP = 40018, //游戏中直接升级

    ID_EXCHANGE_RESOURCE = 40019, // 通知玩家，兑换资源成功

    ID_SURREND_REQUEST = 40020, //收到玩家的投降请求
    ID_SURREND_ACTION = 40021, //PvP场景中发来投降的表演
    ID_SURRENDVOTEASK   =   40022,
    ID_SURRENDVOTEANSW  =   40023,
    ID_PLAYERSCORE  =  40024,
    
    ID_NOTUSED_EMPTY = 40025,
    
    ID_ENDPLAYINGOUTOFTIME = 40026, // 超时平局通知
	ID_GAMEPING = 40027, //游戏延时通知

	ID_RESETASYNCMESSAGE = 40028, //清空聊天数据通知

	ID_REQ_GAME_END		= 40029,	//客户端主动请求结束游戏

	ID_BACK_MAINUI       = 40030,         // 退出游戏
	ID_SOLIDER_KILL = 40031, // 击杀士兵
	ID_TRAP_CREATE = 40032, // 陷阱创建



    // 客户端开始表演的时间片
    ID_TIME_PIECE = 49999,



    ID_SEC_TIMESYNC = 48000,
    /// <summary>
    /// Derived from its neighbour: 48000 + 1 gives 48001, so moving ID_SEC_TIMESYNC moves this ID
    /// with it.
    /// </summary>
    ID_TIMESYNC_ACK = ID_SEC_TIMESYNC+1,

};


/// <summary>
/// The values jump from 5 to 11, so 6 to 10 name no member; a cast from those ints still succeeds
/// but matches no name.
/// </summary>
public enum AccountType
{
    ANONYMOUS = 0,
    REGISTERED = 1,
    SINA_WEIBO = 2,
    QQ = 3,
    QQ_WEIBO = 4,
    ND91 = 5,
    PPASSIST = 11,
    KUAIYONG = 12,
    TONGBU = 13,
    PINGGUOYUAN = 14,
	TW = 15,
    SEASIA = 16,
    SK = 17,
	NAVER = 18,
	BAND = 19,
	PRIRONOR = 20
}


public enum eGameSystemType
{
    eGST_PVE = 0,
    eGST_World_Boss,
    eGST_PVP,
    eGST_Story_Main,

    

    /// <summary>
    /// Takes 4 by implicit numbering after 0 to 3. Adding a member above it would shift it to 5,
    /// the same value as eGST_Barrack, and the two would then compare equal.
    /// </summary>
    eGST_Unknown,
    // Systems of the unlock-module table (UnlockMoudleInfo.m_GameSystem).
    eGST_Barrack = 5,
    eGST_Compound = 6,
    eGST_Equipment = 7,
    eGST_Instance = 8,
    eGST_Mall = 9,
    eGST_Summon = 10,
    eGST_Social = 11,
    eGST_Chat = 12,
    eGST_Quest = 13,
    eGST_Trainer = 14,
    eGST_PaiWeiSai = 15,
    eGST_Arena = 16,
    eGST_Activity = 17,
    eGST_AutoFight = 18,
    eGST_FirstRecharge = 19,
    eGST_Hero = 20,
    eGST_LeadBoard = 21,
    eGST_LoginReward = 22,
    eGST_Option = 23,
    eGST_Package = 24,
    eGST_PowerSpring = 25,
    eGST_SoldierDetail = 26,
    eGST_None = -1,
    /// <summary>
    /// Alias of eGST_None (-1), so both names compare equal and only one of them may be a case
    /// label in a switch.
    /// </summary>
    eSYSTEM_NONE = eGST_None,
};
