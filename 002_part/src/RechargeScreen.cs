/*
 * Runs the recharge (mall) screen: it requests the item list for the current recharge type,
 * renders the sorted list into a table one row per frame, and turns row clicks into purchases.
 * OnEnable picks type 2 or 3 from the player's first-recharge flag and sends the list request;
 * ShowItem sorts m_listRechargeItems and starts ShowItemCoroutine, which builds rows through
 * InitShopItem. A row click maps back to its list entry through the row's "Item_<index>" name,
 * then branches by money_type. Type 3 goes through an order-ID request. Types 0 and 1 go through a
 * limit check, a balance check and a buy request. The shared uiAttachment.Instance.CanBuy flag
 * blocks further purchases once a request has been sent; OnEnable and OnCancelPurchaseBoxClick set
 * it back to true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PNet;
using System.Collections;

public class RechargeScreen : EventMonoBehavior {


    /// <summary>
    /// The money_type value that marks a real-money item; such rows show a currency price instead
    /// of a gem price.
    /// </summary>
    private const int ITEM_MONEY_TYPE = 3;

    /// <summary>
    /// Row name prefix; OnConfirmPurchaseClick parses the index after these five characters, so its
    /// length must stay in step with the offset used there.
    /// </summary>
    private const string ITEM_NAME = "Item_";

    /// <summary>
    /// Row template cloned for every entry, including the official-site entry.
    /// </summary>
    public GameObject m_demoItem;

    /// <summary>
    /// Confirm/cancel purchase dialog; every method that uses it does nothing while it is null.
    /// </summary>
    private GameObject m_purchaseBox;
    
    /// <summary>
    /// Items to render, in the order rows are indexed; the list must not be reordered between
    /// ShowItem and a row click, or a click selects the wrong entry.
    /// </summary>
    public List<MallItemInfo> m_listRechargeItems = new List<MallItemInfo>();

    /// <summary>
    /// 2 selects the first-recharge list and header, 3 the regular one; OnEnable and ShowItem
    /// overwrite it.
    /// </summary>
    private int m_curRechargeType = 2;

    private MallItemInfo m_CurSelectedRechargeItemInfo = new MallItemInfo();

    /// <summary>
    /// Set to the same entry as the selected item on every row click.
    /// </summary>
    private MallItemInfo m_curRechargeBuyInfo = new MallItemInfo();

    public MallItemInfo GetCurSelectedRechargeItemInfo { get { return m_CurSelectedRechargeItemInfo; } }

    public MallItemInfo GetCurRechargeMallInfo { get { return m_curRechargeBuyInfo; } }

    public int CurRechargeType { 
        get { return m_curRechargeType; }
        set { m_curRechargeType = value;  } }

    /// <summary>
    /// Stopping coroutines first halts a half-built list. Deactivating then triggers OnDisable,
    /// which destroys this screen object, so a closed screen is not reused.
    /// </summary>
    private void OnCloseClick(GameObject go)
    {

        StopAllCoroutines();

        gameObject.SetActive(false);
    }

    void Awake() {

        GameObject btnClose = transform.Find("CloseButton").gameObject;
        UIEventListener.Get(btnClose).onClick = OnCloseClick;
    }
    /// <summary>
    /// CanBuy is reset to true here, so a purchase lock left over from an earlier visit is cleared
    /// each time the screen opens.
    /// </summary>
    void OnEnable()
    {
        RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.MALL_SCREEN;
        uiAttachment.Instance.CanBuy = true;
        transform.Find("Diamond/Label").GetComponent<TotemUILabel>().SetText(new TotemString(pNet.Instance.GetLocalPlayer().GetCredits().ToString()));



        // A player without the first-recharge flag gets list type 2 and its header; everyone else
        // gets type 3.
        if (pNet.Instance.GetLocalPlayer().HasFirstRechargeFlag() == false)//首充
        {
            m_curRechargeType = 2;
            transform.Find("Top/label").GetComponent<TotemUILabel>().SetText(new TotemString(10001290));
            pNet.Instance.SendMallItemListRequest(2, false);

        }
        else//非首充
        {
            m_curRechargeType = 3;
            transform.Find("Top/label").GetComponent<TotemUILabel>().SetText(new TotemString(10001291));
            pNet.Instance.SendMallItemListRequest(3, false);

        }

        // The URL request is sent only when the Android connection check returns true; on other
        // platforms that check is always false.
        if (CheckInternetConnectionStatus())
        {
            pNet.Instance.SendUrlRequest(3);
        }

    }

    void OnDisable()
    {
        if (m_purchaseBox != null)
        {
            Destroy(m_purchaseBox);
        }
        Destroy(gameObject);

        if (m_purchaseBox != null)
        {
            Destroy(m_purchaseBox);
        }
        Destroy(gameObject);
    }

    public void InitItemList(int type) { 
    }

    /// <summary>
    /// Empties the table before it is rebuilt.
    /// </summary>
    void ClearDragArea(Transform table)
    {
        if(table != null)
        {
            // DestroyImmediate is needed because childCount must drop inside the loop; a deferred
            // Destroy would leave child 0 in place and the loop would never end.
            while (table.childCount > 0)
            {
                Transform child = table.GetChild(0);
                if (child != null)
                {

                    DestroyImmediate(child.gameObject);
                }

            }
            table.GetComponent<UITable>().Reposition();
        }
        
    }

    /// <summary>
    /// Rebuilds the list across several frames: each "yield return 1" waits one frame, so the clear
    /// takes effect before new rows are added, and the table is repositioned after every row.
    /// </summary>
    IEnumerator ShowItemCoroutine()
    {

        yield return 1;
        Transform table = transform.Find("Middle/DragArea/List/Table");
        
        if (table != null)
        {            
            ClearDragArea(table);
            yield return 1;
            if (m_listRechargeItems != null)
            {

                // For list types 2 and 3, players at level 115 or higher get an extra
                // official-site row ahead of the items; it is built from an empty MallItemInfo and
                // named "Guanwang" rather than "Item_<n>".
                if (m_curRechargeType == 3 || m_curRechargeType == 2)
                {

                    if (pNet.Instance.GetLocalPlayer().GetPlayerLevel() >= 115)
                    {

                        MallItemInfo temp = new MallItemInfo();
                        InitShopItem(table.gameObject, temp, 0, true, false, m_demoItem);

                    }

                }


                // The loop index becomes the row name, which is how a click finds its entry again;
                // rows that InitShopItem skips or hides keep the numbering of the others intact.
                for (int i = 0; i < m_listRechargeItems.Count; i++)
                {
                    InitShopItem(table.gameObject, m_listRechargeItems[i], i, false, true, m_demoItem);
                    table.GetComponent<UITable>().repositionNow = true;
                    yield return 1;
                }
            }
        }

        yield return 1;
    }

    /// <summary>
    /// Sort order for the recharge list. Items whose shop_id has no MallTemplate come first; the
    /// rest follow in ascending template sortOrder. For example, sortOrders 5 and 2 compare as 1,
    /// so the item with 2 is placed earlier. Equal keys return 0, and List.Sort is not stable, so
    /// tied items may end up in any order.
    /// </summary>
    static private int RechargeComparisonFunc(MallItemInfo item1, MallItemInfo item2)
    {

        int result = 0;
        MallTemplate template1 = GameConf.Instance.GetMallTemplateByID( item1.shop_id);
        MallTemplate template2 = GameConf.Instance.GetMallTemplateByID( item2.shop_id);
        // Both missing templates count as equal; if only one is missing, that item is ranked lower
        // so it sorts first.
        if (template1 == null && template2 == null)
        {

            return 0;
        }
        else if (template1 != null && template2 == null)
        {

            return 1;
        }
        else if (template1 == null && template2 != null)
        {
            return -1;
        }

        if (template1.sortOrder > template2.sortOrder)
        {
            result = 1;
        }
        else if (template1.sortOrder < template2.sortOrder)
        {
            result = -1;
        }
        else
        {
            result = 0;
        }
        return result;
    
    }

    /// <summary>
    /// Public entry point that renders m_listRechargeItems for a given type. It sets the header (2
    /// gets the first-recharge text, any other value the regular one), sorts the list in place and
    /// starts the coroutine.
    /// </summary>
    public void ShowItem(int type)
    {

        HLog.LogError("[GALRETIA]--------- RechargeScreen type: " + type);

        m_curRechargeType = type;
        if (type == 2)
        {
            transform.Find("Top/label").GetComponent<TotemUILabel>().SetText(new TotemString(10001290));

        }
        else
        {
            transform.Find("Top/label").GetComponent<TotemUILabel>().SetText(new TotemString(10001291));
            
        }
        // The sort must happen before the coroutine starts, because rows are named by their index
        // in the sorted list.
        m_listRechargeItems.Sort(RechargeComparisonFunc);
        StartCoroutine(ShowItemCoroutine());
    }


    /// <summary>
    /// Only Android asks the current Java activity through CheckInternetConnectionStatusWifi; every
    /// other platform returns false.
    /// </summary>
    private bool CheckInternetConnectionStatus()
    {
        bool isWifiStatus = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                isWifiStatus = jo.Call<bool>("CheckInternetConnectionStatusWifi");
            }
            // A pending JNI exception is logged and cleared, and the result is forced to false so
            // a failed call never counts as connected.
            if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
            {
                HLog.LogError("Exception occurred while attempting to CheckInternetConnectionStatus");
                AndroidJNI.ExceptionDescribe();
                AndroidJNI.ExceptionClear();
                isWifiStatus = false;
            }
        }

        return isWifiStatus;
    }

    /// <summary>
    /// Updates only the diamond balance from the player's credits; it is skipped if the label path
    /// is absent.
    /// </summary>
    public void Refresh()
    {
        if (transform.Find("Diamond/Label") != null)
        {
            transform.Find("Diamond/Label").GetComponent<TotemUILabel>().SetText(new TotemString(pNet.Instance.GetLocalPlayer().GetCredits().ToString()));


        }

    }

    /// <summary>
    /// Builds one row from m_demoItem under the table. With is_official_website set, it builds the
    /// official-site row and ignores info and index. Otherwise it builds an item row, but only when
    /// shop_id is positive and a MallTemplate exists. The needhide parameter is not read.
    /// </summary>
    private void InitShopItem(GameObject table, MallItemInfo info, int index, bool is_official_website, bool needhide, GameObject m_demoItem)
    {

        // The official-site row hides all three price widgets and uses the same click handler as
        // item rows; the handler recognises it by the name "Guanwang".
        if (is_official_website == true)//官网
        {
            GameObject objGuwang = (GameObject)GameObject.Instantiate(m_demoItem);
            objGuwang.name = "Guanwang";
            objGuwang.transform.parent = table.transform;
            objGuwang.transform.localPosition = Vector3.zero;
            objGuwang.transform.localScale = Vector3.one;

            objGuwang.transform.Find("PurchaseButton/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001052));
            objGuwang.transform.Find("Title").GetComponent<TotemUILabel>().SetText(new TotemString(10001051));
            objGuwang.transform.Find("Description").GetComponent<TotemUILabel>().SetText(new TotemString(10001053));

            UIEventListener.Get(objGuwang.transform.Find("PurchaseButton").gameObject).onClick = this.OnConfirmPurchaseClick;
            objGuwang.transform.Find("PriceGem").gameObject.SetActive(false);
            objGuwang.transform.Find("PriceGemIcon").gameObject.SetActive(false);
            objGuwang.transform.Find("PriceRMB").gameObject.SetActive(false);

            UISprite spriteIcon = objGuwang.transform.Find("Icon").GetComponent<UISprite>();
            if (spriteIcon != null)
            {
                spriteIcon.spriteName = "sp32000006";
            }

            // The official-site row is created but deactivated when the current server ID is 101
            // or 102, or when the connection check returns true.
            ServerListInfo currInfo = uiAttachment.Instance.GetCurServerInfo();
            HLog.LogError("=====serverInfo.server_id=======" + currInfo.server_id);
            if (currInfo.server_id == 102 || currInfo.server_id == 101)
            {

                objGuwang.SetActive(false);
            }
            bool isWifiStatus = CheckInternetConnectionStatus();
            if (isWifiStatus == true)
            {
                objGuwang.SetActive(false);
            }

        }
        else
        {


            MallItemInfo item = info;

            // An item with shop_id 0 or less, or with no template, gets no row at all; its index
            // is simply absent from the table.
            if (table != null && item.shop_id > 0)
            {

                MallTemplate template = GameConf.Instance.GetMallTemplateByID(item.shop_id);
                if (template == null)
                {
                    HLog.LogError("template====null");
                    return;
                }
                GameObject objItem = (GameObject)GameObject.Instantiate(m_demoItem);
                objItem.name = ITEM_NAME + index;
                objItem.transform.parent = table.transform;
                objItem.transform.localPosition = Vector3.zero;
                objItem.transform.localScale = Vector3.one;

                TotemUILabel purchaseButtonLabel = objItem.transform.Find("PurchaseButton/Label").GetComponent<TotemUILabel>();
                // The purchase button text ID depends only on whether the item is paid in real
                // money (money_type 3).
                int t = 0;
                if (item.money_type == 3)
                {
                    t = 10000487;
                }
                else
                {
                    t = 10000471;
                }

                purchaseButtonLabel.SetText(new TotemString(t, Color.white));

                UIEventListener.Get(objItem.transform.Find("PurchaseButton").gameObject).onClick = this.OnConfirmPurchaseClick;

                if (template != null)
                {
                    LimitInfo tempLimit_info = new LimitInfo();
                    tempLimit_info = pNet.Instance.GetLocalPlayer().GetPlayerLimitByShopId(item.shop_id);

                    TotemUILabel label = objItem.transform.Find("Title").GetComponent<TotemUILabel>();
                    if (label != null)
                    {
                        string str = new TotemString(template.shopName).GetSystemString();
                        // The title gets a limit suffix only when a limit exists (limit_id > 0).
                        // With uses left, the Limite_type text for the limit type is appended with
                        // "[P1]" replaced by the remaining count, so 2 left fills "[P1]" with "2".
                        // At exactly 0, the Empty_Limite_type text is appended instead. A negative
                        // count adds nothing.
                        if (tempLimit_info.limit_id > 0)
                        {

                            if (tempLimit_info.cur_limit_value > 0)
                            {
                                string str_limit_templet = new TotemString(GlobalDef.Limite_type[tempLimit_info.limit_type]).GetSystemString();
                                str_limit_templet = str_limit_templet.Replace("[P1]", tempLimit_info.cur_limit_value.ToString());
                                str = str + "(" + str_limit_templet + ")";

                            }
                            else if (tempLimit_info.cur_limit_value == 0)
                            {

                                string empty_limit_templet = new TotemString(GlobalDef.Empty_Limite_type[tempLimit_info.limit_type]).GetSystemString();
                                str = str + "(" + empty_limit_templet + ")";
                            }

                        }

                        label.SetText(new TotemString(str));
                        

                    }


                    TotemUILabel labelDesc = objItem.transform.Find("Description").GetComponent<TotemUILabel>();
                    if (labelDesc != null)
                    {
                        labelDesc.SetText(new TotemString(template.shopDetail));
                    }

                    UISprite spriteIcon = objItem.transform.Find("Icon").GetComponent<UISprite>();
                    if (spriteIcon != null)
                    {
                        spriteIcon.spriteName = template.shopIcon;
                    }

                    TotemUILabel numLabel = objItem.transform.Find("Num/Label").GetComponent<TotemUILabel>();

                    if (numLabel != null)
                    {
                        // The count shown includes the bonus: item_cnt 60 and item_bonnus 6
                        // display as "X66".
                        int num = item.item_cnt + item.item_bonnus;
                        numLabel.SetText(new TotemString("X" + num));
                    }


                }


                // Non-real-money items show money_value as a gem price with thousands separators,
                // for example 12000 as "12,000".
                if (item.money_type != ITEM_MONEY_TYPE)
                {
                    objItem.transform.Find("PriceGem").GetComponent<TotemUILabel>().SetText(new TotemString(getStringFromInt(item.money_value)));

                    objItem.transform.Find("PriceGem").gameObject.SetActive(true);
                    objItem.transform.Find("PriceGemIcon").gameObject.SetActive(true);
                    objItem.transform.Find("PriceRMB").gameObject.SetActive(false);

                }
                else
                {
                    // Real-money prices are stored in hundredths. A money_value of 648 becomes
                    // 6.48, which is rounded to two places, grouped by getStringFromFloat and
                    // prefixed with the GameController.Nation entry for the player's nation.
                    float rmb = item.money_value * 1.0f / 100;
                    objItem.transform.Find("PriceRMB").GetComponent<TotemUILabel>().SetText(new TotemString(GameController.Nation[pNet.Instance.GetNational()] + getStringFromFloat((float)Math.Round(rmb, 2))));

                    objItem.transform.Find("PriceGem").gameObject.SetActive(false);
                    objItem.transform.Find("PriceGemIcon").gameObject.SetActive(false);
                    objItem.transform.Find("PriceRMB").gameObject.SetActive(true);
                }

                // Items with buy_ind 0 still get a row, which keeps the index numbering, but the
                // row is deactivated.
                if (item.buy_ind == 0)
                {
                    HLog.Log("shop id =" + item.shop_id + "   is  unload");
                    objItem.SetActive(false);
                }


            }


        }

    }

    /// <summary>
    /// Requests the regular (type 3) list again.
    /// </summary>
    public void ChangeFirstShoppingStates() {

        pNet.Instance.SendMallItemListRequest(3, false);

    }
    /// <summary>
    /// Returns false and shows feedback when the balance is too low. Gold (type 0) shows a
    /// not-enough-gold notice, credits (type 1) redirects to the mall. Any other money_type passes.
    /// </summary>
    private bool CheckMoneyIsEnyough(MallItemInfo info)
    {
        if (info.money_type == 0)
        {
            if (GameController.Instance.LocalPlayer.PNetPlayer.GetGolds() < info.money_value)
            {
                NotifyScreen.Instance.Show(NotifyScreen.NOTIFY_TYPE.NOTIFY_GOLD_NOT_ENOUGH);
                return false;
            }
        }
        if (info.money_type == 1)
        {
            if (GameController.Instance.LocalPlayer.PNetPlayer.GetCredits() < info.money_value)
            {
                uiAttachment.Instance.ToMall();

                return false;
            }
        }



        return true;
    }
    /// <summary>
    /// Shows the URL in the AndroidAnnoucement child of "View Popup_2", activating it first;
    /// nothing happens if either object is missing.
    /// </summary>
    public void ShowOfficalURL(string _url)
    {
        GameObject backScreen = GameObject.Find("View Popup_2");
        if (backScreen != null)
        {
            GameObject announcment = backScreen.transform.Find("AndroidAnnoucement").gameObject;
            if (announcment)
            {
                announcment.SetActive(true);
                AndroidAnnouncementPop pop = announcment.GetComponent<AndroidAnnouncementPop>();
                if (pop != null)
                {
                    pop.ShowURL(_url, new TotemString(10001051).GetSystemString());
                }

            }
        }
    }

    /// <summary>
    /// Returns the input unchanged after logging it.
    /// </summary>
    string DealUrl(string str)
    {
        string temp = str;

        HLog.LogError(temp);
        return temp;
    }
    /// <summary>
    /// Handles clicks on every row's purchase button, identifying the row by its parent object's
    /// name.
    /// </summary>
    private void OnConfirmPurchaseClick(GameObject btnPurchase)
    {
        string iter = btnPurchase.transform.parent.name;

        // The official-site row opens the configured official website URL and never starts a
        // purchase.
        if (iter == "Guanwang")
        {
            string str = GameConf.Instance.m_ConfClientParamTemplate.m_ConfClientParam[(int)CONF_CLIENT_PARAM.OFFICIAL_WEBSITE].value;
            string url = DealUrl(str);

            Application.OpenURL(url);
            return;

        }
        // Recovers the list index from the row name: "Item_3" gives IndexOf 0, then Substring(5)
        // gives "3". A parent whose name lacks the prefix makes IndexOf return -1, which starts
        // the substring at 4.
        int index = int.Parse(iter.Substring(iter.IndexOf(ITEM_NAME) + 5));



        // Both selection fields are set before the purchase branches, and sendBuyItemByRMB later
        // reads the price from m_CurSelectedRechargeItemInfo.
        m_CurSelectedRechargeItemInfo = m_listRechargeItems[index];
        m_curRechargeBuyInfo = m_listRechargeItems[index];

        HLog.Log(index + "     shop_id===  " + m_CurSelectedRechargeItemInfo.shop_id);



        // Purchases go ahead only while the store button state is active and no earlier buy
        // request has cleared CanBuy.
        if (uiAttachment.Instance.m_buttonStoreActiveState && uiAttachment.Instance.CanBuy)
        {



            // Real-money items show the loading indicator and go straight to the order-ID flow,
            // with no limit or balance check.
            if (m_CurSelectedRechargeItemInfo.money_type == 3) // 人民币
            {
                if (LoadingNotify.Instance != null)
                {
                    LoadingNotify.Instance.Show(true);
                }
                sendBuyItemByRMB(m_CurSelectedRechargeItemInfo.shop_id);

            }
            else if (m_CurSelectedRechargeItemInfo.money_type == 0 //金币类型
                || m_CurSelectedRechargeItemInfo.money_type == 1)  //钻石类型
            {


                // A purchase limit that exists but has 0 uses left shows that limit type's empty
                // message and stops before any balance check or request.
                LimitInfo tempLimit_info = new LimitInfo();
                tempLimit_info = pNet.Instance.GetLocalPlayer().GetPlayerLimitByShopId(m_CurSelectedRechargeItemInfo.shop_id);
                if (tempLimit_info.limit_id > 0 && tempLimit_info.cur_limit_value == 0)
                {

                    string empty_limit_templet = new TotemString(GlobalDef.Empty_Limite_type[tempLimit_info.limit_type]).GetSystemString();
                    NotifyScreen.Instance.ShowMessage(empty_limit_templet);

                    return;

                }

                // The loading indicator and buy request happen only when the balance check passes;
                // CheckMoneyIsEnyough shows its own feedback otherwise.
                if (CheckMoneyIsEnyough(m_CurSelectedRechargeItemInfo))
                {


                    if (LoadingNotify.Instance != null)
                    {
                        LoadingNotify.Instance.Show(true);

                    }
                    sendBuyMallItem(m_CurSelectedRechargeItemInfo.shop_id);

                }

            }

        }
    }

    /// <summary>
    /// Inserts a comma before every third digit counted from the right. For 1234567 the counter
    /// reaches 3 at the '4' and at the '1', giving "1,234,567". Numbers of three digits or fewer
    /// come back unchanged.
    /// </summary>
    string getStringFromInt(int number)
    {

        string str_temp = string.Empty;
        string str_num = number.ToString();
        List<char> charList = new List<char>();
        foreach (char inChar in str_num)
        {
            charList.Add(inChar);
        }

        if (charList.Count == str_num.Length)
        {

            // The counter is checked before it is incremented, so a comma goes in front of the
            // 4th, 7th and later characters from the right; when it is reset to 0 it is
            // incremented to 1 straight away.
            int hacky_count = 0;
            for (int i = charList.Count - 1; i >= 0; i--)
            {
                if (hacky_count == 3)
                {
                    str_temp = charList[i] + "," + str_temp;
                    hacky_count = 0;
                }
                else
                {
                    str_temp = charList[i] + str_temp;
                }

                hacky_count++;
            }

        }


        return str_temp;
    }

    /// <summary>
    /// Groups only the integer part of a float's string form. For 1234.56, the digits after the
    /// point are copied without counting, and counting starts at the '4', giving "1,234.56".
    /// Without a '.', the whole string is grouped as in getStringFromInt.
    /// </summary>
    string getStringFromFloat(float number)
    {
        string str_temp = string.Empty;
        string str_num = number.ToString();
        List<char> charList = new List<char>();
        foreach (char inChar in str_num)
        {
            charList.Add(inChar);
        }

        if (charList.Count == str_num.Length)
        {

            int hacky_count = 0;
            // Starts true only when there is no decimal point; otherwise counting stays off until
            // the loop, which walks right to left, has passed the '.'.
            bool isinterger = false;
            if (!str_num.Contains("."))
            {
                isinterger = true;
            }
            for (int i = charList.Count - 1; i >= 0; i--)
            {
                if (hacky_count == 3)
                {
                    str_temp = charList[i] + "," + str_temp;
                    hacky_count = 0;
                }
                else
                {
                    str_temp = charList[i] + str_temp;
                }
                if (isinterger)
                {
                    hacky_count++;
                }
                // Turned on after the increment check, so the '.' itself is never counted and the
                // first integer digit starts the count at 0.
                if (charList[i] == '.')
                {

                    isinterger = true;
                }
            }

        }


        return str_temp;
    }

    /// <summary>
    /// Sends the mall buy request for the shop ID, then clears CanBuy so further row clicks are
    /// ignored until CanBuy is set true again.
    /// </summary>
    void sendBuyMallItem(int index)
    {
        int shopid = index;

        pNet.Instance.SendBuyItemRequest(shopid);

        uiAttachment.Instance.CanBuy = false;

    }

    /// <summary>
    /// Starts a real-money purchase for shopID; the order ID is requested only after the price and
    /// name are set. CanBuy is cleared on every path, including when no template is found and no
    /// request is sent.
    /// </summary>
    void sendBuyItemByRMB(int shopID)
    {
        int uid = GameController.Instance.LocalPlayer.PNetPlayer.GetPlayerId();
        string ip = GameConf.Instance.m_ConfGeneralInfoTemplate.m_ServerInfo[0].m_strGatewayIP;
        int port = GameConf.Instance.m_ConfGeneralInfoTemplate.m_ServerInfo[0].m_store_port;
        string url = "http://203.0.113.10:803/credit_internal.php?uid=" + uid + "&sid=" + shopID;
        System.Net.CookieCollection cookies = new System.Net.CookieCollection();
        HLog.LogWarning("send getRMB by http" + ip + " port = " + port + " uid = " + uid + " sid = " + shopID);

        // An internal-test order ID is requested only when internalMallTest is on and the build is
        // a debug build; otherwise the normal flow below runs.
        if (uiAttachment.Instance.internalMallTest && Debug.isDebugBuild)
        {
            HLog.Log("~~~GetOrderIDRequest  shopID : " + shopID);
            pNet.Instance.GetOrderIDRequest(shopID, (byte)ORDER_ID_REQUEST_TYPE.ORDER_ID_INTERNAL_TEST);
        }
        else
        {
            uiAttachment.Instance.shopIDRecord = shopID;

            MallTemplate template = GameConf.Instance.GetMallTemplateByID(shopID);
            if (template != null)
            {

                string productName = new TotemString(template.shopName).GetSystemString();
                // The product name is cut at its first '-': "Gems-Pack" becomes "Gems".
                if (productName.Contains("-"))
                {
                    string[] str_array = productName.Split('-');
                    if (str_array != null && str_array.Length > 0)
                    {
                        productName = str_array[0];
                    }
                }

                // The price passed on is the selected item's money_value in hundredths as a string
                // (648 gives "6.48"), so OnConfirmPurchaseClick must set the selection before this
                // runs.
                Prironor.SetPriceWithDes((m_CurSelectedRechargeItemInfo.money_value * 1.0f / 100).ToString(), productName);

                pNet.Instance.GetOrderIDRequest(shopID, (byte)ORDER_ID_REQUEST_TYPE.ORDER_ID_NORNAL);
                string productId = "[GALRETIA]--------- sendBuyItemByRMB PriroNor  shopeId: " + shopID;
                HLog.LogError(productId);

                if (null != DetectLeaks.Instance)
                {
                    DetectLeaks.Instance.AddString(productId);
                }
            }
        }

        uiAttachment.Instance.CanBuy = false;

        if (null != DetectLeaks.Instance)
        {
            DetectLeaks.Instance.AddString(string.Format("SendBuy:{0}", shopID));
        }

    }

    /// <summary>
    /// Hides the loading indicator if one exists.
    /// </summary>
    public void stopAni()
    {
        if (LoadingNotify.Instance != null)
        {
            LoadingNotify.Instance.Show(false);
        }
    }


    public void PlayUISoundPurchase()
    {
        TotemUISound sound = GameObject.Find("AudioClipUIRes/ui_purchase").GetComponent<TotemUISound>();
        if (null != sound)
        {
            sound.PlaySound();
        }
    }


    /// <summary>
    /// Sets the purchase dialog's title and button texts and wires confirm and cancel to the
    /// handlers below; does nothing while m_purchaseBox is null.
    /// </summary>
    public void InitPurchaseBox()
    {
        HLog.LogError("  (null != m_purchaseBox) : " + (null != m_purchaseBox));
        if (null != m_purchaseBox)
        {
            m_purchaseBox.transform.Find("Title").GetComponent<TotemUILabel>().SetText(new TotemString(10001296, Color.blue));
            Transform confirmBtn = m_purchaseBox.transform.Find("ConfirmBtn");
            if (null != confirmBtn)
            {
                confirmBtn.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001297));
                UIEventListener.Get(confirmBtn.gameObject).onClick = this.OnConfirmPurchaseBoxClick;
            }

            Transform cancelBtn = m_purchaseBox.transform.Find("CancelBtn");
            if (null != cancelBtn)
            {
                cancelBtn.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001298));
                UIEventListener.Get(cancelBtn.gameObject).onClick = this.OnCancelPurchaseBoxClick;
            }
        }
    }


    /// <summary>
    /// Hides the loading indicator, then shows the purchase dialog with the template detail for
    /// productId when the dialog exists.
    /// </summary>
    public void OpenPurchaseBox(int productId)
    {
        if (LoadingNotify.Instance != null)
        {
            LoadingNotify.Instance.Show(false);
        }

        HLog.LogError("  null != m_purchaseBox " + (null != m_purchaseBox));
        if (null != m_purchaseBox)
        {

            m_purchaseBox.SetActive(true);

            MallTemplate template = GameConf.Instance.GetMallTemplateByID(productId);
            if (template != null)
            {


                m_purchaseBox.transform.Find("Content").GetComponent<TotemUILabel>().SetText(new TotemString(template.shopDetail));
            }

        }

    }

    /// <summary>
    /// Ignored while CanBuy is false, so repeated confirm clicks count once; otherwise it shows the
    /// loading indicator, locks buying and hides the dialog.
    /// </summary>
    public void OnConfirmPurchaseBoxClick(GameObject go)
    {
        HLog.LogError("~~~~uiAttachment.Instance.CanBuy : " + uiAttachment.Instance.CanBuy);
        if (!uiAttachment.Instance.CanBuy)
        {
            return;
        }

        if (LoadingNotify.Instance != null)
        {
            LoadingNotify.Instance.Show(true);
        }

        uiAttachment.Instance.CanBuy = false;

        if (null != m_purchaseBox)
        {
            m_purchaseBox.SetActive(false);
        }
    }


    /// <summary>
    /// Cancelling reopens buying only when the dialog exists.
    /// </summary>
    public void OnCancelPurchaseBoxClick(GameObject go)
    {
        if (null != m_purchaseBox)
        {
            m_purchaseBox.SetActive(false);
            uiAttachment.Instance.CanBuy = true;
        }
    }


}
