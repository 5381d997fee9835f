/*
 * Names numeric message identifiers in one enumeration backed by uint, so code can send, receive
 * and compare message kinds by name rather than by raw number. The first run of members,
 * ID_INTERNAL_PING through ID_USER_PACKET_ENUM, has no explicit numbers, so each member takes its
 * value from its position, giving 0 to 109. In the later groups the numbers are set explicitly,
 * and any member without a number takes its predecessor plus one; for example, ID_LOG_LOGIN
 * follows ID_LOG_REGISTER = 8001 and so is 8002. Many request and reply pairs use N and N + 1,
 * such as 10013 and 10014. Numbers are not unique across the type: ID_ONLINE_REQUEST is set to 0,
 * the same as ID_INTERNAL_PING and default(DefaultMessageIDs), so the two cannot both be case
 * labels in one switch, and formatting 0 as text may give either name. The type holds no state and
 * has no methods, so no call order applies.
 */
using UnityEngine;
namespace PNet
{
    /// <summary>
    /// These types are defined for the library to allow you to communicate with predefined network messages. Please use them!
    /// </summary>
    public enum DefaultMessageIDs : uint
    {
        /// *********DO NOT CHANGE THE ORDER OF THESE ENUMERATIONS!!!**********
        /// SERIOUSLY. THEY ARE THE BACKBONE OF THE LIBRARY. PLEASE DON'T TOUCH!!!
        /// I SAID STOP TOUCHING THEM!
        /// THEY ARE THIS WAY FOR A FUCKING REASON. GOD DAMN IT.
        ID_INTERNAL_PING,
        /// <summary>
        /// Value 1: ID_INTERNAL_PING above has no initializer and so is 0, and each member down to
        /// ID_USER_PACKET_ENUM is its predecessor plus one. This member's number is separate from
        /// ID_PING_REQUEST (20017) and ID_GS_PING_REQUEST (16099), which are declared further down.
        /// </summary>
        ID_PING,
        /// <summary>
        /// Value 2. Swapping this line with ID_PING would trade the numbers 1 and 2 between the two
        /// names without any compile error, so a peer built from the earlier order would read each
        /// of those messages as the other.
        /// </summary>
        ID_PING_OPEN_CONNECTIONS,
        /// <summary>
        /// Value 3. Only position sets these numbers, not the names: ID_PONG, despite the related
        /// name, is 26 because twenty-two members sit between the two.
        /// </summary>
        ID_CONNECTED_PONG,
        /// <summary>
        /// Value 4. Inserting one new member anywhere above this line would raise it to 5 and raise
        /// every member below by one as well, ending with ID_USER_PACKET_ENUM at 110 instead of
        /// 109.
        /// </summary>
        ID_CONNECTION_REQUEST,
        ID_SECURED_CONNECTION_RESPONSE,
        ID_SECURED_CONNECTION_CONFIRMATION,
        /// <summary>
        /// Value 7. Deleting any member above this line would lower it to 6 and lower every later
        /// member of the run by one. To retire a message while keeping the other numbers, its line
        /// has to stay where it is.
        /// </summary>
        ID_RPC_MAPPING,
        ID_DETECT_LOST_CONNECTIONS,
        ID_OPEN_CONNECTION_REQUEST,
        /// <summary>
        /// Value 10. ID_OPEN_CONNECTION_REQUEST above is 9, so this request and reply differ by one
        /// only because their lines are adjacent, not because of any rule the enum enforces.
        /// </summary>
        ID_OPEN_CONNECTION_REPLY,
        /// <summary>
        /// Value 11. ID_RPC_REPLY below is 12, while the other members with the ID_RPC prefix are
        /// spread out: ID_RPC_MAPPING is 7 and ID_RPC_REMOTE_ERROR is 87.
        /// </summary>
        ID_RPC,
        ID_RPC_REPLY,
        ID_OUT_OF_BAND_INTERNAL,
        /// <summary>
        /// Value 14. A cast such as (DefaultMessageIDs)14 on a received number yields this member.
        /// The cast never fails, so a number with no name passes through as an unnamed value unless
        /// Enum.IsDefined is checked.
        /// </summary>
        ID_CONNECTION_REQUEST_ACCEPTED,
        ID_CONNECTION_ATTEMPT_FAILED,
        ID_ALREADY_CONNECTED,
        /// <summary>
        /// Value 17. ID_REMOTE_NEW_INCOMING_CONNECTION is 30; the two names differ only by a
        /// prefix, but their numbers are thirteen apart.
        /// </summary>
        ID_NEW_INCOMING_CONNECTION,
        ID_NO_FREE_INCOMING_CONNECTIONS,
        /// <summary>
        /// Value 19. ID_CONNECTION_LOST on the next line is 20, and
        /// ID_REMOTE_DISCONNECTION_NOTIFICATION is 28.
        /// </summary>
        ID_DISCONNECTION_NOTIFICATION,
        ID_CONNECTION_LOST,
        ID_RSA_PUBLIC_KEY_MISMATCH,
        ID_CONNECTION_BANNED,
        ID_INVALID_PASSWORD,
        ID_MODIFIED_PACKET,
        /// <summary>
        /// Value 25, so (uint)DefaultMessageIDs.ID_TIMESTAMP gives 25. Any stored or transmitted
        /// copy of that number keeps its meaning only while the 25 members declared above it keep
        /// their count and order.
        /// </summary>
        ID_TIMESTAMP,
        /// <summary>
        /// Value 26, one past ID_TIMESTAMP. It is not next to ID_PING (1) or ID_CONNECTED_PONG (3),
        /// because numbers here follow line order alone.
        /// </summary>
        ID_PONG,
        ID_ADVERTISE_SYSTEM,
        /// <summary>
        /// Value 28, the first of three ID_REMOTE_* members numbered 28, 29 and 30.
        /// </summary>
        ID_REMOTE_DISCONNECTION_NOTIFICATION,
        ID_REMOTE_CONNECTION_LOST,
        ID_REMOTE_NEW_INCOMING_CONNECTION,
        ID_DOWNLOAD_PROGRESS,
        /// <summary>
        /// Value 32. This member and the file-transfer member on the next line are 32 and 33.
        /// </summary>
        ID_FILE_LIST_TRANSFER_HEADER,
        ID_FILE_LIST_TRANSFER_FILE,
        /// <summary>
        /// Value 34. ID_FILE_LIST_REFERENCE_PUSH shares this prefix but is 88, because it is
        /// declared much lower; moving it up beside this line would renumber it and every member in
        /// between.
        /// </summary>
        ID_FILE_LIST_REFERENCE_PUSH_ACK,
        ID_DDT_DOWNLOAD_REQUEST,
        /// <summary>
        /// Value 36, the last member before the ID_REPLICA_MANAGER_* group.
        /// </summary>
        ID_TRANSPORT_STRING,
        /// <summary>
        /// Value 37, the first of six ID_REPLICA_MANAGER_* members numbered 37 to 42. The three
        /// ID_REPLICA_MANAGER_3_* members near the end of the run are 103 to 105 instead.
        /// </summary>
        ID_REPLICA_MANAGER_CONSTRUCTION,
        ID_REPLICA_MANAGER_DESTRUCTION,
        ID_REPLICA_MANAGER_SCOPE_CHANGE,
        ID_REPLICA_MANAGER_SERIALIZE,
        ID_REPLICA_MANAGER_DOWNLOAD_STARTED,
        ID_REPLICA_MANAGER_DOWNLOAD_COMPLETE,
        /// <summary>
        /// Value 43, the first of six ID_CONNECTION_GRAPH_* members numbered 43 to 48.
        /// </summary>
        ID_CONNECTION_GRAPH_REQUEST,
        ID_CONNECTION_GRAPH_REPLY,
        ID_CONNECTION_GRAPH_UPDATE,
        ID_CONNECTION_GRAPH_NEW_CONNECTION,
        ID_CONNECTION_GRAPH_CONNECTION_LOST,
        ID_CONNECTION_GRAPH_DISCONNECTION_NOTIFICATION,
        /// <summary>
        /// Value 49, the last member before the ID_RAKVOICE_* group.
        /// </summary>
        ID_ROUTE_AND_MULTICAST,
        /// <summary>
        /// Value 50, the first of four ID_RAKVOICE_* members numbered 50 to 53.
        /// </summary>
        ID_RAKVOICE_OPEN_CHANNEL_REQUEST,
        ID_RAKVOICE_OPEN_CHANNEL_REPLY,
        ID_RAKVOICE_CLOSE_CHANNEL,
        ID_RAKVOICE_DATA,
        /// <summary>
        /// Value 54, the first of nine ID_AUTOPATCHER_* members numbered 54 to 62.
        /// </summary>
        ID_AUTOPATCHER_GET_CHANGELIST_SINCE_DATE,
        ID_AUTOPATCHER_CREATION_LIST,
        ID_AUTOPATCHER_DELETION_LIST,
        ID_AUTOPATCHER_GET_PATCH,
        ID_AUTOPATCHER_PATCH_LIST,
        ID_AUTOPATCHER_REPOSITORY_FATAL_ERROR,
        /// <summary>
        /// Value 60. ID_AUTOPATCHER_FINISHED below is 61; the two are distinct numbers even though
        /// one name extends the other.
        /// </summary>
        ID_AUTOPATCHER_FINISHED_INTERNAL,
        ID_AUTOPATCHER_FINISHED,
        ID_AUTOPATCHER_RESTART_APPLICATION,
        /// <summary>
        /// Value 63, the first of ten ID_NAT_* members numbered 63 to 72. The
        /// ID_NAT_TYPE_DETECTION_* pair near the end of the run is 106 and 107.
        /// </summary>
        ID_NAT_PUNCHTHROUGH_REQUEST,
        ID_NAT_CONNECT_AT_TIME,
        ID_NAT_GET_MOST_RECENT_PORT,
        ID_NAT_CLIENT_READY,
        ID_NAT_TARGET_NOT_CONNECTED,
        ID_NAT_TARGET_UNRESPONSIVE,
        ID_NAT_CONNECTION_TO_TARGET_LOST,
        ID_NAT_ALREADY_IN_PROGRESS,
        /// <summary>
        /// Value 71, and ID_NAT_PUNCHTHROUGH_SUCCEEDED on the next line is 72.
        /// </summary>
        ID_NAT_PUNCHTHROUGH_FAILED,
        ID_NAT_PUNCHTHROUGH_SUCCEEDED,
        /// <summary>
        /// Value 73, the first of six ID_DATABASE_* members numbered 73 to 78.
        /// </summary>
        ID_DATABASE_QUERY_REQUEST,
        ID_DATABASE_UPDATE_ROW,
        ID_DATABASE_REMOVE_ROW,
        ID_DATABASE_QUERY_REPLY,
        ID_DATABASE_UNKNOWN_TABLE,
        ID_DATABASE_INCORRECT_PASSWORD,
        /// <summary>
        /// Value 79, the first of four ID_READY_EVENT_* members numbered 79 to 82.
        /// ID_READY_EVENT_FORCE_ALL_SET is 89, because it is declared lower, after
        /// ID_FILE_LIST_REFERENCE_PUSH.
        /// </summary>
        ID_READY_EVENT_SET,
        ID_READY_EVENT_UNSET,
        ID_READY_EVENT_ALL_SET,
        ID_READY_EVENT_QUERY,
        /// <summary>
        /// Value 83. ID_LOBBY2_SEND_MESSAGE, despite the similar name, is 93.
        /// </summary>
        ID_LOBBY_GENERAL,
        /// <summary>
        /// Value 84, the first of three ID_AUTO_RPC_* members numbered 84 to 86.
        /// </summary>
        ID_AUTO_RPC_CALL,
        ID_AUTO_RPC_REMOTE_INDEX,
        ID_AUTO_RPC_UNKNOWN_REMOTE_INDEX,
        /// <summary>
        /// Value 87, which shares the ID_RPC prefix with ID_RPC (11) but not its neighbourhood.
        /// </summary>
        ID_RPC_REMOTE_ERROR,
        /// <summary>
        /// Value 88, which is 54 more than ID_FILE_LIST_REFERENCE_PUSH_ACK (34) despite the shared
        /// prefix.
        /// </summary>
        ID_FILE_LIST_REFERENCE_PUSH,
        /// <summary>
        /// Value 89, seven past ID_READY_EVENT_QUERY (82).
        /// </summary>
        ID_READY_EVENT_FORCE_ALL_SET,
        /// <summary>
        /// Value 90, the first of three ID_ROOMS_* members numbered 90 to 92.
        /// </summary>
        ID_ROOMS_EXECUTE_FUNC,
        ID_ROOMS_LOGON_STATUS,
        ID_ROOMS_HANDLE_CHANGE,
        /// <summary>
        /// Value 93. ID_LOBBY2_SERVER_ERROR below is 94.
        /// </summary>
        ID_LOBBY2_SEND_MESSAGE,
        ID_LOBBY2_SERVER_ERROR,
        /// <summary>
        /// Value 95, the last member before the ID_FCM2_* group.
        /// </summary>
        ID_INCOMPATIBLE_PROTOCOL_VERSION,
        /// <summary>
        /// Value 96, the first of four ID_FCM2_* members numbered 96 to 99.
        /// </summary>
        ID_FCM2_NEW_HOST,
        ID_FCM2_REQUEST_FCMGUID,
        ID_FCM2_RESPOND_FCMGUID,
        ID_FCM2_INFORM_FCMGUID,
        /// <summary>
        /// Value 100, the member at position 100 when ID_INTERNAL_PING is counted as position 0.
        /// </summary>
        ID_UDP_PROXY_GENERAL,
        /// <summary>
        /// Value 101, and ID_SQLite3_UNKNOWN_DB on the next line is 102. ID_SQLLITE_LOGGER is a
        /// separate member at 108.
        /// </summary>
        ID_SQLite3_EXEC,
        ID_SQLite3_UNKNOWN_DB,
        /// <summary>
        /// Value 103, the first of three ID_REPLICA_MANAGER_3_* members numbered 103 to 105.
        /// </summary>
        ID_REPLICA_MANAGER_3_SERIALIZE_CONSTRUCTION_EXISTING,
        ID_REPLICA_MANAGER_3_LOCAL_CONSTRUCTION_REJECTED,
        ID_REPLICA_MANAGER_3_LOCAL_CONSTRUCTION_ACCEPTED,
        /// <summary>
        /// Value 106, and ID_NAT_TYPE_DETECTION_RESULT on the next line is 107.
        /// </summary>
        ID_NAT_TYPE_DETECTION_REQUEST,
        ID_NAT_TYPE_DETECTION_RESULT,
        /// <summary>
        /// Value 108, the next-to-last positional member.
        /// </summary>
        ID_SQLLITE_LOGGER,
        /// <summary>
        /// Value 109, the last positional member. ID_LOG_REGISTER after it is set to 8001, so a
        /// member added directly after this line would take 110 and shift nothing else, while one
        /// added above it would push this member to 110. Apart from ID_ONLINE_REQUEST at 0, every
        /// explicit number below is at least 8000, so 110 to 7999 have no names and Enum.IsDefined
        /// is false for them. In the log group, numbers do not follow line order:
        /// ID_LOG_GAMEDURATION is 8000 yet follows 8014, and 8022 has no name.
        /// </summary>
        ID_USER_PACKET_ENUM,



