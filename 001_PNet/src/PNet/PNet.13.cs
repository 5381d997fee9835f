using System.Security;
using System.Security.Cryptography;
using UnityEngine;

namespace PNet {
	/// <summary>
	/// Since this is a struct, copies are independent; changing a field of a copy taken from an
	/// array or list leaves the stored element unchanged.
	/// </summary>
	public struct quest_cost
	{
		public PRODUCT_TYPE costType;
		public int id;
		public int value;
		public int position;
	}

	public struct UserRankInfo
	{
		public RANK_TYPE rank_type;
		public int ranking;
		public int current_value;
	}

	public struct WorldBossBattleInfo
	{
		public int challenge_type;
		public int damage_factor;
		public int star_stone_cost;
	}

	/// <summary>
	/// index and type are single bytes, so values above 255 cannot be represented.
	/// </summary>
	public struct WorldBossDamageRewordInfo
	{
		public byte index;
		public int damage;
		public byte type;
		public int id;
		public int value;
	}

	public struct WorldBossInfo
	{
		public int id;
		public int hp;
		/// <summary>
		/// The factors are shorts, limiting them to the range -32768 to 32767.
		/// </summary>
		public short attack_factor;
		public short defense_factor;
		public short hp_factor;
		public int soldier_stuff_id;
		public short star_stone_count;
		public int damage_min;
		public int damage_max;
	}

	public struct WorldBossPlayerInfo
	{
		/// <summary>
		/// name is null in a default-constructed instance.
		/// </summary>
		public string name;
		public short level;
		public int damage;
		public int time;
	}

	public struct WorldBossRankRewordInfo
	{
		public int rank;
		public byte type;
		public int id;
		public int value;
	}

	public struct WorldBossRecomendSoldierInfo
	{
		public int id;
		public short factor;
	}

