/*
 * Shows the player's soldiers as pages of cards taken from a fixed pool, with page-up and
 * page-down cards at the ends of the table and three popup filters along the bottom. Awake builds
 * the label-to-filter map, the popups, the Pre and Next cards and the pool once. OnEnable resets
 * them and calls Init, which refetches the filtered, sorted id list into m_SavedList, clamps
 * pageindex and starts TestpageDown to fill the page over several frames. Filter picks and paging
 * re-run that fill, and card clicks pass a card's id plus the whole m_SavedList to
 * SoldierDetailScreen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PNet;
using UnityEngine;

/// <summary>
/// Screen behaviour; it posts tutorial events through the inherited PostMessage and keeps its
/// paging state in pageindex and m_SavedList.
/// </summary>
public class SoldierListScreen : EventMonoBehavior
{
	#region Num
	
	public const float CardDistance 	= 266f;
	public const float ClipSize 		= 1024f;
	public const float DefaulOffset 	= -3.2f;
	// 展示的时候额外的动量，允许被拖动更远
	public const float AllowExtraOffset = 50f;
	
	#endregion
	
	/// <summary>
	/// Extra cards cloned from DemoSoldier that carry only a page button; Pre is named "000" and
	/// Next "999" so the table's alphabetic sort keeps them first and last.
	/// </summary>
	GameObject Pre;
	GameObject Next;
	float defaultY;
	float eqipX; // 显示装备所在位置(1)
	
	/// <summary>
	/// Pool of SoldierListCardPerPage reusable cards; TestpageDown fills card i with the i-th
	/// soldier of the current page and leaves the rest inactive.
	/// </summary>
	List<GameObject> m_ShowCardList = new List<GameObject>();
	
	/// <summary>
	/// Maps each filter option's display text to its filter type; the popups report only text, so
	/// the pick handlers look the text up here and GetPairName looks it up in reverse.
	/// </summary>
	Dictionary<string, eDatePickType> m_PickNames = new Dictionary<string, eDatePickType>();
	float EatX=244;
	float evoX =251;
	
	/// <summary>
	/// Soldier ids left after the current filters and sort, for all pages; page p covers indexes
	/// p*SoldierListCardPerPage up to the next page's start.
	/// </summary>
	List<int> m_SavedList = new List<int>();
	
	void Awake() 
	{
		soldierIllustrationRead = false;
		// Dictionary.Add throws on a repeated key, so each of these seven texts must be distinct.
		m_PickNames.Add(GameConf.Instance.GetRandomTextByID(10000741), eDatePickType.DPT_ALL);
		m_PickNames.Add(GameConf.Instance.GetRandomTextByID(10000742), eDatePickType.DPT_InUse);
		m_PickNames.Add(GameConf.Instance.GetRandomTextByID(10000745), eDatePickType.DPT_BlueAndHigher);
		m_PickNames.Add(GameConf.Instance.GetRandomTextByID(10000744), eDatePickType.DPT_LowerThanBlue);
		m_PickNames.Add(GameConf.Instance.GetRandomTextByID(10000732), eDatePickType.DPT_SoldierTypeRange);
		m_PickNames.Add(GameConf.Instance.GetRandomTextByID(10000731), eDatePickType.DPT_SoldierTypeMelee);
		m_PickNames.Add(GameConf.Instance.GetRandomTextByID(10000733), eDatePickType.DPT_SoldierTypeMagic);

		transform.Find("Top/Label_Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000725));
		transform.Find("DemoSoldier/Click_Lab").GetComponent<TotemUILabel>().SetText(new TotemString(10000748));
		transform.Find("DemoSoldier/Power_name").GetComponent<TotemUILabel>().SetText(new TotemString(10000738));
		transform.Find("DemoSoldier/ImproveBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000739));
		transform.Find("DemoSoldier/Ready/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000742));
		transform.Find("Bottom/SoldierIllustrationButton/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001213));


		// The Label child of ToBarrack is given its text before the click handler is wired to it.
		GameObject toBarrackObj = transform.Find("Top/ToBarrack").gameObject;
		if (null != toBarrackObj)
		{
			toBarrackObj.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000740));
			UIEventListener.Get(toBarrackObj).onClick = OnToBarrackClick;
		}

		
		Transform closeBtn = transform.Find("Top/Button");
		if(closeBtn != null)
		{
			UIEventListener.Get(closeBtn.gameObject).onClick = OnClose;
		}
		
		Transform soldierIllustrationButton = transform.Find("Bottom/SoldierIllustrationButton");
		if(null != soldierIllustrationButton)
		{
			UIEventListener.Get(soldierIllustrationButton.gameObject).onClick = OnToSoldierIllustration;
		}
		
		//setting for bottom pop button
		InitPopLists();
		InitPreAndNext();
		UIScrollView _dragpanel = transform.Find("DragPanel").GetComponent<UIScrollView>();
		Transform _dragContainer = transform.Find("DragPanel/Table");
		UITable table = transform.Find("DragPanel/Table").GetComponent<UITable>();
		GameObject _demoSold = transform.Find("DemoSoldier").gameObject;
		// Alphabetic sorting orders cards by their GameObject names, which is why every card gets
		// a zero-padded numeric name.
		table.sorting = UITable.Sorting.Alphabetic;
		// init pool
		for(int i = 0;i < GameUISettings.SoldierListCardPerPage; ++i)
		{
			GameObject newItem = (GameObject)Instantiate(_demoSold);
			// Zero padding keeps string order equal to number order: "002" sorts before "010",
			// while "2" would sort after "10".
			newItem.name = string.Format("{0:000}",(i + 1));		
			newItem.transform.parent = table.transform;
			newItem.transform.localScale = Vector3.one;
			newItem.transform.localRotation = Quaternion.identity;
			newItem.SetActive(false);
			m_ShowCardList.Add(newItem);
			newItem.AddComponent<ContentContainer>();
			UIEventListener.Get(newItem).onClick =  OnCardClick;
		}	
		// Setting repositionNow asks the table to lay out its children on its next update;
		// onReposition runs once that layout is done.
		table.onReposition = finishReposition;
		table.repositionNow = true;
		pageindex = 0;
	}
	
	void finishReposition()
	{
		HLog.LogError("here finish reposition");
	}
	
	/// <summary>
	/// Static, so the flag is shared by every instance of this screen; Awake sets it back to false,
	/// and OnToSoldierIllustration sets it to true.
	/// </summary>
	static bool soldierIllustrationRead = false;
	/// <summary>
	/// Sets the read flag first so the halo stays off on the next OnEnable for players above level
	/// 10, then hides this screen and activates the illustration prefab under "UI Root (2D)".
	/// </summary>
	void OnToSoldierIllustration(GameObject go)
	{
		soldierIllustrationRead = true;
		
		gameObject.SetActive(false);
		
		GameObject obj = ResManager.Instance.LoadPrefab("SoldierIllustrationScreen", "UI Root (2D)");
		if (null != obj)
		{
			obj.SetActive(true);
		}
	}
	
	void Start () 
	{
	}
	/// <summary>
	/// Builds the Pre and Next page cards once, in Awake. Both keep only the ImproveBtn, Panel and
	/// Panel_quality children active.
	/// </summary>
	void InitPreAndNext()
	{
		UIScrollView _dragpanel = transform.Find("DragPanel").GetComponent<UIScrollView>();
		Transform _dragContainer = transform.Find("DragPanel/Table");
		UITable table = transform.Find("DragPanel/Table").GetComponent<UITable>();
		GameObject _demoSold = transform.Find("DemoSoldier").gameObject;

		// init pool
		Pre = (GameObject)Instantiate(_demoSold);
		Pre.name = "000";
		int childcount = Pre.transform.GetChildCount();
		for(int i =0; i<childcount; i++)
		{
			Pre.transform.GetChild(i).gameObject.SetActive(false);
		}
		Pre.transform.parent = table.transform;
		Pre.transform.localScale = Vector3.one;
		Pre.transform.localRotation = Quaternion.identity;
		Pre.SetActive(false);
		// The card's ImproveBtn becomes the page button, moved to the card's centre.
		Transform button = Pre.transform.Find("ImproveBtn");
		button.gameObject.SetActive(true);
		button.localPosition = new Vector3(0,0,0);
		BoxCollider _bc = button.GetComponent<BoxCollider>();
		// Moving the collider centre to z -6 keeps the button's hit area in front of the card's
		// other colliders.
		_bc.center = new Vector3(_bc.center.x, _bc.center.y, -6f);
		Pre.transform.Find("Panel").gameObject.SetActive(true);
		Pre.transform.Find("Panel_quality").gameObject.SetActive(true);
		Transform buttonLabel = button.Find("Label");
		buttonLabel.localPosition = new Vector3(buttonLabel.localPosition.x, buttonLabel.localPosition.y, -3f);
		buttonLabel.GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.PrePageStr).GetSystemString());	
		UIEventListener.Get(button.gameObject).onClick = PageUpAction;	
		
		// Next is cloned from the already stripped Pre, so it inherits the hidden children and the
		// collider offset; only its label text and click handler differ.
		Next = (GameObject)GameObject.Instantiate(Pre);
		Next.name = "999";
		Next.transform.parent = table.transform;
		Next.transform.localScale = Vector3.one;
		Next.transform.localRotation = Quaternion.identity;
		Next.SetActive(false);
		Transform button2 = Next.transform.Find("ImproveBtn");
		Transform button2Label = button2.Find("Label");
		button2Label.localPosition = new Vector3(button2Label.localPosition.x, button2Label.localPosition.y, -3f);
		button2Label.GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.NextPageStr).GetSystemString());	
		UIEventListener.Get(button2.gameObject).onClick = PageDownAction;
	}
	/// <summary>
	/// Puts Pre and Next back to the same child layout InitPreAndNext gave them and hides both;
	/// FillButtomInfo decides later which of them to show.
	/// </summary>
	void ClearPreAndNext()
	{
		Pre.SetActive(false);
		int childcount = Pre.transform.GetChildCount();
		for(int i =0; i < childcount; i++)
		{
			Pre.transform.GetChild(i).gameObject.SetActive(false);
		}
		Transform button = Pre.transform.Find("ImproveBtn");
		button.gameObject.SetActive(true);
		button.localPosition = new Vector3(0,0,0);
		Pre.transform.Find("Panel").gameObject.SetActive(true);
		Pre.transform.Find("Panel_quality").gameObject.SetActive(true);
		
		Next.SetActive(false);
		childcount = Next.transform.GetChildCount();
		for(int i =0; i < childcount; i++)
		{
			Next.transform.GetChild(i).gameObject.SetActive(false);
		}
		button = Next.transform.Find("ImproveBtn");
		button.gameObject.SetActive(true);
		button.localPosition = new Vector3(0,0,0);
		Next.transform.Find("Panel").gameObject.SetActive(true);
		Next.transform.Find("Panel_quality").gameObject.SetActive(true);
	}
	/// <summary>
	/// Runs each time the screen opens. The quality and soldier-type filters reset to DPT_ALL, but
	/// the in-use filter and pageindex keep their earlier values.
	/// </summary>
	void OnEnable()
	{
		ClearPreAndNext();
      
		RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.SOLDIER_LIST;
		
		GameUISettings.Instance.eByQuality = eDatePickType.DPT_ALL;
		GameUISettings.Instance.eBySoldierType = eDatePickType.DPT_ALL;
	
		// Called after the reset above so the quality and type popups show their "all" text again.
		InitPopLists();
		SetSoldierIllustrationHaloState();
		Init();
		StartCoroutine(ShowTutorial());
	}
	
	/// <summary>
	/// Halo on the illustration button: always on at player level 10 or below, and on above level
	/// 10 only until the illustration screen has been opened.
	/// </summary>
	private void SetSoldierIllustrationHaloState()
	{
		// 海族图鉴图标高光显示
		Transform haloTransform = transform.Find("Bottom/SoldierIllustrationButton/Halo");
		if(null != haloTransform)
		{
			int playerLevel = pNet.Instance.GetLocalPlayer().GetPlayerLevel();
			if(playerLevel <= 10)
			{
				haloTransform.gameObject.SetActive(true);
			}
			else
			{
				if(soldierIllustrationRead)
				{
					haloTransform.gameObject.SetActive(false);
				}
				else
				{
					haloTransform.gameObject.SetActive(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Waits half a second before posting the tutorial. Init stops all coroutines, so an Init call
	/// during that wait ends this coroutine before it posts.
	/// </summary>
	IEnumerator ShowTutorial()
	{
		yield return new WaitForSeconds(0.5f);
		
		TutorialPostMessage();
	}
	
	/// <summary>
	/// Starts the tutorial manager, then posts a TutorialScreenEvent for tutorial 24 through the
	/// inherited PostMessage.
	/// </summary>
	public void TutorialPostMessage()
	{
		int tutorialId = 24;
		
		NewTutorialManager.Instance.StartTutorial();
		PostMessage(new TutorialScreenEvent(tutorialId));
	}
	
	/// <summary>
	/// Reverse lookup in m_PickNames: returns the first text mapped to dpt, or an empty string when
	/// no text maps to it.
	/// </summary>
	private string GetPairName(eDatePickType dpt)
	{
		foreach(KeyValuePair<string, eDatePickType> _pair in m_PickNames)
		{
			if(_pair.Value == dpt)
			{
				return _pair.Key;
			}
		}
		
		return string.Empty;
	}
	
	void popcallback()
	{
	}
	
	/// <summary>
	/// Sets up the three bottom filter popups from the stored GameUISettings choices; each popup is
	/// moved to z -4 and opens above its button.
	/// </summary>
	void InitPopLists()
	{
		
		#region InUse
		
		Transform _teInUse = transform.Find("Bottom/DataPick_InUse");
		if(_teInUse != null)
		{
			_teInUse.localPosition = new Vector3(_teInUse.localPosition.x, _teInUse.localPosition.y, -4f);
			
			UIPopupList _pop = _teInUse.GetComponent<UIPopupList>();
			
			List<string> itemlist = new List<string>();
	
			itemlist.Add(GameConf.Instance.GetRandomTextByID(10000741));
			itemlist.Add(GameConf.Instance.GetRandomTextByID(10000742));
			
			_pop.items = itemlist;	
			
			// Both texts in this popup are keys of m_PickNames, mapping to DPT_ALL and DPT_InUse,
			// so either selection resolves to a filter in OnInUsePick.
			if(GameUISettings.Instance.eInUse == eDatePickType.DPT_ALL)
				_pop.selection = GameConf.Instance.GetRandomTextByID(10000741);
			else
				_pop.selection = GetPairName(GameUISettings.Instance.eInUse);
			
			_pop.position = UIPopupList.Position.Above;
			
    		_pop.highlightSprite = "line_1";
			_pop.padding = new Vector2(4f, 18f);
			
			EventDelegate.Add(_pop.onChange, OnInUsePick);		
		}
		
		
		
		#endregion
		
		#region 品质
		
		// The first option's text is not a key of m_PickNames; the other two map to
		// DPT_BlueAndHigher and DPT_LowerThanBlue.
		Transform dataPickQuality = transform.Find("Bottom/DataPick_Quality");
		if(dataPickQuality != null)
		{
			dataPickQuality.localPosition = new Vector3(dataPickQuality.localPosition.x, dataPickQuality.localPosition.y, -4f);
			
			UIPopupList _pop = dataPickQuality.GetComponent<UIPopupList>();
			
			List<string> itemlist = new List<string>();
	
			itemlist.Add(GameConf.Instance.GetRandomTextByID(10000743));
			itemlist.Add(GameConf.Instance.GetRandomTextByID(10000745));
			itemlist.Add(GameConf.Instance.GetRandomTextByID(10000744));
			
			_pop.items = itemlist;	
			
			// DPT_ALL has no own key in this popup's list, so the selection is set to the first
			// option's text directly instead of through GetPairName.
			if(GameUISettings.Instance.eByQuality == eDatePickType.DPT_ALL)
				_pop.selection = GameConf.Instance.GetRandomTextByID(10000743);
			else
				_pop.selection = GetPairName(GameUISettings.Instance.eByQuality);
			
			_pop.position = UIPopupList.Position.Above;
			
    		_pop.highlightSprite = "line_1";
			_pop.padding = new Vector2(4f, 18f);
			
			EventDelegate.Add(_pop.onChange, OnQualityPick);
		}
		
		#endregion
		
		#region 类型
		
		// As with quality, the first option is the "all" choice and is not in m_PickNames; the
		// other three map to the range, melee and magic types.
		Transform dataPickAttackType = transform.Find("Bottom/DataPick_AttackType");
		if(dataPickAttackType != null)
		{
			dataPickAttackType.localPosition = new Vector3(dataPickAttackType.localPosition.x, dataPickAttackType.localPosition.y, -4f);
			
			UIPopupList _pop = dataPickAttackType.GetComponent<UIPopupList>();
			
			List<string> itemlist = new List<string>();
	
			itemlist.Add(GameConf.Instance.GetRandomTextByID(10000746));
			itemlist.Add(GameConf.Instance.GetRandomTextByID(10000732));
			itemlist.Add(GameConf.Instance.GetRandomTextByID(10000731));
			itemlist.Add(GameConf.Instance.GetRandomTextByID(10000733));
			
			_pop.items = itemlist;	
			
			if(GameUISettings.Instance.eBySoldierType == eDatePickType.DPT_ALL)
				_pop.selection = GameConf.Instance.GetRandomTextByID(10000746);
			else
				_pop.selection = GetPairName(GameUISettings.Instance.eBySoldierType);
			
			_pop.position = UIPopupList.Position.Above;
			
    		_pop.highlightSprite = "line_1";
			_pop.padding = new Vector2(4f, 18f);
			
			EventDelegate.Add(_pop.onChange, OnAttackTypePick);
		}
		
		#endregion
	}
	/// <summary>
	/// Writes the roster count as "text: count/MaxSoldier" and the page indicator, and shows Pre
	/// and Next only where a page exists in that direction.
	/// </summary>
	void FillButtomInfo()
	{
		string txt_tips = string.Format(GameConf.Instance.GetRandomTextByID(10000747)+"："+"{0}/{1}", GameController.Instance.GetLocalPlayer().Soldiers.Count,GlobalDef.MaxSoldier);
		transform.Find("Bottom/Soldier_tips").GetComponent<TotemUILabel>().SetText(txt_tips);
		// Page count by ceiling division: 45 soldiers at 20 per page gives 44/20+1 = 3. An empty
		// list gives -1/20+1 = 1, because C# integer division truncates toward zero.
		int maxPageIndex = (m_SavedList.Count - 1) / GameUISettings.SoldierListCardPerPage + 1;
		if(maxPageIndex>1)
		{
			// pageindex is zero-based, so page 0 of 3 is shown as "(1/3)".
			txt_tips = string.Format("({0}/{1})", pageindex + 1,maxPageIndex);
			transform.Find("Bottom/Soldier_page").gameObject.SetActive(true);
			transform.Find("Bottom/Soldier_page").GetComponent<TotemUILabel>().SetText(txt_tips);	
		}
		else
		{
			transform.Find("Bottom/Soldier_page").gameObject.SetActive(false);
		}
		
		// With one page both buttons hide; on the first page only Next shows, on the last only
		// Pre, and in between both.
		if(maxPageIndex <= 1)
		{
			Pre.SetActive(false);
			Next.SetActive(false);
		}
		else if(pageindex <= 0)
		{
			Pre.SetActive(false);
			Next.SetActive(true);
		}
		else if(pageindex >= maxPageIndex - 1)
		{
			Pre.SetActive(true);
			Next.SetActive(false);
		}
		else
		{
			Pre.SetActive(true);
			Next.SetActive(true);
		}
	}
	
	void OnClose(GameObject _go)
    {
		gameObject.SetActive(false);
		RootScript.Instance.MainScreenShow();
	}
	
	/// <summary>
	/// Every refresh goes through here. StopAllCoroutines ends any fill still running, so an older
	/// fill cannot write stale data over the new list.
	/// </summary>
	public void Init()
	{
        StopAllCoroutines();
       	m_SavedList = GameUISettings.Instance.DataPickAndSort();
       	// Keeps pageindex valid when a filter shrinks the list: with 25 ids at 20 per page the
       	// last index is 24/20 = 1, so a pageindex of 2 becomes 1. An empty list gives 0.
       	int lastPageIndex = (m_SavedList.Count - 1) / GameUISettings.SoldierListCardPerPage;
       	if(pageindex > lastPageIndex)
       		pageindex = lastPageIndex;
       	StartCoroutine(TestpageDown());	   
	}
	
	
	
	/// <summary>
	/// Zero-based index of the page shown; set to 0 in Awake only, so it carries over between
	/// openings and is bounded by Init and the paging handlers.
	/// </summary>
	int pageindex{get;set;}
	
	 /// <summary>
	 /// Fills the pool for the current page across several frames. Each yield of 1 waits one frame
	 /// so the scroll view and table can update between steps.
	 /// </summary>
	 IEnumerator TestpageDown()
    {
        yield return 1;
		
		UIScrollView _dragpanel = transform.Find("DragPanel").GetComponent<UIScrollView>();
		Transform _dragContainer = transform.Find("DragPanel/Table");
		UITable table = transform.Find("DragPanel/Table").GetComponent<UITable>();		
		
		// The scroll view returns to its start before the cards change, so a new page does not
		// open at the old drag offset.
		_dragpanel.ResetPosition();
		
        yield return 1;
	
		// Calculate page and pool
		int size = Math.Min(m_SavedList.Count-GameUISettings.SoldierListCardPerPage * pageindex, GameUISettings.SoldierListCardPerPage);
		int beginIndex = GameUISettings.SoldierListCardPerPage * pageindex;
		
		// init clear
		foreach(GameObject card in m_ShowCardList)	
		{
			card.SetActive(false);
		}
				
		// Laying out the table with every card inactive clears the old page's layout before any
		// card is filled.
		table.Reposition();	
		// 重新排布动画
		yield return 1;
		
		for(int i=0; i<size; ++i)
		{
			int id = m_SavedList[beginIndex + i];
			GameObject card = m_ShowCardList[i];
			SoldierAttribute sa = DataSaver.GetSoldierAttribute(id);
			
			// A null attribute for an id leaves that pool card inactive, so the page shows one
			// card fewer.
			if(null == sa)
				continue;
				
				// 激活，填充
				GameObject newItem = card;
	            if(null != newItem)
	            {
	                newItem.SetActive(true);
	                ContentContainer _cc = newItem.GetComponent<ContentContainer>();
	                _cc.id = sa.user_soldier_id;
	                _cc.bMagic = false;
	            }
				// Renamed by position so the alphabetic table order matches the order of
				// m_SavedList; the pooled names already follow this pattern.
				newItem.name = string.Format("{0:000}",(i+1));			
	            newItem.transform.parent = table.transform;
	            newItem.transform.localScale = Vector3.one;
				newItem.transform.localRotation = Quaternion.identity;
				
				// Green only until FillCardInfo sets the colour from the soldier's star rank.
				UISprite panel_quality = newItem.transform.Find("Panel_quality").GetComponent<UISprite>();
				panel_quality.color = Color.green;
				FillCardInfo(newItem, sa);
				
				Transform button = newItem.transform.Find("ImproveBtn");
				Transform buttonLabel = button.Find("Label");
				buttonLabel.localPosition = new Vector3(buttonLabel.localPosition.x, buttonLabel.localPosition.y, -3f);
				// The card's own button opens the detail screen on the upgrade tab, while a click
				// on the card opens it on the detail tab.
				UIEventListener.Get(button.gameObject).onClick = OnCardButtonClick;
				
				_dragpanel.restrictWithinPanel = true;
				// After every tenth card the coroutine waits one frame and requests a table
				// layout, so a full page is laid out in batches.
				if( (i+1)%10 == 0 ){
					yield return 1;
					table.repositionNow = true;
				}
	      }
		yield return 1;
		// Called only after all cards are filled, so the page label and Pre and Next visibility
		// match the finished page.
		FillButtomInfo();
		
		_dragpanel.restrictWithinPanel = true;
        table.keepWithinPanel = true;
        table.repositionNow = true;
        yield return 1;
    }
		

	/// <summary>
	/// Advances one page unless already on the last one, then restarts the fill; the bound uses the
	/// same ceiling count as FillButtomInfo.
	/// </summary>
	void PageDownAction(GameObject go)
	{
		int page = (m_SavedList.Count - 1) / GameUISettings.SoldierListCardPerPage + 1;
        if(pageindex >= page - 1)
		    return;
		pageindex++;
        StopCoroutine("TestpageDown");
        StartCoroutine("TestpageDown");		
	}
	
	/// <summary>
	/// Steps back one page unless already on the first, then restarts the fill.
	/// </summary>
	void PageUpAction(GameObject go)
	{
		if(pageindex <= 0)
		    return;
		pageindex--;
        StopCoroutine("TestpageDown");
        StartCoroutine("TestpageDown");
	}

	/// <summary>
	/// Writes one soldier's attributes into a card's child widgets; a child missing from a card is
	/// skipped where a null check is shown.
	/// </summary>
	void FillCardInfo(GameObject newItem, SoldierAttribute sa)
	{
		Transform _needTrans = newItem.transform.Find("Soldier_name");
		if(_needTrans != null)
		{
			string _name = sa.soldier_name;
			
			string colorStr = GameConf.GlobalInstance.GetColorString(sa.base_attribute.star_rank);
			
			_needTrans.GetComponent<TotemUILabel>().SetText(new TotemString(_name,colorStr));
		}
		
		HiccupPlayer _lp = GameController.Instance.GetLocalPlayer();
		// The Ready mark shows when the player's selected soldiers include this soldier's
		// user_soldier_id.
		if(_lp.SelectedSoldiers.Exists(x => x.userSoldierId == sa.user_soldier_id))
		{
			
			newItem.transform.Find("Ready").gameObject.SetActive(true);
		}
		else
		{
			newItem.transform.Find("Ready").gameObject.SetActive(false);
		}
		
		newItem.transform.Find("Level").GetComponent<TotemUILabel>().SetText(new TotemString(sa.SoldierLevel.ToString()));
		
		/// star 暂时确定最大5颗星
		
		for(int i=0; i<5; i++)
		{
			string star = string.Format("StarLevel/Star_{0}", i);
			Transform temp = newItem.transform.Find(star);
			if(temp != null)
			{
				// Star slots: with star_count 2 and star_max 4, slots 0 and 1 are bright, 2 and 3
				// dark, and slot 4 hidden.
				if(sa.base_attribute.star_count > i)
				{
					temp.gameObject.SetActive(true);
					temp.GetComponent<UISprite>().spriteName = GlobalDef.StarString;
				}
				else if(sa.base_attribute.star_max > i)
				{
					temp.gameObject.SetActive(true);
					temp.GetComponent<UISprite>().spriteName = GlobalDef.StarDarkString;
				}
				else
				{
					temp.gameObject.SetActive(false);
				}
			}
		}
		
		/// attribute
		Transform temptransform = newItem.transform.Find("Attack");
		if(temptransform != null)
		{
			temptransform.localPosition = new Vector3(temptransform.localPosition.x, temptransform.localPosition.y, -1f);
			
			// The attack type's integer value indexes both the icon and the name tables, so those
			// tables must cover every attack type.
			temptransform.Find("Icon").GetComponent<UISprite>().spriteName = GlobalDef.TempAttackTypeIconNames[(int)sa.base_attribute.attack_type];
			temptransform.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.TempAttackTypeNames[(int)sa.base_attribute.attack_type]));
			temptransform.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.Attack.ToString()));
		}
		temptransform = newItem.transform.Find("Defense");
		if(temptransform != null)
		{
			temptransform.localPosition = new Vector3(temptransform.localPosition.x, temptransform.localPosition.y, -1f);
			
			// Same indexing rule as attack, using the defence type.
			temptransform.Find("Icon").GetComponent<UISprite>().spriteName = GlobalDef.TempDefenceTypeIconNames[(int)sa.base_attribute.defense_type];
			temptransform.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.TempDefenceTypeNames[(int)sa.base_attribute.defense_type]));
			temptransform.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.Defense.ToString()));
		}			
				
		temptransform = newItem.transform.Find("EvolutionIcon");
        if(temptransform != null)
        {
			uiAttachment.Instance.ShowFireWindWaterEarthLogo(sa.soldier_id, temptransform.GetComponent<UISprite>());
        }
		
		temptransform = newItem.transform.Find("Blood");
		if(temptransform != null)
		{
			temptransform.localPosition = new Vector3(temptransform.localPosition.x, temptransform.localPosition.y, -1f);	

			temptransform.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000737));
			temptransform.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.HP.ToString()));
		}
		
		temptransform = newItem.transform.Find("Power_name");
		temptransform.GetComponent<TotemUILabel>().SetText(new TotemString(10000738,Color.black));
	
	    temptransform = newItem.transform.Find("Power_value");
        temptransform.GetComponent<TotemUILabel>().SetText(new TotemString(sa.Power.ToString(),Color.yellow));
		
		
		temptransform = newItem.transform.Find("Click_Lab");
		// The Click_Lab hint shows only while the player's level is below 15.
		if(_lp.Level >= 15)
			temptransform.gameObject.SetActive(false);
		else
			temptransform.gameObject.SetActive(true);
		
		temptransform = newItem.transform.Find("PlayerHead");
		if(temptransform != null)
		{
			Transform icon = temptransform.Find("Icon");
			UISprite thumb = icon.GetComponent<UISprite>();
			icon.transform.localPosition = new Vector3(17f, 2f, 0f);
			// The head icon loads through an asset bundle; OnAtlasLoaded finishes the sprite once
			// that atlas is ready.
			TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(
				thumb, sa.base_attribute.SoldierHeadIcon, new OnAssetBundleLoadDelegate( OnAtlasLoaded ) );
			thumb.transform.localPosition = new Vector3(thumb.transform.localPosition.x, thumb.transform.localPosition.y, -6f);
			thumb.MakePixelPerfect();
			Transform quality = temptransform.Find("Quality");
			// The frame sprite name is built from the star rank's integer value, for example
			// "Head_3".
			quality.GetComponent<UISprite>().spriteName = string.Format("Head_{0}",(int)sa.base_attribute.star_rank);
		}
			
		UISprite panel_quality = newItem.transform.Find("Panel_quality").GetComponent<UISprite>();
		string colorString = GameConf.GlobalInstance.GetColorString( sa.base_attribute.star_rank );
		// The rank colour string is read as RRGGBB hex with no prefix: "FF8000" gives 0xFF8000,
		// split by shifts into 255, 128 and 0, which becomes the colour (1, 0.502, 0).
		int colorNumber = int.Parse(colorString, System.Globalization.NumberStyles.AllowHexSpecifier);
		int colorNumber1 = (colorNumber >> 16);
		int colorNumber2 = (colorNumber >> 8) & 255;
		int colorNumber3 = colorNumber & 255;
		panel_quality.color = new Color(colorNumber1 / 255.0f, colorNumber2 / 255.0f, colorNumber3 / 255.0f);
	}
	
	/// <summary>
	/// Callback for the head-icon load: the loaded object is treated as the UISprite that requested
	/// it and given the atlas cached under the item's id.
	/// </summary>
	public void OnAtlasLoaded( LoadingItem item, UnityEngine.Object _sprite )
	{
		if( _sprite != null )
		{
			UISprite sprite = (UISprite)_sprite;
			
			if( item != null )
			{
				// The cached object must carry a UIAtlas that contains a sprite named item.m_id,
				// because its padding is changed below.
				GameObject uiroot = ResManager.Instance.GetCachedGameObjectInMainAsset( item.m_id );
				if ( uiroot != null )
				{
					UIAtlas uiatlas =  uiroot.GetComponent<UIAtlas>();
					//for bug-4214 
					uiatlas.GetSprite(item.m_id).paddingTop = 0;
					uiatlas.GetSprite(item.m_id).paddingRight = 0;
					
					uiatlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
					sprite.atlas = uiatlas;
					// The sprite shows the atlas's first sprite, so the atlas is expected to hold
					// the one head image.
					if (uiatlas.spriteList.Count > 0)
					{
						sprite.spriteName = uiatlas.spriteList[0].name;
					}
					sprite.enabled = true;
				}
			}
			// z -6 and pixel-perfect sizing are applied again after the load, matching the values
			// FillCardInfo set before it.
			sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, sprite.transform.localPosition.y, -6f);
			sprite.MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// Hides this screen and shows the barrack screen; with no RootScript instance the click does
	/// nothing.
	/// </summary>
	void OnToBarrackClick(GameObject go)
	{
		if(null != RootScript.Instance)
		{
			gameObject.SetActive(false);
			RootScript.Instance.BarrackScreen.SetActive(true);
		}
	}
	
	/// <summary>
	/// The whole card opens the detail screen on the detail tab, with the card's id and the full
	/// filtered list, so the detail screen sees every soldier of the filter, not only this page.
	/// </summary>
	void OnCardClick(GameObject go)
	{
		if(go != null && go.GetComponent<ContentContainer>() != null)
		{
			ContentContainer _cc = go.GetComponent<ContentContainer>();
			
			GameObject _go = GameObject.Find("View Popup");
			// Nothing happens unless the "View Popup" object exists and RootScript reports the
			// detail prefab as set.
			if(_go != null && RootScript.Instance.SetSoldierDetailPrefab())
			{
				Transform _trans = _go.transform.Find("SoldierDetailScreen");
				gameObject.SetActive(false);
				_trans.gameObject.SetActive(true);
				
				SoldierDetailScreen _sds = _trans.GetComponent<SoldierDetailScreen>();
				_sds.Init(_cc.id, m_SavedList);
				_sds.SelectTag(TAG_TYPE.DETAIL);
			}
		}
	}
	
	/// <summary>
	/// The button is a direct child of the card, so the card's ContentContainer is read from the
	/// button's parent.
	/// </summary>
	void OnCardButtonClick(GameObject go)
	{
		if(go != null && go.transform.parent.GetComponent<ContentContainer>() != null)
		{
			ContentContainer _cc = go.transform.parent.GetComponent<ContentContainer>();
			
			GameObject _go = GameObject.Find("View Popup");
			if(_go != null && RootScript.Instance.SetSoldierDetailPrefab())
			{
				Transform _trans = _go.transform.Find("SoldierDetailScreen");
				gameObject.SetActive(false);
				_trans.gameObject.SetActive(true);
				SoldierDetailScreen _sds = _trans.GetComponent<SoldierDetailScreen>();
				_sds.Init(_cc.id, m_SavedList);
				_sds.SelectTag(TAG_TYPE.UPGRADE);
			}
		}
	}
	
	/// <summary>
	/// Reads the in-use popup's text, turns it into a filter type and refreshes only when the
	/// stored in-use filter changes.
	/// </summary>
	void OnInUsePick()
	{
		string _label = string.Empty;
		Transform _dp = transform.Find("Bottom/DataPick_InUse");
		if(_dp != null)
		{
			UIPopupList _pop = _dp.GetComponent<UIPopupList>();
			if(_pop != null)
			{
				_label = _pop.value;	
				HLog.LogError("[devuser] pop callback" + _pop.value);
			}
		}
		HLog.LogError("usePick : " + _label);
		eDatePickType _dpt = eDatePickType.DPT_ALL;
		// TryGetValue always writes its out parameter, so a text not in m_PickNames leaves _dpt at
		// the enum's default value, not the DPT_ALL assigned above.
		m_PickNames.TryGetValue(_label, out _dpt);
		// Only DPT_ALL or DPT_InUse are accepted here, so a value meant for another popup cannot
		// change the in-use setting.
		if(_dpt != eDatePickType.DPT_ALL && _dpt != eDatePickType.DPT_InUse) return;
		
		// Re-picking the current option skips Init, so the page is not rebuilt.
		if(_dpt != GameUISettings.Instance.eInUse)
		{
			GameUISettings.Instance.eInUse = _dpt;
			
			Init();
		}
		
	}
	
	void OnQualityPick()
	{
		string _label = string.Empty;
		Transform _dp = transform.Find("Bottom/DataPick_Quality");
		if(_dp != null)
		{
			UIPopupList _pop = _dp.GetComponent<UIPopupList>();
			if(_pop != null)
			{
				_label = _pop.value;	
				HLog.LogError("[devuser] pop callback" + _pop.value);
			}
		}
		eDatePickType _dpt = eDatePickType.DPT_ALL;
		m_PickNames.TryGetValue(_label, out _dpt);
		// The quality popup accepts only DPT_ALL or the two quality bands; anything else returns
		// with the setting unchanged.
		if(_dpt != eDatePickType.DPT_ALL && _dpt != eDatePickType.DPT_BlueAndHigher && _dpt != eDatePickType.DPT_LowerThanBlue) return;
		
		if(_dpt != GameUISettings.Instance.eByQuality)
		{
			GameUISettings.Instance.eByQuality = _dpt;
			
			Init();
		}
		
	}
	
	void OnAttackTypePick()
	{
		string _label = string.Empty;
		Transform _dp = transform.Find("Bottom/DataPick_AttackType");
		if(_dp != null)
		{
			UIPopupList _pop = _dp.GetComponent<UIPopupList>();
			if(_pop != null)
			{
				_label = _pop.value;	
				HLog.LogError("[devuser] pop callback" + _pop.value);
			}
		}
		eDatePickType _dpt = eDatePickType.DPT_ALL;
		m_PickNames.TryGetValue(_label, out _dpt);
		// The type popup accepts only DPT_ALL or the three soldier types before storing the choice
		// and refreshing.
		if(_dpt != eDatePickType.DPT_ALL && _dpt != eDatePickType.DPT_SoldierTypeMagic && _dpt != eDatePickType.DPT_SoldierTypeMelee && _dpt != eDatePickType.DPT_SoldierTypeRange) return;
		
		if(_dpt != GameUISettings.Instance.eBySoldierType)
		{
			GameUISettings.Instance.eBySoldierType = _dpt;
			
			Init();
		}
		
	}
	
}
