/*
 * Handles a group of server responses (star stone purchases, reward grants, server URLs, map farm
 * and instance runs) and builds the login, room, ping and log requests the client sends. Each
 * response handler casts the decoded message and writes any changes into m_curLocalPlayer before
 * it raises a pNetAction through Callback, so listeners see the updated player state. The notify
 * result is always PNET_S_OK, and where a handler forwards the server's own result it sits in
 * ActionData. Several handlers treat reward counts as new totals and turn them into gains by
 * subtracting the value held before the write. The send methods serialise a message and pass it to
 * m_netPeer, addressed to the gate, game, chat or log server, some of them gated on m_curState,
 * host status or a login flag.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Collections.Generic;

namespace PNet
{
    public partial class pNet : IPNet
    {
        //-----190-----真祖大逃杀-----//
        /// <summary>
        /// 购买 星石
        /// </summary>
        /// <param name="pack"></param>
        private void OnBuyStarStoneRespone(Packet pack)
        {
            // Inventory and credits change only when result equals PNET_S_OK, but the callback
            // fires in every case with the whole message as ActionData, so listeners must read
            // msg.result themselves.
            pNetMsgBuyStarStoneRespone msg = (pNetMsgBuyStarStoneRespone)Packet.GetMessage(pack);
            if (msg.result == (byte)pNetResult.PNET_S_OK)
            {

                // Looks up the item in the slot the server named in msg.pos. An itemId of 0 there
                // is treated as an empty slot that has to be filled in field by field.
                ItemData item = m_curLocalPlayer.GetUserItemByPosition(msg.pos);


                if (item.itemId != 0)
                {
                    // stone_count is the slot's new total, not an amount to add, so it overwrites
                    // the stored count.
                    item.itemCount = msg.stone_count;

                }
                else  //如果原先是空位置
                {
                    // For an empty slot every field is rebuilt: the id comes from the player's
                    // star stone id, the count and position come from the message, the expire time
                    // is 0 and the item type is 1.
                    item.itemId = m_curLocalPlayer.GetStarStoneId();
                    item.itemCount = msg.stone_count;
                    item.itemPos = msg.pos;
                    item.itemExpireTime = 0;
                    item.itemType = 1;

                }
                //更改数据
                m_curLocalPlayer.ModifyItemData(item);
                // credit_value is written as the player's credit total after the purchase.
                m_curLocalPlayer.SetCredits(msg.credit_value);
            }

            pNetAction pAction = new pNetAction();
            pAction.Type = pNetActionType.PNET_ACTION_BYG_STAR_STONE;
            pAction.ActionData = msg;


            // The notify result is PNET_S_OK even when the purchase failed; the real outcome
            // travels inside ActionData.
            if (Callback != null)
                Callback.NotifyActionResult(pAction, pNetResult.PNET_S_OK);
        }


        /// <summary>
        /// 杀死变异怪  获取奖励
        /// </summary>
        /// <param name="pack"></param>
        private void OnGetDamageRewardRespone(Packet pack)
        {
            // Rewards and the limit counter are applied only on success. On failure nothing
            // changes, but the callback still runs with the message.
            pNetMsgGetDamageRewardRespone msg = (pNetMsgGetDamageRewardRespone)Packet.GetMessage(pack);

            //更改奖励数据
            if(msg.result == (byte)pNetResult.PNET_S_OK)
            {
                // Money rewards are passed to the Set methods unchanged, so obj_value is the
                // player's new total for that currency rather than an increment. Reward types not
                // listed in the switch are skipped.
                foreach(Reward_info reward in msg.reward_list)
                {
                    switch (reward.obj_type)
                    { 
                        case PRODUCT_TYPE.MONEY_GOLD:
                            m_curLocalPlayer.SetGolds(reward.obj_value);
                            break;
                        case PRODUCT_TYPE.MONEY_DIAMOND:
                            m_curLocalPlayer.SetCredits(reward.obj_value);
                            break;
                        case PRODUCT_TYPE.MONEY_STRENGTH:
                            m_curLocalPlayer.SetStrength(reward.obj_value);
                            break;
                        case PRODUCT_TYPE.OBJECT_ITEM:
                            // Item_type 3 goes to the equipment list as a level 1 piece owned by
                            // no soldier (user_soldier_id 0). Every other item type is written as
                            // item data at Position.
                            if (reward.Item_type == 3)
                            {
                                UserEquipmentInfo info = new UserEquipmentInfo();
                                info.equip_id = reward.Obj_id;
                                info.equip_level = 1;
                                info.pos = reward.Position;
                                info.user_soldier_id = 0;
                                m_curLocalPlayer.AddUserEquipment(info);
                            }
                            else
                            {
                                ItemData item = new ItemData();
                                item.itemId = reward.Obj_id;
                                item.itemPos = reward.Position;
                                item.itemType = reward.Item_type;
                                item.itemCount = reward.obj_value;
                                item.itemExpireTime = reward.Expire_time;
                                // The new ItemData carries obj_value as itemCount and Expire_time
                                // as its expiry.
                                m_curLocalPlayer.ModifyItemData(item);
                            }
                            break;
                        case PRODUCT_TYPE.OBJECT_SOLDIER:
                            // Soldier rewards reuse the generic reward fields: obj_value becomes
                            // the user soldier id, Expire_time the first skill level and Item_type
                            // the second skill level. The soldier starts at level 1, idle, in
                            // training position 0.
                            HLog.LogError("get soldier id = " + reward.Obj_id);
                            SoldierBaseInfo info2 = new SoldierBaseInfo();
                            info2.user_soldier_id = reward.obj_value;
                            info2.soldier_id = reward.Obj_id;
                            info2.skill1_lv = (int)reward.Expire_time;
                            info2.skill2_lv = (int)reward.Item_type;
                            info2.SoldierLevel = 1;
                            info2.train_position = 0;
                            info2.soldier_state = SOLDIER_STATE.SOLDIER_IDLE;
                            m_curLocalPlayer.AddNewSoldier(info2);
                            break;
                    }
                }
                // The limit update runs once after the loop, even when reward_list is empty.
                m_curLocalPlayer.ModifyPlayerLimitInfo(msg.limit_info.limit_type, msg.limit_info.limit_id, msg.limit_info.cur_limit_value);
            }

            //返回数据
            pNetAction pAction = new pNetAction();
            pAction.Type = pNetActionType.PNET_ACTION_GET_DAMAGE_REWARDS;
            pAction.ActionData = msg;

            // ActionData holds the full message, so listeners read both result and reward_list
            // from it.
            if (Callback != null)
                Callback.NotifyActionResult(pAction, pNetResult.PNET_S_OK);


        }


        /// <summary>
        /// 服务器返回 服务器地址
        /// </summary>
        /// <param name="pack"></param>
        private void OnGetUrlRespones(Packet pack)
        {
            // Every entry up to count is logged before the empty check runs.
            pNetMsgURLRespones urlMsg = (pNetMsgURLRespones)Packet.GetMessage(pack);
            
            for (int i = 0; i < urlMsg.count;i++ )
            {
                HLog.LogError("type = " + urlMsg.Urls[i].type + "   url = " + urlMsg.Urls[i].url);
            }
            // With a count of zero or less no action is raised at all, so a listener waiting on
            // PNET_ACTION_GET_URL gets no notification.
            if (urlMsg.count <= 0)
                return;

            pNetAction pAction = new pNetAction();
            pAction.Type = pNetActionType.PNET_ACTION_GET_URL;
            // Only the first URL is handed on, as a string in ActionData. For example, a count of
            // 3 delivers Urls[0].url, and the other two entries are only logged.
            pAction.ActionData = urlMsg.Urls[0].url;

            if (Callback != null)
                Callback.NotifyActionResult(pAction, pNetResult.PNET_S_OK);
        }

        /// <summary>
        /// 星座奖励响应
        /// </summary>
        /// <param name="pack"></param>
        private void OnLevelRewardInfoRespones(Packet pack)
        {
            // No result field is checked here. The level reward list is always added to the
            // player, and the action carries no ActionData, so listeners read the list from the
            // player afterwards.
            pNetMsgLevelRewardInfoRespones msg = (pNetMsgLevelRewardInfoRespones)Packet.GetMessage(pack);
            m_curLocalPlayer.AddLevelRewardList(msg.level_reward_list);

            pNetAction action = new pNetAction();
            action.Type = pNetActionType.PNET_ACTION_LEVEL_REWARD_INFO;

            if (Callback != null)
                Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);

        }

        /// <summary>
        /// 获取星座奖励
        /// </summary>
        /// <param name="pack"></param>
        private void OnLevelRewardRespones(Packet pack)
        {
            // Follows the damage reward handler, but uses GameRewardInfo fields and an if-else
            // chain that also handles MONEY_POWER. reward_type values outside the chain are
            // ignored.
            pNetMsgLevelRewardRespones msg = (pNetMsgLevelRewardRespones)Packet.GetMessage(pack);
            //更改数据
            if (msg.result == (byte)pNetResult.PNET_S_OK)
            {
                foreach (GameRewardInfo reward in msg.reward_list)
                {
                    //增加金币
                    if (reward.reward_type == PRODUCT_TYPE.MONEY_GOLD)
                    {

                        // reward_count is the new gold total and is written directly, not added.
                        m_curLocalPlayer.SetGolds(reward.reward_count);
                    }
                    else if (reward.reward_type == PRODUCT_TYPE.MONEY_DIAMOND)    //增加钻石
                    {
                        m_curLocalPlayer.SetCredits(reward.reward_count);
                    }
                    else if (reward.reward_type == PRODUCT_TYPE.MONEY_STRENGTH)  //增加体力
                    {
                        m_curLocalPlayer.SetStrength(reward.reward_count);
                    }
                    else if (reward.reward_type == PRODUCT_TYPE.MONEY_POWER)    //能量值
                    {
                        m_curLocalPlayer.SetPower(reward.reward_count);
                    }
                    else if (reward.reward_type == PRODUCT_TYPE.OBJECT_ITEM) //增加物品
                    {
                        // Item type 3 is stored as level 1 equipment at item_pos with no owning
                        // soldier. Every other type becomes an ItemData write carrying
                        // reward_count as the count.
                        if (reward.item_type == 3)  // 如果当前物品是 卡片
                        {
                            UserEquipmentInfo info = new UserEquipmentInfo();
                            info.equip_id = reward.reward_id;
                            info.equip_level = 1;
                            info.pos = reward.item_pos;
                            info.user_soldier_id = 0;
                            m_curLocalPlayer.AddUserEquipment(info);
                        }
                        else
                        {
                            ItemData item = new ItemData();
                            item.itemId = reward.reward_id;
                            item.itemPos = reward.item_pos;
                            item.itemType = reward.item_type;
                            item.itemCount = reward.reward_count;
                            item.itemExpireTime = reward.item_expire_time;

                            m_curLocalPlayer.ModifyItemData(item);
                        }

                    }
                    else if (reward.reward_type == PRODUCT_TYPE.OBJECT_SOLDIER)    //士兵
                    {
                        // Soldier rewards reuse fields: reward_count carries the user soldier id,
                        // item_expire_time the first skill level and item_type the second skill
                        // level.
                        HLog.LogError("get soldier id = " + reward.reward_id);
                        SoldierBaseInfo info2 = new SoldierBaseInfo();
                        info2.user_soldier_id = reward.reward_count;
                        info2.soldier_id = reward.reward_id;
                        info2.skill1_lv = (int)reward.item_expire_time;
                        info2.skill2_lv = (int)reward.item_type;
                        info2.SoldierLevel = 1;
                        info2.train_position = 0;
                        info2.soldier_state = SOLDIER_STATE.SOLDIER_IDLE;
                        m_curLocalPlayer.AddNewSoldier(info2);
                    }
                }
                // The limit info is updated once per successful response, after all rewards are
                // applied.
                m_curLocalPlayer.ModifyPlayerLimitInfo(msg.limit_info.limit_type, msg.limit_info.limit_id, msg.limit_info.cur_limit_value);
            }

            //返回数据
            pNetAction pAction = new pNetAction();
            pAction.Type = pNetActionType.PNET_ACTION_LEVEL_REWARD;
            // Only the result code is passed on, widened to int; the rewards themselves are not in
            // the action.
            pAction.ActionData = (int)msg.result;


            if (Callback != null)
                Callback.NotifyActionResult(pAction, pNetResult.PNET_S_OK);



        }
        //----------------------------副本奖励--------------------------//
        /// <summary>
        /// 主场景副本奖励更改
        /// </summary>
        /// <param name="pack"></param>
        private void OnMapFramInfoRespones(Packet pack)
        {
            // The map farm info message is passed straight through as ActionData without touching
            // player state.
            pNetMsgMapFramInfoRespone Respone = (pNetMsgMapFramInfoRespone)Packet.GetMessage(pack);

            pNetAction pAction = new pNetAction();
            pAction.Type = pNetActionType.PNET_ACTION_MAP_FARM_INFO;
            pAction.ActionData = Respone;



            if (Callback != null)
                Callback.NotifyActionResult(pAction, pNetResult.PNET_S_OK);
        }

        /// <summary>
        /// 开始奖励数据返回
        /// </summary>
        /// <param name="pack"></param>
        private void OnMapFramResultRespones(Packet pack)
        {
            // The server sends totals. For display, each total becomes a gain by subtracting the
            // player's value before the update, then the total is stored. Only gains above zero go
            // into listReward.
            pNetMsgMapFramResultRespone Respone = (pNetMsgMapFramResultRespone)Packet.GetMessage(pack);
            //返回数据
            List<GameRewardInfo> listReward = new List<GameRewardInfo>();
            if (Respone.result == (int)pNetResult.PNET_S_OK)
            {
                GameRewardInfo reward = new GameRewardInfo();

                foreach (GameRewardInfo randomObj in Respone.reward_list)
                {

                    // reward takes the current entry, and its reward_count is then overwritten
                    // with the computed gain; that value is what lands in listReward.
                    reward = randomObj;
                    //增加金币
                    if (randomObj.reward_type == PRODUCT_TYPE.MONEY_GOLD)
                    {
                        // The old value must be read before SetGolds, or the difference would be
                        // zero. For example, holding 500 gold with reward_count 650 gives a gain
                        // of 150 and a stored total of 650. A reward_count of 480 clamps the gain
                        // to 0, so the entry is dropped from the list.
                        int oldGold = m_curLocalPlayer.GetGolds();
                        int newGold = Mathf.Max(0, randomObj.reward_count - oldGold);
                        m_curLocalPlayer.SetGolds(randomObj.reward_count);

                        reward.reward_count = newGold;
                    }
                    else if (randomObj.reward_type == PRODUCT_TYPE.MONEY_DIAMOND)    //增加钻石
                    {
                        int oldCredits = m_curLocalPlayer.GetCredits();
                        int newCredits = Mathf.Max(0, randomObj.reward_count - oldCredits);
                        m_curLocalPlayer.SetCredits(randomObj.reward_count);
                        reward.reward_count = newCredits;

                    }
                    else if (randomObj.reward_type == PRODUCT_TYPE.MONEY_STRENGTH)  //增加体力
                    {
                        int oldStrength = m_curLocalPlayer.GetStrength();
                        int newStrength = Mathf.Max(0, randomObj.reward_count - oldStrength);
                        m_curLocalPlayer.SetStrength(randomObj.reward_count);
                        reward.reward_count = newStrength;
                    }
                    else if (randomObj.reward_type == PRODUCT_TYPE.MONEY_EXP)
                    {
                        // Experience follows the same total-minus-old rule: holding 1200 with 1350
                        // sent shows a gain of 150.
                        int oldExp = m_curLocalPlayer.GetExp();
                        int newExp = Mathf.Max(0, randomObj.reward_count - oldExp);
                        m_curLocalPlayer.SetExp(randomObj.reward_count);
                        reward.reward_count = newExp;
                    }
                    else if (randomObj.reward_type == PRODUCT_TYPE.MONEY_POWER)    //能量值
                    {
                        int oldPower = m_curLocalPlayer.GetPower();
                        int newPower = Mathf.Max(0, randomObj.reward_count - oldPower);
                        m_curLocalPlayer.SetPower(randomObj.reward_count);
                        reward.reward_count = newPower;
                    }
                    else if (randomObj.reward_type == PRODUCT_TYPE.OBJECT_ITEM) //增加物品
                    {
                        // The equipment branch computes no gain, so reward_count keeps the server
                        // value and the entry is listed whenever that value is above 0.
                        if (randomObj.item_type == 3)
                        {
                            UserEquipmentInfo info = new UserEquipmentInfo();
                            info.equip_id = randomObj.reward_id;
                            info.equip_level = 1;
                            info.pos = randomObj.item_pos;
                            info.user_soldier_id = 0;
                            m_curLocalPlayer.AddUserEquipment(info);
                        }
                        else
                        {
                            // The old count comes from the item with the same id and is read
                            // before ModifyItemData writes the new total. For example, holding 4
                            // with 7 sent shows 3.
                            int oldItem = m_curLocalPlayer.GetUserItemById(randomObj.reward_id).itemCount;
                            int newItem = Mathf.Max(0, randomObj.reward_count - oldItem);
                            ItemData item = new ItemData();
                            item.itemId = randomObj.reward_id;
                            item.itemPos = randomObj.item_pos;
                            item.itemType = randomObj.item_type;
                            item.itemCount = randomObj.reward_count;
                            item.itemExpireTime = randomObj.item_expire_time;

                            m_curLocalPlayer.ModifyItemData(item);
                            //奖励物品数量
                            reward.reward_count = newItem;
                        }
                    }
                    else if (randomObj.reward_type == PRODUCT_TYPE.OBJECT_SOLDIER)    //士兵
                    {
                        // Soldiers are added with the reused fields. Their reward_count, which
                        // here holds the user soldier id, is not changed, so any positive id is
                        // listed as a reward entry.
                        HLog.LogError("get soldier id = " + randomObj.reward_id);
                        SoldierBaseInfo info2 = new SoldierBaseInfo();
                        info2.user_soldier_id = randomObj.reward_count;
                        info2.soldier_id = randomObj.reward_id;
                        info2.skill1_lv = (int)randomObj.item_expire_time;
                        info2.skill2_lv = (int)randomObj.item_type;
                        info2.SoldierLevel = 1;
                        info2.train_position = 0;
                        info2.soldier_state = SOLDIER_STATE.SOLDIER_IDLE;
                        m_curLocalPlayer.AddNewSoldier(info2);
                    }

                    // Drops entries whose count is zero or less after the branches. That covers
                    // currencies that did not grow and any reward type the chain leaves unhandled
                    // with a non-positive count.
                    if (reward.reward_count > 0)
                    {
                        listReward.Add(reward);
                    }
                }

            }



            pNetAction pAction = new pNetAction();
            pAction.Type = pNetActionType.PNET_ACTION_MAP_FARM_RESULT;
            pAction.ActionData = (int)Respone.result;
            // pve_list is passed on untouched in AppendData, the gains list in AppendData2 and
            // next_credit in AppendData3, with the result code in ActionData.
            pAction.AppendData = Respone.pve_list;
            pAction.AppendData2 = listReward;
            pAction.AppendData3 = Respone.next_credit;



            if (Callback != null)
                Callback.NotifyActionResult(pAction, pNetResult.PNET_S_OK);
        }

        /// <summary>
        /// 领取奖励结束  客户端那么这个副本就被移除
        /// </summary>
        /// <param name="pack"></param>
        private void OnMapFramGetRewardRespones(Packet pack)
        {
            // Uses the same total-to-gain logic as the farm result handler, with one extra step:
            // on success the credit total from cur_credit is written first.
            pNetMsgMapFramGetRewardRespone Respone = (pNetMsgMapFramGetRewardRespone)Packet.GetMessage(pack);
            //返回数据
            List<GameRewardInfo> listReward = new List<GameRewardInfo>();
            if (Respone.result == (int)pNetResult.PNET_S_OK)
            {

                // Because this runs before the loop, a MONEY_DIAMOND entry measures its gain
                // against what GetCredits returns after this write. For example, with cur_credit
                // 90 and a diamond total of 120, the gain is 120 minus 90, which is 30.
                m_curLocalPlayer.SetCredits(Respone.cur_credit);


                GameRewardInfo reward = new GameRewardInfo();

                foreach (GameRewardInfo randomObj in Respone.reward_list)
                {

                    // Each entry follows the same steps as in the farm result handler: read the
                    // old value, compute the gain clamped at zero, store the total, and keep the
                    // gain for display.
                    reward = randomObj;
                    //增加金币
                    if (randomObj.reward_type == PRODUCT_TYPE.MONEY_GOLD)
                    {
                        int oldGold = m_curLocalPlayer.GetGolds();
                        int newGold = Mathf.Max(0, randomObj.reward_count - oldGold);
                        m_curLocalPlayer.SetGolds(randomObj.reward_count);

                        reward.reward_count = newGold;
                    }
                    else if (randomObj.reward_type == PRODUCT_TYPE.MONEY_DIAMOND)    //增加钻石
                    {
                        int oldCredits = m_curLocalPlayer.GetCredits();
                        int newCredits = Mathf.Max(0, randomObj.reward_count - oldCredits);
                        m_curLocalPlayer.SetCredits(randomObj.reward_count);
                        reward.reward_count = newCredits;

                    }
                    else if (randomObj.reward_type == PRODUCT_TYPE.MONEY_STRENGTH)  //增加体力
                    {
                        int oldStrength = m_curLocalPlayer.GetStrength();
                        int newStrength = Mathf.Max(0, randomObj.reward_count - oldStrength);
                        m_curLocalPlayer.SetStrength(randomObj.reward_count);
                        reward.reward_count = newStrength;
                    }
                    else if (randomObj.reward_type == PRODUCT_TYPE.MONEY_EXP)
                    {
                        int oldExp = m_curLocalPlayer.GetExp();
                        int newExp = Mathf.Max(0, randomObj.reward_count - oldExp);
                        m_curLocalPlayer.SetExp(randomObj.reward_count);
                        reward.reward_count = newExp;
                    }
                    else if (randomObj.reward_type == PRODUCT_TYPE.MONEY_POWER)    //能量值
                    {
                        int oldPower = m_curLocalPlayer.GetPower();
                        int newPower = Mathf.Max(0, randomObj.reward_count - oldPower);
                        m_curLocalPlayer.SetPower(randomObj.reward_count);
                        reward.reward_count = newPower;
                    }
                    else if (randomObj.reward_type == PRODUCT_TYPE.OBJECT_ITEM) //增加物品
                    {
                        if (randomObj.item_type == 3)
                        {
                            UserEquipmentInfo info = new UserEquipmentInfo();
                            info.equip_id = randomObj.reward_id;
                            info.equip_level = 1;
                            info.pos = randomObj.item_pos;
                            info.user_soldier_id = 0;
                            m_curLocalPlayer.AddUserEquipment(info);
                        }
                        else
                        {
                            int oldItem = m_curLocalPlayer.GetUserItemById(randomObj.reward_id).itemCount;
                            int newItem = Mathf.Max(0, randomObj.reward_count - oldItem);
                            ItemData item = new ItemData();
                            item.itemId = randomObj.reward_id;
                            item.itemPos = randomObj.item_pos;
                            item.itemType = randomObj.item_type;
                            item.itemCount = randomObj.reward_count;
                            item.itemExpireTime = randomObj.item_expire_time;

                            m_curLocalPlayer.ModifyItemData(item);
                            //奖励物品数量
                            reward.reward_count = newItem;
                        }
                    }
                    else if (randomObj.reward_type == PRODUCT_TYPE.OBJECT_SOLDIER)    //士兵
                    {
                        HLog.LogError("get soldier id = " + randomObj.reward_id);
                        SoldierBaseInfo info2 = new SoldierBaseInfo();
                        info2.user_soldier_id = randomObj.reward_count;
                        info2.soldier_id = randomObj.reward_id;
                        info2.skill1_lv = (int)randomObj.item_expire_time;
                        info2.skill2_lv = (int)randomObj.item_type;
                        info2.SoldierLevel = 1;
                        info2.train_position = 0;
                        info2.soldier_state = SOLDIER_STATE.SOLDIER_IDLE;
                        m_curLocalPlayer.AddNewSoldier(info2);
                    }

                    if (reward.reward_count > 0)
                    {
                        listReward.Add(reward);
                    }
                }

            }



            // Unlike the farm result action, AppendData is left unset here; only the result, the
            // gains and next_credit are passed on.
            pNetAction pAction = new pNetAction();
            pAction.Type = pNetActionType.PNET_ACTION_MAP_FARM_GET_REWARD;
            pAction.ActionData = (int)Respone.result;
            pAction.AppendData2 = listReward;
            pAction.AppendData3 = Respone.next_credit;



            if (Callback != null)
                Callback.NotifyActionResult(pAction, pNetResult.PNET_S_OK);
        }


        ///--------------------------------玩法副本-------------------//
        /// <summary>
        /// 更改副本信息
        /// </summary>
        /// <param name="pack"></param>
        private void OnInstanceFramInfoRespones(Packet pack)
        {
            // Only the result and the two costs are forwarded; player state is not touched.
            pNetMsgInstanceFramInfoRespone Respone = (pNetMsgInstanceFramInfoRespone)Packet.GetMessage(pack);

            pNetAction pAction = new pNetAction();
            pAction.Type = pNetActionType.PNET_ACTION_INSTANCE_FARM_INFO;
            pAction.ActionData = (int)Respone.result;
            // The costs are packed as floats in a Vector2, with x holding cost_strength and y
            // holding cost_credit, so a listener reads them back from .x and .y.
            pAction.AppendData = new Vector2((int)Respone.cost_strength, (int)Respone.cost_credit);

            if (Callback != null)
                Callback.NotifyActionResult(pAction, pNetResult.PNET_S_OK);

        }

        /// <summary>
        /// 开始副本战斗返回结果
        /// </summary>
        /// <param name="pack"></param>
        private void OnInstanceFramResultRespones(Packet pack)
        {
            // On success the player's instance record and limit counter are updated first. The
            // rewards are then applied with the same total-to-gain conversion as the farm
            // handlers, using the Reward_info field names.
            pNetMsgInstanceFramResultRespone Respone = (pNetMsgInstanceFramResultRespone)Packet.GetMessage(pack);

            //返回数据
            List<Reward_info> listReward = new List<Reward_info>();
            if (Respone.result == (int)pNetResult.PNET_S_OK)
            {
                //增加玩家的副本数据
                UserInstanceInfo userInfo = Respone.user_info;
                
                
                m_curLocalPlayer.ModifyUserInstanceInfo(userInfo);
                // The limit type is passed as the literal 6, keyed by the instance id from
                // user_info, with times_limit as the current value.
                m_curLocalPlayer.ModifyPlayerLimitInfo(6, Respone.user_info.id, Respone.times_limit);

                Reward_info reward = new Reward_info();

                foreach (Reward_info randomObj in Respone.reward_list)
                {

                    // reward holds the current entry, and its obj_value is replaced by the gain so
                    // listReward shows amounts gained rather than totals.
                    reward = randomObj;
                    //增加金币
                    if (randomObj.obj_type == PRODUCT_TYPE.MONEY_GOLD)
                    {
                        int oldGold = m_curLocalPlayer.GetGolds();
                        // The gain is the new total minus the gold held, clamped at 0. For
                        // example, holding 2000 with 2300 sent lists 300.
                        int newGold = Mathf.Max(0, randomObj.obj_value - oldGold);
                        m_curLocalPlayer.SetGolds(randomObj.obj_value);

                        reward.obj_value = newGold;
                    }
                    else if (randomObj.obj_type == PRODUCT_TYPE.MONEY_DIAMOND)    //增加钻石
                    {
                        int oldCredits = m_curLocalPlayer.GetCredits();
                        int newCredits = Mathf.Max(0, randomObj.obj_value - oldCredits);
                        m_curLocalPlayer.SetCredits(randomObj.obj_value);
                        reward.obj_value = newCredits;

                    }
                    else if (randomObj.obj_type == PRODUCT_TYPE.MONEY_STRENGTH)  //增加体力
                    {
                        int oldStrength = m_curLocalPlayer.GetStrength();
                        int newStrength = Mathf.Max(0, randomObj.obj_value - oldStrength);
                        m_curLocalPlayer.SetStrength(randomObj.obj_value);
                        reward.obj_value = newStrength;
                    }
                    else if (randomObj.obj_type == PRODUCT_TYPE.MONEY_EXP)
                    {
                        int oldExp = m_curLocalPlayer.GetExp();
                        int newExp = Mathf.Max(0, randomObj.obj_value - oldExp);
                        m_curLocalPlayer.SetExp(randomObj.obj_value);
                        reward.obj_value = newExp;
                    }
                    else if (randomObj.obj_type == PRODUCT_TYPE.MONEY_POWER)    //能量值
                    {
                        int oldPower = m_curLocalPlayer.GetPower();
                        int newPower = Mathf.Max(0, randomObj.obj_value - oldPower);
                        m_curLocalPlayer.SetPower(randomObj.obj_value);
                        reward.obj_value = newPower;
                    }
                    else if (randomObj.obj_type == PRODUCT_TYPE.OBJECT_ITEM) //增加物品
                    {
                        if (randomObj.Item_type == 3)
                        {
                            UserEquipmentInfo info = new UserEquipmentInfo();
                            info.equip_id = randomObj.Obj_id;
                            info.equip_level = 1;
                            info.pos = randomObj.Position;
                            info.user_soldier_id = 0;
                            m_curLocalPlayer.AddUserEquipment(info);
                        }
                        else
                        {
                            // The count held for this item id is read and logged before the write
                            // so the gain can be worked out. For example, holding 2 with 5 sent
                            // lists 3.
                            int oldItem = m_curLocalPlayer.GetUserItemById(randomObj.Obj_id).itemCount;
                            HLog.LogError("  old " + oldItem);

                            int newItem = Mathf.Max(0, randomObj.obj_value - oldItem);
                            ItemData item = new ItemData();
                            item.itemId = randomObj.Obj_id;
                            item.itemPos = randomObj.Position;
                            item.itemType = randomObj.Item_type;
                            item.itemCount = randomObj.obj_value;
                            item.itemExpireTime = randomObj.Expire_time;

                            m_curLocalPlayer.ModifyItemData(item);
                            //奖励物品数量
                            reward.obj_value = newItem;
                        }
                    }
                    else if (randomObj.obj_type == PRODUCT_TYPE.OBJECT_SOLDIER)    //士兵
                    {
                        // Soldier fields are reused as in the other reward handlers. obj_value is
                        // not rewritten, so it is listed as-is when positive.
                        HLog.LogError("get soldier id = " + randomObj.Obj_id);
                        SoldierBaseInfo info2 = new SoldierBaseInfo();
                        info2.user_soldier_id = randomObj.obj_value;
                        info2.soldier_id = randomObj.Obj_id;
                        info2.skill1_lv = (int)randomObj.Expire_time;
                        info2.skill2_lv = (int)randomObj.Item_type;
                        info2.SoldierLevel = 1;
                        info2.train_position = 0;
                        info2.soldier_state = SOLDIER_STATE.SOLDIER_IDLE;
                        m_curLocalPlayer.AddNewSoldier(info2);
                    }

                    if (reward.obj_value > 0)
                    {
                        listReward.Add(reward);
                    }
                }

            }



            pNetAction pAction = new pNetAction();
            pAction.Type = pNetActionType.PNET_ACTION_INSTANCE_FARM_RESULT;
            // ActionData is the result code, AppendData the filtered gains and AppendData2 the
            // instance record taken from the message.
            pAction.ActionData = (int)Respone.result;
            pAction.AppendData = listReward;
            pAction.AppendData2 = Respone.user_info;




            if (Callback != null)
                Callback.NotifyActionResult(pAction, pNetResult.PNET_S_OK);

        }
        //-----190-----真祖大逃杀-----//
        //-----Gateserver-----//
        /// <summary>
        /// 向网关服务器发送登录数据
        /// </summary>
        void SendLoginMsg()
        {
            // Builds the gateway login from credentials and session values held on this object and
            // from the local player, then sends it to the gate server address.
            pNetMsgGateWayLogin gateLogin = new pNetMsgGateWayLogin();
            gateLogin.user_id = m_curLocalPlayer.GetPlayerId();
            gateLogin.userName = m_strUserName;
            gateLogin.userPasswd = m_strUserPasswd;
            gateLogin.from_id = m_login_from_id;
            gateLogin.session = m_session_login;
            gateLogin.user_from = m_user_from;
            gateLogin.system = m_system_from;
            gateLogin.system_number = "0";
            // Empty version, game name and session key strings are sent as "0". These fields must
            // not be null, since Length is read on each of them.
            gateLogin.game_version = (m_game_version.Length > 0) ? m_game_version : "0";
            gateLogin.game = (m_game_name.Length > 0) ? m_game_name : "0";
            gateLogin.session_key = (m_session_key.Length > 0) ? m_session_key : "0";
            HLog.LogError("[Morgan] user_from = " +m_user_from+ " system : "+m_system_from+" game_version : " + m_game_version);
            HLog.LogError("[Morgan] login m_game_name : "+m_game_name);    
            gateLogin.mac_local = m_curLocalPlayer.GetMacAddressLocal();
            gateLogin.mac_wifi = m_curLocalPlayer.GetMacAddressWifi();

            gateLogin.phoneType = PHONE_TYPE.DEVICE_OTHER;
            
            // content joins five values with '#' in a fixed order: the four values from Prironor,
            // then Unity's device unique identifier. Any '#' inside a value would shift the later
            // fields for a reader that splits on it.
            gateLogin.content = Prironor.GetGameId() + "#" + Prironor.GetOpenId() + "#" + Prironor.GetSessionId() + "#" + Prironor.GetChannelId() + "#" + SystemInfo.deviceUniqueIdentifier;
            byte[] block = Encoding.ASCII.GetBytes("USERKEY0");

            // The same byte array is stored as the player's SecurityKey, so later reads of the key
            // return exactly what was sent.
            gateLogin.userKey = block;
            m_curLocalPlayer.SecurityKey = gateLogin.userKey;
            // The login goes out through the plain Send path, while SendUnityLogin uses SendRSA.
            m_netPeer.Send(gateLogin.ToBytes(), gateLogin.Length(), m_gateServerAddress);
            

        }
        /// <summary>
        /// 重连
        /// </summary>
        public void SendReconnectMsg()
        {
            pNetMsgReconnectSocketRequest request = new pNetMsgReconnectSocketRequest();
            request.user_id = m_curLocalPlayer.GetPlayerId();
            // Reconnect uses the session stored for the other servers, not the login session that
            // SendLoginMsg and SendGameServerLoginMsg send.
            request.session = m_session_other_server;
            NetLog.Log("[Morgan] reconnect");
            m_netPeer.Send(request.ToBytes(), request.Length(), m_gateServerAddress);
        }

        public void SendGameServerLoginMsg()
        {
            NetLog.Log("pNet SendGameServerLoginMsg, current state " + m_curState);
            // The game server login is sent only in the PNET_STATE_LOBBY_STARTING state; in any
            // other state the call only logs.
            if (m_curState == pNetState.PNET_STATE_LOBBY_STARTING)
            {
                pNetMsgGameServerLoginRequest request = new pNetMsgGameServerLoginRequest();
                request.playerId = m_curLocalPlayer.GetPlayerId();
                request.session = m_session_login;
                m_netPeer.Send(request.ToBytes(), request.Length(), m_gameServerAddress);
            }
        }

        public void SendUnityLogin(int userId, string session)
        {
            pNetMsgUnityLogin login = new pNetMsgUnityLogin();
            login.userId = userId;
            login.userSession = session;
            // The key is derived from the user id string and the session. It is stored as the
            // player's SecurityKey, and the message goes out through SendRSA.
            login.userKey = SecurityLayer.Instance.GetDESKey(userId.ToString(), session);
            m_curLocalPlayer.SecurityKey = login.userKey;
            m_netPeer.SendRSA(login.ToBytes(), login.Length(), m_gateServerAddress);

            // The error flag is cleared before the wait starts, so an error from an earlier
            // attempt cannot suppress this attempt's timeout report.
            m_bGetErrorCode = false;
            StartCoroutine(WaitUnityLoginRespone());
        }

        IEnumerator WaitUnityLoginRespone()
        {
            // After 15 seconds, reports PNET_E_GS_NORESPONE for the gate server, but only if
            // neither the user login info flag nor the error code flag has been set in the
            // meantime. Each SendUnityLogin call starts its own wait.
            yield return new pDelaySeconds(15);
            if (m_bGetUserLogininfo == false && m_bGetErrorCode == false)
            {
                NotifyConnectionChanged(m_gateServerAddress, m_curState, pNetResult.PNET_E_GS_NORESPONE);
            }
        }

        void SendCreateRoomRequest(string roomName, int maxPlayerCount, int levelThresold, string roomPasswd)
        {
            // A room is created only in the PNET_STATE_LOBBY state; otherwise nothing is sent.
            if (m_curState == pNetState.PNET_STATE_LOBBY)
            {
                pNetMsgCreateRoomRequest request = new pNetMsgCreateRoomRequest();
                request.roomName = roomName;
                // Capacity and level threshold are cast to byte, so values above 255 wrap; for
                // example, 300 becomes 44.
                request.roomCapacity = (byte)maxPlayerCount;
                request.levelThreshold = (byte)levelThresold;
                request.passwd = roomPasswd;
                NetLog.Log("Create room with password");
                // customLength starts at 0 and stays 0 when the room has no custom data.
                request.customLength = 0;

                if (m_curLocalPlayer.gameRoom.GetCustomDataValue() != null)
                {
                    // The custom data must implement IPNetSerialize, or this cast throws. It is
                    // serialised into a stream taken from the pool, which is reset before writing.
                    IPNetSerialize customData = (IPNetSerialize)m_curLocalPlayer.gameRoom.GetCustomDataValue();
                    pNetStream stream1 = pNetStreamPool.Instance.AllocateStream();
                    stream1.Reset();
                    customData.Serialize(stream1);

                    request.customData = new byte[stream1.Length];
                    request.customLength = (short)stream1.Length;
                    // Exactly stream1.Length bytes are copied out before the stream goes back to
                    // the pool, so the request keeps its own array after release. The length is
                    // stored as a short.
                    Array.Copy(stream1.GetBuffer(), 0, request.customData, 0, stream1.Length);
                    pNetStreamPool.Instance.ReleaseStream(stream1);
                    stream1 = null;
                }
                m_netPeer.Send(request.ToBytes(), request.Length(), m_gameServerAddress);
            }
        }

        void SendEnterRoomRequest(int roomId, string password)
        {
            if (m_curState == pNetState.PNET_STATE_LOBBY)
            {
                // Only an empty string selects the plain enter request. Any other value, null
                // included, takes the password request.
                if (password == string.Empty)
                {
                    pNetMsgEnterRoomRequest request = new pNetMsgEnterRoomRequest();
                    request.roomId = (short)roomId;
                    m_netPeer.Send(request.ToBytes(), request.Length(), m_gameServerAddress);
                }
                else
                {
                    pNetMsgEnterRoomWithPasswordRequest request = new pNetMsgEnterRoomWithPasswordRequest();
                    request.roomId = (short)roomId;
                    request.password = password;
                    NetLog.Log("send password");
                    m_netPeer.Send(request.ToBytes(), request.Length(), m_gameServerAddress);
                }
            }
        }

        void SendSearchingRequest(int curPage, int downOrUp, bool roomOrPlayer)
        {
            pNetMsgMoreinfoRequest request = new pNetMsgMoreinfoRequest();
            // roomOrPlayer is sent as 1 for true and 0 for false. curPage is sent as fromIndex,
            // cast to short.
            request.roomOrPlayer = (byte)(roomOrPlayer ? 1 : 0);
            request.fromIndex = (short)(curPage);
            m_netPeer.Send(request.ToBytes(), request.Length(), m_gameServerAddress);
        }

        public void SendPlayerReadyStatus(bool bReady)
        {
            pNetMsgPlayerSendState request = new pNetMsgPlayerSendState();
            // Ready is sent as state 1 and not ready as state 2. SendGameStart and SendGameEnd use
            // the same message type with states 3 and 7.
            request.playerState = bReady ? (short)1 : (short)2;
            m_netPeer.Send(request.ToBytes(), request.Length(), m_gameServerAddress);
        }

        void SendGameStart()
        {
            // Only the host sends the start state; for other players the call does nothing.
            if (IsHost())
            {
                pNetMsgPlayerSendState request = new pNetMsgPlayerSendState();
                request.playerState = 3;
                m_netPeer.Send(request.ToBytes(), request.Length(), m_gameServerAddress);
            }
        }

        void SendChangeSeatRequest(int targetSeat)
        {
            pNetMsgChangeSeatRequest request = new pNetMsgChangeSeatRequest();
            request.targetSeat = (byte)targetSeat;
            m_netPeer.Send(request.ToBytes(), request.Length(), m_gameServerAddress);
        }

        void SendExitGameRoomRequest()
        {
            pNetMsgExitRoomRequest request = new pNetMsgExitRoomRequest();
            m_netPeer.Send(request.ToBytes(), request.Length(), m_gameServerAddress);
        }

        void SendGameEnd()
        {
            // Only the host sends the end state.
            if (IsHost())
            {
                pNetMsgPlayerSendState request = new pNetMsgPlayerSendState();
                request.playerState = 7;
                m_netPeer.Send(request.ToBytes(), request.Length(), m_gameServerAddress);
            }
        }

        void SendChatServerLogin()
        {
            // Skipped while ChatServerLogined is true, so no login is sent once that flag is set.
            if (ChatServerLogined == false)
            {
                pNetMsgChatServerLogin request = new pNetMsgChatServerLogin();
                request.userId = m_curLocalPlayer.GetPlayerId();
                m_netPeer.Send(request.ToBytes(), request.Length(), m_chatServerAddress);
            }
        }

        public void SendKickingRequest(int iSeat)
        {
            pNetMsgKickingRequest request = new pNetMsgKickingRequest();
            // The seat is resolved to a player in the current room; an empty seat sends nothing.
            IPNetPlayer player = m_curLocalPlayer.gameRoom.GetPlayerBySeat(iSeat);
            if (player != null)
            {
                request.userId = player.GetPlayerId();
                m_netPeer.Send(request.ToBytes(), request.Length(), m_gameServerAddress);
            }
        }

        public void SendPingRequestToGameServer()
        {

            // The send time in ticks is stored under the current counter value before the counter
            // is incremented. The first ping therefore uses key 0, the next key 1, and so on.
            timeTick.Add(m_PingSendCount, DateTime.Now.Ticks);
            pNetMsgPingGlobalGameServer request = new pNetMsgPingGlobalGameServer();
            m_netPeer.Send(request.ToBytes(), request.Length(), m_gameServerAddress);
            m_PingSendCount++;
        }
        public void SetLastSendMsgTime()
        {
            // Records the current frame time as the moment of the last send.
            m_lastSendMsgTime = curFrameTime;
        }
        public void SendPingRequestToGateWay()
        {


            pNetMsgPingRequest request = new pNetMsgPingRequest();
            // curFrameTime is truncated to int for the time field.
            request.time = (int)curFrameTime;
            m_netPeer.Send(request.ToBytes(), request.Length(), m_gateServerAddress);
        }

        public void SendPingForward(int ping)
        {
            pNetMsgPingForward request = new pNetMsgPingForward();
            // The ping value is cast to short before sending.
            request.ping = (short)ping;
            m_netPeer.Send(request.ToBytes(), request.Length(), m_gameServerAddress);
        }

        public void SendLog(pNetMessage msg)
        {
            // All log messages take this path and go to the log server address through the peer's
            // SendLog.
            m_netPeer.SendLog(msg.ToBytes(), msg.Length(), m_LogServer);
        }

        public void SendLogRegister()
        {
            pNetMsgLogRegister msg = new pNetMsgLogRegister();
            msg.userId = m_curLocalPlayer.GetPlayerId();
            // The time field is always sent as 0.
            msg.time = 0;
            SendLog(msg);
        }

        public void SendLogLogin()
        {
            pNetMsgLogLogin msg = new pNetMsgLogLogin();
            msg.userId = m_curLocalPlayer.GetPlayerId();
            // The hero level is cast to byte, and the score sent is GetScore(0).
            msg.heroLevel = (byte)m_curLocalPlayer.GetPlayerLevel();
            msg.userScore = m_curLocalPlayer.GetScore(0);
            SendLog(msg);
        }

        public void SendLogStartMatch()
        {
            pNetMsgLogStartMatch msg = new pNetMsgLogStartMatch();
            msg.userId = m_curLocalPlayer.GetPlayerId();
            // type is the team maximum cast to byte. teamId is the team id cast to short when the
            // player has a team, and 0 otherwise.
            msg.type = (byte)NetInstance.GetTeamMaxNum();
            if (m_curLocalPlayer.GetTeam().bHasTeam)
            {
                msg.teamId = (short)m_curLocalPlayer.GetTeam().nTeamID;
            }
            else
            {
                msg.teamId = 0;
            }
            SendLog(msg);
        }

        public void SendLogCreateRoom()
        {
            pNetMsgLogCreateRoom msg = new pNetMsgLogCreateRoom();
            msg.userId = m_curLocalPlayer.GetPlayerId();
            // type is half the room's maximum player count using integer division, so 6 gives 3
            // and 5 gives 2. The room id is cast to short.
            msg.type = (byte)(m_curLocalPlayer.gameRoom.GetMaxPlayerCount() / 2);
            msg.roomId = (short)m_curLocalPlayer.gameRoom.GetRoomId();
            SendLog(msg);
        }
    }
}
