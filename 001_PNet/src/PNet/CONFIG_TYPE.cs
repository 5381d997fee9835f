/*
 * Int-backed enum giving every configuration key an explicit, contiguous number from 0 to 33, so
 * the numbers stay fixed however members are reordered. Entries whose summaries mark them as no
 * longer used still hold their numbers. Casting an int to this type yields a named member only for
 * 0 to 33. Any other int is kept as an unnamed value rather than rejected, so callers that switch
 * on it need a default branch.
 */
using System.Timers;
using UnityEngine;

namespace PNet
{
	public enum CONFIG_TYPE : int
	{
		///<summary>体力消耗值</summary>
		STRENGTH	= 0,
		///<summary>可保护小时数</summary>
		PROTECT_HOUR	= 1,
		///<summary>使用保护能量所需钻石数</summary>
		PROTECT_GEM	= 2,
		///<summary>点击签到后多少小时后下次才可以签到</summary>
		SIGN_TIME	= 3,
		///<summary>体力最大值</summary>
		MAX_STRENGTH	= 4,
		///<summary>体力恢复时间</summary>
		STRENGTH_RESUME	= 5,
		///<summary>黑市开始时间1</summary>
		START_TIME1	= 6,
		///<summary>黑市结束时间1</summary>
		END_TIME1	= 7,
		///<summary>黑市开始时间2</summary>
		START_TIME2	= 8,
		///<summary>黑市结束时间2</summary>
		END_TIME2	= 9,
		/// <summary>
		/// Documented by name alone; its value 10 sits between the timing keys and the summon cost
		/// keys.
		/// </summary>
		CARD_ID	= 10,
		///<summary>普通抽一次英雄卡消耗钻石</summary>
		NORMAL_SUMMON	= 11,
		///<summary>高级抽十次英雄卡消耗钻石</summary>
		ANVANCE_TEN_CARD_SUMMON_COST	= 12,
		///<summary>高级抽十次英雄卡消耗钻石</summary>
		GOLDEN_TEN_CARD_SUMMON_COST	= 13,
		///<summary>洗刷石每次增加的概率消耗</summary>
		REFRESH_SOUL_COST	= 14,
		///<summary>本地的PVP体力消耗</summary>
		PVP_STRENGTH_COST	= 15,
		///<summary>离线竞技场体力消耗</summary>
		OFFLINE_PVP_STRENGTH_COST	= 16,
		///<summary>好友礼物id(暂时废弃)</summary>
		SOCAL_GIFT	= 17,
		///<summary>好友切磋id(暂时废弃)</summary>
		SOCAL_FRIENDLY_BATTLE	= 18,
		///<summary>初级召唤道具id或军团礼券id(两者都走这一套)</summary>
		COUPON_ID	= 19,
		///<summary>初级召唤消耗</summary>
		COUPON_ADVANCE_COST	= 20,
		///<summary>高级召唤消耗</summary>
		COUPON_GOLDEN_COST	= 21,
		///<summary>刷新积分赛对方花费的钻石(废弃)</summary>
		QUALIFYING_REFRESH_COST	= 22,
		///<summary>重置英雄本次数时重置所消耗的钻石(生死战已破坏,废弃)</summary>
		RESET_HERO_INSTANCE_TIMES_COST	= 23,
		///<summary>成为好友由屌丝到高富帅需要的等级(废弃)</summary>
		FARM_LEVEL_REQUEST	= 24,
		///<summary>屌丝变白富美的钻石数量（废弃)</summary>
		FARM_GEM_COST	= 25,
		/// <summary>
		/// LUCKSTONE_ID and HEROPIECES_ID take 26 and 27 with no summaries, so only their names
		/// describe them.
		/// </summary>
		LUCKSTONE_ID	= 26,
		HEROPIECES_ID	= 27,
		///<summary>每日充值限制</summary>
		LIMIT_DAILY_RECHANGE_VALUE	= 28,
		///<summary>金钱购买体力上限(废弃)</summary>
		FAST_BUY_GOLD_MAX_TIMES	= 29,
		///<summary>金钱闪电战CD钻石购买</summary>
		SNIPE_DIMOND_COST	= 30,
		///<summary>狙击战CD清除荣誉值消耗数(废弃)</summary>
		SNIPE_HONOR_REMOVE	= 31,
		///<summary>离线挂机开关</summary>
		OFFLINE_GOLD_SWITCH	= 32,
		///<summary>英雄强化最高等级</summary>
		MAX_HERO_LEVEL	= 33,
	};
}
