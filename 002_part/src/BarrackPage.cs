/*
 * A Unity screen where the player fills five soldier slots and three magic slots for battle, on
 * either a soldier tab or a magic tab. Awake finds the slot objects and attaches their drag, drop
 * and click handlers. OnEnable calls ShowBarrackPage, which registers the unlock listener, builds
 * the tabs, shows lock states and draws the soldier slots. Drops and clicks change the local
 * player's SelectedSoldiers list, redraw the affected slots through InitConfSoldiers, and then
 * call CheckBattleConfIsChange, which sends a save request when the selection differs from stored
 * battle config 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PNet;
using UnityEngine;

public class BarrackPage : EventMonoBehavior, IUnlockMoudleUnit
{
	/// <summary>
	/// Tab identifiers. ShowBarrackPage turns UNKNOWN into SOLDIER_LABEL, and ShowMainUI sets
	/// m_PreLabel back to UNKNOWN.
	/// </summary>
	public enum PAGE_LABEL
	{
		UNKNOWN			= 0,
		SOLDIER_LABEL	= 1,
		MAGIC_LABEL		= 2,
	}
	
	/// <summary>
	/// Prefix of the slot object names Item0 to Item4. OnDrop and OnClick cut off this many
	/// characters and parse the rest as the slot index, so "Item3" becomes "3" and then 3.
	/// </summary>
	private const string ITEM_NAME = "Item";

	public GameObject	m_Middle;
	public GameObject	m_soldierPage;
	public GameObject	m_magicPage;
	
	/// <summary>
	/// Maps a tab object's name to the page it shows. Awake fills it with exactly the keys
	/// "tab_soldier" and "tab_talent", so OnTabClick throws KeyNotFoundException for a tab with any
	/// other name.
	/// </summary>
	private Dictionary<string, GameObject> m_list = new Dictionary<string, GameObject>();
	
	/// <summary>
	/// The highlighted tab. OnTabClick compares against it to skip repeat clicks and to turn off
	/// the old tab's highlight and page.
	/// </summary>
	private GameObject	m_selectedTab = null;
	private BarrackPageCallback	m_callback;

	public GameObject		m_popUpCamera;
	public	bool			fromPowerSpringScreen = false;
	
	/// <summary>
	/// InitPageLabel reads m_CurrentLabel to choose the first tab, and OnTabClick rewrites it. Each
	/// tab switch copies the old value into m_PreLabel.
	/// </summary>
	public PAGE_LABEL	m_CurrentLabel = PAGE_LABEL.SOLDIER_LABEL;
	public PAGE_LABEL	m_PreLabel = PAGE_LABEL.UNKNOWN;
	
	// ****************************锁定功能**********************************//
	private bool						m_isPeiZhiUnlock = true;			//根据锁定信息判断士兵大厅配置功能是否解锁
	/// <summary>
	/// Set by OnUnlockMoudleEvent. When it is false, InitPageLabel hides the magic tab and forces
	/// the soldier label.
	/// </summary>
	private bool						m_isMofaUnlock = true;
	
	/// <summary>
	/// Both are found in Awake. ShowPageTips writes nothing unless both are non-null.
	/// </summary>
	public GameObject					m_PageCount{get;set;}
	public GameObject					m_SoldierCount{get;set;}
	
	/// <summary>
	/// ShowBarrackPage calls RegisterUnlockEvenListener every time the page is shown. This flag
	/// keeps the handler from being registered twice and lets OnDisable or OnDestroy unregister it,
	/// whichever runs first.
	/// </summary>
	private	bool						m_isUnlockRegistered = false;		//是否已经成功注册监听器

	private TotemUIDraggableCircle	totemDraggableCircle;

	/// <summary>
	/// Stays false while ShowBarrackPage runs, so the OnTabClick call inside InitPageLabel never
	/// takes its early return for the already-selected tab.
	/// </summary>
	private bool	mInitCompleted = false;
	
	//=====================================================================//
	// 重载基类函数
	//=====================================================================//
	
	// 函数: RegisterUnlockEvenListener
	// 作用: 对士兵大厅界面下各个功能项的锁定信息进行注册、绑定
	// 参数: 无
	// 返回: 是否注册成功
	public bool RegisterUnlockEvenListener()
	{
		// Returns true only on the first call after an unregister. The same OnUnlockMoudleEvent
		// handler is registered for both the configuration module and the magic module.
		if(m_isUnlockRegistered == false)
		{
			UnlockMoudleManager.Instance.RegisterListener( 
					eGameSystemType.eGST_Barrack, eGameMoudleType.eGMT_Barrack_PeiZhi, new UnlockMoudleHandler(OnUnlockMoudleEvent) );
			UnlockMoudleManager.Instance.RegisterListener(
					eGameSystemType.eGST_Barrack, eGameMoudleType.eGMT_Barrack_Magic, new UnlockMoudleHandler(OnUnlockMoudleEvent) );
			
			m_isUnlockRegistered = true;
			
			return true;
		}
		
		return false;
	}
	
	public void OnDestroy()
	{
		// If OnDisable has already unregistered, this call finds the flag false and returns false
		// without side effects.
		UnregisterUnlockEvenListener();
	}
	
	// 函数: UnregisterUnlockEvenListener
	// 作用: 当士兵大厅界面退出时注销解锁信息监听器
	// 参数: 无
	// 返回: 是否注销成功
	public bool UnregisterUnlockEvenListener()
	{
		if(m_isUnlockRegistered == true)
		{
			// The new delegate wraps the same method and instance. In C#, such a delegate compares
			// equal to the one that was registered.
			UnlockMoudleManager.Instance.UnregisterListener( new UnlockMoudleHandler(OnUnlockMoudleEvent) );
			m_isUnlockRegistered = false;
			
			return true;
		}
		
		return false;
	}
	
	void OnDisable()
	{
		// OnDisable unregisters and OnEnable registers again through ShowBarrackPage, so repeated
		// hide and show cycles stay balanced.
		if(m_isUnlockRegistered == true)
		{
			UnlockMoudleManager.Instance.UnregisterListener( new UnlockMoudleHandler(OnUnlockMoudleEvent) );
			m_isUnlockRegistered = false;
		}
	}
	
	// 函数: OnUnlockMoudleEvent
	// 作用: 注册监听后，士兵大厅界面下各个项的解锁信息有所变化时被调用的事件处理函数
	// 参数: 
	//		eventType	- 解锁信息的变化类型
	// 		systemType	- 该解锁类型所属的系统类型
	//		moudleType	- 内容被修改的具体解锁模块类型
	//		islock		- 该解锁内容的解锁状态（true：锁定；false：解锁）
	// 返回: 无
	public void OnUnlockMoudleEvent( UnlockMoudleEventType eventType, eGameSystemType systemType, 
										eGameMoudleType moudleType, bool islock )
	{
		// Only events for the two barrack modules change state, and each flag is stored as the
		// inverse of islock. InitPageLabel reads m_isMofaUnlock only when the page is next shown,
		// so a change while the page is open does not alter the visible tabs.
		if( systemType == eGameSystemType.eGST_Barrack )	// 当事件所属的系统类型为士兵大厅界面
		{
			if( moudleType == eGameMoudleType.eGMT_Barrack_PeiZhi )			//士兵大厅配置
			{
				m_isPeiZhiUnlock = !islock;
				
				if( eventType == UnlockMoudleEventType.eUMET_Change )
				{
				}
			}
			else if( moudleType == eGameMoudleType.eGMT_Barrack_Magic )		//士兵大厅魔法
			{
				m_isMofaUnlock = !islock;
				
				if( eventType == UnlockMoudleEventType.eUMET_Change )
				{
				}
			}
		}
	}
	//=====================================================================//
	
	// Use this for initialization
	void Awake ()
	{
		// The popup camera is needed at the end of Awake, where drag panels are given its camera.
		// If the lookup by path fails, RootScript's popup camera is used instead, further down.
		m_popUpCamera = GameObject.Find("View Popup/View Camera");
		if (m_popUpCamera == null)
		{
			HLog.LogError("[CTX]!!!!NULL");	
		}
		
		// init text
		this.transform.FindChild("Middle/tab_soldier/Label").GetComponent<TotemUILabel>().SetText(
			new TotemString(10000013, Color.yellow));
		// The tab and title labels get localized text by ID, some with a fixed color.
		this.transform.FindChild("Middle/tab_talent/Label").GetComponent<TotemUILabel>().SetText(
			new TotemString(10000014, Color.yellow));
		this.transform.FindChild("BG/Top/Label_Title").GetComponent<TotemUILabel>().SetText(
			new TotemString(10000010));
		this.transform.FindChild("Middle/Conf_Train_Detail/Conf_Soldiers/Label_Tip").GetComponent<TotemUILabel>().SetText(
			new TotemString(10000584,Color.grey));
		// add pages to list
		m_list.Add("tab_soldier", m_soldierPage);
		// These keys must equal the tab object names that OnTabClick receives.
		m_list.Add("tab_talent", m_magicPage);
		
		// tabs
		UIEventListener.Get(this.transform.FindChild("Middle/tab_soldier").gameObject).onClick += OnTabClick;
		// Both tabs share OnTabClick, which tells them apart by object name.
		UIEventListener.Get(this.transform.FindChild("Middle/tab_talent").gameObject).onClick += OnTabClick;
		
		Transform tf_halo = this.transform.FindChild("DemoSoldier/Bkg_Selected").transform;
		// Prepares the five soldier slots. Each slot gets a non-magic ContentContainer and a drag
		// component that is enabled only when the slot holds an id above 0. SelectedSoldiers needs
		// at least five entries.
		for(int i=0; i<5; i++)
		{
			Transform conf_item = this.transform.FindChild("Middle/Conf_Train_Detail/Conf_Soldiers/"+ITEM_NAME+i).transform;
			if(conf_item != null)
			{
				ContentContainer container = conf_item.gameObject.GetComponent<ContentContainer>();
				if(container == null ) 
				{
					container = conf_item.gameObject.AddComponent<ContentContainer>();
				}
				// This first value is a soldier id. InitConfSoldiers, run at the end of
				// ShowBarrackPage, overwrites it with the user soldier id, and OnDrop relies on
				// that value.
				container.id = GameController.Instance.GetLocalPlayer().SelectedSoldiers[i].soldierId;
				container.bMagic = false;
				
				TotemUIDragableObject script = conf_item.gameObject.AddComponent<TotemUIDragableObject>();
				script.bDragable = container.id > 0;
				// Dropping a dragged slot onto nothing calls OnClick, which empties that slot, so
				// dragging a soldier out removes it.
				script.SetDropNullCallBack(OnClick);
			}
		}
		
		// magic
		for(int i=0; i<3; i++)
		{
			// The three magic slots are flagged bMagic, so OnDrop ignores them, and they are never
			// draggable.
			Transform item = this.transform.FindChild("Middle/Conf_Train_Detail/Conf_Magics/"+ITEM_NAME+i).transform;
			if(item != null)
			{
				ContentContainer container = item.gameObject.GetComponent<ContentContainer>();
				if(container == null ) 
				{
					container = item.gameObject.AddComponent<ContentContainer>();
				}
				
				container.bMagic = true;
				
				TotemUIDragableObject script = item.gameObject.AddComponent<TotemUIDragableObject>();
				script.bDragable = false;
			}
		}
		
		// ---- soldier -----
		GameObject[] SoldierItems = GameObject.FindGameObjectsWithTag("soldier_item") ;
		// Uses "=" rather than "+=", so any earlier click or drop handler on these listeners is
		// replaced.
		for(int i = 0; i < SoldierItems.Length; i ++)
		{
			UIEventListener uiEventListener	= UIEventListener.Get(SoldierItems[i]);
			uiEventListener.onClick = OnClick;
			uiEventListener.onDrop = OnDrop;
		}
		
		m_PageCount		= transform.Find("Middle/Soldier_Page").gameObject;
		m_SoldierCount	= transform.Find("Middle/Soldier_Number").gameObject;
		
		if (m_popUpCamera == null)
		{
			m_popUpCamera = RootScript.Instance.m_viewPopupCamera;
		}
		
		TotemUIDragPanelContents[]	draggingPanels = this.gameObject.GetComponentsInChildren<TotemUIDragPanelContents>();
		// Every drag panel under this page drags through the popup camera.
		if(draggingPanels.Length > 0)
		{
			for(int i=0; i<draggingPanels.Length; i++)
			{
				draggingPanels[i].camera_for_dragging_object = m_popUpCamera.camera;
			}
		}
	}

	void Start()
	{
		// The main 3D scene is hidden while this page is shown.
		if (RootScript.Instance.m_main_3d_sense != null)
			RootScript.Instance.m_main_3d_sense.SetActive(false);
		
		// Start runs once per component, so the back button gets exactly one handler.
		UIEventListener.Get(this.transform.FindChild("BG/Top/Button").gameObject).onClick += OnBtnBackClick;
	}
	
	void ShowPageTips()
	{
		if(m_SoldierCount != null && m_PageCount != null)
		{
			int count = GameController.Instance.GetLocalPlayer().Soldiers.Count;
			// Integer division truncates toward zero. With 8 cards per page: 9 soldiers give 8/8+1
			// = 2 pages, 8 give 7/8+1 = 1, and 0 give -1/8+1 = 1. The page text always starts at
			// page 1.
			int page = (count - 1) / GameUISettings.BarrackCardPerPage + 1;
			string tmp = string.Format("{0}{1}:{2}", GameConf.Instance.GetRandomTextByID(10000013),GameConf.Instance.GetRandomTextByID(10001113),count);
			m_SoldierCount.GetComponent<TotemUILabel>().SetText(tmp);
			
			tmp = string.Format("{0}/{1}",1, page);
			m_PageCount.GetComponent<TotemUILabel>().SetText(tmp);
		}
	}
	
	void OnEnable()
	{
		// A one-shot flag, cleared before use, that opens the magic tab. Only this branch
		// refreshes the page and count labels.
		if(fromPowerSpringScreen)
		{
			fromPowerSpringScreen = false;
			ShowPageTips();

			ShowBarrackPage(PAGE_LABEL.MAGIC_LABEL);
		}
		else
		{	
			ShowBarrackPage(PAGE_LABEL.SOLDIER_LABEL);
		}
		
		TutorialPostMessage();
	}
	
	public void TutorialPostMessage()
	{
		// Posts a TutorialScreenEvent with a fixed step value every time the page is enabled.
		int tempStep = 3;
		PostMessage(new TutorialScreenEvent(tempStep));
	}
	
	/// <summary>
	/// Activates Middle, shows or hides the magic tab according to the unlock flag, refreshes both
	/// halos, and then selects the tab for m_CurrentLabel through OnTabClick.
	/// </summary>
	void InitPageLabel()
	{
		//init left toggle
		m_Middle.SetActive(true);
		
		//士魂未解，隐藏魔法总开关界面
		if(m_isMofaUnlock == false)
		{
			// Even when OnEnable asked for MAGIC_LABEL, a locked magic tab sends the player to the
			// soldier tab.
			m_Middle.transform.FindChild("tab_talent").gameObject.SetActive(false);
			//如士魂未解，默认展示士兵页面
			m_CurrentLabel = PAGE_LABEL.SOLDIER_LABEL;
		}
		else
		{
			m_Middle.transform.FindChild("tab_talent").gameObject.SetActive(true);
		
			// SetTabTalentHalo below then sets this halo from the list of newly unlocked magic.
			m_Middle.transform.FindChild("tab_talent/Halo").gameObject.SetActive(false);
		}
		
		
		GameObject go1 = m_Middle.transform.FindChild("tab_soldier").gameObject;
		GameObject go2 = m_Middle.transform.FindChild("tab_talent").gameObject;
		
		SetTabSoldierHalo();
		SetTabTalentHalo();
		
		// Turns off the other tab's highlight and swaps which drag area is active before
		// OnTabClick shows the page.
		if(m_CurrentLabel == PAGE_LABEL.SOLDIER_LABEL)
		{
			m_selectedTab = go1;
			
			go2.transform.FindChild("Selected").GetComponent<UISprite>().enabled = false;
			transform.FindChild("DragArea_Magic").gameObject.SetActive(false);
			transform.FindChild("DragArea_Soldier").gameObject.SetActive(true);
			m_magicPage.transform.FindChild("List_Magic").GetComponent<MagicConfig>().Init();
			OnTabClick(go1);
		}
		else
		{
			m_selectedTab = go2;
			
			go1.transform.FindChild("Selected").GetComponent<UISprite>().enabled = false;
			transform.FindChild("DragArea_Soldier").gameObject.SetActive(false);
			transform.FindChild("DragArea_Magic").gameObject.SetActive(true);
			OnTabClick(go2);
		}
		
		m_popUpCamera.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Order matters here. The unlock listener is registered before InitPageLabel, lock labels are
	/// set before the slots are drawn, and mInitCompleted is set to true only after the network
	/// callback is in place. The last step redraws all five slots from SelectedSoldiers.
	/// </summary>
	public void ShowBarrackPage(PAGE_LABEL page_label)
	{
		gameObject.SetActive(true);
		if(page_label == PAGE_LABEL.UNKNOWN)
		{
			page_label = PAGE_LABEL.SOLDIER_LABEL; 
		}
		
		m_CurrentLabel = page_label;
		
		RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.BARRACK_SCREEN;
		
		mInitCompleted = false;
		
		if(LoadingNotify.Instance != null)
			LoadingNotify.Instance.Show(true);
		
		RegisterUnlockEvenListener();

		totemDraggableCircle = transform.FindChild("Middle/Conf_Train_Detail/BattleArrays").GetComponent<TotemUIDraggableCircle>();
		
		InitPageLabel();
		
		CheckSoldierPeizhiUnlockStatus();		//判断士兵配置的三个解锁信息
		
		// Each tagged magic item is compared with the unlock level at the same index and found
		// under Conf_Magics by its own name. With a player at level 5 and a threshold of 10, the
		// lock icon appears with "10" plus a suffix text.
		GameObject[] MagicItems = GameObject.FindGameObjectsWithTag("magic_item") ;
		IPNetPlayer local_player = pNet.Instance.GetLocalPlayer();
		for(int i = 0; i < MagicItems.Length; i ++)
		{
			Transform itemConf = m_Middle.transform.FindChild("Conf_Train_Detail/Conf_Magics/" + MagicItems[i].name);
			
			if(local_player.GetPlayerLevel() < GameConf.Magic_Unlock_Level[i])
			{
				if(null != itemConf)
				{
					itemConf.Find("Icon_MagicLock").gameObject.SetActive(true);
					itemConf.Find("UnlockLabel").gameObject.SetActive(true);
					// init label text
					itemConf.Find("UnlockLabel").GetComponent<TotemUILabel>().SetText(GameConf.Magic_Unlock_Level[i].ToString() + new TotemString(36000164).GetSystemString());
				}
				
			}
			else
			{
				if(null != itemConf)
				{
					itemConf.Find("Icon_MagicLock").gameObject.SetActive(false);
					itemConf.Find("UnlockLabel").gameObject.SetActive(false);
				}
				
			}
		}
		
		// The callback is created once and reused, but it is handed to pNet again on every show.
		if(m_callback == null)
			m_callback = new BarrackPageCallback(this);
		pNet.Instance.SetCallback(m_callback);
		mInitCompleted = true;
	
		if(LoadingNotify.Instance != null)
			LoadingNotify.Instance.Show(false);
		
		for(int i=0; i<5; i++)
		{
			InitConfSoldiers(i);
		}
	}
	
	// 函数: CheckSoldierPeizhiUnlockStatus
	// 作用: 当进入士魂界面初始化界面时判断士兵配置的锁定、解锁信息，立刻刷新士魂界面
	// 参数: 无
	// 返回: 无
	void CheckSoldierPeizhiUnlockStatus()
	{
		// Slot objects Item2, Item3 and Item4 are checked against module types Slot3, Slot4 and
		// Slot5, one higher because the object names count from zero. Slots 0 and 1 get no lock
		// check. A locked slot shows its lock icon only when unlock info is found.
		Transform item_2 = transform.FindChild("Middle/Conf_Train_Detail/Conf_Soldiers/Item2");
		if( UnlockMoudleManager.Instance.IsBarrackPeiZhiUnlockBySlot(2) == false )
		{
			UnlockMoudleInfo info = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID( eGameSystemType.eGST_Barrack, eGameMoudleType.eGMT_Barrack_PeiZhi_Slot3 );
			if( null != item_2 && info != null )
			{
				item_2.Find("Icon_SoldierLock").gameObject.SetActive(true);
				item_2.Find("Label").GetComponent<TotemUILabel>().SetText(info.m_ConditionParam.ToString() + new TotemString(36000164).GetSystemString());
			}
		}
		else
		{
			if(null != item_2)
			{
				item_2.Find("Icon_SoldierLock").gameObject.SetActive(false);
				item_2.Find("Label").GetComponent<TotemUILabel>().SetText(string.Empty);
			}
		}
		
		Transform item_3 = transform.FindChild("Middle/Conf_Train_Detail/Conf_Soldiers/Item3");
		if( UnlockMoudleManager.Instance.IsBarrackPeiZhiUnlockBySlot(3) == false )
		{
			UnlockMoudleInfo info = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID( eGameSystemType.eGST_Barrack, eGameMoudleType.eGMT_Barrack_PeiZhi_Slot4 );
			if( null != item_3 && info != null )
			{
				item_3.Find("Icon_SoldierLock").gameObject.SetActive(true);
				item_3.Find("Label").GetComponent<TotemUILabel>().SetText(info.m_ConditionParam.ToString() + new TotemString(36000164).GetSystemString());
			}
		}
		else
		{
			if(null != item_3)
			{
				item_3.Find("Icon_SoldierLock").gameObject.SetActive(false);
				item_3.Find("Label").GetComponent<TotemUILabel>().SetText(string.Empty);
			}
		}
		
		Transform item_4 = transform.FindChild("Middle/Conf_Train_Detail/Conf_Soldiers/Item4");
		if( UnlockMoudleManager.Instance.IsBarrackPeiZhiUnlockBySlot(4) == false )
		{
			UnlockMoudleInfo info = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID( eGameSystemType.eGST_Barrack, eGameMoudleType.eGMT_Barrack_PeiZhi_Slot5 );
			if( null != item_4 && info != null )
			{
				item_4.Find("Icon_SoldierLock").gameObject.SetActive(true);
				item_4.Find("Label").GetComponent<TotemUILabel>().SetText(info.m_ConditionParam.ToString() + new TotemString(36000164).GetSystemString());
			}
		}
		else
		{
			if(null != item_4)
			{
				item_4.Find("Icon_SoldierLock").gameObject.SetActive(false);
				item_4.Find("Label").GetComponent<TotemUILabel>().SetText(string.Empty);
			}
		}
	}
	
	/// <summary>
	/// Draws one slot from SelectedSoldiers[index].userSoldierId. A filled slot gets its back
	/// sprite "Head_" plus the star rank (rank 3 gives "Head_3"), a head icon loaded asynchronously
	/// through OnAtlasLoaded, its power, an element logo and stars. An empty slot is cleared and
	/// made non-draggable.
	/// </summary>
	void InitConfSoldiers(int index)
	{
		Transform conf_item = this.transform.FindChild("Middle/Conf_Train_Detail/Conf_Soldiers/"+ITEM_NAME+index).transform;
		int userId = GameController.Instance.GetLocalPlayer().SelectedSoldiers[index].userSoldierId;
		int soldierId = conf_item.gameObject.GetComponent<ContentContainer>().id;
		
		SoldierAttribute attr = DataSaver.GetSoldierAttribute(userId);
		float dest_scale = 0.68f;
		bool has_icon_back = false;
		// With a user id above 0 but no attributes, only an error is logged. The slot still
		// becomes draggable and its icon back is hidden.
		if(userId > 0)
		{
			if(attr != null)
			{
				has_icon_back = true;
				Transform icon_back = conf_item.FindChild("IconBack");
				if(icon_back != null)
				{
					icon_back.gameObject.SetActive(true);
					string head = string.Format("Head_{0}", (int)attr.base_attribute.star_rank);
					icon_back.gameObject.GetComponent<UISprite>().spriteName = head;
				}
				
				UISprite preSprite = conf_item.FindChild("Sprite_Name").GetComponent<UISprite>();
				TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(preSprite,attr.base_attribute.SoldierHeadIcon,new OnAssetBundleLoadDelegate(OnAtlasLoaded));
				
				TotemUILabel label = conf_item.FindChild("Label").GetComponent<TotemUILabel>();
				label.SetText(new TotemString(attr.Power.ToString(),Color.white));
				uiAttachment.Instance.ShowFireWindWaterEarthLogo(attr.soldier_id,conf_item.transform.FindChild("EvolutionIcon").GetComponent<UISprite>());
				FillCardStar(conf_item.gameObject,attr);
			}
			else
			{
				HLog.LogError("not find soldier att id : "+userId);
			}
			
			conf_item.GetComponent<TotemUIDragableObject>().bDragable = true;
		}
		else	// empty
		{
			ClearCardStar(conf_item.gameObject);
			UISprite preSprite = conf_item.FindChild("Sprite_Name").GetComponent<UISprite>();
			preSprite.enabled = false;
			conf_item.transform.FindChild("EvolutionIcon").GetComponent<UISprite>().enabled = false;
			TotemUILabel label = conf_item.FindChild("Label").GetComponent<TotemUILabel>();
			label.SetText(new TotemString(string.Empty));
			conf_item.GetComponent<TotemUIDragableObject>().bDragable = false;
		}
		
		if(!has_icon_back)
		{
			Transform icon_back = conf_item.FindChild("IconBack");
			if(icon_back != null)
			{
				icon_back.gameObject.SetActive(false);
			}
		}
		
		// Stores the user soldier id, which OnDrop later reads as the dragged slot's id.
		conf_item.GetComponent<ContentContainer>().id = userId;
	}
	
	/// <summary>
	/// Called when the head icon's asset bundle has loaded, and _sprite is cast to UISprite. If the
	/// bundle's cached main asset holds a UIAtlas, the sprite named item.m_id loses its top and
	/// right padding, the shader is set, and the target shows the atlas's first sprite.
	/// </summary>
	public void OnAtlasLoaded(LoadingItem item, UnityEngine.Object _sprite)
	{
        if(_sprite != null)
        {
            UISprite sprite = (UISprite)_sprite;
			if( null != item )
			{
				GameObject mainAssetGameObject = ResManager.Instance.GetCachedGameObjectInMainAsset(
					item.m_id);
				if(null != mainAssetGameObject)
				{
					UIAtlas atlas = mainAssetGameObject.GetComponent<UIAtlas>();
					atlas.GetSprite(item.m_id).paddingTop = 0;
					atlas.GetSprite(item.m_id).paddingRight = 0;
					atlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
					sprite.atlas = atlas;
					if(atlas.spriteList.Count > 0)
					{
						sprite.spriteName = atlas.spriteList[0].name;
					}
					sprite.enabled = true;
				}
			}
			else
			{
			}
			
			float dest_scale = 0.68f;
			sprite.enabled = true;
            // MakePixelPerfect first sets the size from the sprite, so the 0.68 factor applies to
            // the native size. A 100x100 icon becomes 68x68.
            sprite.MakePixelPerfect();
            Vector3 new_scale = sprite.transform.localScale;
            new_scale.x *= dest_scale;
            new_scale.y *= dest_scale;
            sprite.transform.localScale = new_scale;
        }
	}
	
	/// <summary>
	/// Shows the first star_count of the children Icon_Start0 to Icon_Start4 and hides the rest, so
	/// a star_count of 3 shows 0 to 2. Missing children are skipped.
	/// </summary>
	void FillCardStar(GameObject newItem, SoldierAttribute sa)
	{
		for(int i = 0; i < 5; ++i)
		{
			string strStarName = string.Format("Icon_StarLevel/Icon_Start{0}", i);
			Transform tf = newItem.transform.Find(strStarName);
			if(tf != null)
			{
				if(sa.base_attribute.star_count > i)
				{
					tf.gameObject.SetActive(true);
					tf.GetComponent<UISprite>().spriteName = GlobalDef.StarSmallString;
				}
				else
				{
					tf.gameObject.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Hides all five star children, skipping any that are missing.
	/// </summary>
	void ClearCardStar(GameObject newItem)
	{
		for(int i = 0; i < 5; ++i)
		{
			string strStarName = string.Format("Icon_StarLevel/Icon_Start{0}", i);
			Transform tf = newItem.transform.Find(strStarName);
			if(tf != null)
			{
				tf.gameObject.SetActive(false);
			}
		}
	}
	
	// ****************************拖放功能**********************************//
	private void OnDrop(GameObject go, GameObject draggedObject)
	{
		// go is the slot receiving the drop, and draggedObject is what was dragged. Only a
		// non-magic ContentContainer is accepted. A drag that came from a slot has a
		// TotemUIDragableObject and is handled as a swap between slots. A drag from the list has
		// TotemUIDragPanelContents and is handled as a placement.
		bool isDrag = false;
		HLog.LogError("OnDrop:"+draggedObject.name+"     Slot:"+go.name);
		
		ContentContainer container = draggedObject.GetComponent<ContentContainer>();
		if(container == null || container.bMagic == true)
		{
			return;
		}
		
		TotemUIDragableObject dragableObject = draggedObject.GetComponent<TotemUIDragableObject>();
		TotemUIDragPanelContents draggingObject	= draggedObject.GetComponent<TotemUIDragPanelContents>();

		if(dragableObject != null)
		{
			isDrag = true;
		}
		else if(draggingObject != null)
		{
			// List drags in the LEFT_RIGHT_DRAG state are ignored, and so are entries whose icon
			// sprite name begins with "G".
			if(draggingObject.GetCurrentDragState() == DRAG_STATE.LEFT_RIGHT_DRAG)
			{
				return;
			}
			
			if(draggedObject.transform.FindChild("Icon/Icon").GetComponent<UISprite>().spriteName.Substring(0, 1) == "G")
				return ;
		}
		else
		{
			return;
		}

		// For a dragged slot, this is the user soldier id that InitConfSoldiers stored.
		int tarid = container.id;

		int tarslot = 0;

		string str = go.name;
		str = str.Substring(ITEM_NAME.Length);

		// Everything below runs only when the text after the prefix parses as an integer. Slots 2
		// to 4 refuse drops while locked.
		if(int.TryParse(str, out tarslot))
		{
			if(tarslot == 2)
			{
				if(UnlockMoudleManager.Instance.IsBarrackPeiZhiUnlockBySlot(2) == false)
				{
					NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000411));
					return;
				}
			}
			else if(tarslot == 3)
			{
				if(UnlockMoudleManager.Instance.IsBarrackPeiZhiUnlockBySlot(3) == false)
				{
					NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000411));
					return;
				}
			}
			else if(tarslot == 4)
			{
				if(UnlockMoudleManager.Instance.IsBarrackPeiZhiUnlockBySlot(4) == false)
				{
					NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000411));
					return;
				}
			}
			
		// srcid is the user soldier that currently sits in the target slot.
		HiccupPlayer.SoldierId originalSoldierId = GameController.Instance.GetLocalPlayer().SelectedSoldiers[tarslot];
		int srcid = originalSoldierId.userSoldierId;

		SoldierAttribute sa = DataSaver.GetSoldierAttribute(tarid);
			
		HLog.LogError(tarid+"    "+srcid);
			
		
		HLog.LogError(sa.soldier_id + 
			"    " +  GameController.Instance.GetLocalPlayer().SelectedSoldiers[tarslot].soldierId);

		// Refuses the drop if any selected soldier, other than the dragged one itself, shares an
		// evolution template SoldierId with the dragged soldier.
		foreach (HiccupPlayer.SoldierId soldierIdTmp in  GameController.Instance.GetLocalPlayer().SelectedSoldiers)
		{
			SoldierEvolutionTemplate tempSET = GameConf.Instance.GetSoldierEvolutionTemplateByBOSSID(soldierIdTmp.soldierId);
			
			SoldierEvolutionTemplate tempSET2 = GameConf.Instance.GetSoldierEvolutionTemplateByBOSSID(sa.soldier_id);
			
			if (tempSET != null && tempSET2 != null && tempSET.SoldierId == tempSET2.SoldierId && tarid != soldierIdTmp.userSoldierId)
			{
				NotifyScreen.Instance.ShowMessage(new TotemString(GlobalDef.TempSameSoldierString).GetSystemString());		//exist same evolution soldier
				return;
			}
		}
			
		// Dropping a soldier onto its own slot changes nothing, but the halo and save check at the
		// end still run.
		if(tarid != srcid)
		{
			if(isDrag)	// drag from list
			{
				// Swaps two slots. Dragging Item1 holding id 42 onto Item3 holding id 17 leaves
				// slot 1 with 17 and slot 3 with 42. If the target was empty, the source slot
				// becomes empty. If the parse fails, srcslot stays 0.
				string str2 = draggedObject.name;
				str2 = str2.Substring(ITEM_NAME.Length);
				
				int srcslot = 0;
				
				int.TryParse(str2, out srcslot);
				GameController.Instance.GetLocalPlayer().SetSoldierId(srcid,srcslot);
				InitConfSoldiers(srcslot);
				
				GameController.Instance.GetLocalPlayer().SetSoldierId(tarid,tarslot);
				InitConfSoldiers(tarslot);
			}
			else
			{
				// For a list drop, a soldier that is already placed is moved: its old slot is
				// cleared, and dropping it on the same slot returns. An unplaced soldier is
				// refused when another slot holds the same soldier id.
				int tarsolid = DataSaver.FromUserToSoldierID(tarid);
				int tarindex = GameController.Instance.GetLocalPlayer().SelectedSoldiers.FindIndex(x => x.userSoldierId == tarid);
				if(tarindex >= 0)
				{
					if(tarindex == tarslot)
					{
						return;
					}
					
					GameController.Instance.GetLocalPlayer().SetSoldierId(0,tarindex);
					InitConfSoldiers(tarindex);
				}
				else
				{
					int sameSolidindex = GameController.Instance.GetLocalPlayer().SelectedSoldiers.FindIndex(x => x.soldierId == tarsolid);
					if(sameSolidindex >= 0 && sameSolidindex != tarslot)
					{
						NotifyScreen.Instance.ShowMessage(new TotemString(GlobalDef.TempSameSoldierString).GetSystemString());		//exist same evolution soldier
						return;
					}
				}
				
				// Placing a soldier that is still flagged as new clears its flag and decrements
				// NewSoldierCount, so SetTabSoldierHalo below reflects the change. The slot is
				// redrawn only when its attributes are found.
				GameController.Instance.GetLocalPlayer().SetSoldierId(tarid,tarslot);
				
				SoldierAttribute preSoldierAttribute = DataSaver.GetSoldierAttribute(tarid);
				if(preSoldierAttribute != null)
				{
					if(preSoldierAttribute.is_New)
					{
						preSoldierAttribute.is_New = false;
						GameController.Instance.NewSoldierCount--;
					}
					
					InitConfSoldiers(tarslot);
					if(tarid > 0)
						this.PlayUISoundSelectMagicAndSoldier();
				}
			}
		}
			// Runs after every drop that passes the checks, and is skipped by every early return
			// above.
			SetTabSoldierHalo();
			CheckBattleConfIsChange();
		}
	}
	
	/// <summary>
	/// Handles a slot click, and also a slot drag dropped onto nothing. A locked slot shows its
	/// level requirement and returns. Otherwise an occupied slot is emptied unless it holds the
	/// only placed soldier.
	/// </summary>
	private void OnClick(GameObject go)
	{
		int slot = 0;
		string str = go.name;
		str = str.Substring(ITEM_NAME.Length);
		
		if(int.TryParse(str, out slot))
		{	
			if(slot == 2)
			{
				if(UnlockMoudleManager.Instance.IsBarrackPeiZhiUnlockBySlot(2) == false)
				{
					
					UnlockMoudleInfo info = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID( eGameSystemType.eGST_Barrack, eGameMoudleType.eGMT_Barrack_PeiZhi_Slot3 );
					
					if(info != null && info.m_Condition == eUnlockConditionType.eUCT_PlayerLevel)
					{
						string tempStr = new TotemString(10001029).GetSystemString();
						// The "[P1]" placeholder is replaced by the unlock condition's parameter,
						// the required level.
						tempStr = tempStr.Replace("[P1]", info.m_ConditionParam.ToString());
						NotifyScreen.Instance.ShowMessage(tempStr);
					}
					else
					{
					}

					return;
				}
			}
			else if(slot == 3)
			{
				if(UnlockMoudleManager.Instance.IsBarrackPeiZhiUnlockBySlot(3) == false)
				{			
					UnlockMoudleInfo info = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID( eGameSystemType.eGST_Barrack, eGameMoudleType.eGMT_Barrack_PeiZhi_Slot4 );
					if(info != null && info.m_Condition == eUnlockConditionType.eUCT_PlayerLevel)
					{
						string tempStr = new TotemString(10001029).GetSystemString();
						tempStr = tempStr.Replace("[P1]", info.m_ConditionParam.ToString());
						NotifyScreen.Instance.ShowMessage(tempStr);
					}
					else
					{
					}
					
					return;
				}
			}
			else if(slot == 4)
			{
				if(UnlockMoudleManager.Instance.IsBarrackPeiZhiUnlockBySlot(4) == false)
				{
					UnlockMoudleInfo info = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID( eGameSystemType.eGST_Barrack, eGameMoudleType.eGMT_Barrack_PeiZhi_Slot5 );
					if(info != null && info.m_Condition == eUnlockConditionType.eUCT_PlayerLevel)
					{
						string tempStr = new TotemString(10001029).GetSystemString();
						tempStr = tempStr.Replace("[P1]", info.m_ConditionParam.ToString());
						NotifyScreen.Instance.ShowMessage(tempStr);
					}
					else
					{
					}
					return;
				}
			}

			
		}
		
		// Counts slots with a soldier id above 0. With only slot 0 filled, clicking slot 0 shows
		// the no-soldier notice and clears nothing.
		int onSoldierSlotCount = 0;
		
		List<HiccupPlayer.SoldierId> soldierIds = GameController.Instance.GetLocalPlayer().SelectedSoldiers;
		
		for(int i = 0; i < soldierIds.Count; i ++)
		{
			if(soldierIds[i].soldierId > 0)
			{
				onSoldierSlotCount ++;
			}
		}
		
		// int.TryParse sets slot to 0 when it fails, so this guard keeps unparsed names from
		// clearing slot 0. The save check below runs in either case.
		if(int.TryParse(str, out slot))
		{
			int sid = soldierIds[slot].soldierId;
			if(sid > 0)
			{
				if(onSoldierSlotCount <= 1)
				{
					NotifyScreen.Instance.Show(NotifyScreen.NOTIFY_TYPE.NOTIFY_NOSOLDIER_INCONF);
					return;
				}
				
				GameController.Instance.GetLocalPlayer().SetSoldierId(0,slot);
				InitConfSoldiers(slot);	
			}
		}

		CheckBattleConfIsChange();
	}
		
	/// <summary>
	/// Clears the new flag on every soldier, saves any changes, then starts the exit coroutine.
	/// StartCoroutine with a string needs that exact method name.
	/// </summary>
	private void OnBtnBackClick(GameObject BtnBack)
	{
		foreach(KeyValuePair<int,SoldierAttribute> soldier in GameController.Instance.GetLocalPlayer().Soldiers)
		{
			soldier.Value.is_New = false;
		}
		
		CheckBattleConfIsChange();
		
		StartCoroutine("ShowMainUI");
	}
		
	/// <summary>
	/// Resets the new-soldier count and the previous label, then waits 0.3 seconds of scaled time
	/// before tearing down the page.
	/// </summary>
	private IEnumerator ShowMainUI()
	{
		// hide barrack UI
		GameController.Instance.NewSoldierCount = 0;
		m_PreLabel = PAGE_LABEL.UNKNOWN;
		
		yield return new WaitForSeconds(0.3f);
		
		// Deactivating runs OnDisable, which unregisters the unlock listener before the object is
		// detached and destroyed.
		gameObject.SetActive(false);
		gameObject.transform.parent = null;
		Destroy(gameObject);
		
		System.GC.Collect();
		RootScript.Instance.MainScreenShow();
	}
		
	//--------------- share var
	void Update()
	{
		// Runs every frame, rebuilding the Conf_Soldiers label from the player's level, the
		// configured soul and the total soldier power.
		int level = GameController.Instance.LocalPlayer.Level;
		int maxsoul = GameConf.Instance.GetHeroGrowUpTemplateByLevel(level).m_iSoul;
		int currsoul = GameController.Instance.GetLocalPlayer().m_confSoul;
		
		transform.FindChild("Middle/Conf_Train_Detail/Conf_Soldiers/Label").GetComponent<TotemUILabel>().SetText(
			new TotemString(currsoul.ToString(),Color.white) + new TotemString("/" + (maxsoul.ToString()),Color.blue));
		
			int CurrSoldierPower = GameController.Instance.GetLocalPlayer().AllPowerInGameSoldiers();
			transform.FindChild("Middle/Conf_Train_Detail/Conf_Soldiers/Label").GetComponent<TotemUILabel>().SetText(
			new TotemString(10000803) + new TotemString(" : ") + new TotemString(CurrSoldierPower.ToString()));
		}
		
		/// <summary>
		/// Compares the five slot user ids and the three magic ids with battle config key 1. Each
		/// differing value is copied into ingameSoldierConfig, and one save request is sent if any
		/// differed. If only slot 2 changed, only user_soldier_id_3 is updated. Needs at least five
		/// soldiers, three magic entries and key 1.
		/// </summary>
		public void CheckBattleConfIsChange()
		{
			HLog.LogError("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
			bool bNeedUpdateSevrer = false;
			
			IPNetPlayer local_player = GameController.Instance.GetLocalPlayer().PNetPlayer;
			
			List<HiccupPlayer.SoldierId>	dest_ids = GameController.Instance.GetLocalPlayer().SelectedSoldiers;
			
			BattleConf oldBattleConf = local_player.GetBattleConfDict()[1];
			
			int user_soldier_id_1 = dest_ids[0].userSoldierId;
			if(dest_ids[0].userSoldierId != oldBattleConf.user_soldier_id_1)
			{
				bNeedUpdateSevrer = true;
				GameController.Instance.GetLocalPlayer().ingameSoldierConfig.user_soldier_id_1 = user_soldier_id_1;
			}
			int user_soldier_id_2 = dest_ids[1].userSoldierId;
			if(user_soldier_id_2 != oldBattleConf.user_soldier_id_2)
			{
				bNeedUpdateSevrer = true;
				GameController.Instance.GetLocalPlayer().ingameSoldierConfig.user_soldier_id_2 = user_soldier_id_2;
			}
			int user_soldier_id_3 = dest_ids[2].userSoldierId;
			if(user_soldier_id_3 != oldBattleConf.user_soldier_id_3)
			{
				bNeedUpdateSevrer = true;
				GameController.Instance.GetLocalPlayer().ingameSoldierConfig.user_soldier_id_3 = user_soldier_id_3;
			}
			int user_soldier_id_4 = dest_ids[3].userSoldierId;
			if(user_soldier_id_4 != oldBattleConf.user_soldier_id_4)
			{
				bNeedUpdateSevrer = true;
				GameController.Instance.GetLocalPlayer().ingameSoldierConfig.user_soldier_id_4 = user_soldier_id_4;
			}
			int user_soldier_id_5 = dest_ids[4].userSoldierId;
			if(user_soldier_id_5 != oldBattleConf.user_soldier_id_5)
			{
				bNeedUpdateSevrer = true;
				GameController.Instance.GetLocalPlayer().ingameSoldierConfig.user_soldier_id_5 = user_soldier_id_5;
			}
			
			List<int> dest_magics = GameController.Instance.GetLocalPlayer().SelectedJinengs;
			if(dest_magics[0] != oldBattleConf.jineng1)
			{
				GameController.Instance.GetLocalPlayer().ingameSoldierConfig.jineng1 = dest_magics[0];
				bNeedUpdateSevrer = true;
			}
			
			if(dest_magics[1] != oldBattleConf.jineng2)
			{
				GameController.Instance.GetLocalPlayer().ingameSoldierConfig.jineng2 = dest_magics[1];
				bNeedUpdateSevrer = true;
			}
			
			if(dest_magics[2] != oldBattleConf.jineng3)
			{
				GameController.Instance.GetLocalPlayer().ingameSoldierConfig.jineng3 = dest_magics[2];
				bNeedUpdateSevrer = true;
			}
			
			if(bNeedUpdateSevrer)
			{
				local_player.SaveBattleConfRequest(GameController.Instance.GetLocalPlayer().ingameSoldierConfig);
				bNeedUpdateSevrer = false;
			}
		}
		
		/// <summary>
		/// Clears the atlas on Sprite_Name for Item0 to Item5. Any slot object that does not exist
		/// is skipped.
		/// </summary>
		private void ResetSoldierConfig()
		{
			Transform tf_conf_soldiers = this.transform.Find("Middle/Conf_Train_Detail/Conf_Soldiers");
			
			for(int i = 0; i < 6; ++i)
			{
				Transform tf_conf_item = tf_conf_soldiers.Find(ITEM_NAME + i);
				if(null != tf_conf_item)
				{
					UISprite sprite_name					= tf_conf_item.FindChild("Sprite_Name").	GetComponent<UISprite>();
					if( sprite_name != null)
					{
						sprite_name.atlas					= null;
					}
					else
					{
						HLog.LogWarning("BarrackPage ResetSoldierConfig no sprite found");
					}
				}
			}
		}
		
		//--------------- page label
		
		// tab page
		private void OnTabClick(GameObject go)
		{
		// Clicking the selected tab returns early, but only when its page is active and
		// initialization has finished. Otherwise the previous label is recorded, the old tab's
		// highlight and page are hidden, and the new ones are shown.
		SpringPanel dest_sp = this.transform.FindChild("DragArea_Magic/List_Magic").GetComponent<SpringPanel>();
		SpringPanel source_sp = this.transform.FindChild("DragArea_Soldier/List_Soldier").GetComponent<SpringPanel>();
		
		if(go == m_selectedTab && m_list[go.name].active == true && mInitCompleted == true)
		{
			HLog.Log("4444: On Tab Click Return directory .");
			return;
		}
		
		m_PreLabel = m_CurrentLabel;
		
		HLog.Log("4444 : Barrack m_PreLabel value is " + m_PreLabel);
		
		if(null != m_selectedTab)
		{
			// change sprite to normal
			m_selectedTab.transform.FindChild("Selected").GetComponent<UISprite>().enabled = false;
			m_list[m_selectedTab.name].SetActive(false);
		}
		
		// set new tab as selected
		go.transform.FindChild("Selected").GetComponent<UISprite>().enabled = true;
		m_selectedTab = go;
		
		//显示该页，隐藏其他页
		if(m_list[m_selectedTab.name].activeSelf == false)
		{
			m_list[m_selectedTab.name].SetActive(true);
		}
		
		//再次判断，当前界面是否为魔法大厅
		if("tab_talent" == m_selectedTab.name )
		{
			m_CurrentLabel = PAGE_LABEL.MAGIC_LABEL;
			
			// The magic tab posts the skill selection tutorial action and ends the
			// unlock-player-magic tutorial.
			CommonTutorialMgr.instance.PostCommonTutorialAction(eCommonTutorialType.eSkillSelection, transform);
			CommonTutorialMgr.instance.EndATutorial(eCommonTutorialType.eUnlockPlayerMagic, false);
		}
		else
		{
			m_CurrentLabel = PAGE_LABEL.SOLDIER_LABEL;
			
			CommonTutorialMgr.instance.PostCommonTutorialAction(eCommonTutorialType.eSoldierSelect, transform);
		}
		
		//隐藏他人的table和快速定位
		if(m_CurrentLabel == PAGE_LABEL.SOLDIER_LABEL)
		{
			transform.FindChild("DragArea_Magic/List_Magic/Table").gameObject.SetActive(false);
			
			m_soldierPage.transform.FindChild("List_Soldier").gameObject.SetActive(true);
			m_soldierPage.transform.FindChild("List_Soldier/Table2").gameObject.SetActive(true);			
		}
		else
		{
			transform.FindChild("DragArea_Soldier/List_Soldier").gameObject.SetActive(false);
			m_magicPage.transform.FindChild("List_Magic").gameObject.SetActive(true);
			m_magicPage.transform.FindChild("List_Magic/Table").gameObject.SetActive(true);
		}
	}
	
	public void SetTabSoldierHalo()
	{
		bool show = false;
		
		// NewSoldierCount is decremented in OnDrop and set to zero in ShowMainUI, so the halo goes
		// off once no soldier is still flagged as new.
		if(GameController.Instance.NewSoldierCount > 0)
		{
			show = true;
		}
		else
		{
			show = false;
		}
		
		transform.FindChild("Middle/tab_soldier/Halo").gameObject.SetActive(show);
	}
	
	public void SetTabTalentHalo()
	{
		bool show = false;
		
		// The talent halo is shown while any newly unlocked magic class id remains in the list.
		if(uiAttachment.Instance.ListNewMagicUnlcokClassID.Count <= 0)
		{
			show = false;
		}
		else
		{
			show = true;
		}
		
		transform.FindChild("Middle/tab_talent/Halo").gameObject.SetActive(show);
	}
	
	/// <summary>
	/// Redraws all five slots from the current SelectedSoldiers without saving.
	/// </summary>
	public void ResetBattleConfig()
	{
		for(int i = 0; i < 5; ++i)
		{
			InitConfSoldiers(i);
		}
	}
	
	public void PlayUISoundSelectMagicAndSoldier()
	{
		// Plays Middle's sound if that component exists. OnDrop calls this after placing a soldier
		// from the list.
		TotemUISound tuis = this.transform.FindChild("Middle").GetComponent<TotemUISound>();
		if(null != tuis)
		{
			tuis.PlaySound();
		}
	}
}
