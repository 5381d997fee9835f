/*
 * Shows the player's package as a tabbed, scrollable grid of equipment, items, chests and keys,
 * with a detail panel for the selected entry, a sell panel, and chest opening. On enable, and
 * again in Refresh, it copies the local player's items, equipment and chest–key pairs into its own
 * lists, moves chests and keys out of the plain item list, sorts each list, and builds the first
 * tab. All four tabs reuse one list object; a coroutine clones the m_demoItem template for each
 * entry, 20 per frame. Each cell's name encodes its kind and slot position, so the click, detail
 * and sell handlers can find the record again. Sell and open requests go to PNet with a loading
 * indicator; the public Refresh, OpenChestCallBack and ShowRewards methods rebuild the lists or
 * show the results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// package ui,such as item,equipment,chest
/// </summary>
public class PackageScreen : MonoBehaviour {


    /// <summary>
    /// Every cell is a clone of this object, and each clone is looked up for children "icon",
    /// "count", "frame" and "heightlight" and for a UIDragScrollView component. The template must
    /// therefore keep all of them.
    /// </summary>
    public GameObject m_demoItem;   //Just  Demo GameObject,All items come from it
    /// <summary>
    /// The one list container shared by all four tabs. InitItems renames it for the tab being
    /// shown, and the code expects "DragArea/List" (a UIScrollView) and "DragArea/List/Table" (a
    /// UITable) under it.
    /// </summary>
    public GameObject m_demoDragList;

    /// <summary>
    /// Seconds a plus or minus button must be held before Update starts changing the sell count
    /// every frame. For example, a press at 10.00 s starts repeating on the first frame after 10.35
    /// s.
    /// </summary>
    private const float PressButtonTime = 0.35f;
    #region
    /// <summary>
    /// While its tab is shown, each of these four fields points at m_demoDragList.
    /// SetDragAreasFalse sets all four back to null before each rebuild.
    /// </summary>
    GameObject all_package;
    GameObject item_package;
    GameObject equip_package;
    GameObject chest_package;
    #endregion
    /// <summary>
    /// Names given to the shared list object, in the same order as the ALL, ITEM, EQUIPMENT and
    /// CHEST branches of InitItems.
    /// </summary>
    string[] dragAreaNames = { "DragArea_All", "DragArea_Item", "DragArea_Equipment", "DragArea_Chest" };
    /// <summary>
    /// Copy of the player's equipment, sorted by MyComparisonFunc1 so higher quality comes first.
    /// Its cells are named "e&lt;index&gt;#&lt;pos&gt;".
    /// </summary>
    private List<PNet.UserEquipmentInfo> m_eqiup_list = new List<PNet.UserEquipmentInfo>();
    /// <summary>
    /// Full copy of the player's items, with chests and keys left in. OnItemClick and
    /// OnOpenSellInfoClick search it by itemPos, so chest and key cells can be found as well as
    /// plain items.
    /// </summary>
    private List<PNet.ItemData> m_all_item = new List<PNet.ItemData>();
    /// <summary>
    /// Player items after FillChestLists has taken out every entry whose template is a chest or a
    /// key.
    /// </summary>
    private List<PNet.ItemData> m_item_list = new List<PNet.ItemData>();
    /// <summary>
    /// Chest entries moved out of m_item_list by FillChestLists. Their cells are named
    /// "ichest&lt;index&gt;#&lt;pos&gt;".
    /// </summary>
    private List<PNet.ItemData> m_chest_list = new List<PNet.ItemData>();
    /// <summary>
    /// Key entries moved out of m_item_list by FillChestLists. Their cells are named
    /// "ikey&lt;index&gt;#&lt;pos&gt;".
    /// </summary>
    private List<PNet.ItemData> m_chest_key_list = new List<PNet.ItemData>();
    /// <summary>
    /// Pairs of chest_id and key_id, reloaded on every enable. The open-chest and open-key handlers
    /// use them to find a matching partner the player owns.
    /// </summary>
    private List<PNet.ChestKeyRelationship> m_chest_key_relationship_list = new List<PNet.ChestKeyRelationship>();
    /// <summary>
    /// The cell clicked last. Its name is parsed again by the sell and id lookups, and its
    /// "heightlight" child is switched off when another cell is picked.
    /// </summary>
    private GameObject cur_selected_item = null;
    /// <summary>
    /// Kept across list rebuilds. After a refresh, ShowItemList looks for a cell with this name and
    /// selects it again, so the selection survives when the same index and position still exist.
    /// </summary>
    private string cur_selected_item_name = string.Empty;
    

    /// <summary> record equipment id (packageSreen show) </summary>
    private PNet.UserEquipmentInfo m_equip = new PNet.UserEquipmentInfo();

  /// <summary> record item id (packageSreen show) </summary>
    private PNet.ItemData m_item = new PNet.ItemData();
  /// <summary>relation chest or key</summary>
     private PNet.ItemData m_relation_item = new PNet.ItemData();
    
     /// <summary>
     /// Id of the partner chest or key being checked by the open handlers. It holds the last id
     /// tried, whether or not that id was found.
     /// </summary>
     private int m_relation_id = 0;

    /// <summary>
    /// Detail panel for the selected cell, found in Awake. It is shown only while the list has at
    /// least one cell.
    /// </summary>
    private Transform item_detail;
    /// <summary>
    /// Sell dialog, found in Awake. It is opened by the Init*SellDetail methods and hidden by its
    /// close button or by Refresh.
    /// </summary>
    private Transform sell_info;
    
    /// <summary>
    /// Current count of sell item
    /// </summary>
    private int m_sell_count = 1;
    /// <summary>
    /// Max of sell item
    /// </summary>
    private int m_MaxNum = 1;

    /// <summary>
    /// Set while the plus or minus button is physically held. Update repeats the step while a flag
    /// is set, and the click handlers ignore clicks so a held button does not also step through
    /// onClick.
    /// </summary>
    private bool m_bIsPlusPress;
    private bool m_bIsMinusPress;

    /// <summary>
    /// Time of the last press or release of plus or minus. Update measures how long a button has
    /// been held from this value.
    /// </summary>
    private float m_fChangeNumberTick = 0.0f;

    /// <summary>
    /// Created once, on the first OnEnable, with this screen as its argument. Later enables hand
    /// the same instance to pNet again through SetCallback.
    /// </summary>
    PackageCallback m_callBack;

    /// <summary>
    /// The tab shown now. OnTagClick sets it, and Refresh rebuilds this tab.
    /// </summary>
    PACKAGE_TYPE m_PackageType;

    /// <summary>
    /// EQUIPMENT or ITEM, depending on which sell panel opened last. It tells CalculateTotalPrice
    /// which price source to multiply.
    /// </summary>
    PACKAGE_TYPE cur_sell_type;

    /// <summary>
    /// Set by createRewardMsg when any reward is regular diamonds. ShowRewards and
    /// ShowRewardsMessage read it to decide whether to play the reward sound.
    /// </summary>
    private bool m_bRewardDiamond;

    /// <summary>
    /// for open chest
    /// </summary>
    private int m_chest_id;
    

    /// <summary>
    /// Awake runs before the first OnEnable. item_detail and sell_info are cached here, so they
    /// exist when OnEnable builds the first tab.
    /// </summary>
    void Awake()
    {
        item_detail = transform.FindChild("ItemInfo");
        sell_info = transform.FindChild("SellInfo");

        // The title and the four tab captions come from localized text ids and are set once,
        // because they never change.
        transform.FindChild("Panel/Top/Label_title").GetComponent<TotemUILabel>().SetText(new TotemString(10001068));
        transform.FindChild("Tags/Tag_0/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000839, Color.blue));
        transform.FindChild("Tags/Tag_1/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000850, Color.blue));
        transform.FindChild("Tags/Tag_2/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000020, Color.blue));
        transform.FindChild("Tags/Tag_3/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001069, Color.blue));

        // All four tabs share one handler, which reads the tab index from the clicked object's
        // name.
        UIEventListener.Get(transform.FindChild("Tags/Tag_0").gameObject).onClick   = OnTagClick;
        UIEventListener.Get(transform.FindChild("Tags/Tag_1").gameObject).onClick   = OnTagClick;
        UIEventListener.Get(transform.FindChild("Tags/Tag_2").gameObject).onClick   = OnTagClick;
        UIEventListener.Get(transform.FindChild("Tags/Tag_3").gameObject).onClick   = OnTagClick;
        UIEventListener.Get(sell_info.FindChild("Btn_Close").gameObject).onClick = OnCloseClick;

    }

    /// <summary>
    /// Hides only the sell dialog. The selection and the detail panel stay as they were.
    /// </summary>
    void OnCloseClick(GameObject go)
    {
        sell_info.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // Clears any hold left over from before the screen was disabled; otherwise Update would
        // keep changing the count with no button held.
        m_bIsPlusPress = false;
        m_bIsMinusPress = false;
        RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.PACKAGE_SCREEN;
        // On the first enable the callback object is created with this screen. On later enables
        // the existing instance is passed to pNet again.
        if (m_callBack == null)
        {
            m_callBack = new PackageCallback(this);
        }
        else
        {
            PNet.pNet.Instance.SetCallback(m_callBack);
        }
        m_PackageType = PACKAGE_TYPE.ALL;
        
        // The chest–key pairs are reloaded on each enable, so open checks use the player's current
        // data.
        m_chest_key_relationship_list.Clear();
        m_chest_key_relationship_list.AddRange(PNet.pNet.Instance.GetLocalPlayer().GetChestRelationshipList());

        // The lists are cleared before AddRange, so repeated enables do not duplicate entries.
        m_eqiup_list.Clear();
        m_item_list.Clear();
        m_chest_list.Clear();
        m_chest_key_list.Clear();
        m_all_item.Clear();

        // GetUserItems is copied twice: m_all_item stays complete, and m_item_list is then split
        // by FillChestLists.
        m_all_item.AddRange(PNet.pNet.Instance.GetLocalPlayer().GetUserItems());
        m_eqiup_list.AddRange(PNet.pNet.Instance.GetLocalPlayer().GetUserEquipmentList());
        m_item_list.AddRange(PNet.pNet.Instance.GetLocalPlayer().GetUserItems());
        // FillChestLists must run after m_item_list is filled and before the sorts, so chests and
        // keys are sorted in their own lists.
        FillChestLists();
        
        // Equipment is ordered by quality only. Items, chests and keys are ordered by quality and
        // then by template id.
        m_eqiup_list.Sort(MyComparisonFunc1);
        m_item_list.Sort(MyComparisonFunc2);
        m_chest_list.Sort(MyComparisonFunc2);
        m_chest_key_list.Sort(MyComparisonFunc2);

        // Acts like a click on the first tab, which highlights it, sets m_PackageType to ALL and
        // builds the ALL list.
        OnTagClick(transform.FindChild("Tags/Tag_0").gameObject);

    }

    /// <summary>
    /// Waits half a second, then shows the first tab again through the same path as OnEnable.
    /// </summary>
    IEnumerator Reposition()
    {
        yield return new WaitForSeconds(0.5f);
        OnTagClick(transform.FindChild("Tags/Tag_0").gameObject);
    }

    /// <summary>
    /// Moves chest and key entries out of m_item_list. After each RemoveAt, i is moved back one so
    /// the element that slid into slot i is checked next; with [A, chest, B], removing the chest at
    /// 1 leaves [A, B] and B is checked at 1. Entries with no template stay in m_item_list.
    /// </summary>
    void FillChestLists()
    {
        for (int i = 0; i < m_item_list.Count; i++)
        {
            ItemInfoTemplate info = GameConf.Instance.GetItemInfoTemplateByID(m_item_list[i].itemId);
            if (info != null)
            {
                if (info.m_ItemType == ITEM_TYPE.ITEM_TYPE_CHEST)
                {
                    m_chest_list.Add(m_item_list[i]);
                    m_item_list.RemoveAt(i);
                    i--;
                }
                else if (info.m_ItemType == ITEM_TYPE.ITEM_TYPE_KEY)
                {
                    m_chest_key_list.Add(m_item_list[i]);
                    m_item_list.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    /// <summary>
    /// Show (All, Item ,Equipment, Chest) items to be shold 
    /// </summary>
    /// <param name="type">All, Item ,Equipment, Chest</param>
    void InitItems(PACKAGE_TYPE type)
    {
        // Clears all four tab references before one of them is set again below.
        SetDragAreasFalse();

        // Returns the scroll view to its start, so a new tab does not open at the scroll offset of
        // the last one.
        UIScrollView scrollview = m_demoDragList.transform.FindChild("DragArea/List").GetComponent<UIScrollView>();
        if (scrollview != null)
            scrollview.ResetPosition();

        HLog.LogError("cur_selected_item_name " + cur_selected_item_name);

        // Each branch points its tab field at the shared list, renames the list, and starts
        // ShowItemList on the list's Table. Only the first branch whose type matches runs.
        if (type == PACKAGE_TYPE.ALL)
        {
            if (all_package != null)
                GameObject.DestroyObject(all_package);

            all_package = m_demoDragList;
            all_package.name = dragAreaNames[0];
            GameObject goTableAll = all_package.transform.FindChild("DragArea/List/Table").gameObject;

            StartCoroutine(ShowItemList(goTableAll, PACKAGE_TYPE.ALL));
        }
        else if (type == PACKAGE_TYPE.ITEM)
        {
            if (item_package != null)
                GameObject.DestroyObject(item_package);

            item_package = m_demoDragList;
            item_package.name = dragAreaNames[1];
            GameObject goTableItem = item_package.transform.FindChild("DragArea/List/Table").gameObject;

            StartCoroutine(ShowItemList(goTableItem, PACKAGE_TYPE.ITEM));
        }
        else if (type == PACKAGE_TYPE.EQUIPMENT)
        {
            if (equip_package != null)
                GameObject.DestroyObject(equip_package);
            equip_package = m_demoDragList;
            equip_package.name = dragAreaNames[2];
            GameObject goTableEquip = equip_package.transform.FindChild("DragArea/List/Table").gameObject;

            StartCoroutine(ShowItemList(goTableEquip, PACKAGE_TYPE.EQUIPMENT));

        }
        else if (type == PACKAGE_TYPE.CHEST)
        {
            if (chest_package != null)
                GameObject.DestroyObject(chest_package);
            chest_package = m_demoDragList;
            chest_package.name = dragAreaNames[3];
            GameObject goTableChest = chest_package.transform.FindChild("DragArea/List/Table").gameObject;

            StartCoroutine(ShowItemList(goTableChest, PACKAGE_TYPE.CHEST));

        }
        else
            HLog.LogError("PACKAGE_TYPE error==" + type);
    }


    /// <summary>
    /// Coroutine that empties the table and fills it for the given tab, then selects a cell. It
    /// yields one frame after every 20 cells and calls Reposition, so a large package is spread
    /// over several frames.
    /// </summary>
    IEnumerator ShowItemList(GameObject go, PACKAGE_TYPE type)
    {
        if (null != go)
        {
            int count = 0;
            // Destroy takes effect at the end of the frame, so childCount stays the same during
            // this loop. The yield then lets the old cells disappear before the table is laid out.
            for (int i = 0; i < go.transform.childCount; i++)
                GameObject.Destroy(go.transform.GetChild(i).gameObject);
            yield return 1;
            go.transform.GetComponent<UITable>().Reposition();

            if (type == PACKAGE_TYPE.ALL)
            {
                // In both ALL and EQUIPMENT, equipment stops at GameUISettings.MaxShowEqiupCount,
                // however long m_eqiup_list is.
                for (int i = 0; i < m_eqiup_list.Count && i<GameUISettings.MaxShowEqiupCount; i++)
                {
                    count++;                 
                    ShowEquipment(go, m_eqiup_list[i], i.ToString());
                    // count runs across all loops of one tab. For a tab with 45 cells, the
                    // coroutine pauses and repositions after cells 20 and 40, and once more after
                    // the last cell.
                    if (count % 20 == 0)
                    {
                        yield return 1;
                        go.transform.GetComponent<UITable>().Reposition();
                    }
                }

                // Only non-chest, non-key items are shown here; chests and keys follow in their
                // own loops with "chest" and "key" prefixes.
                for (int i = 0; i < m_item_list.Count; i++)
                {
                    count++;
                    ShowItem(go, m_item_list[i], i.ToString());
                    if (count % 20 == 0)
                    {
                        yield return 1;
                        go.transform.GetComponent<UITable>().Reposition();
                    }
                }

                for (int i = 0; i < m_chest_list.Count; i++)
                {
                    count++;
                    // ShowItem adds an "i" in front, so this makes names such as "ichest2#7". On
                    // click, chests and keys are treated as items because their names also start
                    // with 'i'.
                    ShowItem(go, m_chest_list[i], "chest" + i.ToString());
                    if (count % 20 == 0)
                    {
                        yield return 1;
                        go.transform.GetComponent<UITable>().Reposition();
                    }
                }

                for (int i = 0; i < m_chest_key_list.Count; i++)
                {
                    count++;
                    ShowItem(go, m_chest_key_list[i], "key" + i.ToString());
                    if (count % 20 == 0)
                    {
                        yield return 1;
                        go.transform.GetComponent<UITable>().Reposition();
                    }
                }
            }
            else if (type == PACKAGE_TYPE.ITEM)
            {
                for (int i = 0; i < m_item_list.Count; i++)
                {
                    count++;
                    ShowItem(go, m_item_list[i], i.ToString());
                    if (count % 20 == 0)
                    {
                        yield return 1;
                        go.transform.GetComponent<UITable>().Reposition();
                    }
                }
            }
            else if (type == PACKAGE_TYPE.EQUIPMENT)
            {
                for (int i = 0; i < m_eqiup_list.Count && i<GameUISettings.MaxShowEqiupCount; i++)
                {
                    count++;
                    ShowEquipment(go, m_eqiup_list[i], i.ToString());
                    if (count % 20 == 0)
                    {
                        yield return 1;
                        go.transform.GetComponent<UITable>().Reposition();
                    }
                }
            }
            else if (type == PACKAGE_TYPE.CHEST)
            {
                for (int i = 0; i < m_chest_list.Count; i++)
                {
                    count++;
                    ShowItem(go, m_chest_list[i], "chest"+i.ToString());
                    if (count % 20 == 0)
                    {
                        yield return 1;
                        go.transform.GetComponent<UITable>().Reposition();
                    }
                }

                for (int i = 0; i < m_chest_key_list.Count; i++)
                {
                    count++;
                    ShowItem(go, m_chest_key_list[i], "key"+i.ToString());
                    if (count % 20 == 0)
                    {
                        yield return 1;
                        go.transform.GetComponent<UITable>().Reposition();
                    }
                }
            }
 

            // A final layout pass for the cells added after the last multiple of 20, then one more
            // frame before the children are read.
            go.transform.GetComponent<UITable>().Reposition();
            yield return 1;

            GameObject table = m_demoDragList.transform.FindChild("DragArea/List/Table").gameObject;

            if (table.transform.childCount > 0)
            {
                // Tries to select the cell that was selected before the rebuild. If no cell has
                // that name, or no name is stored, the first cell is selected.
                if (cur_selected_item_name.Length > 0)
                {
                    Transform tran = table.transform.FindChild(cur_selected_item_name);
                    GameObject tempGo = null;
                    if (tran != null) tempGo = tran.gameObject;
                    if (tempGo != null)
                        OnItemClick(tempGo);
                    else
                        OnItemClick(table.transform.GetChild(0).gameObject);
                }
                else
                    OnItemClick(table.transform.GetChild(0).gameObject);
                
                // The detail panel is visible only when the table has at least one cell.
                item_detail.gameObject.SetActive(true);
            }
            else
            {
                item_detail.gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Clones the template for one equipment entry into the table. The name
    /// "e&lt;index&gt;#&lt;pos&gt;" is what OnItemClick later parses; for example index 3 and pos
    /// 12 give "e3#12".
    /// </summary>
    void ShowEquipment(GameObject go,PNet.UserEquipmentInfo info, string index)
    {
        GameObject t_go = Instantiate(m_demoItem) as GameObject;
        t_go.name = "e" + index + "#" + info.pos;
        t_go.transform.parent = go.transform;
        t_go.transform.localScale = m_demoItem.transform.localScale;
        // Dragging on a cell scrolls the scroll view that is the table's parent.
        t_go.transform.GetComponent<UIDragScrollView>().scrollView = go.transform.parent.GetComponent<UIScrollView>();

        // The template id is equip_id divided by 100 with integer division; an equip_id of 123456
        // looks up template 1234.
        ItemInfoTemplate info_template = GameConf.Instance.GetItemInfoTemplateByID(info.equip_id/100);
        if (info_template != null)
        {
            t_go.transform.FindChild("icon").GetComponent<UISprite>().spriteName = info_template.m_strIcon;
            t_go.transform.FindChild("count").GetComponent<TotemUILabel>().SetText(new TotemString("LV" + info.equip_level.ToString()));
            // GeneralItemQualityNames is indexed by quality minus one, so quality 1 uses the first
            // frame sprite.
            t_go.transform.FindChild("frame").GetComponent<UISprite>().spriteName = GlobalDef.GeneralItemQualityNames[(int)info_template.m_ItemLevel - 1];
        }
        else
        {
            // When the template is missing, the cell is still added and clickable, with only the
            // template's icon, level text and frame left unset.
            HLog.LogError(" item is null, id : " + info.equip_id/100);
        }

        // Each cell reports clicks to OnItemClick, which parses its name.
        UIEventListener.Get(t_go).onClick = OnItemClick;
    }

    /// <summary>
    /// Same as ShowEquipment, but for items: the name is "i&lt;index&gt;#&lt;itemPos&gt;", and the
    /// count label shows itemCount instead of a level.
    /// </summary>
    void ShowItem(GameObject go,PNet.ItemData info,string index)
    {
        GameObject t_go = Instantiate(m_demoItem) as GameObject;
        t_go.name = "i" + index + "#" + info.itemPos;
        t_go.transform.parent = go.transform;
        t_go.transform.localScale = m_demoItem.transform.localScale;
        t_go.transform.GetComponent<UIDragScrollView>().scrollView = go.transform.parent.GetComponent<UIScrollView>();

        // Item, chest and key entries use itemId directly as the template id, with no division.
        ItemInfoTemplate info_template = GameConf.Instance.GetItemInfoTemplateByID(info.itemId);;
        if (info_template != null)
        {   
            t_go.transform.FindChild("icon").GetComponent<UISprite>().spriteName = info_template.m_strIcon;
            t_go.transform.FindChild("count").GetComponent<TotemUILabel>().SetText(new TotemString(info.itemCount.ToString()));
            t_go.transform.FindChild("frame").GetComponent<UISprite>().spriteName = GlobalDef.GeneralItemQualityNames[(int)info_template.m_ItemLevel - 1];
        }
        else
        {
            HLog.LogError(" item is null, id : " + info.itemId);
        }

        UIEventListener.Get(t_go).onClick = OnItemClick;
    }

    /// <summary>
    /// Takes the digits after "Tag_", so "Tag_2" gives 2. int.Parse throws if the rest of the name
    /// is not a number.
    /// </summary>
    void OnTagClick(GameObject go)
    {
        int index = int.Parse(go.name.Substring(go.name.IndexOf("Tag_") + 4));
        HLog.Log(">>>index = " + index);
        // All four tabs are set back to the normal sprite, and then the clicked tab is
        // highlighted.
        SetHightLightFalse();
        go.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "hero_left_tag_H";
        // Index 0 to 3 is cast to PACKAGE_TYPE and the list is rebuilt. Any other index is only
        // logged, and the highlight change has already been made.
        if (index >= 0 && index < 4)
        {
            m_PackageType = (PACKAGE_TYPE)index;
            InitItems((PACKAGE_TYPE)index);
        }
        else
        {
            HLog.LogError(" index error : " + index);
        }
    }

    /// <summary>
    /// Called for cell clicks and by ShowItemList after a rebuild. It finds the record behind the
    /// cell, fills the detail panel, and moves the highlight.
    /// </summary>
    void OnItemClick(GameObject go)
    {
        string name = go.name;
        // The name is stored before it is checked, so even an empty name replaces the remembered
        // selection.
        cur_selected_item_name = go.name;
        if (name.Length == 0)
        {
            HLog.LogError("error in obj name");
            return;
        }
        // The first character gives the kind ('e' equipment, 'i' item, chest or key), and the
        // digits after '#' give the slot position. For example, "ichest2#7" gives 'i' and 7. If
        // there is no '#', IndexOf returns -1, the whole name is parsed, and int.Parse throws.
        char t = name[0];
        HLog.Log(">>>index = " + t + "   name " + name);
        int pos = int.Parse(go.name.Substring(go.name.IndexOf("#") +1));
        HLog.Log("====pos=====" + pos);
        if (t == 'e')
        {
            PNet.UserEquipmentInfo info = new PNet.UserEquipmentInfo();
            // A linear search that keeps the last match. If no slot matches, the new default
            // object built just above is used.
            for (int i = 0; i < m_eqiup_list.Count; i++)
            {
                if (m_eqiup_list[i].pos == pos)
                {
                    info = m_eqiup_list[i];
                }
            }

            // Equipment is sold one piece at a time, so the sell count limit is 1.
            m_MaxNum = 1;
            m_equip = info;
            InitEquipmentDetail(info);
        }
        else if (t == 'i')
        {
            PNet.ItemData info = new PNet.ItemData();
            // Searched in m_all_item rather than m_item_list, so chest and key cells are found
            // too.
            for (int i = 0; i < m_all_item.Count; i++)
            {
                if (m_all_item[i].itemPos == pos)
                {
                    info = m_all_item[i];
                }
            }

            ItemInfoTemplate info_template = GameConf.Instance.GetItemInfoTemplateByID(info.itemId);
            // An entry with no template stops here, before the highlight or the sell count
            // changes.
            if (info_template == null)
            {
                HLog.LogError("error: not exist item");
                return;
            }
            // The sell count limit is the stack size; a stack of 8 lets the sell panel go from 1
            // to 8.
            m_MaxNum = info.itemCount;
            m_item = info;
            InitItemDetail(info);
        }

        // The highlight moves from the last cell to the clicked one, and the sell count goes back
        // to 1.
        if (cur_selected_item != null)
        {
            cur_selected_item.transform.FindChild("heightlight").gameObject.SetActive(false);
        }

        m_sell_count = 1;
        cur_selected_item = go;
        cur_selected_item.transform.FindChild("heightlight").gameObject.SetActive(true);

    }

    /// <summary>
    /// Fills the detail panel for an item, chest or key, and decides what the action button does.
    /// Nothing changes if the item template is missing.
    /// </summary>
    void InitItemDetail(PNet.ItemData info)
    {
        ItemInfoTemplate info_template = GameConf.Instance.GetItemInfoTemplateByID(info.itemId);
        RecipeInfoTemplate recipe_template = GameConf.Instance.GetRecipeInfoTemplateByID(info.itemId);
        if (info_template != null)
        {
            // The recipe text is built without the equipment part, so no bonus property lines are
            // added.
            string formula = CalculateFormulaString(recipe_template, false, null, 0);
            item_detail.FindChild("Item/icon").GetComponent<UISprite>().spriteName = info_template.m_strIcon;
            string can_get = GameConf.Instance.GetRandomTextByID(10000520);
            // The description line shows a localized label followed by the stack count.
            can_get = can_get + "：" + info.itemCount;
            item_detail.FindChild("Item/describe").GetComponent<TotemUILabel>().SetText(new TotemString(can_get));
            string colorString = GameConf.GlobalInstance.GetColorString(info_template.m_ItemLevel);
            item_detail.FindChild("Item/name").GetComponent<TotemUILabel>().SetText(new TotemString(info_template.m_ItemName_ID, colorString));
            item_detail.FindChild("Item/frame").GetComponent<UISprite>().spriteName = GlobalDef.GeneralItemQualityNames[(int)info_template.m_ItemLevel - 1];
            

            // When the template has a function type, that text is put above the recipe text on its
            // own line.
            if (info_template.m_functionType > 0)
            {
                item_detail.FindChild("Middle/label1").GetComponent<TotemUILabel>().SetText(new TotemString(info_template.m_functionType).GetSystemString() + "\n" + formula);
            }
            else
            {
                item_detail.FindChild("Middle/label1").GetComponent<TotemUILabel>().SetText(formula);
            }
            item_detail.FindChild("Middle/label2").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
            item_detail.FindChild("Bottom/label").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
            item_detail.FindChild("Bottom/label_sell").GetComponent<TotemUILabel>().SetText(new TotemString(10001070));
            // Shows the price of a single unit. The total for several units appears only in the
            // sell panel.
            item_detail.FindChild("Bottom/price").GetComponent<TotemUILabel>().SetText(new TotemString(info_template.m_iItemCoinSell.ToString()));
            // The second price row (enhance stones) is hidden, because only equipment gives
            // stones.
            item_detail.FindChild("Bottom_1").gameObject.SetActive(false);
            item_detail.FindChild("SellBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000303));
            item_detail.FindChild("GoBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000410));
            item_detail.FindChild("GoBtn").gameObject.SetActive(true);
            
            // Chests and keys use the action button to open. Other items use it to go to crafting,
            // and it is hidden when there is no recipe. Because UIEventListener's onClick is
            // assigned with =, each call replaces the previous handler.
            if (info_template.m_ItemType == ITEM_TYPE.ITEM_TYPE_CHEST)
            {
                UIEventListener.Get(item_detail.FindChild("GoBtn").gameObject).onClick = OnOpenChestClick;
                item_detail.FindChild("GoBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001092));
                item_detail.FindChild("GoBtn").gameObject.SetActive(true);
            }
            else if (info_template.m_ItemType == ITEM_TYPE.ITEM_TYPE_KEY)
            {
                UIEventListener.Get(item_detail.FindChild("GoBtn").gameObject).onClick = OnOpenKeyClick;
                item_detail.FindChild("GoBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001092));
                item_detail.FindChild("GoBtn").gameObject.SetActive(true);
            }
            else
            {
                if (recipe_template != null)
                {
                    item_detail.FindChild("GoBtn").gameObject.SetActive(true);
                }
                else
                {
                    item_detail.FindChild("GoBtn").gameObject.SetActive(false);
                }
                UIEventListener.Get(item_detail.FindChild("GoBtn").gameObject).onClick = OnToCompoundClick;
            }

            // The sell button opens the sell panel for whichever cell is selected when it is
            // pressed.
            UIEventListener.Get(item_detail.FindChild("SellBtn").gameObject).onClick = OnOpenSellInfoClick;

            
        }
    }

    /// <summary>
    /// Fills the detail panel for equipment. The item, recipe and equip templates are looked up by
    /// equip_id/100, and the enhance template by the full equip_id. Nothing changes if the item
    /// template is missing.
    /// </summary>
    void InitEquipmentDetail(PNet.UserEquipmentInfo info)
    {
        ItemInfoTemplate info_template = GameConf.Instance.GetItemInfoTemplateByID(info.equip_id/100);
        RecipeInfoTemplate recipe_template = GameConf.Instance.GetRecipeInfoTemplateByID(info.equip_id/100);
        EquipEnhanceTemplate equip = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(info.equip_id);
        EquipTemplate equip_template = GameConf.Instance.GetEquipTemplateByEquipClassID(info.equip_id/100);

        string colorString = string.Empty;
        if (info_template != null)
        {
            colorString = GameConf.GlobalInstance.GetColorString(info_template.m_ItemLevel);

            // Passing the enhance template and the slot position lets CalculateFormulaString add
            // the bonus property lines for this slot.
            string formula = CalculateFormulaString(recipe_template, true, equip, info.pos);
            item_detail.FindChild("Item/icon").GetComponent<UISprite>().spriteName = info_template.m_strIcon;
            item_detail.FindChild("Item/describe").GetComponent<TotemUILabel>().SetText(new TotemString("LV" + info.equip_level.ToString()));
            item_detail.FindChild("Item/name").GetComponent<TotemUILabel>().SetText(new TotemString(info_template.m_ItemName_ID, colorString));
            item_detail.FindChild("Item/frame").GetComponent<UISprite>().spriteName = GlobalDef.GeneralItemQualityNames[(int)info_template.m_ItemLevel - 1];
            if (info_template.m_functionType > 0)
            {
                item_detail.FindChild("Middle/label1").GetComponent<TotemUILabel>().SetText(new TotemString(info_template.m_functionType).GetSystemString() + "\n" + formula);
            }
            else
            {
                item_detail.FindChild("Middle/label1").GetComponent<TotemUILabel>().SetText(new TotemString(formula));
            }
            item_detail.FindChild("Middle/label2").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
            item_detail.FindChild("Bottom/label").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
            item_detail.FindChild("Bottom/label_sell").GetComponent<TotemUILabel>().SetText(new TotemString(10001070));
            item_detail.FindChild("SellBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000303));

            item_detail.FindChild("GoBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000696));
            item_detail.FindChild("GoBtn").gameObject.SetActive(true);

            UIEventListener.Get(item_detail.FindChild("SellBtn").gameObject).onClick = OnOpenSellInfoClick;
            // For equipment, the action button always leads to the equipment menu.
            UIEventListener.Get(item_detail.FindChild("GoBtn").gameObject).onClick = OnEnterEquipMenuClick;

            string limitString = string.Empty;
            // Builds the text under the item: a usage limit if the equipment has one, and the
            // soldier wearing it if user_soldier_id > 0. A newline is placed between them only
            // when both are present.
            if (equip_template != null && equip_template.equipLimit != EQUIP_LIMIT.LIMIT_NOLIMIT)
            {
                limitString += GameConf.Instance.GetRandomTextByID(10000699);
                int limitTextId = GameConf.GlobalInstance.GetEquipLimitTextId(equip_template.equipLimit);
                limitString += GameConf.Instance.GetRandomTextByID(limitTextId);
            }
            if (info.user_soldier_id > 0)
            {
                SoldierAttribute soldier = DataSaver.GetSoldierAttribute(info.user_soldier_id);
                string soldierNameColorString = GameConf.GlobalInstance.GetColorString(soldier.base_attribute.star_rank);
                string soldierNameString = new TotemString(10000801).GetSystemString() + "：" + new TotemString(soldier.base_attribute.soldier_name_ID, soldierNameColorString).GetSystemString();
                if (limitString.Length > 0)
                {
                    limitString += "\n";
                }
                limitString += soldierNameString;
            }
            item_detail.FindChild("Bottom/label").GetComponent<TotemUILabel>().SetText(new TotemString(limitString));

            item_detail.FindChild("Bottom_1").gameObject.SetActive(true);
            // Sale gold and the enhance stone count both come from the enhance template. When it
            // is missing, both show "0".
            if (equip != null)
            {
                item_detail.FindChild("Bottom/price").GetComponent<TotemUILabel>().SetText(new TotemString(equip.saleEquipGetGold.ToString()));
                int stone_count = GameConf.Instance.GetEnhanceStoneCountByEquipEnhanceTemplate(equip);
                item_detail.FindChild("Bottom_1/price").GetComponent<TotemUILabel>().SetText(new TotemString(stone_count.ToString()));
            }
            else
            {
                item_detail.FindChild("Bottom/price").GetComponent<TotemUILabel>().SetText(new TotemString("0"));
                item_detail.FindChild("Bottom_1/price").GetComponent<TotemUILabel>().SetText(new TotemString("0"));
            }
        }
    }

    /// <summary>
    /// Sets all four tabs back to the normal sprite, before OnTagClick highlights one.
    /// </summary>
    void SetHightLightFalse()
    {
        transform.FindChild("Tags/Tag_0/Background").GetComponent<UISprite>().spriteName = "hero_left_tag";
        transform.FindChild("Tags/Tag_1/Background").GetComponent<UISprite>().spriteName = "hero_left_tag";
        transform.FindChild("Tags/Tag_2/Background").GetComponent<UISprite>().spriteName = "hero_left_tag";
        transform.FindChild("Tags/Tag_3/Background").GetComponent<UISprite>().spriteName = "hero_left_tag";
    }

    /// <summary>
    /// Sets the four tab references to null. The list object itself stays in place and is reused.
    /// </summary>
    void SetDragAreasFalse()
    {
        if (all_package != null)
            all_package = null;
        if (item_package != null)
            item_package = null;
        if (equip_package != null)
            equip_package = null;
        if (chest_package != null)
            chest_package = null;
    }

    /// <summary>
    /// Builds the text for the middle label. If there is a recipe, a heading is followed by
    /// "nameXcount" entries separated by commas; for example, 500 gold and 2 of item Q give
    /// "&lt;heading&gt;&lt;gold&gt;X500,&lt;Q&gt;X2". For equipment, the bonus property lines for
    /// the slot are added after that.
    /// </summary>
    string CalculateFormulaString(RecipeInfoTemplate info,bool is_equipment, EquipEnhanceTemplate eq, int pos)
    {
        string formula = string.Empty;
        if (info != null && info.m_materials != null)
        {
            formula = GameConf.Instance.GetRandomTextByID(10000698);
            bool first = true;
            foreach (var item in info.m_materials)
            {
                // The comma goes in front of every material after the first, before that
                // material's type is checked.
                if (!first)
                {
                    formula += ",";
                }
                else
                {
                    first = false;
                }
                if (item.m_materialType == PRODUCT_TYPE.PRODUCT_TYPE_GOLD)
                {
                    string gold = GameConf.Instance.GetRandomTextByID(10000157);
                    formula = string.Format("{0}{1}X{2}", formula, gold, item.m_materialCount);
                }
                else if (item.m_materialType == PRODUCT_TYPE.ENHANCE_STONE)
		        {
                    string gold = GameConf.Instance.GetRandomTextByID(10000162);
                    formula = string.Format("{0}{1}X{2}", formula, gold, item.m_materialCount);	
		        }
                else if (item.m_materialType == PRODUCT_TYPE.PRODUCT_TYPE_DIAMOND)
                {
                    string gold = GameConf.Instance.GetRandomTextByID(10000158);
                    formula = string.Format("{0}{1}X{2}", formula, gold, item.m_materialCount);
                }
                else if (item.m_materialType == PRODUCT_TYPE.PRODUCT_TYPE_ITEM)
                {
                    // Item materials use the item's localized name. A material whose item template
                    // is missing adds no name or count.
                    ItemInfoTemplate t = GameConf.Instance.GetItemInfoTemplateByID(item.m_materialID);
                    if (t != null)
                    {
                        string name = GameConf.Instance.GetRandomTextByID(t.m_ItemName_ID);
                        formula = string.Format("{0}{1}X{2}", formula, name, item.m_materialCount);
                    }
                }
            }
        }

        // Equipment always adds a newline. If there is no recipe, the whole text is reset to
        // empty, so only the property lines remain.
        if (is_equipment)
        {
            formula += "\n";

            //equipment have no formula
            if (info == null)
            {
                formula = string.Empty;
            }

            // Property lines are added only when an enhance template exists and the slot position
            // is above 0; position 0 gets none.
            if (eq != null && pos > 0)
            {
                HiccupPlayer hp = GameController.Instance.GetLocalPlayer();               
                EquipMapEnhanceTemplate equipMap = null;
                equipMap = hp.GetEquipMapByPos(pos);
                if (equipMap != null && equipMap.equip_enhance.listProperty != null)
                {
                    // Each property becomes one line in NGUI colour markup, such as
                    // "[00ff00]<name>+12%[-] ", where [-] ends the green. Properties of type
                    // UNKOWN are skipped, and "%" is added only for the baifengbi value type.
                    foreach (EquipEnhanceTemplate.EquipProperty property in equipMap.equip_enhance.listProperty)
                    {
                        if (property.equip_pro == EQUIP_PROPERTY.UNKOWN)
                        {
                            continue;
                        }
                        int property_id = GameConf.GlobalInstance.GetEquipPropTextId(property.equip_pro);
                        string property_name = GameConf.Instance.GetRandomTextByID(property_id);
                        formula += "[00ff00]";
                        formula += property_name;
                        formula += "+";
                        formula += property.PropertyValue;
                        if (property.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                        {
                           formula += "%";
                        }
                        formula += "[-] ";
                        formula += "\n";
                    }
                }
            }
        }

        return formula;
    }

    /// <summary>
    /// Get current selected item id
    /// </summary>
    int GetCurSelectItemId()
    {
        int item_id = 0;
        string name = cur_selected_item.name;
        if (name.Length == 0)
        {
            HLog.LogError("error in obj name");
            return 0;
        }
        char t = name[0];
        HLog.Log(">>>index = " + t );
        int pos = int.Parse(cur_selected_item.name.Substring(cur_selected_item.name.IndexOf("#") +1));
        HLog.Log("====pos=====" + pos);
        if (t == 'e')
        {
            PNet.UserEquipmentInfo info = new PNet.UserEquipmentInfo();
            for (int i = 0; i < m_eqiup_list.Count; i++)
            {
                if (m_eqiup_list[i].pos == pos)
                {
                    info = m_eqiup_list[i];
                    item_id = info.equip_id;
                }
            }
        }
        else if (t == 'i')
        {
            PNet.ItemData info = new PNet.ItemData();
            // For 'i' cells, this search looks only in m_item_list.
            for (int i = 0; i < m_item_list.Count; i++)
            {
                if (m_item_list[i].itemPos == pos)
                {
                    info = m_item_list[i];
                    item_id = info.itemId;
                }
            }
        }
        return item_id;
    }

    /// <summary>
    /// MessageDialog calls this by the name string passed to Show on this GameObject, so the name
    /// here and that string must stay the same. It opens the sell panel for m_equip, the equipment
    /// OnItemClick stored.
    /// </summary>
    void SellEquipmentCallBack()
    {
        InitEquipmentSellDetail(m_equip);
    }

    /// <summary>
    /// Open sell info view
    /// </summary>
    void OnOpenSellInfoClick(GameObject go)
    {
        string name = cur_selected_item.name;
        if (name.Length == 0)
        {
            HLog.LogError("error in obj name");
            return;
        }
        // Every new sell panel starts at a count of one.
        m_sell_count = 1;
        char t = name[0];
        HLog.Log(">>>index = " + t);
        int pos = int.Parse(cur_selected_item.name.Substring(cur_selected_item.name.IndexOf("#") + 1));
        HLog.Log("====pos=====" + pos);
        if (t == 'e')
        {
            PNet.UserEquipmentInfo info = new PNet.UserEquipmentInfo();
            for (int i = 0; i < m_eqiup_list.Count; i++)
            {
                PNet.UserEquipmentInfo photo = m_eqiup_list[i];
                if (photo.pos == pos)
                {
                    info = m_eqiup_list[i];
                }
            }
            ItemInfoTemplate info_template = GameConf.Instance.GetItemInfoTemplateByID(info.equip_id / 100);
            if (info_template != null)
            {
                // The confirmation text names the equipment and, in brackets, the soldier wearing
                // it. The dialog is shown and the panel waits for the answer.
                if (info.user_soldier_id > 0)
                {
                    string tip = string.Empty;
                    SoldierAttribute soldier = DataSaver.GetSoldierAttribute(info.user_soldier_id);
                    string techNameColor = GameConf.GlobalInstance.GetColorString(info_template.m_ItemLevel);
                    string soldierColor = GameConf.GlobalInstance.GetColorString(soldier.base_attribute.star_rank);
                    tip = new TotemString(10001097).GetSystemString() + new TotemString(info_template.m_ItemName_ID, techNameColor).GetSystemString() + "？";

                    string str = tip;
                    tip = str + "(" + new TotemString(10000801).GetSystemString() + new TotemString(soldier.base_attribute.soldier_name_ID, soldierColor).GetSystemString() + ")";

                    MessageDialog.Instance.Show(tip, EMESSAGEDIALOG.SELECT_BOX, this.gameObject, "SellEquipmentCallBack");
                    return;
                }
                else if ((int)info_template.m_ItemLevel > 2)
                {
                    string tip = string.Empty;
                    string techNameColor = GameConf.GlobalInstance.GetColorString(info_template.m_ItemLevel);
                    tip = new TotemString(10001097).GetSystemString() + new TotemString(info_template.m_ItemName_ID, techNameColor).GetSystemString() + "？";

                    MessageDialog.Instance.Show(tip, EMESSAGEDIALOG.SELECT_BOX, this.gameObject, "SellEquipmentCallBack");
                    return;
                }
            }
            // Reached with no prompt when the template is missing, or when the equipment is
            // neither worn nor above quality 2.
            InitEquipmentSellDetail(info);
        }
        else if (t == 'i')
        {
            PNet.ItemData info = new PNet.ItemData();
            // Looks in the full item list, so chests and keys can be sold too.
            for (int i = 0; i < m_all_item.Count; i++)
            {
                if (m_all_item[i].itemPos == pos)
                {
                    info = m_all_item[i];
                }
            }
            InitItemSellDetail(info);
        }
    }

    /// <summary>
    /// Takes one off the sell count, but never below 1, and updates the total. Clicks are ignored
    /// while the button is flagged as held, because Update handles repeating then.
    /// </summary>
    void OnMinusClick(GameObject go)
    {
        if (m_bIsMinusPress)
            return;
        if (m_sell_count > 1)
        {
            m_sell_count--;
            sell_info.FindChild("Middle/count").GetComponent<TotemUILabel>().SetText(new TotemString(m_sell_count.ToString()));
            CalculateTotalPrice(cur_sell_type);
        }
    }

    /// <summary>
    /// Called on press (true) and release (false). Both reset the hold timer, so each new hold
    /// waits PressButtonTime again.
    /// </summary>
    void OnPressMinusClick(GameObject go, bool state)
    {
        m_bIsMinusPress = state;
        m_fChangeNumberTick = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Adds one to the sell count, up to m_MaxNum, and updates the total. For equipment m_MaxNum is
    /// 1, so the count does not go above 1.
    /// </summary>
    void OnPlusClick(GameObject go)
    {
        if (m_bIsPlusPress)
            return;
        if (m_sell_count < m_MaxNum)
        {
            m_sell_count++;
            sell_info.FindChild("Middle/count").GetComponent<TotemUILabel>().SetText(new TotemString(m_sell_count.ToString()));
            CalculateTotalPrice(cur_sell_type);
        }
    }

    void OnPressPlusClick(GameObject go, bool state)
    {
        m_bIsPlusPress = state;
        m_fChangeNumberTick = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Sets the count to m_MaxNum at once, unless plus or minus is being held.
    /// </summary>
    void OnMaxClick(GameObject go)
    {
        if (m_bIsPlusPress || m_bIsMinusPress)
            return;
        m_sell_count = m_MaxNum;
        sell_info.FindChild("Middle/count").GetComponent<TotemUILabel>().SetText(new TotemString(m_sell_count.ToString()));
        CalculateTotalPrice(cur_sell_type);
    }

    
    /// <summary>
    /// Sell view of equipment 
    /// </summary>
    void InitEquipmentSellDetail(PNet.UserEquipmentInfo info)
    {
        //store current select sell info type , used for calculate total price
        ItemInfoTemplate info_template = GameConf.Instance.GetItemInfoTemplateByID(info.equip_id / 100);
        RecipeInfoTemplate recipe_template = GameConf.Instance.GetRecipeInfoTemplateByID(info.equip_id / 100);
        // The enhance template gives the gold and stone values; it is looked up by the full
        // equip_id, not the /100 template id.
        EquipEnhanceTemplate equip = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(info.equip_id);
        if (info_template != null)
        {
            cur_sell_type = PACKAGE_TYPE.EQUIPMENT;

            sell_info.FindChild("Item/icon").GetComponent<UISprite>().spriteName = info_template.m_strIcon;
            sell_info.FindChild("Item/describe").GetComponent<TotemUILabel>().SetText(new TotemString("LV" + info.equip_level.ToString()));
            string colorString = GameConf.GlobalInstance.GetColorString(info_template.m_ItemLevel);
            sell_info.FindChild("Item/name").GetComponent<TotemUILabel>().SetText(new TotemString(info_template.m_ItemName_ID, colorString));
            sell_info.FindChild("Item/frame").GetComponent<UISprite>().spriteName = GlobalDef.GeneralItemQualityNames[(int)info_template.m_ItemLevel - 1];
            
            sell_info.FindChild("Middle/confirm").GetComponent<TotemUILabel>().SetText(new TotemString(10001071));
            sell_info.FindChild("Middle/count").GetComponent<TotemUILabel>().SetText(new TotemString(m_sell_count.ToString()));
            // The handlers are assigned again each time the panel opens. Item and equipment panels
            // share these buttons, and the sell button is linked to the equipment sell request.
            UIEventListener.Get(sell_info.FindChild("Middle/Minus").gameObject).onClick = OnMinusClick;
            UIEventListener.Get(sell_info.FindChild("Middle/Plus").gameObject).onClick = OnPlusClick;
            UIEventListener.Get(sell_info.FindChild("Middle/Minus").gameObject).onPress = OnPressMinusClick;
            UIEventListener.Get(sell_info.FindChild("Middle/Plus").gameObject).onPress = OnPressPlusClick;
            UIEventListener.Get(sell_info.FindChild("MaxBtn").gameObject).onClick = OnMaxClick;
            sell_info.FindChild("MaxBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001055));
            sell_info.FindChild("Bottom/label_sell").GetComponent<TotemUILabel>().SetText(new TotemString(10001072));
            sell_info.FindChild("Top/label_sell").GetComponent<TotemUILabel>().SetText(new TotemString(10001073));
            sell_info.FindChild("SellBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000303));
            UIEventListener.Get(sell_info.FindChild("SellBtn").gameObject).onClick = OnSellEquipmentClick;
            // The Top rows show the price of one unit and the Bottom rows the total. Both start
            // the same because the count starts at one.
            if (equip != null)
            {
                int stone_count = GameConf.Instance.GetEnhanceStoneCountByEquipEnhanceTemplate(equip);
                sell_info.FindChild("Bottom/price").GetComponent<TotemUILabel>().SetText(new TotemString(equip.saleEquipGetGold.ToString()));
                sell_info.FindChild("Bottom_1").gameObject.SetActive(true);
                sell_info.FindChild("Bottom_1/price").GetComponent<TotemUILabel>().SetText(new TotemString(stone_count.ToString()));

                sell_info.FindChild("Top/price").GetComponent<TotemUILabel>().SetText(new TotemString(equip.saleEquipGetGold.ToString()));
                sell_info.FindChild("Top_1").gameObject.SetActive(true);
                sell_info.FindChild("Top_1/price").GetComponent<TotemUILabel>().SetText(new TotemString(stone_count.ToString()));
            }
            else
            {
                sell_info.FindChild("Bottom/price").GetComponent<TotemUILabel>().SetText(new TotemString("0"));
                sell_info.FindChild("Bottom_1").gameObject.SetActive(true);
                sell_info.FindChild("Bottom_1/price").GetComponent<TotemUILabel>().SetText(new TotemString("0"));
            }
            sell_info.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sell view of items 
    /// </summary>
    void InitItemSellDetail(PNet.ItemData info)
    {
        ItemInfoTemplate info_template = GameConf.Instance.GetItemInfoTemplateByID(info.itemId);
        RecipeInfoTemplate recipe_template = GameConf.Instance.GetRecipeInfoTemplateByID(info.itemId);
        if (info_template != null)
        {
            //store current select sell info type , used for calculate total price
            cur_sell_type = PACKAGE_TYPE.ITEM;

            sell_info.FindChild("Item/icon").GetComponent<UISprite>().spriteName = info_template.m_strIcon;
            string can_get = GameConf.Instance.GetRandomTextByID(10000520);
            can_get = can_get + "：" + info.itemCount;
            sell_info.FindChild("Item/describe").GetComponent<TotemUILabel>().SetText(new TotemString(can_get));
            string colorString = GameConf.GlobalInstance.GetColorString(info_template.m_ItemLevel);
            sell_info.FindChild("Item/name").GetComponent<TotemUILabel>().SetText(new TotemString(info_template.m_ItemName_ID, colorString));
            sell_info.FindChild("Item/frame").GetComponent<UISprite>().spriteName = GlobalDef.GeneralItemQualityNames[(int)info_template.m_ItemLevel - 1];
            sell_info.FindChild("Middle/confirm").GetComponent<TotemUILabel>().SetText(new TotemString(10001071));
            sell_info.FindChild("Middle/count").GetComponent<TotemUILabel>().SetText(new TotemString(m_sell_count.ToString()));
            UIEventListener.Get(sell_info.FindChild("Middle/Minus").gameObject).onClick = OnMinusClick;
            UIEventListener.Get(sell_info.FindChild("Middle/Plus").gameObject).onClick = OnPlusClick;
            UIEventListener.Get(sell_info.FindChild("Middle/Minus").gameObject).onPress = OnPressMinusClick;
            UIEventListener.Get(sell_info.FindChild("Middle/Plus").gameObject).onPress = OnPressPlusClick;
            UIEventListener.Get(sell_info.FindChild("MaxBtn").gameObject).onClick = OnMaxClick;
            sell_info.FindChild("Bottom_1").gameObject.SetActive(false);
            sell_info.FindChild("Top_1").gameObject.SetActive(false);
            sell_info.FindChild("MaxBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001055));
            sell_info.FindChild("Bottom/label_sell").GetComponent<TotemUILabel>().SetText(new TotemString(10001072));
            sell_info.FindChild("Top/label_sell").GetComponent<TotemUILabel>().SetText(new TotemString(10001073));

            sell_info.FindChild("SellBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000303));
            sell_info.FindChild("Bottom/price").GetComponent<TotemUILabel>().SetText(new TotemString(info_template.m_iItemCoinSell.ToString()));
            sell_info.FindChild("Top/price").GetComponent<TotemUILabel>().SetText(new TotemString(info_template.m_iItemCoinSell.ToString()));
            // The sell button is linked to the item sell request, which sends the chosen count.
            UIEventListener.Get(sell_info.FindChild("SellBtn").gameObject).onClick = OnSellItemsClick;
            sell_info.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Recomputes the Bottom total after the count changes, by multiplying the unit price by
    /// m_sell_count. An item worth 30 with a count of 4 shows 120. For equipment, the gold and
    /// stone totals are both multiplied.
    /// </summary>
    void CalculateTotalPrice(PACKAGE_TYPE type)
    {
        if (type == PACKAGE_TYPE.ITEM)
        {
            // Uses m_item and m_equip as set by OnItemClick, not the record found when the panel
            // opened.
            ItemInfoTemplate info_template = GameConf.Instance.GetItemInfoTemplateByID(m_item.itemId);
            if (info_template != null)
            {   
                sell_info.FindChild("Bottom/price").GetComponent<TotemUILabel>().SetText(new TotemString((info_template.m_iItemCoinSell * m_sell_count).ToString()));
            }
        }
        else if (type == PACKAGE_TYPE.EQUIPMENT)
        {
            EquipEnhanceTemplate equip = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(m_equip.equip_id);
            if (equip != null)
            {
                int stone_count = GameConf.Instance.GetEnhanceStoneCountByEquipEnhanceTemplate(equip);
                sell_info.FindChild("Bottom/price").GetComponent<TotemUILabel>().SetText(new TotemString((equip.saleEquipGetGold * m_sell_count).ToString()));
                sell_info.FindChild("Bottom_1/price").GetComponent<TotemUILabel>().SetText(new TotemString((stone_count * m_sell_count).ToString()));
            }
        }
    }

    /// <summary>
    /// Asks the server to sell the stored equipment by slot position. No count is sent, and nothing
    /// is sent unless equip_id is positive. Refresh is public for rebuilding the lists, and it
    /// hides this panel when called.
    /// </summary>
    void OnSellEquipmentClick(GameObject go)
    {
        if (m_equip.equip_id > 0)
        {
            PNet.pNet.Instance.ApplySellEquipment(m_equip.pos);
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(true);
            }
        }
    }

    /// <summary>
    /// Asks the server to sell m_sell_count units of the stored item from its slot, if itemId is
    /// positive.
    /// </summary>
    void OnSellItemsClick(GameObject go)
    {
        if (m_item.itemId > 0)
        {
            PNet.pNet.Instance.ApplySellItems(m_item.itemPos, m_sell_count);
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(true);
            }
        }
    }

    /// <summary>
    /// If the equipment system is unlocked, hides this screen and opens the soldier detail screen
    /// on its equipment tab. If not, shows the unlock requirement.
    /// </summary>
    void OnEnterEquipMenuClick(GameObject go)
    {
        if (UnlockMoudleManager.Instance.isEquipmentUnlock())
        {
            gameObject.SetActive(false);
            if (null != RootScript.Instance)
            {
                RootScript.Instance.ShowSoldierDetailInfo(0, TAG_TYPE.EQUIPMENT);
            }
        }
        else
        {
            UnlockMoudleInfo info = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID(eGameSystemType.eGST_Equipment, eGameMoudleType.eGMT_Equipment);
            if (info != null)
            {
                HLog.Log("~~~~ UNLOCK SYSTEM = " + info.m_GameSystem);
                // A message is shown only for a player-level requirement, with "[P1]" replaced by
                // the required value. Other unlock conditions show nothing.
                if (info.m_Condition == eUnlockConditionType.eUCT_PlayerLevel)
                {
                    string condition = GameConf.Instance.GetRandomTextByID(10000628);
                    condition = condition.Replace("[P1]", info.m_ConditionParam.ToString());
                    HLog.Log("~~~~ condition " + condition);
                    NotifyScreen.Instance.ShowMessage(condition);
                }
            }
        }
    }

    /// <summary>
    /// Same unlock check and message as OnEnterEquipMenuClick, but for crafting; when unlocked, it
    /// opens CompoundScreen.
    /// </summary>
    void OnToCompoundClick(GameObject go)
    {
        if (UnlockMoudleManager.Instance.isCompoudEquipmentUnlock()) 
        {
            gameObject.SetActive(false);
            if (null != RootScript.Instance)
            {
                RootScript.Instance.CompoundScreen.SetActive(true);
            }
        }
        else
        {
            UnlockMoudleInfo info = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID(eGameSystemType.eGST_Compound, eGameMoudleType.eGMT_Compound_Equip);
            if (info != null)
            {
                HLog.Log("~~~~ UNLOCK SYSTEM = " + info.m_GameSystem);
                if (info.m_Condition == eUnlockConditionType.eUCT_PlayerLevel)
                {
                    string condition = GameConf.Instance.GetRandomTextByID(10000628);
                    condition = condition.Replace("[P1]", info.m_ConditionParam.ToString());
                    HLog.Log("~~~~ condition " + condition);
                    NotifyScreen.Instance.ShowMessage(condition);
                }
            }
        }
    }

    /// <summary>
    /// Sends an open request with the selected chest's slot first and the matching key's slot
    /// second, and a count of 1. The chest id is stored so OpenChestCallBack can pick the chest
    /// sprites.
    /// </summary>
    void ApplyOpenChest()
    {
        if (m_item.itemId > 0 && m_relation_item.itemId > 0)
        {
            m_chest_id = m_item.itemId;
            PNet.pNet.Instance.ApplyOpenChest(m_item.itemPos, m_relation_item.itemPos, 1);
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(true);
            }
        }
    }

    /// <summary>
    /// The selected item is the key here, so the arguments swap: the chest (m_relation_item) slot
    /// still goes first and the key slot second. The chest id comes from m_relation_item.
    /// </summary>
    void ApplyOpenKey()
    {
        if (m_item.itemId > 0 && m_relation_item.itemId > 0)
        {
            m_chest_id = m_relation_item.itemId;
            PNet.pNet.Instance.ApplyOpenChest(m_relation_item.itemPos, m_item.itemPos, 1);
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(true);
            }
        }
    }

    /// <summary>
    /// Collects every key id paired with the selected chest, then takes the first one the player
    /// holds in m_chest_key_list. With pairs (chest 5, key 7) and (chest 5, key 8) and only key 8
    /// held, key 7 is tried and skipped, then key 8 becomes m_relation_item.
    /// </summary>
    void OnOpenChestClick(GameObject go)
    {
        bool bFind = false;
        List<int> listRelateId = new List<int>();
        for (int i = 0; i < m_chest_key_relationship_list.Count; i++)
        {
            if (m_chest_key_relationship_list[i].chest_id == m_item.itemId)
            {
                listRelateId.Add(m_chest_key_relationship_list[i].key_id);
            }
        }
        HLog.LogError("[CTX]--------- OnOpenChestClick  relation_id_list.Count: " + listRelateId.Count);
        for (int i = 0; i < listRelateId.Count; i++)
        {
            bool bCurRelation = false;
            m_relation_id = listRelateId[i];
            for (int j = 0; j < m_chest_key_list.Count; j++)
            {
                if (m_chest_key_list[j].itemId == m_relation_id)
                {
                    m_relation_item = m_chest_key_list[j];
                    bCurRelation = true;
                    break;
                }
            }
            HLog.LogError("[CTX]--------- OnOpenChestClick  bCurRelation: " + bCurRelation);
            if (bCurRelation)
            {
                bFind = true;
                break;
            }
        }
        
        HLog.LogError("[CTX]--------- OnOpenChestClick  bFind: " + bFind);
        // When a key is found, the chest and key names in their quality colours are put into the
        // text's [P1] and [P2] placeholders, and the open request is sent. When none is found, a
        // message is shown.
        if (bFind)
        {
            string str = new TotemString(10001093).GetSystemString();
	        
	        ItemInfoTemplate info_item = GameConf.Instance.GetItemInfoTemplateByID(m_item.itemId);
	        string colorString = GameConf.GlobalInstance.GetColorString(info_item.m_ItemLevel);
	        string name1 = new TotemString(info_item.m_ItemName_ID, colorString).GetSystemString();
	        ItemInfoTemplate info_item_relation = GameConf.Instance.GetItemInfoTemplateByID(m_relation_item.itemId);
	        string colorString2 = GameConf.GlobalInstance.GetColorString(info_item_relation.m_ItemLevel);
	        string name2 = new TotemString(info_item_relation.m_ItemName_ID, colorString2).GetSystemString();
        
            str = str.Replace("[P1]", name1);
            str = str.Replace("[P2]", name2);

            ApplyOpenChest();
        }
        else
        {
            NotifyScreen.Instance.ShowMessage(new TotemString(10001094).GetSystemString());
        }
    }

    /// <summary>
    /// The reverse of OnOpenChestClick, for a selected key: it finds the first paired chest the
    /// player holds in m_chest_list and stores it in m_relation_item.
    /// </summary>
    void OnOpenKeyClick(GameObject go)
    {
        bool bFind = false;
        List<int> listRelateId = new List<int>();
        for (int i = 0; i < m_chest_key_relationship_list.Count; i++)
        {
            if (m_chest_key_relationship_list[i].key_id == m_item.itemId)
            {
                listRelateId.Add(m_chest_key_relationship_list[i].chest_id);
            }
        }
        HLog.LogError("[CTX]--------- OnOpenKeyClick  relation_id_list.Count: " + listRelateId.Count);
        for (int i = 0; i < listRelateId.Count; i++)
        {
            bool bCurRelation = false;
            m_relation_id = listRelateId[i];
            for (int j = 0; j < m_chest_list.Count; j++)
            {
                if (m_chest_list[j].itemId == m_relation_id)
                {
                    m_relation_item = m_chest_list[j];
                    bCurRelation = true;
                    break;
                }
            }
            HLog.LogError("[CTX]--------- OnOpenKeyClick  bCurRelation: " + bCurRelation);
            if (bCurRelation)
            {
                bFind = true;
                break;
            }
        }

        // For a key, [P1] gets the chest name and [P2] the key name, the same order
        // OnOpenChestClick uses.
        if (bFind)
        {
            string str = new TotemString(10001093).GetSystemString();
	        
	        ItemInfoTemplate info_item = GameConf.Instance.GetItemInfoTemplateByID(m_relation_item.itemId);
	        string colorString = GameConf.GlobalInstance.GetColorString(info_item.m_ItemLevel);
	        string name1 = new TotemString(info_item.m_ItemName_ID, colorString).GetSystemString();
	        ItemInfoTemplate info_item_relation = GameConf.Instance.GetItemInfoTemplateByID(m_item.itemId);
	        string colorString2 = GameConf.GlobalInstance.GetColorString(info_item_relation.m_ItemLevel);
	        string name2 = new TotemString(info_item_relation.m_ItemName_ID, colorString2).GetSystemString();
        
            str = str.Replace("[P1]", name1);
            str = str.Replace("[P2]", name2);

            ApplyOpenKey();
        }
        else
        {
            NotifyScreen.Instance.ShowMessage(new TotemString(10001095).GetSystemString());
        }
    }

    /// <summary>
    /// Plays the chest-opening effect for the chest stored in m_chest_id and builds the reward
    /// text. Green, blue and purple chests use sprite sets 1, 2 and 3. Any other quality only logs
    /// and returns, with no effect and no reward message.
    /// </summary>
    public void OpenChestCallBack(List<PNet.GameRewardInfo> listReward)
    {
        Transform t = transform.FindChild("GoldBox_open");
        ItemInfoTemplate info = GameConf.Instance.GetItemInfoTemplateByID(m_chest_id);
        if (info != null)
        {
            if (info.m_ItemLevel == ItemQuality.Quality_green)
            {
                t.FindChild("BG_act/closed").GetComponent<UISprite>().spriteName = "Icon_Chest1";
                t.FindChild("BG_act/open").GetComponent<UISprite>().spriteName = "Icon_Chest_Empty_Bright_1";
            }
            else if (info.m_ItemLevel == ItemQuality.Quality_blue)
            {
                t.FindChild("BG_act/closed").GetComponent<UISprite>().spriteName = "Icon_Chest2";
                t.FindChild("BG_act/open").GetComponent<UISprite>().spriteName = "Icon_Chest_Empty_Bright_2";
            }
            else if (info.m_ItemLevel == ItemQuality.Quality_purple)
            {
                t.FindChild("BG_act/closed").GetComponent<UISprite>().spriteName = "Icon_Chest3";
                t.FindChild("BG_act/open").GetComponent<UISprite>().spriteName = "Icon_Chest_Empty_Bright_3";
            }
            else
            {
                HLog.LogError("No corresponding chest quality");
                return;
            }

            t.gameObject.SetActive(true);
            if (t != null)
            {
                TotemTools.SetMaterialRenderQueue(t, 4000);
            }

            // Stopping before Play makes the particle effect start again from the beginning if it
            // was still running.
            t.FindChild("BG_act/P0").gameObject.particleSystem.Stop(true);
            t.FindChild("BG_act/P0").gameObject.particleSystem.Play(true);
            // The box hides after 2.5 s, and the reward text appears after 0.8 s. The text is
            // built now, so m_bRewardDiamond is already set when the coroutine reads it.
            StartCoroutine(CloseChestAnimation(2.5f));

            string str = createRewardMsg(listReward);
            StartCoroutine(ShowRewardsMessage(0.8f, str));
        }
        else
        {
            HLog.LogError("[CTX]--------- OpenChestCallBack  no chest info, id: " + m_chest_id);
        }
    }

    /// <summary>
    /// Waits, then shows the reward text in yellow, and plays the reward sound only if regular
    /// diamonds were among the rewards.
    /// </summary>
    IEnumerator ShowRewardsMessage(float time,string str)
    {
        yield return new WaitForSeconds(time);
        NotifyScreen.Instance.ShowMessage(str, Color.yellow);
        if (m_bRewardDiamond)
        {
            GameController.Instance.PlayUISoundReward();
        }
    }

    /// <summary>
    /// Hides the chest box after the wait. If the object is deactivated first, Unity stops this
    /// coroutine, and OnDisable hides the box instead.
    /// </summary>
    IEnumerator CloseChestAnimation(float time)
    {
        yield return new WaitForSeconds(time);
        Transform t = transform.FindChild("GoldBox_open");
        t.gameObject.SetActive(false);
    }

	void Start () {}

    /// <summary>
    /// Hold-to-repeat for the sell count. Once a button has been held longer than PressButtonTime,
    /// the count changes by one on every frame until it hits 1 or m_MaxNum. At 60 fps, a one-second
    /// hold gives about 39 steps.
    /// </summary>
    void Update()
    {
        float diffTime = Time.realtimeSinceStartup - m_fChangeNumberTick;
        if (m_bIsPlusPress)
        {
            if (diffTime > PressButtonTime)               
            {
                if (m_MaxNum > m_sell_count)
                {
                    m_sell_count++;
                    sell_info.FindChild("Middle/count").GetComponent<TotemUILabel>().SetText(new TotemString(m_sell_count.ToString()));
                    CalculateTotalPrice(cur_sell_type);
                }
            }
        }
        if (m_bIsMinusPress)
        {
            if (diffTime > PressButtonTime)
            {
                if (m_sell_count > 1)
                {
                    m_sell_count--;
                    sell_info.FindChild("Middle/count").GetComponent<TotemUILabel>().SetText(new TotemString(m_sell_count.ToString()));
                    CalculateTotalPrice(cur_sell_type);
                }
            }
        }
    }

    /// <summary>
    /// Reloads the same lists as OnEnable, except the chest–key pairs, and rebuilds the current
    /// tab. The previous selection is chosen again by name, and the sell panel is closed.
    /// </summary>
    public void Refresh()
    {
        m_eqiup_list.Clear();
        m_item_list.Clear();
        m_chest_list.Clear();
        m_chest_key_list.Clear();
        m_all_item.Clear();
        m_all_item.AddRange(PNet.pNet.Instance.GetLocalPlayer().GetUserItems());
        m_eqiup_list.AddRange(PNet.pNet.Instance.GetLocalPlayer().GetUserEquipmentList());
        m_item_list.AddRange(PNet.pNet.Instance.GetLocalPlayer().GetUserItems());
        FillChestLists();
        m_eqiup_list.Sort(MyComparisonFunc1);
        m_item_list.Sort(MyComparisonFunc2);
        m_chest_list.Sort(MyComparisonFunc2);
        m_chest_key_list.Sort(MyComparisonFunc2);

        InitItems(m_PackageType);

        sell_info.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the reward text at once, with no chest animation, and plays the sound if diamonds were
    /// among the rewards.
    /// </summary>
    public void ShowRewards(List<PNet.GameRewardInfo> listReward)
    {
        string str = createRewardMsg(listReward);
        NotifyScreen.Instance.ShowMessage(str, Color.yellow);
        if (m_bRewardDiamond)
        {
            GameController.Instance.PlayUISoundReward();
        }
    }

    /// <summary>
    /// Builds a heading followed by one part per reward, each after a space, usually a white count
    /// and then a localized name. For example, 100 gold and one item with a count of 0 give
    /// "&lt;heading&gt; 100&lt;gold&gt; &lt;name&gt;x1". Reward types with no case add only the
    /// space.
    /// </summary>
    string createRewardMsg(List<PNet.GameRewardInfo> listReward)
    {
        string str = GameConf.Instance.GetRandomTextByID(10000657);
        // Reset for each message. Only PRODUCT_TYPE_DIAMOND sets it; binding diamonds do not.
        m_bRewardDiamond = false;
       
        foreach (PNet.GameRewardInfo info in listReward)
        {
            str += " ";
            HLog.LogWarning("info  id = " + info.reward_id);
            switch (info.reward_type)
            {
                case PRODUCT_TYPE.PRODUCT_TYPE_DIAMOND:
                    {
                        str += new TotemString(info.reward_count.ToString(), Color.white).GetSystemString();
                        str += new TotemString(10000082).GetSystemString();
                        m_bRewardDiamond = true;
                    }
                    break;
                case PRODUCT_TYPE.PRODUCT_TYPE_BINDING_DIAMOND:
                    {
                        str += new TotemString(info.reward_count.ToString(), Color.white).GetSystemString();
                        str += new TotemString(10000160).GetSystemString();
                    }
                    break;
                case PRODUCT_TYPE.PRODUCT_TYPE_GOLD:
                    {
                        str += new TotemString(info.reward_count.ToString(), Color.white).GetSystemString();
                        str += new TotemString(10000157).GetSystemString();
                    }
                    break;
                case PRODUCT_TYPE.ENHANCE_STONE:
                    // An enhance stone reward with a count of zero or less shows a fixed text
                    // instead of a number.
                    if (info.reward_count > 0)
                    {
                        str += new TotemString(info.reward_count.ToString(), Color.white).GetSystemString();
                        str += new TotemString(10000162).GetSystemString();
                    }
                    else
                    {
                        str += new TotemString(10000485).GetSystemString();
                    }
                    break;
                case PRODUCT_TYPE.PRODUCT_TYPE_WANDULI:
                    {
                        str += new TotemString(info.reward_count.ToString(), Color.white).GetSystemString();
                        str += new TotemString(10000159).GetSystemString();
                    }
                    break;
                case PRODUCT_TYPE.PRODUCT_TYPE_CHIP:
                    {
                        str += new TotemString(info.reward_count.ToString(), Color.white).GetSystemString();
                        str += new TotemString(10000470).GetSystemString();
                    }
                    break;
                case PRODUCT_TYPE.PRODUCT_TYPE_ITEM:
                    {
                        int item_id = info.reward_id;
                        // When item_type is 3, reward_id is treated as an equipment id and changed
                        // to its equipClassID through the enhance template, so the name lookup
                        // uses the item template. If there is no enhance template, the raw
                        // reward_id is used.
                        if(info.item_type == 3)
                        {
                            EquipEnhanceTemplate equipEnhanceTemplate = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(info.reward_id);
			                if(equipEnhanceTemplate!=null)
			                {
				                item_id = equipEnhanceTemplate.equipClassID;
			                }
                            
                        }
                        ItemInfoTemplate info_item = GameConf.Instance.GetItemInfoTemplateByID(item_id);
                        if (info_item != null)
                        {
                            string colorString = GameConf.GlobalInstance.GetColorString(info_item.m_ItemLevel);
                            str += new TotemString(info_item.m_ItemName_ID, colorString).GetSystemString();
                            int reward_item_count = info.reward_count;
                            // An item reward with a count of 0 is shown as x1.
                            if (reward_item_count == 0)
                            {
                                reward_item_count = 1;
                            }
                            str += new TotemString("x" + reward_item_count, Color.white).GetSystemString();
                        }
                        else
                        {
                            // When no template is found, a fixed text is shown followed by the raw
                            // reward id.
                            str += (new TotemString(36000021).GetSystemString()) + info.reward_id; 
                        }
                    }
                    break;
                case PRODUCT_TYPE.PRODUCT_TYPE_SOLDIER:
                    {
                        SoldierBaseAttributeTemplate info_sol = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(info.reward_id);
                        if (info_sol != null)
                        {
                            string colorString = GameConf.GlobalInstance.GetColorString(info_sol.star_rank);
                            str += new TotemString(info_sol.soldier_name_ID, colorString).GetSystemString();
                            str += new TotemString("x" +  info.reward_count, Color.white).GetSystemString();
                        }
                        else
                        {
                            str += (new TotemString(36000021).GetSystemString()) + info.reward_id; 
                        }
                    }
                    break;
            }     
        }
        return str;
    }
     
    /// <summary>
    /// Compare function ( used by method EqiupList.Sort )
    /// sort equipment list regulations
    /// </summary>
    private static int MyComparisonFunc1(PNet.UserEquipmentInfo u1, PNet.UserEquipmentInfo u2)
    {
        // Comparison for equipment in List.Sort: a higher m_ItemLevel comes first. Quality 3
        // against quality 1 returns -1, so the quality 3 piece goes first. Equal quality, or a
        // missing template on either side, returns 0, and List.Sort does not keep the original
        // order of equal elements.
        int result = 0;
        ItemInfoTemplate info_template1 = GameConf.Instance.GetItemInfoTemplateByID(u1.equip_id / 100);
        ItemInfoTemplate info_template2 = GameConf.Instance.GetItemInfoTemplateByID(u2.equip_id / 100);
        if ((info_template1 == null || info_template2 == null))
        {
            return 0;
        }
        else if (info_template1.m_ItemLevel < info_template2.m_ItemLevel)
        {
            result = 1;
        }
        else if (info_template1.m_ItemLevel == info_template2.m_ItemLevel)
        {
            result = 0;
        }
        else
        {
            result = -1;
        }
        return result;
    }

    /// <summary>
    /// Compare function ( used by method ItemList.Sort )
    /// sort item list regulations
    /// </summary>
     private static int MyComparisonFunc2(PNet.ItemData u1, PNet.ItemData u2)
     {
         // Comparison for items, chests and keys: entries with a template come before entries
         // without one. Then a higher m_ItemLevel comes first, and for equal quality a higher
         // template m_ID comes first.
         int result = 0;
         ItemInfoTemplate info_template1 = GameConf.Instance.GetItemInfoTemplateByID(u1.itemId);
         ItemInfoTemplate info_template2 = GameConf.Instance.GetItemInfoTemplateByID(u2.itemId);
         if((info_template1 == null && info_template2 != null))
         {
             result = 1;
         }
         else if(info_template1 == null && info_template2 == null)
         {
             result = 0;
         }
         else if(info_template1 != null && info_template2 == null)
         {
             result = -1;
         }
         else if (info_template1.m_ItemLevel < info_template2.m_ItemLevel)
         {
             result = 1;
         }
         else if (info_template1.m_ItemLevel == info_template2.m_ItemLevel)
         {
             if (info_template1.m_ID < info_template2.m_ID)
             {
                 result = 1;
             }
             else if (info_template1.m_ID == info_template2.m_ID)
             {
                 result = 0;
             }
             else
             {
                 result = -1;
             }
         }
         else
         {
             result = -1;
         }
         return result;
     }

     /// <summary>
     /// Hides the chest box when the screen is disabled. Deactivation stops CloseChestAnimation, so
     /// the box would otherwise still be showing the next time the screen opens.
     /// </summary>
     void OnDisable()
     {
         Transform t = transform.FindChild("GoldBox_open");
         t.gameObject.SetActive(false);
     }
}
