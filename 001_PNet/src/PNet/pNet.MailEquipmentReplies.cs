/*
 * Handles server replies for mail, offline challenges, equipment, item sales and chests inside the
 * partial pNet class. Each handler casts the packet's message with Packet.GetMessage and applies
 * the reported state to m_curLocalPlayer. It then fills a pNetAction with a type tag plus
 * ActionData, AppendData and AppendData2 payloads and passes it to Callback.NotifyActionResult,
 * which is skipped when Callback is null. Several handlers treat server counts as new totals and
 * get the gained amount by subtracting the local value before overwriting it, so the old value
 * must be read first. The mail list and equipment list handlers page by sending a follow-up
 * request whenever a full page arrives, and they notify only once a short page ends the sequence.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Collections.Generic;

namespace PNet
{
	public partial class pNet : IPNet
	{
        //获取一个邮件中的附件内容
        private void OnGetMailItemResponse(Packet pack)
        {
            // Unpacks the reply to claiming a mail attachment. result and mailtype reach the
            // listener in ActionData as the x and y of a Vector3, so they arrive as floats. Each
            // rewardList entry gets item_offset, the amount the player actually gained, and the
            // whole list goes out in AppendData whatever the result.
            pNetMsgGetMailItemRespone pGetMailItemRespone = (pNetMsgGetMailItemRespone)Packet.GetMessage(pack);
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_GETMAILITEMRESULT;
            //返回结果：0：成功；1.邮件已存在  2.邮件未找到，都直接删除邮件
            action.ActionData = new Vector3(pGetMailItemRespone.result, pGetMailItemRespone.mailtype, 0);

            HLog.LogWarning("  result :" + pGetMailItemRespone.result + " mailtype :" + pGetMailItemRespone.mailtype);
            // The local mail is dropped when the server sets isDelete or when result is 1 or 2.
            // This runs before the reward handling, so a failed claim still removes the mail
            // locally, while rewards are applied only for result 0.
            if (pGetMailItemRespone.isDelete == 1
                || pGetMailItemRespone.result == 1
                || pGetMailItemRespone.result == 2)
            {
                m_curLocalPlayer.DeleteMailLocal(pGetMailItemRespone.mailHash);
            }

            if(pGetMailItemRespone.result==0)
            {
                HLog.LogWarning("   rewardList.Count : "+pGetMailItemRespone.rewardList.Count);
                // For mailtype 0 and 1 the mail type itself is cast to PRODUCT_TYPE to pick the
                // currency, and reward_count is the new total rather than the amount added.
                if (pGetMailItemRespone.mailtype == 0 || pGetMailItemRespone.mailtype == 1)
                {
                    for (int i = 0; i < pGetMailItemRespone.rewardList.Count; i++)
                    {
                        GameRewardInfo rewardinfo=pGetMailItemRespone.rewardList[i];
                        // The offset must be read before SetMoney overwrites the balance. With 500
                        // held and reward_count 800, offsetNum is 300 and the balance becomes 800.
                        // In a list with several entries, each later entry subtracts the total set
                        // by the one before it.
                        int offsetNum=rewardinfo.reward_count-m_curLocalPlayer.GetMoney((PRODUCT_TYPE)pGetMailItemRespone.mailtype);

                        NetLog.LogWarning("   PreTotalMoney"+m_curLocalPlayer.GetMoney((PRODUCT_TYPE)pGetMailItemRespone.mailtype)+"--offsetMoney : "+offsetNum+"--NowTotalMoney : "+rewardinfo.reward_count);
                        m_curLocalPlayer.SetMoney(rewardinfo.reward_count, (PRODUCT_TYPE)pGetMailItemRespone.mailtype);

                        rewardinfo.item_offset = offsetNum;

                        pGetMailItemRespone.rewardList[i] = rewardinfo;
                    }
                }
                else if (pGetMailItemRespone.mailtype == 4)
                {
                    // Non-equipment items are collected here so the listener receives them in
                    // AppendData2 alongside the annotated rewardList.
                    List<ItemData> listItemDatas = new List<ItemData>();
                    for (int i = 0; i < pGetMailItemRespone.rewardList.Count; i++)
                    {
                        GameRewardInfo rewardinfo = pGetMailItemRespone.rewardList[i];
                        NetLog.LogWarning("   rewardList.item_type : " + rewardinfo.item_type);
                        if (rewardinfo.item_type == 3)//装备
                        {
                            // An equipment reward (item_type 3) is added as a new level-1 piece at
                            // item_pos that no soldier wears, and its offset is always reported as
                            // 1.
                            UserEquipmentInfo userInfo;
                            userInfo = new UserEquipmentInfo();
                            userInfo.equip_id = rewardinfo.reward_id;
                            userInfo.equip_level = 1;
                            userInfo.pos = rewardinfo.item_pos;                        
                            userInfo.user_soldier_id = 0;
                            m_curLocalPlayer.AddUserEquipment(userInfo);

                            rewardinfo.item_offset = 1;
                        }
                        else
                        {
                            // reward_count is the item's new stack size, so the gain is its
                            // difference from what GetUserItemById reports now. ModifyItemData
                            // then stores the full record with that total.
                            int oldcount = m_curLocalPlayer.GetUserItemById(rewardinfo.reward_id).itemCount;
                            int offsetNum = rewardinfo.reward_count - oldcount;

                            ItemData userItemInfo;
                            userItemInfo = new ItemData();
                            userItemInfo.itemType = rewardinfo.item_type;
                            userItemInfo.itemId = rewardinfo.reward_id;
                            userItemInfo.itemPos = rewardinfo.item_pos;
                            userItemInfo.itemCount = rewardinfo.reward_count;
                            userItemInfo.itemExpireTime = (uint)rewardinfo.item_expire_time;
                            m_curLocalPlayer.ModifyItemData(userItemInfo);
                            listItemDatas.Add(userItemInfo);

                            rewardinfo.item_offset = offsetNum;
                        }
                        pGetMailItemRespone.rewardList[i] = rewardinfo;
                    }
                    action.AppendData2 = listItemDatas;
                }
                else if (pGetMailItemRespone.mailtype == 6)
                {
                    List<SoldierBaseInfo> listSoldin = new List<SoldierBaseInfo>();
                    for (int i = 0; i < pGetMailItemRespone.rewardList.Count; i++)
                    {
                        GameRewardInfo rewardinfo = pGetMailItemRespone.rewardList[i];
                        // Soldier rewards reuse GameRewardInfo fields: reward_count carries the
                        // user_soldier_id, item_expire_time the first skill level and item_type
                        // the second. The soldier starts idle at level 1 with no training position
                        // and counts as one gained.
                        SoldierBaseInfo soldierinfo;
                        soldierinfo = new SoldierBaseInfo();
                        soldierinfo.soldier_id = rewardinfo.reward_id;
                        soldierinfo.user_soldier_id = rewardinfo.reward_count;
                        soldierinfo.SoldierLevel = 1;
                        soldierinfo.skill1_lv = (int)rewardinfo.item_expire_time;
                        soldierinfo.skill2_lv = rewardinfo.item_type;
                        soldierinfo.train_position = 0;
                        soldierinfo.soldier_state = SOLDIER_STATE.SOLDIER_IDLE;    //不用出征
                        m_curLocalPlayer.AddNewSoldier(soldierinfo, true);
                        
                        listSoldin.Add(soldierinfo);

                        rewardinfo.item_offset = 1;
                        pGetMailItemRespone.rewardList[i] = rewardinfo;
                    }
                    action.AppendData2 = listSoldin;
                }           
                else if (pGetMailItemRespone.mailtype == 11)
                {
                    for (int i = 0; i < pGetMailItemRespone.rewardList.Count; i++)
                    {
                        // Mixed-reward mails branch per entry on reward_type instead of on the
                        // mail type. An entry with any other reward_type is written back with its
                        // item_offset unchanged.
                        GameRewardInfo rewardinfo = pGetMailItemRespone.rewardList[i];
                        NetLog.LogWarning(" rewardInfo.reward_type : " + rewardinfo.reward_type + "  rewardInfo.reward_id : " + rewardinfo.reward_id);
                        // reward_type 0 is handled the same way as diamonds: the gain is
                        // reward_count minus the current balance of that same type, read before
                        // SetMoney replaces it.
                        if (rewardinfo.reward_type == 0 || rewardinfo.reward_type == PRODUCT_TYPE.MONEY_DIAMOND)
                        {
                            int offsetMoney = rewardinfo.reward_count - m_curLocalPlayer.GetMoney(rewardinfo.reward_type);
                            NetLog.LogWarning("  offsetMoney :" + offsetMoney + " OldMoney : " + m_curLocalPlayer.GetMoney(rewardinfo.reward_type) + "  NewMoney : " + rewardinfo.reward_count);
                            m_curLocalPlayer.SetMoney(rewardinfo.reward_count, rewardinfo.reward_type);
                            rewardinfo.item_offset = offsetMoney;
                        }
                        else if (rewardinfo.reward_type == PRODUCT_TYPE.MONEY_POWER)
                        {
                            // Power is compared against GetPower, but the new total is stored
                            // through SetMoney with MONEY_POWER.
                            int offsetPower = rewardinfo.reward_count - m_curLocalPlayer.GetPower();
                            NetLog.LogWarning("  offsetPower :" + offsetPower + " OldPower : " + m_curLocalPlayer.GetMoney(rewardinfo.reward_type) + "  NewPower : " + rewardinfo.reward_count);
                            m_curLocalPlayer.SetMoney(rewardinfo.reward_count, PRODUCT_TYPE.MONEY_POWER);
                            rewardinfo.item_offset = offsetPower;
                        }
                        else if (rewardinfo.reward_type == PRODUCT_TYPE.OBJECT_ITEM)
                        {
                            // Uses the same split between equipment and other items as the
                            // mailtype 4 branch, but here the non-equipment items are not
                            // collected for AppendData2.
                            if (rewardinfo.item_type == 3)//装备
                            {
                                UserEquipmentInfo userInfo;
                                userInfo = new UserEquipmentInfo();
                                userInfo.equip_id = rewardinfo.reward_id;
                                userInfo.equip_level = 1;
                                userInfo.pos = rewardinfo.item_pos;
                                userInfo.user_soldier_id = 0;
                                m_curLocalPlayer.AddUserEquipment(userInfo);

                                rewardinfo.item_offset = 1;
                            }
                            else
                            {
                                int oldcount = m_curLocalPlayer.GetUserItemById(rewardinfo.reward_id).itemCount;
                                int offsetNum = rewardinfo.reward_count - oldcount;

                                ItemData userItemInfo;
                                userItemInfo = new ItemData();
                                userItemInfo.itemType = rewardinfo.item_type;
                                userItemInfo.itemId = rewardinfo.reward_id;
                                userItemInfo.itemPos = rewardinfo.item_pos;
                                userItemInfo.itemCount = rewardinfo.reward_count;
                                userItemInfo.itemExpireTime = (uint)rewardinfo.item_expire_time;
                                m_curLocalPlayer.ModifyItemData(userItemInfo);

                                rewardinfo.item_offset = offsetNum;
                            }
                        }
                        else if (rewardinfo.reward_type == PRODUCT_TYPE.OBJECT_SOLDIER)
                        {
                            SoldierBaseInfo soldierinfo;
                            soldierinfo = new SoldierBaseInfo();
                            soldierinfo.soldier_id = rewardinfo.reward_id;
                            soldierinfo.user_soldier_id = rewardinfo.reward_count;
                            soldierinfo.SoldierLevel = 1;
                            soldierinfo.skill1_lv = (int)rewardinfo.item_expire_time;
                            soldierinfo.skill2_lv = rewardinfo.item_type;
                            soldierinfo.train_position = 0;
                            soldierinfo.soldier_state = SOLDIER_STATE.SOLDIER_IDLE;
                            m_curLocalPlayer.AddNewSoldier(soldierinfo, true);

                            rewardinfo.item_offset = 1;
                        }
                        else if (rewardinfo.reward_type == PRODUCT_TYPE.MONEY_STRENGTH)
                        {
                            // The strength gain is the new total minus GetStrength, read before
                            // SetMoney stores the total.
                            int OldMoney = m_curLocalPlayer.GetStrength();
                            int offsetNum = rewardinfo.reward_count - OldMoney;
                            Debug.LogError(rewardinfo.reward_count + "   " + offsetNum);

                            m_curLocalPlayer.SetMoney(rewardinfo.reward_count, PRODUCT_TYPE.MONEY_STRENGTH);
                            rewardinfo.item_offset = offsetNum;
                        }
                        // Writing rewardinfo back at index i puts the updated item_offset into the
                        // list sent as AppendData.
                        pGetMailItemRespone.rewardList[i] = rewardinfo;
                    }
                }
            }

            action.AppendData = pGetMailItemRespone.rewardList;

            if (Callback != null)
            {
                // The callback receives PNET_S_OK whatever the server result is; the outcome
                // itself travels in ActionData.x.
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        //一次10封邮件，返回满10封就接着去获取后面的邮件，否则就获取完毕啦
        private void OnGetMailResponse(Packet pack)
        {
            // Receives one page of mail. Each mail is stored locally. A page with
            // GET_MAIL_EVERY_NUM or more entries triggers a request for the next page, starting at
            // the local list's size. With pages of 10 and an empty list, pages of 10, 10 and 3
            // mails cause requests at index 10 and 20, and the 3-mail page ends the loop.
            pNetMsgGetMailRespone msg = (pNetMsgGetMailRespone)Packet.GetMessage(pack);
            //取到服务器上的数据,并在本地存一份
            for (int i = 0; i < msg.m_mailInfos.Count; i++)
			{
                m_curLocalPlayer.AddMailLocal(msg.m_mailInfos[i]);
			}
            if (msg.m_mailInfos.Count >= GET_MAIL_EVERY_NUM)
            {
                int index =m_curLocalPlayer.GetMailList().Count;
                SendGetMailRequest(index, GET_MAIL_EVERY_NUM);
                // Because of this early return, neither the sort nor the PNET_ACTION_GETMAILLIST
                // notification happens until the final short page arrives.
                return;
            }
            //获取完毕后，处理邮件，根据时间排序
            List<HiccupMailInfo> mailList = m_curLocalPlayer.GetMailList();
            // Sorting with CompaireMailFun puts the newest mail first. The action carries no data,
            // so listeners read the list from the local player.
            mailList.Sort(CompaireMailFun);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_GETMAILLIST;
            
            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        /// <summary>
        /// Orders mail by sendTime, newest first. A mail sent at 200 compared with one sent at 100
        /// returns -1, which places the newer one first; equal times return 0.
        /// </summary>
        private int CompaireMailFun(HiccupMailInfo mail1, HiccupMailInfo mail2)
        {
            int c = 0;
            if (mail1.sendTime > mail2.sendTime)
            {
                c = -1;
            }
            else if (mail1.sendTime == mail2.sendTime)
            {
                c = 0;
            }
            else if (mail1.sendTime < mail2.sendTime)
            {
                c = 1;
            }
            return c;
        }

        private void OnNewMailResponse(Packet pack)
        {
            // Handles a single new mail pushed by the server. ActionData is the mail type as an
            // int. AppendData2 starts at 0 and becomes 1 only when a friend relation is reported.
            // For every mail type, the mail is added through AddNewMailLocal and the social
            // relation list is flagged for refresh before Callback runs.
            pNetMsgNewMailRespone msg = (pNetMsgNewMailRespone)Packet.GetMessage(pack);
            //收到新邮件，为了本地的变量一致也存一份
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_NEWMAIL;
            action.ActionData = (int)msg.m_mailInfo.mailType;
            action.AppendData2 = 0;

            NetLog.LogWarning("msg.m_mailInfo.mailType = "+msg.m_mailInfo.mailType);
            if (msg.m_mailInfo.mailType == 1)//奖励邮件，直接添加到列表
            {
                // The Vector3 packs the attachment for display: x is attachType, y is
                // attachAccount or attachID depending on that type, and z is attachBigType. An
                // attachType outside the listed values leaves all three at zero.
                Vector3 vctRewardInfo = new Vector3();
                int nRewardType = msg.m_mailInfo.attachType;
                if (nRewardType == 0 || nRewardType == 1)//金币，点券、体力
                {
                    vctRewardInfo.x = (float)nRewardType;
                    vctRewardInfo.y = msg.m_mailInfo.attachAccount;
                    vctRewardInfo.z = msg.m_mailInfo.attachBigType;
                }
                else if (nRewardType == 6 || nRewardType == 4 || nRewardType == 11)//道具，武将，强化石
                {
                    vctRewardInfo.x = (float)nRewardType;
                    vctRewardInfo.y = msg.m_mailInfo.attachID;//道具ID;
                    vctRewardInfo.z = msg.m_mailInfo.attachBigType;//道具类型;
                }
                              
                action.AppendData = vctRewardInfo;
            }
            else if (msg.m_mailInfo.mailType == 2)//加好友请求
            {
                // A friend-request mail becomes a temporary social entry built from the sender's
                // head icon, name, id and level, with TimeOutDate used as the last-visit time.
                SocialHumanInfo socialinfo;
                socialinfo = new SocialHumanInfo();
                socialinfo.head_icon_id = (short)msg.m_mailInfo.formPlayerHead;
                socialinfo.nick = msg.m_mailInfo.fromPlayerName;
                socialinfo.user_id = msg.m_mailInfo.fromPlayerID;
                socialinfo.user_level = (short)msg.m_mailInfo.level;

                socialinfo.time_visit_recently = msg.m_mailInfo.TimeOutDate;
                // social_type is cast straight to SOCIAL_RELATION_TYPE, so its numeric value
                // decides the friend check below.
                socialinfo.social_relation_type = (SOCIAL_RELATION_TYPE)msg.m_mailInfo.social_type;

                NetLog.LogWarning("m_mailInfo.social_type:"+msg.m_mailInfo.social_type);

                //为了可以正确删除好友列表和好友申请列表中对应的对手
                if (socialinfo.social_relation_type == SOCIAL_RELATION_TYPE.SOCIAL_FRIEND)
                {
                    // When the relation is already a friend, any earlier temporary entry for that
                    // user is removed first, so the add that follows does not leave two records
                    // for the same id.
                    m_curLocalPlayer.RemoveSocialPlayerTemp(socialinfo.user_id);
                    action.AppendData2 = 1;
                }                

                m_curLocalPlayer.AddSocialHumanTemp(socialinfo);                
            }
            else if (msg.m_mailInfo.mailType == 3)
            {
                HiccupMailInfo mail;
                mail = new HiccupMailInfo();
                mail.fromPlayerID = msg.m_mailInfo.fromPlayerID;
                mail.fromPlayerName=msg.m_mailInfo.fromPlayerName;
                mail.mailType=msg.m_mailInfo.mailType;
                mail.sendTime=msg.m_mailInfo.sendTime;
                mail.attachType = msg.m_mailInfo.attachType;
                mail.attachAccount = msg.m_mailInfo.attachAccount;
                
                //玩家之间互相发送的邮件不在通知中弹出
            }
            else if (msg.m_mailInfo.mailType == 5) //战报邮件，扣除被掠夺的威望
            {
                // Only BattleLogType 1 subtracts TakenEngreyVaule from the prestige read through
                // GetPerstige; false is passed to SetPrestige as given.
                if (msg.m_mailInfo.BattleLogType == 1)
                {
                    m_curLocalPlayer.SetPrestige(m_curLocalPlayer.GetPerstige() - msg.m_mailInfo.TakenEngreyVaule, false);
                }                 
            }
            else if (msg.m_mailInfo.mailType == 6)//被对方删除好友关系，先删除，下次登陆没有对方
            {
                SocialHumanInfo socialinfo;
                socialinfo = new SocialHumanInfo();
                socialinfo.head_icon_id = (short)msg.m_mailInfo.formPlayerHead;
                socialinfo.nick = msg.m_mailInfo.fromPlayerName;
                socialinfo.user_id = msg.m_mailInfo.fromPlayerID;
                socialinfo.user_level = (short)msg.m_mailInfo.level;

                socialinfo.time_visit_recently = msg.m_mailInfo.TimeOutDate;
                socialinfo.social_relation_type = (SOCIAL_RELATION_TYPE)msg.m_mailInfo.social_type;
                
                // The sender's temporary social entry is removed by user_id.
                m_curLocalPlayer.RemoveSocialPlayerTemp(socialinfo.user_id);             
            }
            else if (msg.m_mailInfo.mailType == 7)//对方拒绝我的好友申请，也需要增加战斗申请
            {
                SocialHumanInfo socialinfo;
                socialinfo = new SocialHumanInfo();
                socialinfo.head_icon_id = (short)msg.m_mailInfo.formPlayerHead;
                socialinfo.nick = msg.m_mailInfo.fromPlayerName;
                socialinfo.user_id = msg.m_mailInfo.fromPlayerID;
                socialinfo.user_level = (short)msg.m_mailInfo.level;
                
                socialinfo.time_visit_recently = msg.m_mailInfo.TimeOutDate;
                socialinfo.social_relation_type = (SOCIAL_RELATION_TYPE)msg.m_mailInfo.social_type;

                // Removing before adding replaces any existing temporary entry for the sender with
                // the one built from this mail.
                m_curLocalPlayer.RemoveSocialPlayerTemp(socialinfo.user_id);
                m_curLocalPlayer.AddSocialHumanTemp(socialinfo);

                if (socialinfo.social_relation_type == SOCIAL_RELATION_TYPE.SOCIAL_FRIEND)
                {
                    action.AppendData2= 1;//加为好友
                }
            }
            //之前的版本的其他设施也需要处理
            else if (msg.m_mailInfo.mailType == 8)//其他设施被攻击了
            {
                // Builds the same attachment Vector3 as the reward-mail branch, with the same
                // packing rules.
                Vector3 vctRewardInfo = new Vector3();
                int nRewardType = msg.m_mailInfo.attachType;
                if (nRewardType == 0 || nRewardType == 1)//金币，点券、体力
                {
                    vctRewardInfo.x = (float)nRewardType;
                    vctRewardInfo.y = msg.m_mailInfo.attachAccount;
                    vctRewardInfo.z = msg.m_mailInfo.attachBigType;
                }
                else if (nRewardType == 6 || nRewardType == 4 || nRewardType == 11)//道具，武将，强化石
                {
                    vctRewardInfo.x = (float)nRewardType;
                    vctRewardInfo.y = msg.m_mailInfo.attachID;//道具ID;
                    vctRewardInfo.z = msg.m_mailInfo.attachBigType;//道具类型;
                }
                action.AppendData = vctRewardInfo;
            }
            
            // Set for every new mail, not only the social types.
            bRefreshSocialRelationList = true;
            //收到一个新邮件，就通知主界面红点出现
            m_curLocalPlayer.AddNewMailLocal(msg.m_mailInfo);

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        private void OnProcessGroupMailResponse(Packet pack)
        {
            // Applies the results of a batch mail operation. Only entries with result 1 change
            // local state: doType 0 deletes the mail by hash and doType 1 marks it read. Entries
            // with any other result or doType are passed to the listener unchanged in AppendData.
            pNetMsgProcessGroupMailRespone msg = (pNetMsgProcessGroupMailRespone)Packet.GetMessage(pack);
            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_PROCESSGROUPMAILRESULT;

            for (int i = 0; i < msg.mail_list.Count; i++)
            {
                if (msg.mail_list[i].result == 1)
                {
                    if (msg.mail_list[i].doType == 0)
                    {
                        m_curLocalPlayer.DeleteMailLocal(msg.mail_list[i].mailHash);
                    }
                    else if (msg.mail_list[i].doType == 1)
                    {
                        m_curLocalPlayer.ReadMailLocal(msg.mail_list[i].mailHash);
                    }
                }
            }

            action.AppendData = msg.mail_list;
            
            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        //离线挑战，获得对手信息
        void OnOfflineChallengeTargetRespone(Packet pack)
        {
            // On result 0, the reported currency balance is stored and the opponent list is
            // rebuilt from targets_count and arrPlayerInfo. On any other result only a warning is
            // logged. The listener is notified in both cases, with the raw result in ActionData.
            pNetMsgOfflineChallengeTargetRespone msg = (pNetMsgOfflineChallengeTargetRespone)Packet.GetMessage(pack);

            if (0 == msg.result)
            {
                m_curLocalPlayer.SetMoney(msg.money_value, msg.money_type);

                RefeshOfflineChallengePlayInfo(msg.targets_count, msg.arrPlayerInfo);
            }
            else
            {
                NetLog.LogWarning("---------------------- pNet OnOfflineChallengeTargetRespone fail, error result " + msg.result);
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_GET_OFFLINECHALLENGE_TARGETINFO;
            action.ActionData = msg.result;

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        //服务器返回可以开始离线挑战后
        //1.可以开始俩放开始战斗
        //2.不可以开始俩放开始战斗，提示（包含：今日离线挑战次数已满，体力不足 ）
        void OnOfflineChallengeBeginRespone(Packet pack)
        {
            // On result 0, cached challenge data is cleared and m_isOffLineChallengeBegin is set;
            // otherwise the flag is reset to false. ActionData always carries the server's result
            // code.
            pNetMsgOfflineChallengeBeginRespone msg = (pNetMsgOfflineChallengeBeginRespone)Packet.GetMessage(pack);
            NetLog.LogWarning("-----pNet OnOfflineChallengeBeginRespone()    result " + msg.result);
            
            if (0 == msg.result)
            {
                ClearCacheOfflineChallengeInfo();
                m_isOffLineChallengeBegin = true;
                NetLog.Log("msg.strength_left==" + msg.strength_left);
                // m_friend_user_id picks a friend opponent. Only in that case is the reward in
                // msg.reward stored as an item through ModifyItemData.
                if (m_friend_user_id != 0)//为0不是好友对手挑战，非0才是好友对手挑战
                {
                    Reward_info rewardInfo = msg.reward;
                    ItemData itemData = new ItemData();
                    itemData.itemId = rewardInfo.Obj_id;
                    itemData.itemPos = rewardInfo.Position;
                    itemData.itemType = rewardInfo.Item_type;
                    itemData.itemCount = rewardInfo.obj_value;
                    itemData.itemExpireTime = rewardInfo.Expire_time;

                    m_curLocalPlayer.ModifyItemData(itemData);
                }

                //客户端修改 是否被使用.使用过的好友不会显示
                SocialHumanInfo siInfo;
                // The friend record is fetched, marked is_used and written back to both the main
                // and the temporary social lists so that both views agree.
                siInfo = LocalPlayer.GetSocialHumanInfo(m_friend_user_id, SOCIAL_RELATION_TYPE.SOCIAL_FRIEND);
                siInfo.is_used = true;
                LocalPlayer.ModifySocialHuman(siInfo, SOCIAL_RELATION_TYPE.SOCIAL_FRIEND);
                LocalPlayer.ModifySocialTempHuman(siInfo, SOCIAL_RELATION_TYPE.SOCIAL_FRIEND);

            }
            else//4-扣除体力不足，挑战次数已满，正在战斗中，64;//P1_OFFLINE状态不对 
            {
                m_isOffLineChallengeBegin = false;
                NetLog.LogWarning("----------------- pnet OnOfflineChallengeBeginRespone, not begin fight, result "+msg.result);                
            }

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_OFFLINECHALLENGE_BEGIN;
            action.ActionData = (int)msg.result;//SC错误码


            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnOfflineChallengeResultRespone(Packet pack)
        {
            // Applies the outcome of a finished offline challenge. Power, prestige, exp, strength
            // and the money type named in the reply are overwritten with the server's current
            // values. Callback is notified only for result 0. Results 1 and 2 only log a warning,
            // and any other value is ignored.
            pNetMsgOfflineChallengeResultRespone msg = (pNetMsgOfflineChallengeResultRespone)Packet.GetMessage(pack);
            HLog.LogError("OnOfflineChallengeResultRespone  result: " + msg.result + "  get_money:" + msg.get_money);
            if (0 == msg.result)
            {
                int power = msg.get_power;
                int offset_prestige = msg.cur_honor - m_curLocalPlayer.GetPerstige();
                // The exp gain must be computed before SetMoney overwrites the value. With 1200
                // held and cur_exp 1350, offset_exp is 150.
                int offset_exp = msg.cur_exp - m_curLocalPlayer.GetExp();

                m_curLocalPlayer.SetMoney(msg.cur_power, PRODUCT_TYPE.MONEY_POWER);
                m_curLocalPlayer.SetMoney(msg.cur_honor, PRODUCT_TYPE.MONEY_PRESTIGE);
                m_curLocalPlayer.SetMoney(msg.cur_exp, PRODUCT_TYPE.MONEY_EXP);
                m_curLocalPlayer.SetMoney(msg.cur_strength, PRODUCT_TYPE.MONEY_STRENGTH);

                m_curLocalPlayer.SetMoney(msg.money_left,msg.money_type);

                //服务端配表来刷新奖励， 不由客户端配表起作用
                pNetAction action = new pNetAction();
                action.Type = pNetActionType.PNET_ACTION_OFFLINECHALLENGE_RESULT;
                action.ActionData = (int)msg.result;

                // The reward list shown to the player is built from server values: power from
                // get_power, exp from the computed difference, and gold from get_money only when
                // the offline gold switch reads 1.
                List<Reward_info> rewardList = new List<Reward_info>();

                Reward_info rewardInfo;
                rewardInfo = new Reward_info();
                rewardInfo.obj_type = PRODUCT_TYPE.MONEY_POWER;
                rewardInfo.obj_value = power;
                rewardList.Add(rewardInfo);

                rewardInfo.obj_type = PRODUCT_TYPE.MONEY_EXP;
                rewardInfo.obj_value = offset_exp;
                rewardList.Add(rewardInfo);

                if(m_curLocalPlayer.GetOfflineGoldSwitch()==1)
                {
                    HLog.LogError("OnOfflineChallengeResultRespone  get_money:" + msg.get_money);
                    rewardInfo.obj_type = PRODUCT_TYPE.MONEY_GOLD;
                    rewardInfo.obj_value = msg.get_money;
                    rewardList.Add(rewardInfo);
                }
                action.AppendData = rewardList;

                if (Callback != null)
                {
                    Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
                }
            }
            else if (1 == msg.result)
            {
                NetLog.LogWarning("失败，当前不在离线挑战中 pnet OnOfflineChallengeResultRespone, result "+msg.result);
            }
            else if (2 == msg.result)
            {
                NetLog.LogWarning("失败，对手错误 pnet OnOfflineChallengeResultRespone, result "+msg.result);
            }
        }

        void OnUserEquipmentListRepone(Packet pack)
        {
            // Receives one page of equipment. A page holds up to 50 entries, and a full page asks
            // for the next 50 starting at the local equipment count. Starting from an empty list,
            // pages of 50, 50 and 12 lead to requests at 50 and 100, and the notification fires
            // after the 12-entry page.
            pNetMsgUserEquipmentListRespone msg = (pNetMsgUserEquipmentListRespone)Packet.GetMessage(pack);

            HLog.LogError("[CTX]--------- OnUserEquipmentListRepone originEquipmentCount: " + m_curLocalPlayer.GetUserEquipmentList().Count);
            for (int i = 0; i < msg.user_equip_list.Count; i++)
            {
                m_curLocalPlayer.AddUserEquipmentList(msg.user_equip_list[i]);
            }
            HLog.LogError("[CTX]--------- OnUserEquipmentListRepone msg.count: " + msg.user_equip_list.Count + "  newEquipCount: " + m_curLocalPlayer.GetUserEquipmentList().Count);
                     

            if (msg.user_equip_list.Count >= 50)
            {
                int index = m_curLocalPlayer.GetUserEquipmentList().Count;
                ApplyGetUserEquipmentList(index, 50);

                // Because of this early return, the notification is skipped until a short page
                // closes the sequence.
                return;
            }
            
            

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_GET_USER_EQUIPMENT_LIST;
            
            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }


        void OnInstallEquipmentRespone(Packet pack)
        {
            // Records that a soldier equipped a piece. The piece is looked up by its uId through
            // GetEquipmentInfoByPos and linked to user_soldier_id. The whole message is returned
            // in ActionData so the listener can read the result and ids.
            pNetMsgInstallEquipmentRespone msg = (pNetMsgInstallEquipmentRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_INTALL_EQUIPMENT;
            int result = msg.result;
            NetLog.LogWarning("====  OnInstallEquipmentRespone.result ==="+result);

            if (result == 0)
            {
                UserEquipmentInfo equipmentInfo = m_curLocalPlayer.GetEquipmentInfoByPos(msg.EquipuId);

                equipmentInfo.user_soldier_id = msg.user_soldier_id;
                m_curLocalPlayer.ModifyUserEquipmentInfo(equipmentInfo);
                //移除上次装备的信息
                if (msg.olduId!=0
                    && msg.olduId!=msg.EquipuId)
                {
                    UserEquipmentInfo equipmentInfoOld = m_curLocalPlayer.GetEquipmentInfoByPos(msg.olduId);
                    equipmentInfoOld.user_soldier_id = 0;
                    m_curLocalPlayer.ModifyUserEquipmentInfo(equipmentInfoOld);
                }
            }
            action.ActionData = msg;

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnUnloadEquipmentRepone(Packet pack)
        {
            // On success, the soldier's slot that holds uId is cleared, checking weapon, then
            // armor, then ornament and stopping at the first match. The piece itself is then
            // unlinked from any soldier.
            pNetMsgUnloadEquipmentRespone msg = (pNetMsgUnloadEquipmentRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_UNLOAD_EQUIPMENT;
            int result = msg.result;
            NetLog.LogWarning("====  OnUnloadEquipmentRepone.result ===" + result);

            //脱下装备
            if (result == 0)
            {
                SoldierBaseInfo soldierInfo = m_curLocalPlayer.GetSoldierInfoById(msg.user_soldier_id);
                if (soldierInfo.weaponuId == msg.uId)
                {
                    soldierInfo.weaponuId = 0;
                }
                else if (soldierInfo.armoruId == msg.uId)
                {
                    soldierInfo.armoruId = 0;
                }
                else if (soldierInfo.ornamentuId == msg.uId)
                {
                    soldierInfo.ornamentuId = 0;
                }
                m_curLocalPlayer.ModifySoldierBaseInfo(soldierInfo);
                
                UserEquipmentInfo equipmentInfo = m_curLocalPlayer.GetEquipmentInfoByPos(msg.uId);
                equipmentInfo.user_soldier_id = 0;
                m_curLocalPlayer.ModifyUserEquipmentInfo(equipmentInfo);
            }
            action.ActionData = msg;

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnStrengthenEquipmentRepone(Packet pack)
        {
            // Per the inline note, result 0 is a successful strengthen and 4 is the low-luck case.
            // Both set gold, credits and the consumed item's stack from server totals, but only
            // result 0 writes the new level and combine id back through ModifyUserEquipmentInfo.
            pNetMsgStrengthenEquipmentRespone msg = (pNetMsgStrengthenEquipmentRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_STRENGTHEN_EQUIPMENT;
            int result = msg.result;
            NetLog.LogWarning("====  OnStrengthenEquipmentRepone.result ===" + result);

            //强化成功
            if (result == 0 || result == 4)//4：幸运值不足，等级不变。装备强化石道具减少
            {
                UserEquipmentInfo equipmentInfo = m_curLocalPlayer.GetEquipmentInfoByPos(msg.uId);
                equipmentInfo.equip_level = msg.level;
                equipmentInfo.equip_id = msg.equip_combine_id;

                if (result == 0)
                {
                    m_curLocalPlayer.ModifyUserEquipmentInfo(equipmentInfo);
                }

                // SetGolds and SetCredits receive the totals from the reply, with false passed as
                // given.
                m_curLocalPlayer.SetGolds(msg.gold, false);
                m_curLocalPlayer.SetCredits(msg.stone, false);

                //修改物品数量
                ItemData itemData = m_curLocalPlayer.GetUserItemByPosition(msg.item_pos);
                itemData.itemCount = msg.item_cur_count;
                m_curLocalPlayer.ModifyItemData(itemData);
            }
            action.ActionData = msg;

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnUpgradeEquipmentRespone(Packet pack)
        {
            // On success, the piece's level and id are replaced and the updated record goes out in
            // AppendData. Gold and diamonds are set to the server totals, and the material stack
            // at item_pos is set to item_cur_count. ActionData holds the result in every case.
            pNetMsgUpgradeEquipmentRespone msg = (pNetMsgUpgradeEquipmentRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_UPGRADE_EQUIPMENT;
            int result = msg.result;
            NetLog.LogWarning("====  OnUpgradeEquipmentRespone.result ===" + result);

            if (result == 0)
            {
                UserEquipmentInfo equipmentInfo = m_curLocalPlayer.GetEquipmentInfoByPos(msg.pos);
                equipmentInfo.equip_level = (short)msg.level;
                equipmentInfo.equip_id = (int)msg.equip_id;
                m_curLocalPlayer.ModifyUserEquipmentInfo(equipmentInfo);

                action.AppendData = equipmentInfo;

                m_curLocalPlayer.SetMoney(msg.gold, PRODUCT_TYPE.MONEY_GOLD);
                m_curLocalPlayer.SetMoney(msg.stone, PRODUCT_TYPE.MONEY_DIAMOND);

                //修改物品数量
                ItemData itemData = m_curLocalPlayer.GetUserItemByPosition(msg.item_pos);
                itemData.itemCount = msg.item_cur_count;
                m_curLocalPlayer.ModifyItemData(itemData);
            }
            action.ActionData = result;

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnSellEquipmentRespone(Packet pack)
        {
            // Sells one equipment piece. If a soldier wears it, the matching slot is cleared and
            // the soldier is saved. The piece is then deleted by its euId and each reward is
            // applied. Currency rewards are new totals applied through SetGolds, SetCredits and
            // SetStrength.
            pNetMsgSellEquipmentRespone msg = (pNetMsgSellEquipmentRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_SELL_EQUIPMENT;
            int result = msg.result;
            NetLog.LogWarning("====  OnSellEquipmentRespone.result ===" + result);

            if (result == 0)
            {
                SoldierBaseInfo soldierInfo = m_curLocalPlayer.GetSoldierInfoById(msg.user_soldier_id);

                bool modifySoldierInfo = false;
                if (soldierInfo.weaponuId == msg.euId)
                {
                    soldierInfo.weaponuId = 0;
                    modifySoldierInfo = true;
                }
                else if (soldierInfo.armoruId == msg.euId)
                {
                    soldierInfo.armoruId = 0;
                    modifySoldierInfo = true;
                }
                else if (soldierInfo.ornamentuId == msg.euId)
                {
                    soldierInfo.ornamentuId = 0;
                    modifySoldierInfo = true;
                }

                // The soldier record is written only when one of its three slots held the sold
                // piece.
                if (modifySoldierInfo)
                {
                    m_curLocalPlayer.ModifySoldierBaseInfo(soldierInfo);
                }
                
                //根据位置，从背包中移除该物品
                m_curLocalPlayer.DeleteUserEquipmentByPostion(msg.euId);

                foreach (GameRewardInfo item in msg.reward_list)
                {
                    if (item.reward_type == 0)
                    {
                        m_curLocalPlayer.SetGolds(item.reward_count, false);
                    }
                    else if (item.reward_type == PRODUCT_TYPE.MONEY_DIAMOND)
                    {
                        m_curLocalPlayer.SetCredits(item.reward_count, false);
                    }
                    else if (item.reward_type == PRODUCT_TYPE.MONEY_STRENGTH)
                    {
                        m_curLocalPlayer.SetStrength(item.reward_count, false);
                    }
                    else if (item.reward_type == PRODUCT_TYPE.OBJECT_ITEM)
                    {
                        HLog.LogError("get item id = " + item.reward_id);
                        if (item.item_type == 3)//装备
                        {
                            // An equipment reward joins the bag as an unworn level-1 piece; any
                            // other item is stored with its reward_count as the stack total.
                            UserEquipmentInfo userInfo;
                            userInfo = new UserEquipmentInfo();
                            userInfo.equip_id = item.reward_id;
                            userInfo.equip_level = 1;
                            userInfo.pos = item.item_pos;
                            userInfo.user_soldier_id = 0;
                            m_curLocalPlayer.AddUserEquipment(userInfo);
                        }
                        else
                        {
                            ItemData userItemInfo;
                            userItemInfo = new ItemData();
                            userItemInfo.itemId = item.reward_id;
                            userItemInfo.itemPos = item.item_pos;
                            userItemInfo.itemType = item.item_type;
                            userItemInfo.itemCount = item.reward_count;
                            userItemInfo.itemExpireTime = (uint)item.item_expire_time;
                            m_curLocalPlayer.ModifyItemData(userItemInfo);
                        }
                    }
                    else if (item.reward_type == PRODUCT_TYPE.OBJECT_SOLDIER)
                    {
                        HLog.LogError("get soldier id = " + item.reward_id);
                        // Soldier rewards use the same field mapping as mail rewards: reward_count
                        // is the user_soldier_id, and the two skill levels come from
                        // item_expire_time and item_type.
                        SoldierBaseInfo soldierinfo;
                        soldierinfo = new SoldierBaseInfo();
                        soldierinfo.user_soldier_id = item.reward_count;
                        soldierinfo.soldier_id = item.reward_id;
                        soldierinfo.skill1_lv = (int)item.item_expire_time;
                        soldierinfo.skill2_lv = item.item_type;
                        soldierinfo.SoldierLevel = 1;
                        soldierinfo.train_position = 0;
                        soldierinfo.soldier_state = SOLDIER_STATE.SOLDIER_IDLE;
                        m_curLocalPlayer.AddNewSoldier(soldierinfo, true);
                    }
                }
            }
            action.ActionData = result;
            action.AppendData = msg;

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnSellItemsRespone(Packet pack)
        {
            // On success, ModifyUserItems is called with pos and num, and the currency named by
            // cost_type is set to cost_cur_value. The listener receives only the result code.
            pNetMsgSellItemsRespone msg = (pNetMsgSellItemsRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_SELL_ITEMS;
            int result = msg.result;
            NetLog.Log("====  OnSellItemsRespone.result ===" + result);

            if (result == 0)
            {
                m_curLocalPlayer.ModifyUserItems(msg.pos, msg.num);
                m_curLocalPlayer.SetMoney(msg.cost_cur_value, msg.cost_type);
            }
            action.ActionData = result;

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        void OnOpenChestRespone(Packet pack)
        {
            // Reports the result code in ActionData and chest_pos in AppendData2 for every
            // outcome; rewards reach AppendData only on result 0.
            pNetMsgOpenChestRespone msg = (pNetMsgOpenChestRespone)Packet.GetMessage(pack);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_OPEN_CHEST;
            int result = msg.result;
            NetLog.Log("====  OnOpenChestRespone.result ===" + result);

            if (result == 0)
            {
                // The chest and key counts come from the server. The rewards are then converted to
                // final values so the interface shows a material's total after it is added.
                m_curLocalPlayer.ModifyUserItems(msg.chest_pos, msg.chest_num);
                m_curLocalPlayer.ModifyUserItems(msg.key_pos, msg.key_num);

                //先变量奖励，判断是否掉了材料，是的话计算增加之后的值
                for (int i = 0; i < msg.reward_list.Count; i++)
                {
                    GameRewardInfo rewardinfo=msg.reward_list[i];
                    // Writing back at index i puts the converted count into the list that is later
                    // sent to the listener.
                    rewardinfo.reward_count = m_curLocalPlayer.OnGetRewardFinal(rewardinfo);

                    msg.reward_list[i] = rewardinfo;
                }

                action.AppendData = msg.reward_list;
            }
            action.ActionData = result;
            action.AppendData2 = msg.chest_pos;

            if (Callback != null)
            {
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }        
	}
}
