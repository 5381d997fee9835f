/// <summary>
/// Gives names to integer text ids; the class holds only public const int fields, with no methods,
/// state or instances needed, so other code writes a name in place of a bare number. A const is
/// substituted into each use site at compile time, so changing a value here reaches a caller only
/// when that caller is rebuilt. Declaration order and the #region blocks have no effect on the
/// values. Many names share one number; those names are the same value once compiled and cannot be
/// told apart. Most values are eight digits in the 10000000 and 10001000 ranges, with smaller
/// groups from 23000000, 24000000, 31000000, 32000000, 34000000 and 36000000, and six names holding
/// 0.
/// </summary>
internal class TextIdDefine
{
    /// <summary>
    /// Starts the 34000000 group, which runs up to 34000013 here; 34000003 is not assigned to any
    /// name in the class.
    /// </summary>
    public const int ID_URL_PP_ANNOUNCE          = 34000000;
	public const int ID_URL_91_ANNOUNCE          = 34000001;
	/// <summary>
	/// Holds 34000002, the same number as ID_URL_PP_FEEDBACK two lines down, so code using either
	/// name gets the identical id.
	/// </summary>
	public const int ID_URL_PP_COMMUNITY         = 34000002;
	public const int ID_URL_PP_FORUM             = 34000004;
	/// <summary>
	/// Repeats 34000002 from ID_URL_PP_COMMUNITY; each const is fixed on its own, so editing one of
	/// the pair does not move the other.
	/// </summary>
	public const int ID_URL_PP_FEEDBACK          = 34000002;
	public const int ID_URL_HOME_PAGE            = 34000005;
    public const int ID_URL_TONGBUTUI_ANNOUNCE   = 34000006;
    public const int ID_URL_KUAIYONG_ANNOUNCE    = 34000007;
	public const int ID_APP_NEED_UPDATE          = 34000008;
	public const int ID_APP_APPSTORE_URL         = 34000009;
	public const int ID_APP_FACEBOOK_URL         = 34000010;
	public const int ID_APP_GOOGLE_NEED_UPDATE   = 34000011;
	public const int ID_VERTIFY_FAIL             = 34000012;
    public const int ID_OTHER_VERTIFY_FAIL       = 34000013;
	/// <summary>
	/// Comes from the 24000000 group although it is declared among 34000000 values; where a const
	/// sits in the file does not affect its number.
	/// </summary>
	public const int ID_ELEMENT_RELATIONSHIP     = 24000008;
	
	/// <summary>
	/// Three consecutive ids, 10001051 to 10001053, declared together outside any region.
	/// </summary>
	public const int ID_OFFICAL_RECHARGE 		 = 10001051;
	public const int ID_GO_WEBSITE 				 = 10001052;
	public const int ID_WEBSITE_DESCRIBE		 = 10001053;
	
	/// <summary>
	/// Holds 10001208, the same as ID_FAILED_SHARE in the gate error region, so both names resolve
	/// to one id.
	/// </summary>
	public const int ID_NEW_ACCOUNT				 = 10001208;
	public const int ID_SERVER_CLOSED			 = 10001209;
	
	/// <summary>
	/// Taken from the 36000000 group, like the main-UI and game-center ids near the end of the
	/// class.
	/// </summary>
	public const int ID_SETTING_BONUS			 = 36000162;
	
	#region common text
	/// <summary>
	/// 10000000 is also held by ID_REFUSE, ID_FORMATION, ID_FRIEND, ID_FOE and ID_91_HELPER; all
	/// six names compile to this single number.
	/// </summary>
	public const int ID_UNKNOW_TEXT = 10000000; //未知的
	
	/// <summary>
	/// Its value 10000818 sits between ID_YINGXIONG_FUBEN_DESCRIBE (10000817) and ID_BIND_SUCCESS
	/// (10000819), though it is declared apart from both.
	/// </summary>
	public const int ID_RANK_DESCRIBE = 10000818;
	
	/// <summary>
	/// ID_DAY to ID_SECOND run 10000256 to 10000259 in order; 10000256 is also ID_UNKNOW_ERROR in
	/// the friend region, so that name and ID_DAY are the same id.
	/// </summary>
	public const int ID_DAY = 10000256;
	
	public const int ID_HOUR = 10000257;
	
	public const int ID_MINUTE = 10000258;
	
	public const int ID_SECOND = 10000259;
	
	/// <summary>
	/// Numerically sits between ID_ALREADY_FOLLOWED (10000274) and ID_NO_PLAYER_TRY_AGAIN
	/// (10000277), although it is grouped with the time units.
	/// </summary>
	public const int ID_MISS = 10000275;
	
	#region tip
	/// <summary>
	/// The tip ids fill 10000644 to 10000650 with no gap, but not in declaration order:
	/// ID_MISSION_SUCCESS (10000646) is declared after ID_HIRE_SUCCESS (10000650).
	/// </summary>
	public const int ID_UPGRADESUCCESS = 10000644;
	public const int ID_UPGRADE_EQUIP_SUCCESS = 10000645;
	public const int ID_OPEN_SLOT = 10000649;
	public const int ID_HIRE_SUCCESS = 10000650;
	public const int ID_MISSION_SUCCESS = 10000646;
	public const int ID_MAIL_ITEM_GET = 10000647;
	public const int ID_SHOPPING_SUCCESS = 10000648;
	
	
	#endregion
	
	#region Item
	#region ShoppingMall
	/// <summary>
	/// The nested regions Item, ShoppingMall, Vit and instance are folding markers only; they
	/// neither scope these names nor change the compiled class.
	/// </summary>
	public const int ID_RECHARGE_SEARCH = 10000834;
	#endregion
	
	#region Vit
	/// <summary>
	/// Holds 10001061, just above ID_SELECT_SELL... range neighbours ID_HAVED_SEND (10001060) and
	/// ID_EXCHANGE_SOUL (10001062).
	/// </summary>
	public const int ID_NO_TIMES_CHALLENGES = 10001061;
	#endregion
	
	#region instance
	
	public const int ID_UNLOCK_CONDITION = 10001029;
	
	/// <summary>
	/// The three instance names and their three descriptions run 10000812 to 10000817 in matching
	/// order, so each description is its name plus 3: 10000812 pairs with 10000815, 10000814 with
	/// 10000817.
	/// </summary>
	public const int ID_JINGYING_FUBEN = 10000812;
	
	public const int ID_SHANGJIN_FUBEN = 10000813;
	
	public const int ID_YINGXIONG_FUBEN = 10000814;
	
	public const int ID_JINGYING_FUBEN_DESCRIBE = 10000815;
	
	public const int ID_SHANGJIN_FUBEN_DESCRIBE = 10000816;
	
	public const int ID_YINGXIONG_FUBEN_DESCRIBE = 10000817;
	
	#region instance shop
	/// <summary>
	/// Shop ids run 10001203 to 10001205; 10001206 and 10001207 are not assigned, and 10001208
	/// belongs to ID_NEW_ACCOUNT and ID_FAILED_SHARE.
	/// </summary>
	public const int ID_SHANGJIN_SHOP = 10001203;
	
	public const int ID_YINGXIONG_SHOP = 10001204;
	
	public const int ID_WORLD_BOSS_SHOP = 10001205;
	#endregion
	
	#endregion
	
	/// <summary>
	/// Shares the WIN_CONDITION stem with WIN_CONDITION_OFFLINE (10000394) but not its prefix; each
	/// name must be written exactly as declared.
	/// </summary>
	public const int ID_WIN_CONDITION_BEAT_BOSS = 10000199;
	#endregion
	#endregion

	#region activity
	/// <summary>
	/// Ids in this region start at 10001101 but are not contiguous: numbers in between, such as
	/// 10001112, 10001113 and most of 10001133 to 10001154, belong to exchange and boss names
	/// declared elsewhere.
	/// </summary>
	public const int ID_ACTIVITY = 10001101;
	public const int ID_ACTIVITY_A_BITE = 10001102;
	public const int ID_ACTIVITY_NEXT_TIME = 10001103;
	public const int ID_ACTIVITY_DESCRIBE = 10001104;
	public const int ID_ACTIVITY_TAG_STRENGTH = 10001105;
	public const int ID_ACTIVITY_TAG_BOSS = 10001106;
	public const int ID_ACTIVITY_TIME_NOT_MATCH = 10001107;
	public const int ID_ACTIVITY_STRENGTH_OVER = 10001108;
	public const int ID_ACTIVITY_SUCCESS_GET_STRENGTH = 10001109;
	public const int ID_ACTIVITY_TIME_NOT_CORRECT = 10001110;
	public const int ID_ACTIVITY_WAITING_NEXT_TIME = 10001111;
	public const int ID_ACTIVITY_STRENGTH_IN_TIME = 10001124;
	public const int ID_ACTIVITY_NOT_AVALIABLE = 10001125;
	/// <summary>
	/// 10001136 is also ID_DAMAGE_REWARD in the boss group, so both names compile to one id.
	/// </summary>
	public const int ID_ACTIVITY_DAMAGE_REWARD = 10001136;
	/// <summary>
	/// 10001144 is also ID_DAMAGE_RANK, declared later with its own trailing comment.
	/// </summary>
	public const int ID_ACTIVITY_DAMAGE_RANK = 10001144;
	public const int ID_ACTIVITY_RANK_REWARD = 10001151;
	public const int ID_ACTIVITY_RECOMENG_SOLDIER = 10001155;
	public const int ID_ACTIVITY_START_CHALLENGE = 10001156;
	public const int ID_ACTIVITY_FRAGMENT_EXCHANGE = 10001157;
	public const int ID_ACTIVITY_RECOMENG_SOLDIER_DESCRIBE = 10001158;
	public const int ID_ACTIVITY_ONE_STARSTONE = 10001159;
	public const int ID_ACTIVITY_TWO_STARSTONE = 10001160;
	public const int ID_ACTIVITY_250_DAMAGE = 10001161;
	public const int ID_ACTIVITY_BATTLE_REVIEW = 10001162;
	public const int ID_ACTIVITY_YESTODAY_RANK = 10001163;
	public const int ID_ACTIVITY_YESTODAY_DAMAGE = 10001164;
	public const int ID_ACTIVITY_RANK_DESCRIBE = 10001165;
	public const int ID_ACTIVITY_CRITICAL_CHALLENGE = 10001166;
	public const int ID_ACTIVITY_NORMAL_CHALLENGE = 10001167;
	public const int ID_ACTIVITY_REFILL_STARSTONE = 10001168;
	public const int ID_ACTIVITY_TO_BEGIN = 10001169;
	public const int ID_ACTIVITY_TO_END = 10001170;
	public const int ID_ACTIVITY_ENDED = 10001171;
	public const int ID_ACTIVITY_OPEN_TIME = 10001172;
	public const int ID_ACTIVITY_MY_RANK = 10001173;
	public const int ID_ACTIVITY_NOT_IN_RANK = 10001174;
	public const int ID_ACTIVITY_BOSS_DEAD = 10001175;
	public const int ID_ACTIVITY_HAVE_STARSTONE = 10001176;
	public const int ID_ACTIVITY_STARSTONE_NOT_ENOUGH = 10001177;
	public const int ID_ACTIVITY_NOT_CHANLLENG_TIME = 10001178;
	public const int ID_ACTIVITY_TODAY_DAMAGE = 10001179;
	/// <summary>
	/// From here the region leaves the 10001101 run and jumps to 10001318.
	/// </summary>
	public const int ID_ACTIVITY_SPECIAL_OFFER = 10001318;
	public const int ID_ACTIVITY_WEEKLY_LIBAO = 10001319;
	public const int ID_ACTIVITY_MONTHLY_LIBAO = 10001320;
	public const int ID_ACTIVITY_LIMIT_WEEKLY_LIBAO = 10001321;
	public const int ID_ACTIVITY_LIMIT_MONTHLY_LIBAO = 10001322;
	public const int ID_ACTIVITY_SPECIAL_OFFER_LIBAO = 10001323;
	public const int ID_ACTIVITY_LIBAO_END_TIME = 10001324;
	public const int ID_ACTIVITY_IMMEDIATELY_BUY_LIBAO = 10001325;
	public const int ID_ACTIVITY_REWARD_LIBAO_TIPS = 10001326;
	public const int ID_ACTIVITY_NEXT_WEEKLY_LIBAO = 10001327;
	public const int ID_ACTIVITY_NEXT_MONTHLY_LIBAO = 10001328;
	/// <summary>
	/// The LIBAO ids fill 10001318 to 10001328; the refresh and start entries continue separately
	/// at 10001369 to 10001371.
	/// </summary>
	public const int ID_ACTIVITY_REFRESH_TIME = 10001369;
	public const int ID_ACTIVITY_START_WEEKLY_LIBAO = 10001370;
	public const int ID_ACTIVITY_START_MONTHLY_LIBAO = 10001371;
	/// <summary>
	/// Recharge and cost ids use 10001329 to 10001343 out of declaration order:
	/// ID_ACTIVITY_TOTAL_COST_GET (10001331) is declared last, and RECHARGE_COUNT (10001336) comes
	/// before COST_COUNT (10001337).
	/// </summary>
	public const int ID_ACTIVITY_TOTAL_RECHARGE = 10001329;
	public const int ID_ACTIVITY_TOTAL_COST = 10001330;
	/// <summary>
	/// 10001343 is the highest id of this run although it is declared third.
	/// </summary>
	public const int ID_ACTIVITY_TOTAL_RECHARGE_GET = 10001343;
	public const int ID_ACTIVITY_GET = 10001332;
	public const int ID_ACTIVITY_GOT = 10001333;
	public const int ID_ACTIVITY_UNREACHED = 10001334;
	public const int ID_ACTIVITY_GO_RECHARGE = 10001335;
	public const int ID_ACTIVITY_TOTAL_COST_COUNT = 10001337;
	public const int ID_ACTIVITY_TOTAL_RECHARGE_COUNT = 10001336;
	public const int ID_ACTIVITY_ACTIVITY_TIME = 10001338;
	public const int ID_ACTIVITY_TO = 10001339;
	public const int ID_ACTIVITY_ACTIVITY_DESCRIBLE = 10001340;
	public const int ID_ACTIVITY_RECHARGE_DESCRIBLE = 10001341;
	public const int ID_ACTIVITY_COST_DESCRIBLE = 10001342;
	public const int ID_ACTIVITY_TOTAL_COST_GET = 10001331;
	/// <summary>
	/// Holds 10001462, far beyond the rest of the region; only the three ids from 10001475 to
	/// 10001477 at the end of the class are higher in this range.
	/// </summary>
	public const int ID_THE_ACTIVITY_END = 10001462;
	#endregion

