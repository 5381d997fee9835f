/*
 * Runs a screen where the local player places owned soldiers into a lineup of fifteen slots, split
 * into three groups of five, with one group centred in a scroll view at a time. On enable it
 * clears the cards it built, snapshots the stored lineup, starts a coroutine that loads one page
 * of soldier cards, and wires the fifteen slot objects with click and drop handlers. Dropping a
 * card on a slot, clicking a filled slot or auto-arranging calls the player's
 * SetEISelectedSoldierId and toggles each card's "already configured" mark to match. Entering
 * battle or disabling the component sends the lineup to the server when the player reports it
 * changed. Update polls the centred group every quarter second to refresh the header text,
 * indicator lights and arrow buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static HiccupPlayer;

public class EliteInstanceSoldierConf : EventMonoBehavior
{
    /// <summary>
    /// Prefix of each slot object's name. OnBattleItemClick and OnDrop strip it and parse the rest
    /// as the slot number, so "Item7" gives slot 7.
    /// </summary>
    private const string ITEM_NAME = "Item";
    /// <summary>
    /// Prefix of the three group containers, "BattleItem0" to "BattleItem2", searched under the
    /// drag panel.
    /// </summary>
    private const string BATTLE_ITEM_NAME = "BattleItem";
    /// <summary>
    /// Cap on one batch in RefreshEachLoadItemValue.
    /// </summary>
    private const int EACH_LOAD_COUNT = 10;
    /// <summary>
    /// Number of indicator lights RefreshTipsLight walks, named "Light_0" upwards.
    /// </summary>
    private const int MAX_TIPS_LIGHT_NUM = 3;
    /// <summary>
    /// Ordered user soldier ids: selected soldiers first, then every other owned soldier. A card at
    /// page position i shows entry PageIndex * InstanceCardPerPage + i.
    /// </summary>
    public List<int> m_listUserSoldierId = new List<int>();
    /// <summary>
    /// Snapshot of the stored lineup, keyed by slot index. Ids the player no longer owns are stored
    /// as 0, so their slot is cleared.
    /// </summary>
    private Dictionary<int, int> m_oldUserSoldierIdDic = new Dictionary<int, int>();
    /// <summary>
    /// Pool of card objects reused across pages. Cards beyond the current page stay hidden, and
    /// ClearData destroys them all.
    /// </summary>
    private List<GameObject> m_listItem = new List<GameObject>();

    /** item 索引 */
    private Dictionary<int, GameObject> m_listItemDic = new Dictionary<int, GameObject>();

    /// <summary>
    /// The fifteen slot objects, in slot order. A slot's position in this list equals its
    /// SoldierContainer.index.
    /// </summary>
    private List<GameObject> m_battleList = new List<GameObject>();
    private float DefaultY = 131f;

    /// <summary>
    /// Object holding the card UITable. Its collider is switched off and on again at the end of
    /// each page load.
    /// </summary>
    public GameObject m_demoDragArea;
    
    /** demo对象. */
    public GameObject m_demoObject;

    /// <summary>
    /// Seconds accumulated by Update since it last checked the centred group.
    /// </summary>
    private float m_timeCount = 0f;

    private int m_eachLoadItemCount = 0;
    private int m_allLoadItemCount = 0;

    /** 英雄列表区域 */
    private GameObject m_listArea;

    /// <summary>
    /// Layout table for the cards. It is sorted alphabetically, so object names decide the order of
    /// the cards.
    /// </summary>
    private UITable m_table;

    /** btn前翻 */
    private GameObject m_preBtn;

    /** btn后翻 */
    private GameObject m_nextBtn;

    /// <summary>
    /// Scroll view holding the three slot groups. Each slot's UIDragScrollView points at it.
    /// </summary>
    private UIScrollView m_draggablePanel;

    /// <summary>
    /// Centring helper. Its centeredIndex, from 0 to 2, says which slot group is in view.
    /// </summary>
    private UICenterOnChild m_scrollViewCenterOnChild;

    /** 上部提示标签 */
    private TotemUILabel m_battleIndexLab;

    /// <summary>
    /// Label shown when no card on the page is active.
    /// </summary>
    private GameObject m_noSoldierLab;

    /// <summary>
    /// Last centred group index that Update acted on. ClearData resets it to 0.
    /// </summary>
    private int m_curbattleIndex;

    /// <summary>
    /// Page-jump tiles named "000" and "999". Under alphabetic sorting they sit before and after
    /// the cards, which are named "001" upwards.
    /// </summary>
    private GameObject PrePage;
    private GameObject NextPage;

    /// <summary>
    /// Zero-based card page. ClearData leaves it alone, so it survives disable and enable.
    /// AsyncLoadingItems lowers it when it is past the last page.
    /// </summary>
    private int PageIndex;

    private void Awake()
    {
        // Fills the fixed captions from text ids. The other labels are written later by the
        // loading code and Update.
        TotemUILabel tips = transform.FindChild("TopTitle/Title").GetComponent<TotemUILabel>();
        tips.SetText(new TotemString(10000684));
        /** 标签内容 */
        transform.FindChild("Content/Top_Tips").GetComponent<TotemUILabel>().SetText(new TotemString(10000685));
        /** 开始战斗 */
        transform.FindChild("Btn_Enter/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000690));
        /** 编排 */
        transform.FindChild("AutoSetBattleArray/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000711));
        /** 队伍人数超过上限 */
        transform.FindChild("BatteFormation/Limit_tips").GetComponent<TotemUILabel>().SetText(new TotemString(10000689));
        // The group header starts at group 1. Update later rewrites it with the centred group
        // number.
        string str = GameConf.Instance.GetRandomTextByID(10000686);
        str = str.Replace("[P1]", "1");
        transform.FindChild("Content/Team_Tips").GetComponent<TotemUILabel>().SetText(new TotemString(str));

        m_preBtn = transform.FindChild("BatteFormation/PreBtn").gameObject;
        m_nextBtn = transform.FindChild("BatteFormation/NextBtn").gameObject;
        // The arrow buttons move the centring one group at a time, and RefreshPreAndNextActive
        // hides them at either end.
        UIEventListener.Get(m_preBtn).onClick = OnBtnPreClick;
        UIEventListener.Get(m_nextBtn).onClick = OnBtnNextClick;

        UIEventListener.Get(transform.FindChild("Btn_Enter").gameObject).onClick = OnEnterInstanceClick;
        UIEventListener.Get(transform.FindChild("AutoSetBattleArray").gameObject).onClick = OnAutoSetBattleArrayClick;

        // Alphabetic sorting makes the order of the table follow the object names. That is why
        // cards get zero-padded number names.
        m_table = m_demoDragArea.transform.GetComponentInChildren<UITable>();
        m_table.sorting = UITable.Sorting.Alphabetic;

        m_draggablePanel = transform.FindChild("BatteFormation/DragPanel").GetComponent<UIScrollView>();
        m_scrollViewCenterOnChild = transform.FindChild("BatteFormation/DragPanel").GetComponent<UICenterOnChild>();

        m_battleIndexLab = transform.FindChild("Content/Team_Tips").GetComponent<TotemUILabel>();

        m_noSoldierLab = transform.FindChild("Content/NoSoldier").gameObject;
        m_noSoldierLab.GetComponent<TotemUILabel>().SetText(new TotemString(10000712));

        // Setting the caption on the template before any cloning means every card made from it
        // carries the caption.
        if (m_demoObject != null)
        {
            m_demoObject.transform.FindChild("Label_Power").GetComponent<TotemUILabel>().SetText(new TotemString(36000173));
        }

        // The previous-page tile is a template clone with every child hidden. Only soldier_panel
        // and JumpBtn are turned back on, so it shows as a button rather than a soldier card.
        PrePage = Instantiate(m_demoObject) as GameObject;
        int count = PrePage.transform.GetChildCount();
        for (int i = 0; i < count; i++)
        {
            Transform child = PrePage.transform.GetChild(i);
            child.gameObject.SetActive(false);
        }
        PrePage.SetActive(false);
        PrePage.name = "000";
        // It is parented under the table so the table lays it out with the cards. Its local
        // transform is reset so it sits like any card.
        PrePage.transform.parent = m_table.transform;
        PrePage.transform.localRotation = Quaternion.identity;
        PrePage.transform.localScale = Vector3.one;
        PrePage.transform.localPosition = Vector3.zero;

        // JumpBtn may be absent and is null-checked. soldier_panel is used without a check.
        Transform btn = PrePage.transform.Find("JumpBtn");
        UnityEngine.Transform bg = PrePage.transform.Find("soldier_panel");
        bg.gameObject.SetActive(true);
        if (btn != null)
        {
            btn.gameObject.SetActive(true);
            UIEventListener.Get(btn.gameObject).onClick =
                new UIEventListener.VoidDelegate(PageUpAction);
            TotemUILabel lab = btn.Find("Label").GetComponent<TotemUILabel>();
            lab.SetText(new TotemString(GlobalDef.PrePageStr).GetSystemString());
        }

        // The next-page tile is cloned from PrePage after PrePage's children were set up, so it
        // has the same visible parts. Only its click handler and label text are replaced below.
        NextPage = Instantiate(PrePage) as GameObject;
        NextPage.SetActive(false);
        NextPage.name = "999";
        NextPage.transform.parent = m_table.transform;
        NextPage.transform.localRotation = Quaternion.identity;
        NextPage.transform.localScale = Vector3.one;
        NextPage.transform.localPosition = Vector3.zero;

        btn = NextPage.transform.Find("JumpBtn");
        if (btn != null)
        {
            // Assigned with = so PageDownAction takes the place of any handler the listener
            // already holds.
            UIEventListener.Get(btn.gameObject).onClick =
                new UIEventListener.VoidDelegate(PageDownAction);
            TotemUILabel lab = btn.Find("Label").GetComponent<TotemUILabel>();
            lab.SetText(new TotemString(GlobalDef.NextPageStr).GetSystemString());
        }
    }

    private void OnEnable()
    {
        // ClearData must run first: it empties m_battleList, which InitBattleArray appends to.
        // Without it the slot list would grow past fifteen on each enable.
        ClearData();
        // The snapshot is taken before InitBattleFormationList, because filling or clearing each
        // slot there writes to the player's lineup.
        RefreshOldInsanceBattleData();

        InitSoldierList();
        InitBattleFormationList();

        // m_curbattleIndex is 0 after ClearData, so the first light is lit. Math.Min caps the
        // index at the last light.
        RefreshTipsLight(Math.Min(m_curbattleIndex, 2));
        // The view opens on the first group, so only the next arrow is shown.
        RefreshPreAndNextActive(0);
    }

    private void RefreshOldInsanceBattleData()
    {
        // Clearing first matters because Dictionary.Add throws on an existing key, and this method
        // runs on every enable.
        m_oldUserSoldierIdDic.Clear();
        SoldierId[] soldierIds = GameController.Instance.GetLocalPlayer().RefreshEIBattleSoldierIdsParam();
        // One entry per lineup position. Ids not found among the player's soldiers become 0, which
        // InitBattleItemsInfo treats as an empty slot.
        for (int i = 0; i < soldierIds.Length; i++)
        {
            if (GameController.Instance.GetLocalPlayer().Soldiers.ContainsKey(soldierIds[i].userSoldierId))
            {
                m_oldUserSoldierIdDic.Add(i, soldierIds[i].userSoldierId);
            }
            else
            {
                m_oldUserSoldierIdDic.Add(i, 0);
            }
        }
    }

    private void InitSoldierList()
    {
        RefreshUserSoldierList();
        StartInitTable();
    }

    /// <summary>
    /// Builds the id order the cards use. Selected soldiers with a positive id come first, in their
    /// own order; every other owned soldier follows, and the last sort leaves them by Power
    /// descending. For example, selected [5, 0, 9] and owned soldiers 5, 9, 3 (power 100) and 7
    /// (power 200) give [5, 9, 7, 3].
    /// </summary>
    private void RefreshUserSoldierList()
    {
        m_listUserSoldierId.Clear();

        List<SoldierId> soldierIds = GameController.Instance.GetLocalPlayer().SelectedSoldiers;
        for (int i = 0; i < soldierIds.Count; i++)
        {
            int id = soldierIds[i].userSoldierId;
            if (id > 0)
            {
                m_listUserSoldierId.Add(id);
            }
        }

        List<SoldierAttribute> list = new List<SoldierAttribute>(); ;
        foreach (SoldierAttribute attr in GameController.Instance.GetLocalPlayer().Soldiers.Values)
        {
            // Skips soldiers already placed from the selection, so no id is listed twice through
            // this step.
            if (!m_listUserSoldierId.Contains(attr.user_soldier_id))
            {
                list.Add(attr);
            }
        }

        list.Sort(MyComparisonFunc1);
        list.Sort(MyComparisonFunc2);
        list.Sort(MyComparisonFunc4);

        for (int i = 0; i < list.Count; i++)
        {
            m_listUserSoldierId.Add(list[i].user_soldier_id);
        }
    }

    private void StartInitTable()
    {
        // Stops any load still running, such as during a quick page change, before a new one
        // starts. It stops every coroutine on this component.
        StopAllCoroutines();
        StartCoroutine(AsyncLoadingItems());
    }

    private IEnumerator AsyncLoadingItems()
    {
        // The first fixed update is awaited before anything is built.
        yield return new WaitForFixedUpdate();

        m_listItemDic.Clear();

        if (null != m_table && null != m_demoObject)
        {
            // When the table already holds children, the scroll view is moved back to its start
            // before new cards fill it.
            if (m_table.children.Count > 0)
            {
                UIScrollView dp = m_table.transform.parent.GetComponent<UIScrollView>();
                if (dp != null)
                {
                    dp.ResetPosition();
                }
            }

            int totalcount = GameController.Instance.GetLocalPlayer().Soldiers.Count;
            // Ceiling division. With 45 soldiers and 20 cards per page, (44 / 20) + 1 = 3 pages.
            // With 0 soldiers, -1 / 20 truncates to 0, giving 1 page with no cards.
            int totalpage = (totalcount - 1) / GameUISettings.InstanceCardPerPage + 1;
            // Pulls PageIndex back if the roster shrank. With 3 pages, a stored index of 4 becomes
            // 2.
            if (PageIndex >= totalpage - 1)
            {
                PageIndex = totalpage - 1;
            }

            PrePage.SetActive(false);
            NextPage.SetActive(false);

            int beginIndex = PageIndex * GameUISettings.InstanceCardPerPage;
            // Cards on this page. In the 45-soldier example, page 2 starts at 40 and holds min(5,
            // 20) = 5 cards.
            int size = Math.Min(totalcount - beginIndex, GameUISettings.InstanceCardPerPage);
            int haveSize = m_listItem.Count;
            // Every pooled card is hidden first, so cards left from a longer page stay hidden.
            for (int i = 0; i < haveSize; i++)
            {
                m_listItem[i].SetActive(false);
            }

            for (int i = 0; i < size; i++)
            {
                GameObject go = null;
                // Pooled cards are reused in order. Only when the page needs more than the pool
                // holds is a new one cloned and given a SoldierContainer.
                if(i < haveSize)
                {
                    go = m_listItem[i];
                }
                else
                {
                    go = Instantiate(m_demoObject) as GameObject;
                    go.AddComponent<SoldierContainer>();
                    m_listItem.Add(go);
                }

                go.SetActive(true);
                // The name "001" up to the page size puts the cards between the page tiles "000"
                // and "999" under alphabetic sorting.
                go.name = string.Format("{0:000}", (i + 1));
                go.transform.parent = m_table.transform;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;

                // OnItemClick only reads the card's container.
                UIEventListener.Get(go).onClick += OnItemClick;

                SoldierContainer sc = go.GetComponent<SoldierContainer>();
                int index = beginIndex + i;
                // Reads the id list at the absolute index, so the list must have at least
                // beginIndex + size entries.
                sc.userSoldierId = m_listUserSoldierId[index];
                sc.index = index;
                InitItem(go, index);

                // Add throws on a repeated key, so each id may appear only once on a page.
                m_listItemDic.Add(sc.userSoldierId, go);

                // One card is placed per frame, and the table is asked to re-lay out after each.
                m_table.repositionNow = true;
                m_table.keepWithinPanel = true;
                yield return null;
            }

            AllSoldierIsSet();

            // Page tiles: on page 0 of 3 only the next tile shows, on the last page only the
            // previous tile, in between both. With a single page neither shows.
            bool bpre = true;
            bool bnext = true;
            if (totalpage > 1)
            {
                if (PageIndex <= 0)
                {
                    bpre = false;
                }
                else if (PageIndex >= totalpage - 1)
                {
                    bnext = false;
                }
            }
            else
            {
                bnext = bpre = false;
            }

            PrePage.SetActive(bpre);
            NextPage.SetActive(bnext);

            // After two seconds the table is laid out again and the scroll view dragged back to
            // its start. A page change during this wait stops the coroutine before these steps.
            yield return new WaitForSeconds(2.0f);

            m_table.repositionNow = true;
            m_table.keepWithinPanel = true;
            yield return new WaitForEndOfFrame();

            UIScrollView temp = m_table.transform.parent.GetComponent<UIScrollView>();
            if (temp != null)
            {
                temp.SetDragAmount(0.0f, 0.0f, false);
            }

            m_demoDragArea.collider.enabled = false;
            m_demoDragArea.collider.enabled = true;
        }
    }

    /// <summary>
    /// Uses the same page count as the loader. It does nothing on the last page, and otherwise
    /// rebuilds the id list and reloads.
    /// </summary>
    private void PageDownAction(GameObject go)
    {
        int totalcount = GameController.Instance.GetLocalPlayer().Soldiers.Count;
        int totalpage = (totalcount - 1) / GameUISettings.InstanceCardPerPage + 1;
        if (PageIndex >= totalpage - 1)
        {
            return;
        }

        PageIndex++;
        InitSoldierList();
    }

    private void PageUpAction(GameObject go)
    {
        // Does nothing on the first page.
        if (PageIndex <= 0)
        {
            return;
        }

        PageIndex--;
        InitSoldierList();
    }

    /// <summary>
    /// Sets the next batch size from the soldiers without a card. With 35 soldiers and 12 cards, 23
    /// remain, and 23 / 10 = 2 gives a batch of 10. With 5 remaining the batch is 5. If there are
    /// more cards than soldiers the value goes negative.
    /// </summary>
    private void RefreshEachLoadItemValue()
    {
        int soldierCount = GameController.Instance.GetLocalPlayer().Soldiers.Count;
        int hasItemCount = m_listItem.Count;
        int notLoadItemCount = soldierCount - hasItemCount;
        int mCount = notLoadItemCount / EACH_LOAD_COUNT;
        if (mCount > 0)
        {
             m_eachLoadItemCount = EACH_LOAD_COUNT;
        }
        else
        {
             m_eachLoadItemCount = notLoadItemCount;
        }
    }

    /// <summary>
    /// Fills one card from the soldier at this index of the id list: star badge, head icon, rank
    /// frame, attack type, level, power, star row and drag setup. It finishes with the "already
    /// configured" mark.
    /// </summary>
    private void InitItem(GameObject go, int index)
    {
        SoldierAttribute soldierAttr = null;
        int id = m_listUserSoldierId[index];

        bool showStar = false;
        int starCount = 0;
        string starStr = string.Empty;

        //为了获取Temp中的字段star_count
        foreach (SoldierBaseAttributeTemplate soldier_temp in GameConf.Instance.m_ConfSoldierTemplateClass.m_SoldierBaseAttributes)
        {
            if (id == soldier_temp.ID)
            {
                if (soldier_temp.star_count > 0)
                {
                    showStar = true;
                    starCount = soldier_temp.star_count;
                }

                if (starCount == 1)
                {
                    starStr = "EvolutionIconCopper";
                }

                if (starCount == 2)
                {
                    starStr = "EvolutionIconSilver";
                }

                if (starCount == 3)
                {
                    starStr = "EvolutionIconGold";
                }

                go.transform.FindChild("EvolutionIcon").GetComponent<UISprite>().spriteName = starStr;
                go.transform.FindChild("EvolutionIcon").GetComponent<UISprite>().enabled = showStar;

            }
        }

        // The remaining visuals need the owned soldier's attributes. An id the player does not own
        // only gets the star badge and the mark.
        if (GameController.Instance.GetLocalPlayer().Soldiers.TryGetValue(id, out soldierAttr))
        {
            {
                /** 头像 */
                UISprite icon_sprite = go.transform.FindChild("Icon/Icon").GetComponent<UISprite>();
                // The head icon loads asynchronously, and OnAtlasLoaded finishes the sprite when
                // the atlas arrives.
                TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(icon_sprite, soldierAttr.base_attribute.SoldierHeadIcon, OnAtlasLoaded);
            }
			
			int soldier_id = soldierAttr.soldier_id;
            SoldierBaseAttributeTemplate baseRank = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(soldier_id);
            if (baseRank != null)
            {
                // The frame sprite follows the star rank's integer value, so rank 3 gives
                // "Head_3".
                go.transform.FindChild("Bkg_Selected").GetComponent<UISprite>().spriteName = "Head_" + (int)baseRank.star_rank;
            }
            else
            {
                HLog.LogError(" Not find soldier attribute , Id : " + id);
            }
            
            {
                //攻击类型
                UISprite attack_type = go.transform.FindChild("Attack_Type").GetComponent<UISprite>();
                // The sprite name is "icon_attack" plus attack_type's hash code, for example
                // "icon_attack2". MakePixelPerfect sets the native size, and the scale then
                // shrinks it to 73 percent.
                attack_type.spriteName = "icon_attack" + soldierAttr.attack_type.GetHashCode();
                attack_type.MakePixelPerfect();

                Vector3 scale = attack_type.transform.localScale;
                scale = scale * 0.73f;
                attack_type.transform.localScale = scale;
            }
            
            {
                //等级
                TotemUILabel level = go.transform.FindChild("Level").GetComponent<TotemUILabel>();
                level.SetText(new TotemString("Lv" + soldierAttr.SoldierLevel.ToString(), Color.white));

                TotemUILabel label_power = go.transform.FindChild("Label_Blue").GetComponent<TotemUILabel>();
                label_power.SetText(new TotemString(soldierAttr.Power.ToString(), Color.white));
                uiAttachment.Instance.ShowFireWindWaterEarthLogo(soldier_id, go.transform.FindChild("EvolutionIcon").GetComponent<UISprite>());
            }


            int starCnt = soldierAttr.base_attribute.star_count;

            // Shows the first starCnt of five star icons. A count of 3 enables Icon_Start0 to
            // Icon_Start2; counts above 5 light all five.
            for (int i = 0; i < 5; i++)
            {
                UISprite sp = go.transform.FindChild("Icon_StarLevel/Icon_Start" + i).GetComponent<UISprite>();
                if(i<starCnt)
                {
                    sp.enabled = true;
                }
                else
                {
                    sp.enabled = false;
                }
            }

            {
				TotemUIDragPanelContents camera_holder = go.transform.GetComponent<TotemUIDragPanelContents>();
                // The card's parent is the table and the table's parent is the scroll view, so
                // dragging a card can scroll the panel. It is rendered with the popup camera.
                camera_holder.draggablePanel = go.transform.parent.parent.GetComponent<UIScrollView>();
				camera_holder.camera_for_dragging_object = RootScript.Instance.m_viewPopup2Camera.camera;
			}
        }

        // The card is marked when its id appears anywhere in the player's current lineup.
        bool showTag = false;

        // Marks heroes already placed in the current lineup.
        foreach (SoldierId placed in GameController.Instance.GetLocalPlayer().EIBattleSoldierIds)
        {
            if (placed.userSoldierId == id)
            {
                showTag = true;
            }
        }

        go.transform.Find("Icon_AlreadyConf").gameObject.SetActive(showTag);
    }

    /// <summary>
    /// Called when a head atlas finishes loading; _sprite is the UISprite passed to the loader. It
    /// takes the cached atlas named by item.m_id, zeroes the top and right padding of that sprite,
    /// sets the shader and shows the atlas's first sprite. MakePixelPerfect runs even when item is
    /// null.
    /// </summary>
    public void OnAtlasLoaded(LoadingItem item, UnityEngine.Object _sprite)
    {
        if (_sprite != null)
        {
            UISprite sprite = (UISprite)_sprite;

            if (item != null)
            {
                GameObject go = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);
                if (go != null)
                {
                    UIAtlas _atlas = go.GetComponent<UIAtlas>();
                    _atlas.GetSprite(item.m_id).paddingTop = 0;
                    _atlas.GetSprite(item.m_id).paddingRight = 0;
                    _atlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
                    sprite.atlas = _atlas;
                    if (_atlas.spriteList.Count > 0)
                    {
                        sprite.spriteName = _atlas.spriteList[0].name;
                    }
                    sprite.enabled = true;
                }
            }
            sprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Same atlas handling as OnAtlasLoaded, for the smaller slot icons. After the native size is
    /// set, x and y are scaled to 68 percent. It also re-enables the sprite that
    /// ClearBattleItemConf hid.
    /// </summary>
    public void OnAtlasLoadedLow(LoadingItem item, UnityEngine.Object _sprite)
    {
        if (_sprite != null)
        {
            UISprite sprite = (UISprite)_sprite;

            if (item != null)
            {
                GameObject go = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);
                if (go != null)
                {
                    UIAtlas _atlas = go.GetComponent<UIAtlas>();
                    _atlas.GetSprite(item.m_id).paddingTop = 0;
                    _atlas.GetSprite(item.m_id).paddingRight = 0;
                    _atlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
                    sprite.atlas = _atlas;
                    if (_atlas.spriteList.Count > 0)
                    {
                        sprite.spriteName = _atlas.spriteList[0].name;
                    }
                    sprite.enabled = true;
                }
            }
            sprite.enabled = true;
            float scaleFactor = 0.68f;
            sprite.MakePixelPerfect();
            Vector3 temp = sprite.transform.localScale;
            temp.x *= scaleFactor;
            temp.y *= scaleFactor;
            sprite.transform.localScale = temp;
        }
    }

    /// <summary>
    /// Three groups of five slots give slots 0 to 14, appended to m_battleList in order. The lineup
    /// is then applied from the snapshot.
    /// </summary>
    private void InitBattleFormationList()
    {
        for (int i = 0; i < 3; i++)
        {
            GameObject go = transform.FindChild("BatteFormation/DragPanel/" + BATTLE_ITEM_NAME + i).gameObject;
            if (null != go)
            {
                InitBattleFormation(go, i);
            }
        }

        InitBattleItemsInfo();
    }

    private void InitBattleFormation(GameObject go, int idx)
    {
        for (int i = 0; i < 5; i++)
        {
            // Group idx holds slots idx * 5 to idx * 5 + 4, so group 1 holds slots 5 to 9.
            InitBattleArray(go, i + idx * 5);
        }
    }

    private void InitBattleArray(GameObject go, int index)
    {
        // The slot's name carries its global index, such as "Item7" inside group "BattleItem1".
        GameObject item_go = go.transform.FindChild(ITEM_NAME + index).transform.gameObject;

        item_go.transform.FindChild("EvolutionIcon").GetComponent<UISprite>().enabled = false;

        UIEventListener ue = UIEventListener.Get(item_go);
        ue.onClick = OnBattleItemClick;
        ue.onDrop = OnDrop;

        // Slots 5 to 9 show a lock until group 2 is unlocked, and slots 10 to 14 until group 3 is.
        // The first group never shows a lock.
        if (index >= 5 && index <= 9)
        {
            item_go.transform.FindChild("Icon_Lock").gameObject.SetActive(!UnlockMoudleManager.Instance.IsFuBenPeiZhiUnlockBySlot(2));
        }
        else if (index >= 10 && index <= 14)
        {
            item_go.transform.FindChild("Icon_Lock").gameObject.SetActive(!UnlockMoudleManager.Instance.IsFuBenPeiZhiUnlockBySlot(3));
        }

        // Lets a drag that starts on a slot scroll the group panel.
        UIDragScrollView dragPanel = item_go.AddComponent<UIDragScrollView>();
        if (null != m_draggablePanel)
        {
            dragPanel.scrollView = m_draggablePanel;
        }

        SoldierContainer sc = item_go.GetComponent<SoldierContainer>();
        if (null == sc)
        {
            sc = item_go.AddComponent<SoldierContainer>();
        }

        // This index ties the slot to its place in m_battleList and to its position in the
        // player's lineup.
        sc.index = index;

        m_battleList.Add(item_go);
    }

    /// <summary>
    /// Fills or clears each slot from the snapshot. A snapshot key is required for every slot
    /// index, or the lookup throws.
    /// </summary>
    private void InitBattleItemsInfo()
    {
        for (int i = 0; i < m_battleList.Count; i++)
        {
            if (m_oldUserSoldierIdDic[i] != 0)
            {
                ResetBattleItemConf(m_battleList[i], m_oldUserSoldierIdDic[i]);
            }
            else
            {
                ClearBattleItemConf(m_battleList[i]);
            }
        }
    }

    /// <summary>
    /// Puts a soldier in a slot: stores the id on the slot's container, records it in the player's
    /// lineup under the slot index, then draws the back frame, head icon and evolution sprite. A
    /// slot without a container is left untouched.
    /// </summary>
    private void ResetBattleItemConf(GameObject go, int userSoldierId)
    {
        Transform trans = go.transform;

        SoldierContainer sc = go.GetComponent<SoldierContainer>();

        if (null != sc)
        {
            sc.userSoldierId = userSoldierId;
            // Keeps m_battleList aligned with the slot indices.
            m_battleList[sc.index] = go;
        }
        else
        {
            return;
        }
        GameController.Instance.GetLocalPlayer().SetEISelectedSoldierId(sc.index, userSoldierId);
        if (userSoldierId > 0)
        {
            SoldierAttribute soldierAttr = null;
            if (GameController.Instance.GetLocalPlayer().Soldiers.TryGetValue(userSoldierId, out soldierAttr))
            {
                Transform trans_back = trans.FindChild("IconBack");
                if (trans_back != null)
                {
                    trans_back.gameObject.SetActive(true);
                    string str = string.Format("Head_{0}", (int)soldierAttr.base_attribute.star_rank);
                    trans_back.gameObject.GetComponent<UISprite>().spriteName = str;
                }

                UISprite icon_sprite = trans.FindChild("Sprite_Name").GetComponent<UISprite>();
                // The head sprite stays hidden from ClearBattleItemConf until OnAtlasLoadedLow
                // re-enables it.
                TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(icon_sprite, soldierAttr.base_attribute.SoldierHeadIcon, OnAtlasLoadedLow);

				bool showStar = false;
				int starCount = 0;
				string starStr = string.Empty;

				//为了获取Temp中的字段star_count
				foreach (SoldierBaseAttributeTemplate soldier_temp in GameConf.Instance.m_ConfSoldierTemplateClass.m_SoldierBaseAttributes)
				{
					if (userSoldierId == soldier_temp.ID)
					{
                        if (soldier_temp.star_count > 0)
                        {
                            starCount = soldier_temp.star_count;
                        }

						if (starCount == 1)
						{
							starStr = "EvolutionIconCopper";
						}

						if (starCount == 2)
						{
							starStr = "EvolutionIconSilver";
						}

						if (starCount == 3)
						{
							starStr = "EvolutionIconGold";
						}
                        
						trans.FindChild("EvolutionIcon").GetComponent<UISprite>().spriteName = starStr;
						trans.FindChild("EvolutionIcon").GetComponent<UISprite>().enabled = showStar;
					}
				}
            }
            else
            {
                HLog.LogError("not find soldier att id : " + userSoldierId); 
            }
        }
    }

    /// <summary>
    /// Empties a slot: zeroes the container's id and the player's lineup entry, then hides the head
    /// sprite, evolution badge and back frame and blanks the label.
    /// </summary>
    private void ClearBattleItemConf(GameObject go)
    {
        Transform trans = go.transform;
        SoldierContainer sc = trans.GetComponent<SoldierContainer>();
        if (null != sc)
        {
            sc.userSoldierId = 0;
        }
        GameController.Instance.GetLocalPlayer().SetEISelectedSoldierId(sc.index, 0);
        UISprite sp = trans.FindChild("Sprite_Name").GetComponent<UISprite>();
        sp.enabled = false;

        TotemUILabel lab = trans.FindChild("Label").GetComponent<TotemUILabel>();
        lab.SetText(new TotemString(string.Empty));

        trans.FindChild("EvolutionIcon").GetComponent<UISprite>().enabled = false;
        trans.FindChild("IconBack").gameObject.SetActive(false);
    }

    private void OnBtnPreClick(GameObject btn_pre)
    {
        // The drag panel's children are the groups in order, so index - 1 is the previous group.
        // centeredIndex is updated at once, so Update sees the new group on its next check.
        if (null != m_scrollViewCenterOnChild && m_scrollViewCenterOnChild.centeredIndex > 0)
        {
            m_scrollViewCenterOnChild.CenterOn(m_draggablePanel.transform.GetChild(m_scrollViewCenterOnChild.centeredIndex - 1));
            m_scrollViewCenterOnChild.centeredIndex = m_scrollViewCenterOnChild.centeredIndex - 1;
        }
    }

    private void OnBtnNextClick(GameObject btn_next)
    {
        // Stops at index 2, the third and last group.
        if (null != m_scrollViewCenterOnChild && m_scrollViewCenterOnChild.centeredIndex < 2)
        {
            m_scrollViewCenterOnChild.CenterOn(m_draggablePanel.transform.GetChild(m_scrollViewCenterOnChild.centeredIndex + 1));
            m_scrollViewCenterOnChild.centeredIndex = m_scrollViewCenterOnChild.centeredIndex + 1;
        }
    }

    private void OnItemClick(GameObject go)
    {
        SoldierContainer sc = go.GetComponent<SoldierContainer>();

    }

    /** 单击出战队伍英雄 */
    private void OnBattleItemClick(GameObject go)
    {
        int slot = 0;
        string handle0 = go.name;
        handle0 = handle0.Substring(ITEM_NAME.Length);
        // A name without a trailing number skips the lock checks.
        if (int.TryParse(handle0, out slot))
        {
            if (slot >= 5 && slot <= 9)
            {
                if (!UnlockMoudleManager.Instance.IsFuBenPeiZhiUnlockBySlot(2))
                {
                    // A level-based lock shows its required level in place of "[P1]". Any other
                    // lock condition returns with no message.
                    UnlockMoudleInfo tempUnlockInfo = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID(eGameSystemType.eGST_Instance, eGameMoudleType.eGMT_FuBen_PeiZhi_Slot2);
                    if (tempUnlockInfo != null && tempUnlockInfo.m_Condition == eUnlockConditionType.eUCT_PlayerLevel)
                    {
                        string msg = new TotemString(10001029).GetSystemString();
                        msg = msg.Replace("[P1]", tempUnlockInfo.m_ConditionParam.ToString());
                        NotifyScreen.Instance.ShowMessage(msg);
                        return;
                    }
                    else
                        return;
                }
            }
            else if (slot >= 10 && slot <= 14)
            {
                if (!UnlockMoudleManager.Instance.IsFuBenPeiZhiUnlockBySlot(3))
                {
                    UnlockMoudleInfo tempUnlockInfo = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID(eGameSystemType.eGST_Instance, eGameMoudleType.eGMT_FuBen_PeiZhi_Slot3);
                    if (tempUnlockInfo != null && tempUnlockInfo.m_Condition == eUnlockConditionType.eUCT_PlayerLevel)
                    {
                        string msg = new TotemString(10001029).GetSystemString();
                        msg = msg.Replace("[P1]", tempUnlockInfo.m_ConditionParam.ToString());
                        NotifyScreen.Instance.ShowMessage(msg);
                        return;
                    }
                    else
                        return;
                }
            }
        }

        Transform trans = go.transform;
        SoldierContainer sc = go.GetComponent<SoldierContainer>();
        // Empty slots have nothing to remove.
        if (null == sc || sc.userSoldierId == 0)
        {
            return;
        }
        //检测出战队伍中的不为空的英雄数量
        int battle_count = 0;
        SoldierId[] soldier_ids = GameController.Instance.GetLocalPlayer().EIBattleSoldierIds;
        for (int i = 0; i < soldier_ids.Length; i++)
        {
            if (soldier_ids[i].userSoldierId > 0)
            {
                battle_count = battle_count + 1;
            }
        }
        int userSoldierId = sc.userSoldierId;
        if (userSoldierId > 0)
        {
            // With at most one filled slot, for example a lone soldier in slot 3, a notice is
            // shown and the slot stays filled. This keeps at least one soldier in the lineup.
            if (battle_count <= 1)
            {
                NotifyScreen.Instance.Show(NotifyScreen.NOTIFY_TYPE.NOTIFY_NOSOLDIER_INCONF);
                return;
            }

            ClearBattleItemConf(go);
            // The card is unmarked only if it is on the current page.
            if (m_listItemDic.ContainsKey(userSoldierId))
            {
                TableReposition(m_listItemDic[userSoldierId], true);
            }
        }
        AllSoldierIsSet();
    }

    /** 开始精英副本战斗 */
    private void OnEnterInstanceClick(GameObject go)
    {
        // Adds up every slot's id. With ids never below zero, a total of 0 means every slot is
        // empty, for example [0, 0, ..., 0].
        SoldierId[] soldierIds = GameController.Instance.GetLocalPlayer().EIBattleSoldierIds;
        int eng = 0;
        for (int i = 0; i < soldierIds.Length; i++)
        {
            eng = eng + soldierIds[i].userSoldierId;
        }

        if (eng <= 0)
        {
            NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000153));
            return;
        }

        // A changed lineup is sent, and in that case no start request or sound comes from here. An
        // unchanged lineup sends the start request directly. The loading overlay is shown either
        // way.
        bool iSend = SendInstanceSetBattleArray();
        if(!iSend)
        {
            GameController.Instance.SendInstanceStartRequest();
            GameController.Instance.PlayUISoundEnterBattle();
        }

        if (null != LoadingNotify.Instance)
        {
            LoadingNotify.Instance.Show(true);
        }
    }

    /** 一键编排 */
    private void OnAutoSetBattleArrayClick(GameObject go)
    {
        AutoSetBattleArray();
    }

    /** 精英设置战斗阵型 */
    private bool SendInstanceSetBattleArray()
    {
        // Returns false, with nothing sent, when the player reports no change. That lets the
        // caller choose what to send.
        bool flag = GameController.Instance.LocalPlayer.IsInstanceBattleConfChange();
        if(!flag)
        {
            return false;
        }

        SoldierId[] soldierIds = GameController.Instance.LocalPlayer.EIBattleSoldierIds;

        // Packs the fifteen slots into three records tagged 10, 11 and 12 for slots 0-4, 5-9 and
        // 10-14. The lineup array needs at least fifteen entries.
        List<PNet.InstanceBattleArrayInfo> record = new List<PNet.InstanceBattleArrayInfo>();
        PNet.InstanceBattleArrayInfo arrayInfo;

        arrayInfo = new PNet.InstanceBattleArrayInfo();
        arrayInfo.config_id = 10;
        arrayInfo.user_soldier1 = soldierIds[0].userSoldierId;
        arrayInfo.user_soldier2 = soldierIds[1].userSoldierId;
        arrayInfo.user_soldier3 = soldierIds[2].userSoldierId;
        arrayInfo.user_soldier4 = soldierIds[3].userSoldierId;
        arrayInfo.user_soldier5 = soldierIds[4].userSoldierId;
        record.Add(arrayInfo);

        arrayInfo.config_id = 11;
        arrayInfo.user_soldier1 = soldierIds[5].userSoldierId;
        arrayInfo.user_soldier2 = soldierIds[6].userSoldierId;
        arrayInfo.user_soldier3 = soldierIds[7].userSoldierId;
        arrayInfo.user_soldier4 = soldierIds[8].userSoldierId;
        arrayInfo.user_soldier5 = soldierIds[9].userSoldierId;
        record.Add(arrayInfo);

        arrayInfo.config_id = 12;
        arrayInfo.user_soldier1 = soldierIds[10].userSoldierId;
        arrayInfo.user_soldier2 = soldierIds[11].userSoldierId;
        arrayInfo.user_soldier3 = soldierIds[12].userSoldierId;
        arrayInfo.user_soldier4 = soldierIds[13].userSoldierId;
        arrayInfo.user_soldier5 = soldierIds[14].userSoldierId;
        record.Add(arrayInfo);

        PNet.pNet.Instance.SendInstanceSetBattleArrayRequest((short)record.Count, record);

        return true;
    }

    /** 自动编排战斗阵型 */
    private void AutoSetBattleArray()
    {
        List<SoldierValue> soldierValues = new List<SoldierValue>();

        SoldierValue soldierValue = new SoldierValue();

        foreach (SoldierAttribute soldier in GameController.Instance.GetLocalPlayer().Soldiers.Values)
        {
            soldierValue.attVaule = soldier.Power;
            soldierValue.userSoldierId = soldier.user_soldier_id;

            bool bExit = false;
            // The template is looked up by soldier_id. When both soldiers have a template, two of
            // the same template are treated as duplicates; otherwise equal soldier ids are.
            SoldierEvolutionTemplate template1 = GameConf.Instance.GetSoldierEvolutionTemplateByBOSSID(soldier.soldier_id);

            foreach (SoldierValue value in soldierValues)
            {
                SoldierAttribute soldier2 = DataSaver.GetSoldierAttribute(value.userSoldierId);
                SoldierEvolutionTemplate template2 = GameConf.Instance.GetSoldierEvolutionTemplateByBOSSID(soldier2.soldier_id);

                if (template1 != null && template2 != null)
                {
                    if (template1.SoldierId == template2.SoldierId)
                    {
                        bExit = true;
                    }
                }
                else
                {
                    if (soldier.soldier_id == soldier2.soldier_id)
                    {
                        bExit = true;
                    }
                }
            }

            if (!bExit)
            {
                soldierValues.Add(soldierValue);
            }
        }

        // Orders the kept soldiers by power, descending.
        soldierValues.Sort(MyComparisonFunc3);

        for (int i = 0; i < m_battleList.Count; i++)
        {
            ClearBattleItemConf(m_battleList[i]);
        }

        // Unmarks every card on the current page before the refill marks the placed ones again.
        foreach (KeyValuePair<int, GameObject> item in m_listItemDic)
        {
            TableReposition(item.Value, true);
        }


        for (int i = 0; i < soldierValues.Count; i++)
        {
            // Allowed slot count: 15, minus 5 for each locked group. With group 3 locked only, 10
            // soldiers are placed; with both locked, 5.
            int totalCnt = 15;
            if (!UnlockMoudleManager.Instance.IsFuBenPeiZhiUnlockBySlot(3)) totalCnt -= 5;
            if (!UnlockMoudleManager.Instance.IsFuBenPeiZhiUnlockBySlot(2)) totalCnt -= 5;
            if (i >= totalCnt)
                break;
            ResetBattleItemConf(m_battleList[i], soldierValues[i].userSoldierId);
            if (m_listItemDic.ContainsKey(soldierValues[i].userSoldierId))
            {
                TableReposition(m_listItemDic[soldierValues[i].userSoldierId], false);
            }
        }
        AllSoldierIsSet();
    }

    /// <summary>
    /// Only toggles the card's "already configured" mark: true hides it, showing the card as free,
    /// and false shows it.
    /// </summary>
    private void TableReposition(GameObject go, bool bShow)
    {
        go.transform.Find("Icon_AlreadyConf").gameObject.SetActive(!bShow);
    }

    /// <summary>
    /// Drops a card on a slot. Locked groups, horizontal panel swipes and drops of the soldier
    /// already there are refused. A second soldier of the same template is also refused. A soldier
    /// that already sits in another slot is moved, emptying its old slot.
    /// </summary>
    private void OnDrop(GameObject targetObject, GameObject draggedObject)
    {
        SoldierContainer drag = draggedObject.GetComponent<SoldierContainer>();
        SoldierContainer target = targetObject.GetComponent<SoldierContainer>();
        if (null == drag)
        {
            return;
        }

        int slot = 0;
        string handle0 = targetObject.name;
        handle0 = handle0.Substring(ITEM_NAME.Length);
        if (int.TryParse(handle0, out slot))
        {
            if (slot >= 5 && slot <= 9)
            {
                if (!UnlockMoudleManager.Instance.IsFuBenPeiZhiUnlockBySlot(2))
                {
                    NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000411));
                    return;
                }
            }
            else if (slot >= 10 && slot <= 14)
            {
                if (!UnlockMoudleManager.Instance.IsFuBenPeiZhiUnlockBySlot(3))
                {
                    NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000411));
                    return;
                }
            }
        }

        TotemUIDragPanelContents script = draggedObject.GetComponent<TotemUIDragPanelContents>();
        if (null != script)
        {
            // A left-right drag is a swipe of the card list, not a drop onto a slot.
            if (script.GetCurrentDragState() == DRAG_STATE.LEFT_RIGHT_DRAG)
            {
                return;
            }
        }
        else
        {
            return;
        }

        int drag_soldierid = drag.userSoldierId;
        int target_soldierid = 0;

        //检测阵型不是重复的阵型
        SoldierId[] soldierIds = GameController.Instance.GetLocalPlayer().EIBattleSoldierIds;
        // Reads the slot's current occupant, or 0 if the lineup is shorter than the slot index.
        if (soldierIds.Length > target.index)
        {
            target_soldierid = soldierIds[target.index].userSoldierId;
        }

        if (drag_soldierid == target_soldierid)
        {
            return;
        }

        //同一种英雄模板不允许放在一起
        SoldierAttribute soldierAttr = DataSaver.GetSoldierAttribute(drag_soldierid);
        HLog.LogError(drag_soldierid + "    " + target_soldierid);
        // Checks every lineup entry, including the target's current occupant. Replacing a soldier
        // with a different soldier of the same template is therefore refused too.
        foreach (SoldierId id in soldierIds)
        {
            SoldierEvolutionTemplate template1 = GameConf.Instance.GetSoldierEvolutionTemplateByBOSSID(id.soldierId);
            SoldierEvolutionTemplate template2 = GameConf.Instance.GetSoldierEvolutionTemplateByBOSSID(soldierAttr.soldier_id);

            if (template1 != null && template2 != null)
            {
                if (template1.SoldierId == template2.SoldierId && drag_soldierid != id.userSoldierId)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(GlobalDef.TempSameSoldierString).GetSystemString());
                    return;
                }
            }
            else
            {
                if (id.soldierId == soldierAttr.soldier_id && drag_soldierid != id.userSoldierId)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(GlobalDef.TempSameSoldierString).GetSystemString());
                    return;
                }
            }
        }

        // The soldier pushed out of the target gets its card unmarked, and the dragged card is
        // marked.
        if (target_soldierid != 0 && m_listItemDic.ContainsKey(target_soldierid))
        {
            TableReposition(m_listItemDic[target_soldierid], true);
        }
        TableReposition(draggedObject, false);

        SoldierAttribute soldierattr = null;

        if (GameController.Instance.GetLocalPlayer().Soldiers.TryGetValue(drag_soldierid, out soldierattr))
        {
            //检查是否在出战队伍中重复，有重复则清空
            for (int j = 0; j < soldierIds.Length; j++)
            {
                SoldierId id = soldierIds[j];
                if (drag_soldierid == id.userSoldierId)
                {
                    for (int i = 0; i < m_battleList.Count; i++)
                    {
                        SoldierContainer sc = m_battleList[i].GetComponent<SoldierContainer>();
                        if (drag_soldierid == sc.userSoldierId)
                        {
                            ClearBattleItemConf(m_battleList[i]);
                            break;
                        }
                    }
                    break;
                }
            }

            ResetBattleItemConf(targetObject, drag_soldierid);
            if (drag_soldierid > 0)
            {
                PlayUISoundSelectSoldier();
            }

        }
        AllSoldierIsSet();
        return;
    }

    /// <summary>
    /// The no-soldier label shows only when no pooled card is active, as on a page with no cards.
    /// </summary>
    private void AllSoldierIsSet()
    {
        bool flag = true;
        for (int i = 0; i < m_listItem.Count; i++)
        {
            if (m_listItem[i].activeSelf)
            {
                flag = false;
                break;
            }
        }

        if (null != m_noSoldierLab)
        {
            m_noSoldierLab.SetActive(flag);
        }
    }

    /** 刷新提示小灯 */
    private void RefreshTipsLight(int index)
    {
        // The light at index turns green at 0.89 scale; the others turn gray at 0.67. Scales apply
        // after MakePixelPerfect.
        GameObject go = null;
        UISprite sp = null;
        for (int i = 0; i < MAX_TIPS_LIGHT_NUM; i++)
        {
            go = transform.Find("ReminderLight/Light_" + i).gameObject;
            if (null != go)
            {
                sp = go.GetComponent<UISprite>();
				sp.MakePixelPerfect();
                if (null != sp)
                {
                    if (index == i)
                    {
                        sp.spriteName = "block_green";
						go.transform.localScale *= 0.89f;
                    }
                    else
                    {
                        sp.spriteName = "block_gray";
						go.transform.localScale *= 0.67f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Index 0 hides the previous arrow, 2 hides the next arrow, and 1 shows both.
    /// </summary>
    private void RefreshPreAndNextActive(int index)
    {
        m_nextBtn.SetActive(true);
        m_preBtn.SetActive(true);

        if (index == 0)
        {
            m_preBtn.SetActive(false);
        }
        if (index == 2)
        {
            m_nextBtn.SetActive(false);
        }
    }

    /** 帧驱动 */
    private void Update()
    {
        // Checks at most every quarter second instead of every frame.
        m_timeCount += Time.deltaTime;

        if (m_timeCount > 0.25f)
        {
            m_timeCount = 0.0f;

            int centerIndex = 0;
            if (null != m_scrollViewCenterOnChild)
            {
                centerIndex = m_scrollViewCenterOnChild.centeredIndex;
            }

            // Redraws only when the centred group changes. Centred group 1 turns "[P1]" into "2"
            // in the header.
            if (m_curbattleIndex != centerIndex)
            {
                m_curbattleIndex = centerIndex;

                int index = Math.Min(m_curbattleIndex, 2);
                string str = GameConf.Instance.GetRandomTextByID(10000686);
                str = str.Replace("[P1]", (index + 1).ToString());
                m_battleIndexLab.SetText(new TotemString(str));

                RefreshTipsLight(index);
                RefreshPreAndNextActive(index);
            }
        }
    }

    /** 排序规则 */
    private static int MyComparisonFunc1(SoldierAttribute attr1, SoldierAttribute attr2)
    {
        // Descending by user_soldier_id. Equal ids return 0.
        int cmp = 0;
        // Puts a null entry before a non-null one, then sorts by user soldier id, descending.
        if (attr1 == null && attr2 == null)
        {
            return 0;
        }
        if (attr1 != null && attr2 == null)
        {
            return 1;
        }
        if (attr1 == null && attr2 != null)
        {
            return -1;
        }
        if (attr1.user_soldier_id < attr2.user_soldier_id)
        {
            cmp = 1;
        }
        else if (attr1.user_soldier_id > attr2.user_soldier_id)
        {
            cmp = -1;
        }
        else
        {
            cmp = 0;
        }
        return cmp;
    }

    /** 排序规则 */
    private static int MyComparisonFunc2(SoldierAttribute attr1, SoldierAttribute attr2)
    {
        // Descending by star rank; equal ranks fall back to user soldier id, descending.
        int cmp = 0;
        if (attr1 == null && attr2 == null)
        {
            return 0;
        }
        if (attr1 != null && attr2 == null)
        {
            return 1;
        }
        if (attr1 == null && attr2 != null)
        {
            return -1;
        }
        if ((int)attr1.base_attribute.star_rank < (int)attr2.base_attribute.star_rank)
        {
            cmp = 1;
        }
        else if ((int)attr1.base_attribute.star_rank > (int)attr2.base_attribute.star_rank)
        {
            cmp = -1;
        }
        else if (attr1.user_soldier_id > attr2.user_soldier_id)
        {
            cmp = -1;
        }
        else if (attr1.user_soldier_id < attr2.user_soldier_id)
        {
            cmp = 1;
        }
        return cmp;
    }

    /** 排序规则 战斗力 */
    private static int MyComparisonFunc3(HiccupPlayer.SoldierValue value1, HiccupPlayer.SoldierValue value2)
    {
        // Descending by attVaule; equal values compare as 0.
        int cmp = 0;

        if (value1.attVaule < value2.attVaule)
        {
            cmp = 1;
        }
        else if (value1.attVaule > value2.attVaule)
        {
            cmp = -1;
        }

        return cmp;
    }

    private static int MyComparisonFunc4(SoldierAttribute attr1, SoldierAttribute attr2)
    {
        // Nulls first, then descending by Power.
        int cmp = 0;
        if (attr1 == null && attr2 == null)
        {
            return 0;
        }
        if (attr1 != null && attr2 == null)
        {
            return 1;
        }
        if (attr1 == null && attr2 != null)
        {
            return -1;
        }
        if (attr1.Power < attr2.Power)
        {
            cmp = 1;
        }
        else if (attr1.Power > attr2.Power)
        {
            cmp = -1;
        }
        return cmp;
    }

    /** 播放语音 */
    public void PlayUISoundSelectSoldier()
    {
        // Plays the sound component on this object, if one is present.
        TotemUISound uiSound = transform.GetComponent<TotemUISound>();
        if (null != uiSound)
        {
            uiSound.PlaySound();
        }
    }

    /** 清空数据 */
    private void ClearData()
    {
        // Destroys the pooled cards, so the next load clones fresh ones. It also empties the slot
        // list and card index, but leaves PageIndex as it is.
        foreach (GameObject go in m_listItem)
        {
            Destroy(go);
        }
        m_listItem.Clear();
        m_battleList.Clear();
        m_listItemDic.Clear();

        m_curbattleIndex = 0;
    }

    private void OnDisable()
    {
        // Sends any changed lineup before the slot and card state is cleared.
        SendInstanceSetBattleArray();
        ClearData();
    }

    List<UnityEngine.Object> GetChildrensActive(Transform trans)
    {
        // Collects the direct children whose active flag is set, without searching deeper.
        List<UnityEngine.Object> v = new List<UnityEngine.Object>();
        int num = trans.GetChildCount();
        for (int i = 0; i < num; ++i)
        {
            Transform tf = trans.GetChild(i);
            if (tf != null && tf.active)
                v.Add(tf.gameObject);
        }
        return v;
    }
}