        /*****postlog*****/
        //log
        ID_LOG_REGISTER = 8001//用户注册
        , ID_LOG_LOGIN  //用户登录
        , ID_LOG_STARTMATCH //开始匹配对战
        , ID_LOG_CREATEROOM //创建房间
        , ID_LOG_CONFIGSOLDIER //配置单位
        , ID_LOG_STARTGAME //开始对战
        , ID_LOG_FINISHGAME //对战结束
        , ID_LOG_COMBINESOLDIER //合成单位
        , ID_LOG_GOLDS  //金币摇奖
        , ID_LOG_INGMAEINFO //战斗内信息
        , ID_LOG_SHOPBUY //商店购买
        , ID_LOG_MAKESOLDIER = 8013 //生成单位信息
        , ID_LOG_TUTORIALSTEP //新手流程
        , ID_LOG_GAMEDURATION = 8000 //对局时长
        , ID_LOG_SKILLREPLACE = 8012 //技能替换
        , ID_LOG_PVERESULT = 8015 //pve对局结果
        , ID_LOG_MATCHSUCCESS //匹配开局成功
        , ID_LOG_ITEMCONSUME //道具消耗
        , ID_LOG_LEVELUP //升级
        , ID_LOG_CLIENTDOWNLOAD //启动后下载
        , ID_LOG_CLIENTDOWNLOADEND = 8021 //启动后下载
        , ID_LOG_MATCHRESULT = 8020 //匹配对战结果
        , ID_LOG_BUYTILI = 8023 //购买体力
        , ID_LOG_CLEARCOOLDOWN //清除CD时间
        , ID_LOG_MAGICSTUDY //魔法研究
        , ID_LOG_LESSMAGICCD //减少魔法研究时间
        , ID_LOG_BUYEXTRAMAGICSTUDY //购买魔法研究
        , ID_LOG_USEMAGICPOINT //使用魔法点
        , ID_LOG_EXTRAENTER //关卡挑战次数
        , ID_LOG_HACKREPORT = 8999 //外挂上传

