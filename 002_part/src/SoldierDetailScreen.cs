/*
 * Drives the soldier detail screen: a paged strip of the player's soldier cards at the top and
 * five tab pages below (detail, upgrade, skill, evolution, equipment) for the card in the centre.
 * Init stores the soldier id list and starts InitCard to build one page of cards. When a drag
 * ends, OnDragFinished maps the centred card to LastUserSoldierId and calls SelectTag, which
 * refreshes the tab badges, swaps pages and runs that page's initialiser. Upgrade, evolution and
 * equipment lists are rebuilt by coroutines started by name. Actions go out through pNet, and the
 * On... reply methods repaint what changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PNet;
using UnityEngine;

/// <summary>
/// Every child is reached by name through transform.Find (Detail, Upgrade, Skill, Evolution,
/// Equipment, Tags, Top, DragPanelParent, ShareConent and the demo templates). The prefab hierarchy
/// is therefore part of this class's contract, and most results are dereferenced at once without
/// null checks.
/// </summary>
internal class SoldierDetailScreen : EventMonoBehavior
{
	/// <summary>
	/// Hidden template scroll panels found in Awake. FillEatList, FillEquipList and
	/// FillEvolutionList clone them into a fresh object named DragPanel whenever a list page is
	/// rebuilt. The templates themselves are only cloned and read for position and scale, never
	/// filled.
	/// </summary>
	private UnityEngine.GameObject m_upgradeDemoDragPanel;
	private UnityEngine.GameObject m_equipDemoDragPanel;
	private UnityEngine.GameObject m_evolutionDemoDragPanel;
	
	/// <summary>
	/// Signature of the parameterless page initialisers that m_TagInitFunList holds and SelectTag
	/// invokes by tab index.
	/// </summary>
	delegate void InitDelegate();
	
	/// <summary>
	/// Background sprite names for an idle tab and the highlighted tab. InitTags highlights tab 0
	/// at start, and SelectTag moves the highlight to the chosen tab.
	/// </summary>
	private const string TAG_SPRITE_NAME = "hero_left_tag";
	private const string TAG_SPRITE_NAME_H = "hero_left_tag_H";
	private const string ITEM_NAME = "item_";
	/// <summary>
	/// Prefix of the ten card slots in the TenCards popup, which are looked up as Soldier_0 to
	/// Soldier_9.
	/// </summary>
	private const string SOLDIER_STRING = "Soldier_";
    /// <summary>
    /// Ten-card reveal popup, looked up again on every OnEnable by SetReferenceObject. The click
    /// handlers and InitTenCardDetail check it for null before use.
    /// </summary>
    private UnityEngine.GameObject m_TenCards = null;

	/// <summary>
	/// Number of tabs; Awake and InitTags both expect children Tags/Tag_0 to Tags/Tag_4.
	/// </summary>
	private const int MAX_TAG_NUM = 5;
	/// <summary>
	/// Text ids for the five tab labels. Entry i labels Tags/Tag_i in InitTags, and SelectTag reads
	/// entry index for the highlighted label, so the order must match the tab objects and the
	/// TAG_TYPE values.
	/// </summary>
	private int[] m_tagIds = { 10000749, 10000016, 10000015, 10000412, 10000304 };
	
	/// <summary>
	/// Horizontal spacing of soldier cards in the top strip. InitCard uses it in its centring
	/// ratio, and OnListCardPress uses it to decide when the strip has been dragged past the end of
	/// a page.
	/// </summary>
	private const float CardDistance = 353.45f;
	/// <summary>
	/// Currently shown tab, Unknown until the first SelectTag. Its integer value indexes m_TagList,
	/// m_InfoScreenList and m_TagInitFunList. AddDemoShip and the ten-card handlers read it to
	/// choose between upgrade and evolution behaviour.
	/// </summary>
	private TAG_TYPE m_CurPageTag = TAG_TYPE.Unknown;
	private float ListY = 160f;
	/// <summary>
	/// Time of the last accepted ten-card summon click. Both summon handlers ignore a click that
	/// comes within one second of it.
	/// </summary>
	private System.DateTime LastClickTime = System.DateTime.Now;
    /// <summary>
    /// Network reply handler for this screen. OnEnable creates it the first time and hands the
    /// existing one to pNet on later enables.
    /// </summary>
    private SoldierDetailCallback m_callBack;
    /// <summary>
    /// Tab object currently drawn as highlighted. SelectTag restores its idle background and label
    /// before moving the highlight to the new tab.
    /// </summary>
    private GameObject m_currTag;
	
	/// <summary>
	/// Tab pages in TAG_TYPE order (Detail, Upgrade, Skill, Evolution, Equipment), filled in Awake.
	/// SelectTag hides all of them and then shows the one at the tab index.
	/// </summary>
	private List<UnityEngine.GameObject> m_InfoScreenList = new List<UnityEngine.GameObject>();
	/// <summary>
	/// Tab buttons Tags/Tag_0 to Tag_4. Entries 2, 3 and 4 carry the skill, evolution and equipment
	/// badges that SelectTag and the page initialisers switch on and off.
	/// </summary>
	private List<UnityEngine.GameObject> m_TagList = new List<UnityEngine.GameObject>();
	/// <summary>
	/// Page initialisers in the same order as m_InfoScreenList, so running entry i refreshes page
	/// i.
	/// </summary>
	private List<InitDelegate> m_TagInitFunList = new List<InitDelegate>();
    /// <summary>
    /// Update sets the render queue of this object's materials to 4000 on every frame.
    /// </summary>
    public GameObject m_Equip = null;
	
	/// <summary>
	/// Ordered user soldier ids that the top strip pages through. Init stores the caller's list
	/// reference itself, and every page and centring calculation indexes into it.
	/// </summary>
	private List<int> m_SavedList;

    /// <summary>
    /// User soldier id of the centred card. Every page reads the soldier data through this id.
    /// </summary>
    private int LastUserSoldierId = 0;
    /// <summary>
    /// Zero-based page of m_SavedList shown in the strip, holding iCardPerPage cards per page.
    /// </summary>
    private int DefaultPageIndex = 0;
	
	/// <summary>
	/// Skill id that pressing the evolution preview skill icon pops up. ShowEvolutionData sets it,
	/// and 0 suppresses the popup.
	/// </summary>
	private int PopUpSoldierSkillId = 0;
	
	//evolution
	private int EvolutionIndex = 0;
	/// <summary>
	/// Candidate partners of the current evolution list; EvolutionIndex is the page of it on
	/// screen. EvoPageDownAction and EvoPageUpAction page through this stored list instead of
	/// picking the candidates again.
	/// </summary>
	private List<int> EvolutionList = null;
    /// <summary>
    /// Weapon, armor and ornament slots of the equipment page, in that order. InitEquipList
    /// highlights the entry at position minus 1.
    /// </summary>
    private List<Transform> m_EquipLeftList = new List<Transform>();

    /// <summary>
    /// Objects waiting to be destroyed. Update destroys one per frame, which spreads over several
    /// frames the cost of clearing the card strip or removing a sold equipment row.
    /// </summary>
    private List<GameObject> m_BackObject = new List<GameObject>();
	
	//upgrade
	private int EatIndex = 0;
    /// <summary>
    /// User soldier ids picked as material: fodder on the upgrade page, or up to three evolution
    /// partners on the evolution page. Both page initialisers clear it, so switching tabs drops the
    /// selection.
    /// </summary>
    private List<int> EatList = new List<int>();
	/// <summary>
	/// Full fodder candidate list last passed to FillEatList, with EatIndex as the page shown. The
	/// eat paging buttons reuse it, and AddDemoShip reads its count for the summon glow.
	/// </summary>
	private List<int> eatList = null;
	/// <summary>
	/// Sum of recycle_exp over the soldiers in EatList. OnEatItemClick keeps it in step, and
	/// ShowLevelUpExp draws it as the preview.
	/// </summary>
	private int TotalExp = 0;
	/// <summary>
	/// Backing field of LastSelectEquipId; 0 means that no equipment is selected.
	/// </summary>
	private int m_lastEquipId = 0;
	/// <summary>
	/// Page of EquipList currently shown; FillEquipList clamps it into range.
	/// </summary>
	private int EquipIndex = 0;
	/// <summary>
	/// Equipment ids last passed to FillEquipList, reused by the equipment paging buttons.
	/// </summary>
	private List<int> EquipList = null;

    /// <summary>
    /// Purchase confirmation popup built by InitPurchaseBox. Confirming or cancelling destroys it.
    /// </summary>
    private GameObject m_purchaseBox;
    private int diamond_up;

	/// <summary>
	/// Selected equipment id on the equipment page. Setting it also updates the buttons on the
	/// right: a positive id shows the sell, strengthen and equip buttons, and 0 hides all three.
	/// That is why Awake, InitEquipList and OnSellEquip assign through this property rather than
	/// the field.
	/// </summary>
	private int LastSelectEquipId{
		get{
			return m_lastEquipId;
		}
		set{
			m_lastEquipId = value;
			if(m_lastEquipId > 0){
				this.transform.Find("Equipment/Right/EquipsList/SellBtn").gameObject.SetActive(true);
                this.transform.Find("Equipment/Right/EquipsList/StrenghBtn").gameObject.SetActive(true);
                UnityEngine.GameObject equipbtn = this.transform.Find("Equipment/Right/EquipsList/EquipBtn").gameObject;
                equipbtn.SetActive(true);
                EquipMapEnhanceTemplate emet = GameController.Instance.GetLocalPlayer().GetEquipMapByPos(m_lastEquipId);
                UserEquipmentInfo uei = DataSaver.GetEquipInfo(m_lastEquipId);
                // An item counts as worn only when its map entry exists and it records a wearer.
                // The label then reads as unequip only if that wearer really holds this id in its
                // armor, ornament or weapon slot. Otherwise the mismatch is logged and the equip
                // label is shown.
                if( emet != null && uei.user_soldier_id > 0 )
                {
                    SoldierBaseInfo sbi = DataSaver.GetSoldierBaseInfo(uei.user_soldier_id);
                    if(sbi.armoruId == m_lastEquipId
                        || sbi.ornamentuId == m_lastEquipId
                        || sbi.weaponuId == m_lastEquipId)
                    {
                        equipbtn.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000306));//unequip
                    }
                    else
                    {
                        HLog.LogError("error equip data:" + m_lastEquipId);
                        equipbtn.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000304));
                    }
                    
                }else{
                    //equip
                    equipbtn.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000304));
                }
			}else {
                UnityEngine.GameObject obj = this.transform.Find("Equipment/Right/EquipsList/EquipBtn").gameObject;
                obj.SetActive(false);
				this.transform.Find("Equipment/Right/EquipsList/SellBtn").gameObject.SetActive(false);
                this.transform.Find("Equipment/Right/EquipsList/StrenghBtn").gameObject.SetActive(false);
			}
		}
	}
	
    /// <summary>
    /// Caches the five hidden pages and their initialisers, the three equipment slots and the five
    /// tabs, then sets the fixed label texts and wires every button to its handler. The page list
    /// and the delegate list are filled in the same order, which must match TAG_TYPE. Each path
    /// must exist in the prefab, because most lookups are dereferenced straight away.
    /// </summary>
    void Awake()
	{		
		GameObject detail = this.transform.Find("Detail").gameObject;
		detail.SetActive(false);
		GameObject upgrade = this.transform.Find("Upgrade").gameObject;
		upgrade.SetActive(false);
		GameObject skill = this.transform.Find("Skill").gameObject;
		skill.SetActive(false);
		GameObject evolution = this.transform.Find("Evolution").gameObject;
		evolution.SetActive(false);
		GameObject equipment = this.transform.Find("Equipment").gameObject;
		equipment.SetActive(false);
		m_InfoScreenList.Add(detail);
		m_InfoScreenList.Add(upgrade);
		m_InfoScreenList.Add(skill);
		m_InfoScreenList.Add(evolution);
		m_InfoScreenList.Add(equipment);
		
		m_TagInitFunList.Add(new InitDelegate(InitDetailPage));
		m_TagInitFunList.Add(new InitDelegate(InitUpgradePage));
		m_TagInitFunList.Add(new InitDelegate(InitSkillPage));
		m_TagInitFunList.Add(new InitDelegate(InitEvolutionPage));
		m_TagInitFunList.Add(new InitDelegate(InitEquipPage));
		
		Transform equipLeft = this.transform.Find("Equipment/Left/Equip/Weapon");
		m_EquipLeftList.Add(equipLeft);
		equipLeft = this.transform.Find("Equipment/Left/Equip/Armor");
		m_EquipLeftList.Add(equipLeft);
		equipLeft = this.transform.Find("Equipment/Left/Equip/Ornament");
		m_EquipLeftList.Add(equipLeft);
		
		// Tabs are named Tag_0 to Tag_4. OnSelectTagClick later reads the last digit of this name
		// as the tab index.
		for (int i = 0; i < MAX_TAG_NUM; ++i)
		{
			string tagPath = string.Format("Tags/Tag_{0}", i);
			m_TagList.Add(this.transform.Find(tagPath).gameObject);
		}
		m_CurPageTag = TAG_TYPE.Unknown;
		
		// Title and card-template labels are set once here; the cloned cards inherit the
		// template's ready label.
		this.transform.Find("Top/Label_Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000726));
		this.transform.Find("VerticalSoldierDemo/Ready/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000742));
		
		// Navigation buttons in the top bar: back to the barrack screen and back to the soldier
		// list.
		GameObject toBarrack = this.transform.Find("Top/Anchor/ToBarrack").gameObject;
		if (null != toBarrack)
		{
			toBarrack.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000740));
			UIEventListener.Get(toBarrack).onClick = OnToBarrackClick;
		}
		
		GameObject toSoldierList = this.transform.Find("Top/Anchor/ToSoldierList").gameObject;
		if (null != toSoldierList)
		{
			toSoldierList.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000725));
			UIEventListener.Get(toSoldierList).onClick = OnToSoldierListClick;
		}
		
		InitTags();
		
		// The close button returns to the main screen through OnClose.
		Transform closeBtn = this.transform.Find("Top/Button");
		if (null != closeBtn)
		{
			UIEventListener.Get(closeBtn.gameObject).onClick = OnClose;
		}
		
		this.transform.Find("Detail/Right/Equipment/Equip_lab").GetComponent<TotemUILabel>().SetText(new TotemString(10000304));
		this.transform.Find("Detail/Right/Skill/Skill_lab").GetComponent<TotemUILabel>().SetText(new TotemString(10000015));
		this.transform.Find("Detail/Left/Power_name").GetComponent<TotemUILabel>().SetText(new TotemString(10000738));
		this.transform.Find("Upgrade/Right/Tips_1").GetComponent<TotemUILabel>().SetText(new TotemString(36000167));
		
		// The ContentContainer on each detail skill slot holds the skill id that FillSkill writes.
		// OnDetailSkillClick reads it back to know which skill was tapped.
		Transform detailSkill = this.transform.Find("Detail/Right/Skill/Skill_0");
		detailSkill.gameObject.AddComponent<ContentContainer>();
		UIEventListener.Get(detailSkill.gameObject).onClick = OnDetailSkillClick;
		detailSkill = this.transform.Find("Detail/Right/Skill/Skill_1");
		detailSkill.gameObject.AddComponent<ContentContainer>();
		UIEventListener.Get(detailSkill.gameObject).onClick = OnDetailSkillClick;
		
		// Colliders are enabled so each detail equipment slot can be clicked. A click opens the
		// equipment tab preset to that slot's position.
		Transform detailEquip = this.transform.Find("Detail/Right/Equipment/Weapon");
		detailEquip.GetComponent<BoxCollider>().enabled = true;
		UIEventListener.Get(detailEquip.gameObject).onClick = OnDetailWeaponClick;
		detailEquip = this.transform.Find("Detail/Right/Equipment/Armor");
		detailEquip.GetComponent<BoxCollider>().enabled = true;
		UIEventListener.Get(detailEquip.gameObject).onClick = OnDetailArmorClick;
		detailEquip = this.transform.Find("Detail/Right/Equipment/Ornament");
		detailEquip.GetComponent<BoxCollider>().enabled = true;
		UIEventListener.Get(detailEquip.gameObject).onClick = OnDetailTrinketClick;
		
		this.transform.Find("Upgrade/Left/Describe").GetComponent<TotemUILabel>().SetText(new TotemString(10000755));
		this.transform.Find("Upgrade/Right/Tips").GetComponent<TotemUILabel>().SetText(new TotemString(10000757));
		
		// The fodder filter button on the upgrade page. Its label is set again further down to
		// reflect the saved filter.
		GameObject selectBtn = this.transform.Find("Upgrade/Right/SelectBtn").gameObject;
		if (null != selectBtn)
		{
			UIEventListener.Get(selectBtn).onClick = OnSelectAboveBlueClick;
			selectBtn.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000745, UnityEngine.Color.yellow));
		}
		
		GameObject upgradeBtn = this.transform.Find("Upgrade/Right/UpgradeBtn").gameObject;
		if (null != upgradeBtn)
		{
			upgradeBtn.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000016));
		}
		
		this.transform.Find("Skill/NoSkillTips").GetComponent<TotemUILabel>().SetText(new TotemString(10000836));
		this.transform.Find("Skill/Left/Describe").GetComponent<TotemUILabel>().SetText(new TotemString(10000764));
		
		GameObject skillUpgradeBtn = this.transform.Find("Skill/Right/UpgradeBtn/Button").gameObject;
		if (null != skillUpgradeBtn)
		{
			UIEventListener.Get(skillUpgradeBtn).onClick = OnSkillUpgradeClick;
			skillUpgradeBtn.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000016));
		}
		
		// Skill slots on the skill page carry their skill id in a ContentContainer, which
		// OnSkillSkillClick reads.
		Transform skillLeft = this.transform.Find("Skill/Left/Skill_0");
		skillLeft.gameObject.AddComponent<ContentContainer>();
		UIEventListener.Get(skillLeft.gameObject).onClick = OnSkillSkillClick;
		skillLeft = this.transform.Find("Skill/Left/Skill_1");
		skillLeft.gameObject.AddComponent<ContentContainer>();
		UIEventListener.Get(skillLeft.gameObject).onClick = OnSkillSkillClick;
		
		this.transform.Find("Evolution/Left/Describe").GetComponent<TotemUILabel>().SetText(new TotemString(10000755));
		this.transform.Find("Evolution/Right/Tips").GetComponent<TotemUILabel>().SetText(new TotemString());
		this.transform.Find("Evolution/Right/Tips_1").GetComponent<TotemUILabel>().SetText(new TotemString(10000768));
		
		// The evolve button starts hidden on each page init and is shown by OnEvolutionItemClick
		// once three partners are picked.
		GameObject evolutionBtn = this.transform.Find("Evolution/Right/Button").gameObject;
		if (null != evolutionBtn)
		{
			UIEventListener.Get(evolutionBtn).onClick = OnHeroEvolutionClick;
			evolutionBtn.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000412));
		}
		
		this.transform.Find("Equipment/Left/Describe").GetComponent<TotemUILabel>().SetText(new TotemString(10000770));
		this.transform.Find("Equipment/Left/Power_name").GetComponent<TotemUILabel>().SetText(new TotemString(10000738));
		this.transform.Find("Equipment/Right/EquipsList/Equip_lab").GetComponent<TotemUILabel>().SetText(new TotemString(10000770));
		
		// Buttons of the equipment list panel. The LastSelectEquipId setter controls whether they
		// are visible.
		GameObject sellBtn = this.transform.Find("Equipment/Right/EquipsList/SellBtn").gameObject;
		if (null != sellBtn)
		{
			UIEventListener.Get(sellBtn).onClick = OnSellEquipmentClick;
			sellBtn.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000772));
		}
		
		GameObject strenghBtn = this.transform.Find("Equipment/Right/EquipsList/StrenghBtn").gameObject;
		if (null != strenghBtn)
		{
			UIEventListener.Get(strenghBtn).onClick = OnGotoImproveEquipUIClick;
			strenghBtn.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000313));
		}
		
		GameObject equipBtn = this.transform.Find("Equipment/Right/EquipsList/EquipBtn").gameObject;
		if (null != equipBtn)
		{
			UIEventListener.Get(equipBtn).onClick = OnInstallEquipmentClick;
			equipBtn.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000304));
		}
		
		// Buttons on the strengthen panel that lead elsewhere when the player lacks stones or
		// gold.
		GameObject stoneBtn = this.transform.Find("Equipment/Right/Improved/CostItems/CostStone/Button").gameObject;
		if (null != stoneBtn)
		{
			UIEventListener.Get(stoneBtn).onClick = OnWinStrongStoneClick;
			stoneBtn.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000779, UnityEngine.Color.yellow));
			stoneBtn.transform.parent.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(36000171));
		}
		
		GameObject goldBtn = this.transform.Find("Equipment/Right/Improved/CostItems/CostGold/Button").gameObject;
		if (null != goldBtn)
		{
			UIEventListener.Get(goldBtn).onClick = OnWinGoldClick;
			goldBtn.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000780, UnityEngine.Color.yellow));
			goldBtn.transform.parent.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(36000172));
		}
		
		// The strengthen and back buttons of the strengthen panel.
		GameObject improveBtn = this.transform.Find("Equipment/Right/Improved/Button/Button").gameObject;
		if (null != improveBtn)
		{
			UIEventListener.Get(improveBtn).onClick = OnImprovedEquipClick;
			improveBtn.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000313));
		}
		
		GameObject backBtn = this.transform.Find("Equipment/Right/Improved/BackButton").gameObject;
		if (null != backBtn)
		{
			UIEventListener.Get(backBtn).onClick = OnImprovEquipBackClick;
			backBtn.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000638));
		}
		
		// Slot ids 1, 2 and 3 are cast to EQUIP_POSITION in OnEquipLeftClick, so they must match
		// the weapon, armor and accessories values of that enum.
		Transform equipSlot = this.transform.Find("Equipment/Left/Equip/Weapon");
		ContentContainer slotContainer = equipSlot.gameObject.AddComponent<ContentContainer>();
		slotContainer.id = 1;
		UIEventListener.Get(equipSlot.gameObject).onClick = OnEquipLeftClick;
		equipSlot = this.transform.Find("Equipment/Left/Equip/Armor");
		slotContainer = equipSlot.gameObject.AddComponent<ContentContainer>();
		slotContainer.id = 2;
		UIEventListener.Get(equipSlot.gameObject).onClick = OnEquipLeftClick;
		equipSlot = this.transform.Find("Equipment/Left/Equip/Ornament");
		slotContainer = equipSlot.gameObject.AddComponent<ContentContainer>();
		slotContainer.id = 3;
		UIEventListener.Get(equipSlot.gameObject).onClick = OnEquipLeftClick;
		
		// Assigning through the property hides the sell, strengthen and equip buttons until an
		// item is selected.
		LastSelectEquipId = 0;
		
		// The select button label reflects the saved eat filter, which OnSelectAboveBlueClick
		// toggles.
		if (GameUISettings.Instance.eEatByQuality == eDatePickType.DPT_ALL)
		{
			this.transform.Find("Upgrade/Right/SelectBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000743, UnityEngine.Color.yellow));
		}
		else
		{
			this.transform.Find("Upgrade/Right/SelectBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000744, UnityEngine.Color.yellow));
		}
		
		// When a drag on the soldier strip ends, OnDragFinished switches the shown soldier to the
		// card that ended up in the centre.
		UIScrollView cardPanel = this.transform.Find("DragPanelParent/DragPanel").GetComponent<UIScrollView>();
		if (null != cardPanel)
		{
			UICenterOnChild centerOp = cardPanel.transform.GetComponentInChildren<UICenterOnChild>();
			centerOp.onFinished = OnDragFinished;
		}
		
		// Page indicators for the three paged lists, which CheckDragArrowState shows as
		// current/total.
		EatPageShow = this.transform.Find("Upgrade/Right/Page").gameObject;
		EvolutionPageShow = this.transform.Find("Evolution/Right/Page").gameObject;
		EquipPageShow = this.transform.Find("Equipment/Right/EquipsList/Page").gameObject;
		
		// Templates that the Fill... coroutines clone for every list rebuild.
		m_upgradeDemoDragPanel = this.transform.Find("Upgrade/Right/DemoDragPanel").gameObject;
		m_equipDemoDragPanel = this.transform.Find("Equipment/Right/EquipsList/DemoDragPanel").gameObject;
		m_evolutionDemoDragPanel = this.transform.Find("Evolution/Right/DemoDragPanel").gameObject;
	}
	
	/// <summary>
	/// Closes the ten-card reveal when OK is pressed.
	/// </summary>
	void OnOKClick(UnityEngine.GameObject go)
    {
        if(null != go && null != m_TenCards)
        {
            m_TenCards.SetActive(false);
        }        
    }

    /// <summary>
    /// Repeat button of the reveal. It hides the reveal and starts another paid summon that fits
    /// the current tab: normal on the upgrade tab, evolution on the evolution tab. On any other tab
    /// it only closes the reveal.
    /// </summary>
    void OnTenCardOncemoreClick(UnityEngine.GameObject go)
    {
        if (null != m_TenCards)
        {
            m_TenCards.SetActive(false);
        }

        if (m_CurPageTag == TAG_TYPE.UPGRADE)
        {
            HLog.LogError("[CTX]--------- OnTenCardSummonClick");
            OnTenCardSummonClick(go);
        }
        else if (m_CurPageTag == TAG_TYPE.EVOLUTION)
        {
            HLog.LogError("[CTX]--------- OnEvolutionTenCardClick");
            OnEvolutionTenCardClick(go);
        }
    }

    /// <summary>
    /// Hides all ten card slots and the button row so that TenCardDisplay can reveal them one by
    /// one. It assumes m_TenCards is set.
    /// </summary>
    void SetTenCardActiveFalse()
    {
        for (int i = 0; i < 10; ++i)
        {
            string str = SOLDIER_STRING + i;
            m_TenCards.transform.FindChild(str).gameObject.SetActive(false);
        }
        m_TenCards.transform.FindChild("Btn").gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills the ten card slots from a summon result in random order. It draws distinct random
    /// positions until it has one per soldier, takes the soldiers in the drawn order, renders at
    /// most ten into the Soldier_i slots and starts the reveal. For example, with ten soldiers and
    /// draws 3, 7, 0, slot 0 gets soldiers[3] and slot 1 gets soldiers[7].
    /// </summary>
    public void InitTenCardDetail( List<SoldierBaseInfo> soldiers )
    {
        if (null == m_TenCards)
            return;

        List<SoldierBaseInfo> temps = new List<SoldierBaseInfo>();        
        List<int> randoms = new List<int>();            
        while(randoms.Count < soldiers.Count)
	    {
            // The int overload excludes the upper bound, so the drawn positions are 0 to 9.
            int pos = UnityEngine.Random.RandomRange(0, 10);

            if(!randoms.Contains(pos))
            {
		        randoms.Add(pos);                
            }  
	    }

        for( int i = 0; i < randoms.Count; ++i)
        {
            temps.Add(soldiers[randoms[i]]);
        }    

        if (null != m_TenCards)
        {
            for(int i = 0; i < temps.Count; ++i)
            {
                if(i < 10)
                {
                    string temp = SOLDIER_STRING+i;
                    GameObject go = m_TenCards.transform.FindChild(temp).gameObject;
                    InitItem(go ,temps[i]);
                }
            }

            StartCoroutine(TenCardDisplay());
        }
    }

    /// <summary>
    /// Shows the popup with every card hidden, then flies the cards in one at a time. Each slot is
    /// activated, its scale and position tweens are reset and restarted with the card sound, and
    /// half a second later its quality effect is switched on. Ten cards take five seconds before
    /// the button row appears. OnDisable ends it through StopAllCoroutines.
    /// </summary>
    IEnumerator TenCardDisplay()
    {
        if (null != m_TenCards)
        {
            m_TenCards.SetActive(true);

            SetTenCardActiveFalse();
            
            for (int i = 0; i < 10; i ++)
            {
                string str = SOLDIER_STRING + i;

                TweenScale m_tweenScale = m_TenCards.transform.FindChild(str).GetComponent<TweenScale>();
                TweenPosition m_tweenPos = m_TenCards.transform.FindChild(str).GetComponent<TweenPosition>();

                m_TenCards.transform.FindChild(str).gameObject.SetActive(true);
                GameController.Instance.PlayUISoundCardFly();

                // Tweens are reset before being enabled so that a repeated reveal plays from the
                // start instead of staying at the end pose.
                m_tweenScale.ResetToBeginning();
                m_tweenPos.ResetToBeginning();

                m_tweenPos.enabled = true;
                m_tweenScale.enabled = true;

                yield return new WaitForSeconds(0.5f);
                m_TenCards.transform.FindChild(str).Find("cardlevelFX").gameObject.SetActive(true);
            }
            m_TenCards.transform.FindChild("Btn").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Renders one summoned soldier onto a reveal card from its base template. It sets the head
    /// icon (loaded asynchronously through OnAtlasLoaded), name, quality frame, attack-type icon,
    /// power, element logo, up to five stars and the tint of the quality effect. An unknown
    /// soldier_id only logs an error and leaves the card as it was.
    /// </summary>
    void InitItem( GameObject go, SoldierBaseInfo sb )
    {
        int id = sb.soldier_id;
        
        SoldierBaseAttributeTemplate sbt = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(id);
        
        if (null != sbt)
        {
            // Power is previewed at level 1. Each skill present in the template counts at level 1,
            // and a missing skill counts at level 0.
            int skilllv1 = 0;
            int skilllv2 = 0;
            if (sbt.skill_id_1 > 0)
            {
                skilllv1 = 1;
            }

            if (sbt.skill_id_2 > 0)
            {
                skilllv2 = 1;
            }

            int power = (int)SoldierAttribute.GetPower(sbt.ID, 1, skilllv1, skilllv2, 0, 0, 0, 0, 0, 0);
            
            UISprite icon = go.transform.FindChild("Icon/Icon").GetComponent<UISprite>();
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(icon, sbt.SoldierHeadIcon, OnAtlasLoaded);

            go.transform.FindChild("NameLab").GetComponent<TotemUILabel>().SetText(new TotemString(sbt.soldier_name_ID, UnityEngine.Color.yellow));            
            go.transform.FindChild("Bkg_Selected").GetComponent<UISprite>().spriteName = "Head_" + (int)sbt.star_rank;
            
            UISprite attType = go.transform.FindChild("Attack_Type").GetComponent<UISprite>();
            attType.spriteName = "icon_attack" + sbt.attack_type.GetHashCode();
            // MakePixelPerfect sizes the icon to its sprite, and the size is then scaled to 73% so
            // the icon fits the card.
            attType.MakePixelPerfect();
            Vector3 topScal = attType.transform.localScale;
            topScal = topScal * 0.73f;
            attType.transform.localScale = topScal;                        

            // The effect tint starts fully transparent, so qualities not listed below show no
            // tint. The listed qualities get rising alpha, from 0.2 for green to 0.8 for orange.
            UnityEngine.Color fxColor = new UnityEngine.Color();
            fxColor.a = 0;
            fxColor.b = 0;
            fxColor.g = 0;
            fxColor.r = 0;
            if(sbt.star_rank == ItemQuality.Quality_green)
            {
                fxColor = new UnityEngine.Color((float)73/255, (float)210/255, (float)79/255, 0.2f);
            }else if(sbt.star_rank == ItemQuality.Quality_blue)
            {
                fxColor = new UnityEngine.Color((float)0/255, (float)92/255, (float)156/255, 0.4f);
            }else if(sbt.star_rank == ItemQuality.Quality_purple)
            {
                fxColor = new UnityEngine.Color((float)171/255, (float)43/255, (float)151/255, 0.6f);
            }
            else if(sbt.star_rank == ItemQuality.Quality_orange)
            {
                fxColor = new UnityEngine.Color((float)186/255, (float)87/255, (float)23/255, 0.8f);
            }
            
            ParticleSystem cardleveldown = go.transform.Find("cardlevelFX/cardleveldown").GetComponent<ParticleSystem>();
            ParticleSystem cardlevelleft = go.transform.Find("cardlevelFX/cardlevelleft").GetComponent<ParticleSystem>();
            ParticleSystem cardlevelright = go.transform.Find("cardlevelFX/cardlevelright").particleSystem;
            ParticleSystem cardlevelup = go.transform.Find("cardlevelFX/cardlevelup").particleSystem;
            
            if(null != cardleveldown)
            {
                cardleveldown.startColor = fxColor;      
            }

            if(null != cardlevelleft)
            {
                cardlevelleft.startColor = fxColor;
            }

            if(null != cardlevelright)
            {
                cardlevelright.startColor = fxColor;
            }

            if(null != cardlevelup)
            {
                cardlevelup.startColor = fxColor;
            }
            
            // The effect stays off here; TenCardDisplay switches it on half a second after the
            // card flies in.
            go.transform.Find("cardlevelFX").gameObject.SetActive(false);

            TotemUILabel _lvLabel = go.transform.FindChild("Level").GetComponent<TotemUILabel>();
            _lvLabel.SetText(new TotemString(new TotemString(10000738).GetSystemString() + power));
                
            int star = sbt.star_count;      
            uiAttachment.Instance.ShowFireWindWaterEarthLogo(id, go.transform.FindChild("EvolutionIcon").GetComponent<UISprite>());
            
            // Star i is enabled while i is below star_count. For example, star_count 3 shows
            // Icon_Start0 to Icon_Start2 and hides the other two.
            for (int j = 0; j < 5; j++)
            {
                UISprite star_sp = go.transform.FindChild("Icon_StarLevel/Icon_Start" + j).GetComponent<UISprite>();
                if (j < star)
                {
                    star_sp.enabled = true;
                }
                else
                {
                    star_sp.enabled = false;
                }
            }                        
        }
        else
        {
            HLog.LogError("unexist hero!");
        }
    }

    /// <summary>
    /// Finds the TenCards popup under the scene object "View Popup_2", sets its button texts and
    /// wires the OK and repeat buttons. It runs on every enable. If the popup is not found,
    /// m_TenCards keeps whatever it held before.
    /// </summary>
    void SetReferenceObject()
    {
        GameObject go = GameObject.Find( "View Popup_2" );
        if(null != go)
        {
            Transform transform = go.transform.Find("TenCards");
            if(null != transform)
            {
                m_TenCards = transform.gameObject;
            }
        }

        if(null != m_TenCards)
        {
            m_TenCards.transform.FindChild("Btn/Label").GetComponent<TotemUILabel>().SetText(string.Empty);
            m_TenCards.transform.FindChild("Btn/Ok/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000167));
            m_TenCards.transform.FindChild("Btn/ToBarracks/Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000174));
            UIEventListener.Get(m_TenCards.transform.FindChild("Btn/Ok").gameObject).onClick = OnOKClick;
            UIEventListener.Get(m_TenCards.transform.FindChild("Btn/ToBarracks").gameObject).onClick = OnTenCardOncemoreClick; 
        }
    }

    /// <summary>
    /// Marks this as the current screen, reattaches the ten-card popup, makes sure the network
    /// callback is in place and refreshes the barrack badge.
    /// </summary>
    void OnEnable()
    {
        RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.SOLDIER_DETAIL;

        SetReferenceObject();

        if (null == m_callBack)
        {
            m_callBack = new SoldierDetailCallback(this);
        }
        else
        {
            pNet.Instance.SetCallback (m_callBack);
        }
        this.BarrackTally();
    }
    
    /// <summary>
    /// Starts the tutorial manager and posts tutorial id 13 for this screen. SelectTag triggers
    /// this half a second after every tab change.
    /// </summary>
    public void TutorialPostMessage()
    {
        HLog.Log("----------------SOLDIER_DETAIL------TutorialPostMessage----------");
        int m_tutorialID = 13;
        NewTutorialManager.Instance.StartTutorial();
        PostMessage(new TutorialScreenEvent(m_tutorialID));
    }
    	    
    /// <summary>
    /// Stops every coroutine of this behaviour, including pending list fills and the reveal, and
    /// resets the player's count of new soldiers.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
        GameController.Instance.NewSoldierCount = 0;
    }

	/// <summary>
	/// Destroys at most one queued object per frame from m_BackObject. An entry that has already
	/// been destroyed is simply removed from the queue.
	/// </summary>
	void Update()
	{
		if(m_BackObject.Count > 0){
			GameObject g = m_BackObject[0];
			if(null!= g)
			{
			    Destroy(g);
			}
			
			m_BackObject.Remove(g);
		}
        TotemTools.SetMaterialRenderQueue(m_Equip.transform, 4000);
	}
    
    /// <summary>
    /// Labels the five tabs with a colour tag prefix followed by their text id, highlights tab 0
    /// and routes all tab clicks to OnSelectTagClick. GetLabelPlainText strips a fixed
    /// eight-character prefix, which is the length of this tag.
    /// </summary>
    void InitTags()
    {
        GameObject t;
        for (int i = 0; i < MAX_TAG_NUM; ++ i)
        {
            t = this.transform.Find("Tags/Tag_" + i).gameObject;
            if (null != t)
            {
                if ( 0 == i )
                {
                    m_currTag = t;
                    m_currTag.transform.Find("Background").GetComponent<UISprite>().spriteName = TAG_SPRITE_NAME_H;
                }
                t.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString("[b87e1d]") + new TotemString(m_tagIds[i]));
                UIEventListener.Get(t).onClick = OnSelectTagClick;
            }
        }
    }
    
    /// <summary>
    /// Hides this screen and shows the barrack screen. Nothing happens when RootScript has no
    /// instance.
    /// </summary>
    void OnToBarrackClick(UnityEngine.GameObject go)
    {
        if( null != RootScript.Instance )
        {
            this.gameObject.SetActive(false);
            RootScript.Instance.BarrackScreen.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the mall screen at index 0 when summoning is unlocked. Otherwise it shows the unlock
    /// condition and stays on this screen.
    /// </summary>
    void OnToSummonClick(UnityEngine.GameObject go)
    {
        if(false == UnlockMoudleManager.Instance.Is_SummonUnlock())
        {
            uiAttachment.Instance.ShowUnlockCondition(eGameSystemType.eGST_Summon, eGameMoudleType.eGMT_Summon);
            return;
        }

        if( null != RootScript.Instance )
        {
            this.gameObject.SetActive(false);
            RootScript.Instance.OnOpenMallScreen(0);
        }
    }

    /// <summary>
    /// Normal ten-card summon button. A click within one second of the last accepted click is
    /// ignored. With enough CARD_DIAMOND currency for summon cost 0, it asks for confirmation in
    /// the purchase box, whose confirm button sends the request. Otherwise it opens the mall.
    /// </summary>
    void OnTenCardSummonClick(UnityEngine.GameObject go)
    {
        TimeSpan _inter = DateTime.Now - LastClickTime;
        if (_inter.TotalSeconds > 1)
        {
			LastClickTime = DateTime.Now;
			int moneyCount = GameController.Instance.GetLocalPlayer().PNetPlayer.GetMoney ((PRODUCT_TYPE)(PNetPacket.PRODUCT_TYPE.CARD_DIAMOND));

			if (moneyCount >= uiAttachment.Instance.GetSummonTypeCost (0)) 
			{
				InitPurchaseBox(uiAttachment.Instance.GetSummonTypeCost(0));
			}
			else {
                uiAttachment.Instance.ToMall();
			}
		}
    }

    /// <summary>
    /// Shows the loading indicator and requests a normal ten-card summon. The reply arrives in
    /// OnTenCardRepone.
    /// </summary>
    void SendTenCardSummon()
    {
        HLog.Log("Send Ten Card Request");

        if (null != LoadingNotify.Instance)
        {   
            LoadingNotify.Instance.Show(true);
        }
		PNet.pNet.Instance.SendTenCardRequest(0);
    }

    /// <summary>
    /// Requests the evolution ten-card summon for the current soldier. The request type is
    /// star_rank minus 2, the same key the cost table uses, so a soldier whose rank value is 4
    /// sends type 2.
    /// </summary>
    void SendEvolutionTenCardSummon()
    {
        HLog.Log("Send Evolution Ten Card Request");

        SoldierAttribute attribute = DataSaver.GetSoldierAttribute(LastUserSoldierId);
        int summonType = (int)attribute.base_attribute.star_rank - 2;

        if (null != LoadingNotify.Instance)
        {   
            LoadingNotify.Instance.Show(true);
        }
        PNet.pNet.Instance.SendEvolutionTenCardRequest(summonType);
    }

    /// <summary>
    /// Evolution ten-card button, with the same one-second debounce as the normal summon. The cost
    /// is looked up in m_evolution_ten_card_cost_infos under star_rank minus 2. Too little currency
    /// opens the mall instead of the purchase box.
    /// </summary>
    void OnEvolutionTenCardClick(UnityEngine.GameObject go)
    {
        TimeSpan _inter = DateTime.Now - LastClickTime;
        if (_inter.TotalSeconds > 1)
        {
			LastClickTime = DateTime.Now;

            SoldierAttribute attribute = DataSaver.GetSoldierAttribute(LastUserSoldierId);
            int summonType = (int)attribute.base_attribute.star_rank - 2;
			int moneyCount = GameController.Instance.GetLocalPlayer().PNetPlayer.GetMoney ((PRODUCT_TYPE)(PNetPacket.PRODUCT_TYPE.CARD_DIAMOND));
            HLog.LogError("[CTX]--------- soldier quality: " + summonType
                + " money: " + moneyCount
                + " cost: " + uiAttachment.Instance.m_evolution_ten_card_cost_infos[summonType]);
            if (moneyCount < uiAttachment.Instance.m_evolution_ten_card_cost_infos[summonType])
            {
                uiAttachment.Instance.ToMall();
			}
			else {
                InitPurchaseBox(uiAttachment.Instance.m_evolution_ten_card_cost_infos[summonType]);
			}
        }
    }

    /// <summary>
    /// Leaves this screen for the compound screen; it is the equipment list's compound shortcut.
    /// </summary>
    void ToCompoundClick(UnityEngine.GameObject go)
    {
        this.gameObject.SetActive(false);
        if( null != RootScript.Instance )
        {
            RootScript.Instance.CompoundScreen.SetActive(true);
        }
    }
    
    /// <summary>
    /// Leaves this screen for the instance screen; it is the equipment list's instance shortcut.
    /// </summary>
    void ToInstanceClick(UnityEngine.GameObject go)
    {
        this.gameObject.SetActive(false);
        if( null != RootScript.Instance )
        {
            RootScript.Instance.InsanceScreenShow();
        }
    }
    
    /// <summary>
    /// Opens the PVE screen and stores this screen as its FormScreen.
    /// </summary>
    void OnToPVEClick(UnityEngine.GameObject go)
    {
        this.gameObject.SetActive(false);
        if( null != RootScript.Instance )
        {
            if(null != RootScript.Instance.m_pveAnchor)
            {
                PVEScreen ps = RootScript.Instance.m_pveAnchor.GetComponent<PVEScreen>();
                ps.FormScreen = RootScript.SCREEN_STATE.SOLDIER_DETAIL;
                
                RootScript.Instance.m_pveAnchor.SetActive(true);
            }
        }
    }
    
    /// <summary>
    /// Opens the jump popup for the not-enough-material case, passing this screen object in its
    /// list.
    /// </summary>
    void OnWinStrongStoneClick(UnityEngine.GameObject go)
    {
        HLog.Log("~~Win Strong Stone~~~");
        List<GameObject> objlists = new List<GameObject>();
        objlists.Add(this.gameObject);
        JumpScreenPop.Instance.ShowJumpScreenPop(JumpScreenPop.JUMP_TYPE.MATERIAL_NOT_ENYOUGH, objlists);

        return;
    }
    
    /// <summary>
    /// Opens the quick gold purchase panel when RootScript exists.
    /// </summary>
    void OnWinGoldClick(UnityEngine.GameObject go)
    {
        if (RootScript.Instance != null) {
            RootScript.Instance.FastBuyGold.SetActive(true);      
			return;
		}    
    }
    
    /// <summary>
    /// Hides this screen and shows SoldierListScreen under "UI Root (2D)".
    /// </summary>
    void OnToSoldierListClick(UnityEngine.GameObject go)
    {
        if( null != RootScript.Instance )
        {
            this.gameObject.SetActive(false);
            GameObject Root = GameObject.Find("UI Root (2D)");
            if (null != Root)
			{
			    GameObject slsc = Root.transform.Find("SoldierListScreen").gameObject;
			    slsc.SetActive(true);
			}
        }
    }
    
    /// <summary>
    /// Toggles the saved eat filter between all soldiers and lower-than-blue, updates the button
    /// label and rebuilds the upgrade list with the new filter.
    /// </summary>
    void OnSelectAboveBlueClick(UnityEngine.GameObject go)
    {
        HLog.Log("Select above blue hero");
        if (GameUISettings.Instance.eEatByQuality == eDatePickType.DPT_ALL)
        {
            GameUISettings.Instance.eEatByQuality = eDatePickType.DPT_LowerThanBlue;            
            transform.Find("Upgrade/Right/SelectBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000744, UnityEngine.Color.yellow));
        }
        else
        {            
            GameUISettings.Instance.eEatByQuality = eDatePickType.DPT_ALL;
            transform.Find("Upgrade/Right/SelectBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000743, UnityEngine.Color.yellow));
        }
        RefreshEatList();
    }
    
    /// <summary>
    /// Upgrades the skill chosen on the skill page after three checks, in this order. First, the
    /// player must have enough CARD_SKILL currency, or the jump popup opens. Second, the skill
    /// level must be below the soldier level. Third, the skill level must be below the cap for the
    /// soldier's quality, read from Quality_SkilllvDic under star_rank minus 1, or 255 when the
    /// table has no entry. The result comes back in OnSkillUpgrade.
    /// </summary>
    void OnSkillUpgradeClick(UnityEngine.GameObject go)
    {
        HLog.Log("~~~Skill Upgrade~~~");
        SoldierAttribute attr = DataSaver.GetSoldierAttribute(LastUserSoldierId);
        SoldierSkillTemplate cur_st = null;
        
        // Only a DefaultSkillId that matches one of the soldier's two skills selects a template;
        // with any other id nothing is sent.
        if (GameUISettings.Instance.DefaultSkillId == attr.skill_ID_1)
        {
            cur_st = attr.skill_template_1;
        }
        else if (GameUISettings.Instance.DefaultSkillId == attr.skill_ID_2)
        {
            cur_st = attr.skill_template_2;
        }
        
        if (cur_st != null)
        {
            int hasgold = PNet.pNet.Instance.GetLocalPlayer().GetMoney(global::PNetPacket.PRODUCT_TYPE.CARD_SKILL);
            if (hasgold < cur_st.money_levelup_needed)
            {
                List<GameObject> objlists = new List<GameObject>();
                objlists.Add(this.gameObject);
                JumpScreenPop.Instance.ShowJumpScreenPop(JumpScreenPop.JUMP_TYPE.ENERGY_NOT_ENYOUGH, objlists);
                return;
            }            
            if (cur_st.skill_level >= attr.SoldierLevel)
            {
                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000417));//skill lv cannot > soldier lv
                return;
            }
            int max_lv;
            if (!GlobalDef.Quality_SkilllvDic.TryGetValue((int)attr.base_attribute.star_rank - 1, out max_lv))
            {
                max_lv = 0xff;
            }
            if (cur_st.skill_level >= max_lv)
            {
                NotifyScreen.Instance.ShowMessage(string.Format(new TotemString(36000041).GetSystemString(),max_lv));//max upg lv
                return;
            }
            PNet.pNet.Instance.UpgradeSoldierSkill(LastUserSoldierId, GameUISettings.Instance.DefaultSkillId);
        }
        
    }
    
    /// <summary>
    /// Reply to a skill upgrade: plays the effect and redraws the skill page from the updated data.
    /// </summary>
    public void OnSkillUpgrade(int usid, int skillId)
    {
        PlaySkillUpgradeParticles();
        InitSkillPage();
    }
    
    /// <summary>
    /// Selecting a skill on the skill page stores its id as the shared default skill. The right
    /// panel is redrawn only when the choice changed.
    /// </summary>
    void OnSkillSkillClick(UnityEngine.GameObject go)
    {
        SoldierAttribute attr = DataSaver.GetSoldierAttribute(LastUserSoldierId);
        int sk_id = go.GetComponent<ContentContainer>().id;
        int cursklv = 1;
        if (sk_id == attr.skill_ID_1)
        {
            cursklv = attr.skill_template_1.skill_level;
        }
        else if (sk_id == attr.skill_ID_2)
        {
            cursklv = attr.skill_template_2.skill_level;
        }
        
        if (sk_id != GameUISettings.Instance.DefaultSkillId)
        {
            GameUISettings.Instance.DefaultSkillId = sk_id;
            FillSkillPageRight();
        }
        
    }
    
    
    
    /// <summary>
    /// Jumps from the detail page to the skill page with the tapped skill selected. Slot id 0 marks
    /// an empty slot and is ignored, and so is an id that is neither of the soldier's skills.
    /// </summary>
    void OnDetailSkillClick(UnityEngine.GameObject go)
    {
        int skill_id = go.GetComponent<ContentContainer>().id;
        if (skill_id != 0)
        {
            SoldierAttribute attr = DataSaver.GetSoldierAttribute(LastUserSoldierId);
            int cur_skilllv = 1;
            if (skill_id == attr.skill_ID_1)
            {
                cur_skilllv = attr.skill_template_1.skill_level;
            }
            else if (skill_id == attr.skill_ID_2)
            {
                cur_skilllv = attr.skill_template_2.skill_level;
            }
            else
            {
                return;
            }
            GameUISettings.Instance.DefaultSkillId = skill_id;
            SelectTag(TAG_TYPE.SKILL);
            FillSkillPageRight();
        }
        
    }

    /// <summary>
    /// Each detail equipment slot presets the stored list position before switching tabs, so
    /// InitEquipPage opens on that slot's items.
    /// </summary>
    void OnDetailWeaponClick(UnityEngine.GameObject go)
    {
        GameUISettings.Instance.eEquipList = EQUIP_POSITION.POS_WEAPON;
        SelectTag(TAG_TYPE.EQUIPMENT);
    }
    
    void OnDetailArmorClick(UnityEngine.GameObject go)
    {
        GameUISettings.Instance.eEquipList = EQUIP_POSITION.POS_ARMOR;
        SelectTag(TAG_TYPE.EQUIPMENT);
    }
    
    void OnDetailTrinketClick(UnityEngine.GameObject go)
    {
        GameUISettings.Instance.eEquipList = EQUIP_POSITION.POS_ACCESSORIES;
        SelectTag(TAG_TYPE.EQUIPMENT);
    }
    
    /// <summary>
    /// Sends the evolution only when exactly three partners are picked. OnEvolutionItemClick caps
    /// the selection at three, and the reply is handled elsewhere.
    /// </summary>
    void OnHeroEvolutionClick(UnityEngine.GameObject go)
    {
        HLog.Log("~~~Hero Evolution~~~");
        if (EatList.Count == 3)
        {
            PNet.pNet.Instance.EvolutionSoldier(LastUserSoldierId, EatList);
            HLog.Log(string.Format("evolution id:{0},using:{1},{2},{3}", LastUserSoldierId, EatList[0], EatList[1], EatList[2]));
        }
    }
    
    /// <summary>
    /// Sell button. Worn equipment is refused with a message. Otherwise a confirmation text is
    /// built from a template: [P1] becomes the sale gold, [P2] the quality-coloured name and, when
    /// the enhance level returns stones, [P3] the stone count. The confirm button calls
    /// OnRealSellEquip by its name, so renaming that method must keep this string in step.
    /// </summary>
    void OnSellEquipmentClick(UnityEngine.GameObject go)
    {
        HLog.Log("~~~sell equipemnt Click~~~");
        if (LastSelectEquipId > 0)
        {
            //check equipped
            UserEquipmentInfo info = DataSaver.GetEquipInfo(LastSelectEquipId);
            if (info.user_soldier_id > 0)
            {
                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000620));
                return;
            }
            EquipMapEnhanceTemplate emet = GameController.Instance.GetLocalPlayer().GetEquipMapByPos(LastSelectEquipId);
            if (emet != null)
            {
                string str = string.Empty;
                int stoneback = GameConf.Instance.GetEnhanceStoneCountByEquipEnhanceTemplate(emet.equip_enhance);
                if (stoneback > 0)
                {
                    str = GameConf.Instance.GetRandomTextByID(10000852);
                    str = str.Replace("[P1]", new TotemString(emet.equip_enhance.saleEquipGetGold.ToString(),UnityEngine.Color.yellow).GetSystemString());
                    string colorstring = GameConf.GlobalInstance.GetColorString(emet.equip_template.equipQuality);
                    string equipstring = string.Format("[{0}]{1}[-]", colorstring, GameConf.Instance.GetRandomTextByID(emet.equip_template.equipNameID));
                    str = str.Replace("[P2]", equipstring);
                    str = str.Replace("[P3]", new TotemString(stoneback.ToString(),UnityEngine.Color.yellow).GetSystemString());
                }
                else
                {
                    str = GameConf.Instance.GetRandomTextByID(10000618);
                    str = str.Replace("[P1]", new TotemString(emet.equip_enhance.saleEquipGetGold.ToString(),UnityEngine.Color.yellow).GetSystemString());
                    string colorstring = GameConf.GlobalInstance.GetColorString(emet.equip_template.equipQuality);
                    string equipstring = string.Format("[{0}]{1}[-]", colorstring, GameConf.Instance.GetRandomTextByID(emet.equip_template.equipNameID));
                    str = str.Replace("[P2]", equipstring);
                }
                
                MessageDialog.Instance.Show(str,
                                            EMESSAGEDIALOG.SELECT_BOX, this.gameObject, "OnRealSellEquip");
            }
        }
    }
    /// <summary>
    /// Confirmed sale. The reply arrives in OnSellEquip, which removes the row.
    /// </summary>
    void OnRealSellEquip()
    {
        if (LastSelectEquipId > 0)
        {
            PNet.pNet.Instance.ApplySellEquipment(LastSelectEquipId);
        }
    }
    /// <summary>
    /// Switches the right side from the list to the strengthen panel for the selected item.
    /// </summary>
    void OnGotoImproveEquipUIClick(UnityEngine.GameObject go)
    {
        HLog.Log("~~~Strengh equipemnt Click~~~");
        if(LastSelectEquipId > 0)
        {
            this.transform.Find("Equipment/Right/EquipsList").gameObject.SetActive(false);
            this.transform.Find("Equipment/Right/Improved").gameObject.SetActive(true);
            FillImproveUI(LastSelectEquipId);
        }
    }
    
    /// <summary>
    /// Redraws the strengthen panel for the selected item when one is selected.
    /// </summary>
    public void RefreshImproveEquipCostInfo()
    {
        HLog.LogError("[CTX]--------- RefreshImproveEquipCostInfo  LastSelectEquipId: " + LastSelectEquipId);
        if( LastSelectEquipId > 0 )
        {
            FillImproveUI(LastSelectEquipId);
        }
    }
    
    /// <summary>
    /// Equip button. If the selected item is worn by any soldier, it is unloaded from that soldier.
    /// Otherwise it is equipped on the current soldier, but only if IsEquipSuit accepts it. A
    /// refusal shows a message naming the failing rule: quality, attack type, defence type, or a
    /// generic text with the class and soldier ids. The replies arrive in OnEquipItem and
    /// OnUnequipItem.
    /// </summary>
    void OnInstallEquipmentClick(UnityEngine.GameObject go)
    {
        HLog.Log("~~~Install equipemnt Click~~~");
        if(LastSelectEquipId > 0)
        {
            UserEquipmentInfo info = DataSaver.GetEquipInfo(LastSelectEquipId);
            if (info.user_soldier_id > 0)
            {
                pNet.Instance.ApplyUnloadEquipment(info.user_soldier_id, LastSelectEquipId);
            }
            else
            {
                EquipMapEnhanceTemplate emet =  GameController.Instance.GetLocalPlayer().GetEquipMapByPos(LastSelectEquipId);
                SoldierAttribute sa = DataSaver.GetSoldierAttribute(LastUserSoldierId);
                
                
                EquipItemError erro;
                if (!GameConf.IsEquipSuit(emet.equip_enhance.equipClassID, sa.soldier_id, out erro))
                {
                    string str = string.Empty;
                    if (erro == EquipItemError.EE_Quality)
                    {
                        str = string.Format(new TotemString(36000042).GetSystemString(), new TotemString(GlobalDef.TempColorNames[(int)emet.equip_template.equipQuality]).GetSystemString());
                    }
                    else if (erro == EquipItemError.EE_AttackType)
                    {
                        str = string.Format(new TotemString(36000043).GetSystemString(), new TotemString(GlobalDef.TempAttackTypeNames[(int)emet.equip_template.equipLimit]).GetSystemString());
                    }
                    else if (erro == EquipItemError.EE_DefenceType)
                    {
                        // Defence-type limits index TempDefenceTypeNames from equipLimit minus 3.
                        str = string.Format(new TotemString(36000043).GetSystemString(), new TotemString(GlobalDef.TempDefenceTypeNames[(int)emet.equip_template.equipLimit - 3]).GetSystemString());
                    }
                    else
                    {
                        str = string.Format(new TotemString(36000044).GetSystemString(), emet.equip_enhance.equipClassID, sa.soldier_id);
                    }
                    NotifyScreen.Instance.ShowMessage(str);
                }
                else
                {
                    pNet.Instance.ApplyInstallEquipment(LastUserSoldierId, LastSelectEquipId);
                }
            }
        }
    }
    
    /// <summary>
    /// Strengthen button. It checks, in order, that gold covers enhance_need_gold, that the stone
    /// stack covers enhanceGoodsCount and that a next level exists, and shows a message for the
    /// first check that fails. It then sends the request with the stone item's position. Success
    /// and failure come back in OnImproveItem and OnImproveItemFail.
    /// </summary>
    void OnImprovedEquipClick(UnityEngine.GameObject go)
    {
        HLog.Log("~~Improved Equip~~");
        //check gold
        int gold = pNet.Instance.GetLocalPlayer().GetMoney(global::PNetPacket.PRODUCT_TYPE.CARD_GOLD);
        ItemData iteminfo = pNet.Instance.GetLocalPlayer().GetUserItemById(GlobalDef.EnhanceStoneId);
        int stoneCount = iteminfo.itemCount;
        //get next level info.
        EquipMapEnhanceTemplate emet = GameController.Instance.GetLocalPlayer().GetEquipMapByPos(LastSelectEquipId);
        if (gold < emet.equip_enhance.enhance_need_gold)
        {
            NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000785));
            return;
        }
        if (stoneCount < emet.equip_enhance.enhanceGoodsCount)
        {
            NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000782));
            return;
        }
        EquipEnhanceTemplate nextemet = GameConf.Instance.GetNextLevelEquipEnhanceTemplateByCurEquipID(emet.equip_enhance);
        if (nextemet == null)
        {
            NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000319));
            return;
        }
        // The stone's position in the player's items identifies which stack the request consumes.
        int pos = pNet.Instance.GetLocalPlayer().GetUserItemById(GlobalDef.EnhanceStoneId).itemPos;
        if (null != DetectLeaks.Instance)
        {
        	DetectLeaks.Instance.AddString("send app equ back");
        }
        
        pNet.Instance.ApplyStrengthenEquipment(LastSelectEquipId, 0, pos);
    }
    
    /// <summary>
    /// Leaves the strengthen panel and rebuilds the list part only. The left slots are not
    /// refreshed.
    /// </summary>
    void OnImprovEquipBackClick(UnityEngine.GameObject go)
    {
        HLog.Log("~~~ImprovEquipBack Click~~~");
        if (LastSelectEquipId > 0)
        {
            this.transform.Find("Equipment/Right/EquipsList").gameObject.SetActive(true);
            this.transform.Find("Equipment/Right/Improved").gameObject.SetActive(false);
            InitEquipPage(false, true, false);
        }
    }
    
    /// <summary>
    /// Takes the last character of the tab name as the tab index, for example 3 from Tag_3, and
    /// selects that tab unless it is already shown.
    /// </summary>
    void OnSelectTagClick(UnityEngine.GameObject go)
    {        
        int index = 0;
        string nn = go.name.Substring(go.name.Length - 1);
        if (int.TryParse(nn, out index))
        {
            if (index != (int)m_CurPageTag)
            {
                SelectTag((TAG_TYPE)index);
            }
        }
    }
    
    /// <summary>
    /// Central page switch. It first recomputes the skill, equipment and evolution badges. A locked
    /// evolution or equipment tab then shows the player-level unlock message and returns without
    /// switching. Otherwise it moves the highlight, hides every page, stops the three list
    /// coroutines, shows the chosen page, runs its initialiser and schedules the tutorial step.
    /// </summary>
    public void SelectTag(TAG_TYPE type)
    {
        //judge sign
        bool upsign = false;
        SoldierAttribute sa = DataSaver.GetSoldierAttribute(LastUserSoldierId);
        if (sa != null)
        {
            // bestlv is the skill level that the soldier's current level allows. If it were 10,
            // for example, a skill at level 8 would light the badge.
            int bestlv = GameConf.GetValidSkillLvBySoldierLv(sa.SoldierLevel);
            if (sa.skill_template_1 != null
                && sa.skill_template_1.skill_level < bestlv)
            {
                upsign = true;
            }
            if (sa.skill_template_2 != null 
                && sa.skill_template_2.skill_level < bestlv)
            {
                upsign = true;
            }
        }
        GameObject skillp = m_TagList[2];
        if (upsign)
        {
            skillp.transform.Find("sign").gameObject.SetActive(true);
        }
        else
        {        
            skillp.transform.Find("sign").gameObject.SetActive(false);
        }
        GameObject equipp = m_TagList[4];
        // The equipment badge lights when some free item would fill an empty slot or beat the
        // quality of the item in it.
        if (EquipTagTally())
            equipp.transform.Find("sign").gameObject.SetActive(true);
        else
            equipp.transform.Find("sign").gameObject.SetActive(false);
        bool evosign = false;

        // The evolution badge needs evolution unlocked, a next form, and at least three eligible
        // partners, which is the number OnHeroEvolutionClick requires.
        if (UnlockMoudleManager.Instance.isEvolutionUnlock()
            && sa.base_attribute.NextSoldierId != 0)
        {
            var list = EvolutionListDataPick();
            if (list != null && list.Count >= 3)
            {
                evosign = true;
            }
        }

        GameObject evop = m_TagList[3];
        if (evosign)
        {
            evop.transform.Find("sign").gameObject.SetActive(true);
        }
        else
        {
            evop.transform.Find("sign").gameObject.SetActive(false);
        }

        // judge unlock condition
        int index = (int)type;
        if (index == (int)TAG_TYPE.EVOLUTION)
        {//evolution
            if (!UnlockMoudleManager.Instance.IsMoudleUnlocked(eGameSystemType.eGST_Hero, eGameMoudleType.eGMT_Evolution))
            {
                UnlockMoudleInfo info = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID(eGameSystemType.eGST_Hero, eGameMoudleType.eGMT_Evolution);
                HLog.Log("~~~UnlockMoudleInfo info is null ?  " + (info == null));
                if (info != null)
                {
                    HLog.Log("~~~~ UNLOCK SYSTEM = " + info.m_GameSystem);
                    if (info.m_Condition == eUnlockConditionType.eUCT_PlayerLevel)
                    {
                        string msg = GameConf.Instance.GetRandomTextByID(10000628);
                        msg = msg.Replace("[P1]", info.m_ConditionParam.ToString());
                        HLog.Log("~~~~ condition " + msg);
                        NotifyScreen.Instance.ShowMessage(msg);
                    }
                }
                return;
            }
        }
        else if (index == (int)TAG_TYPE.EQUIPMENT)
        {
            if (!UnlockMoudleManager.Instance.IsMoudleUnlocked(eGameSystemType.eGST_Equipment, eGameMoudleType.eGMT_Equipment))
            {
                UnlockMoudleInfo info = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID(eGameSystemType.eGST_Equipment, eGameMoudleType.eGMT_Equipment);
                HLog.Log("~~~UnlockMoudleInfo info is null ?  " + (info == null));
                if (info != null)
                {
                    HLog.Log("~~~~ UNLOCK SYSTEM = " + info.m_GameSystem);
                    if (info.m_Condition == eUnlockConditionType.eUCT_PlayerLevel)
                    {
                        string msg = GameConf.Instance.GetRandomTextByID(10000628);
                        msg = msg.Replace("[P1]", info.m_ConditionParam.ToString());
                        HLog.Log("~~~~ condition " + msg);
                        NotifyScreen.Instance.ShowMessage(msg);
                    }
                }
                return;
            }
        }          
        
        // The new tag is stored before the page initialiser runs, because AddDemoShip and the
        // reply handlers read m_CurPageTag.
        m_CurPageTag = type;
                
        if (null != m_currTag)
        {
            // The old tab's coloured label is stripped back to plain text and given the idle
            // colour prefix again. The new tab gets the highlighted background and its label from
            // m_tagIds in yellow.
            TotemUILabel tl = m_currTag.transform.Find("Label").GetComponent<TotemUILabel>();
            m_currTag.transform.Find("Background").GetComponent<UISprite>().spriteName = TAG_SPRITE_NAME;
            string curText = tl.GetText();
            curText = GetLabelPlainText(curText);
            tl.SetText(new TotemString("[b87e1d]") + new TotemString(curText));
            
            m_currTag = m_TagList[index];
            m_currTag.transform.Find("Background").GetComponent<UISprite>().spriteName = TAG_SPRITE_NAME_H;
            m_currTag.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(m_tagIds[index], UnityEngine.Color.yellow));
        }
        
        foreach (var screen in m_InfoScreenList)
        {
            screen.SetActive(false);
        }
        // Stopping by name matches the named StartCoroutine calls, so a half-built list from the
        // previous page cannot keep adding rows to the page being shown.
        StopCoroutine("FillEquipList");
        StopCoroutine("FillEatList");
        StopCoroutine("FillEvolutionList");
        m_InfoScreenList[(int)index].SetActive(true);
        // The initialiser runs after the page is activated, because the page initialisers return
        // early when their page is inactive.
        m_TagInitFunList[(int)index]();

        StartCoroutine(ShowTutorial());
    }

    /// <summary>
    /// Waits half a second so the new page is up before the tutorial step is posted.
    /// </summary>
    IEnumerator ShowTutorial()
    {
        yield return new UnityEngine.WaitForSeconds(0.5f);
        TutorialPostMessage();
    }
    
    /// <summary>
    /// Sets the soldier to show and the list to page through, then works out the page that holds
    /// the soldier and the card to centre. With 10 cards per page and the soldier at index 23 of
    /// 30, it gets page 2 of 3 with centred index 3. An empty list still counts as one page,
    /// because (0-1)/n+1 is 1 in integer division. InitCard builds the cards a frame later.
    /// </summary>
    public void Init(int userSoldierId, List<int> _list)
    {
        LastUserSoldierId = userSoldierId;
        HLog.LogError("[merrick] " + LastUserSoldierId);
        m_SavedList = _list;
        
        int index = m_SavedList.FindIndex(x => x == LastUserSoldierId);
        DefaultPageIndex = index / GameUISettings.iCardPerPage;
        // The total page count is used only to clamp DefaultPageIndex to the last page.
        int totalpage = (m_SavedList.Count - 1) / GameUISettings.iCardPerPage + 1;
        if( DefaultPageIndex >= totalpage)
        {
            DefaultPageIndex = totalpage - 1;
        }        
        int begin = DefaultPageIndex * GameUISettings.iCardPerPage;        
        index = index - begin;
        
        UIScrollView _dp = this.transform.Find("DragPanelParent/DragPanel").GetComponent<UIScrollView>();
        UICenterOnChild centerOp = _dp.transform.GetComponentInChildren<UICenterOnChild>();
        if (null != centerOp)
        {
            centerOp.centeredIndex = index;
        }
        StopCoroutine("InitCard");
        StartCoroutine(InitCard());
    }

    /// <summary>
    /// Reloads the strip with a new list for the same soldier and redraws the current tab.
    /// </summary>
    public void RefreshCardList(List<int> list)
    {
        Init(LastUserSoldierId,list);   
        SelectTag(m_CurPageTag);
    }
    
    /// <summary>
    /// Rebuilds the card strip over several frames. Old cards are hidden, detached and queued for
    /// Update to destroy. The page is then recomputed as in Init, and one card is cloned per frame.
    /// Finally the centred card is centred again, the parts that FillOneCard hid are revealed, the
    /// panel is snapped to y 0 and OnDragFinished syncs the current soldier.
    /// </summary>
    IEnumerator InitCard()
    {
        // Yielding a number makes a Unity coroutine wait one frame.
        yield return 1;
        bool firstLoad = false;
        UIScrollView _dp = this.transform.Find("DragPanelParent/DragPanel").GetComponent<UIScrollView>();
        UITable table = this.transform.Find("DragPanelParent/DragPanel/Table").GetComponent<UITable>();
        if(table.children.Count > 0)
        {
            _dp.ResetPosition();
        }
        else
        {
            firstLoad = true;
        }
        foreach (Transform card in table.children)
        {
            if(null!=card && null != card.gameObject)
            {
                m_BackObject.Add(card.gameObject);
                card.gameObject.SetActive(false);
            }
        }
        
        // Detaching empties the table right away, so the new cards start at child index 0 while
        // the old ones wait for Update.
        table.transform.DetachChildren();
        
        yield return 1;
        int index = m_SavedList.FindIndex(x=>x == LastUserSoldierId);
        DefaultPageIndex = index / GameUISettings.iCardPerPage;
        
        int eatpage = (m_SavedList.Count - 1) / GameUISettings.iCardPerPage + 1;
        
        if(DefaultPageIndex >= eatpage)
        {
            DefaultPageIndex = eatpage - 1;
        }       
        
        int beginIndex = DefaultPageIndex * GameUISettings.iCardPerPage;
        // Cards on this page. For example, 25 soldiers with 10 per page leave 5 cards on page 2.
        int size = Math.Min(GameUISettings.iCardPerPage, m_SavedList.Count - beginIndex);
       
        for (int i = 0; i < size; ++i)
        {
            int id = m_SavedList[beginIndex + i];
            SoldierAttribute sa = DataSaver.GetSoldierAttribute(id);
            FillOneCard(sa, i);
            
            yield return 1;
            table.repositionNow = true;            
        }

        yield return 1;
        index -= beginIndex;
        // This ratio is computed for the log line below; CenterOn does the actual centring. For
        // example, 10 cards and index 2 give 706.9 / 3354.5, about 0.21.
        float totalx = size * CardDistance - 180;
        float offsetx = index * CardDistance;
        float _offset = offsetx / totalx;
        UICenterOnChild centerOp = _dp.transform.GetComponentInChildren<UICenterOnChild>();
        if (null != centerOp)
        {
            centerOp.centeredIndex = index;
            centerOp.CenterOn(table.transform.GetChild(index));
        }
        HLog.LogError(string.Format("Set DragAmount:{0},index:{1}",_offset, index));
        
        yield return 1;
        Transform tempT = this.transform.Find("DragPanelParent/DragPanel/Table");
        if(null != tempT)
        {
            for(int i = 0; i < tempT.childCount; ++i )
            {
                Transform child = tempT.GetChild(i);
                if ( null != child  )
                {
                    // Reveals the parts that FillOneCard hid, so the cards appear only after the
                    // table has been laid out and centred.
                    child.Find("EvolutionIcon").gameObject.SetActive(true);
                    child.Find("Icon").gameObject.SetActive(true);
                    child.Find("Icon_quality").gameObject.SetActive(true);
                    child.Find("Stars").gameObject.SetActive(true);
                    child.Find("Ready").gameObject.SetActive(true);
                }
            }
        }

        // Snaps any vertical drift of the strip back to 0.
        if (_dp.transform.localPosition.y != 0) {
			_dp.transform.localPosition = new UnityEngine.Vector3(_dp.transform.localPosition.x, 0, _dp.transform.localPosition.z);
		}        
        OnDragFinished();
    }

    /// <summary>
    /// Callback for an asynchronous sprite load. It takes the cached atlas object named by
    /// item.m_id, zeroes that sprite's top and right padding and sets the material shader to
    /// Unlit/Transparent Colored. It then puts the atlas's first sprite on the waiting UISprite and
    /// resizes it to pixel size. Without an item or a cached object, only the resize happens.
    /// </summary>
    public void OnAtlasLoaded(LoadingItem item, UnityEngine.Object _sprite )
    {
        if (null != _sprite)
        {
            UISprite _s = (UISprite)_sprite;
            if (item != null)
            {
                GameObject obj = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);
                if (null != obj)
                {
                    UIAtlas ua = obj.GetComponent<UIAtlas>();
                    ua.GetSprite(item.m_id).paddingTop = 0;
                    ua.GetSprite(item.m_id).paddingRight = 0;

					ua.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");

                    _s.atlas = ua;
                    if (ua.spriteList.Count > 0)
                    {
                        _s.spriteName = ua.spriteList[0].name;
                    }
                    _s.enabled = true;
                }
            }
            _s.MakePixelPerfect();
        }
    }
    
    /// <summary>
    /// Clones VerticalSoldierDemo under the strip table as card number index and stores the user
    /// soldier id in a ContentContainer. It sets the icon, quality frame, element logo, stars,
    /// press handler and a ready mark for soldiers in SelectedSoldiers. It then hides those parts
    /// until InitCard reveals them. A null attribute adds no card.
    /// </summary>
    void FillOneCard(SoldierAttribute sa, int index)
    {
        UITable table = this.transform.Find("DragPanelParent/DragPanel/Table").GetComponent<UITable>();
        if(null != sa)
        {
            GameObject _demo = this.transform.Find("VerticalSoldierDemo").gameObject;
            GameObject newItem = Instantiate(_demo) as GameObject;
            newItem.name = index.ToString();
            newItem.transform.parent = table.transform;
            newItem.transform.localPosition = UnityEngine.Vector3.zero;
            newItem.transform.localScale = UnityEngine.Vector3.one;
            newItem.transform.localRotation = UnityEngine.Quaternion.identity;
            
            ContentContainer cc = newItem.AddComponent<ContentContainer>();
            cc.id = sa.user_soldier_id;
            
            UISprite icon = newItem.transform.Find("Icon").GetComponent<UISprite>();
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(icon, sa.base_attribute.SoldierHeadIcon, OnAtlasLoaded);
            
            newItem.transform.Find("Icon_quality").GetComponent<UISprite>().spriteName = string.Format("Head_{0}", (int)sa.base_attribute.star_rank);
            
            uiAttachment.Instance.ShowFireWindWaterEarthLogo(sa.soldier_id, newItem.transform.FindChild("EvolutionIcon").GetComponent<UISprite>());
            UIEventListener.Get(newItem).onPress = OnListCardPress;
            
            FillCardStar(newItem, sa);
            bool isReady = GameController.Instance.GetLocalPlayer().SelectedSoldiers.Exists(x => x.userSoldierId == sa.user_soldier_id);
            newItem.transform.Find("Ready/Icon").gameObject.SetActive(isReady);
            newItem.transform.Find("Ready/Label").gameObject.SetActive(isReady);
            newItem.transform.Find("EvolutionIcon").gameObject.SetActive(false);
            newItem.transform.Find("Icon").gameObject.SetActive(false);
            newItem.transform.Find("Icon_quality").gameObject.SetActive(false);
            newItem.transform.Find("Ready").gameObject.SetActive(false);
            newItem.transform.Find("Stars").gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Sets five star slots: bright up to star_count, dark up to star_max, hidden beyond that. For
    /// example, star_count 2 with star_max 4 shows two bright stars, two dark stars and one hidden
    /// slot.
    /// </summary>
    void FillCardStar(GameObject newItem, SoldierAttribute sa)
    {
        for (int i = 0; i < 5; ++i)
        {
            string path = string.Format("Stars/star_{0}", i);
            Transform child = newItem.transform.Find(path);
            if (null != child)
            {
                if (sa.base_attribute.star_count > i)
                {
                    child.gameObject.SetActive(true);
                    child.GetComponent<UISprite>().spriteName = GlobalDef.StarSmallString;
                }
                else if (sa.base_attribute.star_max > i)
                {
                    child.gameObject.SetActive(true);
                    child.GetComponent<UISprite>().spriteName = GlobalDef.StarSmallDarkString;
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
    }
    
    /// <summary>
    /// When a card is released, this pages the strip if the panel was dragged past either end.
    /// Further left than 300 - CardDistance*iCardPerPage - 40 moves to the next page, and further
    /// right than 40 moves to the previous one. With 10 cards per page, the left threshold is
    /// -3274.5.
    /// </summary>
    void OnListCardPress(UnityEngine.GameObject go, bool state)
    {
        if (!state)
        {
            UIDragScrollView di = go.GetComponent<UIDragScrollView>();
            if (null != di && null != di.scrollView)
            {
                UIScrollView di_sc = di.scrollView;
                UnityEngine.Vector3 msp = di_sc.transform.localPosition;
                
                float error = 0;
                float bottomY = 40;
                float topY = 300;
                if (msp.x < error + topY - CardDistance * GameUISettings.iCardPerPage - bottomY)
                {
                    float value = error + topY - CardDistance * GameUISettings.iCardPerPage - bottomY;
                    OnListPageDownAction();
                }
                else if (msp.x > error + bottomY)
                {
                    float value = error + bottomY;
                    OnListPageUpAction();
                }
            }
        }
    }
    
    /// <summary>
    /// Moves to the next page by initialising again with the first soldier of that page. On the
    /// last page it does nothing. Init then recomputes DefaultPageIndex from that soldier's list
    /// index.
    /// </summary>
    void OnListPageDownAction()
    {
        int index = m_SavedList.FindIndex(x=>x == LastUserSoldierId);
        
        int pagenum = (m_SavedList.Count - 1) / GameUISettings.iCardPerPage + 1;
        
        if(DefaultPageIndex >= pagenum -1)
        {
            return ;
        }
        else
        {
            DefaultPageIndex++;
        }         
        
        // Example: with 10 cards per page, moving onto page 2 picks list index 20.
        int id = m_SavedList[DefaultPageIndex * GameUISettings.iCardPerPage];
        
        Init(id, m_SavedList);
        SelectTag(m_CurPageTag);
    }
    
    /// <summary>
    /// Moves to the previous page by initialising again with the last soldier of that page. For
    /// example, with 10 per page, going back from page 2 picks list index 19.
    /// </summary>
    void OnListPageUpAction()
    {
        if (DefaultPageIndex <= 0)
        {
            return;
        }
        
        int id = m_SavedList[DefaultPageIndex * GameUISettings.iCardPerPage - 1];
        Init(id, m_SavedList);
        SelectTag(m_CurPageTag);
    }
    
    /// <summary>
    /// Turns the centred card of the page into a list index (page times iCardPerPage plus the
    /// centred index). When that index names a different soldier, it becomes the current soldier
    /// and the tab is redrawn. An out-of-range index is only logged.
    /// </summary>
    void OnDragFinished()
    {
        int index = 0;
        UIScrollView _dp = this.transform.Find("DragPanelParent/DragPanel").GetComponent<UIScrollView>();
        if(null != _dp)
        {
            UICenterOnChild centerOp = _dp.transform.GetComponentInChildren<UICenterOnChild>();
            if (null != centerOp)
            {
                index = centerOp.centeredIndex;
            }
        }
        HLog.LogError("indx is "+index+",page is"+DefaultPageIndex+"  LastUserSoldierId : "+LastUserSoldierId);
        // Example: centred card 3 on page 2 with 10 per page gives list index 23.
        index = index + DefaultPageIndex * GameUISettings.iCardPerPage;
        if(index >=0 && index < m_SavedList.Count)
        {
            int id = m_SavedList[index];
            SoldierAttribute sa = DataSaver.GetSoldierAttribute(id);
            if (sa.user_soldier_id != LastUserSoldierId)
            {
                LastUserSoldierId = sa.user_soldier_id;
                SelectTag(m_CurPageTag);
            }
        }else{
            string str = string.Format("OnDragFinished error, total:{0},try:{1}",m_SavedList.Count, index);
            HLog.LogError(str);
        }
    }
    
    /// <summary>
    /// Shared header showing the current soldier's level and quality-coloured name.
    /// </summary>
    void InitCommonLeft()
    {
        SoldierAttribute sa = DataSaver.GetSoldierAttribute(LastUserSoldierId);
        this.transform.Find("ShareConent/Soldier_level").GetComponent<TotemUILabel>().SetText(new TotemString("Lv" + sa.SoldierLevel));
        this.transform.Find("ShareConent/Soldier_name").GetComponent<TotemUILabel>().SetText(new TotemString(sa.soldier_name, GameConf.GlobalInstance.GetColorString(sa.base_attribute.star_rank)));
    }
    
    /// <summary>
    /// Fills the detail page with stats, an element description, the three equipment slots and the
    /// two skill slots. The description formats text 10001403 with two element texts chosen by the
    /// soldier's element. Earth, water and fire each use their own pair, and any other element gets
    /// no prefix.
    /// </summary>
    void InitDetailPage()
    {
        InitCommonLeft();
        SoldierAttribute sa = DataSaver.GetSoldierAttribute(LastUserSoldierId);
        Transform detailp = this.transform.Find("Detail");
        InitLeftDetail(detailp);
        string _desc = GameConf.Instance.GetRandomTextByID(10001403);
        switch (sa.base_attribute.ElemetType)
        {
            case TotemType.Totem_earth:
                _desc = string.Format(_desc, GameConf.Instance.GetRandomTextByID(10001404),
                    GameConf.Instance.GetRandomTextByID(10001405));
                break;
            case TotemType.Totem_water:
                _desc = string.Format(_desc, GameConf.Instance.GetRandomTextByID(10001405),
                    GameConf.Instance.GetRandomTextByID(10001406));
                break;
            case TotemType.Totem_fire:
                _desc = string.Format(_desc, GameConf.Instance.GetRandomTextByID(10001406),
                    GameConf.Instance.GetRandomTextByID(10001404));
                break;
            default:
                _desc = string.Empty;
                break;
        }
        detailp.Find("Left/Describe").GetComponent<TotemUILabel>().SetText(_desc+new TotemString(sa.base_attribute.soldierDetailID).GetSystemString());
        
        Transform detailp_right = this.transform.Find("Detail/Right");
        
        // Slot ids come from the player's soldier info.
        SoldierBaseInfo sb = GameController.Instance.GetLocalPlayer().PNetPlayer.GetSoldierInfoById(sa.user_soldier_id);
        if(null != detailp_right)
        {
            Transform temp = detailp_right.Find("Equipment/Weapon");
            FillDetailEquip(sb.weaponuId, temp, EQUIP_POSITION.POS_WEAPON, sa);
            
            temp = detailp_right.Find("Equipment/Ornament");
            FillDetailEquip(sb.ornamentuId, temp, EQUIP_POSITION.POS_ACCESSORIES, sa);
            
            temp = detailp_right.Find("Equipment/Armor");
            FillDetailEquip(sb.armoruId, temp, EQUIP_POSITION.POS_ARMOR, sa);
            
            Transform skillOne = detailp_right.Find("Skill/Skill_0");
            Transform skillTwo = detailp_right.Find("Skill/Skill_1");
            
            // When the first skill template is missing, the second skill moves into the first slot
            // and the second slot is cleared, so a single skill always sits in slot 0.
            if(sa.skill_template_1 != null )
            {
                FillSkill(sa.skill_template_1, skillOne);
                FillSkill(sa.skill_template_2, skillTwo);
            }
            else
            {
                FillSkill(sa.skill_template_2, skillOne);
                FillSkill(null, skillTwo);
            }
        }
    }
    
    /// <summary>
    /// Fills the upgrade page when it is active: stats, an exp bar for progress within the current
    /// level, a cleared fodder selection and a rebuilt fodder list. The upgrade button stays hidden
    /// until something is picked.
    /// </summary>
    void InitUpgradePage()
    {
        InitCommonLeft();
        Transform curp = this.transform.Find("Upgrade");
        // Each page initialiser returns early when its page is inactive; SelectTag activates the
        // page first.
        if (!curp.gameObject.activeSelf)
        {
            return;
        }
        InitLeftAttr(curp);
        SoldierAttribute sa = DataSaver.GetSoldierAttribute(LastUserSoldierId);
        SoldierLevelupAttributeTemplate nextlvAttr = GameConf.Instance.GetSoldierLevelupAttributeTemplateByID(sa.soldier_id, sa.SoldierLevel + 1);
        SoldierLevelupAttributeTemplate curlvAttr = GameConf.Instance.GetSoldierLevelupAttributeTemplateByID(sa.soldier_id, sa.SoldierLevel);
        //exp bar
        Transform exp_bar = curp.Find("Left/ExpBar");
        exp_bar.Find("Exp_name").GetComponent<TotemUILabel>().SetText(new TotemString("Exp"));
        exp_bar.Find("Exp_value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.Exp.ToString()));
        exp_bar.Find("Next_exp").GetComponent<UIFilledSprite>().fillAmount = 0;
        if (nextlvAttr != null)
        {
            // Example: the current level needs 100, the next needs 300 and the soldier has 150
            // exp, so the bar is (150-100)/(300-100) = 0.25. The fill is clamped to 1, and at the
            // last level the bar is shown full.
            int curlvexp = sa.Exp - curlvAttr.needed_exp;
            if (curlvexp < 0 ) 
            {
                curlvexp = 0;
            }
            int levelExp = nextlvAttr.needed_exp - curlvAttr.needed_exp;
            float fillaccount = (float)curlvexp / (float)(levelExp);
            if (fillaccount > 1)
            {
                fillaccount = 1;
            }
            exp_bar.Find("Cur_exp").GetComponent<UIFilledSprite>().fillAmount = fillaccount;
        }
        else
        {
            exp_bar.Find("Cur_exp").GetComponent<UIFilledSprite>().fillAmount = 1f;
        }
        
        // The selection and the exp sum are reset before ShowLevelUpExp, so the preview starts
        // empty.
        EatList.Clear();
        TotalExp = 0;
        ShowLevelUpExp();
        
        RefreshEatList();
        Transform _right = this.transform.Find("Upgrade/Right");
        _right.Find("UpgradeBtn").gameObject.SetActive(false);
        // Assigning with = replaces any earlier handler, so re-running the init does not stack
        // click handlers.
        UIEventListener.Get(_right.Find("UpgradeBtn").gameObject).onClick = OnEatClick;
    }
    
    /// <summary>
    /// Clears the skill badge and fills the skill page. The shared DefaultSkillId is kept only if
    /// it is one of this soldier's skills. Otherwise it defaults to skill 1, or to skill 2 when
    /// skill 1 is 0. The two left slots are then filled, moving skill 2 up when template 1 is
    /// missing, and the right panel is drawn.
    /// </summary>
    void InitSkillPage()
    {
        GameObject skillp = m_TagList[2];
        skillp.transform.Find("sign").gameObject.SetActive(false);        
        InitCommonLeft();
        Transform curp = this.transform.Find("Skill");
        if (!curp.gameObject.activeSelf)
        {
            return;
        }
        InitLeftDetail(curp);
        curp.Find("Left/Describe").GetComponent<TotemUILabel>().SetText(new TotemString(10000015));
        
        SoldierAttribute sa = DataSaver.GetSoldierAttribute(LastUserSoldierId);
        Transform skillOne = curp.Find("Left/Skill_0");
        Transform skillTwo = curp.Find("Left/Skill_1");
        
        //if not in list, reset
        if (GameUISettings.Instance.DefaultSkillId != 0 &&
            GameUISettings.Instance.DefaultSkillId != sa.base_attribute.skill_id_1 &&
            GameUISettings.Instance.DefaultSkillId != sa.base_attribute.skill_id_2)
        {
            GameUISettings.Instance.DefaultSkillId = 0;
        }
        if (GameUISettings.Instance.DefaultSkillId == 0)
        {
            if (sa.base_attribute.skill_id_1 != 0)
            {
                GameUISettings.Instance.DefaultSkillId = sa.base_attribute.skill_id_1;
            }
            else
            {
                GameUISettings.Instance.DefaultSkillId = sa.base_attribute.skill_id_2;
            }
        }
        
        if (sa.skill_template_1 != null)
        {
            FillSkillPageLeft(sa.skill_template_1, skillOne);
            FillSkillPageLeft(sa.skill_template_2, skillTwo);
        }
        else
        {
            FillSkillPageLeft(sa.skill_template_2, skillOne);
            FillSkillPageLeft(null, skillTwo);
        }
        FillSkillPageRight();
    }
    
    /// <summary>
    /// Fills one left skill slot or hides it. The slot's ContentContainer id becomes the skill id,
    /// or 0 when empty, for OnSkillSkillClick.
    /// </summary>
    void FillSkillPageLeft(SoldierSkillTemplate skill, Transform tran)
    {
        if (skill == null)
        {
            tran.gameObject.SetActive(false);
            tran.gameObject.GetComponent<ContentContainer>().id = 0;
        }
        else
        {
            tran.gameObject.SetActive(true);
            tran.gameObject.GetComponent<ContentContainer>().id = skill.skill_id;
            tran.Find("Icon_Skill").GetComponent<UISprite>().spriteName = GameConf.GetSkillIcon(skill.iIconID);
            tran.Find("Level").GetComponent<TotemUILabel>().SetText(new TotemString(string.Format("Lv{0}", skill.skill_level)));
            tran.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(skill.skill_name_ID, UnityEngine.Color.yellow));            
        }
    }
    
    /// <summary>
    /// Shows the selected skill's current and next level. The level comes from the matching
    /// template, or is 1 when no skill is selected. An id that is not one of the soldier's skills
    /// is logged and drawing stops. Without any template, the no-skill tip replaces the panel.
    /// </summary>
    void FillSkillPageRight()
    {
        int curskillid = GameUISettings.Instance.DefaultSkillId;
        SoldierAttribute sa = DataSaver.GetSoldierAttribute(LastUserSoldierId);
        int cursklv = 1;
        if (curskillid > 0)
        {
            if (curskillid == sa.base_attribute.skill_id_1)
            {
                cursklv = sa.skill_template_1.skill_level;
            }
            else if (curskillid == sa.base_attribute.skill_id_2)
            {
                cursklv = sa.skill_template_2.skill_level;
            }else{
                HLog.LogError(string.Format("wrong skill id:{0},in soldier id:{1}", curskillid, LastUserSoldierId));
                return ;
            }
        }
        Transform curp = this.transform.Find("Skill/Right");
        SoldierSkillTemplate st = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(curskillid, cursklv);
        if (st != null)
        {
            this.transform.Find("Skill/NoSkillTips").gameObject.SetActive(false);
            curp.gameObject.SetActive(true);
            // If the lookup for the next level does not return a higher level, the skill is
            // treated as maxed: the next-level text says so and the upgrade button and line are
            // hidden.
            SoldierSkillTemplate nextst = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(curskillid, cursklv + 1);
            if (nextst.skill_level <= cursklv)
            {
                nextst = null;
            }            
            curp.Find("Skill/Icon_Skill").GetComponent<UISprite>().spriteName = GameConf.GetSkillIcon(st.iIconID);
            curp.Find("Skill/Name").GetComponent<TotemUILabel>().SetText(new TotemString(st.skill_name_ID, UnityEngine.Color.yellow));
            curp.Find("Current_skill/Level").GetComponent<TotemUILabel>().SetText(new TotemString(string.Format("Lv{0}", cursklv)));
            curp.Find("Current_skill/Skill_desc").GetComponent<TotemUILabel>().SetText(new TotemString(st.skill_description_ID));
            if (nextst != null)
            {
                curp.Find("Next_skill/Level").GetComponent<TotemUILabel>().SetText(new TotemString(string.Format("Lv{0}", cursklv + 1), UnityEngine.Color.green));
                curp.Find("Next_skill/Skill_desc").GetComponent<TotemUILabel>().SetText(new TotemString(nextst.skill_description_ID));
                
                Transform uptran = curp.Find("UpgradeBtn");
                uptran.gameObject.SetActive(true);
                int hasgold = PNet.pNet.Instance.GetLocalPlayer().GetMoney(global::PNetPacket.PRODUCT_TYPE.CARD_SKILL);
                string str = string.Format("{0}/{1}", hasgold, st.money_levelup_needed);
                // The price label shows owned/needed CARD_SKILL currency. It is magenta, with the
                // alternate button label, when the player is short.
                if (hasgold < st.money_levelup_needed)
                {                    
                    uptran.Find("Price/Label").GetComponent<TotemUILabel>().SetText(new TotemString(str, UnityEngine.Color.magenta));
                    uptran.Find("Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000165));//to mall
                }
                else
                {
                    uptran.Find("Price/Label").GetComponent<TotemUILabel>().SetText(new TotemString(str));
                    uptran.Find("Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000016));
                }
                uptran.Find("Price/Coin").GetComponent<UISprite>().spriteName = GlobalDef.TempResourceNames[(int)st.money_type_levelup_needed];
                
                Transform linetran = curp.Find("Line");
                linetran.gameObject.SetActive(true);
            }
            else
            {
                curp.Find("Next_skill/Level").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
                curp.Find("Next_skill/Skill_desc").GetComponent<TotemUILabel>().SetText(new TotemString(10000298));
                curp.Find("Line").gameObject.SetActive(false);
                Transform uptran = curp.Find("UpgradeBtn");
                uptran.gameObject.SetActive(false);
            }
        }
        else
        {
            this.transform.Find("Skill/NoSkillTips").gameObject.SetActive(true);
            curp.gameObject.SetActive(false);
            curp.Find("Line").gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Equipment tab entry: clears the badge and refreshes both the left slots and the list.
    /// </summary>
    void InitEquipPage()
    {
        GameObject equipp = m_TagList[4];
        equipp.transform.Find("sign").gameObject.SetActive(false);
        InitCommonLeft();
        InitEquipPage(true, true, false);
    }
    
    /// <summary>
    /// Refreshes parts of the equipment page when it is active. It can redraw the left stats and
    /// three slots, rebuild the list (showing the list panel, hiding strengthen and forcing a
    /// rebuild for the stored position), and switch to the strengthen panel. Reply handlers pass
    /// only the parts that changed.
    /// </summary>
    void InitEquipPage(bool refreshleft, bool refreshlist, bool refreshimprove)
    {
        Transform curp = this.transform.Find("Equipment");
        if (!curp.gameObject.activeSelf)
        {
            return;
        }
        if (refreshleft)
        {
            //detail & equipp
            InitLeftDetail(curp);
            SoldierAttribute sa = DataSaver.GetSoldierAttribute(LastUserSoldierId);
            
            SoldierBaseInfo sb = DataSaver.GetSoldierBaseInfo(LastUserSoldierId);
            Transform temp = curp.Find("Left/Equip/Weapon");
            FillEquipLeftEquip(sb.weaponuId, temp,EQUIP_POSITION.POS_WEAPON, sa);
            
            temp = curp.Find("Left/Equip/Armor");
            FillEquipLeftEquip(sb.armoruId, temp, EQUIP_POSITION.POS_ARMOR, sa);
            
            temp = curp.Find("Left/Equip/Ornament");
            FillEquipLeftEquip(sb.ornamentuId, temp, EQUIP_POSITION.POS_ACCESSORIES, sa);
        }
        if (refreshlist)
        {
            Transform eql = curp.Find("Right/EquipsList");
            eql.gameObject.SetActive(true);
            Transform impro = curp.Find("Right/Improved");
            impro.gameObject.SetActive(false);
            
            InitEquipList(GameUISettings.Instance.eEquipList, true);
        }
        if (refreshimprove)
        {
            Transform eql = curp.Find("Right/EquipsList");
            eql.gameObject.SetActive(false);
            Transform impro = curp.Find("Right/Improved");
            impro.gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// Clears the evolution badge and the partner selection, hides the evolve button and shows the
    /// current max level in the power row. When NextSoldierId is not positive it shows the
    /// no-evolution tips; otherwise it picks partners and previews the next form. The
    /// FillEvolutionList coroutine then builds the list.
    /// </summary>
    void InitEvolutionPage()
    {
        GameObject evop = m_TagList[3];
        evop.transform.Find("sign").gameObject.SetActive(false);
        InitCommonLeft();
        Transform curp = this.transform.Find("Evolution");
        if (!curp.gameObject.activeSelf)
        {
            return;
        }
        InitLeftAttr(curp); //left
        
        EatList.Clear();
        TotalExp = 0;
        
        curp.Find("Right/Button").gameObject.SetActive(false);
        SoldierAttribute sa = DataSaver.GetSoldierAttribute(LastUserSoldierId);
        curp.Find("Left/Attribute/Power/Curr_value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.base_attribute.MaxLevel.ToString(), UnityEngine.Color.white));
        curp.Find("Left/Attribute/Power/Name").GetComponent<TotemUILabel>().SetText(new TotemString(new TotemString(36000045).GetSystemString(), UnityEngine.Color.white));
        
        List<int> list = new List<int>();
        if (sa.base_attribute.NextSoldierId <= 0)
        {
            this.transform.Find("Evolution/Right/Tips").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
            this.transform.Find("Evolution/Right/Tips_1").GetComponent<TotemUILabel>().SetText(new TotemString(10000806));
            this.transform.Find("Evolution/Left/Skill").gameObject.SetActive(false);
        }
        else
        {
            list = EvolutionListDataPick();
            ShowEvolutionData();
        }
        
        // Partners are sorted by SortByStrenthReverse before listing; fewer than two need no sort.
        if (list.Count >= 2)
        {
            list.Sort(GameUISettings.SortByStrenthReverse);
        }
        
        StopCoroutine("FillEvolutionList");
        StartCoroutine("FillEvolutionList", list);
    }
    
    /// <summary>
    /// Previews the next form at the current level. Each next stat is the current stat plus the
    /// difference between the next form's and the current form's level template. For example,
    /// attack 500 with template values 300 and 360 shows 560. The describe label adds the summed
    /// relative gains of attack, HP and defence as a percentage. Nothing is previewed when the next
    /// form has no template for this level.
    /// </summary>
    void ShowEvolutionData()
    {
        Transform _curp = this.transform.Find("Evolution/Left");
        SoldierAttribute cur_sp = DataSaver.GetSoldierAttribute(LastUserSoldierId);
        SoldierBaseInfo cur_sbp = DataSaver.GetSoldierBaseInfo(cur_sp.user_soldier_id);
        int nextid = cur_sp.base_attribute.NextSoldierId;
        
        SoldierLevelupAttributeTemplate curlvAttr = GameConf.Instance.GetSoldierLevelupAttributeTemplateByID(nextid, cur_sp.SoldierLevel);
        
        if (curlvAttr != null)
        {
            SetNextAttrActive(this.transform.Find("Evolution"), true);
            float _factor = 0f;            
            Transform temp = _curp.Find("Attribute/Attack");
            int value = cur_sp.Attack + curlvAttr.Attack - cur_sp.levelup_attribute.Attack;
            temp.Find("Next_value").GetComponent<TotemUILabel>().SetText(new TotemString(value.ToString(), UnityEngine.Color.green));
            // The relative gain for attack. For example, template 300 to 360 adds 0.2, shown as
            // 20% in the sum.
            _factor = (float)(curlvAttr.Attack - cur_sp.levelup_attribute.Attack) / cur_sp.levelup_attribute.Attack;
            
            temp = _curp.Find("Attribute/Blood");
            value = cur_sp.HP + curlvAttr.HP - cur_sp.levelup_attribute.HP;
            temp.Find("Next_value").GetComponent<TotemUILabel>().SetText(new TotemString(value.ToString(), UnityEngine.Color.green));            
            _factor += (float)(curlvAttr.HP - cur_sp.levelup_attribute.HP) / cur_sp.levelup_attribute.HP;
            
            temp = _curp.Find("Attribute/Defense");
            value = cur_sp.Defense + curlvAttr.Defense - cur_sp.levelup_attribute.Defense;
            temp.Find("Next_value").GetComponent<TotemUILabel>().SetText(new TotemString(value.ToString(), UnityEngine.Color.green));
            _factor += (float)(curlvAttr.Defense - cur_sp.levelup_attribute.Defense) / cur_sp.levelup_attribute.Defense;
            
            _factor = _factor * 100;
            this.transform.Find("Evolution/Left/Describe").GetComponent<TotemUILabel>().SetText(new TotemString(10000755) + new TotemString("(+" + _factor.ToString("f2") + "%)", UnityEngine.Color.green));
            
            temp = _curp.Find("Attribute/Level");
            if (null != temp)
            {
                temp.Find("Next_value").GetComponent<TotemUILabel>().SetText(new TotemString(cur_sp.SoldierLevel.ToString()));
            }
            
            temp = _curp.Find("Attribute/Power");
            // Example: MaxLevel 60 shows 80, and MaxLevel 80 shows 99 instead of 100.
            value = cur_sp.base_attribute.MaxLevel + 20; 
            
            if (value == 100)
            {
                value = 99;
            }
            
            temp.Find("Next_value").GetComponent<TotemUILabel>().SetText(new TotemString(value.ToString(), UnityEngine.Color.green));
            
            int ss = 0;
            int nextsolid = 0;
            Transform nextskillTran = this.transform.Find("Evolution/Left/Skill");
            // Shows the first new skill along the evolution chain, with its icon wired to the
            // popup, or hides the skill row.
            if (TryGetNextSkill(cur_sp.soldier_id, out nextsolid, out ss))
            {
                PopUpSoldierSkillId = ss;
                nextskillTran.gameObject.SetActive(true);
                SoldierSkillTemplate sst = GameConf.Instance.GetSoldierSkillTemplateByIDAndLevel(ss, 1);
                Transform _ts = nextskillTran.Find("Icon_Skill");
                if (null != _ts)
                {
                    _ts.GetComponent<UISprite>().spriteName = GameConf.GetSkillIcon(sst.iIconID);
                    UIEventListener.Get(nextskillTran.Find("Icon_Skill").gameObject).onPress = OnSoldierSkillPress;
                    BoxCollider _bc = _ts.GetComponent<BoxCollider>();
                    if (null == _bc)
                    {
                        _bc = _ts.gameObject.AddComponent<BoxCollider>();
                    }
                }
                SoldierBaseAttributeTemplate sbt = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(nextsolid);
                string skillstring = string.Empty;
                // The evolution-count name is used only when star_count is a valid index into
                // TempCountNames; otherwise a plain "evolution skill: name" format is used.
                if (null != sbt && (int)sbt.star_count <= GlobalDef.TempCountNames.Length - 1)
                {
                    skillstring = string.Format(new TotemString(36000046).GetSystemString(),
                                                GameConf.Instance.GetRandomTextByID(sst.skill_name_ID),
                                                new TotemString(GlobalDef.TempCountNames[(int)sbt.star_count]).GetSystemString(),
                        GameConf.Instance.GetRandomTextByID(10000118)/*evolution*/,
                        GameConf.Instance.GetRandomTextByID(10000015)/*skill*/);
                }
                else
                {
                    skillstring = string.Format("{1}{2}:{0}", GameConf.Instance.GetRandomTextByID(sst.skill_name_ID),
                        GameConf.Instance.GetRandomTextByID(10000118)/*evolution*/,
                        GameConf.Instance.GetRandomTextByID(10000015)/*skill*/);
                }
                nextskillTran.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(skillstring));
            }
            else
            {
                PopUpSoldierSkillId = 0;
                nextskillTran.gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Shows or hides the skill popup at the pointer while the icon is held, following the press
    /// state.
    /// </summary>
    void OnSoldierSkillPress(UnityEngine.GameObject go, bool state)
    {
        if(PopUpSoldierSkillId > 0)
        uiAttachment.Instance.ShowInfoPopUp(global::PNetPacket.PRODUCT_TYPE.QING_TONG_SKILL, PopUpSoldierSkillId, 1, string.Empty, UnityEngine.Input.mousePosition, state);
    }
    
    /// <summary>
    /// Walks the NextSoldierId chain from sid until it reaches a form with a positive skill id that
    /// its predecessor lacks, and returns that skill and form. For example, in A to B to C, where B
    /// keeps A's skills and C adds skill 7, the result is (C, 7). It returns false for sid 0, an
    /// unknown template or the end of the chain.
    /// </summary>
    bool TryGetNextSkill(int sid, out int nsolid, out int nskillId)
    {
        bool find = false;
        nskillId = 0;
        nsolid = 0;
        if (sid != 0)
        {
            SoldierBaseAttributeTemplate curp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(sid);
            if (curp == null)
            {
                return false;
            }
            sid = curp.NextSoldierId;
            if (sid <= 0)
            {
                return false;
            }
            SoldierBaseAttributeTemplate nextp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(sid);
            if (nextp.skill_id_1 != curp.skill_id_1 && nextp.skill_id_1 != curp.skill_id_2 && nextp.skill_id_1 > 0)
            {
                nskillId = nextp.skill_id_1;
                nsolid = sid;
                return true;
            }
            else if (nextp.skill_id_2 != curp.skill_id_1 && nextp.skill_id_2 != curp.skill_id_2 && nextp.skill_id_2 > 0)
            {
                nskillId = nextp.skill_id_2;
                nsolid = sid;
                return true;
            }
            else
            {
                // Neither skill is new at this step, so the search continues from the next form,
                // which then compares against its own successor.
                return TryGetNextSkill(sid, out nsolid, out nskillId);
            }
        }
        return false;
    }    
    
    /// <summary>
    /// Collects the owned soldiers that can serve as evolution partners. A partner must not be the
    /// current soldier or in SelectedSoldiers, must share the star count and quality, must not be
    /// an exp card and must be edible. A soldier already at star_max gets an empty list.
    /// </summary>
    List<int> EvolutionListDataPick()
    {
        List<int> list = new List<int>();
        HiccupPlayer me = GameController.Instance.GetLocalPlayer();
        SoldierAttribute cur_sp = DataSaver.GetSoldierAttribute(LastUserSoldierId);
        if (cur_sp.base_attribute.star_count < cur_sp.base_attribute.star_max)
        {
            foreach (var sa in me.Soldiers)
            {
                if (sa.Key != LastUserSoldierId
                    && !me.SelectedSoldiers.Exists(x => x.userSoldierId == sa.Key)
                    && sa.Value.base_attribute.star_count == cur_sp.base_attribute.star_count
                    && sa.Value.base_attribute.star_rank == cur_sp.base_attribute.star_rank
                    && sa.Value.base_attribute.IsExpCard != SoldierCardType.SCT_Exp
                    && sa.Value.base_attribute.CanBeEat > 0)
                {
                    list.Add(sa.Key);
                }
            }
        }
        
        return list;
    }
    //evolution list
    IEnumerator FillEvolutionList(List<int> list)
    {
        EvolutionList = list;
        yield return 2;
        Transform _right = this.transform.Find("Evolution/Right");
        Transform _dragPanelTrans = _right.Find("DragPanel");
        if (null != _dragPanelTrans)
        {
            UnityEngine.Object.Destroy(_dragPanelTrans.gameObject);
        }
        // Destroy is deferred to the end of the frame. Waiting here keeps the old panel from
        // sharing the name DragPanel with the new one.
        yield return 1;
        
        GameObject _dragPanel = Instantiate(m_evolutionDemoDragPanel) as GameObject;
        _dragPanel.SetActive(true);
        _dragPanel.name = "DragPanel";
        _dragPanel.transform.parent = m_evolutionDemoDragPanel.transform.parent;
        _dragPanel.transform.localPosition = m_evolutionDemoDragPanel.transform.localPosition;
        _dragPanel.transform.localScale = m_evolutionDemoDragPanel.transform.localScale;
        
        GameObject _table = _dragPanel.transform.FindChild("Table").gameObject;
        UIScrollView _dp = _dragPanel.GetComponent<UIScrollView>();
        UITable table = _table.GetComponent<UITable>();
            
        GameObject _demo = this.transform.Find("HorizontalSoldierDemo").gameObject;
        
        _demo.transform.Find("Desc").GetComponent<TotemUILabel>().SetText(new TotemString(10000769));
        // Page count: 0 partners gives 1 page, and 8 partners at 4 per page give 2. EvolutionIndex
        // is clamped into that range.
        int eatpage = (list.Count - 1) / GameUISettings.EatCardPerPage + 1;
        if (EvolutionIndex >= eatpage)
        {
            EvolutionIndex = eatpage - 1;
        }
        
        SoldierAttribute tarsa = DataSaver.GetSoldierAttribute(LastUserSoldierId);
        
        if (tarsa != null)
        {
            string _evolutionTips = string.Format("{0}:{1}", GameConf.Instance.GetRandomTextByID(10001113), list.Count);
			this.transform.Find("Evolution/Right/Tips").GetComponent<TotemUILabel>().SetText(_evolutionTips);
            string tracingstr = GameConf.Instance.GetRandomTextByID(10000768);
            tracingstr = tracingstr.Replace("[evolution_level]", new TotemString(GlobalDef.TempCountNames[(int)tarsa.base_attribute.star_count]).GetSystemString());
            tracingstr = tracingstr.Replace("[color]", new TotemString(GlobalDef.TempColorNames[(int)tarsa.base_attribute.star_rank]).GetSystemString());
            this.transform.Find("Evolution/Right/Tips_1").GetComponent<TotemUILabel>().SetText(new TotemString(tracingstr));
        }
        
        CheckDragArrowState(EvolutionIndex, eatpage, EvolutionPageShow);
        AddDemoShip(table, m_CurPageTag, EvolutionIndex, eatpage, true);
        
        int beginIndex =EvolutionIndex  * GameUISettings.EatCardPerPage;
        int size = Math.Min(GameUISettings.EatCardPerPage, list.Count - beginIndex);
        for (int i = 0; i < size; ++i)
        {
            // The scroll view is reset after the first card, so the list starts at its top.
            if (i == 1)
            {
                _dp.ResetPosition();
                yield return 1;
            }
            
            int id = list[beginIndex + i];
            SoldierAttribute sa = DataSaver.GetSoldierAttribute(id);
            GameObject newItem = Instantiate(_demo) as GameObject;
            // Zero-padded names 001, 002 and so on fall, in name order, between the head entry 000
            // and the tail entries 900 and up or 999.
            newItem.name = string.Format("{0:000}", i + 1);
            newItem.transform.parent = table.transform;
            newItem.transform.localPosition = Vector3.zero;
            newItem.transform.localScale = Vector3.one/2;
            newItem.transform.localRotation = Quaternion.identity;
            
            ContentContainer _cc = newItem.AddComponent<ContentContainer>();
            _cc.id = sa.user_soldier_id;
            
            newItem.transform.Find("Selected").gameObject.SetActive(false);
            newItem.transform.Find("Soldier_level").GetComponent<TotemUILabel>().SetText(new TotemString("Lv" + sa.SoldierLevel));
            newItem.transform.Find("Soldier_name").GetComponent<TotemUILabel>().SetText(new TotemString(sa.base_attribute.soldier_name_ID, GameConf.GlobalInstance.GetColorString(sa.base_attribute.star_rank)));
            newItem.transform.Find("Ready").gameObject.SetActive(false);
            newItem.transform.Find("Exp").gameObject.SetActive(false);
            newItem.transform.Find("Exp_lab").gameObject.SetActive(false);
            
            UISprite _sp = newItem.transform.Find("Icon").GetComponent<UISprite>();
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(_sp, sa.base_attribute.SoldierHeadIcon, OnAtlasLoaded);
            _sp.MakePixelPerfect();
            newItem.transform.Find("Icon_quality").GetComponent<UISprite>().spriteName = string.Format("Head_{0}", (int)sa.base_attribute.star_rank);
            FillCardStar(newItem, sa);

            UIEventListener.Get(newItem).onClick = OnEvolutionItemClick;
            
            if (EatList.Contains(sa.user_soldier_id))
            {
                newItem.transform.Find("Selected").gameObject.SetActive(true);
            }
            else
            {
                newItem.transform.Find("Selected").gameObject.SetActive(false);
            }
            
            table.repositionNow = true;            
            yield return 1;
        }
        
        AddDemoShip(table, m_CurPageTag, EvolutionIndex, eatpage, false);
        table.repositionNow = true;
        yield return 3;
    }

    private GameObject EvolutionPageShow { get; set; }
    
    /// <summary>
    /// Fills a page's left stat block for the current soldier: power, attack and defence with type
    /// icons and names, and HP. Missing attribute rows are skipped.
    /// </summary>
    void InitLeftDetail(Transform tran)
    {
        SoldierAttribute sa = DataSaver.GetSoldierAttribute(LastUserSoldierId);
        Transform left = tran.Find("Left");
        HiccupPlayer me = GameController.Instance.GetLocalPlayer();
        if (null != left)
        {
            left.Find("Power_name").GetComponent<TotemUILabel>().SetText(new TotemString(10000738)/*Power*/);
            
            left.Find("Power_value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.Power.ToString(), UnityEngine.Color.yellow));
            Transform temp = left.Find("Attribute/Attack");
            
            if (null != temp)
            {
                temp.Find("Icon").GetComponent<UISprite>().spriteName = string.Format("Attack_{0}",(int)sa.base_attribute.attack_type);
                temp.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.TempAttackTypeNames[(int)sa.base_attribute.attack_type]));
                temp.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.Attack.ToString()));
            }
            
            temp = left.Find("Attribute/Defense");
            if (null != temp)
            {
                temp.Find("Icon").GetComponent<UISprite>().spriteName = string.Format("Defence_{0}", (int)sa.base_attribute.defense_type);
                temp.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.TempDefenceTypeNames[(int)sa.base_attribute.defense_type]));
                temp.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.Defense.ToString()));
            }
            
            temp = left.Find("Attribute/Blood");
            if (null != temp)
            {
                temp.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000737));
                temp.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.HP.ToString()));
            }
        }
    }
    
    /// <summary>
    /// Fills one slot on the equipment page. With an item it shows the frame, icon and level.
    /// Without one it shows a greyed icon chosen by attack type, defence type or the ornament icon.
    /// It then runs EquipTally, so every call refreshes the new-equipment markers of all three
    /// slots.
    /// </summary>
    void FillEquipLeftEquip(int eId, Transform tran, EQUIP_POSITION _pos, SoldierAttribute sa)
    {
        HiccupPlayer me = GameController.Instance.GetLocalPlayer();
        EquipMapEnhanceTemplate emet = null;
        if (eId > 0)
        {
            emet = me.GetEquipMapByPos(eId);
        }
        tran.Find("Highlight").GetComponent<UISprite>().enabled = true;
        
        if (emet != null)
        {
            ItemInfoTemplate item = GameConf.Instance.GetItemInfoTemplateByID(emet.equip_template.equipClassID);
            tran.Find("Box_Icon").gameObject.SetActive(true);
            tran.Find("Equip_LV").gameObject.SetActive(true);
            tran.Find("Box_Icon").GetComponent<UISprite>().spriteName = string.Format("frame_{0}", (int)emet.equip_template.equipQuality);
            tran.Find("Equip_Icon").GetComponent<UISprite>().spriteName = item.m_strIcon;
            tran.Find("Equip_LV").GetComponent<TotemUILabel>().SetText(new TotemString("Lv" + emet.equip_enhance.equipLevel));
        }
        else
        {
            if (_pos == EQUIP_POSITION.POS_WEAPON)
            {
                tran.Find("Equip_Icon").GetComponent<UISprite>().spriteName = GlobalDef.TempWeaponDisableIcon[(int)sa.base_attribute.attack_type];
            }
            else if (_pos == EQUIP_POSITION.POS_ARMOR)
            {
                tran.Find("Equip_Icon").GetComponent<UISprite>().spriteName = GlobalDef.TempArmorDisableIcon[(int)sa.base_attribute.defense_type];
            }
            else
            {
                tran.Find("Equip_Icon").GetComponent<UISprite>().spriteName = GlobalDef.TempOrnamentDisableIcon;
            }
            tran.Find("Equip_LV").gameObject.SetActive(false);
            tran.Find("Box_Icon").gameObject.SetActive(false);
        }
        EquipTally();
    }
    
    /// <summary>
    /// Fills the current stats on the upgrade and evolution pages and hides the next-value columns.
    /// ShowLevelUpExp or ShowEvolutionData show those columns again.
    /// </summary>
    void InitLeftAttr(Transform tran)
    {
        Transform left = tran.Find("Left");
        Transform describe = left.Find("Describe");
        describe.GetComponent<TotemUILabel>().SetText(new TotemString(10000755));
        SoldierAttribute cursp;
        GameController.Instance.GetLocalPlayer().Soldiers.TryGetValue(LastUserSoldierId, out cursp);
        
        Transform temp = left.Find("Attribute/Attack");
        temp.Find("Curr_value").GetComponent<TotemUILabel>().SetText(new TotemString(cursp.Attack.ToString()));
        temp.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000307));
        temp = left.Find("Attribute/Blood");
        temp.Find("Curr_value").GetComponent<TotemUILabel>().SetText(new TotemString(cursp.HP.ToString()));
        temp.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000309));
        temp = left.Find("Attribute/Defense");
        temp.Find("Curr_value").GetComponent<TotemUILabel>().SetText(new TotemString(cursp.Defense.ToString()));
        temp.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000308));
        temp = left.Find("Attribute/Level");
        if (null != temp)
        {
            temp.Find("Curr_value").GetComponent<TotemUILabel>().SetText(new TotemString(cursp.SoldierLevel.ToString()));
            temp.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000763));
        }
        temp = left.Find("Attribute/Power");
        temp.Find("Curr_value").GetComponent<TotemUILabel>().SetText(new TotemString(cursp.Power.ToString()));
        temp.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000738));
        SetNextAttrActive(tran, false);
    }
    
    /// <summary>
    /// Shows or hides the arrow and next value of each stat row; the Level row is optional.
    /// </summary>
    void SetNextAttrActive(Transform tran, bool act)
    {
        Transform left = tran.Find("Left");
        Transform temp = left.Find("Attribute/Attack");
        temp.Find("Line").gameObject.SetActive(act);
        temp.Find("Next_value").gameObject.SetActive(act);
        temp = left.Find("Attribute/Blood");
        temp.Find("Line").gameObject.SetActive(act);
        temp.Find("Next_value").gameObject.SetActive(act);
        temp = left.Find("Attribute/Defense");
        temp.Find("Line").gameObject.SetActive(act);
        temp.Find("Next_value").gameObject.SetActive(act);
        temp = left.Find("Attribute/Level");
        if (null != temp)
        {
            temp.Find("Line").gameObject.SetActive(act);
            temp.Find("Next_value").gameObject.SetActive(act);
        }
        temp = left.Find("Attribute/Power");
        temp.Find("Line").gameObject.SetActive(act);
        temp.Find("Next_value").gameObject.SetActive(act);
    }

    /// <summary>
    /// Rebuilds the upgrade page list from EatListDataPick, sorted by SortExpCard.
    /// </summary>
    void RefreshEatList()
    {
        List<int> list = EatListDataPick();
        if (list.Count >= 0)
        {
            list.Sort(GameUISettings.SortExpCard);
            StopCoroutine("FillEatList");
            StartCoroutine("FillEatList", list);
        }        
    }
    /// <summary>
    /// Rebuilds the evolution list from a fresh partner pick, sorted by SortByStrenthReverse.
    /// </summary>
    void RefreshEvolutionList()
    {        
        List<int> list = EvolutionListDataPick();
        if( list.Count >=0 )
        {
            list.Sort( GameUISettings.SortByStrenthReverse );

            StopCoroutine("FillEvolutionList");
            StartCoroutine("FillEvolutionList", list);
        }
    }
    
    /// <summary>
    /// Collects fodder: every owned soldier except the current one and those in SelectedSoldiers
    /// that is edible. It must also be either a card type up to SCT_FoodExp or an evolution card of
    /// quality up to purple. With the lower-than-blue filter on, only soldiers below blue or exp
    /// cards remain.
    /// </summary>
    List<int> EatListDataPick()
    {
        List<int> list = new List<int>();
        HiccupPlayer me = GameController.Instance.GetLocalPlayer();
        foreach (var sa in me.Soldiers)
        {
            if (sa.Key != LastUserSoldierId
                && !me.SelectedSoldiers.Exists(x => x.userSoldierId == sa.Key)
                && sa.Value.base_attribute.CanBeEat > 0)
            {
                if ((int)sa.Value.base_attribute.IsExpCard <= (int)SoldierCardType.SCT_FoodExp
                    || sa.Value.base_attribute.IsExpCard == SoldierCardType.SCT_Evolution && (int)sa.Value.base_attribute.star_rank <= (int)ItemQuality.Quality_purple)
                {
                    list.Add(sa.Key);
                }
            }
        }
        if (GameUISettings.Instance.eEatByQuality == eDatePickType.DPT_LowerThanBlue)
        {
            // With the filter on, an id without attribute data is dropped as well.
            list = list.FindAll(x =>
                {
                    SoldierAttribute sa = DataSaver.GetSoldierAttribute(x);
                    if (sa != null)
                    {
                        if ((int)sa.base_attribute.star_rank < (int)ItemQuality.Quality_blue || sa.base_attribute.IsExpCard == SoldierCardType.SCT_Exp)
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;
                });
        }
        return list;
    }
    
    /// <summary>
    /// Fills one equipment view, either a detail slot or a list row. With an item it shows the
    /// frame, icon, level, coloured name, properties as green "+value" pairs (with % for percentage
    /// types) and sale gold. Without one it shows the greyed type icon, cleared texts and the empty
    /// tip. sa is read only when there is no item and the position is weapon or armor.
    /// </summary>
    void FillDetailEquip(int eId, Transform _equip, EQUIP_POSITION _pos, SoldierAttribute sa)
    {        
         HiccupPlayer me = GameController.Instance.GetLocalPlayer();
        EquipMapEnhanceTemplate emet = null;
        if( eId > 0 )
        {
            emet = me.GetEquipMapByPos(eId);
        }
        if (emet != null)
        {
            Transform tip = _equip.Find("Nothing_Tips");
            if (null != tip)
            {
                tip.gameObject.SetActive(false);
            }
            _equip.Find("Box_Icon").gameObject.SetActive(true);
            _equip.Find("Box_Icon").GetComponent<UISprite>().spriteName = string.Format("frame_{0}", (int)emet.equip_template.equipQuality);
            ItemInfoTemplate item = GameConf.Instance.GetItemInfoTemplateByID(emet.equip_template.equipClassID);
            _equip.Find("Equip_Icon").GetComponent<UISprite>().spriteName = item.m_strIcon;
            _equip.Find("Equip_LV").GetComponent<TotemUILabel>().SetText(new TotemString("Lv" + emet.equip_enhance.equipLevel));
            
            string cs = GameConf.GlobalInstance.GetColorString(emet.equip_template.equipQuality);
            _equip.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(emet.equip_template.equipNameID, cs));
            _equip.Find("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
            string propText = string.Empty;
            // Properties whose equip_pro is UNKOWN are skipped.
            foreach (var item2 in emet.equip_enhance.listProperty)
            {
                if ((int)item2.equip_pro != (int)EQUIP_PROPERTY.UNKOWN)
                {
                    int texteId = GameConf.GlobalInstance.GetEquipPropTextId(item2.equip_pro);
                    string propStr = GameConf.Instance.GetRandomTextByID(texteId);
                    propText += "[00ff00]";
                    propText += propStr;
                    propText += "+";
                    propText += item2.PropertyValue;
                    if (item2.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                    {
                        propText += "%";
                    }
                    propText += "[-] ";
                }
            }
            
            _equip.Find("Attribute/Type_0").GetComponent<TotemUILabel>().SetText(new TotemString(propText));
            _equip.Find("Gold").gameObject.SetActive(true);
            _equip.Find("Gold/Value").GetComponent<TotemUILabel>().SetText(new TotemString(emet.equip_enhance.saleEquipGetGold.ToString()));
        }
        else
        {
            if (_pos == EQUIP_POSITION.POS_WEAPON)
            {
                _equip.Find("Equip_Icon").GetComponent<UISprite>().spriteName = GlobalDef.TempWeaponDisableIcon[(int)sa.base_attribute.attack_type];
            }
            else if (_pos == EQUIP_POSITION.POS_ARMOR)
            {
                _equip.Find("Equip_Icon").GetComponent<UISprite>().spriteName = GlobalDef.TempArmorDisableIcon[(int)sa.base_attribute.defense_type];
            }
            else
            {
                _equip.Find("Equip_Icon").GetComponent<UISprite>().spriteName = GlobalDef.TempOrnamentDisableIcon;
            }
            _equip.Find("Box_Icon").GetComponent<UISprite>().spriteName = string.Format("frame_1");
            _equip.Find("Equip_LV").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
            _equip.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
            _equip.Find("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
            _equip.Find("Attribute/Type_0").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
            _equip.Find("Gold/Value").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
            _equip.Find("Gold").gameObject.SetActive(false);
            _equip.Find("Box_Icon").gameObject.SetActive(false);
            Transform tip = _equip.Find("Nothing_Tips");
            if (null != tip)
            {
                tip.gameObject.SetActive(true);
                tip.GetComponent<TotemUILabel>().SetText(new TotemString(10000799));
            }
        }
        _equip.Find("Attribute/Value_0").gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Fills one detail skill slot or hides it. The slot's container id becomes the skill id, or 0
    /// for an empty slot.
    /// </summary>
    void FillSkill(SoldierSkillTemplate skilltemp, Transform _skill)
    {
        if (null != _skill)
        {
            if (skilltemp != null)
            {
                _skill.gameObject.SetActive(true);
                _skill.Find("Icon_Skill").GetComponent<UISprite>().spriteName = GameConf.GetSkillIcon(skilltemp.iIconID);
                _skill.Find("Level").GetComponent<TotemUILabel>().SetText(new TotemString("Lv" + skilltemp.skill_level));
                _skill.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(skilltemp.skill_name_ID, UnityEngine.Color.yellow));
                _skill.Find("Skill_desc").GetComponent<TotemUILabel>().SetText(new TotemString(skilltemp.skill_description_ID));
                _skill.GetComponent<ContentContainer>().id = skilltemp.skill_id;
            }
            else
            {
                _skill.gameObject.SetActive(false);
                _skill.GetComponent<ContentContainer>().id = 0;
            }
        }
    }
    
    /// <summary>
    /// Rebuilds the upgrade fodder list in the same sequence as FillEvolutionList, but with
    /// vertical scrolling and each card showing the exp it would give. eatList keeps the list for
    /// paging and for AddDemoShip's glow check.
    /// </summary>
    IEnumerator FillEatList(List<int> list)
    {
        eatList = list;
        yield return 2;
        Transform _right = this.transform.Find("Upgrade/Right");
        Transform _dragPanelTrans = _right.Find("DragPanel");
        if (null != _dragPanelTrans)
        {
            UnityEngine.Object.Destroy(_dragPanelTrans.gameObject);
        }
        yield return 1;
        
        GameObject _dragPanel = Instantiate(m_upgradeDemoDragPanel) as GameObject;
        _dragPanel.SetActive(true);
        _dragPanel.name = "DragPanel";
        _dragPanel.transform.parent = m_upgradeDemoDragPanel.transform.parent;
        _dragPanel.transform.localPosition = m_upgradeDemoDragPanel.transform.localPosition;
        _dragPanel.transform.localScale = m_upgradeDemoDragPanel.transform.localScale;
        
        GameObject _table = _dragPanel.transform.FindChild("Table").gameObject;
        UIScrollView _dp = _dragPanel.GetComponent<UIScrollView>();
        
        if (null != _dp)
        {
            // The fodder list scrolls vertically, unlike the cloned template.
            _dp.movement = UIScrollView.Movement.Vertical;        
        }
        
        UITable table = _table.GetComponent<UITable>();
        GameObject _demo = this.transform.Find("HorizontalSoldierDemo").gameObject;
        
        
        _demo.transform.Find("Desc").GetComponent<TotemUILabel>().SetText(new TotemString(10000769));
        int eatpage = (list.Count - 1) / GameUISettings.EatCardPerPage + 1;
        if (EatIndex >= eatpage)
        {
            EatIndex = eatpage - 1;
        }

        string _tipsStr = string.Format("{0}:{1}", GameConf.Instance.GetRandomTextByID(10001113), list.Count);
		this.transform.Find("Upgrade/Right/Tips").GetComponent<TotemUILabel>().SetText(_tipsStr);
        
        CheckDragArrowState(EatIndex, eatpage, EatPageShow);
        AddDemoShip(table, m_CurPageTag, EatIndex, eatpage, true);
        
        int beginIndex = EatIndex * GameUISettings.EatCardPerPage;
        // Cards on this page. For example, 9 candidates at 4 per page put 1 card on page 2.
        int size = Math.Min(GameUISettings.EatCardPerPage, list.Count - beginIndex);
        for (int i = 0; i < size; ++i)
        {
            int id = list[i + beginIndex];
            SoldierAttribute sa = DataSaver.GetSoldierAttribute(id);
            GameObject newItem = Instantiate(_demo) as GameObject;
            newItem.name = string.Format("{0:000}", i + 1);
            newItem.transform.parent = table.transform;
            newItem.transform.localPosition = Vector3.zero;
            newItem.transform.localScale = Vector3.one/2f;
            newItem.transform.localRotation = Quaternion.identity;
            
            ContentContainer _cc = newItem.AddComponent<ContentContainer>();
            _cc.id = sa.user_soldier_id;
            
            newItem.transform.Find("Selected").gameObject.SetActive(false);
            newItem.transform.Find("Soldier_level").GetComponent<TotemUILabel>().SetText(new TotemString("lv" + sa.SoldierLevel));
            newItem.transform.Find("Soldier_name").GetComponent<TotemUILabel>().SetText(new TotemString(sa.base_attribute.soldier_name_ID, GameConf.GlobalInstance.GetColorString(sa.base_attribute.star_rank)));
            newItem.transform.Find("Ready").gameObject.SetActive(false);
            UISprite _sp = newItem.transform.Find("Icon").GetComponent<UISprite>();
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(_sp, sa.base_attribute.SoldierHeadIcon, OnAtlasLoaded);
            newItem.transform.Find("Icon_quality").GetComponent<UISprite>().spriteName = string.Format("Head_{0}", (int)sa.base_attribute.star_rank);
            // Each card shows the recycle_exp that OnEatItemClick adds to TotalExp.
            newItem.transform.Find("Exp_lab").GetComponent<TotemUILabel>().SetText(new TotemString(string.Format("+{0}", sa.levelup_attribute.recycle_exp)));
            FillCardStar(newItem, sa);
            
            UIEventListener.Get(newItem).onClick = OnEatItemClick;
            
            if (EatList.Contains(sa.user_soldier_id))
            {
                newItem.transform.Find("Selected").gameObject.SetActive(true);
            }
            else
            {
                newItem.transform.Find("Selected").gameObject.SetActive(false);
            }
            
            table.repositionNow = true;
            yield return 1;
        }        
        AddDemoShip(table, m_CurPageTag, EatIndex, eatpage, false);
        table.repositionNow = true;
        yield return 3;
    }
    
    private GameObject EatPageShow { get; set; }
    private GameObject EquipPageShow { get; set; }

    /// <summary>
    /// Adds navigation and shortcut entries to a list table. It is called once with bhead true
    /// before the cards and once with false after them. The head gets a previous-page button when
    /// the list has several pages and this is not the first. The tail gets a next-page button when
    /// this is not the last page. The last or only page also gets shortcut entries for the tab.
    /// </summary>
    void AddDemoShip(UITable table, TAG_TYPE type, int pageindex,int totalpage, bool bhead)
    {
        GameObject _demo = this.transform.Find("ShareConent/ToJumpScreen").gameObject;
        bool _next = false;
        bool _pre = false;
        GameObject itemhead = null;
        GameObject itemend = null;
        if (totalpage > 1)
        {
            // On the last page only the head button is set, on the first page only the tail
            // button, and on middle pages both.
            if (pageindex >= totalpage - 1)
            {
                _next = true;
            }
            else if (pageindex <= 0)
            {
                _pre = true;
            }
            else
            {
                _pre = _next = true;
            }
        }
        
        if (_next && bhead)
        {
            itemhead = Instantiate(_demo) as GameObject;
            itemhead.name = "000";
            itemhead.transform.parent = table.transform;
            itemhead.transform.localPosition = Vector3.zero;
            itemhead.transform.localScale = Vector3.one;
            itemhead.transform.localRotation = Quaternion.identity;
            var btn = itemhead.transform.Find("Button");
            btn.localPosition = new Vector3(0, -3, 0);
            itemhead.transform.Find("Tips").GetComponent<TotemUILabel>().SetText(string.Empty);
            itemhead.transform.Find("Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.PrePageStr).GetSystemString());
            if (type == TAG_TYPE.EQUIPMENT)
            {
                UIEventListener.Get(itemhead.transform.Find("Button").gameObject).onClick = EquipPageUpAction;
            }
            else if (type == TAG_TYPE.UPGRADE)
            {
                UIEventListener.Get(itemhead.transform.Find("Button").gameObject).onClick = EatPageUpAction;
            }
            else if (type == TAG_TYPE.EVOLUTION)
            {
                UIEventListener.Get(itemhead.transform.Find("Button").gameObject).onClick = EvoPageUpAction;
            }
        }
        // The head call stops here; everything below belongs after the cards.
        if (bhead)
        {
            return;
        }

        if (_pre)
        {
            itemend = Instantiate(_demo) as GameObject;
            itemend.name = "999";
            itemend.transform.parent = table.transform;
            itemend.transform.localPosition = Vector3.zero;
            itemend.transform.localScale = Vector3.one;
            itemend.transform.localRotation = Quaternion.identity;
            var btn = itemend.transform.Find("Button");
            btn.localPosition = new Vector3(0, -3, 0);
            itemend.transform.Find("Tips").GetComponent<TotemUILabel>().SetText(string.Empty);
            itemend.transform.Find("Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.NextPageStr).GetSystemString());
            if (type == TAG_TYPE.EQUIPMENT)
            {
                UIEventListener.Get(itemend.transform.Find("Button").gameObject).onClick = EquipPageDownAction;
            }
            else if (type == TAG_TYPE.UPGRADE)
            {
                UIEventListener.Get(itemend.transform.Find("Button").gameObject).onClick = EatPageDownAction;
            }
            else if (type == TAG_TYPE.EVOLUTION)
            {
                UIEventListener.Get(itemend.transform.Find("Button").gameObject).onClick = EvoPageDownAction;
            }
        }
        
        // Shortcuts appear only on the last or only page. For equipment they are compound and
        // instance; for upgrade they are ten-card summon and PVE.
        if (totalpage <= 1 || pageindex >= totalpage - 1)
        {
            // Shortcut entries are named 900, 901 and so on in insertion order.
            int sortOrder = 900;
            if (type == TAG_TYPE.EQUIPMENT)
            {
                if(UnlockMoudleManager.Instance.isCompoudEquipmentUnlock())
                {
                    GameObject toCompound = Instantiate(_demo) as GameObject;
                    toCompound.name = sortOrder.ToString();
                    toCompound.transform.parent = table.transform;
                    toCompound.transform.localPosition = Vector3.zero;
                    toCompound.transform.localScale = Vector3.one;
                    toCompound.transform.localRotation = Quaternion.identity;
                    toCompound.transform.Find("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(10000777));
                    toCompound.transform.Find("Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000776));
                    UIEventListener.Get(toCompound.transform.Find("Button").gameObject).onClick = ToCompoundClick;
                    ++sortOrder;
                }

                if (UnlockMoudleManager.Instance.IsInstacneUnlock())
                {
                    GameObject toInstance = Instantiate(_demo) as GameObject;
                    toInstance.name = sortOrder.ToString();
                    toInstance.transform.parent = table.transform;
                    toInstance.transform.localPosition = Vector3.zero;
                    toInstance.transform.localScale = Vector3.one;
                    toInstance.transform.localRotation = Quaternion.identity;
                    toInstance.transform.Find("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(10000775));
                    toInstance.transform.Find("Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000774));
                    UIEventListener.Get(toInstance.transform.Find("Button").gameObject).onClick = ToInstanceClick;
                    ++sortOrder;
                }

            }
            else if (type == TAG_TYPE.UPGRADE)
            {
                if (UnlockMoudleManager.Instance.Is_SummonUnlock())
                {
                    GameObject goToSummon = Instantiate(_demo) as GameObject;
                    goToSummon.name = sortOrder.ToString();
                    goToSummon.transform.parent = table.transform;
                    goToSummon.transform.localPosition = Vector3.zero;
                    goToSummon.transform.localScale = Vector3.one;
                    goToSummon.transform.localRotation = Quaternion.identity;
                    goToSummon.transform.Find("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(10001027));
                    goToSummon.transform.Find("Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.TenCardString));

                    // The summon shortcut glows when there is no fodder.
                    if (eatList.Count <= 0)
                    {
                        goToSummon.transform.Find("Halo").gameObject.SetActive(true);
                    }
                    else
                    {
                        goToSummon.transform.Find("Halo").gameObject.SetActive(false);
                    }

                    UIEventListener.Get(goToSummon.transform.Find("Button").gameObject).onClick = OnTenCardSummonClick;
                    ++sortOrder;
                }

                if (UnlockMoudleManager.Instance.IsPveUnlock())
                {
                    GameObject goToPVE = Instantiate(_demo) as GameObject;
                    goToPVE.name = sortOrder.ToString();
                    goToPVE.transform.parent = table.transform;
                    goToPVE.transform.localPosition = Vector3.zero;
                    goToPVE.transform.localScale = Vector3.one;
                    goToPVE.transform.localRotation = Quaternion.identity;
                    goToPVE.transform.Find("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(10000759));
                    goToPVE.transform.Find("Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000760));
                    UIEventListener.Get(goToPVE.transform.Find("Button").gameObject).onClick = OnToPVEClick;
                    ++sortOrder;
                }
            }
            else if (type == TAG_TYPE.EVOLUTION)
            {
                // For evolution, the summon, mall and PVE shortcuts need a next form; the final
                // tip entry is added either way.
                SoldierAttribute cursa = DataSaver.GetSoldierAttribute(LastUserSoldierId);
                if (cursa.base_attribute.NextSoldierId > 0)
                {
                    if (UnlockMoudleManager.Instance.Is_SummonUnlock())
                    {
                        GameObject goToSummon = Instantiate(_demo) as GameObject;
                        goToSummon.name = sortOrder.ToString();
                        goToSummon.transform.parent = table.transform;
                        goToSummon.transform.localPosition = Vector3.zero;
                        goToSummon.transform.localScale = Vector3.one;
                        goToSummon.transform.localRotation = Quaternion.identity;

                        // The cost key is star_rank minus 2, as in the evolution summon handlers;
                        // the loop only logs the table.
                        int soldierQuality = (int)cursa.base_attribute.star_rank - 2;
                        foreach(var v in uiAttachment.Instance.m_evolution_ten_card_cost_infos.Keys)
                        {
                            HLog.LogError("[CTX]--------- keys: " + v );
                            HLog.LogError("[CTX]--------- values: " + uiAttachment.Instance.m_evolution_ten_card_cost_infos[v] );
                        }
                        
                        HLog.LogError("[CTX]--------- soldierQuality: " + soldierQuality );

                        goToSummon.transform.Find("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(10001300).GetSystemString().Replace("[P0]", uiAttachment.Instance.m_evolution_ten_card_cost_infos[soldierQuality].ToString()));
                        goToSummon.transform.Find("Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.TenCardString));

                        // The shortcut glows when fewer than three partners exist.
                        if (EvolutionList.Count < 3)
                        {
                            goToSummon.transform.Find("Halo").gameObject.SetActive(true);
                        }
                        else
                        {
                            goToSummon.transform.Find("Halo").gameObject.SetActive(false);
                        }

                        UIEventListener.Get(goToSummon.transform.Find("Button").gameObject).onClick = OnEvolutionTenCardClick;
                        ++sortOrder;
                    }

                    if (UnlockMoudleManager.Instance.Is_SummonUnlock())
                    {
                        GameObject goToSummon = Instantiate(_demo) as GameObject;
                        goToSummon.name = sortOrder.ToString();
                        goToSummon.transform.parent = table.transform;
                        goToSummon.transform.localPosition = Vector3.zero;
                        goToSummon.transform.localScale = Vector3.one;
                        goToSummon.transform.localRotation = Quaternion.identity;
                        goToSummon.transform.Find("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(10000761));
                        goToSummon.transform.Find("Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000758));
                        UIEventListener.Get(goToSummon.transform.Find("Button").gameObject).onClick = OnToSummonClick;
                        ++sortOrder;
                    }

                    if (UnlockMoudleManager.Instance.IsPveUnlock())
                    {
                        GameObject goToPVE = Instantiate(_demo) as GameObject;
                        goToPVE.name = sortOrder.ToString();
                        goToPVE.transform.parent = table.transform;
                        goToPVE.transform.localPosition = Vector3.zero;
                        goToPVE.transform.localScale = Vector3.one;
                        goToPVE.transform.localRotation = Quaternion.identity;
                        goToPVE.transform.Find("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(10000759));
                        goToPVE.transform.Find("Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000760));
                        UIEventListener.Get(goToPVE.transform.Find("Button").gameObject).onClick = OnToPVEClick;
                        ++sortOrder;
                    }
                }
                
                // Closing tip entry with its button hidden; the label is widened to four lines of
                // 360 width.
                GameObject end = Instantiate(_demo) as GameObject;
                end.name = sortOrder.ToString();
                end.transform.parent = table.transform;
                end.transform.localPosition = Vector3.zero;
                end.transform.localScale = Vector3.one;
                end.transform.localRotation = Quaternion.identity;
                end.transform.Find("Button").gameObject.SetActive(false);
                TotemUILabel tl = end.transform.Find("Tips").GetComponent<TotemUILabel>();
                tl.lineWidth = 360;
                tl.maxLineCount = 4;
                tl.transform.localPosition = new Vector3(-177, 40, -10);
                tl.SetText(new TotemString(10000837));
                ++sortOrder;
            }
        }
    }
    
    /// <summary>
    /// Toggles one evolution partner. Inedible soldiers are refused, and a fourth pick shows a
    /// warning. The evolve button is shown exactly while three are picked.
    /// </summary>
    void OnEvolutionItemClick(UnityEngine.GameObject _obj)
    {
        ContentContainer _cc = _obj.GetComponent<ContentContainer>();
        if (null == _cc)
        {
            return;
        }
        SoldierAttribute sa = DataSaver.GetSoldierAttribute(_cc.id);
        if (sa.base_attribute.CanBeEat == 0)
        {       
            NotifyScreen.Instance.ShowMessage(new TotemString(36000047).GetSystemString());//can not eat
            return;
        }
        if (EatList.Exists(x => x == _cc.id))
        {
            EatList.Remove(_cc.id);
            _obj.transform.Find("Selected").gameObject.SetActive(false);
            if (EatList.Count < 3)
            {
                this.transform.Find("Evolution/Right/Button").gameObject.SetActive(false);
            }
        }
        else
        {
            if (EatList.Count >= 3)
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(GlobalDef.Temp3SoldierString).GetSystemString());//to 3
                return;
            }
            EatList.Add(_cc.id);
            _obj.transform.Find("Selected").gameObject.SetActive(true);
            if (EatList.Count >= 3)
            {
                this.transform.Find("Evolution/Right/Button").gameObject.SetActive(true);
            }
        }
    }
    
    /// <summary>
    /// Next evolution page over the stored list; ignored on the last page.
    /// </summary>
    void EvoPageDownAction(UnityEngine.GameObject _obj)
    {
        
        int eatpage = (EvolutionList.Count - 1) / GameUISettings.EatCardPerPage + 1;
        if (EvolutionIndex >= eatpage - 1)
        {
            return;
        }
        EvolutionIndex++;
        StopCoroutine("FillEvolutionList");
        StartCoroutine("FillEvolutionList", EvolutionList);
    }
    
    /// <summary>
    /// Previous evolution page; ignored on the first page.
    /// </summary>
    void EvoPageUpAction(UnityEngine.GameObject _obj)
    {
        if (EvolutionIndex <= 0)
        {
            return;
        }
        EvolutionIndex--;
        StopCoroutine("FillEvolutionList");
        StartCoroutine("FillEvolutionList", EvolutionList);
    }
    /// <summary>
    /// Toggles one piece of fodder and keeps TotalExp in step. Adding a soldier adds its
    /// recycle_exp, removing it subtracts the same amount, and ShowLevelUpExp redraws the preview
    /// each time. Picks are capped at GlobalDef.MaxEatSoldier, and the upgrade button shows while
    /// at least one is picked.
    /// </summary>
    void OnEatItemClick(UnityEngine.GameObject _obj)
    {
        ContentContainer _cc = _obj.GetComponent<ContentContainer>();
        if (null == _cc)
        {
            return;
        }
        SoldierAttribute sa = DataSaver.GetSoldierAttribute(_cc.id);
        if (sa.base_attribute.CanBeEat == 0)
        {
            NotifyScreen.Instance.ShowMessage(new TotemString(36000047).GetSystemString());//can not eat
            return;
        }
        if (EatList.Exists(x => x == _cc.id))
        {
            EatList.Remove(_cc.id);

            SoldierAttribute ssa = DataSaver.GetSoldierAttribute(_cc.id);
            TotalExp -= ssa.levelup_attribute.recycle_exp;
            ShowLevelUpExp();
            
            _obj.transform.Find("Selected").gameObject.SetActive(false);
            if (EatList.Count <= 0)
            {
                this.transform.Find("Upgrade/Right/UpgradeBtn").gameObject.SetActive(false);
            }
        }
        else
        {
            if (EatList.Count >= GlobalDef.MaxEatSoldier)
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(GlobalDef.MaxEatSoldierWarning).GetSystemString());//can not eat
                return;
            }
            EatList.Add(_cc.id);

            SoldierAttribute evolutionsa = DataSaver.GetSoldierAttribute(_cc.id);
            TotalExp += evolutionsa.levelup_attribute.recycle_exp;
            ShowLevelUpExp();

            _obj.transform.Find("Selected").gameObject.SetActive(true);
            if (EatList.Count >= 1)
            {
                this.transform.Find("Upgrade/Right/UpgradeBtn").gameObject.SetActive(true);
            }
        }
    }
    
    /// <summary>
    /// Next fodder page over eatList; ignored on the last page.
    /// </summary>
    void EatPageDownAction(UnityEngine.GameObject go)
    {
        int eatpage = (eatList.Count - 1) / GameUISettings.EatCardPerPage + 1;
        if (EatIndex >= eatpage - 1)
        {
            return;
        }
        EatIndex++;
        StopCoroutine("FillEatList");
        StartCoroutine("FillEatList", eatList);
    }
    
    /// <summary>
    /// Previous fodder page; ignored on the first page.
    /// </summary>
    void EatPageUpAction(UnityEngine.GameObject go)
    {
        if (EatIndex <= 0)
        {
            return;
        }
        EatIndex--;
        StopCoroutine("FillEatList");
        StartCoroutine("FillEatList", eatList);
    }
    
    /// <summary>
    /// Previews the result of eating the picked fodder on the upgrade page. At max level the bar is
    /// full and the label shows either the final text or, when a next form exists, that evolution
    /// is possible. Below max level it draws the current and preview bars, the exp label and the
    /// previewed stats.
    /// </summary>
    void ShowLevelUpExp()
    {
        if (TotalExp < 0)
        {
            HLog.LogError( string.Format("exp error:{0}",TotalExp));
        }
        HLog.Log( string.Format("exp selected:{0}",TotalExp));
        Transform exp_bar = this.transform.Find("Upgrade/Left/ExpBar");
        if (TotalExp <= 0)
        {
            exp_bar.Find("Next_exp").gameObject.SetActive(false);
        }
        else
        {
            exp_bar.Find("Next_exp").gameObject.SetActive(true);
        }
        SoldierAttribute sa = DataSaver.GetSoldierAttribute(LastUserSoldierId);
        if (sa.SoldierLevel >= sa.base_attribute.MaxLevel)
        {
            exp_bar.Find("Next_exp").gameObject.SetActive(false);
            exp_bar.Find("Cur_exp").GetComponent<UIFilledSprite>().fillAmount = 1f;
            
            if (sa.base_attribute.NextSoldierId <= 0)
            {
                exp_bar.Find("Exp_value").GetComponent<TotemUILabel>().SetText(new TotemString(10000123));
            }
            else
            {
                exp_bar.Find("Exp_value").GetComponent<TotemUILabel>().SetText(new TotemString(new TotemString(36000048).GetSystemString(), UnityEngine.Color.green));//"can advance!"
            }
        }
        else
        {
            
            // Example: the level starts at 100 exp, the next at 300, the soldier has 150 and
            // TotalExp is 100. That gives a current fill of 50/200 = 0.25, a preview of 150/200 =
            // 0.75 and the label "50/200 +100".
            int curlvexp = sa.Exp - sa.levelup_attribute.needed_exp;
            if (curlvexp < 0 )
            {
                string debuginfo = string.Format("[Error exp]id:{0},soldierId:{1},nowExp:{2},level:{3},LevelExp:{4}",GameController.Instance.GetLocalPlayer().PlayerName,
                    sa.soldier_id,sa.Exp,sa.SoldierLevel,sa.levelup_attribute.needed_exp);
                HLog.LogError(debuginfo);
                PNet.pNet.NetInstance.SendLogExceptionMsg(debuginfo);
            }
            int levelMaxExp = 0;
            int useexp = TotalExp + curlvexp;
            SoldierLevelupAttributeTemplate nextsalat = GameConf.Instance.GetSoldierLevelupAttributeTemplateByID(sa.soldier_id, sa.SoldierLevel + 1);
            if( null != nextsalat )
            {
                levelMaxExp = nextsalat.needed_exp - sa.levelup_attribute.needed_exp;
                exp_bar.Find("Cur_exp").GetComponent<UIFilledSprite>().fillAmount = (float)curlvexp / (float)levelMaxExp;
            }
            float _fillAmount = 1;
            if (useexp >= levelMaxExp)
            {
                _fillAmount = 1f;
            }
            else
            {
                _fillAmount = (float)useexp / (float)levelMaxExp;
            }           
            
            exp_bar.Find("Next_exp").GetComponent<UIFilledSprite>().fillAmount = _fillAmount;
            string str = string.Format("{1}/{2} +{0}",TotalExp, (int)curlvexp, levelMaxExp);
            exp_bar.Find("Exp_value").GetComponent<TotemUILabel>().SetText(new TotemString(str));
            
            SoldierLevelupAttributeTemplate lvt = nextsalat;
            // When the picked exp reaches the next level, the stats come from the level reached
            // with the total exp and are shown green. Otherwise the next-level template's stats
            // are shown in white.
            if (useexp >= levelMaxExp)
            {
                int totalexp = TotalExp + sa.Exp;
                lvt = GameConf.Instance.GetPropLevelAttrByExp(sa.soldier_id, totalexp);
            }

            if (null != lvt)
            {
                Color _getcolor = Color.white;
                if (useexp >= levelMaxExp)
                {
                    _getcolor = Color.green;
                }
                Transform _left = this.transform.Find("Upgrade/Left");
                
                Transform _attack = _left.Find("Attribute/Attack");
                int value = sa.Attack + lvt.Attack - sa.levelup_attribute.Attack;
                _attack.Find("Curr_value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.Attack.ToString()));
                _attack.Find("Line").gameObject.SetActive(true);
                _attack.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000307));
                _attack.Find("Next_value").gameObject.SetActive(true);
                _attack.Find("Next_value").GetComponent<TotemUILabel>().SetText(new TotemString(value.ToString(), _getcolor));
                
                Transform _blood = _left.Find("Attribute/Blood");
                _blood.Find("Curr_value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.HP.ToString()));
                _blood.Find("Line").gameObject.SetActive(true);
                _blood.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000309));
                _blood.Find("Next_value").gameObject.SetActive(true);
                value = sa.HP + lvt.HP - sa.levelup_attribute.HP;
                _blood.Find("Next_value").GetComponent<TotemUILabel>().SetText(new TotemString(value.ToString(), _getcolor));
                
                Transform _defence = _left.Find("Attribute/Defense");
                _defence.Find("Curr_value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.Defense.ToString()));
                _defence.Find("Line").gameObject.SetActive(true);
                _defence.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000308));
                _defence.Find("Next_value").gameObject.SetActive(true);
                value = sa.Defense + lvt.Defense - sa.levelup_attribute.Defense;
                _defence.Find("Next_value").GetComponent<TotemUILabel>().SetText(new TotemString(value.ToString(), _getcolor));
                
                Transform _level = _left.Find("Attribute/Level");
                if (null != _level)
                {
                    _level.Find("Curr_value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.SoldierLevel.ToString()));
                    _level.Find("Line").gameObject.SetActive(true);
                    _level.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000763));
                    _level.Find("Next_value").gameObject.SetActive(true);
                    _level.Find("Next_value").GetComponent<TotemUILabel>().SetText(new TotemString(lvt.SoldierLevel.ToString(), _getcolor));
                }
                
                Transform _power = _left.Find("Attribute/Power");
                _power.Find("Curr_value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.Power.ToString()));
                _power.Find("Line").gameObject.SetActive(true);
                _power.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000738));
                _power.Find("Next_value").gameObject.SetActive(true);
                // Power is recomputed only when the previewed level differs from the current
                // level, using the current skill levels and gear.
                if (lvt.SoldierLevel == sa.levelup_attribute.SoldierLevel)
                {
                    value = sa.Power;
                }
                else
                {
                    SoldierBaseInfo sbin = DataSaver.GetSoldierBaseInfo(LastUserSoldierId);
                    value = (int)SoldierAttribute.GetLocalSoldierPower(sa.soldier_id, lvt.SoldierLevel, sbin.skill1_lv, sbin.skill2_lv,
                        sbin.weaponuId, sbin.armoruId, sbin.ornamentuId);
                }
                _power.Find("Next_value").GetComponent<TotemUILabel>().SetText(new TotemString(value.ToString(), _getcolor));
            }
        }
    }
    
    /// <summary>
    /// Upgrade button. It is refused when the soldier's level is not below the player's level. The
    /// highest quality among non-exp fodder decides the next step: blue or above asks for
    /// confirmation naming that quality, and confirming calls RealUpdateSoldier by its name. Lower
    /// qualities go straight through.
    /// </summary>
    void OnEatClick(UnityEngine.GameObject _obj)
    {
        if (EatList.Count > 0)
        {
            SoldierAttribute cursa = DataSaver.GetSoldierAttribute(LastUserSoldierId);
            if (cursa.SoldierLevel >= GameController.Instance.GetLocalPlayer().Level)
            {
                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000413));//soldier cannot be higher tham player
                return;
            }
            
            ItemQuality _quality = ItemQuality.Quality_white;
            int expcardcount = EatList.Count;
            for (int i = 0; i < EatList.Count; ++i)
            {
                int usserId = EatList[i];
                SoldierAttribute sa = DataSaver.GetSoldierAttribute(usserId);
                if (null != sa && sa.base_attribute.IsExpCard != SoldierCardType.SCT_Exp)
                {
                    if ((int)sa.base_attribute.star_rank > (int)_quality)
                    {
                        _quality = sa.base_attribute.star_rank;
                    }
                }
            }
            if ((int)_quality >= (int)ItemQuality.Quality_blue)
            {
                string colorstr = GameConf.GlobalInstance.GetColorString(_quality);
                string _itemname = new TotemString(GlobalDef.TempColorNames[((int)_quality)]).GetSystemString();
                string str = string.Format(new TotemString(36000049).GetSystemString(),
                                           colorstr, _itemname);
                MessageDialog.Instance.Show(str,
                                            EMESSAGEDIALOG.SELECT_BOX, this.gameObject, "RealUpdateSoldier");
            }
            else
            {
                RealUpdateSoldier();
            }
        }
    }
    
    /// <summary>
    /// Sends the upgrade with every picked fodder id.
    /// </summary>
    void RealUpdateSoldier()
    {
        pNet.Instance.UpgradeSoldier(LastUserSoldierId, EatList);
    }
    
    /// <summary>
    /// Drops the first eight characters, the length of a [rrggbb] colour tag, and every [-] closer.
    /// For example, a tag followed by "Skill[-]" becomes "Skill".
    /// </summary>
    string GetLabelPlainText(string text)
    {
        text = text.Substring("[ffffff]".Length);
        text = text.Replace("[-]", string.Empty);
        return text;
    }
    
    /// <summary>
    /// Next equipment page over EquipList; ignored on the last page.
    /// </summary>
    void EquipPageDownAction(UnityEngine.GameObject go)
    {
        int eatpage = (EquipList.Count - 1) / GameUISettings.EatCardPerPage + 1;
        if (EquipIndex >= eatpage - 1)
        {
            return;
        }
        EquipIndex++;
        StopCoroutine("FillEquipList");
        StartCoroutine("FillEquipList", EquipList);
    }
    
    /// <summary>
    /// Previous equipment page; ignored on the first page.
    /// </summary>
    void EquipPageUpAction(UnityEngine.GameObject go)
    {
        if (EquipIndex <= 0)
        {
            return;
        }
        EquipIndex--;
        StopCoroutine("FillEquipList");
        StartCoroutine("FillEquipList", EquipList);
    }
    
    /// <summary>
    /// Fills the strengthen panel for one equipment id. It shows the frame, icon and level, and the
    /// name with a max suffix when no next level exists. It then fills up to three property rows
    /// comparing current and next values, the stone and gold cost rows and the success rate.
    /// </summary>
    void FillImproveUI(int euid)
    {
        EquipMapEnhanceTemplate emet = GameController.Instance.GetLocalPlayer().GetEquipMapByPos(euid);
        EquipEnhanceTemplate nextemet = GameConf.Instance.GetNextLevelEquipEnhanceTemplateByCurEquipID(emet.equip_enhance);
        bool max = false;
        if (nextemet == null)
        {
            max = true;
        }
        if (emet != null)
        {
            Transform tran = this.transform.Find("Equipment/Right/Improved");
            tran.Find("Equip/Box_Icon").GetComponent<UISprite>().spriteName = GlobalDef.TempItemQualityNames[(int)emet.equip_template.equipQuality];
            ItemInfoTemplate item = GameConf.Instance.GetItemInfoTemplateByID(emet.equip_template.equipClassID);
            tran.Find("Equip/Equip_Icon").GetComponent<UISprite>().spriteName = item.m_strIcon;
            tran.Find("Equip/Lv").GetComponent<TotemUILabel>().SetText(new TotemString("lv" + emet.equip_enhance.equipLevel));
            
            string str = GameConf.Instance.GetRandomTextByID(emet.equip_template.equipNameID);
            string cs = GameConf.GlobalInstance.GetColorString(emet.equip_template.equipQuality);
            if (max)
            {
                tran.Find("Equip/Name").GetComponent<TotemUILabel>().SetText(new TotemString(str, cs) + new TotemString(36000053));
            }
            else
            {
                tran.Find("Equip/Name").GetComponent<TotemUILabel>().SetText(new TotemString(str, cs));
            }
            
            List<Transform> temptransform = new List<Transform>(3);
            
            Transform te = tran.Find("Attribute/Level");
            temptransform.Add(te);
            te = tran.Find("Attribute/Attack");
            temptransform.Add(te);
            te = tran.Find("Attribute/DEX");
            temptransform.Add(te);
            
            // Row i shows property i of the current and the next level; a row with neither is
            // hidden.
            for (int i = 0; i < 3; ++i)
            {
                EquipEnhanceTemplate.EquipProperty cep = null;
                EquipEnhanceTemplate.EquipProperty nep = null;
                if (emet.equip_enhance.listProperty.Count > i)
                {
                    cep = emet.equip_enhance.listProperty[i];
                    if (!max)
                    {
                        nep = nextemet.listProperty[i];
                    }
                }
                
                if (!max && nextemet.listProperty.Count > i)
                {
                    nep = nextemet.listProperty[i];
                }
                
                if (cep == null && nep == null)
                {
                    temptransform[i].gameObject.SetActive(false);
                }
                else
                {
                    FillEquipUpdateAttr(temptransform[i], cep, nep, max);
                }
            }
            
            int cashhas = PNet.pNet.Instance.GetLocalPlayer().GetMoney(global::PNetPacket.PRODUCT_TYPE.CARD_GOLD);
            string  hascashcs = GameConf.GlobalInstance.GetColorString(ItemQuality.Quality_red);
            string hascashstr = GameConf.GlobalInstance.GetColorString(ItemQuality.Quality_white);
            ItemData uii = PNet.pNet.Instance.GetLocalPlayer().GetUserItemById(GlobalDef.EnhanceStoneId);
            int stoneCount = uii.itemCount;
            string have;
            string need = GameConf.Instance.GetRandomTextByID(10000520);
            Transform valuetran = tran.Find("CostItems/CostStone/Value");
            Transform costtran = tran.Find("CostItems/CostStone/Cost");
            Transform rate = tran.Find("Button/Rate");
            // A short cost row shows "have/need" with the red colour string and a button to get
            // more. Otherwise it shows the amount owned and the cost.
            if (stoneCount < emet.equip_enhance.enhanceGoodsCount)
            {
                valuetran.gameObject.SetActive(false);
                string costStr = string.Format("[{2}]{0}[-]/{1}",stoneCount, emet.equip_enhance.enhanceGoodsCount, hascashcs);
                costtran.GetComponent<TotemUILabel>().SetText(new TotemString(costStr));
                tran.Find("CostItems/CostStone/Button").gameObject.SetActive(true);
            }
            else
            {
                have = string.Format("[{2}]{0}[-]:{1}", need, stoneCount, hascashstr);
                valuetran.gameObject.SetActive(true);
                valuetran.GetComponent<TotemUILabel>().SetText(new TotemString(have));
                costtran.GetComponent<TotemUILabel>().SetText(new TotemString(emet.equip_enhance.enhanceGoodsCount.ToString()));
                tran.Find("CostItems/CostStone/Button").gameObject.SetActive(false);
            }
            
            valuetran = tran.Find("CostItems/CostGold/Value");
            costtran = tran.Find("CostItems/CostGold/Cost");
            if (cashhas < emet.equip_enhance.enhance_need_gold)
            {
                valuetran.gameObject.SetActive(false);
                string costStr = string.Format("[{2}]{0}[-]/{1}", cashhas, emet.equip_enhance.enhance_need_gold, hascashcs);
                costtran.GetComponent<TotemUILabel>().SetText(new TotemString(costStr));
                tran.Find("CostItems/CostGold/Button").gameObject.SetActive(true);
            }
            else
            {
                valuetran.gameObject.SetActive(true);
                have = string.Format("{0}", need) + string.Format("[{2}]:{0}[-]", cashhas, need, hascashstr);
                valuetran.GetComponent<TotemUILabel>().SetText(new TotemString(have));
                costtran.GetComponent<TotemUILabel>().SetText(new TotemString(emet.equip_enhance.enhance_need_gold.ToString()));
                tran.Find("CostItems/CostGold/Button").gameObject.SetActive(false);
            }
            
            string rateStr = GameConf.Instance.GetRandomTextByID(10000133) + emet.equip_enhance.success_rate.ToString() + "%";
            rate.GetComponent<TotemUILabel>().SetText(new TotemString(rateStr));
            
        }
    }
    
    /// <summary>
    /// Fills one strengthen row. The name comes from the next property if there is one, else from
    /// the current one, and the current value is 0 when the property is new. The next value and
    /// arrow show only when not maxed and a next property exists, green when the value rises. Rows
    /// with an UNKOWN property are hidden.
    /// </summary>
    void FillEquipUpdateAttr(Transform tran, EquipEnhanceTemplate.EquipProperty ep, EquipEnhanceTemplate.EquipProperty nep, bool isMax)
    {
        EquipEnhanceTemplate.EquipProperty temp = ep;
        if (nep != null)
        {
            temp = nep;
        }
        if ((int)temp.equip_pro != (int)EQUIP_PROPERTY.UNKOWN)
        {
            tran.gameObject.SetActive(true);
            int texteId = GameConf.GlobalInstance.GetEquipPropTextId(temp.equip_pro);
            tran.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(texteId));
            int curv = 0;
            if (ep != null)
            {
                curv = ep.PropertyValue;
            }
            string curvalue = curv.ToString();
            if (temp.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
            {
                curvalue = string.Format("{0}%", curvalue);
            }
            tran.Find("Curr_value").GetComponent<TotemUILabel>().SetText(new TotemString(curvalue));
            if (isMax || nep == null)
            {
                tran.Find("Line").gameObject.SetActive(false);
                tran.Find("Next_value").gameObject.SetActive(false);
            }
            else
            {
                tran.Find("Line").gameObject.SetActive(true);
                tran.Find("Next_value").gameObject.SetActive(true);
                int nextv = 0;
                if (nep != null)
                {
                    nextv = nep.PropertyValue;
                }
                string nextvalue = nextv.ToString();
                if (temp.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                {
                    nextvalue = string.Format("{0}%", nextvalue);
                }
                
                ItemQuality _quality = ItemQuality.Quality_white;
                if (nextv > curv)
                {
                    _quality = ItemQuality.Quality_green;
                }
                string _cs = GameConf.GlobalInstance.GetColorString(_quality);
                tran.Find("Next_value").GetComponent<TotemUILabel>().SetText(new TotemString(nextvalue, _cs));
            }
        }
        else
        {
            tran.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Hides this screen and shows the main screen.
    /// </summary>
    void OnClose(UnityEngine.GameObject _go)
    {
        this.gameObject.SetActive(false);
        RootScript.Instance.MainScreenShow();
    }

	/// <summary>
	/// Reply after item uid is equipped on soldier usId, replacing oldid. The left slots are
	/// redrawn only when that soldier is on screen. The new item's row gets the worn tip and the
	/// old item's tip is cleared. The button switches to unequip when the new item is the selected
	/// one.
	/// </summary>
	internal void OnEquipItem(int usId,int uid,int oldid)
	{

        bool IsInSameSoldier = false;
        if (usId == LastUserSoldierId)
        {
             IsInSameSoldier = true;            
        }

        InitEquipPage(IsInSameSoldier,false,false);

        UITable table = this.transform.Find("Equipment/Right/EquipsList/DragPanel/Table").GetComponent<UITable>();
        
        foreach (Transform tr in table.children)
        {
            if(null != tr  && null !=tr.gameObject)
            {
                ContentContainer cc = tr.gameObject.GetComponent<ContentContainer>();
                if(null == cc)
                {
                    continue;
                }
                if(cc.id == uid)
                {
                    tr.Find("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(10000800));
                }else if(cc.id == oldid)
                {
                    tr.Find("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
                }
            }
        }
        
        if(LastSelectEquipId == uid)
        {
            UnityEngine.GameObject com = this.transform.Find("Equipment/Right/EquipsList/EquipBtn").gameObject;
            com.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000306));
        }
	}

    /// <summary>
    /// Reply after item euId is unloaded from soldier usId. It redraws the left slots if that
    /// soldier is shown, clears the row's tip and relabels the button to equip when the item is
    /// selected.
    /// </summary>
    internal void OnUnequipItem(int usId, int euId)
    {
        bool IsInSameSoldier = false;
        if (usId == LastUserSoldierId)
        {
            IsInSameSoldier = true;
        }
        InitEquipPage(IsInSameSoldier, false, false);

        UITable table = this.transform.Find("Equipment/Right/EquipsList/DragPanel/Table").GetComponent<UITable>();

        foreach (Transform tr in table.children)
        {
            if (null != tr && null != tr.gameObject)
            {
                ContentContainer cc = tr.gameObject.GetComponent<ContentContainer>();
                if (null == cc)
                {
                    continue;
                }
                if (cc.id == euId)
                {
                    tr.Find("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
                }
            }
        }
        
        if(LastSelectEquipId == euId)
        {
            UnityEngine.GameObject com = this.transform.Find("Equipment/Right/EquipsList/EquipBtn").gameObject;
            com.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000304));
        }
    }
    
    /// <summary>
    /// Plays the strengthen success effect.
    /// </summary>
    void PlayImproveSoldierParticles()
    {
        Transform tran = this.transform.Find("Equipment/Right/Improved/Particles");
        if (null != tran)
        {
            tran.Find("ZBlvup_0/ZBlvup_0_P0").particleSystem.Play(true);
            tran.Find("ZBlvup_0/ZBlvup_0_P1").particleSystem.Play();
            tran.Find("ZBlvup_0/ZBlvup_0_P2").particleSystem.Play();
        }
    }

    /// <summary>
    /// Plays the level-up effect on the upgrade page.
    /// </summary>
    public void PlayUpgradeSoldierParticles()
    {
        Transform tran = this.transform.Find("Upgrade/Left/Particles");
        if (null != tran)
        {
            tran.Find("Lvuping_0/Lvuping_0_1").particleSystem.Play();
            tran.Find("Lvuping_0/Lvuping_0_2").particleSystem.Play();
            tran.Find("Lvuping_0/Lvuping_0_3").particleSystem.Play();
            
            tran.Find("Lvupend_0/Lvupend_0_1").particleSystem.Play();
            tran.Find("Lvupend_0/Lvupend_0_2").particleSystem.Play();
            tran.Find("Lvupend_0/Lvupend_0_3").particleSystem.Play();
        }
    }
    
    /// <summary>
    /// Plays the skill upgrade effect on the skill page.
    /// </summary>
    void PlaySkillUpgradeParticles()
    {
        Transform tran = this.transform.Find("Skill/Right/Particles");
        if (null != tran)
        {
            tran.Find("skill_lvup/Particle System00").particleSystem.Play();
            tran.Find("skill_lvup/Particle System0").particleSystem.Play();
            tran.Find("skill_lvup/Particle System01").particleSystem.Play();
            tran.Find("skill_lvup/Particle System1").particleSystem.Play();
            tran.Find("skill_lvup/Particle System2").particleSystem.Play();
            tran.Find("skill_lvup/Particle System3").particleSystem.Play();
            tran.Find("skill_lvup/Particle System4").particleSystem.Play();
        }
    }
    
    IEnumerator LvUpEnd()
    {
        yield return new WaitForSeconds(3);
        Transform tran = this.transform.Find("Upgrade/Left/Particles");
        if (null != tran)
        {
            tran.Find("Lvuping_0/Lvuping_0_1").particleSystem.Stop();
            tran.Find("Lvuping_0/Lvuping_0_2").particleSystem.Stop();
            tran.Find("Lvuping_0/Lvuping_0_3").particleSystem.Stop();
            
            tran.Find("Lvupend_0/Lvupend_0_1").particleSystem.Play();
            tran.Find("Lvupend_0/Lvupend_0_2").particleSystem.Play();
            tran.Find("Lvupend_0/Lvupend_0_3").particleSystem.Play();
        }
    }
    
    /// <summary>
    /// Places the evolution effect over the star that just lit. x starts at -264 and moves 32 per
    /// star, so star_count 3 puts it at -200; a count of 0 is treated as the first star.
    /// </summary>
    public void PlayEvolutionSoldierParticles(int user_soldier_id)
    {
        SoldierAttribute cur_sp = DataSaver.GetSoldierAttribute(user_soldier_id);
        
        if (cur_sp != null)
        {
            Transform tran = this.transform.Find("Evolution/Left/Particles");
            if (null != tran)
            {
                tran.gameObject.SetActive(true);
                Vector3 baseV = new Vector3(-264, 168, -5);
                int curpos = (int)cur_sp.base_attribute.star_count - 1;
                if (curpos < 0)
                {
                    curpos = 0;
                }
                tran.localPosition = baseV + new Vector3(curpos * 32, 0, 0);
                tran.Find("jinhua_0/jinhua_0_0").particleSystem.Play();
                tran.Find("jinhua_0/jinhua_0_1").particleSystem.Play();
                tran.Find("jinhua_0/jinhua_0_2").particleSystem.Play();
            }
        }
    }

    /// <summary>
    /// Loads the PurchaseBox prefab under "View Popup_2", puts the price into the [P0] placeholder
    /// of its text and wires the confirm and cancel buttons. Each call loads a new box, and only
    /// the latest one is kept in m_purchaseBox.
    /// </summary>
    public void InitPurchaseBox(int price)
    {
        m_purchaseBox = ResManager.Instance.LoadPrefab("PurchaseBox", "View Popup_2");
        if (null != m_purchaseBox)
        {
            string content = GameConf.Instance.GetRandomTextByID(10001374);
            content = content.Replace("[P0]", price.ToString());
            m_purchaseBox.transform.Find("Content").GetComponent<TotemUILabel>().SetText(new TotemString(content));

            Transform confirmBtn = m_purchaseBox.transform.Find("ConfirmBtn");
            if (null != confirmBtn)
            {
                confirmBtn.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000542));
                UIEventListener.Get(confirmBtn.gameObject).onClick = OnConfirmPurchaseBoxClick;
            }

            Transform cancelBtn = m_purchaseBox.transform.Find("CancelBtn");
            if (null != cancelBtn)
            {
                cancelBtn.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000543));
                UIEventListener.Get(cancelBtn.gameObject).onClick = OnCancelPurchaseBoxClick;
            }
        }
    }

    /// <summary>
    /// Confirm destroys the box, then sends the summon that fits the current tab: normal on
    /// upgrade, evolution on evolution.
    /// </summary>
    public void OnConfirmPurchaseBoxClick(UnityEngine.GameObject go)
    {
        if (null != m_purchaseBox)
        {
            Destroy(m_purchaseBox);
            if (m_CurPageTag == TAG_TYPE.UPGRADE)
            {
                SendTenCardSummon();
            }
            else if (m_CurPageTag == TAG_TYPE.EVOLUTION)
            {
                SendEvolutionTenCardSummon();
            }
        }
    }

    public void OnCancelPurchaseBoxClick(UnityEngine.GameObject go)
    {
        if (null != m_purchaseBox)
        {
            Destroy(m_purchaseBox);
        }
    }
    
    /// <summary>
    /// Reply after a sale. It finds the row with that id, detaches and hides it and queues it for
    /// destruction in Update. It then lays out the list again and clears the selection, which also
    /// hides the buttons.
    /// </summary>
    internal void OnSellEquip(int euId)
    {
        UITable table = this.transform.Find("Equipment/Right/EquipsList/DragPanel/Table").GetComponent<UITable>();
        Transform backT = null;
        foreach (Transform tr in table.children)
        {
            if (null != tr && null != tr.gameObject)
            {
                ContentContainer cc = tr.gameObject.GetComponent<ContentContainer>();
                if (null == cc)
                {
                    continue;
                }
                if (cc.id == euId)
                {
                    backT = tr;
                    break;
                }
            }
        }
        if (null != backT)
        {
            backT.parent = null;
            backT.gameObject.SetActive(false);
            m_BackObject.Add(backT.gameObject);
        }
        
        table.repositionNow = true;
        LastSelectEquipId = 0;
    }

    internal void OnEvolution(int usId)
    {
    }
    
    /// <summary>
    /// Summon reply. It shows the reveal, then refreshes the list the new soldiers affect: type 4
    /// refreshes the evolution list and any other type the fodder list.
    /// </summary>
    internal void OnTenCardRepone(int type, List<SoldierBaseInfo> soldiers)
	{
        InitTenCardDetail(soldiers);

        if (type == 4)
        {
            RefreshEvolutionList();
        }
        else
        {
            RefreshEatList();
        }
    }

    /// <summary>
    /// Badge on the barrack button, shown when open slots outnumber selected soldiers with a
    /// positive soldierId. Open slots start at 5, minus one for each of slots 2, 3 and 4 that is
    /// still locked. For example, with only slot 4 locked and 3 soldiers selected, 4 &gt; 3, so the
    /// badge shows.
    /// </summary>
    void BarrackTally()
    {
        HiccupPlayer me = GameController.Instance.GetLocalPlayer();
        int selected = 0;
        if(null!=me.SelectedSoldiers && me.SelectedSoldiers.Count > 0)
        {
            foreach (var item in me.SelectedSoldiers)
            {
                if(item.soldierId > 0)
                {
                    ++selected;
                }
            }
        }

        int open = 5;

        if(false == UnlockMoudleManager.Instance.IsBarrackPeiZhiUnlockBySlot(4))
        {
            --open;
        }

        if (false == UnlockMoudleManager.Instance.IsBarrackPeiZhiUnlockBySlot(3))
        {
            --open;
        }

        if (false == UnlockMoudleManager.Instance.IsBarrackPeiZhiUnlockBySlot(2))
        {
            --open;
        }

        Transform obj = this.transform.Find("Top/Anchor/ToBarrack/sign");
        if (null != obj)
        {
            if (open > selected)
            {
                obj.gameObject.SetActive(true);
            }
            else
            {
                obj.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows or hides the newequip!_0 marker on one slot of the equipment page.
    /// </summary>
    void EquipTypeTally(EQUIP_POSITION pos, bool bActive)
    {
        Transform sb = null;
        Transform bi = null;
        if (pos == EQUIP_POSITION.POS_WEAPON)
        {
            sb = this.transform.Find("Equipment/Left/Equip/Weapon/newequip!_0");
            bi = this.transform.Find("Equipment/Left/Equip/Weapon/Box_Icon");
        }
        else if (pos == EQUIP_POSITION.POS_ARMOR)
        {
            sb = this.transform.Find("Equipment/Left/Equip/Armor/newequip!_0");
            bi = this.transform.Find("Equipment/Left/Equip/Armor/Box_Icon");
        }
        else if (pos == EQUIP_POSITION.POS_ACCESSORIES)
        {
            sb = this.transform.Find("Equipment/Left/Equip/Ornament/newequip!_0");
            bi = this.transform.Find("Equipment/Left/Equip/Ornament/Box_Icon");
        }

        if (null != sb)
        {
            sb.gameObject.SetActive(bActive);
        }
    }

    /// <summary>
    /// Returns true if any owned item is free, is not above the soldier's quality, is accepted by
    /// IsEquipSuit, and would fill an empty slot or beat the quality of the item worn there. It
    /// stops at the first match. Items without a map entry are logged and skipped.
    /// </summary>
    bool EquipTagTally()
    {
        List<UserEquipmentInfo> ownedEquips = PNet.pNet.Instance.GetLocalPlayer().GetUserEquipmentList();
        SoldierAttribute cursp = DataSaver.GetSoldierAttribute(LastUserSoldierId);
        SoldierBaseInfo sb = PNet.pNet.Instance.GetLocalPlayer().GetSoldierInfoById(LastUserSoldierId);
        foreach (var item in ownedEquips)
        {
            if (cursp != null)
            {
                EquipMapEnhanceTemplate weaponTemp = GameController.Instance.GetLocalPlayer().GetEquipMapByPos(item.pos);
                if (null == weaponTemp)
                {
                    HLog.LogError("cant find EquipMapEnhanceTemplate for: " + item.pos + "  soldier : " + LastUserSoldierId);
                    continue;
                }
                EquipItemError erro;
                // Example: a free quality-3 weapon for a soldier wearing a quality-2 weapon
                // counts; the same weapon against a quality-3 weapon does not.
                if (item.user_soldier_id == 0 && cursp.base_attribute.star_rank >= weaponTemp.equip_template.equipQuality && GameConf.IsEquipSuit(weaponTemp.equip_enhance.equipClassID, cursp.soldier_id, out erro))
                {
                    var weapon = weaponTemp.equip_template;
                    if (null != weapon)
                    {
                        if (weapon.equipPosition == EQUIP_POSITION.POS_WEAPON)
                        {
                            EquipMapEnhanceTemplate temp = GameController.Instance.GetLocalPlayer().GetEquipMapByPos(sb.weaponuId);
                            if (sb.weaponuId > 0 && temp != null)
                            {
                                if ((int)temp.equip_template.equipQuality < (int)weaponTemp.equip_template.equipQuality)
                                {
                                    //have empty
                                    return true;
                                }
                            }else{
                                return true;
                            }
                        }
                        else if (weapon.equipPosition == EQUIP_POSITION.POS_ARMOR)
                        {
                            EquipMapEnhanceTemplate temp = GameController.Instance.GetLocalPlayer().GetEquipMapByPos(sb.armoruId);
                            if (sb.armoruId > 0 && temp != null)
                            {
                                if ((int)temp.equip_template.equipQuality < (int)weaponTemp.equip_template.equipQuality)
                                {
                                    return true;
                                }
                            } else {
                                return true;
                            }
                        }
                        else if (weapon.equipPosition == EQUIP_POSITION.POS_ACCESSORIES)
                        {
                            EquipMapEnhanceTemplate temp = GameController.Instance.GetLocalPlayer().GetEquipMapByPos(sb.ornamentuId);
                            if (sb.ornamentuId > 0 && temp != null)
                            {
                                if ((int)temp.equip_template.equipQuality < (int)weaponTemp.equip_template.equipQuality)
                                {
                                    return true;
                                }
                            } else {
                                return true;
                            }
                        }
                    }
                }
            }
            
            
        }
        return false;
    }
    
    /// <summary>
    /// Applies the same test as EquipTagTally, but scans every item, collects the matches per slot
    /// and sets each slot's marker.
    /// </summary>
    void EquipTally()
    {
        List<int> weaponList = new List<int>();
        List<int> armorList = new List<int>();
        List<int> ornaList = new List<int>();
        List<UserEquipmentInfo> ownedEquips = PNet.pNet.Instance.GetLocalPlayer().GetUserEquipmentList();
        SoldierAttribute cursp = DataSaver.GetSoldierAttribute(LastUserSoldierId);
        SoldierBaseInfo sb = PNet.pNet.Instance.GetLocalPlayer().GetSoldierInfoById(LastUserSoldierId);
        foreach (var item in ownedEquips)
        {
            if (cursp != null)
            {
                EquipMapEnhanceTemplate weaponTemp = GameController.Instance.GetLocalPlayer().GetEquipMapByPos(item.pos);
                if (null == weaponTemp)
                {
                    HLog.LogError("cant find EquipMapEnhanceTemplate for: " + item.pos + "  soldier : " + LastUserSoldierId);
                    continue;
                }
                EquipItemError erro;
                if (item.user_soldier_id == 0 && cursp.base_attribute.star_rank >= weaponTemp.equip_template.equipQuality && GameConf.IsEquipSuit(weaponTemp.equip_enhance.equipClassID, cursp.soldier_id, out erro))
                {
                    var weapon = weaponTemp.equip_template;
                    if (null != weapon)
                    {
                        if (weapon.equipPosition == EQUIP_POSITION.POS_WEAPON)
                        {
                            EquipMapEnhanceTemplate temp = GameController.Instance.GetLocalPlayer().GetEquipMapByPos(sb.weaponuId);
                            if (sb.weaponuId > 0 && temp != null)
                            {
                                if ((int)temp.equip_template.equipQuality < (int)weaponTemp.equip_template.equipQuality)
                                {
                                    //have empty
                                    weaponList.Add(item.pos);
                                }
                            }else{
                                weaponList.Add(item.pos);
                            }
                        }
                        else if (weapon.equipPosition == EQUIP_POSITION.POS_ARMOR)
                        {
                            EquipMapEnhanceTemplate temp = GameController.Instance.GetLocalPlayer().GetEquipMapByPos(sb.armoruId);
                            if (sb.armoruId > 0 && temp != null)
                            {
                                if ((int)temp.equip_template.equipQuality < (int)weaponTemp.equip_template.equipQuality)
                                {
                                    armorList.Add(item.pos);
                                }
                            } else {
                                armorList.Add(item.pos);
                            }
                        }
                        else if (weapon.equipPosition == EQUIP_POSITION.POS_ACCESSORIES)
                        {
                            EquipMapEnhanceTemplate temp = GameController.Instance.GetLocalPlayer().GetEquipMapByPos(sb.ornamentuId);
                            if (sb.ornamentuId > 0 && temp != null)
                            {
                                if ((int)temp.equip_template.equipQuality < (int)weaponTemp.equip_template.equipQuality)
                                {
                                    ornaList.Add(item.pos);
                                }
                            } else {
                                ornaList.Add(item.pos);
                            }
                        }
                    }
                }
            }
            
            
        }
        if (weaponList.Count > 0)
        {
            EquipTypeTally(EQUIP_POSITION.POS_WEAPON, true);
        }
        else
        {
            EquipTypeTally(EQUIP_POSITION.POS_WEAPON, false);
        }
        if (armorList.Count > 0)
        {
            EquipTypeTally(EQUIP_POSITION.POS_ARMOR, true);
        }
        else
        {
            EquipTypeTally(EQUIP_POSITION.POS_ARMOR, false);
        }
        if (ornaList.Count > 0)
        {
            EquipTypeTally(EQUIP_POSITION.POS_ACCESSORIES, true);
        }
        else
        {
            EquipTypeTally(EQUIP_POSITION.POS_ACCESSORIES, false);
        }
    }
    
    /// <summary>
    /// Highlights the slot for pos; weapon, armor and ornament map to list entries 0, 1 and 2
    /// through pos minus 1. When the position changed or a refresh is forced, it stores pos, picks
    /// that position's items, preselects the first (the worn item if any) and starts FillEquipList.
    /// </summary>
    void InitEquipList(EQUIP_POSITION pos, bool _foceRefresh)
    {
        bool needrefresh = false;
        if (GameUISettings.Instance.eEquipList == pos && !_foceRefresh)
        {
            needrefresh = false;
        }
        else
        {
            needrefresh = true;
        }
        
        for (int i = 0; i < 3; ++i)
        {
            if (i != (int)pos - 1)
            {
                m_EquipLeftList[i].Find("Highlight").gameObject.SetActive(false);
            }
            else
            {
                m_EquipLeftList[i].Find("Highlight").gameObject.SetActive(true);
            }
        }
        if (needrefresh)
        {
            GameUISettings.Instance.eEquipList = pos;
            StopCoroutine("FillEquipList");
            List<int> list = EquipPick(pos);
            if (list.Count > 0)
            {
                LastSelectEquipId = list[0];
            }
            else
            {
                LastSelectEquipId = 0;
            }
            StartCoroutine("FillEquipList", list);
        }
    }
    
    /// <summary>
    /// Lists the owned items of one position with the worn item first. The others are sorted by
    /// SortEquip, and then the worn id, if non-zero, is inserted at index 0.
    /// </summary>
    List<int> EquipPick(EQUIP_POSITION pos)
    {
        List<int> list = new List<int>();
        List<UserEquipmentInfo> ownedEquips = PNet.pNet.Instance.GetLocalPlayer().GetUserEquipmentList();
        SoldierBaseInfo sb = GameController.Instance.GetLocalPlayer().PNetPlayer.GetSoldierInfoById(LastUserSoldierId);
        int firstid = 0;
        if( pos == EQUIP_POSITION.POS_WEAPON )
        {
            firstid = sb.weaponuId;
        }else if( pos == EQUIP_POSITION.POS_ARMOR )
        {
            firstid = sb.armoruId;
        }else{
            firstid = sb.ornamentuId;
        }
        
        foreach (var item in ownedEquips)
        {
            EquipMapEnhanceTemplate temp = GameController.Instance.GetLocalPlayer().GetEquipMapByPos(item.pos);
            if( null != temp && temp.equip_template.equipPosition == pos && item.pos != firstid )
            {
                list.Add(item.pos);
            }
        }

        if(list.Count > 1)
        {
            list.Sort(this.SortEquip);
        }
        
        if( firstid != 0 )
        {
            list.Insert(0, firstid);
        }
        return list;
    }

    /// <summary>
    /// Comparison whose parameters are named in reverse: b is the first item and a the second. Each
    /// rule puts the first item later when the second one wins. Suitable items come before
    /// unsuitable ones and free items before items worn by others. Then higher quality, higher
    /// level, higher class id and higher equipment id come first. For example, qualities 2 and 4
    /// compare as 4-2 = 2, so the quality-4 item sorts first.
    /// </summary>
    public int SortEquip( int b, int a)
	{
        SoldierAttribute attr = DataSaver.GetSoldierAttribute( LastUserSoldierId );
        EquipMapEnhanceTemplate e1 = GameController.Instance.GetLocalPlayer().GetEquipMapByPos( a );
        EquipMapEnhanceTemplate e2 = GameController.Instance.GetLocalPlayer().GetEquipMapByPos( b );
        EquipItemError eie = EquipItemError.EE_Unknown;

        bool suit1 = GameConf.IsEquipSuit( e1.equip_enhance.equipClassID, attr.soldier_id, out eie );
        bool suit2 = GameConf.IsEquipSuit( e2.equip_enhance.equipClassID, attr.soldier_id, out eie );

        if( suit1 != suit2 )
        {
            return suit1 == true ? 1 : -1;
        }


        UserEquipmentInfo uei1 = DataSaver.GetEquipInfo( a );
        UserEquipmentInfo uei2 = DataSaver.GetEquipInfo( b );

        if( uei1.user_soldier_id != 0 && uei2.user_soldier_id == 0 )
        {
            return -1 ;
        }
        else if ( uei1.user_soldier_id == 0 && uei2.user_soldier_id != 0 )
        {
            return 1;
        }

        if( e1.equip_template.equipQuality != e2.equip_template.equipQuality )
        {
            return(int)e1.equip_template.equipQuality - (int)e2.equip_template.equipQuality ;
        }

        if( e1.equip_enhance.equipLevel != e2.equip_enhance.equipLevel )
        {
            return e1.equip_enhance.equipLevel - e2.equip_enhance.equipLevel ;
        }

        if( e1.equip_enhance.equipClassID != e2.equip_enhance.equipClassID )
        {
            return e1.equip_enhance.equipClassID - e2.equip_enhance.equipClassID;
        }
        
        return a - b;
	}
    
    /// <summary>
    /// Rebuilds the equipment list in the same sequence as the other lists, drawing each row with
    /// FillDetailEquip. An id without a map entry is skipped, so a page can show fewer rows than
    /// its size. The row for LastSelectEquipId gets its selection mark.
    /// </summary>
    IEnumerator FillEquipList(List<int> eids)
    {
        EquipList = eids;
        yield return 1;
        Transform _right = this.transform.Find("Equipment/Right/EquipsList");
        Transform _dragPanelTrans = _right.Find("DragPanel");
        if (null != _dragPanelTrans)
        {
            UnityEngine.Object.Destroy(_dragPanelTrans.gameObject);
        }
        yield return 1;
        
        GameObject _dragPanel = Instantiate(m_equipDemoDragPanel) as GameObject;
        _dragPanel.SetActive(true);
        _dragPanel.name = "DragPanel";
        _dragPanel.transform.parent = m_equipDemoDragPanel.transform.parent;
        _dragPanel.transform.localPosition = m_equipDemoDragPanel.transform.localPosition;
        _dragPanel.transform.localScale = m_equipDemoDragPanel.transform.localScale;
        
        GameObject _table = _dragPanel.transform.FindChild("Table").gameObject;
        UIScrollView _dp = _dragPanel.GetComponent<UIScrollView>();
        UITable table = _table.GetComponent<UITable>();
        
        GameObject _demo = _right.Find("DemoItem").gameObject;
        HiccupPlayer _p = GameController.Instance.GetLocalPlayer();
        SoldierBaseInfo _base = DataSaver.GetSoldierBaseInfo(LastUserSoldierId);
        SoldierAttribute sa = DataSaver.GetSoldierAttribute(LastUserSoldierId);
        List<UserEquipmentInfo> _allequip = PNet.pNet.Instance.GetLocalPlayer().GetUserEquipmentList();

        // The id worn by the current soldier in the listed position; its row gets the worn tip.
        int _myuid = 0;
        
        if (GameUISettings.Instance.eEquipList == EQUIP_POSITION.POS_WEAPON)
        {
            _myuid = _base.weaponuId;
        }
        else if (GameUISettings.Instance.eEquipList == EQUIP_POSITION.POS_ARMOR)
        {
            _myuid = _base.armoruId;
        }
        else
        {
            _myuid = _base.ornamentuId;
        }
        
        int eatpage = (eids.Count - 1) / GameUISettings.EatCardPerPage + 1;
        if (EquipIndex >= eatpage)
        {
            EquipIndex = eatpage - 1;
        }

        string str = GameConf.Instance.GetRandomTextByID(10000770);
        
        this.transform.Find("Equipment/Right/EquipsList/Equip_lab").GetComponent<TotemUILabel>().SetText(str);
        CheckDragArrowState(EquipIndex, eatpage, EquipPageShow);
        AddDemoShip(table, m_CurPageTag, EquipIndex, eatpage, true);
        
        int beginIndex = EquipIndex * GameUISettings.EatCardPerPage;
        int size = Math.Min(GameUISettings.EatCardPerPage, eids.Count - beginIndex);
        for (int i = 0; i < size; ++i)
        {
            int id = eids[beginIndex + i];
            EquipMapEnhanceTemplate _eqinfo = _p.GetEquipMapByPos(id);
            if( null == _eqinfo )
            {
                continue;
            }
            GameObject newItem = Instantiate(_demo) as GameObject;
            newItem.name = string.Format("{0:000}", i + 1);
            newItem.transform.parent = table.transform;
            newItem.transform.localPosition = Vector3.zero;
            newItem.transform.localScale = Vector3.one;
            newItem.transform.localRotation = Quaternion.identity;
            
            ContentContainer _cc = newItem.AddComponent<ContentContainer>();
            _cc.id = id;
            FillDetailEquip(id, newItem.transform, EQUIP_POSITION.POS_INVALID, null);
            
            if (_myuid == id)
            {
                newItem.transform.Find("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(10000800));
            }
            else
            {
                // For items worn by another soldier, the tip names that soldier in its quality
                // colour when its slots really hold the item; otherwise the tip shows a not-synced
                // message.
                UserEquipmentInfo _info = _allequip.Find(x => x.pos == id);
                if (_info.user_soldier_id > 0)
                {
                    SoldierBaseInfo _base1 = _p.PNetPlayer.GetSoldierInfoById(_info.user_soldier_id);
                    if (_base1.weaponuId == id || _base1.armoruId == id || _base1.ornamentuId == id)
                    {
                        SoldierAttribute sa1 = DataSaver.GetSoldierAttribute(_info.user_soldier_id);
                        string _color = GameConf.GlobalInstance.GetColorString(sa1.base_attribute.star_rank);
                        newItem.transform.Find("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(10000801) +
                            new TotemString(sa1.base_attribute.soldier_name_ID, _color));
                    }
                    else
                    {
                        newItem.transform.Find("Tips").GetComponent<TotemUILabel>().SetText( new TotemString("Equip Data is not synced:" + id));
                        HLog.LogError("Equip Data is not synced:" + id);
                    }
                }
                else
                {
                    EquipItemError _error;
                    // For a free item, the tip shows in magenta the rule that rejects it for this
                    // soldier, or stays empty when the item is suitable.
                    if (!GameConf.IsEquipSuit(_eqinfo.equip_enhance.equipClassID, sa.soldier_id, out _error))
                    {
                        string _ss = string.Empty;
                        if (_error == EquipItemError.EE_Quality)
                        {
                            _ss = string.Format(new TotemString(36000050).GetSystemString(),
                                                new TotemString(GlobalDef.TempColorNames[(int)_eqinfo.equip_template.equipQuality]).GetSystemString());
                        }
                        else if (_error == EquipItemError.EE_AttackType)
                        {
                            _ss = string.Format(new TotemString(36000051).GetSystemString(),
                                                new TotemString(GlobalDef.TempAttackTypeNames[(int)_eqinfo.equip_template.equipLimit]).GetSystemString());
                        }
                        else if (_error == EquipItemError.EE_DefenceType)
                        {
                            _ss = string.Format(new TotemString(36000051).GetSystemString(),
                                                new TotemString(GlobalDef.TempDefenceTypeNames[(int)_eqinfo.equip_template.equipLimit - 3]).GetSystemString());
                        }
                        else
                        {
                            _ss = string.Format(new TotemString(36000052).GetSystemString(),
                                _eqinfo.equip_enhance.equipClassID, sa.soldier_id);
                        }
                        newItem.transform.Find("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(_ss, UnityEngine.Color.magenta));
                    }
                    else
                    {
                        newItem.transform.Find("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
                    }
                }
            }
            
            UIEventListener.Get(newItem).onClick = OnEquipItemClick;
            if (id == LastSelectEquipId)
            {
                newItem.transform.Find("Selected").gameObject.SetActive(true);
            }
            table.repositionNow = true;
            yield return 1;
        }
        
        AddDemoShip(table, m_CurPageTag, EquipIndex, eatpage, false);
        table.repositionNow = true;
        yield return 3;
    }
    
    /// <summary>
    /// Page indicator showing current/total, with the current page counted from 1 and the indicator
    /// hidden for a single page. For example, index 1 of 3 shows 2/3.
    /// </summary>
    void CheckDragArrowState(int now, int total, GameObject page)
    {
        if (null != page)
        {
            if (total <= 1)
            {
                page.SetActive(false);
            }
            else
            {
                page.SetActive(true);
                string str = string.Format("{0}/{1}",now + 1, total);
                page.transform.Find("Label").GetComponent<TotemUILabel>().SetText(str);
            }
        }
    }
    
    /// <summary>
    /// Slot click: returns to the list panel and shows that slot's items. The list is rebuilt only
    /// when the position differs from the stored one.
    /// </summary>
    void OnEquipLeftClick(UnityEngine.GameObject obj)
    {
        ContentContainer _cc = obj.GetComponent<ContentContainer>();
        this.transform.Find("Equipment/Right/EquipsList").gameObject.SetActive(true);
        this.transform.Find("Equipment/Right/Improved").gameObject.SetActive(false);
        InitEquipList((EQUIP_POSITION)_cc.id, false);
    }
    
    /// <summary>
    /// Moves the selection mark from the previously selected row to this one and selects the id,
    /// which also updates the buttons.
    /// </summary>
    void OnEquipItemClick(UnityEngine.GameObject obj)
    {        
        ContentContainer _cc = obj.GetComponent<ContentContainer>();
        if (null == _cc)
        {
            return;
        }
        int _id = _cc.id;
        if (_id > 0)
        {
            // and refresh old		
            UITable _table = this.transform.Find("Equipment/Right/EquipsList/DragPanel/Table").GetComponent<UITable>();
            if (LastSelectEquipId > 0)
            {
                foreach (Transform tr in _table.children)
                {
                    if (null != tr && null != tr.gameObject)
                    {
                        ContentContainer cc = tr.gameObject.GetComponent<ContentContainer>();
                        if (null == cc)
                        {
                            continue;
                        }
                        if (cc.id == LastSelectEquipId)
                        {
                            tr.Find("Selected").gameObject.SetActive(false);
                        }
                    }
                }
            }
            
            obj.transform.Find("Selected").gameObject.SetActive(true);
            LastSelectEquipId = _id;
            _table.repositionNow = true;
        }
    }
    
    /// <summary>
    /// Strengthen success. It plays the effect, redraws the left side if it belongs to the shown
    /// soldier and keeps the strengthen panel open. The panel is refreshed when the improved item
    /// is the selected one.
    /// </summary>
    internal void OnImproveItem(int usId, int euId)
    {
        PlayImproveSoldierParticles();
        bool IsInSameSoldier = false;
        if (usId == LastUserSoldierId)
        {
            IsInSameSoldier = true;
        }
        InitEquipPage(IsInSameSoldier, false, true);
        if (LastSelectEquipId == euId)
        {
            HLog.Log("equip improved");
            FillImproveUI(euId);
        }
    }
    
    /// <summary>
    /// Strengthen failure: refreshes the panel when the failed item is the selected one.
    /// </summary>
    internal void OnImproveItemFail(int usId, int euId)
    {
        if (LastSelectEquipId == euId)
        {
            HLog.Log("equip improved failed");
            FillImproveUI(euId);
        }
    }
}