	/// <summary>
	/// Action codes are numbered implicitly from 1, so each member's value depends on its position;
	/// inserting, removing or reordering a member shifts every later code and breaks agreement with
	/// the server.
	/// </summary>
	public enum pNetActionType
	{
		PNET_ACTION_COMBIESOLDIER = 1,
		PNET_ACTION_RESET_SOLDIER_SKILL,
		PNET_ACTION_REDUCECOOLDOWNTIME,
		PNET_ACTION_GETREWARD,
		PNET_ACTION_MATCH_RESPONE,
		PNET_ACTION_GET_PLAYER_LIST,
		PNET_ACTION_MATCH_RESULT,
		PNET_ACTION_NOTIFYPLAYERSTATS,
		PNET_ACTION_SUCCESSRATE,
		PNET_ACTION_ONLINEREWARD,
		PNET_ACTION_QUERYBARRIERINFO,
		PNET_ACTION_STARTBARRIER,
		PNET_ACTION_ENDBARRIER,
		PNET_ACTION_BUYBARRIERCHALLENGE,
		PNET_ACTION_QUERYBARRIERCOUNT,
		PNET_ACTION_LEVELUP,
		PNET_ACTION_RECONNECTSOCKET,
		PNET_ACTION_PRE_LEVELUP,
		PNET_ACTION_MODULESTATECHANGE,
		PNET_ACTION_UPGRADE_SOLDIER,
		PNET_ACTION_EVOLUTION_SOLDIER,
		PNET_ACTION_PVELASTCONFIG,
		PNET_ACTION_SERVERSHUTDOWN,
		PNET_ACTION_CHECKHERONAME,
		PNET_ACTION_MALL,
		PNET_ACTION_SURRENDER,
		PNET_ACTION_NOINPUTLEAVE,
		PNET_ACTION_PLAYERESCAPE,
		PNET_ACTION_GETPLAYERLASTBATTLEINFO,
		PNET_ACTION_MARKSOLDIER,
		PNET_ACTION_EXPLANDBAG,
		PNET_ACTION_CANNOTLOGIN,
		PNET_ACTION_CANNOTCHAT,
		PNET_ACTION_TODOLISTINFO,
		PNET_ACTION_TODOLISTEVENT,
		PNET_ACTION_CREDITCHANGED,
		PNET_ACTION_EXPCHANGED,
		PNET_ACTION_SCRORECHANGED,
		PNET_ACTION_TODOLISTPRIVATELEVEL,
		PNET_ACTION_OPENBOX,
		PNET_ACTION_TEAMMATCH,
		PNET_ACTION_TEAMMATCH_EXIT,
		PNET_ACTION_QUERYPARTITEMINFO,
		PNET_ACTION_MXDSTARTBIGLEVEL,
		PNET_ACTION_MXDSTARTSMALLLEVEL,
		PNET_ACTION_MXDCHEERUP,
		PNET_ACTION_MXDHEAL,
		PNET_ACTION_MXDBUYMAGIC,
		PNET_ACTION_MXDSUBMITLEVEL,
		PNET_ACTION_MXDQUERYINFO,
		PNET_ACTION_GET_MAGIC_LIST,
		PNET_ACTION_UPDATEMAGICTRAINSCREEN,
		PNET_ACTION_CLEARCDTIME,
		PNET_ACTION_TRAININGMAGIC,
		PNET_ACTION_BUYTRAININGTIME,
		PNET_ACTION_BUYTRAININGITEM,
		PNET_ACTION_LEARN_MAGIC,
		PNET_ACTION_QUTICKBUYZENGZHI,
		PNET_ACTION_DELITEM,
		PNET_ACTION_DELITEMCLIENT,
		PNET_ACTION_SOLDIER_SKILL_UPGRADE,
		PNET_ACTION_GET_TAVERN_INFO,
		PNET_ACTION_BUY_TAVERN_ITEM,
		PNET_ACTION_GIFT_UPGRADE,
		PNET_ACTION_GIFT_LIST,
		PNET_ACTION_GIFT_UNLOCK,
		PNET_ACTION_BUY_MALL,
		PNET_ACTION_STONE_BUY,
		PNET_ACTION_STONE_UPGRADE,
		PNET_ACTION_STONE_FIX,
		PNET_ACTION_STONE_LIST,
		PNET_ACTION_MALL_FIRST_SHOPPING_LIST,
		PNET_ACTION_3STAR_REWARD,
		PNET_ACTION_CHEST_KEY_RELATIONSHIP,
		PNET_ACTION_WORLD_BOSS_INFO,
		PNET_ACTION_WORLD_BOSS_MY_DAMAGE,
		PNET_ACTION_WORLD_BOSS_HP,
		PNET_ACTION_WORLD_BOSS_RESULT,
		PNET_ACTION_WORLD_BOSS_START_BATTLE,
		PNET_ACTION_PVE_START_GAME,
		PNET_ACTION_PVE_END_GAME,
		PNET_ACTION_PVE_LIST,
		PNET_ACTION_PVE_PICK_CARD,
		PNET_ACTION_PLAYER_LIMIT,
		PNET_ACTION_MALL_HOT_LIST,
		PNET_ACTION_MALL_STONE,
		PNET_ACTION_MALL_GOLD,
		PNET_ACTION_MALL_GIFT,
		PNET_ACTION_MALL_STRENGTH,
		PNET_ACTION_MALL_ITEM,
		PNET_ACTION_MALL_SPECIAL_OFFER,
		PNET_ACTION_BUYMALLITEM,
		PNET_ACTION_RMBBUYITEM,
		PNET_ACTION_GET_USER_ITEM,
		PNET_ACTION_GET_USER_RECIPE,
		PNET_ACTION_GET_NEW_RECIPE,
		PNET_ACTION_START_COMPOUND,
		PNET_ACTION_REFRESH_COMPOUND_CD,
		PNET_ACTION_MULTY_COMPOUND,
		PNET_ACTION_SET_BATTLE_CONF,
		PNET_ACTION_GET_FIGHT_CAPACITY,
		PNET_ACTION_PVP_GAME_RESULT,
		PNET_ACTION_PVP_GAME_WONT_START,
		PNET_ACTION_PVP_PLAYER_JOIN,
		PNET_ACTION_PVP_ROBOT,
		PNET_ACTION_GET_LOGIN_REWARD,
		PNET_ACTION_CHANGE_NICK_NAME,
		PNET_ACTION_CHANGE_HEADPIC,
		PNET_ACTION_PVE_BILLBOARD,
		PNET_ACTION_SCORE_BILLBOARD,
		PNET_ACTION_GET_SOLDIER_CONF,
		PNET_ACTION_GET_CURRENT_TRAINER,
		PNET_ACTION_GET_USER_TRAINER_LIST,
		PNET_ACTION_REFRESH_USER_TRAINER_LIST,
		PNET_ACTION_HIRE_TRAINER,
		PNET_ACTION_DELETE_OVERTIME_TRAINER,
		PNET_ACTION_START_TRAIN_SOLDIER,
		PNET_ACTION_SPEEDUP_INSTANCE,
		PNET_ACTION_UNLOCK_TRAIN_POSITION,
		PNET_ACTION_INSTANCE_TIME,
		PNET_ACTION_POWER_SET_LEVEL,
		PNET_ACTION_POWER_REFRESH,
		PNET_ACTION_POWER_SPRING_LEVELUP,
		PNET_ACTION_POWER_ROB_NOTICE,
		PNET_ACTION_SAVE_TIMEOUT,
		PNET_ACTION_SENDMAILRESULT,
		PNET_ACTION_PROCESSMAILRESULT,
		PNET_ACTION_GETMAILLIST,
		PNET_ACTION_NEWMAIL,
		PNET_ACTION_GETMAILITEMRESULT,
		PNET_ACTION_PROCESSGROUPMAILRESULT,
		PNET_ACTION_GET_OFFLINECHALLENGE_TARGETINFO,
		PNET_ACTION_OFFLINECHALLENGE_BEGIN,
		PNET_ACTION_OFFLINECHALLENGE_RESULT,
		PNET_ACTION_SNIPE_BEGIN,
		PNET_ACTION_SNIPE_RESULT,
		PNET_ACTION_GET_USER_EQUIPMENT_LIST,
		PNET_ACTION_INTALL_EQUIPMENT,
		PNET_ACTION_UNLOAD_EQUIPMENT,
		PNET_ACTION_STRENGTHEN_EQUIPMENT,
		PNET_ACTION_UPGRADE_EQUIPMENT,
		PNET_ACTION_SELL_EQUIPMENT,
		PNET_ACTION_UPDATE_EQUIPMENT,
		PNET_ACTION_SELL_ITEMS,
		PNET_ACTION_OPEN_CHEST,
		PNET_ACTION_RANK_LIST,
		PNET_ACTION_USER_RANK_INFO,
		PNET_ACTION_RANK_LIST_MOUDLE_UNLOCK_INFO,
		PNET_ACTION_FIRST_RECHARGE,
		PNET_ACTION_DAILY_FIRST_RECHARGE,
		PNET_ACTION_ANNOUCE_INFO_LIST,
		PNET_ACTION_GET_SOCIAL_RELATION_LIST,
		PNET_ACTION_APPLY_SOCIAL_RELATION,
		PNET_ACTION_APPLY_SOCIAL_NOTIFY,
		PNET_ACTION_DELETE_SOCIAL_RELATION,
		PNET_ACTION_VISIT_FRIEND,
		PNET_ACTION_HANDLE_SOCIAL_APPLY,
		PNET_ACTION_FRIEND_MESSAGE,
		PNET_ACTION_FRIEND_RECOMMEND,
		PNET_ACTION_INVITE_CODE,
		PNET_ACTION_SHARE_CODE,
		PNET_ACTION_RETRIEVE_QUEST,
		PNET_ACTION_COMPLETE_QUEST,
		PNET_ACTION_UPDATE_QUEST,
		PNET_ACTION_ACCEPT_QUEST,
		PNET_ACTION_UNSEAL_TOTEM,
		PNET_ACTION_REWARD_ITEM,
		PNET_ACTION_REWARD_MONEY,
		PNET_ACTION_STORY_STEP,
		PNET_ACTION_TUTORIAL_STEP,
		PNET_ACTION_GET_NEW_SOLDIER,
		PNET_ACTION_DELETE_SOLDIER,
		PNET_ACTION_ADD_NEW_SOLDIER,
		PNET_ACTION_ADD_NEW_EQUIPMENT,
		PNET_ACTION_GLOBAL_LOGIN,
		PNET_ACTION_GLOBAL_GAME_LOGIN,
		PNET_ACTION_ACCOUNT_BIND,
		PNET_ACTION_VERSION_CHECK,
		PNET_ACTION_CONTINOUS_WIN_REWAED,
		PNET_ACTION_CONNECT_BROKEN,
		PNET_ACTION_CHAT_BROKEN,
		PNET_ACTION_VIP_LEVELUP,
		PNET_ACTION_SIGN,
		PNET_ACTION_SIGN_REWARD_LIST,
		PNET_ACTION_DAILY_LOGIN_REWARD,
		PNET_ACTION_DAILY_LOGIN_REWARD_LIST,
		PNET_ACTION_CONNECTED_CHATSERVER,
		PNET_ACTION_CLIENT_SEND_MSG,
		PNET_ACTION_CLIENT_GET_MSGS,
		PNET_ACTION_SEND_NOTICE,
		PNET_ACTION_SYSTEM_NOTICE,
		PNET_ACTION_GET_SOLDIER_LIST,
		PNET_ACTION_STRENGTH_CHANGED,
		PNET_ACTION_STRENGTH_REFRESH,
		PNET_ACTION_FARM_PVE,
		PNET_ACTION_BUY_STRENGTH,
		PNET_ACTION_BUY_PROTECT_TIME,
		PNET_ACTION_SERVER_CONFIG,
		PNET_ACTION_FAST_BUY_GOLD,
		PNET_ACTION_GET_GIFT_BAG_GOLD,
		PNET_ACTION_RECRUIT,
		PNET_ACTION_RECRUIT_INFO,
		PNET_ACTION_SOUL_RECRUIT,
		PNET_ACTION_REFRESH_SOULSHOP,
		PNET_ACTION_SOUL_RECRUIT2,
		PNET_ACTION_REFRESH_SOUL_RECRUIT,
		PNET_ACTION_EXCHANGE_GIFT,
		PNET_ACTION_TENCARD_SUMMON,
		PNET_ACTION_GETORDERID,
		PNET_ACTION_CREDITADD_NOTIFY,
		PNET_ACTION_CREDITADD_NOTIFY_BY_APPID,
		PNET_ACTION_APPSTORE_VERIFY,
		PNET_ACTION_GOOGLEPLAY_VERIFY,
		PNET_ACTION_APPSTORE_ASYN_VERIFY,
		PNET_ACTION_TSTORE_VERIFY,
		PNET_ACTION_NAVER_VERIFY,
		PNET_ACTION_QUALIFYING_TOPTEN,
		PNET_ACTION_CAN_CHALLENGE,
		PNET_ACTION_REFRESH_CAN_CHALLENGE,
		PNET_ACTION_CHALLENGE,
		PNET_ACTION_QUALIFYING_CHALLENGE_RESULT,
		PNET_ACTION_QUALIFYING_INFO,
		PNET_ACTION_QUALIFYING_REWARD,
		PNET_ACTION_QUALIFYING_TIMES_BUY,
		PNET_ACTION_RANK_PLAYER_INFO,
		PNET_ACTION_SYSTEM_NOTICE_FROM_OSS,
		PNET_ACTION_MODIFY_EQUIPMENT_ACTION,
		PNET_ACTION_GET_EQUIPMENT_ACTION,
		PNET_ACTION_SHUT_DOWN_MESSAGE,
		PNET_ACTION_SEND_MESSAGE,
		PNET_ACTION_RECV_MESSAGE,
		PNET_ACTION_GAMESERVER_TIMEOUT,
		PNET_ACTION_CANCEL_GAMESERVER_TIMEOUT,
		PNET_ACTION_CONSUME_GIFT_INFO_MESSAGE,
		PNET_ACTION_GET_CONSUME_GIFT_MESSAGE,
		PNET_ACTION_CONSUME_INFO_MESSAGE,
		PNET_ACTION_SOLDIER_IMMO_MESSAGE,
		PNET_ACTION_INSTANCE_INFO,
		PNET_ACTION_INSTANCE_DETIAL_INFO,
		PNET_ACTION_USER_INSTANCE_INFO,
		PNET_ACTION_INSTANCE_SET_BATTLE_ARRAY,
		PNET_ACTION_INSTANCE_START,
		PNET_ACTION_INSTANCE_RESULT,
		PNET_ACTION_FRIEND_INTERACTION,
		PNET_ACTION_PRESENTED_STRENGTH,
		PNET_ACTION_ACTIVITY_STRENGTH,
		PNET_ACTION_ACTIVITY_GET_STRENGTH,
		PNET_ACTION_FRIEND_INTER,
		PNET_ACTION_GET_URL,
		PNET_ACTION_BYG_STAR_STONE,
		PNET_ACTION_GET_DAMAGE_REWARDS,
		PNET_ACTION_LEVEL_REWARD_INFO,
		PNET_ACTION_LEVEL_REWARD,
		PNET_ACTION_MAP_FARM_INFO,
		PNET_ACTION_MAP_FARM_RESULT,
		PNET_ACTION_MAP_FARM_GET_REWARD,
		PNET_ACTION_INSTANCE_FARM_INFO,
		PNET_ACTION_INSTANCE_FARM_RESULT
	}


