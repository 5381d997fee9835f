/*
 * Drives the single-player level map screen. On enable it copies the server's level-to-stars
 * dictionary, works out which map and level to focus, and builds one list item per level of the
 * selected difficulty tab from cloned UI templates. Selecting an item fills the reward panel, and
 * the fight button opens a start popup whose start, farm and map-farm buttons check soldier count,
 * team, strength and remaining farm runs before sending network requests. Gift-box entries sum the
 * stars of the levels before them and become claimable once complete, which also opens map
 * farming. Map-farm results run as a timed coroutine chain that parks the running soldier models,
 * deals reward cards into computed positions and flips them. The fields m_map_id, m_pve_id,
 * m_curTag and m_dicUnlockLevel tie these steps together, so each handler reads whatever the last
 * selection left there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The Unity messages Awake, OnEnable and OnDisable set up the screen once, rebuild it on each
/// activation and tear the level list down when it is hidden.
/// </summary>
internal class PVEScreen : EventMonoBehavior
{	
	/// <summary>
	/// Prefix of each cloned level item's name; OnItemClick strips it to recover the level id, so
	/// Item110305 gives 110305. The name format and this prefix must stay in step.
	/// </summary>
	private const string ITEM_NAME = "Item";
	private const int NUM_LEVEL_EACH_MAP = 20;
    private const int PVE_COST_ENERGY = 10;
	private const int PVE_MAX_LEVEL_COUNT = 40;	
    /// <summary>
    /// Prefix of the tab object names; OnTagClick parses the rest as the tab type, so Tag_4 yields
    /// 4. A tab name without a number after the prefix makes int.Parse throw.
    /// </summary>
    private const string TAG_NAME = "Tag_";
	/// <summary>
	/// Optional scene object that OnEnable hides each time the screen opens.
	/// </summary>
	public GameObject m_main_3D_sense;
	
    public GameObject m_soldierNotEnoughPop;
    public GameObject m_buyStrength;
	/// <summary>
	/// Screen the player came from, set before the screen is enabled. InitLandIdAndLevelId reads it
	/// to pick the map and level and resets it to UnKnown when it reaches its end; its early
	/// returns leave it unchanged.
	/// </summary>
	public RootScript.SCREEN_STATE FormScreen
	{
		get;
		set;
	}
	/// <summary>
	/// Guards OnFarmClick against a second farm request; set when a request is sent, and cleared by
	/// OnEnable, the IsFarming setter and SetAniFalse three seconds after FarmSuccess.
	/// </summary>
	private bool m_isFarming = false;
	/// <summary>
	/// Network callback object, created on the first enable and passed to SetCallback on later
	/// enables; OnStartClick starts battles through it.
	/// </summary>
	private PveCallback m_callback = null;
    private int m_nSmallLevelCount;
    private int nCurLevel_Each_Map;
    private GameObject m_curLevelObj;
    private bool m_canMove;
    /// <summary>
    /// Farm runs left today for m_pve_id as computed by SetFarmBtnState; a value of zero makes
    /// OnFarmClick offer to buy more runs instead of farming.
    /// </summary>
    private int m_farmTimes;
    private bool m_bRewardDiamond;
	
	#region	Defined & Origined Methods
	#region MonoBehavior_Method
	bool m_isCanPlayAni = false;
	
	/// <summary>
	/// Loads the start popup once and looks up the farm popups by path. These lookups need the View
	/// Popup and View Popup_2 objects in the scene: GameObject.Find returns null otherwise and the
	/// following .transform throws.
	/// </summary>
	void Awake ()
	{	
	    if (null == m_pveStart)
	    {
	        m_pveStart = ResManager.Instance.LoadPrefab("PVEStart", "View Popup");
	        if (null != m_pveStart)
	        {
	            m_pveStart.SetActive(false);
	        }
	    }

	    if (null == m_playFarms)
	    {
            m_playFarms = GameObject.Find("View Popup").transform.Find("PlayFarms").gameObject;
	    }

	    if (null == m_mapFarmRewards)
	    {
            m_mapFarmRewards = GameObject.Find("View Popup_2").transform.Find("MapFarmRewards").gameObject;
	    }

	    transform.Find("Main/Top/TitleLabel").GetComponent<TotemUILabel>().
            SetText(new TotemString(10001357));
        
        transform.Find("LevelList/ItemDemo/Ready/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000376, Color.yellow));

           
        m_mapFarmBtn = transform.Find("Main/FarmsBtn");
        if (null != m_mapFarmBtn)
        {
            m_mapFarmBtn.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001389));
            UIEventListener.Get(m_mapFarmBtn.gameObject).onClick = OnOpenFarmsClick;
        }
		// Uses += so handlers already on the MainMap listener stay; the other bindings in this
		// class use = and replace any earlier handler.
		UIEventListener.Get(transform.FindChild("MainMap").gameObject).onClick += OnBackClick;
    }
    
	/// <summary>
	/// Resets farm state, restores the network callback and rebuilds the whole screen through Init
	/// each time it becomes active, so anything torn down in OnDisable, such as the level list, is
	/// recreated here.
	/// </summary>
	void OnEnable ()
	{
        m_isFarming = false;
        transform.FindChild("FarmAnim").gameObject.SetActive(false);

        if (m_callback == null)
        {
            m_callback = new PveCallback(this);
        }
        else
        {
            PNet.pNet.Instance.SetCallback(m_callback);
        }

        Init();

		if (m_main_3D_sense != null)
		{
			m_main_3D_sense.SetActive(false);
		}

		// Puts the game controller into normal, single-player mode so a battle started from this
		// screen runs in that mode.
		GameController.Instance.gamePlayMode = GamePlayMode.eGPM_Normal;
		GameController.Instance.CurGameMode = GameMode.eGM_SinglePlayer;
    }

	/// <summary>
	/// Write-only. The value is replaced on the next Init, since every branch of
	/// InitLandIdAndLevelId assigns m_map_id.
	/// </summary>
	public int CurrentMapId
	{
		set	{m_map_id = value;}
	}

    #endregion
	
	#region Initial_Methods
    /// <summary>
    /// Describes one difficulty tab. It is a struct, so entries read from m_listTags and stored in
    /// m_curTag are copies, and changing a copy does not change the list.
    /// </summary>
    public struct TagInfo
    {
        public GameObject go;
        public int type;
        public string name;
        public string label_name;
        public string icon_name;
    }

    private int m_map_id = 1100;//当前的大区域id
    private string m_strCurName = string.Empty;//当前的大区域名称
    /// <summary>
    /// Filled by InitTags with the tabs Tag_1, Tag_4 and Tag_5; SelectTag walks it to highlight the
    /// tab whose type matches.
    /// </summary>
    private List<TagInfo> m_listTags = new List<TagInfo>();
    /// <summary>
    /// Selected tab. Its type is sent with map-farm requests and compared in OnTagClick to ignore
    /// repeat clicks; until SelectTag matches a tab, its type is 0.
    /// </summary>
    private TagInfo m_curTag = new TagInfo();

    /// <summary>
    /// Levels of the current map split by LevelType1 in InitLevelDataList; OnTagClick checks the
    /// easy and normal lists before allowing the next tab.
    /// </summary>
    private List<NewAILevelTemplate> m_listEasy = new List<NewAILevelTemplate>();
    private List<NewAILevelTemplate> m_listGeneral = new List<NewAILevelTemplate>();
    private List<NewAILevelTemplate> m_listDifficult = new List<NewAILevelTemplate>();
    //<propertyId,levelId>
    private Dictionary<int, GameObject> m_listLevelItem = new Dictionary<int, GameObject>();
    /// <summary>
    /// Map id to map template, taken from uiAttachment in Init; InitLandIdAndLevelId uses its keys
    /// to reject an unknown stored map, and InitLevelList reads the map title from it.
    /// </summary>
    private Dictionary<int, MainMapTemplate> m_dicSmallLevel = new Dictionary<int, MainMapTemplate>();
    /// <summary>
    /// Levels of the selected tab in table order; InitLevelList rebuilds it and InitLiBaoItem sums
    /// stars over it.
    /// </summary>
    private List<NewAILevelTemplate> m_curLevelList = new List<NewAILevelTemplate>();
    private List<short> m_unlockLevels = new List<short>();
    private int m_level_id = 0;//开启扫荡的关卡id
    /// <summary>
    /// Start popup, loaded in Awake and shared by single-level start through InitPveStart(0) and
    /// map farming through InitPveStart(1).
    /// </summary>
    private GameObject m_pveStart = null;
    /// <summary>
    /// Item shown as selected; SelectItem restores its layout before selecting another. After the
    /// grid is rebuilt it refers to a destroyed object, which Unity's null comparison treats as
    /// null, so SelectItem skips it.
    /// </summary>
    private GameObject m_curItem = null;

    private int cur_time = 0;// 当前时间
    private int refresh_time = 0;// 离下一次刷新时间
    private TotemUILabel leftTime_lab = null;

    private Transform m_mapFarmBtn = null;
    public GameObject m_playFarms = null;
    public GameObject m_mapFarmRewards = null;

    /// <summary>
    /// Level id to stars earned, copied from the server's PVE dictionary in Init and
    /// InitLevelDataList. A level counts as cleared only when it is a key here, and changes to the
    /// server dictionary appear only after the next copy.
    /// </summary>
    private Dictionary<int, short> m_dicUnlockLevel = new Dictionary<int, short>();

	/// <summary>
	/// Decides m_map_id and m_pve_id for this visit from the player's stored map and level and from
	/// the screen the player came from, and may write CurrentMapId, CurrentLevelId and LevelType
	/// back to the local player. It reads m_dicUnlockLevel and m_dicSmallLevel, so Init must fill
	/// both first.
	/// </summary>
	void InitLandIdAndLevelId()
	{	   
        //不存在大区域id不对
        if (GameController.Instance.LocalPlayer.CurrentMapId != 0 
            && !m_dicSmallLevel.ContainsKey(GameController.Instance.LocalPlayer.CurrentMapId))
	    {
            HLog.LogError("---------GameController.Instance.LocalPlayer.iCurrentLandId = " + GameController.Instance.LocalPlayer.CurrentMapId);
            // A stored map missing from the map templates is reset to 0 so the next step picks a
            // playable map instead.
            GameController.Instance.LocalPlayer.CurrentMapId = 0;
	    }

        //大区域id为0，则需要定义一个当前可以玩的大区域
        if (GameController.Instance.LocalPlayer.CurrentMapId == 0)
        {
            // With no stored map, the highest map holding a cleared level is chosen, and its next
            // playable level across all types becomes the current level.
            GameController.Instance.LocalPlayer.CurrentMapId = FindLastPropArea();
            HLog.LogError("  GameController.Instance.LocalPlayer.CurrentMapId : " + GameController.Instance.LocalPlayer.CurrentMapId);
            GameController.Instance.LocalPlayer.CurrentLevelId = GetCanPlayLevelId(true, NewAILevelTemplate.eLevelType1.eMain, GameController.Instance.LocalPlayer.CurrentMapId);
            HLog.LogError("  GameController.Instance.LocalPlayer.CurrentLevelId : " + GameController.Instance.LocalPlayer.CurrentLevelId);
        }

        // 从菜单界面点击普通地下宫殿
        if (RootScript.Instance != null && RootScript.Instance.CurrentScreen == RootScript.SCREEN_STATE.MAINUI_SCREEN
            && FormScreen != RootScript.SCREEN_STATE.QUEST_SCREEN || FormScreen == RootScript.SCREEN_STATE.SOLDIER_DETAIL)
        {
            // && binds tighter than ||, so this branch runs when the main UI is current and the
            // player did not come from quests, or whenever the player came from soldier details,
            // whatever the current screen.
            GameController.Instance.LocalPlayer.LevelType = NewAILevelTemplate.eLevelType1.eMain;

            // Starts from map index 16, the last of the 17 map lists, with its first playable
            // eMain level; the scan below replaces this with the first map that still has an
            // uncleared level of the counted kind.
            m_map_id = GameConf.m_listNewAiLevel[16][0].LandRealID;
            m_pve_id = GetCanPlayLevelId(false, NewAILevelTemplate.eLevelType1.eMain, m_map_id);

            // For each map index 0 to 16, counts levels with LevelType1 1 and LevelType2 2 and how
            // many of them are cleared, remembering the last cleared one. The first map where the
            // two counts differ wins: 5 such levels with 3 cleared stops at that map. When every
            // map is complete, the last cleared level found stays selected.
            for (int j = 0; j < 17; j++)
            {
                int count = 0;
                int hass_pass_num = 0;
                foreach (var TempNewAILevelTemplate in GameConf.m_listNewAiLevel[j])
                {
                    // Null entries and LevelType2 4 entries, which the list shows as gift items,
                    // take no part in the count.
                    if (TempNewAILevelTemplate == null || TempNewAILevelTemplate.LevelType2 == 4)
                    {
                        continue;
                    }

                    if (TempNewAILevelTemplate.LevelType1 == 1 && TempNewAILevelTemplate.LevelType2 == 2)
                    {
                        count += 1;
                    }

                    if (m_dicUnlockLevel.ContainsKey(TempNewAILevelTemplate.LevelRealID) && TempNewAILevelTemplate.LevelType1 == 1 && TempNewAILevelTemplate.LevelType2 == 2)
                    {
                        m_map_id = TempNewAILevelTemplate.LandRealID;
                        m_pve_id = TempNewAILevelTemplate.LevelRealID;
                        hass_pass_num += 1;
                    }
                }

                if (count != hass_pass_num)
                {
                    m_map_id = GameConf.m_listNewAiLevel[j][0].LandRealID;
                    m_pve_id = GetCanPlayLevelId(false, NewAILevelTemplate.eLevelType1.eMain, m_map_id);
                    break;
                }
            }
        }
        else if (null != RootScript.Instance && RootScript.Instance.CurrentScreen == RootScript.SCREEN_STATE.PVE_ENTRANCE)
        {
            GameController.Instance.LocalPlayer.LevelType = NewAILevelTemplate.eLevelType1.eMain;
            m_map_id = GameController.Instance.LocalPlayer.CurrentMapId;
            HLog.LogError(" m_map_id : " + m_map_id);
            m_pve_id = GetCanPlayLevelId(false, NewAILevelTemplate.eLevelType1.eMain, m_map_id);
        }
        else if (this.FormScreen == RootScript.SCREEN_STATE.QUEST_SCREEN)
        {
            m_map_id = GameController.Instance.LocalPlayer.CurrentMapId;
            m_pve_id = GameController.Instance.LocalPlayer.CurrentLevelId;
            HLog.LogError("   QUEST_SCREEN    m_map_id : " + m_map_id + "  m_pve_id : " + m_pve_id);
            // When no cleared level id divided by 100 equals the stored map, the same scan as the
            // main-UI branch picks the map. Otherwise a stored level that is not cleared is
            // swapped for the map's next playable level of any type.
            if (!CheckMapId(m_map_id))
            {
                for (int j = 0; j < 17; j++)
                {
                    int count = 0;
                    int hass_pass_num = 0;
                    foreach (var TempNewAILevelTemplate in GameConf.m_listNewAiLevel[j])
                    {
                        if (TempNewAILevelTemplate == null || TempNewAILevelTemplate.LevelType2 == 4)
                        {
                            continue;
                        }

                        if (TempNewAILevelTemplate.LevelType1 == 1 && TempNewAILevelTemplate.LevelType2 == 2)
                        {
                            count += 1;
                        }

                        if (m_dicUnlockLevel.ContainsKey(TempNewAILevelTemplate.LevelRealID) && TempNewAILevelTemplate.LevelType1 == 1 && TempNewAILevelTemplate.LevelType2 == 2)
                        {
                            m_map_id = TempNewAILevelTemplate.LandRealID;
                            m_pve_id = TempNewAILevelTemplate.LevelRealID;
                            hass_pass_num += 1;
                        }
                    }

                    if (count != hass_pass_num)
                    {
                        m_map_id = GameConf.m_listNewAiLevel[j][0].LandRealID;
                        m_pve_id = GetCanPlayLevelId(false, NewAILevelTemplate.eLevelType1.eMain, m_map_id);
                        break;
                    }
                }
            }
            else if (!m_dicUnlockLevel.ContainsKey(m_pve_id))
            {
                m_pve_id = GetCanPlayLevelId(true, NewAILevelTemplate.eLevelType1.eUnknown, m_map_id);
            }

            GameController.Instance.LocalPlayer.LevelType = GetLevelTypeByLevelId(m_pve_id);
        }
        else
        {
            m_map_id = GameController.Instance.LocalPlayer.CurrentMapId;
            m_pve_id = GameController.Instance.LocalPlayer.CurrentLevelId;
            HLog.LogError("   other    m_map_id : " + m_map_id + "  m_pve_id : " + m_pve_id + "  LevelType : " + GameController.Instance.LocalPlayer.LevelType);

            int can_pve_id = 0;

            // If the level after the stored one is already cleared, the stored ids are kept and
            // the method returns early, skipping the map fallback and the write-back at its end.
            if (m_dicUnlockLevel.ContainsKey(m_pve_id + 1))
            {
                return;
            }
            // 根据当前玩家关卡选择下一个关卡
            else
            {
	            // Otherwise the map's next playable level of any type is taken. A hard level is
	            // accepted only when every normal level of the map has all stars; if not, the
	            // method returns and keeps the stored level.
	            can_pve_id = GetCanPlayLevelId(true, NewAILevelTemplate.eLevelType1.eUnknown, m_map_id);
                NewAILevelTemplate.eLevelType1 type = GetLevelTypeByLevelId(can_pve_id);
                if (type == NewAILevelTemplate.eLevelType1.eDifficult)
                {
                    //判断当前二级地图是否全部3星通过
                    bool _isAll3Star = IsAll3Star(m_map_id, NewAILevelTemplate.eLevelType1.eGeneral);
                    if (_isAll3Star)
                    {
                        m_pve_id = can_pve_id;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    m_pve_id = can_pve_id;
                }
                GameController.Instance.LocalPlayer.LevelType = GetLevelTypeByLevelId(m_pve_id);
            }
        }

		FormScreen = RootScript.SCREEN_STATE.UnKnown;
        HLog.LogError(" m_map_id  : " + m_map_id + "  m_pve_id : " + m_pve_id);
        // A map id of 0 or less falls back to 1101, which is index 0 of GameConf.m_listNewAiLevel
        // under the map_id - 1101 indexing used throughout.
        m_map_id = m_map_id > 0 ? m_map_id : 1101;
		// Written back so the tab handler, which reads CurrentMapId, and later visits see the
		// resolved map.
		GameController.Instance.LocalPlayer.CurrentMapId = m_map_id;
	}

    //获取当前 _nLandId  _nLevelId 玩家的下一关卡
    private int GetCanPlayLevelId(bool bAll, NewAILevelTemplate.eLevelType1 level_type, int map_id)
    {
        // 未通关的小关卡id
        int can_pve_id = 0;
        // Walks the map's levels in table order; the list index is map_id - 1101, so map 1103
        // reads list 2. A cleared level becomes the candidate and the walk continues; the first
        // uncleared level whose unlock condition holds ends the walk and wins. The result is that
        // level, else the last cleared level, else 0. With bAll false, only levels whose
        // LevelType1 equals level_type take part.
        List<NewAILevelTemplate> _listLevel = GameConf.m_listNewAiLevel[map_id - 1101];
        foreach (NewAILevelTemplate _temp in _listLevel)
        {
            if (_temp.LevelType2 == 4)
            {
                continue;
            }

            if (!bAll && level_type != (NewAILevelTemplate.eLevelType1)_temp.LevelType1)
            {
                continue;
            }

            int temp_pve_id = _temp.LevelRealID;
            if (!m_dicUnlockLevel.ContainsKey(temp_pve_id))
            {
                LevelUnlockTemplate _unlockTemplate = GameConf.Instance.GetUnlockTemplateByID(temp_pve_id);
                // Uncleared levels with no unlock template are skipped, except 110101, which opens
                // without one; the id test comes first in the condition below, so its missing
                // template is never read.
                if (_unlockTemplate == null && temp_pve_id != 110101)
                {
                    continue;
                }

                // 第一大关第一小关 开始就是开启状态
                if (temp_pve_id == 110101 || _unlockTemplate.UnlockCondition == 0 //无条件解锁，就开启
                    || (_unlockTemplate.UnlockCondition == 1
                    && m_dicUnlockLevel.ContainsKey(_unlockTemplate.UnlockValue1))//通关上一关卡才能开启
                    || (_unlockTemplate.UnlockCondition == 2
                    && m_dicUnlockLevel.ContainsKey(_unlockTemplate.UnlockValue1)
                    && m_dicUnlockLevel[_unlockTemplate.UnlockValue1] >= _unlockTemplate.UnlockValue2))//上一关卡达到相应星数才能开启
                {
                    // Condition 0 opens freely, 1 needs UnlockValue1 cleared, and 2 needs
                    // UnlockValue1 cleared with at least UnlockValue2 stars. A level needing 3
                    // stars on a level held at 2 stays closed, and the walk moves on.
                    can_pve_id = temp_pve_id;
                    break;
                }
            }
            else
            {
                can_pve_id = temp_pve_id;
            }
        }

        return can_pve_id;
    }

    //判断当前大区域id是否存在数据库表里
    private bool CheckMapId(int map_id)
    {
        // True when some cleared level id divided by 100 equals map_id, e.g. 110305 / 100 = 1103;
        // an empty dictionary gives false.
        int temp_map_id = 0;
        var temp = m_dicUnlockLevel.Keys.GetEnumerator();
        while (temp.MoveNext())
        {
            temp_map_id = (int)(temp.Current / 100);
            HLog.LogError("temp_map_id " + temp_map_id);
            if (map_id == temp_map_id)
            {
                return true;
            }
        }

        return false;
    }

    //获取数据库里最大的大区域id
    private int LastUnlockMapId()
    {
        // Largest map id among the server's cleared levels by the same id / 100 rule: keys 110105
        // and 110312 give 1103, and no cleared levels give 0.
        Dictionary<int, short> m_mapLevels = new Dictionary<int, short>(PNet.pNet.Instance.GetPVEDic());
        int temp_map_id = 0;
        int max_temp_map_id = 0;
        var temp = m_mapLevels.Keys.GetEnumerator();
        while (temp.MoveNext())
        {
            temp_map_id = (int)(temp.Current / 100);
            if (temp_map_id > max_temp_map_id)
            {
                max_temp_map_id = temp_map_id;
            }
        }

        return max_temp_map_id;
    }

    //判断当前大区域小区域是否全部3星通过
    private bool IsAll3Star(int map_id, NewAILevelTemplate.eLevelType1 type)
    {
        // False for an empty map list. Otherwise it returns false as soon as a level of the given
        // type, LevelType2 4 entries aside, is uncleared or holds a star count other than
        // Pve3Stars, and true after the walk. The list read is the one for the field m_map_id.
        List<NewAILevelTemplate> _listLevel = GameConf.m_listNewAiLevel[this.m_map_id - 1101];
        if (_listLevel.Count <= 0)
        {
            return false;
        }

        for (int i = 0; i < _listLevel.Count; i++)
        {
            NewAILevelTemplate _temp = _listLevel[i];
            if (type != (NewAILevelTemplate.eLevelType1)_temp.LevelType1 || _temp.LevelType2 == 4)
            {
                continue;
            }

            int temp_pve_id = _temp.LevelRealID;
            if (m_dicUnlockLevel.ContainsKey(temp_pve_id))
            {
                if (GlobalDef.Pve3Stars != m_dicUnlockLevel[temp_pve_id])
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Shows objStar, restarts objBottom's soldier_unlock clip once by switching it off and on,
    /// then hides the star after two seconds.
    /// </summary>
    private IEnumerator playUnlockAnim(GameObject objStar, GameObject objBottom)
    {
        objBottom.SetActive(false);
        objStar.SetActive(true);
        if (null != objBottom)
        {
            objBottom.SetActive(true);
            Animation _ani = objBottom.GetComponent<Animation>();
            if (null != _ani)
            {
                _ani.wrapMode = WrapMode.Once;
                _ani.Play("soldier_unlock");
            }
        }

        yield return new WaitForSeconds(2);
        if (null != objStar)
        {
            objStar.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds m_listTags for the three tabs and binds each tab to OnTagClick. _info is reused for
    /// all three, which works because each Add stores a copy of the struct.
    /// </summary>
    public void InitTags()
    {
        m_listTags.Clear();
        TagInfo _info = new TagInfo();
        _info.go = transform.Find("TagsList/Tag_1").gameObject;
        _info.type = 1;
        _info.label_name = new TotemString(10001309).GetSystemString();//"简单"
        _info.icon_name = "tip_select";
        m_listTags.Add(_info);

        _info.go = transform.Find("TagsList/Tag_4").gameObject;
        _info.type = 4;
        _info.label_name = new TotemString(10001310).GetSystemString();//"普通"
        _info.icon_name = "tip_";
        m_listTags.Add(_info);

        _info.go = transform.Find("TagsList/Tag_5").gameObject;
        _info.type = 5;
        _info.label_name = new TotemString(10001311).GetSystemString();//"困难"
        _info.icon_name = "tip_";
        m_listTags.Add(_info);

        for (int i = 0; i < m_listTags.Count; i++)
        {
            InitTagDetail(m_listTags[i]);
        }
    }

    /// <summary>
    /// Binds the click handler and sets the tab's label and background sprite; a tab whose object
    /// is missing is left untouched.
    /// </summary>
    private void InitTagDetail(TagInfo info)
    {
        if (null != info.go)
        {
            UIEventListener.Get(info.go).onClick = OnTagClick;
            info.go.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(info.label_name,Color.yellow));

            UISprite _icon = info.go.transform.Find("Background").GetComponent<UISprite>();
            if (null != _icon)
            {
                _icon.spriteName = info.icon_name;
            }
        }
    }

    /// <summary>
    /// Highlights the tab of level_type, stores it in m_curTag and rebuilds the level list for that
    /// type. With no matching tab, m_curTag keeps its last value, but the list is still rebuilt.
    /// </summary>
    private void SelectTag(int level_type)
    {
        TagInfo _info = new TagInfo();
        for (int i = 0; i < m_listTags.Count; i++)
        {
            _info = m_listTags[i];
            UISprite _icon = _info.go.transform.Find("Background").GetComponent<UISprite>();
            if (level_type == _info.type)
            {
                _icon.spriteName = "tip_select";
                m_curTag = _info;
            }
            else
            {
                _icon.spriteName = "tip_";
            }
        }
        InitLevelList(level_type);
    }

    /// <summary>
    /// Switches difficulty tabs. The normal tab needs every easy level of the map cleared, and the
    /// hard tab needs every normal level cleared with Pve3Stars stars; a failed check shows a
    /// message and keeps the current tab. On success the map's first playable level of that type
    /// becomes m_pve_id before the list is rebuilt.
    /// </summary>
    void OnTagClick(GameObject go)
    {
        if (go != null)
        {
            bool _iscanPlay = false;
            string _name = go.name;
            int _type = int.Parse(_name.Substring(TAG_NAME.Length));
            if (_type == m_curTag.type)
            {
                return;
            }
            // m_curLevelList is filled here, but SelectTag rebuilds it through InitLevelList, so
            // only the selection at the end decides what is shown.
            m_curLevelList.Clear();
            if (_type == (int)NewAILevelTemplate.eLevelType1.eEasy)
            {
                m_curLevelList.AddRange(m_listEasy);
            }
            else if (_type == (int)NewAILevelTemplate.eLevelType1.eGeneral)
            {
                m_curLevelList.AddRange(m_listGeneral);
                foreach (NewAILevelTemplate _temp in m_listEasy)
                {
                    if (_temp.LevelType2 == 4)
                    {
                        continue;
                    }
                    int temp_pve_id = _temp.LevelRealID;

                    if (!m_dicUnlockLevel.ContainsKey(temp_pve_id))
                    {
                        if (null != NotifyScreen.Instance)
                        {
                            NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10001315));
                        }
                        return;
                    }
                }
            }
            else if (_type == (int)NewAILevelTemplate.eLevelType1.eDifficult)
            {
                m_curLevelList.AddRange(m_listDifficult);
                for (int i = 0; i < m_listGeneral.Count; i++)
                {
                    if (m_listGeneral[i].LevelType2 == 4)
                    {
                        continue;
                    }
                    int temp_pve_id = m_listGeneral[i].LevelRealID;
                    if (m_dicUnlockLevel.ContainsKey(temp_pve_id))
                    {
                        if (GlobalDef.Pve3Stars != m_dicUnlockLevel[temp_pve_id])
                        {
                            HLog.LogWarning(m_listGeneral[i].LevelRealID + " is  not 3 stars");
                            _iscanPlay = true;
                        }
                    }
                    else
                    {
                        HLog.LogWarning(m_listGeneral[i].LevelRealID + " is  not unlock");
                        _iscanPlay = true;
                    }
                }

                if (_iscanPlay)
                {
                    if (null != NotifyScreen.Instance)
                    {
                        NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10001316));
                    }
					return;
                }
            }
			
            // Reads the map from the local player, where InitLandIdAndLevelId last wrote it.
            m_map_id = GameController.Instance.LocalPlayer.CurrentMapId;
            // 未通关的小关卡id
            m_pve_id = GetCanPlayLevelId(false, (NewAILevelTemplate.eLevelType1)_type, m_map_id);
            GameController.Instance.LocalPlayer.LevelType = (NewAILevelTemplate.eLevelType1)GetLevelTypeByLevelId(m_pve_id);
            HLog.LogError(" m_map_id : " + m_map_id + " m_pve_id " + m_pve_id + "  LevelType  " + GameController.Instance.LocalPlayer.LevelType);
            SelectTag(_type);
        }
    }

	/// <summary>
	/// Splits the current map's table list into the three type lists, skipping entries whose
	/// LandRealID differs from m_map_id, then takes a fresh copy of the server star dictionary.
	/// Entries of any other LevelType1 go into none of the lists.
	/// </summary>
	public void InitLevelDataList()
	{			
        m_listEasy.Clear();
        m_listGeneral.Clear();
        m_listDifficult.Clear();

        List<NewAILevelTemplate> _listLevel = GameConf.m_listNewAiLevel[this.m_map_id - 1101];
        for (int i = 0; i < _listLevel.Count; i++)
        {
            NewAILevelTemplate _temp = _listLevel[i];

            if (m_map_id != _temp.LandRealID)
            {
                HLog.LogError(" m_map_id : " + m_map_id + "    LandRealID : " + _temp.LandRealID);
                continue;
            }

            if (_temp.LevelType1 == (int)NewAILevelTemplate.eLevelType1.eEasy)
            {
                m_listEasy.Add(_temp);
            }
            else if (_temp.LevelType1 == (int)NewAILevelTemplate.eLevelType1.eGeneral)
            {
                m_listGeneral.Add(_temp);
            }
            else if (_temp.LevelType1 == (int)NewAILevelTemplate.eLevelType1.eDifficult)
            {
                m_listDifficult.Add(_temp);
            }
        }

	    m_dicUnlockLevel = new Dictionary<int, short>(PNet.pNet.Instance.GetPVEDic());

	}

    //刷新每个地图关卡
    void InitLevelList(int type)
    {
        // Rebuilds the visible list for one type: fills m_curLevelList, sets the map title, clears
        // the grid, clones one item per level and then scrolls to the selected level. The easy tab
        // is the only one that hides the map-farm button.
        m_curLevelList.Clear();
        m_mapFarmBtn.gameObject.SetActive(true);

        if (type == (int)NewAILevelTemplate.eLevelType1.eEasy)
        {
            m_curLevelList.AddRange(m_listEasy);
            m_mapFarmBtn.gameObject.SetActive(false);
        }
        else if (type == (int)NewAILevelTemplate.eLevelType1.eGeneral)
        {
            m_curLevelList.AddRange(m_listGeneral);
        }
        else if (type == (int)NewAILevelTemplate.eLevelType1.eDifficult)
        {
            m_curLevelList.AddRange(m_listDifficult);
        }

        int start_key = 0;
        int end_key = 0;

        for (int i = 0; i < m_curLevelList.Count; i++)
        {
            NewAILevelTemplate _temp = m_curLevelList[i];

            if (i == 0)
            {
                start_key = _temp.LevelRealID % 100;
            }

            if (_temp.LevelType2 == 4)
            {
                continue;
            }

            end_key = _temp.LevelRealID % 100;
        }

        HLog.LogError("  m_currentMap : " + m_map_id);

        m_strCurName = string.Empty;

        // The dictionary indexer requires m_map_id to be a key; a null template value ends the
        // rebuild before any item is made.
        MainMapTemplate _mapTemplate = m_dicSmallLevel[m_map_id];
        if (_mapTemplate == null)
        {
            HLog.LogError("The Big Level is not exist!!");
            return;
        }
        m_strCurName = new TotemString(_mapTemplate.iLevelName_ID).GetSystemString();

	    transform.Find("Main/LevelName").GetComponent<TotemUILabel>().
            SetText(new TotemString(m_strCurName, Color.blue));

        transform.Find("Main/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001308));

        if (null != m_pveStart)
        {
            m_pveStart.transform.Find("Main/Name").GetComponent<TotemUILabel>()
                .SetText(new TotemString(m_strCurName));
        }

        Transform _demo = transform.Find("LevelList/ItemDemo");
        Transform _grid = transform.Find("LevelList/DragPanel/Table");

        // Old items are destroyed and the id map is cleared before cloning, so each level id is
        // added once; a duplicate id in the list would make the Dictionary.Add in
        // InitLevelItemInfo throw.
        DestroyAllChildren(_grid);
        m_listLevelItem.Clear();
        int _index = 0;
        // m_bAddIndex counts the items before the selected level: _index grows until the entry
        // equal to m_pve_id, so ids 110301 to 110305 with m_pve_id 110303 give 2. With no match,
        // _index ends at the list length. m_b3Start is recomputed by the gift items built below.
        m_bAddIndex = true;
        m_b3Start = false;
        if (null == _demo || null == _grid)
        {
            return;
        }
        HLog.LogError("     type : " + type + "   listLevel.Count : " + m_curLevelList.Count);
        for (int i = 0; i < m_curLevelList.Count; i++)
        {
            // StartCoroutine runs each InitLevelItemInfo up to its first yield at once, so items
            // are created, named and registered in list order inside this loop, and InitItem can
            // select one before the next is built.
            StartCoroutine(InitLevelItemInfo(_demo, _grid, m_curLevelList[i]));

            if (m_pve_id == m_curLevelList[i].LevelRealID)
            {
                m_bAddIndex = false;
            }

            if (m_bAddIndex)
            {
                _index++;
            }
        }
        // The scroll is set by a coroutine that waits one frame before measuring the panel.
        StartCoroutine(ToMoveIndex(_index, m_curLevelList.Count));

        GameController.Instance.IsRaidedNewLevel = false;
    }
	
	/// <summary>
	/// Turns the selected row index into the scroll view's drag amount once the items exist.
	/// </summary>
	private IEnumerator ToMoveIndex (int index,int totalNum)
    {
        yield return 1;
        UIPanel _panel = transform.Find("LevelList/DragPanel").GetComponent<UIPanel>();
        UIWidget widget = transform.Find("LevelList/ItemDemo/Panel").GetComponentInChildren<UIWidget>();
        
        // Row height is the item panel widget's width times 0.8, matching the 0.8 scale given to
        // each clone. With 20 rows of width 200, height is 160 and the rows span 3200; minus a 600
        // clip and twice a 10 softness, 2580 can scroll, so index 5 scrolls to 800 / 2580, about
        // 0.31.
        float height = widget.localSize.x * 0.8f;
            float total = totalNum * height - _panel.clipRange.z - 2 * _panel.clipSoftness.x;
        UIScrollView _dp = transform.Find("LevelList/DragPanel").GetComponent<UIScrollView>();
        if (_dp != null)
	    {
            // The drag amount is a 0 to 1 fraction, so the focused row's offset is divided by the
            // scrollable length. When the rows fit inside the clip, the length is zero or less and
            // the amount stays 0.
            _dp.SetDragAmount(total > 0 ? (float)(index * height) / total : 0f, 0, false);
	    }
        

        yield return 1;
    }
	
    //为level添加数据
    IEnumerator InitLevelItemInfo(Transform demo, Transform uiGrid, NewAILevelTemplate level_info)
    {
        // Clones the template item under the grid as Item plus the level id, registers it in
        // m_listLevelItem, hides its Ready and halo marks, fills it as a level or, for LevelType2
        // 4, as a gift box, and flags the grid for repositioning.
        GameObject _item = Instantiate(demo.gameObject) as GameObject;
        _item.name = ITEM_NAME + level_info.LevelRealID;
        _item.transform.parent = uiGrid.transform;
        _item.transform.localPosition = Vector3.zero;
        _item.transform.localRotation = Quaternion.identity;
        _item.transform.localScale = Vector3.one * 0.8f;
        m_listLevelItem.Add(level_info.LevelRealID, _item);
        _item.transform.Find("Ready").gameObject.SetActive(false);
        _item.transform.Find("halo").gameObject.SetActive(false);

        HLog.LogError("       LevelType2 " + level_info.LevelType2 + "  LevelRealID : " + level_info.LevelRealID);

        // Recomputed for every item, so each item compares against the map's next playable level
        // of any type to decide whether it is open and how its play counter starts.
        m_can_pve_id = GetCanPlayLevelId(true, NewAILevelTemplate.eLevelType1.eUnknown, m_map_id);

        if (level_info.LevelType2 != 4)
        {
            InitItem(_item.transform, level_info);
        }
        else
        {
            InitLiBaoItem(_item.transform,level_info);
        }
        uiGrid.GetComponent<UIGrid>().repositionNow = true;

        yield return 2;
    }

    /// <summary>
    /// Shared by InitLevelList and InitItem while they count the items before the selection.
    /// </summary>
    bool m_bAddIndex = true;
    /// <summary>
    /// Selected level id. The start popup, farm buttons, reward panel, stars and network requests
    /// all read it, so it should name a level of the current map.
    /// </summary>
    int m_pve_id = 0;
    /// <summary>
    /// Next playable level of the current map across types, refreshed per item by
    /// InitLevelItemInfo.
    /// </summary>
    private int m_can_pve_id = 0;
    /// <summary>
    /// Set when any gift item in the current list has all its stars; OnOpenFarmsClick opens map
    /// farming only then.
    /// </summary>
    private bool m_b3Start = false;
    private int m_allPlayTimes;
    //单个item关卡初始化
    void InitItem(Transform item, NewAILevelTemplate level_info)
    {
        // Fills a normal level item with its name, enemy hero name, play counter and stars, and
        // decides whether it can be clicked. The first selection is made here, through SelectItem,
        // when the item's id equals m_pve_id.
        item.Find("FightingBtn").gameObject.SetActive(false);
        item.Find("Panel").gameObject.SetActive(false);
        item.Find("Info/Libao").gameObject.SetActive(false);

        // A level whose hero id has no NPC template shows an empty name.
        NPCHeroTemplate _nameTemplate = GameConf.Instance.GetNPCHeroTemplateByID(level_info.HeroID);
        string _headName = null != _nameTemplate ? GameConf.Instance.GetRandomTextByID(_nameTemplate.m_HeroName_ID) : string.Empty;

        item.transform.Find("Info/LevelName").GetComponent<TotemUILabel>()
            .SetText(new TotemString(level_info.LevelRealNameID));

        item.transform.Find("Info/Tips/Label").GetComponent<TotemUILabel>().SetText(_headName);
        
        List<PNet.PVEInfo> _listInfo = uiAttachment.Instance.m_listPVEInfo;
        PNet.PVEInfo _info = new PNet.PVEInfo();
        
        LevelRewardTemplate  _levelInfo = GameConf.Instance.GetLevelRewardByLevelID(level_info.LevelRealID);
        string str = string.Empty;
        // A LevelLimitTimes of -1 shows no counter. Otherwise the next playable level first shows
        // limit/limit, e.g. (5/5), and a server record for the level, when present, replaces it
        // with its play_times, e.g. (2/5).
        if (_levelInfo != null && _levelInfo.LevelLimitTimes != -1)
        {
            if (m_can_pve_id == level_info.LevelRealID)
            {
                str = string.Format("({0}/{1})", _levelInfo.LevelLimitTimes, _levelInfo.LevelLimitTimes);
            }
            for (int i = 0; i < _listInfo.Count; i++)
            {
                _info = _listInfo[i];
                if (_info.pve_id == level_info.LevelRealID)
                {
                    str = string.Format("({0}/{1})", _info.play_times, _levelInfo.LevelLimitTimes);
                    break;
                }
            }
        }

        item.transform.Find("FightingBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001304) + new TotemString(str));

	    // _isUnlock ends true only for a level that is not cleared, not the next playable one and
	    // not the selected one; such an item gets a grey head and no click handlers. Cleared
	    // levels have their stars drawn.
	    bool _isUnlock = false;
        
        int level_id = level_info.LevelRealID;
        if (m_dicUnlockLevel.ContainsKey(level_id))
        {
            Transform _trans = item.transform.Find("Info");
            if (null != _trans)
            {
                InitStars(_trans, level_id);
            }
        }
        else
        {
            _isUnlock = true;
        }

        // 当前可以进入的关卡
        if (m_can_pve_id == level_id)
        {
            _isUnlock = false;
        }

        if (m_pve_id == level_id)
        {
            _isUnlock = false;
            m_bAddIndex = false;
            SelectItem(item.transform);
        }

        // Without an NPC hero template, neither the head icon nor the click handlers are set, so
        // the item cannot be selected by clicking.
        NPCHeroTemplate _herotemplate = GameConf.Instance.GetNPCHeroTemplateByID(level_info.HeroID);
        if (null != _herotemplate)
        {
            UISprite _icon = item.Find("Info/PlayerHead/Icon").GetComponent<UISprite>();
            string _headpropId = _herotemplate.m_HeadPicRes;
            if (_isUnlock)
            {
                TotemSpriteHelper.NGUI_SetGreySpriteInAtlas(_icon, _headpropId, true);
            }
            else
            {
                UIEventListener.Get(item.gameObject).onClick = OnItemClick;
                Transform _fightbtn = item.transform.Find("FightingBtn");
                if (null != _fightbtn)
                {
                    UIEventListener.Get(_fightbtn.gameObject).onClick = OnFightingBtnClick;
                }
                TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(_icon, _headpropId);
            }
            _icon.MakePixelPerfect();
        }
    }

    //宝箱关卡
    private void InitLiBaoItem(Transform item, NewAILevelTemplate level_info)
    {
        // Fills a gift-box item. The label shows stars earned over stars possible for every
        // non-gift level in the current list whose id is not above the gift's: levels with 3, 2
        // and 0 stars against a Pve3Stars of 3 show 5/9. A full count makes the box claimable, or
        // marks it as claimed.
        item.Find("FightingBtn").gameObject.SetActive(false);
        item.Find("Panel").gameObject.SetActive(false);
        item.Find("Info/PlayerHead").gameObject.SetActive(false);
        item.Find("Info/StarLevel").gameObject.SetActive(false);
        item.Find("Info/Libao").gameObject.SetActive(true);

        int _currentNum = 0;
        int _totalNum = 0;
        bool _isUnlock = true;
        for (int i = 0; i < m_curLevelList.Count; i++)
        {
            int temp_level_id = m_curLevelList[i].LevelRealID;
            if (temp_level_id <= level_info.LevelRealID && m_curLevelList[i].LevelType2 != 4)
            {
                if (m_dicUnlockLevel.ContainsKey(temp_level_id))
                {
                    _currentNum += m_dicUnlockLevel[temp_level_id];
                }
                _totalNum += GlobalDef.Pve3Stars;
            }
        }

        int gift_id = 0;

        string _gift_reward = string.Empty;
        // The gift id is the first reward entry parsed as an integer; an entry that does not parse
        // leaves gift_id at 0 and skips the icon, label and reward text.
        if (string.Empty != level_info.arrItemExpat[0] && int.TryParse(level_info.arrItemExpat[0], out gift_id))
        {
            GiftTemplate _template = GameConf.Instance.GetGiftTemplateByID(gift_id);
            if (_template != null)
            {
                UISprite _icon = item.Find("Info/Libao/Icon").GetComponent<UISprite>();
                if (null != _icon)
                {
                    _icon.spriteName = _template.m_strIcon;
                }

                string _curnum_totalnum = _currentNum + "/" + _totalNum;

                //宝箱名称颜色
                Color _color = Color.white;
                // Full stars with a non-zero total: a gift level not yet in the star dictionary
                // can be claimed by click, and one already there shows Ready. Either way the map
                // counts as ready for map farming.
                if (_totalNum > 0 && _totalNum == _currentNum)
                {
                    _color = Color.green;
                    if (!m_dicUnlockLevel.ContainsKey(level_info.LevelRealID))
                    {
                        item.Find("halo").gameObject.SetActive(true);
                        UIEventListener.Get(item.gameObject).onClick = OnGetLibaoRewardClick;
                        _isUnlock = false;
                    }
                    else
                    {
                        item.Find("Ready").gameObject.SetActive(true);
                    }

                    m_b3Start = true;
                }
                else
                {
                    UISprite m_icon = item.Find("Info/Libao/Icon").GetComponent<UISprite>();
                    TotemSpriteHelper.NGUI_SetGreySpriteInAtlas(m_icon, GlobalDef.MATERIAL_ATLAS, false);
                }

                item.Find("Info/LevelName").GetComponent<TotemUILabel>().SetText(new TotemString(_curnum_totalnum, _color));

                #region
                // Builds the press-popup text as name x count per reward, joined by semicolons and
                // coloured by item level or soldier star rank; rewards with a count of zero or
                // less are left out.
                int reward_item_id = 0;
                string reward_item_color = string.Empty;
                for (int i = 0; i < _template.rewards.Length; i++)
                {
                    GiftTemplate.Reward _reward = _template.rewards[i];
                    if (_reward.Num <= 0)
                    {
                        continue;
                    }
                    if (_reward.RewardType != (int)PRODUCT_TYPE.PT_SOLDIER)
                    {
                        ItemInfoTemplate _itemTemplate = GameConf.Instance.GetItemInfoTemplateByID(_reward.Item_id);
                        if (_itemTemplate != null)
                        {
                            reward_item_id = _itemTemplate.m_ItemName_ID;
                            reward_item_color = GameConf.GlobalInstance.GetColorString(_itemTemplate.m_ItemLevel);
                            
                        }
                        else
                        {
                            HLog.LogError("  not find item id : " + _reward.Item_id);
                        }
                    }
                    else
                    {
                        SoldierBaseAttributeTemplate _itemTemplate = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(_reward.Item_id);
                        if (_itemTemplate != null)
                        {
                            reward_item_id = _itemTemplate.soldier_name_ID;
                            reward_item_color = GameConf.GlobalInstance.GetColorString(_itemTemplate.star_rank);
                        }
                        else
                        {
                            HLog.LogError("  not find soldier id : " + _reward.Item_id);
                        }
                    }
                    if (i > 0)
                    {
                        _gift_reward += ";";
                    }
                    _gift_reward += (new TotemString(reward_item_id, reward_item_color).GetSystemString() + "x" + _reward.Num);
                }

                #endregion

                item.Find("Info/Tips/Label").GetComponent<TotemUILabel>().SetText(new TotemString(_template.m_NameID));
            }
            else
            {
                // A missing gift template returns before the ContentContainer is set up, so that
                // item gets no press handler.
                HLog.LogError("4444 : giftID is not found,giftID value is " + gift_id);
                return;
            }
        }


        //按钮鼠标事件
        ContentContainer _content = item.gameObject.GetComponent<ContentContainer>();
        // Stores the level id, reward text and gift id on the item for OnLibaoClick and
        // OnGetLibaoRewardClick. Only a box that cannot be claimed now gets the press popup; a
        // claimable box keeps its click handler.
        if (null == _content)
        {
            _content = (ContentContainer)item.gameObject.AddComponent<ContentContainer>();
        }
        _content.extraValue = level_info.LevelRealID;
        _content.details = _gift_reward;
        _content.id = gift_id;
        if (_isUnlock)
        {
            UIEventListener.Get(item.gameObject).onPress = OnLibaoClick;
        }

    }

    /// <summary>
    /// Passes the pointer position and the press state from the listener to ShowInfoPopUp for the
    /// gift stored on the item.
    /// </summary>
    void OnLibaoClick(GameObject go, bool state)
    {
        ContentContainer _container = go.GetComponent<ContentContainer>();
        if (null != _container && uiAttachment.Instance != null)
        {
            uiAttachment.Instance.ShowInfoPopUp(PRODUCT_TYPE.PT_GIFT, _container.id, 0, _container.details, Input.mousePosition, state);
        }
    }

    //单个item关卡选择状态初始化
    void SelectItem(Transform item)
    {
        // Moves the selection. The previous item collapses back: its panel and fight button are
        // hidden, and its info and button return to (1,1,1). The reward panel is refilled for
        // m_pve_id, and the new item shows its fight button at y -133 and its info at y 33.
        // Callers must set m_pve_id first, because the panel reads that field rather than the
        // item.
        if (null != m_curItem)
        {
            m_curItem.transform.Find("Panel").gameObject.SetActive(false);
            Transform _trans = m_curItem.transform.Find("Info");
            if (null != _trans)
            {
                _trans.localPosition = Vector3.one;
            }
            Transform _cul_fight_btn = m_curItem.transform.Find("FightingBtn");
            if (null != _cul_fight_btn)
            {
                _cul_fight_btn.gameObject.SetActive(false);
                _cul_fight_btn.localPosition = Vector3.one;
            }
        }

        InitLevelInfo(m_pve_id);

        Transform _fight_btn = item.Find("FightingBtn");
        if (null != _fight_btn)
        {
            _fight_btn.gameObject.SetActive(true);
            _fight_btn.localPosition = new Vector3(0, -133, 0);
        }
        Transform _info = item.Find("Info");
        if (null != _info)
        {
            _info.localPosition = new Vector3(0, 33, 0);
        }
        item.Find("Panel").gameObject.SetActive(true);
        m_curItem = item.gameObject;

        // Flags the parent grid to reposition after the item's children moved.
        item.parent.GetComponent<UIGrid>().repositionNow = true;

        GameController.Instance.PlayUISoundSelectItem();
    }

    //初始化关卡数据
    void InitLevelInfo(int levelID)
    {
        // Fills the main screen's tips, gold and exp figures and reward slots for one level; a
        // missing level template only skips the tips.
        NewAILevelTemplate _levelTemplate = GameConf.Instance.GetNewAILevelByID(levelID);

        if (_levelTemplate != null)
        {
            transform.FindChild("Main/Tips").GetComponent<TotemUILabel>().SetText(new TotemString(_levelTemplate.Tips));
        }

        InitRewardExp(levelID);
        InitRewardList(levelID, transform);
    }

    //初始化奖励信息
    void InitRewardList(int levelID, Transform Trans)
    {
        // Fills five reward slots under Trans from arrItemExpat entries written as type,id: 3,1001
        // gives type 3 and id 1001 with value 1. An empty or 0 entry hides its slot with value 0.
        // It expects at least five entries, and when all five are empty the main reward heading is
        // cleared. Both the main screen and the start popup use it.
        NewAILevelTemplate _levelTemplate = GameConf.Instance.GetNewAILevelByID(levelID);
        if (_levelTemplate == null)
        {
            return;
        }

        int _zeroNum = 0;
        for (int i = 0; i < 5; i++)
        {
            string _str = _levelTemplate.arrItemExpat[i];
            PNet.ItemInfo _itemInfo = new PNet.ItemInfo();
            
            if (string.Empty != _str && "0" != _str)
            {
                int indexOne = _str.IndexOf(",");
                string _type = _str.Substring(0, indexOne);
                string _id = _str.Substring(indexOne + 1);
                int _pt = -1;
                int _itemid = -1;
                // A type or id that does not parse is logged and left at its initial value; the
                // slot is still shown with value 1.
                if (int.TryParse(_type, out _pt))
                {
                    _itemInfo.type = (byte)_pt;
                }
                else
                {
                    HLog.LogError("  Error is type : " + _type);
                }

                if (int.TryParse(_id, out _itemid))
                {
                    _itemInfo.id = (int)_itemid;
                }
                else
                {
                    HLog.LogError("  Error is id : " + _id);
                }
                
                _itemInfo.value = 1;
            }
            else
            {
                _itemInfo.value = 0;
                _zeroNum++;
            }

            Transform _demo = Trans.Find("Rewards/RewardList/Item_" + i);
            if (null != _demo)
            {
                if (_itemInfo.value == 0)
                {
                    _demo.gameObject.SetActive(false);
                }
                else
                {
                    _demo.gameObject.SetActive(true);
                }
                uiAttachment.Instance.InitRewardItem(_demo.gameObject, _itemInfo);
            }
        }

        if (_zeroNum >= 5)
        {
            transform.Find("Main/Label").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
        }
    }

    void InitRewardExp(int levelID)
    {
        LevelRewardTemplate _level = GameConf.Instance.GetLevelRewardByLevelID(levelID);

        if (_level == null)
        {
            return;
        }

        // The exp shown is half of RewardExp times 0.8, truncated: 250 gives 100, and 251 gives
        // 100.4, shown as 100.
        int exp = (int)(_level.RewardExp / 2f * 0.8);

        transform.Find("Rewards/RewardExp/Item0/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000157));//金币
        transform.Find("Rewards/RewardExp/Item0/Num").GetComponent<TotemUILabel>().SetText(new TotemString(_level.RewardGold.ToString()));

        transform.Find("Rewards/RewardExp/Item1/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000160));//英雄经验
        transform.Find("Rewards/RewardExp/Item1/Num").GetComponent<TotemUILabel>().SetText(new TotemString(exp.ToString()));
    }

    private void OnItemClick(GameObject go)
    {
        // Recovers the level id from the item's name after the Item prefix; a name that does not
        // parse leaves the selection unchanged.
        string _name = go.transform.name;
        _name = _name.Substring(ITEM_NAME.Length);
        int id = 0;
        if (int.TryParse(_name, out id))
        {
            m_pve_id = id;
            HLog.LogError("------------m_pve_id = " + m_pve_id);
            SelectItem(go.transform);
        }
    }

    private void OnFightingBtnClick(GameObject go)
    {
        // Opens the start popup unless the level has a daily limit and its server record shows
        // play_times of 0 or less; with no record for the level, the popup opens.
        if (null != m_pveStart)
        {
            LevelRewardTemplate _levelInfo = GameConf.Instance.GetLevelRewardByLevelID(m_pve_id);
            bool _canDo = true;
            if (_levelInfo != null && _levelInfo.LevelLimitTimes != -1)
            {
                List<PNet.PVEInfo> _listInfo = uiAttachment.Instance.m_listPVEInfo;
                foreach (PNet.PVEInfo _info in _listInfo)
                {
                    NewAILevelTemplate level_temp = GameConf.Instance.GetNewAILevelByID(m_pve_id);
                    if (level_temp != null && _info.pve_id == m_pve_id && _info.play_times <= 0)
                    {
                        _canDo = false;
                        break;
                    }
                }
            }

            if (_canDo)
            {
                m_pveStart.SetActive(true);
                InitPveStart(0);
            }
            else if (null != NotifyScreen.Instance)
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(10000621).GetSystemString());
            }

        }
    }

    private void OnGetLibaoRewardClick(GameObject go)
    {
        // Asks the server to claim the box, passing the level id and gift id stored by
        // InitLiBaoItem.
        ContentContainer _temp = go.transform.GetComponent<ContentContainer>();
        if (null != _temp)
        {
            PNet.pNet.Instance.SendGetGiftBagRequest(_temp.extraValue, _temp.id);
        }
    }

    public void SetLibaoBtnState(int gift_id)
    {
        // Marks a gift item as claimed: Ready shown, halo hidden, the claim click removed and the
        // info press added. The lookup key is the level id used by m_listLevelItem; an item
        // outside the current list is only logged.
        if (m_listLevelItem.ContainsKey(gift_id))
        {
            GameObject _item = m_listLevelItem[gift_id];
            if (null != _item)
            {
                _item.transform.Find("Ready").gameObject.SetActive(true);
                _item.transform.Find("halo").gameObject.SetActive(false);
                UIEventListener.Get(_item.gameObject).onClick -= OnGetLibaoRewardClick;
                UIEventListener.Get(_item.gameObject).onPress = OnLibaoClick;
            }
        }
        else
        {
            HLog.LogError(gift_id + " is not  in m_listLevelItem");
        }
    }

    //初始化pve开始界面
    private void InitPveStart(int type)
    {
        // Sets up the shared start popup. Type 0 prepares it for one level, with rewards, enemy
        // soldiers, strength cost and farm button, and binds Start to OnStartClick. Type 1
        // prepares it for farming the whole map from m_MapFramInfo and binds Start to
        // OnMapFarmsClick. Both end by drawing m_pve_id's stars, except when type 0 finds no level
        // template and returns early.
        if (null != m_pveStart)
        {
            if (type == 0)// 开始
            {
                m_pveStart.transform.Find("Rewards").localPosition = new Vector3(5, 20, 0);
                m_pveStart.transform.Find("FarmsLevel").gameObject.SetActive(false);
                m_pveStart.transform.Find("CostItem_1").gameObject.SetActive(false);

                m_pveStart.transform.Find("Main/Times").gameObject.SetActive(true);
                m_pveStart.transform.Find("Main/FarmBtn").gameObject.SetActive(true);
                m_pveStart.transform.Find("EnemySoldiers").gameObject.SetActive(true);
                Transform _startBtn = m_pveStart.transform.Find("Main/StartBtn");
                if (null != _startBtn)
                {
                    _startBtn.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000035));
                    UIEventListener.Get(_startBtn.gameObject).onClick = OnStartClick;
                }

                InitRewardList(m_pve_id, m_pveStart.transform);

                NewAILevelTemplate _levelTemplate = GameConf.Instance.GetNewAILevelByID(m_pve_id);
                if (_levelTemplate == null)
                {
                    return;
                }

                InitEnemySoldiers(_levelTemplate.SoldierIDs);
                InitCostItem(m_pve_id);

                SetFarmBtnState();

                // The farm button and runs counter stay visible only while the player's current
                // level type is eMain; SetFarmBtnState above has already filled them.
                if (GameController.Instance.LocalPlayer.LevelType == NewAILevelTemplate.eLevelType1.eMain)
                {
                    m_pveStart.transform.Find("Main/FarmBtn").gameObject.SetActive(true);
                    m_pveStart.transform.Find("Main/Times").gameObject.SetActive(true);
                }
                else
                {
                    m_pveStart.transform.Find("Main/FarmBtn").gameObject.SetActive(false);
                    m_pveStart.transform.Find("Main/Times").gameObject.SetActive(false);
                }
            }
            else if (type == 1)// 大区域扫荡
            {
                m_pveStart.transform.Find("Rewards").localPosition = new Vector3(5, -20, 0);
                m_pveStart.transform.Find("FarmsLevel").gameObject.SetActive(true);
                m_pveStart.transform.Find("CostItem_1").gameObject.SetActive(true);

                m_pveStart.transform.Find("Main/Times").gameObject.SetActive(false);
                m_pveStart.transform.Find("Main/FarmBtn").gameObject.SetActive(false);
                m_pveStart.transform.Find("EnemySoldiers").gameObject.SetActive(false);
                Transform _startBtn = m_pveStart.transform.Find("Main/StartBtn");
                if (null != _startBtn)
                {
                    _startBtn.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001389));
                    UIEventListener.Get(_startBtn.gameObject).onClick = OnMapFarmsClick;
                }

                // Type 1 needs OpenMapFarms to have stored m_MapFramInfo; its strength and credit
                // costs fill the two cost rows.
                m_pveStart.transform.Find("CostItem/Value").GetComponent<TotemUILabel>()
                    .SetText(new TotemString(" X " + m_MapFramInfo.cost_strength.ToString()));

                m_pveStart.transform.Find("CostItem_1/Value").GetComponent<TotemUILabel>()
                    .SetText(new TotemString(" X " + m_MapFramInfo.cost_credit.ToString()));

                m_pveStart.transform.Find("FarmsLevel/Label").GetComponent<TotemUILabel>()
                    .SetText(new TotemString(10001390));//扫荡的关卡：

                // All five reward slots are hidden first. Then the first reward entry of each of
                // the first five listed levels fills slot i, so a map of 8 listed levels shows the
                // rewards of levels 0 to 4 only.
                for (int i = 0; i < 5; i++)
                {
                    Transform _demo = m_pveStart.transform.Find("Rewards/RewardList/Item_" + i);
                    if (null != _demo)
                    {
                        _demo.gameObject.SetActive(false);
                    }
                }

                NewAILevelTemplate _levelTemplate = null;

                string _levels_name = string.Empty;

                for (int i = 0; i < m_MapFramInfo.level_list.Count; i++)
                {
                    _levelTemplate = GameConf.Instance.GetNewAILevelByID(m_MapFramInfo.level_list[i]);
                    if (_levelTemplate == null)
                    {
                        continue;
                    }

                    if (i < 5)
                    {
                        string _str = _levelTemplate.arrItemExpat[0];
                        HLog.LogError("  _str : " + _str);
                        PNet.ItemInfo _itemInfo = new PNet.ItemInfo();

                        if (string.Empty != _str && "0" != _str)
                        {
                            int indexOne = _str.IndexOf(",");
                            string _type = _str.Substring(0, indexOne);
                            string _id = _str.Substring(indexOne + 1);
                            int _pt = -1;
                            int _itemid = -1;
                            if (int.TryParse(_type, out _pt))
                            {
                                _itemInfo.type = (byte)_pt;
                            }
                            else
                            {
                                HLog.LogError("  Error is type : " + _type);
                            }

                            if (int.TryParse(_id, out _itemid))
                            {
                                _itemInfo.id = (int)_itemid;
                            }
                            else
                            {
                                HLog.LogError("  Error is id : " + _id);
                            }

                            _itemInfo.value = 1;
                        }
                        else
                        {
                            _itemInfo.value = 0;
                        }

                        Transform _demo = m_pveStart.transform.Find("Rewards/RewardList/Item_" + i);
                        if (null != _demo)
                        {
                            if (_itemInfo.value == 0)
                            {
                                _demo.gameObject.SetActive(false);
                            }
                            else
                            {
                                _demo.gameObject.SetActive(true);
                            }
                            uiAttachment.Instance.InitRewardItem(_demo.gameObject, _itemInfo);
                        }
                    }

                    if (null != _levelTemplate)
                    {
                        // A listed level whose hero has no NPC template adds an empty name.
                        NPCHeroTemplate _heroTemplate = GameConf.Instance.GetNPCHeroTemplateByID(_levelTemplate.HeroID);
                        string _headName = null != _heroTemplate ? GameConf.Instance.GetRandomTextByID(_heroTemplate.m_HeroName_ID) : string.Empty;
                        
                        // Hero names of the listed levels make up the FarmsLevel text, separated
                        // by commas.
                        if (i != 0)
                        {
                            _levels_name += ",";
                        }
                        _levels_name += _headName;
                    }
                }
                HLog.LogError("   level_names :  " + _levels_name);
                m_pveStart.transform.Find("FarmsLevel/Levels").GetComponent<TotemUILabel>()
                    .SetText(new TotemString(_levels_name.ToString()));
            }


            Transform Trans = m_pveStart.transform.Find("Main");
            if (null != Trans)
            {
                InitStars(Trans, m_pve_id);
            }
        }
    }

    private void SetFarmBtnState()
    {
        if (null == m_pveStart)
        {
            return;
        }

        // Enables the farm button only for a level holding 3 or more stars. Remaining runs are
        // times_perday minus the server's used times for the level, floored at 0: 5 a day with 2
        // used shows 3/5, and with no server record m_farmTimes stays 0. Otherwise the button is
        // greyed, its collider is disabled and a locked message is shown.
        BoxCollider _collider = m_pveStart.transform.Find("Main/FarmBtn").GetComponent<BoxCollider>();
        if (m_dicUnlockLevel.ContainsKey(m_pve_id) && m_dicUnlockLevel[m_pve_id] >= 3)
        {
            LevelRewardTemplate _rewardInfo = GameConf.Instance.GetLevelRewardByLevelID(m_pve_id);
            if (_rewardInfo == null)
            {
                HLog.LogError(" LevelRewardTemplate is not exit . so not limit_farm_times    m_pve_id : " + m_pve_id);
                return;
            }

            m_farmTimes = 0;
            List<PNet.PVEInfo> _listInfo = uiAttachment.Instance.m_listPVEInfo;
            for (int i = 0; i < _listInfo.Count; i++)
            {
                if (_listInfo[i].pve_id == m_pve_id)
                {
                    m_farmTimes = System.Math.Max(0, _rewardInfo.times_perday - _listInfo[i].times);
                    break;
                }
            }

            int _totalTimes = _rewardInfo.times_perday;// 当前关卡每天限制扫荡的最大次数
            _collider.enabled = true;
            m_pveStart.transform.Find("Main/FarmBtn/Background").GetComponent<UISprite>().spriteName = "btn_blue_small";

            m_pveStart.transform.Find("Main/Times").GetComponent<TotemUILabel>()
                .SetText(new TotemString(10001312) + new TotemString(m_farmTimes + "/" + _totalTimes, Color.blue));
        }
        else
        {
            _collider.enabled = false;
            m_pveStart.transform.FindChild("Main/FarmBtn/Background").GetComponent<UISprite>().spriteName = "btn_grey_small";
            m_pveStart.transform.Find("Main/Times").GetComponent<TotemUILabel>().SetText(new TotemString(10001313));
        }
    }

    public void  SetStartBtnIsEnabled(bool isEnabled)
    {
        if (null != m_pveStart)
        {
            // Enables or disables clicks on the popup's Start button by toggling its collider.
            m_pveStart.transform.Find("Main/StartBtn").GetComponent<BoxCollider>().enabled = isEnabled;
        }
    }

    //初始化星级
    void InitStars(Transform Trans, int levelID)
    {
        // Star j is lit when j is below the level's star count: 2 stars light Star_0 and Star_1
        // and leave Star_2 dark. A level not in the dictionary shows three dark stars.
        for (int j = 0; j < 3; j++)
        {
            UISprite _star = Trans.Find("StarLevel/Star_" + j).GetComponent<UISprite>();
            if (null == _star)
            {
                continue;
            }

            if (m_dicUnlockLevel.ContainsKey(levelID) && j < m_dicUnlockLevel[levelID])
            {
                _star.spriteName = "star";//黄星
            }
            else
            {
                _star.spriteName = "star_black";//黑星
            }
        }
    }

    //初始化pve关卡出入界面的label信息
    void InitPveStartLabel()
    {
        // Sets the popup's fixed labels and binds the farm button to OnFarmClick. Init calls this
        // on every visit, and binding with = keeps the handler from stacking.
        if (null != m_pveStart)
        {
            m_pveStart.transform.Find("CostItem/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001306));
            m_pveStart.transform.Find("EnemySoldiers/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001307));
            m_pveStart.transform.Find("Rewards/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001308));
            Transform _farmBtn = m_pveStart.transform.Find("Main/FarmBtn");
            if (null != _farmBtn)
            {
                _farmBtn.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000469));
                UIEventListener.Get(_farmBtn.gameObject).onClick = OnFarmClick;
            }
        }
    }

    public void InitCostItem(int levelID)
    {
        if (null == m_pveStart)
        {
            return;
        }

        // Shows the level's money_cost as the popup's cost; OnStartClick compares the player's
        // strength with the same field.
        LevelRewardTemplate _level = GameConf.Instance.GetLevelRewardByLevelID(levelID);

        HLog.LogError("  (null == level_reward) " + (null == _level) + "  levelID : " + levelID);

        if (_level == null)
        {
            return;
        }

        m_pveStart.transform.Find("CostItem/Value").GetComponent<TotemUILabel>().SetText(new TotemString(" X " + _level.money_cost.ToString()));
    }

    /// <summary>
    /// 初始化敌方单位信息
    /// </summary>
    /// <param name="soldierId_list"></param>
    private void InitEnemySoldiers(int[] soldierId_list)
    {
        // Shows the first five soldier ids in slots Soldier_0 to Soldier_4 and hides the slots
        // beyond the array, so three ids leave Soldier_3 and Soldier_4 hidden.
        if (null != m_pveStart)
        {
            Transform _demo = m_pveStart.transform.Find("EnemySoldiers");
            for (int j = 0; j < 5; j++)
            {
                GameObject _item = _demo.Find("Soldier_" + j).gameObject;
                if (soldierId_list.Length > j)
                {
                    _item.SetActive(true);
                    InitSoldiers(_item, soldierId_list[j]);
                }
                else
                {
                    _item.SetActive(false);
                }
            }
        }
    }

    void InitSoldiers(GameObject _item, int soldierId)
    {
        HLog.LogError(" soldierId " + soldierId);
        // Fills one enemy slot from the NPC template. soldierId / 100 is the base soldier id used
        // for the frame, stars, element icon and head, e.g. 12305 gives 123. A missing NPC
        // template hides the slot's parts, but the press popup is still bound.
        NPCAttributeTemplate _npcTemplate = GameConf.Instance.GetNpcTemplateByID(soldierId);
        if (_npcTemplate != null)
        {
            _item.transform.FindChild("Icon").gameObject.SetActive(true);
            _item.transform.FindChild("Level").gameObject.SetActive(true);
            _item.transform.FindChild("Level_bg").gameObject.SetActive(true);
            _item.transform.FindChild("EvolutionIcon").gameObject.SetActive(true);
            _item.transform.FindChild("StarsLevel").gameObject.SetActive(true);
            SoldierBaseAttributeTemplate _template = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(soldierId / 100);
            if (_template != null)
            {
                string _temp = string.Format("Head_{0}", (int)_template.star_rank);
                _item.transform.FindChild("Box").GetComponent<UISlicedSprite>().spriteName = _temp;
                GameController.Instance.FillCardStar(_item, _template);
                uiAttachment.Instance.ShowFireWindWaterEarthLogo(_template.ID, _item.transform.Find("EvolutionIcon").GetComponent<UISprite>());
                UISprite _icon = _item.transform.FindChild("Icon").GetComponent<UISprite>();
                TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(_icon, _template.SoldierHeadIcon, new OnAssetBundleLoadDelegate(GameController.Instance.OnAtlasLoaded));
            }

            _item.transform.Find("Level").GetComponent<TotemUILabel>().SetText(new TotemString(_npcTemplate.soldier_level.ToString()));
            _item.transform.FindChild("Box").gameObject.SetActive(true);
        }
        else
        {
            _item.transform.FindChild("Icon").gameObject.SetActive(false);
            _item.transform.FindChild("Level").gameObject.SetActive(false);
            _item.transform.FindChild("Level_bg").gameObject.SetActive(false);
            _item.transform.FindChild("EvolutionIcon").gameObject.SetActive(false);
            _item.transform.FindChild("StarsLevel").gameObject.SetActive(false);
            _item.transform.FindChild("Box").gameObject.SetActive(false);
        }

        ContentContainer _content = _item.gameObject.GetComponent<ContentContainer>();
        if (null == _content)
        {
            _content = (ContentContainer)_item.gameObject.AddComponent<ContentContainer>();
        }
        // Stores the enemy's power and base id for OnItemDetialClick.
        _content.extraValue = GetEnemyPower(soldierId);
        _content.id = soldierId / 100;
        UIEventListener.Get(_item.gameObject).onPress = OnItemDetialClick;

    }

    void OnItemDetialClick(GameObject go, bool state)
    {
        ContentContainer _content = go.GetComponent<ContentContainer>();
        if (null != _content && uiAttachment.Instance != null)
        {
            uiAttachment.Instance.ShowInfoPopUp(PRODUCT_TYPE.PT_SOLDIER, _content.id, 0, string.Empty, Input.mousePosition, state);
        }
    }

    /// <summary>
    /// Returns the LevelType1 of level_id in the current map's list, or the player's current
    /// LevelType when it is not found. A hard result falls back to the player's current type when
    /// any normal level in m_listGeneral is uncleared or short of Pve3Stars. m_listGeneral is
    /// whatever InitLevelDataList last built; during Init it is still the previous visit's build,
    /// and it is empty on the first visit.
    /// </summary>
    public NewAILevelTemplate.eLevelType1 GetLevelTypeByLevelId(int level_id)
    {
        List<NewAILevelTemplate> _listLevel = GameConf.m_listNewAiLevel[m_map_id - 1101];
        NewAILevelTemplate.eLevelType1 level_type = GameController.Instance.LocalPlayer.LevelType;
        for (int i = 0; i < _listLevel.Count; i++)
        {
            NewAILevelTemplate _temp = _listLevel[i];
            HLog.LogError(" _temp.LevelRealID   " + _temp.LevelRealID + " level_id : " + level_id);
            if (level_id == _temp.LevelRealID)
            {
                level_type = (NewAILevelTemplate.eLevelType1)_temp.LevelType1;
                HLog.LogError("  level_type : " + level_type);
                break;
            }
        }

        if (level_type == NewAILevelTemplate.eLevelType1.eDifficult)
        {
            for (int i = 0; i < m_listGeneral.Count; i++)
            {
                if (m_listGeneral[i].LevelType2 == 4)
                {
                    continue;
                }
                int temp_pve_id = m_listGeneral[i].LevelRealID;
                if (m_dicUnlockLevel.ContainsKey(temp_pve_id))
                {
                    if (GlobalDef.Pve3Stars != m_dicUnlockLevel[temp_pve_id])
                    {
                        level_type = GameController.Instance.LocalPlayer.LevelType;
                        HLog.LogError("  1  level_type : " + level_type);
                    }
                }
                else
                {
                    level_type = GameController.Instance.LocalPlayer.LevelType;
                    HLog.LogError("  2  level_type : " + level_type);
                }
            }
        }

        return level_type;
    }

    /// <summary>
    /// Adds soldierId's computed power once for each entry in the SoldierIDs array of level
    /// template 110602, with skills at the NPC's level and no equipment; four entries and a power
    /// of 500 give 2000. Missing templates or a non-positive id give 0.
    /// </summary>
    private int GetEnemyPower(int soldierId)
    {
        int _fightPower = 0;

        NewAILevelTemplate _levelTemplate = GameConf.Instance.GetNewAILevelByID(110602);
        if (_levelTemplate == null)
        {
            return 0;
        }

        for (int i = 0; i < _levelTemplate.SoldierIDs.Length; i++)
        {
            if (soldierId > 0)
            {
                NPCAttributeTemplate _c = GameConf.Instance.GetNpcTemplateByID(soldierId);
                if (_c != null)
                {
                    SoldierBaseInfo _solinfo = new SoldierBaseInfo();
                    _solinfo.soldier_id = _c.soldier_id;
                    _solinfo.SoldierLevel = (short)_c.soldier_level;
                    _solinfo.skill1_lv = _c.soldier_level;
                    _solinfo.skill2_lv = _c.soldier_level;
                    _solinfo.user_soldier_id = _c.soldier_id;
                    _solinfo.weaponuId = 0;
                    _solinfo.armoruId = 0;
                    _solinfo.ornamentuId = 0;
                    _fightPower += (int)SoldierAttribute.GetPower(_solinfo.soldier_id, _solinfo.soldier_level, _solinfo.skill1_lv, _solinfo.skill2_lv,
                        _solinfo.weaponuId / 100, _solinfo.weaponuId % 100, _solinfo.armoruId / 100, _solinfo.armoruId % 100, _solinfo.ornamentuId / 100, _solinfo.ornamentuId % 100);
                }
            }
        }

        return _fightPower;
    }

    /// <summary>
    /// Runs the battle start checks in order. A full soldier roster offers the OnEatJump dialog, a
    /// team with no slot id above 0 opens m_soldierNotEnoughPop, and strength below the level's
    /// money_cost opens the strength purchase panel. Passing every check sends StartBarrier for
    /// m_pve_id and m_map_id.
    /// </summary>
    void OnStartClick(GameObject go)
    {
        //检查兵满了没，满了提示转生兵
        int _scount = GameController.Instance.GetLocalPlayer().Soldiers.Count;
        HLog.LogError("  scount : " + _scount);
        // If MessageDialog has no instance, the full-roster check falls through and the start
        // continues.
        if (_scount >= GlobalDef.MaxSoldier)
        {
            string _szWarn = new TotemString(GlobalDef.MaxSoldierWarning).GetSystemString();
            if (null != MessageDialog.Instance)
            {
                MessageDialog.Instance.Show(_szWarn, EMESSAGEDIALOG.SELECT_BOX, gameObject, "OnEatJump");
                return;
            }
        }

        PNet.IPNetPlayer _player = GameController.Instance.GetLocalPlayer().PNetPlayer;
        PNet.BattleConf _conf = _player.GetDefaultBattleConf();
        bool _isAllZero = false;
        // _isAllZero ends true when at least one of the five slots holds an id above 0, and only
        // then does the start go on.
        if (_conf.user_soldier_id_1 <= 0 && _conf.user_soldier_id_2 <= 0 && _conf.user_soldier_id_3 <= 0 && 
            _conf.user_soldier_id_4 <= 0 && _conf.user_soldier_id_5 <= 0)
        {
            _isAllZero = false;
        }
        else
        {
            _isAllZero = true;
        }

        if (!_isAllZero)
        {
            if (null != m_soldierNotEnoughPop)
            {
                m_soldierNotEnoughPop.SetActive(true);
            }
        }
        else
        {
            LevelRewardTemplate _levelTemplate = GameConf.Instance.GetLevelRewardByLevelID(m_pve_id);

            if (_levelTemplate != null && PNet.pNet.Instance.GetLocalPlayer().GetStrength() < _levelTemplate.money_cost)
            {
                // 体力不足，弹出购买面板
                GameObject viewPopupTwo = GameObject.Find("View Popup_2");
                if (viewPopupTwo != null)
                {
                    m_buyStrength = viewPopupTwo.transform.FindChild("StrengthBuy").gameObject;
                    m_buyStrength.SetActive(true);
                }
                return;
            }

            HLog.LogError("----------------send level = " + m_pve_id + "  curMap = " + m_map_id);

            uiAttachment.Instance.m_pveID = m_pve_id;
            m_callback.StartBarrier(m_pve_id, m_map_id);

            GameController.Instance.PlayUISoundEnterBattle();
            // Sets the key <playerId>_StartPve to 1 in PlayerPrefs the first time this player
            // starts a level; later starts leave it as it is.
            if (!PlayerPrefs.HasKey(PNet.pNet.Instance.GetLocalPlayer().GetPlayerId().ToString() + "_StartPve"))
            {
                PlayerPrefs.SetInt(PNet.pNet.Instance.GetLocalPlayer().GetPlayerId().ToString() + "_StartPve", 1);
            }
        }
    }

    /// <summary>
    /// Called by name from MessageDialog.Show, as are ApplyFarm and ToMall, so renaming any of them
    /// breaks those dialogs. Hides this screen and opens soldier details on the upgrade tab.
    /// </summary>
    private void OnEatJump()
    {
        gameObject.SetActive(false);
        RootScript.Instance.ShowSoldierDetailInfo(0, TAG_TYPE.UPGRADE);
    }

    /// <summary>
    /// Opens the strength purchase panel while strength is below MAX_STRENGTH, otherwise shows a
    /// message.
    /// </summary>
    private void OnBuyStrengthClick(GameObject go)
    {
        if (PNet.pNet.Instance.GetLocalPlayer().GetStrength() < uiAttachment.Instance.MAX_STRENGTH)
        {
            if (null != m_buyStrength)
            {
                m_buyStrength.SetActive(true);
            }
        }
        else
        {
            NotifyScreen.Instance.ShowMessage(new TotemString(10000484).GetSystemString());
        }
    }

    /// <summary>
    /// Write-only access to the m_isFarming guard for other code.
    /// </summary>
    public bool IsFarming
    {
        set { m_isFarming = value; }
    }

    // 扫荡方法
    private void OnFarmClick(GameObject go)
    {
        //检查兵满了没，满了提示转生兵
        int _scount = GameController.Instance.GetLocalPlayer().Soldiers.Count;
        if (_scount >= GlobalDef.MaxSoldier)
        {
            string _szWarn = new TotemString(GlobalDef.MaxSoldierWarning).GetSystemString();
            if (null != MessageDialog.Instance)
            {
                MessageDialog.Instance.Show(_szWarn, EMESSAGEDIALOG.SELECT_BOX, gameObject, "OnEatJump");
                return;
            }
        }

        // Farming is open when the player has the first-recharge flag, has reached the farm level
        // limit, or IsCanFarm is true. Otherwise a dialog with the limit in place of [P1] offers
        // ToMall.
        if (PNet.pNet.Instance.GetLocalPlayer().HasFirstRechargeFlag()
            || PNet.pNet.Instance.GetLocalPlayer().GetPlayerLevel() >= PNet.pNet.Instance.GetLocalPlayer().GetFarmLevelLimit()
            || PNet.pNet.Instance.GetLocalPlayer().IsCanFarm())
        {
            if (!m_isFarming)
            {
                int farm_level_id = m_pve_id;
                LevelRewardTemplate _levelTemplate = GameConf.Instance.GetLevelRewardByLevelID(farm_level_id);

                // Farming needs strength for PveRakeTime runs: a money_cost of 6 with a
                // PveRakeTime of 10 needs 60.
                if (_levelTemplate != null && PNet.pNet.Instance.GetLocalPlayer().GetStrength() < _levelTemplate.money_cost * GlobalDef.PveRakeTime)
                {
                    // 体力不足，弹出购买面板
                    GameObject viewPopupTwo = GameObject.Find("View Popup_2");
                    if (viewPopupTwo != null)
                    {
                        m_buyStrength = viewPopupTwo.transform.FindChild("StrengthBuy").gameObject;
                        m_buyStrength.SetActive(true);
                    }
                    return;
                }

                // With no runs left, the player is asked to buy more at GetFarmGemCost, and the
                // level is kept in m_level_id for ApplyFarm.
                if (m_farmTimes == 0)
                {
                    //购买次数
                    string szMsg = new TotemString(10000469).GetSystemString() + new TotemString(10001098).GetSystemString();
                    szMsg = szMsg.Replace("[P1]", PNet.pNet.Instance.GetLocalPlayer().GetFarmGemCost().ToString());
                    MessageDialog.Instance.Show(szMsg, EMESSAGEDIALOG.SELECT_BOX, gameObject, "ApplyFarm");
                    m_level_id = farm_level_id;
                }
                else
                {
                    m_isFarming = true;
                    // The guard is set before sending, so further clicks send nothing until it is
                    // cleared.
                    PNet.pNet.Instance.FarmPVELevelRequeset(farm_level_id, (short)GlobalDef.PveRakeTime);
                }
            }
        }
        else
        {
            string szMsg = new TotemString(10001099).GetSystemString();
            szMsg = szMsg.Replace("[P1]", PNet.pNet.Instance.GetLocalPlayer().GetFarmLevelLimit().ToString());
            MessageDialog.Instance.Show(szMsg, EMESSAGEDIALOG.SELECT_BOX, gameObject, "ToMall");
        }
    }

    //扫荡该区域
    private void OnMapFarmsClick(GameObject go)
    {
        //检查兵满了没，满了提示转生兵
        int _scount = GameController.Instance.GetLocalPlayer().Soldiers.Count;
        if (_scount >= GlobalDef.MaxSoldier)
        {
            string _szWarn = new TotemString(GlobalDef.MaxSoldierWarning).GetSystemString();
            if (null != MessageDialog.Instance)
            {
                MessageDialog.Instance.Show(_szWarn, EMESSAGEDIALOG.SELECT_BOX, gameObject, "OnEatJump");
                return;
            }
        }

        // After the roster, strength and credit checks, shows the loading overlay and sends the
        // map-farm request for m_map_id and the current tab type.
        int farm_level_id = m_pve_id;
        LevelRewardTemplate _levelTemplate = GameConf.Instance.GetLevelRewardByLevelID(farm_level_id);

        if (_levelTemplate != null && PNet.pNet.Instance.GetLocalPlayer().GetStrength() < 0)
        {
            // 体力不足，弹出购买面板
            GameObject viewPopupTwo = GameObject.Find("View Popup_2");
            if (viewPopupTwo != null)
            {
                m_buyStrength = viewPopupTwo.transform.FindChild("StrengthBuy").gameObject;
                m_buyStrength.SetActive(true);
            }
            return;
        }

        if (PNet.pNet.Instance.GetLocalPlayer().GetCredits() < 0)
        { 
            string szMsg = new TotemString(10001099).GetSystemString();
            szMsg = szMsg.Replace("[P1]", PNet.pNet.Instance.GetLocalPlayer().GetFarmLevelLimit().ToString());
            MessageDialog.Instance.Show(szMsg, EMESSAGEDIALOG.SELECT_BOX, gameObject, "ToMall");
            return;
        }

        HLog.LogError("  m_map_id : " + m_map_id + "  m_curTag.type " + m_curTag.type);

        if (null != LoadingNotify.Instance)
        {
            LoadingNotify.Instance.Show(true);
        }

        PNet.pNet.Instance.SendMapFramResultRequest(m_map_id, m_curTag.type);
    }

    /// <summary>
    /// Map-farm info stored by OpenMapFarms for InitPveStart(1).
    /// </summary>
    PNet.pNetMsgMapFramInfoRespone m_MapFramInfo = null;
    /// <summary>
    /// Rewards of a map farm. PlayStep0 and CalculatePos read it, so it must be set before
    /// InitMapFarmReward.
    /// </summary>
    public List<PNet.GameRewardInfo> MapFarmRewardList;
    /// <summary>
    /// Credit cost of another map-farm run; a value above 0 enables TryAgain in ShowRewards1.
    /// </summary>
    public int m_NextCredit;

    //扫荡界面
    private void OnOpenFarmsClick(GameObject go)
    {
        // Requests map-farm info only when m_b3Start shows that some gift box in the list has full
        // stars; otherwise shows a message.
        if (null != m_pveStart)
        {
            if (m_b3Start)
            {
                if (null != LoadingNotify.Instance)
                {
                    LoadingNotify.Instance.Show(true);
                }

                PNet.pNet.Instance.SendMapFramInfoRequest(m_map_id, m_curTag.type);
            }
            else if (null != NotifyScreen.Instance)
            {
                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10001391));
            }
        }
    }

    //打开扫荡界面
    public void OpenMapFarms(PNet.pNetMsgMapFramInfoRespone msg)
    {
        // Stores msg before InitPveStart(1) reads it.
        m_pveStart.SetActive(true);
        m_MapFramInfo = msg;
        InitPveStart(1);
    }

    private void ToMall()
    {
        // Opens the recharge screen when the mall is unlocked, otherwise shows the mall's unlock
        // condition.
        if (UnlockMoudleManager.Instance.isMallUnlock())
        {
            if (null != RootScript.Instance)
            {
                RootScript.Instance.RechargeScreen.SetActive(true);
            }
        }
        else
        {
            uiAttachment.Instance.ShowUnlockCondition(eGameSystemType.eGST_Mall, eGameMoudleType.eGMT_Mall_Lable_1);
        }
    }

    private void ApplyFarm()
    {
        // Runs after the player agrees to buy farm runs. m_level_id is 0 until OnFarmClick stores
        // a level, and in that case a message is shown instead of a request.
        if (m_level_id > 0)
        {
            m_isFarming = true;
            PNet.pNet.Instance.FarmPVELevelRequeset(m_level_id, (short)GlobalDef.PveRakeTime);
        }
        else
        {
            NotifyScreen.Instance.ShowMessage(new TotemString(10000256).GetSystemString());
        }
    }

    //关闭界面
	private void OnBackClick(GameObject go)
	{
	}

    private int FindLastPropArea()
    {
        int area = 0;
        
        // Scans the map lists from index 16 down and returns the LandRealID of the first entry
        // found in the star dictionary, which is the highest map with a cleared level. With an
        // empty dictionary the loop is skipped, and the fallback is the map of list 0's first
        // entry, or 0 if that list is empty.
        for (int i = 16; i >= 0 && m_dicUnlockLevel.Count > 0; i--)
        {
            foreach (var item in GameConf.m_listNewAiLevel[i])
            {
                if (item != null)
                {
                    if (m_dicUnlockLevel.ContainsKey(item.LevelRealID))
                    {
                        area = item.LandRealID;
                        return area;
                    }
                }
            }
        }

        HLog.LogError("---------------" + GameConf.m_listNewAiLevel.Length + "   GameConf.m_listNewAiLevel[0].Count " + GameConf.m_listNewAiLevel[0].Count);
        if (area == 0 && GameConf.m_listNewAiLevel.Length > 0 && GameConf.m_listNewAiLevel[0].Count > 0)
        {
            area = GameConf.m_listNewAiLevel[0][0].LandRealID;
        }

        return area;
    }

    //初始化场景
	public void Init ()
	{	
        // Order matters: the star and map dictionaries must be set before InitLandIdAndLevelId
        // fixes m_map_id, and the data lists, labels and tab selection are then built from that
        // map. A stored LevelType of 0 opens the easy tab.
        m_dicUnlockLevel = new Dictionary<int, short>(PNet.pNet.Instance.GetPVEDic());
        m_dicSmallLevel = uiAttachment.Instance.DicSmallLevel;
        InitLandIdAndLevelId();

        HLog.Log(">>>>>>>>>>>curMap = " + m_map_id + "  landid = " + GameController.Instance.LocalPlayer.CurrentMapId
            + "================" + GameController.Instance.LocalPlayer.m_iCurrentLandId);
        
        // Set after InitLandIdAndLevelId, which reads the previous CurrentScreen to choose its
        // branch.
        RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.PVE_SCREEN;

        InitTags();
	    InitLevelDataList();
        InitPveStartLabel();
	    int level_type = (int)GameController.Instance.LocalPlayer.LevelType;
        HLog.LogError("  level_type : " + level_type);
	    if (level_type == 0) { level_type = (int)NewAILevelTemplate.eLevelType1.eEasy; }
        SelectTag(level_type);

        if (null != LoadingScreen.Instance)
        {
            LoadingScreen.Instance.Show(false);
        }
	}

	#endregion
	
	
	/// <summary>
	/// Hides the start popup and destroys all list items, so the next OnEnable rebuilds them.
	/// </summary>
	void OnDisable()
    {
        if (null != m_pveStart)
        {
            m_pveStart.SetActive(false);
        }

        Transform _grid = transform.Find("LevelList/DragPanel/Table");

        DestroyAllChildren(_grid);
        m_listLevelItem.Clear();
    }

    /// <summary>
    /// Plays the farm animation and sound, shows the rewards through uiAttachment and starts
    /// SetAniFalse, which clears m_isFarming and hides the animation after three seconds.
    /// </summary>
    public void FarmSuccess(List<PNet.GameRewardInfo> listReward)
    {
        this.transform.FindChild("FarmAnim").gameObject.SetActive(true);
        Animation _ani = this.transform.FindChild("FarmAnim/Farm_Battle").GetComponent<Animation>();
        if (_ani != null)
        {
            _ani.wrapMode = WrapMode.Once;
            _ani.Play("Farm battle2");
            PlayUISoundCleanOut();
        }

        uiAttachment.Instance.SetGeneralRewards(listReward);
        uiAttachment.Instance.ShowGeneralRewards();
        StartCoroutine(SetAniFalse());
    }

    /// <summary>
    /// Refreshes uiAttachment's record for m_pve_id, then redraws the farm button and remaining
    /// runs from it.
    /// </summary>
    public void ModifyPVEList()
    {
        uiAttachment.Instance.UpdatePVEInfoListByPVEId(m_pve_id);
        SetFarmBtnState();
    }

    void PlayUISoundCleanOut()
    {
        TotemUISound _ts = this.transform.FindChild("FarmAnim/Farm_Battle").GetComponent<TotemUISound>();
        if (null != _ts)
        {
            _ts.PlaySound();
        }
    }

    IEnumerator SetAniFalse()
    {
        yield return new WaitForSeconds(3);
        m_isFarming = false;
        this.transform.FindChild("FarmAnim").gameObject.SetActive(false);
    }

	/// <summary>
	/// Removes children one at a time with DestroyImmediate so childCount drops on each pass.
	/// Destroy would wait until the end of the frame, and this loop would never end. The table is
	/// repositioned once it is empty.
	/// </summary>
	void DestroyAllChildren(Transform table)
	{
		if (table != null) 
		{
			while(table.childCount > 0)
			{
				Transform child = table.GetChild(0);
				if (child != null)
				{
					DestroyImmediate(child.gameObject);
				}	
			}
			
			table.GetComponent<UITable>().Reposition();
		}
	}

    /// <summary>
    /// Updates a listed level's counter to (play_times/limit); levels outside the current list or
    /// without a reward template are ignored.
    /// </summary>
    public void SetLevelPlayTimes(int level_id, int play_times)
    {
        if (m_listLevelItem.ContainsKey(level_id))
        {
            GameObject _item = m_listLevelItem[level_id];
            if (null != _item)
            {
                LevelRewardTemplate _levelInfo = GameConf.Instance.GetLevelRewardByLevelID(level_id);
                if (_levelInfo != null)
                {
                    string str = string.Empty;
                    str = string.Format("({0}/{1})", play_times, _levelInfo.LevelLimitTimes);
                    _item.transform.Find("FightingBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001304) + new TotemString(str));
                }
            }
        }
    }

    //初始化扫荡人物
    public void InitFramSoldiers()
    {
        // Hides the start popup, shows the farm scene and places a running 3D model for each
        // selected soldier with an id above 0.
        UIEventListener.Get(m_playFarms.transform.Find("black_mask").gameObject).onClick = OnSkipSoliderRunAnimation;

        if (null != m_pveStart)
        {
            m_pveStart.SetActive(false);
        }


        if (null == m_playFarms)
        {
            return;
        }
        m_playFarms.SetActive(true);
        

        var temp_soldierId = GameController.Instance.GetLocalPlayer().SelectedSoldiers;
        int hor_pos = 0;
        int for_pos = 0;
        for (int i = 0; i < temp_soldierId.Count; i++)
        {
            int soldierId = temp_soldierId[i].soldierId;
            if (soldierId > 0)
            {
                GameObject soldierObj = m_playFarms.transform.Find("Soldier3DModel/Soldier_" + i).gameObject;
                if (null != soldierObj)
                {
                    Vector3 _pos = soldierObj.transform.localPosition;

                    // Slot i moves 50*i to the right, and 50*i back for even i or forward for odd
                    // i: i 2 gives (+100, -100) and i 3 gives (+150, +150). The offsets add to the
                    // slot's current position, which PlayAnimationFarmEnd sets to (10000, -398, 0)
                    // at the end of each run.
                    hor_pos = 50 * i;

                    if (i % 2 == 0)
                    {
                        for_pos = -50 * i;
                    }
                    else
                    {
                        for_pos = 50 * i;
                    }

                    soldierObj.transform.localPosition = new Vector3(_pos.x + hor_pos, _pos.y, _pos.z + for_pos);
                    soldierObj.SetActive(true);
                    uiAttachment.Instance.ShowSoldier3DModel(soldierId, soldierObj);

                    //InitRunAnimation
                    Transform _trans = soldierObj.transform.Find("BaseWithAnimation(Clone)(Clone)");

                    // The model root is found by its cloned name, and its Run clip is set to loop.
                    if (null != _trans)
                    {
                        AnimationController aniController = _trans.GetComponent<AnimationController>();
                        aniController.SetAnimPlayOption("Run", 1, 1.5f, WrapMode.Loop);
                        aniController.Play("Run");
                    }


                }
            }
        }
    }

    void OnSkipSoliderRunAnimation(GameObject go)
    {
        // The mask's collider is switched off so the skip fires only once.
        go.GetComponent<BoxCollider>().enabled = false;
        PlayAnimationFarmEnd();
    }

    public void PlayAnimationFarmEnd()
    {
        // Ends the farm run. It destroys each soldier model, parks every slot at (10000, -398, 0),
        // rewinds the camera tween and moves the camera 2100 along x. It then hides the scene,
        // shows the completion effect and starts the reward card sequence.
        Transform _temp = m_playFarms.transform.Find("Soldier3DModel");

        if (null == _temp)
        {
            return;
        }

        for (int i = 0; i < _temp.childCount; i++)
        {
            Transform _cave = _temp.GetChild(i).Find("BaseWithAnimation(Clone)(Clone)");
            if (null != _cave)
            {
                DestroyObject(_cave.gameObject);
            }

            _temp.GetChild(i).localPosition = new Vector3(10000, -398, 0);
        }

        Transform _trans = m_playFarms.transform.Find("SoldierCamera");
        if (null != _trans)
        {
            _trans.GetComponent<TweenPosition>().enabled = true;
            _trans.GetComponent<TweenPosition>().ResetToBeginning();
            Vector3 _vec3 = _trans.localPosition;
            _trans.localPosition = _vec3 + new Vector3(2100, 0, 0);
        }

        m_playFarms.SetActive(false);

        string str = new TotemString(10001393).GetSystemString();
        uiAttachment.Instance.ShowSuccessUpgradeFX(str);//"扫荡完成"
        InitMapFarmReward();
    }

    public void InitMapFarmReward()
    {
        if (null == m_mapFarmRewards)
        {
            return;
        }

        // Starts a timed chain: the box effect now, PlayStep0 after 1.5 seconds to deal the cards,
        // and PlayStep1 1.5 seconds later to show exp and flip them. Card01 and RewardExp start
        // hidden until those steps show them.
        m_mapFarmRewards.gameObject.SetActive(true);
        m_mapFarmRewards.transform.Find("TeXiao").gameObject.SetActive(true);
        m_mapFarmRewards.transform.Find("RewardExp").gameObject.SetActive(false);
        m_mapFarmRewards.transform.Find("TeXiao/Card01").gameObject.SetActive(false);

        PlayFramBoxAnimation();


        StartCoroutine(PlayStep0());
    }

    private IEnumerator PlayStep0()
    {
        yield return new WaitForSeconds(1.5f);
        HLog.LogError("  MapFarmRewardList " + MapFarmRewardList.Count);
        m_mapFarmRewards.transform.Find("TeXiao/Card01").gameObject.SetActive(true);

        List<PNet.GameRewardInfo> list_temp = new List<PNet.GameRewardInfo>();

        // Soldier and equipment rewards become cards, gold and hero exp only fill the two
        // RewardExp rows, and other types are dropped. Passing this filtered list keeps it in step
        // with CalculatePos, which counts the same two types.
        for (int i = 0; i < MapFarmRewardList.Count; i++)
        {
            if (MapFarmRewardList[i].reward_type == PRODUCT_TYPE.PT_SOLDIER
                || MapFarmRewardList[i].reward_type == PRODUCT_TYPE.PT_EQUIPMENT)
            {
                list_temp.Add(MapFarmRewardList[i]);
            }
            else if (MapFarmRewardList[i].reward_type == PRODUCT_TYPE.PT_GOLD)
            {
                m_mapFarmRewards.transform.Find("RewardExp/Item0/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000157));//金币
                m_mapFarmRewards.transform.Find("RewardExp/Item0/Num").GetComponent<TotemUILabel>().SetText(new TotemString(MapFarmRewardList[i].reward_count.ToString()));
            }
            else if (MapFarmRewardList[i].reward_type == PRODUCT_TYPE.PT_HERO_EXP)
            {
                m_mapFarmRewards.transform.Find("RewardExp/Item1/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000160));//英雄经验
                m_mapFarmRewards.transform.Find("RewardExp/Item1/Num").GetComponent<TotemUILabel>().SetText(new TotemString(MapFarmRewardList[i].reward_count.ToString()));
            }
        }

        SetGeneralRewards(list_temp);
        ShowGeneralRewards();

        StartCoroutine(PlayStep1());
    }

    IEnumerator PlayStep1()
    {
        yield return new WaitForSeconds(1.5f);
        // Hides the box effect, shows the gold and exp rows and starts the card flips.
        Transform trans = m_mapFarmRewards.transform.Find("TeXiao/getcardFX");
        if (null != trans)
        {
            trans.gameObject.SetActive(false);
        }

        m_mapFarmRewards.transform.Find("RewardExp").gameObject.SetActive(true);
        ShowGeneralRewards1();
    }

    void PlayFramColorParticle(Transform trans)
    {
        // Turns on a card's border effect and plays its four particle systems after a 0.7 second
        // start delay.
        trans.Find("card/cardlevelFX").gameObject.SetActive(true);
        ParticleSystem down = trans.Find("card/cardlevelFX/cardleveldown").particleSystem;
        ParticleSystem left = trans.Find("card/cardlevelFX/cardlevelleft").particleSystem;
        ParticleSystem right = trans.Find("card/cardlevelFX/cardlevelright").particleSystem;
        ParticleSystem up = trans.Find("card/cardlevelFX/cardlevelup").particleSystem;

        if (null != down)
        {
            down.startDelay = 0.7f;
            down.Play(true);
        }

        if (null != left)
        {
            left.startDelay = 0.7f;
            left.Play(true);
        }

        if (null != right)
        {
            right.startDelay = 0.7f;
            right.Play(true);
        }

        if (null != up)
        {
            up.startDelay = 0.7f;
            up.Play(true);
        }
    }

    private void PlayFramBoxAnimation()
    {
        // Shows the box effect that opens the reward sequence; a missing effect object is skipped.
        Transform trans = m_mapFarmRewards.transform.Find("TeXiao/getcardFX");
        if (null == trans)
        {
            return;
        }
        trans.gameObject.SetActive(true);
    }

    private void PlayBaoBoxParticle()
    {
        // Plays the three box particle systems together with their children.
        ParticleSystem PSFX01 = m_mapFarmRewards.transform.Find("TeXiao/getcardFX/FX/getcardFX1").particleSystem;
        ParticleSystem PSFX02 = m_mapFarmRewards.transform.Find("TeXiao/getcardFX/FX/getcardFX2").particleSystem;
        ParticleSystem PSFX03 = m_mapFarmRewards.transform.Find("TeXiao/getcardFX/FX/getcardFX3").particleSystem;

        if (null != PSFX01)
        {
            PSFX01.Play(true);
        }

        if (null != PSFX02)
        {
            PSFX02.Play(true);
        }

        if (null != PSFX03)
        {
            PSFX03.Play(true);
        }
    }

    public List<Vector3> CalculatePos()
    {
        // Lays out one target per soldier or equipment reward, 200 apart and centred, then shifted
        // by (-100, +100). Up to 4 cards form one row at y 100, so 3 give x -200, 0, 200. Above 4,
        // the first _n / 2 go in an upper row at y 210 and the rest at y -10, so 5 give x -100,
        // 100 above and -200, 0, 200 below.
        int _n = 0;

        for (int i = 0; i < MapFarmRewardList.Count; i++)
        {
            if (MapFarmRewardList[i].reward_type == PRODUCT_TYPE.PT_SOLDIER
                || MapFarmRewardList[i].reward_type == PRODUCT_TYPE.PT_EQUIPMENT)
            {
                _n++;
            }
        }

        int _cardNum = _n / 2;
        int ArrOffsetXY = 0;
        int xAmount = 200;
        int yAmount = 110;
        List<Vector3> _listPos = new List<Vector3>();
        Vector3 _cPos = Vector3.zero;
        int _posX = 0;
        int _posY = 0;

        int _allSpace = _n * (xAmount + ArrOffsetXY);
        for (int i = 1; i <= _n; i++)
        {
            _allSpace = _n * (xAmount + ArrOffsetXY);
            if (_n > _cardNum && _n > 4)
            {
                if (i <= _cardNum)
                {
                    _allSpace = _cardNum * (xAmount + ArrOffsetXY);
                    _posY = yAmount;
                    _posX = i * (xAmount + ArrOffsetXY) - _allSpace / 2;
                }
                else
                {
                    _allSpace = (_n - _cardNum) * (xAmount + ArrOffsetXY);
                    _posY = -yAmount;
                    _posX = (i - _cardNum) * (xAmount + ArrOffsetXY) - _allSpace / 2;
                }
            }
            else
            {
                _allSpace = _n * (xAmount + ArrOffsetXY);
                _posX = i * (xAmount + ArrOffsetXY) - _allSpace / 2;
            }
            _cPos = new Vector3(_posX - 100, _posY + 100, 0);
            _listPos.Add(_cPos);
        }

        return _listPos;
    }

    public void SetGeneralRewards(List<PNet.GameRewardInfo> listReward)
    {
        // Rebuilds the card set. The old Parent is destroyed, DemoParent is cloned as the new
        // Parent, and each reward gets a Card01 clone that starts at y -450 and tweens to the
        // matching CalculatePos point. listReward therefore must not be longer than the soldier
        // and equipment count of MapFarmRewardList. An empty list builds nothing.
        List<Vector3> _listPos = CalculatePos();

        if (listReward.Count > 0 && RootScript.Instance != null && RootScript.Instance.m_viewPopup2)
        {
            GameObject _goal = RootScript.Instance.m_viewPopup2.transform.FindChild("MapFarmRewards").gameObject;
            if (null != _goal)
            {
                Transform _old_goal = _goal.transform.FindChild("Parent");
                if (null != _old_goal)
                {
                    // Destroy waits until the end of the frame, so the old Parent is still a child
                    // here; ShowRewards and ShowRewards1 wait before looking up Parent, by which
                    // time only the new one remains.
                    Destroy(_old_goal.gameObject);
                }

                GameObject _demo = _goal.transform.Find("TeXiao/Card01").gameObject; ;

                GameObject _m_parant = Instantiate(_goal.transform.FindChild("DemoParent").gameObject) as GameObject;
                _m_parant.name = "Parent";
                _m_parant.transform.parent = _goal.transform;
                _m_parant.transform.localPosition = Vector3.zero;
                _m_parant.transform.localScale = Vector3.one;

                for (int i = 0; i < listReward.Count; i++)
                {
                    GameObject _item = Instantiate(_demo) as GameObject;
                    _item.name = i.ToString();
                    _item.transform.parent = _m_parant.transform;
                    _item.transform.localPosition = new Vector3(0, -450, 0);
                    _item.transform.localScale = Vector3.one;
                    TweenPosition _tween_pos = _item.transform.GetComponent<TweenPosition>();
                    Vector3 _to_pos = _tween_pos.to;
                    _to_pos = _listPos[i];
                    _tween_pos.to = _to_pos;

                    GameObject _cardFront = _item.transform.Find("card/cardfront").gameObject;
                    // color_level is reset for each card, and FillRewardsCard sets it only for
                    // soldiers and equipment. Green, blue, purple and orange quality give a border
                    // glow with alpha 0.2, 0.4, 0.6 and 0.8; any other quality stays fully
                    // transparent.
                    color_level = ItemQuality.Quality_unknown;
                    FillRewardsCard(_cardFront, listReward[i].reward_id, listReward[i].reward_type, listReward[i].reward_count);

                    Color _color = new Color(0, 0, 0, 0);
                    if (color_level == ItemQuality.Quality_green)
	                {
	                    _color = new Color(73f / 255f, 210f / 255f, 79f / 255f, 0.2f);
	                } 
                    else if (color_level == ItemQuality.Quality_blue)
	                {
	                    _color = new Color(0f, 92f / 255f, 156f / 255f, 0.4f);
	                }
                    else if (color_level == ItemQuality.Quality_purple)
	                {
	                    _color = new Color(171f / 255f, 43f / 255f, 151f / 255f, 0.6f);
	                }
                    else if (color_level == ItemQuality.Quality_orange)
	                {
	                    _color = new Color(186f / 255f, 87f / 255f, 23f / 255f, 0.8f);
	                }
                    
                    ParticleSystem dowm = _item.transform.Find("card/cardlevelFX/cardleveldown").GetComponent<ParticleSystem>();
                    ParticleSystem _left = _item.transform.Find("card/cardlevelFX/cardlevelleft").GetComponent<ParticleSystem>();
                    ParticleSystem _right = _item.transform.Find("card/cardlevelFX/cardlevelright").particleSystem;
                    ParticleSystem _up = _item.transform.Find("card/cardlevelFX/cardlevelup").particleSystem;

                    if (null != dowm)
                    {
                        dowm.startColor = _color;
                    }

                    if (null != _left)
                    {
                        _left.startColor = _color;
                    }

                    if (null != _right)
                    {
                        _right.startColor = _color;
                    }

                    if (null != _up)
                    {
                        _up.startColor = _color;
                    }

                    // The border effect starts hidden; PlayFramColorParticle turns it on as each
                    // card flips.
                    _item.transform.Find("card/cardlevelFX").gameObject.SetActive(false);
                }

                // A click on the dark background sets deltatime to 0, which removes the wait
                // between the remaining card flips.
                UIEventListener.Get(_goal.transform.FindChild("BG/black_background").gameObject).onClick = OnBGClick;
            }
        }
    }

    /// <summary>
    /// Quality of the card FillRewardsCard filled last, read right afterwards by SetGeneralRewards.
    /// </summary>
    ItemQuality color_level = ItemQuality.Quality_unknown;
    /// <summary>
    /// Wait between card flips in ShowRewards1: 0.35 seconds, dropped to 0 by OnBGClick.
    /// </summary>
    private float deltatime = 0.5f;

    /// <summary>
    /// Fills a card's icon, frame and label by reward type. Currency and exp cards show a fixed
    /// icon and name x count. Soldier cards use the head icon with a Head_1 to Head_5 frame by star
    /// rank, or frame_white for other ranks, and shrink the icon and frame to 0.8. Equipment cards
    /// use a frame by quality. Other types leave the card unchanged.
    /// </summary>
    void FillRewardsCard(GameObject go, int id, PRODUCT_TYPE pt, int count)
    {
        if (null != go)
        {
            switch (pt)
            {
                case PRODUCT_TYPE.PT_GOLD://金币
                    go.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "resource_gold";//图片
                    go.transform.FindChild("Bkg_Selected").GetComponent<UISprite>().spriteName = "frame_white";//图片
                    go.transform.FindChild("Bkg_Selected").gameObject.SetActive(true);
                    go.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(new TotemString(10000157).GetSystemString() + "X" + count.ToString()));
                    go.transform.FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
                    break;
                case PRODUCT_TYPE.PT_STRENGTH://体力
                    go.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "resource_energy";//图片
                    go.transform.FindChild("Bkg_Selected").GetComponent<UISprite>().spriteName = "frame_white";//图片
                    go.transform.FindChild("Bkg_Selected").gameObject.SetActive(true);
                    go.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(new TotemString(10000162).GetSystemString() + "X" + count.ToString()));
                    go.transform.FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
                    break;
                case PRODUCT_TYPE.PT_HONOUR:
                    go.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "resource_honor";//图片
                    go.transform.FindChild("Bkg_Selected").GetComponent<UISprite>().spriteName = "frame_white";//图片
                    go.transform.FindChild("Bkg_Selected").gameObject.SetActive(true);
                    go.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(new TotemString(10000159).GetSystemString() + "X" + count.ToString()));
                    go.transform.FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
                    break;
                case PRODUCT_TYPE.PT_DIAMOND://钻石
                    go.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "resource_diamond";//图片
                    go.transform.FindChild("Bkg_Selected").GetComponent<UISprite>().spriteName = "frame_white";//图片
                    go.transform.FindChild("Bkg_Selected").gameObject.SetActive(true);
                    go.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(new TotemString(10000158).GetSystemString() + "X" + count.ToString()));
                    go.transform.FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
                    break;
                case PRODUCT_TYPE.PT_HERO_EXP://英雄经验
                    go.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "exp";//图片
                    go.transform.FindChild("Bkg_Selected").GetComponent<UISprite>().spriteName = "frame_white";//图片
                    go.transform.FindChild("Bkg_Selected").gameObject.SetActive(true);
                    go.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(new TotemString(10000160).GetSystemString() + "X" + count.ToString()));
                    go.transform.FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
                    break;
                case PRODUCT_TYPE.PT_SOLDIER://士兵
                    SoldierBaseAttributeTemplate _temp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(id);
                    if (_temp != null)
                    {
                        color_level = _temp.star_rank;
                        // OnAtlasLoaded is passed as the listener that applies the loaded atlas to
                        // this icon.
                        TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(go.transform.FindChild("Icon").GetComponent<UISprite>(), _temp.id_head_icon, OnAtlasLoaded);
                        go.transform.FindChild("Icon").localScale = new Vector3(go.transform.FindChild("Icon").localScale.x * 0.8f, go.transform.FindChild("Icon").localScale.y * 0.8f, 0.8f);
                        string grade = "frame_white";
                        switch ((int)_temp.star_rank)
                        {
                            case 1:
                                grade = "Head_1";
                                break;
                            case 2:
                                grade = "Head_2";
                                break;
                            case 3:
                                grade = "Head_3";
                                break;
                            case 4:
                                grade = "Head_4";
                                break;
                            case 5:
                                grade = "Head_5";
                                break;
                        }
                        go.transform.FindChild("Bkg_Soldier").GetComponent<UISprite>().spriteName = grade;//图片
                        go.transform.FindChild("Bkg_Soldier").gameObject.SetActive(true);
                        go.transform.FindChild("Bkg_Soldier").localScale = new Vector3(go.transform.FindChild("Bkg_Soldier").localScale.x * 0.8f, go.transform.FindChild("Bkg_Soldier").localScale.y * 0.8f, 0.8f);
                        go.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(new TotemString(_temp.soldier_name_ID).GetSystemString()));
                    }
                    break;
                case PRODUCT_TYPE.PT_EQUIPMENT://装备
                    ItemInfoTemplate _itemTemp = GameConf.Instance.GetItemInfoTemplateByID(id);
                    if (_itemTemp != null)
                    {
                        color_level = _itemTemp.m_ItemLevel;
                        string qua_level = "frame_white";
                        switch (_itemTemp.m_ItemLevel)
                        {
                            case ItemQuality.Quality_white:
                                qua_level = "frame_white";
                                break;
                            case ItemQuality.Quality_green:
                                qua_level = "frame_green";
                                break;
                            case ItemQuality.Quality_blue:
                                qua_level = "frame_blue";
                                break;
                            case ItemQuality.Quality_purple:
                                qua_level = "frame_pink";
                                break;
                            case ItemQuality.Quality_orange:
                                qua_level = "frame_orange";
                                break;
                            default:
                                break;
                        }
                        go.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = _itemTemp.m_strIcon;
                        go.transform.FindChild("Bkg_Selected").GetComponent<UISprite>().spriteName = qua_level;
                        go.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(new TotemString(_itemTemp.m_ItemName_ID).GetSystemString()));
                        go.transform.FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
                    }
                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Applies a loaded atlas to the icon: zeroes the top and right padding of the sprite named
    /// item.m_id, switches the material shader to Unlit/Transparent Colored and shows the atlas's
    /// first sprite. With no item or no cached object, only MakePixelPerfect runs.
    /// </summary>
    public void OnAtlasLoaded(LoadingItem item, UnityEngine.Object _sprite)
    {
        if (_sprite != null)
        {
            UISprite _icon = (UISprite)_sprite;
            if (item != null)
            {
                GameObject obj = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);
                if (obj != null)
                {
                    UIAtlas _tempAtlas = obj.GetComponent<UIAtlas>();
		            _tempAtlas.GetSprite(item.m_id).paddingTop = 0;
		            _tempAtlas.GetSprite(item.m_id).paddingRight = 0;
                    _tempAtlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
                    _icon.atlas = _tempAtlas;
                    if (_tempAtlas.spriteList.Count > 0)
                    {
                        _icon.spriteName = _tempAtlas.spriteList[0].name;
                    }
                    _icon.enabled = true;
                }
            }
            _icon.MakePixelPerfect();//设置图片大小
        }
    }

    public void ShowGeneralRewards()
    {        
        StartCoroutine(ShowRewards());
    }

    /// <summary>
    /// Shows the card set and restarts each card's scale and position tweens from the beginning,
    /// playing the fly sound once per card.
    /// </summary>
    IEnumerator ShowRewards()
    {
        yield return new WaitForSeconds(0.001f);
        deltatime = 0.001f;
        if (RootScript.Instance != null && RootScript.Instance.m_viewPopup2)
        {
            GameObject go = RootScript.Instance.m_viewPopup2.transform.FindChild("MapFarmRewards").gameObject;
            if (null != go)
            {
                go.SetActive(true);
                Transform tran = go.transform.FindChild("Parent");
                if (null != tran && tran.childCount > 0)
                {
                    tran.gameObject.SetActive(true);

                    for (int j = 0; j < tran.childCount; ++j)
                    {
                        Transform child = tran.GetChild(j);
                        TweenScale m_tweenScale = child.GetComponent<TweenScale>();
                        TweenPosition m_tweenPos = child.GetComponent<TweenPosition>();

                        GameController.Instance.PlayUISoundCardFly();
                        m_tweenScale.ResetToBeginning();
                        m_tweenPos.ResetToBeginning();
                        m_tweenPos.enabled = true;
                        m_tweenScale.enabled = true;
                    }
                }
            }
        }
    }

    public void ShowGeneralRewards1()
    {
        StartCoroutine(ShowRewards1());
    }

    /// <summary>
    /// Flips the cards one by one, waiting deltatime between a card's flip and its border
    /// particles. It then shows OK and, when m_NextCredit is above 0, an enabled TryAgain with that
    /// cost; otherwise TryAgain is greyed and its collider switched off.
    /// </summary>
    IEnumerator ShowRewards1()
    {
        yield return new WaitForSeconds(0.001f);
        // Reset here so a background click from an earlier run does not carry over; a click during
        // this loop cuts the remaining waits.
        deltatime = 0.350f;
        if (RootScript.Instance != null && RootScript.Instance.m_viewPopup2)
        {

            GameObject go = RootScript.Instance.m_viewPopup2.transform.FindChild("MapFarmRewards").gameObject;
            if (null != go)
            {
                go.SetActive(true);
                Transform tran = go.transform.FindChild("Parent");
                if (null != tran && tran.childCount > 0)
                {
                    tran.gameObject.SetActive(true);

                    for (int j = 0; j < tran.childCount; ++j)
                    {
                        Transform child = tran.GetChild(j);
                        Animation flash = child.Find("card").GetComponent<Animation>();
                        if (flash != null)
                        {
                            flash.Play();
                        }

                        yield return new WaitForSeconds(deltatime);
                        PlayFramColorParticle(child);
                    }
                }

                Transform _btnOK = go.transform.FindChild("Btn_Ok");
                if (null != _btnOK)
                {
                    _btnOK.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000043));
                    _btnOK.gameObject.SetActive(true);
                    UIEventListener.Get(_btnOK.gameObject).onClick = OnOKClick;
                }

                Transform _tryAgain = go.transform.FindChild("TryAgain");
                if (null != _tryAgain && m_NextCredit > 0)
                {
                    _tryAgain.transform.Find("Background").GetComponent<UISprite>().spriteName = "btn_blue_small";
                    _tryAgain.GetComponent<BoxCollider>().enabled = true;

                    _tryAgain.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001398));
                    _tryAgain.Find("CostItem/Value").GetComponent<TotemUILabel>().SetText(new TotemString(m_NextCredit.ToString()));
                    _tryAgain.gameObject.SetActive(true);
                    UIEventListener.Get(_tryAgain.gameObject).onClick = OnTryAgainClick;
                }
                else
                {
                    _tryAgain.transform.Find("Background").GetComponent<UISprite>().spriteName = "btn_grey_small";
                    _tryAgain.GetComponent<BoxCollider>().enabled = false;
                }
            }
        }
    }

    private void OnBGClick(GameObject go)
    {
        deltatime = 0.0f;
    }

    /// <summary>
    /// Closes the reward popup, hiding OK, DemoParent and Card01 and destroying the card set.
    /// </summary>
    private void OnOKClick(GameObject go)
    {
        if (RootScript.Instance != null && RootScript.Instance.m_viewPopup2)
        {
            GameObject _goal = RootScript.Instance.m_viewPopup2.transform.FindChild("MapFarmRewards").gameObject;
            if (null != go)
            {
                _goal.transform.FindChild("Btn_Ok").gameObject.SetActive(false);
                _goal.transform.Find("DemoParent").gameObject.SetActive(false);
                _goal.transform.Find("TeXiao/Card01").gameObject.SetActive(false);
                Transform _old_goal = _goal.transform.FindChild("Parent");
                if (null != _old_goal)
                {
                    Destroy(_old_goal.gameObject);
                }

                _goal.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Disables the button against repeat clicks, clears the cards and asks the server for another
    /// map-farm reward for the same map and tab.
    /// </summary>
    private void OnTryAgainClick(GameObject go)
    {
        if (null != LoadingNotify.Instance)
        {
            LoadingNotify.Instance.Show(true);
        }
        go.GetComponent<BoxCollider>().enabled = false;

        Transform _temp = m_mapFarmRewards.transform.Find("Parent");
        if (null != _temp)
        {
            Destroy(_temp.gameObject);
        }
        m_mapFarmRewards.SetActive(false);

        PNet.pNet.Instance.SendMapFramGetRewardRequest(m_map_id, m_curTag.type);
    }

    /// <summary>
    /// Opens the strength purchase panel under View Popup_2 when that object exists.
    /// </summary>
    public void OpenStrengthMenu()
    {
        GameObject viewPopupTwo = GameObject.Find("View Popup_2");
        if (viewPopupTwo != null)
        {
            m_buyStrength = viewPopupTwo.transform.FindChild("StrengthBuy").gameObject;
            m_buyStrength.SetActive(true);
        }
    }

    /// <summary>
    /// Asks through a dialog whether to go to the mall; confirming calls ToMall by name.
    /// </summary>
    public void OpenMallMenu()
    {
        string szMsg = new TotemString(36000030).GetSystemString();
        MessageDialog.Instance.Show(szMsg, EMESSAGEDIALOG.SELECT_BOX, gameObject, "ToMall");
    }
	#endregion
}
