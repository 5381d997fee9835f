/*
 * Turns PNet notifications into PVP screen and GameController updates during matchmaking and game
 * start. The constructor registers the instance as the PNet callback. After that,
 * NotifyActionResult handles successful action results by type, NotifyStateChanged reacts to room
 * state transitions, and NotifyReadinessChanged lets the host start the game once everyone is
 * ready in the loading state. Players are bound to GameController.Instance.Players by seat index,
 * both in the PNAT_Player case and in NotifyPlayerJoined. When the player-show state arrives,
 * PrepareStartGame sends the local player's loadout as net events, plus a robot's loadout when
 * GameController reports a robot game.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

internal class PVPScreenCallback : PNetCallback
{
	/// <summary>
	/// This is the screen the notifications drive; its match timer is written here and read back
	/// later for analytics.
	/// </summary>
	private PVPScreen m_pvpScreen;

	public PVPScreenCallback(PVPScreen screen)
	{
		this.m_pvpScreen = screen;
		// Registration happens in the constructor, so creating the object is enough to route PNet
		// notifications to it.
		PNet.pNet.Instance.SetCallback(this);
	}

	public override void NotifyActionResult(PNet.IPNetAction action, PNet.pNetResult rst)
	{
		// Only successful results enter the switch; failed ones skip it but still reach the base
		// handler at the end.
		if (rst == PNet.pNetResult.PN_OK)
		{
			PNet.pNetActionType actionType = action.GetActionType();
			switch (actionType)
			{
				case PNet.pNetActionType.PNAT_StartMatch:
				{
					// Result 1 means the server accepted the request: the screen's match timer
					// restarts from zero and its matching flags are set. Results 2 and 3 are only
					// logged, 5 calls OnPvpServerClose, and any other value does nothing.
					int result = (int)action.GetActionData();
					if (result == 1)
					{
						HLog.LogWarning("PVPScreenCallback 服务端接受匹配");
						if (this.m_pvpScreen != null)
						{
							this.m_pvpScreen.TD_matchTime = 0f;
							this.m_pvpScreen.TD_startMatch = true;
							this.m_pvpScreen.m_marchedPlayer = true;
						}
					}
					else if (result == 2)
					{
						HLog.LogWarning("PVPScreenCallback 匹配失败");
					}
					else if (result == 3)
					{
						HLog.LogWarning("PVPScreenCallback 钱不够");
					}
					else if (result == 5)
					{
						HLog.LogWarning("PVPScreenCallback 竞技场未开放");
						this.m_pvpScreen.OnPvpServerClose();
					}
					break;
				}
				case PNet.pNetActionType.PNAT_Match_Success:
				{
					// Result 1 is a human opponent: the match is accepted, the game switches to
					// match mode on map 2 with the joining flag set, and game-server updates stop.
					// Any other value sends a robot match request for the current PvpMatchType.
					int result = (int)action.GetActionData();
					if (result == 1)
					{
						HLog.LogWarning("PVPScreenCallback, 匹配到人！");
						if (this.m_pvpScreen != null)
						{
							this.m_pvpScreen.TD_startMatch = false;
						}
						this.m_pvpScreen.UpdateAnnounce(ANNOUNCE_TYPE.ANNOUNCE_MATCH_SUCCESS, false);
						PNet.pNet.Instance.AcceptMatchGame(true);
						GameController.Instance.CurrentSelectedMapID = 2;
						GameController.Instance.CurGameMode = GameMode.eGM_MatchMode;
						GameController.Instance.IsJoingMatchGame = true;
						this.m_pvpScreen.MatchSuccessResult();
						if (PNet.pNet.NetInstance != null)
						{
							PNet.pNet.NetInstance.StopGameServerUpdate();
						}
					}
					else
					{
						HLog.LogWarning("PVPScreenCallback, 请求与机器人对战！");
						PNet.pNet.Instance.SendPvpMatchRobotRequest(GameController.Instance.PvpMatchType);
					}
					break;
				}
				case PNet.pNetActionType.PNAT_MatchEliteTime:
					this.m_pvpScreen.ShowEliteMatchTime();
                    HLog.LogError("===========ShowEliteMatchTime===========");
					break;
				case PNet.pNetActionType.PNAT_Rotation:
				{
					if (LoadingNotify.Instance != null)
					{
						LoadingNotify.Instance.Show(false);
					}
					// Action data is the player count and append data is the player list; the
					// loading overlay is hidden before the screen shows them.
					int playerNum = (int)action.GetActionData();
                    HLog.Log("===========num===========" + playerNum);
					if (this.m_pvpScreen != null)
					{
						this.m_pvpScreen.ShowPVPPlayerRotation(playerNum, (List<PNet.PVPPlayer>)action.GetAppendData());
					}
					break;
				}
				case PNet.pNetActionType.PNAT_PlayerSnap:
				{
					// Sets bit 0 of the local player's flag, writing it back only when it was
					// clear, before the robot opponent is set up and the screen moves to the match
					// result.
					PNet.IPNetPlayer localPlayer = PNet.pNet.Instance.GetLocalPlayer();
					int flag = localPlayer.GetFlag();
					if ((flag & 1) == 0)
					{
						flag |= 1;
						localPlayer.SetFlag(flag);
					}
					this.HandleRobotPlayer((PNet.IPNetPlayer)action.GetAppendData(), (PNet.Robot_Player_Info)action.GetActionData());
					this.m_pvpScreen.MatchSuccessResult();
					break;
				}
				case PNet.pNetActionType.PNAT_Player:
				{
					// Binds the network player to the GameController slot at its seat and clears
					// FillConfig for that slot.
					PNet.IPNetPlayer iPNetPlayer = (PNet.IPNetPlayer)action.GetAppendData();
					GameController.Instance.Players[iPNetPlayer.GetSeat()].PNetPlayer = iPNetPlayer;
					GameController.Instance.Players[iPNetPlayer.GetSeat()].FillConfig = false;
					HLog.LogWarning("PVPScreenCallback player seat " + iPNetPlayer.GetSeat());
					if (iPNetPlayer.IsLocal())
					{
						GameController.Instance.LocalPlayer.PNetPlayer = PNet.pNet.Instance.GetLocalPlayer();
						HLog.LogWarning("PVPScreenCallback local player seat " + GameController.Instance.LocalPlayer.Seat);
					}
					else if (GameController.Instance.PvpMatchType == PNet.PVP_MATCH_TYPE.PVP_MATCH_TYPE_1V1_FREE)
					{
						Dictionary<string, object> dictionary = new Dictionary<string, object>();
						dictionary.Add("PlayerLevel", GameController.Instance.LocalPlayer.Level.ToString());
						dictionary.Add("MatchResult", new TotemString(36000033).GetSystemString());
						int matchTime = (int)this.m_pvpScreen.TD_matchTime;
						// Rounds the truncated match time up to the next multiple of ten, and
						// exact multiples always move up too: 23.7 s becomes 23, then (33/10)*10 =
						// 30; 20 becomes 30; 0 becomes 10.
						matchTime = (matchTime + 10) / 10 * 10;
						dictionary.Add("MatchTime", matchTime.ToString());
						dictionary.Add("HonorLevel", GameController.Instance.LocalPlayer.PNetPlayer.GetHonorRank().ToString());
						// The difference is local minus opponent, so 1200 against 1150 is reported
						// as 50, and an opponent with more prestige gives a negative value.
						dictionary.Add("HonorDifference", (GameController.Instance.LocalPlayer.PNetPlayer.GetPerstige() - iPNetPlayer.GetPerstige()).ToString());
						TalkingDataController.OnTalkingDataEvent(new TotemString(36000017).GetSystemString(), dictionary);
					}
					else if (GameController.Instance.PvpMatchType == PNet.PVP_MATCH_TYPE.PVP_MATCH_TYPE_2V2_FREE)
					{
						Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
						dictionary2.Add("PlayerLevel", GameController.Instance.LocalPlayer.Level.ToString());
						dictionary2.Add("MatchResult", new TotemString(36000033).GetSystemString());
						int matchTime = (int)this.m_pvpScreen.TD_matchTime;
						matchTime = (matchTime + 10) / 10 * 10;
						dictionary2.Add("MatchTime", matchTime.ToString());
						dictionary2.Add("HonorLevel", GameController.Instance.LocalPlayer.PNetPlayer.GetHonorRank().ToString());
						dictionary2.Add("HonorDifference", (GameController.Instance.LocalPlayer.PNetPlayer.GetPerstige() - iPNetPlayer.GetPerstige()).ToString());
						TalkingDataController.OnTalkingDataEvent(new TotemString(36000018).GetSystemString(), dictionary2);
						GameController.Instance.OpponetPlayerRank = iPNetPlayer.GetHonorRank();
					}
					break;
				}
				case PNet.pNetActionType.PNAT_ContinousWinReward:
				{
					// Action data is a byte. 0 means the reward was granted: the sound plays, the
					// reward is shown as already taken, the chest is fetched and resources
					// refresh. Values 1, 2 and all others are only logged.
					byte result = (byte)action.GetActionData();
					if (result == 0)
					{
						this.m_pvpScreen.PlayUISoundTreasureBox();
						this.m_pvpScreen.ShowReward(PVPScreen.CONTIONOUS_REWARD_GOT_TYPE.ALREADY_GET);
						this.m_pvpScreen.GetPvpChest();
						if (ResourceScript.Instance != null)
						{
							ResourceScript.Instance.Refresh();
						}
					}
					else if (result == 1)
					{
						HLog.LogWarning("PVPScreenCallback: CONTINOUS_WIN_REWAED 完成次数不够");
					}
					else if (result == 2)
					{
						HLog.LogWarning("PVPScreenCallback: CONTINOUS_WIN_REWAED 已经领取");
					}
					else
					{
						HLog.LogWarning("PVPScreenCallback: CONTINOUS_WIN_REWAED 其它");
					}
					// The loading overlay is hidden for every result code, success or not.
					if (LoadingNotify.Instance != null)
					{
						LoadingNotify.Instance.Show(false);
					}
					break;
				}
				case PNet.pNetActionType.PNAT_GSLogin:
				{
					int result = (int)action.GetActionData();
					// Result 0 marks the game server as connected; the screen receives the result
					// code either way.
					if (GameController.Instance != null && result == 0)
					{
						GameController.Instance.HasConnectGameServer = true;
					}
					this.m_pvpScreen.OnGlobalGameServerLogin(result);
					break;
				}
				case PNet.pNetActionType.PNAT_RoomResult:
				{
					// The byte action data is cast to the result type and passed along with the
					// reward info from the append data.
					OnlinePVPException.Instance.SetLost((PNet.PVP_RESULT_TYPE)((byte)action.GetActionData()), (PNet.PVPGameRewardInfo)action.GetAppendData());
					break;
				}
				case PNet.pNetActionType.PNAT_GameCancel:
					if (this.m_pvpScreen != null)
					{
						HLog.LogError("[Morgan] here cancel game");
						this.m_pvpScreen.CancelGame();
					}
					break;
			}
		}
		// Runs for every notification, whatever its result.
		base.NotifyActionResult(action, rst);
	}

	public override void NotifyStateChanged(PNet.pNetState oldState, PNet.pNetState newState, PNet.pNetResult hr)
	{
		// Keeps the low 16 bits of the result as an error code. Four specific codes are forwarded
		// to uiAttachment instead, and in that branch the base handler is not called.
		uint errorCode = (uint)((int)hr & 65535);
		if (errorCode == 20018U || errorCode == 20019U || errorCode == 20020U || errorCode == 20021U)
		{
			HLog.LogWarning("PVPScreenCallback, erroCode " + errorCode);
			uiAttachment.Instance.NotifyStateChanged(oldState, newState, hr);
		}
		else
		{
			if (hr == PNet.pNetResult.PN_OK)
			{
				HLog.LogWarning("PVPScreenCallback NotifyStateChanged, newState = " + newState);
				switch (newState)
				{
					case PNet.pNetState.PNS_Loading:
						// Entering loading sets match mode, takes the map from the local player's
						// PvP map id, and prepares the players for that map before net events are
						// reset with IsLocal off.
						GameController.Instance.CurGameMode = GameMode.eGM_MatchMode;
						object customDataValue = PNet.pNet.Instance.GetCurrentRoom().GetCustomDataValue();
						int pvPMapID = PNet.pNet.Instance.GetLocalPlayer().GetPvPMapID();
						GameController.Instance.CurrentSelectedMapID = pvPMapID;
						GameController.Instance.PreparePlayers(GameController.Instance.CurrentSelectedMapID);
						GameController.Instance.IsJoingMatchGame = false;
						NetEventManager.Instance.ResetNetEvent();
						NetEventManager.Instance.IsLocal = false;
						break;
					case PNet.pNetState.PNS_Creating:
						// Loads scene 1 only when neither scene 0 nor scene 1 is loaded and no
						// asynchronous load is pending.
						if (UnityEngine.Application.loadedLevel != 0 && UnityEngine.Application.loadedLevel != 1 && (uiAttachment.Instance.AsyncLoader == null || uiAttachment.Instance.AsyncLoader.isDone))
						{
							UnityEngine.Application.LoadLevel(1);
						}
						NetEventManager.Instance.ResetNetEvent();
						HLog.Log("Hello Scene Loading screen remove res listener 2");
						// With no pending load, the StartGame coroutine is stopped and a
						// match-mode game falls back to single player. While a load is still
						// running, only AsyncLoadComleteExit is set and the mode is left
						// unchanged.
						if (uiAttachment.Instance.AsyncLoader == null || uiAttachment.Instance.AsyncLoader.isDone)
						{
							HLog.Log("uiAttachment.Instance.AsyncLoader is null || uiAttachment.Instance.AsyncLoader.isDone");
							uiAttachment.Instance.StopCoroutine("StartGame");
							if (GameController.Instance.CurGameMode == GameMode.eGM_MatchMode)
							{
								GameController.Instance.MatchInfo.m_bMatchingGame = false;
								GameController.Instance.CurGameMode = GameMode.eGM_SinglePlayer;
							}
						}
						else
						{
							HLog.Log("uiAttachment.Instance.AsyncLoadComleteExit = true;");
							uiAttachment.Instance.AsyncLoadComleteExit = true;
						}
						break;
					case PNet.pNetState.PNS_PlayerShow:
						// The loadout events go out before the screen's PreStartGame runs.
						this.PrepareStartGame();
						this.m_pvpScreen.PreStartGame();
						break;
					default:
						HLog.LogWarning("PVPScreenCallback, no match pNetState for " + newState);
						break;
				}
			}
			// Reached for any result outside the forwarded error codes, after the state switch
			// when the result was OK.
			base.NotifyStateChanged(oldState, newState, hr);
		}
	}

	/// <summary>
	/// Sends the start-of-game configuration in order: a time sync first when this client hosts,
	/// then the local player's soldiers, equipment, skills and items, then the robot's
	/// configuration in a robot game. Loop bounds come from the event's arrays, so the player's
	/// arrays must be at least that long.
	/// </summary>
	private void PrepareStartGame()
	{
		GameController.Instance.PvpOpponentLost = false;
		if (PNet.pNet.Instance.IsHost())
		{
			NetEventTimesync event2 = new NetEventTimesync();
			NetEventManager.Instance.SendNetEvent(event2, null);
		}
		HiccupPlayer localPlayer = GameController.Instance.LocalPlayer;
		NetEventPlayerConf netEventPlayerConf = new NetEventPlayerConf();
		for (int i = 0; i < netEventPlayerConf.SoldierIDs.Length; i++)
		{
			netEventPlayerConf.SoldierIDs[i].SetValue(localPlayer.SoldierBaseInfo_Array_Conf[i]);
			// Each soldier adds up to three equipment entries, one for each weapon, armor and
			// ornament slot with a positive id, and each entry's equipment id is looked up by that
			// position; a soldier with all three slots set adds three entries.
			if (localPlayer.SoldierBaseInfo_Array_Conf[i].weaponuId > 0)
			{
				NetEventPlayerEquip netEventPlayerEquip = new NetEventPlayerEquip();
				netEventPlayerEquip.pos = localPlayer.SoldierBaseInfo_Array_Conf[i].weaponuId;
				netEventPlayerEquip.equipID = localPlayer.PNetPlayer.GetEquipmentInfoByPos(netEventPlayerEquip.pos).equip_id;
				netEventPlayerConf.equipIDs.Add(netEventPlayerEquip);
			}
			if (localPlayer.SoldierBaseInfo_Array_Conf[i].armoruId > 0)
			{
				NetEventPlayerEquip netEventPlayerEquip2 = new NetEventPlayerEquip();
				netEventPlayerEquip2.pos = localPlayer.SoldierBaseInfo_Array_Conf[i].armoruId;
				netEventPlayerEquip2.equipID = localPlayer.PNetPlayer.GetEquipmentInfoByPos(netEventPlayerEquip2.pos).equip_id;
				netEventPlayerConf.equipIDs.Add(netEventPlayerEquip2);
			}
			if (localPlayer.SoldierBaseInfo_Array_Conf[i].ornamentuId > 0)
			{
				NetEventPlayerEquip netEventPlayerEquip3 = new NetEventPlayerEquip();
				netEventPlayerEquip3.pos = localPlayer.SoldierBaseInfo_Array_Conf[i].ornamentuId;
				netEventPlayerEquip3.equipID = localPlayer.PNetPlayer.GetEquipmentInfoByPos(netEventPlayerEquip3.pos).equip_id;
				netEventPlayerConf.equipIDs.Add(netEventPlayerEquip3);
			}
		}
		for (int j = 0; j < netEventPlayerConf.JinengIDs.Length; j++)
		{
			netEventPlayerConf.JinengIDs[j] = localPlayer.SelectedJinengs[j];
		}
		for (int k = 0; k < netEventPlayerConf.DaoJuIDs.Length; k++)
		{
			// An item slot is filled only when both its id and its count are positive; otherwise
			// it keeps the event's default value.
			if (localPlayer.ItemData_Array_Conf[k].itemId > 0 && localPlayer.ItemData_Array_Conf[k].itemCount > 0)
			{
				netEventPlayerConf.DaoJuIDs[k] = localPlayer.ItemData_Array_Conf[k].itemId;
			}
		}
		NetEventManager.Instance.SendNetEvent(netEventPlayerConf);
		// The robot's conf copies soldiers, skills and items directly, with no equipment entries
		// and no count check, and is sent with the extra true argument.
		if (GameController.Instance.isRobotGame)
		{
			HLog.Log("GameController.Instance.RobotSeat:" + GameController.Instance.RobotSeat);
			HiccupPlayer playerBySeat = GameController.Instance.getPlayerBySeat(GameController.Instance.RobotSeat);
			PNet.IPNetPlayer pNetPlayer = playerBySeat.PNetPlayer;
			NetEventPlayerConf netEventPlayerConf2 = new NetEventPlayerConf();
			for (int l = 0; l < netEventPlayerConf2.SoldierIDs.Length; l++)
			{
				netEventPlayerConf2.SoldierIDs[l].SetValue(playerBySeat.SoldierBaseInfo_Array_Conf[l]);
			}
			for (int m = 0; m < netEventPlayerConf2.JinengIDs.Length; m++)
			{
				netEventPlayerConf2.JinengIDs[m] = playerBySeat.SelectedJinengs[m];
			}
			for (int n = 0; n < netEventPlayerConf2.DaoJuIDs.Length; n++)
			{
				netEventPlayerConf2.DaoJuIDs[n] = playerBySeat.ItemID_Array_Conf[n];
			}
			NetEventManager.Instance.SendNetEvent(netEventPlayerConf2, true);
		}
	}

	public override void NotifyPlayerLeaving(PNet.IPNetPlayer player, bool isKick)
	{
		base.NotifyPlayerLeaving(player, isKick);
	}

	public override void NotifyReadinessChanged(PNet.IPNetPlayer player, bool bReady)
	{
		HLog.LogWarning("~~~~ local is host? " + PNet.pNet.Instance.IsHost());
		HLog.LogWarning("~~~~ opponent is ready and IsEveryoneReady " + PNet.pNet.Instance.IsEveryoneReady());
		// Only the host starts the game, and only once every player is ready while the room is
		// still loading; a readiness change in any other state or on a non-host client does
		// nothing.
		if (PNet.pNet.Instance.IsHost() && PNet.pNet.Instance.IsEveryoneReady() && PNet.pNet.Instance.GetState() == PNet.pNetState.PNS_Loading)
		{
			PNet.pNet.Instance.StartGame();
		}
	}

	/// <summary>
	/// Uses the same seat binding as the PNAT_Player case, without the analytics event.
	/// </summary>
	public override void NotifyPlayerJoined(PNet.IPNetPlayer player)
	{
		GameController.Instance.Players[player.GetSeat()].PNetPlayer = player;
		GameController.Instance.Players[player.GetSeat()].FillConfig = false;
		if (player.IsLocal())
		{
			GameController.Instance.LocalPlayer.PNetPlayer = PNet.pNet.Instance.GetLocalPlayer();
		}
	}

	/// <summary>
	/// Sets up a robot match: match mode with normal play on a random PvP map, the robot fixed at
	/// seat 1 and the local player at its own seat. It then records an analytics event and copies
	/// the robot's rank, soldiers and three skills into the seat 1 player.
	/// </summary>
	private void HandleRobotPlayer(PNet.IPNetPlayer robot_pnet_player, PNet.Robot_Player_Info robot_player_info)
	{
		HLog.LogWarning("---------- PvPMatchCallback handleRobotPlayer ----------");
		GameController.Instance.CurGameMode = GameMode.eGM_MatchMode;
		GameController.Instance.gamePlayMode = GamePlayMode.eGPM_Normal;
		int pVPRandomMapID = GameConf.Instance.GetPVPRandomMapID();
		GameController.Instance.CurrentSelectedMapID = pVPRandomMapID;
		GameController.Instance.PreparePlayers(GameController.Instance.CurrentSelectedMapID);
		GameController.Instance.RobotSeat = 1;
		int textId = 0;
		// The robot's name arrives as a numeric text id and is replaced by the matching random
		// text; a non-numeric name is kept and an error is logged.
		if (Int32.TryParse(robot_pnet_player.GetPlayerName(), out textId))
		{
			robot_pnet_player.SetPlayerName(GameConf.Instance.GetRandomTextByID(textId));
		}
		else
		{
			HLog.LogError("PVPScreenCallback HandleRobotPlayer: Int32.TryParse() Error, nick_name value " + robot_pnet_player.GetPlayerName() + "  is not an int string");
		}
		GameController.Instance.Players[GameController.Instance.RobotSeat].PNetPlayer = robot_pnet_player;
		PNet.IPNetPlayer localPlayer = PNet.pNet.Instance.GetLocalPlayer();
		GameController.Instance.Players[localPlayer.GetSeat()].PNetPlayer = localPlayer;
		GameController.Instance.LocalPlayer.PNetPlayer = PNet.pNet.Instance.GetLocalPlayer();
		// Clears FillConfig for seats 0 and 1 only, matching the two seats filled above.
		GameController.Instance.Players[0].FillConfig = false;
		GameController.Instance.Players[1].FillConfig = false;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("PlayerLevel", GameController.Instance.LocalPlayer.Level.ToString());
		dictionary.Add("MatchResult", new TotemString(36000016).GetSystemString());
		// A robot match has no wait time or honor difference, so those fields carry the literal
		// text null.
		dictionary.Add("MatchTime", "null");
		dictionary.Add("Honor", localPlayer.GetPerstige().ToString());
		dictionary.Add("HonorDifference", "null");
		TalkingDataController.OnTalkingDataEvent(new TotemString(36000017).GetSystemString(), dictionary);
		HiccupPlayer hiccupPlayer = GameController.Instance.Players[GameController.Instance.RobotSeat];
		hiccupPlayer.CreateRobot();
		hiccupPlayer.m_isRobot = true;
		hiccupPlayer.Robot.Rank = robot_player_info.rank;
		hiccupPlayer.SoldierBaseInfo_Array_Conf = robot_player_info.soldier_base_info_conf_array;
		hiccupPlayer.SelectedJinengs[0] = robot_player_info.magic_id_1;
		hiccupPlayer.SelectedJinengs[1] = robot_player_info.magic_id_2;
		hiccupPlayer.SelectedJinengs[2] = robot_player_info.magic_id_3;
		NetEventManager.Instance.ResetNetEvent();
		NetEventManager.Instance.IsLocal = false;
		// The local player becomes host if it is not one already.
		if (!PNet.pNet.Instance.GetLocalPlayer().IsHost())
		{
			PNet.pNet.Instance.GetLocalPlayer().SetHost(true);
		}
		GameController.Instance.OpponetPlayerRank = robot_pnet_player.GetHonorRank();
	}
}