	/// <summary>
	/// NUMBER_OF_PRIORITIES is a count rather than a priority; with SYSTEM_PRIORITY at 0 it equals
	/// 4 and can size arrays indexed by priority, such as the per-priority arrays in
	/// pNetStatisitcs.
	/// </summary>
	public enum pNetPacketPriority
	{
		SYSTEM_PRIORITY = 0,
		HIGH_PRIORITY,
		MEDIUM_PRIORITY,
		LOW_PRIORITY,
		NUMBER_OF_PRIORITIES
	}


	/// <summary>
	/// NUMBER_OF_RELIABILITIES is a count (5) rather than a usable level; new levels must go before
	/// it to keep it correct.
	/// </summary>
	public enum pNetPacketReliability
	{
		UNRELIABLE = 0,
		UNRELIABLE_SEQUENCED,
		
		RELIABLE,
		RELIABLE_ORDERED,
		RELIABLE_SEQUENCED,
		
		NUMBER_OF_RELIABILITIES,
	};

	/// <summary>
	/// Numbering starts at 1, so a default-initialized field of this type holds 0, which matches no
	/// named member.
	/// </summary>
	public enum pNetNatType
	{
		PNET_NAT_OPEN = 1,	 
 		PNET_NAT_MODERATE,
		PNET_NAT_STRICT
	};

