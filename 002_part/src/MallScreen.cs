/*
 * Drives the mall screen, which has three tabs: summon (tab 0), item shop (tab 1) and gift shop
 * (tab 2). OnEnable picks the starting tab from uiAttachment.Instance.cur_mall_screen_tagIndex and
 * the summon unlock state, registers the network callback and finds the popup windows. Shop tabs
 * send a list request and are later drawn from m_listMallItems, where row i is always named
 * Item_i, so purchase clicks can map a row back to its list entry. The summon tab keeps recruit
 * timers in m_dataInfo, which Update polls about every 0.75 s, and reply handlers drive the reward
 * and ten-card popups through timed coroutines. Disabling the screen destroys it, so each visit
 * starts from a fresh instance.
 */
using System;
using UnityEngine;
using System.Collections;
using PNet;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using System.Net;
using Math = System.Math;
using Random = UnityEngine.Random;

/// <summary>
/// Derives from EventMonoBehavior, which supplies the PostMessage used by TutorialPostMessage to
/// send tutorial events.
/// </summary>
public class MallScreen : EventMonoBehavior {
	/// <summary>
	/// Built once per instance in InitCallBackScript with this screen as its target, then handed to
	/// pNet again on later enables.
	/// </summary>
	private MallCallback m_callBack;

    /// <summary>
    /// Entries for the shop tab now on screen. ShowItemShop and ShowGiftShop sort it in place
    /// before rows are built, and OnConfirmPurchaseClick indexes it by the number in a row's name.
    /// Replacing or re-sorting it without rebuilding the rows would make a click buy a different
    /// entry.
    /// </summary>
    public List<MallItemInfo> m_listMallItems = new List<MallItemInfo>();

    /// <summary>
    /// Colour markup put in front of every unselected tag name in SetTagStates and InitTags.
    /// </summary>
    private const string m_color = "[FF7F00]";
    /// <summary>
    /// money_type value that sends a purchase down the sendBuyItemByRMB path and shows the price as
    /// money_value / 100 in the PriceRMB label. Every other type shows PriceGem instead.
    /// </summary>
    private const int ITEM_MONEY_TYPE = 3;
    public List<TagInfo> m_listTags = new List<TagInfo>();
    /// <summary>
    /// Set to the clicked list entry by OnConfirmPurchaseClick and read by RefreshBuyItemInfo to
    /// rebuild that row's title.
    /// </summary>
    private MallItemInfo mCurSelectedItemInfo = new MallItemInfo();

    public MallItemInfo GetCurSelectedItemInfo
    {
        get
        {
            return mCurSelectedItemInfo;
        }
    }
    /// <summary>
    /// Gets the same entry as mCurSelectedItemInfo on each purchase click and is exposed through
    /// GetCurMallInfo.
    /// </summary>
    private MallItemInfo m_curBuyInfo = new MallItemInfo();

    public MallItemInfo GetCurMallInfo
    {
        get
        {
            return m_curBuyInfo;
        }
    }

    /// <summary>
    /// Index of the active tab: 0 summon, 1 item shop, 2 gift shop. Update refreshes summon timers
    /// only while it is 0, and OnDisable resets it.
    /// </summary>
    private int m_curTagType = 0;

    public int CurTagType
    {
        get
        {
            return m_curTagType;
        }
        set
        {
            m_curTagType = value;
        }
    }

    /// <summary>
    /// OnTagClick reads the tab index from the text after this prefix, so tag objects must be named
    /// Tag0, Tag1, Tag2.
    /// </summary>
    const string TAG_NAME = "Tag";
    /// <summary>
    /// Prefix of every shop row name. OnConfirmPurchaseClick and OnSelectionClick both rely on the
    /// number after it being the list index.
    /// </summary>
    const string ITEM_NAME = "Item_";
    const string SPIRIT_NAME = "spirit_";
    /// <summary>
    /// Summon tier objects are named Item0..Item2. OnSummonSoldierClick reads the single character
    /// after this prefix, and OnTenCardClick reads everything after it.
    /// </summary>
    const string SUMMON_NAME_ITEM = "Item";
    // 当前次数/总共可用次数
    const string TOTAL_SUMMON_COUNT = "/5";
    List<string> m_arrTagName = new List<string>();

    const string CARD_BACK = "Card1";
    const string CARD_FRONT = "cart_selected";
    const string RESOURCE_DIAMOND = "resource_diamond";
    const string SOLDIER_STRING = "Soldier_";
    /// <summary>
    /// Seconds SetSummonResultInfo waits after a summon result before it turns on the
    /// SpecialEffects and cardlevelFX objects.
    /// </summary>
    const float SWITCH_CARD_BG_TIME = 2.133f;

    /// <summary>
    /// Tier of the last summon request. OnSummonSoldierClick sets it only when a request is
    /// actually sent, and OnSummonResultCallBack uses it to choose which free timer in m_dataInfo
    /// to overwrite.
    /// </summary>
    PNet.SUMMON_TYPE m_summonSoldierType = PNet.SUMMON_TYPE.SUMMON_TYPE_GERNERAL;
    private string[] arrSoldierQuality = new string[] { "", "Quality_1", "Quality_2", "Quality_3", "Quality_4", "Quality_5" };
    private string[] arrItemQuality = new string[] { "", "frame_white", "frame_green", "frame_blue", "frame_pink", ""};
    /// <summary>
    /// SetSummonBtnGray treats these two lists as parallel: entry i of m_soulInfoList belongs to
    /// the row object m_ItemList[i].
    /// </summary>
    List<PiecesShopInfo> m_soulInfoList = new List<PiecesShopInfo>();
    List<GameObject> m_ItemList = new List<GameObject>();
    private int[] arrSoulCardId = { 0, 13000501, 13000502, 13000503, 13000504 };

    /// <summary>
    /// Row templates cloned by InitShopItem, one for the item shop tab and one for the gift shop
    /// tab.
    /// </summary>
    public GameObject m_itemShopDemoItem;
    public GameObject m_giftShopDemoItem;
	
	/// <summary>
	/// Filled by SetReferenceObject on each enable from the popup roots. A field keeps its earlier
	/// value, which may be null, when the popup is not found.
	/// </summary>
	public GameObject m_Charge_window = null;
	public GameObject m_RewardSummon;
    public GameObject m_TenCards;
	
	Transform m_summonShop = null;
	Transform m_itemShop = null;
	Transform m_giftShop = null;
    /// <summary>
    /// Last ten-summon button pressed. OnTenCardOncemoreClick replays it to draw the same tier
    /// again.
    /// </summary>
    GameObject m_clickedBtn = null;
    
    GameObject m_CurSelectedItemGameobject;
	GameObject listArea;
	GameObject listArea_clone;
    GameObject item;
    Transform tagArr;
	
	GameObject refresh_cost;
    TotemUILabel refreshLabel;
    Transform summonSoliderTrans;
    TotemUILabel general_label;
    TotemUILabel advanced_label;
    TotemUILabel golden_label;
    GameObject first_blue_summon;
    GameObject first_purple_summon;
    private PRODUCT_TYPE m_resultType = (PRODUCT_TYPE)(-1);
    /// <summary>
    /// Recruit timers and prices. The parameterless InitSummonPage sets a fresh instance, and
    /// InitSummonPage(dataInfo) replaces it with reply data. Its *_recruit_time fields are compared
    /// with gateway time to decide between free and paid display.
    /// </summary>
    private PNet.pNetMsgRecruitInfoRespone m_dataInfo;
    /// <summary>
    /// Only ever set to SUMMON_SOLDIER_PAGE in this code, and UpdateSummonTime does its work only
    /// on that page.
    /// </summary>
    private SUMMON_TAG_TYPE m_curPage = SUMMON_TAG_TYPE.SUMMON_SOLDIER_PAGE;
    GameObject general_price;
    GameObject advanced_price;
    GameObject golden_price;
    /// <summary>
    /// Shared guard for the end of the card animation. playFirstRechargeAni clears it, and
    /// DelayStopFlashClick and ConvernToSoul each set it as they start, so only the first of the
    /// two paths applies the model's -2000 offset and shows the soldier panel.
    /// </summary>
    private bool m_bStoppedFlash = false;
    /// <summary>
    /// Set after a first free advanced summon succeeds. While it is true, OnStopFlashClick ignores
    /// taps on the mask, so that result plays to the end.
    /// </summary>
    private bool m_bNeedStopFlash = false;
    private bool m_bConvertSoul = false;
    /// <summary>
    /// Set on every successful summon reply and required by SoldierConvernToSoul before it starts
    /// the timed reveal.
    /// </summary>
    private bool m_bSoldier = false;
    /// <summary>
    /// Diamond prices read from recruit_infos[1], [3] and [5] when the reply has at least 8
    /// entries. OnSummonSoldierClick checks advanced_money and golden_money against the player's
    /// diamonds.
    /// </summary>
    private int general_money = 0;
    private int advanced_money = 0;
    private int golden_money = 0;
    /// <summary>
    /// Raffle ticket count cached by RefreshRaffleTickets. OnSummonSoldierClick compares this
    /// cached value, not a fresh one, with the general summon cost.
    /// </summary>
    private int m_ticket_count = 0;
    private int m_soldier_id = 0;
    /// <summary>
    /// Defaults that the parameterless InitSummonPage overwrites with the local player's coupon id
    /// and coupon costs.
    /// </summary>
    private int m_coupon_id = 13000301;
    private int advanced_coupon_cost = 10;
    private int golden_coupon_cost = 30;
    /// <summary>
    /// Both flags are set on click and read in OnSummonResultCallBack to OR the matching player
    /// flag locally. OnSummonResultCallBack clears them after each reply.
    /// </summary>
    private bool m_bFirstFreeSummon = false;    //当前抽卡为首次免费抽卡
    private bool m_bFirstCostSummon = false;    //当前抽卡为首次付费抽卡
    /// <summary>
    /// Seconds gathered since Update last refreshed the summon timers.
    /// </summary>
    private float m_timeCount = 0f;

    private static Dictionary<string, int> kx;

    /// <summary>
    /// Runs once per instance. Because OnDisable destroys the object, these labels and the back,
    /// recharge and charge handlers are set up again on every visit.
    /// </summary>
    void Awake()
    {
        transform.Find("BG/Top/Label_Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000080));
        transform.Find("BG/Top/Charge/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000834));
        UIEventListener.Get(transform.Find("BtnBack").gameObject).onClick = OnToMainUIClick;
        UIEventListener.Get(transform.Find("RechargeButton").gameObject).onClick = OnToRechargePageClick;
        UIEventListener.Get(transform.Find("BG/Top/Charge").gameObject).onClick = OnChargeClick;
    }

    /// <summary>
    /// Opens the recharge screen on top of the mall without hiding it.
    /// </summary>
    private void OnToRechargePageClick(GameObject go)
	{
        if (null != RootScript.Instance)
        {
            RootScript.Instance.RechargeScreen.SetActive(true);
        }
	}

    /// <summary>
    /// Only sends the consumption request. The charge window is filled and shown later by
    /// ConsumeCallback.
    /// </summary>
    private void OnChargeClick(GameObject go)
    {
        pNet.Instance.SendConsumeInfoRequest();
    }
	
	/// <summary>
	/// Disabling this screen also destroys it (see OnDisable). The player then goes back to the
	/// boss activity screen if that was the previous screen, and to the main screen otherwise.
	/// </summary>
	private void OnToMainUIClick(GameObject go)
	{
		if(RootScript.Instance != null)
		{
			gameObject.SetActive(false);
			if(RootScript.Instance.PreScreen == RootScript.SCREEN_STATE.ACTIVITY_SCREEN)
			{
				RootScript.Instance.OpenActivityScreen(ACTIVITY_TYPE.BOSS);
			}
			else
			{
				RootScript.Instance.MainScreenShow();
			}
		}
	}
	
    private void OnChargeCloseClick(GameObject go)
    {
        if (m_Charge_window)
        {
            m_Charge_window.SetActive(false);
        }
    }

	/// <summary>
	/// On an instance's first enable this only builds the MallCallback. On later enables of the
	/// same instance it gives the existing callback to pNet again, so replies reach this screen.
	/// </summary>
	private void InitCallBackScript()
	{
		//添加pNet回调脚本
		if (m_callBack == null){
			m_callBack = new MallCallback(this);
		}else{
			PNet.pNet.Instance.SetCallback(m_callBack);
		}
	}
    /// <summary>
    /// GameObject.Find only finds active objects, so the popup roots must be active when the mall
    /// is enabled or these references stay unchanged.
    /// </summary>
    private void SetReferenceObject()
    {
        GameObject obj = GameObject.Find("View Popup_2");
        if (null != obj)
        {
            // The charge window's label and close handler are set here, once a window is found,
            // because ConsumeCallback only fills its values and shows it.
            Transform trans = obj.transform.Find("ChargeInfo");
            if (null != trans)
            {
                m_Charge_window = trans.gameObject;
                m_Charge_window.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000834));
                UIEventListener.Get(m_Charge_window.transform.Find("Close").gameObject).onClick = OnChargeCloseClick;
            }
            else
            {
                HLog.LogError("[DEV]--------- ChargeInfo is null.");
            }

            Transform tenCardsTrans = obj.transform.Find("TenCards");
            if (tenCardsTrans != null)
            {
                m_TenCards = tenCardsTrans.gameObject;
            }
        }

        GameObject go = GameObject.Find("View Popup");
        if (null != go)
        {
            Transform subTrans = go.transform.Find("RewardSummmon");
            if (subTrans != null)
            {
                m_RewardSummon = subTrans.gameObject;
            }
        }
    }
	
	/// <summary>
	/// The order matters: the callback is registered and the popups are found before InitMallItem
	/// sends a request or starts the summon coroutine that wires the popups.
	/// </summary>
	private void OnEnable()
    {
		RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.MALL_SCREEN;
		uiAttachment.Instance.CanBuy = true;
		InitCallBackScript();
        SetReferenceObject();
        // A stored tab index of 0 means "default". If summon is locked the item shop opens and 1
        // is stored; otherwise summon opens and 0 is stored.
        if (uiAttachment.Instance.cur_mall_screen_tagIndex == 0)
        {
            if (!UnlockMoudleManager.Instance.Is_SummonUnlock())
            {
                m_curTagType = 1;
                FillTagList();
                InitTags();
                SetTagStates(m_curTagType);
                SetPageStates(m_curTagType);
                InitMallItem(m_curTagType, false);
                uiAttachment.Instance.cur_mall_screen_tagIndex = 1;
            }
            else
            {
                m_curTagType = 0;
                FillTagList();
                InitTags();
                SetTagStates(m_curTagType);
                SetPageStates(m_curTagType);
                InitMallItem(m_curTagType, false);
                uiAttachment.Instance.cur_mall_screen_tagIndex = 0;
            }
        }
        else
        {
            // A non-zero index set by another screen opens that tab once and is then reset to 0.
            // For example, 2 opens the gift shop and the next visit falls back to the default.
            m_curTagType = uiAttachment.Instance.cur_mall_screen_tagIndex;
            FillTagList();
            InitTags();
            SetTagStates(m_curTagType);
            SetPageStates(m_curTagType);
            InitMallItem(m_curTagType, false);
            uiAttachment.Instance.cur_mall_screen_tagIndex = 0;
        }

        // CheckInternetConnectionStatus returns false on every platform except Android, so this
        // request is sent only there, and only when the Java check reports true.
        if (CheckInternetConnectionStatus())
        {
            pNet.Instance.SendUrlRequest(3);
        }
    }