	#region package
	/// <summary>
	/// ID_PACKAGE_ALL, ID_PACKAGE_ITEM, ID_PACKAGE_EQUIPMENT and ID_GO_EQUIPMENT reuse numbers also
	/// held by other names, while the rest of the region uses ids between 10001068 and 10001097.
	/// </summary>
	public const int ID_PACKAGE = 10001068;
	public const int ID_PACKAGE_ALL = 10000839;
	public const int ID_PACKAGE_ITEM = 10000850;
	public const int ID_PACKAGE_EQUIPMENT = 10000020;
	public const int ID_PACKAGE_CHEST = 10001069;
	public const int ID_SELL_PRICE = 10001070;
	/// <summary>
	/// 10000696 is also ID_GO_EQUIP, so the two names are interchangeable by value.
	/// </summary>
	public const int ID_GO_EQUIPMENT = 10000696;
	public const int ID_SELECT_SELL_NUM = 10001071;
	public const int ID_TOTAL_PRICE = 10001072;
	public const int ID_SINGLE_PRICE = 10001073;
	public const int ID_SUCCESS_SELL = 10001074;
	public const int ID_ITEM_NO_SELL = 10001075;
	public const int ID_ITEM_NOT_EXIST = 10001076;
	public const int ID_ITEM_NUM_LIMIT = 10001077;
	/// <summary>
	/// Declared among 10001070 to 10001077 but holds 10001097, one above ID_NOT_ENOUGH_KEY_OR_CHEST
	/// (10001096).
	/// </summary>
	public const int ID_ARE_YOU_SURE_TO_SELL = 10001097;
	/// <summary>
	/// The chest ids are consecutive, 10001092 to 10001096.
	/// </summary>
	public const int ID_OPEN_CHEST = 10001092;
	public const int ID_OPEN_CHEST_DESCRIBE = 10001093;
	public const int ID_NO_KEY = 10001094;
	public const int ID_NO_CHEST = 10001095;
	public const int ID_NOT_ENOUGH_KEY_OR_CHEST = 10001096;
	#endregion

	/// <summary>
	/// Currency and reward ids cover 10000157 to 10000162, with ID_NULL_REWARD (10000161) declared
	/// after ID_POWER (10000162).
	/// </summary>
	public const int ID_GOLD = 10000157;
	public const int ID_DIAMOND = 10000158;
	/// <summary>
	/// 10000159 is also ID_PLAYER_HONOR.
	/// </summary>
	public const int ID_PRESTIGE = 10000159;
	public const int ID_EXP = 10000160;
	public const int ID_POWER = 10000162;
	public const int ID_NULL_REWARD = 10000161;
	/// <summary>
	/// Sits numerically between ID_FARM (10000469) and ID_BTN_PURCHASE (10000471) rather than near
	/// the ids declared around it.
	/// </summary>
	public const int ID_STRENGTH = 10000470;
	public const int ID_ACCOUNT_BIND = 10000591;
	public const int ID_SWITCHING_ACCOUNT = 10000592;
	public const int ID_CLICK_TO_BING = 10000593;
	public const int ID_FIRST_3_STAR_REWARD = 10000668;
	public const int ID_STRENGTH_RENEW_COUNTDOWN = 10001026;
	public const int ID_TENCARD_COST = 10001027;

	#region farm
	
	/// <summary>
	/// Farm ids are 10001098 to 10001100, directly below the first activity id, 10001101.
	/// </summary>
	public const int ID_FARM_COST_DESCRIBE = 10001098;
	
	public const int ID_FARM_LIMIT_DESCRIBE = 10001099;
	
	public const int ID_FARM_LOCKED = 10001100;
	#endregion

	#region pve
	/// <summary>
	/// Runs 10001314 to 10001317, then 10001389 to 10001393 and 10001397; the gap 10001394 to
	/// 10001396 holds ID_INSTANCE_NOT_CLEAR_LEVEL, ID_SNIPE_SUCCEED_SETTLEMENT_TIP3 and
	/// ID_AUTO_FIGHTTING.
	/// </summary>
	public const int ID_PVE_GIFT_BAG_ID_ERROR = 10001314;
	public const int ID_PVE_EASY_LEVEL_UNLOCK = 10001315;
	public const int ID_PVE_GENERAL_LEVEL_3_STAR = 10001316;
	public const int ID_PVE_GIFT_BAG_GOT = 10001317;
	public const int ID_PVE_FARM_THE_LEVEL = 10001389;
	public const int ID_PVE_FARM_LEVELS = 10001390;
	public const int ID_PVE_NO_3START_NO_FARM = 10001391;
	public const int ID_PVE_FARM_NO_LEVELS = 10001392;
	public const int ID_PVE_FARM_SUCCESS = 10001393;
	public const int ID_PVE_FARM_COST = 10001397;
	#endregion
	
	#region CommonDialogComponent
	/// <summary>
	/// Values in this region lie between 10000000 and 10000464, apart from ID_GETPOWER from the
	/// 36000000 group.
	/// </summary>
	public const int ID_ADD = 10000073;
	
	public const int ID_RANDOM_REWARD = 10000366;
	
	public const int ID_EXIT = 10000167;
	
	public const int ID_DONE = 10000173;
	
	public const int ID_HIRE = 10000077;
	
	public const int ID_TRAINING = 10000011;
	
	public const int ID_UNLOCK = 10000078;
	
	public const int ID_UNSEAL = 10000018;
	
	/// <summary>
	/// 10000145 is also ID_SPEEDUP in the SoldierDetailDialog region.
	/// </summary>
	public const int ID_SPEED_UP = 10000145;
	
	public const int ID_INVITE = 10000095;
	
	public const int ID_UPGRADE = 10000016;

	/// <summary>
	/// The only id in this region taken from the 36000000 group.
	/// </summary>
	public const int ID_GETPOWER = 36000165;
	
	public const int ID_ACCEPT = 10000147;
	
	/// <summary>
	/// 10000000, the same id as ID_UNKNOW_TEXT and four other names.
	/// </summary>
	public const int ID_REFUSE = 10000000;
	
	/// <summary>
	/// 10000059 is also ID_REFRASH in the qualifying region.
	/// </summary>
	public const int ID_REFRESH = 10000059;
	
	public const int ID_SKIP = 10000074;
	
	/// <summary>
	/// 10000464 is shared with ID_FIRST_RECHARGE.
	/// </summary>
	public const int ID_RECHARGE = 10000464;
	
	public const int ID_SOLDIER_EVOLUTION = 10000412;
	
	public const int ID_NEXTCANGET = 10000390;
	#endregion
	
	#region CommonItemComponent
	/// <summary>
	/// The MY and PLAYER triples are not at a fixed offset: the MY ids are 10000790 to 10000792,
	/// while the PLAYER ids reuse the numbers of ID_VIP_LV_TITLE, ID_PRESTIGE and ID_SCORE.
	/// </summary>
	public const int ID_MY_VIP_LEVEL = 10000790;
	
	public const int ID_MY_HONOR = 10000791;
	
	public const int ID_MY_COMBAT_FORCES = 10000792;
	
	public const int ID_PLAYER_VIP_LEVEL = 10000436;
	
	/// <summary>
	/// 10000159, the same as ID_PRESTIGE.
	/// </summary>
	public const int ID_PLAYER_HONOR = 10000159;
	
	/// <summary>
	/// 10000738, the same as ID_SCORE in the barracks region.
	/// </summary>
	public const int ID_PLAYER_COMBAT_FORCES = 10000738;
	
	public const int ID_VIP_LEVEL_DESCRIPE = 10000793;
	
	public const int ID_VIP_LEVEL_DESCRIPE_IN_WINDOW = 10000794;

	public const int ID_MATCHING = 10000795;
	
	/// <summary>
	/// 10000029 is also ID_WINNING.
	/// </summary>
	public const int ID_TODAY_WIN_TIMES = 10000029;
	
	/// <summary>
	/// With ID_MATCHING (10000795) and the next region's single entry (10000796), this fills the
	/// run 10000790 to 10000797 across two regions.
	/// </summary>
	public const int ID_PVP_REWARD_DESCRIPE = 10000797;

	#endregion

	#region pvp common text
	public const int ID_CHANG = 10000796;

	#endregion
	#region	Prompt window
	/// <summary>
	/// ID_SUCCEED (10000023) and ID_SUCCESS (10000119) are separate numbers, so picking one does
	/// not give the other's entry.
	/// </summary>
	public const int ID_OK = 10000045;
	public const int ID_YES = 10000088;
	public const int ID_NO = 10000089;
	public const int ID_VIP = 10000168;
	public const int ID_SUCCEED = 10000023;
	public const int ID_SUCCESS = 10000119;
	public const int ID_FAILED = 10000166;
	/// <summary>
	/// 10000035 is also held by ID_LOGIN_START and ID_START_INSTANCE.
	/// </summary>
	public const int ID_START = 10000035;
	public const int ID_HELLO = 10000208;
	#endregion
	
	public const int ID_TAP_CONTINUE = 10000642;
	
	public const int ID_DATA_ERROR = 10000546;
	
	/// <summary>
	/// ID_TAP_CONTINUE (10000642) and ID_TAP_TO_CONTINUE (10000716) are distinct ids despite the
	/// near-identical names.
	/// </summary>
	public const int ID_TAP_TO_CONTINUE = 10000716;
	
	/// <summary>
	/// 10000265 differs from ID_UNKNOW_ERROR (10000256); the two spellings do not share a value.
	/// </summary>
	public const int ID_UNKNOWN_ERROR = 10000265;
	
	#region Notification
	public const int ID_NOTIFY_ENERGY = 10000102;
	
	/// <summary>
	/// 10000150 and the next line's 10000151 are also held elsewhere: 10000150 by
	/// ID_NOT_ENOUGH_COIN, 10000151 by ID_FAST_BUY_GOLD_FAIL and ID_DIAMOND_IS_NOT_ENOUGH.
	/// </summary>
	public const int ID_NOTIFY_COIN = 10000150;
	
	public const int ID_NOTIFY_DIAMOND = 10000151;
	
	public const int ID_NOTIFY_NEW_SOLDIER = 10000152;
	
	public const int ID_NOTIFY_CONF_SOLDIER = 10000153;
	
	public const int ID_NOTIFY_INVITATION = 10000154;
	
	public const int ID_NOTIFY_POWERSPRING = 10000261;
	
	/// <summary>
	/// The only 36000000-group id in this region.
	/// </summary>
	public const int ID_NOTIFY_GET_GEM_APPID = 36000163;
	#endregion
	
	public const int ID_PVE_STAGE = 10000075;
	#region Battle Map
	/// <summary>
	/// Battle Map ids run from 10000268 to 10000473, then jump to 10001303 to 10001313 for the
	/// drop, difficulty and farm-count entries.
	/// </summary>
	public const int ID_PVE_YINCANGGUAN = 10000268;

	
	public const int ID_PVE_RAID_PRE_LEVEL = 10000461;

	
	public const int ID_PVE_COST_STRENGTH = 10000466;

	public const int ID_STRENGTH_RERISE = 10000467;

	public const int ID_ACTIVE = 10000468;

	/// <summary>
	/// ID_FARM, ID_FARM_TIMES (10001305) and ID_FARM_TIEMS_TODAY (10001312) are three distinct ids;
	/// each name must be used as spelled.
	/// </summary>
	public const int ID_FARM = 10000469;

	public const int ID_STRENGTH_NOT_ENOUGH = 10000472;
	
	public const int ID_STAR_NOT_ENOUGH = 10000473;
	
	public const int ID_MAYBE_GET = 10001303;
	
	public const int ID_FIGHTING = 10001304;
	
	public const int ID_FARM_TIMES = 10001305;
	
	public const int ID_PVE_CHEST = 10001306;
	
	public const int ID_ENEMY_TEAM = 10001307;
	
	public const int ID_MAYBE_DROP_GET = 10001308;

	/// <summary>
	/// The three difficulty labels are consecutive, 10001309 to 10001311.
	/// </summary>
	public const int ID_EASY_LEVEL = 10001309;
	
	public const int ID_GENERAL_LEVEL = 10001310;
	
	public const int ID_DIFFICULT_LEVEL = 10001311;
	
	public const int ID_FARM_TIEMS_TODAY = 10001312;
	
	public const int ID_LIMIT_FARM_TIPS = 10001313;
	
	
	#endregion
	#region PVP text
	public const int ID_CONTIOUNS_WIN_GAMES = 10000155;
	
