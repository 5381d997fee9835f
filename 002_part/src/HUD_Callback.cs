/*
 * Receives network callbacks during a fight; the constructor registers the instance with the PNet
 * singleton. NotifyActionResult first offers each action to uiAttachment and returns if it was
 * handled. Otherwise successful actions end the game, record a PVP result or toggle the server
 * time-out flags. PVE end and paid-pick acknowledgements then update settlement data and UI before
 * the base handler runs. NotifyStateChanged shows the win or lose page when play ends, then
 * forwards every change to uiAttachment.
 */
using System.Collections.Generic;
using PNet;

class HUD_Callback : PNetCallback
{
    private FightHUD	m_fight_hud = null;
	/// <summary>
	/// Set true by a broken-connection or time-out action and false when the game-server-back
	/// action arrives.
	/// </summary>
	public bool bGameServerTimeOut = false;
	/// <summary>
	/// Set only on a broken connection; nothing in this class clears it.
	/// </summary>
	public bool IsPnetLost = false;
	
	public HUD_Callback(FightHUD fight_hud)
    {
        m_fight_hud	 = fight_hud;
		PNet.pNet.Instance.SetCallback(this);
		bGameServerTimeOut = false;
    }
	
    public override void NotifyWriteStats(PNet.IPNetPlayer player)
    {
		if (player.IsLocal())
		{
			HiccupPlayer local_player	= GameController.Instance.LocalPlayer;
			
			// Only byte 0 is written, as 1 for a winner and 0 otherwise; bytes 1 to 3 stay zero.
			byte[] state = new byte[4];
			if (local_player.IsWinner)
			{
				state[0]	= 1;
			}
			else
			{
				state[0]	= 0;
			}
			player.WriteStates(state, 4);
			HLog.Log("NotifyWriteStats 01 "+local_player.IsWinner); 
		}
    }
	