    /// <summary>
    /// Any path that hides the mall ends here, and the Destroy call discards the whole instance,
    /// its running coroutines and its cached state.
    /// </summary>
    void OnDisable()
    {
        uiAttachment.Instance.CloseSoldier3DModel();
		if(m_Charge_window)
		{
			m_Charge_window.SetActive(false);
		}
        m_curTagType = 0;
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Hides all three pages, then shows the one for the tab. Any value other than 1 or 2 falls
    /// back to the summon page.
    /// </summary>
    void SetPageStates(int currTag)
    {
        transform.Find("MainPart/SummonShop").gameObject.SetActive(false);
        transform.Find("MainPart/ItemShop").gameObject.SetActive(false);
        transform.Find("MainPart/GiftShop").gameObject.SetActive(false);

        switch (currTag)
        {
            case 0:
                transform.Find("MainPart/SummonShop").gameObject.SetActive(true);
                break;
            case 1:
                transform.Find("MainPart/ItemShop").gameObject.SetActive(true);
                break;
            case 2:
                transform.Find("MainPart/GiftShop").gameObject.SetActive(true);
                break;
            default:
                transform.Find("MainPart/SummonShop").gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// First paints every tag as unselected (colour prefix and tip_ background), then marks the
    /// current one. currTag must be below m_listTags.Count (3 after FillTagList) or the list lookup
    /// throws.
    /// </summary>
    void SetTagStates(int currTag)
    {
        for (int i = 0; i < m_listTags.Count; i++)
        {
            transform.Find("Tags/Tag" + i + "/name").GetComponent<TotemUILabel>().SetText(new TotemString(m_color + m_listTags[i].tagName));
            transform.Find("Tags/Tag" + i + "/BG").GetComponent<UISprite>().spriteName = "tip_";
        }
        // The selected tag is drawn in yellow with the tip_select background, overriding the loop
        // above.
        transform.Find("Tags/Tag" + currTag + "/name").GetComponent<TotemUILabel>().SetText(new TotemString(m_listTags[currTag].tagName, Color.yellow));
        transform.Find("Tags/Tag" + currTag + "/BG").GetComponent<UISprite>().spriteName = "tip_select";
    }

    /// <summary>
    /// Tab 0 is built locally by a coroutine. Tabs 1 and 2 request their lists with category bytes
    /// 7 and 5, and force is passed through unchanged.
    /// </summary>
    public void InitMallItem(int tagType, bool force)
    {
        HLog.LogError(("[DEV]--------- tag click type: " + tagType));
        if (tagType == 0)
        {
            //--------------------------------------------------------------------招募页面单独协程
            StartCoroutine(ShowSummonPage());
        }
        else if (tagType == 1)
        {
            pNet.Instance.SendMallItemListRequest((byte)7, force);
        }
        else if (tagType == 2)
        {
            pNet.Instance.SendMallItemListRequest((byte)5, force);
        }
    }

    /// <summary>
    /// A coroutine that waits one frame before building the summon page. InitSummonPage must run
    /// first because ShowCouponCount and RefreshRaffleTickets use the transforms it caches.
    /// </summary>
    IEnumerator ShowSummonPage()
    {
        // Yielding a plain value makes Unity resume the coroutine on the next frame.
        yield return 1;
        InitSummonPage();
        EnterSummonSoldierPage();
        pNet.Instance.RecruitInfoRequest();
        ShowCouponCount();

        TutorialPostMessage();

		RefreshRaffleTickets();
    }

    /// <summary>
    /// Hiding this screen also destroys it, so the illustration screen is loaded under "UI Root
    /// (2D)" and flagged as opened from the mall.
    /// </summary>
    private void OnToSoldierIllustration(GameObject go)
    {
        gameObject.SetActive(false);

        GameObject go_instance = ResManager.Instance.LoadPrefab("SoldierIllustrationScreen", "UI Root (2D)");
        if(null != go_instance)
        {
			SoldierIllustrationScreen sis = go_instance.GetComponent<SoldierIllustrationScreen>();
            if(null != sis)
            {
                sis.isFromMallScreen = true;
                go_instance.SetActive(true);
                go_instance = null;
            }
        }
    }

    /// <summary>
    /// Caches the summon transforms, fills static labels and wires every summon and popup button.
    /// Item0, Item1 and Item2 are the general, advanced and golden tiers, and later code finds them
    /// by these names.
    /// </summary>
    void InitSummonPage()
    {
        m_summonShop = transform.Find("MainPart/SummonShop");
        if (m_summonShop != null)
        {
            summonSoliderTrans = m_summonShop.FindChild("SummonSolider");
            m_summonShop.Find("SummonSolider/HeroGalleryButton/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001213));
            UIEventListener.Get(m_summonShop.Find("SummonSolider/HeroGalleryButton").gameObject).onClick = OnToSoldierIllustration;

			m_summonShop.FindChild("SummonSolider/RaffleTicket/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000659));
			UIEventListener.Get(m_summonShop.FindChild("SummonSolider/RaffleTicket/BoxCollider").gameObject).onClick = OnRaffleTicketTipsClick;
			int ticketId = pNet.Instance.GetLocalPlayer().GetRaffleTicketId();
			ItemInfoTemplate info = GameConf.Instance.GetItemInfoTemplateByID(ticketId);
			if(info != null)
				m_summonShop.FindChild("SummonSolider/RaffleTicket/Ticket").GetComponent<UISprite>().spriteName = info.m_strIcon;

            // Hidden until RefreshRaffleTickets finds at least one ticket.
            m_summonShop.FindChild("SummonSolider/RaffleTicket").gameObject.SetActive(false);
            
            Transform ordTrans = m_summonShop.FindChild("SummonSolider/Item0");
            Transform junTrans = m_summonShop.FindChild("SummonSolider/Item1");
            Transform senTrans = m_summonShop.FindChild("SummonSolider/Item2");
            
            ordTrans.FindChild("Describe").GetComponent<TotemUILabel>().SetText(new TotemString(10001042));
            ordTrans.FindChild("Top/title").GetComponent<TotemUILabel>().SetText(new TotemString(10000501));
            junTrans.FindChild("Top/title").GetComponent<TotemUILabel>().SetText(new TotemString(10000502));
            senTrans.FindChild("Top/title").GetComponent<TotemUILabel>().SetText(new TotemString(10000503));
            ordTrans.FindChild("Btm/tips").GetComponent<TotemUILabel>().SetText(new TotemString(10000504));
            junTrans.FindChild("Btm/tips").GetComponent<TotemUILabel>().SetText(new TotemString(10000504));
            senTrans.FindChild("Btm/tips").GetComponent<TotemUILabel>().SetText(new TotemString(10000504));
            ordTrans.FindChild("SummonBtn/Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000494));
            junTrans.FindChild("SummonBtn/Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000494));
            senTrans.FindChild("SummonBtn/Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000494));
            ordTrans.FindChild("TenSummonBtn/Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.TenCardString));
            junTrans.FindChild("TenSummonBtn/Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.TenCardString));
            senTrans.FindChild("TenSummonBtn/Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.TenCardString));
            general_label = ordTrans.FindChild("FreeCount/Label").GetComponent<TotemUILabel>();
            general_label.enabled = false;
            advanced_label = junTrans.FindChild("FreeCount/Label").GetComponent<TotemUILabel>();
            golden_label = senTrans.FindChild("FreeCount/Label").GetComponent<TotemUILabel>();
            general_price = ordTrans.FindChild("SummonBtn/Price").gameObject;
            advanced_price = junTrans.FindChild("SummonBtn/Price").gameObject;
            golden_price = senTrans.FindChild("SummonBtn/Price").gameObject;
            ordTrans.FindChild("TenSummonBtn/Price/Coin").GetComponent<UISlicedSprite>().spriteName = "g13000506";
            // The ten-summon costs are looked up as tier 3 for Item0, 1 for Item1 and 2 for Item2,
            // the same numbers OnTenCardClick uses as its idx.
            ordTrans.FindChild("TenSummonBtn/Price/Label").GetComponent<TotemUILabel>().SetText(new TotemString(uiAttachment.Instance.GetSummonTypeCost(3).ToString()));
            junTrans.FindChild("TenSummonBtn/Price/Label").GetComponent<TotemUILabel>().SetText(new TotemString(uiAttachment.Instance.GetSummonTypeCost(1).ToString()));
            senTrans.FindChild("TenSummonBtn/Price/Label").GetComponent<TotemUILabel>().SetText(new TotemString(uiAttachment.Instance.GetSummonTypeCost(2).ToString()));
            ordTrans.FindChild("TenFreeCount/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001042));
            junTrans.FindChild("TenFreeCount/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001043));
            senTrans.FindChild("TenFreeCount/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001044));

            if(m_TenCards != null)
            {
                m_TenCards.transform.FindChild("Btn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001045));
                m_TenCards.transform.FindChild("Btn/Ok/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000167));
                m_TenCards.transform.FindChild("Btn/ToBarracks/Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000174));

                UIEventListener.Get(m_TenCards.transform.FindChild("Btn/Ok").gameObject).onClick = OnOKClick;
                UIEventListener.Get(m_TenCards.transform.FindChild("Btn/ToBarracks").gameObject).onClick = OnTenCardOncemoreClick;
            }
            UIEventListener.Get(ordTrans.FindChild("TenSummonBtn/Button").gameObject).onClick = OnTenCardClick;
            UIEventListener.Get(junTrans.FindChild("TenSummonBtn/Button").gameObject).onClick = OnTenCardClick;
            UIEventListener.Get(senTrans.FindChild("TenSummonBtn/Button").gameObject).onClick = OnTenCardClick;
			
			UIEventListener.Get(ordTrans.FindChild("SummonBtn/Button").gameObject).onClick = OnSummonSoldierClick;
            UIEventListener.Get(junTrans.FindChild("SummonBtn/Button").gameObject).onClick = OnSummonSoldierClick;
            UIEventListener.Get(senTrans.FindChild("SummonBtn/Button").gameObject).onClick = OnSummonSoldierClick;

            if (null != m_RewardSummon)
            {
                UIEventListener.Get(m_RewardSummon.transform.FindChild("black_mask").gameObject).onClick = OnStopFlashClick;
                UIEventListener.Get(m_RewardSummon.transform.FindChild("Soldier3DModel/Soldier/Ok").gameObject).onClick = OnContinueClick;
                UIEventListener.Get(m_RewardSummon.transform.FindChild("Soldier3DModel/Soldier/ToBarracks").gameObject).onClick = OnToBarracksClick;
                m_RewardSummon.transform.FindChild("Soldier3DModel/Soldier/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000518));
                m_RewardSummon.transform.FindChild("Soldier3DModel/Soldier/Ok/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000043));
                m_RewardSummon.transform.FindChild("Soldier3DModel/Soldier/ToBarracks/Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000170));
            }
            else
            {
                HLog.LogError("  m_RewardSummon is lose !");
            }
            
            //抽卡券
            m_coupon_id = pNet.Instance.GetLocalPlayer().GetCouponId();
            advanced_coupon_cost = pNet.Instance.GetLocalPlayer().GetCouponAdvanceCost();
            golden_coupon_cost = pNet.Instance.GetLocalPlayer().GetCouponGoldenCost();
            m_summonShop.FindChild("SummonSolider/Item0/TenSummonBtn").gameObject.SetActive(true);
            m_summonShop.FindChild("SummonSolider/Item0/TenFreeCount").gameObject.SetActive(true);
            m_summonShop.FindChild("SummonSolider/Item0/Describe").gameObject.SetActive(false);
            // Gives m_dataInfo a fresh instance until the recruit info reply replaces it through
            // InitSummonPage(dataInfo).
            m_dataInfo = new pNetMsgRecruitInfoRespone();
            m_curPage = SUMMON_TAG_TYPE.SUMMON_SOLDIER_PAGE;
            m_summonSoldierType = PNet.SUMMON_TYPE.SUMMON_TYPE_GERNERAL;
        }
    }

    public void InitItemList(int type)
    {

    }

    /// <summary>
    /// Removes every row, then asks the table to lay out again.
    /// </summary>
    void ClearDragArea(Transform table)
    {
        if (table != null)
        {
            // DestroyImmediate is needed here: Destroy is deferred to the end of the frame, so
            // childCount would never drop and this loop would not end.
            while (table.childCount > 0)
            {
                Transform child = table.GetChild(0);
                if (child != null)
                {
                    GameObject.DestroyImmediate(child.gameObject);
                }
            }
            table.GetComponent<UITable>().Reposition();
        }
    }

    /// <summary>
    /// Builds the gift shop rows one per frame, after one frame to clear the table and another to
    /// let the clearing settle.
    /// </summary>
    IEnumerator ShowGiftShopCoroutine()
    {
        yield return 1;
        m_curTagType = 2;
        m_giftShop = transform.Find("MainPart/GiftShop");
        if (m_giftShop != null)
		{
            m_giftShop.Find("BottomTip/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001292));
			Transform table = m_giftShop.Find("DragArea/List/Table");
            if (table != null)
            {
                ClearDragArea(table);
                yield return 1;
                if (m_listMallItems != null)
                {
                    for (int i = 0; i < m_listMallItems.Count; i++)
                    {
                        // The list index i is passed as the row number, so names stay equal to
                        // list positions even when InitShopItem skips an entry and leaves a gap.
                        InitShopItem(table.gameObject, m_listMallItems[i], i, false, false, m_giftShopDemoItem);
                        table.GetComponent<UITable>().repositionNow = true;
                        yield return 1;
                    }
                }
            }
        }
		yield return 1;
	}

    /// <summary>
    /// Orders mall entries by their template's sortOrder, lowest first, and puts entries without a
    /// template before those with one. For example, sortOrder 5 against 2 returns 1, so the second
    /// entry comes first.
    /// </summary>
    static private int MallComparisonFunc(MallItemInfo item1, MallItemInfo item2)
    {
        int comparison = 0;

        MallTemplate t1 = GameConf.Instance.GetMallTemplateByID(item1.shop_id);
        MallTemplate t2 = GameConf.Instance.GetMallTemplateByID(item2.shop_id);
        if (t1 == null && t2 == null)
        {
            return 0;
        }
        // Returning 1 puts item1, which has a template, after item2, which has none.
        if (t1 != null && t2 == null)
        {
            return 1;
        }
        if (t1 == null && t2 != null)
        {
            return -1;
        }
        // List.Sort is not stable, so entries with equal sortOrder may come out in any order.
        if (t1.sortOrder > t2.sortOrder)
        {
            comparison = 1;
        }
        else if (t1.sortOrder < t2.sortOrder)
        {
            comparison = -1;
        }
        else
        {
            comparison = 0;
        }

        return comparison;
    }

    /// <summary>
    /// Sorts the list in place before the rows are built, so each Item_i name refers to the sorted
    /// position. The loop only logs the resulting order.
    /// </summary>
    public void ShowGiftShop()
    {
        if (m_listMallItems == null)
        {
            HLog.LogError("[DEV]--------- ShowGiftShop  m_listMallItems is null.");
            return;
        }

        // Sorting must finish before the coroutine starts, because rows are named by list
        // position.
        m_listMallItems.Sort(MallComparisonFunc);
        foreach (var iter in m_listMallItems)
        {
            MallTemplate logTemplate = GameConf.Instance.GetMallTemplateByID(iter.shop_id);
            HLog.LogError("[DEV]--------- ShowGiftShop  itemId: " + iter.item_id + "order: " +
                (logTemplate != null ? logTemplate.sortOrder.ToString() : "null"));
        }
        StartCoroutine(ShowGiftShopCoroutine());
    }

    void ResetButtonSelectionState()
    {
        m_itemShop = transform.Find("MainPart/ItemShop");
        if (m_itemShop != null)
		{
            m_itemShop.Find("SelectButtons/All/BG").GetComponent<UISlicedSprite>().spriteName = "BtnUnpressed";
            m_itemShop.Find("SelectButtons/Chest/BG").GetComponent<UISlicedSprite>().spriteName = "BtnUnpressed";
            m_itemShop.Find("SelectButtons/Consume/BG").GetComponent<UISlicedSprite>().spriteName = "BtnUnpressed";
        }
    }

    /// <summary>
    /// Filters the item shop rows by the pressed button: All (0) shows every row, while Chest (1)
    /// and Consume (2) show only entries whose shop_type matches. Unknown button names act as All.
    /// </summary>
    void OnSelectionClick(GameObject go)
    {
        m_itemShop = transform.Find("MainPart/ItemShop");
        
        if (go != null && m_itemShop != null)
        {
            HLog.LogError("[DEV]--------- go.name: " + go.name);
            ResetButtonSelectionState();
            int selectionType = 0;
            switch (go.name)
            {
                case "All":
                    selectionType = 0;
                    m_itemShop.Find("SelectButtons/All/BG").GetComponent<UISlicedSprite>().spriteName = "BtnPressed";
                    break;
                case "Chest":
                    selectionType = 1;
                    m_itemShop.Find("SelectButtons/Chest/BG").GetComponent<UISlicedSprite>().spriteName = "BtnPressed";
                    break;
                case "Consume":
                    selectionType = 2;
                    m_itemShop.Find("SelectButtons/Consume/BG").GetComponent<UISlicedSprite>().spriteName = "BtnPressed";
                    break;
                default:
                    selectionType = 0;
                    m_itemShop.Find("SelectButtons/All/BG").GetComponent<UISlicedSprite>().spriteName = "BtnPressed";
                    break;
            }						
			Transform table = m_itemShop.Find("DragArea/List/Table");						
			if (table != null)
			{                
                if (m_listMallItems != null)
                {
                    for (int i = 0; i < m_listMallItems.Count; i++)
                    {
                        // Rows are found by Item_i, so an entry that InitShopItem skipped has no
                        // row and is passed over.
                        if (selectionType == 0 || selectionType == m_listMallItems[i].shop_type)
                        {
                            Transform item = table.Find(ITEM_NAME + i);
							if(item != null)
							{
                            	item.gameObject.SetActive(true);
							}
                        }
                        else
                        {
                            Transform item = table.Find(ITEM_NAME + i);
							if(item != null)
							{
                            	item.gameObject.SetActive(false);
							}
                        }
                    }
                }
                table.GetComponent<UITable>().repositionNow = true;
			}
			Transform list = m_itemShop.Find("DragArea/List");
			if(list != null)
			{
				UIScrollView scrollView = list.GetComponent<UIScrollView>();
				if(scrollView != null)
				{
					// Resets the scroll view to its start so the filtered list is shown from the
					// top.
					scrollView.SetDragAmount(0f,0f,false);
				}
				else
				{
					HLog.LogError("[DEV]--------- drag panel is null");
				}
			}
			else
			{
				HLog.LogError("[DEV]--------- list is null");
			}
		}
    }

    /// <summary>
    /// Builds the item shop: sets the filter labels with All pressed, clears the table, then adds
    /// one row per frame. The filter handlers are wired only after every row is built, so filtering
    /// cannot start on a half-built list.
    /// </summary>
    IEnumerator ShowItemShopCoroutine()
    {
        yield return 1;

        HLog.LogError("[DEV]--------- show item shop");
        m_curTagType = 1;
        m_itemShop = transform.Find("MainPart/ItemShop");

        if (m_itemShop != null)
		{
            m_itemShop.Find("BottomTip/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001292));

            m_itemShop.Find("SelectButtons/All/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001293));
            m_itemShop.Find("SelectButtons/All/BG").GetComponent<UISlicedSprite>().spriteName = "BtnPressed";

            m_itemShop.Find("SelectButtons/Chest/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001294));
            m_itemShop.Find("SelectButtons/Chest/BG").GetComponent<UISlicedSprite>().spriteName = "BtnUnpressed";

            m_itemShop.Find("SelectButtons/Consume/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001295));
            m_itemShop.Find("SelectButtons/Consume/BG").GetComponent<UISlicedSprite>().spriteName = "BtnUnpressed";

			Transform table = m_itemShop.Find("DragArea/List/Table");
			
			if (table != null)
			{
                ClearDragArea(table);
				
                yield return 1;
				
				if (m_listMallItems != null)
				{
					for (int i = 0; i < m_listMallItems.Count; i++)
					{
						InitShopItem(table.gameObject, m_listMallItems[i], i, false, false, m_itemShopDemoItem);
						table.GetComponent<UITable>().repositionNow = true;
                        yield return 1;
					}
				}
			}

            // Handlers are wired at the end of the build, after the rows exist.
            UIEventListener.Get(m_itemShop.Find("SelectButtons/All").gameObject).onClick = OnSelectionClick;
            UIEventListener.Get(m_itemShop.Find("SelectButtons/Chest").gameObject).onClick = OnSelectionClick;
            UIEventListener.Get(m_itemShop.Find("SelectButtons/Consume").gameObject).onClick = OnSelectionClick;
        }
		yield return 1;
	}

    /// <summary>
    /// Sorts in place and logs the same way as ShowGiftShop, then builds the item shop rows in a
    /// coroutine.
    /// </summary>
    public void ShowItemShop()
    {
        if (m_listMallItems == null)
        {
            HLog.LogError("[DEV]--------- ShowGiftShop  m_listMallItems is null.");
            return;
        }

        m_listMallItems.Sort(MallComparisonFunc);
        foreach (var iter in m_listMallItems)
        {
            MallTemplate logTemplate = GameConf.Instance.GetMallTemplateByID(iter.shop_id);
            HLog.LogError("[DEV]--------- ShowItemShop  itemId: " + iter.item_id + "order: " +
                (logTemplate != null ? logTemplate.sortOrder.ToString() : "null"));
        }
        StartCoroutine(ShowItemShopCoroutine());
    }

    /// <summary>
    /// Rebuilds the title of the row last clicked for purchase, using the same limit suffix rule as
    /// InitShopItem. It needs OnConfirmPurchaseClick to have set the row object.
    /// </summary>
    public void RefreshBuyItemInfo()
    {
        HLog.LogError("[DEV]--------- RefreshBuyItemInfo  ID: " + mCurSelectedItemInfo.shop_id);
        MallTemplate mallTemplate = GameConf.Instance.GetMallTemplateByID(mCurSelectedItemInfo.shop_id);

        if (mallTemplate != null && m_CurSelectedItemGameobject != null)
        {
            LimitInfo li = pNet.Instance.GetLocalPlayer().GetPlayerLimitByShopId(mCurSelectedItemInfo.shop_id);
            TotemUILabel description = m_CurSelectedItemGameobject.transform.Find("Title").GetComponent<TotemUILabel>();
            if (description != null)
            {
                string strShowMessage = new TotemString(mallTemplate.shopName).GetSystemString();

                // limit_id > 0 marks a limited entry. A positive remaining count fills [P1]; for
                // example, 3 gives "Name\n(... 3 ...)". Zero uses the sold-out text, and a
                // negative count adds no suffix.
                if (li.limit_id > 0)
                {
                    if (li.cur_limit_value > 0)
                    {
                        string strAddLimit = new TotemString(GlobalDef.Limite_type[(int)li.limit_type]).GetSystemString();
                        strAddLimit = strAddLimit.Replace("[P1]", li.cur_limit_value.ToString());
                        strShowMessage = strShowMessage + "\n(" + strAddLimit + ")";
                    }
                    else if (li.cur_limit_value == 0)
                    {
                        string strAddLimit = new TotemString(GlobalDef.Empty_Limite_type[(int)li.limit_type]).GetSystemString();
                        strShowMessage = strShowMessage + "\n(" + strAddLimit + ")";
                    }
                }

                description.SetText(new TotemString(strShowMessage));
            }
        }
        else
        {
            HLog.LogError("RefreshBuyItemInfo Null Reference!");
        }

    }

    //填充Tag标签的List
    public void FillTagList()
    {
        // Builds exactly three entries in the order 0, 1, 2, matching the Tags/Tag0..Tag2 objects
        // and the page switch in SetPageStates.
        m_listTags.Clear();
        TagInfo info;

        info = new TagInfo();
        info.tagIndex = 0;
        info.tagName = new TotemString(10000494).GetSystemString();
        m_listTags.Add(info);

        info.tagIndex = 1;
        info.tagName = new TotemString(10000850).GetSystemString();
        m_listTags.Add(info);

        info.tagIndex = 2;
        info.tagName = new TotemString(10000848).GetSystemString();
        m_listTags.Add(info);
    }
    /// <summary>
    /// Returns false on every platform except Android. On Android it calls a Java method on the
    /// Unity player's current activity.
    /// </summary>
    private bool CheckInternetConnectionStatus()
    {
        bool result = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            // The using block disposes the Java class wrapper after the static activity is read.
            using (AndroidJavaClass activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject current_activity = activity.GetStatic<AndroidJavaObject>("currentActivity");
                result = current_activity.Call<bool>("CheckInternetConnectionStatusWifi");
            }
            // A pending Java exception is logged, described and cleared, and the result is forced
            // to false so the caller does nothing.
            if (AndroidJNI.ExceptionOccurred() != System.IntPtr.Zero)
            {
                HLog.LogError("Exception occurred while attempting to CheckInternetConnectionStatus");
                AndroidJNI.ExceptionDescribe();
                AndroidJNI.ExceptionClear();
                result = false;
            }
        }
        return result;
    }
    /// <summary>
    /// Clones m_demoItem into the table as one shop row. is_official_website builds a single
    /// "Guanwang" row that opens a web page; both callers in this code pass false.
    /// </summary>
    void InitShopItem(GameObject table, MallItemInfo info, int index, bool is_official_website, bool needhide, GameObject m_demoItem)
    {
        // The website row carries no price and is hidden on servers 101 and 102, or when the
        // Android check returns true.
        if (is_official_website)
        {
            GameObject go_instance = (GameObject)Instantiate(m_demoItem);
            go_instance.name = "Guanwang";
            go_instance.transform.parent = table.transform;
            go_instance.transform.localPosition = Vector3.zero;
            go_instance.transform.localScale = Vector3.one;

            go_instance.transform.Find("PurchaseButton/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001052));
            go_instance.transform.Find("Title").GetComponent<TotemUILabel>().SetText(new TotemString(10001051));
            go_instance.transform.Find("Description").GetComponent<TotemUILabel>().SetText(new TotemString(10001053));

            UIEventListener.Get(go_instance.transform.Find("PurchaseButton").gameObject).onClick = OnConfirmPurchaseClick;

            go_instance.transform.Find("PriceGem").gameObject.SetActive(false);

            go_instance.transform.Find("PriceGemIcon").gameObject.SetActive(false);

            go_instance.transform.Find("PriceRMB").gameObject.SetActive(false);
            UISprite img = go_instance.transform.Find("Icon").GetComponent<UISprite>();
            if (img != null)
            {
                img.spriteName = "sp32000006";
            }            
            ServerListInfo serverInfo = uiAttachment.Instance.GetCurServerInfo();

            HLog.LogError("=====serverInfo.server_id======="+serverInfo.server_id);
            if (serverInfo.server_id == 102 || serverInfo.server_id == 101)
            {
                go_instance.SetActive(false);
            }

            bool nResult = CheckInternetConnectionStatus();
            if(nResult)
            {
                go_instance.SetActive(false);
            }
        }
        else if (table != null && info.shop_id > 0)
        {
            // Without a template no row is created, which leaves a gap in the Item_i numbering.
            MallTemplate mallTemplate = GameConf.Instance.GetMallTemplateByID(info.shop_id);

            if (mallTemplate == null)
            {
                HLog.LogError("template====null");
                return;
            }
            GameObject go_instance = (GameObject)Instantiate(m_demoItem);
            // The name carries the list index that OnConfirmPurchaseClick parses back.
            go_instance.name = ITEM_NAME + index;
            go_instance.transform.parent = table.transform;
            go_instance.transform.localPosition = Vector3.zero;
            go_instance.transform.localScale = Vector3.one;

            TotemUILabel purchaseLabel = go_instance.transform.Find("PurchaseButton/Label").GetComponent<TotemUILabel>();
			int purchaseStr = 0;
			// The button text depends on the money type: ITEM_MONEY_TYPE gets one text id and
			// every other type gets the other.
			if(info.money_type == ITEM_MONEY_TYPE)
            {
				purchaseStr = 10000487;
			} else {
				purchaseStr = 10000471;
            }
            purchaseLabel.SetText(new TotemString(purchaseStr, Color.white));
			
            UIEventListener.Get(go_instance.transform.Find("PurchaseButton").gameObject).onClick = OnConfirmPurchaseClick;

            if (mallTemplate != null)
            {
                LimitInfo li= new LimitInfo();
                
                li = pNet.Instance.GetLocalPlayer().GetPlayerLimitByShopId(info.shop_id);
                TotemUILabel description = go_instance.transform.Find("Title").GetComponent<TotemUILabel>();
                
                if (description != null)
                {
                    string strShowMessage = new TotemString(mallTemplate.shopName).GetSystemString();

                    // Same limit suffix rule as RefreshBuyItemInfo: a positive remaining count
                    // fills [P1], and zero shows the sold-out text.
                    if (li.limit_id > 0)
                    {
                        if (li.cur_limit_value > 0)
                        {
                            string strAddLimit = new TotemString(GlobalDef.Limite_type[(int)li.limit_type]).GetSystemString();
                            strAddLimit = strAddLimit.Replace("[P1]", li.cur_limit_value.ToString());
                            strShowMessage = strShowMessage + "\n(" + strAddLimit + ")";
                        }
                        else if (li.cur_limit_value == 0)
                        {
                            string strAddLimit = new TotemString(GlobalDef.Empty_Limite_type[(int)li.limit_type]).GetSystemString();
                            strShowMessage = strShowMessage + "\n(" + strAddLimit + ")";
                        }
                    }

                    description.SetText(new TotemString(strShowMessage));
                } 
                TotemUILabel infoText = go_instance.transform.Find("Description").GetComponent<TotemUILabel>();
                if (infoText != null)
                {
                    infoText.SetText(new TotemString(mallTemplate.shopDetail));
                }
                
                UISprite img = go_instance.transform.Find("Icon").GetComponent<UISprite>();
                if (img != null)
                {
                    img.spriteName = mallTemplate.shopIcon;
                    img.MakePixelPerfect();                
                }
                
                TotemUILabel label = go_instance.transform.Find("Num/Label").GetComponent<TotemUILabel>();
                if (label != null)
                {
                    label.SetText(new TotemString("X" + info.item_cnt));
                }
            }

            // Non-RMB prices get thousands separators; for example, money_value 12500 is shown as
            // "12,500".
            if (info.money_type != ITEM_MONEY_TYPE)
            {
				go_instance.transform.Find("PriceGem").GetComponent<TotemUILabel>().SetText(new TotemString(getStringFromInt(info.money_value)));
				
				go_instance.transform.Find("PriceGem").gameObject.SetActive(true);
				
				go_instance.transform.Find("PriceGemIcon").gameObject.SetActive(true);
				
				go_instance.transform.Find("PriceRMB").gameObject.SetActive(false);
				
            }
			else
			{
				// money_value is in hundredths: 1999 gives 19.99 and 600 gives 6. The nation
				// prefix comes from GameController.Nation.
				float rmb_value = info.money_value * 1.0f / 100.0f;
				
                go_instance.transform.Find("PriceRMB").GetComponent<TotemUILabel>().SetText(new TotemString(GameController.Nation[pNet.Instance.GetNational()] + getStringFromFloat((float)(Math.Round(rmb_value, 2)))));
				
				go_instance.transform.Find("PriceGem").gameObject.SetActive(false);
				
				go_instance.transform.Find("PriceGemIcon").gameObject.SetActive(false);
				
				go_instance.transform.Find("PriceRMB").gameObject.SetActive(true);
            }
		
            // The row is built but hidden when buy_ind is 0. It stays in the table, so its index
            // remains valid.
            if (info.buy_ind == 0)
            {
                HLog.Log("shop id =" + info.shop_id + "   is  unload");
                go_instance.SetActive(false);
            } 
        }
    }

    
    /// <summary>
    /// Chooses the recharge button text from the first recharge flag, then paints every tag as
    /// selected and wires the click handlers. SetTagStates has to run afterwards to mark only the
    /// current tab.
    /// </summary>
    public void  InitTags()
    {
        
        if (!pNet.Instance.GetLocalPlayer().HasFirstRechargeFlag())
        {
            transform.Find("RechargeButton/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001290));
        }
        else
        {
            transform.Find("RechargeButton/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001291));
        }
        // The click handlers are attached here once per instance; OnTagClick reads the index from
        // the object name.
        for (int i = 0; i < m_listTags.Count; i++)
        {
            transform.Find("Tags/Tag" + i + "/name").GetComponent<TotemUILabel>().SetText(new TotemString(m_color + m_listTags[i].tagName));
            transform.Find("Tags/Tag" + i + "/BG").GetComponent<UISprite>().spriteName = "tip_select";
            UIEventListener.Get(transform.Find("Tags/Tag" + i).gameObject).onClick = OnTagClick;
        }

    }


    public void ChangeFirstShoppingStates()
    {
    }
    /// <summary>
    /// Returns false and notifies the player when gold or diamonds are short of money_value. Short
    /// on diamonds calls ToMall instead of a message. Any other money type passes.
    /// </summary>
    bool CheckMoneyIsEnyough(MallItemInfo info)
    {
        if (info.money_type == (byte)PRODUCT_TYPE.GOLD && GameController.Instance.LocalPlayer.PNetPlayer.GetGolds() < info.money_value)
        {
            NotifyScreen.Instance.Show(NotifyScreen.NOTIFY_TYPE.NOTIFY_GOLD_NOT_ENOUGH);
            return false;
        }
        else if (info.money_type == (byte)PRODUCT_TYPE.DAIMOND && GameController.Instance.LocalPlayer.PNetPlayer.GetCredits() < (long)info.money_value)
        {
            uiAttachment.Instance.ToMall();

            return false;
        }
        return true;
    }

    /// <summary>
    /// valueList must hold at least two values: index 0 is shown as consumption and index 1 as
    /// recharge, each after the text in colour markup.
    /// </summary>
    public void ConsumeCallback(List<int> valueList)
    {
        string comsume = new TotemString(10000720).GetSystemString() + "[7FFFD4]" + valueList[0];
        string recharge = new TotemString(10000721).GetSystemString() + "[7FFFD4]" + valueList[1];

        if (m_Charge_window)
        {
            m_Charge_window.transform.Find("Comsume").GetComponent<TotemUILabel>().SetText(new TotemString(comsume));
            m_Charge_window.transform.Find("Recharge").GetComponent<TotemUILabel>().SetText(new TotemString(recharge));
            m_Charge_window.SetActive(true);
        }
        else
        {
            HLog.LogError("[DEV]--------- m_charge_window is null");
        }
    }

    /// <summary>
    /// Shows the announcement popup under "View Popup_2" and hands it the url with a title text.
    /// </summary>
    public void ShowOfficalURL(String _url)
    {
        GameObject obj = GameObject.Find("View Popup_2");
        if (null != obj)
        {
            GameObject chargeTrans = obj.transform.Find("AndroidAnnoucement").gameObject;
            if (chargeTrans)
            {
                chargeTrans.SetActive(true);
                AndroidAnnouncementPop script = chargeTrans.GetComponent<AndroidAnnouncementPop>();
                if (script != null)
                {
                    script.ShowURL(_url, new TotemString(10001051).GetSystemString());
                }
            }
        }
    }

    /// <summary>
    /// Logs the url and returns it unchanged.
    /// </summary>
    private string DealUrl(string str)
    {
        string url = str;
        HLog.LogError(url);
        return url;
    }

    /// <summary>
    /// Counterpart of the CanBuy = false set by the two send methods: it re-enables buying and
    /// hides the loading overlay.
    /// </summary>
    public void CloseLoadingNotify()
    {
        uiAttachment.Instance.CanBuy = true;
        if (LoadingNotify.Instance != null)
        {
            LoadingNotify.Instance.Show(false);
        }
    }
    /// <summary>
    /// Handles a purchase tap. The website row opens a url; other rows are mapped back to their
    /// list entry and bought by RMB, diamonds or gold.
    /// </summary>
    void OnConfirmPurchaseClick(GameObject btnPurchase)
    {
        // The button's parent is the row object, which RefreshBuyItemInfo later rewrites.
        m_CurSelectedItemGameobject = btnPurchase.transform.parent.gameObject; 
        string objname = btnPurchase.transform.parent.name;

        if (objname == "Guanwang")
        {
            string url = DealUrl(GameConf.Instance.m_ConfClientParamTemplate.m_ConfClientParam[(int)CLIENT_PARAM.WEBSTORE_URL].value);

            Application.OpenURL(url);
        }
        else
        {

            // Takes the number after "Item_": "Item_12" gives index 12, because the prefix is 5
            // characters long.
            int item_index = int.Parse(objname.Substring(objname.IndexOf(ITEM_NAME) + 5));

            mCurSelectedItemInfo = m_listMallItems[item_index];
            m_curBuyInfo = m_listMallItems[item_index];

            HLog.Log(item_index + "     shop_id===  " + mCurSelectedItemInfo.shop_id);
            // CanBuy lets only one purchase be in flight; it stays false until CloseLoadingNotify
            // runs.
            if (uiAttachment.Instance.m_buttonStoreActiveState && uiAttachment.Instance.CanBuy)
            {
                // RMB entries skip the limit and balance checks and go straight to
                // sendBuyItemByRMB.
                if (mCurSelectedItemInfo.money_type == ITEM_MONEY_TYPE)
                {
                    if (LoadingNotify.Instance != null)
                    {
                        LoadingNotify.Instance.Show(true);
                    }
                    sendBuyItemByRMB(mCurSelectedItemInfo.shop_id);
                }
                else if (mCurSelectedItemInfo.money_type == (byte)PRODUCT_TYPE.DAIMOND || mCurSelectedItemInfo.money_type == (byte)PRODUCT_TYPE.GOLD)
                {

                    LimitInfo li = new LimitInfo();

                    li = pNet.Instance.GetLocalPlayer().GetPlayerLimitByShopId(mCurSelectedItemInfo.shop_id);

                    // A limited entry with nothing left shows the sold-out text instead of sending
                    // a request.
                    if (li.limit_id > 0 && li.cur_limit_value == 0)
                    {
                        string strAddLimit = new TotemString(GlobalDef.Empty_Limite_type[(int)li.limit_type]).GetSystemString();

                        NotifyScreen.Instance.ShowMessage(strAddLimit);
                    }
                    else if (CheckMoneyIsEnyough(mCurSelectedItemInfo))
                    {
                        if (LoadingNotify.Instance != null)
                        {
                            LoadingNotify.Instance.Show(true);
                        }
                        sendBuyMallItem(mCurSelectedItemInfo.shop_id);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds a thousands-separated string by walking the digits from right to left and putting a
    /// comma before every fourth digit. Tracing 1234567 gives "567", then "4,567", then
    /// "1,234,567".
    /// </summary>
    private string getStringFromInt(int number)
    {
        string result = string.Empty;
        string number_str = number.ToString();
        List<char> list_number_str = new List<char>();

        foreach (char eachChar in number_str)
        {
            list_number_str.Add(eachChar);
        }

        if (list_number_str.Count == number_str.Length)
        {
            int index = 0;
            // index counts the digits placed since the last comma, so a comma is inserted when it
            // reaches 3.
            for (int i = list_number_str.Count - 1; i >= 0; --i)
            {
                if (index == 3)
                {
                    result = list_number_str[i] + "," + result;
                    index = 0;
                }
                else
                {
                    result = list_number_str[i] + result;
                }
                ++index;
            }
        }
        return result;
    }

    /// <summary>
    /// Like getStringFromInt, but digits are counted only once the walk has passed the '.', so the
    /// fraction is never grouped. Tracing "1234.5": "5" and "." are added without counting, then
    /// "234.5", then "1,234.5".
    /// </summary>
    private string getStringFromFloat(float number)
    {
        string result = string.Empty;
        string number_str = number.ToString();
        List<char> list_number_str = new List<char>();

        foreach (char eachChar in number_str)
        {
            list_number_str.Add(eachChar);
        }

        if (list_number_str.Count == number_str.Length)
        {
            int index = 0;
            // Without a '.', counting starts at once and the result matches the integer version.
            bool isPunctIndex = false;
            if (!number_str.Contains("."))
            {
                isPunctIndex = true;
            }
            for (int i = list_number_str.Count - 1; i >= 0; --i)
            {
                if (index == 3)
                {
                    result = list_number_str[i] + "," + result;
                    index = 0;
                }
                else
                {
                    result = list_number_str[i] + result;
                }

                if (isPunctIndex)
                {
                    ++index;
                }

                // The flag is set after the '.' is added, so the first integer digit is the first
                // to be counted.
                if (list_number_str[i] == '.')
                {
                    isPunctIndex = true;
                }
            }
        }
        return result;
    }

    void OnTagClick(GameObject go)
    {
        if (go != null)
        {
            // The index is the text after "Tag": "Tag2" gives 2.
            string objname = go.name;
			// 当前页面序号
            int tag_type = int.Parse(objname.Substring(objname.IndexOf(TAG_NAME) + 3));
            HLog.LogError("[DEV]--------- index: " + tag_type + " m_curType: " + m_curTagType);
            // A click on the tab already open does nothing.
            if (tag_type >= 0 && tag_type != m_curTagType)
            {
                // The summon tab stays closed while the summon feature is locked, and the unlock
                // conditions are shown instead.
                if (tag_type == 0 && !UnlockMoudleManager.Instance.Is_SummonUnlock())
                {
                    uiAttachment.Instance.ShowUnlockCondition(eGameSystemType.eGST_Summon, eGameMoudleType.eGMT_Summon);
                    return;
                }
                m_curTagType = tag_type;
                uiAttachment.Instance.CanBuy = true;
                SetTagStates(m_curTagType);
                SetPageStates(m_curTagType);
				InitMallItem(m_curTagType,false);
            }
        }
    }

    /// <summary>
    /// Receives the shop id from OnConfirmPurchaseClick and blocks further purchases until
    /// CloseLoadingNotify re-enables them.
    /// </summary>
    void sendBuyMallItem(int index)
    {
        int id = (int)(index);
        pNet.Instance.SendBuyItemRequest(id);
        uiAttachment.Instance.CanBuy = false;
    }

    /// <summary>
    /// Starts an RMB purchase for a shop id and blocks further purchases until CloseLoadingNotify.
    /// </summary>
    void sendBuyItemByRMB(int shopID)
    {
        int playerID = GameController.Instance.LocalPlayer.PNetPlayer.GetPlayerId();
        string serverIP = GameConf.Instance.m_ConfGeneralInfoTemplate.m_ServerInfo[0].m_strGatewayIP;
        int port = GameConf.Instance.m_ConfGeneralInfoTemplate.m_ServerInfo[0].m_store_port;
        string requestURL = "http://203.0.113.10:803/credit_internal.php?uid=" + playerID.ToString() + "&sid=" + shopID.ToString();

        CookieCollection cookie = new CookieCollection();

        HLog.LogWarning("send getRMB by http" + serverIP + " port = " + port + " uid = " + playerID + " sid = " + shopID);

        // Only debug builds with internalMallTest set ask pNet for an order id directly.
        if (uiAttachment.Instance.internalMallTest && UnityEngine.Debug.isDebugBuild)
        {
            HLog.Log("~~~GetOrderIDRequest  shopID : " + shopID);
            pNet.Instance.GetOrderIDRequest(shopID, 0);
        }
        else
        {
            // The shop id is stored on uiAttachment before the Java PayItem call, which receives
            // it as a string.
            uiAttachment.Instance.shopIDRecord = shopID;

            uiAttachment.Instance.CurrentActivity.Call("PayItem", new object[]{ shopID.ToString() });
        }
        // Set for both branches, so the loading overlay opened by the caller and the buy lock end
        // together in CloseLoadingNotify.
        uiAttachment.Instance.CanBuy = false;
        if (null != DetectLeaks.Instance)
        {
            DetectLeaks.Instance.AddString(string.Format("SendBuy:{0}", shopID));
        }
    }

    /// <summary>
    /// Hides the loading overlay but, unlike CloseLoadingNotify, leaves CanBuy as it is.
    /// </summary>
    public void stopAni()
    {
        if (LoadingNotify.Instance != null)
        {
            LoadingNotify.Instance.Show(false);
        }
    }

    /// <summary>
    /// Plays the purchase sound from the audio object found by its path; that object must be active
    /// to be found.
    /// </summary>
    public void PlayUISoundPurchase()
    {
        TotemUISound script = GameObject.Find("AudioClipUIRes/ui_purchase").GetComponent<TotemUISound>();
        if (null != script)
        {
            script.PlaySound();
        }
    }

    /// <summary>
    /// Shows the coupon badge with its icon and "text：count" when the player holds any of
    /// m_coupon_id, and hides it otherwise.
    /// </summary>
    public void ShowCouponCount()
    {
        // summonSoliderTrans is cached by InitSummonPage, which must have run first.
        GameObject ticket = summonSoliderTrans.FindChild("CouponTicket").gameObject;

        //更新抽卡券信息显示
        int count = pNet.Instance.GetLocalPlayer().GetUserItemById(m_coupon_id).itemCount;
        if (count > 0 )
        {
            ticket.SetActive(true);

            ItemInfoTemplate info = GameConf.Instance.GetItemInfoTemplateByID(m_coupon_id);
            if (info != null)
            {
                string str = GameConf.Instance.GetRandomTextByID(10000520);//抽卡券
                str = str + "：" + count;

                ticket.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = info.m_strIcon;
                ticket.transform.FindChild("Count").GetComponent<TotemUILabel>().SetText(new TotemString(str));
            }
            else
            {
                HLog.LogError(" item is null, id : " + m_coupon_id);
            }
        }
        else
        {
            ticket.SetActive(false);
        }
    }

    /// <summary>
    /// Starts the tutorial manager and posts a screen event with the general summon state.
    /// </summary>
    public void TutorialPostMessage()
    {
        HLog.Log("----------------SUMMON_SCREEN------TutorialPostMessage----------");

        int ordinaryType = (int)NewTutorialManager.SUMMON_SCREEN_STATE.GENERAL_TYPE;
        NewTutorialManager.Instance.StartTutorial();
        PostMessage(new TutorialScreenEvent(ordinaryType));
    }

    private void InitTags(int type)
    {
        int count = tagArr.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform trans = tagArr.FindChild(TAG_NAME + i);
            UISprite bg = trans.GetComponentInChildren<UISprite>();
            TotemUILabel label = trans.GetComponentInChildren<TotemUILabel>();
            if (null != bg && null != label)
            {
                if (type == i)
                {
                    bg.spriteName = "tip_select";
                    label.SetText(new TotemString(m_arrTagName[i], Color.yellow));
                }
                else
                {
                    bg.spriteName = "tip_";
                    label.SetText(new TotemString("[b89304]" + m_arrTagName[i] + "[-]"));
                }
            }
        }
    }

    /// <summary>
    /// Shows the summon panel that InitSummonPage cached.
    /// </summary>
    void EnterSummonSoldierPage()
    {
        summonSoliderTrans.gameObject.SetActive(true);
    }

    /// <summary>
    /// Stores the recruit reply and sets each tier to its free or paid display.
    /// </summary>
    public void InitSummonPage(pNetMsgRecruitInfoRespone dataInfo)
    {
        m_dataInfo = dataInfo;
        HLog.LogWarning(" m_dataInfo.recruit_infos.Count : " + m_dataInfo.recruit_infos.Count);

        // The three diamond prices are read only when the reply has at least 8 entries; otherwise
        // the earlier values stay.
        if (dataInfo.recruit_infos.Count >= 8)
        {
            general_money = dataInfo.recruit_infos[1].cost_value;
            advanced_money = dataInfo.recruit_infos[3].cost_value;
            golden_money = dataInfo.recruit_infos[5].cost_value;
        }

        HLog.LogWarning("----recruit_times : " + m_dataInfo.recruit_times);

        //刷新抽卡券显示
        RefreshRaffleTickets();

        // A tier is free only when gateway time is strictly past its timer. With a timer of 1000,
        // a time of 1001 is free while 1000 is still paid.
        int time = pNet.Instance.GetCurrentGatewayTime();
        if (time > m_dataInfo.ordinary_recruit_time)
        {
            FreeSummonTime(PNet.SUMMON_TYPE.SUMMON_TYPE_GERNERAL);
        }
        else
        {
            PaySummonTime(PNet.SUMMON_TYPE.SUMMON_TYPE_GERNERAL);
        }

        if (time > m_dataInfo.junior_recruit_time)
        {
            FreeSummonTime(PNet.SUMMON_TYPE.SUMMON_TYPE_ADVANCED);
        }
        else
        {
            PaySummonTime(PNet.SUMMON_TYPE.SUMMON_TYPE_ADVANCED);
        }

        if (time > m_dataInfo.senior_recruit_time)
        {
            FreeSummonTime(PNet.SUMMON_TYPE.SUMMON_TYPE_GOLDEN);
        }
        else
        {
            PaySummonTime(PNet.SUMMON_TYPE.SUMMON_TYPE_GOLDEN);
        }
    }

    /// <summary>
    /// Switches one tier to its free display by hiding its price. The advanced and golden tiers
    /// also turn on their halo.
    /// </summary>
    void FreeSummonTime(PNet.SUMMON_TYPE type)
    {
        if(m_dataInfo == null)
        {
            HLog.LogError("[DEV]--------- PaySummonTime  m_dataInfo is null!!");
            return;
        }
        if (type == PNet.SUMMON_TYPE.SUMMON_TYPE_GERNERAL)
        {
            // The general tier shows text + recruit_times + "/5"; for example, 2 uses gives
            // "...2/5".
            string label = GameConf.Instance.GetRandomTextByID(10000505) + m_dataInfo.recruit_times + TOTAL_SUMMON_COUNT;
            general_label.SetText(new TotemString(label));
            summonSoliderTrans.FindChild("Item0/SummonBtn/Price").gameObject.SetActive(false);
        }
        else if (type == PNet.SUMMON_TYPE.SUMMON_TYPE_ADVANCED)
        {
            advanced_label.SetText(new TotemString(10000509));
            m_summonShop.FindChild("SummonSolider/Item1/SummonBtn/Button/Halo").gameObject.SetActive(true);
            summonSoliderTrans.FindChild("Item1/SummonBtn/Price").gameObject.SetActive(false);
        }
        else if (type == PNet.SUMMON_TYPE.SUMMON_TYPE_GOLDEN)
        {
            golden_label.SetText(new TotemString(10000509));
            m_summonShop.FindChild("SummonSolider/Item2/SummonBtn/Button/Halo").gameObject.SetActive(true);
            summonSoliderTrans.FindChild("Item2/SummonBtn/Price").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Shows a tier's paid price and cost icon. It does nothing until m_dataInfo has at least 8
    /// recruit entries.
    /// </summary>
    void PaySummonTime(PNet.SUMMON_TYPE type)
    {
		if(m_dataInfo == null)
		{
			HLog.LogError("[DEV]--------- PaySummonTime  m_dataInfo is null!!");
			return;
		}
		if(m_dataInfo.recruit_infos.Count < 8)
		{
			return;
		}
        Transform buttonLabelObject=null;
        int idx = 0;
        if (type == PNet.SUMMON_TYPE.SUMMON_TYPE_GERNERAL)
        {
            idx = 1;
            buttonLabelObject = general_price.transform;
            buttonLabelObject.gameObject.SetActive(true);
            int cost_value=0;

            // The general tier is always priced in raffle tickets, at the player's general summon
            // cost.
            int ticketCost = pNet.Instance.GetLocalPlayer().GetSummonTypeCost(PNet.SUMMON_TYPE.SUMMON_TYPE_GERNERAL);
            cost_value = ticketCost;
            RefreshCostItemIcon(type, SUMMON_COST_TYPE.RAFFLE_TICKET);
            buttonLabelObject.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(cost_value.ToString()));
        }
        else if (type == PNet.SUMMON_TYPE.SUMMON_TYPE_ADVANCED)
        {
            // Before the first paid advanced summon the diamond price comes from index 3; after
            // it, from index 6. The golden tier uses 5 and 7.
            if (false == pNet.Instance.GetLocalPlayer().IsFirstCostAdvencedSummonFlag())
            {
                idx = 3;
            }
            else
            {
                idx = 6;
            }
            buttonLabelObject = advanced_price.transform;
            buttonLabelObject.gameObject.SetActive(true);
            int cost_value = 0;

            // Coupons win when the player holds enough: 12 coupons against a cost of 10 show "10"
            // with the coupon icon, while 9 fall back to the diamond price.
            int coupon_cost = advanced_coupon_cost;
            int count = pNet.Instance.GetLocalPlayer().GetUserItemById(m_coupon_id).itemCount;
            if (count >= coupon_cost)
            {
                cost_value = coupon_cost;
                RefreshCostItemIcon(type, SUMMON_COST_TYPE.COUPON);
            }
            else
            {
                cost_value = m_dataInfo.recruit_infos[idx].cost_value;
                RefreshCostItemIcon(type, SUMMON_COST_TYPE.DIAMOND);
            }

            buttonLabelObject.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(cost_value.ToString()));
        }
        else if (type == PNet.SUMMON_TYPE.SUMMON_TYPE_GOLDEN)
        {
            if (false == pNet.Instance.GetLocalPlayer().IsFirstCostGoldenSummonFlag())
            {
                idx = 5;
            }
            else
            {
                idx = 7;
            }
            buttonLabelObject = golden_price.transform;
            buttonLabelObject.gameObject.SetActive(true);
            int cost_value = 0;

            int coupon_cost = golden_coupon_cost;
            int count = pNet.Instance.GetLocalPlayer().GetUserItemById(m_coupon_id).itemCount;
            if (count >= coupon_cost)
            {
                cost_value = coupon_cost;
                RefreshCostItemIcon(type, SUMMON_COST_TYPE.COUPON);
            }
            else
            {
                cost_value = m_dataInfo.recruit_infos[idx].cost_value;
                RefreshCostItemIcon(type, SUMMON_COST_TYPE.DIAMOND);
            }


            buttonLabelObject.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(cost_value.ToString()));
        }
    }

    /// <summary>
    /// Only updates the stored refresh_time in m_dataInfo.
    /// </summary>
    public void ResetImmediatelyRefreshBtn(int refresh_time)
    {
        m_dataInfo.refresh_time = refresh_time;
    }

    /// <summary>
    /// Refreshes m_ticket_count, which OnSummonSoldierClick uses, and shows the ticket badge with
    /// the count only when it is above zero.
    /// </summary>
    public void RefreshRaffleTickets()
    {
        m_ticket_count = pNet.Instance.GetLocalPlayer().GetUserItemById(pNet.Instance.GetLocalPlayer().GetRaffleTicketId()).itemCount;
        HLog.LogWarning("  m_ticket_count : " + m_ticket_count);
        // Hidden first so the badge stays off whenever the count is zero.
        m_summonShop.FindChild("SummonSolider/RaffleTicket").gameObject.SetActive(false);
        if (m_ticket_count > 0)
        {
            m_summonShop.FindChild("SummonSolider/RaffleTicket").gameObject.SetActive(true);
            m_summonShop.FindChild("SummonSolider/RaffleTicket/Count").GetComponent<TotemUILabel>().SetText(new TotemString(m_ticket_count.ToString()));
        }
        else
        {
            m_summonShop.FindChild("SummonSolider/RaffleTicket").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the coin icon on a tier's single summon price to diamond, raffle ticket or coupon.
    /// </summary>
    public void RefreshCostItemIcon(PNet.SUMMON_TYPE type, SUMMON_COST_TYPE cost_type)
    {
        // The tier object is found by the summon type's number minus 1, which relies on general,
        // advanced and golden being 1, 2 and 3, the same mapping OnSummonSoldierClick uses.
        int idx = (int)type - 1;
        Transform trans = m_summonShop.FindChild("SummonSolider/Item" + idx);
        if (cost_type == SUMMON_COST_TYPE.DIAMOND)
        {
            trans.Find("SummonBtn/Price/Coin").GetComponent<UISprite>().spriteName = RESOURCE_DIAMOND;
        }
        else if (cost_type == SUMMON_COST_TYPE.RAFFLE_TICKET)
        {
            int ticket_id = pNet.Instance.GetLocalPlayer().GetRaffleTicketId();
            ItemInfoTemplate info = GameConf.Instance.GetItemInfoTemplateByID(ticket_id);
            if(info != null)
            {
                trans.FindChild("SummonBtn/Price/Coin").GetComponent<UISprite>().spriteName = info.m_strIcon;
            }
            else
            {
                HLog.LogWarning(" item is null, id : " + ticket_id);
            }
        }
        else if (cost_type == SUMMON_COST_TYPE.COUPON)
        {
            int coupon_id = m_coupon_id;
            ItemInfoTemplate info = GameConf.Instance.GetItemInfoTemplateByID(coupon_id);
            if (info != null)
            {
                trans.FindChild("SummonBtn/Price/Coin").GetComponent<UISprite>().spriteName = info.m_strIcon;
            }
            else
            {
                HLog.LogWarning(" item is null, id : " + coupon_id);
            }
        }
    }

    void RefreshSoldierBtnAtSoulShop()
    {

    }

	/// <summary>
	/// Handles a single summon: it decides whether tickets, coupons, diamonds or a free use pay for
	/// it, and sends the recruit request with the matching item position.
	/// </summary>
	void OnSummonSoldierClick(GameObject go)
	{
		if(go != null)
		{
            // The button sits at ItemN/SummonBtn/Button, so going up two parents gives ItemN, and
            // the character after "Item" is the tier digit.
            string sel_summon_type = go.transform.parent.parent.name;
			//当前抽卡类型 
            string idx_type = sel_summon_type.Substring(SUMMON_NAME_ITEM.Length, 1);
            HLog.LogWarning("   idx : " + idx_type);

            // The digit is shifted to the summon type: Item1 gives "1", so type 2, the advanced
            // tier.
            int type = int.Parse(idx_type) + 1;
            //消耗类型判断
            bool use_ticket = false;
            bool use_coupon = false;
            bool send_request = false;
            int cur_time = pNet.Instance.GetCurrentGatewayTime();
            int curDiamondCount = pNet.Instance.GetLocalPlayer().GetMoney(PRODUCT_TYPE.DAIMOND);
            switch (type)
            {
                case 1:
                    {
                        int ticket_cost = pNet.Instance.GetLocalPlayer().GetSummonTypeCost(PNet.SUMMON_TYPE.SUMMON_TYPE_GERNERAL);
                        // The general tier needs enough raffle tickets according to the cached
                        // count; otherwise a message is shown and nothing is sent.
                        if (m_ticket_count >= ticket_cost)
                        {
                            use_ticket = true;
                            send_request = true;
                        }
                        else
                        {
                            NotifyScreen.Instance.ShowMessage(new TotemString(10000802).GetSystemString());
                            return;
                        }

                        if (send_request)
                        {
                            m_summonSoldierType = PNet.SUMMON_TYPE.SUMMON_TYPE_GERNERAL;
                        }
                    }
                    break;
                case 2:
                    {
                        // A timer still in the future means a paid summon. Coupons are used first,
                        // and diamonds only if there are too few coupons.
                        if (m_dataInfo.junior_recruit_time > cur_time)
                        {
                            int coupon_cost = advanced_coupon_cost;
                            int count = pNet.Instance.GetLocalPlayer().GetUserItemById(m_coupon_id).itemCount;
                            if (count >= coupon_cost)
                            {
                                use_coupon = true;
                                send_request = true;
                            }
                            else
                            {
                                // Short on diamonds, the player is sent to the mall and no request
                                // is made.
                                if (curDiamondCount < advanced_money)
                                {
                                    uiAttachment.Instance.ToMall();
                                }
                                else
                                {
                                    // Marks a first paid summon so OnSummonResultCallBack sets the
                                    // matching player flag locally.
                                    if (pNet.Instance.GetLocalPlayer().IsFirstCostAdvencedSummonFlag())
                                    {
                                        m_bFirstCostSummon = true;
                                    }
                                    send_request = true;
                                }
                            }
                        }
                        else
                        {
                            // Once the timer has passed the summon is free, and a first free
                            // summon is marked for the result handler.
                            if (pNet.Instance.GetLocalPlayer().IsFirstFreeAdvencedSummonFlag())
                            {
                                m_bFirstFreeSummon = true;
                            }
                            send_request = true;
                        }

                        if (send_request)
                        {
                            m_summonSoldierType = PNet.SUMMON_TYPE.SUMMON_TYPE_ADVANCED;
                        }
                    }
                    break;
                case 3:
                    {
                        if (m_dataInfo.senior_recruit_time > cur_time)
                        {
                            int coupon_cost = golden_coupon_cost;
                            int count = pNet.Instance.GetLocalPlayer().GetUserItemById(m_coupon_id).itemCount;
                            if (count >= coupon_cost)
                            {
                                use_coupon = true;
                                send_request = true;
                            }
                            else
                            {
                                if (curDiamondCount < golden_money)
                                {
                                    uiAttachment.Instance.ToMall();
                                }
                                else
                                {
                                    if (pNet.Instance.GetLocalPlayer().IsFirstCostGoldenSummonFlag())
                                    {
                                        m_bFirstCostSummon = true;
                                    }
                                    send_request = true;
                                }
                            }
                        }
                        else
                        {
                            if (pNet.Instance.GetLocalPlayer().IsFirstFreeGoldenSummonFlag())
                            {
                                m_bFirstFreeSummon = true;
                            }
                            send_request = true;
                        }

                        if (send_request)
                        {
                            m_summonSoldierType = PNet.SUMMON_TYPE.SUMMON_TYPE_GOLDEN;
                        }
                    }
                    break;
                default:
                    break;
            }


            // Ticket and coupon summons send the slot position of that item; diamond and free
            // summons send 0.
            if (send_request)
            {
                LoadingNotify.Instance.Show(true);
                if (use_ticket)
                {
                    int ticket_pos = pNet.Instance.GetLocalPlayer().GetUserItemById(pNet.Instance.GetLocalPlayer().GetRaffleTicketId()).itemPos;
                    pNet.Instance.RecruitRequest((byte)type, ticket_pos);
                }
                else if (use_coupon)
                {
                    int coupon_pos = pNet.Instance.GetLocalPlayer().GetUserItemById(m_coupon_id).itemPos;
                    HLog.LogError("  couponSummon    ticket_pos : " + coupon_pos + "   idx=" + type);
                    pNet.Instance.RecruitRequest((byte)type, coupon_pos);
                }
                else
                {
                    pNet.Instance.RecruitRequest((byte)type, 0);
                }
            }
        }
	}

    void OnRaffleTicketTipsClick(GameObject go)
    {
        NotifyScreen.Instance.ShowMessage(new TotemString(10000658).GetSystemString());
    }

    /// <summary>
    /// Closes the reward popup and the soldier model shown for it.
    /// </summary>
    void OnContinueClick(GameObject go)
    {
        if (go != null && null != m_RewardSummon)
        {
            m_RewardSummon.SetActive(false);
            uiAttachment.Instance.CloseSoldier3DModel();
        }
    }

    void OnOKClick(GameObject go)
    {
        if (go != null && null != m_TenCards)
        {
            m_TenCards.SetActive(false);
        }
    }

    /// <summary>
    /// Closes both result popups, opens the barracks, then hides and so destroys this screen.
    /// </summary>
    void OnToBarracksClick(GameObject go)
    {
        if (go != null)
        {
            if (null != m_RewardSummon)
            {
                m_RewardSummon.SetActive(false);
            }

            if (null != m_TenCards)
            {
                m_TenCards.SetActive(false);
            }

            RootScript.Instance.BarrackScreen.SetActive(true);
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the ten-card popup and replays the last ten-summon button, so the same tier is drawn
    /// again with the same checks.
    /// </summary>
    void OnTenCardOncemoreClick(GameObject go)
    {
        if (null != m_TenCards)
        {
            m_TenCards.SetActive(false);
        }
        if (m_clickedBtn != null)
        {
            OnTenCardClick(m_clickedBtn);
        }
    }

    void OnCloseClick(GameObject go)
    {
        if (RootScript.Instance != null)
        {
            this.gameObject.SetActive(false);
            if (RootScript.Instance.PreScreen == RootScript.SCREEN_STATE.ACTIVITY_SCREEN)
            {
                RootScript.Instance.OpenActivityScreen(ACTIVITY_TYPE.BOSS);
            }
            else
            {
                RootScript.Instance.MainScreenShow();
            }
        }
    }

    /// <summary>
    /// A tap on the dark mask skips the rest of the single-summon animation, unless the last result
    /// set m_bNeedStopFlash.
    /// </summary>
    void OnStopFlashClick(GameObject go)
    {
        if (m_bNeedStopFlash)
        {
            return;
        }
        if (go != null)
        {
            //停止卡片闪烁
            StartCoroutine(DelayStopFlashClick());
        }
    }

    /// <summary>
    /// After 0.1 s, skips straight to the final state, unless ConvernToSoul has already claimed the
    /// ending through m_bStoppedFlash.
    /// </summary>
    IEnumerator DelayStopFlashClick()
    {
        yield return new WaitForSeconds(0.1f);
        if (null != m_RewardSummon && (false == m_bStoppedFlash))
        {
            m_bStoppedFlash = true;
            // Stopping by name works only because SetSummonResultInfo was started by name.
            // SoldierConvernToSoul keeps running but checks m_bStoppedFlash and does nothing.
            StopCoroutine("SetSummonResultInfo");
            SummonResultInfo();
            Transform trans = m_RewardSummon.transform.FindChild("card_summon");
            Animation flash = trans.GetComponent<Animation>();
            if (null != flash)
            {
                // Moves the animation to its last frame so the card ends in its final pose before
                // being hidden.
                flash["card_summon_1"].time = flash.clip.length;
                StopUISoundSummon();
            }
            
            trans.gameObject.SetActive(false);

            m_RewardSummon.transform.FindChild("cardlevelFX").gameObject.SetActive(false);
        }
    }

    void OnRefreshClick(GameObject go)
	{
		if(go != null)
		{
		}
	}

    void OnReturnClick(GameObject go)
	{
		if(go != null)
		{
			RootScript.Instance.m_mainUI.SetActive(true);
            this.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Picks a result text by soldier quality, falling back to a default text for other ranks. It
    /// replaces [P0] with the soldier name and writes it to the reward popup label.
    /// </summary>
    private void SetSoldierStarRank(ItemQuality quality, string name)
    {
        string context = string.Empty;
        int contextID = 0;

        switch (quality)
        {
            case ItemQuality.Quality_white:
                {
                    contextID = 10001046;
                    break;
                }
            case ItemQuality.Quality_green:
                {
                    contextID = 10001047;
                    break;
                }
            case ItemQuality.Quality_blue:
                {
                    contextID = 10001048;
                    break;
                }
            case ItemQuality.Quality_purple:
                {
                    contextID = 10001049;
                    break;
                }
            case ItemQuality.Quality_orange:
                {
                    contextID = 10001050;
                    break;
                }
            default:
                {
                    contextID = 10000518;
                    break;
                }
        }

        context = GameConf.Instance.GetRandomTextByID(contextID);
        context = context.Replace("[P0]", name);

        if (null != m_RewardSummon)
        {
            m_RewardSummon.transform.FindChild("Soldier3DModel/Soldier/Label").GetComponent<TotemUILabel>().SetText(new TotemString(context));
        }
    }

    /// <summary>
    /// Handles a single summon reply: it shows the card, updates local flags and timers, re-prices
    /// all three tiers and starts the timed reveal.
    /// </summary>
    public void OnSummonResultCallBack(pNetMsgRecruitRespone dataInfo)
    {
        LoadingNotify.Instance.Show(false);

        // Only soldier results load the 3D model and fill the card; any other result hides the
        // model.
        if ((byte)SUMMON_RESULT.SUMMON_RESULT_SOLDIER == dataInfo.obj_type)
        {
            m_soldier_id = dataInfo.obj_id;
            InitSoldier3DModel();

            SoldierAttribute soldierAttr;
            soldierAttr = DataSaver.GetSoldierAttribute(dataInfo.obj_value);
            if(null != soldierAttr)
            {
                SetSoldierStarRank(soldierAttr.base_attribute.star_rank, soldierAttr.soldier_name);

                GameObject additem = m_RewardSummon.transform.Find("card_summon/card/CardSoldier").gameObject;
                FillCardInfo(additem, soldierAttr);
            }
        }
        else
        {
            // m_RewardSummon must be set here as well, because this branch uses it without a null
            // check.
            m_RewardSummon.transform.FindChild("Soldier3DModel").gameObject.SetActive(false);
        }

        // Cleared first so that only a first free advanced result below turns it on.
        m_bNeedStopFlash = false;
        // Result 0 is the success path; result 1 sends the player to the mall; any other value
        // only clears the first-summon flags.
        if (dataInfo.result == 0)
        {
            RefreshRaffleTickets();
            int val = 0;
            // Player flags are ORed in locally so the next PaySummonTime and click read the new
            // state before any refresh arrives.
            if ((int)PNet.SUMMON_TYPE.SUMMON_TYPE_ADVANCED == dataInfo.type && m_bFirstCostSummon)
            {
                val = pNet.Instance.GetLocalPlayer().GetFlag();
                pNet.Instance.GetLocalPlayer().SetFlag(val | (int)PNet.PLAYER_FLAG.PLAYER_FLAG_COST_ADV_SUMMON);
            }
            if ((int)PNet.SUMMON_TYPE.SUMMON_TYPE_ADVANCED == dataInfo.type && m_bFirstFreeSummon)
            {
                val = pNet.Instance.GetLocalPlayer().GetFlag();
                pNet.Instance.GetLocalPlayer().SetFlag(val | (int)PNet.PLAYER_FLAG.PLAYER_FLAG_FREE_ADV_SUMMON);
                m_bNeedStopFlash = true;
            }
            if ((int)PNet.SUMMON_TYPE.SUMMON_TYPE_GOLDEN == dataInfo.type && m_bFirstCostSummon)
            {
                val = pNet.Instance.GetLocalPlayer().GetFlag();
                pNet.Instance.GetLocalPlayer().SetFlag(val | (int)PNet.PLAYER_FLAG.PLAYER_FLAG_COST_GOLD_SUMMON);
            }
            if ((int)PNet.SUMMON_TYPE.SUMMON_TYPE_GOLDEN == dataInfo.type && m_bFirstFreeSummon)
            {
                val = pNet.Instance.GetLocalPlayer().GetFlag();
                pNet.Instance.GetLocalPlayer().SetFlag(val | (int)PNet.PLAYER_FLAG.PLAYER_FLAG_FREE_GOLD_SUMMON);
            }
			m_bConvertSoul = false;
            m_bSoldier = true;
			
            HLog.LogWarning("  --- type  : " + dataInfo.obj_type +
                "  id : " + dataInfo.obj_id + "  soldier_id : "
                + dataInfo.soldier_id + " dataInfo.obj_value : " + dataInfo.obj_value);

            // The new free time is stored for the tier that was requested; the general tier also
            // stores its used count.
            switch (m_summonSoldierType)
            {
                case PNet.SUMMON_TYPE.SUMMON_TYPE_GERNERAL:
                    {
                        m_dataInfo.ordinary_recruit_time = dataInfo.free_time;
                        m_dataInfo.recruit_times = dataInfo.times;
                        HLog.Log("  m_dataInfo.recruit_times : " + m_dataInfo.recruit_times);
                        break;
                    }
                case PNet.SUMMON_TYPE.SUMMON_TYPE_ADVANCED:
                    {
                        m_dataInfo.junior_recruit_time = dataInfo.free_time;
                        break;
                    }
                case PNet.SUMMON_TYPE.SUMMON_TYPE_GOLDEN:
                    {
                        m_dataInfo.senior_recruit_time = dataInfo.free_time;
                        break;
                    }
                default:
                    break;
            }
            // All three tiers are re-priced because coupon and ticket counts may have changed.
            PaySummonTime(PNet.SUMMON_TYPE.SUMMON_TYPE_GERNERAL);
            PaySummonTime(PNet.SUMMON_TYPE.SUMMON_TYPE_ADVANCED);
            PaySummonTime(PNet.SUMMON_TYPE.SUMMON_TYPE_GOLDEN);

            // Starts the card animation and clears m_bStoppedFlash before the reveal coroutine
            // begins.
            playFirstRechargeAni();

            // Started by name so DelayStopFlashClick can stop it with StopCoroutine.
            StartCoroutine("SetSummonResultInfo");

            //触发新手任务
            Vector2 vec = new Vector2((int)dataInfo.type, 1);
            // Reports one summon of this type for task progress.
            GameActionMgr.Instance.PostTotemAction(eCompleteType.eSummonTimes, vec);
        }
        else if (dataInfo.result == 1)
        {
            // Result 1 takes the player to the mall.
            uiAttachment.Instance.ToMall();
        }
        // Both first-summon flags are cleared after every reply, whatever the result.
        m_bFirstFreeSummon = false;
        m_bFirstCostSummon = false;
    }
    /// <summary>
    /// Starts the soul reveal alongside, then turns on the card effects after SWITCH_CARD_BG_TIME
    /// (2.133 s).
    /// </summary>
    IEnumerator SetSummonResultInfo()
    {
        // Started without a name, so DelayStopFlashClick's StopCoroutine by name leaves it
        // running; it relies on m_bStoppedFlash instead.
        StartCoroutine(SoldierConvernToSoul());
        // The timeline from a result: 2.133 s effects, 4.0 s particles, 4.35 s card hidden, about
        // 4.85 s model moved and about 6.35 s soldier panel shown.
        yield return new WaitForSeconds(SWITCH_CARD_BG_TIME);
        m_RewardSummon.transform.FindChild("SpecialEffects").gameObject.SetActive(true);
        m_RewardSummon.transform.FindChild("cardlevelFX").gameObject.SetActive(true);
    }

    /// <summary>
    /// Skip path's final state: turns the model to face the camera, undoes the +2000 lift from
    /// InitSoldier3DModel and shows the soldier panel.
    /// </summary>
    void SummonResultInfo()
    {
        if (null != m_RewardSummon)
        {
            Transform modelTrans = m_RewardSummon.transform.FindChild("Soldier3DModel/Soldier_Model");
            if (null != modelTrans)
            {
                modelTrans.localRotation = Quaternion.Euler(0, 180, 0);
                Vector3 old_pos = modelTrans.localPosition;
                // Subtracts exactly the 2000 that InitSoldier3DModel added; the m_bStoppedFlash
                // guard keeps this from running as well as ConvernToSoul's move.
                modelTrans.localPosition = new Vector3(old_pos.x, old_pos.y - 2000.0f, old_pos.z);
                m_RewardSummon.transform.FindChild("Soldier3DModel/Soldier").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// After 4 s, if the skip path has not run, shows particles, then 0.35 s later hides the card
    /// and its effects and starts ConvernToSoul.
    /// </summary>
    IEnumerator SoldierConvernToSoul()
    {
        yield return new WaitForSeconds(4.0f);
        if (null != m_RewardSummon && (false == m_bStoppedFlash) && m_bSoldier)
        {
            m_RewardSummon.transform.FindChild("Particle").gameObject.SetActive(true);

            yield return new WaitForSeconds(0.35f);
            m_RewardSummon.transform.FindChild("card_summon").gameObject.SetActive(false);
            m_RewardSummon.transform.FindChild("cardlevelFX").gameObject.SetActive(false);
            StartCoroutine(ConvernToSoul());
        }
    }

    /// <summary>
    /// Claims the ending by setting m_bStoppedFlash, then moves the model down 2000 and shows the
    /// soldier panel 1.5 s later.
    /// </summary>
    IEnumerator ConvernToSoul()
    {
        if (null != m_RewardSummon && (false == m_bStoppedFlash))
        {
            // Set before the wait so a tap during the wait finds the ending taken and
            // DelayStopFlashClick does nothing.
            m_bStoppedFlash = true;
            yield return new WaitForSeconds(0.5f);
            GameObject parent = m_RewardSummon.transform.FindChild("Soldier3DModel/Soldier_Model").gameObject;
            if (parent != null)
            {
                //将模型移出摄像机显示范围
                Vector3 old_pos = parent.transform.localPosition;
                parent.transform.localPosition = new Vector3(old_pos.x, old_pos.y - 2000.0f, old_pos.z);

                yield return new WaitForSeconds(1.5f);
                m_RewardSummon.transform.FindChild("Soldier3DModel/Soldier").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Opens the reward popup with the soldier panel hidden, lifts the model 2000 units and asks
    /// uiAttachment to show m_soldier_id in it.
    /// </summary>
    void InitSoldier3DModel()
    {
        m_RewardSummon.SetActive(true);
        m_RewardSummon.transform.FindChild("Soldier3DModel").gameObject.SetActive(true);
        m_RewardSummon.transform.FindChild("Soldier3DModel/Soldier").gameObject.SetActive(false);

        GameObject parent = m_RewardSummon.transform.FindChild("Soldier3DModel/Soldier_Model").gameObject;
        if (null != parent)
        {
            Vector3 old_pos = parent.transform.localPosition;
            // This +2000 is undone once by SummonResultInfo or ConvernToSoul.
            parent.transform.localPosition = new Vector3(old_pos.x, old_pos.y + 2000.0f, old_pos.z);
            parent.SetActive(true);
            uiAttachment.Instance.ShowSoldier3DModel(m_soldier_id, parent);
        }
    }

    /// <summary>
    /// Finds the first soul entry with this id and swaps its recruit button for a gray one. Type 0
    /// or 1 picks the label text; any other type leaves the label as it was.
    /// </summary>
    public void SetSummonBtnGray(int id, int type)
    {
        for (int i = 0; i < m_soulInfoList.Count; i++)
        {
            if (id == m_soulInfoList[i].obj_id)
            {

                m_ItemList[i].transform.FindChild("RecruitBtn/Button").gameObject.SetActive(false);
                m_ItemList[i].transform.FindChild("RecruitBtn/Button_gray").gameObject.SetActive(true);
                if (type == 0)
                {
                    m_ItemList[i].transform.FindChild("RecruitBtn/Button_gray/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000025));

                }
                else if (type == 1)
                {
                    m_ItemList[i].transform.FindChild("RecruitBtn/Button_gray/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000515));

                }
                break;
            }
        }

    }
    bool IsFindSoldier(int soldier_id)
    {
        Dictionary<int, SoldierAttribute> soliderInfo = GameController.Instance.LocalPlayer.Soldiers;
        foreach (SoldierAttribute data in soliderInfo.Values)
        {
            if (soldier_id == data.soldier_id)
            {
                HLog.LogWarning("soldier " + soldier_id + " is releady have !");
                return true;
            }
        }
        return false;
    }

    //播放首次充值动画
    void playFirstRechargeAni()
    {
        // Opens the reward popup with particles and effects off, then plays card_summon_1 once
        // with its sound.
        if (null != m_RewardSummon)
        {
            m_RewardSummon.SetActive(true);
            m_RewardSummon.transform.FindChild("Particle").gameObject.SetActive(false);
            m_RewardSummon.transform.FindChild("SpecialEffects").gameObject.SetActive(false);
            Transform trans = m_RewardSummon.transform.FindChild("card_summon");
            trans.gameObject.SetActive(true);
            Animation flash = trans.GetComponent<Animation>();
            if (null != flash)
            {
                // Clearing the guard here lets this summon's skip or reveal path run once.
                m_bStoppedFlash = false;
                flash.wrapMode = WrapMode.Once;
                flash.Play("card_summon_1");
                PalyUISoundSummon();
            }
        }
    }

    /// <summary>
    /// Polled by Update on the summon tab. It re-prices the general tier and, for advanced and
    /// golden, shows a countdown while the timer runs or switches to free once it passes.
    /// </summary>
    void UpdateSummonTime()
    {
        if (m_dataInfo == null)
        {
            HLog.LogError("[DEV]--------- UpdateSummonTime  m_dataInfo is null!!");
            return;
        }
        int cur_time = pNet.Instance.GetCurrentGatewayTime();
        if (m_curPage == SUMMON_TAG_TYPE.SUMMON_SOLDIER_PAGE)
        {
            PaySummonTime(PNet.SUMMON_TYPE.SUMMON_TYPE_GERNERAL);
            // While paid, the label shows the time left plus a suffix text; for example, a timer
            // of 5000 at time 4940 formats 60 seconds.
            if (m_dataInfo.junior_recruit_time > cur_time)
            {
                string str = TotemTools.FormatLeftTime(m_dataInfo.junior_recruit_time - cur_time);  
                advanced_label.SetText(new TotemString(str) + new TotemString(10000506));
                m_summonShop.FindChild("SummonSolider/Item1/SummonBtn/Button/Halo").gameObject.SetActive(false);
                // An inactive price object means the tier was showing free, so it is re-priced
                // once; activeSelf acts as the state flag between ticks.
                if (false == advanced_price.activeSelf)
                {
                    PaySummonTime(PNet.SUMMON_TYPE.SUMMON_TYPE_ADVANCED);
                }
            }
            else
            {
                // The switch to free happens only once, when the price object is still visible.
                if (true == advanced_price.activeSelf)
                {
                    advanced_price.SetActive(false);
                    FreeSummonTime(PNet.SUMMON_TYPE.SUMMON_TYPE_ADVANCED);
                }
            }

            if (m_dataInfo.senior_recruit_time > cur_time)
            {
                string str = TotemTools.FormatLeftTime(m_dataInfo.senior_recruit_time - cur_time);  
                golden_label.SetText(new TotemString(str) + new TotemString(10000506));
                m_summonShop.FindChild("SummonSolider/Item2/SummonBtn/Button/Halo").gameObject.SetActive(false);
                if (false == golden_price.activeSelf)
                {
                    PaySummonTime(PNet.SUMMON_TYPE.SUMMON_TYPE_GOLDEN);
                }
            }
            else
            {
                if (true == golden_price.activeSelf)
                {
                    golden_price.SetActive(false);
                    FreeSummonTime(PNet.SUMMON_TYPE.SUMMON_TYPE_GOLDEN);
                }
            }
        }
    }

    /// <summary>
    /// Adds up frame time and refreshes the summon timers once more than 0.75 s has passed. The
    /// counter resets to 0 and the extra time is dropped.
    /// </summary>
    private void Update()
    {
        m_timeCount += UnityEngine.Time.deltaTime;
        if (m_timeCount > 0.75f)
        {
            m_timeCount = 0f;
            if (m_curTagType == 0)
            {
                UpdateSummonTime();
            }
        }
    }

    string FormatTime(int time)
    {
        if(time <= 0)
        {
            return string.Empty;
        }
        string strTime = string.Empty;
        System.TimeSpan ts = new System.TimeSpan(0, 0, 0, time);
        if (ts.Days > 0)
        {
            strTime = ts.Days + GameConf.Instance.GetRandomTextByID(10000256);//天
        }
        else if (ts.Hours > 0)
        {
            strTime = ts.Hours + GameConf.Instance.GetRandomTextByID(10000257);//小时
        }
        else if ((int)ts.TotalMinutes > 0)
        {
            if ((int)ts.TotalSeconds > 1)
            {
                strTime += (ts.Minutes + 1) + GameConf.Instance.GetRandomTextByID(10000258);//分
            }
            else
            {
                strTime += (ts.Minutes) + GameConf.Instance.GetRandomTextByID(10000258);//分
            }
        }
        else if ((int)ts.TotalSeconds > 0)
        {
            strTime += ts.Seconds + GameConf.Instance.GetRandomTextByID(10000259);//秒
        }
 
        return strTime;
    }

    /// <summary>
    /// Plays the sound attached to the card_summon object; StopUISoundSummon stops the same sound.
    /// </summary>
    void PalyUISoundSummon()
    {
        if (null != m_RewardSummon)
        {
            TotemUISound script = m_RewardSummon.transform.FindChild("card_summon").GetComponent<TotemUISound>();
            if (null != script)
            {
                script.PlaySound();
            }
        }
    }

    void StopUISoundSummon()
    {
        if (null != m_RewardSummon)
        {
            TotemUISound script = m_RewardSummon.transform.FindChild("card_summon").GetComponent<TotemUISound>();
            if (null != script)
            {
                script.StopSound();
            }
        }
    }

    void OnEatJump()
    {
        this.gameObject.SetActive(false);
		RootScript.Instance.ShowSoldierDetailInfo(0, TAG_TYPE.UPGRADE);
    }
	
	/// <summary>
	/// Handles a ten-summon: it stores the button for a later replay, maps the tier and checks
	/// tickets or diamonds against uiAttachment.Instance.m_summon_infos[idx].
	/// </summary>
	void OnTenCardClick(GameObject go)
	{
        m_clickedBtn = go;

        string sel_summon_type = go.transform.parent.parent.name;
        // Reads the number after "Item" in the tier name: Item1 gives 1 and Item2 gives 2.
        int idx = int.Parse(sel_summon_type.Substring(sel_summon_type.IndexOf(SUMMON_NAME_ITEM) + 4));
        // Item0 is remapped to 3, the ticket-paid tier, matching the GetSummonTypeCost(3) price
        // shown on its button.
        if(idx == 0)
        {
            idx = 3;
        }
        int diamondcount = GameController.Instance.GetLocalPlayer().PNetPlayer.GetMoney(PRODUCT_TYPE.DAIMOND);
        HLog.LogError("=======index========"+idx+"     "+uiAttachment.Instance.m_summon_infos[idx]+"      "+diamondcount);
        // The ticket tier needs at least m_summon_infos[3] raffle tickets, or a message is shown
        // and nothing is sent.
        if (idx == 3)
        {
            if (pNet.Instance.GetLocalPlayer().GetUserItemById(pNet.Instance.GetLocalPlayer().GetRaffleTicketId()).itemCount < uiAttachment.Instance.m_summon_infos[idx])
            {
                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000802));
                return;
            }
        }
        // Diamond tiers go to the mall when the player is short; the ticket tier skips the diamond
        // check.
        if (diamondcount < uiAttachment.Instance.m_summon_infos[idx] && idx != 3)
        {
            uiAttachment.Instance.ToMall();
        }
        else if (idx == 3)
        {
            HLog.Log("Send Ten Card Request");
            int ticket_pos = pNet.Instance.GetLocalPlayer().GetUserItemById(pNet.Instance.GetLocalPlayer().GetRaffleTicketId()).itemPos;
            // An item position of 0 means no ticket slot is known, so the request is not sent.
            if (ticket_pos == 0)
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(10001078).GetSystemString());
            }
            else
            {
                pNet.Instance.SendTenCardRequest(idx);
                LoadingNotify.Instance.Show(true);
            }
        }
        else
        {
            HLog.Log("Send Ten Card Request");
            pNet.Instance.SendTenCardRequest(idx);
            LoadingNotify.Instance.Show(true);
        }
	}

	/// <summary>
	/// Fills the single-summon card from a soldier attribute: name, level, stars, stats, power,
	/// head icon, quality tint and effect colours.
	/// </summary>
	private void FillCardInfo(GameObject newItem ,SoldierAttribute sa)
	{

        Transform soldier_name = newItem.transform.Find("Soldier_name");
        if (soldier_name != null)
        {
            string name_text = sa.soldier_name;
            string color = GameConf.GlobalInstance.GetColorString( sa.base_attribute.star_rank);
            soldier_name.GetComponent<TotemUILabel>().SetText(new TotemString(name_text, color));
        }

        HiccupPlayer player = GameController.Instance.GetLocalPlayer();

        newItem.transform.Find("Level").GetComponent<TotemUILabel>().SetText(new TotemString(sa.SoldierLevel.ToString()));

        // Up to five stars: lit below star_count, dark below star_max, hidden after that. With 2
        // and 4, two are lit, two are dark and one is hidden.
        for (int i = 0; i < 5; i++)
        {
            string path = string.Format("StarLevel/Star_{0}", i);
            Transform t = newItem.transform.Find(path);
            if (t != null)
            {
                if (sa.base_attribute.star_count > i)
                {
                    t.gameObject.SetActive(true);
                    t.GetComponent<UISprite>().spriteName = GlobalDef.StarString;
                }
                else if (sa.base_attribute.star_max > i)
                {
                    t.gameObject.SetActive(true);
                    t.GetComponent<UISprite>().spriteName = GlobalDef.StarDarkString;
                }
                else
                {
                    t.gameObject.SetActive(false);

                }
            }
        }

        Transform tempTransform = newItem.transform.Find("Attack");
        if (tempTransform != null)
        {
            tempTransform.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.TempAttackTypeNames[(int)sa.base_attribute.attack_type]));
            tempTransform.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.Attack.ToString()));
        }

        tempTransform = newItem.transform.Find("Defense");
        if (tempTransform != null)
        {
            tempTransform.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.TempDefenceTypeNames[(int)sa.base_attribute.defense_type]));
            tempTransform.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.Defense.ToString()));
        }

        tempTransform = newItem.transform.Find("Blood");
        if (tempTransform != null)
        {
            tempTransform.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000737));
            tempTransform.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.HP.ToString()));
        }

        tempTransform = newItem.transform.Find("Power_name");
        tempTransform.GetComponent<TotemUILabel>().SetText(new TotemString(10000738/*"总战力："*/, Color.black));

        tempTransform = newItem.transform.Find("Power_value");

        tempTransform.GetComponent<TotemUILabel>().SetText(new TotemString(sa.Power.ToString(), Color.yellow));

        tempTransform = newItem.transform.Find("PlayerHead");
        if (tempTransform != null)
        {
            Transform icon = tempTransform.Find("Icon");
            UISprite s = icon.GetComponent<UISprite>();
            icon.transform.localPosition = new Vector3(17f, 2f, 0.0f);
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(s, sa.base_attribute.SoldierHeadIcon, new OnAssetBundleLoadDelegate(OnAtlasLoadedFillCard));
            tempTransform.Find("Quality").GetComponent<UISprite>().spriteName = string.Format("Head_{0}" ,(int)sa.base_attribute.star_rank);
        }
        
        uiAttachment.Instance.ShowFireWindWaterEarthLogo(sa.soldier_id,newItem.transform.FindChild("EvolutionIcon").GetComponent<UISprite>());

        UISprite quality = newItem.transform.Find("Panel_quality").GetComponent<UISprite>();

        string qualitystr = GameConf.GlobalInstance.GetColorString( sa.base_attribute.star_rank);
        // The quality colour string is read as hex; for example, "FF8000" becomes R 255, G 128 and
        // B 0 for the panel tint.
        int hashColor = int.Parse(qualitystr, System.Globalization.NumberStyles.AllowHexSpecifier);

        int RValue = hashColor >> 16;
        int GValue = (hashColor >> 8) & 0xFF;
        int BValue = hashColor & 0xFF;

        quality.color = new Color((float)RValue / 255.0f, (float)GValue / 255.0f, (float)BValue / 255.0f);

        // Effect colours rise in alpha with rank (0.2, 0.4, 0.6, 0.8). White and other ranks keep
        // transparent black.
        Color startColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        if (sa.base_attribute.star_rank == ItemQuality.Quality_green)
        {
            startColor = new Color(73.0f / 255.0f, 210.0f / 255.0f, 79.0f / 255.0f, 0.2f);
        }
        else if (sa.base_attribute.star_rank == ItemQuality.Quality_blue)
        {
            startColor = new Color(0.0f, 92.0f / 255.0f, 156.0f / 255.0f, 0.4f);
        }
        else if (sa.base_attribute.star_rank == ItemQuality.Quality_purple)
        {
            startColor = new Color(171.0f / 255.0f, 43.0f / 255.0f, 151.0f / 255.0f, 0.6f);
        }
        else if (sa.base_attribute.star_rank == ItemQuality.Quality_orange)
        {
            startColor = new Color(186.0f / 255.0f, 87.0f / 255.0f, 23.0f / 255.0f, 0.8f);
        }

        ParticleSystem cardleveldown = m_RewardSummon.transform.Find("cardlevelFX/cardleveldown").GetComponent<ParticleSystem>();
        ParticleSystem cardlevelleft = m_RewardSummon.transform.Find("cardlevelFX/cardlevelleft").GetComponent<ParticleSystem>();
        ParticleSystem cardlevelright = m_RewardSummon.transform.Find("cardlevelFX/cardlevelright").particleSystem;
        ParticleSystem cardlevelup = m_RewardSummon.transform.Find("cardlevelFX/cardlevelup").particleSystem;

        if (null != cardleveldown)
        {
            cardleveldown.startColor = startColor;
        }

        if (null != cardlevelleft)
        {
            cardlevelleft.startColor = startColor;
        }

        if (null != cardlevelright)
        {
            cardlevelright.startColor = startColor;
        }

        if (null != cardlevelup)
        {
            cardlevelup.startColor = startColor;
        }

        // Effects stay off here; SetSummonResultInfo turns them on after SWITCH_CARD_BG_TIME.
        m_RewardSummon.transform.Find("cardlevelFX").gameObject.SetActive(false);

	}

    /// <summary>
    /// Atlas load callback for the card head icon. _sprite is the UISprite passed when the load was
    /// started, and the cached atlas for item.m_id is put on it with zero top and right padding.
    /// </summary>
    public void OnAtlasLoadedFillCard(LoadingItem item, Object _sprite)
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
			// Differs from OnAtlasLoaded only by this z of -6, applied even when no atlas was
			// found.
			Vector3 pos = sprite.transform.localPosition;
			sprite.transform.localPosition = new Vector3(pos.x, pos.y, -6f);
            sprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Atlas load callback for the ten-card icons. It sets the atlas and its first sprite the same
    /// way, without changing depth.
    /// </summary>
    public void OnAtlasLoaded(LoadingItem item, Object _sprite)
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

    /// <summary>
    /// Hides Soldier_0..Soldier_9 and the button bar so TenCardDisplay can reveal them one by one.
    /// </summary>
    void SetTenCardActiveFalse()
    {
        for (int i = 0; i < 10; i++)
        {
            string str = SOLDIER_STRING + i;
            m_TenCards.transform.FindChild(str).gameObject.SetActive(false);
        }
        m_TenCards.transform.FindChild("Btn").gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the ten-card popup and reveals one card every 0.5 s, so the buttons appear after about
    /// 5 s.
    /// </summary>
    IEnumerator TenCardDisplay()
     {
        if (m_TenCards != null)
        {
            m_TenCards.SetActive(true);
            SetTenCardActiveFalse();
            for (int i = 0; i < 10; i++)
            {
                string str = SOLDIER_STRING + i;
                TweenScale m_tweenScale = m_TenCards.transform.FindChild(str).GetComponent<TweenScale>();
                TweenPosition m_tweenPos = m_TenCards.transform.FindChild(str).GetComponent<TweenPosition>();
                m_TenCards.transform.FindChild(str).gameObject.SetActive(true);
                GameController.Instance.PlayUISoundCardFly();
                // Tweens are reset to their start so each card flies in again on a replay.
                m_tweenScale.ResetToBeginning();
                m_tweenPos.ResetToBeginning();
                m_tweenPos.enabled = true;
                m_tweenScale.enabled = true;
                // The card's level effect turns on only after its fly-in time has passed.
                yield return new WaitForSeconds(0.5f);
                m_TenCards.transform.FindChild(str).Find("cardlevelFX").gameObject.SetActive(true);
            }
            m_TenCards.transform.FindChild("Btn").gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Shuffles the drawn soldiers into the ten card slots and starts the reveal.
    /// </summary>
    public void InitTenCardDetail(List<SoldierBaseInfo> soldiers)
    {
        if (null == m_TenCards)
        {
            return;
        }

        List<SoldierBaseInfo> listSoldiers = new List<SoldierBaseInfo>();

        List<int> listIndex = new List<int>();
        // Draws distinct random slots from 0 to 9 until there are as many as soldiers. With 10
        // soldiers this gives a permutation, and slot i shows soldiers[listIndex[i]].
        while (listIndex.Count < soldiers.Count)
        {
            int number = Random.RandomRange(0, 10);
            if (!listIndex.Contains(number))
            {
                listIndex.Add(number);
            }
        }

        for (int i = 0; i < listIndex.Count; i++)
        {
            listSoldiers.Add(soldiers[listIndex[i]]);
        }

        if (m_TenCards != null)
        {
            // Only slots below 10 exist in the popup.
            for (int i = 0; i < listSoldiers.Count; i++)
            {
                if (i < 10)
                {
                    string str = SOLDIER_STRING + i;
                    GameObject newItem = m_TenCards.transform.FindChild(str).gameObject;
                    InitItem(newItem, listSoldiers[i]);
                }
            }
            StartCoroutine(TenCardDisplay());
        }

        // Tickets are refreshed because a ten-summon may have used them.
        RefreshRaffleTickets();
    }

    /// <summary>
    /// Fills one ten-card slot from the soldier's base template: icon, name, power, quality
    /// colours, attack icon and stars.
    /// </summary>
    void InitItem(GameObject go, SoldierBaseInfo sb)
    {
        int soldierId = sb.soldier_id;
        SoldierBaseAttributeTemplate newSoldier = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(soldierId);
        if (newSoldier != null)
        {
			// a1 and a2 are 1 when the template has the matching skill, and are passed to GetPower
			// with level 1.
			int a1 = 0, a2 = 0;
			if(newSoldier.skill_id_1 > 0) a1 = 1;
			if(newSoldier.skill_id_2 > 0) a2 = 1;
			int myPower = (int)SoldierAttribute.GetPower(newSoldier.ID, 1, a1, a2, 0, 0, 0, 0, 0, 0);

            UISprite s = go.transform.FindChild("Icon/Icon").GetComponent<UISprite>();
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(s, newSoldier.SoldierHeadIcon, new OnAssetBundleLoadDelegate(OnAtlasLoaded));
            go.transform.FindChild("NameLab").GetComponent<TotemUILabel>().SetText(new TotemString(newSoldier.soldier_name_ID, Color.yellow));

            Color startColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
            if (newSoldier.star_rank == ItemQuality.Quality_green)
            {
                startColor = new Color(73.0f / 255.0f, 210.0f / 255.0f, 79.0f / 255.0f, 0.2f);
            }
            else if (newSoldier.star_rank == ItemQuality.Quality_blue)
            {
                startColor = new Color(0.0f, 92.0f / 255.0f, 156.0f / 255.0f, 0.4f);
            }
            else if (newSoldier.star_rank == ItemQuality.Quality_purple)
            {
                startColor = new Color(171.0f / 255.0f, 43.0f / 255.0f, 151.0f / 255.0f, 0.6f);
            }
            else if (newSoldier.star_rank == ItemQuality.Quality_orange)
            {
                startColor = new Color(186.0f / 255.0f, 87.0f / 255.0f, 23.0f / 255.0f, 0.8f);
            }

            ParticleSystem cardleveldown = go.transform.Find("cardlevelFX/cardleveldown").particleSystem;
            ParticleSystem cardlevelleft = go.transform.Find("cardlevelFX/cardlevelleft").particleSystem;
            ParticleSystem cardlevelright = go.transform.Find("cardlevelFX/cardlevelright").particleSystem;
            ParticleSystem cardlevelup = go.transform.Find("cardlevelFX/cardlevelup").particleSystem;

            if (null != cardleveldown)
            {
                cardleveldown.startColor = startColor;
            }

            if (null != cardlevelleft)
            {
                cardlevelleft.startColor = startColor;
            }

            if (null != cardlevelright)
            {
                cardlevelright.startColor = startColor;
            }

            if (null != cardlevelup)
            {
                cardlevelup.startColor = startColor;
            }

            go.transform.Find("cardlevelFX").gameObject.SetActive(false);

            go.transform.FindChild("Bkg_Selected").GetComponent<UISprite>().spriteName = "Head_" + (int)newSoldier.star_rank;

            UISprite attackSpr = go.transform.FindChild("Attack_Type").GetComponent<UISprite>();
            // The icon name is "icon_attack" followed by attack_type.GetHashCode().
            attackSpr.spriteName ="icon_attack"+ newSoldier.attack_type.GetHashCode().ToString();
            attackSpr.MakePixelPerfect();
            Vector3 spRes = attackSpr.transform.localScale;
            // The attack icon is scaled to 0.73 of its pixel-perfect size.
            spRes = spRes * 0.73f;
            attackSpr.transform.localScale = spRes;

            TotemUILabel label = go.transform.FindChild("Level").GetComponent<TotemUILabel>();
            label.SetText(new TotemString(new TotemString(10000738).GetSystemString() + myPower));

            int star_count = newSoldier.star_count;
			
            uiAttachment.Instance.ShowFireWindWaterEarthLogo(soldierId,go.transform.FindChild("EvolutionIcon").GetComponent<UISprite>());
            // Star icons are enabled for indices below star_count, out of five slots.
            for (int i = 0; i < 5; i++)
            {
                UISprite item = go.transform.FindChild("Icon_StarLevel/Icon_Start" + i).GetComponent<UISprite>();
                if (i < star_count)
                {
                    item.enabled = true;
                }
                else
                {
                    item.enabled = false;
                }
            }
        }
		else
		{
			HLog.LogError("unexist hero!");
		}
    }
}
