/*
 * Runs the compound screen: a Unity component that labels its NGUI widgets, switches between
 * item-type tabs (the PageLabel_N children), shows result and speed-up popups, and passes start,
 * filter and refresh requests to the PageLabel component of the current tab. Each enable first
 * rebuilds equipment counts inside CompoundMgr from the local player's equipment. It then lays out
 * the screen and, once CompoundMgr holds server data, runs OnGetServerInfo to choose and highlight
 * tabs. CurPageIndex is the shared state that ties these steps together: its integer value names
 * the active tab object and indexes PAGELABEL. Unlock events update m_LableUnlockInfo, which
 * decides which tabs GetDefaultPageLabel offers.
 */
using System.Collections.Generic;
using System;

using UnityEngine;

/// <summary>
/// Implements IUnlockMoudleUnit through RegisterUnlockEvenListener, UnregisterUnlockEvenListener
/// and OnUnlockMoudleEvent. Registration is attempted on every OnEnable and undone only in
/// OnDestroy, and the m_isUnlockRegistered flag makes repeated enables register just once.
/// </summary>
class CompoundScreen : EventMonoBehavior, IUnlockMoudleUnit
{
    /// <summary>
    /// Selects what ShowPopUpWindow fills in, so CurPopUpType must be set before that call, as
    /// OnCDTimeClockClick does for SPEEDUP. UNKNOW and any other value fall to the default case,
    /// which only activates the shared CommonDetail part.
    /// </summary>
    public enum POPUP
    {
        UNKNOW = 0,

        // 合成结果
        COMPOUND_RESULT = 1,
    
        // 加速
        SPEEDUP,
    };

    /// <summary>
    /// Network callback for this screen. It is created on the first OnEnable and kept for the
    /// object's life; on later enables it is handed to PNet again with SetCallback, so compound
    /// replies reach this instance.
    /// </summary>
    CompoundScreenCallback m_callback;
    /// <summary>
    /// Overwritten by a freshly loaded prefab each time ShowPopUpWindow runs, so an inspector value
    /// matters only until the first popup opens.
    /// </summary>
    public GameObject CompoundPopUp;
    /// <summary>
    /// Optional; Awake fills its labels only when it is assigned.
    /// </summary>
    public GameObject RiseValuePopUp;
    public GameObject WhereToGotItem;
    /// <summary>
    /// Active tab. Its integer value builds the child name PageLabel_N and indexes PAGELABEL, so it
    /// must lie in 0–4 and match an existing tab object. A value of NONE is only logged in
    /// OnEnable. ShowCompoundPageLabel sets it before enabling, and OnGetServerInfo overrides it
    /// with the target type of an item that is still compounding.
    /// </summary>
    public ITEM_TYPE CurPageIndex;
    //page label的前缀，举例：page label 1 的游戏物体名字为“PageLabel_1”
    public const string PAGELABEL_NAME = "PageLabel_";
    public List<RecipeInfoTemplate> newRecipes = new List<RecipeInfoTemplate>();
    /// <summary>
    /// Tab numbers that GetDefaultPageLabel may offer and that RefreshAllItems resets; each one
    /// must be a valid index into m_LableUnlockInfo and PAGELABEL.
    /// </summary>
    int[] PageLabelIndex = new int[] { 3, 4 };
    /// <summary>
    /// Tabs that GetDefaultPageLabel found unlocked; OnGetServerInfo and OnEnable bind click
    /// handlers and apply inactive styling for the numbers in this list.
    /// </summary>
    List<int> m_PageLabel_ID_List = new List<int>();
    //true 表示第一次进入到合成界面
    public bool InitCompoundScreen = true;
    /// <summary>
    /// Fallback item for the result popup, used when CompoundMgr has no compounding item.
    /// </summary>
    public CompoundItem m_compounding_item = new CompoundItem();
    public POPUP CurPopUpType;
    //界面解锁相关
    bool m_isUnlockRegistered;
    /// <summary>
    /// Indexed by the integer value of a tab's item type. OnUnlockMoudleEvent writes slot 2 for
    /// totem, 3 for equipment, 4 for items and 5 for eGMT_Compound_ShenQi, and GetDefaultPageLabel
    /// reads slots 3 and 4. All six slots start true, so a tab stays available until a lock event
    /// arrives.
    /// </summary>
    bool[] m_LableUnlockInfo = new bool[] { 
         true,     /* soldier */
         true,     /* rune */
         true,     /* totem */
         true,     /* equipment */
         true,     /* misc item */
         true      /* shenqi */
    };
    /// <summary>
    /// Text ids for tab names, read with a tab number (CurPageIndex or an entry of
    /// m_PageLabel_ID_List). With five entries the valid range is 0–4, one slot shorter than
    /// m_LableUnlockInfo.
    /// </summary>
    int[] PAGELABEL = new int[] { 
          10000000, /* soldier */
          10000020, /* rune */
          10000021, /* totem */
          10000304, /* equipment */
          10000067  /* misc item */
    };
    /// <summary>
    /// Hint text ids read by SetLabelHintsText with its label_index; the valid range is 0–4.
    /// </summary>
    int[] LABEL_HINTS = new int[] { 
        10000256, /*reset default*/
        10000256, 
        10000256,
        10000361, /*装备*/
        10000362  /*道具*/
    };
	
	/// <summary>
	/// Filter checkbox found in Awake. Awake and OnDisable uncheck it, and OnCheckBoxClick writes
	/// the last accepted state back to it to undo a throttled click.
	/// </summary>
	UIToggle checkBox;
    TotemUILabel labelHints;

