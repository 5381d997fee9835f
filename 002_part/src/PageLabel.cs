/*
 * Runs one page of the compound screen. It lists every CompoundItem that CompoundMgr holds for the
 * screen's current page, shows the selected entry's recipe materials in six slots on the right
 * panel, and starts a compound through CompoundMgr. ShowList builds the list once through AddItems
 * and the batching coroutine TestAddItem, and CheckFilter waits for the AddOK flag before hiding
 * entries whose materials are short. Each list entry is named "Item" plus its index in
 * lst_compounditems, and OnItemClick, FilterScreen and the refresh methods get that index back
 * from the name. Starting a compound goes OnBtnStartClick, then the count popup from
 * ShowCompoundMenu, then an optional diamond confirmation box. The count and limits live on the
 * sibling PageLabel named PageLabel_ plus the current page index, and NotifyBtnStartClick and
 * RefreshBtnStartClick refresh counts and tags after a compound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;




/// <summary>
/// Several PageLabel instances sit under one parent, each named PageLabel_ plus a page index.
/// OnBtnStartClick, UpdateCount and ShowCompoundMenu use that name to reach the instance for the
/// page currently shown, so state read there may belong to a different instance than the one whose
/// handler runs.
/// </summary>
class PageLabel : EventMonoBehavior
{
    /// <summary>
    /// Template cloned once per collapsible section header in the section layout of AddItems;
    /// clones are named MINTERM plus the section id.
    /// </summary>
    public GameObject m_Minterm;
    /// <summary>
    /// Template cloned by AddEveryItem for each list entry; it must contain every child path
    /// AddEveryItem looks up (Icon_ForTotem, Icon_ForRune, Bkg_1, Label_Count, CompoudingTag and
    /// the rest) or FindChild returns null.
    /// </summary>
    public GameObject m_Item;

    /// <summary>
    /// Root of the right-hand panel: Btn_Start, the six material slots Items/Item0 to Items/Item5
    /// and Label_Description are all found under it by path.
    /// </summary>
    public GameObject m_Right;
    
    private const string PAGELABEL_NAME = "PageLabel_";
    private const string MINTERM_NAME = "MINTERM";
    /// <summary>
    /// Set by the section layout in AddItems to the height left for an open section's list;
    /// OnMintermClick slides sections by this amount minus 2.
    /// </summary>
    private float m_panel_height;
    private const string ITEM_NAME = "Item";
    private const string MATERIAL_OBJECT_NAME = "Item";
    /// <summary>
    /// Length in seconds of each section slide tween started by OnMintermClick.
    /// </summary>
    private const float duration = 0.5f;
    /// <summary>
    /// Holds only the most recently started slide tween; OnMintermClick ignores clicks while it is
    /// still enabled.
    /// </summary>
    private TweenPosition m_tween;

    /// <summary>
    /// Number of material slots on the right panel, Item0 to Item5; ItemLock and ItemUnLock handle
    /// Item5 differently from the other five.
    /// </summary>
    private const int MAX_ITEM_COUNT = 6;

    /// <summary>
    /// Width and height of the section area, used only by the section layout branch of AddItems.
    /// </summary>
    public Vector2 m_PanelSize = new Vector2(0, 0);
    /// <summary>
    /// Top-left anchor from which section headers are stacked downward, one per section, in the
    /// section layout branch.
    /// </summary>
    public Vector3 m_PanelLeftTopPosition = new Vector3(0, 0, 0);

    /// <summary>
    /// Owning screen, found in Awake; it supplies CurPageIndex, the filter toggle, the hint text
    /// and the optional RiseValuePopUp.
    /// </summary>
    private CompoundScreen m_compoundScreen;

    private int preItemClickIndex = 0;
    /// <summary>
    /// Transform of the last clicked list entry. OnItemClick uses it to reset its background
    /// sprite, UnFilterScreen and ShowCurrentCompoundItem click it again, and the refresh methods
    /// write the new count into its Label_Count.
    /// </summary>
    private Transform preItemClick;

    /// <summary>
    /// Section id that is open now, or -1 before any section has been clicked.
    /// </summary>
    private int m_CurrentIndex = -1;
    /// <summary>
    /// One flag per section in m_ItemLabel_ID order; true while the section header sits in its
    /// upper position and false after it has slid down by m_panel_height - 2.
    /// </summary>
    private List<bool> m_Top_Bottom_Flag = new List<bool>();
    /// <summary>
    /// Section ids in display order; headers are found again by MINTERM plus the id, and the ids
    /// index RecipeInfoTemplate.ItemInfoType2NAMES.
    /// </summary>
    private List<int> m_ItemLabel_ID = new List<int>();
    /// <summary>
    /// Dictionary from CompoundMgr.m_CompoundItemDic for the current page, set by AddItems; it
    /// groups the page's items by ItemInfoType2, and an empty or null value makes ShowList lock
    /// every slot.
    /// </summary>
    private Dictionary<ItemInfoType2, List<CompoundItem>> curpanelpage = new Dictionary<ItemInfoType2, List<CompoundItem>>();
    //Record the minterm's height and width;
    //0: select 1: unselected;
    int[] minterm_Bkg_Width = new int[3] { 495, 472, 3 };
    /// <summary>
    /// Width [0] and height [0] are used for the highlighted section background, width [1] and
    /// height [1] for a dark one, and width [2] is the x shift applied when a background switches
    /// between the two.
    /// </summary>
    int[] minterm_Bkg_Height = new int[2] { 56, 36 };

    /// <summary>
    /// Index into lst_compounditems of the selected entry; ShowList, NotifyBtnStartClick and
    /// RefreshItemInfo find the entry again as "Item" plus this index in the current table.
    /// </summary>
    private int m_current_selected_index = 0;
    //-1 is Empty.
    public static readonly int[,] CompoundIndexToPos = new int[5, 5]{
        {1,1,1,1,1},
        {-1,5,3,2,2},
        {-1,-1,5,4,3},
        {-1,-1,-1,5,4},
        {-1,-1,-1,-1,5}
    };
    /// <summary>
    /// Maps each of the six material slots to what it shows. The value is -1 when the slot is
    /// empty, the material item id for an item, or one of three fixed marker values set by
    /// OnItemClick for diamond, gold and energy. UpdateCount and OnItemPosClick read these values
    /// back.
    /// </summary>
    int[] m_Pos_to_ID = new int[6] { -1, -1, -1, -1, -1, -1 };

    //Item to refresh when receive compound success message;
    public CompoundItem m_now_compounditem = new CompoundItem();

    /// <summary>
    /// False until the first ShowList call builds the list; once true, later ShowList calls reuse
    /// the existing entries instead of calling AddItems.
    /// </summary>
    public bool bRefresh = false;

    float RIGHT_ITEM_SCALE = 0.49f;

    /// <summary>
    /// Every item of the current page, flattened across its sub-groups and sorted by AddItems; an
    /// entry's name suffix is its index here. Other PageLabel instances read this list in
    /// UpdateCount.
    /// </summary>
    public List<CompoundItem> lst_compounditems = new List<CompoundItem>();

    /// <summary>
    /// One number per recipe material, filled by OnItemClick: how many whole batches the player's
    /// stock allows (owned / needed, integer division). ShowCompoundMenu sorts it and takes the
    /// smallest as the batch limit.
    /// </summary>
    private List<int> m_materialCountList = new List<int>();

    /// <summary>
    /// AddItems fills the UITables under Panel in turn, so the index moves to the next table on
    /// every rebuild.
    /// </summary>
    private int m_current_table_index = 0;
    /// <summary>
    /// Filled in Awake with the transform of every UITable found under the child Panel, in
    /// hierarchy order.
    /// </summary>
    private List<Transform> m_table_trans_buf = new List<Transform>();
    /// <summary>
    /// Table that holds the entries built by the latest AddItems; it throws if the buffer is empty.
    /// </summary>
    public Transform CurrentTableTrans
    {
        get
        {
            return m_table_trans_buf[m_current_table_index];
        }
    }

    private bool isAwakeCalled = false;
    /// <summary>
    /// The isAwakeCalled guard lets AddItems call Awake by hand without running the setup twice.
    /// </summary>
    void Awake()
    {
        if (isAwakeCalled)
        {
            return;
        }
        isAwakeCalled = true;

        // Searches up the hierarchy, so this object must sit under a CompoundScreen; Start and
        // most handlers dereference the result without a null check.
        m_compoundScreen = NGUITools.FindInParents<CompoundScreen>(gameObject);
        // GetComponentsInChildren skips inactive objects by default, so the hierarchy is activated
        // first so that every table under Panel is collected.
        gameObject.SetActiveRecursively(true);

        m_current_selected_index = 0;
        m_current_table_index = 0;

        m_table_trans_buf.Clear();
        // Requires a child named Panel; with two tables the rebuilds alternate 0, 1, 0, 1.
        UITable[] tables = transform.Find("Panel").GetComponentsInChildren<UITable>();
        for (int i = 0; i < tables.Length; ++i)
        {
            m_table_trans_buf.Add(tables[i].transform);
        }
        HLog.Log("4444 : PageLabel Name is : " + this.transform.gameObject.name);
        HLog.LogWarning("PageLabel Awake screen is null? " + (m_compoundScreen == null));
    }


    void Start()
    {
        // Btn_Start is bound here once; OnItemClick rebinds the material slot press handlers on
        // every selection instead.
        UIEventListener.Get(m_Right.transform.FindChild("Btn_Start").gameObject).onClick = OnBtnStartClick;
        if (m_compoundScreen.RiseValuePopUp == null)
        {
            HLog.LogWarning("Please Value the m_compoundScreen.RiseValuePopUp in inspector.");
        }
        // The popup is optional: when it is missing, its buttons are never bound and OnItemClick
        // skips writing the success rate.
        if (m_compoundScreen.RiseValuePopUp != null)
        {
            UIEventListener.Get(m_compoundScreen.RiseValuePopUp.transform.FindChild("Btn_Close").gameObject).onClick = OnRiseValuePopUpBtnCloseClick;
            UIEventListener.Get(m_compoundScreen.RiseValuePopUp.transform.FindChild("Btn_Start").gameObject).onClick = OnRiseValuePopUpBtnStartClick;
        }
    }

    void OnDisable()
    {
        // Stops TestAddItem and CheckFilter, which are started from AddItems and ShowList.
        base.StopAllCoroutines();
    }


    /// <summary>
    /// Builds the list on the first call only, re-selects the stored entry, greys the right panel
    /// when the page has no items, then starts CheckFilter and resets the scroll position.
    /// </summary>
    public void ShowList()
    {
        // Uses the legacy GameObject.active setter; SetActiveRecursively near the end of this
        // method also activates the children.
        gameObject.active = true;

        HLog.Log("4444 : bRefresh Value is : " + bRefresh);
        if (bRefresh == false)
        {
            // AddItems only starts the TestAddItem coroutine, so entries may not exist yet when
            // the selection code below runs; the FindChild null checks cover that case.
            AddItems();
            bRefresh = true;
        }

        //处理[同类物品只能同时合成一个]这种情况
        //PageLabel ShowList时自动选择当前正在合成的物品
        if (curpanelpage != null && curpanelpage.Keys.Count > 0)
        {
            // When no compound is running, the stored entry is clicked only if the list is
            // non-empty; otherwise it is clicked whenever it exists, so the running item's state
            // is shown again.
            if (CompoundMgr.Instance.m_CompoundingItem == null)
            {
                if (lst_compounditems.Count > 0)
                {
                    Transform t = m_table_trans_buf[m_current_table_index].FindChild("Item" + m_current_selected_index);
                    if (t != null)
                        OnItemClick(t.gameObject);
                }
            }
            else
            {
                Transform t = m_table_trans_buf[m_current_table_index].FindChild("Item" + m_current_selected_index);
                if (t != null)
                {
                    GameObject item = t.gameObject;

                    OnItemClick(item);
                }
            }
        }


        //绿矿石标签无物品时全部按键显示灰色
        if (curpanelpage == null || curpanelpage.Count <= 0)
        {
            // No items on this page: every material slot is locked and the start button is greyed
            // with both of its icons hidden.
            for (int i = 0; i < MAX_ITEM_COUNT; ++i)
            {
                Transform t = m_Right.transform.FindChild("Items/Item" + i);
                ItemLock(t);
            }
            Transform BtnStart = m_Right.transform.FindChild("Btn_Start");

            BtnStart.FindChild("Icon_ForRune").gameObject.SetActive(false);
            BtnStart.FindChild("Icon_ForTotem").gameObject.SetActive(false);
            DisableBtnStart();
        }

        gameObject.SetActiveRecursively(true);
        // Started after the selection above so that, once every entry exists, the filter decides
        // the final selection.
        StartCoroutine(CheckFilter());
        // Scrolls the list back to its top on every show.
        ResetPanelPos();
    }

    /// <summary>
    /// Polls every 0.3 s until TestAddItem sets AddOK, repositioning the table each time so partly
    /// built lists lay out, then applies or clears the filter once and ends. If AddOK is already
    /// true from an earlier build, it runs on the first pass.
    /// </summary>
    IEnumerator CheckFilter()
    {
        while (true)
        {
            if (AddOK)
            {
                if (m_compoundScreen.FilterCheckValue())
                {
                    FilterScreen();
                }
                else
                {
                    UnFilterScreen();
                }
                break;
            }
            else
                CurrentTableTrans.GetComponent<UITable>().Reposition();
            // Uses WaitForSeconds, so the wait is in scaled game time.
            yield return new WaitForSeconds(.3f);
        }
    }

    /// <summary>
    /// Puts Panel at y = 280 and moves the base clip region to y = -270, which shows the first list
    /// rows.
    /// </summary>
    void ResetPanelPos()
    {
        Transform PanelTrans = transform.FindChild("Panel");
        Vector3 pos = PanelTrans.localPosition;
        pos.y = 280.0f;
        PanelTrans.localPosition = pos;

        Vector4 clip = PanelTrans.GetComponent<UIPanel>().baseClipRegion;
        clip.y = -270.0f;
        PanelTrans.GetComponent<UIPanel>().baseClipRegion = clip;
    }

    //非材料库类型，避免换页问题
    public void ResetPaneClipRange()
    {
        // Same panel position as ResetPanelPos, but resets the scroll through clipOffset y instead
        // of the base clip region.
        Transform PanelTrans = transform.FindChild("Panel");
        Vector3 pos = PanelTrans.localPosition;
        pos.y = 280.0f;
        PanelTrans.localPosition = pos;

        Vector2 clipoffset = PanelTrans.GetComponent<UIPanel>().clipOffset;
        clipoffset.y = 0;
        PanelTrans.GetComponent<UIPanel>().clipOffset = clipoffset;
    }

    /// <summary>
    /// Checks only gold materials against the local player's gold. It returns true when the recipe
    /// has no gold entry and false at the first gold entry whose required count exceeds the amount
    /// held.
    /// </summary>
    bool CheckGoldEnough(CompoundItem compoundItem)
    {
        List<RecipeMaterialInfo> lst_recipeMat = compoundItem.m_RecipeInfo.m_materials;
        int _count = 0;
        bool isEnough = true;
        for (int i = 0; i < lst_recipeMat.Count; ++i)
        {
            if (lst_recipeMat[i].m_materialType == PRODUCT_TYPE.PT_GOLD)
            {
                // The amount is read once per gold entry, so two gold entries are each compared
                // against the full balance rather than their sum.
                _count = PNet.pNet.Instance.GetLocalPlayer().GetMoney(lst_recipeMat[i].m_materialType);
                if (_count < lst_recipeMat[i].m_materialCount)
                {
                    isEnough = false;
                    break;
                }
            }
        }

        return isEnough;
    }

    /// <summary>
    /// Checks every recipe material against what the player owns: currencies through GetMoney and
    /// items through CompoundMgr.m_ItemDic, where a missing id counts as 0. It returns false at the
    /// first material short of its count, and true for a recipe with no materials.
    /// </summary>
    bool CheckMaterialEnyough(CompoundItem compoundItem)
    {
        List<RecipeMaterialInfo> lst_recipeMat = compoundItem.m_RecipeInfo.m_materials;
        int _count = 0;
        bool isEnough = true;
        for (int i = 0; i < lst_recipeMat.Count; ++i)
        {
            switch (lst_recipeMat[i].m_materialType)
            {
                case PRODUCT_TYPE.PT_DIAMOND:
                    _count = PNet.pNet.Instance.GetLocalPlayer().GetMoney(lst_recipeMat[i].m_materialType);
                    break;
                case PRODUCT_TYPE.PT_GOLD:
                    _count = PNet.pNet.Instance.GetLocalPlayer().GetMoney(lst_recipeMat[i].m_materialType);
                    break;
                case PRODUCT_TYPE.PT_ENERGY:
                    _count = PNet.pNet.Instance.GetLocalPlayer().GetMoney(lst_recipeMat[i].m_materialType);
                    break;
                case PRODUCT_TYPE.PT_ITEM:
                    {
                        PNet.ItemData temp_item_data = new PNet.ItemData();

                        if (CompoundMgr.Instance.m_ItemDic.ContainsKey(lst_recipeMat[i].m_materialID))
                        {
                            temp_item_data = CompoundMgr.Instance.m_ItemDic[lst_recipeMat[i].m_materialID];
                            _count = temp_item_data.itemCount;
                        }
                        else
                        {
                            _count = 0;
                        }

                    }
                    break;
                default:
                    // For an unknown type the warning is logged and _count keeps its value from
                    // the previous material, or 0 for the first one.
                    HLog.LogWarning("Material Type Error!!!");
                    break;
            }

            // Example: a material needing 5 with 3 owned stops the loop and returns false.
            if (_count < lst_recipeMat[i].m_materialCount)
            {
                isEnough = false;
                break;
            }
        }

        return isEnough;
    }

    //过滤掉合成材料不足的物品及部队法术石的合成
    public bool FilterScreen()
    {
        // Returns false for an empty list without touching the right panel.
        if (lst_compounditems.Count <= 0)
        {
            return false;
        }

        // Index of the first entry whose materials suffice, or -1 while none has been found.
        int firstClick = -1;
        for (int i = 0; i < lst_compounditems.Count; ++i)
        {
            if (!CheckMaterialEnyough(lst_compounditems[i]))
            {
                // Hidden entries keep their "Item" plus index names, so indices found by name
                // still match lst_compounditems after filtering.
                Transform t = CurrentTableTrans.FindChild("Item" + i);
                if (t != null)
                {
                    t.gameObject.SetActive(false);
                }
                //重新排列合成界面中的itembox
                CurrentTableTrans.GetComponent<UITable>().Reposition();
            }
            else
            {
                if (firstClick == -1)
                {
                    firstClick = i;
                }
            }
        }

        // The current selection wins over the first affordable entry when it is itself affordable;
        // m_current_selected_index must be within the list here.
        if (CheckMaterialEnyough(lst_compounditems[m_current_selected_index]))
        {
            firstClick = m_current_selected_index;
        }

        // Nothing on this page is affordable: the right panel is greyed, every slot is locked and
        // the hint is shown.
        if (firstClick == -1)
        {
            Transform BtnStart = m_Right.transform.FindChild("Btn_Start");
            BtnStart.FindChild("Icon_ForRune").gameObject.SetActive(false);
            BtnStart.FindChild("Icon_ForTotem").gameObject.SetActive(false);
            DisableBtnStart();

            for (int i = 0; i < MAX_ITEM_COUNT; ++i)
            {
                Transform t = m_Right.transform.FindChild("Items/Item" + i);
                ItemLock(t);
            }
            // The second argument is true when the page has nothing to show after filtering and
            // false otherwise.
            m_compoundScreen.SetLabelHintsText((int)m_compoundScreen.CurPageIndex, true);
            return false;
        }
        else
        {
            // Selecting the entry runs OnItemClick, which fills the right panel for it; the return
            // value true tells callers an affordable entry is selected.
            OnItemClick(CurrentTableTrans.FindChild("Item" + firstClick).gameObject);
            m_compoundScreen.SetLabelHintsText((int)m_compoundScreen.CurPageIndex, false);
            return true;
        }
    }

    /// <summary>
    /// Shows every entry again and restores a selection: the previous click if one exists,
    /// otherwise the first entry, otherwise an empty greyed panel.
    /// </summary>
    public void UnFilterScreen()
    {
        for (int i = 0; i < lst_compounditems.Count; ++i)
        {
            Transform t = CurrentTableTrans.FindChild("Item" + i);
            if (t != null)
            {
                t.gameObject.SetActive(true);
            }
            //重新排列合成界面中的itembox
            CurrentTableTrans.GetComponent<UITable>().Reposition();
        }

        // preItemClick is reused even if it lies in a table that a later rebuild has emptied.
        if (this.preItemClick != null)
        {
            OnItemClick(this.preItemClick.gameObject);
            m_compoundScreen.SetLabelHintsText((int)m_compoundScreen.CurPageIndex, false);
        }
        else if (lst_compounditems.Count > 0)
        {
            //UnFilter时如果选择的合成项为空的话默认点击第一个物品
            OnItemClick(CurrentTableTrans.FindChild("Item" + 0).gameObject);
            m_compoundScreen.SetLabelHintsText((int)m_compoundScreen.CurPageIndex, false);
        }
        else
        {
            // Empty list: the start button is greyed and the page hint is shown.
            Transform BtnStart = m_Right.transform.FindChild("Btn_Start");
            BtnStart.FindChild("Icon_ForRune").gameObject.SetActive(false);
            BtnStart.FindChild("Icon_ForTotem").gameObject.SetActive(false);
            DisableBtnStart();
            m_compoundScreen.SetLabelHintsText((int)m_compoundScreen.CurPageIndex, true);
        }
    }

    /// <summary>
    /// Destroys the children of the table currently indexed, which is the table that the previous
    /// AddItems filled; an index outside the buffer does nothing.
    /// </summary>
    public void DestoryOldItems()
    {
        Transform TableTrans = null;
        if (m_current_table_index >= 0 && m_current_table_index < m_table_trans_buf.Count)
        {
            TableTrans = m_table_trans_buf[m_current_table_index];

            uiAttachment.Instance.DestroyAllGameObject(TableTrans);
        }
    }

    /// <summary>
    /// Clones m_Item under tableTrans as "Item" plus item_name_index and fills it for one
    /// CompoundItem. It sets a totem or rune style icon, owned marks, count labels, an attack type
    /// icon, a detail text listing materials and equipment properties, the compounding tag, and the
    /// click and drag bindings. It repositions the table after each entry.
    /// </summary>
    void AddEveryItem(CompoundItem compounditem, int item_name_index, Transform tableTrans, UIScrollView draggable_panel, bool isTotemItem)
    {
        GameObject item;
        // Local transform is reset after parenting so the clone takes the table's space instead of
        // keeping the template's offsets.
        item = Instantiate(m_Item) as GameObject;
        item.name = ITEM_NAME + item_name_index;
        item.transform.parent = tableTrans;

        item.transform.localPosition = Vector3.zero;
        item.transform.localRotation = Quaternion.identity;
        item.transform.localScale = Vector3.one;

        HLog.LogWarning("PageLabel AddEveryItem item index " + item_name_index + ", item id " + new TotemString(compounditem.m_ItemInfo.m_ItemName_ID).GetSystemString() + ", count " + compounditem.ItemCount);

        // Totem entries show the Icon_ForTotem group and the Bkg_1 background and hide the rune
        // group; other entries do the reverse.
        if (isTotemItem)
        {
            UISprite iconSprite = item.transform.FindChild("Icon_ForTotem/Icon").GetComponent<UISprite>();
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(iconSprite, compounditem.m_ItemInfo.m_strIcon);
            iconSprite.MakePixelPerfect();
            // The totem frame sprite is named after the item level's ToString value, so the atlas
            // needs a sprite for each level used.
            item.transform.FindChild("Icon_ForTotem/Bkg_2").GetComponent<UISprite>().spriteName = compounditem.m_ItemInfo.m_ItemLevel.ToString();

            UISprite[] TotemCom = item.transform.FindChild("Icon_ForTotem").GetComponentsInChildren<UISprite>();
            for (int i = 0; i < TotemCom.Length; ++i)
            {
                TotemCom[i].enabled = true;
            }
            UISprite bkg_battle = item.transform.FindChild("Bkg_1").GetComponent<UISprite>();
            bkg_battle.enabled = true;

            UISprite[] rune = item.transform.FindChild("Icon_ForRune").GetComponentsInChildren<UISprite>();
            for (int i = 0; i < rune.Length; ++i)
            {
                rune[i].enabled = false;
            }
        }
        else
        {
            UISprite RuneBg = item.transform.FindChild("Icon_ForRune/Icon").GetComponent<UISprite>();
            RuneBg.spriteName = compounditem.m_ItemInfo.m_strIcon;
            RuneBg.MakePixelPerfect();
            UISprite RuneQuality = item.transform.FindChild("Icon_ForRune/Quality_blue").GetComponent<UISprite>();
            // Non-totem entries get a quality frame chosen by item level through GameConf.
            RuneQuality.spriteName = GameConf.Instance.GetQualitySpriteNameByQuality((int)compounditem.m_ItemInfo.m_ItemLevel);

            UISprite[] rune = item.transform.FindChild("Icon_ForRune").GetComponentsInChildren<UISprite>();
            for (int i = 0; i < rune.Length; ++i)
            {
                rune[i].enabled = true;
            }
            UISprite bkg_battle = item.transform.FindChild("Bkg_1").GetComponent<UISprite>();
            bkg_battle.enabled = false;

            UISprite[] TotemCom = item.transform.FindChild("Icon_ForTotem").GetComponentsInChildren<UISprite>();
            for (int i = 0; i < TotemCom.Length; ++i)
            {
                TotemCom[i].enabled = false;
            }
        }

        // Owned icon and hint start hidden for every entry; only totems that have been compounded
        // or are held show them.
        UISprite itemOwn = item.transform.FindChild("Icon_Owned").GetComponent<UISprite>();
        itemOwn.enabled = false;
        TotemUILabel hintInfo = item.transform.FindChild("Label_Hint").GetComponent<TotemUILabel>();
        hintInfo.enabled = false;

        if (isTotemItem)
        {
            HLog.Log("4444:Current Compounditem is : " + compounditem.m_ItemInfo.m_ID + " CompoundTimes is : "
                + compounditem.m_compoundTimes + " Count: " + compounditem.ItemCount);
            if (compounditem.m_compoundTimes > 0 || compounditem.ItemCount > 0)
            {
                itemOwn.enabled = true;
                hintInfo.enabled = true;
            }
        }

        #region 
        TotemUILabel yellowLab = item.transform.FindChild("Label_HasGot").GetComponent<TotemUILabel>();
        TotemUILabel whiteLab = item.transform.FindChild("Label_Count").GetComponent<TotemUILabel>();
        // Non-totem entries show a fixed heading and an "X" plus held count, green when at least
        // one is held and white at zero; totem entries hide both labels.
        if (!isTotemItem)
        {
            yellowLab.SetText(new TotemString(10000365, Color.white));
            yellowLab.enabled = true;

            if (compounditem.ItemCount > 0)
            {
                whiteLab.SetText(new TotemString("X" + compounditem.ItemCount.ToString(), Color.green));
            }
            else
            {
                whiteLab.SetText(new TotemString("X" + compounditem.ItemCount.ToString(), Color.white));
            }
            whiteLab.enabled = true;
        }
        else
        {
            yellowLab.enabled = false;
            whiteLab.enabled = false;
        }
        #endregion

        // Only equipment whose template names a soldier type other than unknown shows an attack
        // icon, using the sprite "Attack_" plus the enum's integer value.
        UISprite attackTypeICon = item.transform.FindChild("AttackIcon/Sprite").GetComponent<UISprite>();
        if (compounditem.m_ItemInfo.m_ItemType == ITEM_TYPE.IIT_Equipment)
        {
            int equip_classID = compounditem.m_RecipeInfo.m_targetItemID;
            EquipTemplate equipInfo = GameConf.Instance.GetEquipTemplateByEquipClassID(equip_classID);

            if (equipInfo.soldierLimit != AttackType.unknown)
            {
                attackTypeICon.spriteName = "Attack_" + (int)equipInfo.soldierLimit;
                attackTypeICon.enabled = true;
            }
            else
            {
                attackTypeICon.enabled = false;
            }
        }
        else
        {
            attackTypeICon.enabled = false;
        }

        // The detail text starts with a fixed heading and then lists each material as name, "X",
        // count, separated by commas. For gold 500 and an item needing 3, it reads heading, gold
        // text X500, comma, item name X3.
        string richText = GameConf.Instance.GetRandomTextByID(10000698);
        if (compounditem.m_RecipeInfo != null && compounditem.m_RecipeInfo.m_materials != null)
        {
            bool bFirstMatrial = true;
            // diamond_up is also written by IsCostDiamond; here it ends as the diamond count of
            // the last entry built.
            diamond_up = 0;
            foreach (RecipeMaterialInfo ri in compounditem.m_RecipeInfo.m_materials)
            {
                // Adds the comma separator before every material except the first.
                if (!bFirstMatrial)
                    richText += ",";
                else
                    bFirstMatrial = false;

                if (ri.m_materialType == PRODUCT_TYPE.PT_GOLD)
                {
                    string itemName = GameConf.Instance.GetRandomTextByID(10000157);
                    richText = string.Format("{0}{1}X{2}", richText, itemName, ri.m_materialCount);
                }
                else if (ri.m_materialType == PRODUCT_TYPE.PT_ENERGY)
                {
                    string itemName = GameConf.Instance.GetRandomTextByID(10000162);
                    richText = string.Format("{0}{1}X{2}", richText, itemName, ri.m_materialCount);
                }
                else if (ri.m_materialType == PRODUCT_TYPE.PT_DIAMOND)
                {
                    string itemName = GameConf.Instance.GetRandomTextByID(10000158);
                    richText = string.Format("{0}{1}X{2}", richText, itemName, ri.m_materialCount);
                    diamond_up = ri.m_materialCount;
                }
                else if (ri.m_materialType == PRODUCT_TYPE.PT_ITEM)
                {
                    // An item material whose template cannot be found is left out of the text, but
                    // the comma before it has already been added.
                    ItemInfoTemplate itemInfo = GameConf.Instance.GetItemInfoTemplateByID(ri.m_materialID);
                    if (itemInfo != null)
                    {
                        string itemName = GameConf.Instance.GetRandomTextByID(itemInfo.m_ItemName_ID);
                        richText = string.Format("{0}{1}X{2}", richText, itemName, ri.m_materialCount);
                    }
                }
            }
        }

        // Equipment also lists the base properties of its first enhancement level and any equip
        // limit, after a blank line.
        if (compounditem.m_ItemInfo.m_ItemType == ITEM_TYPE.IIT_Equipment)
        {
            richText = richText + "\n\n";
            // ATTACK
            EquipTemplate equipInfo = GameConf.Instance.GetEquipTemplateByEquipClassID(compounditem.m_RecipeInfo.m_targetItemID);
            if (equipInfo != null)
            {
                // The first enhancement row id is the equip class id times 100 plus 1, so class 12
                // reads row 1201.
                int equipLevelID = equipInfo.equipClassID * 100 + 1;

                EquipEnhanceTemplate equipRow = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(equipLevelID);
                if (equipRow != null && equipRow.listProperty != null)
                {
                    foreach (EquipEnhanceTemplate.EquipProperty propItem in equipRow.listProperty)
                    {
                        if (propItem.equip_pro != EQUIP_PROPERTY.enumEquipPropertyNone)
                        {
                            int textID = GameConf.GlobalInstance.GetEquipPropTextId(propItem.equip_pro);
                            string strProp = GameConf.Instance.GetRandomTextByID(textID);
                            // Each property is wrapped in NGUI colour markup, printed as name, "+"
                            // and value, with "%" added for percentage type values.
                            richText += "[00ff00]";
                            richText += strProp;
                            richText += "+";
                            richText += propItem.PropertyValue.ToString();
                            if (propItem.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                            {
                                richText += "%";
                            }
                            richText += "[-] ";
                        }
                    }
                }

                // DISABLE
                if (equipInfo.equipLimit != EQUIP_LIMIT.LIMIT_NOLIMIT)
                {
                    // The limit text goes on a new line after a fixed lead-in text.
                    richText += "\n";
                    richText += GameConf.Instance.GetRandomTextByID(10000699);
                    int textID = GameConf.GlobalInstance.GetEquipLimitTextId(equipInfo.equipLimit);
                    richText += GameConf.Instance.GetRandomTextByID(textID);
                }
            }
        }

        // A positive description id adds the recipe description after a blank line unless the
        // looked-up text is "0".
        if (compounditem.m_RecipeInfo.m_strDescription_ID > 0)
        {
            string itemDescription = GameConf.Instance.GetRandomTextByID(compounditem.m_RecipeInfo.m_strDescription_ID);
            if (itemDescription != "0")
            {
                richText = string.Format("{0}\n\n{1}", richText, itemDescription);
            }
        }

        // The name colour comes from the item level, the same level that picks the quality frame.
        string color = GameConf.GlobalInstance.GetColorString(compounditem.m_ItemInfo.m_ItemLevel);
        item.transform.FindChild("Label_Detail").GetComponent<TotemUILabel>().SetText(new TotemString(richText));
        item.transform.FindChild("Label_Name").GetComponent<TotemUILabel>().SetText(new TotemString(compounditem.m_ItemInfo.m_ItemName_ID, color));

        // The in-progress tag is switched on only for the entry whose item id matches the running
        // compound. With no compound running it is switched off, and with another item running it
        // is left as the template had it.
        if (CompoundMgr.Instance.m_CompoundingItem != null)
        {
            if (compounditem.m_ItemInfo.m_ID == CompoundMgr.Instance.m_CompoundingItem.m_ItemInfo.m_ID)
            {
                item.transform.FindChild("CompoudingTag/Label").GetComponent<TotemUILabel>().enabled = true;
                item.transform.FindChild("CompoudingTag/Sprite_InProgress").GetComponent<UISprite>().enabled = true;
            }
        }
        else
        {
            item.transform.FindChild("CompoudingTag/Label").GetComponent<TotemUILabel>().enabled = false;
            item.transform.FindChild("CompoudingTag/Sprite_InProgress").GetComponent<UISprite>().enabled = false;
        }

        // Moves the collider center to z = -1 in front of the entry's widgets, so the entry
        // receives the click.
        Vector3 temp = item.GetComponent<BoxCollider>().center;
        temp.z = -1;
        item.GetComponent<BoxCollider>().center = temp;
        // Lets dragging an entry scroll the list's UIScrollView.
        item.GetComponent<UIDragScrollView>().scrollView = draggable_panel;

        UIEventListener.Get(item).onClick = OnItemClick;

        // Repositioning after every clone keeps the table laid out while TestAddItem is still
        // adding batches.
        tableTrans.GetComponent<UITable>().Reposition();
    }

    /// <summary>
    /// Orders by held count ascending, then by compound times ascending. It returns 1 for non-null
    /// compared to null, -1 for null compared to non-null, and 0 only when both are null; items
    /// with equal compound times give 1, never 0.
    /// </summary>
    private static int MyComparisonFunc1(CompoundItem compoundItem1, CompoundItem compoundItem2)
    {
        int compareResult = 0;
        if (compoundItem1 == null && compoundItem2 == null)
        {
            return 0;
        }
        else if (compoundItem1 != null && compoundItem2 == null)
        {
            return 1;
        }
        else if (compoundItem1 == null && compoundItem2 != null)
        {
            return -1;
        }

        // The left side reads the m_iItemCount field and the right side the ItemCount property.
        if (compoundItem1.m_iItemCount < compoundItem2.ItemCount)
        {
            compareResult = -1;
        }
        else if (compoundItem1.m_iItemCount > compoundItem2.ItemCount)
        {
            compareResult = 1;
        }
        else
        {
            if (compoundItem1.m_compoundTimes < compoundItem2.m_compoundTimes)
            {
                compareResult = -1;
            }
            else
            {
                compareResult = 1;
            }
        }

        return compareResult;
    }

    /// <summary>
    /// Orders by item level descending, then by target item id ascending, with the same null
    /// handling as MyComparisonFunc1. For example a level 5 item comes before a level 3 item, and
    /// two level 3 items with ids 40 and 12 come out 12 first.
    /// </summary>
    private static int MyComparisonFunc2(CompoundItem compoundItem1, CompoundItem compoundItem2)
    {
        int compareResult = 0;
        if (compoundItem1 == null && compoundItem2 == null)
        {
            return 0;
        }
        else if (compoundItem1 != null && compoundItem2 == null)
        {
            return 1;
        }
        else if (compoundItem1 == null && compoundItem2 != null)
        {
            return -1;
        }

        // A lower level on the left returns 1, which puts higher levels first.
        if (compoundItem1.m_ItemInfo.m_ItemLevel < compoundItem2.m_ItemInfo.m_ItemLevel)
        {
            compareResult = 1;
        }
        else if (compoundItem1.m_ItemInfo.m_ItemLevel > compoundItem2.m_ItemInfo.m_ItemLevel)
        {
            compareResult = -1;
        }
        else
        {
            if (compoundItem1.m_RecipeInfo.m_targetItemID < compoundItem2.m_RecipeInfo.m_targetItemID)
            {
                compareResult = -1;
            }
            else
            {
                compareResult = 1;
            }
        }
        return compareResult;
    }

    /// <summary>
    /// Splits totem items into held or compounded and never obtained, sorts each group with both
    /// comparers, and rewrites the list with the unobtained group first.
    /// </summary>
    void SortTotemCompoundItems(List<CompoundItem> lstCompoundItems)
    {
        List<CompoundItem> ownedList = new List<CompoundItem>();
        List<CompoundItem> unOwnedList = new List<CompoundItem>();
        foreach (CompoundItem item in lstCompoundItems)
        {
            // An item counts as owned if any are held or it has been compounded at least once.
            if (item.m_iItemCount > 0 || item.m_compoundTimes > 0)
            {
                ownedList.Add(item);
            }
            else
            {
                unOwnedList.Add(item);
            }
        }

        if (ownedList.Count > 0)
        {
            ownedList.Sort(MyComparisonFunc1);
            ownedList.Sort(MyComparisonFunc2);
        }

        if (unOwnedList.Count > 0)
        {
            unOwnedList.Sort(MyComparisonFunc1);
            unOwnedList.Sort(MyComparisonFunc2);
        }

        // The list is cleared and refilled in place, so the caller's reference stays valid.
        lstCompoundItems.Clear();
        lstCompoundItems.AddRange(unOwnedList);
        lstCompoundItems.AddRange(ownedList);
    }

    /// <summary>
    /// Rebuilds the list for the screen's current page. It clears the previously filled table,
    /// moves to the next table, loads the page's dictionary and flattens it into lst_compounditems.
    /// It then sorts that list and starts TestAddItem to clone the entries in batches. The section
    /// layout branch instead creates one collapsible header per sub-group.
    /// </summary>
    void AddItems()
    {
        // This runs before the table index advances, so it empties the table that the last build
        // filled.
        DestoryOldItems();
        // If no tables were collected yet, Awake is run here to fill the buffer; a later modulo by
        // the buffer count needs at least one table.
        if (m_table_trans_buf.Count <= 0)
        {
            Awake();
        }

        // With two tables, index 0 becomes 1 and 1 becomes 0.
        m_current_table_index = (m_current_table_index + 1) % m_table_trans_buf.Count;
        // On a missing key TryGetValue sets curpanelpage to null, and the null check below ends
        // the build.
        bool isVaildKey = CompoundMgr.Instance.m_CompoundItemDic.TryGetValue(m_compoundScreen.CurPageIndex, out curpanelpage);
        if (!isVaildKey)
        {
            HLog.LogWarning("m_compoundScreen.CurPageIndex not get value: " + m_compoundScreen.CurPageIndex + " index : " + (int)m_compoundScreen.CurPageIndex);
        }
        else
        {
            HLog.LogWarning("m_compoundScreen.CurPageIndex  get value: " + m_compoundScreen.CurPageIndex + " keys count : " + curpanelpage.Keys.Count);
        }

        if (curpanelpage == null)
        {
            return;
        }

        m_ItemLabel_ID.Clear();

        // itembox
        if (m_ItemLabel_ID.Count == 0)
        {
            // The list is a single column; the scroll view is added at runtime if Panel lacks one.
            UITable table = m_table_trans_buf[m_current_table_index].GetComponent<UITable>();
            table.columns = 1;
            UIScrollView m_pScrollPanel = transform.FindChild("Panel").GetComponent<UIScrollView>();
            if (m_pScrollPanel == null)
            {
                m_pScrollPanel = transform.FindChild("Panel").gameObject.AddComponent<UIScrollView>();
                Vector3 temp = Vector3.zero;
                temp.y = 1f;
                m_pScrollPanel.currentMomentum = temp;
            }

            // lst_compounditems gets a new list, so other holders of the old list keep their old
            // contents.
            lst_compounditems = new List<CompoundItem>();
            lst_compounditems.Clear();
            // Entries follow the dictionary's key order before sorting.
            foreach (ItemInfoType2 tt in curpanelpage.Keys)
            {
                lst_compounditems.AddRange(curpanelpage[tt]);
            }

            // An empty page ends the build before any coroutine starts, so AddOK keeps its
            // previous value.
            if (lst_compounditems == null || lst_compounditems.Count == 0)
            {
                return;
            }

            // TestAddItem reads its target table and scroll view from these shared fields on every
            // batch.
            Transform tableTrans = m_table_trans_buf[m_current_table_index];
            _tempTran = tableTrans;
            _tempPanel = m_pScrollPanel;

            // Totem pages use the owned and unowned grouping; every other page sorts only by level
            // and then target id.
            if (m_compoundScreen.CurPageIndex == ITEM_TYPE.IIT_Totem)
            {
                SortTotemCompoundItems(lst_compounditems);
                StartCoroutine(TestAddItem(lst_compounditems));
            }
            else
            {
                lst_compounditems.Sort(MyComparisonFunc2);
                
                StartCoroutine(TestAddItem(lst_compounditems));
            }
            // Asks UITable to lay out on its next update and keep children inside the panel, in
            // addition to the per-entry Reposition calls.
            table.keepWithinPanel = true;
            table.repositionNow = true;
        }
        // Minterm
        else
        {
            // The header background is set to its sprite's pixel size first, so its scale gives
            // the header height used in the layout below.
            m_Minterm.transform.FindChild("Bkg_Label").GetComponent<UISprite>().MakePixelPerfect();
            Vector3 _min_scale = m_Minterm.transform.FindChild("Bkg_Label").localScale;

            // Height left for one open section: panel height minus each header's height plus a 14
            // percent gap per header. For a panel 600 high, 3 headers and header height 40, it is
            // 600 - 120 - 16.8 = 463.2.
            m_panel_height = m_PanelSize.y - m_ItemLabel_ID.Count * _min_scale.y -
                m_ItemLabel_ID.Count * 0.14f * _min_scale.y;

            if (m_Minterm == null)
            {
                HLog.LogError("m_Minterm is null,Please value it in Inspector .");
            }

            m_Top_Bottom_Flag.Clear();
            for (int i4 = 0; i4 < m_ItemLabel_ID.Count; i4++)
            {
                Transform panelTrans = null;
                Transform tableTrans = null;
                // Headers are cloned only while the screen reports InitCompoundScreen; otherwise
                // the existing headers are found by name below.
                if (m_compoundScreen.InitCompoundScreen)
                {
                    GameObject _temp_minterm;
                    _temp_minterm = Instantiate(m_Minterm) as GameObject;
                    _temp_minterm.name = MINTERM_NAME + m_ItemLabel_ID[i4].ToString();

                    Vector3 _min_center = _temp_minterm.GetComponent<BoxCollider>().center;
                    // Pushes each header's collider toward the camera by the section count, so
                    // overlapping headers still receive clicks.
                    _min_center.z -= m_ItemLabel_ID.Count;
                    _temp_minterm.GetComponent<BoxCollider>().center = _min_center;
                    _temp_minterm.transform.parent = transform;
                    Vector3 temp = new Vector3(0, 0, 0);
                    temp.x = m_PanelLeftTopPosition.x + _min_scale.x;
                    // Headers stack downward with an 8 percent gap. With height 40, header 2 sits
                    // at anchor y - 40 * (2 + 0.5 + 0.16) - 8 = anchor y - 114.4.
                    temp.y = m_PanelLeftTopPosition.y - _min_scale.y * (i4 + 0.5f + i4 * 0.08f) - 8;
                    // Each later header is one unit further back in z.
                    temp.z = m_PanelLeftTopPosition.z - i4;
                    _temp_minterm.transform.localPosition = temp;
                    _temp_minterm.transform.localScale = Vector3.one;
                    panelTrans = _temp_minterm.transform.FindChild("Tween/Panel");
                    temp.x = 0;
                    // The section's list panel hangs half a header height below the header's
                    // center.
                    temp.y = -(_min_scale.y * 0.5f);
                    temp.z = 0;
                    panelTrans.localPosition = temp;
                    UIPanel m_panel = panelTrans.GetComponent<UIPanel>();
                    Vector4 m_panel_clip = m_panel.clipRange;

                    Vector3 temp1 = _temp_minterm.transform.FindChild("ScrollBar/scrollbar_line").localScale;
                    // The scrollbar line is stretched to the open height minus 10.
                    temp1.y = m_panel_height - 10;
                    _temp_minterm.transform.FindChild("ScrollBar/scrollbar_line").localScale = temp1;

                    // The last header gets a clip 5 units shorter than the others; both clip
                    // regions are centered half the open height below the panel.
                    if (m_ItemLabel_ID.Count - 1 == i4)//当前minterm为最后一个minterm_item
                    {
                        m_panel_clip.y = -1f * m_panel_height / 2.0f;
                        m_panel_clip.z = m_PanelSize.x;
                        m_panel_clip.w = m_panel_height - 15;

                        m_panel.clipRange = m_panel_clip;
                        UIEventListener.Get(_temp_minterm).onClick = OnMintermClick;
                    }
                    else
                    {
                        m_panel_clip.y = -1f * m_panel_height / 2.0f;
                        m_panel_clip.z = m_PanelSize.x;
                        m_panel_clip.w = m_panel_height - 10;

                        m_panel.clipRange = m_panel_clip;
                        UIEventListener.Get(_temp_minterm).onClick = OnMintermClick;
                    }

                    // Every header starts in its upper position.
                    m_Top_Bottom_Flag.Add(true);

                    tableTrans = panelTrans.FindChild("Table");
                    // The table starts at the left edge of the clip region, half its width left of
                    // center.
                    temp.x = -m_panel_clip.z / 2.0f;
                    temp.y = 0;
                    temp.z = 0;
                    tableTrans.localPosition = temp;
                }

                // Used when the headers were not cloned in this pass and already exist from an
                // earlier one.
                if (panelTrans == null)
                {
                    panelTrans = transform.FindChild(MINTERM_NAME + m_ItemLabel_ID[i4].ToString() + "/Tween/Panel");
                }

                if (tableTrans == null)
                {
                    tableTrans = panelTrans.FindChild("Table");
                }

                UITable item_table = tableTrans.GetComponent<UITable>();
                HLog.Log("m_ItemLabel_ID.Count : " + m_ItemLabel_ID.Count);
                // The last section is shown open: highlighted title and background, and its items
                // added through the batching coroutine. Earlier sections get dark headers and
                // their items added at once.
                if (m_ItemLabel_ID.Count - 1 == i4)
                {
                    HLog.Log("4444: i4 : " + i4 + " Current Minterm Index : " + m_ItemLabel_ID[i4] + " Current Label Name : "
                        + RecipeInfoTemplate.ItemInfoType2NAMES[m_ItemLabel_ID[i4]]);
                    transform.FindChild(MINTERM_NAME + m_ItemLabel_ID[i4].ToString() + "/Title").GetComponent<TotemUILabel>().
                        SetText(new TotemString(RecipeInfoTemplate.ItemInfoType2NAMES[m_ItemLabel_ID[i4]], Color.white));

                    // The open background is moved 2 left and sized to width 493 and the open
                    // height from minterm_Bkg_Height[0].
                    Transform tran2 = transform.FindChild(MINTERM_NAME + m_ItemLabel_ID[i4].ToString() + "/Bkg_Label");
                    tran2.GetComponent<UISprite>().spriteName = "Bkg_Label_Hightlight";
                    Vector3 pos = tran2.localPosition;
                    pos.x -= 2;
                    tran2.localPosition = pos;

                    pos = tran2.localScale;
                    pos.x = 493;
                    pos.y = minterm_Bkg_Height[0];
                    tran2.localScale = pos;

                    // A missing or empty sub-list ends the whole build, so later sections are not
                    // set up.
                    List<CompoundItem> temp_list = curpanelpage[(ItemInfoType2)m_ItemLabel_ID[i4]];
                    if (temp_list == null || temp_list.Count == 0)
                    {
                        return;
                    }
                    // Sorts the manager's list for this group in place.
                    temp_list.Sort(MyComparisonFunc2);

                    _tempTran = tableTrans;
                    _tempPanel = panelTrans.GetComponent<UIScrollView>();

                    StartCoroutine(TestAddItem(temp_list));
                    item_table.repositionNow = true;

                }
                else
                {
                    HLog.Log("4444: i4 : " + i4 + " Current Minterm Index : " + m_ItemLabel_ID[i4] + " Current Label Name : "
                        + RecipeInfoTemplate.ItemInfoType2NAMES[m_ItemLabel_ID[i4]]);

                    transform.FindChild(MINTERM_NAME + m_ItemLabel_ID[i4].ToString() + "/Title").GetComponent<TotemUILabel>().
                        SetText(new TotemString("[faf07b]" + RecipeInfoTemplate.ItemInfoType2NAMES[m_ItemLabel_ID[i4]]));

                    transform.FindChild(MINTERM_NAME + m_ItemLabel_ID[i4].ToString() + "/Bkg_Label").GetComponent<UISprite>().spriteName = "Bkg_Label_Dark";
                    List<CompoundItem> temp_list = curpanelpage[(ItemInfoType2)m_ItemLabel_ID[i4]];
                    if (temp_list == null || temp_list.Count == 0)
                    {
                        return;
                    }
                    // Item names restart at 0 in every section, so names are unique only within
                    // one section's table.
                    int _item_name_index = 0;
                    HLog.Log("ItemInfoTyp2 : " + (ItemInfoType2)m_ItemLabel_ID[i4] + " index is : " + m_ItemLabel_ID[i4]);
                    temp_list.Sort(MyComparisonFunc2);
                    foreach (CompoundItem item1 in temp_list)
                    {
                        AddEveryItem(item1, _item_name_index, tableTrans, panelTrans.GetComponent<UIScrollView>(), false);

                        _item_name_index++;
                    }
                    item_table.repositionNow = true;


                }
            }
        }
    }

    /// <summary>
    /// Target table and scroll view for TestAddItem, set by AddItems just before the coroutine
    /// starts.
    /// </summary>
    Transform _tempTran;
    UIScrollView _tempPanel;

    /// <summary>
    /// Set false when a batching run starts and true once every entry is added; CheckFilter waits
    /// on it.
    /// </summary>
    bool AddOK = false;

    /// <summary>
    /// Adds up to 10 entries per step with a 0.3 s pause between steps, then sets AddOK. With 23
    /// items the steps add 10, 10 and 3, and the fourth step finds none left and finishes.
    /// </summary>
    private IEnumerator TestAddItem(List<CompoundItem> _list)
    {
        int item_name_index = 0;
        AddOK = false;
        while (true)
        {
            // Count for this batch: the smaller of 10 and the number of items not yet added.
            int _count = Math.Min(10, _list.Count - item_name_index);
            if (_count <= 0)
            {
                AddOK = true;
                break;
            }
            for (int i = 0; i < _count; ++i)
            {
                // Whether an entry uses totem styling is read from the current page on every
                // batch.
                AddEveryItem(_list[item_name_index], item_name_index, _tempTran, _tempPanel, m_compoundScreen.CurPageIndex == ITEM_TYPE.IIT_Totem);
                item_name_index++;
            }

            yield return new WaitForSeconds(.3f);
        }
    }

    /// <summary>
    /// Opens a clicked section. It highlights the clicked header, darkens the previously open one
    /// and moves their colliders, then slides the other headers so the clicked section's list
    /// shows. If a compound is running and no section was open before, the list is scrolled to the
    /// running item.
    /// </summary>
    void OnMintermClick(GameObject minterm)
    {
        // Clicks during a slide are dropped, so the position flags do not change while headers are
        // moving.
        if (m_tween != null && m_tween.enabled)
        {
            return;
        }

        int _index;
        // The section id is parsed from the header name after the MINTERM prefix; a name without a
        // number reaches the error log at the end.
        string str = minterm.name.Substring(MINTERM_NAME.Length);

        if (int.TryParse(str, out _index))
        {
            // Clicking the section that is already open does nothing.
            if (m_CurrentIndex == _index)
            {
                return;
            }

            {
                //重新设置item的collider
                Transform table = minterm.transform.GetComponentInChildren<UITable>().transform;
                // Item colliders in the newly opened section are switched back on; the previously
                // open section's are switched off further down, so clicks only reach items of the
                // open section.
                for (int i = 0; i < table.GetChildCount(); ++i)
                {
                    table.GetChild(i).GetComponent<BoxCollider>().enabled = true;
                }
                table.GetComponent<UITable>().repositionNow = true;
            }
            HLog.Log("4444:current minterm click index : " + _index);
            minterm.transform.FindChild("Title").GetComponent<TotemUILabel>().
                SetText(new TotemString(RecipeInfoTemplate.ItemInfoType2NAMES[_index], Color.blue));
            minterm.transform.FindChild("Bkg_Label").GetComponent<UISprite>().spriteName = "Bkg_Label_Hightlight";
            Vector3 scalePos = minterm.transform.FindChild("Bkg_Label").localScale;
            scalePos.y = minterm_Bkg_Height[0];
            minterm.transform.FindChild("Bkg_Label").localScale = scalePos;

            //Show High light back ground.
            Transform tempTrans = minterm.transform.FindChild("Bkg_Label");
            tempTrans.GetComponent<UISprite>().spriteName = "Bkg_Label_Hightlight";
            Vector3 tempPos = tempTrans.localPosition;
            // The highlighted background is moved left by minterm_Bkg_Width[2] and sized to the
            // open width and height; the previous header is moved back right by the same amount.
            tempPos.x -= minterm_Bkg_Width[2];
            tempTrans.localPosition = tempPos;

            tempPos = tempTrans.localScale;
            tempPos.x = minterm_Bkg_Width[0];
            tempPos.y = minterm_Bkg_Height[0];
            tempTrans.localScale = tempPos;

            // With no section open before (m_CurrentIndex -1) there is no header to darken.
            if (m_CurrentIndex != -1)
            {
                HLog.Log("4444:m_CurrentIndex : " + m_CurrentIndex);
                Transform T = minterm.transform.parent.FindChild(MINTERM_NAME + m_CurrentIndex);
                T.FindChild("Title").GetComponent<TotemUILabel>().
                    SetText(new TotemString("[faf07b]" + RecipeInfoTemplate.ItemInfoType2NAMES[m_CurrentIndex]));

                //Hide last high light back ground.
                tempTrans = T.FindChild("Bkg_Label");
                tempTrans.GetComponent<UISprite>().spriteName = "Bkg_Label_Dark";
                tempPos = tempTrans.localPosition;
                tempPos.x += minterm_Bkg_Width[2];
                tempTrans.localPosition = tempPos;

                tempPos = tempTrans.localScale;
                tempPos.x = minterm_Bkg_Width[1];
                tempPos.y = minterm_Bkg_Height[1];
                tempTrans.localScale = tempPos;



                //禁用上一个Minterm下的所有Item的collider
                Transform table = minterm.transform.parent.FindChild(MINTERM_NAME + m_CurrentIndex).GetComponentInChildren<UITable>().transform;
                for (int i = 0; i < table.GetChildCount(); ++i)
                {
                    table.GetChild(i).GetComponent<BoxCollider>().enabled = false;
                }
            }

            // Clicking the first section slides every following header that is still up down by
            // m_panel_height - 2, stopping at the first one already down.
            if (m_ItemLabel_ID[0] == _index)
            {
                for (int i = 1; i < m_ItemLabel_ID.Count; i++)
                {
                    if (m_Top_Bottom_Flag[i])
                    {
                        Transform child = minterm.transform.parent.FindChild(MINTERM_NAME + m_ItemLabel_ID[i]);
                        Vector3 Pos = child.localPosition;
                        Pos.y -= m_panel_height - 2;
                        m_tween = TweenPosition.Begin(child.gameObject, duration, Pos);
                        m_Top_Bottom_Flag[i] = false;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                // IndexOf returns -1 for an id not in the list; the error is logged and the flag
                // lookup below then uses that index.
                int index = m_ItemLabel_ID.IndexOf(_index);
                if (index == -1)
                {
                    HLog.LogError("index is out of index.");
                }

                // If the clicked header is up, the headers below it slide down. If it is down, it
                // and the headers above it slide up until one that is already up, never moving
                // header 0. For example, with headers 1 and 2 down, clicking 2 moves 2 and then 1
                // back up.
                if (m_Top_Bottom_Flag[index])
                {
                    for (int i = index + 1; i < m_ItemLabel_ID.Count; i++)
                    {
                        if (m_Top_Bottom_Flag[i])
                        {
                            Transform child = minterm.transform.parent.FindChild(MINTERM_NAME + m_ItemLabel_ID[i]);
                            Vector3 Pos = child.localPosition;
                            Pos.y -= m_panel_height - 2;
                            m_tween = TweenPosition.Begin(child.gameObject, duration, Pos);
                            m_Top_Bottom_Flag[i] = false;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = index; i >= 1; i--)
                    {
                        if (!m_Top_Bottom_Flag[i])
                        {
                            Transform child = minterm.transform.parent.FindChild(MINTERM_NAME + m_ItemLabel_ID[i]);
                            Vector3 Pos = child.localPosition;
                            Pos.y += m_panel_height - 2;
                            m_tween = TweenPosition.Begin(child.gameObject, duration, Pos);
                            m_Top_Bottom_Flag[i] = true;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }

            // Runs only on the first section opened while a compound is running, and only if that
            // section's id is not 0.
            if (CompoundMgr.Instance.m_CompoundingItem != null && m_CurrentIndex == -1 && _index != 0)
            {
                bool bFindIdx = false;
                Dictionary<ItemInfoType2, List<CompoundItem>> tempDic = CompoundMgr.Instance.m_CompoundItemDic[m_compoundScreen.CurPageIndex];

                foreach (ItemInfoType2 key in tempDic.Keys)
                {
                    List<CompoundItem> listCompoundItem = tempDic[key];

                    foreach (CompoundItem ii in listCompoundItem)
                    {
                        if (ii.m_ItemInfo.m_ID == CompoundMgr.Instance.m_CompoundingItem.m_ItemInfo.m_ID)
                        {
                            //现在所有MINTERM下的item都是从0开始，所以正在合成的item索引应该是当前minterm下的index, 不用加info.compoundType 
                            Transform t = minterm.transform.FindChild("Tween/Panel/Table/Item" + 0);
                            float height = t.FindChild("Bkg_Item").GetComponent<UISprite>().transform.localScale.y;

                            Transform Table_Trans = t.parent;
                            Vector3 local_pos = Table_Trans.localPosition;
                            // The table is pushed up by the running item's position in its
                            // sub-list times one entry height, e.g. position 3 with height 90
                            // moves it up 270.
                            local_pos.y += listCompoundItem.IndexOf(ii) * height;

                            Table_Trans.localPosition = local_pos;

                            bFindIdx = true;
                            break;
                        }
                    }
                    if (bFindIdx)
                    {
                        break;
                    }
                }
            }
            // Stored after the layout work so the next click can darken this header.
            m_CurrentIndex = _index;
        }
        else
        {
            HLog.LogError("PageLabel.cs OnMintermClick Int32.TryParse Error !");
        }
    }

    /// <summary>
    /// Selects a list entry and fills the right panel. It highlights the entry and reads its index
    /// from the name. It places each recipe material in a slot with held and needed counts, and
    /// locks unused slots. It then sets the start button and description from stock, the running
    /// compound and totem ownership, and finally shows the target item's icon on the start button.
    /// </summary>
    void OnItemClick(GameObject item)
    {
        // Press handlers for all six slots are bound again on every selection; UIEventListener
        // keeps one delegate per event, so this replaces rather than adds.
        for (int i = 0; i < MAX_ITEM_COUNT; ++i)
        {
            UIEventListener.Get(m_Right.transform.FindChild("Items/Item" + i).gameObject).onPress = OnItemPosClick;
        }

        GameController.Instance.PlayUISoundSelectItem();
        
        // A null argument falls back to Item0 of the current table; ShowList and others pass real
        // entries.
        if (null == item)
        {
            item = m_table_trans_buf[m_current_table_index].FindChild("Item" + 0).gameObject;
        }

        // Only the previous entry is reset to the unselected sprite; the new entry gets the
        // selected sprite.
        if (preItemClick != null)
        {
            preItemClick.FindChild("Bkg_Item").GetComponent<UISprite>().spriteName = "Bkg_ItemUnSelected";
        }
        preItemClick = item.transform;
        item.transform.FindChild("Bkg_Item").GetComponent<UISprite>().spriteName = "Bkg_ItemSelected";
        preItemClickIndex = item.GetHashCode();

        int _index = 0;
        // The name must be "Item" plus a number; anything else reaches the parse error log at the
        // end.
        string str = item.name;
        str = str.Substring(ITEM_NAME.Length);
        if (int.TryParse(str, out _index))
        {
            //防止动态改变CompoundMgr.curpanelpage后的index越界情况
            if (_index < 0 || _index >= lst_compounditems.Count)
            {
                // A stale name whose index is outside the current list stops here without changing
                // the selection or the right panel.
                HLog.LogError("PageLabel OnItemClick, item index is out of range, index = " + _index + ", list count = " + lst_compounditems.Count);
                return;
            }

            // The selection index and m_now_compounditem change only after the range check passes.
            m_current_selected_index = _index;

            m_now_compounditem = lst_compounditems[_index];
            Transform Right_trans = m_Right.transform;
            Transform temp = Right_trans.FindChild("Btn_Start");
            bool ItemEnough_Flag = true;
            // All slots start unassigned so the locking loop below can find the slots this recipe
            // leaves empty.
            for (int i = 0; i < m_Pos_to_ID.Length; ++i)
            {
                m_Pos_to_ID[i] = -1;
            }


            TotemUILabel label_description = m_Right.transform.FindChild("Label_Description").GetComponent<TotemUILabel>();
            // Items without recipe data get all slots locked and a type-specific description in
            // the else branch further down.
            if (m_now_compounditem.HasRecipeInfo)
            {
                List<RecipeMaterialInfo> lst = m_now_compounditem.m_RecipeInfo.m_materials;

                // Cleared only for recipes, so the batch limits always belong to the latest
                // selected recipe.
                m_materialCountList.Clear();
                //物品不能重复制作的条件
                if (lst.Count <= 0 || (m_now_compounditem.m_RecipeInfo.m_TargetType == ITEM_TYPE.IIT_Totem && (m_now_compounditem.m_iItemCount > 0 || m_now_compounditem.m_compoundTimes > 0)))
                {
                    // A recipe with no materials, or a totem already held or compounded, gets
                    // every slot locked and the start button greyed.
                    for (int i = 0; i < MAX_ITEM_COUNT; ++i)
                    {
                        Transform t = Right_trans.FindChild("Items/Item" + i);
                        ItemLock(t);
                    }

                    DisableBtnStart();
                }
                else
                {
                    // The material count picks the column of CompoundIndexToPos used for slot
                    // placement.
                    int lst_count = lst.Count;
                    for (int j = 0; j < lst.Count; ++j)
                    {
                        int pos = -1;
                        // A recipe with a special material puts its last material in slot 5.
                        if (j == lst.Count - 1 && m_now_compounditem.m_RecipeInfo.m_HasSperialMaterial)
                        {
                            HLog.Log("Has Sperial material !");
                            pos = 5;
                        }
                        else
                        {
                            // CompoundIndexToPos[j, count - 1] gives material j a 1-based slot.
                            // Three materials get 1, 3 and 5, which become slots 0, 2 and 4 after
                            // the step below; five get slots 0 to 4. Slots therefore rise with the
                            // material index, and UpdateCount depends on that order.
                            pos = CompoundIndexToPos[j, lst_count - 1];
                            if (pos < 0)
                            {
                                HLog.LogError("Error pos!!!");
                            }
                            else
                            {
                                // Converts the 1-based slot to the 0-based index used in the
                                // Items/Item names and m_Pos_to_ID.
                                pos = pos - 1 < 0 ? 5 : pos - 1;
                            }
                        }

                        // The slot transform is looked up once per material and filled by type
                        // below.
                        Transform m_temp_trans = Right_trans.FindChild("Items/Item" + pos);
                        int _count = 0;
                        switch (lst[j].m_materialType)
                        {
                            case PRODUCT_TYPE.PT_DIAMOND:
                                {
                                    m_temp_trans.FindChild("Icon_ForRune/Icon").GetComponent<UISprite>().spriteName = "resource_diamond";
                                    m_temp_trans.FindChild("Icon_ForRune/Icon").GetComponent<UISprite>().MakePixelPerfect();
                                    m_temp_trans.FindChild("Icon_ForRune/Icon").GetComponent<UISprite>().enabled = true;
                                    m_temp_trans.FindChild("Icon_ForRune/Quality_blue").GetComponent<UISprite>().enabled = false;
                                    _count = PNet.pNet.Instance.GetLocalPlayer().GetMoney(lst[j].m_materialType);
                                    // Currency slots store a fixed marker per currency instead of
                                    // an item id; UpdateCount tells them apart by these values.
                                    m_Pos_to_ID[pos] = 444401;
                                }
                                break;
                            case PRODUCT_TYPE.PT_GOLD:
                                {
                                    m_temp_trans.FindChild("Icon_ForRune/Icon").GetComponent<UISprite>().spriteName = "resource_gold";
                                    m_temp_trans.FindChild("Icon_ForRune/Icon").GetComponent<UISprite>().MakePixelPerfect();
                                    m_temp_trans.FindChild("Icon_ForRune/Icon").GetComponent<UISprite>().enabled = true;
                                    m_temp_trans.FindChild("Icon_ForRune/Quality_blue").GetComponent<UISprite>().enabled = false;
                                    _count = PNet.pNet.Instance.GetLocalPlayer().GetMoney(lst[j].m_materialType);
                                    m_Pos_to_ID[pos] = 444402;
                                }
                                break;
                            case PRODUCT_TYPE.PT_ENERGY:
                                {
                                    m_temp_trans.FindChild("Icon_ForRune/Icon").GetComponent<UISprite>().spriteName = "resource_energy";
                                    m_temp_trans.FindChild("Icon_ForRune/Icon").GetComponent<UISprite>().MakePixelPerfect();
                                    m_temp_trans.FindChild("Icon_ForRune/Icon").GetComponent<UISprite>().enabled = true;
                                    m_temp_trans.FindChild("Icon_ForRune/Quality_blue").GetComponent<UISprite>().enabled = false;
                                    _count = PNet.pNet.Instance.GetLocalPlayer().GetMoney(lst[j].m_materialType);
                                    m_Pos_to_ID[pos] = 444403;
                                }
                                break;
                            case PRODUCT_TYPE.PT_ITEM:
                                {
                                    // Item slots store the material id so OnItemPosClick can show
                                    // its info popup.
                                    m_Pos_to_ID[pos] = lst[j].m_materialID;
                                    PNet.ItemData temp_item_data = new PNet.ItemData();

                                    if (CompoundMgr.Instance.m_ItemDic.ContainsKey(lst[j].m_materialID))
                                    {
                                        temp_item_data = CompoundMgr.Instance.m_ItemDic[lst[j].m_materialID];
                                        _count = temp_item_data.itemCount;
                                    }
                                    else
                                    {
                                        _count = 0;
                                    }

                                    // The item template is dereferenced without a null check, so
                                    // the id must exist in GameConf.
                                    ItemInfoTemplate itemInfo = GameConf.Instance.GetItemInfoTemplateByID(lst[j].m_materialID);
                                    m_temp_trans.FindChild("Icon_ForRune/Icon").GetComponent<UISprite>().spriteName = itemInfo.m_strIcon;
                                    m_temp_trans.FindChild("Icon_ForRune/Icon").GetComponent<UISprite>().MakePixelPerfect();

                                    m_temp_trans.FindChild("Icon_ForRune/Quality_blue").GetComponent<UISprite>().spriteName = GameConf.Instance.GetQualitySpriteNameByQuality((int)itemInfo.m_ItemLevel);

                                    UISprite[] rune_props = m_temp_trans.FindChild("Icon_ForRune").GetComponentsInChildren<UISprite>();
                                    for (int i = 0; i < rune_props.Length; ++i)
                                    {
                                        rune_props[i].enabled = true;
                                    }
                                }
                                break;
                            default:
                                HLog.LogWarning("Material Type Error!!!");
                                break;

                        }

                        // The slot is unlocked before the enough or not-enough styling below is
                        // applied.
                        ItemUnLock(m_temp_trans);
                        // Whole batches this material allows: 7 held with 3 needed gives 2.
                        int _dev = _count / lst[j].m_materialCount;
                        m_materialCountList.Add(_dev);


                        // Enough stock hides the grey cover and shows held/needed in white and
                        // blue; short stock shows the grey cover and the held count in magenta.
                        if (lst[j].m_materialCount <= _count)
                        {
                            if (null != m_temp_trans.FindChild("Bkg_RoundGrey"))
                            {
                                m_temp_trans.FindChild("Bkg_RoundGrey").GetComponent<UISprite>().enabled = false;
                            }


                            m_temp_trans.FindChild("Bkg_MatItemsLight_Enough").GetComponent<UISprite>().enabled = true;
                            m_temp_trans.FindChild("Bkg_MatItemsLight_NotEnough").GetComponent<UISprite>().enabled = false;

                            m_temp_trans.FindChild("Label_Count").GetComponent<TotemUILabel>().SetText(
                                new TotemString(_count.ToString(), Color.white) + new TotemString("/" + lst[j].m_materialCount, Color.blue));
                        }
                        else
                        {
                            ItemEnough_Flag = false;
                            m_temp_trans.FindChild("Bkg_RoundGrey").GetComponent<UISprite>().enabled = true;

                            m_temp_trans.FindChild("Bkg_MatItemsLight_NotEnough").GetComponent<UISprite>().enabled = true;
                            m_temp_trans.FindChild("Bkg_MatItemsLight_Enough").GetComponent<UISprite>().enabled = false;


                            m_temp_trans.FindChild("Label_Count").GetComponent<TotemUILabel>().SetText(
                                new TotemString(_count.ToString(), Color.magenta) + new TotemString("/" + lst[j].m_materialCount, Color.blue));
                        }

                    }
                    //以上未赋值的界面锁住
                    for (int i = 0; i < m_Pos_to_ID.Length; ++i)
                    {
                        // Slots that this recipe left at -1 are locked.
                        if (m_Pos_to_ID[i] == -1)
                        {
                            Transform t = Right_trans.FindChild("Items/Item" + i);
                            ItemLock(t);
                        }
                    }

                    // The start button is enabled whether or not every material suffices; the
                    // button handler checks gold and materials again before going on.
                    if (!ItemEnough_Flag)
                    {
                        HLog.Log("material isEnyough is false");
                        EnableBtnStart();
                    }
                    else
                    {
                        HLog.Log("material is Enough");
                        EnableBtnStart();

                        // The success rate must be within 0 to 100; within that range it is
                        // written with a percent sign to the rise-value popup, if one exists.
                        int rate = m_now_compounditem.m_RecipeInfo.m_SuccessRate;
                        if (rate < 0 || rate > 100)
                        {
                            HLog.LogError("Success rate value Error ! (< 0 || > 100)");
                        }
                        else
                        {
                            if (m_compoundScreen.RiseValuePopUp != null)
                                m_compoundScreen.RiseValuePopUp.transform.FindChild("Label_Rate").GetComponent<TotemUILabel>().SetText(new
                                    TotemString(rate.ToString() + "%", Color.magenta));
                        }
                    }

                    // A running compound greys the start button. If it is for this same target,
                    // the start background is shown and the grey cover hidden, marking the item as
                    // in progress.
                    if (CompoundMgr.Instance.m_CompoundingItem != null)
                    {
                        DisableBtnStart();
                        if (CompoundMgr.Instance.m_CompoundingItem.m_RecipeInfo.m_targetItemID == m_now_compounditem.m_RecipeInfo.m_targetItemID)
                        {
                            temp.FindChild("Bkg_ForStart").gameObject.active = true;
                            temp.FindChild("Bkg_RoundGrey").gameObject.active = false;
                        }
                    }
                }
                // For totem targets, the totem template with this target id is found and the
                // player's soldiers are checked for its soldier id.
                bool bHasTroop = false;
                // 部队传承标签检测
                if (m_now_compounditem.m_RecipeInfo.m_TargetType == ITEM_TYPE.IIT_Totem)
                {
                    // The loop stops at the first template matching the target id.
                    for (int i = 0; i < GameConf.Instance.m_ConfTotemInfoTemplate.m_TotemInfoTemplates.Length; ++i)
                    {
                        if (GameConf.Instance.m_ConfTotemInfoTemplate.m_TotemInfoTemplates[i].m_ItemID == m_now_compounditem.m_RecipeInfo.m_targetItemID)
                        {
                            foreach (SoldierAttribute sa in GameController.Instance.LocalPlayer.Soldiers.Values)
                            {
                                if (sa.soldier_id == GameConf.Instance.m_ConfTotemInfoTemplate.m_TotemInfoTemplates[i].m_SoldierID)
                                {
                                    bHasTroop = true;
                                    HLog.Log("Aleady Got The Totem of The Soldier .");
                                }
                            }
                            break;
                        }
                    }
                }
                // A totem already held or whose soldier the player has gets every slot locked, the
                // start button greyed and one of two messages: one when the soldier is owned, the
                // other when the totem is only held.
                if (m_now_compounditem.m_RecipeInfo.m_TargetType == ITEM_TYPE.IIT_Totem
                    && (m_now_compounditem.m_iItemCount > 0 || bHasTroop))
                {
                    for (int i = 0; i < MAX_ITEM_COUNT; ++i)
                    {
                        Transform t = m_Right.transform.FindChild("Items/Item" + i);
                        ItemLock(t);
                    }

                    if (bHasTroop)
                        label_description.SetText(new TotemString(10000177, Color.yellow));
                    else
                        label_description.SetText(new TotemString(10000178, Color.yellow));
                    label_description.enabled = true;
                    DisableBtnStart();
                }
                else if (CompoundMgr.Instance.m_CompoundingItem != null && CompoundMgr.Instance.m_CompoundingItem.m_RecipeInfo.m_TargetType == ITEM_TYPE.IIT_Totem)
                {
                    label_description.SetText(new TotemString(10000176, Color.yellow));
                    label_description.enabled = true;
                }
                else
                {
                    label_description.enabled = false;
                }

            }
            else
            {
                // Without recipe data the start button is greyed once per slot as the locks are
                // applied.
                for (int i = 0; i < MAX_ITEM_COUNT; ++i)
                {
                    Transform t = Right_trans.FindChild("Items/Item" + i.ToString());
                    ItemLock(t);

                    DisableBtnStart();
                }
                // Equipment and jewellery each get their own message; other types leave the
                // description unchanged.
                if (m_now_compounditem.m_ItemInfo.m_ItemType == ITEM_TYPE.IIT_Equipment)
                {
                    label_description.SetText(new TotemString(10000348, Color.yellow));
                    label_description.enabled = true;
                }
                else if (m_now_compounditem.m_ItemInfo.m_ItemType == ITEM_TYPE.IIT_Jewelry)
                {
                    label_description.SetText(new TotemString(10000349, Color.yellow));
                    label_description.enabled = true;
                }
            }

            // The start button shows the target item like a list entry: a totem icon with its
            // level frame and Bkg_1, or a rune icon with a quality frame.
            if (m_now_compounditem.m_ItemInfo.m_ItemType == ITEM_TYPE.IIT_Totem)
            {
                if (!temp.FindChild("Icon_ForTotem").gameObject.active)
                {
                    temp.FindChild("Icon_ForTotem").gameObject.SetActiveRecursively(true);
                }
                UISprite icon_sprite = temp.FindChild("Icon_ForTotem/Icon").GetComponent<UISprite>();

                TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(icon_sprite, m_now_compounditem.m_ItemInfo.m_strIcon);

                temp.FindChild("Icon_ForTotem/Bkg_2").GetComponent<UISprite>().spriteName = m_now_compounditem.m_ItemInfo.m_ItemLevel.ToString();

                UISprite[] Props = temp.FindChild("Icon_ForTotem").GetComponentsInChildren<UISprite>();
                for (int i = 0; i < Props.Length; ++i)
                {
                    Props[i].enabled = true;
                }
                UISprite bkg_battle = temp.FindChild("Bkg_1").GetComponent<UISprite>();
                bkg_battle.enabled = true;


                Props = temp.FindChild("Icon_ForRune").GetComponentsInChildren<UISprite>();
                for (int i = 0; i < Props.Length; ++i)
                {
                    Props[i].enabled = false;
                }
            }
            else
            {
                if (!temp.FindChild("Icon_ForRune").gameObject.active)
                {
                    temp.FindChild("Icon_ForRune").gameObject.SetActiveRecursively(true);
                }

                temp.FindChild("Icon_ForRune/Icon").GetComponent<UISprite>().spriteName = m_now_compounditem.m_ItemInfo.m_strIcon;
                temp.FindChild("Icon_ForRune/Icon").GetComponent<UISprite>().MakePixelPerfect();
                temp.FindChild("Icon_ForRune/Quality_blue").GetComponent<UISprite>().spriteName =
                    GameConf.Instance.GetQualitySpriteNameByQuality((int)m_now_compounditem.m_ItemInfo.m_ItemLevel);

                // This enables every sprite under the start button, including ones such as
                // Bkg_RoundGrey that DisableBtnStart and the code above may have set; Bkg_1 and
                // the totem group are then switched off again.
                UISprite[] Props = temp.GetComponentsInChildren<UISprite>();
                for (int i = 0; i < Props.Length; ++i)
                {
                    Props[i].enabled = true;
                }

                UISprite bkg_battle = temp.FindChild("Bkg_1").GetComponent<UISprite>();
                bkg_battle.enabled = false;


                Props = temp.FindChild("Icon_ForTotem").GetComponentsInChildren<UISprite>();
                for (int i = 0; i < Props.Length; ++i)
                {
                    Props[i].enabled = false;
                }
            }
        

        }
        else
        {
            HLog.LogError("PageLabel OnItemClick Int32.TryParse() Error .");
        }
    }

    //禁用合成材料按钮
    void ItemLock(Transform ItemTrans)
    {
        // Disables the slot's collider and shows it as locked. Item5 is instead deactivated except
        // for its lock overlay; the other slots hide their highlights, count and icons and show
        // the grey and lock sprites.
        ItemTrans.GetComponent<BoxCollider>().enabled = false;

        //特殊处理
        if (ItemTrans.gameObject.name == "Item5")
        {
            //合成项存在
            if (ItemTrans.FindChild("Label_Count").gameObject.activeSelf)
            {
                // Item5 is deactivated only while its count label is active, i.e. while it still
                // shows a material; the lock overlay and the root are then reactivated.
                ItemTrans.gameObject.SetActiveRecursively(false);
            }

            ItemTrans.FindChild("Bkg_MatItemsLock").gameObject.SetActive(true);
            ItemTrans.gameObject.SetActive(true);

            return;
        }
        //特殊处理结束
        ItemTrans.FindChild("Bkg_RoundGrey").GetComponent<UISprite>().enabled = true;
        // Enables sprites on children of an active slot instead of deactivating them, so
        // ItemUnLock and OnItemClick can show them again by enabling them.
        ItemTrans.FindChild("Bkg_MatItemsLock").GetComponent<UISprite>().enabled = true;

        ItemTrans.FindChild("Bkg_MatItemsLight_NotEnough").GetComponent<UISprite>().enabled = false;
        ItemTrans.FindChild("Bkg_MatItemsLight_Enough").GetComponent<UISprite>().enabled = false;
        ItemTrans.FindChild("Label_Count").GetComponent<TotemUILabel>().enabled = false;
        ItemTrans.FindChild("Icon_ForRune/Icon").GetComponent<UISprite>().enabled = false;
        ItemTrans.FindChild("Icon_ForRune/Quality_blue").GetComponent<UISprite>().enabled = false;
    }

    //解锁合成材料按钮
    void ItemUnLock(Transform ItemTrans)
    {
        // For Item5, a slot whose lock overlay is already hidden is left unchanged. Otherwise it is
        // activated with the lock overlay hidden.
        ItemTrans.GetComponent<BoxCollider>().enabled = true;
        //特殊处理
        if (ItemTrans.gameObject.name == "Item5")
        {
            // This is reached only when Item5 still has its lock overlay active.
            if (ItemTrans.FindChild("Bkg_MatItemsLock").gameObject.activeSelf == false)
            {
                return;
            }

            ItemTrans.gameObject.SetActiveRecursively(true);

            ItemTrans.FindChild("Bkg_MatItemsLock").gameObject.active = false;

            return;
        }
        //特殊处理结束
        ItemTrans.FindChild("Label_Count").GetComponent<TotemUILabel>().enabled = true;
        // For slots Item0 to Item4 only the count label and lock overlay change; OnItemClick sets
        // the icon and the enough/not-enough sprites.
        ItemTrans.FindChild("Bkg_MatItemsLock").GetComponent<UISprite>().enabled = false;

    }

    /// <summary>
    /// Greys the start button: no collider, the light, decoration and start icon hidden, and the
    /// grey cover shown.
    /// </summary>
    void DisableBtnStart()
    {
        Transform BtnStart = m_Right.transform.FindChild("Btn_Start");
        BtnStart.FindChild("Bkg_ForStartLight").gameObject.SetActive(false);
        BtnStart.GetComponent<BoxCollider>().enabled = false;
        //底框装饰
        BtnStart.FindChild("Bkg_ForStart").gameObject.SetActive(false);

        BtnStart.FindChild("Icon_Start").gameObject.SetActive(false);
        //滚动灰色条
        BtnStart.FindChild("Bkg_RoundGrey").gameObject.SetActive(true);

        // The glow's colour tween is stopped and its alpha set back to 1, so the next
        // EnableBtnStart starts from a full glow instead of a mid-fade value.
        BtnStart.FindChild("Bkg_ForStartLight").GetComponent<TweenColor>().enabled = false;
        Color _col = BtnStart.FindChild("Bkg_ForStartLight").GetComponent<UISprite>().color;
        _col.a = 1f;
        BtnStart.FindChild("Bkg_ForStartLight").GetComponent<UISprite>().color = _col;
    }

    /// <summary>
    /// Reverses DisableBtnStart and restarts the glow's colour tween.
    /// </summary>
    void EnableBtnStart()
    {
        Transform BtnStart = m_Right.transform.FindChild("Btn_Start");

        BtnStart.GetComponent<BoxCollider>().enabled = true;


        BtnStart.FindChild("Bkg_ForStart").gameObject.SetActive(true);
        BtnStart.FindChild("Bkg_ForStartLight").gameObject.SetActive(true);

        BtnStart.FindChild("Icon_Start").gameObject.SetActive(true);

        BtnStart.FindChild("Bkg_RoundGrey").gameObject.SetActive(false);

        BtnStart.FindChild("Bkg_ForStartLight").GetComponent<TweenColor>().enabled = true;
    }

    /// <summary>
    /// Checks before opening the count popup. Nothing happens if the totem's soldier is already
    /// owned, a compound is already running, or a totem is already held. A gold shortage opens the
    /// fast-buy panel, and another material shortage opens the jump popup. Otherwise
    /// ShowCompoundMenu opens for the item.
    /// </summary>
    void OnBtnStartClick(GameObject BtnStart)
    {
        if (m_now_compounditem == null)
        {
            return;
        }
        {
            // The item comes from the PageLabel of the current page rather than from this
            // instance, so the button acts on whatever page is shown.
            CompoundItem item_info = transform.parent.FindChild(PAGELABEL_NAME + (int)m_compoundScreen.CurPageIndex).GetComponent<PageLabel>().m_now_compounditem;
            // item_info is dereferenced here before the null check on the later condition.
            if (item_info.m_RecipeInfo.m_TargetType == ITEM_TYPE.IIT_Totem)
            {
                //部队图腾的拥有检测
                for (int i = 0; i < GameConf.Instance.m_ConfTotemInfoTemplate.m_TotemInfoTemplates.Length; ++i)
                {
                    if (GameConf.Instance.m_ConfTotemInfoTemplate.m_TotemInfoTemplates[i].m_ItemID == item_info.m_RecipeInfo.m_targetItemID)
                    {
                        foreach (SoldierAttribute sa in GameController.Instance.LocalPlayer.Soldiers.Values)
                        {
                            if (sa.soldier_id == GameConf.Instance.m_ConfTotemInfoTemplate.m_TotemInfoTemplates[i].m_SoldierID)
                            {
                                HLog.Log("Aleady Got The Totem of The Soldier .");
                                return;
                            }
                        }
                        break;
                    }
                }
            }
            // Only one compound may run at a time, as recorded by CompoundMgr.m_CompoundingItem.
            if (CompoundMgr.Instance.m_CompoundingItem == null && item_info != null && item_info.HasRecipeInfo)
            {
                // Non-totem targets always pass; totem targets pass only while none is held.
                if (item_info.m_RecipeInfo.m_TargetType != ITEM_TYPE.IIT_Totem || (item_info.m_RecipeInfo.m_TargetType == ITEM_TYPE.IIT_Totem && item_info.ItemCount < 1))
                {
                    // Gold is checked before the other materials, so a recipe short of both offers
                    // the gold purchase first.
                    if (!CheckGoldEnough(item_info))
                    {
                        if (RootScript.Instance != null)
                        {
                            RootScript.Instance.FastBuyGold.SetActive(true);
                        }
                    }
                    else if (!CheckMaterialEnyough(item_info))
                    {
                        // The compound screen object is passed to the jump popup in a one-element
                        // list.
                        JumpScreenPop.Instance.ShowJumpScreenPop(JumpScreenPop.JUMP_TYPE.MATERIAL_NOT_ENYOUGH,
                                 new List<GameObject>(new GameObject[] { RootScript.Instance.CompoundScreen }));
                    }
                    else
                    {
                        // Enough of everything: the count popup opens, and the compound starts
                        // from there.
                        ShowCompoundMenu(item_info);
                    }
                }
                else
                {
                    //此部队传承已合成，不能重复合成
                    HLog.Log("Current compound targetType is IIT_Totem or Totem count >= 1, count : " + item_info.m_iItemCount);
                }
            }
            else
            { 
                HLog.Log("CompoundMgr.Instance.m_CompoundingItem is not null,Can not compound another item .");
            }
        }
    }

    /// <summary>
    /// Hides the rise-value popup without starting anything.
    /// </summary>
    void OnRiseValuePopUpBtnCloseClick(GameObject BtnClose)
    {
        m_compoundScreen.RiseValuePopUp.SetActiveRecursively(false);
    }

    /// <summary>
    /// Starts a compound from the rise-value popup. It hides the popup and applies the same
    /// running-compound and totem checks as OnBtnStartClick, but without the gold and material
    /// checks.
    /// </summary>
    void OnRiseValuePopUpBtnStartClick(GameObject BtnStart)
    {
        CompoundItem item_info = transform.parent.FindChild(PAGELABEL_NAME + (int)m_compoundScreen.CurPageIndex).GetComponent<PageLabel>().m_now_compounditem;

        m_compoundScreen.RiseValuePopUp.SetActiveRecursively(false);

        if (CompoundMgr.Instance.m_CompoundingItem == null && item_info != null && item_info.HasRecipeInfo)
        {
            //如果是部队传承，并且已经拥有数量大于等于1
            if (item_info.m_RecipeInfo.m_TargetType != ITEM_TYPE.IIT_Totem || (item_info.m_RecipeInfo.m_TargetType == ITEM_TYPE.IIT_Totem && item_info.ItemCount < 1))
            {
                // Requests the target with count 0 and two empty material lists; the loading
                // indicator appears only if the request returns true.
                bool bSucceeded = CompoundMgr.Instance.StartCompoundItem(item_info.m_RecipeInfo.m_targetItemID, 0,
                    new List<PNet.material_info>(), new List<PNet.material_info>());
                if (bSucceeded && LoadingNotify.Instance != null)
                    LoadingNotify.Instance.Show(true);
            }
            else
            {
                HLog.Log("Current compound targetType is IIT_Totem or Totem count >= 1, count : " + item_info.m_iItemCount);
            }
        }
        else
        {
            HLog.Log("CompoundMgr.Instance.m_CompoundingItem is not null,Can not compound another item .");
        }
    }

    /// <summary>
    /// Refreshes the screen after a compound result for one item; CompoundMgr.m_CompoundingItem
    /// must be set, since it is read without a null check.
    /// </summary>
    public void NotifyBtnStartClick(PNet.ItemData item_data)
    {
        // Selects the stored entry again so the right panel shows fresh counts; the entry must
        // exist in the current table.
        GameObject _target_item = m_table_trans_buf[m_current_table_index].FindChild("Item" + m_current_selected_index).gameObject;
        OnItemClick(_target_item);

        // Non-equipment results leave the start button in its in-progress look, with no collider,
        // no start icon, the start background shown and a full-alpha glow.
        if (CompoundMgr.Instance.m_CompoundingItem.m_ItemInfo.m_ItemType != ITEM_TYPE.IIT_Equipment)
        {
            Transform _start_btn = m_compoundScreen.transform.FindChild("Center/Right/Btn_Start");
            _start_btn.GetComponent<BoxCollider>().enabled = false;
            _start_btn.FindChild("Icon_Start").gameObject.active = false;
            _start_btn.FindChild("Bkg_ForStart").gameObject.active = true;
            _start_btn.FindChild("Bkg_RoundGrey").gameObject.active = false;
            _start_btn.FindChild("Bkg_ForStartLight").GetComponent<TweenColor>().enabled = false;
            Color _col = _start_btn.FindChild("Bkg_ForStartLight").GetComponent<UISprite>().color;
            _col.a = 1f;
            _start_btn.FindChild("Bkg_ForStartLight").GetComponent<UISprite>().color = _col;
        }
        else
        {
            // Equipment results open the result popup and add one to the local stock count.
            m_compoundScreen.CurPopUpType = CompoundScreen.POPUP.COMPOUND_RESULT;
            m_compoundScreen.ShowPopUpWindow();

            if (CompoundMgr.Instance.m_ItemDic.ContainsKey(item_data.itemId))
            {
                // A held count of 2 becomes 3; an item not yet in m_ItemDic starts at 1.
                item_data.itemCount = CompoundMgr.Instance.m_ItemDic[item_data.itemId].itemCount + 1;
            }
            else
            {
                item_data.itemCount = 1;
            }

            HLog.Log("4444 : Item_data Pos value is " + item_data.itemPos);
            CompoundMgr.Instance.UpdateItemInfo(item_data);
            // The new count is written into the last clicked entry, green when above zero.
            TotemUILabel _temp_label = preItemClick.FindChild("Label_Count").GetComponent<TotemUILabel>();
            if (item_data.itemCount > 0)
            {
                _temp_label.SetText(new TotemString("X" + item_data.itemCount.ToString(), Color.green));
            }
            else
            {
                _temp_label.SetText(new TotemString("X" + item_data.itemCount.ToString(), Color.white));
            }

            if (LoadingNotify.Instance != null)
                LoadingNotify.Instance.Show(false);
        }

        // Material labels are refreshed after the stock change so they show the updated amounts.
        UpdateCount();

        // A timed totem compound shows the in-progress notice under the materials.
        if (CompoundMgr.Instance.m_CompoundingItem.m_RecipeInfo.m_CompoundTime != 0
            && CompoundMgr.Instance.m_CompoundingItem.m_RecipeInfo.m_TargetType == ITEM_TYPE.IIT_Totem)
        {
            m_Right.transform.FindChild("Label_Description").GetComponent<TotemUILabel>().SetText(new TotemString(10000176, Color.yellow));
            m_Right.transform.FindChild("Label_Description").GetComponent<TotemUILabel>().enabled = true;
        }

        // With the filter on, entries that are no longer affordable are hidden and the selection
        // moves if needed.
        if (m_compoundScreen.FilterCheckValue())
        {
            FilterScreen();
        }
    }


    /// <summary>
    /// Rewrites held/needed for each filled slot, checking each against the running compound's
    /// recipe. It then updates the matching list entries' counts on every page and the in-progress
    /// tag on this page. CompoundMgr.m_CompoundingItem must be set.
    /// </summary>
    public void UpdateCount()
    {
        int _index = 0;
        int _count = 0;

        // Slots are visited in rising order and _index counts only filled ones, matching recipe
        // material order because OnItemClick places materials in rising slot order.
        for (int i = 0; i < MAX_ITEM_COUNT; ++i)
        {
            // Empty slots are skipped without advancing _index.
            if (m_Pos_to_ID[i] != -1)
            {
                if (m_Pos_to_ID[i] == 444401)
                {
                    _count = PNet.pNet.Instance.GetLocalPlayer().GetMoney(PRODUCT_TYPE.PT_DIAMOND);
                }
                else if (m_Pos_to_ID[i] == 444402)
                {
                    _count = PNet.pNet.Instance.GetLocalPlayer().GetMoney(PRODUCT_TYPE.PT_GOLD);
                }
                else if (m_Pos_to_ID[i] == 444403)
                {
                    _count = PNet.pNet.Instance.GetLocalPlayer().GetMoney(PRODUCT_TYPE.PT_ENERGY);
                }
                else
                {
                    PNet.ItemData temp_item_data = new PNet.ItemData();

                    // Item stock comes from CompoundMgr.m_ItemDic; a missing id counts as 0.
                    if (CompoundMgr.Instance.m_ItemDic.TryGetValue(CompoundMgr.Instance.m_CompoundingItem.m_RecipeInfo.m_materials[_index].m_materialID, out temp_item_data))
                    {
                        _count = temp_item_data.itemCount;
                    }
                    else
                    {
                        _count = 0;
                    }
                }

                // Short stock shows the needed part in magenta, enough shows it in blue, with the
                // held part white in both cases.
                if (_count < CompoundMgr.Instance.m_CompoundingItem.m_RecipeInfo.m_materials[_index].m_materialCount)
                {
                    m_Right.transform.FindChild("Items/Item" + i + "/Label_Count").GetComponent<TotemUILabel>().SetText(
                        new TotemString(TotemTools.Color_string(_count.ToString(), Color.white) + TotemTools.Color_string("/" + CompoundMgr.Instance.m_CompoundingItem.m_RecipeInfo.m_materials[_index].m_materialCount, Color.magenta)));
                }
                else
                {
                    m_Right.transform.FindChild("Items/Item" + i + "/Label_Count").GetComponent<TotemUILabel>().SetText(
                        new TotemString(TotemTools.Color_string(_count.ToString(), Color.white) + TotemTools.Color_string("/" + CompoundMgr.Instance.m_CompoundingItem.m_RecipeInfo.m_materials[_index].m_materialCount, Color.blue)));
                }

                // Each page key must have a sibling PageLabel named PageLabel_ plus the key's
                // integer value.
                foreach (ITEM_TYPE key in CompoundMgr.Instance.m_CompoundItemDic.Keys)
                {
                    // The other page's current list is read; entry j matches the name "Item" plus
                    // j in that page's current table.
                    List<CompoundItem> mysource = transform.parent.FindChild(PAGELABEL_NAME + (int)key).GetComponent<PageLabel>().lst_compounditems;
                    for (int j = 0; j < mysource.Count; ++j)
                    {
                        CompoundItem info = mysource[j];

                        ITEM_TYPE _key = info.m_RecipeInfo.m_TargetType;
                        // A list entry that is itself this material gets its count label set to
                        // the new amount, green when above zero and magenta at zero, unless its
                        // target is a totem; the search on that page then stops.
                        if (info.m_ItemInfo.m_ID == m_now_compounditem.m_RecipeInfo.m_materials[_index].m_materialID)
                        {
                            if (_key != ITEM_TYPE.IIT_Totem)
                            {
                                Transform tran1 = transform.parent.FindChild(PAGELABEL_NAME + (int)_key).GetComponent<PageLabel>().CurrentTableTrans.Find("Item" + j);
                                if (tran1 != null)
                                {
                                    TotemUILabel _label = tran1.FindChild("Label_Count").GetComponent<TotemUILabel>();
                                    if (_label != null)
                                    {
                                        if (_count > 0)
                                        {
                                            _label.SetText(new TotemString("X" + _count.ToString(), Color.green));
                                        }
                                        else
                                        {
                                            _label.SetText(new TotemString("X" + _count.ToString(), Color.magenta));
                                        }
                                    }
                                }
                            }
                            break;

                        }
                        else if (info.m_RecipeInfo.m_targetItemID == CompoundMgr.Instance.m_CompoundingItem.m_RecipeInfo.m_targetItemID
                            && CompoundMgr.Instance.m_CompoundingItem.m_ItemInfo.m_ItemType != ITEM_TYPE.IIT_Equipment)
                        {
                            HLog.LogWarning("PageLabel UpdateCount, type " + _key + ", idx " + j + ", name PageLabel_" + (int)_key + "/Panel/Table/Item" + j + "/CompoudingTag");
                            // The in-progress tag is looked up in this page's current table using
                            // the index j found in the other page's list.
                            Transform compoudingTag = m_table_trans_buf[m_current_table_index].Find("Item" + j + "/CompoudingTag");
                            compoudingTag.FindChild("Label").GetComponent<TotemUILabel>().enabled = true;
                            compoudingTag.FindChild("Sprite_InProgress").GetComponent<UISprite>().enabled = true;
                        }

                    }
                }
                // _index advances once per filled slot, after that slot's material has been
                // handled.
                ++_index;
            }
        }
    }

    /// <summary>
    /// Press handler for material slots: pressing shows an info popup for the slot's item id and
    /// releasing passes state false, which the popup receives as its show flag.
    /// </summary>
    void OnItemPosClick(GameObject ItemPos, bool state)
    {
        string str = ItemPos.name;
        str = str.Substring(ITEM_NAME.Length);
        int _index = 0;
        if (int.TryParse(str, out _index))
        {
            // Slot index comes from the name after "Item"; currency markers and -1 go to the
            // template lookup like item ids.
            int _id = m_Pos_to_ID[_index];
            ItemInfoTemplate info = GameConf.Instance.GetItemInfoTemplateByID(_id);
            // Only ids that have an item template show a popup.
            if (info != null && uiAttachment.Instance != null)
                uiAttachment.Instance.ShowInfoPopUp(PRODUCT_TYPE.PT_ITEM, _id, 0, string.Empty, ItemPos.transform.position, state);

        }
        else
        {
            HLog.LogError("PageLabel OnItemClick Int32.TryParse() Error .");
        }
    }

    /// <summary>
    /// Re-selects the last clicked entry, but with the filter on only when FilterScreen reports an
    /// affordable entry; preItemClick must be set.
    /// </summary>
    public void ShowCurrentCompoundItem()
    {
        if (m_compoundScreen.FilterCheckValue())
        {
            if (FilterScreen())
                OnItemClick(preItemClick.gameObject);
        }
        else
            OnItemClick(preItemClick.gameObject);
    }

    /// <summary>
    /// Count popup state. m_maxCount is the largest allowed batch count, m_realCount the count
    /// chosen, and the press flags and m_delayTime drive held-button repeat. These are read and
    /// written on m_pageLabel, the PageLabel of the page that opened the popup.
    /// </summary>
    private int m_maxCount = 0;
    private int m_realCount = 0;
    private bool m_addPress = false;
    private bool m_subPress = false;
    private PageLabel m_pageLabel;
    private TotemUILabel m_countLab;
    private float m_delayTime = 0f;

    /// <summary>
    /// Auto-repeat for held +/- buttons. After a 0.35 s hold, + adds 1 every frame up to the limit;
    /// after a 0.5 s hold, - subtracts 1 every frame down to 1. The rate therefore follows the
    /// frame rate.
    /// </summary>
    void Update()
    {
        if (null != m_countLab && null != m_pageLabel)
        {
            // Uses realtimeSinceStartup, so repeat also works while the game's time scale is
            // changed.
            float _time = Time.realtimeSinceStartup - m_pageLabel.m_delayTime;
            if (m_pageLabel.m_addPress && _time > 0.35f)
            {
                int _max = m_pageLabel.m_maxCount;
                if (
                    m_pageLabel.m_now_compounditem != null &&
                    m_pageLabel.m_now_compounditem.m_ItemInfo != null &&
                    m_pageLabel.m_now_compounditem.m_ItemInfo.m_ItemType == ITEM_TYPE.IIT_Equipment
                    )
                {
                    // Equipment is capped at the smaller of m_maxCount and
                    // GlobalDef.CompoundEquipMax.
                    _max = (GlobalDef.CompoundEquipMax > _max) ? _max : GlobalDef.CompoundEquipMax;
                }

                if (_max > m_pageLabel.m_realCount)
                {
                    m_pageLabel.m_realCount += 1;
                    m_countLab.SetText(new TotemString(m_pageLabel.m_realCount.ToString()));
                }
            }

            // The count never goes below 1 through holding.
            if (m_pageLabel.m_subPress && _time > 0.5f && m_pageLabel.m_realCount > 1)
            {
                m_pageLabel.m_realCount -= 1;
                m_countLab.SetText(new TotemString(m_pageLabel.m_realCount.ToString()));
            }
        }
    }

    /// <summary>
    /// Binds the count popup under "View Popup": it keeps the count label for later updates and
    /// sets the button captions. It wires Max, Start and +/- with both click and press handlers.
    /// </summary>
    void InitCompoundMenu()
    {
        // GameObject.Find finds only active objects, so the popup root must be active.
        GameObject _popup = GameObject.Find("View Popup");
        if (null != _popup)
        {
            GameObject _menu = _popup.transform.Find("CompoundMenu").gameObject;
            if (null != _menu)
            {
                // m_countLab is stored on this instance; Update and the button handlers need it
                // non-null to change the count.
                m_countLab = _menu.transform.Find("Option/Count").GetComponent<TotemUILabel>();

                _menu.transform.Find("CountTips").GetComponent<TotemUILabel>().SetText(new TotemString(10001054, Color.white));

                GameObject _max = _menu.transform.Find("MaxBtn").gameObject;
                if (null != _max)
                {
                    _max.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001055, Color.white));
                    UIEventListener.Get(_max).onClick = OnMaxCountBtnClick;
                }

                GameObject startBtn = _menu.transform.Find("StartBtn").gameObject;
                if (null != startBtn)
                {
                    startBtn.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001056, Color.white));
                    UIEventListener.Get(startBtn).onClick = OnStartCompoundBtnClick;
                }

                GameObject _add = _menu.transform.Find("Option/AddBtn").gameObject;
                if (null != _add)
                {
                    _add.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString("+", Color.white));
                    UIEventListener.Get(_add).onClick = OnAddCountBtnClick;
                    UIEventListener.Get(_add).onPress = OnAddCountBtnPress;
                }

                GameObject _sub = _menu.transform.Find("Option/SubBtn").gameObject;
                if (null != _sub)
                {
                    _sub.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString("-", Color.white));
                    UIEventListener.Get(_sub).onClick = OnSubCountBtnClick;
                    UIEventListener.Get(_sub).onPress = OnSubCountBtnPress;
                }

            }
        }

    }

    /// <summary>
    /// Opens the count popup for item_info. It loads the CompoundMenu prefab, binds it and sets the
    /// limit from the current page's batch limits. The starting count is 1 when any limit exists.
    /// It then shows the item's icon, quality frame and name.
    /// </summary>
    void ShowCompoundMenu(CompoundItem item_info)
    {
        GameObject _popup = GameObject.Find("View Popup");
        if (null != _popup)
        {
            // ResManager loads the prefab under "View Popup", and InitCompoundMenu then finds it
            // by name there.
            GameObject _menu = ResManager.Instance.LoadPrefab("CompoundMenu", "View Popup");
            if (null != _menu)
            {
                InitCompoundMenu();

                // The popup state lives on the current page's PageLabel, which may be this one or
                // a sibling.
                this.m_pageLabel = transform.parent.FindChild(PAGELABEL_NAME + (int)m_compoundScreen.CurPageIndex).GetComponent<PageLabel>();

                if (null != this.m_pageLabel)
                {
                    List<int> mat = this.m_pageLabel.m_materialCountList;

                    this.m_pageLabel.m_maxCount = 0;
                    this.m_pageLabel.m_realCount = 0;
                    // Sorts the batch limits ascending so the first one is the smallest: limits 4,
                    // 2 and 9 become 2, 4, 9, giving at most 2 batches.
                    mat.Sort();
                    int _count = mat.Count;

                    if (_count > 0)
                    {
                        HLog.LogError("here");
                        // An empty list leaves both the limit and the count at 0.
                        this.m_pageLabel.m_maxCount = mat[0];
                        this.m_pageLabel.m_realCount = 1;

                        if (null != m_countLab)
                        {
                            m_countLab.SetText(new TotemString(this.m_pageLabel.m_realCount.ToString()));
                        }
                    }

                    HLog.LogError("  m_maxCount : " + this.m_pageLabel.m_maxCount + " _count : " + _count + "  name : " + this.m_pageLabel.gameObject.name);
                }

                _menu.SetActive(true);
                _menu.transform.Find("Item/Icon").GetComponent<UISprite>().spriteName = item_info.m_ItemInfo.m_strIcon;
                _menu.transform.Find("Item/Icon").GetComponent<UISprite>().MakePixelPerfect();
                _menu.transform.Find("Item/Box").GetComponent<UISprite>().spriteName =
                    GameConf.Instance.GetQualitySpriteNameByQuality((int)item_info.m_ItemInfo.m_ItemLevel);

                _menu.transform.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(item_info.m_ItemInfo.m_ItemName_ID, Color.white));

                // Only the local reference is cleared; the popup stays open until
                // SendStartCompound or InitPurchaseBox destroys it.
                _menu = null;
            }
        }
    }

    /// <summary>
    /// Sets the count to the limit, capped for equipment as in Update; a limit of 0 or less leaves
    /// the count unchanged.
    /// </summary>
    void OnMaxCountBtnClick(GameObject go)
    {
        if (null != m_countLab && null != m_pageLabel)
        {
            int _max = m_pageLabel.m_maxCount;
            if (
                m_pageLabel.m_now_compounditem != null &&
                m_pageLabel.m_now_compounditem.m_ItemInfo != null &&
                m_pageLabel.m_now_compounditem.m_ItemInfo.m_ItemType == ITEM_TYPE.IIT_Equipment
                )
            {
                _max = (GlobalDef.CompoundEquipMax > _max) ? _max : GlobalDef.CompoundEquipMax;
            }

            if (_max > 0)
            {
                m_pageLabel.m_realCount = _max;
                m_countLab.SetText(new TotemString(m_pageLabel.m_realCount.ToString()));
            }
        }
    }

    /// <summary>
    /// Recipes that cost diamonds go through the purchase confirmation box; others start at once.
    /// </summary>
    void OnStartCompoundBtnClick(GameObject go)
    {
        var bValue = IsCostDiamond();
        HLog.LogError(" bValue "+bValue);
        if (bValue)
        {
            InitPurchaseBox();
        }
        else
        {
            SendStartCompound();
        }
    }
    /// <summary>
    /// Asks CompoundMgr to compound the current page's selected target m_realCount times. On
    /// success it records the count on GameController, destroys the count popup and shows the
    /// loading indicator. It returns whether the request was accepted.
    /// </summary>
    bool SendStartCompound()
    {
        bool bValue = false;
        if (null != m_pageLabel && m_pageLabel.m_now_compounditem != null && m_pageLabel.m_now_compounditem.m_RecipeInfo != null)
        {
            // Both material lists are passed empty.
            bValue = CompoundMgr.Instance.StartCompoundItem(m_pageLabel.m_now_compounditem.m_RecipeInfo.m_targetItemID,
                    m_pageLabel.m_realCount,
                    new List<PNet.material_info>(), new List<PNet.material_info>());
            if (bValue)
            {
                GameController.Instance.CompountCount = m_pageLabel.m_realCount;
                GameObject _popup = GameObject.Find("View Popup");
                if (null != _popup)
                {
                    Transform _menu = _popup.transform.Find("CompoundMenu");
                    if (null != _menu)
                    {
                        _menu.gameObject.SetActive(false);
                        // The popup is deactivated before Destroy, because Destroy takes effect at
                        // the end of the frame.
                        Destroy(_menu.gameObject);
                    }
                }

                if (LoadingNotify.Instance != null)
                    LoadingNotify.Instance.Show(true);
            }
        }

        return bValue;
    }
    /// <summary>
    /// One step up per click, ignored while the held-repeat flag is set.
    /// </summary>
    void OnAddCountBtnClick(GameObject go)
    {
        if (null != m_countLab && null != m_pageLabel && !m_pageLabel.m_addPress)
        {
            int _max = m_pageLabel.m_maxCount;

            if (
                m_pageLabel.m_now_compounditem != null &&
                m_pageLabel.m_now_compounditem.m_ItemInfo != null &&
                m_pageLabel.m_now_compounditem.m_ItemInfo.m_ItemType == ITEM_TYPE.IIT_Equipment
                )
            {
                // Equipment is capped at GlobalDef.CompoundEquipMax alone here, whereas Update and
                // OnMaxCountBtnClick use the smaller of that and m_maxCount.
                _max = GlobalDef.CompoundEquipMax;
            }

            if (_max > m_pageLabel.m_realCount)
            {
                m_pageLabel.m_realCount += 1;
                m_countLab.SetText(new TotemString(m_pageLabel.m_realCount.ToString()));
            }
        }
    }

    /// <summary>
    /// Records press state and time on the page's PageLabel, for Update's repeat delay.
    /// </summary>
    void OnAddCountBtnPress(GameObject go, bool state)
    {
        if (null != m_pageLabel)
        {
            m_pageLabel.m_addPress = state;
            m_pageLabel.m_delayTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// One step down per click, never below 1, ignored while the held-repeat flag is set.
    /// </summary>
    void OnSubCountBtnClick(GameObject go)
    {
        if (null != m_countLab && null != m_pageLabel && !m_pageLabel.m_subPress)
        {
            if (m_pageLabel.m_realCount > 1)
            {
                m_pageLabel.m_realCount -= 1;
                m_countLab.SetText(new TotemString(m_pageLabel.m_realCount.ToString()));
            }
        }
    }

    /// <summary>
    /// Same as OnAddCountBtnPress for the - button.
    /// </summary>
    void OnSubCountBtnPress(GameObject go, bool state)
    {
        if (null != m_pageLabel)
        {
            m_pageLabel.m_subPress = state;
            m_pageLabel.m_delayTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Selects the stored entry again to refresh the right panel; the entry must exist in the
    /// current table.
    /// </summary>
    public void RefreshItemInfo()
    {
        GameObject _target_item = m_table_trans_buf[m_current_table_index].FindChild("Item" + m_current_selected_index).gameObject;
        OnItemClick(_target_item);
    }

    /// <summary>
    /// Version of NotifyBtnStartClick for results with several items. For equipment results, each
    /// returned item is added to the local counts and written into the last clicked entry.
    /// CompoundMgr.m_CompoundingItem must be set.
    /// </summary>
    public void RefreshBtnStartClick(List<PNet.ItemData> item_list)
    {
        GameObject _target_item = m_table_trans_buf[m_current_table_index].FindChild("Item" + m_current_selected_index).gameObject;
        OnItemClick(_target_item);

        if (CompoundMgr.Instance.m_CompoundingItem.m_ItemInfo.m_ItemType != ITEM_TYPE.IIT_Equipment)
        {
            Transform _start_btn = m_compoundScreen.transform.FindChild("Center/Right/Btn_Start");
            _start_btn.GetComponent<BoxCollider>().enabled = false;
            _start_btn.FindChild("Icon_Start").gameObject.active = false;
            _start_btn.FindChild("Bkg_ForStart").gameObject.active = true;
            _start_btn.FindChild("Bkg_RoundGrey").gameObject.active = false;
            _start_btn.FindChild("Bkg_ForStartLight").GetComponent<TweenColor>().enabled = false;
            Color _col = _start_btn.FindChild("Bkg_ForStartLight").GetComponent<UISprite>().color;
            _col.a = 1f;
            _start_btn.FindChild("Bkg_ForStartLight").GetComponent<UISprite>().color = _col;
        }
        else
        {
            m_compoundScreen.CurPopUpType = CompoundScreen.POPUP.COMPOUND_RESULT;
            m_compoundScreen.ShowPopUpWindow();
            for (int i = 0; i < item_list.Count; ++i)
            {
                PNet.ItemData _temp_item_data = item_list[i];
                if (_temp_item_data.itemType == (int)ITEM_TYPE.IIT_Equipment)
                {
                    // Returned equipment ids are enhancement row ids; they are mapped to their
                    // equip class id so m_ItemDic is keyed the same way as elsewhere.
                    _temp_item_data.itemId = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(_temp_item_data.itemId).equipClassID;
                }

                if (CompoundMgr.Instance.m_ItemDic.ContainsKey(_temp_item_data.itemId))
                {
                    HLog.LogError(" itemId : " + _temp_item_data.itemId + "  CompoundMgr.Instance.m_ItemDic[item_data.itemId].itemCount : " + CompoundMgr.Instance.m_ItemDic[_temp_item_data.itemId].itemCount);
                    // Each returned item adds 1 to the held count, or starts it at 1 when absent.
                    _temp_item_data.itemCount = CompoundMgr.Instance.m_ItemDic[_temp_item_data.itemId].itemCount + 1;
                }
                else
                {
                    _temp_item_data.itemCount = 1;
                }

                HLog.Log("4444 : Item_data Pos value is " + _temp_item_data.itemPos);
                CompoundMgr.Instance.UpdateItemInfo(_temp_item_data);
                // Every returned item writes into the same selected entry's label, so the last
                // item processed decides the shown count.
                TotemUILabel _temp_label = preItemClick.FindChild("Label_Count").GetComponent<TotemUILabel>();
                if (_temp_item_data.itemCount > 0)
                {
                    _temp_label.SetText(new TotemString("X" + _temp_item_data.itemCount.ToString(), Color.green));
                }
                else
                {
                    _temp_label.SetText(new TotemString("X" + _temp_item_data.itemCount.ToString(), Color.white));
                }
            }
            if (LoadingNotify.Instance != null)
                LoadingNotify.Instance.Show(false);
        }


        UpdateCount();


        if (CompoundMgr.Instance.m_CompoundingItem.m_RecipeInfo.m_CompoundTime != 0
            && CompoundMgr.Instance.m_CompoundingItem.m_RecipeInfo.m_TargetType == ITEM_TYPE.IIT_Totem)
        {
            m_Right.transform.FindChild("Label_Description").GetComponent<TotemUILabel>().SetText(new TotemString(10000176, Color.yellow));
            m_Right.transform.FindChild("Label_Description").GetComponent<TotemUILabel>().enabled = true;
        }

        if (m_compoundScreen.FilterCheckValue())
        {
            FilterScreen();
        }

    }


    /// <summary>
    /// Diamond cost per compound for the purchase box, set by IsCostDiamond and also by
    /// AddEveryItem.
    /// </summary>
    private int diamond_up = 0;


    /// <summary>
    /// Returns true and stores the count of the first diamond material of the current page's
    /// selection, resetting diamond_up to 0 first.
    /// </summary>
    private bool IsCostDiamond()
    {
        diamond_up = 0;
        if (null != m_pageLabel && m_pageLabel.m_now_compounditem != null && m_pageLabel.m_now_compounditem.m_RecipeInfo != null)
        {
            foreach (RecipeMaterialInfo ri in m_pageLabel.m_now_compounditem.m_RecipeInfo.m_materials)
            {
                if (ri.m_materialType == PRODUCT_TYPE.PT_DIAMOND)
                {
                    // Only the first diamond entry is taken.
                    diamond_up = ri.m_materialCount;
                    return true;
                }
            }
        }

        return false;
    }

    private GameObject m_purchaseBox;

    /// <summary>
    /// Loads the purchase box under "View Popup_2" and fills in the total diamond price. It binds
    /// confirm and cancel and destroys the count popup; the chosen count stays on m_pageLabel.
    /// </summary>
    public void InitPurchaseBox()
    {
        m_purchaseBox = ResManager.Instance.LoadPrefab("PurchaseBox", "View Popup_2");
        if (null != m_purchaseBox)
        {
            string content = GameConf.Instance.GetRandomTextByID(10001373);
            HLog.LogError("    diamond_up  : " + diamond_up);
            // Total price is cost per compound times the chosen count: 20 diamonds times 3 gives
            // 60, which replaces the [P0] placeholder.
            int paycount = diamond_up * m_pageLabel.m_realCount;
            content = content.Replace("[P0]", paycount.ToString());
            m_purchaseBox.transform.Find("Content").GetComponent<TotemUILabel>().SetText(new TotemString(content));

            Transform confirmBtn = m_purchaseBox.transform.Find("ConfirmBtn");
            if (null != confirmBtn)
            {
                confirmBtn.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000542));
                UIEventListener.Get(confirmBtn.gameObject).onClick = OnConfirmPurchaseBoxClick;
            }

            Transform cancelBtn = m_purchaseBox.transform.Find("CancelBtn");
            if (null != cancelBtn)
            {
                cancelBtn.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000543));
                UIEventListener.Get(cancelBtn.gameObject).onClick = OnCancelPurchaseBoxClick;
            }

            // The count popup is destroyed once the box is set up, so cancelling the box does not
            // return to it.
            GameObject _popup = GameObject.Find("View Popup");
            if (null != _popup)
            {
                Transform _menu = _popup.transform.Find("CompoundMenu");
                if (null != _menu)
                {
                    _menu.gameObject.SetActive(false);
                    Destroy(_menu.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Starts the compound and closes the box only when the request is accepted; a refused request
    /// leaves the box open.
    /// </summary>
    public void OnConfirmPurchaseBoxClick(GameObject go)
    {
        var value = SendStartCompound();
        if (value && null != m_purchaseBox)
        {
            Destroy(m_purchaseBox);
        }
    }
    /// <summary>
    /// Closes the box without starting anything; the count popup is already gone.
    /// </summary>
    public void OnCancelPurchaseBoxClick(GameObject go)
    {
        if (null != m_purchaseBox)
        {
            Destroy(m_purchaseBox);
        }
    }
}
