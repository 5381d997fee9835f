/*
 * Runs a reward panel with three parts: a list of daily rewards by honor rank, a list of reward
 * days for sign-in, and a gift-code exchange form. Tags switch between the parts, and each tag's
 * index equals the SignType value kept in m_curType. Awake caches the localized strings and the
 * part transforms. OnEnable reads the player's sign state and calls InitTags, which highlights the
 * current tag and has InitMainPart show one part and build its rows. Coroutines build the rows,
 * and SetReward fills every reward slot in both lists. Button handlers send requests through pNet,
 * and public callbacks such as GetRewardSuccess and NotifyExchangeResult update the panel when
 * replies arrive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PNet;

public class SignScreen : EventMonoBehavior
{
	/// <summary>
	/// Prefix for the names of daily rows, so the row for honor rank 3 is named ITEM_3.
	/// </summary>
	public const string ITEM_NAME = "ITEM_";
    /// <summary>
    /// Day limit read by IsLoopSign, which returns true only for a sign reward whose day number is
    /// above 30.
    /// </summary>
    private const int MAX_DAYS_CONFIG_REWARD = 30;
    public UIAtlas m_matAtlas;

    /// <summary>
    /// Root of the daily part. InitMainPart shows exactly one of the three part roots at a time.
    /// </summary>
    private Transform m_tran_Daily;
    private Transform m_tran_Sign;
    private Transform m_tran_Exchange; //兑换
    private Transform m_tagArr;

    /// <summary>
    /// Tag captions indexed by SignType value. Awake fills all three, and InitTags looks up one
    /// tag_i object for each slot, so the array length sets how many tags it touches.
    /// </summary>
    private string[] arrTagName = new string[] { string.Empty, string.Empty, string.Empty};

    /// <summary>
    /// Days the player has signed, read from the local player. AddEachSignReward compares each
    /// row's day with it to pick the button state and the light.
    /// </summary>
    private int m_curSignDays;
    /// <summary>
    /// Sign tag from the local player. When it is 0, the row for the day after m_curSignDays
    /// becomes claimable. It also moves the boundary between claimed rows and future rows by one.
    /// </summary>
    private int m_curSignTag;
    /// <summary>
    /// Total days in the sign cycle, from pNet. InitSignPart reads rewards for indices below it,
    /// and the row whose day equals it loses two BGT sprites.
    /// </summary>
    private int m_totalSign;
    public SignType m_curType;
    /// <summary>
    /// Prestige seen by the last daily build. It starts at -1 and InitDailyPart overwrites it with
    /// the player's prestige on each run.
    /// </summary>
    private int m_curVipValue = -1;

    /// <summary>
    /// Sign rewards to show. InitSignPart rebuilds this list, and refrashSignArr and IsLoopSign
    /// read it by index.
    /// </summary>
    private List<Sign_Reward_Info> m_listSignReward = new List<Sign_Reward_Info>();
    private List<int> m_listSignRewardTag = new List<int>();

    /// <summary>
    /// Set by a caller before the screen is enabled. OnEnable forces the daily tab and resets the
    /// flag to false, so it applies to one opening only.
    /// </summary>
    public bool fromPVPScreen;

    private string strCurVip = string.Empty;
    private string strLoginReward = string.Empty;
    private string strDailyLogin = string.Empty;
    private string strLoginBox = string.Empty;
    private string strExchange = string.Empty; //兑换
    private string strCurVipValue = string.Empty;
    private string strCurHonorReward = string.Empty;
    private string strGet = string.Empty;
    private string strWillGet = string.Empty;
    private string strGot = string.Empty;

    private string strNextVip = string.Empty;
    private string strNextVipReward = string.Empty;

    private string strUpgradeHonorRank = string.Empty;
    private string strNeedHonor = string.Empty;

    private string strTheDay = string.Empty;
    private string strCurDay = string.Empty;
    private string strComeBack = string.Empty;
    private string strNextCanGet = string.Empty;
    private string strYouCanGet = string.Empty;



    private IPNetPlayer netPlayer;
    GameObject m_itemDemo;
    UIScrollView m_uidragablePanel;

    bool m_isAddingItems = false;
    /// <summary>
    /// False while refrashSignArr is still adding sign rows. It becomes true once a pass adds
    /// nothing or the table is missing.
    /// </summary>
    bool m_endFirstAdd = false;

    //点击的间隔
    float clickTime = 0;
    /// <summary>
    /// Runs before the first OnEnable, so the part transforms, m_itemDemo and the cached strings
    /// already exist when OnEnable builds the tags and lists.
    /// </summary>
    void Awake()
    {
        UIEventListener.Get(transform.FindChild("Close").gameObject).onClick = OnClose;

        // Each string is fetched once by text id and kept for the life of the screen. Later code
        // reuses these instead of looking the ids up again.
        strCurVip = new TotemString(10000372).GetSystemString();
        strLoginReward = new TotemString(10000369).GetSystemString();
        strDailyLogin = new TotemString(10000370).GetSystemString();
        strLoginBox = new TotemString(10000371).GetSystemString();
		strExchange		= new TotemString(10000530 ).GetSystemString();
        strCurVipValue = new TotemString(10000373).GetSystemString();
        strCurHonorReward = new TotemString(10000374).GetSystemString();
        strGet = new TotemString(10000375).GetSystemString();
        strGot = new TotemString(10000376).GetSystemString();
        strNextVip = new TotemString(10000377).GetSystemString();
        strNextVipReward = new TotemString(10000378).GetSystemString();
        strUpgradeHonorRank = new TotemString(10000379).GetSystemString();
        strNeedHonor = new TotemString(10000383).GetSystemString();

        strTheDay = new TotemString(10000380).GetSystemString();
        strCurDay = new TotemString(10000381).GetSystemString();
        strComeBack = new TotemString(10000382).GetSystemString();
        strWillGet = new TotemString(10000384).GetSystemString();
        strNextCanGet = new TotemString(10000390).GetSystemString();
        strYouCanGet = new TotemString(10000389).GetSystemString();

        // The local player is cached here. The row builders and the button handlers query reward
        // data and claim state through it.
        netPlayer = pNet.Instance.GetLocalPlayer();
        transform.FindChild("Title/Label").GetComponent<TotemUILabel>().SetText(new TotemString(strDailyLogin, Color.blue));

        // Tag captions copy three of the cached strings, indexed to match SignType values eDaily,
        // eSign and eExchange.
        arrTagName[0] = new TotemString(strDailyLogin).GetSystemString();
        arrTagName[1] = new TotemString(strLoginBox).GetSystemString();
        arrTagName[2] = new TotemString(strExchange).GetSystemString();
        m_tran_Daily = transform.FindChild("DailyPart");
        m_tran_Sign = transform.FindChild("SignPart");
        m_tran_Exchange = transform.FindChild("Exchange"); //兑换活动部分

        m_tagArr = transform.FindChild("Tags");
        // Template row cloned by AddEachSignReward for every sign day.
        m_itemDemo = m_tran_Sign.FindChild("ItemDemo").gameObject;

        // The exchange part builds no rows, so its captions and the Click handler are set only
        // once, here.
        m_tran_Exchange.FindChild("EnterCode").GetComponent<TotemUILabel>().SetText(new TotemString(10000531)); 
        m_tran_Exchange.FindChild("TextTips").GetComponent<TotemUILabel>().SetText(new TotemString(10000532)); 

        m_tran_Exchange.FindChild("Click/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000495)); 
        UIEventListener.Get(m_tran_Exchange.FindChild("Click").gameObject).onClick = OnExchangeGiftClick;

        // Reads the sign tag and day count so m_curSignTag and m_curSignDays hold values before
        // the first list build in OnEnable.
        ResetSignDayList();
    }

    /// <summary>
    /// Runs every time the screen is shown. It re-reads the sign state so the lists match the
    /// player's current values rather than those from the last opening.
    /// </summary>
    void OnEnable()
    {
        // The sign scroll view is looked up again on each enable rather than cached in Awake.
        m_uidragablePanel = m_tran_Sign.FindChild("DragArea/List").GetComponent<UIScrollView>();
        m_curType = SignType.eDaily;
        int curTag = pNet.Instance.GetLocalPlayer().GetSignTag();
        int curDay = pNet.Instance.GetLocalPlayer().GetSignDay();
        // The total sign days and the current day are also published on uiAttachment for other
        // screens to read.
        m_totalSign = pNet.Instance.GetSignTimes();
        uiAttachment.Instance.curSignDays = curDay;
        uiAttachment.Instance.totalSignDays = m_totalSign;

        bool hasSigned = false;
        // hasSigned is true when the player has reached the total day count or already has a
        // nonzero sign tag.
        if (curDay == m_totalSign || curTag != 0)
        {
            hasSigned = true;
        }

        // Each of these checks assigns the same eDaily already set above, so the screen opens on
        // the daily tab in every case.
        if (netPlayer.IsCanGetDailyReward() && hasSigned)
        {
            m_curType = SignType.eDaily;
        }
        if (curDay == m_totalSign && curTag == 0)
        {
            m_curType = SignType.eDaily;
        }

        if (fromPVPScreen)
        {
            m_curType = SignType.eDaily;
            fromPVPScreen = false;
        }

        HLog.LogWarning("total sige = " + m_totalSign + "  curSignDays = " + curDay + "  curSignTag = " + curTag);
        // Passing true wires the tag click listeners. The whole Tags bar is then hidden, so the
        // part shown depends only on m_curType.
        InitTags(true);
        transform.Find("Tags").gameObject.SetActive(false);
    }


    public void ResetSignDayList()
    {
        // Public so other code can refresh the sign state. SetCurLoginDays reads the day count
        // again and redraws the Days label.
        m_curSignTag = pNet.Instance.GetLocalPlayer().GetSignTag();
        m_curSignDays = pNet.Instance.GetLocalPlayer().GetSignDay();
        HLog.LogWarning("coutn = " + m_curSignTag);
        SetCurLoginDays();
    }

    /// <summary>
    /// 领取奖励成功回调,刷新按钮状态
    /// </summary>
    public void GetRewardSuccess()
    {
        // Only the claim button of the current daily row is updated. The rows are not rebuilt.
        RefreshGetDailyRewardBtn();
    }

    /// <summary>
    /// 设置当前登陆的天数
    /// </summary>
    void SetCurLoginDays()
    {
        m_curSignDays = pNet.Instance.GetLocalPlayer().GetSignDay();
        string str = new TotemString(strCurDay).GetSystemString();
        // Example: if strCurDay contains "*" and the player has signed 12 days, the "*" is
        // replaced by 12 coloured cyan.
        str = str.Replace("*", new TotemString(m_curSignDays.ToString(), Color.cyan).GetSystemString());

        // The day count is shown only on the sign tab. On other tabs the label is blanked so a
        // stale count does not remain.
        if (m_curType == SignType.eSign)
        {
            transform.FindChild("Days").GetComponent<TotemUILabel>().SetText(new TotemString(str));
        }
        else
        {
            transform.FindChild("Days").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
        }
    }

    /// <summary>
    /// 初始化3个tags栏
    /// </summary>
    void InitTags(bool isOnEnable)
    {
        // For each tag index, the tag matching (int)m_curType gets a yellow caption and the
        // tip_select background. The others get a caption wrapped in an NGUI colour code and the
        // tip_ background.
        for (int i = 0; i < arrTagName.Length; i++)
        {
            if (isOnEnable)
            {
                // Listeners are assigned only when called from OnEnable. OnTagClick passes false,
                // so switching tags does not assign them again.
                UIEventListener.Get(m_tagArr.FindChild("tag_" + i).gameObject).onClick = OnTagClick;
            }
            if (i == (int)m_curType)
            {
                m_tagArr.FindChild("tag_" + i).FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(arrTagName[i], Color.yellow));
                m_tagArr.FindChild("tag_" + i).FindChild("BG").GetComponent<UISprite>().spriteName = "tip_select";
            }
            else
            {
                m_tagArr.FindChild("tag_" + i).FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString("[b89304]" + arrTagName[i] + "[-]"));
                m_tagArr.FindChild("tag_" + i).FindChild("BG").GetComponent<UISprite>().spriteName = "tip_";
            }
        }
        // Empties the sign table before InitMainPart builds it again, so rows from the last visit
        // are not reused.
        if (m_curType == SignType.eSign)
        {
            Transform table = m_tran_Sign.FindChild("DragArea/List/Table");
            if (table != null)
            {
                DestroyAllChild(table);
                table.GetComponent<UITable>().Reposition();
            }
        }
        SetCurLoginDays();

        InitMainPart();
        // tag_1 and tag_2 are hidden after every call, leaving only tag_0 visible in the bar.
        m_tagArr.FindChild("tag_" + 1).gameObject.SetActive(false);
        m_tagArr.FindChild("tag_" + 2).gameObject.SetActive(false);
    }

    /// <summary>
    /// 初始化每日登陆或签到List
    /// </summary>
    void InitMainPart()
    {   
        switch (m_curType)
        {
            case SignType.eDaily:
                // Daily and sign parts are toggled with the legacy active property, and the
                // exchange part with SetActive.
                m_tran_Daily.active = true;
                m_tran_Sign.active = false;
                m_tran_Exchange.gameObject.SetActive(false);
                // Started as a coroutine so the daily rows are created over several frames instead
                // of in one frame.
                StartCoroutine(InitDailyPart());
                break;
            case SignType.eSign:
                m_tran_Daily.active = false;
                m_tran_Sign.active = true;
                m_tran_Exchange.gameObject.SetActive(false);
				// The sign table is cleared here because refrashSignArr skips any day whose Item_
				// row already exists. Without the clear, old rows would stay with old button
				// states.
				Transform tableTans = m_tran_Sign.FindChild("DragArea/List/Table");
				if (tableTans != null)
				{
					DestroyAllChild(tableTans);
					tableTans.GetComponent<UITable>().Reposition();
				}
                InitSignPart();
                break;
            case SignType.eExchange:
                m_tran_Daily.gameObject.SetActive(false);
                m_tran_Sign.gameObject.SetActive(false);
                m_tran_Exchange.gameObject.SetActive(true);
                break;
        }
        // The Tips label text is chosen per tab, and the exchange tab gets an empty tip.
        if (m_curType == SignType.eSign)
        {
            transform.FindChild("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(strComeBack));
        }
        else if (m_curType == SignType.eDaily)
        {
            transform.FindChild("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(strUpgradeHonorRank));
        }
        else if (m_curType == SignType.eExchange)
        {
            transform.FindChild("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
        }
    }

    /// <summary>
    /// Deletes every row under the table and lays it out again. DestroyImmediate is needed because
    /// a deferred Destroy would not lower childCount inside the loop, so the while loop would never
    /// end.
    /// </summary>
    void ClearDragArea(Transform table)
    {
        if (table != null)
        {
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
    /// Updates only the first row of the daily table. InitDailyPart builds that row first, for the
    /// player's current rank, and only that row has a claim button. Green enables the button and
    /// hooks OnGetDailyReward, while grey disables the collider.
    /// </summary>
    void RefreshGetDailyRewardBtn()
    {
        Transform table = m_tran_Daily.Find("MainPart/DragArea/List/Table");
        if (table != null)
        {
            Transform item = table.GetChild(0);
            if (item != null)
            {
                BoxCollider collider = item.FindChild("Click").GetComponent<BoxCollider>();
                if (netPlayer.IsCanGetDailyReward())
                {
                    collider.enabled = true;
                    item.FindChild("Click/BG").GetComponent<UISprite>().spriteName = "btn_green_small";
                    item.FindChild("Click/Label").GetComponent<TotemUILabel>().SetText(new TotemString(strGet));
                    UIEventListener.Get(item.FindChild("Click").gameObject).onClick = OnGetDailyReward;
                }
                else
                {
                    collider.enabled = false;
                    item.FindChild("Click/BG").GetComponent<UISprite>().spriteName = "btn_grey_small";
                    item.FindChild("Click/Label").GetComponent<TotemUILabel>().SetText(new TotemString(strGot));
                }
            }
        }
    }

    /// <summary>
    /// Waits one frame before looking up the template. It stops quietly if the DemoItem template is
    /// missing.
    /// </summary>
    IEnumerator InitDailyPart()
    {
        yield return 1;
        Transform demoItemTrans = m_tran_Daily.FindChild("DemoItem");
        if (demoItemTrans == null)
        {
            yield break;
        }

        Transform tableTrans = m_tran_Daily.Find("MainPart/DragArea/List/Table");

        if (tableTrans != null)
        {
            // Old rows are destroyed, and one more frame passes before new rows are added.
            ClearDragArea(tableTrans);
            yield return 1;
            UITable table = tableTrans.GetComponent<UITable>();

            // Prestige, honor rank and claim state are read once. Changes during the build are not
            // reflected until the next run.
            int curVipValue = netPlayer.GetPerstige();
            int curVipLevel = netPlayer.GetHonorRank();
            bool isCanGet = netPlayer.IsCanGetDailyReward();

            bool refreshByVipValue = true;
            if (m_curVipValue == curVipValue)
            {
                refreshByVipValue = false;
            }

            m_curVipValue = curVipValue;
            int pvpRewardTotalNum = GameConf.Instance.GetPvpRankTemplateNum();
            HLog.LogError("[CTX]--------- pvpRewardTotalNum: " + pvpRewardTotalNum);
            // Builds one row for each rank from the current rank up to the template count,
            // inclusive. Example: rank 3 and 5 templates give ITEM_3, ITEM_4 and ITEM_5, with the
            // first row being the player's current rank. A rank above the count builds no rows.
            for (int i = curVipLevel; i <= pvpRewardTotalNum; i++)
            {
                GameObject item = (GameObject)Instantiate(demoItemTrans.gameObject);
                if (item != null)
                {
                    item.name = ITEM_NAME + i;
                    item.transform.parent = tableTrans;
                    item.transform.localPosition = Vector3.zero;
                    item.transform.localScale = Vector3.one;

                    PvpRankTemplate pvpRankTemplate = GameConf.Instance.GetPvpRankTemplateByHonorLV(i);
                    if(pvpRankTemplate != null)
                    {
                        // The current-rank row gets the current-level captions and a green
                        // background. Higher ranks get the next-level captions and keep the
                        // template background.
                        if (i == curVipLevel)
                        {
                            item.transform.FindChild("Top/title").GetComponent<TotemUILabel>().SetText(new TotemString(10000372));
                            item.transform.FindChild("Top/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000373));
                            item.transform.FindChild("Btm/title").GetComponent<TotemUILabel>().SetText(new TotemString(10000374));
                            item.transform.FindChild("BG").GetComponent<UISprite>().spriteName = "Daily_green";  
                        }
                        else
                        {
                            item.transform.FindChild("Top/title").GetComponent<TotemUILabel>().SetText(string.Empty);
                            item.transform.FindChild("Top/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000383));
                            item.transform.FindChild("Btm/title").GetComponent<TotemUILabel>().SetText(new TotemString(10000378));
                        }

                        // Honor value, rank icon and rank title come from the rank template, for
                        // both current and higher ranks.
                        item.transform.FindChild("Top/Value").GetComponent<TotemUILabel>().SetText(new TotemString(pvpRankTemplate.honor.ToString()));
                        item.transform.FindChild("Top/Icon").GetComponent<UISprite>().spriteName = pvpRankTemplate.str_icon_rank;
                        item.transform.FindChild("Top/Name").GetComponent<TotemUILabel>().SetText(new TotemString(pvpRankTemplate.title_id));

                        Daily_Reward_Info rewards = netPlayer.GetDailyRewardByVip(i);
                        // Reward slots are filled only when VIPLevel is not negative, and
                        // otherwise keep the template contents. The light flag is true only for
                        // the current rank row.
                        if (rewards.VIPLevel >= 0)
                        {
                            if (i == curVipLevel)
                            {
                                SetReward(item.transform.FindChild("Btm/Rewards/Item0"), rewards.rewardType_1, rewards.rewardId_1, rewards.rewardValue_1, true);
                                SetReward(item.transform.FindChild("Btm/Rewards/Item1"), rewards.rewardType_2, rewards.rewardId_2, rewards.rewardValue_2, true);
                                SetReward(item.transform.FindChild("Btm/Rewards/Item2"), rewards.rewardType_3, rewards.rewardId_3, rewards.rewardValue_3, true);
                            }
                            else
                            {
                                SetReward(item.transform.FindChild("Btm/Rewards/Item0"), rewards.rewardType_1, rewards.rewardId_1, rewards.rewardValue_1, false);
                                SetReward(item.transform.FindChild("Btm/Rewards/Item1"), rewards.rewardType_2, rewards.rewardId_2, rewards.rewardValue_2, false);
                                SetReward(item.transform.FindChild("Btm/Rewards/Item2"), rewards.rewardType_3, rewards.rewardId_3, rewards.rewardValue_3, false);
                            }
                        }

                        // Only the current-rank row shows a Click button. Its state follows
                        // IsCanGetDailyReward read at the start of the build.
                        if (i == curVipLevel)
                        {
                            item.transform.FindChild("Click").gameObject.SetActive(true);
                            BoxCollider collider = item.transform.FindChild("Click").GetComponent<BoxCollider>();
                            if (isCanGet)
                            {
                                //           领           取
                                collider.enabled = true;
                                item.transform.FindChild("Click/BG").GetComponent<UISprite>().spriteName = "btn_green_small";
                                item.transform.FindChild("Click/Label").GetComponent<TotemUILabel>().SetText(new TotemString(strGet));
                                UIEventListener.Get(item.transform.FindChild("Click").gameObject).onClick = OnGetDailyReward;
                            }
                            else
                            {
                                //           已   领   取
                                collider.enabled = false;
                                item.transform.FindChild("Click/BG").GetComponent<UISprite>().spriteName = "btn_grey_small";
                                item.transform.FindChild("Click/Label").GetComponent<TotemUILabel>().SetText(new TotemString(strGot));
                            }
                        }
                        else
                        {
                            item.transform.FindChild("Click").gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        // A missing template only logs an error. The cloned row stays in the table
                        // with the template's contents.
                        HLog.LogError("[CTX]--------- SignScreen pvpRankTemplate is null.  index: " + i);
                    }

                    // Requests a table layout and then yields, so rows appear one per frame and
                    // each appears in position.
                    table.repositionNow = true;

                    yield return 1;
                }
            }
        }
        yield return 1;
    }

    /// <summary>
    /// 初始化签到List
    /// </summary>
    void InitSignPart()
    {
        // Example: with 5 signed days and 30 total, indices 4 through 29 are read. With 0 or 1
        // signed days, reading starts at index 0.
        m_listSignReward.Clear();
        m_listSignRewardTag.Clear();

        int firstEachIndex = 0;
        if (m_curSignDays > 1)
        {
            firstEachIndex = m_curSignDays - 1;
        }
        for (int i = firstEachIndex; i < m_totalSign; i++ )
        {
            Sign_Reward_Info info = netPlayer.GetSignRewardByIndex(i);
            // Entries whose days value is below 1 are left out of the list and get no row.
            if (info.days >= 1)
            {
                m_listSignReward.Add(info);
            }
        }

        // The flag is cleared before the coroutine starts, and refrashSignArr sets it back when it
        // finishes.
        m_endFirstAdd = false;
        StartCoroutine(refrashSignArr());
    }

    void OnDisable()
    {
        // Stops any row-building coroutine, so closing the screen mid-build leaves only the rows
        // made so far. The next OnEnable rebuilds through InitTags.
        StopAllCoroutines();
    }

    void Update()
    {
    }

    /// <summary>
    /// Each pass adds a row for every listed day that has no Item_&lt;days&gt; child yet, lays the
    /// table out, then waits 10 seconds and checks again. Example: 26 rewards give 26 rows in the
    /// first pass. The second pass adds nothing unless the table was cleared meanwhile, and the
    /// loop then ends. A repeated day number gets only one row, because the first copy is found by
    /// name.
    /// </summary>
    IEnumerator refrashSignArr()
    {
        Transform table = m_tran_Sign.FindChild("DragArea/List/Table");
        if (table != null)
        {
		    while (true)
		    {
                int times = 0;
                for (int i = 0; i < m_listSignReward.Count; i++)
                {
                    if (table.FindChild("Item_" + m_listSignReward[i].days) == null)
                    {
						AddEachSignReward(table, m_listSignReward[i], m_listSignReward[i].days);
                        times++;
                    }
                }
                if (times > 0)
                {
                    table.GetComponent<UITable>().Reposition();					
					yield return new WaitForSeconds(10);
                }
				else
				{
					break;
				}
            }
        }
		m_endFirstAdd = true;
		HLog.Log("endFirstAdd");
		
    }

    /// <summary>
    /// Here index is the reward's day number, which is also used in the row name that OnSignClick
    /// parses.
    /// </summary>
    void AddEachSignReward(Transform table, Sign_Reward_Info reward, int index)
    {
        GameObject item = (GameObject)Instantiate(m_itemDemo);
        if (item != null)
        {
            item.name = "Item_" + index;
            item.transform.parent = table;
            item.transform.localScale = Vector3.one;
            item.transform.FindChild("Next").active = false;

            // The row for the last day of the cycle hides the first two sprites under BGT.
            if (index == m_totalSign)
            {
                item.transform.FindChild("BGT").GetChild(0).GetComponent<UISprite>().enabled = false;
                item.transform.FindChild("BGT").GetChild(1).GetComponent<UISprite>().enabled = false;
            }
            // A positive picID gives a picture background from the atlas named "sn" + picID +
            // "_Atlas". Otherwise the plain BG_1 background is used.
            if (reward.picID > 0)
            {
                item.transform.FindChild("BG_1").gameObject.SetActive(false);
                item.transform.FindChild("BG_2").gameObject.SetActive(true);
                TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(item.transform.FindChild("BG_2/BGs").GetComponent<UISprite>(), "sn" + reward.picID + "_Atlas");
            }
            else
            {
                item.transform.FindChild("BG_1").gameObject.SetActive(true);
                item.transform.FindChild("BG_2").gameObject.SetActive(false);
                strYouCanGet = new TotemString(36000012).GetSystemString();
            }
            item.transform.FindChild("Top_1").gameObject.SetActive(true);
            item.transform.FindChild("Top_2").gameObject.SetActive(false);
            string str = strTheDay.Replace("*", reward.days.ToString());
            item.transform.FindChild("Top_1/Label").GetComponent<TotemUILabel>().SetText(new TotemString(str));

            // Every row except the one for the current signed day passes light on to its reward
            // slots.
            bool isLight = false;
            if (index != m_curSignDays)
            {
                isLight = true;
            }

            // All three slots start hidden, and each is shown only if its reward value is above
            // zero.
            item.transform.FindChild("Rewards/Item_1").active = false;
            item.transform.FindChild("Rewards/Item_2").active = false;
            item.transform.FindChild("Rewards/Item_3").active = false;
            if (reward.rewardValue_1 > 0)
            {
                item.transform.FindChild("Rewards/Item_1").active = true;
                SetReward(item.transform.FindChild("Rewards/Item_1"), (PRODUCT_TYPE)reward.rewardType_1, reward.rewardId_1, reward.rewardValue_1, isLight);
            }
            if (reward.rewardValue_2 > 0)
            {
                item.transform.FindChild("Rewards/Item_2").active = true;
                SetReward(item.transform.FindChild("Rewards/Item_2"), (PRODUCT_TYPE)reward.rewardType_2, reward.rewardId_2, reward.rewardValue_2, isLight);
            }

            if (reward.rewardValue_3 > 0)
            {
                item.transform.FindChild("Rewards/Item_3").active = true;
                SetReward(item.transform.FindChild("Rewards/Item_3"), (PRODUCT_TYPE)reward.rewardType_3, reward.rewardId_3, reward.rewardValue_3, isLight);
            }

            // reward.text must hold an integer string, because int.Parse throws otherwise. A
            // positive value is used as a text id for the Tips label, and anything else blanks it.
            int text = int.Parse(reward.text);
			if (text > 0)
			{
				item.transform.FindChild("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(text));
			}
			else
			{
				item.transform.FindChild("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
			}

            BoxCollider collider = item.transform.FindChild("Click").GetComponent<BoxCollider>();
            // Example with 4 signed days: if the tag is 0, day 5 is claimable, day 6 (greater than
            // 4+1) is future and day 4 is claimed. If the tag is 1, day 5 (greater than 4+0) is
            // future and day 4 and below are claimed.
            if (m_curSignTag == 0 && index == m_curSignDays + 1)
            {
                //领   取
                collider.enabled = true;
                item.transform.FindChild("Click/BG").GetComponent<UISprite>().spriteName = "btn_green_small";
                item.transform.FindChild("Click/Label").GetComponent<TotemUILabel>().SetText(new TotemString(strGet));
                UIEventListener.Get(item.transform.FindChild("Click").gameObject).onClick = OnSignClick;

                if (reward.picID <= 0)
                {
                    item.transform.FindChild("BG_1/BG").GetComponent<UISprite>().spriteName = "signBG_green";
                }
            }
            else if (index > m_curSignDays + (1 - m_curSignTag))
            {
                //领   取
                collider.enabled = false;
                item.transform.FindChild("Click/BG").GetComponent<UISprite>().spriteName = "btn_grey_small";
                item.transform.FindChild("Click/Label").GetComponent<TotemUILabel>().SetText(new TotemString(strGet));
                if (reward.picID <= 0)
                {
                    item.transform.FindChild("BG_1/BG").GetComponent<UISprite>().spriteName = "signBG_green";
                }
            }
            else
            {
                //已   领   取
                collider.enabled = false;
                item.transform.FindChild("Click/BG").GetComponent<UISprite>().spriteName = "btn_grey_small";
                item.transform.FindChild("Click/Label").GetComponent<TotemUILabel>().SetText(new TotemString(strGot));
                if (reward.picID <= 0)
                {
                    item.transform.FindChild("BG_1/BG").GetComponent<UISprite>().spriteName = "signBG_grey";
                }
            }

        }
        // A layout is requested after every row is added, so the table arranges itself on its next
        // update.
        table.GetComponent<UITable>().repositionNow = true;

    }

    /// <summary>
    /// 清空子节点
    /// </summary>
    /// <param name="table"></param>
    void DestroyAllChild(Transform table)
    {
        if (table != null)
        {
            while (table.childCount > 0)
            {
                Transform child = table.GetChild(0);
                if (child != null)
                {                   
                    DestroyImmediate(child.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Reads the product type and id that SetReward stored on the slot. The press state is passed
    /// to ShowInfoPopUp, so it is called on both press and release.
    /// </summary>
    void OnItemClick(GameObject go, bool state)
    {
        ContentContainer com = go.GetComponent<ContentContainer>();
		if (com != null && uiAttachment.Instance != null)
		{
			PRODUCT_TYPE type = (PRODUCT_TYPE)com.extraValue;
			uiAttachment.Instance.ShowInfoPopUp(type, com.id, 0, string.Empty, Input.mousePosition, state);
		}
    }

    /// <summary>
    /// 设置奖励
    /// </summary>
    void SetReward(Transform item, PRODUCT_TYPE type, int id, int count, bool isLight)
    {
        if (item == null)
        {
            return;
        }

        // The slot and its new collider are moved to z -10, and the collider is 104 by 104.
        item.localPosition = new Vector3(item.localPosition.x, item.localPosition.y, -10);
        // A new BoxCollider and a new ContentContainer are added on every call, even when the slot
        // already has them.
        BoxCollider collider = item.gameObject.AddComponent<BoxCollider>();
        collider.center = new Vector3(collider.center.x, collider.center.y, -10);
        collider.size = new Vector3(104, 104, 1);
        UIEventListener.Get(item.gameObject).onPress = OnItemClick;

        ContentContainer con = item.gameObject.AddComponent<ContentContainer>();
        con.extraValue = (int)type;
        // An id of 0 stores the type value as the id. Example: gold with id 0 stores
        // (int)PRODUCT_TYPE.G in con.id.
        if (id != 0)
		    con.id = id;
        else
            con.id = (int)type;

        // UIDragScrollView is added so a drag that starts on a reward slot still scrolls the list.
        UIDragScrollView dragScrollView = item.gameObject.GetComponent<UIDragScrollView>();
        if (dragScrollView == null)
        {
            dragScrollView = item.gameObject.AddComponent<UIDragScrollView>();
        }

        if (isLight)
        {
            item.FindChild("light").active = true;

        }
        else
        {
            item.FindChild("light").active = false;
        }

        // The atlas is replaced before the switch. Soldier and trainer icons set their sprites
        // through TotemSpriteHelper afterward.
        if (m_matAtlas != null)
            item.FindChild("icon").GetComponent<UISprite>().atlas = m_matAtlas;
        HLog.LogWarning("type = " + type + " count " + count + " id" + id);
        // Resource types use a fixed icon and a white frame with an "X" + count label.
        switch ((int)type)
        {
            case (int)PRODUCT_TYPE.G:
                item.FindChild("icon").GetComponent<UISprite>().spriteName = "resource_gold";
                item.FindChild("BG").GetComponent<UISprite>().spriteName = "frame_white";
                item.FindChild("count").GetComponent<TotemUILabel>().SetText(new TotemString("X" + count.ToString()));
                item.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
                break;
            case (int)PRODUCT_TYPE.E:
                item.FindChild("icon").GetComponent<UISprite>().spriteName = "resource_energy";
                item.FindChild("BG").GetComponent<UISprite>().spriteName = "frame_white";
                item.FindChild("count").GetComponent<TotemUILabel>().SetText(new TotemString("X" + count.ToString()));
                item.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
                break;
            case (int)PRODUCT_TYPE.H:
                item.FindChild("icon").GetComponent<UISprite>().spriteName = "resource_honor";
                item.FindChild("BG").GetComponent<UISprite>().spriteName = "frame_white";
                item.FindChild("count").GetComponent<TotemUILabel>().SetText(new TotemString("X" + count.ToString()));
                item.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
                break;
            case (int)PRODUCT_TYPE.O:
                item.FindChild("icon").GetComponent<UISprite>().spriteName = "resource_diamond";
                item.FindChild("BG").GetComponent<UISprite>().spriteName = "frame_white";
                item.FindChild("count").GetComponent<TotemUILabel>().SetText(new TotemString("X" + count.ToString()));
                item.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
                break;
            case (int)PRODUCT_TYPE.P_EXP:
                item.FindChild("icon").GetComponent<UISprite>().spriteName = "exp";
                item.FindChild("BG").GetComponent<UISprite>().spriteName = "frame_white";
                item.FindChild("count").GetComponent<TotemUILabel>().SetText(new TotemString("X" + count.ToString()));
                item.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
                break;
            case (int)PRODUCT_TYPE.I_SOLDIER:
                // Soldier icons load through an atlas listener that finishes in OnAtlasLoaded, and
                // are scaled to 0.9. Star ranks 1 to 5 pick the frame, and other ranks keep
                // frame_white. The count label is blanked.
                SoldierBaseAttributeTemplate soldierTemp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(id);
                if (soldierTemp != null)
                {
                    TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(item.FindChild("icon").GetComponent<UISprite>(), soldierTemp.id_head_icon, OnAtlasLoaded);
                    item.FindChild("icon").localScale = new Vector3(item.FindChild("icon").localScale.x * 0.9f, item.FindChild("icon").localScale.y * 0.9f, 1);
					string str = "frame_white";
					switch ((int)soldierTemp.star_rank)
					{
						case 1:
							str = "frame_white";
							break;
						case 2:
							str = "frame_green";
							break;
						case 3:
							str = "frame_blue";
							break;
						case 4:
							str = "frame_pink";
							break;
						case 5:
							str = "frame_orange";
							break;
					}
                    item.FindChild("BG").GetComponent<UISprite>().spriteName = str;
                    item.FindChild("count").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
                }
                break;

            // Equipment quality sets the frame, and purple quality uses the pink frame. A missing
            // template leaves the slot as the template drew it.
            case (int)PRODUCT_TYPE.I_EQIUP:
                ItemInfoTemplate infoTemp = GameConf.Instance.GetItemInfoTemplateByID(id);
                if (infoTemp != null)
                {
                    string str = "frame_white";
                    switch (infoTemp.m_ItemLevel)
                    {
                        case ItemQuality.Quality_white:
                            str = "frame_white";
                            break;
                        case ItemQuality.Quality_green:
                            str = "frame_green";
                            break;
                        case ItemQuality.Quality_blue:
                            str = "frame_blue";
                            break;
                        case ItemQuality.Quality_purple:
                            str = "frame_pink";
                            break;
                        case ItemQuality.Quality_orange:
                            str = "frame_orange";
                            break;
                    }
                   item.FindChild("icon").GetComponent<UISprite>().spriteName = infoTemp.m_strIcon;
                    item.FindChild("BG").GetComponent<UISprite>().spriteName = str;
                    item.FindChild("count").GetComponent<TotemUILabel>().SetText(new TotemString("X" + count));
                    item.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
                }
                break;
            case (int)PRODUCT_TYPE.I_CHIP:
                item.FindChild("icon").GetComponent<UISprite>().spriteName = "resource_nullReward";
                item.FindChild("BG").GetComponent<UISprite>().spriteName = "frame_white";
                item.FindChild("count").GetComponent<TotemUILabel>().SetText(new TotemString("X" + count.ToString()));
                item.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
                break;
            // P_NULL, G2 and G3 set only the count label, so the icon and frame stay as the
            // template drew them.
            case (int)PRODUCT_TYPE.P_NULL:
                item.FindChild("count").GetComponent<TotemUILabel>().SetText(new TotemString("X" + count.ToString()));
                break;
            case (int)PRODUCT_TYPE.I_Trainer:
                // Trainer quality 1 to 5 picks the frame the same way soldier star ranks do, and
                // the count is blanked.
                TrainerTemplate trainerTemp = GameConf.Instance.GetTrainerInfoByID(id);
                if (trainerTemp != null)
                {
                    TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(item.FindChild("icon").GetComponent<UISprite>(), trainerTemp.str_head_icon);
					string str = "frame_white";
					switch (trainerTemp.quality)
					{
						case 1:
							str = "frame_white";
							break;
						case 2:
							str = "frame_green";
							break;
						case 3:
							str = "frame_blue";
							break;
						case 4:
							str = "frame_pink";
							break;
						case 5:
							str = "frame_orange";
							break;
					}
                    item.FindChild("BG").GetComponent<UISprite>().spriteName = str;
                    item.FindChild("count").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
                }
                break;
            case (int)PRODUCT_TYPE.G2:
            case (int)PRODUCT_TYPE.G3:
                item.FindChild("count").GetComponent<TotemUILabel>().SetText(new TotemString("X" + count.ToString()));
                break;
        }

    }
    /// <summary>
    /// Listener passed for soldier icons in SetReward. _sprite must be a UISprite, because the cast
    /// throws otherwise.
    /// </summary>
    public void OnAtlasLoaded(LoadingItem item, Object _sprite)
    {
        if (_sprite != null)
        {
            UISprite sprite = (UISprite)_sprite;

            if (item != null)
            {
                // Looks up the cached atlas by the loading id. It zeroes the top and right padding
                // of the sprite with that name, switches the atlas shader, and shows the atlas's
                // first sprite.
                GameObject obj = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);
                if (obj != null)
                {
                    UIAtlas atlas = obj.GetComponent<UIAtlas>();
                    atlas.GetSprite(item.m_id).paddingTop = 0;
                    atlas.GetSprite(item.m_id).paddingRight = 0;

                    atlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
                    sprite.atlas = atlas;
                    if (atlas.spriteList.Count > 0)
                    {
                        sprite.spriteName = atlas.spriteList[0].name;
                    }
                    sprite.enabled = true;
                }
            }

            // Pixel-perfect sizing runs whenever a sprite is passed, even when no atlas was found.
            sprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// 领取每日奖励按钮
    /// </summary>
    void OnGetDailyReward(GameObject go)
    {
        // Shares clickTime with OnSignClick, so a press within 3 seconds of either button is
        // ignored. Example: a press at 10.0 s sends, one at 12.5 s is dropped, one at 13.1 s
        // passes. The time is stored even when no reward can be taken.
        float nowTime = Time.realtimeSinceStartup;
        if (nowTime - clickTime > 3.0f)
        {
            clickTime = nowTime;
            if (netPlayer.IsCanGetDailyReward())
            {
                pNet.Instance.SendGetDailyLoginRewardRequest();
            }
        }
    }

    /// <summary>
    /// 选择标签，切换标签事件
    /// </summary>
    void OnTagClick(GameObject go)
    {

        HLog.Log(">>>type  curType = " + go.name.Substring(go.name.IndexOf("tag_") + 1) + " name " + go.name);
        // The number after the 4-character "tag_" prefix is taken as the tag index, so "tag_2"
        // gives 2.
        int curType = int.Parse(go.name.Substring(go.name.IndexOf("tag_") + 4));
        if (curType != (int)m_curType)
        {
            // The cast needs SignType values to match tag indices, which InitTags also needs when
            // it compares i with (int)m_curType.
            m_curType = (SignType)curType;
            InitTags(false);
        }
    }

    /// <summary>
    /// 签到事件
    /// </summary>
    void OnSignClick(GameObject go)
    {
        // Uses the same 3-second throttle and shared timestamp as OnGetDailyReward.
        float nowTime = Time.realtimeSinceStartup;
        if (nowTime - clickTime > 3.0f)
        {
            clickTime = nowTime;
            // The button's parent is the sign row, so a row named Item_7 gives day 7 from the text
            // after the 5-character "Item_" prefix.
            int day = int.Parse(go.transform.parent.name.Substring(go.transform.parent.name.IndexOf("Item_") + 5));
            if (day > 0)
            {
                HLog.Log("SignScreen OnSignClick day = " + day);
                pNet.Instance.SendSignRequest(day);
            }
        }
    }


    /// <summary>
    /// 兑换礼包按钮
    /// </summary>
    void OnExchangeGiftClick(GameObject go)
    {
		// Non-empty input is sent as the gift code and the input label is cleared. The result
		// comes back through NotifyExchangeResult.
		TotemUILabel idLab = m_tran_Exchange.FindChild("InputCodeID/ID").GetComponent<TotemUILabel>();
		if (null != idLab)
		{
			string id = idLab.GetText();
			if (id != string.Empty)
			{
				pNet.Instance.SendExchangeGiftRequest(id);
				HLog.LogWarning("   strID : " + id);
				idLab.SetText(new TotemString(string.Empty));
			}
		}
		
		
    }

    /// <summary>
    /// 激活码兑换结果通知
    /// </summary>
    /// <param name="result"></param>
    public void NotifyExchangeResult(int result)
    {
        // Results 0 to 3 each map to a text id. Any other result shows an empty message.
        string msg = string.Empty;
        if (result == 0)
        {
            msg = GameConf.Instance.GetRandomTextByID(10000534);
        }
        else if (result == 1)
        {
            msg = GameConf.Instance.GetRandomTextByID(10000536);
        }
        else if (result == 2)
        {
            msg = GameConf.Instance.GetRandomTextByID(10000539);
        }
        else if (result == 3)
        {
            msg = GameConf.Instance.GetRandomTextByID(10000535);
        }
        NotifyScreen.Instance.ShowMessage(msg);
    }



    /// <summary>
    /// Indexes m_listSignReward directly, so sign_index must be within the list.
    /// </summary>
    bool IsLoopSign(int sign_index)
    {
        if (m_listSignReward[sign_index].days > MAX_DAYS_CONFIG_REWARD)
        {
            return true;
        }
        return false;
    }

    void OnClose(GameObject go)
    {
        // Sign rows are destroyed on close, so the next opening starts with an empty table.
        Transform table = m_tran_Sign.FindChild("DragArea/List/Table");
        if (table != null)
        {
            DestroyAllChild(table);
            table.GetComponent<UITable>().Reposition();
        }
        // Deactivating the object triggers OnDisable, which stops any row-building coroutine still
        // running.
        gameObject.SetActive(false);
    }
}