        /*********GameServer********/
        // 玩家数据
        , ID_USER_UNITYLOGIN = 10048
        // 在线时间奖励
        , ID_ONLINEREWARD_REQUEST = 10045, ID_ONLINEREWARD_RESPONE = 10046
        //获取玩家信息
        , ID_HEROINFO_REQUEST = 10013, ID_HEROINFO_RESPONE = 10014
        //创建角色
        , ID_HERO_CREATEREQUEST = 10019, ID_HERO_CREATERESPONE = 10020
        //检测角色名
        , ID_HERO_CHECKNAMEREQUEST = 10017, ID_HERO_CHECKNAMERESPONE = 10018
        //熔炉成功率
        , ID_XB_SUCCESSRATERESPONE = 10030
        // 熔炼物品,检查熔炼物品冷却时间
        , ID_XB_COOLDOWNTIMEREQUEST = 10031,ID_XB_COOLDOWNTIMERESPONE = 10032
        // 开始熔炼物品
        , ID_XB_COMBINEREQUEST = 10033,ID_XB_COMBINERESPONE = 10034
        // 技能重置请求
        , ID_SOLDIER_SKILL_RESET_REQUEST = 10035, ID_SOLDIER_SKILL_RESET_RESPONE = 10036
        // 熔炼减少冷却时间
        , ID_XB_REDUCECOOLDOWNREQUEST = 10037,ID_XB_REDUCECOOLDOWNRESPONE = 10038
        // 技能升级
        , ID_SOLDIER_SKILL_UPGRADE_REQUEST = 10301, ID_SOLDIER_SKILL_UPGRADE_RESPONE = 10302
        // 士兵升级 
        , ID_SOLDIER_UPGRADE_REQUEST = 10303, ID_SOLDIER_UPGRADE_RESPONE = 10304
        // 士兵列表 
        , ID_SOLDIER_LIST_REQUEST = 10305, ID_SOLDIER_LIST_RESPONE = 10306
        // 士兵进化 
        , ID_SOLDIER_EVOLUTION_REQUEST = 13167, ID_SOLDIER_EVOLUTION_RESPONE = 13168
        //跳过剧情
        , ID_SKIP_JUQING_REQUEST = 13187, ID_SKIP_JUQING_RESPONE = 13188
        // 士兵培养 
        , ID_SOLDER_MARK_REQUEST = 10094, ID_SOLDER_MARK_RESPONE = 10095
        // 挑战排行榜 
        , ID_CHALLENGERANK_REQUEST = 10086, ID_CHALLENGERANK_RESPONSE = 10087
        //奖杯
        , ID_OSSIFNO_RESPONE = 10098
        // 爬塔请求
        , ID_PVE_BARRIERINFO_REQUEST = 10049, ID_PVE_BARRIERINFO_RESPONE = 10050
        // 爬塔开始关卡
        , ID_PVE_STARTBARRIER_REQUEST = 10051, ID_PVE_STARTBARRIER_RESPONE = 10052
        // 一个人爬塔结束结果
        , ID_PVE_BARRIERRESULT_REQUEST = 10053, ID_PVE_BARRIERRESULT_RESPONE = 10054
        // 采购挑战次数
        , ID_PVE_BUYBARRIER_REQUEST = 10057, ID_PVE_BUYBARRIER_RESPONE = 10058
        // 关卡次数查询
        , ID_PVE_QUERYBARRIERCOUNT_REQUEST = 10076, ID_PVE_QUERYBARRIERCOUNT_RESPONE = 10077
        // 关卡最后配置查询
        , ID_PVE_QUERYLASTCONFIG_REQUEST = 10088, ID_PVE_QUERYLASTCONFIG_RESPONE = 10089
        
