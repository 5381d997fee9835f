/*
 * Receives the network layer's results and turns them into client state and UI changes.
 * NotifyActionResult switches on the action type and unboxes the action's data slots
 * (GetActionData, GetAppendData, GetAppendData2, GetAppendData3). It then pushes the values into
 * shared singletons such as GameController, uiAttachment, uiQuestMgr, uiMailMgr, CompoundMgr and
 * the screens held by RootScript. Connection trouble arrives through NotifyStateChanged,
 * NotifyConnectionBroken and NotifyProtocolError, which hide the loading overlays and then either
 * offer a relogin dialog or show an error code. Most other interface notifications have empty
 * bodies. Each case must unbox with exactly the type the sender boxed, because a mismatched
 * unboxing cast throws InvalidCastException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements PNet.IPNetCallback. Every public handler is virtual, so a derived callback can
/// replace any single notification and keep the rest.
/// </summary>
class PNetCallback : PNet.IPNetCallback
{
    public PNetCallback()
    {
    }

    /// <summary>
    /// The rst argument is never read; each case judges success from a code carried inside the
    /// action, usually a byte or int where 0 or COMMON_OP_SUCC means success. Many cases test
    /// singletons and screens for null and activeSelf before touching them, so a response that
    /// arrives while its screen is closed either only updates model state or is dropped.
    /// </summary>
    public virtual void NotifyActionResult(PNet.IPNetAction action, PNet.pNetResult rst)
    {
        // Logs every incoming action type before dispatch, which gives a trace of the order in
        // which server responses were handled.
        HLog.Log("PNetCallback NotifyActionResult:" + action.GetActionType());
        // Any type not listed here falls to the default case, which only logs a warning.
        switch (action.GetActionType())
        {
			case PNet.pNetActionType.PNET_ACTION_NEW_BATTLE:	// 101
				// Only logs the local player's fight capacity; no state is changed for a new
				// battle.
				HLog.LogWarning("~~ PNetCallback new fight capacity is "+PNet.pNet.Instance.GetLocalPlayer().GetFightCapacity());
				
				break;
			// send package
			case PNet.pNetActionType.PNET_ACTION_SEND_PACKAGE:	// 17
				{
					// this action is just for setting a timer
					int timeOutID = (int)action.GetActionData();
					// The action carries the timer id that was registered when the package was
					// sent, so shutting it down here stops that pending timeout from firing.
					uiAttachment.Instance.ShutDownPNetTimeOut(timeOutID);
				}
                break;
				
			// for rank dictionary response
			case PNet.pNetActionType.PNET_ACTION_GET_RANK_DETAIL_INFO:	// 225
			{
				// A result of 0 means the rank dictionary was filled. playerID is the key used to
				// pick the entry out of GetDicRankPlayerInfo.
				int getRankDictionaryResult = (int)action.GetActionData();
				int playerID = (int) action.GetAppendData();
				// The detail screen is filled and shown only on success with an existing screen.
				// The dictionary indexer throws KeyNotFoundException if playerID has no entry, so
				// the server data must already contain that player.
				if( 0 == getRankDictionaryResult && null != RootScript.Instance.RankDetailScreen)
				{
					RootScript.Instance.m_RankDetailScreen
						.transform
						.GetComponent<RankPlayerDetailScreen>()
						.SetRankPlayerData(PNet.pNet.Instance.GetLocalPlayer().GetDicRankPlayerInfo()[playerID]);
					RootScript.Instance.m_RankDetailScreen.SetActive(true);
				}
				
				// The loading indicator is hidden whether or not the lookup succeeded, so a failed
				// query does not leave the overlay up.
				if( LoadingNotify.Instance != null )
					LoadingNotify.Instance.Show(false);
			}
				break;
				
			// 玩家升级
			case PNet.pNetActionType.PNET_ACTION_LEVELUP:	// 18
			{
				// The new exp is compared against the exp threshold of the current level, so it
				// rises by at most one level per action. A gain that crosses two thresholds still
				// raises the level by only one.
				int newExp = (int)action.GetActionData();		// new exp
				// Example: curLevel 5 with a level-5 template m_iExp of 1000 and newExp 1200
				// passes the test. The player becomes level 6 and takes HP and MP from the level-6
				// template.
				int curLevel = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLevel();
								
				PlayerHeroGrowUpTemplate oldTemplate = GameConf.Instance.GetHeroGrowUpTemplateByLevel(curLevel);
				if(oldTemplate != null && newExp >= oldTemplate.m_iExp)
				{
					// newTemplate supplies the stats for the level being entered (curLevel + 1),
					// not for the one being left.
					PlayerHeroGrowUpTemplate newTemplate = GameConf.Instance.GetHeroGrowUpTemplateByLevel(curLevel+1);
					
					PNet.pNet.Instance.GetLocalPlayer().SetPlayerLevel(curLevel+1);
					PNet.pNet.Instance.GetLocalPlayer().SetPlayerHP(newTemplate.m_iHp);
					PNet.pNet.Instance.GetLocalPlayer().SetPlayerMP(newTemplate.m_iSoul);
					
					// SetLevelupData receives the new level, while the notification below carries
					// the old level.
					PNet.pNet.Instance.GetLocalPlayer().SetLevelupData(curLevel+1);
					
					// notify rootscript
					PNet.pNetAction _action = new PNet.pNetAction();
					_action.Type = PNet.pNetActionType.PNET_ACTION_LEVEL_UP;
					_action.ActionData = curLevel;
					PNet.pNet.NetInstance.Callback.NotifyActionResult(_action, PNet.pNetResult.S_OK);
				}
				else
				{
					// Reached both when no template exists for curLevel and when newExp has not
					// reached its threshold, so the log line also appears for ordinary exp gains
					// that do not level up.
					HLog.LogError(" not find PlayerHeroGrowUpTemplate , level : "+ curLevel);
				}
			}
				break;
				
			// 获取装备
			case PNet.pNetActionType.PNET_ACTION_GETEQUIP:	// 228
			{
				// The equipment payload is a Vector3 and is handed unchanged to the totem action
				// queue as eGetEquip progress.
				Vector3 data = (Vector3) action.GetActionData();
				GameActionMgr.Instance.PostTotemAction(eCompleteType.eGetEquip, data);
			}
				break;
			
			// 排行榜中获取装备
			case PNet.pNetActionType.PNET_ACTION_GET_RANK_EQUIP:	// 227
			{
				// Only the equipment level is passed on, as eGetRankEquipment progress.
				int level = (int)action.GetActionData();
				GameActionMgr.Instance.PostTotemAction(eCompleteType.eGetRankEquipment, level);
			}
                break;
            // Damage Reward response
            case PNet.pNetActionType.PNET_ACTION_DAMAGEREWARD:	//251
                {
                    // The damage reward response object is forwarded unchanged to the local
                    // player, which owns the handling.
                    PNet.pNetMsgGetDamageRewardRespone info = (PNet.pNetMsgGetDamageRewardRespone)action.GetActionData();
                    GameController.Instance.GetLocalPlayer().GetDamageRewardRespone(info);

                }
                break;
            case PNet.pNetActionType.PNET_ACTION_BUY_STARSTONE: //250
                {
                    // Forwards the star stone purchase response to the local player.
                    PNet.pNetMsgBuyStarStoneRespone info = (PNet.pNetMsgBuyStarStoneRespone)action.GetActionData();
                    GameController.Instance.GetLocalPlayer().BuyStarStoneRespone(info);
                }
                 break;
            case PNet.pNetActionType.PNET_ACTION_FRIEND_INTERACTION://248
                {
                    // After the interaction item is refreshed, both strength send and receive are
                    // re-enabled on uiAttachment, so the UI can start the next friend interaction.
                    PNet.pNetMsgFriendInterRespone info = (PNet.pNetMsgFriendInterRespone)action.GetActionData();
					GameController.Instance.GetLocalPlayer().OnRefreshCurrInteractionItem(info);

                    uiAttachment.Instance.CanSendStrength = true;
                    uiAttachment.Instance.CanGetStrength = true;
                }
                break;
			case PNet.pNetActionType.PNET_ACTION_APPSTORE_ASYN_VERIFY: //214
				{
					// The store verification responses from all five sources below go to the same
					// uiAttachment.OnAppStoreVerify handler with result and credit delta.
					PNet.pNetMsgAppStoreAsynVerifyRespone info = (PNet.pNetMsgAppStoreAsynVerifyRespone)action.GetActionData();
					uiAttachment.Instance.OnAppStoreVerify(info.result,info.credit_delta,info.transaction_id);
				}
				break;
			case PNet.pNetActionType.PNET_ACTION_GOOGLE_PLAY_ASYN_VERIFY: //213
				{
					PNet.pNetMsgGooglePlayAsynVerifyRespone info = (PNet.pNetMsgGooglePlayAsynVerifyRespone)action.GetActionData();
					uiAttachment.Instance.OnAppStoreVerify(info.result,info.credit_delta,info.transaction_id);
				}
				break;
			case PNet.pNetActionType.PNET_ACTION_APPSTORE_VERIFY: //212
				{
					PNet.pNetMsgAppStoreVerifyRespone info = (PNet.pNetMsgAppStoreVerifyRespone)action.GetActionData();
					uiAttachment.Instance.OnAppStoreVerify(info.result,info.credit_delta,info.transaction_id);
				}
				break;
			case PNet.pNetActionType.PNET_ACTION_NAVER_VERIFY: //216
				{
					PNet.pNetMsgNaverVerifyRespone info = (PNet.pNetMsgNaverVerifyRespone)action.GetActionData();
					// This response type carries no transaction id, so an empty string is passed
					// in its place; the case at 147 does the same.
					uiAttachment.Instance.OnAppStoreVerify(info.result,info.credit_delta,string.Empty);
				}
				break;
			case PNet.pNetActionType.PNET_ACTION_TSTORE_VERIFY://215
				{
					PNet.pNetMsgTstoreVerifyRespone info = (PNet.pNetMsgTstoreVerifyRespone)action.GetActionData();
					uiAttachment.Instance.OnAppStoreVerify(info.result,info.credit_delta,string.Empty);
				}
				break;
            case PNet.pNetActionType.PNET_ACTION_BATTLE_END://102
                {
                    // The PVP reward summary comes from the first append slot and the reward list
                    // from the second; ActionData is not used for this action.
                    PNet.PVPGameRewardInfo info1 = (PNet.PVPGameRewardInfo)action.GetAppendData();
                    List<PNet.Reward_info> info2 = (List<PNet.Reward_info>)action.GetAppendData2();
                    GameController.Instance.PvpRewardInfo = info1;
                    GameController.Instance.PvpRewardList = info2;
                    // The flag is set after both reward fields are stored, so code that waits on
                    // ReceivedPVPEndResult finds them filled.
                    GameController.Instance.ReceivedPVPEndResult = true;
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_TENCARD://208
                {
                    // The loading indicator is hidden before anything else, so it closes even when
                    // the summon result below is a failure.
                    if (null != LoadingNotify.Instance)
                    {
                        LoadingNotify.Instance.Show(false);
                    }
                    
                    List<SoldierBaseInfo> info = (List<SoldierBaseInfo>)action.GetAppendData();
                    PNet.pNetMsgTenCardRespone soldierInfo = (PNet.pNetMsgTenCardRespone)action.GetAppendData2();
                    
                    // LOG
                    foreach (PNet.NetSoldiers soldier in soldierInfo.Soldiers) {
                        SoldierBaseAttributeTemplate sBase = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(soldier.Id);
                        HLog.LogError(string.Format("[CTX]--------- summon sol id:{0}, uid:{1}, name:{2}, star_rank:{3}", soldier.Id, soldier.UId, new TotemString(sBase.soldier_name_ID).GetSystemString(), sBase.star_rank));
                    }

                    // A result of 0 means success. Only then are effects posted and the soldier
                    // screen refreshed.
                    if (0 == soldierInfo.result)
                    {
                        // VFX
                        if (0 != soldierInfo.type)
                        {
                            // Example: a type of 1 gives the vector (2, 10), which is posted as
                            // eSummonTimes progress. A type of 0 skips this posting entirely.
                            Vector2 typeCounts = new Vector2(soldierInfo.type + 1, 10);
                            GameActionMgr.Instance.PostTotemAction(eCompleteType.eSummonTimes, typeCounts);
                        }

                        // SCREEN REFRESH
                        GameObject viewPopup = GameObject.Find("View Popup");
                        if (null != viewPopup)
                        {
                            Transform screenTransform = viewPopup.transform.Find("SoldierDetailScreen");
                            if (null != screenTransform && screenTransform.gameObject.activeSelf)
                            {
                                SoldierDetailScreen screen = screenTransform.GetComponent<SoldierDetailScreen>();
                                if (null != screen)
                                {
                                    screen.OnTenCardRepone(soldierInfo.type, info);
                                }
                            }
                        }
                    }
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_EXCHANGE_SHOP://206
                {
                    // Exchange shop contents are handed to the local player for display.
                    PNet.pNetMsgRefreshSoulShopRespone info = (PNet.pNetMsgRefreshSoulShopRespone)action.GetActionData();
                    GameController.Instance.GetLocalPlayer().ShowExchangeItemList(info);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_SOUL_RECRUIT2://205
                {
                    // Updates the exchange item after a recruit.
                    PNet.pNetMsgSoulRecruitRespone info = (PNet.pNetMsgSoulRecruitRespone)action.GetActionData();
                    GameController.Instance.GetLocalPlayer().RefreshExchangeItem(info);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_DAILY_FIRSTRECHARGE_REWARD://150
                {
                    // Shows the daily first recharge reward.
                    PNet.pNetMsgDailyFirstRechargeRewardRespone info = (PNet.pNetMsgDailyFirstRechargeRewardRespone)action.GetActionData();
                    GameController.Instance.GetLocalPlayer().ShowDailyRechargeReward(info);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_DAILY_FIRSTRECHARGE://149
                {
                    PNet.pNetMsgDailyFirstRechargeRespone info = (PNet.pNetMsgDailyFirstRechargeRespone)action.GetActionData();
                    // Only the item list of the daily first recharge response is kept.
                    GameController.Instance.GetLocalPlayer().SetDailyRechargeRewardList(info.item_list);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_START_MULTY_COMPOUND://99
                {
                    // Multi-compound start responses are handled by the local player.
                    PNet.pNetMsgStartMultyCompoundRespone info = (PNet.pNetMsgStartMultyCompoundRespone)action.GetActionData();
                    GameController.Instance.GetLocalPlayer().OnStartMultyCompountRespone(info);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_RESET_INSTANCETIMES://120
                {
                    // Instance reset times are passed to the local player.
                    PNet.pNetMsgResetInstanceTimesResponse info = (PNet.pNetMsgResetInstanceTimesResponse)action.GetActionData();
                    GameController.Instance.GetLocalPlayer().ResetInstanceTimes(info);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_GET_EQUIPMENT://174
                {
                    PNet.UserEquipmentInfo info = (PNet.UserEquipmentInfo)action.GetActionData();
                    // The equipment slot map is updated at info.pos before progress is posted,
                    // with the equip level narrowed to int for eGetRankEquipment.
                    GameController.Instance.GetLocalPlayer().ModifyEquipMapByPos(info.pos);
                    GameActionMgr.Instance.PostTotemAction(eCompleteType.eGetRankEquipment, (int)info.equip_level);
                }
                break;
            // new soldier
            case PNet.pNetActionType.PNET_ACTION_ADD_SOLDIER:       //173
                {
                    // ActionData holds the new soldier and the first append slot a bool that
                    // decides whether quest progress is posted for it.
                    SoldierBaseInfo soldierInfo = (SoldierBaseInfo)action.GetActionData();
                    bool showPromotion = (bool)action.GetAppendData();

                    HiccupPlayer player = GameController.Instance.LocalPlayer;
                    if (null != player)
                    {
                        // OnGetNewSoldier returns null when no soldier was added, and then nothing
                        // further happens, so quests and tips are refreshed only for an actual new
                        // soldier.
                        SoldierAttribute newSoldier = player.OnGetNewSoldier(soldierInfo);
                        if (null != newSoldier)
                        {
                            if (showPromotion)
                            {
                                GameActionMgr.Instance.PostTotemAction(eCompleteType.eGetSoldier, soldierInfo);
                                // With showPromotion set, two progress events are posted: the
                                // soldier itself, and its star count for rank-based goals.
                                GameActionMgr.Instance.PostTotemAction(eCompleteType.eGetRankSoldier, newSoldier.base_attribute.star_count);
                            }
                            // Quest lists are rebuilt because a new soldier can change which
                            // quests are completable.
                            uiQuestMgr.Instance.FillAllQuestList(false);
                            
                            // tips needed to refresh
                            if (null != RootScript.Instance && null != RootScript.Instance.m_mainUI && RootScript.Instance.m_mainUI.activeSelf)
                                RootScript.Instance.m_mainUI.GetComponent<MainUIScreen>().OnEnableEachTips();
                        }
                    }
                }
                break;
            	// new player level
			case PNet.pNetActionType.PNET_ACTION_LEVEL_UP:	// 16
				{
					// oldLevel is the level before the rise. By the time this runs the player
					// record already holds the new level, which the log reads back.
					int oldLevel = (int)action.GetActionData();
					
	                HLog.Log("^^^^^^^^^^^^^^^^^^^^ Player Level UP! new level is " + 
						GameController.Instance.LocalPlayer.PNetPlayer.GetPlayerLevel() + ", old level is " + oldLevel);

                    // GameController handles the level change first, using the old level, and then
                    // the local player applies its own level-up.
                    GameController.Instance.OnPlayerLevelup(oldLevel);

                    GameController.Instance.LocalPlayer.OnPlayerLevelUp();

                    GameActionMgr.Instance.PostTotemAction(eCompleteType.ePlayerLevel, null);
	
	                // ResourceScript may not exist in every scene, so its refresh is guarded.
	                if( null != ResourceScript.Instance )
	                	ResourceScript.Instance.Refresh();

                    // A separate unlock request is sent for each magic template that is unlockable
                    // at the player's level. The replies come back as
                    // PNET_ACTION_UNLOCK_PLAYER_MAGIC.
                    List<PlayerJinengTemplate> templates = GameConf.Instance.GetPlayerCanUnlockMagicByPlayerLevel();
                    for (int i = 0; i < templates.Count; ++i)
                    {
                        PNet.pNet.Instance.SendUnlockPlayerMagicRequest(templates[i].ID);
                    }

                    // Reaching or passing the max hero level only raises a flag; uiAttachment
                    // decides when to show the notice.
                    if (PNet.pNet.Instance.GetLocalPlayer().GetPlayerLevel() >= PNet.pNet.Instance.GetLocalPlayer().GetMaxHeroLevel())
                    {
                        uiAttachment.Instance.needShowReachMaxHeroLevelNotify = true;
                    }

                    // The final level is reported to the analytics controller after all other
                    // level-up work.
                    TalkingDataController.SetTalkingDataLevel(GameController.Instance.LocalPlayer.PNetPlayer.GetPlayerLevel());
				}
                break;
            case PNet.pNetActionType.PNET_ACTION_IAP_SERVER_SAID_ITS_DONE://93
                {
                    // The type byte says which mall update happened and is compared with
                    // PNet.UPDATE_MALL_OP values.
                    byte type = (byte)action.GetActionData();
                    if (null != RootScript.Instance)
                    {
                        // When the mall screen is current, buying is re-enabled and the pending
                        // HTTP request and response state is cleared, whatever the outcome type.
                        if (RootScript.Instance.CurrentScreen == RootScript.SCREEN_STATE.MALL_SCREEN)
                        {
                            uiAttachment.Instance.CanBuy = true;
                            HttpWebResponseUtility.ClearRepAndReq();
                        }
                        if (type == (int)PNet.UPDATE_MALL_OP.UPDATE_MALL_COST_MONEY_SUCC)
                        {
                            // If the mall screen prefab cannot be set up, the return leaves
                            // NotifyActionResult entirely and skips the sound, resource refresh
                            // and flag work below.
                            if (!RootScript.Instance.SetMallScreenPrefab())
                            {
                                return;
                            }

                            RootScript.Instance.m_MallScreen.GetComponent<MallScreen>().PlayUISoundPurchase();
                            // Item and shop ids arrive packed in a Vector2 as x and y and are
                            // truncated back to int.
                            Vector2 data = (Vector2)action.GetAppendData();
                            int itemid = (int)data.x;
                            int shopid = (int)data.y;

                            ResourceScript.Instance.Refresh();

                            // For a first successful purchase, the HAS_FIRST_RECHARGE bit is ORed
                            // into the flag word, which keeps all other bits. The view then
                            // switches from the mall screen back to the main UI.
                            if (!PNet.pNet.Instance.GetLocalPlayer().HasFirstRechargeFlag())
                            {
                                int new_flag = PNet.pNet.Instance.GetLocalPlayer().GetFlag();
                                PNet.pNet.Instance.GetLocalPlayer().SetFlag(new_flag | (int)PNet.PLAYER_BIT_FLAG.HAS_FIRST_RECHARGE);

                                RootScript.Instance.m_mainUI.SetActive(true);
                                RootScript.Instance.m_MallScreen.SetActive(false);
                            }
                        }
                        else if (type == (int)PNet.UPDATE_MALL_OP.UPDATE_MALL_ERR)
                        {
                            // An error result only logs; no message reaches the player.
                            HLog.LogError("error shop id");
                        }
                    }
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_UNLOCK_PLAYER_MAGIC://66
                {
                    // The result byte is only logged. The player's magic list is recomputed either
                    // way, so it reflects whatever the server now reports.
                    byte result = (byte)action.GetActionData();
                    GameController.Instance.LocalPlayer.ComputeCurrentPlayerMagicList();
                    HLog.Log("----------------------------------------- unlockGift result =  " + result);
				}
                break;
            case PNet.pNetActionType.PNET_ACTION_NEW_BATTLECONF://100
                {
                    // On result 0 the append slot holds a bool saying whether the local battle
                    // configuration copy must be reset. The loading screen is then closed.
                    int result = (int)action.GetActionData();
                    if (result == 0)
                    {
                        HLog.LogWarning("^^^^^^^^^^^^^^^^^^^^ PNetCallback new battle conf!");
                        bool resetCopy = (bool)action.GetAppendData();
                        if (resetCopy)
                        {
                            GameController.Instance.LocalPlayer.ResetBattleConf();
                        }
                        LoadingScreen.Instance.Show(false);
                    }
                    else
                    {
                        // On failure the loading screen is left as it is and only a warning is
                        // logged.
                        HLog.LogWarning("-----------------------------PNetCallback set battle conf fail result " + result);
                    }
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_POWER_REFRESH://122
                // The new power values are already on the player record; this case logs them and
                // refreshes the resource display.
                HLog.LogWarning("^^^^^^^^^^^^^^^^^^^^ PNetCallback POWER refresh ! refresh time "
                    + GameController.Instance.LocalPlayer.PNetPlayer.GetPowerLastRefreshTime()
                    + ", new power " + GameController.Instance.LocalPlayer.PNetPlayer.GetPower());
                if (null != ResourceScript.Instance)
                    ResourceScript.Instance.Refresh();
                break;
            case PNet.pNetActionType.PNET_ACTION_UNLOCK_TRAIN_POSITION://119
                {
                    // On success the append slot holds the new train position count; it is only
                    // logged.
                    byte result = (byte)action.GetActionData();
                    if (result == 0)
                    {
                        HLog.LogWarning("----------------- PnetCallback new train position count " + (int)action.GetAppendData());
                    }
                    else
                    {
                        HLog.LogWarning("------------ PnetCallback PNET_ACTION_UNLOCK_TRAIN_POSITION result " + result);
                    }
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_GET_MAIL_LIST://128
                {
                    // The mail list is rebuilt first so the unread count is computed from the
                    // fresh list.
                    HLog.Log(">>>>>>>>>>>>>>PNetCallback>>>>>>>>>>>>>>>");
                    uiMailMgr.Instance.InitMailList();
					uiMailMgr.Instance.RefreshUnreadMailCount();
				}
                break;
            case PNet.pNetActionType.PNET_ACTION_NEW_MAIL_NOTIFY://129
                {
                    // Each new mail rebuilds the mail list. The mailbox is re-initialised on its
                    // current tab only while it is open.
                    uiMailMgr.Instance.InitMailList();

                    if (null != RootScript.Instance &&
                        null != RootScript.Instance.m_mailScreen && 
                        RootScript.Instance.MailScreen.activeSelf)
                    {
                        MailBoxScreen _script = RootScript.Instance.MailScreen.GetComponent<MailBoxScreen>();
                        if (null != _script)
                        {
                            _script.Init(_script.m_curType);
                        }
                    }

                    if (null != RootScript.Instance && null != RootScript.Instance.m_mainUI)
                    {
                        // The new-mail sound plays whenever the main UI object exists, whether or
                        // not it is active.
                        RootScript.Instance.m_mainUI.GetComponent<MainUIScreen>().PalyUISoundNewMail();
                    }

                    // The mail type comes from the second append slot; type 1 posts passive
                    // add-friend progress for quests.
                    int mailType = (int)action.GetAppendData2();
                    if (1 == mailType)
                    {
                        GameActionMgr.Instance.PostTotemAction(eCompleteType.eGetFriends, uiQuestMgr.ACTION_ADD_FRIEND.PASSIVE);
                    }
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_READ_MAIL://130
                {   
					// The mail list is rebuilt before the activities screen is touched.
					uiMailMgr.Instance.InitMailList();
					if( null != uiMailMgr.Instance )
						LoadingNotify.Instance.Show(false);

                    // The activities screen is located by scene path under "UI Root (2D)". The
                    // reward handling below runs only while that screen is active.
                    GameObject scene = GameObject.Find("UI Root (2D)");
                    if (null != scene)
                    {
                        Transform child = scene.transform.Find("ActivitiesScreen");
                        if (null != child && child.gameObject.activeSelf)
                        {
                            ActivitiesScreen _script = child.GetComponent<ActivitiesScreen>();
                            if (null != _script)
                            {
	                            _script.AsyncInitRewardList();
                                // The Vector3 holds the result code in x and the operation type in
                                // y. x of 0 is success, and x of 1 or 2 shows a failure text.
                                Vector3 data = (Vector3)action.GetActionData();
                                HLog.LogError("   result  : " + data.x + "  " + data.y + "  " + data.z );
                                if (0 == (int)data.x)
                                {
                                    GameController.Instance.PlayUISoundReward();
                                    // show Reward
                                    List<PNet.GameRewardInfo> list = (List<PNet.GameRewardInfo>)action.GetAppendData();
									
									HLog.LogWarning("   ----------- rewardList -- Count : " + list.Count);
                                    
                                    if (list.Count > 0)
                                    {
										// A non-empty reward list is shown as a gift-bag result
										// when y is COMMON_OP_GET_MAILBOX_GIFT, and as a mail
										// attachment result otherwise.
										if((int)data.y == (int)PNet.COMMON_OP_TYPE.COMMON_OP_GET_MAILBOX_GIFT)
										{
	                                    	_script.NotifyMailGiftBagResult(list);
										}
										else
										{
											_script.NotifyMailAttachResult(list);
										}
                                    }

                                    // Resources are refreshed and success FX shown even when the
                                    // reward list is empty.
                                    ResourceScript.Instance.Refresh();

                                    // notify fx
                                    string text = new TotemString(10000647).GetSystemString();
                                    uiAttachment.Instance.ShowSuccessUpgradeFX(text, new Vector3(0, 100, 0));

				                    _script.RefreshResourceValue(_script.CurType); 
                                }
                                else if(1 == data.x || 2 == data.x)
                                {
					                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000551));
                                }
                            }
                        }
                    }

                    // An open world boss rewards popup has its claim button refreshed after any
                    // mail read, whether or not the activities screen was handled.
                    GameObject viewPopup = GameObject.Find("View Popup");
                    if (null != viewPopup)
                    {
                        Transform child = viewPopup.transform.Find("WorldBossRewards");
                        if (null != child && child.gameObject.activeSelf)
                        {
                            WorldBossRewards _script = child.GetComponent<WorldBossRewards>();
                            if (null != _script)
                            {
                            	_script.RefreshGetBossRankRewardBtn();
                            }
                        }
                    }
                }
                break;
            // use RComm to recharge
            case PNet.pNetActionType.PNET_ACTION_CREDITADD_NOTIFY://210
                {
                    // ActionData is the order id and the append slot the credit delta, both
                    // unboxed as Int32.
                    int orderId = (Int32)action.GetActionData();
                    int delta = (Int32)action.GetAppendData();

					string actionContent = "[CTX]--------- PNET_ACTION_CREDITADD_NOTIFY  delta: " + delta + "  orderid: " + orderId;
					HLog.LogError(actionContent);
                    // The log line is also collected by DetectLeaks when that component exists.
                    if(DetectLeaks.Instance != null)
                        DetectLeaks.Instance.AddString(actionContent);

                    if( null != NotifyScreen.Instance )
                        NotifyScreen.Instance.ShowMessage(new TotemString(10000648).GetSystemString());
                    
                    // 刷新首充
                    ResourceScript.Instance.Refresh();

					// Example: with a daily recharge limit value of 60 and delta 60, delta >=
					// paySumToday holds. The first-recharge limit entry is then raised to the VIP
					// flag value, but only if it is below that value, so it never moves down.
					int paySumToday = PNet.pNet.Instance.GetLocalPlayer().GetLimitDailyRechange();
					
                    
					LimitInfo info = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLimitInfo((int)PNet.LIMIT_TYPE.LIMIT_FIRST_RECHARGE_TYPE, 0);
					if ( delta >= paySumToday )
					{
						if (info.cur_limit_value < (int)PNet.FIRST_RECHARGE_USED_FLAG.FLAG_HAVE_GOT_FIRST_RECHARGE_VIP)
						{
							PNet.pNet.NetInstance.GetLocalPlayer().ModifyPlayerLimitInfo((int)PNet.LIMIT_TYPE.LIMIT_FIRST_RECHARGE_TYPE, 0, (int)PNet.FIRST_RECHARGE_USED_FLAG.FLAG_HAVE_GOT_FIRST_RECHARGE_VIP);
						}
					}


                    // 刷新活动界面
                    if (null != RootScript.Instance &&
                        null != RootScript.Instance.ActivityScreen && RootScript.Instance.ActivityScreen.activeSelf)
                    {
                        // The activities screen, when open, reacts to the recharge.
                        ActivitiesScreen _tempAtyScript = RootScript.Instance.ActivityScreen.GetComponent<ActivitiesScreen>();
                        if (null != _tempAtyScript)
                        {
                            _tempAtyScript.RechageCallback();
                        }
                    }

                    if (null != RootScript.Instance &&
                        null != RootScript.Instance.RechargeScreen && RootScript.Instance.RechargeScreen.activeSelf)
                    {
                        RechargeScreen _tempReScript = RootScript.Instance.RechargeScreen.GetComponent<RechargeScreen>();
                        if (null != _tempReScript)
                        {
							_tempReScript.PlayUISoundPurchase();
                            _tempReScript.Refresh();
                       		// The recharge screen, when open, refreshes. If the delta is positive
                       		// and the first recharge bit is not set yet, it sets that bit with an
                       		// OR and switches its first-purchase state.
                       		if( delta > 0 && !PNet.pNet.Instance.GetLocalPlayer().HasFirstRechargeFlag())
                    		{
						        int new_flag = PNet.pNet.Instance.GetLocalPlayer().GetFlag();
						        PNet.pNet.Instance.GetLocalPlayer().SetFlag( new_flag | (int)PNet.PLAYER_BIT_FLAG.HAS_FIRST_RECHARGE );
	                            _tempReScript.ChangeFirstShoppingStates();
                        	}
                        }
                    }
					
                    // Buying is re-enabled at the end of every credit notification, whatever
                    // screens were open.
                    uiAttachment.Instance.CanBuy = true;
                }
                break;
            // 充值回调
            case PNet.pNetActionType.PNET_ACTION_NEW_MALL_ITEM_NOTIFY://211
                {
                    // Only a positive stone count triggers feedback. The "[P1]" token in the text
                    // is replaced by the count, so a count of 30 puts "30" in the message.
                    Int32 stoneCount = (Int32)action.GetAppendData();
                    if (stoneCount > 0)
                    {
                        ResourceScript.Instance.Refresh();
						GameController.Instance.PlayUISoundReward();
                        string text = new TotemString(36000163).GetSystemString();
                        text = text.Replace("[P1]", stoneCount.ToString());
                        NotifyScreen.Instance.ShowMessage(text);
                    }
                }
                break;
            // get mail reward
            case PNet.pNetActionType.PNET_ACTION_DEL_MAIL://127
                {
                    // del mail op
                    Vector2 vector = (Vector2)action.GetActionData();
                    // The Vector2 packs the result in x and the mail operation type in y, both
                    // narrowed to byte.
                    byte revResult = (byte)vector.x;
                    byte revOpType = (byte)vector.y;

                    // A delete operation rebuilds the list and re-initialises the mailbox on its
                    // current tab whatever the result. A read operation is acted on only when it
                    // failed.
                    if (revOpType == (int)PNet.COMMON_OP_TYPE.COMMON_OP_DEL_MAIL)
                    {
						uiMailMgr.Instance.InitMailList();
					
						if( null != RootScript.Instance && 
							null != RootScript.Instance.MailScreen )
						{
							MailBoxScreen _script = RootScript.Instance.MailScreen.GetComponent<MailBoxScreen>();
							if( null != _script )
							{
								_script.Init(_script.m_curType);
							}
						}
                    }
                    else if (revResult == (int)PNet.COMMON_OP_RESULT.COMMON_OP_FAIL &&
                        revOpType == (int)PNet.COMMON_OP_TYPE.COMMON_OP_READ_MAIL)    // read op
                    {
						// After a failed read, the unread count is recomputed and the mailbox
						// re-initialised, so the mail shows as unread again.
						uiMailMgr.Instance.RefreshUnreadMailCount();

						if( null != RootScript.Instance && null != RootScript.Instance.MailScreen )
						{
							MailBoxScreen _script = RootScript.Instance.MailScreen.GetComponent<MailBoxScreen>();
							if( null != _script )
							{
								_script.Init(_script.m_curType);
							}
						}
                    }
                }
                break;
            // 断线处理
            case PNet.pNetActionType.PNET_ACTION_BROKEN_LINE://180
                {
                    // This action reports success when the break was detected, so COMMON_OP_SUCC
                    // here leads to the relogin flow.
                    byte result = (byte)action.GetActionData();
                    if (result == (int)PNet.COMMON_OP_RESULT.COMMON_OP_SUCC)
                    {
                        // Follows the same order as connectBrokenFunc: hide both loading overlays,
                        // then ask RootScript for the relogin dialog.
                        HLog.LogError("PNetCallback connection had be broken!!");
						
                        // loading hide
                        if (null != LoadingNotify.Instance)
                        {
                            LoadingNotify.Instance.Show(false);
                        }
                        if (null != LoadingScreen.Instance)
                        {
                            LoadingScreen.Instance.Show(false);
                        }

                        if (null != RootScript.Instance)
                        {
                            RootScript.Instance.ShowReLoginDialog();
                        }
                    }

                }
                break;
            // task block
            case PNet.pNetActionType.PNET_ACTION_ADD_TASK://165
                {
                    // add task,refresh page daten
                    // myQuest add 
                    byte result = (byte)action.GetActionData();
                    // _temp starts as a fresh ConfQuest and is replaced by the configured quest
                    // only when quest info is present.
                    PNet.quest_info _info = (PNet.quest_info)action.GetAppendData();
                    ConfQuest _temp = new ConfQuest();	// solve crash
                    // The loading indicator is hidden only when the quest screen is current.
                    if (null != RootScript.Instance && RootScript.Instance.CurrentScreen == RootScript.SCREEN_STATE.QUEST_SCREEN)
                    {
                        LoadingNotify.Instance.Show(false);
                    }

                    if (_info != null)
                    {
                        _temp = GameConf.Instance.GetQuestByID(_info.quest_id);
                    }
                    HLog.Log("-------------r--" + result + " lenght = " + _info.quest_complete_value.Length);
                    // add task succ
                    if (result == (byte)PNet.COMMON_OP_RESULT.COMMON_OP_SUCC)
                    {
						TalkingDataController.OnTalkingDataBegin("Quest_" + _info.quest_id);
						
                        // Outside the quest screen a new quest only sets HasNew, which marks it
                        // for later.
                        if (null != RootScript.Instance && RootScript.Instance.CurrentScreen != RootScript.SCREEN_STATE.QUEST_SCREEN)
                        {
                            uiQuestMgr.Instance.HasNew = true;
                        }

                        // A new quest goes to the completed list only when it can already be
                        // submitted and its quest type tab is unlocked; otherwise it goes to the
                        // doing list.
                        if (uiQuestMgr.Instance.IsCanSubmit(_temp, _info) && uiQuestMgr.Instance.m_isTagUnlock[_temp.m_eQuestType])
                        {
                            uiQuestMgr.Instance.m_listCompleteQuest.Add(_temp);
                        }
                        else
                        {
                            uiQuestMgr.Instance.m_listDoingQuest.Add(_temp);
                        }

                        // The quest is taken off the can-accept list and put into the server quest
                        // dictionary only if it is not there yet, so a repeated add does not throw
                        // on a duplicate key.
                        if (uiQuestMgr.Instance.m_listCanAcceptQuest.Contains(_temp))
                        {
                            uiQuestMgr.Instance.m_listCanAcceptQuest.Remove(_temp);
                        }

                        if (!uiQuestMgr.Instance.m_listAllPnetQuest.ContainsKey(_info.quest_id))
                        {
                            uiQuestMgr.Instance.m_listAllPnetQuest.Add(_info.quest_id, _info);
                        }

                        // quest_type   // 0 main ,1 branch ,2 daily
                        if (_temp.m_eQuestType == (int)QUEST_TYPE.MAIN)
                        {
                            if (!uiQuestMgr.Instance.IsContainMain(_temp.m_iQuestID))
                            {
                                uiQuestMgr.Instance.m_listCurMainQuest.Add(_temp);
                            }
                        }
                        else if (_temp.m_eQuestType == (int)QUEST_TYPE.DAILY)
                        {
                            if (!uiQuestMgr.Instance.IsContainDaily(_temp.m_iQuestID))
                            {
                                uiQuestMgr.Instance.m_listCurDailyQuest.Add(_temp);
                            }
                        }
                        else if (_temp.m_eQuestType == (int)QUEST_TYPE.BRANCH)
                        {
                            if (!uiQuestMgr.Instance.IsContainBranch(_temp.m_iQuestID))
                            {
                                GameController.Instance.NewBranchQuestCount++;
                                uiQuestMgr.Instance.m_listCurBranchQuest.Add(_temp);
                            }
                        }

                        HLog.Log("-------------------accerpt =  " + _temp.m_eQuestType + " id = " + _temp.m_iQuestID + "state" + _info.quest_state);

                        // Completion is checked at once, for quests whose targets were met when
                        // they were accepted.
                        uiQuestMgr.Instance.CheckIsQuestComplete(_temp.m_iQuestID);
                    }
                }
                break;
            // TASK UPDATE PAGE
            case PNet.pNetActionType.PNET_ACTION_UPDATE_TASK://164
                {
                    // Update responses carry only the quest info in the append slot. An update for
                    // an unknown quest id is inserted rather than dropped.
                    PNet.quest_info _info = (PNet.quest_info)action.GetAppendData();
                    if (RootScript.Instance != null && null != LoadingNotify.Instance && RootScript.Instance.CurrentScreen == RootScript.SCREEN_STATE.QUEST_SCREEN)
                    {
                        LoadingNotify.Instance.Show(false);
                    }

                    if (_info != null)
                    {
                        if (uiQuestMgr.Instance.m_listAllPnetQuest.ContainsKey(_info.quest_id))
                        {
                            uiQuestMgr.Instance.m_listAllPnetQuest[_info.quest_id] = _info;
                        }
                        else
                        {
                            uiQuestMgr.Instance.m_listAllPnetQuest.Add(_info.quest_id, _info);
                        }

                        // All quest lists are rebuilt from the dictionary after each update.
                        uiQuestMgr.Instance.FillAllQuestList(false);
                    }
                }
                break;
            // task finish
            case PNet.pNetActionType.PNET_ACTION_FINISH_TASK://163
                {
                    byte result = (byte)action.GetActionData();
                    HLog.Log("-------------- result = " + result);
                    //  give sth to player
                    if (result == (byte)PNet.COMMON_OP_RESULT.COMMON_OP_SUCC)
                    {
                        // finish task callback
                        var complete = (PNet.pNetMsgCompleteQuestRespone)action.GetAppendData();

                        // The quest manager's completion handling runs before this quest's state
                        // is changed in the dictionary.
                        uiQuestMgr.Instance.CompletedQuestCallback(complete);

						// The completed quest is stored with quest_state 2, which the loop below
						// uses to skip finished quests.
						PNet.quest_info comp = (PNet.quest_info)uiQuestMgr.Instance.m_listAllPnetQuest[complete.quest_id];
						comp.quest_state = 2;
						uiQuestMgr.Instance.m_listAllPnetQuest[complete.quest_id] = comp;

						// For each unfinished other quest, an objective of type 4 that has the
						// same object id at the same index as the completed quest is reduced by
						// the completed quest's value. Example: 10 minus 4 leaves 6, and 10 minus
						// 12 is clamped to 0. Each changed quest is pushed through UpdateQuest.
						foreach (PNet.quest_info other in uiQuestMgr.Instance.m_listAllPnetQuest.Values)
						{
							if (other.quest_state != 2)
							{
								for(int i=0;i<other.quest_complete_type.Length;i++)
								{
									int type = other.quest_complete_type[i];
									int objID = other.quest_complete_objID[i];
									if(type == 4 && comp.quest_complete_type[i] == type && objID == comp.quest_complete_objID[i] && comp.quest_id != other.quest_id)
									{
										other.quest_complete_value[i]-= comp.quest_complete_value[i];
										if(other.quest_complete_value[i] <= 0)
										{
											other.quest_complete_value[i] = 0;
										}
										uiQuestMgr.Instance.m_pnetPlayer.UpdateQuest(other);
									}
								}
							}
						}
                    }
                }
                break;

            // jinji block
            case PNet.pNetActionType.PNET_ACTION_GET_USER_RECIPE:       // 95
                {
                    // get heronewcomposelist
                    if (PNet.pNet.Instance.GetLocalPlayer().HasGotUserItemInfo() &&
                        PNet.pNet.Instance.GetLocalPlayer().HasGotUserRecipe() &&
                        !CompoundMgr.Instance.HasGotServerInfo)
                    {
                        CompoundMgr.Instance.RefreshCompoundItemInfo();
                    }
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_NEW_RECIPE://96
                {
                    // 添加合成配方
                    List<int> recipes = action.GetAppendData() as List<int>;
                    if (null != recipes)
                        CompoundMgr.Instance.OnGetNewRecipe(recipes);
                }
                break;

            case PNet.pNetActionType.PNET_ACTION_START_COMPOUND://97     // 扣材料
                {
                    // 请求合成
                    byte result = (byte)action.GetActionData();
                    // Success, continue and stop all carry a start response to apply. Any other
                    // result applies nothing.
                    if (
                        // global
                        result == (byte)PNet.COMMON_OP_RESULT.COMMON_OP_SUCC ||
                        result == (byte)PNet.COMMON_OP_RESULT.COMMON_OP_CONTINUE ||
                        result == (byte)PNet.COMMON_OP_RESULT.COMMON_OP_STOP)
                    {
                        PNet.pNetMsgStartCompoundRespone respone = action.GetAppendData() as PNet.pNetMsgStartCompoundRespone;
                        CompoundMgr.Instance.OnCompoundStarted(respone);
                    }
                    // The pending flag is cleared for every result, so the compound manager can
                    // send its next request even after a failure; the same happens at 817.
                    CompoundMgr.Instance.IsServerPending = false;
                }
                break;

            case PNet.pNetActionType.PNET_ACTION_UCC_CD://98       // 更新冷却时间
                {
                    byte result = (byte)action.GetActionData();
                    // The cooldown response is applied only on success.
                    if (result == (byte)PNet.COMMON_OP_RESULT.COMMON_OP_SUCC)
                    {
                        PNet.pNetMsgUpdateCompoundCDRespone respone = action.GetAppendData() as PNet.pNetMsgUpdateCompoundCDRespone;
                        CompoundMgr.Instance.OnRefreshCompoundCD(respone);
                    }
                    CompoundMgr.Instance.IsServerPending = false;
                }
                break;

            case PNet.pNetActionType.PNET_ACTION_POWLOSS://124
                HLog.LogWarning("------------------- PNetCallback power lose " 
                    + (int)action.GetActionData() + (int)action.GetAppendData() 
                    + "  " + PNet.pNet.Instance.GetLocalPlayer().GetProtectTime());
                // The append slot holds the protect time, which is stored on uiAttachment before
                // the resource display refreshes.
                uiAttachment.Instance.m_protectTime 
                    = (int)action.GetAppendData();
                if (null != ResourceScript.Instance)
                    ResourceScript.Instance.Refresh();
                break;

            case PNet.pNetActionType.PNET_ACTION_SAVE_TIMEOUT://125
                {
                    byte result = (byte)action.GetActionData();
                    HLog.LogWarning("PNET_ACTION_SAVE_TIMEOUT result 17033 " + result);
                    // Success clears the protect time. Otherwise it is set to the current gateway
                    // server time plus the appended value.
                    if (result == (byte)PNet.COMMON_OP_RESULT.COMMON_OP_SUCC)
                    {
                        uiAttachment.Instance.m_protectTime = 0;
                    }
                    else
                    {
                        uiAttachment.Instance.m_protectTime = PNet.Tools.GetCurrentGatewayServerTime() + (int)action.GetAppendData();
                    }
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_FINISH_TASK_GOODS://167
                {
                    PNet.ItemData _itemData = (PNet.ItemData)action.GetActionData();
                    // The item id is wrapped in a one-element array for CompoundMgr, and the whole
                    // item data is posted as eCommitItems progress before the quest lists are
                    // rebuilt.
                    CompoundMgr.Instance.OnGotItem(new int[] { _itemData.itemId }, false);
                    GameActionMgr.Instance.PostTotemAction(eCompleteType.eCommitItems, _itemData);
                    HLog.Log("PNetCallback ----------------------getReward " + _itemData.itemId + " new count " + _itemData.itemCount);
                    uiQuestMgr.Instance.FillAllQuestList(false);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_ADD_TASK_GOODS://168
                {
                    // Adding task goods only needs the quest lists rebuilt.
                    uiQuestMgr.Instance.FillAllQuestList(false);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_ADD_SOLDIER_MEM:   //171
                {
                    SoldierBaseInfo soldierInfo = (SoldierBaseInfo)action.GetActionData();

                    HiccupPlayer player = GameController.Instance.LocalPlayer;

                    // Unlike the ADD_SOLDIER case, the player is not null-checked here. A null
                    // from OnGetNewSoldier ends the case through the break, skipping progress,
                    // quest and tip refreshes.
                    SoldierAttribute newSoldier = player.OnGetNewSoldier(soldierInfo);
                    if (null == newSoldier)
                        break;
                    GameActionMgr.Instance.PostTotemAction(eCompleteType.eGetSoldier, soldierInfo);

                    uiQuestMgr.Instance.FillAllQuestList(false);
                    
                    // tips needed to refresh
                    if(null!=RootScript.Instance && null!=RootScript.Instance.m_mainUI && RootScript.Instance.m_mainUI.activeSelf)
                        RootScript.Instance.m_mainUI.GetComponent<MainUIScreen>().OnEnableEachTips();

                    HLog.Log("PNetCallback get new soldier " + soldierInfo.soldier_id + " count = " + GameController.Instance.NewSoldierCount);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_DEL_SOLDIER_MEM://172
                {
                    int deleteSoldierUID = (int)action.GetActionData();
                    // Removes the soldier keyed by its unique id from the local player's soldier
                    // collection.
                    GameController.Instance.LocalPlayer.Soldiers.Remove(deleteSoldierUID);
                    HLog.Log("PNetCallback delete old soldier " + deleteSoldierUID);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_TRAIN_POINT_ADD_CAP://121
                {
                    int springLevel = (int)action.GetActionData();
                    HLog.LogWarning("PNetcallback spring level " + springLevel);

                    // The new spring level selects a template whose max_storage becomes the
                    // player's maximum power.
                    PowerSpringTemplate newSpring = GameConf.Instance.GetPowerSpringTemplate(springLevel);
                    int maxStorage = newSpring.max_storage;

                    PNet.IPNetPlayer player = GameController.Instance.LocalPlayer.PNetPlayer;
                    player.SetMaxPower(maxStorage);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_VIP_BUYUNION://182
                {
                    short vipLevel = (short)action.GetActionData();
                    // The honor rank popup shows at once on the quest or PVP screen. On any other
                    // screen bIsHonorRankLevelUp is set so it can be shown later.
                    if (null != RootScript.Instance &&
                        (RootScript.Instance.CurrentScreen == RootScript.SCREEN_STATE.QUEST_SCREEN ||
                        RootScript.Instance.CurrentScreen == RootScript.SCREEN_STATE.PVP_SCREEN))
                    {
                        HonorRankLevelUp.Instance.ShowHonorRankLevelUp(PNet.pNet.Instance.GetLocalPlayer().GetHonorRank());
                    }
                    else
                        uiAttachment.Instance.bIsHonorRankLevelUp = true;

                    HLog.LogWarning("547log-----------------------------------UrVipLevel Had raised to level " + vipLevel);
                    // VIP progress is posted with the honor rank, not with the vipLevel value
                    // received.
                    GameActionMgr.Instance.PostTotemAction(eCompleteType.eVIPLevel, GameController.Instance.LocalPlayer.PNetPlayer.GetHonorRank());
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_EQUIP_IMPROVE://143
                {
                    int result = (int)action.GetActionData();
                    if (result == 0)
                    {
                        // On success the second append slot names the equipment, and the battle
                        // configuration is reset for it.
                        int equipNID = (int)action.GetAppendData2();
                        GameController.Instance.LocalPlayer.ResetBattleConfForEquip(equipNID);
                    }
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_START_EQUIP_MISSION://237
                {
                    // The result is read and nothing else is done with it.
                    int result = (int)action.GetActionData();
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_DAILY_LOGIN_REWARD://185
                {
                    byte result = (byte)action.GetActionData();
                    HLog.Log("PNET_ACTION_DAILY_LOGIN_REWARD = " + result);
                    // A result of 0 tells the sign screen the reward succeeded and refreshes the
                    // PVP rank halo when that screen is active. Nonzero results are only logged.
                    if (result == 0)
                    {
                        if (null != RootScript.Instance)
                        {
                            // 签到界面按钮 立即签到按钮
                            if (null != RootScript.Instance.SignScreen)
                            {
                                RootScript.Instance.SignScreen.GetComponent<SignScreen>().GetRewardSuccess();
                            }

                            // PVP界面状态刷新
                            if (null != RootScript.Instance.PvpOnlineScreen && RootScript.Instance.PvpOnlineScreen.activeSelf)
                            {
                                RootScript.Instance.PvpOnlineScreen.GetComponent<PVPScreen>().RefreshBtnRankInfoHalo();
                            }
                        }

                        ResourceScript.Instance.Refresh();
                        string text = GameConf.Instance.GetRandomTextByID(10000647);
                        uiAttachment.Instance.ShowSuccessUpgradeFX(text);
                    }
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_GET_REWARD_DAILY_LIMIT://183
                {
                    byte result = (byte)action.GetActionData();
                    if (result == 0)
                    {
                        // Each successful claim lowers CanSignCount by one, before the activities
                        // screen is refreshed.
                        GameController.Instance.CanSignCount--;
                        // The activities screen is found by full path, and its resource values are
                        // refreshed for its current type after the resource display.
                        GameObject scene = GameObject.Find("UI Root (2D)/ActivitiesScreen");
                        if (null != scene)
                        {
                            scene.GetComponent<ActivitiesScreen>().GetRewardSuccess();
                        }

                        // 刷新体力
                        ResourceScript.Instance.Refresh();

                        // 刷新活动界面
                        if (null != scene)
                        {
                            scene.GetComponent<ActivitiesScreen>().RefreshResourceValue(scene.GetComponent<ActivitiesScreen>().CurType);
                        }

                        string text = GameConf.Instance.GetRandomTextByID(10000647);
                        uiAttachment.Instance.ShowSuccessUpgradeFX(text);

                    }
                    else
                    {
                        HLog.LogWarning("PNetCallback sign error, result " + result);
                    }
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_USE_INVITE_CODE://207
                {
                    byte result = (byte)action.GetActionData();
                    HLog.LogWarning(" Exchange gift result : " + result);

                    if (null != RootScript.Instance && null != RootScript.Instance.ExchangeCodeScreen)
                    {
                        // The exchange result byte is passed straight to the exchange screen,
                        // which interprets it.
                        RootScript.Instance.ExchangeCodeScreen.GetComponent<ExchangeCode>().NotifyExchangeResult(result);
                    }
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_CHAT://189
                {
                    // who selects the chat tips type, and a who of 0 is passed to
                    // SendGetChatRespone as true. pull is the first append slot and the messages
                    // come from the second.
                    byte who = (byte)action.GetActionData();
                    bool pull = (bool)action.GetAppendData();
                    List<PNet.Chat_Message_Info> chatMsg = new List<PNet.Chat_Message_Info>();
                    // The received messages are copied into a new list before being handed on.
                    chatMsg.AddRange((List<PNet.Chat_Message_Info>)action.GetAppendData2());
                    
                    // Chat fetching is disabled as soon as any response arrives; nothing in this
                    // case sets CanGetChatMsg back to true.
                    GameController.Instance.CanGetChatMsg = false;

                    // Messages are delivered only when the network's chat list is non-empty. The
                    // tips and notice flag are also raised only when this response itself brought
                    // messages.
                    if (PNet.pNet.Instance.GetChatMessageList().Count > 0)
                    {
                        // show chat messages
                        if (chatMsg.Count > 0 && null != RootScript.Instance && null != RootScript.Instance.m_mainUI)
                        {
                            MainUIScreen _script = RootScript.Instance.m_mainUI.GetComponent<MainUIScreen>();
                            HLog.LogError("  _script " + _script);
                            if (null != _script)
                            {
                                _script.ChatTips(true);
                            }
                            
                            uiChatBoxMgr.Instance.m_bNotice = true;
                        }

                        uiChatBoxMgr.Instance.SendGetChatRespone(chatMsg, pull, who == 0 ? true : false);
                    }


                    // A who value equal to the activity shop tips type adds a system message,
                    // whether or not messages were delivered.
                    if (who == (int)CHAT_MESSAGE_TIPS_TYPE.CHAT_MESSAGE_TIPS_OPEN_ACTIVITY_SHOP)
                    {
                        uiChatBoxMgr.Instance.SendPlayerMessageSuccess(new TotemString(10000445).GetSystemString());
                    }
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_GM_PUBLIC_MESSAGE://181
                {
                    uiChatBoxMgr.Instance.SendPlayerMessageSuccess(new TotemString(10000446).GetSystemString());
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_SYSTEM_NOTICE://191
                {
                    HLog.Log("PNET_ACTION_SYSTEM_NOTICE server notice");
                    uiChatBoxMgr.Instance.AddNotice((List<PNet.Notice_Message_Info>)action.GetActionData());
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_PLAYER_SHARE://226
                {
                    // A single shared notice is wrapped in a one-element list so it uses the same
                    // AddNotice path as system notices.
                    PNet.Notice_Message_Info info = (PNet.Notice_Message_Info)action.GetActionData();
                    List<PNet.Notice_Message_Info> infoLst = new List<PNet.Notice_Message_Info>();
                    infoLst.Add(info);
                    uiChatBoxMgr.Instance.AddNotice(infoLst);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_APPLY_SOCIAL_RELATION://153
                {
                    byte result = (byte)action.GetActionData();

                    if (null != RootScript.Instance &&
                        null != RootScript.Instance.m_ChatScreen &&
                        RootScript.Instance.m_ChatScreen.activeSelf)
                    {
                        HLog.LogWarning("PNET_ACTION_APPLY_SOCIAL_RELATION !!!!!");

                        // The chat screen's message list is told whether the request succeeded,
                        // with result 0 meaning true, and only while that screen is active.
                        RootScript.Instance.m_ChatScreen
                            .GetComponent<ChatScreen>().m_messageList.handleResult(result == 0 ? true : false);
                    }

                    if (result == 0)
                    {
                        // Only a successful request that created a friend relation posts active
                        // add-friend progress.
                        PNet.SocialHumanInfo info = (PNet.SocialHumanInfo)action.GetAppendData2();
                        if (info.social_relation_type == PNet.SOCIAL_RELATION_TYPE.SR_FRIEND)
                        {
                            GameActionMgr.Instance.PostTotemAction(eCompleteType.eGetFriends, uiQuestMgr.ACTION_ADD_FRIEND.ACTIVE);
                        }
                    }
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_MINUS_USER_STRENGTH://193
                {
                    int tmp = (int)action.GetActionData();
                    HLog.Log("strength have changed, sub value = " + tmp);
                    // The subtracted value is logged; StrengthMgr then refreshes from the player
                    // record.
                    StrengthMgr.Instance.Refresh();
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_STRENGTH_REFRESH://194
                {
                    HLog.Log("strength refresh!!" + GameController.Instance.LocalPlayer.PNetPlayer.GetStrength() +
                        " time = " + GameController.Instance.LocalPlayer.PNetPlayer.GetStrenghtRefreshTime());
                        
                    ResourceScript.Instance.Refresh();

                    // The PVP screen's strength value is refreshed only when PVP is the current
                    // screen, and the activities screen only when it is open on the STRENGTH tab.
                    if (null != RootScript.Instance && 
                    	RootScript.Instance.CurrentScreen == RootScript.SCREEN_STATE.PVP_SCREEN &&
                        null != RootScript.Instance.m_pvp_online)
                    {
                       PVPScreen panel = RootScript.Instance.m_pvp_online.GetComponent<PVPScreen>();
                        if (null != panel)
                            panel.RefrashStrengthValue();
                    }

                    GameObject scene = GameObject.Find("UI Root (2D)");
                    if (null != scene)
                    {
                        Transform child = scene.transform.Find("ActivitiesScreen");
                        if (null != child && child.gameObject.activeSelf)
                        {
                            ActivitiesScreen script = child.GetComponent<ActivitiesScreen>();
                            if (null != script && ACTIVITY_TYPE.STRENGTH == script.CurType)
                            {
                                script.RefreshResourceValue(script.CurType);
                            }
                        }
                    }
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_BUY_SP_TIMES://196
                {
                    byte ret = (byte)action.GetActionData();
                    HLog.LogWarning("PNetcallback)");

                    // On success the append slot gives the new strength cost stored on
                    // uiAttachment. On failure the player is sent to the mall.
                    if (ret == 0)
                    {
                        GameController.Instance.PlayUISoundReward();
                        ResourceScript.Instance.Refresh();
                        StrengthMgr.Instance.Refresh();
                        uiAttachment.Instance.strength_cost = (int)action.GetAppendData();
                        HLog.Log("============(int)action.GetAppendData()========="+action.GetAppendData()+"=======times======"+action.GetAppendData2());
                        NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000673), Color.yellow);

                        // The strength buy dialog lives under "View Popup_2" and is refreshed only
                        // while active.
                        GameObject popup2 = GameObject.Find("View Popup_2");
                        if (null != popup2)
                        {
                            Transform screenTransform = popup2.transform.Find("StrengthBuy");
                            if (null != screenTransform && screenTransform.gameObject.activeSelf)
                            {
                                StrengthBuy screen = screenTransform.GetComponent<StrengthBuy>();
                                if (null != screen)
                                {
                                    screen.RefreshBuyInfo();
                                }
                            }
                        }

                        if (null != RootScript.Instance)
                        {
                            // These checks run in order of precedence. An active PVE anchor stops
                            // them, so the PVP screen or the settlement screen is refreshed only
                            // when no earlier one is active.
                            if (null != RootScript.Instance.m_pveAnchor && RootScript.Instance.m_pveAnchor.activeSelf)
                            {
                            }
                            else if (null != RootScript.Instance.m_pvp_online && RootScript.Instance.m_pvp_online.activeSelf)
                            {
                                RootScript.Instance.m_pvp_online.GetComponent<PVPScreen>().RefrashStrengthValue();
                            }
                            else if (null != RootScript.Instance.m_pveSettlement && RootScript.Instance.m_pveSettlement.activeSelf)
                            {
                                RootScript.Instance.m_pveSettlement.GetComponent<PVESettlement>().RefreshCostItem();
                            }
                        }

                        GameController.Instance.GetLocalPlayer().RefreshInstanceStrength();
                    }
                    else
                    {
                        //not enough 
                        uiAttachment.Instance.ToMall();
                    }
                }
                break;

            case PNet.pNetActionType.PNET_ACTION_FAST_BUY_GOLD://199
                {
                    byte result = (byte)action.GetActionData();
                    HLog.LogError("[CTX]--------- CALLBACK: PNET_ACTION_FAST_BUY_GOLD");

                    if (result == 0)
                    {
                        GameController.Instance.PlayUISoundReward();
                        ResourceScript.Instance.Refresh();

                        HLog.LogError("[CTX]--------- AppendData cost: " +

                         action.GetAppendData() +
                         "AppendData2 cost: " +
                         action.GetAppendData2() +
                         "AppendData3 times: " +
                         action.GetAppendData3());

                        // The third append slot holds a boxed short, so it is unboxed as short and
                        // then widened to int. It becomes the new buy-gold limit value.
                        PNet.pNet.NetInstance.GetLocalPlayer().ModifyPlayerLimitInfo((int)PNet.LIMIT_TYPE.LIMIT_BUYGOLD, 0, (int)(short)action.GetAppendData3());

                        NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10001198), Color.yellow);

                        if (null != RootScript.Instance)
                        {
                            // NEW FAST BUY GOLD SCREEN
                            RootScript.Instance.FastBuyGold.GetComponent<FastBuyGold>().RefreshBuyInfo();

                            // REFRESH COMPOUND
                            if (null != RootScript.Instance.CompoundScreen && RootScript.Instance.CompoundScreen.activeSelf)
                            {
                                CompoundScreen screen = RootScript.Instance.CompoundScreen.GetComponent<CompoundScreen>();

                                if (null != screen)
                                {
                                    // The page label is found by a child path built from
                                    // CurPageIndex's hash code, for example "PageLabel_2" when it
                                    // hashes to 2.
                                    Transform p = RootScript.Instance.CompoundScreen.transform.FindChild("Center/Left/PageLabels/PageLabel_" + screen.CurPageIndex.GetHashCode());
                                    if (null != p)
                                    {
                                        PageLabel pageLabel = p.GetComponent<PageLabel>();
                                        if (null != pageLabel)
                                        {
                                            pageLabel.RefreshItemInfo();
                                        }
                                    }
                                }
                            }

                            // REFRESH POWER SPRING
                            if (null != RootScript.Instance.PowerSpringScreen && RootScript.Instance.PowerSpringScreen.activeSelf)
                            {
                                PowerSpringScreen screen = RootScript.Instance.PowerSpringScreen.GetComponent<PowerSpringScreen>();
                                if(null != screen)
                                {
                                    screen.RefreshSpringInfo();
                                }
                            }

                            // REFRESH SOLDIER EQUIP
                            
                            GameObject viewPopup = GameObject.Find("View Popup");
                            if (null != viewPopup)
                            {
                                Transform screenTransform = viewPopup.transform.Find("SoldierDetailScreen");
                                if (null != screenTransform && screenTransform.gameObject.activeSelf)
                                {
                                    SoldierDetailScreen screen = screenTransform.GetComponent<SoldierDetailScreen>();
                                    if(null != screen)
                                    {
                                        screen.RefreshImproveEquipCostInfo();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //not enough 
                        uiAttachment.Instance.ToMall();
                    }

                    // The loading indicator is hidden after both success and failure.
                    if (null != LoadingNotify.Instance)
                        LoadingNotify.Instance.Show(false);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_BUY:// 197
                {
                    // The buy result is only logged.
                    byte type = (byte)action.GetActionData();
                    HLog.LogWarning("result ======== "+type);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_GET_CLIENT_HOT_CONFIG://198
                {
                    // ActionData holds the notify texture URL and the first append slot the module
                    // list. Offline PVP cost and module count are read back from the network
                    // layer.
                    uiAttachment.Instance.NotifyTexURL = (string)action.GetActionData();

                    uiAttachment.Instance.info = (List<PNet.ModuleInfo>)action.GetAppendData();
                    uiAttachment.Instance.offline_cost = PNet.pNet.Instance.GetLocalPlayer().GetOfflinePvPCostCount();
                    uiAttachment.Instance.module_num = PNet.pNet.Instance.GetModule_num();
                    // Both cost tables are cleared before they are refilled, so entries from an
                    // earlier config do not remain. Summon costs are keyed by summon type, and
                    // ten-card evolution costs by soldier quality.
                    uiAttachment.Instance.m_summon_infos.Clear();
                    List<PNet.SummonInfo> summon_infos = (List<PNet.SummonInfo>)action.GetAppendData3();
                    for (int index = 0; index < summon_infos.Count; ++index)
                    {
                        uiAttachment.Instance.m_summon_infos.Add((int)summon_infos[index].summon_type, summon_infos[index].summon_cost);
                    }

					uiAttachment.Instance.m_evolution_ten_card_cost_infos.Clear();
					List<PNet.EvolutionTenCardCostInfo> pnet_infos = (List<PNet.EvolutionTenCardCostInfo>)action.GetAppendData2();
                    HLog.LogError("[CTX]--------- count: " + pnet_infos.Count);

					for (int index = 0; index < pnet_infos.Count; ++index) {
                        HLog.LogError("[CTX]--------- quality: " + (int)pnet_infos[index].soldier_quality + " cost: " + pnet_infos[index].cost);

						uiAttachment.Instance.m_evolution_ten_card_cost_infos.Add((int)pnet_infos[index].soldier_quality, pnet_infos[index].cost);
					}

                    // refresh
                    uiAttachment.Instance.RefrashServerConf();
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_UPDATE_GM_CFG://19
                uiAttachment.Instance.info = (List<PNet.ModuleInfo>)action.GetAppendData();
                // Walks the first GetModule_num entries of the new module list. A state of 0 turns
                // the matching store, PVP or offline PVP button off, and any other state turns it
                // on. Module ids not listed leave their buttons unchanged.
                for (int i = 0, j = PNet.pNet.Instance.GetModule_num(); i < j; ++i)
                {
                    int m_id = uiAttachment.Instance.info[i].module_id;
                    int m_state = uiAttachment.Instance.info[i].module_state;
                    switch (m_id)
                    {
                        case (int)MODULE_ID.ID_STORE:
                            if (m_state == 0)
                            {
                                uiAttachment.Instance.m_buttonStoreActiveState = false;
                            }
                            else
                            {
                                uiAttachment.Instance.m_buttonStoreActiveState = true;
                            }
                            break;
                        case (int)MODULE_ID.ID_PVP_BATTLE:
                            if (m_state == 0)
                            {
                                uiAttachment.Instance.m_buttonPVPActiveState = false;
                            }
                            else
                            {
                                uiAttachment.Instance.m_buttonPVPActiveState = true;
                            }
                            break;
                        case (int)MODULE_ID.ID_OFFLINE_PVP_BATTLE:
                            if (m_state == 0)
                            {
                                uiAttachment.Instance.m_bottonOfflinePVPActivestate = false;
                            }
                            else
                            {
                                uiAttachment.Instance.m_bottonOfflinePVPActivestate = true;
                            }
                            break;
                    }
                }
                // The main UI applies the updated button states at once.
                MainUIScreen.Instance.SetHideConfig();
                break;
			case PNet.pNetActionType.PNET_ACTION_QUERY_RELATION_SUMMARY://158
				// Counts relation summaries received. When the count equals the number requested,
				// both counters go back to 0 and the reinforcement screen opens. Example: with 3
				// needed, the third response opens it.
				SelectReinforcementScreen.friend_info_got_count += 1;
				if (SelectReinforcementScreen.friend_info_got_count == SelectReinforcementScreen.friend_info_need_got_count)
				{
					SelectReinforcementScreen.friend_info_got_count = 0;
					SelectReinforcementScreen.friend_info_need_got_count = 0;
					if (null!= RootScript.Instance && null != RootScript.Instance.m_ReinforcementScreen)
					{
						RootScript.Instance.m_ReinforcementScreen.SetActive(true);
					}
				}
				break;
            case PNet.pNetActionType.PNET_ACTION_RECV_BROADCAST://230
                {
                    int timeOutID = (int)action.GetActionData();
                    // Starts a 15-second timeout bound to OnGameEndTimeOut under the given id. The
                    // matching dispose action at 1346 shuts down the same id.
                    uiAttachment.Instance.StartPNetTimeOut(uiAttachment.Instance.OnGameEndTimeOut, 15.0f, timeOutID);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_RECV_BROADCAST_DISPOSE://229
                {
                    int timeOutID = (int)action.GetActionData();
                    uiAttachment.Instance.ShutDownPNetTimeOut(timeOutID);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_RECV_MESSAGE_DISPOSE://231
                {
                    HLog.Log("PNET_ACTION_RECV_MESSAGE Disposed");
                    int timeOutID = (int)action.GetActionData();

                    // Here uiAttachment is null-checked before the timeout is shut down.
                    if (uiAttachment.Instance != null)
                        uiAttachment.Instance.ShutDownPNetTimeOut(timeOutID);
                }
                break;
            case PNet.pNetActionType.PNET_ACTION_MALL_STONE://91
                {
                    HLog.LogError("~~~~~~~~~~PNET_ACTION_MALL_STONE~~~~~~~~~~~");
                    // Mall stone data is used only while the activity screen is open; otherwise
                    // the list is ignored.
                    if (null != RootScript.Instance && RootScript.Instance.ActivityScreen.activeSelf)
                    {
                        ActivitiesScreen script = RootScript.Instance.ActivityScreen.GetComponent<ActivitiesScreen>();
                        List<PNet.MallItemInfo> AllMallInfo = new List<PNet.MallItemInfo>();
                        AllMallInfo.AddRange((List<PNet.MallItemInfo>)(action.GetActionData()));
                        foreach (PNet.MallItemInfo _tempInfo in AllMallInfo)
                        {
                            HLog.LogError("---------------mallshop id = " + _tempInfo.shop_id +
                                "Itemid = " + _tempInfo.item_id + "  shop_type : " + _tempInfo.shop_type);
                        }
                        // Limited-time entries are initialised from a copy of the received list.
                        script.InitLimitTime(AllMallInfo);
                        if (null != LoadingNotify.Instance)
                            LoadingNotify.Instance.Show(false);
                    }
                }
                break;
			case PNet.pNetActionType.PNET_ACTION_GET_IAP_ITEM_LIST://86
				{
                    HLog.LogError("[CTX]--------- pnet call back recharge active: " + RootScript.Instance.RechargeScreen.activeSelf);
                    // IAP item lists are applied only while the recharge screen is active. The
                    // screen's list is replaced wholesale, not merged.
                    if (null != RootScript.Instance && RootScript.Instance.RechargeScreen.activeSelf)
					{
						RechargeScreen script = RootScript.Instance.RechargeScreen.GetComponent<RechargeScreen>();
						List<PNet.MallItemInfo> AllMallInfo = new List<PNet.MallItemInfo>();
						AllMallInfo.AddRange((List<PNet.MallItemInfo>)(action.GetActionData()));
						foreach (PNet.MallItemInfo _tempInfo in AllMallInfo)
						{
                            HLog.LogWarning("---------------mallshop id = " + _tempInfo.shop_id +
                                "Itemid = " + _tempInfo.item_id);
						}
						script.m_listRechargeItems.Clear();
						script.m_listRechargeItems.AddRange(AllMallInfo);
						script.CurRechargeType = (int)PNet.IAP_SHOP_TYPE.SHOP_PRODUCT;
						script.ShowItem((int)PNet.IAP_SHOP_TYPE.SHOP_PRODUCT);
						if( null != LoadingNotify.Instance )
							LoadingNotify.Instance.Show(false);
					}
				}
				break;
			case PNet.pNetActionType.PNET_ACTION_GETPOWER_IAP_ITEM_LIST://72
                    HLog.LogError("[CTX]--------- pnet call back recharge active: " + RootScript.Instance.RechargeScreen.activeSelf);
                    // The power item list is applied in the same way as the IAP list above, but
                    // the list is shown with the SHOP_POWER view.
                    if (null != RootScript.Instance &&  RootScript.Instance.RechargeScreen.activeSelf)
					{
						RechargeScreen script = RootScript.Instance.RechargeScreen.GetComponent<RechargeScreen>();
						List<PNet.MallItemInfo> AllMallInfo = new List<PNet.MallItemInfo>();
						AllMallInfo.AddRange((List<PNet.MallItemInfo>)(action.GetActionData()));
						HLog.LogWarning ("---------------list count = "+AllMallInfo.Count);
						foreach (PNet.MallItemInfo _tempInfo in AllMallInfo)
						{
                            HLog.LogWarning("---------------mallshop id = " + _tempInfo.shop_id +
                                "Itemid = " + _tempInfo.item_id);
						}
						script.m_listRechargeItems.Clear();
						script.m_listRechargeItems.AddRange(AllMallInfo);
						script.CurRechargeType = (int)PNet.IAP_SHOP_TYPE.SHOP_PRODUCT;
						script.ShowItem((int)PNet.IAP_SHOP_TYPE.SHOP_POWER);
						if( null != LoadingNotify.Instance )
							LoadingNotify.Instance.Show(false);
					}
				break;
			case PNet.pNetActionType.PNET_ACTION_BUY_SHOP_ITEM://67
				{
                    HLog.LogError("[CTX]--------- pnet call back recharge active: " + RootScript.Instance.RechargeScreen.activeSelf);
                    // Purchase results are processed only while the recharge screen is active.
                    // Buying is re-enabled and the purchase animation stopped before the result is
                    // examined.
                    if (null != RootScript.Instance && RootScript.Instance.RechargeScreen.activeSelf)
					{
						RechargeScreen script = RootScript.Instance.RechargeScreen.GetComponent<RechargeScreen>();
						int result = (int)action.GetActionData();

						HLog.LogError ("------------result = "+result);
						if(null != script)
						{
							uiAttachment.Instance.CanBuy = true;
							script.stopAni();
						}
						
						if(result == (int)PNet.BUY_SHOP_ITEM_RESULT.BUY_SHOP_ITEM_SUCCESS)
						{
							script.PlayUISoundPurchase();
							if (null != script)
							{
								// A purchase is reported to analytics with its money value only
								// when the current item has a nonzero shop id.
								if (script.GetCurRechargeMallInfo.shop_id != 0)
								{
									TalkingDataController.OnTalkingDataPurchase("Shop_" + script.GetCurRechargeMallInfo.shop_id, 1, script.GetCurRechargeMallInfo.money_value);
								}
							}
							
							// 购买成功更新限制类物品
							if (null != RootScript.Instance && RootScript.Instance.CurrentScreen == RootScript.SCREEN_STATE.MALL_SCREEN)
							{
								uiAttachment.Instance.CanBuy = true;
								GameActionMgr.Instance.PostTotemAction(eCompleteType.eBuyGoods, script.GetCurRechargeMallInfo.shop_id);
							}
							
							// The diamond label is rewritten from the player's current credits, so
							// the shown count follows the server's new balance.
							TotemUILabel _curDiamondCount = script.transform.Find("Diamond/Label").GetComponent<TotemUILabel>();
							int curCount = PNet.pNet.Instance.GetLocalPlayer().GetCredits();
							_curDiamondCount.SetText(new TotemString(curCount.ToString()));
							string text = new TotemString(10000648).GetSystemString();
							uiAttachment.Instance.ShowSuccessUpgradeFX(text);
						}
						else if(result == (int)PNet.BUY_SHOP_ITEM_RESULT.BUY_SHOP_ITEM_NOT_EXIST)
						{
							NotifyScreen.Instance.ShowMessage("not exist item");
						}
						else if(result == (int)PNet.BUY_SHOP_ITEM_RESULT.BUY_SHOP_ITEM_NOT_SHOP_ITEM)
						{
							NotifyScreen.Instance.ShowMessage("not shop item");
							// Besides the message, the item list refreshes itself two seconds
							// later through Unity's Invoke.
							script.Invoke("refreshMallItem", 2.0f);	//2秒后自动刷新
						}
						else if(result == (int)PNet.BUY_SHOP_ITEM_RESULT.BUY_SHOP_ITEM_NOT_VIP_LEVEL)
						{
							NotifyScreen.Instance.ShowMessage("not vip");
						}
						else if(result == (int)PNet.BUY_SHOP_ITEM_RESULT.BUY_SHOP_ITEM_NOT_ENOUGH_MONEY)
						{
							NotifyScreen.Instance.ShowMessage("not enough money");
						}
						else if(result == (int)PNet.BUY_SHOP_ITEM_RESULT.BUY_SHOP_ITEM_CANT_BUY_MCARD_BY_PRODUCT)
						{
							NotifyScreen.Instance.ShowMessage("cant buy M-Card");
						}
						else if(result == (int)PNet.BUY_SHOP_ITEM_RESULT.BUY_SHOP_ITEM_REACH_LIMIT)
						{
							// On reaching a limit, the second append slot names the shop. Its
							// limit entry picks a text from Empty_Limite_type by limit_type, but
							// only when limit_id is positive.
							int shopid = (int)action.GetAppendData2();
							LimitInfo info = new LimitInfo();
							info= PNet.pNet.Instance.GetLocalPlayer().GetPlayerLimitByShopId(shopid);
							if(info.limit_id > 0)
							{
								string text = new TotemString(GlobalDef.Empty_Limite_type[info.limit_type]).GetSystemString();
								NotifyScreen.Instance.ShowMessage(text);
							}
						}
					}
				}
				break;
				
			case PNet.pNetActionType.PNET_ACTION_GETORDERID://209
				{
					byte ret = (byte)action.GetActionData();
                    HLog.LogError("[rowan] PNET_ACTION_GETORDERID result = " + ret);
					
                    // The recharge screen, if active, has buying re-enabled and its animation
                    // stopped before the order result is checked.
                    if (null != RootScript.Instance && RootScript.Instance.RechargeScreen.activeSelf)
					{
						RechargeScreen script = RootScript.Instance.RechargeScreen.GetComponent<RechargeScreen>();
						if(null != script)
						{
							uiAttachment.Instance.CanBuy = true;
							script.stopAni();
						}
					}
					
					if(ret == (byte)PNet.GET_ORDERID_RETURN_TYPE.GET_ORDERID_SUCCESS)	//成功
					{
						string serverId = "0";
						// The order id is split on '_' and the first part becomes serverId.
						// Example: "7_123" gives "7". An id with no underscore becomes serverId
						// whole, because Split always returns at least one element.
						string orderId = (string)action.GetAppendData();
						string[] result = orderId.Split('_'); 
						if(null != result && result.Length > 0)
						{
							serverId = result[0];
						}
						string actionContent = "[CTX]--------- PNET_ACTION_GETORDERID  orderId: " + orderId + "  serverId: " + serverId;
						HLog.LogError(actionContent);
                        if( null != DetectLeaks.Instance)
						    DetectLeaks.Instance.AddString(actionContent);

						int playerId = PNet.pNet.Instance.GetLocalPlayer().GetPlayerId(); 
						
						// In a debug build with internalMallTest on, the order is completed
						// through a direct HTTP GET carrying the player id and order id. Otherwise
						// the payment helper is shown with the order and server ids.
						if (uiAttachment.Instance.internalMallTest && Debug.isDebugBuild)
						{
							System.Net.CookieCollection cookies = new System.Net.CookieCollection();
							string strURL = "http://203.0.113.10:803/credit_internal.php?uid="+ playerId.ToString()+ "&oid=" + orderId.ToString();
                            HLog.Log("strURL = " + strURL);
							System.Net.HttpWebResponse rep = HttpWebResponseUtility.CreateGetHttpResponse(strURL, null, null, cookies);
						}
						else
						{
                            string actionContent1 = "[CTX]--------- PNET_ACTION_GETORDERID  PriroNorPay  orderid: " + orderId + "  price: " + Prironor.m_price + "  desc: " + Prironor.m_productDes;
                            HLog.LogError(actionContent1);
                            if (null != DetectLeaks.Instance)
                                DetectLeaks.Instance.AddString(actionContent1);
							Prironor.ShowChargeWithPrice(orderId,serverId);
						}
					}
					else if(ret == (byte)PNet.GET_ORDERID_RETURN_TYPE.GET_ORDERID_NOT_SHOP_ITEM)
					{
						// Each known failure code shows its own red message. Any other code shows
						// nothing.
						NotifyScreen.Instance.ShowMessage("not a shop item", Color.red);
					}
					else if(ret == (byte)PNet.GET_ORDERID_RETURN_TYPE.GET_ORDERID_CANT_BUY_BY_RMB)
					{
						NotifyScreen.Instance.ShowMessage("cant buy with rmb", Color.red);
					}
					else if(ret == (byte)PNet.GET_ORDERID_RETURN_TYPE.GET_ORDERID_CANT_BUY_MCARD_BY_PRODUCT)
					{
						NotifyScreen.Instance.ShowMessage("cant buy M-Card", Color.red);
					}
				}
				break;
            default:
                HLog.LogWarning("PNetcallback no match type for " + action.GetActionType());
                break;
        }
    }

    /// <summary>
    /// These notifications are accepted and ignored in this class. Being virtual, any of them can
    /// be given a body in a derived callback.
    /// </summary>
    public virtual void NotifyBeInvitedResult(int nID, string strName, byte nCurNum, byte nMaxNum, int nTeamID)
    {
    }

    public virtual void NotifyBoardCastTeamResult(byte bResult, int nTeamID, int nPlayerID, string strName, PNet.TeamMateInfo info)
    {
    }

    public virtual void NotifyChatMessage(PNet.IPNetPlayer chatPlayer, string chatMsg, int mode, int channel, bool bPrivate, int resultID)
    {
    }

    public virtual void NotifyChatQueryResult(SoldierBaseInfo soldierInfo)
    {
    }

    public virtual void NotifyCustomData(PNet.IPNetPlayer player, PNet.pNetStream stream, int iType)
    {
    }

    public virtual void NotifyDataRecieved(PNet.IPNetPlayer playerFrom, byte[] data, int length)
    {
		// Raw received bytes are forwarded unchanged to NetEventManager, which does all parsing.
		NetEventManager.Instance.NotifyDataRecieved(playerFrom, data, length);
    }

    public virtual void NotifyExitTeamResult(byte bResult)
    {
    }

    public virtual void NotifyFindPlayerResult(int nID, byte bStatus, byte bType)
    {
    }

    public virtual void NotifyGameInvite(int iRoomId, int iPlayerId)
    {
    }

    public virtual void NotifyGetRankInfoResult(int type, int time, List<PNet.RankInfo> rkList)
    {
    }

    public virtual void NotifyInvitePlayerResult(Int16 sResult, int nID, byte bStatus)
    {
    }

    public virtual void NotifyKickTeamResult(byte bResult)
    {
    }

    public virtual void NotifyMallMessage(int nAreaType, int nType, int nMoneyType, int nStartIndex, int nTotalNum, int nCount, List<PNet.MallItemInfoToClient> lst)
    {
    }

    public virtual void NotifyNewHero(PNet.pNetResult rst)
    {
    }

    public virtual void NotifyNewHost(PNet.IPNetPlayer player)
    {
    }

    public virtual void NotifyPlayerJoined(PNet.IPNetPlayer player)
    {
    }

    public virtual void NotifyPlayerLeaving(PNet.IPNetPlayer player, bool isKick)
    {
    }

    public virtual void NotifyPlayerLogined(PNet.pNetResult hr)
    {
    }

    public virtual void NotifyReadinessChanged(PNet.IPNetPlayer player, bool bReady)
    {
    }

    public virtual void NotifySearchingResult(PNet.IPNetSearchingResult result)
    {
    }

    public virtual void NotifyStateChanged(PNet.pNetState oldState, PNet.pNetState newState, PNet.pNetResult hr)
    {
        // Timeouts on the global, game, chat and gate servers always start the relogin flow.
        // Connection errors do so only when the new state is DETECHED. The 843 timeout is only
        // logged. The default label sitting before a case is legal in C#, since case order does
        // not matter.
        switch (hr)
        {
            case PNet.pNetResult._E_TIMEOUT_GLOBAL:
                HLog.LogError("547log--------------- time out to connect globalloginserver");
                connectBrokenFunc();
                break;
            case PNet.pNetResult._E_TIMEOUT_GAME:
                HLog.LogError("547log--------------- time out to connect gameserver");
                connectBrokenFunc();
                break;
            case PNet.pNetResult._E_TIMEOUT_CHAT:
                HLog.LogError("547log--------------- time out to connect chatserver");
                connectBrokenFunc();
                break;
            case PNet.pNetResult._E_TIMEOUT_GATE:
                HLog.LogError("547log--------------- time out to connect gateserver");
                connectBrokenFunc();
                break;
            case PNet.pNetResult._E_CONNECTION_GAME:
                if (newState == PNet.pNetState.DETECHED)
                {
                    HLog.LogError("547log---------------- U have connected faild from  GameServer!!");
                    connectBrokenFunc();
                }
                break;
            case PNet.pNetResult._E_CONNECTION_GATE:
                if (newState == PNet.pNetState.DETECHED)
                {
                    HLog.LogError("547log---------------- U have connected faild from  GateServer!!");
                    connectBrokenFunc();
                }
                break;
            case PNet.pNetResult._E_CONNECTION_GLOBAL:
                if (newState == PNet.pNetState.DETECHED)
                {
                    HLog.LogError("547log---------------- U have connected faild from  GlobalServer!!");
                    connectBrokenFunc();
                }
                break;
            case PNet.pNetResult._E_CONNECTION_CHAT:
                if (newState == PNet.pNetState.DETECHED)
                {
                    HLog.LogError("547log---------------- U have connected faild from  ChatServer!!");
                    connectBrokenFunc();
                }
                break;
            default:
                break;
            case PNet.pNetResult._E_TIMEOUT_843:
                HLog.LogError("547log--------------- time out to connect 843超时");
                break;

        }
    }

	


    //链接失败提示重连方法
    void connectBrokenFunc()
    {
        // loading hide
        if (null != LoadingNotify.Instance)
        {
            // Both loading overlays are hidden before the relogin dialog is requested, so the
            // dialog is not covered.
            LoadingNotify.Instance.Show(false);
        }
        if (null != LoadingScreen.Instance)
        {
            LoadingScreen.Instance.Show(false);
        }

        if (null != RootScript.Instance)
        {
            RootScript.Instance.ShowReLoginDialog();
        }
    }

    public virtual void NotifySysMessage(string chatMsg, int mode)
    {
    }

    public virtual void NotifyTeamCreateResult()
    {
    }

    public virtual void NotifyTeamMarkAResult(byte bResult)
    {
    }

    public virtual void NotifyTeamStateBoradCast(int nID, byte bType)
    {
    }

    public virtual void NotifyTeamStatusResult(byte bResult, int nTeamID, int nPlayerID, List<PNet.TeamMateInfo> infoLst)
    {
    }

    public virtual void NotifyTutorial(int stepid, int exp, int gold, int heroLevel, int dianquan, int lijin, PNet.ItemData item)
    {
    }

    public virtual void NotifyUseItem(int type, int id, int value)
    {
    }

    public virtual void NotifyWriteStats(PNet.IPNetPlayer player)
    {
    }

    /// <summary>
    /// Notifies when connection is broken.
    /// </summary>
    public virtual void NotifyConnectionBroken()
    {
        // Runs the same hide-and-relogin sequence as connectBrokenFunc, with a warning logged
        // first.
        HLog.LogWarning("!!!! PNetCallback Notify connection is broken !!!!");

        // loading hide
        if (null != LoadingNotify.Instance)
        {
            LoadingNotify.Instance.Show(false);
        }
        if (null != LoadingScreen.Instance)
        {
            LoadingScreen.Instance.Show(false);
        }

        if (null != RootScript.Instance)
        {
            RootScript.Instance.ShowReLoginDialog();
        }
    }

	public virtual void NotifyProtocolError(int error_code)
	{
        // Unlike a broken connection, a protocol error hides the loading overlays and shows the
        // error code through NotifyScreen. No relogin dialog is offered.
        HLog.LogWarning("PnetCallback notify error + " + error_code);

        // loading hide
        if (null != LoadingNotify.Instance)
        {
            LoadingNotify.Instance.Show(false);
        }
        if (null != LoadingScreen.Instance)
        {
            LoadingScreen.Instance.Show(false);
        }

        if( null != NotifyScreen.Instance )
        	NotifyScreen.Instance.ShowError(error_code);
	}

    public virtual void NotifyNewChatMessage()
    {
    }
}
