/*
 * Receives network action results from the pNet layer and routes them by action type to the mall
 * screen and shared UI singletons. The constructor registers the instance with pNet, so results
 * arrive at NotifyActionResult. Each result first passes a gate that returns early when RootScript
 * exists and SetMallScreenPrefab returns false. Item-list results replace the screen's
 * m_listMallItems and redraw it. Purchase results re-enable buying, refresh resources and show a
 * message for each outcome code, and recruit results feed the summon pages. Calls that get past
 * the gate and the announce-image null check end by passing the action to the base class.
 */
using UnityEngine;
using System.Collections.Generic;
using PNet;

class MallCallback : PNetCallback
{
    /// <summary>
    /// The mall screen whose lists and pages these results update; many branches check it for null
    /// before touching it.
    /// </summary>
    private MallScreen m_screen;
    private int m_level;
    private int m_landid;

    // constructor  
    public MallCallback(MallScreen screen)
    {
        m_screen = screen;      // store reference to caller object  
        // Registering here makes pNet deliver later action results to NotifyActionResult on this
        // object.
        pNet.Instance.SetCallback(this);
    }

    // pNetCallback methods  

    public override void NotifyActionResult(IPNetAction action, pNetResult rst)
    {
        // When RootScript is absent the gate is skipped and the result is processed regardless of
        // the current screen.
        if (RootScript.Instance!=null)
        {
            //如果界面没有切换到商城，不执行下面的方法
            if (RootScript.Instance.SetMallScreenPrefab() == false)
            {
                return;
            }
        }
        
        // specific messages 
        if (action.GetActionType() == pNetActionType.PNET_GET_MALL_NTF)
        {
            if (LoadingNotify.Instance!=null)
            {
                LoadingNotify.Instance.Show(false);
            }
        }
        else if(action.GetActionType() == pNetActionType.PNET_GET_ANNOUNCE_IMG)
        {
            if(m_screen == null)
            {
                return;
            }
            // The URL is overwritten on every announce-image result, but the image is shown only
            // the first time, because mall_notify stays true afterwards.
            uiAttachment.Instance.NotifyTexURL = (string)action.GetActionData();
            if (!uiAttachment.Instance.mall_notify)
            {
                uiAttachment.Instance.ShowNotifyTex(m_screen);
                uiAttachment.Instance.mall_notify = true;
            }
            
        }
        else if (action.GetActionType() == pNetActionType.PNET_GET_CHARGE_ITEM_DONE)
        {
        }
        else if (action.GetActionType() == pNetActionType.PNET_GET_CHARGE_ITEM)
        {
        }
        else if (action.GetActionType() == pNetActionType.PNET_MALL_UNLOCK)
        {
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }
        }
        else if (action.GetActionType() == pNetActionType.PNET_GET_LIST_PRODUCE_ITEM)
        {
            // Copying into a new list first means the Clear below cannot empty the source, even if
            // the action data is the same list object as m_listMallItems.
            List<MallItemInfo> listGiftItemInfo = new List<MallItemInfo>();
            listGiftItemInfo.AddRange((List<MallItemInfo>)action.GetActionData());

            if (m_screen != null)
            {
                m_screen.m_listMallItems.Clear();
                m_screen.m_listMallItems.AddRange(listGiftItemInfo);
                m_screen.ShowGiftShop();
            }

            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }
            else
            {
                HLog.LogError("[CTX]--------- notify is null");
            }
        }
        else if (action.GetActionType() == pNetActionType.PNET_GET_PROMOTE_ITEM)
        {
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }
        }
        else if (action.GetActionType() == pNetActionType.PNET_GET_LIST_ITEM_ITEM)
        {
            List<MallItemInfo> listItemInfo = new List<MallItemInfo>();
            listItemInfo.AddRange((List<MallItemInfo>)action.GetActionData());
            if (m_screen != null)
            {
                m_screen.m_listMallItems.Clear();
                m_screen.m_listMallItems.AddRange(listItemInfo);
                m_screen.ShowItemShop();
            }
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }
            else
            {
                HLog.LogError("[CTX]--------- notify is null");
            }
        }
        else if (action.GetActionType() == pNetActionType.PNET_BUY_MALL_ITEM)
        {
            // The action data is an int outcome code compared against BUY_MALL_ITEM_CHECK values;
            // a code that matches no branch below shows no message.
            int result = (int)action.GetActionData();
            HLog.LogError("------------result = " + result);
            if (m_screen != null)
            {
                // Buying is re-enabled and the screen's waiting animation stopped whatever the
                // outcome, as long as the screen exists.
                uiAttachment.Instance.CanBuy = true;
                m_screen.stopAni();
            }
            

            if (result == (int)BUY_MALL_ITEM_CHECK.BUY_MALL_ITEM_SUCCESS)
            {
                m_screen.PlayUISoundPurchase();
                if (m_screen != null)
                {
                    // A shop_id of 0 skips the purchase report. Otherwise the event name is
                    // "Shop_" plus the id (shop_id 12 gives "Shop_12"), with money_value as the
                    // amount.
                    if (m_screen.GetCurMallInfo.shop_id != 0)
                    {
                        TalkingDataController.OnTalkingDataPurchase("Shop_" + m_screen.GetCurMallInfo.shop_id.ToString(), 1, m_screen.GetCurMallInfo.money_value);
                    }
                }
                // The eBuyGoods action is posted only while the mall is the current screen.
                if (RootScript.Instance.CurrentScreen == RootScript.SCREEN_STATE.MALL_SCREEN)
                {
                    uiAttachment.Instance.CanBuy = true;
                    GameActionMgr.Instance.PostTotemAction(eCompleteType.eBuyGoods, m_screen.GetCurMallInfo.shop_id);
                }

                // refresh resource
                if (ResourceScript.Instance != null)
                {
                    ResourceScript.Instance.Refresh();
                }

                if (m_screen != null)
                {
                    m_screen.RefreshBuyItemInfo();
                    //隐藏按钮
                    m_screen.transform.FindChild("BG/Bottom/Button").gameObject.SetActive(false);
                }

                string str = new TotemString(10000648).GetSystemString();
                uiAttachment.Instance.ShowSuccessUpgradeFX(str);
            }
            else if (result == (int)BUY_MALL_ITEM_CHECK.BUY_MALL_ITEM_NOT_EXIST)
            {
                NotifyScreen.Instance.ShowMessage("not exist item");
            }
            else if (result == (int)BUY_MALL_ITEM_CHECK.BUY_MALL_ITEM_NOT_SUPPORT_SHOP)
            {
                NotifyScreen.Instance.ShowMessage("not shop item");
                // MonoBehaviour.Invoke calls the method named "refreshMallItem" on m_screen after
                // 2 seconds, giving the message time to show before the list reloads.
                m_screen.Invoke("refreshMallItem", 2.0f);
            }
            else if (result == (int)BUY_MALL_ITEM_CHECK.BUY_MALL_ITEM_NOT_EQUAL_VIP)
            {
                NotifyScreen.Instance.ShowMessage("not vip");
            }
            else if (result == (int)BUY_MALL_ITEM_CHECK.BUY_MALL_ITEM_NOT_ENOUGH_MONEY)
            {
                NotifyScreen.Instance.ShowMessage("not enough money");
            }
            else if (result == (int)BUY_MALL_ITEM_CHECK.BUY_MALL_NOT_ENOUGH_MOUDLE_CARD)
            {
                NotifyScreen.Instance.ShowMessage("cant buy M-Card");
            }
            else if (result == (int)BUY_MALL_ITEM_CHECK.BUY_MALL_ITEM_NOT_ENOUGH_LIMIT)
            {
                // For a limit failure the shop id comes from the second appended data. A message
                // is shown only when the player's limit record for that shop has limit_id above 0;
                // its limit_type indexes GlobalDef.Empty_Limite_type to pick the string id.
                int shop_id = (int)action.GetAppendData2();
                LimitInfo info = new LimitInfo();
                info = pNet.Instance.GetLocalPlayer().GetPlayerLimitByShopId(shop_id);
                if (info.limit_id > 0)
                {
                    string strmsg = new TotemString(GlobalDef.Empty_Limite_type[info.limit_type]).GetSystemString();
                    NotifyScreen.Instance.ShowMessage(strmsg);
                }
            }
        }
        else if (action.GetActionType() == pNetActionType.PNET_USE_ITEM)
        {
        }
        else if (action.GetActionType() == pNetActionType.PNET_SPEED_UP)
        {
        }
        else if (action.GetActionType() == pNetActionType.PNET_ACTION_CONSUME_INFO_MESSAGE)
        {
            List<int> consume_info = (List<int>)action.GetActionData();
            // Reads entries 0 and 1, so the consume list must hold at least two ints.
            HLog.LogWarning("~~~PNET_ACTION_CONSUME_INFO_MESSAGE~~ : " + consume_info[0] + "   " + consume_info[1]);
            m_screen.ConsumeCallback(consume_info);
        }
        else if (action.GetActionType() == pNetActionType.PNET_RECRUIT)
        {
            ResourceScript.Instance.Refresh();

            // The recruit response arrives in the appended data, not the action data; resources
            // are refreshed first so the screen shows updated amounts.
            m_screen.OnSummonResultCallBack((pNetMsgRecruitRespone)action.GetAppendData());

            m_screen.ShowCouponCount();

        }
        else if (action.GetActionType() == pNetActionType.PNET_RECRUIT_INFO)
        {
            if (null != MainUIScreen.Instance)
            {
                // The recruit info is also kept on MainUIScreen when it exists, so the main UI
                // holds the same timing data the summon page is built from.
                MainUIScreen.Instance.m_summon_time_info = (pNetMsgRecruitInfoRespone)action.GetAppendData();
            }
            m_screen.InitSummonPage((pNetMsgRecruitInfoRespone)action.GetAppendData());
            m_screen.ShowCouponCount();
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }
        }
        else if (action.GetActionType() == pNetActionType.PNET_RECRUIT_REQUEST)
        {
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }

            // Result 0 carries the recruited soldiers in the appended data; 1 opens the mall, 2
            // and 3 show messages. Any other value only hides the loading overlay above.
            int result = (int)action.GetActionData();
            if (result == 0)
            {

                List<SoldierBaseInfo> list = (List<SoldierBaseInfo>)action.GetAppendData();
                m_screen.InitTenCardDetail(list);
                m_screen.ShowCouponCount();
                ResourceScript.Instance.Refresh();
            }
            else if (result == 1)
            {
                // 跳蓝宝石商场界面
                uiAttachment.Instance.ToMall();

            }
            else if (result == 2)
            {
                // 营地已满
                NotifyScreen.Instance.ShowMessage(new TotemString(10000802).GetSystemString());

            }
            else if (result == 3)
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(10001080).GetSystemString());
            }
        }
        else if (action.GetActionType() == pNetActionType.PNET_GET_WORLD_NTF)
        {

        }
        // Reached after every branch, including the empty ones, so the base class sees each action
        // that passed the early returns.
        base.NotifyActionResult(action, rst);
    }

    void refreshMallItem()
    {
        // Reloads the items for the screen's current tag, passing true as the second argument.
        m_screen.InitMallItem(m_screen.CurTagType, true);
    }
    /// <summary>
    /// Returns a filtered copy of list and leaves the input unchanged. Entries that are not totem
    /// items are kept. A totem item is dropped when the bag holds that item with itemPos of 1 or
    /// more, or when a soldier in LocalPlayer.Soldiers has the totem template's m_SoldierID.
    /// </summary>
    private List<MallItemInfo> getMallList(List<MallItemInfo> list)
    {
        List<MallItemInfo> all_list = new List<MallItemInfo>();
        List<ItemData> player_item_bag = pNet.Instance.GetLocalPlayer().GetUserItems();

        Dictionary<int, SoldierAttribute> player_soldiers = GameController.Instance.LocalPlayer.Soldiers;

        foreach (MallItemInfo info in list)
        {
            // Each entry is added first and removed again only when flagged below.
            all_list.Add(info);
            if (info.item_type == (int)THINGS_TYPE.ITEM)
            {
                ItemInfoTemplate temp = GameConf.Instance.GetItemInfoTemplateByID(info.item_id);
                if (temp != null && temp.m_ItemType == ITEM_TYPE.TOTEM)
                {
                    bool IsRemove = false;

                    foreach (ItemData data in player_item_bag)
                    {
                        if (data.itemId == temp.m_ID && data.itemPos >= 1)
                        {
                            IsRemove = true;
                            break;
                        }
                    }

                    TotemInfoTemplate temp_totem = GameConf.Instance.GetTotemInfoTemplateByID(info.item_id);
                    if (temp_totem != null)
                    {
                        foreach (SoldierAttribute soldi in player_soldiers.Values)
                        {
                            if (soldi.soldier_id == temp_totem.m_SoldierID)
                            {
                                IsRemove = true;
                                break;
                            }
                        }

                    }
                    if (IsRemove)
                    {
                        all_list.Remove(info);
                    }

                }
            }
        }
        return all_list;
    }
}
