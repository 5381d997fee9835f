/*
 * Drives the instance selection screen for elite, bounty and hero instances: it lists the
 * instances, lets the player pick one, and starts, re-buys or quick-clears (farms) it. On enable
 * it filters the local player's instance data by id range for
 * GameController.Instance.m_InstanceType, clones one card per instance into one or two UITables,
 * and then selects a default card. Selecting a card sets m_curItem and m_curInstanceInfo, writes a
 * UserInstanceInfo into GameController.Instance.CurUserInstanceInfo, and refreshes the layer text,
 * rewards, cost and the start/buy button pair. The button handlers and Update read that shared
 * state back. Farming opens two popups in turn: a confirm box, then a result panel filled from
 * ShowFarmsCallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Screen controller for the instance list; which of the three modes it shows is decided by
/// GameController.Instance.m_InstanceType each time it is enabled.
/// </summary>
public class EliteInstanceUIScreen : EventMonoBehavior
{
    /// <summary>
    /// Prefix for cloned card names; the card's layer is appended, so a card for layer 3 is named
    /// Item3.
    /// </summary>
    private const string ITEM_NAME = "Item";
    /// <summary>
    /// Confirmation popup activated by OnStartBtnClick when strength is enough; if it is not set in
    /// the inspector, Awake loads it as a prefab.
    /// </summary>
    public GameObject m_eliteInstanceSoldierConf;
    EliteInstanceScreenCallback m_callBack = null;
    /// <summary>
    /// Maps instance id to its cloned card; filled by InitItem and cleared on each
    /// InitInstanceData, so ids must be unique within one build.
    /// </summary>
    Dictionary<int, GameObject> m_itemDic = new Dictionary<int, GameObject>();
    /// <summary>
    /// Instances of the current mode only; being a SortedDictionary, it is enumerated in ascending
    /// id order, which sets the order of the cards and of the default-index scan.
    /// </summary>
    SortedDictionary<int, PNet.InstanceInfo> m_instanceInfoDic = new SortedDictionary<int, PNet.InstanceInfo>();
    Dictionary<int, PNet.UserInstanceInfo> m_userInstanceInfoDic = new Dictionary<int, PNet.UserInstanceInfo>();
    List<PNet.InstanceDetialInfo> m_detialInfoList = new List<PNet.InstanceDetialInfo>();
    /// <summary>
    /// Parent objects that hold the grey atlas copies made by SetGreyInstanceSpriteInAtlas; OnQuit
    /// destroys them.
    /// </summary>
    List<UnityEngine.Object> m_grayInsanceList = new List<UnityEngine.Object>();
    /// <summary>
    /// Rewards of the last farm run, set by ShowFarmsCallback and read by MoveRewardItem and
    /// SetRewardItem(GameObject, int).
    /// </summary>
    List<PNet.Reward_info> m_reward_list = new List<PNet.Reward_info>();
    private GameObject m_demoDragArea;
    private GameObject m_demoItem;
    /// <summary>
    /// Clone of m_demoDragArea that holds the current cards; it is destroyed and rebuilt on each
    /// list build and destroyed in OnDisable.
    /// </summary>
    private GameObject m_cloneDragArea;
    /// <summary>
    /// Card currently selected; its Select_halo is switched off when another card is selected.
    /// </summary>
    private GameObject m_curItem;
    private GameObject m_startBtn;
    private GameObject m_buyBtn;
    private GameObject m_soulShopBtn;
    private GameObject m_farmBtn;
    private PNet.InstanceInfo m_curInstanceInfo;
    private EliteInstanceSoldierConf m_EISoldierConfScript;
    private TotemUILabel m_costCount;
    private GameObject m_costItem;
    /// <summary>
    /// Seconds since Update last checked the cooldown, so the check runs about every 0.2 seconds
    /// rather than every frame.
    /// </summary>
    private float m_timeCount;
    [HideInInspector]
    public int m_cdTime;
    private TotemUILabel m_buyCDLabel;
    /// <summary>
    /// Layers left to clear in the current instance, computed in RefreshCurLayer and shown in the
    /// farm confirm text as [P2].
    /// </summary>
    private int m_lastLayers;
    private int m_curAllLayers;
    private const string EliteInstanceScreenAtlas = "EliteInstance_Atals";
    /// <summary>
    /// Caches the buttons and labels used by the rest of the class and wires their click handlers
    /// once, so OnEnable can rebuild the list many times without adding listeners again.
    /// </summary>
    void Awake()
    {
        m_startBtn = transform.FindChild("StartBtn").gameObject;
        m_buyBtn = transform.FindChild("BuyCDBtn").gameObject;
        m_soulShopBtn = transform.FindChild("SoulShopBtn").gameObject;
        m_farmBtn = transform.FindChild("FarmBtn").gameObject;

        UIEventListener.Get(m_startBtn).onClick = this.OnStartBtnClick;
        UIEventListener.Get(m_buyBtn).onClick = this.OnBuyBtnClick;
        UIEventListener.Get(m_soulShopBtn).onClick = this.OnSoulShopBtnClick;
        UIEventListener.Get(m_farmBtn).onClick = this.OnFarmInfoBtnClick;

        m_demoDragArea = transform.FindChild("DragAreaParent").gameObject;
        m_costItem = transform.FindChild("CostItem").gameObject;
        m_costCount = transform.FindChild("CostItem/Label_Cost").GetComponent<TotemUILabel>();

        // Falls back to loading the popup prefab so m_EISoldierConfScript and OnStartBtnClick
        // always have an object to use.
        if (m_eliteInstanceSoldierConf == null)
        {
            m_eliteInstanceSoldierConf = ResManager.Instance.LoadPrefab("EliteInstanceSoldierConf", "View Popup");
        }
        m_EISoldierConfScript = m_eliteInstanceSoldierConf.GetComponent<EliteInstanceSoldierConf>();

        transform.Find("FarmBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001305));
        transform.Find("StartBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000035));
        transform.Find("SoulShopBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001062));
        transform.FindChild("Target/RewardLab").GetComponent<TotemUILabel>().SetText(new TotemString(10000681));
        m_buyCDLabel = transform.FindChild("BuyCDBtn/Label").GetComponent<TotemUILabel>();
        m_buyCDLabel.SetText(new TotemString(10000035));
        // The home button is optional; when it is present, its click runs OnQuit, which releases
        // the grey atlas copies.
        Transform _btn_back = transform.FindChild("BG/Home");
        if (_btn_back != null)
        {
            UIEventListener.Get(_btn_back.gameObject).onClick = OnQuit;
        }
    }

    /// <summary>
    /// Marks this screen as current, makes sure the network callback object exists, hides the farm
    /// button until Update sees the cooldown is over, and rebuilds everything through
    /// InitInstanceData.
    /// </summary>
    void OnEnable()
    {
        RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.INSTANCE_SCREEN;
        // The first enable creates the callback object; later enables hand the same object to pNet
        // again through SetCallback.
        if (m_callBack == null)
        {
            m_callBack = new EliteInstanceScreenCallback(this);

        }
        else
        {
            PNet.pNet.Instance.SetCallback(m_callBack);
        }
        m_farmBtn.SetActive(false);
        InitInstanceData();
    }
    /// <summary>
    /// 初始化精英副本显示数据
    /// </summary>
    public void InitInstanceData()
    {
        m_grayInsanceList.Clear();
        m_itemDic.Clear();
        this.UpdateInstanceData();
        if (m_instanceInfoDic.Count > 0)
        {
            // Elite mode uses the two-row DemoItem layout and shows the layer label; hero and
            // bounty use HeroDemoItem in a single row and show the soul shop button instead.
            if (GameController.Instance.m_InstanceType == InstanceType.ELITE) //初始化精英副本
            {
                m_demoItem = transform.FindChild("DemoItem").gameObject;
                InitEliteList();
                transform.FindChild("TopBanner/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000812));
                transform.FindChild("Target/CurLevel").gameObject.SetActive(true);
                m_soulShopBtn.SetActive(false);
            }
            else if (GameController.Instance.m_InstanceType == InstanceType.HERO || GameController.Instance.m_InstanceType == InstanceType.BOUNTY)//初始化英雄或赏金副本
            {
                m_demoItem = transform.FindChild("HeroDemoItem").gameObject;
                InitHeroList();
                var titleText = GameController.Instance.m_InstanceType == InstanceType.HERO ? 10000814 : 10000813;
                transform.FindChild("TopBanner/Name").GetComponent<TotemUILabel>().SetText(new TotemString(titleText));
                transform.FindChild("Target/CurLevel").gameObject.SetActive(false);
                m_soulShopBtn.SetActive(true);
                RefreshResourceIcon();
            }
            // Must run after the list is built, because it looks cards up in m_itemDic, which
            // InitItem fills.
            InitSelectItemInfo();//初始化当前显示的副本信息
            if (GameController.Instance.m_InstanceType == InstanceType.HERO)
            {
                PNet.pNet.Instance.SendUrlRequest((Byte)4);
            }
        }
    }
    /// <summary>
    /// Sets the soul shop button icon from the player's luckstone item, or from the hero pieces
    /// item in hero mode; if the item template is missing, the icon is left as it was.
    /// </summary>
    public void RefreshResourceIcon()
    {
        int itemID = PNet.pNet.Instance.GetLocalPlayer().GetLuckstoneId();
        HLog.LogError(" ~~~ uiAttachment.Instance.ShopType : " + uiAttachment.Instance.ShopType);
        if (GameController.Instance.m_InstanceType == InstanceType.HERO)
        {
            itemID = PNet.pNet.Instance.GetLocalPlayer().GetHeroPiecesId();
        }
        ItemInfoTemplate itemInfoTemp = GameConf.Instance.GetItemInfoTemplateByID(itemID);
        if (itemInfoTemp != null)
        {
            transform.Find("SoulShopBtn/Icon").GetComponent<UISprite>().spriteName = itemInfoTemp.m_strIcon;
        }
    }
    /// <summary>
    /// 刷新当前精英层数
    /// </summary>
    private void RefreshCurLayer()
    {
        var message = GameConf.Instance.GetRandomTextByID(10000682);
        var nextUserInstanceInfo = GameController.Instance.GetNextUserInstanceInfo(GameController.Instance.CurUserInstanceInfo);
        m_curAllLayers = GameController.Instance.GetInstanceLayerCount(nextUserInstanceInfo.id);
        // Depends on CurUserInstanceInfo already holding the selected instance, which
        // SetCurUserInstanceInfo sets just before this is called.
        m_lastLayers = m_curAllLayers - GameController.Instance.CurUserInstanceInfo.layer;
		m_lastLayers = m_lastLayers > 0 ? m_lastLayers : m_curAllLayers;
        // Label text such as 4/10, built from the next layer and the total layer count.
        string curLevel = nextUserInstanceInfo.layer + "/" + m_curAllLayers;
        message = message.Replace("[P1]", curLevel);
        transform.FindChild("Target/CurLevel").GetComponent<TotemUILabel>().SetText(new TotemString(message));
    }
    /// <summary>
    /// 刷新消耗的精力值
    /// </summary>
    public void RefreshCostItemValue()
    {
        List<PNet.InstanceDetialInfo> list = PNet.pNet.Instance.GetLocalPlayer().GetInstanceDetialInfoList();
        PNet.UserInstanceInfo userInstanceInfo = GameController.Instance.GetNextUserInstanceInfo(GameController.Instance.CurUserInstanceInfo);
        for (int i = 0; i < list.Count; i++)
        {
            if (userInstanceInfo.id == list[i].id)
            {
                if (userInstanceInfo.layer == list[i].layer)
                {
                    int curState = PNet.pNet.Instance.GetLocalPlayer().GetStrength();
                    // With strength equal to the cost, the start button is shown.
                    if (curState >= list[i].cost_strength)
                    {
                        m_buyCDLabel.SetText(new TotemString(10000035));
                        this.BuyBtnState(false, PRODUCT_TYPE.PT_STRENGTH);
                    }
                    else
                    {
                        m_buyCDLabel.SetText(new TotemString(10000672));
                        this.BuyBtnState(true, PRODUCT_TYPE.PT_STRENGTH);
                    }
                    string costCount = curState + "/" + list[i].cost_strength;
                    m_costCount.SetText(new TotemString(costCount));
                    break;
                }
            }
        }
    }
    /// <summary>
    /// 重置势力btn状态
    /// </summary>
    /// <param name="bBuy"></param>
    private void BuyBtnState(bool bBuy, PRODUCT_TYPE type)
    {
        if (bBuy)
        {
            m_buyBtn.SetActive(true);
            m_startBtn.SetActive(false);
        }
        else
        {
            m_buyBtn.SetActive(false);
            m_startBtn.SetActive(true);
        }
        UISprite buySprite = m_costItem.transform.Find("resource_type").GetComponent<UISprite>();
        if (null != buySprite)
        {
            if (PRODUCT_TYPE.PT_MONEY == type)
            {
                buySprite.spriteName = "resource_diamond";
            }
            else if (PRODUCT_TYPE.PT_STRENGTH == type)
            {
                buySprite.spriteName = "Strength";
            }
        }
    }
    /// <summary>
    /// 更新副本数据
    /// </summary>
    private void UpdateInstanceData()
    {
        m_instanceInfoDic.Clear();
        Dictionary<int, PNet.InstanceInfo> originInstanceInfo = PNet.pNet.Instance.GetLocalPlayer().GetInstanceInfoDir();
        InstanceType instanceType = GameController.Instance.m_InstanceType;
        foreach (PNet.InstanceInfo info in originInstanceInfo.Values)
        {
            if (instanceType == InstanceType.ELITE)
            {
                if (info.id > 0 && info.id <= GlobalDef.InstanceValue1)
                {
                    // Dictionary.Add throws if two entries share an id, so ids must be unique
                    // among the values returned.
                    m_instanceInfoDic.Add(info.id, info);
                }
            }
            else if (instanceType == InstanceType.BOUNTY)
            {
                if (info.id > GlobalDef.InstanceValue1 && info.id <= GlobalDef.InstanceValue2)
                {
                    m_instanceInfoDic.Add(info.id, info);
                }
            }
            else if (instanceType == InstanceType.HERO)
            {
                if (info.id > GlobalDef.InstanceValue2 && info.id <= GlobalDef.InstanceValue3)
                {
                    m_instanceInfoDic.Add(info.id, info);
                }
            }
        }
        m_userInstanceInfoDic = PNet.pNet.Instance.GetLocalPlayer().GetUserInstanceInfoDir();
        m_detialInfoList = PNet.pNet.Instance.GetLocalPlayer().GetInstanceDetialInfoList();
    }
    /// <summary>
    /// 初始化精英副本列表
    /// </summary>
    private void InitEliteList()
    {
        if (null != m_demoDragArea) //克隆一个拖拽对象
        {
            // Removes the clone from a previous build so only one card list exists at a time.
            if (null != m_cloneDragArea)
            {
                GameObject.Destroy(m_cloneDragArea);
                m_cloneDragArea = null;
            }
            m_cloneDragArea = GameObject.Instantiate(m_demoDragArea.gameObject) as GameObject;
            m_cloneDragArea.transform.parent = m_demoDragArea.transform.parent;
            m_cloneDragArea.transform.localPosition = m_demoDragArea.transform.localPosition;
            m_cloneDragArea.transform.localScale = m_demoDragArea.transform.localScale;
            m_cloneDragArea.transform.localRotation = m_demoDragArea.transform.localRotation;
            //商品列表
            UITable itemTable_0 = m_cloneDragArea.transform.FindChild("List/Table_0").GetComponent<UITable>();
            UITable itemTable_1 = m_cloneDragArea.transform.FindChild("List/Table_1").GetComponent<UITable>();

            if (null != itemTable_0 && null != itemTable_1 && null != m_demoItem)
            {
                // Flips on each card so consecutive cards land in alternate rows.
                bool bFirst = false;
                foreach (PNet.InstanceInfo info in m_instanceInfoDic.Values)
                {
                    GameObject clone = GameObject.Instantiate(m_demoItem) as GameObject;
                    clone.name = ITEM_NAME + info.layer;
                    if (!bFirst)
                    {
                        clone.transform.parent = itemTable_0.transform;
                        bFirst = true;
                    }
                    else
                    {
                        clone.transform.parent = itemTable_1.transform;
                        bFirst = false;
                    }
                    clone.transform.localPosition = Vector3.zero;
                    clone.transform.localRotation = Quaternion.identity;
                    clone.transform.localScale = Vector3.one;
                    UIEventListener.Get(clone).onClick += this.OnItemClick;
                    this.InitItem(clone, info);
                }
                // Asks both tables to lay their new children out again.
                itemTable_0.repositionNow = true;
                itemTable_1.repositionNow = true;
            }
        }
    }
    /// <summary>
    /// 初始化英雄副本列表
    /// </summary>
    private void InitHeroList()
    {
        if (null != m_demoDragArea) //克隆一个拖拽对象
        {
            if (null != m_cloneDragArea)
            {
                GameObject.Destroy(m_cloneDragArea);
                m_cloneDragArea = null;
            }
            m_cloneDragArea = GameObject.Instantiate(m_demoDragArea.gameObject) as GameObject;
            m_cloneDragArea.transform.parent = m_demoDragArea.transform.parent;
            m_cloneDragArea.transform.localPosition = m_demoDragArea.transform.localPosition;
            m_cloneDragArea.transform.localScale = m_demoDragArea.transform.localScale;
            m_cloneDragArea.transform.localRotation = m_demoDragArea.transform.localRotation;
            UITable itemTable_3 = m_cloneDragArea.transform.FindChild("List/Table_3").GetComponent<UITable>();
            if (null != itemTable_3 && null != m_demoItem)
            {
                foreach (PNet.InstanceInfo info in m_instanceInfoDic.Values)
                {
                    GameObject clone = GameObject.Instantiate(m_demoItem) as GameObject;
                    clone.name = ITEM_NAME + info.layer;
                    clone.transform.parent = itemTable_3.transform;
                    clone.transform.localPosition = Vector3.zero;
                    clone.transform.localRotation = Quaternion.identity;
                    clone.transform.localScale = Vector3.one;
                    UIEventListener.Get(clone).onClick += this.OnItemClick;
                    this.InitItem(clone, info);
                }
                itemTable_3.repositionNow = true;
            }
        }
    }
    /// <summary>
    /// 初始话Item
    /// </summary>
    /// <param name="go">item克隆对象</param>
    /// <param name="info">信息</param>
    private void InitItem(GameObject go, PNet.InstanceInfo info)
    {
        ContentContainer container = go.AddComponent<ContentContainer>();
        container.id = info.id;
        // Add throws on a repeated id; InitInstanceData clears the map before each build.
        m_itemDic.Add(container.id, go);

        UISprite ballImage = go.transform.FindChild("BossIcon").GetComponent<UISprite>();
        UISprite bgImage = go.transform.FindChild("Item_bg").GetComponent<UISprite>();
        int localPlayerLevel = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLevel();
        if (1 == info.status && localPlayerLevel >= info.level_limit)
        {
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(ballImage, info.boss_pic);
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(bgImage, EliteInstanceScreenAtlas);
        }
        else
        {
            SetGreyInstanceSpriteInAtlas(ballImage, info.boss_pic);
            SetGreyInstanceSpriteInAtlas(bgImage, EliteInstanceScreenAtlas);
        }
        ballImage.MakePixelPerfect();

        string nick_name = string.Empty;
        int name_index = 0;
        // nick_name holds a number that is looked up as a text id; a value that does not parse
        // leaves the name empty.
        if (int.TryParse(info.nick_name, out name_index))
        {
            nick_name = GameConf.Instance.GetRandomTextByID(name_index);
        }
        go.transform.FindChild("LevelName/Name").GetComponent<TotemUILabel>().SetText(new TotemString(nick_name));
        go.transform.FindChild("LevelName/Index").GetComponent<TotemUILabel>().SetText(new TotemString("Lv" + info.level_limit.ToString()));
        go.transform.FindChild("Select_halo").gameObject.SetActive(false);
        TotemTools.SetMaterialRenderQueue(go.transform.FindChild("Select_halo"), 4000);
        // Re-enables the start button collider for every card built.
        m_startBtn.transform.GetComponent<BoxCollider>().enabled = true;

        if (GameController.Instance.m_InstanceType == InstanceType.HERO || GameController.Instance.m_InstanceType == InstanceType.BOUNTY)
        {
            go.transform.FindChild("Describe").GetComponent<TotemUILabel>().SetText(new TotemString(info.desc_id));
            LimitInfo limitInfo = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLimitInfo((byte)LimitType.LT_HERO_INSTANCE_SINGLE, info.id);
            // A negative remaining count is shown as 0, so with a limit of 5 the label reads 0/5
            // rather than a negative number.
            int times = Math.Max(0, limitInfo.cur_limit_value);
            string name = GameConf.Instance.GetRandomTextByID(10001063);
            string curTimers = string.Format(name + "{0}/{1}", times, info.times_limit);
            go.transform.FindChild("Times").GetComponent<TotemUILabel>().SetText(new TotemString(curTimers));
        }
    }
    /// <summary>
    /// 初始化默认选中副本
    /// 若未进入过任何关卡，则默认显示第一关，若进入过某个关卡，则目标锁定到该关卡
    /// </summary>
    private void InitSelectItemInfo()
    {
        PNet.UserInstanceInfo currentUserInstanceInfo = GameController.Instance.CurUserInstanceInfo;
        if (currentUserInstanceInfo.id != 0)//副本
        {
            if (m_itemDic.ContainsKey(currentUserInstanceInfo.id))
            {
                this.SetSelectedItemInfo(m_itemDic[currentUserInstanceInfo.id]);
            }
        }
        else
        {
            int count = m_itemDic.Values.Count;
            if (count > 0)
            {
                GameObject[] array = new GameObject[count];
                // The card array is filled from m_itemDic and then indexed with a position counted
                // over m_instanceInfoDic.
                m_itemDic.Values.CopyTo(array, 0);
                int defaultIndex = -1;
                int nowLevel = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLevel();
                foreach (PNet.InstanceInfo info in m_instanceInfoDic.Values)
                {
                    if (1 == info.status && nowLevel >= info.level_limit)
                    {
                        defaultIndex++;
                    }
                    else
                    {
                        break;
                    }
                }
                if (defaultIndex < 0) { defaultIndex = 0; }
                if (null != array[defaultIndex])
                {
                    this.SetSelectedItemInfo(array[defaultIndex]);
                }
                // Scrolls the list so that the default card is in view.
                StartCoroutine(SetDragOffset(defaultIndex, count));//设置拖拽显示位置
            }
        }
    }
    /// <summary>
    /// Turns a card index into a normalized drag amount for the scroll view: the card's offset is
    /// divided by how far the content can travel beyond the clipped panel width and softness. A
    /// travel of zero or less gives 0.
    /// </summary>
    IEnumerator SetDragOffset(int index, int count)
    {
        // Resumes on the next frame, after the tables flagged with repositionNow have had a frame
        // to lay out.
        yield return 1;
        int cardWidth = 260;
        int cardDistance = 30;
        int cardInitOffset = 120;
        UIPanel _panel = m_cloneDragArea.transform.Find("List").GetComponent<UIPanel>();
        UIScrollView _dp = m_cloneDragArea.transform.Find("List").GetComponent<UIScrollView>();

        if (GameController.Instance.m_InstanceType == InstanceType.ELITE)
        {
            cardWidth = 260;

            //分成双数 
            if (count % 2 == 0)
            {
                // Two-row elite layout: even indices sit in the first row, each column 260 wide.
                // Example: count 6, index 2, panel width 400, no softness gives travel
                // 3*260-30-400 = 350 and offset 260, so the drag amount is about 0.74.
                if (index % 2 == 0)
                {
                    float _totalMove = (count / 2) * cardWidth - cardDistance - _panel.clipRange.z - 2 * _panel.clipSoftness.x;
                    float _curOffset = (index / 2) * cardWidth;
                    _dp.SetDragAmount(_totalMove > 0 ? _curOffset / _totalMove : 0f, 0, false);
                }
                else
                {
                    // Odd indices sit in the second row, which starts 120 further along. Example:
                    // count 6, index 3, width 400 gives travel 780-30+120-400 = 470 and offset
                    // 260+120 = 380, about 0.81.
                    float _totalMove = (count / 2) * cardWidth - cardDistance + cardInitOffset - _panel.clipRange.z - 2 * _panel.clipSoftness.x;
                    float _curOffset = ((index - 1) / 2) * cardWidth + cardInitOffset;
                    _dp.SetDragAmount(_totalMove > 0 ? _curOffset / _totalMove : 0f, 0, false);
                }
            }
            else //奇数 
            {
                if (index % 2 == 0)
                {
                    // With an odd count the first row holds one more card, so its length uses
                    // (count+1)/2 columns; the second row uses (count-1)/2.
                    float _totalMove = ((count + 1) / 2) * cardWidth - cardDistance - _panel.clipRange.z - 2 * _panel.clipSoftness.x;
                    float _curOffset = (index / 2) * cardWidth;
                    _dp.SetDragAmount(_totalMove > 0 ? _curOffset / _totalMove : 0f, 0, false);
                }
                else
                {
                    float _totalMove = ((count - 1) / 2) * cardWidth - cardDistance + cardInitOffset - _panel.clipRange.z - 2 * _panel.clipSoftness.x;
                    float _curOffset = ((index - 1) / 2) * cardWidth + cardInitOffset;
                    _dp.SetDragAmount(_totalMove > 0 ? _curOffset / _totalMove : 0f, 0, false);
                }
            }
        }
        else
        {
            // Single row of 265-wide cards. Example: count 5, index 2, width 400 gives travel
            // 1325-30-400 = 895 and offset 530, about 0.59.
            cardWidth = 265;
            float _totalMove = count * cardWidth - cardDistance - _panel.clipRange.z - 2 * _panel.clipSoftness.x;
            float _curOffset = index * cardWidth;
            _dp.SetDragAmount(_totalMove > 0 ? _curOffset / _totalMove : 0f, 0, false);
        }

        yield return 1;
    }
    /// <summary>
    /// 刷新冷却时间
    /// </summary>
    private void RefreshCDTime()
    {
        Dictionary<int, PNet.UserInstanceInfo> infoList = PNet.pNet.Instance.GetLocalPlayer().GetUserInstanceInfoDir();
        m_cdTime = 0;
        if (infoList.ContainsKey(m_curInstanceInfo.id))
        {
            m_cdTime = infoList[m_curInstanceInfo.id].cd_time;
        }
    }
    /// <summary>
    /// Fills the five reward slots Target/Item0 to Item4 in order.
    /// </summary>
    private void InitRewardItem(int item0_id, int item1_id, int item2_id, int item3_id, int item4_id)
    {
        this.SetRewardItem(0, item0_id);
        this.SetRewardItem(1, item1_id);
        this.SetRewardItem(2, item2_id);
        this.SetRewardItem(3, item3_id);
        this.SetRewardItem(4, item4_id);
    }
    /// <summary>
    /// Hides the description and all five reward slots so a newly selected instance shows only what
    /// it sets.
    /// </summary>
    private void ResetRewardItem()
    {
        transform.FindChild("Target/Description").gameObject.SetActive(false);
        transform.FindChild("Target/Item0").gameObject.SetActive(false);
        transform.FindChild("Target/Item1").gameObject.SetActive(false);
        transform.FindChild("Target/Item2").gameObject.SetActive(false);
        transform.FindChild("Target/Item3").gameObject.SetActive(false);
        transform.FindChild("Target/Item4").gameObject.SetActive(false);
    }
    /// <summary>
    /// Shows the item in one reward slot with its icon, quality frame and a press handler for the
    /// info popup. A negative id hides the slot. An unknown item id leaves the slot as
    /// ResetRewardItem left it, which is hidden.
    /// </summary>
    private void SetRewardItem(int index, int itemId)
    {
        if (itemId >= 0)
        {
            ItemInfoTemplate itemInfoTemp = GameConf.Instance.GetItemInfoTemplateByID(itemId);//获取物品
            if (itemInfoTemp != null)
            {
                string rewardItemPath = string.Format("Target/Item{0}", index);
                Transform rewardItem = transform.FindChild(rewardItemPath);
                if (rewardItem != null)
                {
                    rewardItem.gameObject.SetActive(true);
                    rewardItem.Find("icon").GetComponent<UISprite>().spriteName = itemInfoTemp.m_strIcon;
                    rewardItem.Find("Sprite (ddBG)").GetComponent<UISprite>().spriteName = GameConf.Instance.GetQualitySpriteNameByQuality((int)itemInfoTemp.m_ItemLevel);
                    BoxCollider _col = rewardItem.gameObject.GetComponent<BoxCollider>();
                    if (_col == null)
                    {
                        _col = rewardItem.gameObject.AddComponent<BoxCollider>();
                    }
                    // Keeps the collider's x and y centre, moves it to z -11 and makes it 104 by
                    // 104, so presses reach this slot.
                    _col.center = new Vector3(_col.center.x, _col.center.y, -11);
                    _col.size = new Vector3(104, 104, 1);

                    ContentContainer _cc = rewardItem.gameObject.GetComponent<ContentContainer>();
                    if (_cc == null)
                    {
                        _cc = rewardItem.gameObject.AddComponent<ContentContainer>();
                    }
                    // OnRewardClick casts this value to PRODUCT_TYPE to choose the popup kind, and
                    // id names the item.
                    _cc.extraValue = 4;
                    _cc.id = itemId;
                    UIEventListener.Get(rewardItem.gameObject).onPress = this.OnRewardClick;
                }
            }
        }
        else
        {
            string rewardItemPath = string.Format("Target/Item{0}", index);
            Transform rewardItem = transform.FindChild(rewardItemPath);
            if (rewardItem != null)
            {
                rewardItem.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Refreshes the remaining-runs label on the selected card and then the strength cost; it needs
    /// m_curItem and m_curInstanceInfo to be set by an earlier selection.
    /// </summary>
    public void ResetHeroInstanceTimes()
    {
        LimitInfo limitInfo = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLimitInfo((byte)LimitType.LT_HERO_INSTANCE_SINGLE, m_curInstanceInfo.id);
        int times = Math.Max(0, limitInfo.cur_limit_value);
        var message = GameConf.Instance.GetRandomTextByID(10001063);
        string curTimers = string.Format(message + "{0}/{1}", times, m_curInstanceInfo.times_limit);
        m_curItem.transform.FindChild("Times").GetComponent<TotemUILabel>().SetText(new TotemString(curTimers));
        RefreshCostItemValue();
    }
    /// <summary>
    /// Bound to onPress, so state is true on press and false on release, and it is passed on to
    /// ShowInfoPopUp with the mouse position.
    /// </summary>
    private void OnRewardClick(GameObject go, bool state)
    {
        ContentContainer _cc = go.GetComponent<ContentContainer>();
        if (_cc != null && uiAttachment.Instance != null)
        {
            PRODUCT_TYPE type = (PRODUCT_TYPE)_cc.extraValue;
            uiAttachment.Instance.ShowInfoPopUp(type, _cc.id, 0, string.Empty, Input.mousePosition, state);
        }
    }
    /// <summary>
    /// Filters a card click before selecting it. A level below level_limit shows a message and
    /// stops. For hero and bounty, no runs left shows a message but still selects the card, so the
    /// buy button can offer a reset. Status 2 shows a message and stops.
    /// </summary>
    private void OnItemClick(GameObject go)
    {
        ContentContainer _container = go.GetComponent<ContentContainer>();
        if (null != _container && m_instanceInfoDic.ContainsKey(_container.id))
        {
            // When NotifyScreen is missing, all these checks are skipped and the card is selected
            // directly.
            if (null != NotifyScreen.Instance)
            {
                PNet.InstanceInfo info = m_instanceInfoDic[_container.id];
                if (info.level_limit > PNet.pNet.Instance.GetLocalPlayer().GetPlayerLevel())
                {
                    NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000691));
                    return;
                }
                if (GameController.Instance.m_InstanceType == InstanceType.BOUNTY
                    || GameController.Instance.m_InstanceType == InstanceType.HERO)
                {
                    LimitInfo limitInfo = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLimitInfo((byte)LimitType.LT_HERO_INSTANCE_SINGLE, info.id);
                    if (0 >= limitInfo.cur_limit_value)
                    {
                        NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10001064));
                    }
                }
                if (2 == info.status)
                {
                    NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000687));
                    return;
                }
            }
            GameObject selectItem = m_curItem;
            if (null != selectItem)
            {
                selectItem.transform.FindChild("Select_halo").gameObject.SetActive(false);
            }
            this.SetSelectedItemInfo(go);
        }
    }
    /// <summary>
    /// 设置选中Item信息
    /// </summary>
    /// <param name="item"></param>
    private void SetSelectedItemInfo(GameObject item)
    {
        ContentContainer _container = item.GetComponent<ContentContainer>();
        if (null != _container && m_instanceInfoDic.ContainsKey(_container.id))
        {
            PNet.InstanceInfo info = m_instanceInfoDic[_container.id];
            GameObject lastItem = m_curItem;
            if (null != lastItem)
            {
                lastItem.transform.FindChild("Select_halo").gameObject.SetActive(false);
            }
            item.transform.FindChild("Select_halo").gameObject.SetActive(true);
            // Render queue 4000 is set on the halo every time it is shown.
            TotemTools.SetMaterialRenderQueue(item.transform.FindChild("Select_halo"), 4000);
            this.ResetRewardItem();
            this.m_curItem = item;
            // Must be set before SetCurUserInstanceInfo, which reads m_curInstanceInfo.id, and
            // before RefreshCurLayer, which reads the result of that call.
            this.m_curInstanceInfo = info;
            SetCurUserInstanceInfo();
            this.RefreshCurLayer();
            if (GameController.Instance.m_InstanceType == InstanceType.ELITE)//精英副本
            {
                this.InitRewardItem(info.reward1, info.reward2, info.reward3, info.reward4, info.reward5);
                this.RefreshCostItemValue();
                this.RefreshCDTime();
            }
            else if (GameController.Instance.m_InstanceType == InstanceType.HERO || GameController.Instance.m_InstanceType == InstanceType.BOUNTY)
            {
                if (GameController.Instance.m_InstanceType == InstanceType.HERO)
                {
                    transform.FindChild("Target/Description").gameObject.SetActive(true);
                    transform.FindChild("Target/Description").GetComponent<TotemUILabel>().SetText(new TotemString(10001345));
                }
                else
                {
                    transform.FindChild("Target/Description").gameObject.SetActive(true);
                    transform.FindChild("Target/Description").GetComponent<TotemUILabel>().SetText(new TotemString(10001344));
                }

                LimitInfo limitInfo = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLimitInfo((byte)LimitType.LT_HERO_INSTANCE_SINGLE, m_curInstanceInfo.id);
                // With no runs left, the buy button becomes a paid reset showing the remaining
                // resets and diamonds against the reset price; otherwise the normal strength cost
                // is shown.
                if (0 >= limitInfo.cur_limit_value)
                {
                    //reset 英雄副本次数
                    limitInfo = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLimitInfo((byte)LimitType.LT_HERO_INSTANCE_RESET, m_curInstanceInfo.id);

                    this.BuyBtnState(true, PRODUCT_TYPE.PT_MONEY);
                    string costCount = GameConf.Instance.GetRandomTextByID(10001358);
                    costCount = costCount.Replace("[P1]", limitInfo.cur_limit_value.ToString());
                    m_buyCDLabel.SetText(new TotemString(costCount));

                    int hero_instance_times_cost = PNet.pNet.Instance.GetLocalPlayer().GetHeroInstanceTimesCost();
                    int diamond = PNet.pNet.Instance.GetLocalPlayer().GetMoney(PRODUCT_TYPE.PT_MONEY);
                    m_costCount.SetText(new TotemString(diamond + "/" + hero_instance_times_cost));
                }
                else
                {
                    this.RefreshCostItemValue();
                }
            }
        }
    }
    /// <summary>
    /// Looks up the detail entry for the next layer and either opens the soldier setup popup or,
    /// when strength is short, the strength purchase popup. Hero and bounty with no runs left show
    /// a message instead. If no detail entry matches, nothing happens.
    /// </summary>
    private void OnStartBtnClick(GameObject go)
    {
        var nextUserInstanceInfo = GameController.Instance.GetNextUserInstanceInfo(GameController.Instance.CurUserInstanceInfo);
        for (int i = 0; i < m_detialInfoList.Count; i++)
        {
            PNet.InstanceDetialInfo _detial = m_detialInfoList[i];
            if (_detial.id == nextUserInstanceInfo.id && _detial.layer == nextUserInstanceInfo.layer)
            {
                if (GameController.Instance.m_InstanceType == InstanceType.BOUNTY || GameController.Instance.m_InstanceType == InstanceType.HERO)
                {
                    LimitInfo limitInfo = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLimitInfo((byte)LimitType.LT_HERO_INSTANCE_SINGLE, nextUserInstanceInfo.id);
                    if (0 >= limitInfo.cur_limit_value && null != NotifyScreen.Instance)
                    {
                        NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10001064));
                        return;
                    }
                }
                if (PNet.pNet.Instance.GetLocalPlayer().GetStrength() >= _detial.cost_strength)
                {
                    m_eliteInstanceSoldierConf.SetActive(true);
                }
                else
                {
                    if (null != RootScript.Instance && null != RootScript.Instance.m_strengthBuy)
                    {
                        RootScript.Instance.m_strengthBuy.SetActive(true);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// The buy button has three jobs. In elite mode with a running cooldown it asks the server to
    /// speed up the instance. In hero or bounty mode with no runs left it resets the runs if resets
    /// remain, or shows a message if none do. Otherwise it opens the strength purchase popup when
    /// the next layer costs more strength than the player has.
    /// </summary>
    private void OnBuyBtnClick(GameObject go)
    {
        if (GameController.Instance.m_InstanceType == InstanceType.ELITE)
        {
            if (m_cdTime - PNet.pNet.Instance.GetCurrentGatewayTime() > 0)
            {
                PNet.pNet.Instance.SpeedUpInstance(GameController.Instance.CurUserInstanceInfo.id);
                return;
            }
        }
        else if (GameController.Instance.m_InstanceType == InstanceType.BOUNTY || GameController.Instance.m_InstanceType == InstanceType.HERO)
        {
            LimitInfo limitInfo = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLimitInfo((byte)LimitType.LT_HERO_INSTANCE_SINGLE, m_curInstanceInfo.id);
            if (0 >= limitInfo.cur_limit_value)
            {
                limitInfo = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLimitInfo((byte)LimitType.LT_HERO_INSTANCE_RESET, m_curInstanceInfo.id);
                if (limitInfo.cur_limit_value > 0)
                {
                    PNet.pNet.Instance.ResetInstanceTimes(GameController.Instance.CurUserInstanceInfo.id);
                }
                else
                {
                    if (null != NotifyScreen.Instance)
                    {
                        NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10001299));
                    }
                }
                return;
            }
        }
        // An id of -1 means no detail entry was found, and then no strength popup is opened.
        PNet.InstanceDetialInfo _detial = this.GetCurrentDetialInfo();
        if (-1 != _detial.id && _detial.cost_strength > PNet.pNet.Instance.GetLocalPlayer().GetStrength())
        {
            if (null != RootScript.Instance && null != RootScript.Instance.m_strengthBuy)
            {
                RootScript.Instance.m_strengthBuy.SetActive(true);
            }
            return;
        }
    }


    /// <summary>
    /// Picks the pieces shop that matches the mode, opens the exchange screen and hides this
    /// screen; in elite mode ShopType is left unchanged.
    /// </summary>
    private void OnSoulShopBtnClick(GameObject go)
    {
        if (GameController.Instance.m_InstanceType == InstanceType.BOUNTY)
        {
            uiAttachment.Instance.ShopType = PIECES_SHOP_TYPE.ELITE_INSTANCE_SMALL_PIECES_SHOP;
        }
        else if (GameController.Instance.m_InstanceType == InstanceType.HERO)
        {
            uiAttachment.Instance.ShopType = PIECES_SHOP_TYPE.ELITE_INSTANCE_BASIC_PIECES_SHOP;
        }
        uiAttachment.Instance.ShowExchangeItemScreen();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Publishes the selected instance as GameController.Instance.CurUserInstanceInfo: the player's
    /// saved progress if there is any, otherwise a new record holding only the id.
    /// </summary>
    private void SetCurUserInstanceInfo()
    {
        PNet.UserInstanceInfo info = new PNet.UserInstanceInfo();
        if (m_userInstanceInfoDic.ContainsKey(m_curInstanceInfo.id))
        {
            info = m_userInstanceInfoDic[m_curInstanceInfo.id];
        }
        else
        {
            info.id = m_curInstanceInfo.id;
        }
        GameController.Instance.CurUserInstanceInfo = info;
    }
    /// <summary>
    /// Finds the detail entry for the layer after the current progress; an empty list returns the
    /// placeholder with id -1.
    /// </summary>
    private PNet.InstanceDetialInfo GetCurrentDetialInfo()
    {
        PNet.InstanceDetialInfo _detial = new PNet.InstanceDetialInfo();
        _detial.id = -1;
        var nextUserInstanceInfo = GameController.Instance.GetNextUserInstanceInfo(GameController.Instance.CurUserInstanceInfo);
        for (int i = 0; i < m_detialInfoList.Count; i++)
        {
            _detial = m_detialInfoList[i];
            if (_detial.id == nextUserInstanceInfo.id && _detial.layer == nextUserInstanceInfo.layer)
            {
                return _detial;
            }
        }
        return _detial;
    }

    /// <summary>
    /// Shows a sprite grey by copying the named atlas, giving the copy its own material with the
    /// Totem/GrayScale shader, and assigning it to the sprite. Each copy sits under a new
    /// grayInsance object recorded in m_grayInsanceList so OnQuit can destroy it.
    /// </summary>
    private void SetGreyInstanceSpriteInAtlas(UISprite sprite, string atlas_name)
    {
        // Returns early for a null sprite or atlas name.
        if (null == sprite || null == atlas_name)
        {
            HLog.LogWarning("uiAttachment NGUI_SetGreySpriteInAtlas fail, invalid param ");
            return;
        }
        if (null != sprite.atlas && sprite.atlas.name == atlas_name && sprite.atlas.spriteMaterial.shader.name == "Totem/GrayScale") //变灰过，并且没有变回来过则不执行。
        {
            return;
        }
        // The sprite is hidden while the atlas is swapped and shown again once the grey atlas is
        // set.
        sprite.enabled = false;
        GameObject prefab = Resources.Load(atlas_name) as GameObject;
        if (null == prefab)
        {
            prefab = Resources.Load("H1101") as GameObject;
            HLog.LogError("uiAttachment NGUI_SetGreySpriteInAtlas error, not find atlas named " + atlas_name);
            if (prefab == null)
                return;
        }
        else
        {
            GameObject parentObj = new GameObject();
            parentObj.name = "grayInsance";
            UIAtlas proAtlas = prefab.GetComponent<UIAtlas>();
            UIAtlas atlas = GameObject.Instantiate(proAtlas) as UIAtlas;
            atlas.name = "grayInsanceAtlas";
            atlas.transform.parent = parentObj.transform;
            // The material is copied so that changing its shader does not alter the shared atlas
            // material the normal cards use.
            Material mat = GameObject.Instantiate(atlas.spriteMaterial) as Material;
            mat.name = "GrayMat";
            atlas.spriteMaterial = mat;
            atlas.spriteMaterial.shader = Shader.Find("Totem/GrayScale");
            sprite.atlas = atlas;
            sprite.enabled = true;
            m_grayInsanceList.Add(parentObj);
        }

    }
    /// <summary>
    /// In elite mode only, checks the cooldown about five times a second. While it runs, the buy
    /// button shows the time left and the diamond price from GetCostForClearTiredTime and the farm
    /// button is hidden. Once it ends, the farm button returns and the strength cost view is
    /// restored.
    /// </summary>
    void Update()
    {
        if (GameController.Instance.m_InstanceType == InstanceType.ELITE)
        {
            int left = 0;
            this.m_timeCount += Time.deltaTime;
            if (this.m_timeCount > 0.2f)
            {
                this.m_timeCount = 0.0f;
                left = m_cdTime - PNet.pNet.Instance.GetCurrentGatewayTime();
                if (left > 0)
                {
                    m_farmBtn.SetActive(false);
                    this.m_buyCDLabel.SetText(new TotemString(TotemTools.FormatLeftTime(left).ToString()));
                    int cost = TotemTools.GetCostForClearTiredTime(left);
                    this.m_costCount.SetText(new TotemString(cost.ToString()));
                    this.BuyBtnState(true, PRODUCT_TYPE.PT_MONEY);
                }
                else
                {
                    m_farmBtn.SetActive(true);
                    this.RefreshCostItemValue();
                }
            }
        }
    }

    /// <summary>
    /// Destroys every grey atlas holder and empties the list.
    /// </summary>
    void OnQuit(GameObject _obj)
    {
        for (int i = 0; i < m_grayInsanceList.Count; i++)
        {
            GameObject.Destroy(m_grayInsanceList[i]);
        }
        m_grayInsanceList.Clear();
    }

    /// <summary>
    /// Destroys the cloned list and both farm popups so the next OnEnable starts from fresh
    /// objects.
    /// </summary>
    void OnDisable()
    {
        if (null != m_cloneDragArea)
        {
            GameObject.Destroy(m_cloneDragArea);
            m_cloneDragArea = null;
        }

        if (null != m_FarmBox)
        {
            GameObject.Destroy(m_FarmBox);
            m_FarmBox = null;
        }

        if (null != m_FarmResult)
        {
            GameObject.Destroy(m_FarmResult);
            m_FarmResult = null;
        }

        m_grayInsanceList.Clear();
    }



    //////////////////////精英副本快速通过///////////////////////
    private GameObject m_FarmBox;
    /// <summary>
    /// Farm result popup, created by InitInstanceFarmResult and destroyed by OnReturnClick or
    /// OnDisable.
    /// </summary>
    private GameObject m_FarmResult;
    /// <summary>
    /// Handles the farm result: it plays the success effect, refreshes the layer text, and stores
    /// the rewards and the new cooldown. ShowFarms waits 1.5 seconds before it reads them, so
    /// assigning them after StartCoroutine still comes first.
    /// </summary>
    public void ShowFarmsCallback(List<PNet.Reward_info> reward_list, PNet.UserInstanceInfo user_info)
    {
        string text = new TotemString(10001393).GetSystemString();
        uiAttachment.Instance.ShowSuccessUpgradeFX(text);
        this.RefreshCurLayer();
        StartCoroutine(ShowFarms());
        this.m_reward_list = reward_list;
        this.m_cdTime = user_info.cd_time;
    }
    /// <summary>
    /// Opens the result panel after the success effect has had time to play, and then refreshes the
    /// strength cost for the new progress.
    /// </summary>
    IEnumerator ShowFarms()
    {
        yield return new WaitForSeconds(1.5f);

        OpenInstanceFarmResult();
        this.RefreshCostItemValue();
    }
    /// <summary>
    /// Loads the farm confirm popup and wires its cancel and start buttons and their labels.
    /// </summary>
    private void InitInstanceFarm()
    {
        m_FarmBox = ResManager.Instance.LoadPrefab("InstanceFram", "View Popup");
        if (null != m_FarmBox)
        {
            m_FarmBox.SetActive(true);
            UIEventListener.Get(m_FarmBox.transform.Find("CancelBtn").gameObject).onClick = this.OnCancelBtnClick;
            UIEventListener.Get(m_FarmBox.transform.Find("StartBtn").gameObject).onClick = this.OnFarmBtnClick;

            m_FarmBox.transform.Find("CancelBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000137));
            m_FarmBox.transform.Find("StartBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000035));
        }
    }
    /// <summary>
    /// Checks credits first and then strength, and only opens the confirm box when both are enough.
    /// The text fills [P0] with the strength cost, [P1] with the credit cost and [P2] with
    /// m_lastLayers.
    /// </summary>
    public void OpenInstanceFarm(int cost_strength, int cost_credit)
    {
        //钞票不够去商城
        if (PNet.pNet.Instance.GetLocalPlayer().GetCredits() < cost_credit)
        {
            string _str = new TotemString(36000030).GetSystemString();
            // The dialog gets this object and the method name ToMall for its select box.
            MessageDialog.Instance.Show(_str, EMESSAGEDIALOG.SELECT_BOX, gameObject, "ToMall");
            return;
        }

        //精力不足快速购买
        if (PNet.pNet.Instance.GetLocalPlayer().GetStrength() < cost_strength)
        {
            if (null != RootScript.Instance && null != RootScript.Instance.m_strengthBuy)
            {
                RootScript.Instance.m_strengthBuy.SetActive(true);
            }
            return;
        }

        InitInstanceFarm();

        string name = new TotemString(10001397).GetSystemString();
        name = name.Replace("[P0]", cost_strength.ToString());
        name = name.Replace("[P1]", cost_credit.ToString());
        name = name.Replace("[P2]", m_lastLayers.ToString());

        m_FarmBox.transform.Find("CostItem/Label").GetComponent<TotemUILabel>().SetText(new TotemString(name));
    }


    /// <summary>
    /// Opens the recharge screen when the mall is unlocked, or shows the mall's unlock condition
    /// when it is not.
    /// </summary>
    void ToMall()
    {
        if (UnlockMoudleManager.Instance.isMallUnlock() == true)
        {
            if (null != RootScript.Instance)
            {
                RootScript.Instance.RechargeScreen.SetActive(true);
            }
        }
        else
        {
            //显示解锁条件
            uiAttachment.Instance.ShowUnlockCondition(eGameSystemType.eGST_Mall, eGameMoudleType.eGMT_Mall_Lable_1);
        }
    }

    /// <summary>
    /// Disables the start button's collider so it cannot be clicked again, then asks the server for
    /// the farm result of the current instance.
    /// </summary>
    void OnFarmBtnClick(GameObject go)
    {
        go.transform.GetComponent<BoxCollider>().enabled = false;
        PNet.pNet.Instance.SendInstanceFramResultRequest(GameController.Instance.CurUserInstanceInfo.id);
    }

    /// <summary>
    /// The farm info request is sent only when bPass is 1; when it is 0 a message is shown, and any
    /// other value does nothing.
    /// </summary>
    void OnFarmInfoBtnClick(GameObject go)
    {
        if (GameController.Instance.CurUserInstanceInfo.bPass == 1)
        {
            PNet.pNet.Instance.SendInstanceFramInfoRequest(GameController.Instance.CurUserInstanceInfo.id);
        }
        else if (GameController.Instance.CurUserInstanceInfo.bPass == 0)
        {
            if (null != NotifyScreen.Instance)
            {
                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10001394));
            }
        }
    }
    void OnCancelBtnClick(GameObject go)
    {
        if (null != m_FarmBox)
        {
            m_FarmBox.SetActive(false);
        }
    }

    /// <summary>
    /// Loads the result popup, places it at y 384, keeps it hidden until OpenInstanceFarmResult,
    /// and wires its Return button.
    /// </summary>
    void InitInstanceFarmResult()
    {
        m_FarmResult = ResManager.Instance.LoadPrefab("FramInstanceResult", "View Popup");
        if (null != m_FarmResult)
        {
            m_FarmResult.transform.localPosition = new Vector3(0f, 384f, 0f);
            m_FarmResult.SetActive(false);
            UIEventListener.Get(m_FarmResult.transform.Find("Return").gameObject).onClick = this.OnReturnClick;
            m_FarmResult.transform.Find("Return/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000693));
        }
    }

    /// <summary>
    /// Builds the result popup, destroys the confirm box, and hides Return until MoveRewardItem has
    /// revealed every reward.
    /// </summary>
    public void OpenInstanceFarmResult()
    {
        this.InitInstanceFarmResult();

        if (null != m_FarmResult)
        {
            if (null != m_FarmBox)
            {
                GameObject.Destroy(m_FarmBox);
                m_FarmBox = null;
            }
            m_FarmResult.SetActive(true);

            m_FarmResult.transform.FindChild("Return").gameObject.SetActive(false);

            GameObject rewardObj = m_FarmResult.transform.FindChild("RewardItems").gameObject;
            if (null != rewardObj)
            {
                StartCoroutine(MoveRewardItem(rewardObj));
            }
        }
    }
    /// <summary>
    /// Reveals the rewards one at a time: slot itemN shows reward N and plays its TweenPosition
    /// from the start, 0.3 seconds apart. A slot without a tween is filled without waiting. Return
    /// appears at the end.
    /// </summary>
    IEnumerator MoveRewardItem(GameObject go)
    {
        yield return new WaitForSeconds(0.3f);

        for (int i = 0; i < m_reward_list.Count; i++)
        {
            GameObject item = (GameObject)go.transform.Find("item" + i).gameObject;
            if (item != null)
            {
                SetRewardItem(item, i);

                TweenPosition tween = item.GetComponent<TweenPosition>();
                if (tween != null)
                {
                    tween.enabled = true;
                    tween.ResetToBeginning();
                    tween.Toggle();
                    yield return new WaitForSeconds(0.3f);
                }
            }
        }
        m_FarmResult.transform.FindChild("Return").gameObject.SetActive(true);
    }
    /// <summary>
    /// Fills one result slot from m_reward_list; an index past the end uses a default Reward_info.
    /// </summary>
    void SetRewardItem(GameObject go, int i)
    {
        UISprite targetSprite = (UISprite)go.transform.FindChild("icon").GetComponent<UISprite>();
        TotemUILabel targetNum = (TotemUILabel)go.transform.FindChild("Value").GetComponent<TotemUILabel>();
        TotemUILabel targetName = (TotemUILabel)go.transform.FindChild("Name").GetComponent<TotemUILabel>();

        PNet.Reward_info reward = new PNet.Reward_info();
        if (m_reward_list.Count > i)
        {
            reward = m_reward_list[i];
        }

        SetRewardPic((int)reward.obj_type, reward.Obj_id, reward.obj_value, targetSprite, targetNum, targetName);
    }

    /// <summary>
    /// Chooses the icon and name by reward type, then shows the count as X n when it is zero or
    /// more. Type 4 is an item: an id above 100000000 is divided by 100 before lookup, so 123456789
    /// becomes 1234567. Only material, box and pieces items get an icon and name, and an unknown id
    /// shows Icon_Question.
    /// </summary>
    void SetRewardPic(int rewardType, int rewardID, int rewardCount, UISprite targetSprite, TotemUILabel targetNum, TotemUILabel targetName)
    {
        // The name is cleared first, so types with no name text show none.
        targetName.SetText(new TotemString(""));

        switch (rewardType)
        {
            case 0:
                targetSprite.spriteName = "resource_gold";
                targetName.SetText(new TotemString(10000157, Color.white));
                break;
            case 1:
                targetSprite.spriteName = "resource_diamond";
                targetName.SetText(new TotemString(10000103, Color.white));
                break;
            case 2:
                targetSprite.spriteName = "resource_honor";
                targetName.SetText(new TotemString(10000159, Color.white));
                break;
            case 3: //经验
                targetSprite.spriteName = "exp";
                targetName.SetText(new TotemString(10000160, Color.white));
                break;
            case 13:
                targetSprite.spriteName = "Icon_strength";
                targetName.SetText(new TotemString(10000470, Color.white));
                break;
            case -1:
                targetSprite.spriteName = "resource_nullReward";
                break;
            case 6:
                targetSprite.spriteName = "";
                break;
            case 7: //能量
                targetSprite.spriteName = "resource_energy";
                targetName.SetText(new TotemString(10000162, Color.white));
                break;
            case 8:
                targetSprite.spriteName = "";
                break;
            case 4:
                if (rewardID > 100000000)
                    rewardID = rewardID / 100;

                ItemInfoTemplate itemInfo = GameConf.Instance.GetItemInfoTemplateByID(rewardID);
                if (itemInfo != null)
                {
                    if (itemInfo.m_ItemType == ITEM_TYPE.IT_MATERIAL ||
                        itemInfo.m_ItemType == ITEM_TYPE.IT_BOX ||
                        itemInfo.m_ItemType == ITEM_TYPE.IT_PIECES)
                    {
                        targetSprite.spriteName = itemInfo.m_strIcon;

                        string cor = GameConf.GlobalInstance.GetColorString(itemInfo.m_ItemLevel);
                        targetName.SetText(new TotemString(itemInfo.m_ItemName_ID, cor));
                    }
                }
                else
                {
                    targetSprite.spriteName = "Icon_Question";
                    HLog.LogWarning("PVESettlement SetRewardPic, not find match icon for item " + rewardID);
                }

                break;
            default:
                HLog.LogWarning("PveSettlement SetRewardPic, no match reward type for " + rewardType);
                break;
        }

        targetNum.SetText(new TotemString(""));
        if (rewardCount >= 0)
        {
            targetNum.SetText(new TotemString("X " + rewardCount, Color.white));
        }
    }

    /// <summary>
    /// Destroys the result popup when Return is clicked.
    /// </summary>
    public void OnReturnClick(GameObject go)
    {
        if (null != m_FarmResult)
        {
            GameObject.Destroy(m_FarmResult);
            m_FarmResult = null;
        }
    }
}
