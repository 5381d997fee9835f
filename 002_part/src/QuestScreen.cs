/*
 * Runs a quest panel with three tabs, in which each quest row shows its progress, its rewards and
 * a submit or jump button. When the panel is enabled it registers itself with uiQuestMgr, sets the
 * current screen state, refreshes the manager's quest lists and calls Init with a tab chosen from
 * the completed quests. Init repaints the tabs through InitTag and rebuilds m_questList. It then
 * gives the count to a ListManager, which calls ResetItemDataFuc to fill each row through
 * InitQuestList2 and InitQuestItem. Each row stores its quest id in a ContentContainer, and the
 * submit and jump handlers read that id back from the button's parent. Update releases
 * uiQuestMgr's LOCKSUBMIT flag after three seconds, and OnDisable destroys the rows and clears the
 * cached lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class QuestScreen : EventMonoBehavior
{
    private GameObject[] m_grpCondition = new GameObject[2];

    /// <summary>
    /// Tab roots, filled in OnEnable from SelectTag/tag0 to tag2. Each index is the tab number that
    /// OnTagClick parses from the object name and that InitTag compares with its curType argument.
    /// </summary>
    private GameObject[] m_arrGrpTags = new GameObject[3];
    /// <summary>
    /// Label values for the three tabs, in the same order as m_arrGrpTags. They hold the same three
    /// values Awake uses, and InitTag redraws them in yellow or in b89304 colour markup depending
    /// on selection.
    /// </summary>
    private int[] m_arrTagStr = new int[] { 10000002, 10000003, 10000065 };

    /// <summary>
    /// Cached copies filled only by RefrashAllQuestList and cleared in OnDisable. The rows are
    /// built from m_questList, not from these.
    /// </summary>
    private List<ConfQuest> m_listCurMain = new List<ConfQuest>();
    public List<ConfQuest> m_listDaily = new List<ConfQuest>();
    public List<ConfQuest> m_listBranch = new List<ConfQuest>();
    /// <summary>
    /// Source for the visible rows. The index that ListManager passes to ResetItemDataFuc indexes
    /// this list, and InitQuestList rebuilds it on every Init.
    /// </summary>
    private List<ConfQuest> m_questList = new List<ConfQuest>();

    private GameObject m_QuestMain;
    public GameObject m_grpModelItem;



    private GameObject m_grpMSG;
    private GameObject m_btnNext;

    private GameObject m_grpReward;

    /// <summary>
    /// Current tab. Init folds eBranch into eMain, so once Init returns this holds eMain or eDaily.
    /// OnTagClick sets eBranch only for the moment before it calls Init.
    /// </summary>
    eQuestType m_curType;

    public eQuestType CurType
    {
        get
        {
            return m_curType;
        }
    }

    /// <summary>
    /// The only shown access to m_curType from outside the class is this read-only property.
    /// </summary>
    private int m_curDetailIndex;

    private string[] m_arrDetail;

    /// <summary>
    /// Sprite for an unselected tab. InitTag uses "tip_select" for the selected one.
    /// </summary>
    private const string TAG_NAME = "tip_";
    private const int COMPLETE_QUEST_TIMES_TO_SHOW_DOOR_HAND = 2;
    // Use this for initialization
    void Awake()
    {
        // The row callback is registered once here. Every later RefreshData on this ListManager
        // fills rows through ResetItemDataFuc.
        Transform tran = transform.Find("ItemList");
        ListManager listmanager = tran.GetComponent<ListManager>();
        listmanager.SetResetItemDataFuc(ResetItemDataFuc);

        // The three tab labels get plain text here. InitTag overwrites them with coloured text
        // each time Init runs.
        TotemUILabel uitexttag0 = transform.FindChild("SelectTag/tag0/Label").GetComponent<TotemUILabel>();
        uitexttag0.SetText(new TotemString(10000002));

        TotemUILabel uitexttag1 = transform.FindChild("SelectTag/tag1/Label").GetComponent<TotemUILabel>();
        uitexttag1.SetText(new TotemString(10000003));

        TotemUILabel uitexttag2 = transform.FindChild("SelectTag/tag2/Label").GetComponent<TotemUILabel>();
        uitexttag2.SetText(new TotemString(10000065,Color.white));

        //奖励
        TotemUILabel uitextreward_label = transform.FindChild("ItemList/ItemDemo/reward_label").GetComponent<TotemUILabel>();
        // Set on the ItemDemo row under ItemList.
        uitextreward_label.SetText(new TotemString(10000117));

        //任务中心
        TotemUILabel uitexttitle = transform.FindChild("title/Label").GetComponent<TotemUILabel>();
        uitexttitle.SetText(new TotemString(10000001));

        TotemUILabel uitextNoQuestHint= transform.FindChild("NoQuestHint").GetComponent<TotemUILabel>();
        // The hint text is wrapped in b0ef29 NGUI colour markup. InitQuestList shows it only when
        // m_questList is empty.
        uitextNoQuestHint.SetText(new TotemString("[b0ef29]") + new TotemString(10000626) + new TotemString("[-]"));

        // The click handler is attached to the first child of Close, not to Close itself.
        GameObject close = transform.FindChild("Close").GetChild(0).gameObject;
        UIEventListener.Get(close).onClick = OnCloseClick;

        // Collider of the close button. HideSumitItem disables it during a submit; Init,
        // repositionList and Update turn it back on.
        m_closeBox = transform.FindChild("Close/Sprite (btn_close_circle)").GetComponent<BoxCollider>();
    }


    void OnEnable()
    {

        // OnDisable sets this back to null, so the manager holds a reference only while the panel
        // is enabled.
        uiQuestMgr.Instance.Questscreen = this;
        RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.QUEST_SCREEN;
        // Default tab. Init below replaces it with the type worked out from the completed quests.
        m_curType = eQuestType.eMain;
        uiQuestMgr.Instance.HasNew = false;


        // The tabs are looked up on every enable, and InitTag skips any entry that is null.
        m_arrGrpTags[0] = transform.FindChild("SelectTag").FindChild("tag0").gameObject as GameObject;
        m_arrGrpTags[1] = transform.FindChild("SelectTag").FindChild("tag1").gameObject as GameObject;
        m_arrGrpTags[2] = transform.FindChild("SelectTag").FindChild("tag2").gameObject as GameObject;

        eQuestType curType = eQuestType.eMain;
        // curType is overwritten for each completed quest, so the last one decides it. For
        // example, [main quest, daily quest] gives eDaily, [daily, branch] gives eMain, and an
        // empty list leaves eMain.
        foreach (ConfQuest quest in uiQuestMgr.Instance.m_listCompleteQuest)
        {
            if (quest.m_eQuestType == (int)eQuestType.eMain || quest.m_eQuestType == (int)eQuestType.eBranch)
            {
                curType = eQuestType.eMain;
            }
            else
            {
                curType = eQuestType.eDaily;
            }
        }
        // The manager's lists must be refreshed before Init, because InitQuestList reads
        // m_listCurMainQuest, m_listCurBranchQuest and m_listCurDailyQuest.
        uiQuestMgr.Instance.FillAllQuestList(true);
        ListManager listmanager = transform.Find("ItemList").GetComponent<ListManager>();
        // Scroll position is reset before the list is repopulated, in the same way as in
        // OnTagClick.
        listmanager.ResetPostion();
        Init((int)curType);

        if (uiAttachment.Instance.bIsHonorRankLevelUp)
        {
            // The level-up popup is shown with the local player's current honor rank whenever
            // uiAttachment reports a rank-up at enable time.
            HonorRankLevelUp.Instance.ShowHonorRankLevelUp(PNet.pNet.Instance.GetLocalPlayer().GetHonorRank());
        }
        StartCoroutine(PostTutorial());

    }

    IEnumerator PostTutorial()
    {
        // The screen id is read after the half-second wait, not when the coroutine starts.
        yield return new WaitForSeconds(0.5f);
        int screen_id = (int)RootScript.Instance.CurrentScreen;
        this.PostMessage(new TutorialScreenEvent(screen_id));
    }

    void OnCloseClick(GameObject go)
    {
    }

    void OnDisable()
    {
        // Rows under the grid are destroyed so that the next enable starts from an empty grid.
        Transform table = transform.Find("ItemList/ScrollView/Grid");
        DestroyAllChildren(table);
        m_listDaily.Clear();
        m_listCurMain.Clear();
        m_listBranch.Clear();
        // Undoes the screen state that OnEnable set.
        RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.MAINUI_SCREEN;
        uiQuestMgr.Instance.Questscreen = null;
    }

    /// <summary>
    /// Copies the manager's current lists into the cached lists. m_questList is not touched, so the
    /// rows change only on the next InitQuestList.
    /// </summary>
    public void RefrashAllQuestList()
    {
        m_listDaily.Clear();
        m_listCurMain.Clear();
        m_listBranch.Clear();
        m_listCurMain.AddRange(uiQuestMgr.Instance.m_listCurMainQuest);
        m_listDaily.AddRange(uiQuestMgr.Instance.m_listCurDailyQuest);
        m_listBranch.AddRange(uiQuestMgr.Instance.m_listCurBranchQuest);
    }

    public void Init(int curType)
    {
        // Re-enables the close collider in case HideSumitItem disabled it during a submit.
        m_closeBox.enabled = true;
        m_curType = (eQuestType)curType;

        // The branch tab shares the main list, because InitQuestList merges main and branch quests
        // when m_curType is eMain. InitTag still receives the original argument, so the highlight
        // compares its integer value with the tab index.
        if (m_curType == eQuestType.eBranch)
        {
            m_curType = eQuestType.eMain;
        }

        InitTag(curType);
        InitQuestList();
    }

    public void InitQuestList()
    {
        // The list is rebuilt from scratch. A type other than eMain or eDaily leaves it empty,
        // which shows the hint.
        m_questList.Clear();
        if (m_curType == eQuestType.eMain)
        {
            // Main quests are added first and branch quests second, then everything is sorted. The
            // final order comes only from QuestComparer.
            m_questList.AddRange(uiQuestMgr.Instance.m_listCurMainQuest);
            m_questList.AddRange(uiQuestMgr.Instance.m_listCurBranchQuest);

            //此处需要按类型排序
            m_questList.Sort(new QuestComparer());
        }
        else if (m_curType == eQuestType.eDaily)
        {
            m_questList.AddRange(uiQuestMgr.Instance.m_listCurDailyQuest);
            //此处需要按类型排序
            m_questList.Sort(new QuestComparer());
        }
        // Logs the row count at error level on every rebuild.
        HLog.LogError("   m_questList.count  " + m_questList.Count);

        Transform NoQuestHint = transform.FindChild("NoQuestHint");
        if (NoQuestHint != null)
        {
            if (m_questList.Count <= 0)
            {
                NoQuestHint.gameObject.SetActive(true);
            }
            else {
                NoQuestHint.gameObject.SetActive(false);
            }
        }
        // ListCount and RefreshData get the same count, and ListManager then calls
        // ResetItemDataFuc for the rows it lays out.
        transform.Find("ItemList").GetComponent<ListManager>().ListCount = m_questList.Count;
        transform.Find("ItemList").GetComponent<ListManager>().RefreshData(m_questList.Count);
    }

    /*------------------------------------------------------------------------------
    --函数名  :  ResetItemDataFuc
    --描述    :  更新列表前会调用
    --参数    :  对象GameObject，索引index
    --返回值  :  无
    ------------------------------------------------------------------------------*/
    private void ResetItemDataFuc(GameObject go, int index)
    {
        // This is the callback handed to ListManager in Awake, and it only forwards to
        // InitQuestList2.
        InitQuestList2(go, index);
    }

    /*------------------------------------------------------------------------------
    --函数名  :  InitQuestList2
    --描述    :  初始化任务列表项
    --参数    :  对象GameObject，索引index
    --返回值  :  无
    ------------------------------------------------------------------------------*/
    private void InitQuestList2(GameObject go, int index)
    {
        // An index past the end of m_questList leaves the row as it is.
        if (m_questList.Count > index)
        {
            ConfQuest curQuest = m_questList[index];
            // The server-side quest record is found by the config quest id and wrapped in a new
            // quest_info, which is passed to both the progress text and the submit check.
            PNet.quest_info quest = new PNet.quest_info(uiQuestMgr.Instance.m_listAllPnetQuest[curQuest.m_iQuestID]);

            string curValue = GetQuestValue(curQuest, quest);
            // Whether the submit button appears is decided by uiQuestMgr.IsCanSubmit, not by the
            // private IsCanSubmit in this class.
            bool isCanSub = uiQuestMgr.Instance.IsCanSubmit(curQuest, quest);
            // Built from the quest's position and id. For example, position 2 and quest 501 give
            // "2quest_501".
            string item_name = m_questList.IndexOf(curQuest) + "quest_" + curQuest.m_iQuestID;

            InitQuestItem(go, curQuest, quest, curValue, item_name, isCanSub);
            // The quest id is stored on the row itself. OnSubmitQuest and OnJumpScreenClick read
            // it through the button's parent, so the Submit button must stay a direct child of the
            // row.
            ContentContainer container = go.GetComponent<ContentContainer>();
            if (container == null)
            {
                container = go.AddComponent<ContentContainer>();
            }
            container.id = quest.quest_id;
        }
    }
    /*------------------------------------------------------------------------------
    --函数名  :  InitQuestItem
    --描述    :  初始化每个任务
    --参数    :  item,myQuest,quest,_value,item_name,isCanSub
    --返回值  :  无
    ------------------------------------------------------------------------------*/
    private void InitQuestItem(GameObject item, ConfQuest myQuest, PNet.quest_info quest, string _value, string item_name, bool isCanSub)
    {
        //任务名称  
        TotemUILabel questName = item.transform.FindChild("QuestName").GetComponent<TotemUILabel>();
        // The quest name is wrapped in the same b0ef29 colour markup that Awake uses for the
        // no-quest hint.
        questName.SetText(new TotemString("[b0ef29]") + new TotemString(myQuest.m_strQuestName) + new TotemString("[-]"));

        //条件说明
        TotemUILabel condition = item.transform.FindChild("condition").GetComponent<TotemUILabel>();
        condition.SetText(new TotemString(myQuest.m_strQuestRequire));

        //标识
        UISprite sign = item.transform.Find("Sign").GetComponent<UISprite>();
        // The badge sprite depends on the quest type. A type outside these three leaves the sprite
        // name as it was.
        if (myQuest.m_eQuestType == (int)eQuestType.eMain)
        {
            sign.spriteName = "Main";
        }
        else if (myQuest.m_eQuestType == (int)eQuestType.eBranch)
        {
            sign.spriteName = "Branch";
        }
        else if (myQuest.m_eQuestType == (int)eQuestType.eDaily)
        {
            sign.spriteName = "Daily";
        }
        sign.MakePixelPerfect();

        // Exactly four reward slots are always filled. A quest with two rewards passes default
        // RewardComplete values for slots 2 and 3, and InitRewardItem decides how those are shown.
        for (int i = 0; i < 4; i++)
        {
            ConfQuest.RewardComplete reward_3 = new ConfQuest.RewardComplete();
            if (myQuest.m_listRewardComplete.Count > i)
            {
                reward_3 = myQuest.m_listRewardComplete[i];
            }
            PNet.ItemInfo quest0;

            quest0 = new PNet.ItemInfo();
            // The reward type is narrowed to a byte to fit ItemInfo.type.
            quest0.type = (byte)reward_3.m_eRewardType;

            quest0.id = reward_3.m_iRewardID;
            quest0.value = reward_3.m_iRewardValue;

            // Slots are found by the names Item_0 to Item_3 under RewardList.
            GameObject rewardIcon0 = item.transform.Find("RewardList/Item_" + i).gameObject;
            if (null != rewardIcon0)
            {
                uiAttachment.Instance.InitRewardItem(rewardIcon0, quest0);
            }
        }

        //当前完成度
        GameObject value = item.transform.FindChild("Value").gameObject;
        // The progress label is always activated, even when GetQuestValue returns an empty string,
        // as it does for completion type 3.
        value.SetActive(true);
        value.GetComponent<TotemUILabel>().SetText(_value);

        //完成按钮
        GameObject item_bg = item.transform.FindChild("Submit").gameObject;
        UISprite btn_BG = item_bg.transform.FindChild("BG").GetComponent<UISprite>();
        BoxCollider itembc = item_bg.GetComponent<BoxCollider>();
        TotemUISound uiSound = item_bg.GetComponent<TotemUISound>();
        TotemUILabel btn_Label = item_bg.transform.Find("Label").GetComponent<TotemUILabel>(); ;

        // The previous handler is cleared first, so a row whose quest has jumpType 0 keeps no
        // earlier submit or jump action.
        UIEventListener.Get(item_bg).onClick = null;

        //任务直接做完  提交按钮生效
        if (isCanSub == true)
        {
            // A submittable quest gets a green button with a collider and the OnSubmitQuest
            // handler.
            itembc.enabled = true;
            item_bg.SetActive(true);
            btn_BG.spriteName = "btn_green_small";
            btn_Label.SetText(new TotemString(10000005));
            UIEventListener.Get(item_bg).onClick = OnSubmitQuest;
        }

        //未完成状态  显示前往按钮
        else
        {
            if (null != uiSound)
            {
                // Every button that cannot submit has its click sound switched off.
                uiSound.enabled = false;
            }
            //任务中存在 前往链接
            if (myQuest.m_jumpType == 1)
            {
                itembc.enabled = true;
                btn_BG.spriteName = "btn_blue_small";
                btn_Label.SetText(new TotemString (36000182));
                item_bg.SetActive(true);
                UIEventListener.Get(item_bg).onClick = OnJumpScreenClick;
            }
            else if (myQuest.m_jumpType == 0)
            {
                item_bg.SetActive(false);
            }
        }
        btn_BG.MakePixelPerfect();
    }

    //重新调整列表位置
    private IEnumerator repositionList()
    {
        // Each yield return 1 waits one frame. The table is repositioned first, and only a frame
        // later is the scroll view dragged back to the top and the close collider enabled.
        yield return 1;
        GameObject table = transform.FindChild("ItemList").transform.FindChild("table").gameObject;
        UITable uiTable = table.GetComponent<UITable>();
        uiTable.repositionNow = true;
        yield return 1;//必须等一帧 否则坐标会异常
        UIScrollView _uiScrollView = transform.FindChild("ItemList").GetComponent<UIScrollView>();
        _uiScrollView.SetDragAmount(0, 0, false);
        _uiScrollView.ResetPosition();
        m_closeBox.enabled = true;
    }

    //取得当前任务的值
    private string GetQuestValue(ConfQuest myQuest, PNet.quest_info quest)
    {
        // Only the first completion condition is read, so a quest with no conditions throws here.
        // The result is a green text prefix followed by "current/target". For example, progress 3
        // towards 10 gives the prefix plus "3/10".
        string _value = string.Empty;
        if (myQuest.m_listCompleteQuest[0].m_eCompleteType == 14)
        {
            // Any exception while reading the item dictionary falls back to the server-reported
            // progress, which is the same text as the else branch.
            try
            {
                // For type 14 the local item count is preferred over the server value when
                // CompoundMgr knows the item.
                if (CompoundMgr.Instance.m_ItemDic.ContainsKey(myQuest.m_listCompleteQuest[0].m_iCompleteID))
                {
                    PNet.ItemData itemData = CompoundMgr.Instance.m_ItemDic[myQuest.m_listCompleteQuest[0].m_iCompleteID];
                    _value = new TotemString(36000181, Color.green).GetSystemString() + itemData.itemCount.ToString() + "/" + myQuest.m_listCompleteQuest[0].m_iCompleteValue.ToString();
                }
                else
                {
                    _value = new TotemString(36000181, Color.green).GetSystemString() + quest.quest_complete_value[0].ToString() + "/" + myQuest.m_listCompleteQuest[0].m_iCompleteValue.ToString();
                }
            }
            catch (Exception)
            {
                _value = new TotemString(36000181, Color.green).GetSystemString() + quest.quest_complete_value[0].ToString() + "/" + myQuest.m_listCompleteQuest[0].m_iCompleteValue.ToString();
            }
        }
        else if (myQuest.m_listCompleteQuest[0].m_eCompleteType == 34)//强化装备
        {
            // For type 34, count the player's equipment whose enhance template has the class id
            // named by the condition. For example, two matching items out of five with a target of
            // 3 gives "2/3".
            int count = 0;
            if (GameController.Instance.LocalPlayer.PNetPlayer.GetUserEquipmentList().Count > 0)
            {
                List<PNet.UserEquipmentInfo> equitList = GameController.Instance.LocalPlayer.PNetPlayer.GetUserEquipmentList();

                for (int i = 0; i < equitList.Count; i++)
                {
                    EquipEnhanceTemplate equipEnhTempl = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(equitList[i].equip_id);
                    if (equipEnhTempl != null)
                    {
                        if (equipEnhTempl.equipClassID == myQuest.m_listCompleteQuest[0].m_iCompleteID)
                        {
                            count += 1;
                        }
                    }
                }
            }
            _value = new TotemString(36000181, Color.green).GetSystemString() + count.ToString() + "/" + myQuest.m_listCompleteQuest[0].m_iCompleteValue.ToString();
        }
        else if (myQuest.m_listCompleteQuest[0].m_eCompleteType == 3)
        {
            //不在这里显示内容
            _value = string.Empty;
        }
        else if (myQuest.m_listCompleteQuest[0].m_eCompleteType == 16)//获得指定兵魂
        {
            // Starts from the first evolved form of the required soldier. The loop below advances
            // up to four more evolution steps and stops when a form is owned or the id becomes 0.
            int solderId = GameController.Instance.EvolutionSoldierId(myQuest.m_listCompleteQuest[0].m_iCompleteID);
            bool isSoldier = GameController.Instance.HasSoldierInMyBarrack(solderId);

            for (int i = 0; i < 4; i++)
            {
                if (!isSoldier && (solderId != 0))
                {
                    solderId = GameController.Instance.EvolutionSoldierId(solderId);
                    isSoldier = GameController.Instance.HasSoldierInMyBarrack(solderId);
                }
                if (isSoldier)
                {
                    break;
                }
            }
            // The required soldier itself also counts. The progress is therefore binary, either
            // "1/1" or "0/1".
            if (GameController.Instance.HasSoldierInMyBarrack(myQuest.m_listCompleteQuest[0].m_iCompleteID) || isSoldier)
            {
                _value = new TotemString(36000181, Color.green).GetSystemString() + "1/1";
            }
            else
            {
                _value = new TotemString(36000181, Color.green).GetSystemString() + "0/1";
            }
        }
        else
        {
            // All other completion types show the first value reported by the server against the
            // configured target.
            _value = new TotemString(36000181, Color.green).GetSystemString() + quest.quest_complete_value[0].ToString() + "/" + myQuest.m_listCompleteQuest[0].m_iCompleteValue.ToString();
        }
        return _value;
    }

    public void InitTag(int curType)
    {
        // Every tab gets OnTagClick, a label colour and a sprite. The tab whose index equals
        // curType is drawn as selected.
        for (int i = 0; i < m_arrGrpTags.Length; i++)
        {
            if (m_arrGrpTags[i] != null)
            {
                TotemUILabel label = m_arrGrpTags[i].transform.FindChild("Label").GetComponent<TotemUILabel>();
                UISprite pic = m_arrGrpTags[i].transform.FindChild("pic").GetComponent<UISprite>();
                UIEventListener.Get(m_arrGrpTags[i]).onClick = OnTagClick;
                if (curType == i)
                {
                    label.SetText(new TotemString(m_arrTagStr[i], Color.yellow));
                    pic.spriteName = "tip_select";
                }
                else
                {
                    label.SetText(new TotemString("[b89304]") + new TotemString(m_arrTagStr[i]) + new TotemString("[-]"));
                    pic.spriteName = TAG_NAME;
                }
                Transform uiSign = m_arrGrpTags[i].transform.FindChild("sign");
                if (uiSign != null)
                {
                    // When NewBranchQuestCount is above zero, the count badge appears on every tab
                    // other than the current one. OnTagClick clears the count when tab 1 is
                    // clicked.
                    if (GameController.Instance.NewBranchQuestCount > 0 && curType != i)
                    {
                        uiSign.gameObject.SetActive(true);
                        uiSign.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(GameController.Instance.NewBranchQuestCount.ToString()));
                    }
                    else
                    {
                        uiSign.gameObject.SetActive(false);
                    }
                }
                // Locked tabs are hidden. Nothing in this method activates a tab again once it has
                // been hidden.
                if (uiQuestMgr.Instance.m_isTagUnlock[i] == false)
                {
                    m_arrGrpTags[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// The container's extraValue is read as the product type and its id as the item id. The popup
    /// is placed at the current mouse position.
    /// </summary>
    private void OnRewardIconClick(GameObject go, bool state)
    {
        ContentContainer container = go.GetComponent<ContentContainer>();
        if (container != null && uiAttachment.Instance != null)
        {
            PRODUCT_TYPE type = (PRODUCT_TYPE)container.extraValue;
            uiAttachment.Instance.ShowInfoPopUp(type, container.id, 0, string.Empty, Input.mousePosition, state);
        }
    }

	/// <summary>
	/// Load callback for an atlas. It points the given sprite at the cached atlas prefab with the
	/// id item.m_id and shows the atlas's first sprite.
	/// </summary>
	public void OnAtlasLoaded(LoadingItem item,UnityEngine.Object _sprite)
	{
		if(_sprite != null)
		{
			UISprite tempSprite=_sprite as UISprite;
			
			
			if(item != null)
			{
				GameObject spritePrefab=ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);
				if(spritePrefab != null )
				{
					UIAtlas atlas= spritePrefab.GetComponent<UIAtlas>();
					// The padding of the sprite named by item.m_id is zeroed on both sides, and
					// the atlas material is switched to the Unlit/Transparent Colored shader.
					atlas.GetSprite(item.m_id).paddingTop=0;	
					atlas.GetSprite(item.m_id).paddingRight=0;	
					atlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
					tempSprite.atlas=atlas;
					if(atlas.spriteList.Count>0)
					{
						tempSprite.spriteName = atlas.spriteList[0].name;
					}
					tempSprite.enabled = true;
				}
			}
			tempSprite.MakePixelPerfect();
			// The scale is multiplied rather than set, so two calls on the same sprite leave it at
			// 0.09 of its size.
			tempSprite.transform.localScale*=0.3f;

		}
	}

    //点击标签
    private void OnTagClick(GameObject go)
    {
        if (go != null)
        {
            // The number after "tag" in the object name is parsed, so "tag2" gives 2. A name with
            // no digits after "tag" makes int.Parse throw.
            int curTag = int.Parse(go.name.Substring(go.name.IndexOf("tag") + 3));
            HLog.Log("547-----------click tag = " + curTag);
            if (curTag == 1)
            {
                // The badge count is cleared even when tab 1 is already the current tab.
                GameController.Instance.NewBranchQuestCount = 0;
            }
            if (curTag != (int)m_curType)
            {
                // A tab number outside 0 to 2 leaves m_curType unchanged, but the list is still
                // reset and rebuilt.
                switch (curTag)
                {
                    case 0:
                        m_curType = eQuestType.eMain;
                        break;
                    case 1:
                        m_curType = eQuestType.eBranch;
                        break;
                    case 2:
                        m_curType = eQuestType.eDaily;
                        break;
                }
                Transform tran = transform.Find("ItemList");
                ListManager listmanager = tran.GetComponent<ListManager>();
                listmanager.ResetPostion();

                Init((int)m_curType);
            }
        }
    }

    //点击对应的功能进行跳转
    private void OnJumpScreenClick(GameObject go)
    {
        // The quest id comes from the ContentContainer on the row that holds the button, and
        // defaults to 0 when the row has none.
        int id = 0;
        ContentContainer container = go.transform.parent.GetComponent<ContentContainer>();
        if (container != null)
        {
            id = container.id;
        }

        ConfQuest quest = GameConf.Instance.GetQuestByID(id);
        if (quest == null)
        {
            return;
        }
        // The quest config gives a target screen state and two extra values whose meaning depends
        // on that screen.
        RootScript.SCREEN_STATE jumpScreen_0 = (RootScript.SCREEN_STATE)quest.m_jumpValue_0;
        int jumpScreen_1 = quest.m_jumpValue_1;
        int jumpScreen_2 = quest.m_jumpValue_2;
        HLog.LogError(" m_jumpScreen_0 : " + jumpScreen_0 + " m_jumpScreen_1 : " + jumpScreen_1 + " m_jumpScreen_2 : " + jumpScreen_2);
        //跳转
        //切换ui
        gameObject.SetActive(false);
        // By this point the quest panel has been deactivated, and OnDisable has reset
        // CurrentScreen. For MAINUI_SCREEN, closing the panel is the whole jump.
        if (jumpScreen_0 != RootScript.SCREEN_STATE.MAINUI_SCREEN)
        {
            uiAttachment.Instance.SetMainUIScreenActive(false);
            if (jumpScreen_0 == RootScript.SCREEN_STATE.POWER_SPRING)
            {
                if (null != RootScript.Instance && null != RootScript.Instance.PowerSpringScreen)
                {
                    RootScript.Instance.PowerSpringScreen.SetActive(true);
                }
            }
            else if (jumpScreen_0 == RootScript.SCREEN_STATE.ACTIVITY_SCREEN)
            {
                if (null != RootScript.Instance)
                {
                    // The first extra value selects the activity type.
                    RootScript.Instance.OpenActivityScreen((ACTIVITY_TYPE)jumpScreen_1);
                }
            }
            else if (jumpScreen_0 == RootScript.SCREEN_STATE.PVE_ENTRANCE)
            {
                if (null != RootScript.Instance && null != RootScript.Instance.m_pve_entrance)
                {
                    RootScript.Instance.m_pve_entrance.SetActive(true);
                }
            }
            else if (jumpScreen_0 == RootScript.SCREEN_STATE.INSTANCE_SCREEN)
            {
                // The first extra value selects the instance type.
                uiAttachment.Instance.ShowInstanceScreen((InstanceType)jumpScreen_1);
            }

            //对于培育兵魂跳转需要后台传过来默认兵魂对应的id
            else if (jumpScreen_0 == RootScript.SCREEN_STATE.SOLDIER_DETAIL)
            {
                // The soldier detail jump needs a tag in jumpScreen_1. A jumpScreen_2 of 0 uses
                // the player's first selected soldier, and any other value is mapped from a
                // soldier id to the user's soldier id.
                if (null != RootScript.Instance && jumpScreen_1 > 0)
                {
                    int userSoldierID = 0;

                    //表示兵魂界面需要采用默认兵魂  并不需要选中某个兵魂
                    if (jumpScreen_2 == 0)
                    {
                        userSoldierID = GameController.Instance.GetLocalPlayer().SelectedSoldiers[0].userSoldierId;
                    }
                    else
                    {
                        userSoldierID = DataSaver.GetUserSoldierIDBySoldierID(jumpScreen_2);
                    }
                    HLog.LogError("  soldier_id : " + jumpScreen_2 + "  user_solider_id : " + userSoldierID);
                    RootScript.Instance.ShowSoldierDetailInfo(userSoldierID, (TAG_TYPE)jumpScreen_1);
                }
            }
            //进入副本
            else if (jumpScreen_0 == RootScript.SCREEN_STATE.PVE_SCREEN)
            {
                if (null != RootScript.Instance && null != RootScript.Instance.m_pveAnchor)
                {
                    // FormScreen is set to QUEST_SCREEN before the PVE screen is activated.
                    RootScript.Instance.m_pveAnchor.GetComponent<PVEScreen>().FormScreen = RootScript.SCREEN_STATE.QUEST_SCREEN;
                    //jumpScreen_1  : 大关  jumpScreen_2  ：　小关

                    if (jumpScreen_1 > 0 && jumpScreen_2 > 0)
                    {
                        // Both values are one-based indexes into m_listNewAiLevel. Values 2 and 3
                        // read chapter [1] and level [1][2], and the map id always comes from
                        // level 0 of that chapter. If either value is 0, the first level of the
                        // first chapter is used.
                        GameController.Instance.LocalPlayer.CurrentMapId = GameConf.m_listNewAiLevel[jumpScreen_1 - 1][0].LandRealID;
                        GameController.Instance.LocalPlayer.CurrentLevelId = GameConf.m_listNewAiLevel[jumpScreen_1 - 1][jumpScreen_2 - 1].LevelRealID;
                    }
                    else
                    {
                        GameController.Instance.LocalPlayer.CurrentMapId = GameConf.m_listNewAiLevel[0][0].LandRealID;
                        GameController.Instance.LocalPlayer.CurrentLevelId = GameConf.m_listNewAiLevel[0][0].LevelRealID;
                    }
                    HLog.LogError("  jumpScreen_1 : " + jumpScreen_1 + "  jumpScreen_2 : " + jumpScreen_2
                        + "  iCurrentLandId : " + GameController.Instance.LocalPlayer.CurrentMapId + "  iCurrentBarrierLevel : " + GameController.Instance.LocalPlayer.CurrentLevelId);
                    //开启副本界面
                    RootScript.Instance.m_pveAnchor.SetActive(true);
                }
            }
            else if (jumpScreen_0 == RootScript.SCREEN_STATE.PVP_OFFLINE_SCREEN)
            {
                if (null != RootScript.Instance && null != RootScript.Instance.PvPOfflineScreen)
                {
                    RootScript.Instance.PvPOfflineScreen.SetActive(true);
                }
            }
            //好友
            else if (jumpScreen_0 == RootScript.SCREEN_STATE.FRIEND_SCREEN)
            {
                if (null != RootScript.Instance && null != RootScript.Instance.FriendScreen)
                {
                    RootScript.Instance.FriendScreen.SetActive(true);
                }
            }
            //图鉴
            else if (jumpScreen_0 == RootScript.SCREEN_STATE.ILLUSTRATION_SCREEN)
            {
                uiAttachment.Instance.ShowSoldierIllustration(true);
            }

            //召唤
            else if (jumpScreen_0 == RootScript.SCREEN_STATE.SUMMON_SCREEN)
            {
                // Summoning opens the mall with argument 0 once it is unlocked; before that, the
                // unlock conditions are shown instead.
                if (!UnlockMoudleManager.Instance.Is_SummonUnlock())
                {
                    uiAttachment.Instance.ShowUnlockCondition(eGameSystemType.eGST_Summon, eGameMoudleType.eGMT_Summon);
                }
                else if (null != RootScript.Instance)
                {
                    RootScript.Instance.OnOpenMallScreen(0);
                }
            }
            //商城
            else if (jumpScreen_0 == RootScript.SCREEN_STATE.MALL_SCREEN)
            {
                if (null != RootScript.Instance)
                {
                    // For the mall, jumpScreen_1 is passed through as the argument to
                    // OnOpenMallScreen.
                    RootScript.Instance.OnOpenMallScreen(jumpScreen_1);
                }
            }
            //合成
            else if (jumpScreen_0 == RootScript.SCREEN_STATE.COMPOUND_SCREEN)
            {
                if (null != RootScript.Instance && null != RootScript.Instance.CompoundScreen)
                {
                    RootScript.Instance.CompoundScreen.SetActive(true);
                }
            }
            //兵营
            else if (jumpScreen_0 == RootScript.SCREEN_STATE.BARRACK_SCREEN)
            {

                if (null != RootScript.Instance && null != RootScript.Instance.BarrackScreen)
                {
                    RootScript.Instance.BarrackScreen.SetActive(true);
                }
            }
            //背包
            else if (jumpScreen_0 == RootScript.SCREEN_STATE.PACKAGE_SCREEN)
            {

                if (null != RootScript.Instance && null != RootScript.Instance.PackageScreen)
                {
                    RootScript.Instance.PackageScreen.SetActive(true);
                }
            }
            //竞技场
            else if (jumpScreen_0 == RootScript.SCREEN_STATE.QUALIFY_LIST_SCREEN)
            {

                if (null != RootScript.Instance)
                {
                    RootScript.Instance.ShowQualifyingScreen();
                }
            }
            //天梯赛
            else if (jumpScreen_0 == RootScript.SCREEN_STATE.PVP_SCREEN)
            {
                if (null != RootScript.Instance && null != RootScript.Instance.PvpOnlineScreen)
                {
                    RootScript.Instance.PvpOnlineScreen.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so childCount and GetChild(i) stay
    /// valid while the loop walks the children by index.
    /// </summary>
    private void DestroyAllChildren(Transform table)
    {
        if (table != null)
        {
            int childNum = table.childCount;
            if (childNum > 0)
            {
                List<GameObject> list = new List<GameObject>();
                for (int i = 0; i < childNum; i++)
                {
                    Destroy(table.GetChild(i).gameObject);
                }
            }
        }
    }

    private bool IsCanSubmit(ConfQuest curQuest, PNet.quest_info quest)
    {
        // quest_state 1 is submittable at once, and state 0 is checked condition by condition. A
        // null record or any other state returns false.
        bool result = false;
        //完成又没有领取 允许提交
        if (quest != null && quest.quest_state == 1)
        {
            return true;
        }

        //检验任务是否全部达成
        if (quest != null && quest.quest_state == 0)
        {
            int finishedNum = 0;
            for (int j = 0; j < curQuest.m_listCompleteQuest.Count; j++)
            {
                ConfQuest.QuestComplete questComplete = curQuest.m_listCompleteQuest[j];
                // A condition without a matching server value is never counted. For example, two
                // conditions with one server value can reach at most 1 of 2, so the result stays
                // false.
                if (questComplete != null && quest.quest_complete_value.Length > j)
                {
                    switch (questComplete.m_eCompleteType)
                    {
                        // Types 0, 1 and 7 compare the target with the player's current golds,
                        // credits and power. Type 4 checks the item count, and type 16 checks
                        // ownership in the barrack.
                        case 0:
                            //金币收入
                            if (questComplete.m_iCompleteValue <= PNet.pNet.Instance.GetLocalPlayer().GetGolds())
                            {
                                finishedNum++;
                            }
                            break;

                        case 1:
                            //钻石收入
                            if (questComplete.m_iCompleteValue <= PNet.pNet.Instance.GetLocalPlayer().GetCredits())
                            {
                                finishedNum++;
                            }
                            break;

                        case 7:
                            //体力
                            if (questComplete.m_iCompleteValue <= PNet.pNet.Instance.GetLocalPlayer().GetPower())
                            {
                                finishedNum++;
                            }
                            break;

                        case 4:
                            if (CompoundMgr.Instance.m_ItemDic.ContainsKey(questComplete.m_iCompleteID))
                            {
                                PNet.ItemData itemData = CompoundMgr.Instance.m_ItemDic[questComplete.m_iCompleteID];
                                if (itemData.itemCount >= questComplete.m_iCompleteValue)
                                {
                                    finishedNum++;
                                }
                            }
                            break;
                        case 16:
                            if (GameController.Instance.HasSoldierInMyBarrack(questComplete.m_iCompleteID))
                            {
                                finishedNum++;
                            }
                            break;
                        default:
                            if (quest.quest_complete_value[j] == curQuest.m_listCompleteQuest[j].m_iCompleteValue)
                            {
                                finishedNum++;
                            }
                            break;
                    }

                }
            }
            if (finishedNum == curQuest.m_listCompleteQuest.Count)
            {
                result = true;
            }
        }
        return result;
    }

    //提交任务
    void OnSubmitQuest(GameObject go)
    {
        // The row is kept in sumit_item so that HideSumitItem can hide its button later. Taps are
        // ignored while LOCKSUBMIT is set or when the row's id is not positive.
        sumit_item = go.transform.parent.gameObject as GameObject;
        ContentContainer container = sumit_item.GetComponent<ContentContainer>();
        if (container != null)
        {
            int questId = container.id;
            if (questId > 0 && !uiQuestMgr.Instance.LOCKSUBMIT)
            {
                uiQuestMgr.Instance.CommitQuestForReward(questId);
            }
        }
    }

    public void HideSumitItem()
    {
        // Does nothing until OnSubmitQuest has stored a row. After that it disables the close
        // collider and hides the submit button of the last row that was submitted.
        if (null != sumit_item)
        {
            m_closeBox.enabled = false;
            sumit_item.transform.FindChild("Submit").gameObject.SetActive(false);
        }

    }

    //获取table　用于执行完动画后　刷新列表位置
    private GameObject ResetTable()
    {
        //开启关闭　table, item  使其位置回复初始化位置
        GameObject table = transform.FindChild("ItemList").transform.FindChild("table").gameObject;
        // The whole ItemList is deactivated and the table is returned. Nothing in this method
        // turns the list back on.
        transform.FindChild("ItemList").gameObject.SetActive(false);
        return table;
    }



    // Update is called once per frame
    void Update()
    {
        // time grows only while LOCKSUBMIT is set. After 3 seconds in total, about 180 frames at
        // 60 fps, the lock is released, the close collider returns and time goes back to 0.
        if (uiQuestMgr.Instance.LOCKSUBMIT)
        {

            time += Time.deltaTime;
            if (time >= 3f)
            {
                uiQuestMgr.Instance.LOCKSUBMIT = false;
                m_closeBox.enabled = true;
                time = 0f;
            }
        }
    }
    float time;
    GameObject m_table;
    BoxCollider m_closeBox;
    GameObject sumit_item;

    /// <summary>
    /// Number of notifications still waiting. Each ShowNotify call that actually shows an effect
    /// uses up one.
    /// </summary>
    public int m_showTimes = 0;

    public void ShowNotify()
    {
        // Only one effect is shown per call, and any remaining count needs another call.
        if (m_showTimes > 0)
        {
            string str = new TotemString(10000646).GetSystemString();

            Transform HonorRankFXBack = HonorRankLevelUp.Instance.transform.parent.Find("complete_BG_act");
            // While the honor-rank effect background is active, the call retries every 0.2 seconds
            // through Invoke by method name, so renaming ShowNotify would stop the retries.
            if (null != HonorRankFXBack && HonorRankFXBack.gameObject.activeSelf)
            {
                Invoke("ShowNotify", 0.2f);
            }
            else
            {
                m_showTimes--;

                uiAttachment.Instance.ShowSuccessUpgradeFX(str);
            }
        }

    }
}