        //合成升星
        , ID_DJ_CHANGEITEMPOS_REQUEST = 10082, ID_DJ_CHANGEITEMPOS_RESPONE = 10083
        //玩家物品信息
        , ID_DJ_GETUSERITEM_REQUEST = 13051, ID_DJ_GETUSERITEM_RESPONE = 13052
        //更新复合物体CD时间
        , ID_DJ_UPDATE_COMPOUND_CD_REQUEST = 13053, ID_DJ_UPDATE_COMPOUND_CD_RESPONE = 13054
        //投递物品到道具合成配方
        , ID_DJ_SUBMIT_RECIPE_REQUEST = 13057, ID_DJ_SUBMIT_RECIPE_RESPONE = 13058
        //开始物品合成
        , ID_DJ_SATRT_COMPOUND_REQUEST = 13059, ID_DJ_SATRT_COMPOUND_RESPONE = 13060
        //开始物品合成
        , ID_DJ_SATRT_MULTY_COMPOUND_REQUEST = 13205, ID_DJ_SATRT_MULTY_COMPOUND_RESPONE = 13206
        //查询玩家复合物品配方
        , ID_DJ_GETUSER_RECIPE_REQUEST = 13065, ID_DJ_GETUSER_RECIPE_RESPONE = 13066
        //扩物品背包
        , ID_DJ_UPGRADEBAGS_REQUEST = 10063, ID_DJ_UPGRADEBAGS_RESPONE = 10064
        //整理背包
        , ID_DJ_SORTBAGS_REQUEST = 10065
        //查询玩家道具加成信息
        , ID_DJ_GETUSERBONUSINFO_REQUEST = 10066, ID_DJ_GETUSERBONUSINFO_RESPONE = 10067
        //使用物品
        , ID_DJ_USEITEM_REQUEST = 10068, ID_DJ_USEITEM_RESPONE = 10075
        //使用卷轴物品
        , ID_DJ_USESCROLL_REQUEST = 10069, ID_DJ_USESCROLL_RESPONE = 10070

        //缘分兑换开箱
       , ID_DJ_USEBOX_REQUEST = 10071, ID_DJ_USEBOX_RESPONE = 10072
        //出售物品
       , ID_DJ_SELLITEM_REQUEST = 10078, ID_DJ_SELLITEM_RESPONE = 10079
       , ID_CS_QUICKBUYZENGZHI_REQUEST = 10177, ID_SC_QUICKBUYZENGZHI_RESPONE = 10178
       //删除到时物品请求
       , ID_CS_DELITEMTIMEOUT_REQUEST = 10179, ID_SC_DELITEMTIMEOUT_RESPONE = 10180

        //错误回复
        ,ID_ERROR_RESPONE = 10000

        /*********GameServer********/
        //创建房间
        , ID_GS_CREATEROOM_REQUEST = 20005, ID_GS_CREATEROOM_RESPONE = 20006
        //进入房间
        , ID_GS_ENTERROOM_REQUEST = 20007
        //进入房间
        , ID_GS_ENTERROOMWITHPASSWORD_REQUEST = 20046
        //改变位置
        , ID_GS_CHANGESEAT_REQUEST = 20009, ID_GS_CHANGESEAT_RESPONE = 20010
        //用户发送状态
        , ID_GS_USER_SENDSTATE = 20011
        //广播用户状态
        , ID_GS_BROADCASTSTATE = 20012
        //退出房间
        , ID_GS_EXITROOM_REQUEST = 20013
        //玩家退出游戏
        , ID_GS_EXIT_REQUEST = 20014, ID_GS_EXIT_RESPONE = 20015
        //玩家获取配置信息（怪物信息在gs上）
        , ID_GS_MOREINFO_REQUEST = 20016
        //延迟请求
        , ID_PING_REQUEST = 20017
        //返回延迟
        , ID_PING_RESPONE = 20018
        //向A广播B的延迟
        , ID_PING_FORWARD = 20019
        //服务器广播玩家的延迟
        ,ID_PING_BROADCAST = 20020

        //id_player_writestates
        , ID_GS_PLAYER_WRITESTATES = 20021

        //id_player_states
        , ID_GS_PLAYER_STATES = 20022

        //id_host_detailstats
        , ID_GS_HOST_DETAILSTATS = 20023
        //结束游戏
        , ID_GS_GAMEEND = 20025
        //挑战奖杯
        , ID_GS_REWARDREQUEST = 20033, ID_GS_REWARDRESPONE = 20034
        //踢人请求
        , ID_GS_KICKING_REQUEST = 20035, ID_GS_KICKING_RESPONE = 20036
        //认输请求
        , ID_SURRENDER_REQUEST = 20039, ID_SURRENDER_RESPONE = 20040
        //禁言请求
        , ID_NOIMPUT_REQUEST = 20043, ID_NOIMPUT_RESPONE = 20044
        //gs服务器返回客户端的离开响应
        , ID_PLAYERLEAVE_RESPONE = 20045
        //在线消息
        , ID_ONLINE_REQUEST = 0

        /*********ChatServer********/
        //聊天消息
        , ID_CS_CHAT_REQUEST = 30005, ID_CS_CHAT_RESPONE = 30006
        //提交活动码
        , ID_CS_SUBMIT_EVENT_REQUEST = 30007, ID_SC_SUBMIT_EVENT_RESPONE = 30008
        //上传活动信息给客户端
        , ID_SC_EVENT_NOTICE_RESPONE = 30009
        //聊天服务器公告
        , ID_GS_SHUTDOWN_SECOND_LEFT = 30011
        //聊天广播
        , ID_CS_CHAT_RESPONSE = 30013
        //聊天频道改变
        , ID_CS_CHAT_STATECHANGEREQUEST = 30014,ID_SC_CHAT_STATECHANGRESPNSE = 30015
        //聊天频道改变
        , ID_CS_CHAT_QUERYSOLDIER_REQUEST = 10127, ID_CS_CHAT_QUERYSOLDIER_RESPONSE = 10128
        //聊天使用丢掉请求
        ,ID_CS_USEDALABA_REQUEST = 10139,ID_CS_USEDALABA_RESPONSE = 10140

        /*********ChatServer********/
        //获取比赛/挑战的排行榜
        , ID_GS_GETRANK_REQUEST = 10141
        , ID_GS_GETRANK_MATCH_RESPONSE = 10142
        , ID_GS_GETRANK_PVE_RESPONSE = 10143
        , ID_GS_GETRANK_PRIVILEGE_RESPONSE = 10144


        /*********插件消息********/
        , ID_USER_DEFINE = 40000

        //商城物品列表
        , ID_MALL_GET_ITEM_LIST_REQUEST = 10351
        , ID_MALL_GET_ITEM_LIST_RESPONE = 10352
        //购买商城物品
        , ID_MALL_BUY_ITEM_REQUEST = 10353
        , ID_MALL_BUY_ITEM_RESPONE = 10354
        //酒馆购买物品
        , ID_CS_BUYTAVERNITEM_REQUEST = 10311, ID_SC_BUYTAVERNITEM_RESPONE = 10312
        //获取酒馆信息
        , ID_CS_GETTAVERNINFO_REQUEST = 10313, ID_SC_GETTAVERNINFO_RESPONE = 10314

