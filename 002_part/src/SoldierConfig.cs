/*
 * Builds the paged list of soldier cards in the barracks. UpdateUserSoldierList orders soldier IDs
 * with the selected soldiers first, then the rest by star rank and ID. FillTable restarts the
 * InitCardList coroutine, which shows one page of cards from that order in a UITable, reusing a
 * pool of card objects and placing two cloned page buttons around them. PageUpAction and
 * PageDownAction move defaultIndex and refill the table, while Update keeps each card's selected
 * or new marker in step with the player data every frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SoldierConfig : EventMonoBehavior {

    private const string ITEM_NAME = "Item";
	public BarrackPage m_barrackPage;
    public GameObject m_demoObject;
    private List<UITable> tables;
    private GameObject PrePage;  // 上一页
    private GameObject NextPage; // 下一页
    /// <summary>
    /// Zero-based index of the page shown; InitCardList clamps it to the last page.
    /// </summary>
    private int defaultIndex = 0;
	/// <summary>
	/// Index into tables; every card and page button goes under the second UITable found among the
	/// children.
	/// </summary>
	private int mCurrentTableIndex = 1;
	public List<int> m_ListsoldierId = new List<int>();
    private List<GameObject> m_listCard = new List<GameObject>();
	
	private float defaultY = 110f;

    // Use this for initialization
    private void Awake() {
        tables = new List<UITable>(transform.GetComponentsInChildren<UITable>());
        if (tables.Count == 0) {
            HLog.LogError("UITable is not found in children");
            return;
        }
        // 创建两个功能按钮
        PrePage = Instantiate(m_demoObject) as GameObject;
        // The button is a card-prefab clone with every child hidden; only soldier_panel and
        // JumpBtn are switched back on below.
        int count = PrePage.transform.GetChildCount();
        for (int i = 0; i < count; i++) {
            Transform t = PrePage.transform.GetChild(i);
            t.gameObject.SetActive(false);
        }
        PrePage.SetActive(false);
        // With alphabetic sorting, the names Item000 and Item999 put the buttons before and after
        // the cards, which InitCardList names Item001 upward.
        tables[mCurrentTableIndex].sorting = UITable.Sorting.Alphabetic;
        PrePage.name = "Item000";
        PrePage.transform.parent = tables[mCurrentTableIndex].transform;
        PrePage.transform.localRotation = Quaternion.identity;
        PrePage.transform.localScale = Vector3.one;
        PrePage.transform.localPosition = Vector3.zero;
        Transform trans = PrePage.transform.Find("JumpBtn");       
		PrePage.transform.Find("soldier_panel").gameObject.SetActive(true);
        if (trans != null) {
            trans.gameObject.SetActive(true);
            UIEventListener.Get(trans.gameObject).onClick = PageUpAction;
            trans.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.PrePageStr).GetSystemString());
        }
        // NextPage is cloned from the finished PrePage, so it inherits the hidden children and the
        // visible panel; its JumpBtn is then pointed at PageDownAction and relabelled.
        NextPage = Instantiate(PrePage) as GameObject;
        NextPage.SetActive(false);
        NextPage.name = "Item999";
        NextPage.transform.parent = tables[mCurrentTableIndex].transform;
        NextPage.transform.localRotation = Quaternion.identity;
        NextPage.transform.localScale = Vector3.one;
        NextPage.transform.localPosition = Vector3.zero;
        trans = NextPage.transform.Find("JumpBtn");       
		
        if (trans != null) {
            UIEventListener.Get(trans.gameObject).onClick = PageDownAction;
            trans.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.NextPageStr).GetSystemString());
        }
    }

    void OnEnable() {

        // Each enable rebuilds the order and the current page, so changes to the player's soldiers
        // made while the list was hidden show up.
        RefreshSoldierList();
    }

    void OnDestroy() {
        // Pooled cards are owned by this component and are destroyed with it.
        foreach (GameObject go in m_listCard) {
            Destroy(go);
        }
        m_listCard.Clear();
    }

    /// <summary>
    /// Runs every frame over the whole pool, inactive cards included, applying the same marker rule
    /// as InitItem: the selected marker wins over the new marker, and neither shows otherwise.
    /// </summary>
    void Update() {
        foreach (GameObject go in m_listCard) {
            int id = go.GetComponent<ContentContainer>().id;
            UISprite spriteNew = go.transform.FindChild("Icon_AlreadyConf").GetComponent<UISprite>();
            if (GameController.Instance.GetLocalPlayer().SelectedSoldiers.Exists(x => x.userSoldierId == id)) {
				spriteNew.enabled = true;
                spriteNew.spriteName = "Icon_AlreadyConf";
                spriteNew.MakePixelPerfect();
            }else {
                SoldierAttribute attr = DataSaver.GetSoldierAttribute(id);
                if (attr != null && attr.is_New) {
					spriteNew.enabled = true;
					spriteNew.spriteName = "Icon_NEW";
	                spriteNew.MakePixelPerfect();
                } else {
                    spriteNew.enabled = false;
                }
            }
        }
    }
	
	public void UpdateUserSoldierList()//更新士兵列表并排序
	{
		// Selected soldiers come first in their selection order, skipping IDs of 0 or below; every
		// other owned soldier follows, sorted below.
		m_ListsoldierId.Clear();
        var soldiers = GameController.Instance.GetLocalPlayer().SelectedSoldiers;
        for (int i = 0; i < soldiers.Count; ++i) 
		{
            int userSoldierId = soldiers[i].userSoldierId;
            if (userSoldierId > 0) 
			{
                m_ListsoldierId.Add(userSoldierId);
				HLog.Log("===========soldier add========="+userSoldierId);
            }
        }
		
		//新加士兵排序 
		List<SoldierAttribute> TableSort = new List<SoldierAttribute>();
		foreach (SoldierAttribute attr in GameController.Instance.GetLocalPlayer().Soldiers.Values) 
		{
			if(m_ListsoldierId.Contains(attr.user_soldier_id) == false)
			{
				TableSort.Add(attr);
				HLog.Log("===========attr.soldier_id add========="+attr.soldier_id);
			}
		}
		// The second sort sets the final order: higher star rank first, and within a rank the
		// higher soldier_id first. For example, ranks 3, 5, 5 with IDs 7, 2, 9 come out as (5, 9),
		// (5, 2), (3, 7).
		TableSort.Sort(MyComparisonFunc1);//设置比较方式
		TableSort.Sort(MyComparisonFunc2);//设置比较方式
		
		for(int i = 0 ; i < TableSort.Count; i++)//添加入表
		{
			m_ListsoldierId.Add(TableSort[i].user_soldier_id);
		}
	}
	
	/// <summary>
	/// Orders by soldier_id descending; equal IDs return 0.
	/// </summary>
	static int MyComparisonFunc1(SoldierAttribute attr1, SoldierAttribute attr2)
	{
        int reslut = 0;
		
		//进行判断认为null的大小比较依据
        if (attr1 == null && attr2 == null) {
            return 0;
        }
        if (attr1 != null && attr2 == null) {
            return 1;
        }
        if (attr1 == null && attr2 != null) {
            return -1;
        }
		
		if ( attr1.soldier_id < attr2.soldier_id ) //当士兵id不同时
        {
			reslut = 1;
        }
        else if(attr1.soldier_id > attr2.soldier_id)
        {
			reslut = -1;
        }
		else
		{//当id相等时
			reslut = 0;
		}
		
        return reslut;
    }
	
	
	static int MyComparisonFunc2(SoldierAttribute attr1, SoldierAttribute attr2) //士兵星级
	{
        int reslut = 0;
	
		//进行判断认为null的大小比较依据
        if (attr1 == null && attr2 == null) {
            return 0;
        }
        if (attr1 != null && attr2 == null) {
            return 1;
        }
        if (attr1 == null && attr2 != null) {
            return -1;
        }
	
		// Returning 1 when attr1 has the lower star rank puts higher ranks first; equal ranks fall
		// through to soldier_id, also descending, and entries equal in both return 0.
		if ( (int)(attr1.base_attribute.star_rank ) < (int)(attr2.base_attribute.star_rank) ) //当星级 不同时
        {
			reslut = 1;
        }
        else if((int)(attr1.base_attribute.star_rank ) > (int)(attr2.base_attribute.star_rank))
        {
			reslut = -1;
        }
		else if(attr1.soldier_id > attr2.soldier_id)
		{//当星级相等就按id排序
			reslut = -1;
		}
		else if(attr1.soldier_id < attr2.soldier_id)
		{
			reslut = 1;
		}
        return reslut;
    }	

    public void RefreshSoldierList() {
        UpdateUserSoldierList();
		FillTable();
    }

    /// <summary>
    /// Builds the current page one card per frame. Yielding an int pauses for a single frame in
    /// Unity whatever its value, so yield return 4 also waits just one frame, letting the table lay
    /// out what was just added.
    /// </summary>
    IEnumerator InitCardList() {

        // 等待手动排序后重新显示
        yield return 1;

        UITable table = tables[mCurrentTableIndex];
        if (table.children.Count > 0) {
            UIScrollView sv = transform.GetComponent<UIScrollView>();
            if (sv != null) {
                sv.ResetPosition();
            }
        }
        PrePage.SetActive(false);
        NextPage.SetActive(false);

        // 计算页码
        int totalcount = GameController.Instance.GetLocalPlayer().Soldiers.Count;
        // Ceiling division: with 10 cards per page, 25 soldiers give (24 / 10) + 1 = 3 pages, and
        // 0 soldiers give (-1 / 10) + 1 = 1 because integer division truncates toward zero, so
        // there is always at least one page.
        int totalpage = (totalcount - 1) / GameUISettings.BarrackCardPerPage + 1;
        // Moves the page back when soldiers were removed since it was chosen.
        if (defaultIndex >= (totalpage - 1)) {
            defaultIndex = totalpage - 1;
        }
		
		if(m_barrackPage != null)
		{
			string strPageCount = string.Format("{0}{1}:{2}",GameConf.Instance.GetRandomTextByID(10000013),GameConf.Instance.GetRandomTextByID(10001113),totalcount);
			m_barrackPage.m_SoldierCount.GetComponent<TotemUILabel>().SetText(strPageCount);

			string pagestr = string.Format("{0}/{1}", defaultIndex + 1, totalpage);
			m_barrackPage.m_PageCount.GetComponent<TotemUILabel>().SetText(pagestr);
		}
        int beginIndex = defaultIndex * GameUISettings.BarrackCardPerPage;
        // The last page can be short: 25 soldiers at 10 per page on page index 2 give beginIndex
        // 20 and size 5.
        int size = Math.Min(totalcount - beginIndex, GameUISettings.BarrackCardPerPage);

        // 缓存创建
        int haveSize = m_listCard.Count;
        // All pooled cards are hidden first and only the first size of them are reused; new ones
        // are created when the page needs more than the pool holds, so the pool only grows.
        for (int i = 0; i < haveSize; i++) {
            m_listCard[i].SetActive(false);
        }

        for (int i = 0; i < size; i++) {
            GameObject go = null;
            if (i < haveSize) {
                go = m_listCard[i];
            } else {
                go = Instantiate(m_demoObject) as GameObject;
                go.AddComponent<ContentContainer>();
                m_listCard.Add(go);
            }
            go.SetActive(true);
            // Names run Item001, Item002 and so on, so alphabetic sorting keeps them in list order
            // between the page buttons.
            go.name = string.Format("{0}{1:000}", ITEM_NAME, i + 1);
            go.transform.parent = tables[mCurrentTableIndex].transform;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            GameObject icon1 = go.transform.Find("Icon_Info").gameObject;
            icon1.SetActive(true);
            int index = beginIndex + i;
            // The card's ContentContainer id is the user soldier ID that Update and the head click
            // handler read back; index is taken from m_ListsoldierId, so that list must have an
            // entry for every position counted from Soldiers.
            go.GetComponent<ContentContainer>().id = m_ListsoldierId[index];
			
            InitItem(go, index);
            tables[mCurrentTableIndex].repositionNow = true;
            tables[mCurrentTableIndex].keepWithinPanel = true;
            yield return 1;
        }

        // 等待创建
        yield return 4;

        bool bpre = true;
        bool bnext = true;
        // Previous is hidden on the first page, next on the last, and both when there is a single
        // page.
        if (totalpage > 1) {
            if (defaultIndex <= 0) {
                bpre = false;
            } else if (defaultIndex >= totalpage - 1) {
                bnext = false;
            }
        } else {
            bnext = bpre = false;
        }
        PrePage.SetActive(bpre);
        NextPage.SetActive(bnext);
        tables[mCurrentTableIndex].repositionNow = true;
        tables[mCurrentTableIndex].keepWithinPanel = true;

        yield return 4;

        m_barrackPage.m_soldierPage.collider.enabled = false;
        m_barrackPage.m_soldierPage.collider.enabled = true;
    }

    private void PageDownAction(GameObject go) {
        int totalcount = GameController.Instance.GetLocalPlayer().Soldiers.Count;
        int totalpage = (totalcount - 1) / GameUISettings.BarrackCardPerPage + 1;
        // Page changes are ignored at either end; otherwise the index moves by one and the page is
        // rebuilt without reordering the list.
        if (defaultIndex >= (totalpage - 1)) {
            return;
        }
        defaultIndex++;
        FillTable();
    }

    private void PageUpAction(GameObject go) {
        if (defaultIndex <= 0) {
            return;
        }
        defaultIndex--;
        FillTable();
    }

    void FillTable() {
        // Stopping first means a page change during a build abandons the old build instead of
        // letting two coroutines fill the same table.
        StopAllCoroutines();
        StartCoroutine(InitCardList());
    }

    /// <summary>
    /// Callback for the head icon load: with a loaded asset, it zeroes the top and right padding of
    /// the sprite named by the item's ID, switches the atlas material to the Unlit/Transparent
    /// Colored shader and shows the first sprite in the atlas. MakePixelPerfect runs whenever a
    /// sprite was passed, even if the atlas could not be found.
    /// </summary>
    public void OnAtlasLoaded(LoadingItem item, UnityEngine.Object _sprite) {
        if (_sprite != null) {
            UISprite sprite = (UISprite)_sprite;
            if (item != null) {
                GameObject mainAssetObject = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);
                if (mainAssetObject != null) {
                    UIAtlas atlas = mainAssetObject.GetComponent<UIAtlas>();
                    atlas.GetSprite(item.m_id).paddingTop = 0;
                    atlas.GetSprite(item.m_id).paddingRight = 0;
                    atlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
                    sprite.atlas = atlas;
                    if (atlas.spriteList.Count > 0) {
                        sprite.spriteName = atlas.spriteList[0].name;
                    }
                    sprite.enabled = true;
                }
            }
            sprite.MakePixelPerfect();
        }
    }

    void InitItem(GameObject go, int index) {
        SoldierAttribute attr = null;
		int userSoldierID = m_ListsoldierId[index];
		int key = userSoldierID;

        // Soldiers is keyed by user soldier ID, and an ID missing from it leaves the card
        // untouched.
        if (GameController.Instance.GetLocalPlayer().Soldiers.TryGetValue(key, out attr)) {
            UISprite icon = go.transform.FindChild("Icon/Icon").GetComponent<UISprite>();
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(icon, attr.base_attribute.SoldierHeadIcon, OnAtlasLoaded);
            SoldierBaseAttributeTemplate template = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(attr.soldier_id);
            UISprite icon2 = go.transform.FindChild("Bkg_Selected").GetComponent<UISprite>();
            // The frame sprite name is Head_ followed by the template's star rank as a number.
            icon2.spriteName = "Head_" + (int)(template.star_rank);


            UISprite icon3 = go.transform.FindChild("Attack_Type").GetComponent<UISprite>();
            // The attack type icon name ends in the hash code of attack_type, and the icon is
            // drawn at 73% of its pixel-perfect size.
            icon3.spriteName = "icon_attack" + attr.attack_type.GetHashCode().ToString();
            icon3.MakePixelPerfect();
            Vector3 vec = icon3.transform.localScale;
            vec *= 0.73f;
            icon3.transform.localScale = vec;
            TotemUILabel n = go.transform.FindChild("Level").GetComponent<TotemUILabel>();
            n.SetText(new TotemString("Lv" + attr.SoldierLevel.ToString(), Color.white));

            go.transform.FindChild("Score_name").GetComponent<TotemUILabel>().SetText(new TotemString(10000738, Color.white));

            TotemUILabel pow = go.transform.FindChild("Label_Blue").GetComponent<TotemUILabel>();
            pow.SetText(new TotemString(attr.Power.ToString(), Color.white));

            uiAttachment.Instance.ShowFireWindWaterEarthLogo(attr.soldier_id, go.transform.FindChild("EvolutionIcon").GetComponent<UISprite>());

            //卡兵信息
            FillCardStar(go, attr);

            // The marker starts as the selected icon and is switched to the new icon, or hidden,
            // below when the soldier is not selected.
            UISprite icon_Conf = go.transform.FindChild("Icon_AlreadyConf").GetComponent<UISprite>();
            icon_Conf.spriteName = "Icon_AlreadyConf";
            icon_Conf.enabled = true;
            icon_Conf.MakePixelPerfect();
            bool IsInBarrack = false;
            BarrackPage page = NGUITools.FindInParents<BarrackPage>(go);
            if (null != page) {
                IsInBarrack = true;
            }

            bool AlreadyInConf = false;
            var soldiers = GameController.Instance.GetLocalPlayer().SelectedSoldiers;
            for (int i = 0; i < soldiers.Count; ++i) {
                if (userSoldierID == soldiers[i].userSoldierId) {
                    AlreadyInConf = true;
                }
            }

			//士兵图标 是否 调用 icon_AlreadyCo 作为底图 分组显示
            if (!AlreadyInConf) {
                SoldierAttribute attr2 = null;
                if (GameController.Instance.GetLocalPlayer().Soldiers.TryGetValue(key, out attr2) && attr2.is_New) {
                    icon_Conf.enabled = true;
                    icon_Conf.spriteName = "Icon_NEW";
                    icon_Conf.MakePixelPerfect();
                } else {
                    icon_Conf.spriteName = "Icon_AlreadyConf";
                    icon_Conf.enabled = false;
                }
            }
			
			//当前界面为士兵详细且不在兵营界面时
            if ((RootScript.Instance.CurrentScreen == RootScript.SCREEN_STATE.SOLDIER_DETAIL && !IsInBarrack)) {
                GameObject icon1 = go.transform.Find("Icon_Info").gameObject;
                icon1.SetActive(false);
            }

            // The card's parent is the table and its parent the scroll view, so dragging a card
            // scrolls the list.
            go.transform.GetComponent<TotemUIDragPanelContents>().draggablePanel = go.transform.parent.parent.GetComponent<UIScrollView>();
        }
    }

    void FillCardStar(GameObject newItem, SoldierAttribute sa) {
        // Five star slots: those below star_count are lit, those below star_max are dark, and the
        // rest are hidden; star_count 2 and star_max 4 give two lit, two dark and one hidden.
        for (int i = 0; i < 5; ++i) {
            string starname = string.Format("Icon_StarLevel/Icon_Start{0}", i);
            Transform t = newItem.transform.Find(starname);
            if (t != null) {
                if (sa.base_attribute.star_count > i) {
                    t.gameObject.SetActive(true);
                    t.GetComponent<UISprite>().spriteName = GlobalDef.StarSmallString;
                } else if (sa.base_attribute.star_max > i) {
                    t.gameObject.SetActive(true);
                    t.GetComponent<UISprite>().spriteName = GlobalDef.StarSmallDarkString;
                } else {
                    t.gameObject.SetActive(false);
                }
            }
        }
    }
}