	/// <summary>
	/// States are numbered implicitly from 0 in the order shown; inserting a member renumbers all
	/// later states, which matters if the value is stored or sent as a uint.
	/// </summary>
	public enum pNetState : uint
	{
		PNET_STATE_IDLE = 0,
		PNET_STATE_CONNECTING,
		PNET_STATE_CONNECTED,
        PNET_STATE_GETSERVERINFO,
		PNET_STATE_MAINLOBBY,
		PNET_STATE_LOBBY_STARTING,
		PNET_STATE_LOBBY,
		PNET_STATE_ROOM_STARTING,
		PNET_STATE_ROOM,
		PNET_STATE_ROOM_LEAVING,
		PNET_STATE_PLAY_STARTING,
		PNET_STATE_GAMEPLAY,
		PNET_STATE_PLAY_ENDING,
		PNET_STATE_PLAY_LEAVING,
		PNET_STATE_GLOBAL_CONNECTED
	}

	/// <summary>
	/// Values are explicit, so members can be reordered without changing what is sent or received;
	/// there is no member for 0.
	/// </summary>
	public enum pNetRoomPlayerStatus
	{
		PNET_ROOM_PLAYER_READY = 1,
		PNET_ROOM_PLAYER_UNREADY = 2,
		PNET_ROOM_PLAYER_STARTGAME = 3,
		PNET_ROOM_PLAYER_LEAVING = 4,
		PNET_ROOM_PLAYER_ENTER = 5,
		PNET_ROOM_PLAYER_NEWHOST = 6,
		PNET_ROOM_PLAYER_ENDGAME = 7,
		PNET_ROOM_PLAYER_KICKOUT = 8
	}

