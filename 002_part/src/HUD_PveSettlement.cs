/*
 * Runs the PvE end-of-match screen, from the star score and end-game request to the card draw.
 * Start rates the match on up to three criteria, keeps the raw values in m_Rate for the detail
 * rows, and sends the end request. CallBackFromHUD then shuffles the soldier cards and calls
 * InitPveReward, which starts InitStars (star animation with an EXP count-up driven by Update) and
 * initDetail (criteria rows, optional daily reward, then the card board). A free click or
 * StartPaidPickCard starts a highlight spin in Update over the shared index.
 * SetHighlightToTargetSoldierCard ends the spin and records the card in picked_soldier_index_list,
 * so later spins skip it.
 */
using PNet;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HUD_PveSettlement : MonoBehaviour
{
	private const float SHOW_STAR = 0.5f;

	private const float NEXT_STAR = 0.8f;

	public GameObject m_background;

	public GameObject m_randomReward;

	public GameObject m_star;

	public GameObject m_detailReward;

	public GameObject m_Stars;

	/// <summary>
	/// Container of the card slots named "0" to "5"; cached in Awake and used by every highlight
	/// and mark lookup.
	/// </summary>
	private GameObject m_card;

	/// <summary>
	/// Star score from 0 to 3, computed once in Start; it drives both the reported score and how
	/// many stars InitStars animates.
	/// </summary>
	private short m_score;

	/// <summary>
	/// Cleared-level count taken in Start before the request goes out; InitPveReward compares it
	/// with the refreshed dictionary size to detect a newly cleared level.
	/// </summary>
	private int m_preCount;

	/// <summary>
	/// EXP count-up clock in seconds, running from 0 to 2; Update bumps it to 3 once it reaches 2,
	/// so the count-up stops.
	/// </summary>
	private float time;

	private int curExp;

	private int m_totalEXP;

	private bool startMove;

	private bool paidpick;

	private int the_pick_time;

	private Dictionary<int, short> m_preLevelDic = new Dictionary<int, short>();

	private Dictionary<int, short> m_curLevelDic = new Dictionary<int, short>();

	private RandomRewardInfo m_random_reward = default(RandomRewardInfo);

	private PVEEndInfo m_pve_end_info = default(PVEEndInfo);

	/// <summary>
	/// Pairs of value and limit filled by newGetScore: [0] and [1] hold the damage percent and its
	/// cap, [2] and [3] the duration and time cap, [4] and [5] the loss percent and its cap.
	/// setItemDetail reads them back by row.
	/// </summary>
	private float[] m_Rate = new float[6];

	private float preTime;

	private float curTime;

	/// <summary>
	/// Running highlight position for the spin; it only grows, and cards are addressed as index %
	/// divider.
	/// </summary>
	private int index;

	/// <summary>
	/// Card positions (not soldier ids) already won on this screen; TryFilterSoldierID and
	/// FilterSoldierID use it so a won card is never chosen again.
	/// </summary>
	private List<int> picked_soldier_index_list = new List<int>();

	/// <summary>
	/// Blocks repeated paid-pick requests; it is cleared on click and set again only when a spin or
	/// the last-card path finishes.
	/// </summary>
	public bool canclick = true;

	/// <summary>
	/// Seconds between highlight steps; every spin starts at 0.1 and Update lengthens it.
	/// </summary>
	private float interval_time = 0.1f;

	private int picked_soldier_index = -1;

	/// <summary>
	/// Card position where the current spin must stop, or -1 before a matching soldier is found.
	/// </summary>
	private int target_soldier_index = -1;

	private List<SoldierId> m_soldierIDlist = new List<SoldierId>();

	/// <summary>
	/// Cost of the next paid pick, shown on the paid button; 0 hides that button after a pick.
	/// </summary>
	private int next_credit = 1;

	private int got_soldierId;

	/// <summary>
	/// Number of cards on the board, set in CallBackFromHUD and used as the modulus for every card
	/// position.
	/// </summary>
	private int divider;

	/// <summary>
	/// While true, Update advances the highlight each interval.
	/// </summary>
	private bool start_random_pick;

	/// <summary>
	/// Copied from uiAttachment in InitPveReward; a value of 1 selects the daily three-star reward
	/// path in initDetail and IsCanGet3StarReward.
	/// </summary>
	public int first3star;

	public PVE3StarReward2 daily3StarReward = default(PVE3StarReward2);

	/// <summary>
	/// Writes the fixed localized captions and caches the card container once, before OnEnable and
	/// Start run.
	/// </summary>
	private void Awake()
	{
		transform.FindChild("RewardDetail/Detail/item0/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000046));
		transform.FindChild("RewardDetail/Detail/item2/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000048));
		transform.FindChild("RewardDetail/Detail/item1/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000047));
		m_randomReward.transform.FindChild("Button_return/Label_continue").GetComponent<TotemUILabel>().SetText(new TotemString(10000789));
		m_randomReward.transform.FindChild("ChouPai/Label_continue").GetComponent<TotemUILabel>().SetText(new TotemString(10000788));
		m_randomReward.transform.FindChild("ChouPaiGem/Label_continue").GetComponent<TotemUILabel>().SetText(new TotemString(10000697));
		m_randomReward.transform.FindChild("ChouPaiGem/Onecmore").GetComponent<TotemUILabel>().SetText(new TotemString(10000697));
		m_card = m_randomReward.transform.FindChild("Cards").gameObject;
		transform.Find("Stars2Tips").GetComponent<TotemUILabel>().SetText(new TotemString(10000835));
	}

	/// <summary>
	/// Runs on every activation: the pick cost goes back to 1 and the two-star tip starts hidden.
	/// </summary>
	private void OnEnable()
	{
		next_credit = 1;
		transform.Find("Stars2Tips").gameObject.SetActive(false);
	}

	private void Start()
	{
		start_random_pick = false;
		canclick = true;
		// The previous count and dictionary must be read before the request is sent so that
		// InitPveReward can compare them with the refreshed state.
		m_preCount = GameController.Instance.OldPVECount;
		m_preLevelDic = pNet.Instance.GetPVEDic();
		m_score = newGetScore();
		SendPveEndRequest();
	}

	/// <summary>
	/// Builds the card board from pNet's end-of-match soldier list, finds the card holding the
	/// soldier already won, sets the pick cost, and then starts the reward display. It draws
	/// distinct random numbers from 0 to 5, one per list entry, and uses them as indexes, so a
	/// six-entry list comes out in a shuffled order. target_soldier_index is the first shuffled
	/// position whose soldier_id equals get_soldierId.
	/// </summary>
	public void CallBackFromHUD(int get_soldierId, int nextcredit)
	{
		got_soldierId = get_soldierId;
		List<SoldierId> pveEndSoldierList = pNet.Instance.GetPveEndSoldierList();
		List<int> list = new List<int>();
		while (list.Count < pveEndSoldierList.Count)
		{
			int item = UnityEngine.Random.RandomRange(0, 6);
			if (!list.Contains(item))
			{
				list.Add(item);
			}
		}
		for (int i = 0; i < list.Count; i++)
		{
			m_soldierIDlist.Add(pveEndSoldierList[list[i]]);
		}
		for (int j = 0; j < m_soldierIDlist.Count; j++)
		{
			if (m_soldierIDlist[j].soldier_id == got_soldierId)
			{
				target_soldier_index = j;
				break;
			}
		}
		next_credit = nextcredit;
		divider = m_soldierIDlist.Count;
		m_randomReward.transform.FindChild("ChouPaiGem/Cost").GetComponent<TotemUILabel>().SetText(new TotemString(nextcredit.ToString()));
		HLog.LogError("divider=== " + divider + "   target_soldier_index =  " + target_soldier_index + "   get_soldierId == " + get_soldierId);
		transform.FindChild("BG").gameObject.SetActiveRecursively(true);
		HLog.Log("------------------------------------>>>> PVEEND" + GameController.Instance.LocalPlayer.CurrentLevelId);
		InitPveReward(GameController.Instance.m_PVERewardInof);
		// A loss only swaps the two banner sprites; the rest of the screen works the same way.
		if (!GameController.Instance.is_local_player_win)
		{
			transform.FindChild("BG/BG_banner_left").GetComponent<UISprite>().spriteName = "BG_banner_defeat";
			transform.FindChild("BG/BG_banner_right").GetComponent<UISprite>().spriteName = "BG_banner_defeat";
		}
	}

	/// <summary>
	/// Stores the score on GameController and sends it with the level id and duration. On
	/// survive-for-a-time levels the reported duration is the level's WinValue, not the elapsed
	/// time, which matches how newGetScore judges the time criterion.
	/// </summary>
	private void SendPveEndRequest()
	{
		GameController.Instance.PVEScore = m_score;
		HLog.Log("------------------------- myScore = " + m_score);
		int durationTime = (int)GameController.Instance.DurationTime;
		HLog.LogError("  CurrentMapId : " + GameController.Instance.LocalPlayer.CurrentMapId + "  CurrentLevelId : " + GameController.Instance.LocalPlayer.CurrentLevelId);
		NewAILevelTemplate newAILevelByLevelID = GameConf.Instance.GetNewAILevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId, GameController.Instance.LocalPlayer.CurrentLevelId);
		if (newAILevelByLevelID != null && newAILevelByLevelID.WinCondition == NewAILevelTemplate.eWinCondition.eLimitTimeAlive)
		{
			durationTime = newAILevelByLevelID.WinValue;
		}
		pNet.Instance.SendPVEEndGameRequest(GameController.Instance.LocalPlayer.CurrentLevelId, PVE_RESULT_TYPE.PVE_RESULT_WIN, m_score, durationTime, 1);
		HLog.Log("------------------------------------>>>> PVEEND" + GameController.Instance.LocalPlayer.CurrentLevelId);
	}

	/// <summary>
	/// Awards one star for each criterion met: damage taken as a percent of max HP, duration, and,
	/// in single player only, own soldier-star losses as a percent of the enemy's. If the level
	/// template is missing, the score is 0 and m_Rate is left as it is.
	/// </summary>
	private short newGetScore()
	{
		short stars = 0;
		NewAILevelTemplate newAILevelByLevelID = GameConf.Instance.GetNewAILevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId, GameController.Instance.LocalPlayer.CurrentLevelId);
		if (newAILevelByLevelID != null)
		{
			int heroHP = GameController.Instance.Players[GameController.Instance.LocalPlayer.Seat].HeroHP;
			// After a level-up, max HP comes from the grow-up template for FirstNewPlayerLevel - 1
			// instead of the current HeroHP.
			if (GameController.Instance.IsPlayerLevelup)
			{
				heroHP = GameConf.Instance.GetHeroGrowUpTemplateByLevel(GameController.Instance.FirstNewPlayerLevel - 1).m_iHp;
			}
			float lastHP = GameController.Instance.LastHP;
			// Example: max 1000 and last 700 give (1000 - 700) / 1000 * 100 = 30 percent, which
			// earns a star when arrScoreDefine[0] is 30 or more.
			float damagePercent = (float)(heroHP - lastHP) / (float)heroHP * 100f;
			HLog.LogError("total = " + heroHP + " cur " + lastHP);
			if (damagePercent <= newAILevelByLevelID.arrScoreDefine[0])
			{
				stars = (short)(stars + 1);
			}
			m_Rate[0] = damagePercent;
			m_Rate[1] = newAILevelByLevelID.arrScoreDefine[0];
			float durationTime = GameController.Instance.DurationTime;
			if (newAILevelByLevelID.WinCondition == NewAILevelTemplate.eWinCondition.eLimitTimeAlive)
			{
				durationTime = newAILevelByLevelID.WinValue;
			}
			HLog.Log("------- myTime = " + durationTime + " tarTime = " + newAILevelByLevelID.arrScoreDefine[1]);
			// Both sides are truncated to whole seconds, so a duration of 95.9 passes a limit of
			// 95.
			if ((int)durationTime <= (int)newAILevelByLevelID.arrScoreDefine[1])
			{
				stars = (short)(stars + 1);
			}
			m_Rate[2] = durationTime;
			m_Rate[3] = newAILevelByLevelID.arrScoreDefine[1];
			if (GameController.Instance.IsSinglePlayer)
			{
				int ownLostStars = GameController.Instance.getPlayerBySeat(0).m_iLoseSoldierStars;
				// The enemy count is clamped to at least 1 so the ratio never divides by zero.
				// Example: 4 lost against 10 gives 40 percent.
				int enemyLostStars = Mathf.Max(GameController.Instance.getPlayerBySeat(1).m_iLoseSoldierStars, 1);
				float lossPercent = (float)ownLostStars * 100f / (float)enemyLostStars;
				if (lossPercent <= newAILevelByLevelID.arrScoreDefine[2])
				{
					stars = (short)(stars + 1);
				}
				m_Rate[4] = lossPercent;
				m_Rate[5] = newAILevelByLevelID.arrScoreDefine[2];
			}
		}
		else
		{
			stars = 0;
		}
		return stars;
	}

	/// <summary>
	/// Copies the end info into local state, detects a newly cleared level, and starts the two
	/// display coroutines by name so they run side by side. It is invoked from CallBackFromHUD,
	/// after Start has captured m_preCount.
	/// </summary>
	public void InitPveReward(PVEEndInfo pve_end_info)
	{
		first3star = uiAttachment.Instance.first3star;
		daily3StarReward = uiAttachment.Instance.daily3StarReward;
		HLog.Log("4444 : InitPveReward called times  +1 ");
		m_pve_end_info = pve_end_info;
		m_random_reward.random_reward_count = pve_end_info.random_reward_count;
		m_random_reward.random_reward_id = pve_end_info.random_reward_id;
		m_random_reward.random_reward_type = pve_end_info.random_reward_type;
		m_random_reward.item_type = pve_end_info.itemType;
		time = 0f;
		m_background.SetActiveRecursively(true);
		m_Stars.SetActiveRecursively(true);
		// The base EXP is both the count-up target in Update and the final value written by
		// setEXP.
		m_totalEXP = m_pve_end_info.base_exp;
		m_curLevelDic = pNet.Instance.GetPVEDic();
		HLog.Log("-------pre = " + m_preLevelDic.Count + " cur = " + m_curLevelDic.Count + "---" + m_preCount);
		if (m_curLevelDic.Count > m_preCount)
		{
			GameController.Instance.IsRaidedNewLevel = true;
		}
		StartCoroutine("InitStars");
		StartCoroutine("initDetail");
		HiccupPlayer localPlayer = GameController.Instance.GetLocalPlayer();
		int durationTime = (int)GameController.Instance.DurationTime;
		NewAILevelTemplate newAILevelByLevelID = GameConf.Instance.GetNewAILevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId, GameController.Instance.LocalPlayer.CurrentLevelId);
		if (newAILevelByLevelID != null && newAILevelByLevelID.WinCondition == NewAILevelTemplate.eWinCondition.eLimitTimeAlive)
		{
			durationTime = newAILevelByLevelID.WinValue;
		}
		int minutes = durationTime / 60;
		int seconds = durationTime % 60;
		string timeText = string.Empty;
		timeText = ((minutes >= 10) ? (string.Empty + minutes + ":") : ("0" + minutes + ":"));
		timeText = ((seconds >= 10) ? (timeText + seconds) : (timeText + "0" + seconds));
		m_detailReward.SetActiveRecursively(true);
		HLog.Log("547log-----nPveeNDshowlog = " + -1);
		GameController.Instance.nPVEEndShowLoading = -1;
	}

	/// <summary>
	/// Runs the detail timeline. After 0.2 s it slides in the three criteria rows 0.3 s apart. Next
	/// come the two-star tip or, after another 2 s, the daily three-star reward rows in place of
	/// the criteria. Then 5.5 s pass (plus 2 s when the tip is shown) before InitSoldierCard swaps
	/// in the card board. With no daily reward and no tip, this is about 0.2 + 0.9 + 5.5 = 6.6 s.
	/// </summary>
	private IEnumerator initDetail()
	{
		m_detailReward.transform.FindChild("DailyLab").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
		yield return (object)new WaitForSeconds(0.2f);
		// Unity's bool conversion also fails for a destroyed object, so the steps stop if the
		// panel is gone after the wait.
		if ((bool)m_detailReward)
		{
			Transform parent = m_detailReward.transform.FindChild("Detail");
			UILabel lab = m_detailReward.transform.FindChild("exp").GetComponent<UILabel>();
			string expText = m_totalEXP.ToString();
			string startNum = string.Empty;
			int i = 0;
			while (i < expText.Length)
			{
				startNum += "0";
				i++;
			}
			if ((bool)parent)
			{
				int j = 0;
				while (j < 3)
				{
					GameObject detailItem = parent.FindChild("item" + j).gameObject;
					if ((bool)detailItem)
					{
						// Each row's text comes from the m_Rate pair that newGetScore filled for
						// that criterion.
						setItemDetail(detailItem, j);
						TweenPosition detailTween = detailItem.GetComponent<TweenPosition>();
						if ((bool)detailTween)
						{
							detailTween.active = true;
							detailTween.Toggle();
							yield return (object)new WaitForSeconds(0.3f);
						}
					}
					j++;
				}
			}
			if (first3star == 1)
			{
			}
			else if (first3star != 1 && GameController.Instance.GetLocalPlayer().Level > GlobalDef.Pve2StarLevel)
			{
				transform.Find("Stars2Tips").gameObject.SetActive(true);
			}
			Transform dailyreward = m_detailReward.transform.FindChild("DailyReward");
			// The daily reward replaces the criteria rows only when the first-three-star flag is
			// set and the reward has some content.
			if ((bool)dailyreward && first3star == 1 && IsCanGet3StarReward())
			{
				yield return (object)new WaitForSeconds(2f);
				parent.gameObject.SetActive(false);
				m_detailReward.transform.FindChild("Sprite (exp)").gameObject.SetActive(false);
				m_detailReward.transform.FindChild("exp").gameObject.SetActive(false);
				m_detailReward.transform.FindChild("DailyLab").GetComponent<TotemUILabel>().SetText(new TotemString(10000668, Color.yellow));
				dailyreward.FindChild("item0/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000157));
				dailyreward.FindChild("item0/Value").GetComponent<TotemUILabel>().SetText(new TotemString("X " + daily3StarReward.base_coin));
				dailyreward.FindChild("item1/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000160));
				dailyreward.FindChild("item1/Value").GetComponent<TotemUILabel>().SetText(new TotemString("X " + daily3StarReward.base_exp));
				UISprite m_icon = dailyreward.FindChild("item2/icon").GetComponent<UISprite>();
				TotemUILabel m_number = dailyreward.FindChild("item2/Value").GetComponent<TotemUILabel>();
				TotemUILabel m_name = dailyreward.FindChild("item2/Name").GetComponent<TotemUILabel>();
				SetRewardPic(daily3StarReward.reward_type.GetHashCode(), daily3StarReward.reward_id, daily3StarReward.reward_count, m_icon, m_number, m_name);
				int k = 0;
				while (k < 3)
				{
					// An empty third slot (gold with id 0 and count 0) stops the loop before its
					// row slides in; the first two rows still animate.
					if (daily3StarReward.reward_type == PRODUCT_TYPE.PRODUCT_GOLD && daily3StarReward.reward_id == 0 && daily3StarReward.reward_count == 0 && k == 2)
					{
						break;
					}
					GameObject rewardItem = dailyreward.FindChild("item" + k).gameObject;
					if ((bool)rewardItem)
					{
						TweenPosition rewardTween = rewardItem.GetComponent<TweenPosition>();
						if ((bool)rewardTween)
						{
							rewardTween.active = true;
							rewardTween.Toggle();
							yield return (object)new WaitForSeconds(0.3f);
						}
					}
					k++;
				}
			}
		}
		yield return (object)new WaitForSeconds(5.5f);
		if (first3star != 1 && GameController.Instance.GetLocalPlayer().Level > GlobalDef.Pve2StarLevel)
		{
			yield return (object)new WaitForSeconds(2f);
		}
		InitSoldierCard();
	}

	/// <summary>
	/// Fills one criteria row: the value text is green with the limit in brackets when met and red
	/// when not, and the tick sprite shows only when met. Rows 0 and 2 round the percent and clamp
	/// it to 0–500; row 1 shows minutes and seconds.
	/// </summary>
	private void setItemDetail(GameObject go, int i)
	{
		GameObject valueObject = go.transform.FindChild("Value").gameObject;
		GameObject stateObject = go.transform.FindChild("State").gameObject;
		TotemUILabel valueLabel = valueObject.GetComponent<TotemUILabel>();
		UISprite stateSprite = stateObject.GetComponent<UISprite>();
		switch (i)
		{
		case 0:
		{
			// Adding 0.5 before the int cast rounds to nearest; for example, 29.6 becomes 30, and
			// 30 against a limit of 40 gives a green "30%(40%)".
			int damagePercent = (int)(m_Rate[0] + 0.5f);
			int damageLimit = (int)m_Rate[1];
			if (damagePercent > 500)
			{
				damagePercent = 500;
			}
			if (damagePercent < 0)
			{
				damagePercent = 0;
			}
			if (damagePercent <= damageLimit)
			{
				stateSprite.enabled = true;
				valueLabel.SetText(new TotemString("[00ff00]" + damagePercent + "%[-](" + damageLimit + "%)"));
				stateSprite.spriteName = "complete";
			}
			else
			{
				stateSprite.enabled = false;
				valueLabel.SetText(new TotemString("[ff0000]" + damagePercent + "%[-](" + damageLimit + "%)"));
				stateSprite.spriteName = "fault";
			}
			break;
		}
		case 1:
		{
			int durationTime = (int)m_Rate[2];
			int timeLimit = (int)m_Rate[3];
			int minutes = durationTime / 60;
			int seconds = durationTime % 60;
			int limitMinutes = timeLimit / 60;
			int limitSeconds = timeLimit % 60;
			string timeText = string.Empty;
			string limitText = string.Empty;
			// Zero-pads both parts, so 125 seconds shows as "02:05".
			timeText = ((minutes <= 9) ? ("0" + minutes) : (string.Empty + minutes));
			timeText = ((seconds <= 9) ? (timeText + ":0" + seconds) : (timeText + ":" + seconds));
			limitText = ((limitMinutes <= 9) ? ("0" + limitMinutes) : (string.Empty + limitMinutes));
			limitText = ((limitSeconds <= 9) ? (limitText + ":0" + limitSeconds) : (limitText + ":" + limitSeconds));
			if (durationTime <= timeLimit)
			{
				stateSprite.enabled = true;
				valueLabel.SetText(new TotemString("[00ff00]" + timeText + "[-](" + limitText + ")"));
				stateSprite.spriteName = "complete";
			}
			else
			{
				stateSprite.enabled = false;
				valueLabel.SetText(new TotemString("[ff0000]" + timeText + "[-](" + limitText + ")"));
				stateSprite.spriteName = "fault";
			}
			break;
		}
		case 2:
		{
			int lossPercent = (int)(m_Rate[4] + 0.5f);
			int lossLimit = (int)m_Rate[5];
			if (lossPercent > 500)
			{
				lossPercent = 500;
			}
			if (lossPercent < 0)
			{
				lossPercent = 0;
			}
			if (lossPercent <= lossLimit)
			{
				stateSprite.enabled = true;
				valueLabel.SetText(new TotemString("[00ff00]" + lossPercent + "%[-](" + lossLimit + "%)"));
				stateSprite.spriteName = "complete";
			}
			else
			{
				stateSprite.enabled = false;
				valueLabel.SetText(new TotemString("[ff0000]" + lossPercent + "%[-](" + lossLimit + "%)"));
				stateSprite.spriteName = "fault";
			}
			break;
		}
		}
		stateSprite.MakePixelPerfect();
	}

	/// <summary>
	/// Sets an icon, a name and an "X n" count for a reward type code. Item rewards (type 4) look
	/// up the item template and draw icon and colored name only for soldier souls, equipment and
	/// augury; other item types keep the previous sprite. A negative count leaves the count label
	/// empty.
	/// </summary>
	private void SetRewardPic(int rewardType, int rewardID, int rewardCount, UISprite targetSprite, TotemUILabel targetNum, TotemUILabel targetName)
	{
		targetName.SetText(new TotemString(string.Empty));
		switch (rewardType)
		{
		case 0:
			targetSprite.spriteName = "resource_gold";
			targetName.SetText(new TotemString(10000157, Color.white));
			break;
		case 1:
			targetSprite.spriteName = "resource_diamond";
			targetName.SetText(new TotemString(10000103, Color.white));
			break;
		case 2:
			targetSprite.spriteName = "resource_honor";
			targetName.SetText(new TotemString(10000159, Color.white));
			break;
		case 3:
			targetSprite.spriteName = "exp";
			targetName.SetText(new TotemString(10000160, Color.white));
			break;
		case -1:
			targetSprite.spriteName = "resource_nullReward";
			break;
		case 6:
			targetSprite.spriteName = string.Empty;
			break;
		case 7:
			targetSprite.spriteName = "resource_energy";
			targetName.SetText(new TotemString(10000162, Color.white));
			break;
		case 8:
			targetSprite.spriteName = string.Empty;
			break;
		case 4:
		{
			// Ids above 100000000 are divided by 100 before the template lookup.
			if (rewardID > 100000000)
			{
				rewardID /= 100;
			}
			ItemInfoTemplate itemInfoTemplateByID = GameConf.Instance.GetItemInfoTemplateByID(rewardID);
			if (itemInfoTemplateByID != null)
			{
				if (itemInfoTemplateByID.m_ItemType == ITEM_TYPE.SOLDIER_SOUL || itemInfoTemplateByID.m_ItemType == ITEM_TYPE.EQUIPMENT || itemInfoTemplateByID.m_ItemType == ITEM_TYPE.AUGURY)
				{
					targetSprite.spriteName = itemInfoTemplateByID.m_strIcon;
					string colorString = GameConf.GlobalInstance.GetColorString(itemInfoTemplateByID.m_ItemLevel);
					targetName.SetText(new TotemString(itemInfoTemplateByID.m_ItemName_ID, colorString));
				}
			}
			else
			{
				targetSprite.spriteName = "Icon_Question";
				HLog.LogWarning("PVESettlement SetRewardPic, not find match icon for item " + rewardID);
			}
			break;
		}
		default:
			HLog.LogWarning("PveSettlement SetRewardPic, no match reward type for " + rewardType);
			break;
		}
		targetNum.SetText(new TotemString(string.Empty));
		if (rewardCount >= 0)
		{
			targetNum.SetText(new TotemString("X " + rewardCount, Color.white));
		}
	}

	/// <summary>
	/// True only for a first-three-star result whose reward has a nonzero coin, EXP or item count.
	/// </summary>
	private bool IsCanGet3StarReward()
	{
		if (first3star == 1)
		{
			if (daily3StarReward.base_coin == 0 && daily3StarReward.base_exp == 0 && daily3StarReward.reward_count == 0)
			{
				return false;
			}
			return true;
		}
		return false;
	}

	private void PlayUISoundFlyStars2()
	{
		TotemUISound sound = m_Stars.transform.FindChild("parent").GetComponent<TotemUISound>();
		if (null != sound)
		{
			sound.PlaySound();
		}
	}

	private void PlayUISoundFlyStars()
	{
		TotemUISound sound = m_Stars.transform.FindChild("parent/flystar").GetComponent<TotemUISound>();
		if (null != sound)
		{
			sound.PlaySound();
		}
	}

	/// <summary>
	/// Waits 0.5 s, then plays the full three-star fly animation when the score is 3. Next, for
	/// each earned star, it spawns a copy of m_star over that star slot, lights the slot, waits 0.7
	/// s and removes the copy. Because startMove stays true throughout, Update's EXP count-up runs
	/// only during this animation; setEXP then writes the exact total.
	/// </summary>
	private IEnumerator InitStars()
	{
		bool bPalyFull = false;
		startMove = true;
		yield return (object)new WaitForSeconds(0.5f);
		Animation ani = null;
		if (m_score == 3 && (bool)m_Stars)
		{
			GameObject star = m_Stars.transform.FindChild("parent/flystar").gameObject;
			if ((bool)star)
			{
				ani = star.GetComponent<Animation>();
				if ((bool)ani)
				{
					ani.wrapMode = WrapMode.Once;
					ani.Play("starfly01");
					// Once the combined sound has played, bPalyFull mutes the per-star sound in
					// the loop below.
					PlayUISoundFlyStars2();
					bPalyFull = true;
				}
			}
			yield return 0;
			star.SetActiveRecursively(true);
		}
		else
		{
			GameObject star = m_Stars.transform.FindChild("parent/flystar").gameObject;
			star.SetActiveRecursively(false);
		}
		int i = 0;
		while (i < 3)
		{
			if (i < m_score)
			{
				UISprite sprite = m_detailReward.transform.FindChild("star" + i).GetComponent<UISprite>();
				GameObject go = UnityEngine.Object.Instantiate(m_star) as GameObject;
				go.transform.parent = sprite.transform.parent;
				Vector3 local_position = sprite.transform.localPosition;
				// A z of -11 keeps the flying copy in front of the slot sprite it sits on.
				local_position.z = -11f;
				go.transform.localPosition = local_position;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localScale = Vector3.one;
				sprite.spriteName = "star";
				if (!bPalyFull)
				{
					PlayUISoundFlyStars();
				}
				yield return (object)new WaitForSeconds(0.7f);
				UnityEngine.Object.Destroy(go);
			}
			i++;
		}
		startMove = false;
		setEXP();
		m_Stars.SetActiveRecursively(false);
	}

	/// <summary>
	/// Hides all detail widgets, fills one card per shuffled soldier, and wires the three buttons.
	/// Only the free-pick button starts visible; the return and paid buttons appear after the first
	/// spin ends.
	/// </summary>
	private void InitSoldierCard()
	{
		transform.FindChild("Stars2Tips").gameObject.SetActive(false);
		m_detailReward.transform.FindChild("DailyLab").gameObject.SetActive(false);
		m_detailReward.transform.FindChild("DailyReward").gameObject.SetActive(false);
		m_detailReward.transform.FindChild("Detail").gameObject.SetActive(false);
		m_detailReward.transform.FindChild("exp").gameObject.SetActive(false);
		m_detailReward.transform.FindChild("Sprite (exp)").gameObject.SetActive(false);
		if (m_soldierIDlist.Count != 6)
		{
			HLog.LogError("soldier Id List error");
		}
		for (int i = 0; i < m_soldierIDlist.Count; i++)
		{
			string cardPath = "Cards/" + i;
			GameObject card = m_randomReward.transform.FindChild(cardPath).gameObject;
			InitItem(card, i);
		}
		m_randomReward.SetActiveRecursively(true);
		UIEventListener.Get(m_randomReward.transform.FindChild("ChouPai").gameObject).onClick = OnFreePickCardClick;
		UIEventListener.Get(m_randomReward.transform.FindChild("ChouPaiGem").gameObject).onClick = OnPickCardClick;
		UIEventListener.Get(m_randomReward.transform.FindChild("Button_return").gameObject).onClick = OnExitClick;
		m_randomReward.transform.FindChild("Button_return").gameObject.SetActive(false);
		m_randomReward.transform.FindChild("ChouPaiGem").gameObject.SetActive(false);
	}

	private void OnExitClick(GameObject go)
	{
		GameController.Instance.ExitGameNormally();
	}

	/// <summary>
	/// Starts a spin toward the card found in CallBackFromHUD and hides the free button, so it
	/// works once per screen; paidpick is still false here.
	/// </summary>
	private void OnFreePickCardClick(GameObject go)
	{
		interval_time = 0.1f;
		start_random_pick = true;
		go.SetActive(false);
	}

	/// <summary>
	/// Sends only the request here; the spin starts when StartPaidPickCard is called with the
	/// result.
	/// </summary>
	private void OnPickCardClick(GameObject go)
	{
		if (canclick)
		{
			canclick = false;
			pNet.Instance.SendPickCardRequest();
		}
	}

	/// <summary>
	/// Fills one card from the soldier template: head icon (loaded through OnAtlasLoaded), name,
	/// rank frame, attack-type icon, power, element logo and star icons. Power is computed at level
	/// 1, with skill level 1 for each skill the template defines and 0 for every other argument.
	/// </summary>
	private void InitItem(GameObject go, int index)
	{
		int soldier_id = m_soldierIDlist[index].soldier_id;
		SoldierBaseAttributeTemplate soldierBaseAttributeTemplateByID = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(soldier_id);
		if (soldierBaseAttributeTemplateByID != null)
		{
			int skill1Level = 0;
			int skill2Level = 0;
			if (soldierBaseAttributeTemplateByID.skill_id_1 > 0)
			{
				skill1Level = 1;
			}
			if (soldierBaseAttributeTemplateByID.skill_id_2 > 0)
			{
				skill2Level = 1;
			}
			int power = (int)SoldierAttribute.GetPower(soldierBaseAttributeTemplateByID.ID, 1, skill1Level, skill2Level, 0, 0, 0, 0, 0, 0);
			UISprite headIcon = go.transform.FindChild("Icon/Icon").GetComponent<UISprite>();
			TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(headIcon, soldierBaseAttributeTemplateByID.SoldierHeadIcon, OnAtlasLoaded);
			headIcon.MakePixelPerfect();
			go.transform.FindChild("NameLab").GetComponent<TotemUILabel>().SetText(new TotemString(soldierBaseAttributeTemplateByID.soldier_name_ID, Color.yellow));
			go.transform.FindChild("Bkg_Selected").GetComponent<UISprite>().spriteName = "Head_" + (int)soldierBaseAttributeTemplateByID.star_rank;
			UISprite attackTypeIcon = go.transform.FindChild("Attack_Type").GetComponent<UISprite>();
			attackTypeIcon.spriteName = "icon_attack" + soldierBaseAttributeTemplateByID.attack_type.GetHashCode().ToString();
			// The 0.73 shrink comes after MakePixelPerfect, which resets the sprite to its pixel
			// size and would undo an earlier scale.
			attackTypeIcon.MakePixelPerfect();
			Vector3 localScale = attackTypeIcon.transform.localScale;
			localScale *= 0.73f;
			attackTypeIcon.transform.localScale = localScale;
			TotemUILabel powerLabel = go.transform.FindChild("Level").GetComponent<TotemUILabel>();
			powerLabel.SetText(new TotemString(new TotemString(10000738).GetSystemString() + power));
			int star_count = soldierBaseAttributeTemplateByID.star_count;
			uiAttachment.Instance.ShowFireWindWaterEarthLogo(soldier_id, go.transform.FindChild("EvolutionIcon").GetComponent<UISprite>());
			for (int i = 0; i < 5; i++)
			{
				UISprite starIcon = go.transform.FindChild("Icon_StarLevel/Icon_Start" + i).GetComponent<UISprite>();
				// Shows the first star_count of the five icons; for example, 3 lights icons 0 to
				// 2.
				starIcon.enabled = (i < star_count);
			}
		}
	}

	/// <summary>
	/// Callback for the head-icon load. It takes the atlas from the cached asset under item.m_id,
	/// clears the top and right padding of that sprite, sets the shader, and shows the atlas's
	/// first sprite before resizing.
	/// </summary>
	public void OnAtlasLoaded(LoadingItem item, UnityEngine.Object _sprite)
	{
		if (_sprite != null)
		{
			UISprite uISprite = (UISprite)_sprite;
			if (item != null)
			{
				GameObject cachedGameObjectInMainAsset = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);
				if (cachedGameObjectInMainAsset != null)
				{
					UIAtlas atlas = cachedGameObjectInMainAsset.GetComponent<UIAtlas>();
					atlas.GetSprite(item.m_id).paddingTop = 0;
					atlas.GetSprite(item.m_id).paddingRight = 0;
					atlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
					uISprite.atlas = atlas;
					if (atlas.spriteList.Count > 0)
					{
						uISprite.spriteName = atlas.spriteList[0].name;
					}
					uISprite.enabled = true;
				}
			}
			uISprite.MakePixelPerfect();
		}
	}

	/// <summary>
	/// True when the card position is not yet in picked_soldier_index_list.
	/// </summary>
	private bool FilterSoldierID(int index)
	{
		bool result = true;
		for (int i = 0; i < picked_soldier_index_list.Count; i++)
		{
			if (index == picked_soldier_index_list[i])
			{
				result = false;
			}
		}
		return result;
	}

	/// <summary>
	/// Starts a paid pick for the given soldier and updates the cost shown for the next pick. Spin
	/// counters are reset, and the target is the first card holding that soldier that has not been
	/// won. When only one unpicked card remains, the spin is skipped: the card is marked at once
	/// and the buttons come back.
	/// </summary>
	public void StartPaidPickCard(int soldierId, int next_cost)
	{
		index = 0;
		curTime = 0f;
		preTime = 0f;
		target_soldier_index = -1;
		paidpick = true;
		for (int i = 0; i < m_soldierIDlist.Count; i++)
		{
			if (m_soldierIDlist[i].soldier_id == soldierId && FilterSoldierID(i))
			{
				target_soldier_index = i;
				break;
			}
		}
		m_randomReward.transform.FindChild("ChouPaiGem/Cost").GetComponent<TotemUILabel>().SetText(new TotemString(next_cost.ToString()));
		next_credit = next_cost;
		if (m_soldierIDlist.Count - picked_soldier_index_list.Count == 1)
		{
			ShowCurrentSelectCard(target_soldier_index);
			m_card.transform.FindChild(target_soldier_index % divider + "/Icon_AlreadyConf").GetComponent<UISprite>().enabled = true;
			m_card.transform.FindChild(target_soldier_index % divider + "/Icon_AlreadyGet").GetComponent<TotemUILabel>().SetText(new TotemString(36000190));
			m_card.transform.FindChild(target_soldier_index % divider + "/Icon_AlreadyGet").GetComponent<TotemUILabel>().enabled = true;
			canclick = true;
			SetChoupaiBtnActive(true);
			if (next_credit == 0)
			{
				m_randomReward.transform.FindChild("ChouPaiGem").gameObject.SetActive(false);
			}
		}
		else
		{
			interval_time = 0.1f;
			start_random_pick = true;
			SetChoupaiBtnActive(false);
		}
	}

	/// <summary>
	/// Writes the exact EXP total, replacing the rounded count-up value.
	/// </summary>
	private void setEXP()
	{
		TotemUILabel expLabel = m_detailReward.transform.FindChild("exp").GetComponent<TotemUILabel>();
		TotemString expText = new TotemString(m_totalEXP.ToString(), Color.white);
		expLabel.SetText(expText);
	}

	/// <summary>
	/// Drives two animations each frame. The EXP label counts up as round(total * time / 2); for
	/// example, 300 EXP at time 1.0 shows 150. The card spin moves the highlight one unpicked card
	/// per interval_time and skips cards already won.
	/// </summary>
	private void Update()
	{
		if (startMove && m_totalEXP > 0 && time < 2f)
		{
			time += Time.deltaTime;
			if (time > 2f)
			{
				time = 2f;
			}
			TotemUILabel expLabel = m_detailReward.transform.FindChild("exp").GetComponent<TotemUILabel>();
			TotemString expText = new TotemString(((int)((float)m_totalEXP * time / 2f + 0.5f)).ToString().ToString(), Color.white);
			expLabel.SetText(expText);
			if (time == 2f)
			{
				// Pushing time past 2 makes the time < 2 check fail, so the label is not rewritten
				// every frame.
				time += 1f;
			}
		}
		if (start_random_pick)
		{
			// On the spin's first frame the current card is shown at once rather than after the
			// first interval.
			if (curTime == 0f)
			{
				TryFilterSoldierID(index);
				ShowCurrentSelectCard(index);
				index++;
				TryFilterSoldierID(index);
			}
			curTime += Time.deltaTime;
			if (curTime - preTime > interval_time)
			{
				TryFilterSoldierID(index);
				preTime = curTime;
				ShowCurrentSelectCard(index);
				index++;
				TryFilterSoldierID(index);
				// After 1.2 s each step lengthens the interval by 0.1 while it is under 0.5, so
				// the highlight slows to about half a second per card.
				if (curTime >= 1.2f && interval_time < 0.5f)
				{
					interval_time += 0.1f;
				}
				// The stop test needs an interval of at least 0.2, so every spin lasts at least
				// 1.2 s. At this point index has already moved past the last lit card and equals
				// the target position, which the coroutine lights after one more interval.
				if (interval_time >= 0.2f && index % divider == target_soldier_index)
				{
					start_random_pick = false;
					StartCoroutine(SetHighlightToTargetSoldierCard());
				}
			}
		}
	}

	/// <summary>
	/// Moves the shared index forward past won positions and rescans until it rests on one that has
	/// not been won. Example: six cards with 2 and 3 won and index 8: 8 % 6 = 2 moves it to 9, 9 %
	/// 6 = 3 moves it to 10, and 10 % 6 = 4 stops.
	/// </summary>
	private void TryFilterSoldierID(int m_index)
	{
		int skipped = 0;
		bool keepSkipping = true;
		while (keepSkipping)
		{
			skipped = 0;
			for (int i = 0; i < picked_soldier_index_list.Count; i++)
			{
				if (index % divider == picked_soldier_index_list[i])
				{
					index++;
					skipped++;
					break;
				}
			}
			if (skipped == 0)
			{
				keepSkipping = false;
			}
		}
	}

	/// <summary>
	/// The return and paid-pick buttons always appear and disappear together.
	/// </summary>
	private void SetChoupaiBtnActive(bool bo)
	{
		m_randomReward.transform.FindChild("Button_return").gameObject.SetActive(bo);
		m_randomReward.transform.FindChild("ChouPaiGem").gameObject.SetActive(bo);
	}

	/// <summary>
	/// Ends a spin. After one more interval it lights the card at index, marks it as won, adds the
	/// target to the won list, and allows clicks again. The paid button stays hidden when the next
	/// cost is 0. The free and paid branches differ only in when the buttons are shown.
	/// </summary>
	private IEnumerator SetHighlightToTargetSoldierCard()
	{
		if (!paidpick)
		{
			yield return (object)new WaitForSeconds(interval_time);
			ShowCurrentSelectCard(index);
			SetChoupaiBtnActive(true);
			m_card.transform.FindChild(index % divider + "/Icon_AlreadyConf").GetComponent<UISprite>().enabled = true;
			m_card.transform.FindChild(index % divider + "/Icon_AlreadyGet").GetComponent<TotemUILabel>().SetText(new TotemString(36000190));
			m_card.transform.FindChild(index % divider + "/Icon_AlreadyGet").GetComponent<TotemUILabel>().enabled = true;
			picked_soldier_index = target_soldier_index;
			picked_soldier_index_list.Add(picked_soldier_index);
			canclick = true;
			if (next_credit == 0)
			{
				m_randomReward.transform.FindChild("ChouPaiGem").gameObject.SetActive(false);
			}
		}
		else
		{
			yield return (object)new WaitForSeconds(interval_time);
			ShowCurrentSelectCard(index);
			m_card.transform.FindChild(index % divider + "/Icon_AlreadyConf").GetComponent<UISprite>().enabled = true;
			m_card.transform.FindChild(index % divider + "/Icon_AlreadyGet").GetComponent<TotemUILabel>().SetText(new TotemString(36000190));
			m_card.transform.FindChild(index % divider + "/Icon_AlreadyGet").GetComponent<TotemUILabel>().enabled = true;
			picked_soldier_index = target_soldier_index;
			picked_soldier_index_list.Add(picked_soldier_index);
			SetChoupaiBtnActive(true);
			canclick = true;
			if (next_credit == 0)
			{
				m_randomReward.transform.FindChild("ChouPaiGem").gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Lights the card at index % divider and turns off the next five positions around the ring;
	/// with six cards this leaves exactly one highlight.
	/// </summary>
	private void ShowCurrentSelectCard(int index)
	{
		int num = index;
		m_card.transform.FindChild(num % divider + "/Highlight").GetComponent<UISprite>().enabled = true;
		m_card.transform.FindChild((num + 1) % divider + "/Highlight").GetComponent<UISprite>().enabled = false;
		m_card.transform.FindChild((num + 2) % divider + "/Highlight").GetComponent<UISprite>().enabled = false;
		m_card.transform.FindChild((num + 3) % divider + "/Highlight").GetComponent<UISprite>().enabled = false;
		m_card.transform.FindChild((num + 4) % divider + "/Highlight").GetComponent<UISprite>().enabled = false;
		m_card.transform.FindChild((num + 5) % divider + "/Highlight").GetComponent<UISprite>().enabled = false;
	}
}
