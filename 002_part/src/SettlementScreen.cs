/*
 * Runs the end-of-match results screen. On enable it clears its labels, registers a pNet callback
 * and reads the win flag. It then sends the outcome for the current play mode and fills the
 * opponent panel and follow button. PvP results go through ShowPvpResult, which fills the reward
 * rows, stores the server's random reward and decides whether Skip starts the five-card pick. The
 * card sequence runs ShowPlayCard, startShowCard, OnCardClick and clickRotateCard, sharing
 * rewards, m_listReward, m_random_reward and rewardLevel. SwapPageScreen then reopens the mode's
 * own screen. Disabling the screen destroys it, so each showing needs a fresh instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PNet;
using UnityEngine;

// ReSharper disable once InconsistentNaming
internal class SettlementScreen : EventMonoBehavior
{
	/// <summary>
	/// Caps the reward rows and sets the card count. The card loops assume children Card0..Card4,
	/// and they index rewards and the server reward array up to this count, so both need at least
	/// five entries.
	/// </summary>
	private const int MAX_REWARD_ITEM_NUM = 5;
	/// <summary>
	/// Prefix for the card child names Card0..Card4 and for the card-back sprite name (prefix plus
	/// rewardLevel). clickRotateCard strips this prefix and parses the rest as the card index, so
	/// card names must be the prefix followed by digits.
	/// </summary>
	private const string CARD_NAME = "Card";
	/// <summary>
	/// Rows shown by MoveRewardItem; ShowRewardItems replaces this only with a non-empty list.
	/// </summary>
	public List<Reward_info> m_reward_list = new List<Reward_info>();
	/// <summary>
	/// Card popup, loaded once by ShowPlayCard. It is the parent of the cloned totem sprites, and
	/// SwapPageScreen destroys it in PvP mode.
	/// </summary>
	public GameObject m_randomReward;
	/// <summary>
	/// Created anew on every enable and handed to pNet before any result is sent.
	/// </summary>
	private SettlementScreenCallback m_callback;
	private GameObject m_btnSkip;
	private GameObject m_btnFollow;
	private GameObject m_playerHead;
	/// <summary>
	/// Set by ShowPvpResult; in PvP mode OnSkipBtnClick uses it to choose between the card sequence
	/// and leaving the screen.
	/// </summary>
	private bool bShowCard;
	/// <summary>
	/// Honor from the local player's entry in the reward info; ShowPlayCard subtracts it from
	/// prestige to get the pre-match rank.
	/// </summary>
	private int m_honor_got;
	private int m_credit_got;
	/// <summary>
	/// Copy of the server's random reward (type, id, count). It is compared with the card table and
	/// shown on the clicked card.
	/// </summary>
	private RandomRewardInfo m_random_reward = new RandomRewardInfo();
	/// <summary>
	/// Filled by reference from the GameConf reward lookups. Zero skips the card sequence; any
	/// other value picks the card-back sprite, e.g. level 2 gives "Card2".
	/// </summary>
	private int rewardLevel;
	/// <summary>
	/// The five rewards placed on the cards; clickRotateCard removes entries as it reveals the
	/// unpicked cards.
	/// </summary>
	private List<LootTemplate.Reward> m_listReward = new List<LootTemplate.Reward>();

	/// <summary>
	/// Client-side card reward table of five entries. PvE replaces the whole array with the
	/// GameConf result, and PvP overwrites the entries in place.
	/// </summary>
	private LootTemplate.Reward[] rewards = new[]{new LootTemplate.Reward(), 
		new LootTemplate.Reward(), 
		new LootTemplate.Reward(), 
		new LootTemplate.Reward(), 
		new LootTemplate.Reward()};

	/// <summary>
	/// Clones of the popup's deepTest sprite made for totem rewards, destroyed in OnDisable.
	/// </summary>
	private List<GameObject> listObjForDeep = new List<GameObject>();
	/// <summary>
	/// Set on the first card click so later clicks are ignored.
	/// </summary>
	private bool m_haveGetGift;
	/// <summary>
	/// Win flag taken once at enable; every submit, display and follow step reads this copy.
	/// </summary>
	private bool m_gameResult;

	/// <summary>
	/// Caches the three buttons and wires their clicks. Find(...).gameObject throws if a child is
	/// missing, so these names must exist in the prefab. The Skip label starts with its default
	/// text; ShowPvpResult may replace it.
	/// </summary>
	private void Awake()
	{
		m_btnSkip = transform.Find("SkipBtn").gameObject;
		m_btnFollow = transform.Find("FollowBtn").gameObject;
		m_playerHead = transform.Find("PlayerHead").gameObject;
	
		transform.Find("SkipBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000074, Color.yellow));
	
		UIEventListener.Get(m_btnFollow).onClick = OnFollowBtnClick;
		UIEventListener.Get(m_btnSkip).onClick = OnSkipBtnClick;
	}

	private void OnEnable()
	{
		// Clears the result labels before any mode fills them; snipe results write into the same
		// labels.
		ResetContent();
		m_callback = new SettlementScreenCallback(this);
		pNet.Instance.SetCallback(m_callback);
	
		m_gameResult = GameController.Instance.is_local_player_win;
		// Any multiplayer match is forced to PvP mode. From here on the submit dispatch, Skip,
		// Follow and SwapPageScreen all treat it as PvP.
		if (!GameController.Instance.IsSinglePlayer)
		{
			GameController.Instance.gamePlayMode = GamePlayMode.eGPM_PvP;
		}
	
		HLog.LogError("  m_gameResult : " + m_gameResult + " IsSinglePlayer : " + GameController.Instance.IsSinglePlayer);
	
		// StartCoroutine runs the body up to its first yield at once, so the submit and panel
		// setup finish during OnEnable.
		StartCoroutine(SubmitGameResult(GameController.Instance.gamePlayMode));
	}

	/// <summary>
	/// Only result and tips are cleared; tips_1, used by snipe wins, keeps its text.
	/// </summary>
	private void ResetContent()
	{
		var transTips = transform.Find("Content");
		if (transTips != null)
		{
			transTips.Find("result").GetComponent<TotemUILabel>().SetText(string.Empty);
			transTips.Find("tips").GetComponent<TotemUILabel>().SetText(string.Empty);
		}
		else
		{
			HLog.LogError("[CTX]--------- ShowSnipeGameResult Tips is null!");
		}
	}

	/// <summary>
	/// Shows the loading indicator, then calls the submit method for the mode. Modes not listed
	/// only show the indicator. The yield just ends the coroutine a frame later.
	/// </summary>
	private IEnumerator SubmitGameResult(GamePlayMode type)
	{
		HLog.LogError(" ~~~~~~GamePlayMode : " + type);
		if (null != LoadingNotify.Instance)
		{
			LoadingNotify.Instance.Show(true);
		}
	
		switch (type)
		{
			case GamePlayMode.eGPM_Normal:
				SubmitPveGameResult();
				break;
			case GamePlayMode.eGPM_PvP:
				SubmitPvpGameResult();
				break;
			case GamePlayMode.eGPM_OfflineChallenge:
				SubmitOfflineChallengeGameResult();
				break;
			case GamePlayMode.eGPM_Snipe:
				SubmitSnipeGameResult();
				break;
			case GamePlayMode.eGPM_Qualifying:
				SubmitQualifyingGameResult();
				break;
			case GamePlayMode.eGPM_FuBen:
				SubmitFuBenGameResult();
				break;
		}
		yield return 0;
	}

	private void SubmitPveGameResult()
	{
	}

	/// <summary>
	/// Either shows a result already received by GameController, or sends the outcome and leaves
	/// the reward display to a later ShowPvpResult call. In both cases the opponent panel is
	/// filled.
	/// </summary>
	private void SubmitPvpGameResult()
	{
		// 服务器已提交
		if (GameController.Instance.ReceivedPVPEndResult)
		{
			if (null != LoadingNotify.Instance)
			{
				LoadingNotify.Instance.Show(false);
			}
			PVP_RESULT_TYPE result = m_gameResult ? PVP_RESULT_TYPE.PVP_PLAYER_WIN : PVP_RESULT_TYPE.PVP_PLAYER_FAIL;
			ShowPvpResult(GameController.Instance.PvpRewardInfo, GameController.Instance.PvpRewardList, result);
		}
		else
		{
			HLog.LogError(" ~~~~  isRobotGame : " + GameController.Instance.isRobotGame + "  IsHost() " + pNet.Instance.IsHost() + "  m_gameResult : " + m_gameResult);
			// Robot matches report the robot's rank and the match length in whole seconds. Other
			// matches send only win or fail.
			if (GameController.Instance.isRobotGame)
			{
				// RobotSeat indexes Players to get the robot's entry, whose Robot.Rank is sent.
				var hp = GameController.Instance.Players[GameController.Instance.RobotSeat];
				var rank = hp.Robot.Rank;
				if (m_gameResult)
				{
					pNet.Instance.SendPvPGameResult(PVP_RESULT_TYPE.PVP_PLAYER_WIN, 
						GameController.Instance.PvpMatchType,
						rank, (int)GameController.Instance.DurationTime);
				}
				else
				{
					pNet.Instance.SendPvPGameResult(PVP_RESULT_TYPE.PVP_PLAYER_FAIL, 
						GameController.Instance.PvpMatchType,
						rank, (int)GameController.Instance.DurationTime);
				}
			}
			else
			{
				if (m_gameResult)
				{
					pNet.Instance.SendGlobalPVPGameResult(PVP_RESULT_TYPE.PVP_PLAYER_WIN);
				}
				else
				{
					pNet.Instance.SendGlobalPVPGameResult(PVP_RESULT_TYPE.PVP_PLAYER_FAIL);
				}
			}
		
		}
		ShowPvpGameResult();
	}

	/// <summary>
	/// Reports the outcome and logs whether pNet accepted it. A win also posts one eOffLineWin
	/// action before the opponent panel is drawn.
	/// </summary>
	private void SubmitOfflineChallengeGameResult()
	{
		bool isOK = pNet.Instance.EndOfflineChallenge(m_gameResult, false);
		HLog.Log(" isOK : " + isOK);
		// 结算奖励
		//奖励判断
		if (m_gameResult)
		{
			GameActionMgr.Instance.PostTotemAction(eCompleteType.eOffLineWin, 1);
		}
		ShowOfflineChallengeGameResult();
	}

	/// <summary>
	/// Only sends the outcome. The snipe panel comes from ShowSnipeGameResult, which needs the
	/// honor values.
	/// </summary>
	private void SubmitSnipeGameResult()
	{
		// 发送挑战结果
		pNet.Instance.EndSnipe(m_gameResult, false);
	}

	private void SubmitQualifyingGameResult()
	{
		// The in-challenge flag is cleared before the request is sent. The win flag is mapped onto
		// the PVE result enum here.
		uiAttachment.Instance.isInQualifiChallenge = false;
		QualifyingPlayerInfo player = GameController.Instance.QualifyingPlayer;
		pNet.Instance.SendQualifyingChallengeResultRequest(player.isRobot, player.iRank, player.iUserID, m_gameResult ? PVE_RESULT_TYPE.PVE_PLAYER_WIN : PVE_RESULT_TYPE.PVE_PLAYER_FAIL);
		ShowQualifyingGameResult();
	}

	private void SubmitFuBenGameResult()
	{
	}

	public void ShowPveGameResult()
	{
	}

	/// <summary>
	/// The opponent is the other seat: local party 0 uses Players[1], any other party uses
	/// Players[0]. User id 0 and robot false send ShowPalyerInfo down its normal branch. The PvP
	/// rank fills the vip-level argument that drives the honor icon.
	/// </summary>
	public void ShowPvpGameResult()
	{
		HiccupPlayer player = null;
		// search the enemy
		if (GameController.Instance.LocalPlayer.Party == 0)
		{
			player = GameController.Instance.Players[1];
		}
		else
		{
			player = GameController.Instance.Players[0];
		}

		if (player != null)
		{
			ShowPalyerInfo(0,
				player.HeadPic,
				player.Level,
				player.PlayerName,
				player.GetPvpRank(),
				false);
		}
		bool bFollow = false, bRobot = player.m_isRobot;
		// An existing follow or friend relation shows up as a returned user_id above zero; either
		// counts as already followed.
		if (GameController.Instance.LocalPlayer.PNetPlayer.GetSocialHumanInfo(player.PlayerId, 
			SOCIAL_RELATION_TYPE.SOCIAL_RELATION_TYPE_FOLLOW).user_id > 0 ||
			GameController.Instance.LocalPlayer.PNetPlayer.GetSocialHumanInfo(player.PlayerId, 
				SOCIAL_RELATION_TYPE.SOCIAL_RELATION_TYPE_FRIEND).user_id > 0)
		{
			bFollow = true;
		}
	
		if (!bRobot)
		{
			ShowFollowFriend(bFollow);
		}
	
		// This runs after ShowFollowFriend, so a followed opponent first gets the greyed button
		// and then loses it. Robots and followed players end with no follow button.
		if (bRobot || bFollow)
		{
			m_btnFollow.SetActive(false);
		}
	}

	/// <summary>
	/// Chooses the target's info by snipe type: 0 reads pNet, 1 reads GameController's revenge
	/// copy, and any other type logs and keeps an empty info. The follow button is always hidden
	/// here. On a win the [P0] and [P1] placeholders are replaced, e.g. getHonro 30 turns "[P0]"
	/// into "30", and tips_1 gets the nick name and loseHonor.
	/// </summary>
	public void ShowSnipeGameResult(int loseHonor, int getHonro)
	{
		var snipePlayer = new OfflineChallengePlayInfo();
		if (pNet.Instance.GetSnipeType() == 0)
		{
			snipePlayer = pNet.Instance.GetSnipePlayerInfo();
		}
		else if (pNet.Instance.GetSnipeType() == 1) // 复仇
		{
			snipePlayer = GameController.Instance.SnipePlayerInfoFromRevenge;
		}
		else
		{
			HLog.LogError("[CTX]--------- ShowSnipeGameResult  wrong type: " + pNet.Instance.GetSnipeType());
		}
		ShowPalyerInfo(snipePlayer.user_id, snipePlayer.head_pic, snipePlayer.hero_level, snipePlayer.nick_name,
			snipePlayer.vip_level, snipePlayer.is_robot == 1);
		m_btnFollow.SetActive(false);
		var transTips = transform.Find("Content");
		if (transTips != null)
		{
			if (m_gameResult)
			{
				transTips.Find("result").GetComponent<TotemUILabel>().SetText(new TotemString(10001381));
				transTips.Find("tips").GetComponent<TotemUILabel>().SetText(new TotemString(10001395).GetSystemString().Replace("[P0]", getHonro.ToString()));
				transTips.Find("tips_1").GetComponent<TotemUILabel>().SetText(new TotemString(10001375).GetSystemString().Replace("[P0]",snipePlayer.nick_name).Replace("[P1]",loseHonor.ToString()));
			}
			else
			{
				transTips.Find("result").GetComponent<TotemUILabel>().SetText(new TotemString(10001382));
				transTips.Find("tips").GetComponent<TotemUILabel>().SetText(new TotemString(10001383));
			}
		}
		else
		{
			HLog.LogError("[CTX]--------- ShowSnipeGameResult Tips is null!");
		}
	}
	
	/// <summary>
	/// Scans a copy of the challenge list for the current target id. If several entries match, the
	/// last one wins; if none match, an empty info is used. Challenge type 1 ignores the scan and
	/// takes the revenge info from GameController.
	/// </summary>
	public void ShowOfflineChallengeGameResult()
	{
		List<OfflineChallengePlayInfo> challenge = new List<OfflineChallengePlayInfo>();
		challenge.AddRange(pNet.Instance.GetOfflineChallengeInfo());
		OfflineChallengePlayInfo playInfo = new OfflineChallengePlayInfo();
		foreach (OfflineChallengePlayInfo info in challenge)
		{
			if (info.user_id == pNet.Instance.CurrentOfflineChallengeTargetUserID())
			{
				playInfo = info;
			}
		}

		// 如果是从复仇进来的 玩家的信息的写入位置是不一样的
		if (pNet.Instance.GetOfflineChallengeType() == 1)
		{
			playInfo = GameController.Instance.OfflinePleyInfoFromRevenge;
		}

		bool bFollow = false, bRobot = false;
		// Any non-zero is_robot counts as a robot; robots skip the relation check and lose the
		// follow button.
		if (playInfo.is_robot != 0)
		{
			bRobot = true;
		}
		else
		{
			if (GameController.Instance.LocalPlayer.PNetPlayer.GetSocialHumanInfo(playInfo.user_id, 
				SOCIAL_RELATION_TYPE.SOCIAL_RELATION_TYPE_FOLLOW).user_id > 0 ||
				GameController.Instance.LocalPlayer.PNetPlayer.GetSocialHumanInfo(playInfo.user_id, 
					SOCIAL_RELATION_TYPE.SOCIAL_RELATION_TYPE_FRIEND).user_id > 0)
			{
				bFollow = true;
			}
			ShowFollowFriend(bFollow);
		}
		ShowPalyerInfo(playInfo.user_id, playInfo.head_pic, playInfo.hero_level, playInfo.nick_name,
			playInfo.vip_level, bRobot);
		if (bRobot || bFollow)
		{
			m_btnFollow.SetActive(false);
		}
	
	}
	
	/// <summary>
	/// Same follow logic as the offline panel, but the opponent data comes from GameController's
	/// QualifyingPlayer.
	/// </summary>
	public void ShowQualifyingGameResult()
	{
		QualifyingPlayerInfo player = GameController.Instance.QualifyingPlayer;
		bool bFollow = false, bRobot = false;
		if (player.isRobot)
		{
			bRobot = true;
		}
		else
		{
			if (GameController.Instance.LocalPlayer.PNetPlayer.GetSocialHumanInfo(player.iUserID, 
				SOCIAL_RELATION_TYPE.SOCIAL_RELATION_TYPE_FOLLOW).user_id > 0 ||
				GameController.Instance.LocalPlayer.PNetPlayer.GetSocialHumanInfo(player.iUserID, 
					SOCIAL_RELATION_TYPE.SOCIAL_RELATION_TYPE_FRIEND).user_id > 0)
			{
				bFollow = true;
			}
			ShowFollowFriend(bFollow);
		}
		ShowPalyerInfo(player.iUserID, player.iPlayerHeadID, player.iPlayerLevel, player.strUserName,
			player.iVipLevel, bRobot);
		if (bRobot || bFollow)
		{
			m_btnFollow.SetActive(false);
		}
	}

	public void ShowFuBenGameResult()
	{
	}

	/// <summary>
	/// The count is logged only when DetectLeaks exists. An empty list leaves the previous rows and
	/// m_reward_list untouched.
	/// </summary>
	public void ShowRewardItems(List<Reward_info> reward_list)
	{
		var msg = string.Format(" ~~~~~~~~~~~~~~~~~~~~~~~~ reward_list.Count : {0}", reward_list.Count);
		if (DetectLeaks.Instance != null)
		{
			DetectLeaks.Instance.AddString(msg);
		}

		// setup item list
		if (reward_list.Count > 0)
		{
			m_reward_list = reward_list;
			StartCoroutine(MoveRewardItem());
		}
	}

	/// <summary>
	/// Fills rows item0, item1 and so on up to MAX_REWARD_ITEM_NUM. Each row with a TweenPosition
	/// is shown, toggled and followed by a 0.2 s wait. For example, three rewards give three
	/// staggered rows about 0.6 s in total.
	/// </summary>
	private IEnumerator MoveRewardItem()
	{
		var rewardItems = transform.FindChild("RewardItems").gameObject;
		for (var i = 0; i < m_reward_list.Count; ++i)
		{
			if (i >= MAX_REWARD_ITEM_NUM)
			{
				break;  // if beyond the list
			}

			var item = rewardItems.transform.Find("item" + i).gameObject;
			if (item != null)
			{
				SetRewardItem(item, i);

				// add Tween Position
				var tween = item.GetComponent<TweenPosition>();
				if (tween != null)
				{
					tween.gameObject.SetActive(true);
				
					tween.Toggle();
					yield return new WaitForSeconds(0.2f);
				}
			}
		}
	}

	/// <summary>
	/// Falls back to a default Reward_info when the index passes the list end; MoveRewardItem only
	/// passes indices below the count.
	/// </summary>
	private void SetRewardItem(GameObject go, int i)
	{
		var itemImage = go.transform.FindChild("Icon").GetComponent<UISprite>();
		var itemImageBack = go.transform.FindChild("IconBack").GetComponent<UISprite>();
		var itemValue = go.transform.FindChild("Value").GetComponent<TotemUILabel>();
		var itemName = go.transform.FindChild("Name").GetComponent<TotemUILabel>();
		var info = new Reward_info();
		if (m_reward_list.Count > i)
		{
			info = m_reward_list[i];
		}
		SetRewardPic((int)info.obj_type, 
			info.Obj_id, 
			info.obj_value, 
			itemImage, itemImageBack, itemValue, itemName);
	}

	/// <summary>
	/// Draws one reward row. The back frame is hidden and the name cleared before the type switch,
	/// so types that set nothing leave both empty. Types 6 and 8 set an empty sprite name.
	/// </summary>
	private void SetRewardPic(int rewardType, int rewardID, int rewardCount, UISprite targetSprite, UISprite targetBackSprite, TotemUILabel targetNum, TotemUILabel targetName)
	{
		if (null != targetBackSprite)
		{
			targetBackSprite.gameObject.SetActive(false);
		}
	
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
				targetSprite.spriteName = "";
				break;
			case 7:
				targetSprite.spriteName = "resource_energy";
				targetName.SetText(new TotemString(10000162, Color.white));
				break;
			case 8:
				targetSprite.spriteName = "";
				break;
			case 4:
				// Ids above 100000000 are divided by 100 with integer division before the lookup,
				// e.g. 123456789 becomes 1234567.
				if (rewardID > 100000000)
				{
					rewardID = rewardID / 100;
				}
				var templateInfo = GameConf.Instance.GetItemInfoTemplateByID(rewardID);
				if (templateInfo != null)
				{
					switch (templateInfo.m_ItemType)
					{
						// Equip, material and paper-role items get a frame named from the item
						// level (level 3 gives "frame_3") and a level-colored name. Other item
						// types keep the sprite unchanged and the name empty.
						case ITEM_TYPE.ITEM_EQUIP:
						case ITEM_TYPE.ITEM_MATERIAL:
						case ITEM_TYPE.ITEM_PAPER_ROLE:
							if (targetBackSprite != null)
							{
								targetBackSprite.gameObject.SetActive(true);
								var spriteName = string.Format("frame_{0}", (int)templateInfo.m_ItemLevel);
								targetBackSprite.spriteName = spriteName;
							}
							targetSprite.spriteName = templateInfo.m_strIcon;
						
							// 名字 : 颜色
							var color = GameConf.GlobalInstance.GetColorString(templateInfo.m_ItemLevel);
							targetName.SetText(new TotemString(templateInfo.m_ItemName_ID, color));
							break;
					}
				}
				else
				{
					targetSprite.spriteName = "Icon_Question";
					HLog.LogWarning("PVESettlement SetRewardPic, not find match icon for item " + rewardID);
				}
				break;
			default:
				HLog.LogWarning("PveSettlement SetRewardPic, no match reward type for " + rewardType);
				break;
		}
		// set the count info
		targetNum.SetText(new TotemString(string.Empty));
		// A negative count leaves the label empty; zero still shows "X 0".
		if (rewardCount >= 0)
		{
			targetNum.SetText(new TotemString("X " + rewardCount, Color.white));
		}
	}

	/// <summary>
	/// Fills the opponent head panel. A robot in qualifying mode uses the NPC template looked up by
	/// npc_user_id, with a name built from its first and second name strings. If that template is
	/// missing, the panel is left unchanged. Every other case uses the passed head id, level, name
	/// and vip level, and the vip level picks the honor-rank icon.
	/// </summary>
	private void ShowPalyerInfo(int npc_user_id, int player_head_id, int player_level, string player_name, int player_vip_level, bool bRobot)
	{ 
		var spriteHead = transform.Find("PlayerHead/PlayerHead").GetComponent<UISprite>();
		var spriteRank = transform.Find("PlayerHead/honor_rank/Icon_rank").GetComponent<UISprite>();
		var labelLv = transform.Find("PlayerHead/Label_Level").GetComponent<TotemUILabel>();
		var labelPlayerName = transform.Find("PlayerHead/Label_PlayerName").GetComponent<TotemUILabel>();
		if (bRobot && GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying)
		{
			QualifyingNPCTemplate tempInfo = GameConf.Instance.GetQualifyingNPCTemplate(npc_user_id);
			if (tempInfo != null)
			{
				TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(spriteHead, tempInfo.playerHead);
				
				spriteHead.MakePixelPerfect();
				labelLv.SetText(new TotemString(tempInfo.playerLevel.ToString(), Color.white));
				labelPlayerName.SetText(new TotemString(new TotemString(tempInfo.firstName).GetSystemString() + new TotemString(tempInfo.secondName).GetSystemString(), Color.yellow));
				var spritename = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, tempInfo.playerVIPLevel);
				spriteRank.spriteName = spritename;
			}
		}
		else
		{
			var headicon = GameController.Instance.GetPlayerHeadIconName(player_head_id);
			TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(spriteHead, headicon);
			spriteHead.MakePixelPerfect();
			labelLv.SetText(new TotemString(player_level.ToString(), Color.white));
			labelPlayerName.SetText(new TotemString(player_name, Color.yellow));
			var spritename = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON,
                             player_vip_level);
			spriteRank.spriteName = spritename;
		}
	}

	// false : follow  true : Unfollow
	private void ShowFollowFriend(bool bFollow)
	{
		m_btnFollow.SetActive(true);
		var sprBak = transform.Find("FollowBtn/Background").GetComponent<UISprite>();
		var sprIcon = transform.Find("FollowBtn/Icon").GetComponent<UISprite>();
		var labText = transform.Find("FollowBtn/Text").GetComponent<TotemUILabel>();
		var boxCollider = transform.Find("FollowBtn").GetComponent<BoxCollider>();
		if (bFollow)
		{
			sprBak.spriteName = "btn_grey_big";
			sprIcon.enabled = false;
			labText.SetText(new TotemString(10000274, Color.white));
			// Turning the collider off is what makes the greyed button unclickable; the sprite
			// change alone would not.
			boxCollider.enabled = false;
		}
		else
		{
			sprBak.spriteName = "btn_blue";
			sprIcon.enabled = true;
			labText.SetText(new TotemString(10000073, Color.yellow));
			boxCollider.enabled = true;
		}
	}

	private void ShowSkipBtnText(TotemString sring)
	{
		if (null != m_btnSkip)
		{
			m_btnSkip.transform.Find("Label").GetComponent<TotemUILabel>().SetText(sring);
		}
	}

	/// <summary>
	/// Shows the loading indicator and sends the relation request. The result code is handled
	/// separately by FollowResultCallBack.
	/// </summary>
	private void ApplyFollowFriend(int user_id)
	{
		if (null != LoadingNotify.Instance)
		{
			LoadingNotify.Instance.Show(true);
		}
		pNet.Instance.ApplySocialRelation(user_id);
	}

	/// <summary>
	/// Code 0 posts the add-friend action, shows a success text and hides the follow button. Codes
	/// 1 to 4 each show their own text. Any other code shows an empty message. After a loss the
	/// screen leaves on its own after 1.6 s; after a win it waits for Skip.
	/// </summary>
	public void FollowResultCallBack(int result)
	{
		var strMsg = string.Empty;
		if (result == 0)
		{
			GameActionMgr.Instance.PostTotemAction(eCompleteType.eGetFriends, uiQuestMgr.ACTION_ADD_FRIEND.ACTIVE);
			strMsg = GameConf.Instance.GetRandomTextByID(10000023);
			// make the btn disable
			if (null != m_btnFollow)
			{
				m_btnFollow.SetActive(false);
			}
		}
		else if (result == 1)
		{
			strMsg = GameConf.Instance.GetRandomTextByID(10000233);
		}
		else if (result == 2)
		{
			strMsg = GameConf.Instance.GetRandomTextByID(10000269);
		}
		else if (result == 3)
		{
			strMsg = GameConf.Instance.GetRandomTextByID(10000274);
		}
		else if (result == 4)
		{
			strMsg = GameConf.Instance.GetRandomTextByID(10000270);
		}
		NotifyScreen.Instance.ShowMessage(strMsg);
		if (!m_gameResult)
		{
			// Invoke looks the method up by name, so renaming SwapPageScreen breaks this call
			// without any compile error.
			Invoke("SwapPageScreen", 1.6f);
		}
	}

	/// <summary>
	/// Deactivating this object runs OnDisable, which calls Destroy. Destroy only takes effect at
	/// the end of the frame, so the screen switch below still runs. Nothing is switched when
	/// RootScript.Instance is missing, but the loading indicator is hidden in every case.
	/// </summary>
	private void SwapPageScreen()
	{
		if (null != RootScript.Instance)
		{
			gameObject.SetActive(false);
			FadeBlackScreen.Instance.Show(true);
			if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal)
			{
			}
			else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_PvP)
			{
				// The card popup is a separate prefab, so it is destroyed here before the online
				// screen comes back.
				if (RootScript.Instance.PvpOnlineScreen != null)
				{
					if (m_randomReward != null)
					{
						m_randomReward.SetActive(false);
						Destroy(m_randomReward);
					}
					RootScript.Instance.m_pvp_online.SetActive(true);
				}
			}
			else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge)
			{
				//显示界面
				if (RootScript.Instance.PvPOfflineScreen != null)
				{
					RootScript.Instance.PvPOfflineScreen.SetActive(true);
				}
			}
			else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe)
			{
				// An active mail screen is closed, and the rank list is marked for a forced
				// refresh before it is shown.
				if (RootScript.Instance.MailScreen != null && RootScript.Instance.MailScreen.active)
				{
					RootScript.Instance.MailScreen.SetActive(false);
				}
				if (RootScript.Instance.RankListScreen != null)
				{
					var instance = RootScript.Instance.RankListScreen.GetComponent<RankListScreen>();
					if(instance != null)
					{
						// 需要主动刷新ranklist
						instance.needForceRefreshList = true;
					}
					RootScript.Instance.RankListScreen.SetActive(true);
				}
			}
			else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying)
			{
				// The qualifying screen opens only if setting its prefab succeeds.
				if (RootScript.Instance.SetQualifyingScreenPrefab())
				{
					RootScript.Instance.ShowQualifyingScreen();
					GameController.Instance.GetLocalPlayer().OpenQualifyingScreen();
				}
			}
			else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen)
			{
				if (RootScript.Instance.EliteInstanceScreen != null)
				{
					RootScript.Instance.EliteInstanceScreen.SetActive(true);
				}
			}
		}
	
		if (null != LoadingNotify.Instance)
		{
			LoadingNotify.Instance.Show(false);
		}
	}

	/// <summary>
	/// Finds the opponent's id for the current mode. PvP uses the same seat rule as
	/// ShowPvpGameResult. Modes not listed send id 0.
	/// </summary>
	private void OnFollowBtnClick(GameObject go)
	{
		int userid = 0;
		if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying)
		{
			userid = GameController.Instance.QualifyingPlayer.iUserID;
		}
		else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge)
		{
			userid = pNet.Instance.CurrentOfflineChallengeTargetUserID();
		}
		else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_PvP)
		{
			HiccupPlayer player = null;
			if (GameController.Instance.LocalPlayer.Party == 0)
			{
				player = GameController.Instance.Players[1];
			}
			else
			{
				player = GameController.Instance.Players[0];
			}
			if (player != null)
			{
				userid = player.PlayerId;
			}
		}
		ApplyFollowFriend(userid);
	}

	private void OnSkipBtnClick(GameObject go)
	{
		// 如果是雪弗莱特战或复仇战，或者是离线挑战游戏战斗过后，或天梯赛结束，没有CARD界面
		if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe 
			|| GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge 
			|| GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying 
			|| GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen)
		{
			SwapPageScreen();
		}
		else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_PvP)
		{
			// PvP goes to the cards only when ShowPvpResult found a showable random reward. In
			// eGPM_Normal mode Skip does nothing.
			if (bShowCard)
			{
				ShowPlayCard();
			}
			else
			{
				SwapPageScreen();
			}
		}
	}

	/// <summary>
	/// Copies the three random-reward fields, then looks up the local player's entry by id. If
	/// there is no entry, m_honor_got and m_credit_got keep their previous values.
	/// </summary>
	public void InitRandomRewardInfo(PVPGameRewardInfo reward_info)
	{
		m_random_reward.random_reward_count = reward_info.random_reward_count;
		m_random_reward.random_reward_id = reward_info.random_reward_id;
		m_random_reward.random_reward_type = reward_info.random_reward_type;
	
		var player = GameController.Instance.LocalPlayer;

		for (int index = 0; index < reward_info.players_info.Count; ++index)
		{
			var ply = reward_info.players_info[index];
			if (ply.userID == player.PNetPlayer.GetPlayerId())
			{
				m_honor_got = ply.honor;
				m_credit_got = ply.exp;
				break;
			}
		}
	}

	/// <summary>
	/// Hides the panel buttons and head, then builds the card table. PvE replaces rewards with the
	/// level's random reward table. PvP copies five entries from the elite table chosen by rank; if
	/// that table is null, the previous rewards are kept.
	/// </summary>
	public void ShowPlayCard()
	{
		m_btnFollow.SetActive(false);
		m_btnSkip.SetActive(false);
		m_playerHead.SetActive(false);
		if (GameController.Instance.IsSinglePlayer) // PVE
		{
			bool bRaided = GameController.Instance.IsRaidedNewLevel;
			rewards = GameConf.Instance.GetRandomRewardByLevel(GameController.Instance.LocalPlayer.CurrentLevelId, bRaided, ref rewardLevel);
		}
		else  // PVP
		{
			// 获取玩家的名次
			int pvpRankLocal = GameController.Instance.LocalPlayer.PNetPlayer.GetPerstige() - m_honor_got;
			if (pvpRankLocal < 0)
			{
				pvpRankLocal = 0;
			}
			int locRank = GameConf.Instance.GetPvpRankTemplateByHonor(pvpRankLocal).rank;
			int rnkRank = GameController.Instance.OpponetPlayerRank;
			int averRank = 0;

			// A win takes the larger rank number and a loss the smaller, e.g. local 3 and opponent
			// 7 give 7 on a win and 3 on a loss.
			if (GameController.Instance.is_local_player_win)
			{ 
				// 胜利,用排名数靠前的那个
				averRank = Math.Max(locRank, rnkRank);
			}
			else
			{
				// 用排名靠后的那个
				averRank = Math.Min(locRank, rnkRank);  
			}

			LootTemplate.Reward[] pvpServiceRewards = GameConf.Instance.GetPVPEliteRewardByLevel(averRank, ref rewardLevel);
			if (pvpServiceRewards != null)
			{
				for (int i = 0; i < MAX_REWARD_ITEM_NUM; ++i)
				{
					rewards[i].RewardType = pvpServiceRewards[i].RewardType;
					rewards[i].Item_id = pvpServiceRewards[i].Item_id;
					rewards[i].Num = pvpServiceRewards[i].Num;
					// Probability is zeroed on the copies, so PvP cards always carry 0 there.
					rewards[i].Probability = 0;
				}
			}
		}

		// A zero level means no card tier, so the screen leaves after 2 s without loading the
		// popup.
		if (rewardLevel == 0)
		{
			Invoke("SwapPageScreen", 2);
			return;
		}

		if (m_randomReward == null)
		{
			// The popup is loaded once and placed 320 units up. Later calls reuse it.
			m_randomReward = ResManager.Instance.LoadPrefab("RandomReward", "View Popup");
			m_randomReward.transform.localPosition = new Vector3(0, 320, 0);
		}
		var cards = m_randomReward.transform.FindChild("Cards");
		StartCoroutine(startShowCard(cards.gameObject));
	}

	/// <summary>
	/// Sets the card backs, builds m_listReward, shows the faces, flips the cards and resets them
	/// face down. It then plays each card's intro clip and wires the clicks. The waits (1, 0.5, 0.4
	/// and 1.5 s) put roughly 3.4 s between start and clickable cards.
	/// </summary>
	public IEnumerator startShowCard(GameObject go)
	{
		m_randomReward.SetActive(true);

		// 设置卡片背面
		var tran = go.transform;
		if (tran != null)
		{
			for (int i = 0; i < MAX_REWARD_ITEM_NUM; i++)
			{
				var card = tran.FindChild(CARD_NAME + i);
				if (card != null)
				{
					card.FindChild("Sprite").GetComponent<UISprite>().spriteName = CARD_NAME + rewardLevel;
				}
			}
		}
		m_listReward.Clear();
		// If the server reward is already one of the five table rewards, the five are shuffled.
		// Random draws from 0 to 4 are kept only when new; a repeat undoes the step with i--. For
		// example, draws 2, 2, 0, 4, 1, 3 give the order 2, 0, 4, 1, 3.
		if (HasServicReward(rewards, m_random_reward))
		{
			//list reward
			List<int> listr = new List<int>();
			for (int i = 0; i < 5; i++)
			{
				int r = UnityEngine.Random.Range(0, 5);
				if (!listr.Contains(r))
				{
					listr.Add(r);
					HLog.Log("-----temp Reward type : " + rewards[r].RewardType + " " + r);
					LootTemplate.Reward temp = new LootTemplate.Reward();
					temp.RewardType = rewards[r].RewardType;
					temp.Item_id = rewards[r].Item_id;
					temp.Num = rewards[r].Num;
					temp.Probability = rewards[r].Probability;
					m_listReward.Add(temp);
				}
				else
				{
					i--;
				}
			}
		}
		else
		{
			// Otherwise the server reward goes first, followed by table rewards 0 to 3, so the
			// list still has five entries.
			LootTemplate.Reward serviceReward = new LootTemplate.Reward();
			serviceReward.RewardType = (int)m_random_reward.random_reward_type;
			serviceReward.Item_id = m_random_reward.random_reward_id;
			serviceReward.Num = m_random_reward.random_reward_count;
			m_listReward.Add(serviceReward);
			for (int i = 0; i < 4; i++)
			{
				LootTemplate.Reward clientReward = new LootTemplate.Reward();
				clientReward.RewardType = rewards[i].RewardType;
				clientReward.Item_id = rewards[i].Item_id;
				clientReward.Num = rewards[i].Num;
				m_listReward.Add(clientReward);
			}
		}
		//init card 
		for (int i = 0; i < MAX_REWARD_ITEM_NUM; i++)
		{
			var card = tran.FindChild(CARD_NAME + i);
			var icon = card.FindChild("Icon").GetComponent<UISprite>();
			var BG = card.FindChild("Sprite").GetComponent<UISprite>();
			var num = card.FindChild("Label").GetComponent<TotemUILabel>();
			var spr = card.FindChild("Quality").GetComponent<UISprite>();
			setRewardPic(m_listReward[i].RewardType, m_listReward[i].Item_id, m_listReward[i].Num, icon, num, BG, spr, false);
		}
		yield return new WaitForSeconds(1);
		PlayUISoundCards(go.transform);
		// 反转
		for (int i = 0; i < MAX_REWARD_ITEM_NUM; i++)
		{
			var card = tran.FindChild(CARD_NAME + i);

			Animation ani = card.GetComponent<Animation>();
			if (ani != null)
			{
				ani.Play("fanpai_change");
			}
		}

		yield return new WaitForSeconds(0.5f);

		for (int i = 0; i < MAX_REWARD_ITEM_NUM; i++)
		{
			var card = tran.FindChild(CARD_NAME + i);
		
			// 在翻转过程取消显示
			card.FindChild("Icon").GetComponent<UISprite>().enabled = false;
			card.FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
			card.FindChild("Sprite").GetComponent<UISprite>().spriteName = CARD_NAME + rewardLevel;
			card.FindChild("Sprite").GetComponent<UISprite>().MakePixelPerfect();
			card.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
			card.FindChild("Quality").GetComponent<UISprite>().enabled = false;
			card.FindChild("Quality").GetComponent<UISprite>().MakePixelPerfect();
		}
		
		yield return new WaitForSeconds(0.4f);

		for (int i = 0; i < MAX_REWARD_ITEM_NUM; i++)
		{
			var card = tran.FindChild(CARD_NAME + i);

			Animation ani = card.GetComponent<Animation>();
			// A card gets its intro clip only if a clip named for its 1-based position exists,
			// e.g. Card0 plays fanpai_xuan_1.
			if (ani != null && ani.GetClip("fanpai_xuan_" + (i + 1)) != null)
			{
				ani.Play("fanpai_xuan_" + (i + 1));
			}
		}
		// 设置点击事件
		yield return new WaitForSeconds(1.5f);
		for (int i = 0; i < MAX_REWARD_ITEM_NUM; i++)
		{
			var card = tran.FindChild(CARD_NAME + i);
			UIEventListener.Get(card.gameObject).onClick = OnCardClick;
		}
	}

	/// <summary>
	/// 判断通关界面奖励中是否含有服务器发来的奖励
	/// </summary>
	/// <returns><c>true</c>, if servic reward was hased, <c>false</c> otherwise.</returns>
	private bool HasServicReward(LootTemplate.Reward[] list, RandomRewardInfo random_reward_info)
	{
		HLog.LogError("random reward info "+random_reward_info.random_reward_id + ", item type "+random_reward_info.item_type +
		              ", item count "+random_reward_info.random_reward_count+", reward type "+random_reward_info.random_reward_type);
		if (random_reward_info.random_reward_type == PRODUCT_TYPE.PRODUCT_SHOP_ITEM
		    && random_reward_info.item_type == 3)
		{
			var type = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(random_reward_info.random_reward_id).equipClassID;
			random_reward_info.random_reward_id = type;
			HLog.LogError("[Dev] equip reward id = "+type);
		}
		for (int i = 0; i < list.Length; i++)
		{
			HLog.LogError("[Dev] client : id = "+list[i].Item_id+ " num = "+list[i].Num + " type = "+list[i].RewardType);
			if (list[i].Item_id == random_reward_info.random_reward_id 
			    && list[i].Num == random_reward_info.random_reward_count 
			    && list[i].RewardType == (int)random_reward_info.random_reward_type)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The flag is set after the coroutine starts; any click after that returns at once, so only
	/// one card is ever revealed.
	/// </summary>
	private void OnCardClick(GameObject go)
	{
		//有卡片已经被翻开 不处理
		if (m_haveGetGift == true)
		{
			return;
		}
		Animation ani = go.GetComponent<Animation>();
		if (ani != null)
		{
			ani.CrossFade("fanpai_dianji");
		}
	
		Transform trans = go.transform;
		// Lifts the clicked card 20 units as part of the pick feedback.
		trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y + 20, trans.localPosition.z);
	
		StartCoroutine(clickRotateCard(go));
		m_haveGetGift = true;
	}

	/// <summary>
	/// Reveals the server reward on the clicked card and turns off its collider. It then shows the
	/// remaining m_listReward entries on the other four cards, and finally leaves the screen after
	/// 2 s.
	/// </summary>
	IEnumerator clickRotateCard(GameObject go)
	{
		yield return new WaitForSeconds(0.5f);
		Transform trans = go.transform;
		Animation ani = go.GetComponent<Animation>();
		var sprite = trans.FindChild("Icon").GetComponent<UISprite>();
		var quality_sprite = trans.FindChild("Quality").GetComponent<UISprite>();
		if (ani != null)
		{
			ani.Play("fanpai_change");
		}
		yield return new WaitForSeconds(0.6f);
		GameController.Instance.PlayUISoundReward();
		int random_reward_id = m_random_reward.random_reward_id;
		HLog.LogError("[Dev] reward id = "+m_random_reward.random_reward_id);
		// Applies the same equip-class mapping as HasServicReward, so the shown id matches the id
		// used in the comparison below.
		if(m_random_reward.random_reward_type == PRODUCT_TYPE.PRODUCT_SHOP_ITEM
		   && m_random_reward.item_type == 3)
		{
			random_reward_id = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(m_random_reward.random_reward_id).equipClassID;
			HLog.LogError("[Dev] reward id = "+random_reward_id);
		}
		setRewardPic((int)m_random_reward.random_reward_type, random_reward_id, m_random_reward.random_reward_count,
			sprite, trans.FindChild("Label").GetComponent<TotemUILabel>(), trans.FindChild("Sprite").GetComponent<UISprite>(), quality_sprite, true);
		go.GetComponent<BoxCollider>().enabled = false;
	
		// The index comes from the object name, e.g. "Card3" becomes 3, so that card is skipped
		// below.
		string name = go.name;
		name = name.Substring(CARD_NAME.Length);
		int index = int.Parse(name);
		yield return new WaitForSeconds(1);
		for (int i = 0; i < MAX_REWARD_ITEM_NUM; i++)
		{
			// A random remaining entry is drawn for each other card. When the draw equals the
			// server reward, the entry is dropped and the same card is tried again, so the clicked
			// card's reward does not appear twice.
			int idx = UnityEngine.Random.Range(0, m_listReward.Count);
		
			if (index == i)
			{
				continue;
			}
			HLog.LogError("reward id = "+m_random_reward.random_reward_id + ", reward type = "+m_random_reward.random_reward_type 
			              +", item id = "+m_listReward[idx].Item_id +", rewardtype = "+m_listReward[idx].RewardType);
			if (m_listReward[idx].Item_id == random_reward_id 
			    && m_listReward[idx].RewardType == (int)m_random_reward.random_reward_type 
			    && m_listReward[idx].Num == m_random_reward.random_reward_count)
			{
				m_listReward.RemoveAt(idx);
				i--;
			}
			else
			{
				if (index != i)
				{
					var card = trans.parent.FindChild(CARD_NAME + i);
					var icon = card.FindChild("Icon").GetComponent<UISprite>();
					var BG = card.FindChild("Sprite").GetComponent<UISprite>();
					var num = card.FindChild("Label").GetComponent<TotemUILabel>();
					var spr = card.FindChild("Quality").GetComponent<UISprite>();
					setRewardPic(m_listReward[idx].RewardType, m_listReward[idx].Item_id, m_listReward[idx].Num, icon, num, BG, spr, true);
					m_listReward.RemoveAt(idx);
				}
			}
		}
		Invoke("SwapPageScreen", 2);
	}

	private void PlayUISoundCards(Transform trans)
	{
		TotemUISound ts = trans.GetComponent<TotemUISound>();
		if (null != ts)
		{
			ts.PlaySound();
		}
	}

	/// <summary>
	/// Sets the reward pic.
	/// </summary>
	private void setRewardPic(int rewardType, int rewardID, int rewardCount, UISprite targetSprite, 
	                          TotemUILabel targetNum, UISprite targetBG, UISprite quality, bool isCreateDeeptest)
	{
		targetSprite.enabled = true;
		quality.enabled = false;
		switch (rewardType)
		{
			case 0:
				targetSprite.spriteName = "resource_gold";
				targetSprite.MakePixelPerfect();
				break;
			case 1:
				targetSprite.spriteName = "resource_diamond";
				targetSprite.MakePixelPerfect();
				break;
			case 2:
				targetSprite.spriteName = "resource_honor";
				targetSprite.MakePixelPerfect();
				break;
			case 3:
				targetSprite.spriteName = "exp";
				targetSprite.MakePixelPerfect();
				break;
			case -1:
				targetSprite.spriteName = "resource_nullReward";
				targetSprite.MakePixelPerfect();
				break;
			case 6:
				targetSprite.spriteName = "";
				break;
			case 7:
				targetSprite.spriteName = "resource_energy";
				targetSprite.MakePixelPerfect();
				break;
			case 8:
				targetSprite.spriteName = "";
				break;
			case 4:
				var templateInfo = GameConf.Instance.GetItemInfoTemplateByID(rewardID);
				if (templateInfo != null)
				{
					quality.enabled = true;
					switch (templateInfo.m_ItemType)
					{
						case ITEM_TYPE.ITEM_EQUIP:
						case ITEM_TYPE.ITEM_MATERIAL:
						case ITEM_TYPE.ITEM_PAPER_ROLE:
						// These item types show the item icon plus a quality frame chosen by item
						// level. Item types not listed enable quality but keep the previous
						// sprite.
						case ITEM_TYPE.ITEM_SKILL_CARD:
						case ITEM_TYPE.ITEM_PRODUCTION:
							targetSprite.spriteName = templateInfo.m_strIcon;
							quality.spriteName = GameConf.Instance.GetQualitySpriteNameByQuality((int)templateInfo.m_ItemLevel);
							quality.MakePixelPerfect();
							targetSprite.MakePixelPerfect();
							break;
						case ITEM_TYPE.ITEM_TOTEM:
						{
							// Totem rewards show the head icon of the totem's soldier. A clone of
							// the popup's deepTest sprite is parented to the popup and recorded
							// for OnDisable, and the face sprite is shrunk to 0.76 and moved to z
							// -200.
							int totemID = templateInfo.m_ID;
							TotemInfoTemplate tempInfo = GameConf.Instance.GetTotemInfoTemplateByID(totemID);
							if (tempInfo != null)
							{
								SoldierBaseAttributeTemplate soldierInfo = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(tempInfo.m_SoldierID);
								var component = m_randomReward.transform.FindChild("deepTest").gameObject;
								if (component != null)
								{
									GameObject go = (GameObject)Instantiate(component);
									go.transform.parent = m_randomReward.transform;
									go.transform.localPosition = go.transform.localPosition;
									go.transform.localScale = Vector3.one;
									listObjForDeep.Add(go);
								
									TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(go.GetComponent<UISprite>(), soldierInfo.id_head_icon);
								}
								TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(targetSprite, soldierInfo.id_head_icon);
								targetSprite.MakePixelPerfect();
								targetSprite.transform.localScale *= 0.76f;
								var pos = targetSprite.transform.localPosition;
								pos.z = -200;
								targetSprite.transform.localPosition = pos;
							}
						}
							break;
					}
				}
				else
				{
					quality.enabled = false;
					targetSprite.spriteName = "Icon_Question";
					HLog.LogWarning("PVESettlement SetRewardPic, not find match icon for item " + rewardID);
				}
				break;
			default:
				quality.enabled = false;
				HLog.LogWarning("PveSettlement SetRewardPic, no match reward type for " + rewardType);
				break;
		}
		targetSprite.enabled = true;
		// The background always switches to the selected-card sprite, whether or not the card is
		// the one clicked.
		targetBG.spriteName = "cart_selected";
		targetBG.MakePixelPerfect();
		// A count above zero sets "X" plus the count, e.g. "X5". Zero or less keeps the label
		// active with its old text.
		if (rewardCount > 0)
		{
			targetNum.gameObject.SetActive(true);
			targetNum.SetText(new TotemString("X" + rewardCount, Color.yellow));
		}
		else
		{
			targetNum.gameObject.SetActive(true);
		}
		// Both sprites are scaled by 0.76 on every call, on top of their current scale.
		targetSprite.transform.localScale *= 0.76f;
		quality.transform.localScale *= 0.76f;
	}

	/// <summary>
	/// Clones are destroyed at once so they cannot outlive the popup's use. Destroying this object
	/// means the screen cannot simply be re-enabled.
	/// </summary>
	private void OnDisable()
	{
		if (listObjForDeep.Count > 0)
		{
			for (int i = 0; i < listObjForDeep.Count; i++)
				DestroyImmediate(listObjForDeep[i]);
			listObjForDeep.Clear();
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// Applies a received PvP result. A win raises the elite max-win counter by one before the
	/// analytics call reads it. Any random reward other than none or a speed production card
	/// enables the card pick and changes the Skip label.
	/// </summary>
	public void ShowPvpResult(PVPGameRewardInfo reward_info, List<Reward_info> reward_list, PVP_RESULT_TYPE result_type)
	{
		if (m_gameResult)
		{
			pNet.Instance.GetLocalPlayer().SetPvpEliteMaxWin(pNet.Instance.GetLocalPlayer().GetPvpEliteMaxWin() + 1);
		}
		InitRandomRewardInfo(reward_info);
		ShowRewardItems(reward_list);

		if (reward_info.random_reward_type != PRODUCT_TYPE.PRODUCT_NONE &&
		    reward_info.random_reward_type != PRODUCT_TYPE.PRODUCT_SPEED_PRODUCTION_CARD)
		{
			bShowCard = true;
			ShowSkipBtnText(new TotemString(10000366, Color.white));
		}
		else
		{
			bShowCard = false;
			ShowSkipBtnText(new TotemString(10000074, Color.yellow));
		}
		PvpTalkingData(result_type, reward_info);
	}
	
	/// <summary>
	/// Sends one analytics event with the player level, a result text for a win or a fail, the
	/// fight time and the random reward type's enum name.
	/// </summary>
	public void PvpTalkingData(PNet.PVP_RESULT_TYPE result_type, PNet.PVPGameRewardInfo reward_info)
	{
		Dictionary<string, object> newWorldInfo = new Dictionary<string, object>();
		newWorldInfo.Add("PlayerLevel", GameController.Instance.LocalPlayer.Level.ToString());
		int curIndex = 0;
		curIndex = pNet.Instance.GetLocalPlayer().GetPvpEliteMaxWin();
		if (result_type == PNet.PVP_RESULT_TYPE.PVP_PLAYER_WIN)
		{
			newWorldInfo.Add("DefeatResult", (new TotemString(36000013)).GetSystemString());
			curIndex++;
		}
		else if (result_type == PNet.PVP_RESULT_TYPE.PVP_PLAYER_FAIL)
		{
			newWorldInfo.Add("DefeatResult", (new TotemString(36000014)).GetSystemString());
		}
		int dur = (int)GameController.Instance.DurationTime;
		// Integer math rounds the duration up to the next multiple of 15 strictly above it: 0
		// gives 15, 14 gives 15, 15 gives 30 and 44 gives 45.
		dur = ((dur + 15) / 15) * 15;
		newWorldInfo.Add("FightTime", dur.ToString());
		newWorldInfo.Add("RewardType", reward_info.random_reward_type.ToString());
		TalkingDataController.OnTalkingDataEvent(new TotemString(36000018).GetSystemString(), newWorldInfo);
	}
}