        // 符文石
        , ID_STONE_FIX_REQUEST = 10333, ID_STONE_FIX_RESPONE = 10334
        , ID_STONE_UPGRADE_REQUEST = 10335, ID_STONE_UPGRADE_RESPONE = 10336
        , ID_STONE_LIST_REQUEST = 10337, ID_STONE_LIST_RESPONE = 10338


        //首次网关登陆
        , ID_USER_GATEWAY_LOGIN_REQUEST = 10001, ID_USER_GATEWAY_LOGIN_RESPONE = 10002
        //正常登陆
        , ID_USER_LOGIN_REQUEST = 12001, ID_USER_LOGIN_RESPONE = 12002
        //用户绑定账号
        , ID_ACCOUNT_BIND_REQUEST = 12003, ID_ACCOUNT_BIND_RESPONE = 12004
        //版本检测请求与响应
        , ID_VERSION_CHECK_REQUEST = 12011, ID_VERSION_CHECK_RESPONE = 12012

        //玩家升级
        , ID_PLAYER_LEVELUP_RESPONE = 10411

        //玩家战力值通知
        , ID_PLAYER_FIGHT_CAPACITY_NOTIFY = 10412
        
        //玩家状态更改响应
        ,ID_MODULE_STATE_CHANGE_RESPONE = 13158

        //启动偷袭
        , ID_SNIPE_START_GAME_REQUEST = 13261, ID_SNIPE_START_GAME_RESPONE = 13262
        //偷袭结果上传
        , ID_SNIPE_GAME_RESULT_REQUEST = 13263, ID_SNIPE_GAME_RESULT_RESPONE = 13264

        //启动闯关
        , ID_PVE_START_GAME_REQUEST = 10431, ID_PVE_START_GAME_RESPONE = 10432
        //闯关结果上传
        , ID_PVE_END_GAME_REQUEST = 10433, ID_PVE_END_GAME_RESPONE = 10434

        //发送关卡列表
        ,ID_PVE_LIST_REQUEST = 13265, ID_PVE_LIST_RESPONE = 13266
        //3星返回奖品
        ,ID_PVE_3STAR_REWARD_REQUEST = 13173, ID_PVE_3STAR_REWARD_RESPONE = 13174
        
        //pve选择一张卡片
        , ID_PVE_PICK_CARD_REQUEST = 13189 ,  ID_PVE_PICK_CARD_RESPONE = 13190

        //体验区玩家限制
        , ID_PLAYER_LIMIT_REQUEST = 13203, ID_PLAYER_LIMIT_RESPONE = 13204

        //请求宝箱信息
        , ID_CS_CHEST_RELATIONSHIP_REQUEST = 13213, ID_SC_CHEST_RELATIONSHIP_RESPONE = 13214

        //世界boss相关开始
        //世界boss信息请求
        , ID_CS_WORLD_BOSS_INFO_REQUEST = 13221, ID_SC_WORLD_BOSS_INFO_RESPONE = 13222
        //请求个人伤害
        , ID_CS_WORLD_BOSS_MY_DEMAGE_REQUEST = 13223, ID_SC_WORLD_BOSS_MY_DEMAGE_RESPONE = 13224
        //请求Boss血量
        , ID_CS_WORLD_BOSS_HP_REQUEST = 13225, ID_SC_WORLD_BOSS_HP_RESPONE = 13226
        //请求进入boss战
        , ID_CS_WORLD_BOSS_START_BATTLE_REQUEST = 13227, ID_SC_WORLD_BOSS_START_BATTLE_RESPONE = 13228
        //上传战果
        , ID_WORLD_BOSS_RESULT_REQUEST = 13229, ID_WORLD_BOSS_RESULT_RESPONE = 13230
        //世界boss相关结束

        //pvp对战游戏提交结果
        , ID_PVP_GAME_RESULT_COMMIT = 10451, ID_PVP_GAME_RESULT_RESPONE = 10452

        //pvp对战匹配机器人
        , ID_PVP_MATCH_ROBOT_REQUEST = 13074, ID_PVP_MATCH_ROBOT_RESPONE = 10610

        //玩家战斗配置
        , ID_SET_BATTLE_CONF_REQUEST = 10421, ID_SET_BATTLE_CONF_RESPONE = 10422
        //查询玩家战斗配置
        , ID_CS_GET_BATTLE_CONF_REQUEST = 13001, ID_SC_GET_BATTLE_CONF_RESPONE = 13002
 
        //查询玩家鸟仔信息
        , ID_GET_USERITEM_REQUEST = 10355, ID_GET_USERITEM_RESPONE = 10356

        //玩家魔法升级
        , ID_MAGIC_UPGRADE_REQUEST = 10361, ID_MAGIC_UPGRADE_RESPONE = 10362

        //玩家魔法列表
        , ID_MAGIC_LIST_REQUEST = 10363, ID_MAGIC_LIST_RESPONE = 10364

        //解锁魔法
        , ID_MAGIC_UNLOCK_REQUEST = 10365, ID_MAGIC_UNLOCK_RESPONE = 10366


        /********** GS **************/
        //登陆请求
        , ID_GS_LOGIN_REQUEST = 16001, ID_GS_LOGIN_RESPONE = 16002
        //对战请求
        , ID_GS_MATCH_REQUEST = 16003, ID_GS_MATCH_RESPONE = 16004
        , ID_GS_MATCH_CANCEL_REQUEST = 16011
        //对战结果通知(gs通知~寻找actor查询到结果后发送给对面玩家)
        , ID_GS_MATCH_RESULT_NOTIFY = 16005
        //对战结果确认
        , ID_GS_MATCH_RESULT_COMMIT = 16006
        //开始对战响应
        ,ID_GS_START_GAME_RESPONE = 16008
        //对战检测请求
        , ID_GS_PING_REQUEST = 16099, ID_GS_PING_RESPONE = 16100

        //服务器通知客户端断线
        ,ID_CS_GS_PVP_GAME_END_REQUEST = 16009
        //通知客户端玩家对战结束
        ,ID_SC_GS_PVP_GAME_END_RESPONE = 16010
        //gs请求玩家列表
        ,ID_GS_PVP_PLAYER_LIST_REQUEST = 16013
        //gs上传玩家列表
        ,ID_GS_PVP_PLAYER_LIST_RESPONE = 16014

        //通知匹配失败
        ,ID_SC_GS_PVP_GAME_WONT_START = 16012

        /********** sc **************/
        //from gateway: 
        ,ID_SC_CONNECT_BROKEN = 39999

        //from chat Serve
        ,ID_SC_CHAT_BROKEN = 39998

        ,ID_CHAT_SERVER_LOGIN_REQUEST = 30001, ID_CHAT_SERVER_LOGIN_RESPONE = 30002
        ,ID_CHAT_SEND_MSG_REQUEST = 30003, ID_CHAT_SEND_MSG_RESPONE = 30004

        //使用物品 
        , ID_CS_USE_ITEM_REQUEST = 10357

        //客户端上传设备号
        ,ID_CS_DEVICE_TOKEN_REQUEST = 13195, ID_SC_DEVICE_TOKEN_RESPONE = 13196