	public override void NotifyActionResult( PNet.IPNetAction action, PNet.pNetResult rst )
	{
        HLog.LogWarning("HUD_Callback NotifyActionResult ~~~");

        // When uiAttachment handles the action, the switch, the PVE branches and the base call are
        // all skipped.
        if (uiAttachment.Instance.NotifyActionResult(action, rst))
        {
            return;
        }
		
		// The switch runs only for OK results; the PVE branches below run whatever rst is.
		if (rst == PNet.pNetResult.OK)
		{
			HLog.Log(action.GetActionType());
            switch (action.GetActionType())
            {
                case PNet.pNetActionType.ACTION_TYPE_END_GAME:
                    GameController.Instance.PlayerForceExitGame(false);
                    break;
                case PNet.pNetActionType.ACTION_TYPE_PVP_NOTIFY:
                    // Action data carries the result type and append data the rewards, both handed
                    // to OnlinePVPException.
                    byte result_type = (byte)action.GetActionData();
                    PVPGameRewardInfo reward_info = (PVPGameRewardInfo)action.GetAppendData();
                    OnlinePVPException.Instance.SetLost((PVP_RESULT_TYPE)result_type, reward_info);
                    break;
                case PNet.pNetActionType.ACTTION_TYPE_SERVER_BROKEN:
                    HLog.LogError("receive CONNECT_BROKEN");
            		bGameServerTimeOut = true;
					IsPnetLost = true;
                    break;
                case PNet.pNetActionType.ACTION_GAMESERVER_TIMEOUT:
                    HLog.LogError("receive GameServerTimeOut");
            		bGameServerTimeOut = true;
                    break;    
                case PNet.pNetActionType.ACTION_TYPE_GAMESERVER_BACK:
                    HLog.LogError("receive GameServerTimeOut");
            		bGameServerTimeOut = false;
            		uiAttachment.Instance.CancelTimeOut(GlobalDef.GameServerTimeOutID);
                    break;                         
				default:
					break;
            }
		}
		
		if (action.GetActionType() == PNet.pNetActionType.ACTION_TYPE_PVE_END_GAME_ACK)
		{
			// AppendData2 is the first-three-star flag; the daily reward from AppendData3 is
			// stored only when the flag equals 1.
			byte _3star	=  (byte)(action.GetAppendData2());
			PVE3StarReward2 _3StarReward2 = (PVE3StarReward2)(action.GetAppendData3());
			HLog.Log("==========Pnet callbace recive PVE result from server======m_3star="+_3star);
			HLog.Log("PVESettlementCallback recive PVE result from server====================");
			
			uiAttachment.Instance.first3star	= _3star; 
			if(_3star	== 1)
			{
				uiAttachment.Instance.daily3StarReward = _3StarReward2;
			}
			
			
			PNet.pNetMsgPVEEndGameRespone msg	= (PNet.pNetMsgPVEEndGameRespone)(action.GetActionData());
		
			PNet.PVEEndInfo		end_info		= (PNet.PVEEndInfo)(action.GetAppendData());
			uiAttachment.Instance.UpdatePVEInfoList(end_info);
			HLog.Log("============GetAllEquipListFromPNet=========");
			
			GameController.Instance.m_PVERewardInof = end_info;
			GameController.Instance.HasPveEndReward = true;
			
			TalkingDataController.OnTalkingDataComplete("PVE_" + GameController.Instance.LocalPlayer.CurrentLevelId);
			
			Dictionary<int, short>		dic	= PNet.pNet.Instance.GetPVEDic();
			int		oldpve		= GameController.Instance.OldPVECount;
			// For example, an old count of 5 against 6 dictionary entries sets IsRaidedNewLevel;
			// an equal count leaves it unchanged.
			if(dic.Count > oldpve)
			{
				GameController.Instance.IsRaidedNewLevel = true;
			}
			
			// A battle_result of 1 is posted as a PVE win for this level.
			if(end_info.battle_result == 1)
			{
				GameActionMgr.Instance.PostTotemAction(eCompleteType.ePVEWinTimes, GameController.Instance.LocalPlayer.CurrentLevelId);			
			}
			
			
			
			
			HUD_PveSettlement pveSettlement	= m_fight_hud.m_pve_settlement.GetComponent<HUD_PveSettlement>();
			// The settlement gets the reward id and next credit only if it is active at this
			// moment.
			if(pveSettlement != null && pveSettlement.active)
			{
				
				HLog.Log(msg.pve_end_info.random_reward_id+"   "+msg.next_credit);
				pveSettlement.CallBackFromHUD(msg.pve_end_info.random_reward_id,msg.next_credit);
			}
			
			
			
			HLog.Log(" pve_score "+msg.pve_end_info.pve_score+"  pve_id : "+msg.pve_end_info.pve_id);
			// A score of exactly 3 posts the three-star action with the PVE id.
			if(msg.pve_end_info.pve_score == 3)
			{
				GameActionMgr.Instance.PostTotemAction(eCompleteType.ePve3Stars,msg.pve_end_info.pve_id);
			}
		}
		else if (action.GetActionType() == PNet.pNetActionType.ACTION_TYPE_REQUEST_PVE_PAID_END_ACK)
		{
			// A return code of 0 starts the paid card pick; 1 and any other code show different
			// messages. canclick is restored for every code.
			int m_return_code = (int)(action.GetActionData());
			int m_pve_card_consume = (int)(action.GetAppendData());
			int m_pve_payitem_id = (int)(action.GetAppendData2());
			HUD_PveSettlement pveSettlement	= m_fight_hud.m_pve_settlement.GetComponent<HUD_PveSettlement>();
			
	        if(m_return_code == 0)
	        {
	            if (pveSettlement != null)
	            {
					pveSettlement.StartPaidPickCard(m_pve_card_consume, m_pve_payitem_id);
				}
	        }
	        else if (m_return_code == 1)
	        {
	        	NotifyScreen.Instance.ShowMessage(new TotemString(36000007).GetSystemString());
	        }
	        else
	        {
	        	NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000345));
	        }

            if(pveSettlement != null)
            {
                pveSettlement.canclick = true;
            }
		}
		
		base.NotifyActionResult(action, rst);
	}

    public override void NotifyStateChanged(PNet.pNetState oldState, PNet.pNetState newState, PNet.pNetResult hr)
    {
		if (hr == PNet.pNetResult.OK)
		{
			if (newState == PNet.pNetState.STATE_PLAY_ENDING)
			{
				// Surrender endings show no page. Win or loss is judged only by whether the local
				// headquarters is dead.
				if (GameController.Instance.EndType != GameEndType.SURREND)
				{
					HLog.LogWarning("~~~~ HUD_Callback pvp play ending ======== time "+(int)GameController.Instance.DurationTime);
					
					HiccupPlayer local_player	= GameController.Instance.LocalPlayer;
					HeadquarterController local_hq = GameController.Instance.GetHeaderquarter(local_player.Party, local_player.Seat);
					
					if (!local_hq.IsDie)	
					{
						m_fight_hud.ShowWinPage();
						
						GameController.Instance.is_local_player_win = true;
						GameController.Instance.is_need_show_settle_page = true;
					}
					else
					{
						m_fight_hud.ShowLosePage();
						
						GameController.Instance.is_local_player_win = false;
						GameController.Instance.is_need_show_settle_page = true;
					}
				}
			}
			else if (newState == PNet.pNetState.STATE_MATCH_WAITING && GameController.Instance.CurGameMode == GameMode.eGM_MatchMode)
			{
				// In match mode, reaching the match-waiting state leaves the match at once.
				PNet.pNet.Instance.LeaveMatchGame();
			}
		}
		
		// Forwarded even when hr is not OK.
		uiAttachment.Instance.NotifyStateChanged(oldState, newState, hr);
    }
}
