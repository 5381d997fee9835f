/*
 * Runs as the network callback for the main menu screen: the constructor keeps the screen and
 * registers the instance with the PNet singleton, so action results arrive in NotifyActionResult.
 * The public methods start requests: visiting a friend, or an offline challenge after power and
 * strength checks. Results are matched by action type: a player notify stores a texture URL and
 * shows it once, a successful offline-challenge entry sets up and starts a single-player game, and
 * troop info is copied onto the main screen. Every result is then passed to the base handler.
 */
using System.Collections.Generic;
using UnityEngine;

internal class MainUIScreenCallback : PNetCallback
{
	/// <summary>
	/// Registration happens while the object is built, so results for any request sent afterwards
	/// are delivered to this instance.
	/// </summary>
	public MainUIScreenCallback(MainUIScreen mainUIScreen)
	{
		this.m_mainScreen = mainUIScreen;
		PNet.pNet.Instance.SetCallback(this);
	}

	public void GetPlayerInfo()
	{
		GameConf.Instance.refrashNewAILevel();
		GameConf.Instance.setAllBaseSoldier();
	}

	public void VisitFriendHome(int friend_user_id)
	{
		PNet.pNet.Instance.SendVisitFriendMessage(friend_user_id);
	}

	/// <summary>
	/// The checks run in order and the first failure stops the request: power under 10 shows a
	/// notice, and strength under offline_cost opens the strength purchase panel instead.
	/// </summary>
	public void ChallengeFriend(int friend_user_id, int friend_user_level)
	{
		PNet.IPNetPlayer localPlayer = GameController.Instance.GetLocalPlayer().PNetPlayer;
		if (localPlayer.GetPower() < 10)
		{
			NotifyScreen.Instance.Show(NotifyScreen.NOTIFY_TYPE.NOTIFY_POWER_NOT_ENOUGH);
			return;
		}
		if (PNet.pNet.Instance.GetLocalPlayer().GetStrength() < uiAttachment.Instance.offline_cost)
		{
			RootScript.Instance.m_strengthBuy.SetActive(true);
			return;
		}
		PNet.pNet.Instance.BeginOfflineChallenge(friend_user_id, friend_user_level, 2, 0);
	}

	public override void NotifyActionResult(PNet.IPNetAction action, PNet.pNetResult rst)
	{
		HLog.LogWarning("--------------------------------- MainUIScreenCallback action type " + action.GetActionType());
		if (action.GetActionType() == PNet.pNetActionType.PLAYER_NOTIFY)
		{
			if (this.m_mainScreen == null)
			{
				return;
			}
			// The URL is stored on every notify, but the texture is shown only while mainui_notify
			// is false; the flag is then set, so later notifies only replace the stored URL.
			uiAttachment.Instance.NotifyTexURL = (string)action.GetActionData();
			if (!uiAttachment.Instance.mainui_notify)
			{
				uiAttachment.Instance.ShowNotifyTex(this.m_mainScreen);
				uiAttachment.Instance.mainui_notify = true;
			}
		}
		else if (action.GetActionType() == PNet.pNetActionType.ENTER_OFFLINE_CHALLENGE)
		{
			// Only an OK result sets up the game, using map 1, the offline challenge play mode,
			// single-player mode and one prepared player, then hides both loading views; any other
			// result does nothing here.
			if (rst == PNet.pNetResult.OK)
			{
				HLog.LogWarning("离线战斗开始OK");
				GameController.Instance.CurrentSelectedMapID = 1;
				GameController.Instance.gamePlayMode = GamePlayMode.eGPM_OfflineChallenge;
				GameController.Instance.CurGameMode = GameMode.eGM_SinglePlayer;
				GameController.Instance.PreparePlayers(1);
				uiAttachment.Instance.PreStartGame(true);
				LoadingNotify.Instance.Show(false);
				LoadingScreen.Instance.Show(false);
			}
		}
		else if (action.GetActionType() == PNet.pNetActionType.NOTIFY_TROOP_INFO)
		{
			// The troop info is written to the MainUIScreen singleton, not to the screen held by
			// this callback.
			MainUIScreen.Instance.m_summon_time_info = (PNet.pNetMsgRecruitInfoRespone)action.GetAppendData();
		}
		base.NotifyActionResult(action, rst);
	}

	private const int NEED_NOTIFY_COUNT_FOR_CREATE_SOLDIER = 2;

	private const int OFFLINE_PVP_COST = 10;

	private MainUIScreen m_mainScreen;

	private int m_notifyCount_forSoldier;

	private bool m_has_init;

	private Dictionary<MainUIScreenCallback.PLAYER_INFO_ENUM, bool> m_player_info_got_dict = new Dictionary<MainUIScreenCallback.PLAYER_INFO_ENUM, bool>();

	private enum PLAYER_INFO_ENUM
	{
		BATTLE_CONF,
		SOLDIER_LIST,
		RELATION_LIST,
		MAIL_LIST,
		QUEST_LIST,
		MAGIC_LIST
	}
}
