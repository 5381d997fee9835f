/*
 * Handles server replies for rooms, match broadcasts, pings, account restrictions and the local
 * item bag, as one part of the pNet class. Each handler takes a Packet, casts the result of
 * Packet.GetMessage to the message type it expects, and updates m_curLocalPlayer, its gameRoom or
 * m_gameLobby. Room handlers first check m_curState and move it through ChangeToState. Most then
 * report to the optional Callback, either directly or through a pNetAction. InitMessageProcessorDJ
 * binds the item reply IDs to their handlers in m_MsgProcessorMap, which is how those replies
 * reach this code.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using PNet;

namespace PNet
{
	/// <summary>
	/// The is a internal class for network
	/// don't call any functions in this class directly.
	/// </summary>
	public partial class pNet : IPNet
	{
		internal byte MatchNum { get; set; }

		#region create/enter room respone
		/// <summary>
		/// Acts only while a room start is pending and a room object already exists. The new room
		/// gets the server's id and the local player as host, with the local player unready. The
		/// state becomes ROOM before the local player joins at seat 0, so that join happens in the
		/// ROOM state.
		/// </summary>
		private void OnCreateRoomRespone(Packet pack)
		{
			if(m_curState == pNetState.PNET_STATE_ROOM_STARTING && m_curLocalPlayer.gameRoom != null)
			{
				pNetMsgCreateRoomRespone msg = (pNetMsgCreateRoomRespone)Packet.GetMessage(pack);
		
				m_curLocalPlayer.gameRoom.SetRoomId(msg.roomId);
				m_curLocalPlayer.gameRoom.SetRoomHost(m_curLocalPlayer.GetPlayerName());
				m_curLocalPlayer.SetLocalReady(false); 
		
				ChangeToState(pNetState.PNET_STATE_ROOM, pNetResult.PNET_S_OK);
				m_curLocalPlayer.gameRoom.PlayerJoin(m_curLocalPlayer, 0);

				//sendLog
				SendLogCreateRoom();

				

			}
		}
		
		/// <summary>
		/// Raises the enter room respone event.
		/// </summary>
		/// <param name="pack">Pack.</param>
		private void OnEnterRoomRespone(Packet pack)
		{
			// Applies only in ROOM_STARTING. Unlike a created room, an entered room starts play at
			// once: the state passes ROOM and then GAMEPLAY within this single call.
			if(m_curState == pNetState.PNET_STATE_ROOM_STARTING)
			{
				pNetMsgEnterRoomRespone msg = (pNetMsgEnterRoomRespone)Packet.GetMessage(pack);
				
				m_curLocalPlayer.gameRoom.SetMapID(msg.map_id);
				// The room's maximum player count is set to the literal 2 whatever the message
				// holds.
				int mode = 2;
				m_curLocalPlayer.gameRoom.SetMaxPlayerCount(mode);
				m_curLocalPlayer.SetLocalReady(false);
		
				ChangeToState(pNetState.PNET_STATE_ROOM, pNetResult.PNET_S_OK);
				// Stays 0 if the local player's id is not among the first player_count entries, so
				// the local player is then seated at 0.
				int local_seat = 0;
				for(int i = 0; i < msg.player_count; i ++)
				{
					pNetMsgEnterRoomRespone.RoomUserInfo info = msg.player_list[i];

					// Seat 0 decides host status. The local player becomes host only if the server
					// placed it at seat 0.
					if(info.player_id == m_curLocalPlayer.GetPlayerId())
					{
						local_seat = info.seat;
						NetLog.LogWarning("pNet OnEnterRoomRespone local player seat " + local_seat);

						
						if(info.seat == 0)
						{
							m_curLocalPlayer.SetHost(true);
						}
						else
						{
							m_curLocalPlayer.SetHost(false);
						}
					}
					else
					{
						// Every non-local entry overwrites this field, so with several other
						// players the last one in the list is kept.
						m_OpponentPlayerUserID = info.player_id;
						
					}

					pNetPlayer player = m_gameLobby.AddPlayer(info.player_id);
					player.SetPlayerName(info.player_name);
					player.SetPlayerLevel(info.level);
					player.SetHeadPic(info.head_icon);
					player.SetHonorRank((int)info.VipLevel);
					m_curLocalPlayer.gameRoom.PlayerJoin(player, info.seat);
					NetLog.LogWarning("pNet OnEnterRoomRespone player join, " + player.GetPlayerName());
				}
				// Runs after the loop, so the local player object is placed at its own seat once
				// every listed player, its own entry included, has joined.
				m_curLocalPlayer.gameRoom.PlayerJoin(m_curLocalPlayer, local_seat);
				m_curLocalPlayer.gameRoom.GameStart();

				ChangeToState(pNetState.PNET_STATE_GAMEPLAY, pNetResult.PNET_S_OK);

				
				NetLog.LogError("Room Entered");
			}
		}

		//player exit
		private void OnPlayerExitRespone(Packet pack)
		{
		}
		#endregion
		#region broadcast

		void OnPlayerBroadcastStatus(Packet pack)
		{
			NetLog.Log("OnPlayerBroadcastStatus " + m_curState);
			
			// The broadcast is ignored outside the room and match states, for example in the lobby
			// or while a room is still starting.
			if(m_curState == pNetState.PNET_STATE_ROOM				||
				m_curState == pNetState.PNET_STATE_ROOM_LEAVING		||
				m_curState == pNetState.PNET_STATE_PLAY_STARTING	||
				m_curState == pNetState.PNET_STATE_GAMEPLAY			||
				m_curState == pNetState.PNET_STATE_PLAY_ENDING)
			{
				
				pNetMsgPlayerBroadcastState msg = (pNetMsgPlayerBroadcastState)Packet.GetMessage(pack);
					
				NetLog.LogWarning("OnPlayerBroadcastStatus " + msg.playerState);
				
				// This lookup can return null for an unknown id. Every branch except enter checks
				// for that, and enter replaces the value with a lobby player.
				pNetPlayer player = (pNetPlayer)m_curLocalPlayer.gameRoom.GetPlayerById(msg.playerId);

				switch(msg.playerState)
				{
				case (int)pNetPlayerState.ready:
				{
					if(player != null)
					{
						player.SetLocalReady(true);
						if(null != Callback)
						{
							Callback.NotifyReadinessChanged(player, true);
						}
					}
					break;
				}
				case (int)pNetPlayerState.unready:
				{
					if(player != null)
					{
						player.SetLocalReady(false);
						if(null != Callback)
						{
							Callback.NotifyReadinessChanged(player, false);
						}
					}
						break;
				}
				// A start can arrive while already past ROOM. PLAY_STARTING is only passed through
				// from ROOM, but the room is started and the state set to GAMEPLAY in any accepted
				// state.
				case (int)pNetPlayerState.gamestart:
					if(m_curState == pNetState.PNET_STATE_ROOM)
					{
						ChangeToState(pNetState.PNET_STATE_PLAY_STARTING, pNetResult.PNET_S_OK);
					}
					
					m_curLocalPlayer.gameRoom.GameStart();
					
					ChangeToState(pNetState.PNET_STATE_GAMEPLAY, pNetResult.PNET_S_OK);

					SendLogStartGame();
					break;
				case (int)pNetPlayerState.enter:

					// The new arrival is created unready and not playing, then seated at the seat
					// the server chose.
					player = m_gameLobby.AddPlayer(msg.playerId);
					player.SetPlayerName(msg.playerName);
					player.SetPlayerLevel(msg.playerLevel);
					player.SetLocalReady(false);
					player.SetLocalPlaying(false);
					player.SetBoy(msg.gender);
					player.SetHeadPic(msg.playerHeadPic);
					player.SetHeroType(msg.playerHeroType);
					m_curLocalPlayer.gameRoom.PlayerJoin(player, msg.playerSeat);
					break;
				case (int)pNetPlayerState.exit:
					if(player != null)
					{
						// The room is read before PlayerLeave so that, if the leaving player is
						// local, the room removed from the lobby is the one it was in.
						pNetGameRoom _room = player.gameRoom;
						m_curLocalPlayer.gameRoom.PlayerLeave(player);
						if(player.IsLocal())
						{
							m_gameLobby.RemoveGameRoom(_room);
							
							// ROOM goes through ROOM_LEAVING to LOBBY. Any other accepted state,
							// for example GAMEPLAY, goes straight to LOBBY.
							if(m_curState == pNetState.PNET_STATE_ROOM)
							{
								ChangeToState(pNetState.PNET_STATE_ROOM_LEAVING, pNetResult.PNET_S_OK);
							}
							ChangeToState(pNetState.PNET_STATE_LOBBY, pNetResult.PNET_S_OK);
						}
					}
						break;
				case (int)pNetPlayerState.gameend:
					if(player != null)
					{
						// The move to PLAY_ENDING happens only from GAMEPLAY. OnGameEnd later
						// takes PLAY_ENDING back to ROOM.
						if(m_curState == pNetState.PNET_STATE_GAMEPLAY)
						{
							ChangeToState(pNetState.PNET_STATE_PLAY_ENDING, pNetResult.PNET_S_OK);
						}

						// Seats 0 up to GetMaxPlayerCount()-1 are checked. For a count of 2, seats
						// 0 and 1 are reset to unready, and each occupied seat gets one
						// NotifyWriteStats call.
						for(int i = 0; i < m_curLocalPlayer.gameRoom.GetMaxPlayerCount(); i ++)
						{
							IPNetPlayer gp = m_curLocalPlayer.gameRoom.GetPlayerBySeat(i);
							if(gp != null)
							{
								((pNetPlayer)gp).SetLocalReady(false);
							}

							if(gp != null && null != Callback)
							{
								Callback.NotifyWriteStats(gp);
							}
						}
					}
					break;
				case (int)pNetPlayerState.changehost:
					NetLog.Log("receive new host msg");
					// Marks the named player as host and records it as m_curHostPlayer. Nothing in
					// this branch changes the previous host's flag.
					if(m_curLocalPlayer.gameRoom != null && player != null)
					{
						player.SetHost(true);
						m_curHostPlayer = player;
						if(null != Callback)
						{
							Callback.NotifyNewHost(player);
						}
					}
					break;
				// Works like exit, except PlayerLeave gets true as its second argument.
				case (int)pNetPlayerState.kick:
					if(m_curLocalPlayer.gameRoom != null)
					{
						pNetGameRoom _room = player != null ? player.gameRoom : null;
						if(player != null)
						{
							m_curLocalPlayer.gameRoom.PlayerLeave(player, true);
							if(player.IsLocal())
							{
								m_gameLobby.RemoveGameRoom(_room);
								if(m_curState == pNetState.PNET_STATE_ROOM)
								{
									ChangeToState(pNetState.PNET_STATE_ROOM_LEAVING, pNetResult.PNET_S_OK);
								}
								ChangeToState(pNetState.PNET_STATE_LOBBY, pNetResult.PNET_S_OK);
							}
						}
					}
					break;
				}
			}
		}
		
		void OnPlayerChangeSeatRespone(Packet pack)
		{
			if(m_curState == pNetState.PNET_STATE_ROOM)
			{
				pNetMsgChangeSeatRespone msg = (pNetMsgChangeSeatRespone)Packet.GetMessage(pack);
				
				pNetPlayer player = (pNetPlayer)m_curLocalPlayer.gameRoom.GetPlayerById(msg.playerId);
				// The seat must be below MAX_USERS_GAMEROOM. Changes for unknown players or seats
				// out of range are dropped, and nothing happens outside the ROOM state.
				if(player != null && msg.seat < pNetDefine.MAX_USERS_GAMEROOM)
				{
					m_curLocalPlayer.gameRoom.PlayerChangeSeat(player, msg.seat);
				}
			}
		}
		
		private void OnExitGameRoomRespone(Packet pack)
		{
			// Only completes a leave that was started earlier, which is what put the state in
			// ROOM_LEAVING.
			if(m_curState == pNetState.PNET_STATE_ROOM_LEAVING)
			{
				m_curLocalPlayer.gameRoom.PlayerLeave(m_curLocalPlayer);
				ChangeToState(pNetState.PNET_STATE_LOBBY, pNetResult.PNET_S_OK);
			}
		}
		#endregion
		
		private void OnGameEnd(Packet pack)
		{
			// This flag is set even when the state is not PLAY_ENDING. Only the room reset and the
			// move back to ROOM depend on the state.
			m_bMatchGame = true;
			if(m_curState == pNetState.PNET_STATE_PLAY_ENDING)
			{
				if(m_curLocalPlayer.gameRoom != null)
				{
					m_curLocalPlayer.gameRoom.GameEnd();
				}
				ChangeToState(pNetState.PNET_STATE_ROOM, pNetResult.PNET_S_OK);
			}
		}

		private void OnCSLoginRespone(Packet pack)
		{
			pNetMsgChatServerLoginRespone msg = (pNetMsgChatServerLoginRespone)Packet.GetMessage(pack);
			NetLog.Log("OnCSLoginRespone " + msg.result);
			// Only result 0 counts as success. For any other result, ChatServerLogined and the
			// peer are left untouched.
			if(msg.result == 0)
			{
				ChatServerLogined = true;
				m_netPeer.Logined(m_chatServerAddress);
			}
		}
		
		private void OnKickingRespone(Packet pack)
		{
			pNetMsgKickingRespone msg = (pNetMsgKickingRespone)Packet.GetMessage(pack);
		}
		
		private void OnPingTimeRespone(Packet pack)
		{
			pNetMsgPingRespone msg = (pNetMsgPingRespone)Packet.GetMessage(pack);
			// RTT is the current frame time cast to int minus the time carried in the reply. For
			// example, 1500 - 1420 gives 80, in whatever unit curFrameTime uses.
			m_curLocalPlayer.SetCurrentRtt((int)this.curFrameTime - msg.time);
		}
		
		private void OnPingResponeGlobalGameServer(Packet pack)
		{
			// Replies are matched to sends by position: the n-th reply looks up key n in timeTick.
			// This only pairs correctly if replies come back in send order. The counter advances
			// even when no send time is found.
			if (m_PingSendCount != 0)
			{
				long tick;
				if (timeTick.TryGetValue(m_PingRecCount, out tick))
				{
					long now = DateTime.Now.Ticks;
					// The lag is in DateTime ticks of 100 ns each, so a lag of 500000 is 50 ms.
					long lag = now - tick;
					
					// The oldest entry is dropped only when more than 5 are held, so the window
					// keeps up to 6 samples.
					if (m_LastLags.Count > 5)
					{
						m_LastLags.RemoveAt(0);
					}
					m_LastLags.Add(lag);
					timeTick.Remove(m_PingRecCount);
				}
			}
			m_PingRecCount++;
		}

		/// <summary>
		/// Returns the mean of the stored lags in ticks, using integer division, or 0 when there
		/// are no samples. For example, lags 10, 20 and 25 give 55 / 3 = 18.
		/// </summary>
		public long GetGlobeServerDelay()
		{
			if (m_LastLags.Count <=0 )
			{
				return 0;
			}
			long totalLag = 0;
			foreach (long lag in m_LastLags)
			{
				totalLag += lag;
			}
			return totalLag / m_LastLags.Count;
		}
		
		private void OnReconnectSocketRespone(Packet pack)
		{
			pNetMsgReconnectSocketRespone msg = (pNetMsgReconnectSocketRespone)Packet.GetMessage(pack);
			// Result 0 restores the login at the gate address and reports msgId through the
			// action. Result 1 reports the connection as broken. Any other result does nothing.
			if (msg.result == 0)
			{
				NetLog.Log("[Hollis] reconnected success");
				m_netPeer.Logined(m_gateServerAddress);
				
				pNetAction action = new pNetAction();
				action.Type = pNetActionType.PNET_ACTION_RECONNECTSOCKET;
				action.ActionData = msg.msgId;
				NetInstance.Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
			else if (msg.result == 1)
			{
				NetLog.Log("[Hollis] reconnected failed");
				m_netPeer.NotifyConnectionBroken();
			}
		}
		
		private void OnPingBroadcast(Packet pack)
		{
			pNetMsgPingBroadcast msg = (pNetMsgPingBroadcast)Packet.GetMessage(pack);
			
			if(m_curLocalPlayer.gameRoom != null)
			{
				// seats and pings are parallel arrays read for count entries. The local player is
				// skipped because its RTT is set by OnPingTimeRespone.
				for(int i = 0; i < msg.count; i ++)
				{
					pNetPlayer p = (pNetPlayer)m_curLocalPlayer.gameRoom.GetPlayerBySeat(msg.seats[i]);
					if(p != null && !p.IsLocal())
					{
						p.SetCurrentRtt(msg.pings[i]);
					}
				}
			}
		}
		
		private void OnOssResponse(Packet pack)
		{
			pNetMsgOSSRespone msg = (pNetMsgOSSRespone)Packet.GetMessage(pack);
			// The login restriction is checked first, so when both apply only the login one is
			// reported. ActionData carries the remaining difference: CanLoginTime 1000 with
			// curTime 940 gives 60.
			if(msg.CanLoginTime - msg.curTime > 0)
			{
				pNetAction action = new pNetAction();
				action.Type = pNetActionType.PNET_ACTION_CANNOTLOGIN;
				action.ActionData = msg.CanLoginTime - msg.curTime;
				if (null != Callback)
				{
					Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
				}
			}
			else if (msg.CanChatTime - msg.curTime > 0)
			{
				pNetAction action = new pNetAction();
				action.Type = pNetActionType.PNET_ACTION_CANNOTCHAT;
				action.ActionData = msg.CanChatTime - msg.curTime;
				if (null != Callback)
				{
					Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
				}
			}
		}
		#region local item
		/// <summary>
		/// Each item reply ID is bound to its handler here. An item reply is dispatched only after
		/// this registration has run.
		/// </summary>
		private void InitMessageProcessorDJ()
		{
			m_MsgProcessorMap.Add(DefaultMessageIDs.ID_DJ_GETUSERITEM_RESPONE, OnGetUserItemRespone);
			m_MsgProcessorMap.Add(DefaultMessageIDs.ID_DJ_GETUSER_RECIPE_RESPONE, OnGetUserRecipeRespone);
			m_MsgProcessorMap.Add(DefaultMessageIDs.ID_DJ_SUBMIT_RECIPE_RESPONE, OnSubmitRecipeRespone);
			m_MsgProcessorMap.Add(DefaultMessageIDs.ID_DJ_SATRT_COMPOUND_RESPONE, OnStartCompoundResponse);																
			m_MsgProcessorMap.Add(DefaultMessageIDs.ID_DJ_SATRT_MULTY_COMPOUND_RESPONE, OnStartMultyCompoundResponse);			
			m_MsgProcessorMap.Add(DefaultMessageIDs.ID_DJ_UPDATE_COMPOUND_CD_RESPONE, OnUpdateCompoundCDResponse);			
			m_MsgProcessorMap.Add(DefaultMessageIDs.ID_DJ_UPGRADEBAGS_RESPONE, OnUpgradeItemBagsRespone);		
			m_MsgProcessorMap.Add(DefaultMessageIDs.ID_DJ_USEITEM_RESPONE, OnUseItemRespone);
			m_MsgProcessorMap.Add(DefaultMessageIDs.ID_DJ_USESCROLL_RESPONE, OnUseScrollItemRespone);
			m_MsgProcessorMap.Add(DefaultMessageIDs.ID_DJ_USEBOX_RESPONE, OnUseBoxItemRespone);			
			m_MsgProcessorMap.Add(DefaultMessageIDs.ID_DJ_SELLITEM_RESPONE, OnSellItemRespone);					
			m_MsgProcessorMap.Add(DefaultMessageIDs.ID_DJ_CHANGEITEMPOS_RESPONE, OnExchangeBagPosRespone);
			m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_DELITEMTIMEOUT_RESPONE, OnDelItemRespone);
			m_MsgProcessorMap.Add(DefaultMessageIDs.ID_DJ_GETUSERBONUSINFO_RESPONE, OnGetUserBuffResponse);
			m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_QUICKBUYZENGZHI_RESPONE, OnQuickBuyZengZhiRespone);
		}
		
		void OnQuickBuyZengZhiRespone(Packet pack)
		{
			pNetMsgQuickbuyZengZhiRespone msg = (pNetMsgQuickbuyZengZhiRespone)Packet.GetMessage(pack);
			
			// moneyType 0, 1 and 2 pick gold, credits or DianQuan, and moneyDetla is subtracted
			// from that balance. Any other value leaves all balances unchanged, but the item
			// update and the notification still happen.
			if (msg.moneyType == 0)
			{
				m_curLocalPlayer.SetGolds(m_curLocalPlayer.GetGolds() - msg.moneyDetla, true);
			}
			else if (msg.moneyType == 1)
			{
				m_curLocalPlayer.SetCredits(m_curLocalPlayer.GetCredits() - msg.moneyDetla, true);
			}
			else if (msg.moneyType == 2)
			{
				m_curLocalPlayer.SetDianQuan(m_curLocalPlayer.GetDianQuan() - msg.moneyDetla, true);
			}
			
			m_curLocalPlayer.OnUseZengZhiItem(msg);
			
			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_QUTICKBUYZENGZHI;
			action.AppendData = 1;
			if (null != Callback)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}
		
		void OnGetUserItemRespone(Packet pack)
		{
			pNetMsgGetUserItemRespone msg = (pNetMsgGetUserItemRespone)Packet.GetMessage (pack);
			m_curLocalPlayer.OnGetUserItem(msg);
			// Records that the bag has been received. This is set before listeners are notified,
			// so they see it as already true.
			m_bGotUserItems = true;
			
			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_GET_USER_ITEM;
			if (null != Callback)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}

		}

		void OnGetUserRecipeRespone(Packet pack)
		{
			pNetMsgGetUserRecipeRespone msg = (pNetMsgGetUserRecipeRespone)Packet.GetMessage (pack);
			m_curLocalPlayer.OnGetUserRecipe(msg);
			
			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_GET_USER_RECIPE;
			if (null != Callback)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}
		
		void OnSubmitRecipeRespone(Packet pack)
		{
			NetLog.Log("OnSubmitRecipeRespone Callback+" + Callback);
			pNetMsgSubmitRecipeRespone msg = (pNetMsgSubmitRecipeRespone)Packet.GetMessage (pack);
			m_curLocalPlayer.OnAddNewUserRecipe(msg);
			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_GET_NEW_RECIPE;
			// The action carries the recipe_ids from the reply so that listeners know which
			// recipes were added.
			action.AppendData = msg.recipe_ids;
			if (null != Callback)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}

		void OnStartCompoundResponse(Packet pack)
		{
			pNetMsgStartCompoundRespone msg = (pNetMsgStartCompoundRespone)Packet.GetMessage (pack);
			m_curLocalPlayer.OnCompoundStartRespone(msg);
			
			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_START_COMPOUND;
			action.ActionData = msg.result;
			action.AppendData = msg;
			// Balances are overwritten with the server's gold, credit and energy values only for
			// result codes 0, 2 and 3. The callback fires for every result, with the result code
			// in ActionData and the whole message in AppendData.
			if(msg.result == 0 || msg.result == 2 || msg.result == 3)
			{
				m_curLocalPlayer.SetMoney(msg.gold, PRODUCT_TYPE.MONEY_GOLD);
				m_curLocalPlayer.SetMoney(msg.credit, PRODUCT_TYPE.MONEY_DIAMOND);
				m_curLocalPlayer.SetMoney(msg.energy, PRODUCT_TYPE.MONEY_POWER);
			}
			if (null != Callback)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}

		void OnStartMultyCompoundResponse(Packet pack)
		{
			pNetMsgStartMultyCompoundRespone msg = (pNetMsgStartMultyCompoundRespone)Packet.GetMessage (pack);
			// Unlike the single compound, the player's compound state is updated only for result
			// codes 0, 2 and 3 here. The action still reports every result.
			if(msg.result == 0 || msg.result == 2 || msg.result == 3)
			{
				m_curLocalPlayer.SetMoney(msg.gold, PRODUCT_TYPE.MONEY_GOLD);
				m_curLocalPlayer.SetMoney(msg.credit, PRODUCT_TYPE.MONEY_DIAMOND);
				m_curLocalPlayer.SetMoney(msg.energy, PRODUCT_TYPE.MONEY_POWER);
				m_curLocalPlayer.OnStartMultyCompoundRespone(msg);
			}
			
			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_MULTY_COMPOUND;
			action.ActionData = msg;
			if (null != Callback)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}
		
		void OnUpdateCompoundCDResponse(Packet pack)
		{
			pNetMsgUpdateCompoundCDRespone msg = (pNetMsgUpdateCompoundCDRespone)Packet.GetMessage (pack);
			m_curLocalPlayer.OnRefreshCompoundRespone(msg);

			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_REFRESH_COMPOUND_CD;
			action.ActionData = msg.result;
			action.AppendData = msg;
			if (null != Callback)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
			
			// The reward is applied only for result 0 with an item position above 0. This happens
			// after the callback, so listeners run before the reward item is added.
			if (msg.result == 0 && msg.item_data.itemPos > 0)
			{
				LocalPlayer.OnRewardItemsRespone(msg.item_data);
			}
		}
		
		void OnExchangeBagPosRespone(Packet pack)
		{
			pNetMsgEchangeItemPosRespone msg = (pNetMsgEchangeItemPosRespone)Packet.GetMessage (pack);
			m_curLocalPlayer.OnExchangeUserItemPos(msg);
			
			if (null != Callback)
			{
				// The arguments -1, -1, 0 report a bag change that is not tied to a particular
				// item type or id.
				Callback.NotifyUseItem(-1, -1, 0);
			}
		}
		
		void OnDelItemRespone(Packet pack)
		{
			pNetMsgDelItemOnTimeOutRespone msg = (pNetMsgDelItemOnTimeOutRespone)Packet.GetMessage (pack);
			
			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_DELITEMCLIENT;
			action.ActionData = msg.result;
			action.AppendData = msg.serverTime;
			// The item is removed locally and its info attached whatever the result. The extra
			// bag-change notice below is sent only for result 0.
			action.ItemInfo = m_curLocalPlayer.DeleteItemOnTimeOut(msg.itemID, msg.itemPos);
			if (null != Callback)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
			if (msg.result == 0 && null != Callback)
			{
				Callback.NotifyUseItem(-1, -1, 0);
			}
			
		}
		
		void OnUpgradeItemBagsRespone(Packet pack)
		{
		}
		
		void OnUseItemRespone(Packet pack)
		{
			pNetMsgUseItemRespone msg = (pNetMsgUseItemRespone)Packet.GetMessage (pack);
			
			// The consumption report is sent before the local bag is updated, using the quantity
			// from the reply.
			SendItemConsume(msg.itemId, msg.itemQuantity, (int)EConsumeReason.USE_ITEM);
			
			// The returned item's type tells listeners which kind of item was used.
			ItemData item = m_curLocalPlayer.OnUseItem(msg);
			
			if (null != Callback)
			{
				Callback.NotifyUseItem(item.itemType, msg.itemId, 0);
			}
		}

		void OnGetUserBuffResponse(Packet pack)
		{
			pNetMsgGetUserBonusInfoRespone msg = (pNetMsgGetUserBonusInfoRespone)Packet.GetMessage (pack);
			NetLog.Log("[brennan log]: OnGetUserBuffResponse");
			m_curLocalPlayer.OnGetUserBonusList(msg);

			// The bonus list is reported as a completed search result with GotBuffList set, not as
			// a pNetAction.
			pNetSearchingResult result = new pNetSearchingResult();
			result.Complete = true;
			result.GotBuffList = true;
			if (null != Callback)
			{
				Callback.NotifySearchingResult(result);
			}
		}

		void OnUseScrollItemRespone(Packet pack)
		{
			pNetMsgUseScrollRespone msg = (pNetMsgUseScrollRespone)Packet.GetMessage (pack);
			
			SendItemConsume(msg.itemId, msg.itemQuantity, (int)EConsumeReason.USE_ITEM);
			ItemData item = m_curLocalPlayer.OnUseScrollItem(msg);
			
			if (null != Callback)
			{
				Callback.NotifyUseItem(-1, msg.itemId, 0);
			}
		}
		
		void OnUseBoxItemRespone(Packet pack)
		{
			pNetMsgUseBoxRespone msg = (pNetMsgUseBoxRespone)Packet.GetMessage (pack);
			
			// Opening a box always reports a consumption of exactly 1.
			SendItemConsume(msg.itemId, 1, (int)EConsumeReason.USE_ITEM);
			
			m_curLocalPlayer.OnUseBoxItem(msg);
			pNetAction action = new pNetAction();
			action.Type = pNetActionType.PNET_ACTION_OPENBOX;
			action.ActionData = msg.itemData;
			if (null != Callback)
			{
				// Listeners get two notices: first the box-use notice, then the action that
				// carries the opened contents in ActionData.
				Callback.NotifyUseItem((int)ItemType.IT_Box, msg.itemId, 0);
			}
			if (null != Callback)
			{
				Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
			}
		}
		
		void OnSellItemRespone(Packet pack)
		{
			pNetMsgSellItemRespone msg = (pNetMsgSellItemRespone)Packet.GetMessage (pack);
			// The sold item is removed from the local bag. The generic notice then tells listeners
			// the bag changed without naming the item.
			m_curLocalPlayer.OnDelUserItem(msg);
			
			if (null != Callback)
			{
				Callback.NotifyUseItem(-1, -1, 0);
			}
		}
		#endregion
	}
}
