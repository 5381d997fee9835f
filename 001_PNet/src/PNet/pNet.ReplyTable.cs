/*
 * Builds the table that routes incoming message IDs to handler code. InitMessageProcessorG makes
 * one m_MsgProcessorMap.Add call per entry. Each call uses a DefaultMessageIDs value as the key
 * and a MsgProcessor delegate wrapping a pNet handler method as the value. Replies to client
 * requests sit in the same table as IDs named as notices, notifications or pushed states, so the
 * key alone decides which handler is used. The method creates nothing and never reads the map
 * back, so m_MsgProcessorMap must already hold a map before it runs, and the entries matter only
 * to pNet code that later looks IDs up.
 */
using UnityEngine;

namespace PNet
{
    public partial class pNet : IPNet
    {


        /// <summary>
        /// Every statement is an Add on the same map, so the order of the lines changes only
        /// insertion order, not which handler a given ID reaches. Running this method a second time
        /// on a filled map would add these keys again, and what happens then is up to the map's
        /// Add. To route a new server message, add one line pairing its ID with a pNet method that
        /// fits the MsgProcessor signature; a method that doesn't fit won't compile as the delegate
        /// argument.
        /// </summary>
        void InitMessageProcessorG()
        {

            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_HEROINFO_RESPONE, new MsgProcessor(OnHeroinfoRespone));
            // Routing follows the ID, not the handler's name. The soldier-list ID goes to
            // OnSoldierinfoRespone, and the hero name check goes to OnCheckHeroName. When a
            // message misbehaves, search for its ID to find the handler rather than guessing a
            // method name from the ID.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SOLDIER_LIST_RESPONE, new MsgProcessor(OnSoldierinfoRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_HERO_CREATERESPONE, new MsgProcessor(OnCreateHeroRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_HERO_CHECKNAMERESPONE, new MsgProcessor(OnCheckHeroName));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_XB_SUCCESSRATERESPONE, new MsgProcessor(OnSuccessRateRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_XB_COOLDOWNTIMERESPONE, new MsgProcessor(OnCooldownTimeRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_XB_COMBINERESPONE, new MsgProcessor(OnXbCombieRespone));
            // A soldier skill reset reply sits among the XB entries and goes to
            // OnXbSkillShiftRespone, so a change to how skill resets are handled belongs in that
            // method.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SOLDIER_SKILL_RESET_RESPONE, new MsgProcessor(OnXbSkillShiftRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SOLDIER_SKILL_UPGRADE_RESPONE, new MsgProcessor(OnSoldierSkillUpgradeRespone));
            // Reducing a cooldown has its own reply ID and handler, separate from
            // OnCooldownTimeRespone four entries up, so a reduce reply never reaches the
            // cooldown-time handler.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_XB_REDUCECOOLDOWNRESPONE, new MsgProcessor(OnReduceCooldownTimeRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_GS_REWARDRESPONE, new MsgProcessor(OnGetRewardRespone));
            // This ID and the next differ only in the ending RESPONE versus RESPONSE, and they are
            // separate keys with separate handlers. A typo that swaps one ending for the other
            // would send chat replies to the wrong method or register the same ID twice.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_CS_CHAT_RESPONE, new MsgProcessor(OnChatRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_CS_CHAT_RESPONSE, new MsgProcessor(OnBroadcastChatMsgReponse));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_CHAT_STATECHANGRESPNSE, new MsgProcessor(OnChatStatesChangeReponse));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_CS_USEDALABA_RESPONSE, new MsgProcessor(OnUseDalabaResponse));
            // This ID has no response suffix, yet it is registered the same way as the replies
            // around it and is handled by OnPlayerStatsRespone.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_GS_PLAYER_STATES, new MsgProcessor(OnPlayerStatsRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_SUBMIT_EVENT_RESPONE, new MsgProcessor(OnSubmitEventRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_EVENT_NOTICE_RESPONE, new MsgProcessor(OnSystemNoticeRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_ONLINEREWARD_RESPONE, new MsgProcessor(OnOnlineRewardRespone));
            // The barrier entries cover info, start, result, buying a challenge and querying the
            // count, and each has its own ID. The result ID goes to OnEndBarrierRespone and the
            // buy ID goes to OnBuyBarrierChallengeRespone.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_PVE_BARRIERINFO_RESPONE, new MsgProcessor(OnBarrierInfoRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_PVE_STARTBARRIER_RESPONE, new MsgProcessor(OnStartBarrierRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_PVE_BARRIERRESULT_RESPONE, new MsgProcessor(OnEndBarrierRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_PVE_BUYBARRIER_RESPONE, new MsgProcessor(OnBuyBarrierChallengeRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_PVE_QUERYBARRIERCOUNT_RESPONE, new MsgProcessor(OnQueryBarrierCountRespone));
            // This ID ends in RESPONSE while its handler name ends in Respone. Both spellings
            // occur among the IDs in this table, so copy an ID name exactly rather than retyping
            // it.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_CHALLENGERANK_RESPONSE, new MsgProcessor(OnChallengeRankRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_PLAYER_LEVELUP_RESPONE, new MsgProcessor(OnLevelUpRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_MODULE_STATE_CHANGE_RESPONE, new MsgProcessor(OnModuleStateChangeRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_PVE_QUERYLASTCONFIG_RESPONE, new MsgProcessor(OnPVEQueryLastConfigRespone));

