/*
 * Shows several rank lists as tabs, each a scrollable table of rows built from a ranking list
 * cached on the local player, plus one extra row with the player's own ranking. Awake caches
 * transforms and wires the tab, jump, detail, snipe and close handlers. OnEnable opens a tab
 * through ShowPage, which may first clear the cache; OnPageLabelClick then either asks the server
 * for the list in chunks of mEachRefreshCount or draws from the cache. Update watches how far the
 * selected tab's panel has scrolled and calls FillNewTable to append the next chunk of rows
 * through CreateItem, with mMaxIndex recording the progress per type. Tapping a row moves the
 * shared detail and snipe buttons onto it; these open a player detail screen or a confirmation
 * box, and OnDisable resets the state and destroys the screen object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PNet;

/// <summary>
/// Driven by the Unity messages Awake, OnEnable, Update and OnDisable; because OnDisable destroys
/// the game object, hiding the screen ends this instance.
/// </summary>
internal class RankListScreen : EventMonoBehavior {
    #region rank screen unity inspector variable
    /// <summary>
    /// Template row cloned once per cached rank entry by FillNewTable, and filled by CreateItem.
    /// </summary>
    public GameObject m_RankDemo;
    /// <summary>
    /// Root of the player detail popup; Awake caches its transform in mUserDetailTrans, and the
    /// popup texts are only set when it is assigned.
    /// </summary>
    public GameObject m_UserDetailPop;
    /// <summary>
    /// Template card cloned for each soldier of the chosen player in FillUserDetailPop.
    /// </summary>
    public GameObject m_SoldierDemo;
    /// <summary>
    /// A single shared button that ShowPlayerDetailButton re-parents onto whichever row was tapped;
    /// ResetPageContent moves it back under mTrans before rows are destroyed so it is not destroyed
    /// with them.
    /// </summary>
    public Transform m_button_player_detail;
    /// <summary>
    /// Shared like m_button_player_detail, but only attached on the honour tab to rows of other
    /// players.
    /// </summary>
    public Transform m_button_snipe;
    #endregion

    private Transform mTrans; // This Rank List(mainobject child node) show all Rank Panel
    private Transform mUserDetailTrans; // User Detail Popup Window Transform
    private const string PAGE_NAME = "Page";
    private const string RANK_ITEM_NAME = "rank_item";
    private const string  USER_SOLDIER_STR = "Soldier";
    /// <summary>
    /// Vector3.one works as a "not captured yet" marker; Update replaces it with the selected
    /// panel's position on its first frame, and that single origin is then used for every tab.
    /// </summary>
    private Vector3 mPanelOrignPos = Vector3.one;
    /// <summary>
    /// Scroll distance per chunk: each further step of this size in Update lets one more block of
    /// mEachRefreshCount rows be filled.
    /// </summary>
    private float YMaxOffset = 610.0f ;
    /// <summary>
    /// Indexed by casting a rank type to int, so every type used must be below 8. It holds the
    /// highest chunk index already drawn, and -1 means none; OnDisable puts every tab back to -1.
    /// </summary>
    private int[] mMaxIndex = new int[] { -1, -1, -1, -1, -1, -1,-1,-1 };//store this ranklist now can write to which index
    /// <summary>
    /// Set by OnRankListItemClick from the row name, which carries the row's position in the cached
    /// list; the detail and snipe handlers use it to index that list.
    /// </summary>
    private int mCurrentSelectRankItemIndex = -1; // store which rank item is selected
    /// <summary>
    /// Captured in OnSnipeClick and sent by OnConfirmSnipeClick, so a confirm always targets the
    /// last player whose snipe box was opened.
    /// </summary>
    private int mCurrentSelectSnipePlayerID = -1; // store which rank player is selected to snipe 
   
    /// <summary>
    /// Tabs this screen handles; Awake, SetPageContent, ResetPageContent and OnDisable all loop
    /// over it, and each tab label is found as "Page" plus the type's integer value.
    /// </summary>
    private RANK_TYPE[] mCurrentRankTypes = new RANK_TYPE[] {RANK_TYPE.RANK_HONOUR,//72
												RANK_TYPE.RANK_PVP,//76
												RANK_TYPE.RANK_BUY,//76
                                                RANK_TYPE.RANK_RESOURCE_SUPPLY,
                                                RANK_TYPE.RANK_WORLD_BOSS
    };//76
	
    private IPNetPlayer localPlayer;
    /// <summary>
    /// Maps each tab type to its label object so OnPageLabelClick can turn a clicked object back
    /// into a rank type.
    /// </summary>
    private Dictionary<RANK_TYPE, GameObject> mPageLabels;//72

    /// <summary>
    /// RANK_INIT means no tab is selected; OnDisable and a forced refresh in ShowPage return it to
    /// that value.
    /// </summary>
    private RANK_TYPE mCurrentSelectedType = RANK_TYPE.RANK_INIT;
    /// <summary>
    /// Tab shown before the current one, whose label OnPageLabelClick dims and whose panel it
    /// hides.
    /// </summary>
    private RANK_TYPE mPreSeletedType = RANK_TYPE.RANK_INIT;
    /// <summary>
    /// Set at the end of ShowPage and cleared in OnDisable; OnEnable only opens a tab by itself
    /// while this is false.
    /// </summary>
    private bool isCalledFormShowPage = false;
    /// <summary>
    /// When true, closing the screen returns to the online PvP screen; the jump and close handlers
    /// reset it.
    /// </summary>
    public bool isFromPVPScreen = false;
    /// <summary>
    /// Latches true once CheckIsRankListRefreshNeed reports a due refresh, so that check reports
    /// true at most once until OnDisable clears it.
    /// </summary>
    private bool mIsRefreshListOnUpdateTime = false;
    /// <summary>
    /// Set before enabling to make OnEnable open the honour tab and ShowPage drop the cached lists.
    /// </summary>
    public bool needForceRefreshList = false;
    private RankListScreenCallback net_callback;

    /// <summary>
    /// One row per rank type, indexed by its integer value; SetLabelsForEachRankType puts the three
    /// text ids into the end time, description and jump description labels in that order.
    /// </summary>
    private int[] [] mLabelTextArray = new int [] [] {
        new int[]{ 10000426 , 10000000 , 10000000 } ,
        new int[]{ 10000425 , 10000438 , 10000427 } ,
        new int[]{ 10000426 , 10000428 , 10000429} ,
        new int[]{ 10000426 , 10000000 , 10000000} ,
        new int[]{ 10000426 , 10000000 , 10000000} ,
        new int[]{ 10000426 , 10000431 , 10000430} ,
        new int[]{ 10000426 , 10000433 , 10000432} ,
        new int[] {10001149, 10001148, 10001150},
    };
    
	/// <summary>
	/// Maximum entries per list; divided by mEachRefreshCount it gives the number of chunks, 100 /
	/// 10 = 10.
	/// </summary>
	public short mRankListLength = 100;
    public short mEachRefreshCount = 10;
	/// <summary>
	/// Per type count of requested chunks; OnPageLabelClick treats the value mRankListLength /
	/// mEachRefreshCount as "fully loaded" and skips the server request. OnEnable replaces this
	/// array with one of length 8.
	/// </summary>
	public int[] m_RequestIndex = new int[7];
    /// <summary>
    /// Chunk index limit computed in Awake; Update never fills a chunk at or above it, so with the
    /// defaults chunks 0 to 9 cover rows 0 to 99.
    /// </summary>
    private short mLimitedIndex = 10;

	private void Awake()
    {
        // Every later lookup goes through this child, so the screen needs a child named
        // "CachedScreenShow".
        mTrans = transform.FindChild( "CachedScreenShow" );
        if (null != m_UserDetailPop)
        {
            mUserDetailTrans = m_UserDetailPop.transform;
        }
        
        // The cast result is used for all cache reads in this class.
        localPlayer = pNet.Instance.GetLocalPlayer() as IPNetPlayer;

        #region page labels 
        mPageLabels = new Dictionary<RANK_TYPE, GameObject>();
        Transform PageLabels = mTrans.FindChild( "PageLabels" );
        for (int i = 0; i < mCurrentRankTypes.Length ;i++)
        {
            // Looks up "Page" plus the type value, e.g. "Page1"; the handler is added with +=, and
            // the mapping lets the click be resolved to a type.
            GameObject pageLabel = PageLabels.FindChild(PAGE_NAME + ((int)mCurrentRankTypes[i])).gameObject;//72
            if (null != pageLabel)
            {
                UIEventListener.Get(pageLabel).onClick += OnPageLabelClick;
                mPageLabels.Add(mCurrentRankTypes[i], pageLabel);
            }
        }
        #endregion

        // With the defaults, 100 / 10 = 10 chunks.
        mLimitedIndex = (short)(mRankListLength / mEachRefreshCount);

        // Must run after mTrans is set, since it reads labels beneath it.
        FillBasicLabelText();

        #region 
        // All jump buttons go to one handler that switches on the selected tab, not on which
        // button was pressed; the energy panel's button is wired in FillBasicLabelText.
        GameObject btn_jump = mTrans.FindChild("Content/Middle/pvp_ranklist/ButtonInfo/Button/Background").gameObject;
        UIEventListener.Get(btn_jump).onClick = OnbtnJumpClick;
        btn_jump = mTrans.FindChild("Content/Middle/honor_ranklist/ButtonInfo/Button/Background").gameObject;
        UIEventListener.Get(btn_jump).onClick = OnbtnJumpClick;

        btn_jump = mTrans.FindChild("Content/Middle/consume_ranklist/ButtonInfo/Button/Background").gameObject;
        UIEventListener.Get(btn_jump).onClick = OnbtnJumpClick;
        btn_jump = mTrans.FindChild("Content/Middle/world_boss_ranklist/ButtonInfo/Button/Background").gameObject;
        UIEventListener.Get(btn_jump).onClick = OnbtnJumpClick;

        // The detail and snipe buttons exist once each and move between rows, so their labels and
        // handlers are set up here just once.
        m_button_player_detail.FindChild("Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000463, Color.white));
        UIEventListener.Get(m_button_player_detail.FindChild("Button").gameObject).onClick = OnBtnPlayerDetailClick;

        m_button_snipe.Find("Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001380));
        UIEventListener.Get(m_button_snipe.Find("Button").gameObject).onClick = OnSnipeClick;

        if(mUserDetailTrans != null)
        {
            UIEventListener.Get(mUserDetailTrans.FindChild("Btn_Close").gameObject).onClick = OnUserDetailPopClose;
        }
        // The close button at the top of the screen.
        UIEventListener.Get( mTrans.FindChild( "BG/Top/Button" ).gameObject ).onClick = OnBtnCloseScreenClick;


        // The confirm box is looked up under the "View Popup_2" root and loaded from a prefab into
        // that root when absent; it stays hidden until OnSnipeClick. If the root is not found the
        // box stays null and snipe clicks show nothing.
        if (m_snipeConfirmBox == null)
        {
            GameObject  UIRoot = GameObject.Find("View Popup_2");
            if (UIRoot != null)
            {
                Transform box = UIRoot.transform.Find("SnipeConfirmBox");
                if (box != null)
                {
                    m_snipeConfirmBox = box.gameObject;
                    if (m_snipeConfirmBox != null)
                        m_snipeConfirmBox.SetActive(false);
                }else
                {
                    m_snipeConfirmBox = ResManager.Instance.LoadPrefab("SnipeConfirmBox", "View Popup_2");
                    if (m_snipeConfirmBox != null)
                        m_snipeConfirmBox.SetActive(false);
                }
            }
        }
    }
        #endregion

    private void OnEnable()
    {
        // Tells RootScript which screen is current so the back button can be handled.
        RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.RANK_LIST;// add this for back btn event
        // Each opening starts every tab's request counter at zero; OnPageLabelClick then decides
        // from the cache whether a request is needed.
        m_RequestIndex = new int[8];

        net_callback = new RankListScreenCallback(this);

        // A forced refresh always opens the honour tab; otherwise, unless ShowPage already ran,
        // the tab chosen by SetCurrentSelectedType opens, with honour as the fallback for
        // RANK_INIT.
        if (needForceRefreshList)
        {
            this.ShowPage(RANK_TYPE.RANK_HONOUR);
        }
        else if (!isCalledFormShowPage)
        {
            RANK_TYPE ranktype = mCurrentSelectedType;
            if (ranktype == RANK_TYPE.RANK_INIT) { ranktype = RANK_TYPE.RANK_HONOUR; }
            this.ShowPage(ranktype);
        }
        // Re-applies the confirm box labels and handlers on every opening; handlers are assigned
        // with =, so they do not pile up.
        InitSnipeConfirmBox();
        //Create ShowHonorRankLevelUpEffect
        if (uiAttachment.Instance.bIsHonorRankLevelUp)
        {
            // Plays the honour rank level up effect when uiAttachment has flagged one, using the
            // player's current honour rank.
            HonorRankLevelUp.Instance.ShowHonorRankLevelUp(pNet.Instance.GetLocalPlayer().GetHonorRank());
        }
    }

    /// <summary>
    /// Lets callers choose the tab that OnEnable opens when no forced refresh is pending and
    /// ShowPage has not run yet.
    /// </summary>
    public void SetCurrentSelectedType(RANK_TYPE type)
    {
        mCurrentSelectedType = type;
    }

    void Update()
    {
        // Runs every frame on the selected tab's scroll panel to decide whether another chunk of
        // rows should be drawn.
        Transform panel = GetPanelTrans(mCurrentSelectedType).FindChild("Draggable_Panel");
        if( Vector3.one == mPanelOrignPos )
        {
            mPanelOrignPos = panel.localPosition;
        }
        // Offset from the origin, shifted by 0.6 of a step. Example: at the origin the offset is
        // 0.6 * 610 = 366, 366 / 610 truncates to 0, and chunk 0 is drawn; after dragging up by
        // 244 the offset is 610, giving index 1 and rows 10 to 19.
        float yOrignOffset = panel.localPosition.y - (mPanelOrignPos.y - YMaxOffset * 0.6f);
        short index = (short)(yOrignOffset / YMaxOffset);//Calculate this scroll panel  now can show a mEachRefreshCount message
        // Only a chunk beyond the highest drawn one and below mLimitedIndex triggers a fill, so
        // each chunk is requested once per tab.
        if( index > mMaxIndex[ (int)mCurrentSelectedType ] && (index < mLimitedIndex))
        {
            mMaxIndex[ (int)mCurrentSelectedType ] = index;
            FillNewTable( mCurrentSelectedType );
        }

       
    }

	/*	Function is a tool method used to JUDGE if this one infomation need to refresh (client->server send a request to get latest infomation from server)
	*/
    private bool CheckIsRankListRefreshNeed() 
    {

        // Once a refresh has been reported it is not reported again until OnDisable clears the
        // latch.
        if (mIsRefreshListOnUpdateTime)
        {
            return false;
        }
        
        int current_server_time_stamp = GameController.Instance.GetCurrentGatewayServerTime(); 
		int rank_refresh_time_stamp = pNet.Instance.GetLocalPlayer().GetRankUpdateTime();

        int week_refresh_time_stamp = pNet.Instance.GetLocalPlayer().GetRankClearTime();

        HLog.Log("4444 : current_server_time_stamp value is " + current_server_time_stamp);
        HLog.Log("4444 : week_refresh_time_stamp value is " + week_refresh_time_stamp);
        HLog.Log("4444 :  Is daily refresh time over ? " + (rank_refresh_time_stamp - current_server_time_stamp));
        HLog.Log("4444 :  Is week refresh time over ? " + (week_refresh_time_stamp - current_server_time_stamp));
        // True when the server time has reached the player's rank update time, e.g. update stamp
        // 1000 and server time 1005 give -5, which counts as due.
        if ((rank_refresh_time_stamp - current_server_time_stamp) <= 0)
        {
            mIsRefreshListOnUpdateTime = true;
            return true;
        }
        return false;
    }

	/// <summary>
	/// Empties the row tables of every tab. Unity's Destroy takes effect at the end of the frame,
	/// so the child count stays the same while the loop runs and every index stays valid.
	/// </summary>
	private void ResetPageContent()
    {
        //Recycle Rank item and clear mTable's child
        for (int i = 0; i < mCurrentRankTypes.Length ; i++)
        {
            Transform page = GetPanelTrans(mCurrentRankTypes[i]);
            Transform table = null;
            if (null != page)
            {
                table = page.FindChild("Draggable_Panel/Table");

                if (null != table)
                {
                    for (int j = 0; j < table.GetChildCount(); j++)
                    {
                        // A row holding a shared button gets it moved back under mTrans first, or
                        // the button would be destroyed together with the row.
                        if (null != table.GetChild(j).FindChild("button_player_detail"))
                        {
                            m_button_player_detail.parent = mTrans ;
                        }
                        if (null != table.GetChild(j).Find("button_snipe"))
                        {
                            m_button_snipe.parent = mTrans;
                        }
                        
                        Destroy(table.GetChild(j).gameObject);
                    }
                }
            }
        }
    }
    
    /* 
    *@Method   : show this screen content to TopRankScreen
    *@Parm     : screen type 
    *
    */
    public void ShowPage( RANK_TYPE rank_type )
    {
        // The check latches, so at most one ShowPage per opening can trigger the timed refresh.
        bool needRefresh = CheckIsRankListRefreshNeed();// Judge is need refresh data
        if (needRefresh || needForceRefreshList)
        {
            // Clears the player's cached lists, zeroes the request counters and empties the tables
            // so every tab reloads from the server; resetting the selection to RANK_INIT also
            // stops OnPageLabelClick from trying to hide a previous tab.
            needForceRefreshList = false;
            localPlayer.ClearRankUserListInfoDic();

            for (int index = 0; index < m_RequestIndex.Length; index++)
            {
                m_RequestIndex[index] = 0;
            }
            mCurrentSelectedType = RANK_TYPE.RANK_INIT;
            ResetPageContent();
        }

        // Opens the tab as if its label were clicked, which means the 0.5 second click throttle in
        // OnPageLabelClick applies here too.
        OnPageLabelClick(mTrans.FindChild("PageLabels/Page" + (int)rank_type).gameObject);

        gameObject.SetActive(true);
        mTrans.gameObject.SetActive( true );
        isCalledFormShowPage = true;
    }

    /**
         * This method is to set the label color of the current label selected. 
         */
    public void SetPageContent()
    {
        //判断解锁模块数据是否获取到并且将其设置
        if (pNet.Instance.GetLocalPlayer().GetRankListMoudleUnlockInfo().Count == 0)
        {
            pNet.Instance.GetRankListUnlockMoudleInfoRequest();
            return;
        }
        for (int i = 0; i < mCurrentRankTypes.Length; i++)
        {
            Transform pageLabelTrans = mTrans.FindChild("PageLabels/Page" + (int)mCurrentRankTypes[i]);
            // Types missing from the unlock list count as unlocked, as CheckIsPageLabelUnlock
            // returns true for them.
            if (this.CheckIsPageLabelUnlock(mCurrentRankTypes[i]))
            {
                pageLabelTrans.gameObject.SetActive(true);
            }
            else
            {
                pageLabelTrans.gameObject.SetActive(false);
            }
            if (null != pageLabelTrans && mCurrentRankTypes[i] != mCurrentSelectedType)
            {
                SetPageLableState(pageLabelTrans, false);
            }
        }
    }

    /// <summary>
    /// Rounds the cached list length up to a whole number of chunks. Example: 23 entries with
    /// chunks of 10 give 23 / 10 = 2 plus 1 for the remainder 3, so 30 is returned; a missing or
    /// empty list gives 0.
    /// </summary>
    public short GetStartIndex(RANK_TYPE rank_type ) {
        short count = 0;
        IPNetPlayer localPlayer = pNet.Instance.GetLocalPlayer() as IPNetPlayer;

        List<RankListUserInfo> rankList = localPlayer.GetCachedRankListByRankType(rank_type);
        if (rankList != null)
        {
            count = (short)(rankList.Count / mEachRefreshCount);
            if (rankList.Count % mEachRefreshCount != 0)
            {
                count++;
            }
        }

        return (short)(count * mEachRefreshCount);
    }

    /// <summary>
    /// Sets the fixed texts once from Awake. Tab captions are set on fixed child names rather than
    /// by looping over mCurrentRankTypes.
    /// </summary>
    private void FillBasicLabelText()
    {
        mTrans.FindChild("BG/Top/Label_Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000421));
        #region page labels
        Transform PageLabels = mTrans.FindChild("PageLabels");
        PageLabels.FindChild("Page1/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000159));
        PageLabels.FindChild("Page2/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000422));
        PageLabels.FindChild("Page5/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000423));
        PageLabels.FindChild("Page6/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000424));
        PageLabels.FindChild("Page7/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001106));
        #endregion

        #region middle table panel button
        Transform TableTrans = mTrans.FindChild("Content/Middle");
        TableTrans.FindChild("consume_ranklist/ButtonInfo/Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000080, Color.white));
        TableTrans.FindChild("energy_ranklist/ButtonInfo/Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000403, Color.white));

        TableTrans.FindChild("honor_ranklist/ButtonInfo/Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000026, Color.white));
        TableTrans.FindChild("pvp_ranklist/ButtonInfo/Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000026, Color.white));

        TableTrans.FindChild("world_boss_ranklist/ButtonInfo/Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001133, Color.white));

        // The energy panel's jump button is wired here, not in Awake with the others.
        UIEventListener.Get(TableTrans.FindChild("energy_ranklist/ButtonInfo/Button/Background").gameObject).onClick = OnbtnJumpClick;

        #endregion

        #region User Detal Pop Window Text
        // A Unity object converts to false when null or destroyed, so the popup texts are only set
        // when the popup is assigned.
        if (m_UserDetailPop) {

            mUserDetailTrans.FindChild("TopTitle/Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000434, Color.blue));
            mUserDetailTrans.FindChild("Content/Label_Attack").GetComponent<TotemUILabel>().SetText(new TotemString(10000435, Color.green));
        }
        #endregion
    }


    /// <summary>
    /// Fills the info labels above the list for one tab from the mLabelTextArray row of that type,
    /// so a type value of 8 or more would fall outside the table.
    /// </summary>
    private void SetLabelsForEachRankType(RANK_TYPE rank_type)
    {
        Transform label_info = mTrans.FindChild("Content/Up/Label_Info");

        TotemUILabel label_tips = label_info.FindChild("label_tips").GetComponent<TotemUILabel>();
        // The extra tips label is shown only on the world boss tab.
        if (rank_type == RANK_TYPE.RANK_WORLD_BOSS)
        {
            label_tips.gameObject.SetActive(true);
            label_tips.SetText(new TotemString(10001147 , Color.yellow));
       }
        else
        {
            label_tips.gameObject.SetActive(false);
        }
        TotemUILabel end_time = label_info.FindChild("end_time").GetComponent<TotemUILabel>();
        TotemUILabel label_des = label_info.FindChild("label_des").GetComponent<TotemUILabel>();
        TotemUILabel label_des_jump = label_info.FindChild("label_des_jump").GetComponent<TotemUILabel>();

        end_time.SetText(new TotemString(mLabelTextArray[(int)rank_type][0], Color.yellow));
        label_des.SetText(new TotemString(mLabelTextArray[(int)rank_type][1], Color.white));
        label_des_jump.SetText(new TotemString(mLabelTextArray[(int)rank_type][2], Color.white));
    }

    /// <summary>
    /// Sets the icon and info labels at the top of a tab.
    /// </summary>
    public void FillRankTypePageContent( RANK_TYPE rank_type )
    {
        Transform mContent = mTrans.FindChild("Content/Up");// 72
        UISprite Icon_RankType = mContent.FindChild( "Icon_RankType" ).GetComponent<UISprite>();
        UISprite Icon_Energy = mContent.FindChild( "icon_energy" ).GetComponent<UISprite>();

        // The icon sprite name comes from the type value, but the world boss tab uses
        // "icon_game_1"; that override depends on the selected type, not the parameter.
        Icon_RankType.spriteName = "icon_game_" + ((int)rank_type);
        HLog.LogError(" icon_game.spriteName : " + Icon_RankType.spriteName + "  mCurrentSelectedType : " + mCurrentSelectedType);
        if (mCurrentSelectedType == RANK_TYPE.RANK_WORLD_BOSS)
        {
            Icon_RankType.spriteName = "icon_game_1";
        }
        Icon_RankType.MakePixelPerfect();
        Icon_RankType.transform.localScale *= 0.68f;
        //Show Energy Icon 
        if (rank_type == RANK_TYPE.RANK_RESOURCE_SUPPLY)
        {
            Icon_Energy.enabled = true;
        } else {
            Icon_Energy.enabled = false;
        }
        SetLabelsForEachRankType(rank_type);
    }

    /*
     * RankItem structure :Trophy + Name + Value+header
    */
    public void FillNewTable( RANK_TYPE rank_type)
    {
        // Asks for the player's own rank info on every fill, which FillSelfInfo uses for the
        // bottom row.
        pNet.Instance.GetUserRankInfo();
        if( null == m_RankDemo )
        {
            HLog.LogError("4444 : m_RankDemo is null,Please revalue it in inspector");
        }
        List<RankListUserInfo> rankList = localPlayer.GetCachedRankListByRankType(rank_type);
        // Without a cached list there is nothing to draw yet; the method returns before the
        // loading indicator is shown.
        if( rankList == null ){ return ;}
        Transform table = GetTable( rank_type );
        
        // Stops a chunk from being drawn twice. Example: with mMaxIndex 1 and chunks of 10, a
        // table of 10 rows passes and rows 10 to 19 are added, while a table of 20 rows returns at
        // once.
        if (table.GetChildCount() > mMaxIndex[(int)mCurrentSelectedType]*mEachRefreshCount)
        {
            return;
        }
        LoadingNotify.Instance.Show(true);

        if (mMaxIndex[(int)mCurrentSelectedType] < 0)
        {
            mMaxIndex[(int)mCurrentSelectedType] = 0;
        }
        // Stops at the end of the cached list, so a short list yields a partial last chunk.
        for (int i = mMaxIndex[(int)mCurrentSelectedType] * mEachRefreshCount, j = 0; i < rankList.Count && j < mEachRefreshCount; j++, i++)
        {
            //this is a bug fix.
            //bug description : if some user selects to READ the rank list after a list length has extend,i.e select to checkout which has 10 users after list length has extend, the 90 - 99 items will not get FILLED.
            //The List will  still OTHER 90 Items FILLED, But the  Items  are not RIGHT 
            if (mRankListLength == rankList[i].ranking + 1 && rankList.Count < mRankListLength)
            {
                continue;
            }

            GameObject rank_point = Instantiate(m_RankDemo) as GameObject;
            CreateItem(rank_type, rank_point, rankList[i]);

            // The "rank_item" + index name is parsed back by OnRankListItemClick to find the
            // cached entry, so it must match the list position i.
            rank_point.name = RANK_ITEM_NAME + i;
            rank_point.transform.parent = table;     
            rank_point.transform.localPosition = Vector3.zero;
            rank_point.transform.localRotation = Quaternion.identity;
            rank_point.transform.localScale = Vector3.one;
            // Removes the clone's own UIPanel so the row is drawn and clipped by the scroll view's
            // panel rather than by its own.
            UIPanel panel = rank_point.transform.GetComponent<UIPanel>();
            if (panel != null)
            {
                Destroy(panel);
            }
            table.GetComponent<UITable>().Reposition(); 
        }

        // Asks UITable to lay out all rows once more on its next update, after every row has been
        // added.
        table.GetComponent<UITable>().repositionNow = true;
        LoadingNotify.Instance.Show(false);
    }

    /// <summary>
    /// Fills the fixed row at the bottom with the local player's entry for the tab; RANK_INIT means
    /// the selected tab.
    /// </summary>
    public void FillSelfInfo( RANK_TYPE rank_type ) {
        if (rank_type == RANK_TYPE.RANK_INIT)
        {
            rank_type = mCurrentSelectedType;
        }

        List<UserRankInfo> selfRankInfo = localPlayer.GetSelfRankInfo();

        int ranking = -1;
        // Only the first self info entry with a matching type is used; with no self info at all,
        // the info is requested and the row stays as it is until this is called again.
        if (selfRankInfo != null && selfRankInfo.Count != 0) {
            for (int i = 0; i < selfRankInfo.Count; i++) {
                if (rank_type == selfRankInfo[i].rank_type) {
                    ranking = selfRankInfo[i].ranking;
                    HLog.LogError( " self_ranking   " + ranking );
                    RankListUserInfo userInfo = new RankListUserInfo();
                    int cached_ranking = -1;

                    // The shown ranking comes from the player's own entry in the cached list when
                    // present, not from the self info ranking.
                    List<RankListUserInfo> rankList = localPlayer.GetCachedRankListByRankType(rank_type);
                    if( rankList != null ){
                        for (int j = 0; j < rankList.Count; j++)
                        {
                            if (rankList[j].userID == localPlayer.GetPlayerId())
                            {
                                cached_ranking = rankList[j].ranking;
                                break;
                            }
                        }
                    }

                    // The world boss tab uses the self info ranking directly; other tabs fall back
                    // to 100 + 10 = 110 when the player is not in the cached list, so CreateItem
                    // sees 111, above any list length, and shows the unranked text.
                    if (mCurrentSelectedType == RANK_TYPE.RANK_WORLD_BOSS)
                    {
                        cached_ranking = ranking;
                    }else if( cached_ranking < 0 )
                    {
                        cached_ranking = mRankListLength + 10;
                    }

                    userInfo.ranking = (short)cached_ranking;
                    // The row's vip_level field carries the honour rank, which CreateItem uses for
                    // the honour icon and title.
                    userInfo.vip_level = (short)localPlayer.GetHonorRank();

                    userInfo.userID = localPlayer.GetPlayerId();
                    userInfo.userName = localPlayer.GetPlayerName();

                    userInfo.user_value = selfRankInfo[i].current_value;

                    GameObject self = mTrans.FindChild("Content/Down/self").gameObject;
                    // The self row is named "self", so tapping it fails the name parse in
                    // OnRankListItemClick and opens no detail buttons.
                    CreateItem(rank_type, self, userInfo);
                    break;

                }
            }
        }
		   else
		   {
				pNet.Instance.GetUserRankInfo();
		  }
    }

    /// <summary>
    /// Maps a rank type to its panel under Content/Middle; types outside the five cases map to an
    /// empty name.
    /// </summary>
    private Transform GetPanelTrans(RANK_TYPE rank_type)
    {
        string type = string.Empty;
        Transform panel = null;

        switch (rank_type)
        {
            case RANK_TYPE.RANK_HONOUR:
				type = "honor_ranklist";
                break;
		    case RANK_TYPE.RANK_PVP:
				type = "pvp_ranklist";
				break;
			case RANK_TYPE.RANK_BUY:
				type = "consume_ranklist";
				break;
            case RANK_TYPE.RANK_RESOURCE_SUPPLY:
                type = "energy_ranklist";
                break;
            case RANK_TYPE.RANK_WORLD_BOSS:
                type = "world_boss_ranklist";
                break;
            default:break;
        }
        panel = mTrans.FindChild("Content/Middle/" + type);
        return panel;
    }

	/// <summary>
	/// Returns the tab's row table, or null when its panel has no such child.
	/// </summary>
	private Transform GetTable( RANK_TYPE rank_type )
    {
        Transform panel = GetPanelTrans(rank_type);

        Transform table = panel.FindChild("Draggable_Panel/Table");

        // The origin is only recorded here while it equals Vector3.zero.
        if (Vector3.zero == mPanelOrignPos)
        {
            mPanelOrignPos = panel.localPosition;
        }
        if (null != table)
        {
            return table;
        }
        return null;
	}

    /// <summary>
    /// Fills one row (list row or self row) from a user entry: rank badge, change arrow, honour
    /// icon and name, and value.
    /// </summary>
    private void CreateItem(RANK_TYPE rank_type ,GameObject rank_item, RankListUserInfo userInfo ) {
        Transform mRank_item = rank_item.transform;
        IPNetPlayer localPlayer = pNet.Instance.GetLocalPlayer() as IPNetPlayer;
        int CurrentListLength = 0; // store each rank list current length 
      
        // The list length used to decide "unranked" is the cached list length, or 100 when nothing
        // is cached.
        if (localPlayer.GetCachedRankListByRankType(rank_type) != null) {
            CurrentListLength = localPlayer.GetCachedRankListByRankType(rank_type).Count;
        } else
        {
            CurrentListLength = mRankListLength;
        }
      
        #region Top Three - Background

        UISprite ranknum = mRank_item.FindChild("ranking/bkg").GetComponent<UISprite>();
            TotemUILabel ranknum_label = mRank_item.FindChild("ranking/label").GetComponent<TotemUILabel>();

			// Rankings are zero-based, so ranking 0 is shown as 1.; only ranks 1 to 3 get a
			// highlight_1 to highlight_3 badge.
			int rankingRank = (userInfo.ranking + 1);
            ranknum.enabled = false;

			if (1 <= rankingRank && rankingRank <= 3) {
				ranknum.spriteName = "highlight_" + rankingRank;
                ranknum.enabled = true;
			}
        HLog.LogError("  ranking : " + rankingRank + "  CurrentListLength : " + CurrentListLength);
        // On the world boss tab ranking -1 shows the unranked text and -2 shows a special text
        // with the third badge; any other value is shown as a number.
        if (mCurrentSelectedType == RANK_TYPE.RANK_WORLD_BOSS)
        {

            if (userInfo.ranking == -1)
            {
                ranknum_label.SetText(new TotemString(10000439, Color.yellow));
            ranknum.enabled = false;
        }
         else if (userInfo.ranking == -2)
        {
            ranknum.spriteName = "highlight_3"; 
            ranknum.enabled = true;
            ranknum_label.SetText(new TotemString(10001152 ,Color.green));
        }else 
        {
                    ranknum_label.SetText(new TotemString(rankingRank.ToString() + ".",Color.white));
        }
        }
        else if( rankingRank >CurrentListLength )
        {
            ranknum_label.SetText( new TotemString( 10000439, Color.yellow ) );
            ranknum.enabled = false;
        }
        else
        {
            ranknum_label.SetText( new TotemString( rankingRank.ToString() + ".",Color.white ) );
        }

		#endregion

        #region   The middle of item : Circle Image - Image

        UISprite icon_rank_change = mRank_item.FindChild( "increment/Sprite" ).GetComponent<UISprite>();
		TotemUILabel label_change = mRank_item.FindChild( "increment/label" ).GetComponent<TotemUILabel>();
        TotemUILabel label_change_noChange = mRank_item.FindChild("increment/label_nochange").GetComponent<TotemUILabel>();
      // A change of 0 shows the no-change label; a negative change shows the decrease icon with
      // its absolute value in red, e.g. -3 shows 3, and a positive one shows the increase icon in
      // green.
      int icon_int = userInfo.increment;
      
		bool bHasChanged = false;
        if (icon_int == 0)
        {
            bHasChanged = false;
		} else {
			bHasChanged = true;
      string strLableString = string.Empty;

        if (icon_int < 0)
        {
				icon_int = -icon_int;
                icon_rank_change.spriteName = "icon_decrease";
                strLableString = TotemTools.Color_string( icon_int.ToString(),Color.red);
        } else
        {
                icon_rank_change.spriteName = "icon_increase";
                strLableString = TotemTools.Color_string(icon_int.ToString(),Color.green);
        }
        label_change.SetText(new TotemString(strLableString));
		} 

        // Unranked rows show none of the change indicators.
        if (rankingRank > CurrentListLength)
        {
            icon_rank_change.enabled = false;
            label_change.enabled = false;
			label_change_noChange.enabled = false;
        } else
        {
        icon_rank_change.enabled = bHasChanged;
        label_change.enabled = bHasChanged;
			label_change_noChange.enabled = !bHasChanged;
        }
        #endregion

        #region   The  up left of item : honor_rank_icon - honor_rank_text
        int honor_rank_level = userInfo.vip_level;
      
        UISprite honor_icon = mRank_item.FindChild( "honor_icon" ).GetComponent<UISprite>();
        honor_icon.spriteName = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, honor_rank_level);

        TotemUILabel HonorAndName = mRank_item.FindChild( "HonorAndName" ).GetComponent<TotemUILabel>( );
        string honor_rank_string = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.TITLE, honor_rank_level);
        string userName = userInfo.userName;
        // The local player's name is green and others yellow, each followed by the honour title in
        // angle brackets.
        if (userInfo.userID == pNet.Instance.GetLocalPlayer().GetPlayerId())
        {
            HonorAndName.SetText(new TotemString(userName, Color.green) + new TotemString("<" + honor_rank_string + ">", Color.white));
        }
        else
        {
            HonorAndName.SetText(new TotemString(userName, Color.yellow) + new TotemString("<" + honor_rank_string + ">", Color.white));
        }
        #endregion

        #region The Right of item :Gold icon - Value
        UISprite sprite_value = mRank_item.FindChild( "Info/Icon/Sprite" ).GetComponent<UISprite>();
        TotemUILabel label_value = mRank_item.FindChild( "Info/Label" ).GetComponent<TotemUILabel>();
        Transform trans_label_des_pvp = mRank_item.FindChild("Info/Label_des_pvp");
        TotemUILabel label_des_pvp = mRank_item.FindChild("Info/Label_des_pvp").GetComponent<TotemUILabel>();

        string strValue = userInfo.user_value.ToString();
        // World boss values get a text prefix; only the PvP tab shows the extra description, and
        // other tabs clear it.
        if (rank_type == RANK_TYPE.RANK_WORLD_BOSS)
        {
            strValue = GameConf.Instance.GetRandomTextByID(10001153) + strValue;
        }
        label_value.SetText(new TotemString(strValue , Color.white) );
        if (rank_type == RANK_TYPE.RANK_PVP)
        {
            label_des_pvp.SetText(new TotemString(10000437, Color.white));
        }
        else
        {
            label_des_pvp.SetText(new TotemString(string.Empty));
        }
        SetRankDetailInfo( sprite_value, rank_type );
        #endregion

        // The click handler is added with +=; what the click does depends on the row's name, see
        // OnRankListItemClick.
        UIEventListener.Get( rank_item ).onClick += OnRankListItemClick;
        // Lets a drag that starts on a row scroll the tab's list.
        mRank_item.GetComponent<UIDragScrollView>().scrollView = GetPanelTrans(rank_type).FindChild("Draggable_Panel").GetComponent<UIScrollView>();
        rank_item.SetActive( true );

    }

    /// <summary>
    /// Picks the value icon for a row; -1 cast to PRODUCT_TYPE stands for "no product icon".
    /// </summary>
    private void SetRankDetailInfo(UISprite sprite_value, RANK_TYPE rank_type)
    {
        PRODUCT_TYPE product_type = (PRODUCT_TYPE)(-1);
        sprite_value.enabled = true;
        switch (rank_type)
        {
            case RANK_TYPE.RANK_HONOUR:
                product_type = PRODUCT_TYPE.PRODUCT_HONOR;
                break;
            // The PvP and world boss tabs show no value icon.
            case RANK_TYPE.RANK_PVP:
                sprite_value.enabled = false;
                break;
            case RANK_TYPE.RANK_BUY:
                product_type = PRODUCT_TYPE.PRODUCT_CRYSTAL;
                break;
            case RANK_TYPE.RANK_RESOURCE_SUPPLY:
                product_type = PRODUCT_TYPE.PRODUCT_RESOURCE_SUPPLY;
                break;
            case RANK_TYPE.RANK_WORLD_BOSS:
                sprite_value.enabled = false;
                break;
            default: break;
        }

        if (product_type != (PRODUCT_TYPE)(-1) )
        {
            // Crystal uses a fixed sprite name; the other products take theirs from the general
            // atlas helper.
            if (product_type != PRODUCT_TYPE.PRODUCT_CRYSTAL)
            {
                sprite_value.spriteName = TotemSpriteHelper.NGUI_GetResourceNameInGeneralAtlas(product_type);
            }
            else
            {
                sprite_value.spriteName = "resource_diamond";
            }
        }
        sprite_value.MakePixelPerfect();

    }

    /// <summary>
    /// Handles a tab click: resolves the type, loads the list from the server or cache, updates the
    /// self row and swaps the active label and panel.
    /// </summary>
    private void OnPageLabelClick(GameObject pageLabel)
    {
        // Any open detail or snipe button is hidden first, so it never stays on a row from another
        // tab.
        ShowPlayerDetailButton(null, false);

        float TIMESTAMP_BETWEEN_CLICKS = 0.5f;
        // Clicks less than 0.5 s after the last accepted one are ignored, e.g. a click at 3.2 s
        // after one at 3.0 s; calls made through ShowPage count as clicks too.
        if (Time.time - m_pagelabel_click_time < TIMESTAMP_BETWEEN_CLICKS)
        {
            return;
        }
        m_pagelabel_click_time = Time.time;

        if (null != pageLabel)
        {
            for (int j = 0; j < mCurrentRankTypes.Length; j++)
            {
                // A label that is not in mPageLabels leaves the selection unchanged.
                if (mPageLabels.ContainsKey( mCurrentRankTypes[j] ) && mPageLabels[ mCurrentRankTypes[j] ] == pageLabel)
                {
                    mPreSeletedType = mCurrentSelectedType;
                    mCurrentSelectedType = mCurrentRankTypes[j];
                }
            }
        }

        List<RankListUserInfo> rankList = localPlayer.GetCachedRankListByRankType(mCurrentSelectedType);
        // A non-empty cache marks the tab as fully loaded, so no request is sent; the world boss
        // tab is never treated as cached.
        if (rankList != null && rankList.Count != 0 && mCurrentSelectedType != RANK_TYPE.RANK_WORLD_BOSS)
        {
            m_RequestIndex[(int)mCurrentSelectedType] = mRankListLength / mEachRefreshCount;
        }


        int maxRequestCount = mRankListLength / mEachRefreshCount;
        // Otherwise all chunks are requested at once: with the defaults 10 requests at offsets 0,
        // 10, ..., 90 with 10 entries each. The world boss list is cleared first so it is always
        // reloaded.
        if (maxRequestCount != m_RequestIndex[(int)mCurrentSelectedType] || mCurrentSelectedType == RANK_TYPE.RANK_WORLD_BOSS)
        {
            if (mCurrentSelectedType == RANK_TYPE.RANK_WORLD_BOSS)
            {
                pNet.Instance.GetLocalPlayer().ClearWorldBossRankList();
                m_RequestIndex[(int)mCurrentSelectedType] = 0;
            }
            LoadingNotify.Instance.Show(true);
            for (int i = 0; i < maxRequestCount; i++) {
                int index = i * mEachRefreshCount;
                pNet.Instance.GetRankListFromServer(mCurrentSelectedType, (short)index, mEachRefreshCount);
            }

        }
        else
        {
            // Only the cached branch fills the header and tab states here.
            FillRankTypePageContent(mCurrentSelectedType);
            SetPageContent();
        }
        FillSelfInfo(mCurrentSelectedType); // request self user info


        Transform pageLabels = mTrans.FindChild("PageLabels");//72
        Transform CachedPageTrans = null;

        // The previous tab's label is dimmed and shifted to x 25, and its panel hidden, before the
        // new one is set up.
        if (RANK_TYPE.RANK_INIT != mPreSeletedType)
        {
            CachedPageTrans = pageLabels.FindChild(PAGE_NAME + ((int)mPreSeletedType));//72
			SetPageLableState(CachedPageTrans, false);
			CachedPageTrans.localPosition = new Vector3( 25, CachedPageTrans.localPosition.y, 0);
        
            GetPanelTrans(mPreSeletedType).gameObject.SetActive(false);
        }

        // The selected label is highlighted at x 0 and its panel shown.
        CachedPageTrans = pageLabels.FindChild(PAGE_NAME + ((int)mCurrentSelectedType));//72
        SetPageLableState(CachedPageTrans,true);
        CachedPageTrans.localPosition = new Vector3( 0, CachedPageTrans.localPosition.y, 0);

        GetPanelTrans(mCurrentSelectedType).gameObject.SetActive(true);

  
        mPreSeletedType = mCurrentSelectedType;
		
		
    }

    /// <summary>
    /// Returns the unlock flag of the first matching module; a type not listed counts as unlocked.
    /// </summary>
    private bool CheckIsPageLabelUnlock(RANK_TYPE rank_type)
    {
        List<RankListUnlockMoudleInfo> ModuleListInfo = pNet.Instance.GetLocalPlayer().GetRankListMoudleUnlockInfo();
        for (int i = 0; i < ModuleListInfo.Count; i++)
        {
            if (ModuleListInfo[i].MoudleType == rank_type)
            {
                return ModuleListInfo[i].isUnlock;
            }
        }
        return true;
    }

    /// <summary>
    /// Recolours a tab label by prefixing an NGUI colour tag and tints the tab sprite white when
    /// active, grey otherwise.
    /// </summary>
    private void SetPageLableState(Transform pageLabelTrans, bool isActive)
    {
		Color white = Color.white;
		Color gray = Color.grey;
        if (null != pageLabelTrans)
        {
            TotemUILabel label = pageLabelTrans.FindChild("Label").GetComponent<TotemUILabel>();
            UISprite sprite = pageLabelTrans.FindChild(PAGE_NAME).GetComponent<UISprite>();
            String color = string.Empty;
            Color color_spr = Color.white;
            if (isActive)
            {
                color = "[ffd926]";
                color_spr = white;
            }
            else
            {
                color = "[b97d25]";
                color_spr = gray;
            }
            string temp = null;
            // A text that already has brackets and is longer than one tag is taken to start with
            // an earlier tag of the same 8 character length, which is cut off. Example:
            // "[b97d25]Name" becomes "Name" and then "[ffd926]Name".
            if (label.GetText().Contains("[") && label.GetText().Contains("]") && (label.GetText().Length > "[ffd926]".Length))
            {
                temp = label.GetText().Substring("[ffd926]".Length);
            }
            else
            {
                temp = label.GetText();
            }
            label.SetText(new TotemString(color + temp));
            sprite.color = color_spr;
        }
    }

    /// <summary>
    /// Goes to the screen related to the selected tab, whichever jump button was pressed.
    /// </summary>
    private void OnbtnJumpClick(GameObject btnJump)
    {
        isFromPVPScreen = false;
        switch (mCurrentSelectedType)
        {
            case RANK_TYPE.RANK_HONOUR:
            case RANK_TYPE.RANK_PVP:
                this.gameObject.SetActive(false);
                RootScript.Instance.PvpOnlineScreen.SetActive(true);
                break;
            case RANK_TYPE.RANK_BUY:
                // The buy tab needs the summon module; while it is locked the unlock condition is
                // shown and the screen stays open.
                if (!UnlockMoudleManager.Instance.Is_SummonUnlock())
                {
                    uiAttachment.Instance.ShowUnlockCondition(eGameSystemType.eGST_Summon, eGameMoudleType.eGMT_Summon);
                    return;
                }
                this.gameObject.SetActive(false);
                if (null != RootScript.Instance)
                {
                    RootScript.Instance.OnOpenMallScreen(0);
                }
                break;
            case RANK_TYPE.RANK_RESOURCE_SUPPLY:

                #region Skip To Offline PvP
                this.gameObject.SetActive(false);
                RootScript.Instance.PvPOfflineScreen.SetActive(true);
                #endregion

                break;
            // The world boss tab keeps this screen open and shows the award screen for that
            // ranking.
            case RANK_TYPE.RANK_WORLD_BOSS:
                #region World Boss
                gameObject.SetActive(true);
                uiAttachment.Instance.ShowWorldBossRankAwardScreen();
                #endregion
                break;
            default:break;
        }
    }

    /// <summary>
    /// Resets the selected label and panel, flags, rows, shared buttons and scroll state, then
    /// destroys the screen object.
    /// </summary>
    void OnDisable()
    {
        Transform pageLabels = mTrans.FindChild("PageLabels");//72
        Transform CachedPageTrans = null;

        if (RANK_TYPE.RANK_INIT != mCurrentSelectedType)
        {
            CachedPageTrans = pageLabels.FindChild(PAGE_NAME + ((int)mCurrentSelectedType));//72
            SetPageLableState(CachedPageTrans, false);
            CachedPageTrans.localPosition = new Vector3( 25, CachedPageTrans.localPosition.y, 0);
            GetPanelTrans(mCurrentSelectedType).gameObject.SetActive(false);
        }
        mCurrentSelectedType = RANK_TYPE.RANK_INIT;
        isCalledFormShowPage = false;
        mIsRefreshListOnUpdateTime = false;

        this.ResetPageContent();
        ShowPlayerDetailButton(null, false);

        // Each tab's fill progress goes back to -1, its drag panel to y -70 and its clip range y
        // to 0.
        for (int r = 0; r < mCurrentRankTypes.Length ;r++ )
        {
            mMaxIndex[(int)mCurrentRankTypes[r]] = -1;

            Transform panel = GetPanelTrans(mCurrentRankTypes[r]);
            if (null != panel)
            {
                Transform drag_panel = panel.FindChild("Draggable_Panel");
                //Reset panel's y position
                {
                    Vector3 pos = drag_panel.localPosition;
                    pos.y = -70;//72
                    drag_panel.localPosition = pos;
                }

                //Reset panel's ClipRange
                UIPanel cilp_panel = drag_panel.GetComponent<UIPanel>();
                Vector4 v = cilp_panel.clipRange;
                v.y = 0;
                cilp_panel.clipRange = v;

            }
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Reads the list index from the row name, e.g. "rank_item12" gives 12; a name without that
    /// prefix becomes empty, the parse fails and only an error is logged.
    /// </summary>
    private void OnRankListItemClick( GameObject rank_item )
    {
        GameController.Instance.PlayUISoundSelectItem();
        int iTemp = 0;
        string strName = rank_item.name;
        strName = strName.StartsWith(RANK_ITEM_NAME) ? strName.Substring(RANK_ITEM_NAME.Length) : string.Empty;
        if (int.TryParse(strName, out iTemp))
        {
            mCurrentSelectRankItemIndex = iTemp;
            ShowPlayerDetailButton(rank_item,true);
        }
        else
        {
            HLog.LogError( "4444 : Int32 TryParse Error" );
        }
    }

    /// <summary>
    /// Fills the detail popup from the cached entry at the given index, so the index must lie
    /// within the selected tab's cached list.
    /// </summary>
    private void FillUserDetailPop( int index )
    {
        List<RankListUserInfo> rankList = localPlayer.GetCachedRankListByRankType(mCurrentSelectedType);

        //Icon Image
        UISprite Icon = mUserDetailTrans.FindChild("Content/Icon").GetComponent<UISprite>();
        TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(Icon, GameController.Instance.GetPlayerHeadIconName(rankList[index].head_pic));
        Icon.MakePixelPerfect();

        //Level Info
        TotemUILabel Label_LV = mUserDetailTrans.FindChild("Content/LV_Info/LV").GetComponent<TotemUILabel>();
        Label_LV.SetText(new TotemString( rankList[index].userLevel.ToString() ,Color.white));

        //Honor Icon
        UISprite Honor_Icon = mUserDetailTrans.FindChild("Content/honor_rank/Icon_rank").GetComponent<UISprite>();
        Honor_Icon.spriteName = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, rankList[index].vip_level);

        //Honor Title
        TotemUILabel Label_Honor_Rank = mUserDetailTrans.FindChild("Content/Label_VIPLevel").GetComponent<TotemUILabel>();
        Label_Honor_Rank.SetText(new TotemString( 10000436 , Color.white ) + new TotemString(":" + uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.TITLE, rankList[index].vip_level), Color.white));

        //Honor Value
        TotemUILabel Label_Honor_Value = mUserDetailTrans.FindChild("Content/Label_Honor").GetComponent<TotemUILabel>();
        Label_Honor_Value.SetText(new TotemString( 10000159 , Color.white ) + new TotemString( ":" + rankList[index].honor_value.ToString() , Color.white ));

        //Player Name
        TotemUILabel Label_Name = mUserDetailTrans.FindChild("Content/Label_Name").GetComponent<TotemUILabel>();
        Label_Name.SetText(new TotemString(rankList[index].userName ,Color.yellow));

        //Player Information
        Transform Table = mUserDetailTrans.FindChild("Panel/Table");
        // One soldier card is cloned per soldier of the player; OnUserDetailPopClose destroys
        // these cards when the popup closes.
        for (int i = 0; i < rankList[index].soldierInfos.Count ; ++i)
        {
            GameObject rank_item = Instantiate(m_SoldierDemo) as GameObject;
            rank_item.name = USER_SOLDIER_STR + i;
            rank_item.transform.parent = Table;
            rank_item.transform.localPosition = Vector3.zero;
            rank_item.transform.localRotation = Quaternion.identity;
            rank_item.transform.localScale = Vector3.one;

            InitSoldierList(rank_item, rankList[index].soldierInfos[i].soldier_id, rankList[index].soldierInfos[i].soldier_level);
            rank_item.SetActive( true );
        }
        Table.GetComponent<UITable>().repositionNow = true;
        m_UserDetailPop.SetActive(true);
    }

    #region Soldier List Function Method
    /// <summary>
    /// Called when a soldier icon's atlas finishes loading: sets zero top and right padding on the
    /// sprite named by the item id, switches the atlas shader, assigns the atlas and shows its
    /// first sprite.
    /// </summary>
    public void OnAtlasLoaded(LoadingItem item,UnityEngine.Object _sprite)
    {
        if (_sprite != null)
        {
            UISprite sprite = (UISprite)_sprite;
            if (item != null)
            {
                GameObject asset = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);
                if (asset != null)
                {
                    UIAtlas atlas = asset.GetComponent<UIAtlas>();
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
            sprite.MakePixelPerfect();
        }
    }

    //Soldier List Function Method
    //This function is used to init soldier list item
    private void InitSoldierList(GameObject InstantObject, int soldierID, int SoldierLV)
    {
        SoldierAttribute soldierAtt = GameConf.Instance.GetSoldierAttributeByIDAndLevel(soldierID, SoldierLV);

        UISprite Icon = InstantObject.transform.FindChild("Icon/Icon").GetComponent<UISprite>();
        TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(Icon, soldierAtt.base_attribute.SoldierHeadIcon, OnAtlasLoaded);

        UISprite Bkg = InstantObject.transform.FindChild("Bkg_Selected").GetComponent<UISprite>();
        SoldierBaseAttributeTemplate soldierTemplate = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(soldierID);
        Bkg.spriteName = "Quality_" + ((int)soldierTemplate.star_rank);

        UISprite sprite_attack_type = InstantObject.transform.FindChild("Attack_Type").GetComponent<UISprite>();
        sprite_attack_type.spriteName = "icon_attack" + soldierAtt.attack_type.GetHashCode().ToString();
        sprite_attack_type.MakePixelPerfect();
        Vector3 scale = sprite_attack_type.transform.localScale;
        scale = scale * 0.73f;
        sprite_attack_type.transform.localScale = scale;

        TotemUILabel Level = InstantObject.transform.FindChild("Level").GetComponent<TotemUILabel>();
        Level.SetText(new TotemString("Lv" + soldierAtt.SoldierLevel, Color.white));

        TotemUILabel Crystal_Number = InstantObject.transform.FindChild("Label_Blue").GetComponent<TotemUILabel>();
        Crystal_Number.SetText(new TotemString( soldierAtt.money_create_soldier.ToString() , Color.blue ) );

        // This method's name is ShowFireWindWaterEarthLogo
        uiAttachment.Instance.ShowFireWindWaterEarthLogo(soldierID, InstantObject.transform.FindChild("EvolutionIcon").GetComponent<UISprite>());

        //Star level
        int start_count = soldierAtt.base_attribute.star_count;
        // Hides the stars from star_count up to index 4, e.g. a star count of 3 hides Icon_Start3
        // and Icon_Start4.
        for (int i = start_count; i < 5; ++i)
        {
            UISprite sprite = InstantObject.transform.FindChild("Icon_StarLevel/Icon_Start" + i).GetComponent<UISprite>();
            sprite.enabled = false;
        }

        //Icon - 布阵
        UISprite go_AlreadyConf = InstantObject.transform.FindChild("Icon_AlreadyConf").GetComponent<UISprite>();
        go_AlreadyConf.enabled = false;

        //禁用召唤
        GameObject go_Info = InstantObject.transform.Find("Icon_Info").gameObject;
        go_Info.SetActive(false);


        //给脚本添加碰撞
        BoxCollider boxCollider = InstantObject.GetComponent<BoxCollider>();
        if (boxCollider == null)
        {
            boxCollider = InstantObject.AddComponent<BoxCollider>();
        }
        // Ensures the card has a collider of a fixed size with z -11 so it can receive presses.
        boxCollider.center = new Vector3(boxCollider.center.x, boxCollider.center.y, -11);
        boxCollider.size = new Vector3(173, 242, 1);

        //添加 ContentContainer
        ContentContainer container = InstantObject.GetComponent<ContentContainer>();
        if (container == null)
        {
            container = InstantObject.AddComponent<ContentContainer>();
        }
        // The container stores the soldier id and its power value, which OnSoldierClick passes to
        // the info popup.
        container.id = soldierID;


        SoldierBaseInfo baseInfo = GameConf.Instance.GetSoldierBaseInfoFromIDAndLevel(soldierID, SoldierLV);
        container.extraValue = (int)SoldierAttribute.GetPower(baseInfo.soldier_id, baseInfo.soldier_level, baseInfo.skill1_lv, baseInfo.skill2_lv, 0, 0, 0, 0, 0, 0);
        
        //注册事件
        UIEventListener.Get(InstantObject).onPress = OnSoldierClick;
    }

    /// <summary>
    /// Bound to onPress, so state is true on press and false on release, and the info popup follows
    /// it.
    /// </summary>
    private void OnSoldierClick(GameObject go, bool state)
    {
        ContentContainer container = go.GetComponent<ContentContainer>();
        if (container != null && uiAttachment.Instance != null)
        {
            uiAttachment.Instance.ShowInfoPopUp(PRODUCT_TYPE.PRODUCT_SOLDIER, container.id, container.extraValue, string.Empty, Input.mousePosition, state);
        }
    }

    #endregion 
    /// <summary>
    /// Hides the popup and destroys its soldier cards so the next FillUserDetailPop starts with an
    /// empty table.
    /// </summary>
    private void OnUserDetailPopClose(GameObject btnClose)
    {
        m_UserDetailPop.SetActive(false);
        Transform Table = mUserDetailTrans.FindChild("Panel/Table");
        for (int i = 0; i < Table.GetChildCount(); ++i)
            Destroy(Table.GetChild(i).gameObject);
    }

    /// <summary>
    /// Always hides both shared buttons first, so calling it with null or false simply clears them.
    /// </summary>
    private void ShowPlayerDetailButton(GameObject rank_item, bool activeValue)
    {
        m_button_player_detail.gameObject.SetActive( false );
        m_button_snipe.gameObject.SetActive(false);

        if (!activeValue || null == rank_item  )
        {
            return;
        }
        m_button_player_detail.gameObject.SetActive( activeValue );
        // The detail button becomes a child of the tapped row at x 175, so it scrolls with the
        // row.
        m_button_player_detail.parent = rank_item.transform;

        Vector3 position = Vector3.zero;
        position.x += 175;
        m_button_player_detail.localPosition = position;
        m_button_player_detail.localRotation = Quaternion.identity;
        m_button_player_detail.localScale = Vector3.one;

        // Snipe is offered only on the honour tab and not on the player's own row; it relies on
        // mCurrentSelectRankItemIndex already being set for this row.
        if ( mCurrentSelectedType == RANK_TYPE.RANK_HONOUR)
        {
            List<RankListUserInfo> rankList = pNet.Instance.GetLocalPlayer().GetCachedRankListByRankType(mCurrentSelectedType);
            if (pNet.Instance.GetLocalPlayer().GetPlayerId() != rankList[mCurrentSelectRankItemIndex].userID)
            {
                m_button_snipe.gameObject.SetActive(activeValue);
                m_button_snipe.parent = rank_item.transform;

                Vector3 position1 = Vector3.zero;
                position1.x += 180;
                m_button_snipe.localPosition = position1;
                m_button_snipe.localRotation = Quaternion.identity;
                m_button_snipe.localScale = Vector3.one;

            }
            else
            {
                m_button_snipe.gameObject.SetActive(false);

            }
        }else
        {
            m_button_snipe.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Opens the detail screen from the cached player info when present; otherwise requests it and
    /// shows the loading indicator.
    /// </summary>
    private void OnBtnPlayerDetailClick(GameObject btnDetail)
    {
        ShowPlayerDetailButton(null, false);

        List<RankListUserInfo> rankList = localPlayer.GetCachedRankListByRankType(mCurrentSelectedType);
        int userid = rankList[mCurrentSelectRankItemIndex].userID;

        //judge whether dictionary container the player info
        if (pNet.Instance.GetLocalPlayer().GetDicRankPlayerInfo().ContainsKey(userid))
        {
            if (RootScript.Instance.RankDetailScreen != null)
            {
                RootScript.Instance.m_RankDetailScreen.transform.GetComponent<RankPlayerDetailScreen>().SetRankPlayerData(pNet.Instance.GetLocalPlayer().GetDicRankPlayerInfo()[userid]);
                RootScript.Instance.m_RankDetailScreen.SetActive(true);
            }
        }else
        {
            pNet.Instance.SendRankPlayerInfoRequest(userid);
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(true);
            }
        }
    }

    /// <summary>
    /// Leaves the screen for the screen it came from; deactivating triggers OnDisable, which
    /// destroys this object.
    /// </summary>
    private void OnBtnCloseScreenClick(GameObject btnClose)
    {
        SpringPanel spring = GetPanelTrans(mCurrentSelectedType).FindChild("Draggable_Panel").GetComponent<SpringPanel>();
        // The close is ignored while the list's spring animation is still running.
        if (null != spring && spring.enabled)
        {
            return;
        }

        // World boss opened from the activity screen goes back to the boss activity; otherwise the
        // PvP flag chooses between the online PvP screen and the main screen.
        if (RootScript.Instance.PreScreen == RootScript.SCREEN_STATE.ACTIVITY_SCREEN && mCurrentSelectedType == RANK_TYPE.RANK_WORLD_BOSS)
        {
            if (null != RootScript.Instance)
            {
                RootScript.Instance.OpenActivityScreen(ACTIVITY_TYPE.BOSS);
            }
            this.gameObject.SetActive(false);
        }
        else
        {
            if (isFromPVPScreen)
            {
                isFromPVPScreen = false;
            if (null != RootScript.Instance && null != RootScript.Instance.PvpOnlineScreen)
            {
                RootScript.Instance.PvpOnlineScreen.SetActive(true);
            }
            this.gameObject.SetActive(false);
        }
        else
        {
                RootScript.Instance.MainScreenShow();
                transform.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Set up in Awake, shared by OnSnipeClick, InitSnipeConfirmBox and the confirm and cancel
    /// handlers.
    /// </summary>
    private GameObject m_snipeConfirmBox = null;

    /// <summary>
    /// Time of the last tab click accepted by OnPageLabelClick.
    /// </summary>
    private float m_pagelabel_click_time = 0;

    /// <summary>
    /// Stores the target from the selected row and shows the confirm box.
    /// </summary>
    private void OnSnipeClick(GameObject go)
    {
        ShowPlayerDetailButton(null, false);

        List<RankListUserInfo> rankList = pNet.Instance.GetLocalPlayer().GetCachedRankListByRankType(mCurrentSelectedType);

        mCurrentSelectSnipePlayerID = rankList[mCurrentSelectRankItemIndex].userID;
        string targetUserName = rankList[mCurrentSelectRankItemIndex].userName;

        if (null != m_snipeConfirmBox)
        {
            m_snipeConfirmBox.SetActive(true);
            string label = new TotemString(10001379).GetSystemString();
            // The message template's [P0] is replaced with the snipe diamond cost and [P1] with
            // the target's name.
            m_snipeConfirmBox.transform.Find("Content").GetComponent<TotemUILabel>().SetText(new TotemString(label.Replace("[P0]", pNet.Instance.GetLocalPlayer().GetSnipeDiamondCost().ToString()).Replace("[P1]", targetUserName)));
        }
    }

    public void InitSnipeConfirmBox()
    {
        if (null != m_snipeConfirmBox)
        {
            m_snipeConfirmBox.transform.Find("Title").GetComponent<TotemUILabel>().SetText(new TotemString( 10001380 , Color.blue ) );

            Transform Button = m_snipeConfirmBox.transform.Find("ConfirmBtn");
            if (null != Button)
            {
                Button.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000642)); 
                UIEventListener.Get(Button.gameObject).onClick = OnConfirmSnipeClick;
            }
            Button = m_snipeConfirmBox.transform.Find( "CancelBtn" );
            if (null != Button)
            {
                Button.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001298)); 
                UIEventListener.Get(Button.gameObject).onClick = OnCancelSnipeClick;
            }
        }

    }

    /// <summary>
    /// Starts a snipe unless one has already begun; with fewer crystals than the snipe cost the
    /// mall is opened instead.
    /// </summary>
    public void OnConfirmSnipeClick(GameObject  go)
    {
        if (false == pNet.Instance.IsSnipeBegin())
        {
            if(pNet.Instance.GetLocalPlayer().GetMoney(PRODUCT_TYPE.PRODUCT_CRYSTAL) < pNet.Instance.GetLocalPlayer().GetSnipeDiamondCost())
            {
                uiAttachment.Instance.ToMall();
            }else
            {
                pNet.Instance.SendSnipeStartGameRequest( mCurrentSelectSnipePlayerID, 0 );
            }
        }
        else
        {
            HLog.LogError("Snipe Battle Has Begun!");
        }
    }

    /// <summary>
    /// Only hides the box; the captured target id stays until the next snipe click.
    /// </summary>
    public void OnCancelSnipeClick(GameObject go)
    {
        if (null != m_snipeConfirmBox)
        {
            m_snipeConfirmBox.SetActive(false);
        }
    }
}