        //更改角色昵称
        ,ID_CS_CHANGE_NICKNAME_REQUEST = 10801, ID_SC_CHANGE_NICKNAME_RESPONE = 10802

        //更改角色头像
        ,ID_CS_CHANGE_HEADPIC_REQUEST = 10803, ID_SC_CHANGE_HEADPIC_RESPONE = 10804

        //任务相关
        //查询任务
        ,ID_CS_QUEST_RETRIEVE_RRQUEST = 10501, ID_SC_QUEST_RETRIEVE_RESPONE = 10502
        //完成任务
        ,ID_CS_QUEST_COMPLETE_RRQUEST = 10503, ID_CS_QUEST_COMPLETE_RESPONE = 10504
        //更新生涯任务
        , ID_CS_QUEST_UPDATE_RRQUEST = 10505, ID_SC_QUEST_UPDATE_RESPONE = 10506
        //任务接取 
        ,ID_CS_QUEST_ACCEPT_RRQUEST =10507,ID_SC_QUEST_ACCEPT_RESPONE =10508

        //战果排行榜请求
        ,ID_CS_BILLBOARD_LIST_REQUEST = 10703, ID_SC_PVE_BILLBOARD_RESPONE = 10704, ID_SC_SCORE_BILLBOARD_RESPONE = 10705
        //玩家通知执行
        ,ID_SC_NOTIFY_UPDATE = 10711
        //加速副本请求
        ,ID_CS_SPEEDUP_INSTANCE_REQUEST = 13013, ID_SC_SPEEDUP_INSTANCE_RESPONE = 13014
        //重置限时副本请求
        ,ID_CS_RESET_INSTANCE_TIMES_REQUEST = 13219, ID_SC_RESET_INSTANCE_TIMES_RESPONE = 13220
        //请求玩家装备
        ,ID_CS_USER_EQUIPMENTS_REQUEST = 13085, ID_SC_USER_EQUIPMENTS_RESPONE = 13086
        //请求穿上装备
        ,ID_CS_INSTALL_EQUIPMENTS_REQUEST = 13087, ID_SC_INSTALL_EQUIPMENTS_RESPONE = 13088
        //请求转下装备
        ,ID_CS_UNLOAD_EQUIPMENTS_REQUEST = 13089, ID_SC_UNLOAD_EQUIPMENTS_RESPONE = 13090
        //请求强化装备
        ,ID_CS_STRENGTHEN_EQUIPMENTS_REQUEST = 13091, ID_SC_STRENGTHEN_EQUIPMENTS_RESPONE = 13092
        //请求升阶装备
        ,ID_CS_UPGRADE_EQUIPMENTS_REQUEST = 13093, ID_SC_UPGRADE_EQUIPMENTS_RESPONE = 13094
        //请求出售装备
        ,ID_CS_SELL_EQUIPMENTS_REQUEST = 13095, ID_SC_SELL_EQUIPMENTS_RESPONE = 13096
        //客户端请求更新道具
        ,ID_CS_UPDATE_EQUIPMENTS_REQUEST = 13097, ID_SC_UPDATE_EQUIPMENTS_RESPONE = 13098
        //客户端请求出售道具
        ,ID_CS_SELL_ITEMS_REQUEST = 13209, ID_SC_SELL_ITEMS_RESPONE = 13210
        //客户端请求打开道具宝箱 
        ,ID_CS_OPEN_CHEST_REQUEST = 13211, ID_SC_OPEN_CHEST_RESPONE = 13212

        //请求排行榜列表 五个排行榜共用一个协议
        ,ID_CS_RANK_LIST_REQUEST = 13101, ID_SC_RANK_LIST_RESPONE = 13102
        //查询自己在五个排行榜共用一个协议
        ,ID_CS_USER_RANK_POS_REQUEST = 13103, ID_SC_USER_RANK_INFO_RESPONE = 13104
        //查询解锁模块请求
        ,ID_CS_RANK_LIST_UNLOCK_MOUDLE_REQUEST = 13107, ID_SC_RANK_LIST_UNLOCK_MOUDLE_RESPONE = 13108
        //抢金币请求
        ,ID_CS_POWER_REFRESH_REQUEST = 13015, ID_SC_POWER_REFRESH_RESPONE = 13016
        //通知被抢
        ,ID_SC_POWER_ROB_NOTICE = 13071
        //建造时间请求
        ,ID_CS_SAVETIMEOUT_REQUEST = 13072, ID_SC_SAVETIMEOUT_RESPONE = 13073
        //玩家升级\降低瀞华树
        ,ID_CS_POWER_SPRING_LEVELUP_REQUEST = 13063, ID_SC_POWER_SPRING_LEVELUP_RESPONE = 13064


        /*************************邮件相关开始****************************/
        //发送邮件
         ,ID_CS_SENDMAIL_REQUEST = 10181, ID_SC_SENDMAIL_RESPONSE = 10182
         //处理邮件(阅读邮件)
         ,ID_CS_PROCESSMAIL_REQUEST = 10183, ID_SC_PROCESSMAIL_RESPONSE = 10184
         //查询邮件列表
         ,ID_SC_GETMAILLIST_REQUEST = 10185, ID_SC_GETMAILLIST_RESPONSE = 10186
         //rmb购买与赠送道具
         ,ID_SC_RMB_BUY_ITEM = 10901
         //邮件推送
         ,ID_SC_NEWMAIL_RESPONSE = 10188
         //读完邮件，提取附件
         ,ID_CS_GETMAILITEM_REQUEST = 10189, ID_SC_GETMAILITEM_RESPONSE = 10190
         //管理员群发邮件信息
         ,ID_CS_PROCESSGROUPMAIL_REQUEST = 10191, ID_SC_PROCESSGROUPMAIL_RESPONSE = 10192

         /*************************邮件相关结束****************************/
        

        /************************离线PK相关开始*************************/
        //离线挑战请求
        ,ID_CS_OFFLINE_CHALLENGE_TARGET_REQUEST = 13025, ID_SC_OFFLINE_CHALLENGE_TARGET_RESPONE = 13026
        //离线战果提交
        ,ID_CS_OFFLINE_CHALLENGE_RESULT_REQUEST = 13027, ID_SC_OFFLINE_CHALLENGE_RESULT_RESPONE = 13028
        //离线战战利通知
        ,ID_CS_CAPTURE_SLAVE_REQUEST = 13029, ID_SC_CAPTURE_SLAVE_RESPONE = 13030
        //离线战开始
        ,ID_CS_OFFLINE_CHALLENGE_BEGIN_REQUEST = 13031 , ID_SC_OFFLINE_CHALLENGE_BEGIN_RESPONE =13032


        /************************离线PK相关结束*************************/