	/// <summary>
	/// The match modes are one apart, 10000027 and 10000028; the later mode tips are a separate
	/// pair at 10000279 and 10000280.
	/// </summary>
	public const int ID_MATCH_MODE_NORMAL = 10000027;
    public const int ID_MATCH_MODE_ELITE = 10000028;
	public const int ID_ALREADY_GOT_REWARD = 10000156;
	public const int ID_MATCH_TIMEOUT = 10000163;
	public const int ID_JOIN_BATTLE_SOON = 10000164;
	public const int ID_PVP_WELCOME = 10000165;
	#endregion
	#region Foe
	/// <summary>
	/// These three names use an NPC_ prefix instead of ID_ and hold 10000052 to 10000054 in order.
	/// </summary>
	public const int NPC_TALK_CONTENT_ID = 10000052;
	
	public const int NPC_TALK_CHALLENGE_ID = 10000053;
	
	public const int NPC_NOT_AT_ELITE_TIME = 10000054;


	#endregion

	#region PVP 
    /// <summary>
    /// Carries no ID_ prefix, unlike most names in the class.
    /// </summary>
    public const int WIN_CONDITION_OFFLINE = 10000394;
    #endregion
	#region CommonDialog
	public const int ID_GAIN = 10000118;
	
	public const int ID_FREE_UNLOCK = 10000121;
	
	/// <summary>
	/// The only id from the 31000000 group; it differs from ID_REFRASH (10000059) despite the
	/// shared stem.
	/// </summary>
	public const int ID_REFRASH_DETAIL = 31001010;
	#endregion

	/// <summary>
	/// ID_NEXT_HONOR and ID_NEXTHONOR (10000377) are separate numbers; the underscore decides which
	/// id a caller gets.
	/// </summary>
	public const int ID_NEXT_HONOR = 10000278;
	/// <summary>
	/// The trainer unlock ids are consecutive, 10000632 to 10000634.
	/// </summary>
	public const int ID_UNLOCK_TRAINER_TITLE = 10000632;
	public const int ID_UNLOCK_TRAINER_DESC = 10000633;
	public const int ID_JUMP_TRAIN = 10000634;

	#region elite instance
	/// <summary>
	/// Region ids run 10000680 to 10000691 with 10000688 unassigned, then 10000711 to 10000713,
	/// plus three later entries at 10001299, 10001358 and 10001394.
	/// </summary>
	public const int ID_ELITE_INSTANCE = 10000680;
	public const int ID_BOSS_REWARD = 10000681;
	public const int ID_CURRENT_INSANCE_LAYER = 10000682;
	public const int ID_IN_CD_TIME = 10000683;
	public const int ID_BATTLE_ARRAY = 10000684;
	public const int ID_DRAG_SET_BATTLE_ARRAY = 10000685;
	public const int ID_WHICH_BATTLE_ARRAY = 10000686;
	public const int ID_INSTANCE_NOT_OPEN = 10000687;
	public const int ID_MAX_BATTLE_ARRAY_NUM = 10000689;
	public const int ID_ENTER_INSTANCE = 10000690;
	public const int ID_LEVEL_NOT_ENOUGH = 10000691;
	public const int ID_AUTO_SET_BATTLE_ARRAY = 10000711;
	public const int ID_INSTANCE_IS_ERROR = 10000713;
	/// <summary>
	/// ID_INSTANCE_NO_SOLDIER (10000712) is declared after ID_INSTANCE_IS_ERROR (10000713).
	/// </summary>
	public const int ID_INSTANCE_NO_SOLDIER = 10000712;
	public const int ID_INSTANCE_CLEAR_TIMES = 10001299;
	public const int ID_INSTANCE_CLEAR_REMAIN_TIMES = 10001358;
	public const int ID_INSTANCE_NOT_CLEAR_LEVEL = 10001394;
	#endregion

	#region shop
	public const int ID_SHOP = 10000080;
	public const int ID_GEMS = 10000103;
	/// <summary>
	/// 10000062 is also ID_HOTDETAIL further down this region.
	/// </summary>
	public const int ID_TIME_IS_MONEY_ITEMS = 10000062;
	public const int ID_GEM = 10000082;
	public const int ID_LUCKY_DRAW = 10000111;
	public const int ID_BONUS = 10000129;
	public const int ID_HOT = 10000081;
	public const int ID_TREASURE = 10000083;
	public const int ID_LIMIT_CREDIT = 10000135;
	public const int ID_PEDDLER = 10000142;
	public const int ID_FREE_GEMS = 10000146;
	public const int ID_GET_ALL = 10000116;
	/// <summary>
	/// Same 10000062 as ID_TIME_IS_MONEY_ITEMS; the next two detail ids follow at 10000063 and
	/// 10000064.
	/// </summary>
	public const int ID_HOTDETAIL = 10000062;
	public const int ID_DIAMONDEDETAIL = 10000063;
	public const int ID_TREASUREDETAIL = 10000064;
	/// <summary>
	/// The two confirm ids come from the 32000000 group, which the class otherwise uses only for
	/// the shopping limits at 32000511 to 32000516.
	/// </summary>
	public const int ID_CONFIRM_PURCHASE = 32000012;
	public const int ID_CONFIRM_RECHARGE = 32000013;
	public const int ID_BTN_PURCHASE = 10000471;
	public const int ID_BTN_CONSUME_TOTAL = 10000718;
	public const int ID_BTN_RECHARGE_TOTAL = 10000719;
	public const int ID_CONSUME_TOTAL = 10000720;
	public const int ID_RECHARGE_TOTAL = 10000721;
	/// <summary>
	/// Mall tag ids fill 10000844 to 10000850 in order; the last, ID_MALL_TAG_ITEM, also equals
	/// ID_PACKAGE_ITEM.
	/// </summary>
	public const int ID_MALL_TAG_HOT = 10000844;
	public const int ID_MALL_TAG_GEM = 10000845;
	public const int ID_MALL_TAG_FIRST_CHARGE = 10000846;
	public const int ID_MALL_TAG_FIRST_COIN = 10000847;
	public const int ID_MALL_TAG_GIFT = 10000848;
	public const int ID_MALL_TAG_STRENGTH = 10000849;
	/// <summary>
	/// 10000850, shared with ID_PACKAGE_ITEM.
	/// </summary>
	public const int ID_MALL_TAG_ITEM = 10000850;
	#endregion

	#region mailbox
	public const int ID_SYSTEM = 10000115;
	public const int ID_MESSAGE = 10000008;
	public const int ID_MAILBOX = 10000128;
	public const int ID_REVENGE = 10000097;
	public const int ID_REQUEST = 10000113;
	public const int ID_FROM = 10000114;
	public const int ID_BE_FRIEND = 10000124;
	public const int ID_BATTLE_LOG = 10000009;
	#endregion

	/// <summary>
	/// These loose entries mix many ranges; several reuse numbers also held by names elsewhere in
	/// the class.
	/// </summary>
	public const int ID_SEARCHING = 10000049;
	public const int ID_HIRE_NEW_TRAINER = 10000169;
	public const int ID_PLAYER_LEVEL = 10000172;
	/// <summary>
	/// 10000000 again, the same id as ID_UNKNOW_TEXT.
	/// </summary>
	public const int ID_FORMATION = 10000000;
	public const int ID_BARRACKS = 10000010;
	/// <summary>
	/// This and the next five names all hold 0, so they equal one another and sit outside every
	/// numbered group used in the class.
	/// </summary>
	public const int ID_HELLS_EDGE = 0;
	public const int ID_CHANCE = 0;
	public const int ID_THE_VOLCANOS = 0;
	public const int ID_MAORI_JUNGLES = 0;
	public const int ID_CHARMING_FOREST = 0;
	public const int ID_LEVEL_9 = 0;
	public const int ID_MODULE_LOCKED = 10000411;
	public const int ID_NOT_ENYOUGH_ENEGY = 10000416;
	public const int ID_SKILL_CEILING_LEVEL = 10000417;
	public const int ID_TACTIC_MAXIMUM_LEVEL = 10000174;
	public const int ID_REQUIRE_PLAYER_LEVEL = 10000175;
	public const int ID_TACTICS = 10000014;
	public const int ID_REINFORCEMENT_TIP = 10000584;
	public const int ID_SYNTHESIZE_TOTEM = 10000176;
	public const int ID_ALCHEMY = 10000019;
	public const int ID_UNFORTUNATELY = 10000112;
	public const int ID_PROGRESSING = 10000125;
	/// <summary>
	/// 10000020, the same as ID_PACKAGE_EQUIPMENT.
	/// </summary>
	public const int ID_RUNE = 10000020;
	public const int ID_ITEM = 10000067;
	public const int ID_TOTEM = 10000021;
	public const int ID_EQUIP_COMPOUNDNEESS = 10000348;
	public const int ID_ITEM_COMPOUNDNESS = 10000349;
	public const int ID_HINT_NONE_EQUIP = 10000361;
	public const int ID_HINT_NONE_TOOLS = 10000362;
	public const int ID_FILTER_LABEL = 10000363;
	public const int ID_HAS_GOT_TEXT = 10000365;
	/// <summary>
	/// 10000696, the same as ID_GO_EQUIPMENT.
	/// </summary>
	public const int ID_GO_EQUIP = 10000696;
	public const int ID_COMPOUND_COUNT = 10001054;
	public const int ID_COMPOUND_MAX_VALUE = 10001055;
	public const int ID_START_COMPOUND = 10001056;
	public const int ID_OWED_SOLDIER = 10000177;
	public const int ID_UNSEAL_TOTEM = 10000178;
	public const int ID_SELECT = 10000130;
	public const int ID_NETWORK_TIMEOUT = 10000589;
	public const int ID_BUY_STRENGTH = 10000672;
	public const int ID_SUCCESS_BUY_STRENGTH = 10000673;
	/// <summary>
	/// The fast-buy ids are spread out: title 10001301, remaining-times label 10001353, success
	/// 10001198 (also ID_BUY_SUCCESS) and fail 10000151 (also ID_NOTIFY_DIAMOND).
	/// </summary>
	public const int ID_FAST_BUY_GOLD_TITLE = 10001301;
	public const int ID_FAST_BUY_GOLD_REMAINING_TIMES_LABEL = 10001353;
	public const int ID_FAST_BUY_GOLD_SUCCESS = 10001198;
	public const int ID_FAST_BUY_GOLD_FAIL = 10000151;
	public const int ID_LEFT_TIME = 10000131;
	/// <summary>
	/// 10000169, the same as ID_HIRE_NEW_TRAINER.
	/// </summary>
	public const int ID_TRAINER = 10000169;
	public const int ID_FIGHTERS = 10000013;
	public const int ID_TRAINER_TITLE = 10000076;
	public const int ID_GAME_SUSPENDED = 10000084;
	public const int ID_ON = 10000040;
	public const int ID_OFF = 10000041;
	/// <summary>
	/// 10000042, the same as ID_RETREAT in the option window region.
	/// </summary>
	public const int ID_SURRENDER = 10000042;
	/// <summary>
	/// ID_FRIEND and ID_FOE both hold 10000000, so code cannot tell them apart by value.
	/// </summary>
	public const int ID_FRIEND = 10000000;
	public const int ID_FOE = 10000000;
	public const int ID_FOLLOW_US = 10000643;
	public const int ID_INPUT_NAME = 10000179;
	public const int ID_CHECK_NETWORK_AND_RESTART = 10000180;
	public const int ID_CONNECTED_LOGIN_SERVER = 10000181;
	public const int ID_CONNECTING_GATEWAY_SERVER = 10000182;
	public const int ID_CONNECTED_GATEWAY_SERVER = 10000183;
	public const int ID_CONNECTION_FAILED = 10000184;
	/// <summary>
	/// 10000029, the same as ID_TODAY_WIN_TIMES.
	/// </summary>
	public const int ID_WINNING = 10000029;
	public const int ID_ELITE_WINNING = 10000352;
	public const int ID_CANCEL = 10000137;
	/// <summary>
	/// Together with the two mode tips below, these fill 10000279 to 10000282: the mode tips take
	/// 279 and 280, the switch tips 281 and 282.
	/// </summary>
	public const int ID_TIPS_NORMAL2ELITE = 10000281;
	public const int ID_TIPS_ELITE2NORMAL = 10000282;
	public const int ID_TIPS_NORMAL_MODE = 10000279;
	public const int ID_TIPS_ELITE_MODE = 10000280;
	public const int ID_RAID = 10000099;
	public const int ID_YOU_WILL_GAIN = 10000108;
	public const int ID_CHOOSE_REINFORCEMENT = 10000579;
	public const int ID_TIPS_FOR_REIN = 10000580;
	public const int ID_NEXT_STEP = 10000581;
	public const int ID_NO_REIN_TIPS = 10000586;
	/// <summary>
	/// 10000292 is also ID_OTHER_HAS_UNFRIEND_YOU.
	/// </summary>
	public const int ID_FRIEND_NOT_EXIST = 10000292;
	public const int ID_OLD_CHALLENGE_LIST_TIMEOUT = 10000654;
	public const int ID_PVP_OFFLINE_HINTS = 10000722;
	public const int ID_AUTO_DUEL = 10000100;
	public const int ID_ARENA = 10000026;
	public const int ID_MATCH = 10000030;
	public const int ID_TEAM = 10000122;
	public const int ID_OPPONET_PROTECTED = 10000364;
	public const int ID_DAMAGE = 10000046;
	
	#region SelectionDialog text
	public const int ID_PICK_ONCEMORE = 10000697;
	
	/// <summary>
	/// ID_PICK_CARD and ID_PVE_END hold 10000788 and 10000789, directly below the MY ids that start
	/// at 10000790.
	/// </summary>
	public const int ID_PICK_CARD = 10000788;

	
	public const int ID_PVE_END = 10000789;
	#endregion
	
	#region PVP
	/// <summary>
	/// Region names repeat in this class (PVP, CommonDialogComponent, notification); each #region
	/// is its own folding block and repeats neither merge nor conflict.
	/// </summary>
	public const int ID_WORLD_MAP = 10000036;
	
	public const int ID_THE_BARRENS = 10000134;
	
