/*
 * Drives a shop screen where the local player exchanges resources for up to six offered items,
 * soldiers or gift packs, for the shop type held in uiAttachment.Instance.ShopType. Awake sets the
 * fixed labels and button handlers once, and each OnEnable re-anchors the UI, picks the title, and
 * redraws the countdown, the offer slots and the resource counters from the local player's data.
 * m_ItemList is filled in slot order, so slot Item_N and list index N describe the same offer, and
 * the click handler depends on that. Update ticks the refresh countdown about once a second and
 * asks the server for a new list once the refresh time has passed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PNet;

public class ExchangeItemScreen : EventMonoBehavior
{
	public const int ITEM_NUM = 6;
	public const string ITEM = "Item_";
    private const int PIECES_ID = 13000504;
	
	private string[] arrSoldierQuality = new string[]
	{
		string.Empty,
		"Quality_1", 
		"Quality_2", 
		"Quality_3", 
		"Quality_4",
		"Quality_5",
	};

	private string[] arrItemQuality = new string[]
	{
		string.Empty,
		"frame_white", 
		"frame_green", 
		"frame_blue", 
		"frame_pink",
		string.Empty
	};

    /// <summary>
    /// Offers for the current shop type, refilled on every InitItemList call; index N backs the UI
    /// child named Item_N.
    /// </summary>
    private List<PiecesShopInfo> m_ItemList = new List<PiecesShopInfo>();
	
	/// <summary>
	/// Seconds since the countdown label was last redrawn; Update resets it past one second.
	/// </summary>
	private float m_TimeCount = 0;
	private string m_TimeTips = string.Empty;
	private TotemUILabel m_RefreshTimeLab;
	private TotemString m_RefreshTimeStr = new TotemString();

	ExchangeItemInfo ShowExchangeItemScript;

	/// <summary>
	/// Set once the automatic refresh request has gone out, so UpdateRefreshTime sends it only once
	/// while the time stays expired; nothing in this class clears it.
	/// </summary>
	public bool m_bSendRefresh = false;

	/// <summary>
	/// Runs once per instance, so only text and handlers that don't depend on the shop type are set
	/// here; the title set here is replaced by SetShopTitle on each enable.
	/// </summary>
	private void Awake()
	{
		m_TimeTips = GameConf.Instance.GetRandomTextByID(10001087);

		transform.Find("Top/Label_Title").GetComponent<TotemUILabel>().SetText(new TotemString(10001082));

        transform.Find("ItemList/Item_0/Tips").GetComponent<TotemUILabel>().SetText(new TotemString(10001119));
		
		Transform Button_Refresh = transform.Find("RefreshBtn/Button");
		if (null != Button_Refresh)
		{
			Button_Refresh.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000059));
			UIEventListener.Get(Button_Refresh.gameObject).onClick = OnRefreshClick;
		}
		
		Transform Button_Return = transform.Find("Top/Button");
		if (null != Button_Return)
		{
			UIEventListener.Get(Button_Return.gameObject).onClick = OnReturnClick;
		}

		// The refresh cost is shown once at creation and is not redrawn in OnEnable.
		int refreshCost = pNet.Instance.GetLocalPlayer().GetRefreshSoulCost();
		transform.Find("RefreshBtn/Cost/Label").GetComponent<TotemUILabel>().SetText(refreshCost.ToString());

		m_RefreshTimeLab = transform.Find("Time_tips").GetComponent<TotemUILabel>();

		// Only slots that exist under ItemList get their sold-out label text.
		for (int i = 0; i < ITEM_NUM; i++)
		{
			Transform Item = transform.Find("ItemList/Item_" + i);
			if (Item != null)
			{
                transform.Find("ItemList/Item_" + i + "/isSoldOut/isSoldOutLabel").GetComponent<TotemUILabel>().SetText(new TotemString(36000546));
			}
		}

	}

	/// <summary>
	/// Points the Bottom, Top and return-button anchors at the 2D UI camera, falling back to the
	/// camera NGUI finds for this object's layer. Nothing is set if the UI root object is absent.
	/// </summary>
	private void InitUIAnchorCamera()
	{
		GameObject uiRoot = GameObject.Find("UI Root (2D)");
		if (null != uiRoot)
		{
			Camera uiCamera = uiRoot.transform.Find("2D Camera").GetComponent<Camera>();
			if (uiCamera == null)
			{
				uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
			}
			
			UIAnchor bottomAnchor = transform.Find("Bottom").GetComponent<UIAnchor>();
			if (null != bottomAnchor)
			{
				bottomAnchor.uiCamera = uiCamera;
			}
			
			UIAnchor topAnchor = transform.Find("Top").GetComponent<UIAnchor>();
			if (null != topAnchor)
			{
				topAnchor.uiCamera = uiCamera;
			}

			UIAnchor returnBtnAnchor = transform.Find("Top/Button").GetComponent<UIAnchor>();
			if (null != returnBtnAnchor)
			{
				returnBtnAnchor.uiCamera = uiCamera;
			}
		}
	}

	/// <summary>
	/// Order matters only loosely: the title, countdown, slots and counters all read the current
	/// shop type, which may change between openings of this screen.
	/// </summary>
	void OnEnable()
	{
		InitUIAnchorCamera();

        //根据不同br类型（金,赏金，英雄，boss）显示不同的title
        SetShopTitle();

		UpdateRefreshTime();
		InitItemList();
		RefreshResourceValue();
	}

    /// <summary>
    /// Picks the title text ID by shop type; any shop type not matched below keeps the default ID.
    /// </summary>
    void SetShopTitle()
    {
        int title_id = 10001082;
        if (uiAttachment.Instance.ShopType == PIECES_SHOP_TYPE.OTHER)
        {
            title_id = 10001203;
        }
        else if (uiAttachment.Instance.ShopType == PIECES_SHOP_TYPE.HERO)
        {
            title_id = 10001204;
        }
        else if (uiAttachment.Instance.ShopType == PIECES_SHOP_TYPE.BOSS)
        {
            title_id = 10001205;
        }

        transform.Find("Top/Label_Title").GetComponent<TotemUILabel>().SetText(new TotemString(title_id));
    }

	/// <summary>
	/// Shows the count of the currency this shop spends: the lucky stone by default, hero pieces
	/// for HERO, and the world boss material for BOSS, plus the player's diamonds.
	/// </summary>
	public void RefreshResourceValue()
	{
		Transform Pieces = transform.Find("Bottom/Pieces");
		if (null != Pieces)
		{
            int soul_id = PNet.pNet.Instance.GetLocalPlayer().GetLuckstoneId();

            if (uiAttachment.Instance.ShopType == PIECES_SHOP_TYPE.HERO)
            {
                soul_id = PNet.pNet.Instance.GetLocalPlayer().GetHeroPiecesId();
            }
            else if (uiAttachment.Instance.ShopType == PIECES_SHOP_TYPE.BOSS)
            {
                soul_id = PNet.pNet.Instance.GetLocalPlayer().GetWorldBossInfo().soldier_stuff_id;
            }

            InitResource(Pieces.gameObject, soul_id);
		}

		int diamondNum = pNet.Instance.GetLocalPlayer().GetMoney(PRODUCT_TYPE.PRODUCT_DIAMOND);
		transform.Find("Bottom/Diamond/Value").GetComponent<TotemUILabel>().SetText(new TotemString(diamondNum.ToString()));
	}

	/// <summary>
	/// Sets the icon and owned count of one resource; if the item template is missing, the widget
	/// keeps its previous icon and value.
	/// </summary>
	private void InitResource(GameObject _go, int _id)
	{
		ItemInfoTemplate item_info = GameConf.Instance.GetItemInfoTemplateByID(_id);
		if (item_info != null)
		{
			_go.transform.Find("Icon").GetComponent<UISprite>().spriteName = item_info.m_strIcon;
			int num = pNet.Instance.GetLocalPlayer().GetUserItemById(_id).itemCount;
			_go.transform.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(num.ToString()));
        }
	}

	/// <summary>
	/// Redraws the ITEM_NUM slots. Slot i is hidden when the list has fewer than i+1 entries or
	/// when the offer has a zero object ID or type, so with 4 offers, slots 4 and 5 are hidden.
	/// Object type 4 is drawn as an item, 6 as a soldier card and 11 as a gift pack; any other type
	/// keeps the previous icon state.
	/// </summary>
	public void InitItemList()
	{
		m_ItemList.Clear();

		m_ItemList.AddRange(pNet.Instance.GetLocalPlayer().GetPiecesShopInfoList(uiAttachment.Instance.ShopType));

		//初始化每一个小项
		for(int i = 0; i < ITEM_NUM; ++i)
		{
			string item_name = string.Format("ItemList/Item_{0}", i); 
			GameObject ItemGO = transform.Find(item_name).gameObject;
			//先设置显示
			if(null != ItemGO)
			{
				// Reactivated first so a slot hidden by an earlier call can be shown again when
				// the list grows.
				ItemGO.SetActive(true);

				if(i >= m_ItemList.Count) 
				{ 
					ItemGO.SetActive(false); 
					continue; 
				}

				PiecesShopInfo info = m_ItemList[i];
				if(info.obj_id == 0 || info.obj_type == 0) { ItemGO.SetActive(false); continue; }

				int name_id = 10000494; //默认物ID
				int resource_id = 0;
				int quality = info.quality;
				string color_str = string.Empty;

				if(info.obj_type == 4)
				{
					ItemGO.transform.FindChild("ItemIcon").gameObject.SetActive(true);
					ItemGO.transform.FindChild("SoldierIcon").gameObject.SetActive(false);
					ItemGO.transform.FindChild("Libao").gameObject.SetActive(false);

					name_id = 10000495; //默认物品名称ID

					ItemInfoTemplate item_info = GameConf.Instance.GetItemInfoTemplateByID(info.obj_id);

					if (item_info != null)
					{
						ItemGO.transform.FindChild("ItemIcon/Icon").GetComponent<UISprite>().spriteName = item_info.m_strIcon;

						// The template's item level replaces the server quality and indexes
						// arrItemQuality, so it must lie in 0..5; levels 0 and 5 give an empty
						// frame name.
						quality = (int)item_info.m_ItemLevel;
						ItemGO.transform.FindChild("ItemIcon/Box").GetComponent<UISlicedSprite>().spriteName = arrItemQuality[quality];

						resource_id = item_info.m_ItemName_ID;
						color_str = GameConf.GlobalInstance.GetColorString(item_info.m_ItemLevel);
					}
				}
				else if(info.obj_type == 6)
				{
					ItemGO.transform.FindChild("SoldierIcon").gameObject.SetActive(true);
					ItemGO.transform.FindChild("ItemIcon").gameObject.SetActive(false);
					ItemGO.transform.FindChild("Libao").gameObject.SetActive(false);

					SoldierBaseAttributeTemplate SoldierInfo = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(info.obj_id);
					if (SoldierInfo != null) 
					{
						// The frame sprite name comes from the star rank, for example rank 3 gives
						// Head_3.
						string spritName = string.Format("Head_{0}", (int)SoldierInfo.star_rank);
						ItemGO.transform.FindChild("SoldierIcon/Box").GetComponent<UISlicedSprite>().spriteName = spritName;

						FillCardStar(ItemGO.transform.Find("SoldierIcon").gameObject,  SoldierInfo);
						UISprite soldierIcon = ItemGO.transform.FindChild("SoldierIcon/Icon").GetComponent<UISprite>();
						// The head icon loads asynchronously; OnAtlasLoaded finishes the sprite
						// when the atlas arrives.
						TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(soldierIcon, SoldierInfo.id_head_icon, OnAtlasLoaded);
						//默认属性
                        uiAttachment.Instance.ShowFireWindWaterEarthLogo(SoldierInfo.ID, ItemGO.transform.Find("SoldierIcon/EvolutionIcon").GetComponent<UISprite>());

						resource_id = SoldierInfo.soldier_name_ID;
						color_str = GameConf.GlobalInstance.GetColorString(SoldierInfo.star_rank);
					}
				}
                else if (info.obj_type == 11)
                {
                    ItemGO.transform.FindChild("Libao").gameObject.SetActive(true);
                    ItemGO.transform.FindChild("SoldierIcon").gameObject.SetActive(false);
                    ItemGO.transform.FindChild("ItemIcon").gameObject.SetActive(false);
                    // The default ID assigned here is overwritten just below once the gift
                    // template is found.
                    resource_id = name_id;
                    name_id = 10000495; //默认物品名称ID

                    GiftTemplate gift_info = GameConf.Instance.GetGiftTemplateByID(info.obj_id);
                    // A missing gift template returns from the whole method, so slots after this
                    // one are not redrawn on this call.
                    if (gift_info == null)
                    {
                        HLog.LogError("4444 : giftID is not found,giftID value is " + info.obj_id);
                        return;
                    }
                    resource_id = gift_info.m_NameID;

                    ItemGO.transform.FindChild("Libao/Icon").GetComponent<UISprite>().spriteName = gift_info.m_strIcon;
                    color_str = GameConf.GlobalInstance.GetColorString(ItemQuality.Quality_golden);
                }

                ItemGO.transform.FindChild("name").GetComponent<TotemUILabel>().SetText(new TotemString(resource_id, color_str));

				// A purchased offer shows the sold-out overlay and turns off the slot's
				// BoxCollider, so NGUI no longer delivers clicks to it.
				if(info.is_purchase == 1){
					ItemGO.transform.Find("isSoldOut").gameObject.SetActive(true);
					ItemGO.transform.GetComponent<BoxCollider>().enabled = false;
				}else{
					ItemGO.transform.Find("isSoldOut").gameObject.SetActive(false);
					ItemGO.transform.GetComponent<BoxCollider>().enabled = true;
				}


				string ssSpriteName = string.Empty;
				GameObject Item_Number = ItemGO.transform.FindChild("CostItem").gameObject;
				if (null != Item_Number)
                {
                    // The cost widget shows only for a positive price. Cost type 4 uses the cost
                    // item's icon, 0 gold and 1 diamond; any other type leaves the sprite name
                    // empty.
                    if (info.cost_item_value > 0)
                    {
						Item_Number.SetActive(true);

						if(info.cost_type == 4) 
						{
							ItemInfoTemplate itemInfo = GameConf.Instance.GetItemInfoTemplateByID(info.cost_item_id);
							if (itemInfo != null)
							{
								ssSpriteName = itemInfo.m_strIcon;
							}
						}
						else if(info.cost_type == 0)
						{
							ssSpriteName = "resource_gold";
						}
						else if(info.cost_type == 1)
						{
							ssSpriteName = "resource_diamond";
						}

						GameObject Icon = Item_Number.transform.FindChild("Icon").gameObject;
						if (null != Icon)
						{
							Icon.GetComponent<UISlicedSprite>().spriteName = ssSpriteName;
						}

						Item_Number.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(info.cost_item_value.ToString()));
					}
					else
					{
						Item_Number.SetActive(false);
					}

					//给每一项添加事件
					UIEventListener.Get(ItemGO).onClick = OnItemClick;
				}
			}
		}
	}

	/// <summary>
	/// Callback for the asynchronous head icon load: it clears the sprite's top and right padding,
	/// sets the atlas material shader, shows the atlas's first sprite and resizes the widget to its
	/// pixel size. Without a load item, only the resize runs.
	/// </summary>
	public void OnAtlasLoaded(LoadingItem item, UnityEngine.Object _sprite)
	{
		if(_sprite != null)
		{
			UISprite tempIcon = (UISprite)_sprite;
			if(item != null)
			{
				GameObject go = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);
				if(go != null)
				{
					UIAtlas atlas = go.GetComponent<UIAtlas>();
					atlas.GetSprite(item.m_id).paddingTop = 0;
					atlas.GetSprite(item.m_id).paddingRight = 0;
					atlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
					tempIcon.atlas = atlas;
					if(atlas.spriteList.Count > 0){
						tempIcon.spriteName = atlas.spriteList[0].name;
					}
					tempIcon.enabled = true;
				}
			}
			
			tempIcon.MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// Fills the five star slots StarsLevel/Start0..Start4. With star_count 3 and star_max 5, slots
	/// 0-2 get the bright star and 3-4 the dark one; with star_max 4, slot 4 is hidden.
	/// </summary>
	private void FillCardStar(GameObject newItem, SoldierBaseAttributeTemplate sa)
	{
		for (int i = 0; i < 5; i++ )
		{
			string sp_name = string.Format("StarsLevel/Start{0}", i.ToString());
			Transform spStar = newItem.transform.Find(sp_name);
			
			if (null != spStar && null != sa )
			{
				if (sa.star_count > i)
				{
					spStar.gameObject.SetActive(true);
					spStar.GetComponent<UISprite>().spriteName = GlobalDef.StarSmallString;
				}
				else if (sa.star_max > i)
				{
					spStar.gameObject.SetActive(true);
					spStar.GetComponent<UISprite>().spriteName = GlobalDef.StarSmallDarkString;
				}
				else
				{
					spStar.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Reads the slot index from the single character after the Item_ prefix, so Item_3 gives 3;
	/// this works only while slot numbers stay below 10.
	/// </summary>
	private void OnItemClick(GameObject go)
	{
		if (null != go)
		{
			string item_name = go.name;
            int idx = int.Parse(item_name.Substring(ITEM.Length, 1));
			// A stale or shorter list makes the click do nothing instead of indexing past the end.
			if (m_ItemList.Count > idx)
            {
                HLog.LogWarning("   m_soulInfoList.Count : " + m_ItemList.Count + "   idx : " + idx);
                PiecesShopInfo change_info = m_ItemList[idx];
				ShowExchangeDetailInfo(change_info);
			}
		}
	}

	/// <summary>
	/// Reuses the ShowExchangeItem popup under View Popup if it exists, otherwise loads the prefab
	/// from Resources and places it at the parent's origin with unit scale. Nothing is shown when
	/// View Popup is absent.
	/// </summary>
	private void ShowExchangeDetailInfo(PiecesShopInfo soul_info)
	{
		GameObject view_popup = GameObject.Find("View Popup");
		if (null != view_popup)
		{
			Transform change_item_detail_info = view_popup.transform.Find("ShowExchangeItem");
			if (null == change_item_detail_info)
			{
				GameObject InstGo = Resources.Load("ShowExchangeItem") as GameObject;
				if (null != InstGo)
				{
					GameObject change_item_detail_info_go = Instantiate(InstGo) as GameObject;
					change_item_detail_info_go.name = "ShowExchangeItem";
					change_item_detail_info_go.transform.parent = view_popup.transform;
					change_item_detail_info_go.transform.localPosition = new Vector3(0f, 0f, 0f);
					change_item_detail_info_go.transform.localScale = new Vector3(1f, 1f, 1f);
					
					ShowExchangeItemScript = change_item_detail_info_go.GetComponent<ExchangeItemInfo>();
				}
			}
			else
			{
				ShowExchangeItemScript = change_item_detail_info.GetComponent<ExchangeItemInfo>();
			}
			
			if (null != ShowExchangeItemScript)
			{
				ShowExchangeItemScript.gameObject.SetActive(true);
				ShowExchangeItemScript.ShowDetailInfo(soul_info);
			}
		}
	}

	/// <summary>
	/// Sends a paid refresh request only when the player holds at least the refresh cost in
	/// diamonds; for example with cost 20 and 15 diamonds, the mall opens instead. The mall opens
	/// only when the NotifyScreen instance exists.
	/// </summary>
	private void OnRefreshClick(GameObject go)
	{

		int refreshCost = pNet.Instance.GetLocalPlayer().GetRefreshSoulCost();
		int diamondNum = pNet.Instance.GetLocalPlayer().GetMoney(PRODUCT_TYPE.PRODUCT_DIAMOND);
		if (diamondNum >= refreshCost)
		{
            //刷新一次
            pNet.Instance.GetLocalPlayer().RefreshSoulShopRequest(0, 1, uiAttachment.Instance.ShopType);
		}
		else if(null != NotifyScreen.Instance)
		{
			uiAttachment.Instance.ToMall();
		}
	}

	/// <summary>
	/// Hides this screen, then goes back by shop type: a BOSS shop with the boss activity unlocked
	/// opens the boss activity screen; otherwise the elite instance screen opens with the instance
	/// type set to BOUNTY or HERO.
	/// </summary>
	private void OnReturnClick(GameObject go)
	{
		//返回到上一层
		gameObject.SetActive(false);

		if (uiAttachment.Instance.ShopType == PIECES_SHOP_TYPE.BOSS && UnlockMoudleManager.Instance.IsActivityBOSSUnlock())
		{
			if (null != RootScript.Instance)
			{
				RootScript.Instance.OpenActivityScreen(ACTIVITY_TYPE.BOSS);
			}
		}
		else
		{
            if (uiAttachment.Instance.ShopType == PIECES_SHOP_TYPE.OTHER)
            {
                GameController.Instance.m_InstanceType = InstanceType.BOUNTY;
            }
            else if (uiAttachment.Instance.ShopType == PIECES_SHOP_TYPE.HERO)
            {
                GameController.Instance.m_InstanceType = InstanceType.HERO;
            }
            else
            {
                // Reached by GOLD-type or unmatched shops, and by a BOSS shop whose boss activity
                // is still locked; all of them fall back to BOUNTY.
                HLog.LogError("[CTX]--------- wrong shop type: " + uiAttachment.Instance.ShopType);
                GameController.Instance.m_InstanceType = InstanceType.BOUNTY;
            }

			if (null != RootScript.Instance)
			{
				RootScript.Instance.EliteInstanceScreen.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Updates the counters, hides the loading indicator and asks the server for the current list
	/// with the same arguments as the automatic refresh; the slots are not redrawn here.
	/// </summary>
	public void RefreshExchangeItem()
	{
		RefreshResourceValue();

		if (null != LoadingNotify.Instance)
		{
			LoadingNotify.Instance.Show(false);
		}

        HLog.LogError("[CTX]--------- RefreshExchangeItem  shopType: " + uiAttachment.Instance.ShopType);
        pNet.Instance.GetLocalPlayer().RefreshSoulShopRequest(0, 0, uiAttachment.Instance.ShopType);
	}

	/// <summary>
	/// The countdown is the server refresh time minus the gateway time, in the units those two
	/// calls return. A negative difference means the refresh time has passed.
	/// </summary>
	private void UpdateRefreshTime()
	{
		int time_end = pNet.Instance.GetLocalPlayer().GetPiecesShopRefreshTime();
		int time_now = pNet.Instance.GetCurrentGatewayTime();
		int time_diff = time_end - time_now;

		if (!m_bSendRefresh && time_diff < 0)
		{
			m_bSendRefresh = true;
            pNet.Instance.GetLocalPlayer().RefreshSoulShopRequest(0, 0, uiAttachment.Instance.ShopType);
			
		}

		// The label is redrawn even after expiry, so it shows the negative offset until new data
		// arrives.
		string sTimeTips = m_TimeTips + TotemTools.GetHHMMSSByOffsetTime(time_diff);
		m_RefreshTimeLab.SetText(new TotemString(sTimeTips));
	}

    /// <summary>
    /// Redraws the countdown about once a second. The counter is reset to zero, not reduced by one,
    /// so the time past one second is dropped: frames of 0.6 and 0.6 reach 1.2, redraw, and restart
    /// from 0.
    /// </summary>
    private void Update()
	{
		m_TimeCount += Time.deltaTime;
		if (m_TimeCount > 1)
		{
			m_TimeCount = 0;
			UpdateRefreshTime();
		}
	}
}
