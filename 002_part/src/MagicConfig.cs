/*
 * Drives the magic configuration screen: a scrolling list of magic cards built from the player's
 * magic list, and three numbered slots holding the IDs in SelectedJinengs. Init wires handlers
 * onto the tagged slot objects, sorts owned magic by opening level, refreshes the slots and builds
 * the cards a frame later. Clicking a filled slot empties it, dropping a card on a slot configures
 * it, and dropping one slot on another swaps them; each change notifies the barrack page.
 * OnItemClick opens a card's upgrade popup, and OnRefreshList, run after an upgrade, advances
 * selected slots and rebuilds everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PNet;

class MagicConfig : EventMonoBehavior
{
    private const string TABLE_NAME = "Table";

    private const string ITEM_NAME = "Item";

    public BarrackPage m_barrackPage;

    public GameObject m_magicInfoPage;

    public GameObject m_demoObject;

    public GameObject m_viewCamera; 	

    /// <summary>
    /// Magic shown by the last opened upgrade popup; OnRefreshList uses it to find which slots to
    /// advance after an upgrade.
    /// </summary>
    private PlayerJinengTemplate m_CurrentGiftTemplate;

    /// <summary>
    /// Cards keyed by magic template ID, rebuilt on each Init. Used to toggle a card's
    /// Icon_AlreadyConf marker when a slot changes.
    /// </summary>
    private Dictionary<int, GameObject> m_MagicCardList;
	
	private const int EACH_PAGE_ITEM_COUNT = 8;
	
	private const float ICON_SCALE = 0.5f;
	
	/// <summary>
	/// Level pips are numbered from 0; pips from the magic's level up to this bound are hidden.
	/// </summary>
	private const int END_LEVEL = 6;

    private Transform mTrans;
    private Vector3 mPanelOrignPos = Vector3.zero;
	/// <summary>
	/// Templates for the player's gifts, filled once. Cards the player does not own read this list
	/// at their own card index.
	/// </summary>
	private List<PlayerJinengTemplate> m_allMagicList = new List<PlayerJinengTemplate>();
    /// <summary>
    /// Replaced by the player's own dictionary on each Init. When sorting, its keys are passed as
    /// class IDs to the level-1 lookup.
    /// </summary>
    private Dictionary<int, PlayerJinengTemplate> m_userMagicList = new Dictionary<int, PlayerJinengTemplate>();
    /// <summary>
    /// Keys of m_userMagicList in order of opening level; card N shows entry N.
    /// </summary>
    private List<int> m_userMagicIDs = new List<int>();
    /// <summary>
    /// Message text IDs for each of the three slots, shown when the player is below that slot's
    /// unlock level.
    /// </summary>
    private int[] ID_MAGIC_UNLOCK_NEED_LEVEL = {10000291, 10000263, 10000264};
	void Awake()
    {
        mTrans = this.transform;
        // The starting position is kept so OnDisable can scroll the panel back to it.
        mPanelOrignPos = mTrans.localPosition;
    }
	
	void OnEnable()
    {
        Init();
    }

    void OnDisable()
    {
		// Besides destroying the cards, this hides the parent and puts the panel back at its
		// starting position with its clip window reset, so the next enable starts at the beginning
		// of the list.
		DeleteMagicItems();
        mTrans.parent.gameObject.SetActive(false);
        mTrans.localPosition = mPanelOrignPos;
        UIPanel panel = mTrans.GetComponent<UIPanel>();
        Vector4 range = panel.clipRange;
        range.x = 400;
        panel.clipRange = range;      
        panel.clipOffset = Vector2.zero;
    }

    /// <summary>
    /// Destroys every card under the Table child; returns without doing anything if Awake has not
    /// cached the transform yet.
    /// </summary>
    public void DeleteMagicItems()
    {
        UITable table = null;
        if (null != mTrans)
        {
            if (null != mTrans.FindChild(TABLE_NAME))
            {
                table = mTrans.FindChild(TABLE_NAME).GetComponent<UITable>();
            }
            else
            {
                HLog.LogError("4444 : table trans is null");
            }
        }
        else
        {
            HLog.Log("4444 : mTrans is null");
            return;
        }

        for (int i = 0; i < table.transform.GetChildCount(); ++i)
        {
            GameObject.Destroy(table.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Runs after an upgrade. Each selected slot holding the popup's magic ID is moved to the same
    /// class one level higher, e.g. a slot with the level 2 template gets the level 3 template's
    /// ID. m_CurrentGiftTemplate follows, so a later refresh matches the new ID, and Init then
    /// rebuilds slots and cards.
    /// </summary>
    public void OnRefreshList()
    {
        UITable table = transform.FindChild("Table").GetComponent<UITable>();
        for (int i = 0; i < table.transform.GetChildCount(); ++i)
        {
            GameObject.Destroy(table.transform.GetChild(i).gameObject);
        }
        List<int> magicList = GameController.Instance.GetLocalPlayer().SelectedJinengs;

        for (int i = 0; i < magicList.Count; i++)
        {
            if (magicList[i] != 0 && magicList[i] == m_CurrentGiftTemplate.ID)
            {
                PlayerJinengTemplate gift = GameConf.Instance.GetPlayerJinengByID(magicList[i]);
                PlayerJinengTemplate nextLevelGift = GameConf.Instance.GetPlayerJinengByClassIDAndLevel(gift.classID, gift.Level + 1);
                GameController.Instance.GetLocalPlayer().SetMagicId(nextLevelGift.ID, i);
                m_CurrentGiftTemplate = nextLevelGift;     
            }         
        }
        Init();
    }

    /// <summary>
    /// Handles clicks on a slot, and drops of a slot that land on nothing. A filled slot is emptied
    /// and its card loses the configured marker. For an empty slot, a message naming the required
    /// level is shown only if the player is below that slot's unlock level.
    /// </summary>
    void OnClick(GameObject go)
    {
        int index = 0;
        string name = go.name;
        // Slot objects are named Item followed by their index, so stripping the prefix leaves the
        // slot number.
        name = name.Substring(ITEM_NAME.Length);
        if (int.TryParse(name, out index))
        {
			if(index < 0 || index >= GameConf.Magic_Unlock_Level.Length)
			{
				HLog.LogError("4444 : Index is out of range");
			}
			
            List<int> magicList = GameController.Instance.GetLocalPlayer().SelectedJinengs;
            if (magicList[index] > 0)
            {
                GameObject card;
                if (m_MagicCardList.TryGetValue(magicList[index], out card))
                {
                    if (card != null && card.transform.FindChild("Icon_AlreadyConf") != null)
                    {
                        card.transform.FindChild("Icon_AlreadyConf").gameObject.active = false;
                    }
                }

                GameController.Instance.GetLocalPlayer().SetMagicId(0, index);
                InitConfMagics(index);
                if (m_barrackPage != null)
                {
                    m_barrackPage.CheckBattleConfIsChange();
                }
            }
            else
            {
				if (pNet.Instance.GetLocalPlayer().GetPlayerLevel() < GameConf.Magic_Unlock_Level[index])
				{
					NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(ID_MAGIC_UNLOCK_NEED_LEVEL[index]));
				}
            }
        }
    }

    /// <summary>
    /// go is the target slot and draggedObject the source. A source with TotemUIDragableObject must
    /// be a slot whose ContentContainer has bMagic set, and it is swapped. A source with
    /// TotemUIDragPanelContents is a card from the list; it is rejected while the list is being
    /// dragged sideways, or when its icon sprite name begins with S.
    /// </summary>
    void OnDrop(GameObject go, GameObject draggedObject)
    {
    	bool swap = false;
        TotemUIDragableObject dragableScript = draggedObject.GetComponent<TotemUIDragableObject>(); 
        TotemUIDragPanelContents storeDragScript = draggedObject.GetComponent<TotemUIDragPanelContents>();
        ContentContainer storeContentScript = draggedObject.GetComponent<ContentContainer>();

        if (dragableScript == null && storeDragScript == null)
        {
            return;
        }

        if (dragableScript != null)
        {
            if (storeContentScript == null || storeContentScript.bMagic == false)
            {
                return;
            }
            swap = true;
        }

        if (null != storeDragScript)
        {  
           if(draggedObject.GetComponent<TotemUIDragPanelContents>().GetCurrentDragState() == DRAG_STATE.LEFT_RIGHT_DRAG)
           {
               return;
           }
           if (draggedObject.transform.FindChild("Icon/Icon").GetComponent<UISprite>().spriteName.Substring(0, 1) == "S")
           {
               return;
           }            
        }
		
		//===start 配置技能====
        int dragedMagicId = storeContentScript.id;
		int index = 0;
        string name = go.name;
        name = name.Substring(ITEM_NAME.Length);
        if (int.TryParse(name, out index))
        {
			// Locked slots, whose entry in GameConf.Magic_Unlock_Level is above the player's
			// level, ignore drops.
			if (pNet.Instance.GetLocalPlayer().GetPlayerLevel() < GameConf.Magic_Unlock_Level[index])
			{
				return;
			}
			
            int oldMagicId = go.GetComponent<ContentContainer>().id;

            // Exchanging the two IDs also covers moving into an empty slot: an oldMagicId of 0
            // leaves the source slot empty.
            if (swap)
            {
				//添加对拖件的判断  在配置技能界面不能拖件拖上一个技能卡片替换技能
				if(dragedMagicId > 0) {
                if (dragedMagicId != oldMagicId)
                {
                    name = draggedObject.name;
                    name = name.Substring(ITEM_NAME.Length);

                    int dragedIndex;
                    if (int.TryParse(name, out dragedIndex))
                    {
                        //Exchange the playerGifts
                        GameController.Instance.GetLocalPlayer().SetMagicId(oldMagicId, dragedIndex);
                        GameController.Instance.GetLocalPlayer().SetMagicId(dragedMagicId, index);

                        InitConfMagics(dragedIndex);
                        InitConfMagics(index);
                    }
                }
				}
            }
            else
            {
                if (dragedMagicId > 0)
                {

                    if (dragedMagicId != oldMagicId)
                    {
                        // Clears any other slot already holding this magic, so one magic ID sits
                        // in at most one slot before it is placed here.
                        List<int> magicList = GameController.Instance.GetLocalPlayer().SelectedJinengs;

                        for (int i = 0; i < magicList.Count; i++)
                        {
                            if (magicList[i] == dragedMagicId)
                            {
                                GameController.Instance.GetLocalPlayer().SetMagicId(0, i);
                                InitConfMagics(i);
                            }
                        }                        

                        GameController.Instance.GetLocalPlayer().SetMagicId(dragedMagicId, index);
                        InitConfMagics(index);
                        
                        // The dropped card gains the configured marker, and the card it replaced
                        // loses it.
                        draggedObject.transform.FindChild("Icon_AlreadyConf").GetComponent<UISprite>().enabled = true;

                        GameObject oldsprite;
                        if (oldMagicId > 0 && m_MagicCardList.TryGetValue(oldMagicId, out oldsprite))
                        {
                            oldsprite.transform.FindChild("Icon_AlreadyConf").GetComponent<UISprite>().enabled = false;
                        }

                        //marker selected magic card as viewed
                        PlayerJinengTemplate CurrentConfigMagicCard = GameConf.Instance.GetPlayerJinengByID(dragedMagicId);
                        if(null != CurrentConfigMagicCard)
                        {
                            MarkClassIdHasViewed(CurrentConfigMagicCard.classID);                            
                        }                          
                    }
                }
            }

            // The barrack page is told after every drop that passes the checks above, even when
            // both IDs were equal and nothing changed.
            if (m_barrackPage != null)
            {
                m_barrackPage.CheckBattleConfIsChange();
            }
        }
    }

    //初始化界面
    public void Init()
    {
        // Rebuilt from scratch because InitMagicCards adds every card again.
        m_MagicCardList = new Dictionary<int, GameObject>();

        GameObject[] magiccArr = GameObject.FindGameObjectsWithTag("magic_item");

        IPNetPlayer player = pNet.Instance.GetLocalPlayer();
        for (int i = 0; i < magiccArr.Length; i++)
        {
            UIEventListener listener = UIEventListener.Get(magiccArr[i]);
            listener.onClick = OnClick;
            listener.onDrop = OnDrop;

            // A slot dropped on nothing is treated as a click on it, which empties it.
            magiccArr[i].GetComponent<TotemUIDragableObject>().SetDropNullCallBack(OnClick);

        }
		//保存所有可用技能
		if(m_allMagicList.Count == 0) {
			// The full gift list is fetched only the first time; later calls reuse it.
			setAllMagicCanUse();
		}
		
        m_userMagicList.Clear();
        m_userMagicList = GameController.Instance.GetLocalPlayer().PlayerMagicList;
        GetSortedMagicIDList();
		
        // Three slots, one for each entry of ID_MAGIC_UNLOCK_NEED_LEVEL.
        for (int i = 0; i < 3; ++i)
        {
            InitConfMagics(i);
        }

        StartCoroutine(InitMagicCards());
    }

    //Create magic Cards
    private IEnumerator InitMagicCards()
    {
        // Waits one frame so that cards destroyed earlier in this frame, whose Destroy is
        // deferred, are gone before new ones named Item0, Item1 and so on are added.
        yield return 1;
        
        UITable table = transform.FindChild(TABLE_NAME).GetComponent<UITable>();
       
        if (table.transform.GetChildCount() > 0)
        {
            for (int i = 0; i < table.transform.GetChildCount(); ++i)
            {
                HLog.Log("Current Child name : " + table.transform.GetChild(i).name);
                GameObject.Destroy(table.transform.GetChild(i).gameObject);
            }
        }

        for (int i = 0; i < m_userMagicIDs.Count; ++i)
        {
            GameObject go = GameObject.Instantiate(m_demoObject) as GameObject;

            go.name = ITEM_NAME + i;

            go.transform.parent = table.transform;

            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            go.transform.FindChild("LevelUp").gameObject.SetActive(false);
            go.SetActive(true);           
            
            ContentContainer container = go.AddComponent<ContentContainer>(); 
            container.bMagic = true;
            
            // Cards follow the sorted order, so card N shows the magic under the N-th sorted key.
            PlayerJinengTemplate temp = m_userMagicList[m_userMagicIDs[i]];
            
            container.id = temp.ID;
            
            InitItem(go);

            // Dictionary.Add throws if two cards carry the same template ID.
            m_MagicCardList.Add(container.id, go);
        }

        table.repositionNow = true;
        table.keepWithinPanel = true;

        yield return 1;
    }

    private void setAllMagicCanUse()
    {
		// Only gifts with a matching template are kept; an empty gift dictionary leaves the list
		// as it was.
		Dictionary<int, PlayerGiftInfo> allGifts = GameController.Instance.LocalPlayer.PNetPlayer.GetPlayerGifts();
        if(allGifts.Count > 0)
        {
			m_allMagicList.Clear();
			foreach(var info in allGifts.Values)
			{
				PlayerJinengTemplate allGiftTemp = GameConf.Instance.GetPlayerJinengByID (info.id);
				if(allGiftTemp != null)
				{	
					m_allMagicList.Add(allGiftTemp);
				}		
			}       
        }
    }
    
	private void InitConfMagics(int index)
    {
        // Slots sit two levels above this list, under Middle/Conf_Train_Detail/Conf_Magics, named
        // Item0 to Item2.
        Transform root = this.transform.parent.parent; 
		if(null == root){
			HLog.LogError("[CTX]!!!!NULL");
		}
		else{
		HLog.LogError("[CTX]!!!!" + root.name);
		}
        Transform trans = root.FindChild("Middle/Conf_Train_Detail/Conf_Magics/Item" + index).transform;

        List<int> playerMagicList = GameController.Instance.GetLocalPlayer().SelectedJinengs;
        // A filled slot shows its icon at 0.68 scale with its level and can be dragged. An empty
        // or missing entry hides the icon, stores ID 0 and disables dragging, which is why OnClick
        // and OnDrop read 0 as empty.
        if (null != playerMagicList && playerMagicList.Count > index && playerMagicList[index] > 0)
        {
            PlayerJinengTemplate temp = GameConf.Instance.GetPlayerJinengByID(playerMagicList[index]);
            UISprite sprite = trans.FindChild("Icon").GetComponent<UISprite>();
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(sprite, temp.strIcon);
            sprite.MakePixelPerfect();
            sprite.enabled = true;
            Vector3 v = sprite.transform.localScale;
            v.x = 0.68f;
            v.y = 0.68f;
            sprite.transform.localScale = v;

            TotemUILabel label = trans.FindChild("Label").GetComponent<TotemUILabel>();
            label.SetText(new TotemString("Lv " + temp.Level.ToString(), Color.white));
            trans.GetComponent<ContentContainer>().id = playerMagicList[index];

            trans.GetComponent<TotemUIDragableObject>().bDragable = true;
        }
        else
        {
            UISprite sprite = trans.FindChild("Icon").GetComponent<UISprite>();
            sprite.enabled = false;

            TotemUILabel label = trans.FindChild("Label").GetComponent<TotemUILabel>();
            label.SetText(new TotemString(string.Empty));
            trans.GetComponent<ContentContainer>().id = 0;

            trans.GetComponent<TotemUIDragableObject>().bDragable = false;
        }
    }

    /// <summary>
    /// Fills one card. Owned magic gets its icon, level, pips, configured marker, info button and a
    /// LevelUp badge when an upgrade is possible. Magic not owned is drawn grey from m_allMagicList
    /// at the same index and labelled with CDTime divided by 1000. Its collider is switched off so
    /// it cannot be clicked or dragged.
    /// </summary>
    private void InitItem(GameObject go)
    {
        int index = 0;
        string name = go.name;
        name = name.Substring(ITEM_NAME.Length);
        go.transform.FindChild("LevelUp").gameObject.SetActive(false);
        if (int.TryParse(name, out index))
        {
            int magicID = go.GetComponent<ContentContainer>().id;
            PlayerJinengTemplate temp = GameConf.Instance.GetPlayerJinengByID(magicID);
            int classID = temp.classID;

            if (m_userMagicList.ContainsKey(temp.classID))
            {
            	if (temp != null)
            	{
					bool level = false;
            		bool cost = false;
					// Level check: a next level must exist and need no more than the player's
					// level, e.g. a next level needing 12 passes for a level-15 player.
					PlayerJinengTemplate nextTemp = GameConf.Instance.GetPlayerJinengByClassIDAndLevel(classID, temp.Level + 1);
					if(nextTemp != null)
					{
						if(nextTemp.player_level_needed > GameController.Instance.LocalPlayer.Level )
						{
							level = false;
						}
						else
						{
							level = true;
						}
					}
					
					// Cost check compares this template's upgrade price with the matching
					// resource. Any other resource type leaves cost false, so the badge stays
					// hidden.
					switch(temp.money_type_levelup_needed)
					{
						case RESOURCE_TYPE.ORE:
							if(pNet.Instance.GetLocalPlayer().GetGolds() < temp.money_levelup_needed)
							{
								cost = false;
							}
							else
							{
								cost = true;		
							}
							break;
						case RESOURCE_TYPE.MAGIC:
							if(pNet.Instance.GetLocalPlayer().GetCredits() < temp.money_levelup_needed)
							{
								cost = false;
							}
							else
							{
								cost = true;		
							}
							break;
						case RESOURCE_TYPE.POWER:
							if(pNet.Instance.GetLocalPlayer().GetPower() < temp.money_levelup_needed)
							{
								cost = false;
							}
							else
							{
								cost = true;		
							}
							break;
					} 
					
					HLog.Log("------ cost  = " + cost  + " level = " + level);
					// Both checks must pass; e.g. a level that passes with a price of 300 power
					// against 250 held still hides the badge.
					if(cost && level)
					{
						go.transform.FindChild("LevelUp").gameObject.SetActive(true);
					}
                    else
                    {
                        go.transform.FindChild("LevelUp").gameObject.SetActive(false);
                    }
                }

                UISprite sprite = go.transform.FindChild("Icon/Icon").GetComponent<UISprite>();
                TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(sprite, temp.strIcon);
                
                TotemUILabel label = go.transform.FindChild("Label").GetComponent<TotemUILabel>();
                label.SetText(new TotemString("Lv" + temp.Level.ToString(), Color.white));

                int magicLevel = temp.Level;
                // Hides pips from the magic's level up to END_LEVEL - 1: a level 2 magic hides
                // pips 2 to 5 and keeps 0 and 1.
                for (int i = magicLevel; i < END_LEVEL; i++)
                {
                    UISprite leveSprite = go.transform.FindChild("Icon_MagicLevel/Icon_MagicLevel" + i).GetComponent<UISprite>();
                    leveSprite.enabled = false;
                }

                bool flag = false;
                List<int> magicList = GameController.Instance.GetLocalPlayer().SelectedJinengs;
                // The card is marked configured when its magic ID sits in any selected slot.
                for (int i = 0; i < magicList.Count; i++)
                {
                    if (magicID == magicList[i])
                    {
                        flag = true;
                        break;
                    }
                }
                if (flag == true)
                {
                    go.transform.FindChild("Icon_AlreadyConf").GetComponent<UISprite>().enabled = true;
                }
                else
                {
                    go.transform.FindChild("Icon_AlreadyConf").GetComponent<UISprite>().enabled = false;
                }

                UIEventListener.Get(go.transform.FindChild("Icon_Info").gameObject).onClick = OnItemClick;
            }
            else
            {
                PlayerJinengTemplate temp2 = m_allMagicList[index];
                UISprite sprite = go.transform.FindChild("Icon/Icon").GetComponent<UISprite>();
                TotemSpriteHelper.NGUI_SetGreySpriteInAtlas(sprite, temp2.strIcon, true);

                TotemUILabel label = go.transform.FindChild("Label").GetComponent<TotemUILabel>();
                label.SetText(new TotemString((temp2.CDTime / 1000).ToString(), Color.white));

                int level = temp2.Level;
                for (int i = level; i < END_LEVEL; i++)
                {
                    UISprite leveSprite = go.transform.FindChild("Icon_MagicLevel/Icon_MagicLevel" + i).GetComponent<UISprite>();
                    leveSprite.enabled = false;
                }
                
                //need to disable it if had comfigured
                go.transform.FindChild("Icon_AlreadyConf").GetComponent<UISprite>().enabled = false;
                                
                go.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }
    
    /// <summary>
    /// Removes the class from the list of newly unlocked magic, if present, and always refreshes
    /// the barrack tab's highlight.
    /// </summary>
    private void MarkClassIdHasViewed(int CurCheckMaigcClassID)
    {
        if (uiAttachment.Instance.ListNewMagicUnlcokClassID.Contains(CurCheckMaigcClassID))
        {
             uiAttachment.Instance.ListNewMagicUnlcokClassID.Remove(CurCheckMaigcClassID);           
        }

        m_barrackPage.SetTabTalentHalo();
    }

    /// <summary>
    /// go is a card's Icon_Info child, so its parent's name gives the card index, and
    /// m_userMagicIDs gives the key. The popup loaded here is stored in
    /// RootScript.m_playerMagicInfo, which BarrackPageCallback checks when an upgrade reply
    /// arrives.
    /// </summary>
    private void OnItemClick(GameObject go)
    {
        int index = 0;
        string name = go.transform.parent.name;
        name = name.Substring(ITEM_NAME.Length);
        HLog.Log("----------- name = " + name);
        if (int.TryParse(name, out index))
        {
            int magicID = m_userMagicIDs[index];//user have this magic
			
            if(m_userMagicList.ContainsKey(magicID))
            {
                m_CurrentGiftTemplate = m_userMagicList[magicID]; 
                m_magicInfoPage = ResManager.Instance.LoadPrefab("PlayerMagicUpgrade", "View Popup_2");
                if(null != m_magicInfoPage)
                {
                    m_magicInfoPage.GetComponent<PlayerMagicScreen>().setCurMagic(m_CurrentGiftTemplate, false);
                    RootScript.Instance.m_playerMagicInfo = m_magicInfoPage;
                }                
                
                MarkClassIdHasViewed(m_CurrentGiftTemplate.classID);       
            }
        }
    }
    
    //加何排序
    private void GetSortedMagicIDList()
    {
		// Insertion sort of the keys by the player level their level-1 template needs;
		// tmpLevelList holds those levels in step with m_userMagicIDs.
		List<int> tmpLevelList = new List<int>();
        m_userMagicIDs.Clear();
		
        foreach (int key in m_userMagicList.Keys)
        {			
			PlayerJinengTemplate temp = GameConf.Instance.GetPlayerJinengByClassIDAndLevel(key,1);
			int levelNeedForOpen = temp.player_level_needed;
			
			//add in list and update 
			int i;
			// Scans from the end for the last level strictly below the new one. With levels [5,
			// 10] and a new 10, the scan stops at index 0 and the key goes in at index 1, ahead of
			// the existing 10, so keys with equal levels end up in reverse visiting order.
			for (i = tmpLevelList.Count - 1; i >= 0; i--)
			{
				if (levelNeedForOpen > tmpLevelList[i])
				{
					break;
				}
			}

			// Appends when the scan stops at the last entry, or when the list is empty and i is
			// -1, equal to Count - 1. Otherwise the key is inserted after position i, which is
			// index 0 when no smaller level was found.
			if (i == (tmpLevelList.Count - 1))
			{
				tmpLevelList.Add(levelNeedForOpen);
				m_userMagicIDs.Add(key);

			}
			else
			{
				tmpLevelList.Insert(i + 1, levelNeedForOpen);
				m_userMagicIDs.Insert(i + 1, key);
			}			
        }
    }
}