	public const int ID_RECOMMEND = 10000136;

	public const int ID_TIPS_FOR_CLICK_CARD = 10000350;
	#endregion
	
	#region CommonDialogComponent
	/// <summary>
	/// Second region named CommonDialogComponent; none of its ids, 10000079 to 10000583, match
	/// those of the first.
	/// </summary>
	public const int ID_SELECT_HEAD_PIC = 10000101;
	
	public const int ID_PAY_GEM = 10000104;

	public const int ID_INSUFFICIENT_ENERGY = 10000127;
	
	/// <summary>
	/// Distinct from ID_SUMMON_REFRESH_TIME (10000497) and ID_ACTIVITY_REFRESH_TIME (10001369).
	/// </summary>
	public const int ID_REFRESH_TIME = 10000105;
	
	public const int ID_TRAINER_TALENT = 10000079;
	
	public const int ID_REFRESH_NOW = 10000149;
	
	public const int ID_REFRESH_TIPS_TRAINER = 10000171;
	
	public const int ID_UNLOCK_TRAINER_SLOT = 10000170;

	
	public const int ID_TRAINER_OUT_OF_TIME = 10000583;
	#endregion
	
	#region HireDialog
	public const int ID_SPEND_GEM_HIRE = 10000106;
	
	public const int ID_LOSS_RATE = 10000048;
	#endregion
	
	#region FinishDialog
	public const int ID_SPEND_GEM_FINISH_TRAINING = 10000107;
	#endregion
	
	#region SettlementDialog
	/// <summary>
	/// ID_PVE_FARM_TR_AGAIN (10001398) is the one entry in this region from the 10001000 range.
	/// </summary>
	public const int ID_REWARD = 10000117;
	
	public const int ID_RESULT = 10000144;
	
	public const int ID_TIME = 10000047;
	
	public const int ID_CONTINUE = 10000043;
	
	public const int ID_GLAD_TO_HAVE_HELPED = 10000096;
	
	public const int ID_PVE_FARM_TR_AGAIN = 10001398;
	
	public const int ID_GET_NOW = 10000120;
	
	public const int ID_SLOT_UNLOCK = 10000148;
	#endregion
	
	#region SoldierScreen
	/// <summary>
	/// The soldier level cap is 10000123, while the skill cap is 10000298 and the tactic cap
	/// 10000174.
	/// </summary>
	public const int ID_SOLDIER_MAXIMUM_LEVEL = 10000123;
	
	public const int ID_LEVEL_UP_NEED = 10000392;
	
	public const int ID_SOLDIER_SKILL_MAXIMUM_LEVEL = 10000298;
	
	#region notification
	
	public const int ID_SPRING = 10000017;
	
	public const int ID_NEED_HIGHER_LEVEL = 10000209;
	
	public const int ID_NEXT = 10000066;
	
	public const int ID_PER_HOUR = 10000210;
	
	public const int ID_POWER_SPEED = 10000251;
	
	public const int ID_POWER_MAX = 10000252;
	
	public const int ID_POWER_FULL_TIME = 10000253;
	
	/// <summary>
	/// The power ids fill 10000251 to 10000255, but the NEXT pair is swapped: ID_NEXT_POWER_SPEED
	/// is 10000255 and ID_NEXT_POWER_MAX is 10000254.
	/// </summary>
	public const int ID_NEXT_POWER_SPEED = 10000255;
	
	public const int ID_NEXT_POWER_MAX = 10000254;
	#endregion
	
	#endregion
	
	#region SoldierDetailDialog
	public const int ID_DUEL = 10000250;
	
	/// <summary>
	/// Same 10000145 as ID_SPEED_UP.
	/// </summary>
	public const int ID_SPEEDUP = 10000145;
	
	public const int ID_UNSEAL_SOLDIER = 10000211;
	
	public const int ID_UNLOCK_POP = 10000260;
	
	public const int ID_UNLOCK_TOTEM = 10000262;
	#endregion
	
	#region ProtectDialog
	/// <summary>
	/// Protect ids are 10000488, 10000489 and 10000491 with 10000490 unassigned, plus
	/// ID_LEFT_PROTECT_TIME_IS_ZERO at 10000524 and this entry at 10000391.
	/// </summary>
	public const int ID_ENERGY_OVERTOP = 10000391;
	
	public const int ID_BUY_PROTECT_TIME = 10000488;
	
	public const int ID_BUY_PROTECT_TIME_DES = 10000489;
	
	public const int ID_LEFT_PROTECT_TIME_DES = 10000491;
	
	public const int ID_LEFT_PROTECT_TIME_IS_ZERO = 10000524;
	#endregion
	
	#region TaskDialog
	/// <summary>
	/// The almost-full and full energy ids are consecutive, 10000635 and 10000636.
	/// </summary>
	public const int ID_ENERGY_ALMOST_FULL = 10000635;
	
	public const int ID_ENERGY_IS_FULL = 10000636;

	public const int ID_AWARD = 10000031;
	
	public const int ID_ELITE_AWARD = 10000353;
	
	public const int ID_COMING_SOON = 10000143;

	#endregion
	
	#region TaskWindow
	public const int ID_QUEST = 10000001;
	
	public const int ID_MAIN = 10000002;
	
	public const int ID_BRANCH = 10000003;
	
	public const int ID_SUBMIT = 10000005;
	
	/// <summary>
	/// 10000001, the same as ID_QUEST.
	/// </summary>
	public const int ID_MISSION = 10000001;
	
	public const int ID_DAILY = 10000065;
	#endregion

	#region PopWindows
	public const int ID_SKILL = 10000015;
	
	public const int ID_NONE_QUEST = 10000626;
	#endregion	
	#region summon window
	/// <summary>
	/// These two follow ID_FIRST_RECHARGE_1 (10001372) directly.
	/// </summary>
	public const int ID_COMPOUND_CONFIRM = 10001373;
	
	public const int ID_SUMMON_CONFIRM = 10001374;

	#endregion
	
	#region AlchemyResultDialog
	public const int ID_ALCHEMY_WORK_SUCCEED = 10000068;
	
	public const int ID_ALCHEMY_WORK_FAILED = 10000098;
	
	public const int ID_SPEND_GEMS_FINISH_ALCHEMICAL = 10000109;
	
	/// <summary>
	/// ID_YOU_GOT (10000024), ID_HAVE_GOT (10000025) and ID_YOU_GET (10000657) are three separate
	/// ids.
	/// </summary>
	public const int ID_YOU_GOT = 10000024;
	
	public const int ID_ACCELERATE_RATIO = 10000126;
	
	public const int ID_SUCCESS_RATE = 10000133;

	#endregion
	
	#region WarnningDialog
	/// <summary>
	/// 10000110 is also ID_ACCOUNT_CLOSE_TITLE.
	/// </summary>
	public const int ID_CAUTION = 10000110;
	
	public const int ID_FIGHTERS_NOT_COMPLETELY_EMBATTLED = 10000138;
	#endregion
	
	#region Main UI
	
	/// <summary>
	/// 10000086 is also ID_RELOGIN_DIALOG in the next region.
	/// </summary>
	public const int ID_RELOGIN = 10000086;
	
	public const int ID_LEVEL_UP = 10000141;
	
	public const int ID_TIPS = 10000085;
	#endregion
	
	#region UICommonWindow
	/// <summary>
	/// Same 10000086 as ID_RELOGIN.
	/// </summary>
	public const int ID_RELOGIN_DIALOG = 10000086;
	public const int ID_LOADING = 10000044;
	#endregion
	
	#region NPC
	public const int ID_NPC = 10000087;
	#endregion

	#region LoginWindows
	/// <summary>
	/// Login ids draw on 10000035 to 10001364, plus the three agreement ids 36000541 to 36000543.
	/// </summary>
	public const int ID_LOGIN = 10000090;
	
	public const int ID_LOGIN_TEST = 10000091;
	
	public const int ID_LOGIN_ID = 10001363;
	
	public const int ID_LOGIN_PASSWORD = 10001364;

    public const int ID_GAMECENTER_ACCOUNT = 10000094;

    /// <summary>
    /// 10000035, the same as ID_START.
    /// </summary>
    public const int ID_LOGIN_START = 10000035;
	
	public const int ID_SERVER_IS_MAINTENANCE = 10000651;
	
	public const int ID_REGIST = 10001346;
	
	public const int ID_FAST_REGIST = 10001347;
	
	public const int ID_REGIST_ACCOUNTS = 10001348;
	
	public const int ID_ENTER_NAME = 10001349;
	
	public const int ID_ENTER_PWD = 10001350;
	
	public const int ID_LOGIN_NOW = 10001351;
	
	public const int ID_REGIST_TIPS = 10001352;
	
	public const int ID_PLEASE_ENTER_NAME = 10001355;
	
	public const int ID_PLEASE_ENTER_PWD = 10001356;
	
	public const int ID_AGREE_LICENSE = 36000541;
	
	public const int ID_AGREE_OK = 36000542;
	
	public const int ID_AGREE_NO = 36000543;
	
	/// <summary>
	/// ID_USER_NOT_EXIT (10001360) differs from ID_USER_NOT_EXIST (10000233) in the friend region.
	/// </summary>
	public const int ID_USER_NOT_EXIT = 10001360;
	
	public const int ID_PASSWORD_ERROR = 10001361;
	
	public const int ID_USER_IS_EXIT = 10001362;
	#endregion
	
	#region GameOptionWindow
	public const int ID_OPTIONS	= 10000037;
	
	public const int ID_MUSIC = 10000038;
	
	public const int ID_SOUND = 10000039;
	
	/// <summary>
	/// Shares 10000042 with ID_SURRENDER.
	/// </summary>
	public const int ID_RETREAT = 10000042;
	#endregion
	#region FriendSystem
	/// <summary>
	/// Friend ids run mostly upward from 10000217 to 10000277, then continue at 10000360 and from
	/// 10000582 to 10000655.
	/// </summary>
	public const int ID_ADD_FRIEND = 10000217;
	public const int ID_FRIENDS = 10000218;
	public const int ID_FOLLOWS = 10000219;
	public const int ID_FANS = 10000220;
	
	public const int ID_NEW_FRIEND = 10000221;
	
	public const int ID_FOLLOW_LIMIT = 10000222;
	
	public const int ID_FAN_LIMIT = 10000223;
	
	public const int ID_YOU_CAN_EARN = 10000224;
	
	public const int ID_SHARE_CODE = 10000225;
	
	public const int ID_FRIEND_CODE = 10000226;
	
	public const int ID_LUCKY_MEET = 10000227;
	
	public const int ID_SHARING = 10000228;
	
	public const int ID_YOUR_CODE = 10000229;
	
	public const int ID_ADD_FRIEND_CODE = 10000230;
	
	public const int ID_COPY = 10000231;

	public const int ID_CODE_COPIED = 10000232;
	
	/// <summary>
	/// See ID_USER_NOT_EXIT: the two similar names hold different ids.
	/// </summary>
	public const int ID_USER_NOT_EXIST = 10000233;
	public const int ID_SHARE_EARN_COINS = 10000234;
	
	public const int ID_SHARE = 10000235;
	
	public const int ID_FOLLOW = 10000236;
	
	public const int ID_FOLLOWED = 10000237;
	
	public const int ID_LAST_LOGIN = 10000238;
	
	public const int ID_AGO = 10000239;
	
	public const int ID_REALM_WARS = 10000240;
	
	public const int ID_TRAINER_GRADE = 10000241;
	
	public const int ID_UNFRIEND = 10000242;
	
	public const int ID_HIRE_AS_TRAINER = 10000243;
	
	public const int ID_HIRED = 10000244;
	
	public const int ID_ALREADY_EXIST = 10000245;
	
	public const int ID_HIRING_SUCCEEDED = 10000246;
	
	public const int ID_UNFOLLOW = 10000247;
	
	public const int ID_REMOVE = 10000248;
	
	public const int ID_SOCIAL = 10000203;
	
	/// <summary>
	/// 10000150, the same as ID_NOTIFY_COIN.
	/// </summary>
	public const int ID_NOT_ENOUGH_COIN = 10000150;

	/// <summary>
	/// 10000256, the same number as ID_DAY and not ID_UNKNOWN_ERROR (10000265).
	/// </summary>
	public const int ID_UNKNOW_ERROR = 10000256;
	
	public const int ID_IS_HIRED = 10000266;
	
	public const int ID_CONTRACT = 10000267;

	public const int ID_FOLLOW_LIST_FULL = 10000269;
	
	public const int ID_FANS_LIST_FULL = 10000270;
	
	public const int ID_HAVE_NOT_FRIENDS = 10000271;
	
	public const int ID_NOT_FOLLOE_OTHER = 10000272;
	
	public const int ID_NO_ONE_FOLLOE_YOU = 10000273;
	
	public const int ID_ALREADY_FOLLOWED = 10000274;
	
	public const int ID_NO_PLAYER_TRY_AGAIN = 10000277;
	
	public const int ID_FOLLOW_TIPS = 10000360;

    public const int ID_ALREADY_USERD = 10000582;

    public const int ID_SHARE_GIFT = 10000610;

    public const int ID_INVITE_SUCCESS_NUM = 10000611;

    public const int ID_ACTION_RULE = 10000612;

    public const int ID_SHARE_GIFT_TEXT = 10000613;

    public const int ID_SHARE_TEXT = 10000614;

    public const int ID_SHARE_CLICK = 10000615;

    public const int ID_SUCCESS_SHARE = 10000616;