    /// <summary>
    /// Runs once before the first OnEnable, so checkBox and labelHints are ready when OnEnable
    /// binds the checkbox click. It sets only fixed texts and wiring; the per-visit layout is done
    /// in OnEnable.
    /// </summary>
    void Awake()
    {
        transform.FindChild("Demo_Minterm/Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000065));
        transform.FindChild("Center/Left/PageLabels/PageLabel_1/Label_Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000020));
        transform.FindChild("Center/Left/PageLabels/PageLabel_4/Label_Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000067));
        transform.FindChild("Center/Left/PageLabels/PageLabel_2/Label_Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000021));
        transform.FindChild("Center/Left/PageLabels/PageLabel_3/Label_Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000000));
        transform.FindChild("Demo_Item/CompoudingTag/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000125, Color.green));
        transform.FindChild("Demo_Item/Label_Hint").GetComponent<TotemUILabel>().SetText(new TotemString(10000178, Color.blue));          //提升成功率
        transform.FindChild("Top/Label_Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000019));                     //合成
        //提升合成成功率
        if (RiseValuePopUp != null)
        {
            RiseValuePopUp.transform.FindChild("Label_Hint").GetComponent<TotemUILabel>().SetText(new TotemString(10000126));
            RiseValuePopUp.transform.FindChild("Label_RateDes").GetComponent<TotemUILabel>().SetText(new TotemString(10000133, Color.white));
            RiseValuePopUp.transform.FindChild("Btn_Start/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000035, Color.white));
        }
        transform.FindChild("Center/Label_Filter").GetComponent<TotemUILabel>().SetText(new TotemString(10000363, Color.white));
        transform.FindChild("GoEquip/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000696, Color.white));
        checkBox = transform.FindChild("Center/Checkbox").GetComponent<UIToggle>();
        checkBox.isChecked = false;

        labelHints = transform.FindChild("Center/Label_Hints").GetComponent<TotemUILabel>();

        // The go-to-equipment button starts hidden, and OnPageLabelClick shows it only while the
        // equipment tab is active. Its handler is added with +=, which is safe here because Awake
        // runs once per object.
        Transform goto_equip = transform.FindChild("GoEquip");
        if (goto_equip != null)
        {
            goto_equip.gameObject.SetActive(false);

            UIEventListener.Get(goto_equip.gameObject).onClick += OnGoEquipClick;
        }
    }

    /// <summary>
    /// Fills the static texts of the popup that ShowPopUpWindow has just loaded; it does nothing
    /// when loading failed and CompoundPopUp is null.
    /// </summary>
    void InitCompoundPopup()
    {
        if(CompoundPopUp != null)
        {
            CompoundPopUp.transform.FindChild("Context/CompoundResult/Label_Failed").GetComponent<TotemUILabel>().SetText(new TotemString(10000098));             // 本次合成失败了
            CompoundPopUp.transform.FindChild("Context/CompoundResult/Item_Success/Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000045, Color.white));       //确定
            CompoundPopUp.transform.FindChild("Context/SpeedUp/Label_SpeedUp").GetComponent<TotemUILabel>().SetText(new TotemString(10000109));        //加速合成
            CompoundPopUp.transform.FindChild("Context/CompoundResult/Label_Result").GetComponent<TotemUILabel>().SetText(new TotemString(10000112, Color.blue));        //合成结果
            CompoundPopUp.transform.FindChild("Context/CompoundResult/Label_Success").GetComponent<TotemUILabel>().SetText(new TotemString(10000068, Color.white));       // 恭喜你合成成功
            CompoundPopUp.transform.FindChild("Context/SpeedUp/Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000045, Color.white));       //确定
            CompoundPopUp.transform.FindChild("CommonDetail/TopTitle/Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000019, Color.white));       //合成
        
            CompoundPopUp.transform.FindChild("Context/CompoundResult/Item_Success/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000024, Color.white));
        }
    }

    /// <summary>
    /// Opens the equipment tab of the first selected soldier that has a nonzero id and is present
    /// in the player's Soldiers map, then destroys this screen. A failed TryGetValue writes null
    /// into soldier_attribute, so when no soldier matches, or the selection is empty, nothing
    /// happens and the screen stays open.
    /// </summary>
    void OnGoEquipClick(GameObject obj)
    {
        List<HiccupPlayer.SoldierId> locked_soldiers = GameController.Instance.GetLocalPlayer().SelectedSoldiers;
        SoldierAttribute soldier_attribute = null;
        foreach (HiccupPlayer.SoldierId soldier_id in locked_soldiers)
        {
            if (soldier_id.userSoldierId == 0)
                continue;

            if (GameController.Instance.GetLocalPlayer().Soldiers.TryGetValue(soldier_id.userSoldierId, out soldier_attribute))
            {
                break;
            }
        }

        if (soldier_attribute != null)
        {
            RootScript.Instance.ShowSoldierDetailInfo(soldier_attribute.user_soldier_id, TAG_TYPE.EQUIPMENT);
            UnityEngine.GameObject.Destroy(gameObject);
        }
    }

    /// <summary>
    /// Sets the tab before activating, because activating an inactive object runs OnEnable, which
    /// reads CurPageIndex. If the object is already active, only the field changes and no layout
    /// runs.
    /// </summary>
    public void ShowCompoundPageLabel(ITEM_TYPE item_type)
    {
        CurPageIndex = item_type;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The order of steps matters. Equipment counts are rebuilt first, so the tab lists built later
    /// see current numbers. The loading notice is shown before OnGetServerInfo may hide it. The
    /// checkbox and unlock listeners are wired before any server data is applied.
    /// </summary>
    void OnEnable()
    {
        //装备转换
        ClearEquipListInItemList();
        // ClearEquipListInItemList must run first. It removes the equipment class ids from
        // m_ItemDic and zeroes their counts, so this call inserts fresh entries instead of
        // skipping ids that are still present.
        AddEquipmentToItemList();

        if (CurPageIndex == ITEM_TYPE.NONE)//default page index is problemed.
        {
            HLog.Log("We Got No UnKnown PageLabel,Please ReValue It In Ispector .");
        }
        if (LoadingNotify.Instance != null)
        {
            LoadingNotify.Instance.Show(true);
        }

        RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.COMPOUND_SCREEN;//存储当前场景为合成场景

        // Restores layout parts for this visit, then hides the description and the start button's
        // icons and disables the button's collider, so the start button does not react to clicks
        // at this point.
        transform.FindChild("Bkg_background").gameObject.active = true;
        transform.FindChild("Center").gameObject.active = true;
        transform.FindChild("Center/Bkg_Compound").gameObject.active = true;
        transform.FindChild("Center/Left").gameObject.active = true;
        transform.FindChild("Center/Left/Top_Left_Mask").gameObject.active = true;
        transform.FindChild("Center/Left/Bottom_Left_Mask").gameObject.active = true;
        transform.FindChild("Center/Left/Bkg_Left").gameObject.active = true;
        transform.FindChild("Center/Left/PageLabels").gameObject.active = true;
        transform.FindChild("Center/Right").gameObject.SetActiveRecursively(true);//true
        transform.FindChild("Top").gameObject.SetActiveRecursively(true);// true
        transform.FindChild("Center/Right/Label_Description").GetComponent<TotemUILabel>().enabled = false;
        transform.FindChild("Center/Right/Btn_Start/Icon_ForRune").gameObject.SetActiveRecursively(false);
        transform.FindChild("Center/Right/Btn_Start/Icon_ForTotem").gameObject.SetActiveRecursively(false);
        transform.FindChild("Center/Right/Btn_Start/Bkg_ForStartLight").gameObject.active = false;
        transform.FindChild("Center/Right/Btn_Start").GetComponent<BoxCollider>().enabled = false;
        // Assigned with = rather than +=, so repeated enables keep a single handler.
        UIEventListener.Get(checkBox.transform.gameObject).onClick = OnCheckBoxClick;
        // Returns false and does nothing when the listeners are still registered from an earlier
        // enable.
        RegisterUnlockEvenListener();

        if (m_callback == null)
        {
            m_callback = new CompoundScreenCallback(this);
        }
        else
        {
            //其他场景会有合成回调的监听,故需要切换监听到当前场景
            PNet.pNet.Instance.SetCallback(m_callback);
        }

        // When CompoundMgr has no server data yet, only a warning is logged. The tabs stay unset
        // and the loading notice stays visible until OnGetServerInfo runs.
        if (!CompoundMgr.Instance.HasGotServerInfo)
        {
            HLog.LogWarning("Did not get item info,please wait !");
        }
        else
        {
            OnGetServerInfo();
        }


        // Binds clicks for the tabs GetDefaultPageLabel has collected; tabs collected later, when
        // server data arrives, are bound by OnGetServerInfo itself.
        foreach (int index in m_PageLabel_ID_List)
        {
            UIEventListener.Get(transform.FindChild("Center/Left/PageLabels/PageLabel_" + index + "/Bkg_PageLabel").gameObject).onClick = OnPageLabelClick;
        }

        TutorialPostMessage();

        //Init Sprite Color ,Before Add EFX ;
        Transform bkg_compounding = transform.FindChild("Center/Right/Bkg_Compounding");

        // Resets each child's TweenColor to its starting colour. Every child of Bkg_Compounding
        // needs that component, otherwise GetComponent returns null and the call throws.
        if (bkg_compounding != null)
        {
            for (int i = 0, icount = bkg_compounding.GetChildCount(); i < icount; ++i)
            {
                bkg_compounding.GetChild(i).gameObject.GetComponent<TweenColor>().ResetToBeginning();
            }
        }

        PNet.pNet.Instance.SendUrlRequest(5);
    }
    /// <summary>
    /// Starts the tutorial manager and posts a TutorialScreenEvent carrying page index 15 through
    /// PostMessage.
    /// </summary>
    public void TutorialPostMessage()
    {
        HLog.Log("----------------COMPOUND_SCREEN------TutorialPostMessage----------");
        int iTutorialPageIndex = 15;
        NewTutorialManager.Instance.StartTutorial();
        PostMessage(new TutorialScreenEvent(iTutorialPageIndex));
    }
    #region Monobehaviour , IUnlockMoudleUnit

    /// <summary>
    /// Start runs once, after the first OnEnable has already set this value; later enables set it
    /// again themselves.
    /// </summary>
    void Start()
    {
        RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.COMPOUND_SCREEN;//存储当前场景为合成场景
    }

    //IUnlockMoudleUnit->RegisterUnlockEvenListener
    public bool RegisterUnlockEvenListener()
    {
        // Registers one handler for the compound item, equipment and totem modules. The flag makes
        // repeat calls do nothing, and the return value tells whether registration happened on
        // this call.
        if (m_isUnlockRegistered == false)
        {
            UnlockMoudleManager.Instance.RegisterListener(eGameSystemType.eGST_Compound, eGameMoudleType.eGMT_Compound_Item, OnUnlockMoudleEvent);
            UnlockMoudleManager.Instance.RegisterListener(eGameSystemType.eGST_Compound, eGameMoudleType.eGMT_Compound_Equip, OnUnlockMoudleEvent);
            UnlockMoudleManager.Instance.RegisterListener(eGameSystemType.eGST_Compound, eGameMoudleType.eGMT_Compound_Totem, OnUnlockMoudleEvent);
            m_isUnlockRegistered = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Clears RootScript's reference to this screen and removes the unlock handler; this is the
    /// only place where registration is undone.
    /// </summary>
    public void OnDestroy()
    {
        RootScript.Instance.m_CompoundScreen = null;
        UnregisterUnlockEvenListener();
    }

    //IUnlockMoudleUnit->UnregisterUnlockEvenListener
    public bool UnregisterUnlockEvenListener()
    {
        // Unregisters by handler and clears the flag, so a later enable registers again.
        if (m_isUnlockRegistered == true)
        {
            UnlockMoudleManager.Instance.UnregisterListener(OnUnlockMoudleEvent);
            m_isUnlockRegistered = false;
            return true;
        }

        return false;
    }

    //IUnlockMoudleUnit->OnUnlockMoudleEvent
    public void OnUnlockMoudleEvent(UnlockMoudleEventType eventType, eGameSystemType systemType,
                                	eGameMoudleType moudleType, Boolean islcok)
    {
        // Only compound-system events count. islcok true means locked, so the stored value is its
        // negation: a lock event for equipment writes false into slot 3, and that tab is left out
        // of the next GetDefaultPageLabel pass. Tabs already shown do not change here. The
        // eGMT_Compound_ShenQi case writes slot 5, although RegisterUnlockEvenListener does not
        // register that module.
        if (systemType == eGameSystemType.eGST_Compound)
        {
            switch (moudleType)
            {
                case eGameMoudleType.eGMT_Compound_Equip:
                    m_LableUnlockInfo[3] = !islcok;
                    break;
                case eGameMoudleType.eGMT_Compound_Item:
                    m_LableUnlockInfo[4] = !islcok;
                    break;
                case eGameMoudleType.eGMT_Compound_Totem:
                    m_LableUnlockInfo[2] = !islcok;
                    break;
                case eGameMoudleType.eGMT_Compound_ShenQi:
                    m_LableUnlockInfo[5] = !islcok;
                break;
                default:
                break;
            }
        }
    }
    #endregion

    #region local

    /// <summary>
    /// Receives the Bkg_PageLabel child of a tab and reads the tab number from the parent's name
    /// after the prefix; for example, PageLabel_4 gives 4. Clicking the current tab does nothing.
    /// Otherwise the old tab is styled as inactive, CurPageIndex moves to the new number, and the
    /// new tab's list is shown and highlighted.
    /// </summary>
    void OnPageLabelClick(GameObject Bkg_PageLabel)
    {
        int page_index = 0;
        string strPageLabelIndex = Bkg_PageLabel.transform.parent.name.Substring(PAGELABEL_NAME.Length);
        if (Int32.TryParse(strPageLabelIndex, out page_index))
        {
            if ((int)CurPageIndex == page_index)
            {
                return;
            }
            else
            {
				// The old tab is looked up by name among the clicked tab's siblings, so all tabs
				// must share one parent.
				Transform curPageLabel = Bkg_PageLabel.transform.parent.parent.FindChild(PAGELABEL_NAME + (int)CurPageIndex);
                //Reset Old PageLabel
			    curPageLabel.FindChild("Panel").GetComponent<UIPanel>().clipOffset = Vector2.zero;
                curPageLabel.FindChild("Bkg_PageLabel").GetComponent<UISprite>().spriteName = "tip_";
                curPageLabel.FindChild("Bkg_PageLabel").GetComponent<UISprite>().depth = -1;
                // NGUI colour markup wraps the name, giving an inactive tab a fixed colour in
                // place of the yellow highlight.
                curPageLabel.FindChild("Label_Name").GetComponent<TotemUILabel>().SetText(new TotemString("[B89304]") + new TotemString(PAGELABEL[(int)CurPageIndex]) + new TotemString("[-]"));
                // Hides everything in the old tab except its background and name, leaving only the
                // tab header visible.
                for (int i = 0, icount = curPageLabel.GetChildCount(); i < icount; ++i)
                {
                    if (curPageLabel.GetChild(i).gameObject.name != "Bkg_PageLabel" && curPageLabel.GetChild(i).gameObject.name != "Label_Name")
                    {
                        curPageLabel.GetChild(i).gameObject.SetActiveRecursively(false);
                    }
                }

                // Set before the GoEquip check below, which reads the new value.
                CurPageIndex = (ITEM_TYPE)page_index;
                
                HLog.Log("CompoundScreen OnPageLabelClick, m_compoundScreen.CurPageIndex : " + CurPageIndex);

                Bkg_PageLabel.transform.parent.active = true;
                Bkg_PageLabel.transform.parent.GetComponent<PageLabel>().ShowList();
                Bkg_PageLabel.transform.GetComponent<UISprite>().spriteName = "tip_select";
                Bkg_PageLabel.transform.GetComponent<UISprite>().depth = 1;
                // The number parsed here indexes PAGELABEL for the yellow name of the newly
                // selected tab.
                string strCurPageLabelIndex = Bkg_PageLabel.transform.parent.name.Substring(PAGELABEL_NAME.Length);
                int cur_page_index = -1;
                if (Int32.TryParse(strCurPageLabelIndex, out cur_page_index))
                {
                    //当前选择点击的Page Label
                    Bkg_PageLabel.transform.parent.FindChild("Label_Name").GetComponent<TotemUILabel>().SetText(new TotemString(PAGELABEL[cur_page_index], Color.yellow));
                }
                else
                {
                    HLog.LogError("Int32.TryParse Error .");
                }

                //当为装备时，显示去穿装备按钮
                Transform goto_equip = transform.FindChild("GoEquip");
                // The null check lets the screen work without a GoEquip child; when present, the
                // button is shown on the equipment tab and hidden on every other tab.
                if (goto_equip != null)
                {
                    if (CurPageIndex == ITEM_TYPE.EQUIPMENT)
                        goto_equip.gameObject.SetActive(true);
                    else
                        goto_equip.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            HLog.LogError("CompoundScreen OnPageLabelClick get page index error !");
        }
    }

    void OnRiseValueBtnClick(GameObject BtnRiseValue)
    {
    }


    /// <summary>
    /// Clears bRefresh on the tabs listed in PageLabelIndex, then calls ShowList only on the
    /// current tab. Setting InitCompoundScreen to false records that the screen is past its first
    /// entry; OnDisable sets it back.
    /// </summary>
    public void RefreshAllItems()
    {
        InitCompoundScreen = false;

        //从服务器获取到信息后应该将所有的pageLabel的slot，刷新一次
        for (int i = 0; i < PageLabelIndex.Length; ++i)
        {
            // Every number in PageLabelIndex needs a matching PageLabel_N child with a PageLabel
            // component, otherwise this lookup throws.
            Transform panelTransform = transform.FindChild("Center/Left/PageLabels/PageLabel_" + PageLabelIndex[i]);
            panelTransform.GetComponent<PageLabel>().bRefresh = false;
        }

        //then showlist the current page infomation
        transform.FindChild("Center/Left/PageLabels/PageLabel_" + (int)CurPageIndex).GetComponent<PageLabel>().ShowList();
    }

    /// <summary>
    /// Appends each number from PageLabelIndex whose m_LableUnlockInfo slot is true and only logs
    /// the locked ones. With both slots at their starting value, the list receives 3 and then 4.
    /// </summary>
    void GetDefaultPageLabel()
    {
        foreach (int index in PageLabelIndex)
        {
            if (m_LableUnlockInfo[index])
                m_PageLabel_ID_List.Add(index);
            else
                HLog.Log("4444:Current PageLabel has not unlock : " + index);
        }
    }

    /// <summary>
    /// Only deactivates the tab object. OnGetServerInfo sets active again every tab it styles, so a
    /// hidden tab reappears if its number is the current page or is in m_PageLabel_ID_List.
    /// </summary>
    void RemovePageLabel(ITEM_TYPE item_type)
    {
        transform.FindChild("Center/Left/PageLabels/PageLabel_" + (int)item_type).gameObject.SetActive(false);
    }

    /// <summary>
    /// Applies server data to the tabs in order: hides the totem and rune tabs, collects the
    /// unlocked tabs, chooses and highlights the current tab, binds and styles the other listed
    /// tabs, and finally hides the loading notice.
    /// </summary>
    public void OnGetServerInfo()
    {
        RemovePageLabel(ITEM_TYPE.TOTEM);
        RemovePageLabel(ITEM_TYPE.RUNE);

        GetDefaultPageLabel();//先获取默认的可用pageLabel res
        
        //1》玩家没有正在合成的，就使用默认页签
        //2》玩家有合成东西，就直接跳转到相应的界面
        if (CompoundMgr.Instance.m_CompoundingItem == null)
        {
            // With nothing compounding, CurPageIndex keeps its current value. If no tab is
            // unlocked, the method returns early and the loading notice stays shown.
            if (m_PageLabel_ID_List.Count > 0)
            {
                HLog.Log("4444 : PageLabel ID List Count : " + m_PageLabel_ID_List.Count);
            }
            else //客户端和服务器的信息状态不同步会导致这个问题，为了查找问题，特曝出此log输出.
            {
                HLog.LogError("4444:Current User Got Nothing .");
                return;
            }
        }
        else
        {
            // An item that is still compounding decides the tab: its recipe target type becomes
            // CurPageIndex, so the player lands on the tab that holds it, and the description
            // label is enabled.
            int target_type = (int)CompoundMgr.Instance.m_CompoundingItem.m_RecipeInfo.m_TargetType;
            CurPageIndex = (ITEM_TYPE)target_type;

            //right window ui adjust form label description.
            Transform transformToSettle = transform.FindChild("Center/Right");
            transformToSettle.FindChild("Label_Description").GetComponent<TotemUILabel>().SetText(new TotemString(10000176, Color.yellow));

            transformToSettle.FindChild("Label_Description").GetComponent<TotemUILabel>().enabled = true;
            transform.FindChild("Center/Right/Label_Description").GetComponent<TotemUILabel>().enabled = true;
        }

        //显示页签
        Transform current_page_label = transform.FindChild("Center/Left/PageLabels/PageLabel_" + CurPageIndex.GetHashCode());
        // GetHashCode of an int-based enum returns its integer value, so the name built above is
        // the same one (int)CurPageIndex would give.
        current_page_label.gameObject.active = true;
        current_page_label.GetComponent<PageLabel>().ShowList();
        current_page_label.FindChild("Bkg_PageLabel").GetComponent<UISprite>().spriteName = "tip_select";
        current_page_label.FindChild("Bkg_PageLabel").GetComponent<UISprite>().depth = 1;
        //当前页签黄色高亮
        current_page_label.FindChild("Label_Name").GetComponent<TotemUILabel>().SetText(new TotemString(PAGELABEL[(int)CurPageIndex], Color.yellow));

        //调整位置
        foreach (int index in m_PageLabel_ID_List)
        {
            // Bound with =, so repeated calls keep one handler per tab. The current tab is bound
            // as well but skips the inactive styling.
            UIEventListener.Get(transform.FindChild("Center/Left/PageLabels/PageLabel_" + index + "/Bkg_PageLabel").gameObject).onClick = OnPageLabelClick;
            if (index != (int)CurPageIndex)
            {
                Transform panelTransform = transform.FindChild("Center/Left/PageLabels/PageLabel_" + index);
                panelTransform.gameObject.active = true;
                panelTransform.FindChild("Bkg_PageLabel").GetComponent<UISprite>().spriteName = "tip_";
                panelTransform.FindChild("Bkg_PageLabel").GetComponent<UISprite>().depth = -1;
                panelTransform.FindChild("Bkg_PageLabel").gameObject.active = true;
                panelTransform.FindChild("Label_Name").gameObject.active = true;
                panelTransform.FindChild("Label_Name").GetComponent<TotemUILabel>().SetText(new TotemString("[B89304]") + new TotemString(PAGELABEL[index]) + new TotemString("[-]"));
            }
        }


        if (LoadingNotify.Instance != null)
        {
            LoadingNotify.Instance.Show(false);
        }
    }

    /// <summary>
    /// Each frame, while a non-equipment item is compounding and CompoundMgr reports no pending
    /// server request, compares the gateway server time with the item's cd time and asks
    /// CompoundMgr to refresh once that time has passed. The IsServerPending check skips the whole
    /// block while a request is pending.
    /// </summary>
    public void Update()
    {
        if (CompoundMgr.Instance.m_CompoundingItem != null && CompoundMgr.Instance.m_CompoundingItem.m_RecipeInfo.m_TargetType != ITEM_TYPE.EQUIPMENT && !CompoundMgr.Instance.IsServerPending)
        {
            HLog.LogError(" ~~~~~~~~~~~~~~ " + CompoundMgr.Instance.m_CompoundingItem.m_cdTime);
            if (GameController.Instance.GetCurrentGatewayServerTime() > CompoundMgr.Instance.m_CompoundingItem.m_cdTime && CompoundMgr.Instance.m_CompoundingItem.m_ItemInfo.m_ItemType != ITEM_TYPE.EQUIPMENT)
            {
                CompoundMgr.Instance.RefreshCompoundCD(CompoundMgr.Instance.m_CompoundingItem.m_ItemInfo.m_ID);
            }

            // Remaining time is cd time minus server time; for example, 1000 minus 940 gives 60.
            int remainTime = 0;
            if (CompoundMgr.Instance.m_CompoundingItem == null)
            {
                remainTime = 0;
            }
            else
            {
                remainTime = (int)CompoundMgr.Instance.m_CompoundingItem.m_cdTime - GameController.Instance.GetCurrentGatewayServerTime();
            }
        }
    }

    /// <summary>
    /// Resets per-visit state so the next OnEnable starts fresh: stops coroutines, clears bRefresh
    /// and destroys the old list items of every tab, sets InitCompoundScreen back to true and
    /// unchecks the filter.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
        Transform PageLabel_trans = transform.FindChild("Center/Left/PageLabels");

        // Every child of PageLabels must have a name at least as long as the prefix, otherwise
        // Substring throws. A longer name with no number after the prefix is only logged.
        for (int i = 0; i < PageLabel_trans.GetChildCount(); ++i)
        {
            int pageLabelIndex = 0;
            string strPageLabelIndex = PageLabel_trans.GetChild(i).gameObject.name;
            strPageLabelIndex = strPageLabelIndex.Substring(PAGELABEL_NAME.Length);
            if (Int32.TryParse(strPageLabelIndex, out pageLabelIndex))
            {
                PageLabel_trans.FindChild(PAGELABEL_NAME + pageLabelIndex).GetComponent<PageLabel>().bRefresh = false;
                PageLabel childPageLabel = PageLabel_trans.FindChild(PAGELABEL_NAME + pageLabelIndex).GetComponent<PageLabel>();
                childPageLabel.DestoryOldItems();
            }
            else
            {
                HLog.LogError("Int32 TryPrase Error !");
            }
        }
        InitCompoundScreen = true;
        checkBox.isChecked = false;
    }
    #endregion

    #region 
    /// <summary>
    /// Sets the popup type first, because ShowPopUpWindow reads CurPopUpType to choose its content.
    /// </summary>
    void OnCDTimeClockClick(GameObject CDClock)
    {
        CurPopUpType = POPUP.SPEEDUP;
        ShowPopUpWindow();
    }
    #endregion

    #region PopWindow

    /// <summary>
    /// Loads a new popup prefab, fills its static texts, then fills the part chosen by
    /// CurPopUpType. The shared CommonDetail part is activated at the end, so each early return
    /// below leaves it inactive.
    /// </summary>
    public void ShowPopUpWindow()
    {
        CompoundPopUp = ResManager.Instance.LoadPrefab("CompoundPopUp", "View Popup_2");
        if (CompoundPopUp != null)
        {
            InitCompoundPopup();
            
            CompoundPopUp.SetActive(true);
            CompoundPopUp.transform.FindChild("Context").gameObject.SetActive(true);

            switch (CurPopUpType)
            {
                case POPUP.COMPOUND_RESULT:
                    {
                        Transform compoundPanel = CompoundPopUp.transform.FindChild("Context/CompoundResult");
                        UIEventListener.Get(compoundPanel.FindChild("Item_Success/Button").gameObject).onClick = OnCompoundPopBtnOKClick;
                        compoundPanel.gameObject.SetActiveRecursively(true);
                        // The source item is the manager's compounding item when one exists,
                        // otherwise m_compounding_item; in both cases the new CompoundItem created
                        // on this line is replaced.
                        CompoundItem current_item = new CompoundItem();

                        if (CompoundMgr.Instance.m_CompoundingItem == null)
                        {
                            HLog.Log("4444 CompoundMgr.Instance.m_CompoundingItem is null");
                            current_item = m_compounding_item;
                        }
                        else
                        {
                            HLog.Log("4444 CompoundMgr.Instance.m_CompoundingItem is not null");
                            current_item = CompoundMgr.Instance.m_CompoundingItem;
                        }

                        // Shows the success view when CompoundMgr's cached result flag is set or
                        // the item is equipment; otherwise shows the failure view.
                        if (CompoundMgr.Instance.m_CachedCompoundingResult || current_item.m_ItemInfo.m_ItemType == ITEM_TYPE.EQUIPMENT)
                        {
                            CompoundPopUp.transform.FindChild("CommonDetail/TopTitle/Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000023, Color.white));
                            /*(10000023 ID值所对应的是"合成成功"文字.)*/
                            compoundPanel.FindChild("items_Failed").gameObject.SetActiveRecursively(false);

                            compoundPanel.FindChild("Label_Result").GetComponent<TotemUILabel>().enabled = false;
                            compoundPanel.FindChild("Label_Success").GetComponent<TotemUILabel>().enabled = true;
                            compoundPanel.FindChild("Label_Failed").GetComponent<TotemUILabel>().enabled = false;

                            Transform item_success = CompoundPopUp.transform.FindChild("Context/CompoundResult/Item_Success");

                            // Indexing throws if the target type or the second type is missing
                            // from m_CompoundItemDic, so both keys must exist before the success
                            // view shows.
                            List<CompoundItem> compoundItems = CompoundMgr.Instance.m_CompoundItemDic[current_item.m_RecipeInfo.m_TargetType][current_item.m_RecipeInfo.m_TargetType2];

                            // Totem results use the totem icon group with a background sprite
                            // named after the item level number. The rune group is turned off so
                            // only one icon set shows.
                            if (current_item.m_ItemInfo.m_ItemType == ITEM_TYPE.TOTEM)
                            {
                                //for totem
                                UISprite icon = item_success.FindChild("Icon_ForTotem/Icon").GetComponent<UISprite>();
                                TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(icon, current_item.m_ItemInfo.m_strIcon);//current totem item sprite
                                item_success.FindChild("Icon_ForTotem/bkg2").GetComponent<UISprite>().spriteName = current_item.m_ItemInfo.m_ItemLevel.ToString();
                                var ss = item_success.FindChild("Icon_ForTotem").GetComponentsInChildren<UISprite>();
                                for (int i = 0; i < ss.Length; ++i)
                                {
                                    ss[i].enabled = true;
                                }

                                item_success.FindChild("bkg1").GetComponent<UISprite>().enabled = true;

                                ss = item_success.FindChild("Icon_ForRune").GetComponentsInChildren<UISprite>();
                                for (int i = 0; i < ss.Length; ++i)
                                {
                                    ss[i].enabled = false;
                                }
                            }
                            else
                            {
                                // Both checks return before CommonDetail is activated at the end
                                // of the method.
                                if (m_compounding_item == null)
                                {
                                    HLog.LogError("m_compounding_item is null .");
                                    return;
                                }

                                if (current_item.m_ItemInfo == null)
                                {
                                    HLog.LogError("cur_compound_item.m_ItemInfo is null");
                                    return;
                                }

                                HLog.Log("cur_compound_item.m_ItemInfo.m_strIcon; " + current_item.m_ItemInfo.m_strIcon);

                                item_success.FindChild("Icon_ForRune/Icon").GetComponent<UISprite>().spriteName = current_item.m_ItemInfo.m_strIcon;
                                item_success.FindChild("Icon_ForRune/Icon").GetComponent<UISprite>().MakePixelPerfect();

                                item_success.FindChild("Icon_ForRune/bkg2").GetComponent<UISprite>().spriteName = GameConf.Instance.GetQualitySpriteNameByQuality((int)current_item.m_ItemInfo.m_ItemLevel);
                                item_success.FindChild("Item_Name").GetComponent<TotemUILabel>().SetText(new TotemString(current_item.m_ItemInfo.m_ItemName_ID, Color.white));
                                // The count label stays empty for a single compound and shows the
                                // number from 2 upward; for example, a CompountCount of 3 shows 3.
                                string count = string.Empty;
                                if (GameController.Instance.CompountCount > 1)
                                {
                                    count = GameController.Instance.CompountCount.ToString();
                                }
                                item_success.FindChild("Count").GetComponent<TotemUILabel>().SetText(new TotemString(count, Color.white));

                                // All sprites are enabled first, and then bkg1 and the totem group
                                // are switched off; doing it in the reverse order would turn them
                                // back on.
                                var ss = item_success.GetComponentsInChildren<UISprite>();
                                for (int i = 0; i < ss.Length; ++i)
                                {
                                    ss[i].enabled = true;
                                }
                                item_success.FindChild("bkg1").GetComponent<UISprite>().enabled = false;

                                ss = item_success.FindChild("Icon_ForTotem").GetComponentsInChildren<UISprite>();
                                for (int i = 0; i < ss.Length; ++i)
                                {
                                    ss[i].enabled = false;
                                }
                            }

                        }
                        else
                        {

                            // Failure view: hides the success item and shows the result and
                            // failure labels under the plain title.
                            CompoundPopUp.transform.FindChild("CommonDetail/TopTitle/Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000019, Color.white));
                            /*(10000019 ID值所对应的是"合成"文字.)*/
                            compoundPanel.FindChild("Item_Success").gameObject.SetActiveRecursively(false);

                            compoundPanel.FindChild("Label_Result").GetComponent<TotemUILabel>().SetText(new TotemString(10000112, Color.blue));
                            compoundPanel.FindChild("Label_Result").GetComponent<TotemUILabel>().enabled = true;
                            compoundPanel.FindChild("Label_Failed").GetComponent<TotemUILabel>().enabled = true;
                            compoundPanel.FindChild("Label_Success").GetComponent<TotemUILabel>().enabled = false;
                        }
                    }
                    break;
                case POPUP.SPEEDUP:
                    {
                        // With nothing compounding there is nothing to speed up, so the method
                        // returns before CommonDetail is activated.
                        if (CompoundMgr.Instance.m_CompoundingItem == null)
                        {
                            return;
                        }

                        CompoundPopUp.transform.FindChild("CommonDetail/TopTitle/Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000145, Color.white));
                        /*(10000145 ID值所对应的是"加速"文字.)*/
                        CompoundPopUp.transform.FindChild("Context/SpeedUp").gameObject.SetActiveRecursively(true);
                    }
                    break;
                default:
                    break;
            }
            CompoundPopUp.transform.FindChild("CommonDetail").gameObject.SetActiveRecursively(true);
        }
    }

    //通知CompoundManager开始合成
    public void OnCompoundStart(PNet.ItemData item_data)
    {
        //更新PageLabel(s)
        Transform PageLabel_trans = transform.FindChild("Center/Left/PageLabels");
        // Sets bRefresh on the tab whose number equals CurPageIndex, found by scanning the
        // children by name. Unlike OnDisable, a name with no number after the prefix is skipped
        // without a log.
        for (int i = 0; i < PageLabel_trans.GetChildCount(); ++i)
        {
            int pageLabelIndex = 0;
            string strPageLabelIndex = PageLabel_trans.GetChild(i).gameObject.name;
            strPageLabelIndex = strPageLabelIndex.Substring(PAGELABEL_NAME.Length);
            if (Int32.TryParse(strPageLabelIndex, out pageLabelIndex))
            {
                if (pageLabelIndex == (int)CurPageIndex)
                {
                    PageLabel pl = PageLabel_trans.FindChild(PAGELABEL_NAME + pageLabelIndex).GetComponent<PageLabel>();

                    if (null != pl)
                    {
                        pl.bRefresh = true;
                    }
                }
            }

        }

        // The current tab then receives the started item through NotifyBtnStartClick, and both
        // particle systems under the start button play together with their children.
        transform.FindChild("Center/Left/PageLabels/PageLabel_" + CurPageIndex.GetHashCode()).GetComponent<PageLabel>().NotifyBtnStartClick(item_data);

        //播放粒子
        transform.FindChild("Center/Right/Btn_Start/synthesis_efx_0/synthesis_efx_1").particleSystem.Play(true);
        transform.FindChild("Center/Right/Btn_Start/synthesis_efx_0/synthesis_efx_2").particleSystem.Play(true);
    }

    /// <summary>
    /// Same steps as OnCompoundStart for several items at once, but passes the whole list to
    /// RefreshBtnStartClick and skips the call when the PageLabel component is missing.
    /// </summary>
    public void OnStartMultyCompound(List<PNet.ItemData> item_list)
    {
        //更新PageLabel(s)
        Transform PageLabel_trans = transform.FindChild("Center/Left/PageLabels");
        for (int i = 0; i < PageLabel_trans.childCount; ++i)
        {
            int pageLabelIndex = 0;
            string strPageLabelIndex = PageLabel_trans.GetChild(i).gameObject.name;
            strPageLabelIndex = strPageLabelIndex.Substring(PAGELABEL_NAME.Length);
            if (Int32.TryParse(strPageLabelIndex, out pageLabelIndex))
            {
                if (pageLabelIndex == (int)CurPageIndex)
                {
                    PageLabel pl = PageLabel_trans.FindChild(PAGELABEL_NAME + pageLabelIndex).GetComponent<PageLabel>();

                    if (null != pl)
                    {
                        HLog.LogError("~~~~~~~~~~~~~~~~~~~OnStartMultyCompound~~~~~~~~~~~1~~~~~~~");
                        pl.bRefresh = true;
                    }
                }
            }
        }

        GameObject pageLabel_go = transform.FindChild("Center/Left/PageLabels/PageLabel_" + CurPageIndex.GetHashCode()).gameObject;
        if (null != pageLabel_go)
        {
            PageLabel pageLabel = pageLabel_go.GetComponent<PageLabel>();

            if (null != pageLabel)
            {
                pageLabel.RefreshBtnStartClick(item_list);
            }
        }
        //播放粒子
        transform.FindChild("Center/Right/Btn_Start/synthesis_efx_0/synthesis_efx_1").particleSystem.Play(true);
        transform.FindChild("Center/Right/Btn_Start/synthesis_efx_0/synthesis_efx_2").particleSystem.Play(true);
    }




    /// <summary>
    /// Acts only for equipment: clears CompoundMgr's compounding item and lets the current tab
    /// redraw through ShowCurrentCompoundItem. For other item types this click changes nothing
    /// here.
    /// </summary>
    void OnCompoundPopBtnOKClick(GameObject btn_OK)
    {
        if (CompoundMgr.Instance.m_CompoundingItem != null && CompoundMgr.Instance.m_CompoundingItem.m_ItemInfo.m_ItemType == ITEM_TYPE.EQUIPMENT)
        {
            CompoundMgr.Instance.m_CompoundingItem = null;
            Transform PageLabel_trans = transform.FindChild("Center/Left/PageLabels");
            PageLabel pl = PageLabel_trans.FindChild(PAGELABEL_NAME + (int)CurPageIndex).GetComponent<PageLabel>();
            pl.ShowCurrentCompoundItem();
        }
    }
    #endregion

    /// <summary>
    /// First half of the equipment rebuild that OnEnable runs. It zeroes ItemCount on every
    /// equipment CompoundItem and removes each owned equipment's class id from m_ItemDic, so
    /// AddEquipmentToItemList can insert current data. It returns at once when m_CompoundItemDic
    /// has no equipment entry, leaving m_ItemDic untouched.
    /// </summary>
    void ClearEquipListInItemList()
    {
        if (!CompoundMgr.Instance.m_CompoundItemDic.ContainsKey(ITEM_TYPE.EQUIPMENT))
            return;

        foreach (ItemInfoType2 type2 in CompoundMgr.Instance.m_CompoundItemDic[ITEM_TYPE.EQUIPMENT].Keys)
        {
            for (int i = 0; i < CompoundMgr.Instance.m_CompoundItemDic[ITEM_TYPE.EQUIPMENT][type2].Count; ++i)
            {
                CompoundMgr.Instance.m_CompoundItemDic[ITEM_TYPE.EQUIPMENT][type2][i].ItemCount = 0;//要重新刷新装备的数据
            }
        }

        List<PNet.UserEquipmentInfo> equipments = PNet.pNet.Instance.GetLocalPlayer().GetUserEquipmentList();
        foreach (var each_equip in equipments)
        {
            // Equipment without an enhance template is skipped; removing an id that m_ItemDic does
            // not hold changes nothing.
            EquipEnhanceTemplate each_equip_data = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(each_equip.equip_id);
            if (each_equip_data == null)
            {
                continue;
            }

            int equipclassID = (int)each_equip_data.equipClassID;
            CompoundMgr.Instance.m_ItemDic.Remove(equipclassID);
        }
    }

    /// <summary>
    /// Counts the player's equipment per equipment class and writes those counts into CompoundMgr:
    /// new m_ItemDic entries keyed by class id, and m_iItemCount on each CompoundItem whose recipe
    /// targets that id. A null equipment list is logged and the method returns.
    /// </summary>
    void AddEquipmentToItemList()
    {
        List<PNet.UserEquipmentInfo> equipments = PNet.pNet.Instance.GetLocalPlayer().GetUserEquipmentList();
        List<PNet.ItemData> case_items = PNet.pNet.Instance.GetLocalPlayer().GetUserItems();

        if (equipments == null)
        {
            HLog.LogError("4444 : Equipment List Has not Got");
            return;
        }

        Dictionary<int, PNet.ItemData> equipment_item = new Dictionary<int, PNet.ItemData>(); // Key is equip class id (Map-EquipmentTemplate).
        foreach (var each_equip in equipments)
        {
            EquipEnhanceTemplate each_equip_data = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(each_equip.equip_id);
            if (each_equip_data == null)
            {
                HLog.LogError("4444 : equipment id not found , id value is " + each_equip.equip_id);
                continue;
            }

            int equipclassID = (int)each_equip_data.equipClassID;
            // Groups pieces by class id: pieces that map to classes 501, 501 and 502 give 501 a
            // count of 2 and 502 a count of 1. Reading the entry, incrementing it and storing it
            // back keeps the count correct whether ItemData is a class or a struct.
            if (equipment_item.ContainsKey(equipclassID))
            {
                PNet.ItemData memoryItem = equipment_item[equipclassID];
                memoryItem.itemCount++;
                equipment_item[equipclassID] = memoryItem;
            }
            else
            {
                PNet.ItemData item = new PNet.ItemData();
                item.itemId = (int)equipclassID;
                item.itemCount = 1;
                item.itemType = 3;
                item.itemPos = 4444;
                item.itemExpireTime = 0;
                equipment_item.Add(equipclassID, item);
            }
        }

        // Update template providing them as class item-id different instance.
        foreach (var case_items_id in equipment_item.Keys)
        {

            // A class id without a recipe template gets neither an entry nor a count.
            RecipeInfoTemplate recipe_template = GameConf.Instance.GetRecipeInfoTemplateByID(case_items_id);
            if (recipe_template == null)
            {
                continue;
            }

            // Added only when absent, which is why the clear step removes these ids first.
            if (!CompoundMgr.Instance.m_ItemDic.ContainsKey(case_items_id))
            {
                CompoundMgr.Instance.m_ItemDic.Add(case_items_id, equipment_item[case_items_id]);                
            }

            ItemInfoTemplate itemTemplate = GameConf.Instance.GetItemInfoTemplateByID(case_items_id);
            Dictionary<ItemInfoType2, List<CompoundItem>> mapType2List = new Dictionary<ItemInfoType2, List<CompoundItem>>();

            // Finds the list by the recipe's target type and second type, then sets the count on
            // each entry whose target item id equals the item template id. Each lookup level that
            // fails logs its own error.
            if (CompoundMgr.Instance.m_CompoundItemDic.TryGetValue(recipe_template.m_TargetType, out mapType2List))
            {
                List<CompoundItem> cItems = null;
                if (mapType2List.TryGetValue(recipe_template.m_TargetType2, out cItems))
                {
                    bool bFound = false;
                    for (int i = 0; i < cItems.Count; ++i)
                    {
                        if (cItems[i].m_RecipeInfo.m_targetItemID == itemTemplate.m_ID)
                        {
                            bFound = true;
                            cItems[i].m_iItemCount = equipment_item[case_items_id].itemCount;//refesh everytime we open the screen
                        }
                    }
                    if (!bFound)
                    {
                        HLog.LogError("Cannot find CompoundItem 3 for Item item-id:" + case_items_id);
                    }
                }
                else
                {
                    HLog.LogError("Cannot find CompoundItem 2 for recipe.m_TargetType2:" + recipe_template.m_TargetType2);
                }
            }
            else
            {
                HLog.LogError("Cannot find CompoundItem 1 for Item item-id:" + case_items_id);
            }
        }
    }

    /// <summary>
    /// Time.time of the last accepted click. Because it starts at 0, a click during the first
    /// second of play counts as too soon.
    /// </summary>
    float m_check_box_click_time;//玩家每次点击确认后间隔1秒后方可刷新列表,保护刷新列表消耗.
    /// <summary>
    /// Checkbox state after the last accepted click, used to undo a click that comes too soon.
    /// </summary>
    bool m_check_box_checked = false;

    /// <summary>
    /// A click within one second of the last accepted one is undone by writing m_check_box_checked
    /// back to the box. For example, after a click accepted at 10.0, a click at 10.4 is reverted
    /// and one at 11.2 is accepted. An accepted click filters or unfilters the current tab's list
    /// according to the new box state, then resets the list's clip range.
    /// </summary>
    void OnCheckBoxClick(GameObject btnCheckBox)
    {
        float refreshInterval = 1.0f;
        
        if (Time.time - m_check_box_click_time < refreshInterval)
        {
            SetFilterCheckValue(m_check_box_checked);
            return;
        }
        m_check_box_click_time = Time.time;

        PageLabel panelScript = transform.FindChild("Center/Left/PageLabels/PageLabel_" + (int)CurPageIndex).GetComponent<PageLabel>();//当前要刷新的信息列表

        if (FilterCheckValue())
        {
            panelScript.FilterScreen();
        }
        else
        {
            panelScript.UnFilterScreen();
        }

        // Stored after filtering, so the next throttled click restores this state.
        m_check_box_checked = FilterCheckValue();

        panelScript.ResetPaneClipRange();
    }

    private void SetFilterCheckValue(bool isChecked)
    {
        checkBox.isChecked = isChecked;
    }
    /// <summary>
    /// FilterCheckValue: 返回当前复选框是否被选中
    /// </summary>
    /// <returns>选中返回true, 否则返回false.</returns>
    public bool FilterCheckValue()
    {
        return checkBox.isChecked;
    }

    /// <summary>
    /// Shows or hides the hint label with the text for label_index. The index must be 0–4 to fit
    /// LABEL_HINTS, and the text is set even when the label is being hidden.
    /// </summary>
    public void SetLabelHintsText(int label_index, bool activeValue)
    {
        labelHints.SetText(new TotemString(LABEL_HINTS[label_index], Color.white));
        labelHints.enabled = activeValue;
    }
}
