/*
 * Drives a pop-up that offers buttons leading to other screens when the player runs short of
 * something or gets a reminder. ShowJumpScreenPop is the entry point. It checks that a matching
 * module is unlocked, remembers which pages to close, sets the texts and shows the button group
 * whose child name equals the JUMP_TYPE name. For FRIENDLY_REMINDER it also ranks the player's
 * in-battle soldiers to pick the one soldier button to show. The picked soldier lists stay in
 * fields so OnClick can open their first entry later. The pop-up camera appears after a
 * half-second delay, which OnDisable and CloseJumpScreen cancel.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

internal class JumpScreenPop : EventMonoBehavior
{
    /// <summary>
    /// Set in Start rather than Awake, so Instance is null until the first Start has run; each
    /// later instance overwrites it.
    /// </summary>
    private static JumpScreenPop m_Instance;

    public GameObject m_pop_camera;

    TotemUILabel m_Title;
    TotemUILabel m_Content;
    TotemUILabel m_Helper_Name;
    /// <summary>
    /// True between OnEnable and OnDisable; ShowPopCamera reads it so a delayed call does not turn
    /// the camera on after the object was disabled.
    /// </summary>
    private bool mScreenEnabled;

    public GameObject m_soldierLVUpBtn = null;
    public GameObject m_summonBtn = null;
    public GameObject m_soldierEvolutionBtn = null;
    public GameObject m_soldierInfoPanel = null;
    private static Dictionary<string, int> kw;

    /// <summary>
    /// Values double as row indices into mPopScreenText, whose first entry per row is the title id
    /// and second the content id. Names must match child objects under JumpPagePop/buttons, since
    /// ShowJumpScreenPop finds the groups with ToString().
    /// </summary>
    public enum JUMP_TYPE
    {
        UNKNOW = -1,
        MATERIAL_NOT_ENYOUGH = 0,  // 材料不足
        FRIENDLY_REMINDER = 1,     // 友情提醒
        ENERGY_NOT_ENYOUGH = 2,    // 体力不足
    }
    //模拟刷新跳转面板
    int[][] mPopScreenText = new int[][] {  new int[]{10000398,10000407}, new int[]{10000396,10000405}, new int[]{10000397,10000406} };

    /// <summary>
    /// Pages handed to ShowJumpScreenPop, hidden by CloseCurrentPage when a jump button is clicked;
    /// each show replaces the contents rather than appending.
    /// </summary>
    List<GameObject> mCloseObjectsList = new List<GameObject>();

    /// <summary>
    /// Type shown last, so the next show can hide that type's button group first; starting at
    /// UNKNOW means the first show hides nothing.
    /// </summary>
    JUMP_TYPE preJumpType = JUMP_TYPE.UNKNOW;

    //auto pick
    private List<SoldierAttribute> m_inBattleSoldiersList = new List<SoldierAttribute>();
    /// <summary>
    /// Filter chain: in-battle soldiers, then those with star_rank 3 or more (this list), then
    /// either evolvable or upgradeable ones. ShowJumpScreenPop clears each list before its pick
    /// runs, and every list keeps SoldierCompare order.
    /// </summary>
    private List<SoldierAttribute> m_aboveBuleSoldiersList = new List<SoldierAttribute>();
    private List<SoldierAttribute> m_canEvolutionSoldierList = new List<SoldierAttribute>();
    private List<SoldierAttribute> m_canUpgradeSoldierList = new List<SoldierAttribute>();

    public static JumpScreenPop Instance{get { return m_Instance; }}
    // Use this for initialization
    void Awake()
    {
        InfoPopUps poper = null;

        // Looks for a sibling named InfoPop; when none exists one is built from the InfoPopup
        // resource and named InfoPop so a later Awake finds it instead of making another. It is
        // parented here with zero offset, unit scale and left inactive.
        Transform pop = transform.parent.Find("InfoPop");
        if (pop == null)
        {
            GameObject poperPrefab = Resources.Load("InfoPopup") as GameObject;
            GameObject prefabObj = Instantiate(poperPrefab) as GameObject;
            prefabObj.name = "InfoPop";
            prefabObj.transform.parent = transform.parent;
            prefabObj.transform.localPosition = new Vector3(0, 0, 0);
            prefabObj.transform.localScale = new Vector3(1, 1, 1);
            prefabObj.SetActive(false);
            poper = prefabObj.GetComponent<InfoPopUps>();
        }
        else
        {
            poper = pop.GetComponent<InfoPopUps>();
        }

        // Registered with uiAttachment only when that instance exists; otherwise the pop-up is
        // created but not handed over.
        if (uiAttachment.Instance != null)
            uiAttachment.Instance.PopUpInfo = poper;
    }
    void Start()
    {
        m_Instance = this;
        // The buttons are wired before the labels are looked up; both need the JumpPagePop
        // hierarchy, and a missing child makes the chained lookups throw.
        SetBtnsClickListenerAndLabels();       

        Transform items_go = transform.FindChild("JumpPagePop/TextLabels");
        
        m_Title = items_go.FindChild("Label_Title").GetComponent<TotemUILabel>();
        m_Content = items_go.FindChild("Label_Content").GetComponent<TotemUILabel>();
        m_Helper_Name = items_go.FindChild("Label_helper_name").GetComponent<TotemUILabel>();
    }

    void OnEnable()
    {
        mScreenEnabled = true;
    }

    /// <summary>
    /// Every jump button shares OnClick. The click listener sits on each button's highlight child,
    /// so OnClick tells buttons apart by that child's parent name. Labels are set in white from
    /// TotemString ids. The close button's handler is assigned with = instead of +=, replacing any
    /// earlier one. Only the three soldier buttons and the info panel are kept in fields, because
    /// ShowJumpScreenPop toggles them.
    /// </summary>
    private void SetBtnsClickListenerAndLabels()
    {
        m_soldierLVUpBtn = transform.FindChild("JumpPagePop/buttons/FRIENDLY_REMINDER/btnSoldierLVUp").gameObject;
        m_soldierLVUpBtn.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000399, Color.white));
        UIEventListener.Get(m_soldierLVUpBtn.transform.FindChild("highlight").gameObject).onClick += OnClick;

        m_summonBtn = transform.FindChild("JumpPagePop/buttons/FRIENDLY_REMINDER/btnSummon").gameObject;
        m_summonBtn.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000400, Color.white));
        UIEventListener.Get(m_summonBtn.transform.FindChild("highlight").gameObject).onClick += OnClick;

        m_soldierEvolutionBtn = transform.FindChild("JumpPagePop/buttons/FRIENDLY_REMINDER/btnSoldierEvolution").gameObject;
        m_soldierEvolutionBtn.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000402, Color.white));
        UIEventListener.Get(m_soldierEvolutionBtn.transform.FindChild("highlight").gameObject).onClick += OnClick;

        GameObject btnShop = transform.FindChild("JumpPagePop/buttons/MATERIAL_NOT_ENYOUGH/btnShop").gameObject;
        btnShop.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000080, Color.white));
        UIEventListener.Get(btnShop.transform.FindChild("highlight").gameObject).onClick += OnClick;

        btnShop = transform.FindChild("JumpPagePop/buttons/FRIENDLY_REMINDER/btnCompound").gameObject;
        btnShop.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000401, Color.white));
        UIEventListener.Get(btnShop.transform.FindChild("highlight").gameObject).onClick += OnClick;

        btnShop = transform.FindChild("JumpPagePop/buttons/ENERGY_NOT_ENYOUGH/btnDuel").gameObject;
        btnShop.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000403, Color.white));
        UIEventListener.Get(btnShop.transform.FindChild("highlight").gameObject).onClick += OnClick;

        btnShop = transform.FindChild("JumpPagePop/buttons/ENERGY_NOT_ENYOUGH/btnPowerSpring").gameObject;
        btnShop.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000404, Color.white));
        UIEventListener.Get(btnShop.transform.FindChild("highlight").gameObject).onClick += OnClick;

        btnShop = transform.FindChild("JumpPagePop/btn_close").gameObject;
        UIEventListener.Get(btnShop).onClick = OnBtnCloseClick;

        m_soldierInfoPanel = transform.FindChild("JumpPagePop/buttons/FRIENDLY_REMINDER/SoldierInfo").gameObject;
    }

    /// <summary>
    /// 自动选中页面需要的怪兽数据
    /// </summary>
    private void SoldierInBattlePick()
    {
        // Collects every local-player soldier flagged is_conf, then sorts so the highest star_rank
        // comes first; the caller clears the list beforehand, so repeated shows don't pile up
        // duplicates.
        HiccupPlayer player = GameController.Instance.GetLocalPlayer();
        foreach (var sa in GameController.Instance.GetLocalPlayer().Soldiers)
        {
            if (sa.Value.is_conf)
                m_inBattleSoldiersList.Add(sa.Value);
        }
        // sort in battle soldiers, 1. rank 2. level 3. exp
        if (m_inBattleSoldiersList.Count > 1)
        {
            m_inBattleSoldiersList.Sort(SoldierCompare);
        }
    }
    /// <summary>
    /// 找到品质为四星以上的怪兽
    /// </summary>
    private void SoldierQualityPick()
    {
        // Keeps soldiers whose star_rank, cast to int, is 3 or more; input order is preserved, so
        // the result is still sorted.
        foreach (SoldierAttribute sa in m_inBattleSoldiersList)
        {
            if ((int)sa.base_attribute.star_rank >= 3)
                m_aboveBuleSoldiersList.Add(sa);
        }
    }
    private void SoldierEvolutionPick()
    {
        // With evolution locked the list stays empty. Otherwise a soldier qualifies when it is at
        // or above MaxLevel, has a nonzero NextSoldierId and has at least three sacrifice
        // candidates.
        if (UnlockMoudleManager.Instance.isEvolutionUnlock() == true)
        {
            foreach (SoldierAttribute sa in m_aboveBuleSoldiersList)
            {
                if (sa.soldier_level >= sa.base_attribute.MaxLevel && sa.base_attribute.NextSoldierId != 0)
                {
                    List<int> sacrificesList = EvolutionSacrificeSoldierPick(sa.user_soldier_id);
                    if (sacrificesList != null && sacrificesList.Count >= 3)
                        m_canEvolutionSoldierList.Add(sa);
                }
            }
        }
        if (m_canEvolutionSoldierList.Count > 1)
        {
            m_canEvolutionSoldierList.Sort(SoldierCompare);
        }
    }
    /// <summary>
    /// Returns the ids of soldiers that could be fed to targetSoldierId. Each must differ from the
    /// target, be absent from SelectedSoldiers, match its star_count and star_rank, not be an exp
    /// card and have CanBeEat above zero. When the target's star_count has reached star_max the
    /// list is empty, so SoldierEvolutionPick rejects it.
    /// </summary>
    private List<int> EvolutionSacrificeSoldierPick(int targetSoldierId)
    {
        List<int> teamSoldier = new List<int>();
        HiccupPlayer player = GameController.Instance.GetLocalPlayer();
        SoldierAttribute targetSoldier = DataSaver.GetSoldierAttribute(targetSoldierId);

        if (targetSoldier.base_attribute.star_count < targetSoldier.base_attribute.star_max)
        {
            foreach (KeyValuePair<int, SoldierAttribute> sa in player.Soldiers)
            {
                if (sa.Key != targetSoldierId &&
                    player.SelectedSoldiers.Exists(x => x.userSoldierId == sa.Key) == false &&
                    sa.Value.base_attribute.star_count == targetSoldier.base_attribute.star_count &&
                    sa.Value.base_attribute.star_rank == targetSoldier.base_attribute.star_rank &&
                    sa.Value.base_attribute.IsExpCard != SoldierCardType.SCT_Exp &&
                    sa.Value.base_attribute.CanBeEat > 0) teamSoldier.Add(sa.Key);
            }
        }
        return teamSoldier;
    }

    /// <summary>
    /// Keeps soldiers still below MaxLevel; after sorting, the two log lines report the star_rank
    /// of the first and last entries.
    /// </summary>
    private void SoldierUpgradePick()
    {
        foreach (SoldierAttribute sa in m_aboveBuleSoldiersList)
        {
            if (sa.soldier_level < sa.base_attribute.MaxLevel)
                m_canUpgradeSoldierList.Add(sa);
        }
        if (m_canUpgradeSoldierList.Count > 1)
        {
            m_canUpgradeSoldierList.Sort(SoldierCompare);
            HLog.LogError("升级第一个的品质： " + m_canUpgradeSoldierList[0].base_attribute.star_rank);
            HLog.LogError("升级最后一个的品质： " + m_canUpgradeSoldierList[m_canUpgradeSoldierList.Count - 1].base_attribute.star_rank);
        }
    }


    /// <summary>
    /// Orders soldiers descending by star_rank, then soldier_level, then Exp, and returns 0 only
    /// when all three tie. Example: left rank 3 level 10 against right rank 3 level 12 gives equal
    /// ranks and a lower left level, so it returns 1 and right sorts ahead.
    /// </summary>
    private int SoldierCompare(SoldierAttribute left, SoldierAttribute right)
    {
        if ( left.base_attribute.star_rank  < right.base_attribute.star_rank )
        {
            return 1;
        }
        else if (left.base_attribute.star_rank == right.base_attribute.star_rank)
        {
            if (left.soldier_level < right.soldier_level)
            {
                return 1;
            }
            else if (left.soldier_level == right.soldier_level)
            {
                if (left.Exp < right.Exp)
                {
                    return 1;
                }
                else if (left.Exp == right.Exp)
                {
                    return 0;
                }
                else return -1;
            }
            else
            {
                return -1;
            }
        }
        else
        {
            return -1;
        }
    }

    public void ShowJumpScreenPop(JUMP_TYPE jump_type, List<GameObject> closeObjects)
    {
        // A locked module returns early, leaving the texts, preJumpType and close list untouched.
        // UNKNOW also stops here, because CheckCurrentMoudleUnlcok returns false for it.
        bool moudleUnlcok = CheckCurrentMoudleUnlcok(jump_type);
        string str = string.Format("4444 : CheckCurrentMoudleUnlcok,jump_type:{0},unlock:{1} ", jump_type, moudleUnlcok);
        HLog.Log(str);
        if (moudleUnlcok == false)
        {
            return;
        }
        mCloseObjectsList.Clear();
        mCloseObjectsList.AddRange(closeObjects);
        SetTitleAndContent(jump_type);//设置界面文本

        Transform jumpButtonGroup = transform.FindChild("JumpPagePop/buttons");

        // Hides the previous type's group so only one group is visible; showing the same type
        // twice hides and then re-shows it.
        if (preJumpType != JUMP_TYPE.UNKNOW) //previous jump type not invalid, a jump window already open now!
        {
            jumpButtonGroup.FindChild(preJumpType.ToString()).gameObject.SetActive(false);
        }
        if (jump_type != JUMP_TYPE.UNKNOW)
        {
            jumpButtonGroup.FindChild(jump_type.ToString()).gameObject.SetActive(true);
        }
        // Shows exactly one soldier button, in this order of preference. Summon wins when no
        // soldier has star_rank 3 or more and summon is unlocked. Otherwise evolution wins when
        // any soldier can evolve, then level-up when any is below MaxLevel, then summon if
        // unlocked. As a last resort level-up targets the top in-battle soldier, which is added to
        // m_canUpgradeSoldierList so OnClick can read element 0. The null checks skip missing
        // buttons.
        if (JUMP_TYPE.FRIENDLY_REMINDER == jump_type)
        {
            m_inBattleSoldiersList.Clear();
            SoldierInBattlePick();
            // Filled before the rank filter, so the panel shows every in-battle soldier, not only
            // those of rank 3 or more.
            FillSoldierInfoPanel();

            m_aboveBuleSoldiersList.Clear();
            SoldierQualityPick();
            if (m_aboveBuleSoldiersList.Count == 0 && UnlockMoudleManager.Instance.Is_SummonUnlock())
            {
                if (null != m_soldierEvolutionBtn)
                    m_soldierEvolutionBtn.SetActive(false);
                if (null != m_soldierLVUpBtn)
                    m_soldierLVUpBtn.SetActive(false);
                if (null != m_summonBtn)
                    m_summonBtn.SetActive(true);
            }
            else
            {
                m_canEvolutionSoldierList.Clear();
                SoldierEvolutionPick();
                if (m_canEvolutionSoldierList.Count > 0)
                {
                    if (null != m_soldierEvolutionBtn)
                        m_soldierEvolutionBtn.SetActive(true);
                    if (null != m_soldierLVUpBtn)
                        m_soldierLVUpBtn.SetActive(false);
                    if (null != m_summonBtn)
                        m_summonBtn.SetActive(false);
                }
                else
                {
                    m_canUpgradeSoldierList.Clear();
                    SoldierUpgradePick();
                    if (m_canUpgradeSoldierList.Count > 0)
                    {
                        if (null != m_soldierEvolutionBtn)
                            m_soldierEvolutionBtn.SetActive(false);
                        if (null != m_soldierLVUpBtn)
                            m_soldierLVUpBtn.SetActive(true);
                        if (null != m_summonBtn)
                            m_summonBtn.SetActive(false);
                    }
                    else
                    {
                        if (UnlockMoudleManager.Instance.Is_SummonUnlock())
                        {
                            if (null != m_soldierEvolutionBtn)
                                m_soldierEvolutionBtn.SetActive(false);
                            if (null != m_soldierLVUpBtn)
                                m_soldierLVUpBtn.SetActive(false);
                            if (null != m_summonBtn)
                                m_summonBtn.SetActive(true);
                        }
                        else
                        {
                            m_canUpgradeSoldierList.Add(m_inBattleSoldiersList[0]);
                            if (null != m_soldierEvolutionBtn)
                                m_soldierEvolutionBtn.SetActive(false);
                            if (null != m_soldierLVUpBtn)
                                m_soldierLVUpBtn.SetActive(true);
                            if (null != m_summonBtn)
                                m_summonBtn.SetActive(false);
                        }
                    }
                }
            }
        }
        transform.FindChild("JumpPagePop").gameObject.SetActive(true);//弹出跳转界面
        preJumpType = jump_type;
        // Unity's string-based Invoke shows the camera half a second later; CloseJumpScreen and
        // OnDisable cancel this pending call.
        Invoke("ShowPopCamera", 0.5f);

        //判断升级完怪兽的弹窗
        if (uiAttachment.Instance.isJustAfterBattle)
        {
            // This flag is cleared whenever a pop-up is actually shown.
            uiAttachment.Instance.isJustAfterBattle = false;
        }
    }

    /// <summary>
    /// Fills the slots Soldier1 to Soldier5 in sorted order, skipping any soldier whose slot isn't
    /// found, then hides the remaining slots up to Soldier5. With three soldiers, Soldier1 to
    /// Soldier3 are filled and Soldier4 and Soldier5 hidden. The background is Head_ plus the rank
    /// number and the icon is element_ plus the element name. The head icon loads with
    /// OnAtlasLoaded as its callback.
    /// </summary>
    private void FillSoldierInfoPanel()
    {
        if (null == m_soldierInfoPanel)
            return;
        int i;
        for (i = 0; i < m_inBattleSoldiersList.Count; i++)
        {
            Transform go = m_soldierInfoPanel.transform.Find("Soldier" + (i + 1));
            if (null != go)
            {
                go.gameObject.SetActive(true);
                go.Find("BG").GetComponent<UISprite>().spriteName = "Head_" + (int)m_inBattleSoldiersList[i].base_attribute.star_rank;
                go.Find("EvolutionIcon").GetComponent<UISprite>().spriteName =  "element_" + m_inBattleSoldiersList[i].base_attribute.ElemetType.ToString();
                go.Find("level").GetComponent<TotemUILabel>().SetText(new TotemString(string.Format("LV{0}", m_inBattleSoldiersList[i].soldier_level)));
                TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(go.Find("Head").GetComponent<UISprite>(), m_inBattleSoldiersList[i].base_attribute.SoldierHeadIcon, OnAtlasLoaded);
            }
        }
        //inactive the unuse sprite btn.
        for (; i < 5; i++)
        {
            Transform go = m_soldierInfoPanel.transform.Find("Soldier" + (i + 1));
            if (null != go)
            {
                go.gameObject.SetActive(false);
            }
        }        
    }
    /// <summary>
    /// Does nothing for a null _sprite; otherwise treats the loaded object as the UISprite. When
    /// item.m_id resolves to a cached object, that object's UIAtlas gets top and right padding
    /// cleared on the sprite named item.m_id. The atlas shader is set to Unlit/Transparent Colored,
    /// and the sprite takes the atlas and its first listed sprite name. The sprite is enabled and
    /// made pixel-perfect even when no atlas was found.
    /// </summary>
    public void OnAtlasLoaded(LoadingItem item, UnityEngine.Object _sprite)
    {
        if (_sprite != null)
        {
            UISprite sprite = (UISprite)(UnityEngine.Object)_sprite;
            if (item != null)
            {
                GameObject go = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);
                if (go != null)
                {
                    UIAtlas atlas = go.GetComponent<UIAtlas>();

                    atlas.GetSprite(item.m_id).paddingTop = 0;
                    atlas.GetSprite(item.m_id).paddingRight = 0;
                    atlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
                    sprite.atlas = atlas;

                    if (atlas.spriteList.Count > 0)
                    {

                        sprite.spriteName = atlas.spriteList[0].name;
                    }
                }
            }

            sprite.enabled = true;
            sprite.MakePixelPerfect();
        }
    }

 
    /// <summary>
    /// 检查对应跳转按钮功能模块是否解锁
    /// </summary>
    public bool CheckCurrentMoudleUnlcok(JUMP_TYPE jump_type)
    {
        // True when at least one target screen for the type is unlocked: the mall for
        // MATERIAL_NOT_ENYOUGH, or any of four soldier or equipment modules for FRIENDLY_REMINDER.
        // ENERGY_NOT_ENYOUGH needs the mall or offline PVP, and UNKNOW matches no case, so it
        // gives false.
        bool unlock = false;
        switch (jump_type)
        {
            case JUMP_TYPE.MATERIAL_NOT_ENYOUGH:
                unlock = UnlockMoudleManager.Instance.isMallUnlock();
                break;
            case JUMP_TYPE.FRIENDLY_REMINDER:
                unlock = UnlockMoudleManager.Instance.isSoldierDetailUnlock() ||
                         UnlockMoudleManager.Instance.isMagicPageUnlock()||
                         UnlockMoudleManager.Instance.isCompoudEquipmentUnlock() ||
                         UnlockMoudleManager.Instance.isEquipmentUnlock();
                break;
            case JUMP_TYPE.ENERGY_NOT_ENYOUGH:
                var unlockMallScreen = UnlockMoudleManager.Instance.isMallUnlock();
                var unlockPvpScreen = UnlockMoudleManager.Instance.isPVPOfflineUnlock();
                unlock = unlockMallScreen || unlockPvpScreen;
                break;
        }
        return unlock;
    }
    /// <summary>
    /// Runs from Invoke and is skipped if the object was disabled in the meantime.
    /// </summary>
    private void ShowPopCamera()
    {
        if(mScreenEnabled)
            m_pop_camera.SetActive(true);
    }
    /// <summary>
    /// The row is chosen by enum value: ENERGY_NOT_ENYOUGH is 2, so its title and content come from
    /// the third row. The helper-name text uses the same id for every type.
    /// </summary>
    private void SetTitleAndContent(JUMP_TYPE junp_type)
    {
        int menuIndex = (int)junp_type;
        m_Title.SetText(new TotemString(mPopScreenText[menuIndex][0], Color.blue));
        m_Content.SetText(new TotemString(mPopScreenText[menuIndex][1], Color.yellow));
        m_Helper_Name.SetText(new TotemString(10000395, Color.green));
    }
    void OnClick(GameObject btn)
    {
        // Hides the gift list on a PVP_Online screen, if one exists, before jumping; the close
        // button does the same.
        GameObject go = GameObject.Find("PVP_Online");
        HLog.Log("go == null? " + (go == null));
        if (go != null)
        {
            PVPScreen pvp = go.GetComponent<PVPScreen>();

            HLog.Log("pvp == null? " + (pvp == null));
            if(pvp!=null)
            {
                pvp.m_GiftListShow.SetActive(false);
            }
        }
        if (FadeBlackScreen.Instance != null)
            FadeBlackScreen.Instance.Show(true);

        // Closes the pages passed to ShowJumpScreenPop before opening the target, so both are not
        // left open together.
        CloseCurrentPage();
        // The name comes from the parent because the listener sits on the highlight child. The
        // mall opens with index 1 for shop, 0 for summon and 2 for power spring. The two soldier
        // buttons read element 0 of the lists filled by ShowJumpScreenPop for FRIENDLY_REMINDER,
        // so that call must have run first.
        switch (btn.transform.parent.name)
        {
            case "btnShop":
                RootScript.Instance.OnOpenMallScreen(1);
                break;
            case "btnSoldierLVUp":
                RootScript.Instance.ShowSoldierDetailInfo(m_canUpgradeSoldierList[0].user_soldier_id, TAG_TYPE.UPGRADE);
                break;
            case "btnSummon":
                if (UnlockMoudleManager.Instance.Is_SummonUnlock() == false)
                {
                    uiAttachment.Instance.ShowUnlockCondition(eGameSystemType.eGST_Summon, eGameMoudleType.eGMT_Summon);
                }
                else
                {
                    RootScript.Instance.OnOpenMallScreen(0);
                }
                break;
            case "btnCompound":
                RootScript.Instance.CompoundScreen.GetComponent<CompoundScreen>().ShowCompoundPageLabel(ITEM_TYPE.ITEM_FORMULA);
                break;
            case "btnSoldierEvolution":
                RootScript.Instance.ShowSoldierDetailInfo(m_canEvolutionSoldierList[0].user_soldier_id, TAG_TYPE.EVOLUTION);
                break;
            case "btnDuel"://单挑页面
                RootScript.Instance.PvPOfflineScreen.SetActive(true);
                break;
            case "btnPowerSpring":
                RootScript.Instance.OnOpenMallScreen(2);  //寻找体力之泉  跳转
                break;

        }
        // The fade is shown before the switch and hidden after it within the same call.
        if (FadeBlackScreen.Instance != null)
            FadeBlackScreen.Instance.Show(false);

        RootScript.Instance.PreScreen = RootScript.SCREEN_STATE.UnKnown;
        m_pop_camera.SetActive(false);
    }

    /// <summary>
    /// Hides the pop-up without jumping; pages in mCloseObjectsList stay open.
    /// </summary>
    void OnBtnCloseClick(GameObject btnClose)
    {
        GameObject go = GameObject.Find("PVP_Online");
        HLog.Log("go == null? " + (go == null));
        if (go != null)
        {
            PVPScreen pvp = go.GetComponent<PVPScreen>();

            HLog.Log("pvp == null? " + (pvp == null));
            if (pvp != null)
            {
                pvp.m_GiftListShow.SetActive(false);
            }
        }

        transform.FindChild("JumpPagePop").gameObject.SetActive(false);
        m_pop_camera.SetActive(false);
    }


    /// <summary>
    /// Every stored page is hidden, and those whose name appears in uiAttachment.prefabNames are
    /// also destroyed. The list itself isn't cleared here; the next ShowJumpScreenPop replaces it.
    /// </summary>
    private void CloseCurrentPage()
    {
        for (int i = 0; i < mCloseObjectsList.Count; i++)
        {
            mCloseObjectsList[i].gameObject.SetActive(false);
            if (uiAttachment.Instance.prefabNames.Contains(mCloseObjectsList[i].gameObject.name))
            {
                Destroy(mCloseObjectsList[i].gameObject);
            }
        }
       
        transform.FindChild("JumpPagePop").gameObject.SetActive(false);

    }

    /// <summary>
    /// Lets outside code close the pop-up: it hides the pop-up and camera and cancels all pending
    /// Invoke calls on this component, including ShowPopCamera.
    /// </summary>
    public void CloseJumpScreen()
    {
        if (transform != null)
        {
            transform.FindChild("JumpPagePop").gameObject.SetActive(false);
        }
        m_pop_camera.SetActive(false);
        CancelInvoke();
    }

    public bool GetScreenEnabelState()
    {
        return mScreenEnabled;
    }

    /// <summary>
    /// Cancelling here stops a pending ShowPopCamera from firing after the object is disabled.
    /// </summary>
    private void OnDisable()
    {
        mScreenEnabled = false;
        CancelInvoke();
    }
}