    public const int ID_LATER_TO_SHARE = 10000655;
    #endregion
    #region equip&&soldier
	public const int ID_EQUIP_CANNOT_SELL = 10000619;
	public const int ID_EQUIP_SELL_REQUIRE = 10000620;
	public const int ID_PVE_DAILY_TIMES = 10000621;
	/// <summary>
	/// The two upgrade-fail ids are 10000413 and 10000415; 10000414 is not assigned in the class.
	/// </summary>
	public const int ID_SOLDIER_UPGRADE_FAIL=10000413;
	public const int ID_SOLDIER_UPGRADE_FAIL_SOULCARD = 10000415;

    #endregion
    #region friend
    /// <summary>
    /// Strength gift ids run 10001036 to 10001041, then 10001057 to 10001060.
    /// </summary>
    public const int ID_FRIEND_CAN_GET = 10000695;
    public const int ID_SEND_STRENGTH = 10001036;
    public const int ID_GET_STRENGTH = 10001037;
    public const int ID_SUCCESS_SEND_STRENGTH = 10001038;
    public const int ID_SUCCESS_GET_STRENGTH = 10001039;
    public const int ID_THE_MAX_STRENGTH = 10001040;
    public const int ID_FRIEND_INFO = 10001041;
    public const int ID_GET_MAX_COUNT_DAY = 10001057;
    public const int ID_SEND_MAX_COUNT_DAY = 10001058;
    public const int ID_CAN_NOT_GET = 10001059;
    public const int ID_HAVED_SEND = 10001060;
    public const int ID_MAIL = 10000006;
    #endregion
	/// <summary>
	/// These notices run 10000283 to 10000297 in order, with 10000291 unassigned and 10000292
	/// shared with ID_FRIEND_NOT_EXIST.
	/// </summary>
	public const int ID_HAS_FOLLOWED_YOU = 10000283;
	public const int ID_BECOME_YOUR_FRIEND = 10000284;
	public const int ID_HAS_UNFOLLOWED_YOU = 10000285;
	public const int ID_REMOVE_YOU_FROM_FANS = 10000286;
	public const int ID_HIRED_YOU_AS_TRAINER = 10000287;
	public const int ID_CANNOT_FOLLOW_YOURSELF = 10000288;
	public const int ID_CONTAINS_FRIEND = 10000289;
	public const int ID_HAS_UNFRIEND_YOU = 10000290;
	/// <summary>
	/// 10000292, the same as ID_FRIEND_NOT_EXIST.
	/// </summary>
	public const int ID_OTHER_HAS_UNFRIEND_YOU = 10000292;
	public const int ID_OTHER_FOLLOW_LIST_FULL = 10000293;
	public const int ID_OTHER_BECOME_YOUR_FRIEND = 10000294;
	public const int ID_ONLY_HIRE_ONE_TRAINER = 10000295;
	public const int ID_MAIL_MESSAGE_ONLY_SHOW_NUM = 10000296;
	public const int ID_MAIL_BATTLE_ONLY_SHOW_NUM = 10000297;
	public const int ID_DEFENSE_SUCCEED = 10000367;
	public const int ID_DEFENSE_FAILURE = 10000368;
	public const int ID_OUT_PROTECTION_STATE = 10000393;
	
	public const int ID_THE_MAIL_EXPIRES = 10000551;//邮件过期了
	
	public const int ID_QUALIFYING_DEBEAT = 10000549;
	
	public const int ID_MAIL_OUT_OF_REVENGE_TIME = 10000587;
	#region	Honor levelup
	/// <summary>
	/// The honor ids are consecutive, 10000299 to 10000302.
	/// </summary>
	public const int ID_CRYSTAL_LIFE = 10000299;
	public const int ID_BLUE = 10000300;
	public const int ID_NEXT_HONOR_RANK_NEED = 10000301;
	public const int ID_HONOR_RANK_TOP = 10000302;
	#endregion
	public const int ID_GO_CPMPOUND = 10000410;
	#region	EquipmentScreen
	
	/// <summary>
	/// Equipment screen ids fill 10000303 to 10000325 in order, except ID_REPLENISHMENT (10000317)
	/// is declared before ID_EQUIP_SUCCESS_RATE (10000316).
	/// </summary>
	public const int ID_SELL = 10000303;
	
	public const int ID_INSTALL = 10000304;
	
	public const int ID_EVOLUTION = 10000305;
	
	public const int ID_UNLOAD = 10000306;
	
	public const int ID_ATTACK = 10000307;
	
	public const int ID_DEFENSE = 10000308;
	
	public const int ID_BLOOD = 10000309;
	
	public const int ID_CRITICAL = 10000310;
	
	public const int ID_DODGE = 10000311;
	
	public const int ID_HIT = 10000312;
	
	public const int ID_STRENGTHEN = 10000313;
	
	public const int ID_EQUIP_UPGRADE = 10000314;
	
	public const int ID_INLAY = 10000315;
	
	public const int ID_REPLENISHMENT = 10000317;
	
	public const int ID_EQUIP_SUCCESS_RATE = 10000316;
	
	public const int ID_SALE_PRICE = 10000318;
	
	public const int ID_STRENGTHEN_CEILING = 10000319;
	
	public const int ID_UPGRADE_CEILING = 10000320;
	
	public const int ID_NOT_SUITABLE_EQUIP = 10000321;
	
	public const int ID_SYNTHESIS = 10000322;
	
	public const int ID_EQUIP_SUCCESS = 10000323;
	
	public const int ID_EQUIP_FAILURE = 10000324;
	
	public const int ID_UPGRADE_SUCCESS = 10000325;
	#endregion
	
	#region CommUseString
	/// <summary>
	/// The shortage ids are consecutive, 10000341 to 10000345; ID_MAY_GET_EQUIP jumps to 10000660.
	/// </summary>
	public const int ID_STRENG_STONE_NOT_ENOUGH = 10000341;
	
	public const int ID_UPGRADE_STONE_NOT_ENOUGH = 10000342;
	
	public const int ID_SUPER_UPGRADE_STONE_NOT_ENOUGH = 10000343;
	
	public const int ID_COIN_NOT_ENOUGH = 10000344;
	
	public const int ID_GEMS_NOT_ENOUGH = 10000345;
	
	public const int ID_MAY_GET_EQUIP = 10000660;
	#endregion

    #region EquipSlot Limit
    /// <summary>
    /// Seven consecutive ids, 10000699 to 10000705, ordered melee, magic, range, then cloth,
    /// leather, plate; ID_MELEE to ID_CLOTH (10000731 to 10000736) go melee, ranged, magic, then
    /// plate, leather, cloth, so pairing the two sets by offset does not match.
    /// </summary>
    public const int ID_EQUIP_LIMIT = 10000699;
    public const int ID_EQUIP_LIMIT_MELEE = 10000700;
    public const int ID_EQUIP_LIMIT_MAGIC = 10000701;
    public const int ID_EQUIP_LIMIT_RANGE = 10000702;
    public const int ID_EQUIP_LIMIT_CLOTH = 10000703;
    public const int ID_EQUIP_LIMIT_LEATHER = 10000704;
    public const int ID_EQUIP_LIMIT_PLATE = 10000705;
    #endregion
	
	#region CreateCharacterDialog
	public const int ID_SKILL_UNLOCK = 10000637;
	
	public const int ID_SKILL_RETURN = 10000638;
	#endregion

    #region unlock level
    public const int ID_UNLOCK_MOUDLE_BY_LEVE = 10000628;
	#endregion
	
	#region UpdateMessage
	/// <summary>
	/// The update ids are consecutive, 10000326 to 10000328.
	/// </summary>
	public const int ID_CHECK_UPDATE = 10000326;
	
	public const int ID_UPDATING = 10000327;
	
	public const int ID_INITIALIZING = 10000328;
	#endregion
	
	public const int ID_PP_HELPER = 10000329;
	/// <summary>
	/// Holds 10000000, shared with ID_UNKNOW_TEXT, while ID_PP_HELPER has its own id.
	/// </summary>
	public const int ID_91_HELPER = 10000000;
	public const int ID_NOT_LOGGED_IN = 10000330;
	public const int ID_LOGGED_IN = 10000331;
	public const int ID_TEST_SERVER_1 = 10000332;
	
	//role naming
	public const int ID_INPUT_NAME_HERE = 10000335;
	
	public const int ID_NAME_ALREADY_EXIST = 10000336;
	
	public const int ID_INVALID_CHAR_EXIST = 10000337;
	
	public const int ID_LENGTH_OVERTOP = 10000338;
	
	public const int ID_EMPTY_STRING = 10000339;
	
	/// <summary>
	/// 10000337, the same as ID_INVALID_CHAR_EXIST, so both naming checks map to one id.
	/// </summary>
	public const int ID_SENSITIVE_WORDS = 10000337;
	
	public const int ID_GAME_LOADING = 10000340;
	
	public const int ID_MAIL_CONTENT = 10000334;
	
	public const int ID_SOLDIER_DETAILS = 10000354;//Soldier Info dialog windows
	
	public const int ID_CONNECTION_BROKEN = 10000553;
	
	public const int ID_NOW_ENTER_GAME = 10000554;
	
	public const int ID_PARTNER_ACCOUNTS = 10000555;
	
	public const int ID_CLICK_SERVER_ITEM = 10000556;
	
	/// <summary>
	/// Server list ids fill 10000556 to 10000562 in order.
	/// </summary>
	public const int ID_SERVER_LIST = 10000557;
	
	public const int ID_CURRENT_SERVER = 10000558;
	
	public const int ID_ALL_SERVERS = 10000559;
	
	public const int ID_FLUENCY = 10000560;
	
	public const int ID_FULL = 10000561;
	
	public const int ID_MAINTENANCE = 10000562;
	
	public const int ID_NEW_CHARACTER = 10000578;

	public const int ID_LOGON_FAILED = 10000585;
	
	public const int ID_TONGBU_NAME = 10000622;
	
	public const int ID_INVITE_CODE = 10000629;
	
	public const int ID_INVITE_CODE_REWARD_TIPS = 10000630;
	
	public const int ID_INVITE_CODE_IS_INVALID = 10000641;
	
	public const int ID_SOLDIER_IMMO = 10000663;//兵卡献祭
	
	/// <summary>
	/// Declaration order here is not numeric: ID_SOUL_TEXT (10000664) comes after this 10000665
	/// entry.
	/// </summary>
	public const int ID_IMMO_TIPS = 10000665;//此为该傭兵所持有的最后一张卡牌！小心使用！
	
	public const int ID_SOUL_TEXT = 10000664;
	
	public const int ID_IMMO_SOLDIER_DECS = 10000666;
	
	public const int ID_IMMO_SOUL_DECS = 10000667;

	
	public const int ID_IMMO_SUCCESS = 10000714;//兵卡献祭成功

    public const int ID_HONOR_LEVEL_UP = 10000355;

    public const int ID_HONOR_DES = 10000356;
	
	/// <summary>
	/// 10000110, the same as ID_CAUTION.
	/// </summary>
	public const int ID_ACCOUNT_CLOSE_TITLE = 10000110;
	public const int ID_ACCOUNT_CLOSE_CONTENT = 10000347;
	
	/// <summary>
	/// Login reward ids run 10000369 to 10000384 without a gap; ID_LOGINGET skips to 10000389.
	/// </summary>
	public const int ID_LOGINREWARD = 10000369;
	public const int ID_DAILYLOGIN = 10000370;
	public const int ID_LOGINBOX = 10000371;
	public const int ID_CURVIP = 10000372;
	public const int ID_CURVIPVALUE = 10000373;
	public const int ID_CURVIPREWARD = 10000374;
	public const int ID_GET = 10000375;
	public const int ID_GOT = 10000376;
	public const int ID_NEXTHONOR = 10000377;
	public const int ID_NEXTHONORREWARD = 10000378;
	public const int ID_UPHONOR = 10000379;
	public const int ID_THEDAY = 10000380;
	public const int ID_THECURDAY = 10000381;
	public const int ID_COMEBACK = 10000382;
	public const int ID_NEXTNEED = 10000383;
	public const int ID_WILLGET = 10000384;
	public const int ID_LOGINGET = 10000389;
	
	/// <summary>
	/// These thirteen ids are consecutive, 10000395 to 10000407.
	/// </summary>
	public const int ID_HELPER_NAME = 10000395;
	public const int ID_FREINDLY_REMINDER_TITLE = 10000396;
	public const int ID_ENERGY_NOT_ENYOUGH_TITLE = 10000397;
	public const int ID_MATERIAL_NOT_ENYOUGH_TITLE = 10000398;
	public const int ID_SOLDIER_LV_UP = 10000399;
	public const int ID_SOLDIER_SUMMON = 10000400;
	public const int ID_COMPOUND_EQUIPMENT = 10000401;
	public const int ID_EVOLUTION_SOLDIER = 10000402;
	public const int ID_DUEL_FOR_ENERGY = 10000403;
	public const int ID_GET_ENERGY_NOW = 10000404;
	public const int ID_FRIENDLY_REMINDER_CONTENT = 10000405;
	public const int ID_ENERGY_NOT_ENYOUGH_CONTENT = 10000406;
	public const int ID_MATERIER_NOT_ENYOUGH_CONTENT = 10000407;
	
	public const int ID_SERVICE_INFO = 10000420;
	public const int ID_TITLE_RANK = 10000421;
	public const int ID_KING_OF_PVP = 10000422;
	public const int ID_STAR_OF_CONSUME = 10000423;
	public const int ID_HUNTER_OF_ENERGY = 10000424;
	