	/// <summary>
	/// The underlying type is uint because the failure values exceed int.MaxValue; casting these to
	/// int yields negative numbers.
	/// </summary>
	public enum pNetResult : uint
	{
		/// <summary>
		/// Values follow an HRESULT-like layout: the high bit marks failure, so PNET_S_OK and
		/// PNET_S_FALSE are both successes and every 0x8... value is an error.
		/// </summary>
		PNET_S_OK = 0x00000000,
		PNET_S_FALSE = 0x00000001,
		PNET_E_FAILED = 0x80010001,
		
		/// <summary>
		/// The middle 16 bits appear to group codes by area, e.g. 0x0001 for general and connection
		/// errors, 0x0002 for room errors; new codes should keep the grouping used by their
		/// neighbours.
		/// </summary>
		PNET_E_CONNECTION_FAILED = 0x80012711,
		PNET_E_CONNECTION_BROKEN = 0x80012712,
        PNET_E_LOGIN_CONNECTIONBROKEN = 0x80012713,
		PNET_E_GS_CONNECTTIMEOUT	= 0x80012717,
        PNET_E_GS_NORESPONE = 0x80012718,
		PNET_E_GTS_CONNECTTIMEOUT	= 0x80012719,
		PNET_E_GBLS_CONNECTTIMEOUT	= 0x80012720,
		PNET_E_GAMES_CONNECTTIMEOUT	= 0x80012721,
		PNET_E_CS_CONNECTTIMEOUT	= 0x80012722,

