/*
 * Most handlers here share one sequence: cast the decoded reply with Packet.GetMessage, change
 * m_curLocalPlayer or a pNet field only when msg.result is 0 (or with no check where the reply
 * carries no result), then build a pNetAction and pass it to Callback.NotifyActionResult if a
 * callback is set. A few handlers raise no action at all (hero info, the two log replies, the
 * dropped notice, the activity list), one calls NotifyNewHero instead, and the PVE list raises
 * nothing until its last page. Stored lists and dictionaries are mostly replaced whole: cleared,
 * then refilled from the reply. SetQuestInfo, ApplyReward and AddCardSoldier are the shared
 * helpers. Where a handler also updates money or strength, the order of reads and writes decides
 * whether the reply is treated as a total or a delta.
 */
using System.Collections.Generic;

namespace PNet
{
    /// <summary>
    /// Reply handlers registered in InitMessageProcessorG: each decodes its reply, keeps what the
    /// player store needs and hands the reply to the callback as an action (ActionData = the
    /// result, or the list the callers read; AppendData = the reply).
    /// </summary>
    public partial class pNet
    {
        /// <summary>
        /// Keeps a quest sent by the server: replaces the one with the same id or adds it.
        /// </summary>
        void SetQuestInfo(quest_info info)
        {
            // A null quest leaves the stored list untouched.
            if (info == null) return;
            List<quest_info> quests = m_curLocalPlayer.GetCurrentQuestInfo();
            // FindIndex gives -1 when no stored quest has this id, and the quest is then appended.
            // If two stored quests share the id, only the first is replaced.
            int index = quests.FindIndex(q => q.quest_id == info.quest_id);
            if (index >= 0) quests[index] = info; else quests.Add(info);
        }

        /// <summary>
        /// Applies one reward of a reply, as the mall reward list is applied.
        /// </summary>
        void ApplyReward(Reward_info item)
        {
            // Copies the wire reward field by field into the GameRewardInfo form that
            // OnGetRewardFinal takes. obj_type is already a PRODUCT_TYPE, cast from the 16-bit
            // value when the message is decoded.
            GameRewardInfo rewardInfo = new GameRewardInfo();
            rewardInfo.reward_type = item.obj_type;
            rewardInfo.reward_id = item.Obj_id;
            rewardInfo.reward_count = item.obj_value;
            rewardInfo.item_pos = item.Position;
            rewardInfo.item_expire_time = item.Expire_time;
            rewardInfo.item_type = item.Item_type;
            m_curLocalPlayer.OnGetRewardFinal(rewardInfo);
        }

