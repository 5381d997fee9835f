/*
 * Handles network action results for a compound (crafting) screen and pushes each result into that
 * screen. The constructor stores the screen and hands itself to the PNet singleton as its
 * callback. NotifyActionResult then branches on the action type. Open and server-info results
 * refresh the screen, and new-recipe results rebuild its recipe list. Start results record
 * analytics and pass the crafted item on. Cooldown-update results find the finished item, redraw
 * its count and in-progress tag, then show the result popup.
 */
using System.Collections.Generic;
using PNet;
using UnityEngine;

class CompoundScreenCallback : PNetCallback
{
    /// <summary>
    /// Screen that every branch reads or updates; it is set only in the constructor.
    /// </summary>
    private CompoundScreen m_Screen;
    public CompoundScreenCallback(CompoundScreen screen)
    {
        m_Screen = screen;
        // Registers this instance with the network singleton so that action results are passed to
        // NotifyActionResult.
        PNet.pNet.Instance.SetCallback(this);
    }
    public override void NotifyActionResult(PNet.IPNetAction action, PNet.pNetResult rst)
    {
        // Base handling runs before any screen-specific handling; action types not matched below
        // get only this.
        base.NotifyActionResult(action, rst);

        // Open and get-server-info results are handled the same way: the screen refreshes only
        // once the manager reports that server info has arrived.
        if (action.GetActionType() == pNetActionType.COMPOUND_OPEN)
        {
            if (CompoundMgr.Instance.HasGotServerInfo == true)
            {
                m_Screen.OnGetServerInfo();
            }
        }
        else if (action.GetActionType() == pNetActionType.UP_NOTIFY_TEX)
        {
            if (null == m_Screen)
            {
                return;
            }

            // The URL is stored on every notice, but the popup is shown only while compound_notify
            // is false. Setting the flag afterwards means later notices only replace the URL.
            uiAttachment.Instance.NotifyTexURL = (string)action.GetActionData();
            if (uiAttachment.Instance.compound_notify == false)
            {
                uiAttachment.Instance.ShowNotifyTex(m_Screen);
                uiAttachment.Instance.compound_notify = true;
            }
        }
        else if (action.GetActionType() == pNetActionType.COMPOUND_GET_SERVER_INFO)
        {
            if (CompoundMgr.Instance.HasGotServerInfo == true)
            {
                m_Screen.OnGetServerInfo();
            }
        }
        else if (action.GetActionType() == pNetActionType.COMPOUND_GET_NEW_RECIPE)
        {
            // Append data is read as a list of recipe IDs. A missing or empty list leaves the
            // screen's current newRecipes untouched rather than clearing it. Each ID must be a key
            // in m_RecieDic.
            List<int> newRecipeIDs = action.GetAppendData() as List<int>;
            if (null != newRecipeIDs && newRecipeIDs.Count > 0)
            {
                m_Screen.newRecipes.Clear();
                if (null != newRecipeIDs)
                {
                    foreach (int Id in newRecipeIDs)
                    {
                        m_Screen.newRecipes.Add(CompoundMgr.Instance.m_RecieDic[Id]);
                    }
                    m_Screen.RefreshAllItems();
                }
            }
        }
        else if (action.GetActionType() == pNetActionType.COMPOUND_START)
        {
            // The result byte is widened to int. Results 0, 2 and 3 count as success. For example,
            // 3 records the purchase and calls OnCompoundStart but posts no event or equip action,
            // while 1 logs an error and hides the loading notice.
            int opreateResult = (byte)action.GetActionData();
            if (opreateResult == 0 || opreateResult == 2 || opreateResult == 3)
            {
                pNetMsgStartCompoundRespone resp = (pNetMsgStartCompoundRespone)action.GetAppendData();
                PNet.ItemData itemData = resp.item_data;
                // The purchase record uses the item ID as received, before any equipment ID is
                // converted below.
                TalkingDataController.OnTalkingDataPurchase(new TotemString((int)TDString.ID.Compounding).GetSystemString(), itemData.itemId, CompoundMgr.Instance.CompoundUseCredit);

                //将合成所得是装备的话，将合成道具改回基础装备
                if (itemData.itemType == 3)
                {
                    // From here on, OnCompoundStart, the analytics event and the posted action all
                    // see the base equipment class ID, not the enhanced ID.
                    itemData.itemId = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(itemData.itemId).equipClassID;
                }

                m_Screen.OnCompoundStart(itemData);
                if (opreateResult == 2 || opreateResult == 0)
                {
                    Dictionary<string, object> uploadDic = new Dictionary<string, object>();
                    uploadDic.Add("PlayerLevel", GameController.Instance.LocalPlayer.Level.ToString());
                    uploadDic.Add("CompoundItem", itemData.itemId.ToString());
                    TalkingDataController.OnTalkingDataEvent(new TotemString((int)TDString.ID.Compounding).GetSystemString(), uploadDic);

                    if (itemData.itemType == 3)
                    {
                        // Values are packed into the vector's float components: x is 1, y is the
                        // item position and z is the item ID.
                        Vector3 data = new Vector3(0, 0, 0);
                        data.x = 1;
                        data.y = itemData.itemPos;
                        data.z = itemData.itemId;
                        GameActionMgr.Instance.PostTotemAction(eCompleteType.eGetEquip, data);
                    }
                }
            }
            else
            {
                HLog.LogError("CompoundScreenCallback start compound failed. Result: " + opreateResult);
                if (LoadingNotify.Instance != null)
                {
                    LoadingNotify.Instance.Show(false);
                }
            }
            // Quest lists are refilled whatever the start result was.
            uiQuestMgr.Instance.FillAllQuestList(false);
        }
        else if (action.GetActionType() == pNetActionType.COMPOUND_UPDATE_CD)
        {
            int opreateResult = (byte)action.GetActionData();
            // Only result 0 is handled; any other cooldown result does nothing.
            if (opreateResult == 0)
            {
                HLog.Log("4444:CompoundScreenCallback RefreshCompoundCD is running .");
                var topLabel = m_Screen.transform.FindChild("Center/Right/Label_Description").GetComponent<TotemUILabel>();
                topLabel.enabled = false;
                var comMsg = action.GetAppendData() as pNetMsgUpdateCompoundCDRespone;
                // The recipe is found through the ID of the material item the server deducted.
                var recipe = CompoundMgr.Instance.m_ItemID2RecipeDic[comMsg.delete_item_id];
                if (recipe == null)
                {
                    HLog.LogError("CompoundScreenCallback NotifyActionResult, Did not found RecipeInfoTemplate with msg.delete_item_id");
                    return;
                }
                // If no recipe target matches the returned item ID, this empty CompoundItem
                // becomes the screen's compounding item.
                CompoundItem currItem = new CompoundItem();
                // Candidate items are grouped by the recipe's target type and second target type.
                List<CompoundItem> itemList = CompoundMgr.Instance.m_CompoundItemDic[recipe.m_TargetType][recipe.m_TargetType2];
                for (int i = 0; i < itemList.Count; i++)
                {
                    // 因为server扣除一个材料的数量，是根据ID扣除的，不存在一个装备和一个道具的ID一样
                    if (itemList[i].m_RecipeInfo.m_targetItemID == comMsg.item_data.itemId)
                    {
                        // 因为每种装备的ID设定是唯一的，不存在两件装备的ID一样
                        currItem = itemList[i];
                        break;
                    }
                }
                m_Screen.m_compounding_item = currItem;
                bool breakFlag = false;
                // Searches each item type's page label for the compounding item. breakFlag ends
                // the outer loop after the first match, so at most one row is updated.
                foreach (var type in CompoundMgr.Instance.m_CompoundItemDic.Keys)
                {
                    List<CompoundItem> compoList = m_Screen.transform.FindChild("Center/Left/PageLabels/PageLabel_" + (int)type).GetComponent<PageLabel>().lst_compounditems;
                    foreach (var cItem in compoList)
                    {
                        if (m_Screen.m_compounding_item == null)
                        {
                            HLog.Log("CompoundMgr.Instance.m_CompoundingItem is null");
                            break;
                        }
                        if (cItem.m_ItemInfo.m_ID == m_Screen.m_compounding_item.m_ItemInfo.m_ID)
                        {
                            // Row transforms are named after the item's index in the page list, so
                            // index 2 resolves "Item2/Label_Count".
                            var countLabel = m_Screen.transform.FindChild("Center/Left/PageLabels/PageLabel_" + (int)type).GetComponent<PageLabel>().CurrentTableTrans.Find("Item" + compoList.IndexOf(cItem) + "/Label_Count").GetComponent<TotemUILabel>();

                            int itemCount = CompoundMgr.Instance.m_ItemDic[m_Screen.m_compounding_item.m_ItemInfo.m_ID].itemCount;

                            // Starts magenta. Equipment keeps magenta and reveals the owned icon
                            // and hint when the count is positive. Other types turn green when the
                            // count is positive and stay magenta at zero.
                            countLabel.SetText(new TotemString("X" + itemCount.ToString(), UnityEngine.Color.magenta));
                            if (type == ITEM_TYPE.Equipment)
                            {
                                if (itemCount > 0)
                                {
                                    countLabel.transform.parent.FindChild("Icon_Owned").GetComponent<UISprite>().enabled = true;
                                    countLabel.transform.parent.FindChild("Label_Hint").GetComponent<TotemUILabel>().enabled = true;
                                }
                            }
                            else
                            {
                                if (itemCount > 0)
                                {
                                    countLabel.SetText(new TotemString("X" + itemCount.ToString(), Color.green));
                                }
                                else
                                {
                                    countLabel.SetText(new TotemString("X" + itemCount.ToString(), UnityEngine.Color.magenta));
                                }
                            }

                            // Hides both the label and the in-progress sprite of the matched row's
                            // compounding tag.
                            var tmpTransform = m_Screen.transform.FindChild("Center/Left/PageLabels/PageLabel_" + (int)type).GetComponent<PageLabel>().CurrentTableTrans.Find("Item" + compoList.IndexOf(cItem) + "/CompoudingTag");
                            tmpTransform.FindChild("Label").GetComponent<TotemUILabel>().enabled = false;
                            tmpTransform.FindChild("Sprite_InProgress").GetComponent<UISprite>().enabled = false;

                            breakFlag = true;
                            break;
                        }
                    }
                    if (breakFlag == true)
                        break;
                }
                // Whatever the search found, the page at CurPageIndex redraws its current compound
                // item.
                PageLabel tmpPage = m_Screen.transform.FindChild("Center/Left/PageLabels/PageLabel_" + (int)m_Screen.CurPageIndex).GetComponent<PageLabel>();
                tmpPage.ShowCurrentCompoundItem();

                if (LoadingNotify.Instance != null)
                {
                    LoadingNotify.Instance.Show(false);
                }
                // The popup type must be set before ShowPopUpWindow, which displays the compound
                // result.
                m_Screen.CurPopUpType = CompoundScreen.POPUP.COMPOUND_RESULT;
                m_Screen.ShowPopUpWindow();
            }
        }
    }

}