		/// <summary>
		/// These share the low word 0x2711 with PNET_E_CONNECTION_FAILED and differ only in the
		/// area bits, so comparing only the low 16 bits cannot tell them apart.
		/// </summary>
		PNET_E_GS_CONNECTION_FAILED	= 0x80022711,
		PNET_E_CS_CONNECTION_FAILED	= 0x80032711,
		PNET_E_GTS_CONNECTION_FAILED	= 0x80042711,
		PNET_E_GBS_CONNECTION_FAILED	= 0x80052711,

		PNET_E_NO_USERID = 0x80014E21,
		PNET_E_INVALIDPASSWORD = 0x80014E22,
		PNET_E_OTHERPLAYERLOGINING = 0x80014E23,

        /// <summary>
        /// The room and game-server errors continue the low-word sequence 0x4E21 to 0x4E29 from the
        /// login errors, though with area 0x0002 instead of 0x0001.
        /// </summary>
        PNET_E_GS_ROOMTOMAXCOUNT = 0x80024E24,
        PNET_E_GS_ROOMTOMAXUSERS = 0x80024E25,
		PNET_E_GS_INVALIDLEVEL_ROOM = 0x80024E26,
		PNET_E_GS_INVALIDPASSWD_ROOM = 0x80024E27,
		PNET_E_GS_TAKEOUTBYHOST = 0x80024E28,
		PNET_E_GS_ROOMISPLAYING = 0x80024E29,
		PNET_E_GS_PLAYEROUTLINE = 0x800255F1,

        /// <summary>
        /// PNET_E_NOMONEY sits in this group but uses area 0x0001 rather than 0x0007, so a check on
        /// the area bits alone would miss it.
        /// </summary>
        PNET_E_XB_RONGHE_NOCDTIME = 0x80074E2A,
        PNET_E_XB_SKILL_NOCDTIME = 0x80074E2B,
        PNET_E_XB_NOTBUY = 0x80074E2C,
        PNET_E_NOMONEY = 0x80014E2D,
        PNET_E_XB_NOFIRSTSOLDIER = 0x80074E2E,
        PNET_E_XB_NOSECONDSOLDIER = 0x80074E2F,
        PNET_E_XB_LESSFIVE = 0x80074E30,
        PNET_E_XB_SAMESOLDIER = 0x80074E31,

		PNET_E_MATCH_REFUSE = 0x80084E32,
		PNET_E_MATCH_TIMEOUT = 0x80084E33,
		PNET_E_MATCH_OTHERTIMEOUT = 0x80084E34,
		PNET_E_MATCH_OTHERDOWN = 0x80084E35,