	public const int ID_REFRESH_TIME_FOR_TOTAL = 10000425;
	public const int ID_REFRESH_TIME_FOR_WEEK_AND_DAY = 10000426;
	/// <summary>
	/// JUMP and RANK_DES pairs are not at a fixed offset: shop and energy put the description one
	/// above the jump, continue-win puts it one below (10000428 against 10000429), and honor's
	/// description is 10000438.
	/// </summary>
	public const int ID_JUMP_HONOR = 10000427;
	public const int ID_RANK_DES_HONOR = 10000438;
	public const int ID_JUMP_CONTINUE_WIN = 10000429;
	public const int ID_RANK_DES_CONTINUE_WIN = 10000428;
	public const int ID_JUMP_SHOP = 10000430;
	public const int ID_RANK_DES_SHOP = 10000431;
	public const int ID_JUMP_ENERGY = 10000432;
	public const int ID_RANK_DES_ENERGY = 10000433;
	public const int ID_PLAYER_DETAIL = 10000434;
	public const int ID_ATTACK_BARRACK = 10000435;
	/// <summary>
	/// 10000436, the same as ID_PLAYER_VIP_LEVEL.
	/// </summary>
	public const int ID_VIP_LV_TITLE = 10000436;
	public const int ID_OUT_OF_RANKLIST = 10000439;
	public const int ID_TEXT_CONTINUT_WIN = 10000437;
	
	
	public const int ID_CHECK_PLAYER_DETAIL = 10000463;
	
	public const int ID_SEND_TOO_FAST = 10000444;
    public const int ID_CANOT_SEND = 10000445;
    public const int ID_NET_NOT_OK = 10000446;
	
	public const int ID_LEVEL5_CAN_SEND = 10000460;
	#region	chat text
    /// <summary>
    /// 10000839 is also ID_PACKAGE_ALL.
    /// </summary>
    public const int ID_CHAT_TAG_ALL = 10000839;
    public const int ID_CHAT_TAG_PLAYER = 10000840;
    public const int ID_CHAT_TAG_SYSTEM = 10000841;
	#endregion
	public const int ID_ANNOUNCEMENT = 10000440;
	public const int ID_VERSION_INFO_TITLE = 10000441;
	public const int ID_VERSION_INFO_CONTENT = 10000442;
	
	/// <summary>
	/// 10000464, the same as ID_RECHARGE.
	/// </summary>
	public const int ID_FIRST_RECHARGE = 10000464;
	public const int ID_FIRST_RECHARGE_BIG_GIFT = 10000465;
	public const int ID_FIRST_RECHARGE_HAVE_GIFT = 10000474;
	public const int ID_FIRST_RECHARGE_REBATE = 10000475;
	public const int ID_FIRST_RECHARGE_REBATE_TIP = 10000476;
	public const int ID_FIRST_RECHARGE_MALL_TIP = 10000486;
	public const int ID_RECHARGE_MALL = 10000487;
	public const int ID_THE_DAILY_GIFT_BAG = 10000409;
	public const int ID_FIRST_RECHARGE_HERO = 10000832;
	public const int ID_FIRST_RECHARGE_1 = 10001372;
	public const int ID_POWER_FULL = 10000485;
	public const int ID_DELETE = 10000500;
	
	public const int ID_FRIENDLY_SUMMON_TIP = 10001042;
    public const int ID_SUMMON_PURPLE = 10001043;
    public const int ID_SUMMON_GOLDEN = 10001044;
    public const int ID_TEN_CARD_SUMMON_TIP = 10001045;
	
	/// <summary>
	/// Periods go daily, weekly, monthly, so subtracting 32000511 gives 0, 1, 2; each DOWN id is
	/// its period plus 3, e.g. weekly 32000512 pairs with 32000515.
	/// </summary>
	public const int ID_SHOPPING_LIMIT_DAILY = 32000511;
	public const int ID_SHOPPING_LIMIT_WEEKLY = 32000512;
	public const int ID_SHOPPING_LIMIT_MONTHLY = 32000513;
	public const int ID_SHOPPING_LIMIT_DAILY_DOWN = 32000514;
	public const int ID_SHOPPING_LIMIT_WEEKLY_DOWN = 32000515;
	public const int ID_SHOPPING_LIMIT_MONTHLY_DOWN = 32000516;
	
	public const int ID_SUMMON_SOLDIER_TYPE = 10000492;//召唤系列
	public const int ID_SPIRIT_SHOP = 10000493;//灵魂商店
	public const int ID_SUMMON = 10000494;//召唤
	public const int ID_EXCHANGE = 10000495;//兑换
	public const int ID_NOW_REFRESH = 10000496;//立即刷新
	public const int ID_SUMMON_REFRESH_TIME = 10000497;
	public const int ID_USE_SUMMON_TIPS = 10000498;//庇护说明 召唤
	public const int ID_SUMMON_HINTS = 10000723; //召唤功能暂未开启，敬请期待下个版本
	public const int ID_COMPOUND_TIPS = 10000499;//庇护说明 合成
	public const int ID_GENERAL_SUMMON = 10000501;//普通召唤
	public const int ID_ADVANCED_SUMMON = 10000502;//高级召唤
	public const int ID_GOLDEN_SUMMON = 10000503;//圣人召唤
	public const int ID_SUMMON_TIPS = 10000504;//介绍召唤  mc
	public const int ID_FREE_SUMMON_COUNT = 10000505;//每天可免费召唤1次
	public const int ID_SUMMON_NEED_TIME = 10000506;//距离免费召唤还有
	public const int ID_FIRST_SUMMON_GET_BULE = 10000507;//首次召唤必得蓝色以上武将1
	public const int ID_FIRST_SUMMON_GET_PURPLE = 10000508;//首次召唤必得紫色武将1
	public const int ID_NEED_ONE_SUMMON = 10000509;//[ff0000]召唤到一个新武将，将获得50%的碎片[-]
	public const int ID_HAVE_GOT = 10000025;//获得 mc
	public const int ID_NOT_ENOUGH_DIAMOND = 10000511;//钻石不足
	public const int ID_NOT_ENOUGH_SOUL_CARD = 10000512;//碎片不足
	public const int ID_ALREADY_HAVE_SOLDIER = 10000513;//武将已拥有
	public const int ID_COST_ERROR = 10000514;//消耗钻石不正确
	public const int ID_ALREADY_EXCHANGE = 10000515;//已兑换
	public const int ID_TODAY_FREE_TIMES_ZERO = 10000516;
	public const int ID_RAFFLE_TICKET_COUNT = 10000659;//抽奖券余额
	public const int ID_RAFFLE_TICKET_TIPS = 10000658;//抽奖券
	public const int ID_YOU_GET = 10000657;//你获得了
	public const int ID_NOT_ENOUGH_TICKET = 10000802;//抽奖券不足
	/// <summary>
	/// The sell and star ids are 10000618, 10000852 and 10000617; the second sell id is not next to
	/// the first.
	/// </summary>
	public const int ID_EQUIP_SELL=10000618;
	public const int ID_EQUIP_SELL_2=10000852;
	public const int ID_EQUIP_STAR=10000617;
	public const int ID_GET_NEW_SOLDIER = 10000518;//获得新傭兵
	public const int ID_CONVERT_SOUL = 10000519;//转换碎片
	public const int ID_ALREADY_HAVE = 10000520;//已拥有
	public const int ID_X_TAG = 10000521;//X
	public const int ID_GET_NEW_SOUL = 10000522;//获得XX武将的兵魂卡
	public const int ID_NOT_ENOUGH_SOUL = 10000523;//抽卡点数不足
	public const int ID_REFRESH_SOUL = 10000538;//刷新兑换
	/// <summary>
	/// The five grade ids from white to orange are one apart, 10001046 to 10001050, in declaration
	/// order.
	/// </summary>
	public const int ID_GET_WHITE_SOLDIER = 10001046;
	public const int ID_GET_GREEN_SOLDIER = 10001047;
	public const int ID_GET_BLUE_SOLDIER = 10001048;
	public const int ID_GET_PURPLE_SOLDIER = 10001049;
	public const int ID_GET_ORANGE_SOLDIER = 10001050;
	public const int ID_2STAR_TIPS = 10000835;
  public const int ID_3STAR_REWARD = 10000661;
  public const int ID_DAILY_REWORD= 10000662;
	//剧情副本字符串
	public const int ID_SKIP_JUQING=10000706;
  /// <summary>
  /// The four START ids are one apart, 10000707 to 10000710; ID_JUQING_END is 10000675, below all
  /// of them.
  /// </summary>
  public const int ID_JUQING_START1=10000707;
  public const int ID_JUQING_START2=10000708;
  public const int ID_JUQING_START3=10000709;
  public const int ID_JUQING_START4=10000710;
  public const int ID_JUQING_END=10000675;
 	public const int ID_HAS_GOT_DAILY_REWORD=10000670;
	public const int ID_NOT_GOT_DAILY_REWORD=10000669;
 	public const int ID_FORMULA=10000698;
 	
 	public const int ID_SETTING_TITLE = 10000528;   //设置
 	public const int ID_USER_FORUM = 10001365;
	public const int ID_91_COMMUNITY = 10000527;
 	public const int ID_PP_COMMUNITY = 10000550;
 	public const int ID_FEEDBACK = 10001366;
 	public const int ID_TB_COMMUNITY = 10000623;
	
 	public const int ID_BAD_EQUIP = 10000627;
 	
 	/// <summary>
 	/// The exchange-gift ids run 10000530 to 10000536, then 10000539; 10000538 belongs to
 	/// ID_REFRESH_SOUL.
 	/// </summary>
 	public const int ID_EXCHANGE_CODE = 10001367; //兑换码
 	public const int ID_EXCHANGE_GIFT = 10000530;
 	public const int ID_ENTER_EXCHANGE_CODE_ID = 10000531;
 	public const int ID_NOTICE_CHAR_SIZE = 10000532;
 	public const int ID_EXCHANGE_LOGIN = 10000533;
 	public const int ID_EXCHANGE_SUCCESS = 10000534;
 	public const int ID_HAVED_USED = 10000535;
 	public const int ID_INVALID_CODE_ID = 10000536;
 	public const int ID_EXCHANGE_CODE_OUTDATE = 10000539;
 	
 	public const int ID_BUY_HEALTH_POINT_FIALED = 10000542;
 	public const int ID_OPEN_GAME_SERVER = 10000547;
 	public const int ID_OPEN_JINGJICHANG = 10000548;
 	
 	#region qualifying stringfy
 	/// <summary>
 	/// The qualifying ids fill 10000563 to 10000577 in order.
 	/// </summary>
 	public const int ID_STRENGTH_BUY_TITLE = 10000563;
 	public const int ID_STRENGTH_BUY_BUTTON = 10000564;
 	public const int ID_QUALIFYING_TITLE = 10000565;
 	public const int ID_TAG_PAIWEISAI = 10000566;
 	public const int ID_TAG_TOPTEN = 10000567;
 	public const int ID_LAST_QUALIFYING_TIMES = 10000568;
 	public const int ID_GET_REWARD_BTN = 10000569;
 	public const int ID_GET_REWARD_TEXT = 10000570;
 	public const int ID_TARGET_RANKING_CHANGE_QUALIFYING_NOT_EXIT = 10000571;
 	public const int ID_YOUR_RANKING_CHANGE = 10000572;
 	public const int ID_TARGET_RANKING_CHANGE_TRY_AGAIN = 10000573;
 	public const int ID_CAN_BUY_TIMES_IN_ZERO = 10000574;
 	public const int ID_CHALLENGE_TIMES_NOT_ENOUGH = 10000575;
 	public const int ID_GET_REWARD_TOMMOROW = 10000576;
 	public const int ID_TOP_TEN_TEXT = 10000577;
 	/// <summary>
 	/// 10000059, the same as ID_REFRESH.
 	/// </summary>
 	public const int ID_REFRASH = 10000059;
 	public const int ID_CHALLENGE = 10000060;
	
 	#endregion

	public const int ID_I_AM_NO1 = 10000625;
	public const int ID_QUALIFYING_NOTICE = 10000408;	
    public const int ID_POWERSPRING_FULL = 10000631;
	/// <summary>
	/// The one qualifying reset id from the 10001000 range.
	/// </summary>
	public const int ID_QUALIGYING_CHALLENGE_TIMES_RESET_SUCCESS=10001354;
	
	#region	节操
	public const int ID_RECYCLE_SOUL = 10000676; //回收兵魂
	public const int ID_SOLDIER_NOT_EXIT = 10000677;
	public const int ID_NOT_IMMOLATION = 10000678;
	public const int ID_NOT_IMMO_IN_BATTLE = 10000679;
	public const int ID_CONFIRM_IMMO = 10000715;
	public const int ID_IS_THE_LAST_SOLDIER = 10000717;
	/// <summary>
	/// The soldier type ids are consecutive, 10001403 to 10001406.
	/// </summary>
	public const int ID_SOLDIER_TYPE_DETAIL = 10001403;
	public const int ID_SOLDIER_TYPE_WOOD = 10001404;
	public const int ID_SOLDIER_TYPE_WATER = 10001405;
	public const int ID_SOLDIER_TYPE_FIRE = 10001406;
	
	#endregion
	#region	极限副本
	public const int ID_INSTANCE_NEXTLEVEL = 10000694;
	public const int ID_RETURN = 10000693;
	public const int ID_INSTANCE_RESET_OK = 10000842;
	/// <summary>
	/// 10000035, shared with ID_START and ID_LOGIN_START.
	/// </summary>
	public const int ID_START_INSTANCE = 10000035;
	public const int ID_EXCHANGE_SOUL = 10001062;
	public const int ID_CHANGE_TIMES = 10001063;
	public const int ID_MAX_CHANGE_TIMES = 10001064;
	#endregion
	