        //社交列表请求
        , ID_CS_SOCIAL_LIST_REQUEST = 13019, ID_SC_SOCIAL_LIST_RESPONE = 13020
        //提交社交申请
        , ID_CS_SUBMIT_SOCIAL_APPLY_REQUEST = 13021, ID_SC_SUBMIT_SOCIAL_APPLY_RESPONE = 13022, ID_SC_SUBMIT_SOCIAL_APPLY_NOTIFY=13083
        //处理请求
        , ID_CS_HANDLE_SOCIAL_APPLY_REQUEST = 13023, ID_SC_HANDLE_SOCIAL_APPLY_RESPONE = 13024
        //删除关系
        , ID_CS_DELETE_SOCIAL_RELATION_REQUEST = 13033, ID_SC_DELETE_SOCIAL_RELATION_RESPONE = 13034
        //拜访好友
        , ID_CS_VISIT_FRIEND_REQUEST = 13035, ID_SC_VISIT_FRIEND_RESPONE = 13036

        //解除图腾指定属性封印
        , ID_CS_UNSEAL_TOTEM_REQUEST = 13067, ID_SC_UNSEAL_TOTEM_RESPONE = 13068

        //新手引导步骤提交
        , ID_CS_STORY_STEP_REQUEST = 10201, ID_SC_STORY_STEP_RESPONE = 10202
        //新手引导步骤提交
        , ID_CS_TUTORIAL_STEP_REQUEST = 13161, ID_SC_TUTORIAL_STEP_RESPONE = 13162
        //设置我的邀请码
        , ID_CS_SET_SHARE_CODE_REQUEST = 13163, ID_SC_SET_SHARE_CODE_RESPONE = 13164
        //领取活动奖励
        , ID_CS_OUTPUT_ACTIVITIES_REQUEST = 13165, ID_SC_OUTPUT_ACTIVITIES_RESPONSE = 13166

        //连胜奖励
        , ID_CS_CONTINUOUS_WIN_REWARD_REQUEST = 13075, ID_CS_CONTINUOUS_WIN_REWARD_RESPONE = 13076
        //良好角斗士 校验邀请码
        , ID_CS_CODE_INVITE_REQUEST = 13077, ID_SC_CODE_INVITE_RESPONE = 13078
        //角斗士信息 查看/消息/邀请
        , ID_CS_FRIEND_MSG_REQUEST = 13079, ID_SC_FRIEND_MSG_RESPONE = 13080
        //良好角斗士 推荐
        , ID_CS_FRIEND_RECOMMEND_REQUEST = 13081, ID_SC_FRIEND_RECOMMEND_RESPONE = 13082

        //VIP升级
        , ID_SC_VIP_LEVELUP_RESPONE = 10410


        //领取每日2元礼包（每天1元，每日签到）
        , ID_CS_GET_DAILY_LOGIN_REWARD_REQUEST = 10096, ID_SC_GET_DAILY_LOGIN_REWARD_RESPONE = 10097

        /*****************每日奖励(替换为每日签到奖励)开始*******************/
        //请求每日奖励
        , ID_CS_DAILY_LOGIN_REWARD_LIST_REQUEST = 15003
        //返回每日奖励
        , ID_SC_DAILY_LOGIN_REWARD_LIST_RESPONE = 15004
        /*****************每日奖励(替换为每日签到奖励)结束*******************/


        /*****************每日签到奖励开始***************/
        //签到
        ,ID_CS_SIGN_REQUEST = 15001
        //返回
        ,ID_SC_SIGN_RESPONE = 15002

        //请求签到奖励
        , ID_CS_SIGN_REWARDS_REQUEST = 15005
        //返回签到奖励
        ,ID_SC_SIGN_REWARDS_RESPONE = 15006

        /*****************每日签到奖励结束***************/
        /*****************防沉迷开始***************/
        //大客户端请求在线公告
        ,ID_CS_ANNOUNCE_LIST_REQUEST = 12007, ID_SC_ANNOUNCE_LIST_RESPONE = 12008
        /*****************防沉迷结束***************/

        /*****************今日促销开始******************/
        //请求今日促销状态
        ,ID_CS_DAILY_FIRST_RECHARGE_REQUEST = 13235
        //返回状态
        ,ID_SC_DAILY_FIRST_RECHARGE_RESPONE = 13236

        //领取首充奖励 
        ,ID_CS_DAILY_FIRST_RECHARGE_REWARD_REQUEST  = 13237
        ,ID_SC_DAILY_FIRST_RECHARGE_REWARD_RESPONE = 13238


        /*****************今日促销结束******************/


        //被挤掉线
        , ID_SC_LOGIN_OTHER_PLACE_NOTIFY = 13105

        //刷新体力命令15秒后  并且会发送体力数值
        ,ID_CS_REFRESH_STRENGTH_REQUEST = 13109
        ,ID_SC_REFRESH_STRENGTH_RESPONE =13110

        //T 离线奖励请求 和返回
        ,ID_CS_FARM_REQUEST =13111
        ,ID_SC_FARM_RESPONE =13112

        //请求购买体力
        ,ID_CS_BUY_STRENGTH_REQUEST =13113
        ,ID_SC_BUY_STRENGTH_RESPONE =13114

        //一键购买金币
        ,ID_CS_FAST_BUY_GOLD_REQUEST = 13253
        ,ID_SC_FAST_BUY_GOLD_RESPONE = 13254

        //领取首充礼包
        ,ID_CS_GET_GIFT_BAG_REQUEST = 13255
        ,ID_SC_GET_GIFT_BAG_RESPONE = 13256

        //玩家购买保护时间
        , ID_CS_BUY_PROTECT_TIME_REQUEST = 13123, ID_SC_BUY_PROTECT_TIME_RESPONE = 13124

        //请求服务器配置
        ,ID_CS_SERVER_CONFIG_REQUEST = 13125, ID_SC_SERVER_CONFIG_RESPONE =13126

        //获取充值订单
        ,ID_CS_GET_ORDERID_REQUEST= 13127,ID_SC_GET_ORDERID_RESPONE =13128


        //充值通知
        ,ID_SC_CREDIT_ADD_NOTIFY = 13129

        ,ID_SC_CREDIT_ADD_NOTIFY_APPID = 13246


        //兑换礼品
        ,ID_CS_EXCHANGE_GIFT_REQUEST = 13130,ID_SC_EXCHANGE_GIFT_RESPONE =13131


        //今后诸葛神算替代招募大厅
        //请求招募大厅
        ,ID_CS_RECRUIT_REQUEST=13115,ID_SC_RECRUIT_RESPONE = 13116
        //请求玩家刷新替换信息
        ,ID_CS_RECRUIT_INFO_REQUEST = 13117,ID_SC_RECRUIT_INFO_RESPONE = 13118
        //请求招募英雄
        ,ID_CS_SOUL_RECRUIT_REQUEST = 13119,ID_SC_SOUL_RECRUIT_RESPONE = 13120

        //刷新灵魂兑换
        ,ID_CS_REFRESH_SOULSHOP_REQUEST=13121,ID_SC_REFRESH_SOULSHOP_RESPONE = 13122

        //点卡兑换
        ,ID_CS_TENCARD_REQUEST = 13197, ID_SC_TENCARD_RESPONE = 13198

        //极限竞技场 
        //极限竞技前十名 
        ,ID_CS_QUALIFYING_TOPTEN_REQUEST =13133,ID_SC_QUALIFYING_TOPTEN_RESPONE=13134
        //可以挑战的人
        ,ID_CS_CAN_CHALLENGE_REQUEST=13135,ID_SC_CAN_CHALLENGE_RESPONE=13136