            // Surrender, no-input and player-leave replies each have their own ID and handler. The
            // player-leave ID is handled by OnReceivePlayerEscapeRespone, which a search for the
            // word leave will not find.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SURRENDER_RESPONE, new MsgProcessor(OnReceiveSurrenderRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_NOIMPUT_RESPONE, new MsgProcessor(OnReceiveNoInputLeaveRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_PLAYERLEAVE_RESPONE, new MsgProcessor(OnReceivePlayerEscapeRespone));

            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SOLDER_MARK_RESPONE, new MsgProcessor(OnMarkSoldierRespone));

            // This ID has neither a response nor a notify suffix. It is still registered here like
            // any reply and is handled by OnReceiveServerShutDown.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_GS_SHUTDOWN_SECOND_LEFT, new MsgProcessor(OnReceiveServerShutDown));

            // The tavern purchase reply goes to OnBuyTavernInfoRespon, a name built like the info
            // handler's rather than named after items.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_GETTAVERNINFO_RESPONE, new MsgProcessor(OnGetTavernInfoRespon));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_BUYTAVERNITEM_RESPONE, new MsgProcessor(OnBuyTavernInfoRespon));




            // Match, PVE and privilege rank replies each have their own handler. The privilege ID
            // is routed to OnGetTQRankResponse, so search for that handler name rather than one
            // containing privilege.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_GS_GETRANK_MATCH_RESPONSE, new MsgProcessor(OnGetMatchRankResponse));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_GS_GETRANK_PVE_RESPONSE, new MsgProcessor(OnGetPVERankResponse));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_GS_GETRANK_PRIVILEGE_RESPONSE, new MsgProcessor(OnGetTQRankResponse));
            //---------------------------------------------------------------
            // 宝石
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_STONE_FIX_RESPONE, new MsgProcessor(OnStoneFixRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_STONE_UPGRADE_RESPONE, new MsgProcessor(OnStoneUpgradeRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_STONE_LIST_RESPONE, new MsgProcessor(OnStoneListRespone));
            //---------------------------------------------------------------
            // 神抛
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SNIPE_START_GAME_RESPONE, new MsgProcessor(OnSnipeStartGameRespone));
            // The snipe start and result IDs have separate handlers, so start handling and result
            // handling never share a method.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SNIPE_GAME_RESULT_RESPONE, new MsgProcessor(OnSnipeGameResultRespone));
            //---------------------------------------------------------------
            // pve
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_PVE_START_GAME_RESPONE, new MsgProcessor(OnPVEStartGameRespone));
            // The PVE section mixes replies for start, three-star reward, end, list and pick-card.
            // The player-limit ID on its last line carries no PVE prefix but is registered with
            // the rest.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_PVE_3STAR_REWARD_RESPONE, new MsgProcessor(OnPVE3StarRewardRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_PVE_END_GAME_RESPONE, new MsgProcessor(OnPVEEndGameRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_PVE_LIST_RESPONE, new MsgProcessor(OnPVEListRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_PVE_PICK_CARD_RESPONE, new MsgProcessor(OnPVEPickCardRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_PLAYER_LIMIT_RESPONE, new MsgProcessor(OnPlayerLimitRespone));

            //---------------------------------------------------------------
            // 翻牌购买
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_CHEST_RELATIONSHIP_RESPONE, new MsgProcessor(OnChestRelationshipRespone));




            //---------------------------------------------------------------
            // 挑战世界BOSS
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_WORLD_BOSS_INFO_RESPONE, new MsgProcessor(OnWorldBossInfoRespone));
            // Unlike the other world boss IDs, this result ID has no SC prefix, so search for it
            // exactly as written.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_WORLD_BOSS_RESULT_RESPONE, new MsgProcessor(OnWorldBossResultRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_WORLD_BOSS_START_BATTLE_RESPONE, new MsgProcessor(OnWorldBossStartBattleRespone));
            // The ID reads DEMAGE while its handler reads Damage, so a search for one spelling
            // will not find the other.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_WORLD_BOSS_MY_DEMAGE_RESPONE, new MsgProcessor(OnWorldBossMyDamageRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_WORLD_BOSS_HP_RESPONE, new MsgProcessor(OnWorldBossHPRespone));



            //---------------------------------------------------------------
            // pvp
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_GS_MATCH_RESPONE, new MsgProcessor(OnGameMatchRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_GS_PVP_PLAYER_LIST_RESPONE, new MsgProcessor(OnGetPlayerListRespone));
            // A match result arrives under a NOTIFY ID and goes to OnGameMatchNotify. The match
            // reply two entries up is handled separately by OnGameMatchRespone.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_GS_MATCH_RESULT_NOTIFY, new MsgProcessor(OnGameMatchNotify));

            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_GS_PVP_GAME_END_RESPONE, new MsgProcessor(OnGSPVPGameResultRespone));
            // A game that won't start has its own ID, separate from the game-end reply, so
            // OnGSPVPGameResultRespone never receives it.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_GS_PVP_GAME_WONT_START, new MsgProcessor(OnPvpGameWontStartRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_PVP_MATCH_ROBOT_RESPONE, new MsgProcessor(OnPvpRobotRespone));

            //---------------------------------------------------------------
            // 商城商品
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_MALL_GET_ITEM_LIST_RESPONE, new MsgProcessor(OnMallItemListRespone));
            // A mall purchase goes to OnBuyItemResponse. The user's own item list, on the next
            // line, has a separate handler from the mall item list.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_MALL_BUY_ITEM_RESPONE, new MsgProcessor(OnBuyItemResponse));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_GET_USERITEM_RESPONE, new MsgProcessor(OnUserItemListResponse));

            // The RMB buy ID has no response suffix and its own handler, kept apart from the mall
            // buy reply above.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_RMB_BUY_ITEM, new MsgProcessor(OnRMBBuyItemResponse));

            //---------------------------------------------------------------
            // 礼物
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_MAGIC_LIST_RESPONE, new MsgProcessor(OnGiftListRespone));
            // The gift entries are keyed by MAGIC IDs. Unlocking is handled by
            // OnUnlockMagicRespone, whose name does not follow the Gift naming of the two entries
            // before it.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_MAGIC_UPGRADE_RESPONE, new MsgProcessor(OnGiftUpgradeRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_MAGIC_UNLOCK_RESPONE, new MsgProcessor(OnUnlockMagicRespone));

            // 战力
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_PLAYER_FIGHT_CAPACITY_NOTIFY, new MsgProcessor(OnFightCapacityRespone));

            //聊天
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_CHAT_SEND_MSG_RESPONE, new MsgProcessor(OnChatMsgBroadcastRespone));
            
            //玩家个人信息
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_CHANGE_NICKNAME_RESPONE, new MsgProcessor(OnChangeNickNameRespone));
            // Nickname changes and head picture changes have separate reply IDs and handlers, so
            // one handler never sees the other's reply.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_CHANGE_HEADPIC_RESPONE, new MsgProcessor(OnChangeHeadPicRespone));

            





            //排行
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_PVE_BILLBOARD_RESPONE, new MsgProcessor(OnPVEBillboardRespone));
            // PVE and score billboard replies are separate from the rank-list and rank-match
            // replies registered elsewhere in this method.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_SCORE_BILLBOARD_RESPONE, new MsgProcessor(OnScoreBillboardRespone));

            //LUA更新
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_NOTIFY_UPDATE, new pNet.MsgProcessor(OnNotifyUpdate));


            //战斗设置
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_GET_BATTLE_CONF_RESPONE, new MsgProcessor(OnGetBattleConfRespone));
            // Only the get ID carries the SC prefix, so the get and set battle-config names are
            // not a plain GET and SET swap when you search for them.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SET_BATTLE_CONF_RESPONE, new MsgProcessor(OnSaveBattleConfRespone));

            //加速挑战次数
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_SPEEDUP_INSTANCE_RESPONE, new MsgProcessor(OnSpeedUpInstanceRespone));
            // Speeding up an instance and resetting instance times use separate IDs and handlers.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_RESET_INSTANCE_TIMES_RESPONE, new MsgProcessor(OnResetInstanceTimesRespone));


            

            
            // Soldier upgrade and evolution replies are registered here, far from the soldier list
            // near the top. That distance is layout only and has no effect on routing.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SOLDIER_UPGRADE_RESPONE, new MsgProcessor(OnSoldierUpgradeRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SOLDIER_EVOLUTION_RESPONE, new MsgProcessor(OnSoldierEvolutionRespone));

            // The power entries are a refresh reply, a save timeout, a spring level-up and a rob
            // notice. The rob notice is a pushed ID with its own handler, OnPowerRobNotice.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_POWER_REFRESH_RESPONE, new MsgProcessor(OnPowerRefreshRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_SAVETIMEOUT_RESPONE, new MsgProcessor(OnSaveTimeOutRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_POWER_SPRING_LEVELUP_RESPONE, new MsgProcessor(OnPowerSpringLevelupRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_POWER_ROB_NOTICE, new MsgProcessor(OnPowerRobNotice));
            // Login, account bind, version check, skip and device token replies are listed
            // together. The login reply is handled by OnGlobalLoginRespone, which a search for a
            // plain login handler will not find.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_USER_LOGIN_RESPONE, new MsgProcessor(OnGlobalLoginRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_ACCOUNT_BIND_RESPONE, new MsgProcessor(OnAccountBindRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_VERSION_CHECK_RESPONE, new MsgProcessor(OnVersionCheckRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SKIP_JUQING_RESPONE, new MsgProcessor(OnSkipJuqingRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_DEVICE_TOKEN_RESPONE, new MsgProcessor(OnDeviceTokenRespone));
            // The mail IDs cover send, process, group process, new mail, list and item, and each
            // has its own handler. The GETMAILLIST ID goes to OnGetMailResponse and the item ID
            // goes to OnGetMailItemResponse.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_SENDMAIL_RESPONSE, new MsgProcessor(OnSendMailResponse));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_PROCESSMAIL_RESPONSE, new MsgProcessor(OnProcessMailResponse));

            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_PROCESSGROUPMAIL_RESPONSE, new MsgProcessor(OnProcessGroupMailResponse));

            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_NEWMAIL_RESPONSE, new MsgProcessor(OnNewMailResponse));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_GETMAILLIST_RESPONSE, new MsgProcessor(OnGetMailResponse));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_GETMAILITEM_RESPONSE, new MsgProcessor(OnGetMailItemResponse));




            // Offline challenge uses three IDs, one each for target, begin and result, each with
            // its own handler.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_OFFLINE_CHALLENGE_TARGET_RESPONE, new MsgProcessor(OnOfflineChallengeTargetRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_OFFLINE_CHALLENGE_BEGIN_RESPONE, new MsgProcessor(OnOfflineChallengeBeginRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_OFFLINE_CHALLENGE_RESULT_RESPONE, new MsgProcessor(OnOfflineChallengeResultRespone));




            //装备
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_USER_EQUIPMENTS_RESPONE, new MsgProcessor(OnUserEquipmentListRepone));
            // With the list reply just above, the equipment entries pair seven IDs with seven
            // handlers. Some handler names end in Repone and others in Respone, so locate them by
            // ID.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_INSTALL_EQUIPMENTS_RESPONE, new MsgProcessor(OnInstallEquipmentRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_UNLOAD_EQUIPMENTS_RESPONE, new MsgProcessor(OnUnloadEquipmentRepone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_STRENGTHEN_EQUIPMENTS_RESPONE, new MsgProcessor(OnStrengthenEquipmentRepone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_UPGRADE_EQUIPMENTS_RESPONE, new MsgProcessor(OnUpgradeEquipmentRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_SELL_EQUIPMENTS_RESPONE, new MsgProcessor(OnSellEquipmentRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_UPDATE_EQUIPMENTS_RESPONE, new MsgProcessor(OnUpdateEquipmentRespone));



            // Selling items has its own ID and handler, separate from selling equipment a few
            // entries above.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_SELL_ITEMS_RESPONE, new MsgProcessor(OnSellItemsRespone));



            //开宝箱
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_OPEN_CHEST_RESPONE, new MsgProcessor(OnOpenChestRespone));





            //排行榜
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_RANK_LIST_RESPONE, new MsgProcessor(OnRankListRespone));
            // User rank info has a handler separate from the rank list. The unlock ID, spelled
            // MOUDLE, goes to OnRankListMoudleUnlockInfo.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_USER_RANK_INFO_RESPONE, new MsgProcessor(OnUserRankInfoRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_RANK_LIST_UNLOCK_MOUDLE_RESPONE, new MsgProcessor(OnRankListMoudleUnlockInfo));





            //每日首冲
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_DAILY_FIRST_RECHARGE_RESPONE, new MsgProcessor(OnDailyFirstRechargeRespone));
            // The daily first recharge info and its reward claim are separate IDs with separate
            // handlers.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_DAILY_FIRST_RECHARGE_REWARD_RESPONE, new MsgProcessor(OnDailyFirstRechargeRewardRespone));

            //推送
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_ANNOUNCE_LIST_RESPONE, new MsgProcessor(OnAnnouceInfoListRespone));


            //玩家在其他地方登入
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_LOGIN_OTHER_PLACE_NOTIFY, new MsgProcessor(OnLoginOtherPlaceNotify));



            //好友信息
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_SOCIAL_LIST_RESPONE, new MsgProcessor(OnSocialListRepone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_SUBMIT_SOCIAL_APPLY_RESPONE, new MsgProcessor(OnApplySocialRelationRepone));
            // An application for a social relation has both a reply ID and a NOTIFY ID. The NOTIFY
            // ID goes to OnApplySocialRelationNoyify, so the two are handled in different methods.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_SUBMIT_SOCIAL_APPLY_NOTIFY, new MsgProcessor(OnApplySocialRelationNoyify));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_DELETE_SOCIAL_RELATION_RESPONE, new MsgProcessor(OnDeleteSocialRelationRepone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_HANDLE_SOCIAL_APPLY_RESPONE, new MsgProcessor(OnHandleSocialApplyRepone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_VISIT_FRIEND_RESPONE, new MsgProcessor(OnVisitFriendRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_CODE_INVITE_RESPONE, new MsgProcessor(OnInviteFriendByCode));
            // This handler name starts with a lower-case letter, unlike its neighbours, so match
            // case when searching for it.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_SET_SHARE_CODE_RESPONE, new MsgProcessor(onSetShareCode));

            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_FRIEND_MSG_RESPONE, new MsgProcessor(OnFriendMsgRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_FRIEND_RECOMMEND_RESPONE, new MsgProcessor(OnFriendRecommendRespone));



            //日常任务和成就
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_QUEST_RETRIEVE_RESPONE, new MsgProcessor(OnRetrieveQuestRespone));
            // The quest complete ID carries a CS prefix, while the quest IDs around it carry SC.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_CS_QUEST_COMPLETE_RESPONE, new MsgProcessor(OnCompleteQuestRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_QUEST_UPDATE_RESPONE, new MsgProcessor(OnUpdateQuestRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_QUEST_ACCEPT_RESPONE, new MsgProcessor(OnAcceptQuestRespone));



            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_UNSEAL_TOTEM_RESPONE, new MsgProcessor(OnUnsealTotemRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_STORY_STEP_RESPONE, new MsgProcessor(OnStoryStepRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_TUTORIAL_STEP_RESPONE, new MsgProcessor(OnTutorialStepRespone));
            // The continuous win reward ID also carries CS rather than SC, though it is registered
            // next to SC entries.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_CS_CONTINUOUS_WIN_REWARD_RESPONE, new MsgProcessor(OnContinousWinRewardRespone));


            // Connection-broken and chat-broken IDs are registered like replies, each with its own
            // handler.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_CONNECT_BROKEN, new MsgProcessor(OnConnectBrokenRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_CHAT_BROKEN, new MsgProcessor(OnChatServerBrokenRespone));

            //vip系统
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_VIP_LEVELUP_RESPONE, new MsgProcessor(OnVIPLevelUpRespone));

            // The daily login reward list and the claim of a daily login reward use separate IDs
            // and handlers.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_DAILY_LOGIN_REWARD_LIST_RESPONE, new MsgProcessor(OnDailyLoginRewardListRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_GET_DAILY_LOGIN_REWARD_RESPONE, new MsgProcessor(OnGetDailyLoginRewardRespone));

            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_SIGN_REWARDS_RESPONE, new MsgProcessor(OnSignRewardListRespone));
            // The sign reward list and the sign action are separate IDs, so their replies are
            // handled in different methods.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_SIGN_RESPONE, new MsgProcessor(OnSignRespone));


            //恢复体力
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_REFRESH_STRENGTH_RESPONE, new MsgProcessor(OnStrengthRefreshRespone));
            // The farm reply is registered next to the strength refresh but goes to its own
            // handler, OnFarmRespone.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_FARM_RESPONE, new MsgProcessor(OnFarmRespone));


            // Buying strength, fast buying gold, getting a gift bag and buying protect time each
            // have their own ID and handler.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_BUY_STRENGTH_RESPONE, new MsgProcessor(OnBuyStrengthRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_FAST_BUY_GOLD_RESPONE, new MsgProcessor(OnFastBuyGoldRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_GET_GIFT_BAG_RESPONE, new MsgProcessor(OnGetGiftBagRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_BUY_PROTECT_TIME_RESPONE, new MsgProcessor(OnBuyProtectTimeRespone));

            //获取服务器配置
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_SERVER_CONFIG_RESPONE, new MsgProcessor(OnGetServerConfigRespone));

            //------ 招募系统 -----------
            //招募
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_RECRUIT_RESPONE, new MsgProcessor(OnRecruitRespone));
            //招募信息
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_RECRUIT_INFO_RESPONE, new MsgProcessor(OnRecruitInfoRespone));
            //背包英魂招募
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_SOUL_RECRUIT_RESPONE, new MsgProcessor(OnSoulRecruitRespone));
            //刷新商城
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_REFRESH_SOULSHOP_RESPONE, new MsgProcessor(OnRefreshSoulShopRespone));
            //十连抽
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_TENCARD_RESPONE, new MsgProcessor(OnTenCardRespone));
            //兑换品
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_EXCHANGE_GIFT_RESPONE, new MsgProcessor(OnExchangeGiftRespone));
            // The order ID reply is listed inside the recruit section, after the exchange gift
            // entry, but it has its own ID and handler.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_GET_ORDERID_RESPONE, new MsgProcessor(OnGetOrderIDRespone));

            //充值钻石通知
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_CREDIT_ADD_NOTIFY, new MsgProcessor(OnCreditAddNotify));
            // Credit additions come under two notify IDs, a plain one and one with APPID. They go
            // to OnCreditAddNotify and OnCreditAddByAPPIDNotify, so a change to credit handling
            // may touch both.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_CREDIT_ADD_NOTIFY_APPID, new MsgProcessor(OnCreditAddByAPPIDNotify));

            //活动系统
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_OUTPUT_ACTIVITIES_RESPONSE, new MsgProcessor(onActivityResponse));


            //女神战
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_QUALIFYING_TOPTEN_RESPONE, new MsgProcessor(OnQualifyingTopTenRespone));
            // The qualifying entries run from the top-ten reply through the times-buy reply. The
            // rank player info ID lacks the QUALIFYING word but belongs to this group.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_CAN_CHALLENGE_RESPONE, new MsgProcessor(OnQualifyingCanChallengeRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_REFRESH_CAN_CHALLENGE_RESPONE, new MsgProcessor(OnQualifyingRefreshCanChallengeRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_RANK_PLAYER_INFO_RESPONE, new MsgProcessor(OnRankPlayerInfoRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_QUALIFYING_CHALLENGE_RESPONE, new MsgProcessor(OnQualifyingChallengeRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_QUALIFYING_CHALLENGE_RESULT_RESPONE, new MsgProcessor(OnQualifyingChallengeResultRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_QUALIFYING_INFO_RESPONE, new MsgProcessor(OnQualifyingInfoRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_QUALIFYING_REWARD_RESPONE, new MsgProcessor(OnQualifyingRewardRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_QUALIFYING_TIMES_BUY_RESPONE, new MsgProcessor(OnQualifyingTimesBuyRespone));


            // App Store replies have both a verify ID and an asynchronous verify ID with separate
            // handlers. Google Play appears only with the asynchronous one, and T store and Naver
            // have one verify ID each.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_APPSTORE_VERIFY_RESPONE, new MsgProcessor(OnAppStoreVerifyRespone));		
			m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_APPSTORE_ASYN_VERIFY_RESPONE, new MsgProcessor(OnAppStoreAsynVerifyRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_GOOGLEPLAY_ASYN_VERIFY_RESPONE, new MsgProcessor(OnGooglePlayAsynVerifyRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_TSTORE_VERIFY_RESPONE, new MsgProcessor(OnTstoreVerifyRespone));

                m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_NAVER_VERIFY_RESPONE, new MsgProcessor(OnNaverVerifyRespone));


            // System notices from OSS and the drop message ID go to separate handlers.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_SYSTEM_NOTIFY_FORM_OSS, new MsgProcessor(OnSystemNoticeFromOssRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_SYSTEM_NOTIFY_DROP_MSG, new MsgProcessor(OnSystemNoticeDropMsg));


            //账单中心
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_CONSUME_INFO_RESPONE, new MsgProcessor(OnConsumeInfoRespone));
            // Consume info, consume gift info and getting a consume gift each have their own ID
            // and handler.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_CONSUME_GIFT_INFO_RESPONE, new MsgProcessor(OnConsumeGiftInfoRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_GET_CONSUME_GIFT_RESPONE, new MsgProcessor(OnGetConsumeGiftRespone));



            //英魂
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SOLDIER_IMMO_RESPONE, new MsgProcessor(OnSoldierImmoRespone));

            //-------Start挑战副本-------
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_INSTANCE_INFO_RESPONE, new MsgProcessor(OnInstanceInfoRespone));
            // The instance entries are info, detail info, user info, set battle array, start and
            // result. The detail ID is spelled DETIAL, so copy it exactly.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_INSTANCE_DETIAL_INFO_RESPONE, new MsgProcessor(OnInstanceDetialInfoRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_INSTANCE_USER_INFO_RESPONE, new MsgProcessor(OnUserInstanceInfoRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_INSTANCE_SET_BATTLE_ARRAY_RESPONE, new MsgProcessor(OnInstanceSetBattleArrayRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_INSTANCE_START_RESPONE, new MsgProcessor(OnInstanceStartRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_INSTANCE_RESULT_RESPONE, new MsgProcessor(OnInstanceResultRespone));
            //-------End挑战副本-------

            //-------Start 好友相关-------
            //计算友情点
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_FRIEND_INTER_RESPONE, new MsgProcessor(OnFriendInterRespone));
            //赠送和领取体力
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_PRESENTED_STRENGTH_RESPONE, new MsgProcessor(OnPresentedStrength));
            //-------End 好友相关-------

            //-------Start 精力系统-------
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_VITACT_RESPONE, new MsgProcessor(OnVitactRespone));
            // Vitact, vitact get, buying star stone and the damage reward each map to their own
            // handler.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_VITACTGET_RESPONE, new MsgProcessor(OnVitactGetRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_BUY_STAR_STONE_RESPONE, new MsgProcessor(OnBuyStarStoneRespone));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_GET_DAMAGE_REWARD_RESPONE, new MsgProcessor(OnGetDamageRewardRespone));
            //-------End 精力系统-------

            //网盘
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_URL_RESPONES, new MsgProcessor(OnGetUrlRespones));

            //等级奖励
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_LEVEL_REWARD_INFO_RESPONE, new MsgProcessor(OnLevelRewardInfoRespones));
            // Level reward info and the level reward claim have separate handlers.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_LEVEL_REWARD_RESPONE, new MsgProcessor(OnLevelRewardRespones));

            //新手地图
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_MAP_LEVEL_FARM_INFO_RESPONE, new MsgProcessor(OnMapFramInfoRespones));
            // The map farm handler names are spelled Fram, as in OnMapFramResultRespones, so
            // search by ID rather than by the word farm.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_MAP_LEVEL_FARM_RESULT_RESPONE, new MsgProcessor(OnMapFramResultRespones));
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_MAP_FARM_GET_REWARD_AGAIN_RESPONE, new MsgProcessor(OnMapFramGetRewardRespones));

            //挂机副本
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_INSTANCE_FARM_RESULT_RESPONE, new MsgProcessor(OnInstanceFramResultRespones));
            // The instance farm result is registered before the instance farm info. The order does
            // not change which handler either ID reaches.
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_INSTANCE_FARM_INFO_RESPONE, new MsgProcessor(OnInstanceFramInfoRespones));

            //异常
            m_MsgProcessorMap.Add(DefaultMessageIDs.ID_SC_LOG_EXCEPTION_RESPONE, new MsgProcessor(OnLogExceptionRespone));
        }
    }
}