	#region	新兵营
	/// <summary>
	/// Barracks ids run roughly 10000724 to 10000806, with 10000781, 10000798 and 10000804
	/// unassigned and ID_TO_RISK (10000760) declared before ID_TO_RISK_FOR_HERO_CARD (10000759).
	/// </summary>
	public const int ID_HERO = 10000724;
	public const int ID_HERO_LIST = 10000725;
	public const int ID_HERO_DETAIL = 10000726;
	public const int ID_HERO_UGRADE = 10000727;
	public const int ID_HERO_SKILL = 10000728;
	public const int ID_HERO_STRENGTH = 10000729;
	public const int ID_HERO_EQUIP = 10000730;
	public const int ID_MELEE = 10000731;
	public const int ID_RANGED = 10000732;
	public const int ID_MAGIC = 10000733;
	public const int ID_PLATE = 10000734;
	public const int ID_LEATHER = 10000735;
	public const int ID_CLOTH = 10000736;
	public const int ID_HP = 10000737;
	/// <summary>
	/// 10000738, the same as ID_PLAYER_COMBAT_FORCES.
	/// </summary>
	public const int ID_SCORE = 10000738;
	public const int ID_IMPROVE_SCORE = 10000739;
	public const int ID_TO_BARRACKS = 10000740;
	public const int ID_ALL_HEROES = 10000741;
	public const int ID_IN_BATTLE = 10000742;
	public const int ID_ALL_COLORS = 10000743;
	public const int ID_UNDER_BLUE = 10000744;
	public const int ID_ABOVE_BLUE = 10000745;
	public const int ID_ALL_TYPES = 10000746;
	public const int ID_HERO_NUMBER_LIMIT = 10000747;
	public const int ID_CLICK_FOR_DETAILS = 10000748;
	public const int ID_THE_DETAILS = 10000749;
	public const int ID_HERO_INTRODUCTION = 10000750;
	public const int ID_WHITE_HERO_EVOLVE_1_STAR = 10000751;
	public const int ID_GREEN_HERO_EVOLVE_2_STAR = 10000752;
	public const int ID_BLUE_HERO_EVOLVE_2_STAR = 10000753;
	public const int ID_AFTER_EVOLUTION_FOR_1_STAR = 10000754;
	public const int ID_ADD_ATTRIBUTE = 10000755;
	public const int ID_OBLATION_EXP = 10000756;
	public const int ID_SELECT_EBLUTION_CARD = 10000757;
	public const int ID_TO_SUMMON = 10000758;
	public const int ID_GET_HERO_IN_SUMMON = 10000761;
	public const int ID_TO_RISK = 10000760;
	public const int ID_TO_RISK_FOR_HERO_CARD = 10000759;
	public const int ID_SELECT_BLUE_EBLUTION = 10000762;
	public const int ID_LEVEL = 10000763;
	public const int ID_CHOOSE_UPGRADE_SKILLS = 10000764;
	public const int ID_EVOLUTION_2_STAR_TIPS = 10000765;
	public const int ID_EVOLUTION_3_STAR_TIPS = 10000766;
	public const int ID_GET_SKILL = 10000767;
	public const int ID_SELSECT_3_EVLUTON_CARDS = 10000768;
	public const int ID_AUTOMATIC_UNLOADING_EQUIPMENT = 10000769;
	public const int ID_SELECT_EQUIPMENT = 10000770;
	public const int ID_EQUIPMENT_CONDITION = 10000771;
	public const int ID_THE_SELL = 10000772;
	public const int ID_THE_PRICE = 10000773;
	public const int ID_TO_INSTANCE = 10000774;
	public const int ID_CHALLENGE_BOSS_FOR_EQUIPMENT = 10000775;
	public const int ID_TO_COMPOUND = 10000776;
	public const int ID_MATERIALS_CAN_COMPOUND_EQUIPMENT = 10000777;
	public const int ID_UPGRADE_GEAR = 10000778;
	public const int ID_WIN_STRONG_STONE = 10000779;
	public const int ID_GET_COIN = 10000780;
	public const int ID_LACK_OF_STRONG_STONE = 10000782;
	public const int ID_TO_MALL = 10000783;
	public const int ID_TO_LADDERS = 10000784;
	/// <summary>
	/// Declared without the ID_ prefix.
	/// </summary>
	public const int LACK_OF_THE_COIN = 10000785;
	public const int ID_TO_SWEEP_FOR_COIN = 10000786;
	public const int ID_TO_SWEEP = 10000787;
	public const int ID_NO_SOLDIER = 10000799;
	public const int ID_HAS_EQUIPPED = 10000800;
	public const int ID_HAS_EQUIPPED_IN = 10000801;
	public const int ID_ALL_SCORE = 10000803;
	public const int ID_EVOLUTION_SUCCESS = 10000805;
    public const int ID_NO_SKILL = 10000836;
    public const int ID_CAN_NOT_EVOLUTION_TIPS = 10000837;
    public const int ID_CAN_NOT_EVOLUTION = 10000806;
    /// <summary>
    /// Jumps to the 36000000 group, apart from the rest of the region.
    /// </summary>
    public const int ID_NO_EQUIPMENT = 36000099;
	#endregion

#region	on gate enter game server error handle code
	/// <summary>
	/// Error ids fill 10000819 to 10000831 with 10000828 unassigned; the login and share failures
	/// come from other groups.
	/// </summary>
	public const int ID_BIND_SUCCESS = 10000819; //绑定成功
	public const int ID_ERROR_PARAMS = 10000820; //参数有误
	public const int ID_ERROR_VERIFY_FAILED = 10000821; //验证错误
	public const int ID_ERROR_TIME_OUT = 10000822;//超时
	public const int ID_ERROR_ACCOUNT_NOT_EXIST = 10000823; //账号不存在 请重新登录
	public const int ID_ERROR_ACCOUNT_ALREADY_BIND = 10000824; //账号已绑定
    public const int ID_ERROR_BIND_FAILED = 10000825; //绑定失败
	public const int ID_LOGIN_SUCCESS = 10000826;
	public const int ID_FAILED_LOGIN = 36000145; //登录失败
    /// <summary>
    /// 10001208, the same as ID_NEW_ACCOUNT.
    /// </summary>
    public const int ID_FAILED_SHARE = 10001208;//分享失败
	public const int ID_ERROR_GAME_ID = 10000827; //账号ID格式错误
	public const int ID_ERROR_ACCOUNT_LOCKED = 10000829; //账号被锁定
	public const int ID_ERROR_REGISTER_ACCOUNT_FAILED = 10000830; //注册账号失败
	public const int ID_ERROR_IP = 10000831; //IP 非法
#endregion on gate enter game server error handle code

	/// <summary>
	/// The only id from the 23000000 group.
	/// </summary>
	public const int ID_FRIENDSHIP_POINT = 23000044;
	public const int ID_SERVER_FULL = 10000851;

    #region 奖励商店
    /// <summary>
    /// Reward shop ids fill 10001078 to 10001090 except one; ID_DIAMOND_NOT_ENOUGH (10001079) and
    /// ID_DIAMOND_IS_NOT_ENOUGH (10000151) differ by value.
    /// </summary>
    public const int ID_COST_ITEM_NOT_ENOUGH = 10001078;
    public const int ID_DIAMOND_NOT_ENOUGH = 10001079;
    public const int ID_COST_ITEM_ERROR = 10001080;
    public const int ID_NO_FREE_REFRESH_TIME = 10001081;
    public const int ID_EXCHANGE_SHOP = 10001082;
    public const int ID_SUCCESS_EXCHANGE = 10001083;
    public const int ID_THE_ITEM_NOT_ENOUGH = 10001084;
    public const int ID_HAS_THE_HERO = 10001085;
    public const int ID_THE_ITEM_NOT_EXIST = 10001086;
    public const int ID_AUTOMATIC_REFRESH_TIME = 10001087;
    /// <summary>
    /// 10000151, the same as ID_NOTIFY_DIAMOND and ID_FAST_BUY_GOLD_FAIL.
    /// </summary>
    public const int ID_DIAMOND_IS_NOT_ENOUGH = 10000151;
    public const int ID_INSTANCE_IS_NOT_EXIT = 10001088;
    public const int ID_INSTANCE_NO_LIMIT = 10001089;
    public const int ID_RESET_INSTANCE_TIMES = 10001090;
    #endregion

    #region
    /// <summary>
    /// Sits in a region with no label, which #region allows.
    /// </summary>
    public const int ID_EXCHANGE_PRICE = 10001112;
    #endregion

    #region instance for test
    public const int ID_COUNT = 10001113;
    #endregion
    //boss recommend
    public const int ID_RECOMMEND_TIPS = 10001119;
    //BOSS
    public const int ID_REWARD_RANK = 10001133;
    public const int ID_ENTER_DAMAGE_REWARD_TIPS = 10001134;
    public const int ID_DAMAGE_REWARD_TO_MAILBOX = 10001135;
    /// <summary>
    /// 10001136, the same as ID_ACTIVITY_DAMAGE_REWARD.
    /// </summary>
    public const int ID_DAMAGE_REWARD = 10001136;
    public const int ID_CLEAR_DAMAGE_REWARD = 10001137;
    public const int ID_ALL_DAMAGE_REWARD = 10001138;
    public const int ID_ALL_DAMAGE = 10001265;
	public const int ID_PLAN_DAMAGE_REWARD = 10001139;
	public const int ID_BUY_STAR_STONE = 10001140;
	public const int ID_LACK_OF_STAR_STONE = 10001141;
	public const int ID_NOT_ENOUGH_DAMAGE = 10001142;
	public const int ID_STAR_STONE = 10001143;
	/// <summary>
	/// Also held by ID_ACTIVITY_DAMAGE_RANK.
	/// </summary>
	public const int ID_DAMAGE_RANK = 10001144; //排名奖励
	public const int ID_WORLD_BOSS = 10001145; //世界Boss
	public const int ID_ON_GOING = 10001146; //活动进行中
	public const int ID_WORLD_BOSS_TOP_THREE = 10001147;
	public const int ID_WORLD_BOSS_TO_MAIL = 10001148;
	public const int ID_WORLD_BOSS_REFRESH = 10001149;
	public const int ID_GET_HIGHER_WORLD_NUM = 10001150;
	public const int ID_KILL_BOSS = 10001152; //击杀世界Boss
	public const int ID_ALL_DAMAGE_BOSS_VALUE = 10001153;
	public const int ID_NUM_RANK = 10001154;
	public const int ID_KILLED_REWARD = 10001181;
	public const int ID_HERO_ADD_DAMAGE = 10001182;
	/// <summary>
	/// The ids on this and the next seven lines are consecutive, 10001183 to 10001190.
	/// </summary>
	public const int ID_NOT_IN_TIME_WORLD_BOSS = 10001183; //不在日历时间1
	public const int ID_WORLD_BOSS_BE_KILLED = 10001184; //你已经被击杀2
	public const int ID_STAR_STONE_NOT_RIGHT = 10001185; //星石只有[ff0000]3时[-]和[ff0000]9时[-]才能刷新4
	public const int ID_STAR_STONE_NOT_ENOUGH = 10001186; //星石不足5
	public const int ID_NOT_START_WORLD_BOSS = 10001187; //没有开启6
	public const int ID_KEEP_TRYING = 10001188; //继续挑战7
	public const int ID_BEAT_THE_WORLD_BOSS = 10001189; //击败世界Boss8
	public const int ID_MORE_DAMAGE_MORE_REWARD = 10001190; //伤害越大奖励越高,屠龙的一员9
	
	// 每日首冲活动
	public const int ID_DAILY_FIRST_RECHARGE = 10001191; //每日首冲
	public const int ID_GET_DAILY_RECHARGE_LIBAO = 10001192; // 领取礼包
	public const int ID_DAILY_RECHARGE_LIBAO = 10001193; // 每日首冲礼包
	public const int ID_DAILY_RECHARGE_LIBAO_TIPS = 10001194; // 现在获得：
	public const int ID_GO_TO_RECHARGE = 10001195; // 1: 去充值 2：领取礼包 3：已领取
	public const int ID_HAVE_TO_RECEIVE = 10001196; // 已领取
	public const int ID_GET_SUCCESS = 10001197; // 领取成功
	/// <summary>
	/// 10001198, the same as ID_FAST_BUY_GOLD_SUCCESS.
	/// </summary>
	public const int ID_BUY_SUCCESS = 10001198; // 购买成功
	/// <summary>
	/// 10001199, between ID_BUY_SUCCESS and this entry, is not assigned.
	/// </summary>
	public const int ID_NOT_DAILY_FIRST_RECHARGE = 10001200; // 每日首冲期限未到，无法领取
	
	//战场异常
    public const int ID_DAMAGE_EXCEPTION = 36000019;
    public const int ID_DAMAGE_REWARD_TITLE = 10001210; // 屠龙排名Reward

	// 新图鉴
	public const int ID_ILLUSTRATION = 10001213; // 图鉴
	public const int ID_ILLUSTRATION_SOLDIER_DESCRIPTION = 10001211; // 佣兵描述
	public const int ID_ILLUSTRATION_SKILL_DESCRIPTION = 10001212; // 技能描述
	public const int ID_ILLUSTRATION_UNLOCK = 10001214;
	
    //new device ui
	public const int ID_PVE_ENTRANCE_TIPS = 10001215;
	public const int ID_SPRING_ENTRANCE_TIPS = 10001216;
	public const int ID_BARRACK_INSTANCE_TIPS = 10001217;
	public const int ID_INSTANCE_ENTRANCE_TIPS = 10001218;
	public const int ID_COMPOUND_ENTRANCE_TIPS = 10001219;
	public const int ID_PVP_RANK_TIPS = 10001220;
    public const int ID_RULE_DESCRIBE = 36000177;
    public const int ID_TO_RANKING = 36000178;
    public const int ID_RANK_INFO = 36000179;
    public const int ID_SEARCH_OPPONENT = 36000180;
    public const int ID_RATE_PROGRESS = 36000181;
    public const int ID_GO_TO = 36000182;
    public const int ID_DOING = 36000183;
	
	
	/// <summary>
	/// The three daily-recharge activity ids are consecutive, 10001227 to 10001229.
	/// </summary>
	public const int ID_ACTIVITIES_FIRST_DAILY_RECHARGE = 10001227;
	public const int ID_ACTIVITIES_FIRST_DAILY_RECHARGE_TITLE = 10001228;
	public const int ID_ACTIVITIES_FIRST_DAILY_RECHARGE_CONTENT = 10001229;
    //--活动
	public const int ID_ACTIVITIES_STRENGTH = 10001230;
	public const int ID_ACTIVITIES_STRENGTH_NOT_IN_TIME = 10001231;
	