        //可以挑战的人(刷新)
        ,ID_CS_REFRESH_CAN_CHALLENGE_REQUEST = 13207,ID_SC_REFRESH_CAN_CHALLENGE_RESPONE = 13208
        //请求挑战
        ,ID_CS_QUALIFYING_CHALLENGE_REQUEST = 13137,ID_SC_QUALIFYING_CHALLENGE_RESPONE =13138
        //对局结果上传
        ,ID_CS_QUALIFYING_CHALLENGE_RESULT_REQUEST =13139,ID_SC_QUALIFYING_CHALLENGE_RESULT_RESPONE=13140
        //玩家请求自己极限记录
        ,ID_CS_QUALIFYING_INFO_REQUEST =13141,ID_SC_QUALIFYING_INFO_RESPONE=13142
        //请求领取极限竞技宝箱
        ,ID_CS_QUALIFYING_REWARD_REQUEST=13143,ID_SC_QUALIFYING_REWARD_RESPONE=13144
        //购买极限玩玩次数
        ,ID_CS_QUALIFYING_TIMES_BUY_REQUEST=13145,ID_SC_QUALIFYING_TIMES_BUY_RESPONE=13146

        //客户端请求玩家的信息
        ,ID_CS_RANK_PLAYER_INFO_REQUEST =13247,ID_SC_RANK_PLAYER_INFO_RESPONE=13248

        /**************** 支付相关 *******************/
        //充值校验
        ,ID_CS_APPSTORE_VERIFY_REQUEST=13151
        ,ID_SC_APPSTORE_VERIFY_RESPONE=13152

        /**************** 断线重连 *******************/
        //游戏中断线重连
        ,ID_CS_RECONNECT_SOCKET_REQUEST=13153
        ,ID_SC_RECONNECT_SOCKET_RESPONE=13154

        //appstore异步充值请求
        ,ID_CS_APPSTORE_ASYN_VERIFY_REQUEST = 13191
        ,ID_SC_APPSTORE_ASYN_VERIFY_RESPONE = 13192

        //googleplay异步充值请求
        ,ID_CS_GOOGLEPLAY_ASYN_VERIFY_REQUEST = 13193
        ,ID_SC_GOOGLEPLAY_ASYN_VERIFY_RESPONE = 13194

        //T-store充值
        ,ID_CS_TSTORE_VERIFY_REQUEST = 13249
        ,ID_SC_TSTORE_VERIFY_RESPONE = 13250

        //Naver充值
        ,ID_CS_NAVER_VERIFY_REQUEST = 13251
        ,ID_SC_NAVER_VERIFY_RESPONE = 13252

        //客户端主动上传异常日志信息
        ,ID_CS_LOG_EXCEPTION_REQUEST = 13155
        ,ID_SC_LOG_EXCEPTION_RESPONE = 13156

        //oss通知广播
        ,ID_SC_SYSTEM_NOTIFY_FORM_OSS = 30010

        //本服务器通知广播
        ,ID_SC_SYSTEM_NOTIFY_DROP_MSG = 19999

        //消费查询
        ,ID_CONSUME_INFO_REQUEST = 13169, ID_CONSUME_INFO_RESPONE = 13170
        //请求消费礼包信息
        ,ID_CONSUME_GIFT_INFO_REQUEST = 13257, ID_CONSUME_GIFT_INFO_RESPONE = 13258
        //领取消费礼包
        ,ID_GET_CONSUME_GIFT_REQUEST = 13259, ID_GET_CONSUME_GIFT_RESPONE = 13260

        //客户端换鸟
        ,ID_SOLDIER_IMMO_REQUEST = 13171, ID_SOLDIER_IMMO_RESPONE = 13172

        //关卡相关开始
        //关卡信息请求和返回
        ,ID_INSTANCE_INFO_REQUEST = 13175, ID_INSTANCE_INFO_RESPONE = 13176
        //关卡详情请求和返回
        ,ID_INSTANCE_DETIAL_INFO_REQUEST = 13177, ID_INSTANCE_DETIAL_INFO_RESPONE = 13178
        //玩家关卡信息请求和返回
        ,ID_INSTANCE_USER_INFO_REQUEST = 13179,ID_INSTANCE_USER_INFO_RESPONE = 13180
        //设定战斗士兵阵型
        ,ID_INSTANCE_SET_BATTLE_ARRAY_REQUEST = 13181, ID_INSTANCE_SET_BATTLE_ARRAY_RESPONE =13182
        //战斗开始请求
        ,ID_INSTANCE_START_REQUEST = 13183, ID_INSTANCE_START_RESPONE = 13184
        //战斗结果上报
        , ID_INSTANCE_RESULT_REQUEST = 13185, ID_INSTANCE_RESULT_RESPONE = 13186

        //好友关卡相关
        //好友基本信息（挑战次数）
        ,ID_FRIEND_INTER_REQUEST=13199, ID_FRIEND_INTER_RESPONE=13200

        //好友关卡相关结束

        //首次登陆赠送115体力
        ,ID_PRESENTED_STRENGTH_RESPONE = 13202

        //玩家向服务器发送位置信息
        ,ID_VITACT_REQUEST = 13215 , ID_VITACT_RESPONE =13216

        //玩家领取体力！！
        ,ID_VITACTGET_REQUEST = 13217,ID_VITACTGET_RESPONE =13218

        //购买符文石
        ,ID_BUY_STAR_STONE_REQUEST = 13231, ID_BUY_STAR_STONE_RESPONE = 13232

        //领取世界boss伤害奖励
        ,ID_GET_DAMAGE_REWARD_REQUEST = 13233, ID_GET_DAMAGE_REWARD_RESPONE = 13234

        //URL获取！！
        ,ID_CS_URL_REQUEST = 13239,ID_SC_URL_RESPONES = 13240

        //领取等级奖励信息
        ,ID_LEVEL_REWARD_INFO_REQUEST = 13241 ,ID_LEVEL_REWARD_INFO_RESPONE = 13242

        //领取等级奖励
        ,ID_LEVEL_REWARD_REQUEST = 13243, ID_LEVEL_REWARD_RESPONE = 13244

        //地图扫荡
        ,ID_MAP_LEVEL_FARM_INFO_REQUEST = 13267, ID_MAP_LEVEL_FARM_INFO_RESPONE= 13268
        ,ID_MAP_LEVEL_FARM_RESULT_REQUEST = 13269,ID_MAP_LEVEL_FARM_RESULT_RESPONE = 13270
        ,ID_MAP_FARM_GET_REWARD_AGAIN_REQUEST =13277,ID_MAP_FARM_GET_REWARD_AGAIN_RESPONE= 13278

        //关卡扫荡
        ,ID_INSTANCE_FARM_RESULT_REQUEST = 13271, ID_INSTANCE_FARM_RESULT_RESPONE = 13272
        ,ID_INSTANCE_FARM_INFO_REQUEST = 13273, ID_INSTANCE_FARM_INFO_RESPONE = 13274

        ,ID_TEST_TIME_OUT = 29999
    }
}