		PNET_E_CS_NOPOWER = 0x80097531,
		PNET_E_CS_MIANGANCI = 0x80097532,
		PNET_E_CS_LIMITCOUNT = 0x80097533,

        PNET_E_PVE_NOCREDITS = 0x80100002,
        PNET_E_PVE_NOCHALLENGES = 0x80100003,
        PNET_E_PVE_NORIGHT = 0x80100004,
        PNET_E_PVE_NOFREECHALLENGES = 0x80100005,
        PNET_E_PVE_NOEXTRACHALLEGNES = 0x80100006,
        PNET_E_PVE_BUY_NOCREDITS = 0x80100012,
        PNET_E_PVE_BUY_NODIANQUAN = 0x80100013,
        PNET_E_PVE_BUY_NOCOUNT = 0x80100014,
        PNET_E_PVE_BUY_MAXD = 0x80100015,
	};

    /// <summary>
    /// soldier_level is a short, so levels above 32767 overflow.
    /// </summary>
    public struct soldier_struct {
        public int soldier_id;
        public short soldier_level;
    }

	/// <summary>
	/// The array fields are null in a default-constructed struct and must be allocated before use;
	/// the comments on the bit counts suggest they are indexed by pNetPacketPriority.
	/// </summary>
	public struct pNetStatisitcs 
	{
		/// <summary>
		/// Per-priority counters; length would be NUMBER_OF_PRIORITIES when indexed by priority.
		/// </summary>
		public uint[] messageSendBuffer;
		public uint[] messagesSent;
		
		// # of data bits used for user messages
		public ulong[] messageDataBitsSent;
		// # of total bits used for user messages, includes headers
		public ulong[] messageTotalBitsSent;
		
		// How many acknowledgement messages were sent
		public uint acknowlegementsSent;
		// How many acknowledgement messages are waiting to be sent
		public uint acknowlegementsPending;
		// How many acknowledgement bits were sent
		public ulong acknowlegementBitsSent;
		
		/// <summary>
		/// Resend counters track messages sent again after going unacknowledged, kept apart from
		/// the first-send counts above.
		/// </summary>
		public uint messageResends;
		public ulong messageDataBitsResent; 
		public ulong messagesTotalBitsResent;
		public uint messagesOnResendQueue;
		
		/// <summary>
		/// A split message counts once in numberOfSplitMessages, while totalSplits counts each of
		/// its pieces.
		/// </summary>
		public uint numberOfUnsplitMessages;
		public uint numberOfSplitMessages;
		public uint totalSplits;
		
		public uint packetsSent;
		public ulong encryptionBitsSent;
		public ulong totalBitsSent;
		
		// Sequenced
		public uint sequencedMessagesOutOfOrder;
		public uint sequencedMessagesInOrder;
		
		// Ordered
		public uint orderedMessagesOutOfOrder;
		public uint orderedMessagesInOrder;
		
		public uint packetsReceived;
		/// <summary>
		/// Packets failing the CRC check are counted here in addition to packetsReceived, judging
		/// by the paired bit counters below.
		/// </summary>
		public uint packetsWithBadCRCReceived;
		
		public ulong bitsReceived;
		public ulong bitsWithBadCRCReceived;
		
		public uint acknowlegementsReceived;
		public uint duplicateAcknowlegementsReceived;

		public uint messagesReceived;
		public uint invalidMessagesReceived;
		public uint duplicateMessagesReceived;

		public uint messagesWaitingForReassembly;

		public uint internalOutputQueueSize;
		public double bitsPerSecondSent;
		public double bitsPerSecondReceived;

		public long connectionStartTime;
		
		public bool bandwidthExceeded;

		public bool isInSlowStart;
		
		/// <summary>
		/// Congestion-window limit, meaningful together with isInSlowStart above.
		/// </summary>
		public uint CWNDLimit;

		public uint unacknowledgedBytes;

		public long timeToNextAllowedSend;
		
		public double localSendRate;
		public double localContinuousReceiveRate;
		public double remoteContinuousReceiveRate;

		public double estimatedLinkCapacityMBPS;
	};
}