	public const int ID_ACTIVITIES_DAILY_SIGN = 10001232;
	public const int ID_ACTIVITIES_DAILY_SIGN_TODAY = 10001233;
	/// <summary>
	/// Declared before ID_ACTIVITIES_DAILY_SIGN_WHICH_DAY (10001234) though numerically higher.
	/// </summary>
	public const int ID_ACTIVITIES_DAILY_SIGN_ALREADY_SIGNED = 10001241;
	public const int ID_ACTIVITIES_DAILY_SIGN_WHICH_DAY = 10001234;

	public const int ID_ACTIVITIES_WORLD_BOSS = 10001235;
	//--世界BOSS活动
	public const int ID_ACTIVITIES_WORLD_BOSS_DAMAGE_REWARD_TIPS = 10001244;
	public const int ID_ACTIVITIES_WORLD_BOSS_RANK_REWARD_TIPS = 10001245;
	public const int ID_ACTIVITIES_WORLD_BOSS_RANK_STRING = 10001246;
	public const int ID_ACTIVITIES_WORLD_BOSS_TAGNAME_DAMAGE_REWARD = 10001248; //伤害奖励
	/// <summary>
	/// The current and yesterday rank tags are separate ids, 10001249 and 10001261.
	/// </summary>
	public const int ID_ACTIVITIES_WORLD_BOSS_TAGNAME_RANK_REWARD_CURRENT = 10001249; //排名奖励
	public const int ID_ACTIVITIES_WORLD_BOSS_TAGNAME_RANK_REWARD_YESTODAY = 10001261; //排名奖励
	public const int ID_ACTIVITIES_WORLD_BOSS_DECRIPTION = 10001260;
	public const int ID_ACTIVITIES_WORLD_BOSS_TAGENAME_RANK_RULE = 10001250; //挑战规则
	public const int ID_ACTIVITIES_WORLD_BOSS_MAKE_DAMAGE = 10001251; //造成伤害
	public const int ID_ACTIVITIES_REWARD = 10001243;
	
	//--每日签到
	public const int ID_ACTIVITIES_REWARD_CAN_GET = 10001236;
	public const int ID_ACTIVITIES_REWARD_EMPTY = 10001247;
	
	/// <summary>
	/// Level reward ids fill 10001237 to 10001240 and 10001242, declared in a different order from
	/// their values.
	/// </summary>
	public const int ID_ACTIVITIES_LEVEL_REWARD = 10001237;
	public const int ID_ACTIVITIES_LEVEL_REWARD_CAN_GET = 10001242;
	public const int ID_ACTIVITIES_LEVEL_REWARD_LABEL_PREFIX = 10001238;
	public const int ID_ACTIVITIES_LEVEL_REWARD_ALREADY_GET = 10001240;
	public const int ID_ACTIVITIES_LEVEL_REWARD_NOT_REACHED = 10001239;
	public const int ID_ACTIVITIES_DAMAGE_REWARD_EMPTY = 10001252;
	public const int ID_ACTIVITIES_RANK_REWARD_EMPTY = 10001253;
	
	public const int ID_ACTIVITIES_TODAY_RANK_REWARD = 10001254;
	/// <summary>
	/// Yesterday and today ids are not paired by offset: rank reward 10001263 against 10001254,
	/// ranking 10001256 against 10001264.
	/// </summary>
	public const int ID_ACTIVITIES_YESTERDAY_RANK_REWARD = 10001263;
	public const int ID_ACTIVITIES_ALL_RANK_TIPS = 10001255;
	public const int ID_ACTIVITIES_YESTERDAY_RANKING = 10001256;
	public const int ID_ACTIVITIES_TODAY_RANKING = 10001264;//今日排名
	
	public const int ID_DAMAGE_PLAYER_EMPTY_LIST_TIPS = 10001257;
	public const int ID_ACTIVITIES_TO_SUMMON = 10001258; //开启新活动，去召唤！
	
	public const int ID_ACTIVITIES_MAX_DAMAGE = 10001259;
	
	public const int ID_SYSTEM_GET_SOLDIER_NOTICE = 10001262; // 公告
	
	//新手引导 解锁佣兵出战位置
	public const int ID_SOLDIER_CONF_UNLOCK = 36000164;

	public const int ID_SUMMON_TEN_CARD_ONCE_MORE = 36000174;//来个十连抽
	
	/// <summary>
	/// 36000170 is also ID_SUMMON_TEN_CARD_TO_BARRACK.
	/// </summary>
	public const int ID_SUMMON_TO_BARRACK = 36000170; //您的武将品阶已达上限，无法继续进化了。可以召唤新武将追加阵前出战行列

	public const int ID_EVOLUTION_TEN_CARD_PRICES = 10001300; // 寻访友情抽一次需要0钻石！

	// 活动--泉神代言
	public const int ID_POWER_SPRING_TIP_1 = 10001266; //以下内容来自<name='shuiquan'></name>的本人说明——
	public const int ID_POWER_SPRING_TIP_2 = 10001267; //X小姐授权我，代替她在此处向各位来参加决斗的机士献上特别的祝福
	public const int ID_POWER_SPRING_TIP_3 = 10001268; //也向在战斗中搏杀的大人们致以最高的敬意
	public const int ID_POWER_SPRING_UPGRADE_SKILL = 10001269; //升级技能
	public const int ID_POWER_SPRING_UPGRADE_MAGIC = 10001270; //升级魔法
	public const int ID_POWER_SPRING_TO_RANK_LIST = 10001271; //排行榜
	public const int ID_POWER_SPRING_CURR_POWER = 10001272; //当前泉神之力：
	
	
	//qualifying screen
	public const int ID_QUALIFYING_SCREEN_TO_BARRACK = 10001274; //前往兵营，编队
	public const int ID_QUALIFYING_SCREEN_MY_CONF = 10001275; //我的配置
	public const int ID_QUALIFYING_SCREEN_POWER = 10001276; //战斗力
	public const int ID_QUALIFYING_SCREEN_MY_RANK = 10001277; //我的排名：
	public const int ID_QUALIFYING_SCREEN_REWARD_EXPLAIN = 10001278; //奖励说明
	public const int ID_QUALIFYING_SCREEN_TO_RANK_LIST = 10001279; //前往排行
	public const int ID_QUALIFYING_SCREEN_GET_REWARD = 10001280; //每日2点更新，获取奖励
	public const int ID_QUALIFYING_SCREEN_TODAY_TIMES_REMAINING = 10001281; //今日剩余挑战次数
	public const int ID_QUALIFYING_SCREEN_RESET_TIMES = 10001282; //重置挑战次数
	public const int ID_QUALIFYING_SCREEN_REFRESH = 10001283; //刷新
	/// <summary>
	/// Its comment shows a {0} slot, as does the next line's; if the stored text matches,
	/// formatting it needs one argument.
	/// </summary>
	public const int ID_QUALIFYING_SCREEN_RANK = 10001284; //{0}名
	public const int ID_QUALIFYING_SCREEN_CHALLENGE = 10001285; //挑战{0}名
	
	/// <summary>
	/// Neither neighbour, 10001286 or 10001288, is assigned in the class.
	/// </summary>
	public const int ID_WORLD_TOP_TEN_TITLE = 10001287; // 世界前十战斗力榜Title
	
	
	public const int ID_REWARD_EXPLAIN_DESCRIPTION = 10001289; //每10秒 顺位排名上升1位（瑞魔之风弥漫设置支援，可以快速获得夺冠的机会!)

	/// <summary>
	/// These three ids are consecutive, 10001296 to 10001298.
	/// </summary>
	public const int ID_BE_COMFIRM_PURCHASE = 10001296; // 确定要购买吗！
	public const int ID_BUY = 10001297; // 购买

	public const int ID_GIVE_UP = 10001298; // 放弃
	
	
	/// <summary>
	/// Mall screen ids fill 10001290 to 10001295 in order.
	/// </summary>
	public const int ID_MALL_SCREEN_FIRST_RECHARGE = 10001290; // 购买推荐
	public const int ID_MALL_SCREEN_RECHARGE = 10001291; // 充值推荐
	public const int ID_MALL_SCREEN_BUY_SUCCESS_TIP = 10001292; // 购买成功
	public const int ID_MALL_SCREEN_ALL = 10001293; // 全部
	public const int ID_MALL_SCREEN_CHEST = 10001294; // 礼包
	public const int ID_MALL_SCREEN_CONSUME = 10001295; // 消耗品

	/// <summary>
	/// These ids lie in 36000166 to 36000190; 36000169 is not assigned, and 36000174 belongs to
	/// ID_SUMMON_TEN_CARD_ONCE_MORE.
	/// </summary>
	public const int ID_GAMELOADING_LABEL = 36000168;
	/// <summary>
	/// Same 36000170 as ID_SUMMON_TO_BARRACK.
	/// </summary>
	public const int ID_SUMMON_TEN_CARD_TO_BARRACK = 36000170;
	public const int ID_ENHANCE_EQUIP_CONSUME_STONE = 36000171;
	public const int ID_ENHANCE_EQUIP_CONSUME_COIN = 36000172;
	public const int ID_SOLDIER_DETAIL_LABEL_POWER = 36000173;
	public const int ID_START_GAME = 36000175;
	public const int ID_NOT_ESSENTIAL = 36000176;
	public const int ID_PVE_SETTLEMENT_GET = 36000190;
	public const int ID_SELECT_SACRIFICE_SOLDIER = 36000167;
	public const int ID_FUBEN_MODEL = 36000166;

	public const int ID_PVE_SCREEN_TITLE = 10001357; // 副本界面标题选择Param 1:悬赏 2：英雄 3：世界
	public const int ID_FUBEN_BOUNTY_REWARD_DESCRIPTION = 10001344; // 悬赏副本描述
	public const int ID_FUBEN_HERO_REWARD_DESCRIPTION = 10001345; // 英雄副本描述
	
	// 请留意体力快要溢出了，防止溢出可以继续领取体力礼包！
	public const int ID_ACTIVITIES_STRENGTH_OVER_TIME = 36000540;
	/// <summary>
	/// Directly below the main-UI ids that start at 36000547.
	/// </summary>
	public const int ID_SOLD_OUT = 36000546;
	public const int ID_SNIPE = 10001380;//偷袭
	/// <summary>
	/// Snipe ids use 10001375 to 10001385 with 10001376 unassigned, plus 10001395 for TIP3; several
	/// trailing comments show a {0} slot for a number.
	/// </summary>
	public const int ID_SNIPE_CONFIRM_INFO = 10001379;  //偷袭，荣耀points==>偷袭需要荣耀{0}点
	public const int ID_SNIPE_DEFENSE_SUCCEED = 10001378;//对方成功防守，你失去了{0}荣耀！
	public const int ID_SNIPE_DEFENSE_FAILURE = 10001377;//对方获得{0}荣耀！
	public const int ID_SNIPE_SUCCEED_SETTLEMENT_TIP1 = 10001381;//成功偷袭<name='PVP'></name>,获得了{0}荣耀！
	public const int ID_SNIPE_SUCCEED_SETTLEMENT_TIP2 = 10001375;//成功防守，没有损失荣耀！
	public const int ID_SNIPE_SUCCEED_SETTLEMENT_TIP3 = 10001395;//获得{0}荣耀
	public const int ID_SNIPE_FAILURE_SETTLEMENT_TIP1 = 10001382;//没能战胜你，真遗憾！
	public const int ID_SNIPE_FAILURE_SETTLEMENT_TIP2 = 10001383;//、失去{0}荣耀
	public const int ID_SNIPE_HONOR_NOT_ENOUGH = 10001384;//荣耀不足，偷袭失败！
	public const int ID_SNIPE_HONOR_TARGET_NOT_EXIST = 10001385;//对手不存在，请重试！
    /// <summary>
    /// The six main-UI ids are consecutive, 36000547 to 36000552.
    /// </summary>
    public const int ID_MAINUI_BOTTOM_ARRAY_HERO = 36000547;
    public const int ID_MAINUI_BOTTOM_ARRAY_PACKAGE = 36000548;
    public const int ID_MAINUI_BOTTOM_ARRAY_SOCIAL = 36000549;
    public const int ID_MAINUI_BOTTOM_ARRAY_COMPOUND = 36000550;
    public const int ID_MAINUI_BOTTOM_ARRAY_RANK = 36000551;
    public const int ID_MAINUI_BOTTOM_ARRAY_SETTING = 36000552;
	public const int ID_AUTO_FIGHTTING = 10001396;
	public const int ID_PVP_SCREEN_CONSUME = 36000553;
	
	
	public const int ID_REACH_MAX_HERO_LEVEL_NOTIFY = 10001386;
	
	/// <summary>
	/// 10001475 to 10001477 are the highest 10001000-range ids in the class.
	/// </summary>
	public const int ID_MEMOTY_WARNING = 10001475;
	public const int ID_RESTART_GAME = 10001476;
	public const int ID_CONTINUE_GAME = 10001477;
    
	/// <summary>
	/// 36000554 and 36000555 are the highest values in the class.
	/// </summary>
	public const int ID_GAME_CENTER = 36000554;
	public const int ID_ACCOUNT_LOGIN = 36000555;
}