        void OnAcceptQuestRespone(Packet pack)
        {
            pNetMsgAcceptQuestRespone msg = (pNetMsgAcceptQuestRespone)Packet.GetMessage(pack);

            // Only a zero result stores the quest. The action is raised for every result, with the
            // result as ActionData and the reply's quest as AppendData.
            if (msg.result == 0)
            {
                SetQuestInfo(msg.questInfo);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_ACCEPT_QUEST;
            action.ActionData = msg.result;
            action.AppendData = msg.questInfo;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// Nothing is stored. The whole verification reply is ActionData, and AppendData is not set
        /// here.
        /// </summary>
        void OnAppStoreAsynVerifyRespone(Packet pack)
        {
            pNetMsgAppStoreAsynVerifyRespone msg = (pNetMsgAppStoreAsynVerifyRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_APPSTORE_ASYN_VERIFY;
            action.ActionData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// Same shape as the asynchronous verify, under its own action type.
        /// </summary>
        void OnAppStoreVerifyRespone(Packet pack)
        {
            pNetMsgAppStoreVerifyRespone msg = (pNetMsgAppStoreVerifyRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_APPSTORE_VERIFY;
            action.ActionData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnApplySocialRelationNoyify(Packet pack)
        {
            // An incoming request goes to the temporary list through AddSocialHumanTemp, not to
            // the relation lists. OnHandleSocialApplyRepone takes it out again with
            // RemoveSocialPlayerTemp once the request is accepted.
            pNetMsgSubmitSocialApplyNotify msg = (pNetMsgSubmitSocialApplyNotify)Packet.GetMessage(pack);

            SocialHumanInfo info = new SocialHumanInfo();
            info.user_id = msg.user_id;
            info.nick = msg.nick_name;
            info.head_icon_id = msg.head_icon;
            info.vip_level = msg.vip_level;
            info.social_relation_type = msg.type;
            m_curLocalPlayer.AddSocialHumanTemp(info);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_APPLY_SOCIAL_NOTIFY;
            action.ActionData = info;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnApplySocialRelationRepone(Packet pack)
        {
            pNetMsgSubmitSocialApplyRespone msg = (pNetMsgSubmitSocialApplyRespone)Packet.GetMessage(pack);

            // The info is built before the result is checked, so callers get it as AppendData2
            // even when the apply failed.
            SocialHumanInfo info = new SocialHumanInfo();
            info.user_id = msg.user_id;
            info.nick = msg.nick_name;
            info.head_icon_id = msg.head_icon;
            info.vip_level = msg.vipLevel;
            info.social_relation_type = msg.type;
            // The follow (a friend when followed back) joins its list: the add page counts follows and friends.
            if (msg.result == 0)
            {
                m_curLocalPlayer.AddSocialHuman(info, msg.type);
            }

            // The lucky-meet screen redraws the recommended players with the new relation.
            List<SocialHumanInfo> recommends = m_curLocalPlayer.getRecommendList();
            // A player not on the recommended list gives -1, and then only the relation lists
            // change.
            int index = recommends.FindIndex(h => h.user_id == msg.user_id);
            if (msg.result == 0 && index >= 0)
            {
                // The entry is copied out, given the new relation and written back at the same
                // index. This way the change reaches the list whether the element type is a struct
                // or a class.
                SocialHumanInfo recommend = recommends[index];
                recommend.social_relation_type = msg.type;
                recommends[index] = recommend;
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_APPLY_SOCIAL_RELATION;
            action.ActionData = msg.result;
            // The recommended list goes out whether or not an entry changed.
            action.AppendData = recommends;
            action.AppendData2 = info;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnBarrierInfoRespone(Packet pack)
        {
            // Nothing is stored. The reply is passed as both ActionData and AppendData, so callers
            // read its own fields.
            pNetMsgBarrierInfoRespone msg = (pNetMsgBarrierInfoRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_QUERYBARRIERINFO;
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnBroadcastChatMsgReponse(Packet pack)
        {
            pNetMsgBroadcastChatMsgReponse msg = (pNetMsgBroadcastChatMsgReponse)Packet.GetMessage(pack);

            // The kept log is trimmed after each add. If MAX_CHAT_MESSAGE were 3, a fourth line
            // removes index 0, the oldest, leaving the three newest lines in arrival order. Only
            // one line goes per message.
            m_chat_message_list.Add(msg.chat_info);
            if (m_chat_message_list.Count > MAX_CHAT_MESSAGE)
            {
                m_chat_message_list.RemoveAt(0);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_CHAT;
            // The broadcast has no result field, so a zero byte stands in the result slot; the
            // poll reply below raises the same action type the same way.
            action.ActionData = (byte)0;
            // the player's own message: the chat screen empties its input line
            action.AppendData = msg.chat_info.player_id == m_curLocalPlayer.GetPlayerId();
            // Only the new line goes to the screen, in a one-item list, while m_chat_message_list
            // holds all the kept lines.
            action.AppendData2 = new List<Chat_Message_Info>() { msg.chat_info };
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnBuyBarrierChallengeRespone(Packet pack)
        {
            // The purchase result is ActionData and the whole reply AppendData; the store is not
            // changed here.
            pNetMsgBuyBarrierRespone msg = (pNetMsgBuyBarrierRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_BUYBARRIERCHALLENGE;
            action.ActionData = msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnBuyTavernInfoRespon(Packet pack)
        {
            // Same shape as the barrier purchase, for a tavern item.
            pNetMsgBuyTavernItemRespone msg = (pNetMsgBuyTavernItemRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_BUY_TAVERN_ITEM;
            action.ActionData = msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnChallengeRankRespone(Packet pack)
        {
            pNetChallengeRankRespone msg = (pNetChallengeRankRespone)Packet.GetMessage(pack);

            // A page of the challenge rank (request mapType/page), read through
            // GetCurQueryChallengeRankResult; PNET_ACTION_CHALLENGE is the qualifying challenge.
            CleanTopUseInfo();
            // The kept top users are emptied first, so afterwards they hold only this page, saved
            // in the reply's order.
            foreach (TopUserInfo info in msg.top_list)
            {
                SaveTopUseInfo(info);
            }

            pNetAction action = new pNetAction();
            // Four replies here raise PNET_ACTION_RANK_PAGE_CHANGED (this one and the match, PVE
            // and TQ rank pages). Callers can tell them apart only by the type of the reply
            // carried in ActionData.
            action.Type = pNetActionType.PNET_ACTION_RANK_PAGE_CHANGED;
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnChatRespone(Packet pack)
        {
            pNetMsgChatRespone msg = (pNetMsgChatRespone)Packet.GetMessage(pack);

            // the answer to the chat's poll (SendGetChatMessages): the chat screen lists the lines kept so far
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_CHAT;
            action.ActionData = (byte)0;
            // False here, where the broadcast sets it from the line's player id. The empty list
            // adds no new line.
            action.AppendData = false;
            action.AppendData2 = new List<Chat_Message_Info>();
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnChatServerBrokenRespone(Packet pack)
        {
            // The chat link's break is only reported; unlike OnConnectBrokenRespone,
            // NotifyConnectionBroken is not called.
            pNetMsgChatBroken msg = (pNetMsgChatBroken)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_CHAT_BROKEN;
            action.ActionData = msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnChatStatesChangeReponse(Packet pack)
        {
            pNetMsgChangeChatStateResponse msg = (pNetMsgChangeChatStateResponse)Packet.GetMessage(pack);

            // The chat-state reply is passed on whole under PNET_ACTION_CANNOTCHAT; nothing is
            // kept.
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_CANNOTCHAT;
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnCheckHeroName(Packet pack)
        {
            // The name check's result goes out as ActionData; no name is stored until the hero is
            // created.
            pNetMsgCheckHeroNameRespone msg = (pNetMsgCheckHeroNameRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_CHECKHERONAME;
            action.ActionData = msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnChestRelationshipRespone(Packet pack)
        {
            pNetMsgChestRelationshipRespone msg = (pNetMsgChestRelationshipRespone)Packet.GetMessage(pack);

            // The stored list is replaced, not merged: a relationship missing from the reply is
            // gone afterwards.
            m_curLocalPlayer.GetChestRelationshipList().Clear();
            m_curLocalPlayer.GetChestRelationshipList().AddRange(msg.relationship_list);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_CHEST_KEY_RELATIONSHIP;
            action.ActionData = msg.relationship_list;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnCompleteQuestRespone(Packet pack)
        {
            pNetMsgCompleteQuestRespone msg = (pNetMsgCompleteQuestRespone)Packet.GetMessage(pack);

            // A failed completion leaves both the quest list and the player's goods as they were.
            if (msg.result == 0)
            {
                // RemoveAll drops every stored quest with this id, duplicates included, before any
                // reward is applied.
                m_curLocalPlayer.GetCurrentQuestInfo().RemoveAll(q => q.quest_id == msg.quest_id);
                foreach (quest_reward_info reward in msg.arr_reward_info)
                {
                    GameRewardInfo rewardInfo = new GameRewardInfo();
                    // The quest reward uses its own field names (reward_value, pos, iexpire) and a
                    // numeric type that is cast to PRODUCT_TYPE, but it fills the same
                    // GameRewardInfo fields as ApplyReward.
                    rewardInfo.reward_type = (PRODUCT_TYPE)reward.reward_type;
                    rewardInfo.reward_id = reward.reward_id;
                    rewardInfo.reward_count = reward.reward_value;
                    rewardInfo.item_pos = reward.pos;
                    rewardInfo.item_expire_time = reward.iexpire;
                    rewardInfo.item_type = reward.item_type;
                    m_curLocalPlayer.OnGetRewardFinal(rewardInfo);
                }
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_COMPLETE_QUEST;
            action.ActionData = msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnConnectBrokenRespone(Packet pack)
        {
            pNetMsgConnectionBroken msg = (pNetMsgConnectionBroken)Packet.GetMessage(pack);

            // NotifyConnectionBroken runs before the action is raised, so the callback learns of
            // the break first and then gets the action with the reply.
            if (null != Callback)
            {
                Callback.NotifyConnectionBroken();
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_CONNECT_BROKEN;
            action.ActionData = msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnConsumeGiftInfoRespone(Packet pack)
        {
            pNetMsgConsumeGiftInfoRespone msg = (pNetMsgConsumeGiftInfoRespone)Packet.GetMessage(pack);
            // kept for the activities screen's consume gifts (GetConsumeGiftList)
            m_curLocalPlayer.GetConsumeGiftList().Clear();
            m_curLocalPlayer.GetConsumeGiftList().AddRange(msg.gift_list);

            // Raised after the gift list above has been replaced, so callers reading
            // GetConsumeGiftList see this reply's gifts.
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_CONSUME_GIFT_INFO_MESSAGE;
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnConsumeInfoRespone(Packet pack)
        {
            pNetMsgConsumeInfoRespone msg = (pNetMsgConsumeInfoRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_CONSUME_INFO_MESSAGE;
            // The consume list is passed on and not kept in the store.
            action.ActionData = msg.consume_list;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnContinousWinRewardRespone(Packet pack)
        {
            pNetMsgContinuousWinRewardRespone msg = (pNetMsgContinuousWinRewardRespone)Packet.GetMessage(pack);

            if (msg.result == 0)
            {
                // These rewards already arrive as GameRewardInfo and go to OnGetRewardFinal
                // without conversion, only on a zero result.
                foreach (GameRewardInfo reward in msg.reward_list)
                {
                    m_curLocalPlayer.OnGetRewardFinal(reward);
                }
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_CONTINOUS_WIN_REWAED;
            action.ActionData = msg.result;
            action.AppendData = msg.reward_list;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnCooldownTimeRespone(Packet pack)
        {
            pNetMsgCooldownTimeRespone msg = (pNetMsgCooldownTimeRespone)Packet.GetMessage(pack);

            // Pass-through: nothing is kept, and the reply is both ActionData and AppendData.
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_CLEARCDTIME;
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnCreateHeroRespone(Packet pack)
        {
            pNetMsgCreateHeroRespone msg = (pNetMsgCreateHeroRespone)Packet.GetMessage(pack);

            // The hero's type, name and head picture are stored, and the has-hero flag is set,
            // only when the creation succeeded.
            if (msg.result == 0)
            {
                m_curLocalPlayer.SetHeroType(msg.hero_type);
                m_curLocalPlayer.SetPlayerName(msg.nick);
                m_curLocalPlayer.SetHeadPic(msg.head_icon);
                m_curLocalPlayer.SetHasHero(true);
            }
            if (null != Callback)
            {
                // No pNetAction here. Result 0 gives PNET_S_OK and any other result gives
                // PNET_E_FAILED.
                Callback.NotifyNewHero(msg.result == 0 ? pNetResult.PNET_S_OK : pNetResult.PNET_E_FAILED);
            }
        }

        void OnCreditAddByAPPIDNotify(Packet pack)
        {
            pNetMsgCreditAddAPPIDNotify msg = (pNetMsgCreditAddAPPIDNotify)Packet.GetMessage(pack);

            // This reply carries the new total, which replaces the stored credits. With 100 stored
            // and cur_num 130, the store reads 130 whatever delta_num is.
            m_curLocalPlayer.SetCredits(msg.cur_num, false);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_CREDITADD_NOTIFY_BY_APPID;
            action.ActionData = msg.delta_num;
            // The recharge case (NEW_MALL_ITEM_NOTIFY) reads the stones added here.
            action.AppendData = msg.delta_num;
            action.AppendData2 = msg.app_id;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnCreditAddNotify(Packet pack)
        {
            pNetMsgCreditAddNotify msg = (pNetMsgCreditAddNotify)Packet.GetMessage(pack);

            // This reply carries only a change, so it is added to the stored credits: 100 stored
            // plus delta_num 30 stores 130. The reward list is applied after, with no result
            // check.
            m_curLocalPlayer.SetCredits(m_curLocalPlayer.GetCredits() + msg.delta_num, false);
            foreach (GameRewardInfo reward in msg.reward_list)
            {
                m_curLocalPlayer.OnGetRewardFinal(reward);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_CREDITADD_NOTIFY;
            // ActionData is the order id, and AppendData the credit change.
            action.ActionData = msg.order_id;
            action.AppendData = msg.delta_num;
            action.AppendData2 = msg.reward_list;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnDailyLoginRewardListRespone(Packet pack)
        {
            pNetMsgDailyLoginRewardListRespone msg = (pNetMsgDailyLoginRewardListRespone)Packet.GetMessage(pack);

            // The reply's list is assigned, not copied, so the store and ActionData refer to the
            // same list object.
            m_curLocalPlayer.m_DailyRewardList = msg.rewards;

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_DAILY_LOGIN_REWARD_LIST;
            action.ActionData = msg.rewards;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnDeleteSocialRelationRepone(Packet pack)
        {
            pNetMsgDeleteSocialRelationRespone msg = (pNetMsgDeleteSocialRelationRespone)Packet.GetMessage(pack);

            // Only a successful delete removes the target from the relation list of the given
            // social type.
            if (msg.result == 0)
            {
                m_curLocalPlayer.DeleteSocialHuman(msg.target_user_id, msg.social_type);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_DELETE_SOCIAL_RELATION;
            action.ActionData = msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnEndBarrierRespone(Packet pack)
        {
            pNetMsgBarrierResultRespone msg = (pNetMsgBarrierResultRespone)Packet.GetMessage(pack);

            // The barrier's end result and whole reply go out; nothing is stored.
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_ENDBARRIER;
            action.ActionData = msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnFriendInterRespone(Packet pack)
        {
            pNetMsgFriendInterRespone msg = (pNetMsgFriendInterRespone)Packet.GetMessage(pack);

            // Pass-through of the interaction reply.
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_FRIEND_INTERACTION;
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnFriendMsgRespone(Packet pack)
        {
            pNetMsgFriendMessageRespone msg = (pNetMsgFriendMessageRespone)Packet.GetMessage(pack);

            // Kept by the friend's user id (the request's friendID): the reinforcement screen asks
            // only for friends not kept yet and lists the kept ones.
            SocialHumanDetailInfo info = new SocialHumanDetailInfo();
            info.userID = msg.friendID;
            info.Level = msg.level;
            info.vipLevel = msg.vipLevel;
            info.lastLoginTime = msg.lastLoginTime;
            info.soldierID = msg.soldierID;
            info.soldierLevel = msg.soldierLevel;
            info.skillLevel1 = msg.skill1_level;
            info.skillLevel2 = msg.skill2_level;
            info.selfExpireTime = msg.selfExpireTime;
            info.weapon_id = msg.weapon_id;
            info.armor_id = msg.armor_id;
            info.ornament_id = msg.ornament_id;
            if (msg.result == 0)
            {
                // The indexer adds or overwrites, so a later reply for the same friend replaces
                // the earlier one. A failed reply still hands the built info to callers but does
                // not store it.
                m_curLocalPlayer.getDicSocialHuman()[info.userID] = info;
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_FRIEND_MESSAGE;
            action.ActionData = msg.result;
            action.AppendData = info;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnFriendRecommendRespone(Packet pack)
        {
            pNetMsgFriendRecommendRespone msg = (pNetMsgFriendRecommendRespone)Packet.GetMessage(pack);

            // Replaced whole. OnApplySocialRelationRepone later edits entries of this same list in
            // place.
            m_curLocalPlayer.getRecommendList().Clear();
            m_curLocalPlayer.getRecommendList().AddRange(msg.listInfo);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_FRIEND_RECOMMEND;
            action.ActionData = msg.listInfo;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnGSPVPGameResultRespone(Packet pack)
        {
            pNetMsgGSPVPGameEndRespone msg = (pNetMsgGSPVPGameEndRespone)Packet.GetMessage(pack);

            // The rewards are applied for every result. The single reward_info and the list both
            // go to callers.
            foreach (Reward_info item in msg.reward_list)
            {
                ApplyReward(item);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_PVP_GAME_RESULT;
            action.ActionData = msg.result;
            action.AppendData = msg.reward_info;
            action.AppendData2 = msg.reward_list;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnGetConsumeGiftRespone(Packet pack)
        {
            pNetMsgGetConsumeGiftRespone msg = (pNetMsgGetConsumeGiftRespone)Packet.GetMessage(pack);

            if (msg.result == 0)
            {
                // The gift's rewards count only on a zero result.
                foreach (GameRewardInfo reward in msg.reward_list)
                {
                    m_curLocalPlayer.OnGetRewardFinal(reward);
                }
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_GET_CONSUME_GIFT_MESSAGE;
            // as ActivitiesCallback reads it (FINISHED_COMMERCIAL_REWARD_MESSAGE): the result and the gift's type
            action.ActionData = (int)msg.result;
            action.AppendData = (int)msg.gift_type;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnGetDailyLoginRewardRespone(Packet pack)
        {
            pNetMsgGetDailyRewardRespone msg = (pNetMsgGetDailyRewardRespone)Packet.GetMessage(pack);

            if (msg.result == 0)
            {
                // On success the daily-reward flag is cleared before the rewards are applied; a
                // failure leaves the flag as it was.
                m_curLocalPlayer.SetCanGetDailyReward(false);
                foreach (Reward_info item in msg.rewards)
                {
                    ApplyReward(item);
                }
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_DAILY_LOGIN_REWARD;
            action.ActionData = msg.result;
            action.AppendData = msg.rewards;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnGetMatchRankResponse(Packet pack)
        {
            pNetMsgMatchRankResponse msg = (pNetMsgMatchRankResponse)Packet.GetMessage(pack);

            // A page of a rank list (request 10141 type/page); the billboard actions carry the
            // player's own rank and the top list of 10704/10705, which this reply has not.
            pNetAction action = new pNetAction();
            // Only the action is raised; no rank data is stored.
            action.Type = pNetActionType.PNET_ACTION_RANK_PAGE_CHANGED;
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnGetPVERankResponse(Packet pack)
        {
            pNetMsgPVERankResponse msg = (pNetMsgPVERankResponse)Packet.GetMessage(pack);

            // A page of a rank list (request 10141 type/page); the billboard actions carry the
            // player's own rank and the top list of 10704/10705, which this reply has not.
            pNetAction action = new pNetAction();
            // Same as the match rank page, for the PVE rank reply.
            action.Type = pNetActionType.PNET_ACTION_RANK_PAGE_CHANGED;
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnGetRewardRespone(Packet pack)
        {
            pNetMsgGetRewardRespone msg = (pNetMsgGetRewardRespone)Packet.GetMessage(pack);

            // The reward reply is passed on whole; nothing is applied to the store here.
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_GETREWARD;
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnGetTQRankResponse(Packet pack)
        {
            pNetMsgTQRankResponse msg = (pNetMsgTQRankResponse)Packet.GetMessage(pack);

            // A page of a rank list (request 10141 type/page); the billboard actions carry the
            // player's own rank and the top list of 10704/10705, which this reply has not.
            pNetAction action = new pNetAction();
            // Same as the other rank pages, for the TQ rank reply.
            action.Type = pNetActionType.PNET_ACTION_RANK_PAGE_CHANGED;
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnGetTavernInfoRespon(Packet pack)
        {
            pNetMsgGetTavernInfoRespone msg = (pNetMsgGetTavernInfoRespone)Packet.GetMessage(pack);

            // The tavern info goes out whole; nothing is kept.
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_GET_TAVERN_INFO;
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnGiftListRespone(Packet pack)
        {
            pNetMsgGiftListRespone msg = (pNetMsgGiftListRespone)Packet.GetMessage(pack);

            // The loaded flag is set and the dictionary emptied before it is refilled. Keying by
            // gift id means that, of two entries with one id, the later one is kept.
            m_have_got_user_gift_list = true;
            m_curLocalPlayer.GetPlayerGifts().Clear();
            foreach (PlayerGiftInfo gift in msg.gift_list)
            {
                m_curLocalPlayer.GetPlayerGifts()[gift.id] = gift;
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_GET_MAGIC_LIST;
            action.ActionData = msg.gift_list;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnGiftUpgradeRespone(Packet pack)
        {
            pNetMsgGiftUpgradeRespone msg = (pNetMsgGiftUpgradeRespone)Packet.GetMessage(pack);

            if (msg.result == 0)
            {
                PlayerGiftInfo gift;
                // The entry is read with TryGetValue, given the reply's id and level, and stored
                // back under the same key. The TryGetValue result is not checked.
                m_curLocalPlayer.GetPlayerGifts().TryGetValue(msg.magicID, out gift);
                gift.id = msg.magicID;
                gift.level = msg.level;
                m_curLocalPlayer.GetPlayerGifts()[msg.magicID] = gift;
                // money_value replaces the stored amount of money_type. It is a total, not a cost,
                // as in the other SetMoney calls that pass Get plus or minus a change.
                m_curLocalPlayer.SetMoney(msg.money_value, msg.money_type);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_GIFT_UPGRADE;
            action.ActionData = msg.result;
            action.AppendData = msg.magicID;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnGooglePlayAsynVerifyRespone(Packet pack)
        {
            pNetMsgGooglePlayAsynVerifyRespone msg = (pNetMsgGooglePlayAsynVerifyRespone)Packet.GetMessage(pack);

            // The Google Play verify reply is ActionData only.
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_GOOGLEPLAY_VERIFY;
            action.ActionData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnHandleSocialApplyRepone(Packet pack)
        {
            pNetMsgHandleSocialApplyRespone msg = (pNetMsgHandleSocialApplyRespone)Packet.GetMessage(pack);

            if (msg.result == 0)
            {
                SocialHumanInfo info = new SocialHumanInfo();
                info.user_id = msg.userId;
                info.nick = msg.nick_name;
                info.head_icon_id = msg.head_pic;
                info.vip_level = msg.vipLevel;
                info.social_relation_type = msg.type;
                // On success the player moves from the temporary applicant list to the relation
                // list of the reply's type. Only the user id goes to callers.
                m_curLocalPlayer.RemoveSocialPlayerTemp(msg.userId);
                m_curLocalPlayer.AddSocialHuman(info, msg.type);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_HANDLE_SOCIAL_APPLY;
            action.ActionData = msg.result;
            action.AppendData = msg.userId;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnHeroinfoRespone(Packet pack)
        {
            pNetMsgHeroinfoRespone msg = (pNetMsgHeroinfoRespone)Packet.GetMessage(pack);

            // Fills the hero fields of the store and raises no action.
            m_curLocalPlayer.HasGotHeroInfo = true;
            m_curLocalPlayer.SetHeroType(msg.hero_type);
            m_curLocalPlayer.SetPlayerName(msg.nick);
            m_curLocalPlayer.SetPlayerLevel(msg.hero_level);
            m_curLocalPlayer.SetExp(msg.hero_exp);
            m_curLocalPlayer.SetHeadPic(msg.head_icon);
        }

        void OnInstanceDetialInfoRespone(Packet pack)
        {
            pNetMsgInstanceDetialInfoRespone msg = (pNetMsgInstanceDetialInfoRespone)Packet.GetMessage(pack);

            // Replaced whole from the reply; the list is also ActionData.
            m_curLocalPlayer.GetInstanceDetialInfoList().Clear();
            m_curLocalPlayer.GetInstanceDetialInfoList().AddRange(msg.detail_list);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_INSTANCE_DETIAL_INFO;
            action.ActionData = msg.detail_list;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnInstanceInfoRespone(Packet pack)
        {
            pNetMsgInstanceInfoRespone msg = (pNetMsgInstanceInfoRespone)Packet.GetMessage(pack);

            // Keyed by instance id, so duplicate ids in the reply collapse to the last one.
            m_curLocalPlayer.GetInstanceInfoDir().Clear();
            foreach (InstanceInfo info in msg.instance_list)
            {
                m_curLocalPlayer.GetInstanceInfoDir()[info.id] = info;
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_INSTANCE_INFO;
            action.ActionData = msg.instance_list;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnInstanceResultRespone(Packet pack)
        {
            pNetMsgInstanceResultRespone msg = (pNetMsgInstanceResultRespone)Packet.GetMessage(pack);

            if (msg.result == 0)
            {
                // The single instance record of the reply updates the store through the same call
                // that OnUserInstanceInfoRespone uses to fill it.
                m_curLocalPlayer.ModifyUserInstanceInfo(msg.user_info);
                foreach (Reward_info item in msg.reward_list)
                {
                    ApplyReward(item);
                }
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_INSTANCE_RESULT;
            // The result is cast to int, so callers unbox an int here and in the other instance
            // replies.
            action.ActionData = (int)msg.result;
            action.AppendData = msg.user_info;
            action.AppendData2 = msg.reward_list;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnInstanceSetBattleArrayRespone(Packet pack)
        {
            pNetMsgInstanceSetBattleArrayRespone msg = (pNetMsgInstanceSetBattleArrayRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_INSTANCE_SET_BATTLE_ARRAY;
            // Only the result (as int) and the reply go out; the battle array is not kept.
            action.ActionData = (int)msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnInstanceStartRespone(Packet pack)
        {
            pNetMsgInstanceStartRespone msg = (pNetMsgInstanceStartRespone)Packet.GetMessage(pack);
            if (msg.result == 0)
            {
                // The reply's strength replaces the stored value, and the instance's times limit
                // is stored under limit kind 6 for this instance id.
                m_curLocalPlayer.SetStrength(msg.strength, true);
                m_curLocalPlayer.ModifyPlayerLimitInfo(6, msg.id, msg.times_limit);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_INSTANCE_START;
            action.ActionData = (int)msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnInviteFriendByCode(Packet pack)
        {
            pNetMsgCodeInviteRespone msg = (pNetMsgCodeInviteRespone)Packet.GetMessage(pack);

            SocialHumanInfo info = new SocialHumanInfo();
            info.user_id = msg.user_id;
            info.nick = msg.nick_name;
            info.head_icon_id = msg.head_icon;
            info.vip_level = msg.vipLevel;
            // the code's owner is a friend at once (the quest counts the friends list)
            info.social_relation_type = SOCIAL_RELATION_TYPE.SOCIAL_FRIEND;
            // On success the code's owner joins the friends list; the info goes out whether or not
            // it was stored.
            if (msg.result == 0)
            {
                m_curLocalPlayer.AddSocialHuman(info, info.social_relation_type);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_INVITE_CODE;
            action.ActionData = msg.result;
            action.AppendData = info;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnLevelUpRespone(Packet pack)
        {
            pNetMsgPlayerLevelUpRespone msg = (pNetMsgPlayerLevelUpRespone)Packet.GetMessage(pack);

            // Only the experience is stored here; it also goes out as an int.
            m_curLocalPlayer.SetExp(msg.hero_exp);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_LEVELUP;
            action.ActionData = (int)msg.hero_exp;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnLogExceptionRespone(Packet pack)
        {
            pNetMsgLogExceptionRespone msg = (pNetMsgLogExceptionRespone)Packet.GetMessage(pack);

            // Only logged, with no action.
            NetLog.Log("[PNet] OnLogExceptionRespone " + msg.result);
        }

        void OnMallItemListRespone(Packet pack)
        {
            pNetMsgMallItemListRespone msg = (pNetMsgMallItemListRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_MALL;
            // The list is raised under its area's name, as SendMallItemListRequest raises a kept list.
            pNetActionType[] areaTypes = { pNetActionType.PNET_ACTION_MALL, pNetActionType.PNET_ACTION_MALL_HOT_LIST, pNetActionType.PNET_ACTION_MALL_FIRST_SHOPPING_LIST,
                pNetActionType.PNET_ACTION_MALL_STONE, pNetActionType.PNET_ACTION_MALL_GOLD, pNetActionType.PNET_ACTION_MALL_GIFT, pNetActionType.PNET_ACTION_MALL_STRENGTH,
                pNetActionType.PNET_ACTION_MALL_ITEM, pNetActionType.PNET_ACTION_MALL_SPECIAL_OFFER };
            // shop_area indexes the nine area types. Area 3 gives PNET_ACTION_MALL_STONE, and an
            // area of 9 or more keeps PNET_ACTION_MALL set above.
            if (msg.shop_area < areaTypes.Length) action.Type = areaTypes[msg.shop_area];
            action.ActionData = msg.item_list;
            // The area also goes out as an int, beside the item list.
            action.AppendData = (int)msg.shop_area;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnMarkSoldierRespone(Packet pack)
        {
            pNetMsgMarkSoldierRespone msg = (pNetMsgMarkSoldierRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_MARKSOLDIER;
            // The mark result and the reply go out; nothing is stored.
            action.ActionData = msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnModuleStateChangeRespone(Packet pack)
        {
            pNetModuleStateChangeRespone msg = (pNetModuleStateChangeRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_MODULESTATECHANGE;
            // The whole reply is ActionData, and its module list is AppendData.
            action.ActionData = msg;
            // Read as the module list, like the one of the server config reply.
            action.AppendData = msg.module_infos;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnNaverVerifyRespone(Packet pack)
        {
            pNetMsgNaverVerifyRespone msg = (pNetMsgNaverVerifyRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_NAVER_VERIFY;
            // The Naver verify reply is ActionData only.
            action.ActionData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnOnlineRewardRespone(Packet pack)
        {
            pNetMsgOnlineRewardRespone msg = (pNetMsgOnlineRewardRespone)Packet.GetMessage(pack);

            if (msg.result == 0)
            {
                // OnlineRewardStep takes the reply's step only on success, before the rewards are
                // applied.
                OnlineRewardStep = msg.rewardStep;
                foreach (GameRewardInfo reward in msg.reward_list)
                {
                    m_curLocalPlayer.OnGetRewardFinal(reward);
                }
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_ONLINEREWARD;
            action.ActionData = msg.result;
            action.AppendData = msg.reward_list;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnPVE3StarRewardRespone(Packet pack)
        {
            pNetMsgPVE3StarRewardRespone msg = (pNetMsgPVE3StarRewardRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_3STAR_REWARD;
            // ActionData is the reward count as a short, so an empty list gives 0. The rewards are
            // not applied to the store here.
            action.ActionData = (short)msg.reward_list.Count;
            action.AppendData = msg.reward_list;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnPVEEndGameRespone(Packet pack)
        {
            pNetMsgPVEEndGameRespone msg = (pNetMsgPVEEndGameRespone)Packet.GetMessage(pack);
            // The soldier list is kept for every result, before the win check.
            m_pve_end_soldier_list = msg.soldier_list;
            // A won level joins the levels played with its best score (HUD_Callback counts a new one, PVEScreen opens the next);
            // its gold and experience and the free card's soldier are the player's.
            PVEEndInfo info = msg.pve_end_info;
            if (info.battle_result == (short)PVE_RESULT_TYPE.PVE_RESULT_WIN)
            {
                short best;
                // TryGetValue leaves best at 0 for a level not yet stored, so a first win stores
                // the reply's score. Later wins keep the higher: best 2 with score 1 stays 2, and
                // best 2 with score 3 becomes 3.
                m_local_pve_dic.TryGetValue(info.pve_id, out best);
                ModifyPVEDic(info.pve_id, System.Math.Max(best, info.pve_score));
                // Gold and experience are added to the stored totals, which are then set whole:
                // 500 gold and base_coin 40 stores 540.
                m_curLocalPlayer.SetMoney(m_curLocalPlayer.GetMoney(PRODUCT_TYPE.MONEY_GOLD) + info.base_coin, PRODUCT_TYPE.MONEY_GOLD);
                m_curLocalPlayer.SetMoney(m_curLocalPlayer.GetMoney(PRODUCT_TYPE.MONEY_EXP) + info.base_exp, PRODUCT_TYPE.MONEY_EXP);
                // A win without a card soldier passes ids of zero or below, which AddCardSoldier
                // ignores.
                AddCardSoldier(info.user_soldier_id_reward, info.soldier_id_reward);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_PVE_END_GAME;
            // The battle screen (ACTION_TYPE_PVE_END_GAME_ACK) reads the reply itself.
            action.ActionData = msg;
            action.AppendData = msg.pve_end_info;
            // This reply fills neither slot, so AppendData2 is a zero byte and AppendData3 a
            // default PVE3StarReward2.
            action.AppendData2 = (byte)0;
            action.AppendData3 = default(PVE3StarReward2);
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnPVEListRespone(Packet pack)
        {
            pNetMsgPVEUserListRespone msg = (pNetMsgPVEUserListRespone)Packet.GetMessage(pack);

            // The list comes in pages of GET_PVE_LIST_EVERY_NUM; a shorter page is the last one.
            m_first_got_pve_list.AddRange(msg.pve_list);
            // If GET_PVE_LIST_EVERY_NUM were 20, a page of 20 asks for 20 more, starting at the
            // count gathered so far (20, then 40), and a page of 7 ends the loop. A full last page
            // costs one more request, whose short or empty answer ends it.
            if (msg.pve_list.Count >= GET_PVE_LIST_EVERY_NUM)
            {
                // A full page raises no action, so callers hear of the list only once, after the
                // last page.
                SendPVEListRequest(m_first_got_pve_list.Count, GET_PVE_LIST_EVERY_NUM);
                return;
            }
            // Pages gathered during the loop stay in m_first_got_pve_list, and the whole list is
            // what callers get.
            m_have_got_pve_list = true;
            // The levels played, with their best score, are the ones the screens count as open.
            foreach (PVEInfo info in m_first_got_pve_list)
            {
                ModifyPVEDic(info.pve_id, info.pve_level);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_PVE_LIST;
            action.ActionData = m_first_got_pve_list;
            // The buy cost comes from the last page only.
            action.AppendData = msg.buy_cost;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// A settlement card's soldier (its user id and soldier id) joins the player's soldiers, at level 1.
        /// </summary>
        void AddCardSoldier(int user_soldier_id, int soldier_id)
        {
            // Ids of zero or below mean no card, and the store is left unchanged.
            if (user_soldier_id <= 0 || soldier_id <= 0)
            {
                return;
            }
            SoldierBaseInfo soldier = new SoldierBaseInfo();
            soldier.user_soldier_id = user_soldier_id;
            soldier.soldier_id = soldier_id;
            // A card soldier starts idle, at level 1 with both skills at 1. AddNewSoldier gets
            // true here, and false when OnSoldierinfoRespone loads the full list.
            soldier.skill1_lv = 1;
            soldier.skill2_lv = 1;
            soldier.SoldierLevel = 1;
            soldier.soldier_state = SOLDIER_STATE.SOLDIER_IDLE;
            m_curLocalPlayer.AddNewSoldier(soldier, true);
        }

        void OnPVEPickCardRespone(Packet pack)
        {
            pNetMsgPVEPickCardRespone msg = (pNetMsgPVEPickCardRespone)Packet.GetMessage(pack);
            if (msg.result == 0)
            {
                // AddCardSoldier takes reward_count as its user soldier id and reward_id as its
                // soldier id. The reply's credits then replace the stored value.
                AddCardSoldier(msg.reward.reward_count, msg.reward.reward_id);
                m_curLocalPlayer.SetCredits(msg.credits, true);
            }

            pNetAction action = new pNetAction();
            // The settlement's paid pick (ACTION_TYPE_REQUEST_PVE_PAID_END_ACK) reads the result,
            // the soldier card drawn and the cost of the next pick, all as int.
            action.Type = pNetActionType.PNET_ACTION_PVE_PICK_CARD;
            // The result is cast to int; reward_id, next_cost and the whole reward fill the other
            // three slots.
            action.ActionData = (int)msg.result;
            action.AppendData = msg.reward.reward_id;
            action.AppendData2 = msg.next_cost;
            action.AppendData3 = msg.reward;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnPVEQueryLastConfigRespone(Packet pack)
        {
            pNetMsgQueryLastConfigRespone msg = (pNetMsgQueryLastConfigRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_PVELASTCONFIG;
            // The last-config reply is passed on whole.
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnPVEStartGameRespone(Packet pack)
        {
            pNetMsgPVEStartGameRespone msg = (pNetMsgPVEStartGameRespone)Packet.GetMessage(pack);
            if (msg.result == 0)
            {
                // On success the reply's strength replaces the stored value, as with the instance
                // start.
                m_curLocalPlayer.SetStrength(msg.strength, true);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_PVE_START_GAME;
            // The result goes out as a short here, where the instance start sends an int.
            action.ActionData = (short)msg.result;
            action.AppendData = msg.pve_id;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnPlayerLimitRespone(Packet pack)
        {
            pNetMsgPlayerLimitRespone msg = (pNetMsgPlayerLimitRespone)Packet.GetMessage(pack);

            // Replaced whole. OnInstanceStartRespone later edits single entries through
            // ModifyPlayerLimitInfo.
            m_curLocalPlayer.GetPlayerLimitList().Clear();
            m_curLocalPlayer.GetPlayerLimitList().AddRange(msg.limit_list);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_PLAYER_LIMIT;
            action.ActionData = msg.limit_list;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnPlayerStatsRespone(Packet pack)
        {
            pNetMsgPlayerStatesRespone msg = (pNetMsgPlayerStatesRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_NOTIFYPLAYERSTATS;
            // Pass-through of the player stats reply.
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnPresentedStrength(Packet pack)
        {
            pNetMsgPresentedStrengthRespone msg = (pNetMsgPresentedStrengthRespone)Packet.GetMessage(pack);

            // This strength is a gift added to the stored value: 30 stored plus 10 stores 40. The
            // start replies set the total outright instead.
            m_curLocalPlayer.SetStrength(m_curLocalPlayer.GetStrength() + msg.strength, true);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_PRESENTED_STRENGTH;
            action.ActionData = (int)msg.strength;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnPvpGameWontStartRespone(Packet pack)
        {
            pNetMsgGSPVPGameWontStartRespone msg = (pNetMsgGSPVPGameWontStartRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_PVP_GAME_WONT_START;
            // The no-start reply goes out whole; nothing is kept.
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnQualifyingCanChallengeRespone(Packet pack)
        {
            pNetMsgQualifyingCanChallengeRespone msg = (pNetMsgQualifyingCanChallengeRespone)Packet.GetMessage(pack);

            m_curLocalPlayer.GetDicCanChallenger().Clear();
            // Replaced whole, keyed by iUserID, so duplicate users keep the last entry.
            foreach (QualifyingPlayerInfo p in msg.challenger_list)
            {
                m_curLocalPlayer.GetDicCanChallenger()[p.iUserID] = p;
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_CAN_CHALLENGE;
            action.ActionData = 0;
            action.AppendData = msg.challenger_list;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnQualifyingChallengeRespone(Packet pack)
        {
            pNetMsgQualifyingChallengeRespone msg = (pNetMsgQualifyingChallengeRespone)Packet.GetMessage(pack);

            if (msg.result == 0)
            {
                // The challenged player is kept only on success; the reply's challenger goes out
                // for every result.
                m_curLocalPlayer.SetChallengerPlayer(msg.challenger);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_CHALLENGE;
            action.ActionData = msg.result;
            action.AppendData = msg.challenger;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnQualifyingChallengeResultRespone(Packet pack)
        {
            pNetMsgQualifyingChallengeResultRespone msg = (pNetMsgQualifyingChallengeResultRespone)Packet.GetMessage(pack);

            if (msg.result == 0)
            {
                // Both the new ranking and the remaining challenge count are stored only on
                // success.
                m_curLocalPlayer.SetCurQualifyingRanking(msg.cur_ranking);
                m_curLocalPlayer.SetChallengeCount(msg.challenge_times);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_QUALIFYING_CHALLENGE_RESULT;
            action.ActionData = (int)msg.result;
            action.AppendData = msg.cur_ranking;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnQualifyingInfoRespone(Packet pack)
        {
            pNetMsgQualifyingInfoRespone msg = (pNetMsgQualifyingInfoRespone)Packet.GetMessage(pack);

            // Stored with no result check. The daily challenge count goes to pNet itself, not to
            // the player store.
            m_curLocalPlayer.SetCurQualifyingRanking(msg.cur_ranking);
            m_curLocalPlayer.SetCanGetQualifyingReward(msg.can_get_reward);
            m_curLocalPlayer.SetChallengeCount(msg.challenge_times);
            SetDailyChallengeCount(msg.daily_challenge_count);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_QUALIFYING_INFO;
            action.ActionData = 0;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnQualifyingRefreshCanChallengeRespone(Packet pack)
        {
            pNetMsgQualifyingRefreshCanChallengeRespone msg = (pNetMsgQualifyingRefreshCanChallengeRespone)Packet.GetMessage(pack);

            if (msg.result == 0)
            {
                // The refresh cost is taken from the stored diamonds before the challengers are
                // replaced: 200 diamonds and a cost of 20 leave 180.
                m_curLocalPlayer.SetMoney(m_curLocalPlayer.GetMoney(PRODUCT_TYPE.MONEY_DIAMOND) - msg.refresh_cost, PRODUCT_TYPE.MONEY_DIAMOND);
                m_curLocalPlayer.GetDicCanChallenger().Clear();
                foreach (QualifyingPlayerInfo p in msg.challenger_list)
                {
                    m_curLocalPlayer.GetDicCanChallenger()[p.iUserID] = p;
                }
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_REFRESH_CAN_CHALLENGE;
            action.ActionData = (int)msg.result;
            action.AppendData = msg.refresh_cost;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnQualifyingRewardRespone(Packet pack)
        {
            pNetMsgQualifyingRewardRespone msg = (pNetMsgQualifyingRewardRespone)Packet.GetMessage(pack);

            if (msg.result == 0)
            {
                // The reward flag is cleared and the single reward applied, both only on success.
                m_curLocalPlayer.SetCanGetQualifyingReward(false);
                ApplyReward(msg.reward);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_QUALIFYING_REWARD;
            action.ActionData = (int)msg.result;
            action.AppendData = msg.reward;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnQualifyingTimesBuyRespone(Packet pack)
        {
            pNetMsgQualifyingTimesBuyRespone msg = (pNetMsgQualifyingTimesBuyRespone)Packet.GetMessage(pack);

            if (msg.result == 0)
            {
                m_curLocalPlayer.SetChallengeCount(msg.challenge_times);
                // The bought count replaces the stored one, and the cost comes off the stored
                // gold: 1000 less 200 leaves 800.
                m_curLocalPlayer.SetMoney(m_curLocalPlayer.GetMoney(PRODUCT_TYPE.MONEY_GOLD) - msg.cost, PRODUCT_TYPE.MONEY_GOLD);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_QUALIFYING_TIMES_BUY;
            action.ActionData = msg.result;
            action.AppendData = msg.cost;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnQualifyingTopTenRespone(Packet pack)
        {
            pNetMsgQualifyingTopTenRespone msg = (pNetMsgQualifyingTopTenRespone)Packet.GetMessage(pack);

            // Replaced whole from the reply's top ten.
            m_curLocalPlayer.GetQualifyingTopTen().Clear();
            m_curLocalPlayer.GetQualifyingTopTen().AddRange(msg.top_ten);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_QUALIFYING_TOPTEN;
            action.ActionData = 0;
            action.AppendData = msg.top_ten;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnQueryBarrierCountRespone(Packet pack)
        {
            pNetMsgQueryBarrierCountRespone msg = (pNetMsgQueryBarrierCountRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_QUERYBARRIERCOUNT;
            // The barrier count reply goes out whole.
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnRankPlayerInfoRespone(Packet pack)
        {
            pNetMsgRankPlayerInfoRespone msg = (pNetMsgRankPlayerInfoRespone)Packet.GetMessage(pack);

            // Stored by user id, and only the id goes out, so callers read the details back from
            // GetDicRankPlayerInfo.
            m_curLocalPlayer.GetDicRankPlayerInfo()[msg.player_info.iUserID] = msg.player_info;

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_RANK_PLAYER_INFO;
            action.ActionData = 0;
            action.AppendData = msg.player_info.iUserID;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnReceiveNoInputLeaveRespone(Packet pack)
        {
            pNetMsgNoInputRespone msg = (pNetMsgNoInputRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_NOINPUTLEAVE;
            // Pass-through of the no-input leave reply.
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnReceivePlayerEscapeRespone(Packet pack)
        {
            pNetMsgPlayerEscapeRespone msg = (pNetMsgPlayerEscapeRespone)Packet.GetMessage(pack);

            // Only the player id and leave type are copied out, and the action carries this small
            // struct, not the reply.
            EscapePlayerInfo info = new EscapePlayerInfo();
            info.iPlayerID = msg.player_id;
            info.iLeaveType = msg.leave_type;

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_PLAYERESCAPE;
            action.ActionData = info;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnReceiveServerShutDown(Packet pack)
        {
            pNetShutDownBroadcast msg = (pNetShutDownBroadcast)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_SERVERSHUTDOWN;
            // The shutdown broadcast goes out whole; nothing is stored.
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnReceiveSurrenderRespone(Packet pack)
        {
            pNetMsgSurrenderRespone msg = (pNetMsgSurrenderRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_SURRENDER;
            // Pass-through of the surrender reply.
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnReduceCooldownTimeRespone(Packet pack)
        {
            pNetMsgReduceCooldownTimeRespone msg = (pNetMsgReduceCooldownTimeRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_REDUCECOOLDOWNTIME;
            // Pass-through of the cooldown reduction reply.
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnRetrieveQuestRespone(Packet pack)
        {
            pNetMsgRetrieveQuestRespone msg = (pNetMsgRetrieveQuestRespone)Packet.GetMessage(pack);

            // Replaced whole. SetQuestInfo and the complete-quest handler later edit this same
            // list.
            m_curLocalPlayer.GetCurrentQuestInfo().Clear();
            m_curLocalPlayer.GetCurrentQuestInfo().AddRange(msg.arr_quests);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_RETRIEVE_QUEST;
            action.ActionData = msg.arr_quests;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnSignRespone(Packet pack)
        {
            pNetMsgSignRespone msg = (pNetMsgSignRespone)Packet.GetMessage(pack);

            if (msg.result == 0)
            {
                // Tag, day and rewards are applied only on success.
                m_curLocalPlayer.SetSignTag(msg.signTag);
                m_curLocalPlayer.SetSignDay(msg.signDay);
                foreach (Reward_info item in msg.rewards)
                {
                    ApplyReward(item);
                }
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_SIGN;
            action.ActionData = msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnSignRewardListRespone(Packet pack)
        {
            pNetMsgSignRewardListRespone msg = (pNetMsgSignRewardListRespone)Packet.GetMessage(pack);

            m_curLocalPlayer.m_SignRewardList = msg.rewards;

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_SIGN_REWARD_LIST;
            // ActionData is sign_diff, and the reward list is kept by reference in
            // m_SignRewardList.
            action.ActionData = msg.sign_diff;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnSnipeGameResultRespone(Packet pack)
        {
            pNetMsgSnipeGameResultRespone msg = (pNetMsgSnipeGameResultRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_SNIPE_RESULT;
            // Nothing is stored; the result goes out as an int.
            action.ActionData = (int)msg.result;
            // SettlementScreen.ShowSnipeGameResult(loseHonor, getHonro) takes the two
            action.AppendData = msg.lose_honor;
            action.AppendData2 = msg.get_honor;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnSnipeStartGameRespone(Packet pack)
        {
            pNetMsgSnipeStartGameRespone msg = (pNetMsgSnipeStartGameRespone)Packet.GetMessage(pack);
            if (msg.result == 0)
            {
                // On success the snipe target is refreshed and the reply's credits replace the
                // stored value.
                RefreshSnipePlayerInfo(msg.target_info);
                m_curLocalPlayer.SetCredits(msg.credits, true);
            }

            pNetAction action = new pNetAction();
            // snipe type 1 is a revenge from a mail (MailBoxCallback), 0 a snipe from the rank list
            action.Type = m_SnipeType == 1 ? pNetActionType.PNET_CLOSE_SNIPE_BEGIN : pNetActionType.PNET_ACTION_SNIPE_BEGIN;
            action.ActionData = (int)msg.result;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnSocialListRepone(Packet pack)
        {
            pNetMsgGetSocialListRespone msg = (pNetMsgGetSocialListRespone)Packet.GetMessage(pack);

            // The relation lists are reset, then each entry is added under its own relation type.
            m_curLocalPlayer.ResetSocialRelationList();
            foreach (SocialHumanInfo info in msg.social_info_list)
            {
                m_curLocalPlayer.AddSocialHuman(info, info.social_relation_type);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_GET_SOCIAL_RELATION_LIST;
            action.ActionData = msg.social_info_list;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnSoldierImmoRespone(Packet pack)
        {
            pNetMsgSoldierImmoRespone msg = (pNetMsgSoldierImmoRespone)Packet.GetMessage(pack);

            if (msg.result == 0)
            {
                // On success the soldier is removed first, then the rewards of its release are
                // applied.
                m_curLocalPlayer.DeleteSoldierByUserSoldierId(msg.user_soldier_id);
                foreach (GameRewardInfo reward in msg.reward_list)
                {
                    m_curLocalPlayer.OnGetRewardFinal(reward);
                }
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_SOLDIER_IMMO_MESSAGE;
            action.ActionData = msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnSoldierSkillUpgradeRespone(Packet pack)
        {
            pNetMsgSoldierSkillUpgradeRespone msg = (pNetMsgSoldierSkillUpgradeRespone)Packet.GetMessage(pack);

            // The stored soldier takes the new skill level first, as the feed reply's level does: the
            // callers redraw from it. The reply names the skill (the soldier's config skill_id_1 or _2).
            // The price of the level it had (the config's money_levelup_needed) comes off the total, as
            // the server takes it; the reply carries no total.
            if (msg.result == 0)
            {
                SoldierBaseInfo soldier = m_curLocalPlayer.GetSoldierInfoById(msg.user_soldier_id);
                SoldierBaseAttributeTemplate template = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(soldier.soldier_id);
                // The skill's current level picks the price row. With skill1_lv 3 for skill_id_1,
                // the level-3 row's money_levelup_needed comes off money_type_levelup_needed, and
                // the level then becomes 4.
                SoldierSkillTemplate price = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(msg.skillId, template.skill_id_1 == msg.skillId ? soldier.skill1_lv : soldier.skill2_lv);
                // Without a price row the money is left alone, but the level still rises.
                if (price != null)
                {
                    m_curLocalPlayer.SetMoney(m_curLocalPlayer.GetMoney(price.money_type_levelup_needed) - price.money_levelup_needed, price.money_type_levelup_needed);
                }
                // A skillId that matches neither skill changes no level, but the soldier is still
                // written back.
                if (template.skill_id_1 == msg.skillId)
                {
                    soldier.skill1_lv++;
                }
                else if (template.skill_id_2 == msg.skillId)
                {
                    soldier.skill2_lv++;
                }
                m_curLocalPlayer.ModifySoldierBaseInfo(soldier);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_SOLDIER_SKILL_UPGRADE;
            action.ActionData = msg;
            action.AppendData = msg.user_soldier_id;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnSoldierinfoRespone(Packet pack)
        {
            pNetMsgSoldierinfoRespone msg = (pNetMsgSoldierinfoRespone)Packet.GetMessage(pack);

            // Both flags are set before the dictionary is cleared and refilled. AddNewSoldier gets
            // false for these bulk entries.
            m_curLocalPlayer.WaitingSoldierInfo = false;
            m_have_got_user_soldier_list = true;
            m_curLocalPlayer.m_soldier_base_info_dict.Clear();
            foreach (SoldierBaseInfo soldier in msg.soldier_list)
            {
                m_curLocalPlayer.AddNewSoldier(soldier, false);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_GET_SOLDIER_LIST;
            action.ActionData = msg.soldier_list;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnStartBarrierRespone(Packet pack)
        {
            pNetMsgStartBarrierRespone msg = (pNetMsgStartBarrierRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_STARTBARRIER;
            // The start result and the reply go out; nothing is kept.
            action.ActionData = msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnStoneFixRespone(Packet pack)
        {
            pNetMsgStoneFixRespone msg = (pNetMsgStoneFixRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_STONE_FIX;
            // Pass-through of the stone fix result.
            action.ActionData = msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnStoneListRespone(Packet pack)
        {
            pNetMsgStoneListRespone msg = (pNetMsgStoneListRespone)Packet.GetMessage(pack);

            // The loaded flag is set and the store replaced, keyed by stone id, so a repeated id
            // keeps the last entry.
            m_have_got_user_stone_list = true;
            m_curLocalPlayer.GetStoneInfo().Clear();
            foreach (PlayerStoneInfo stone in msg.stone_list)
            {
                m_curLocalPlayer.GetStoneInfo()[stone.id] = stone;
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_STONE_LIST;
            action.ActionData = msg.stone_list;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnStoneUpgradeRespone(Packet pack)
        {
            pNetMsgStoneUpgradeRespone msg = (pNetMsgStoneUpgradeRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_STONE_UPGRADE;
            // Pass-through of the stone upgrade result.
            action.ActionData = msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnStoryStepRespone(Packet pack)
        {
            pNetMsgStoryStepRespone msg = (pNetMsgStoryStepRespone)Packet.GetMessage(pack);

            if (msg.result == 0)
            {
                // The story index is stored only on success. The reward and the special action (as
                // int) go out for every result.
                m_curLocalPlayer.SetStoryStep(msg.story_index);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_STORY_STEP;
            action.ActionData = msg.result;
            action.AppendData = msg.story_reward;
            action.AppendData2 = (int)msg.special_action;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnSubmitEventRespone(Packet pack)
        {
            pNetMsgSubmitEventRespone msg = (pNetMsgSubmitEventRespone)Packet.GetMessage(pack);

            // Only logged, with no action.
            NetLog.Log("[PNet] OnSubmitEventRespone " + msg.result);
        }

        void OnSuccessRateRespone(Packet pack)
        {
            pNetMsgSuccessRateRespone msg = (pNetMsgSuccessRateRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_SUCCESSRATE;
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnSystemNoticeDropMsg(Packet pack)
        {
            // The notice is decoded and nothing else is done with it.
            pNetMsgSystemNotifyDropMsg msg = (pNetMsgSystemNotifyDropMsg)Packet.GetMessage(pack);
        }

        void OnSystemNoticeFromOssRespone(Packet pack)
        {
            pNetMsgSystemNotifyFromOSSRespone msg = (pNetMsgSystemNotifyFromOSSRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_SYSTEM_NOTICE_FROM_OSS;
            // Only the notice text goes to callers.
            action.ActionData = msg.notice_msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnSystemNoticeRespone(Packet pack)
        {
            pNetMsgEventNoticeRespone msg = (pNetMsgEventNoticeRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_SYSTEM_NOTICE;
            // Wrapped in a one-item list, the same list form the chat actions use for lines.
            action.ActionData = new List<Notice_Message_Info>() { msg.notice };
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnTstoreVerifyRespone(Packet pack)
        {
            pNetMsgTstoreVerifyRespone msg = (pNetMsgTstoreVerifyRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_TSTORE_VERIFY;
            // The T store verify reply is ActionData only.
            action.ActionData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnTutorialStepRespone(Packet pack)
        {
            pNetMsgTutorialStepRespone msg = (pNetMsgTutorialStepRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_TUTORIAL_STEP;
            // Only the result goes out; no tutorial step is stored here.
            action.ActionData = msg.result;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnUnlockMagicRespone(Packet pack)
        {
            pNetMsgMagicUnlockRespone msg = (pNetMsgMagicUnlockRespone)Packet.GetMessage(pack);

            if (msg.result == 0)
            {
                PlayerGiftInfo gift;
                // Same read, change and write-back as the gift upgrade, marking the gift learned
                // instead of changing its level.
                m_curLocalPlayer.GetPlayerGifts().TryGetValue(msg.magicID, out gift);
                gift.id = msg.magicID;
                gift.is_learned = true;
                m_curLocalPlayer.GetPlayerGifts()[msg.magicID] = gift;
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_UNLOCK_PLAYER_MAGIC;
            action.ActionData = msg.result;
            action.AppendData = msg.magicID;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnUnsealTotemRespone(Packet pack)
        {
            pNetMsgUnsealTotemRespone msg = (pNetMsgUnsealTotemRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_UNSEAL_TOTEM;
            // Pass-through of the totem unseal result.
            action.ActionData = msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnUpdateQuestRespone(Packet pack)
        {
            pNetMsgUpdateQuestRespone msg = (pNetMsgUpdateQuestRespone)Packet.GetMessage(pack);

            if (msg.result == 0)
            {
                // Stored through SetQuestInfo, which replaces a quest with the same id or appends
                // it.
                SetQuestInfo(msg.questInfo);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_UPDATE_QUEST;
            action.ActionData = msg.result;
            action.AppendData = msg.questInfo;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnUseDalabaResponse(Packet pack)
        {
            pNetMsgUseDalabaResponse msg = (pNetMsgUseDalabaResponse)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_CLIENT_SEND_MSG;
            // The result and the reply go out under PNET_ACTION_CLIENT_SEND_MSG.
            action.ActionData = msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnUserInstanceInfoRespone(Packet pack)
        {
            pNetMsgUserInstanceInfoRespone msg = (pNetMsgUserInstanceInfoRespone)Packet.GetMessage(pack);

            // Cleared, then refilled through the same call the instance result uses for a single
            // record.
            m_curLocalPlayer.GetUserInstanceInfoDir().Clear();
            foreach (UserInstanceInfo info in msg.user_instance_list)
            {
                m_curLocalPlayer.ModifyUserInstanceInfo(info);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_USER_INSTANCE_INFO;
            action.ActionData = msg.user_instance_list;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnVIPLevelUpRespone(Packet pack)
        {
            pNetMsgVIPLevelUpRespone msg = (pNetMsgVIPLevelUpRespone)Packet.GetMessage(pack);

            // The VIP level is stored through SetHonorRank.
            m_curLocalPlayer.SetHonorRank(msg.vipLevel);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_VIP_LEVELUP;
            action.ActionData = msg.vipLevel;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnVisitFriendRespone(Packet pack)
        {
            pNetMsgVisitFriendRespone msg = (pNetMsgVisitFriendRespone)Packet.GetMessage(pack);

            if (msg.result == 0)
            {
                // The friend's soldiers are stored on success under the target's user id,
                // replacing any earlier list for that friend.
                m_curLocalPlayer.m_FriendSoldiers[msg.target_user_id] = msg.soldier_info_list;
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_VISIT_FRIEND;
            action.ActionData = msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnVitactGetRespone(Packet pack)
        {
            pNetMsgVitActGetRespone msg = (pNetMsgVitActGetRespone)Packet.GetMessage(pack);

            // count sums reward_count over the applied rewards: rewards of 30 and 20 give 50. A
            // failure sends 0.
            int count = 0;
            if (msg.result == 0)
            {
                foreach (GameRewardInfo reward in msg.reward_list)
                {
                    m_curLocalPlayer.OnGetRewardFinal(reward);
                    count += reward.reward_count;
                }
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_ACTIVITY_GET_STRENGTH;
            action.ActionData = msg.result;
            action.AppendData = count;
            action.AppendData2 = msg.id;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnVitactRespone(Packet pack)
        {
            pNetMsgVitActRespone msg = (pNetMsgVitActRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_ACTIVITY_STRENGTH;
            // The activity list goes out; nothing is stored.
            action.ActionData = msg.vit_acts;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnWorldBossHPRespone(Packet pack)
        {
            pNetMsgWorldBossHPRespone msg = (pNetMsgWorldBossHPRespone)Packet.GetMessage(pack);

            m_curLocalPlayer.SetCurrentBOSSHP(msg.boss_hp);
            m_curLocalPlayer.GetWorldBossPlayerInfoList().Clear();
            m_curLocalPlayer.GetWorldBossPlayerInfoList().AddRange(msg.player_list);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_WORLD_BOSS_HP;
            action.ActionData = msg.boss_hp.cur_hp;
            // AppendData is the full hp from the boss info that OnWorldBossInfoRespone stored, so
            // current and full hp only pair up once an info reply has come.
            action.AppendData = m_curLocalPlayer.GetWorldBossInfo().hp;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnWorldBossInfoRespone(Packet pack)
        {
            pNetMsgWorldBossInfoRespone msg = (pNetMsgWorldBossInfoRespone)Packet.GetMessage(pack);

            // Each part of the info reply replaces its store: the single values are set, and the
            // four lists are cleared and refilled.
            m_curLocalPlayer.SetWorldBossInfo(msg.boss_info);
            m_curLocalPlayer.SetWorldBossTime(msg.time_info);
            m_curLocalPlayer.SetStarStoneId(msg.star_stone_id);
            m_curLocalPlayer.GetStarStoneList().Clear();
            m_curLocalPlayer.GetStarStoneList().AddRange(msg.star_stone_list);
            m_curLocalPlayer.GetWorldBossDamageRewordList().Clear();
            m_curLocalPlayer.GetWorldBossDamageRewordList().AddRange(msg.damage_reword_list);
            m_curLocalPlayer.GetWorldBossRankRewordList().Clear();
            m_curLocalPlayer.GetWorldBossRankRewordList().AddRange(msg.rank_reword_list);
            m_curLocalPlayer.GetRecomendSoldierList().Clear();
            m_curLocalPlayer.GetRecomendSoldierList().AddRange(msg.recomend_soldier_list);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_WORLD_BOSS_INFO;
            action.ActionData = msg.boss_info;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnWorldBossMyDamageRespone(Packet pack)
        {
            pNetMsgWorldBossMyDamageRespone msg = (pNetMsgWorldBossMyDamageRespone)Packet.GetMessage(pack);

            // The four damage values are stored as one struct and also sent as ActionData.
            m_curLocalPlayer.SetWorldBossMyDamageInfo(msg.my_damage);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_WORLD_BOSS_MY_DAMAGE;
            action.ActionData = msg.my_damage;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnWorldBossResultRespone(Packet pack)
        {
            pNetMsgWorldBossResultRespone msg = (pNetMsgWorldBossResultRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_WORLD_BOSS_RESULT;
            // The battle result reply goes out whole; nothing is stored.
            action.ActionData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnWorldBossStartBattleRespone(Packet pack)
        {
            pNetMsgWorldBossStartBattleRespone msg = (pNetMsgWorldBossStartBattleRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_WORLD_BOSS_START_BATTLE;
            // The result uses the codes of PNetDefine.RT_WORLD_BOSS, sent as an int, with pos and
            // type (as int) beside it.
            action.ActionData = (int)msg.result;
            action.AppendData = msg.pos;
            action.AppendData2 = (int)msg.type;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnXbCombieRespone(Packet pack)
        {
            pNetMsgSoldierTrainRespone msg = (pNetMsgSoldierTrainRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_COMBIESOLDIER;
            // The soldier train reply goes out whole under PNET_ACTION_COMBIESOLDIER.
            action.ActionData = msg;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnXbSkillShiftRespone(Packet pack)
        {
            pNetMsgSkillResetRespone msg = (pNetMsgSkillResetRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_RESET_SOLDIER_SKILL;
            // The result and the reply of the skill reset go out; nothing is stored.
            action.ActionData = msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void onActivityResponse(Packet pack)
        {
            pNetOutputActivitiesRespone msg = (pNetOutputActivitiesRespone)Packet.GetMessage(pack);

            // The activity list is kept in m_OutputActivities, and no action is raised.
            m_OutputActivities = msg.m_list;
        }

        void onSetShareCode(Packet pack)
        {
            pNetMsgCodeShareRespone msg = (pNetMsgCodeShareRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_SHARE_CODE;
            // The share-code result and the reply go out; nothing is stored.
            action.ActionData = msg.result;
            action.AppendData = msg;
            if (null != Callback)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }
    }
}
