/*
 * Builds a map selection screen for single-player play. On enable, it hides the loading screen,
 * registers a network callback and sets the game mode. Init then reads the player's cleared-level
 * table and sets each map button to locked or open. A map is reachable when the previous map's
 * main levels are all cleared or a level of the map itself is cleared. A reachable map can still
 * be held back by a level, quest or story condition from its map template. Clicking an open map
 * stores its land ID, fades to black and switches to the PVE screen after a short delay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PNet;

//
// ============================ PVEEntrance ===========================
//
internal class PVEEntrance : EventMonoBehavior
{
    private const int PVP_PLAYER_LEVEL_NEEDED = 5;
    /// <summary>
    /// Prefix of every map button's name: InitMapBtn_new appends index + 1 to find a button, and
    /// OnMapClick strips it to read the map number back.
    /// </summary>
    private const string MAP_NAME = "Map";
    private PVEEntranceCallback m_callback;
    public GameObject m_needToHide;
    //是否击杀了boss
    private bool m_isBossDown;
    //灰色图集，用于设置关卡未开启的图片
    private UIAtlas m_GrayAtlas;
    //正常图集，用于关卡开启后恢复图片
    private UIAtlas m_NormalAtlas;
    //当前的关卡挑战信息
    Dictionary<int, short> m_curLevelDic = new Dictionary<int, short>();
    private void Awake()
    {
        transform.FindChild("Top/Map1/Name")      .GetComponent<TotemUILabel>().SetText(new TotemString(10000134));
        transform.FindChild("Top/Map4/Name")      .GetComponent<TotemUILabel>().SetText(new TotemString(0));
        transform.FindChild("Top/Map5/Name")      .GetComponent<TotemUILabel>().SetText(new TotemString(0));
        transform.FindChild("Top/Map7/Name")      .GetComponent<TotemUILabel>().SetText(new TotemString(0));
        transform.FindChild("Top/Map8/Name")      .GetComponent<TotemUILabel>().SetText(new TotemString(0));
        transform.FindChild("Top/Map2/Name")      .GetComponent<TotemUILabel>().SetText(new TotemString(0));
        transform.FindChild("TopBanner/Name")      .GetComponent<TotemUILabel>().SetText(new TotemString(10000036));
        transform.FindChild("Top/Map9/Name")      .GetComponent<TotemUILabel>().SetText(new TotemString(0));
        transform.FindChild("Top/Map6/Name")      .GetComponent<TotemUILabel>().SetText(new TotemString(0));

        //加载灰色图集
        GameObject obj = Resources.Load("PveEntrance_GeneralAtlas_ch") as GameObject;
        if (obj != null)
        {
            UIAtlas atlas = obj.GetComponent<UIAtlas>();
            m_NormalAtlas = atlas;
            m_GrayAtlas = Instantiate(atlas) as UIAtlas;
            m_GrayAtlas.name = "grayatlas";
            Material mat = Instantiate(atlas.spriteMaterial) as Material;
            mat.name = "graymat";
            mat.shader = Shader.Find("Totem/GrayScale");
            m_GrayAtlas.spriteMaterial = mat;
        }
    }

	private void OnEnable()
    {
        if( null != LoadingScreen.Instance )
        {
            LoadingScreen.Instance.Show(false);
        }
        else
        {
            HLog.LogWarning("---------------------------- pveEntrance loading screen is null? ");
        }

		RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.PVE_ENTRANCE;
        // The callback's constructor registers itself with pNet, so only later enables need
        // SetCallback to register it again.
        if (m_callback == null)
        {
            m_callback = new PVEEntranceCallback(this);
        }
        else
        {
            PNet.pNet.Instance.SetCallback(m_callback);
        }

        if( m_needToHide != null )
        {
            m_needToHide.SetActive(false);
        }

        // The mode is set before Init so the buttons are built for normal single-player play.
        GameController.Instance.gamePlayMode = GamePlayMode.eGPM_Normal;
        GameController.Instance.CurGameMode = GameMode.eGM_SinglePlayer;

        Init();

        TutorialPostMessage();
	}

    public void TutorialPostMessage()
    {
        HLog.LogWarning("--------------PVE_ENTRANCE------TutorialPostMessage---");
        // The tutorial manager is started before the screen event is posted, and the event carries
        // this screen's enum value.
        int enumScreen = (int)GameConfig.GetGuiInfo.PVE_ENTRANCE_SCREEN;

        NewTutorialManager.Instance.StartTutorial();
        PostMessage(new TutorialScreenEvent(enumScreen));
    }

    private void Start()
    {
    }

    private void OnDestroy()
    {
        // Only the gray atlas is a copy made by this component. The normal atlas came from
        // Resources and is not destroyed here.
        if (m_GrayAtlas != null)
        {
            GameObject.Destroy(m_GrayAtlas);
            m_GrayAtlas = null;
        }
    }

	private void OnDisable()
    {
	}

    private void OnMapClick(GameObject go)
    {
        HLog.LogWarning("========================= PVEEntrance " + go.name + " pos = " + Input.mousePosition);
        string str = go.name;
        // Button names are the prefix plus a 1-based number: "Map3" gives 3, which indexes
        // m_listNewAiLevel[2]. Names whose suffix does not parse are ignored.
        str = str.Substring(MAP_NAME.Length);
        int num = 0;
        if(int.TryParse(str,out num))
        {
            // The land ID of the map's first level is set on both the PVE screen and the local
            // player before the switch.
            RootScript.Instance.m_pveAnchor.GetComponent<PVEScreen>().CurrentMapId = GameConf.m_listNewAiLevel[num - 1][0].LandRealID;
            GameController.Instance.LocalPlayer.CurrentMapId = GameConf.m_listNewAiLevel[num - 1][0].LandRealID;
            GameController.Instance.LocalPlayer.LevelType = NewAILevelTemplate.eLevelType1.eMain;
            FadeBlackScreen.Instance.Show();
            // The 0.3 second delay lets the fade begin before SwapScreen changes screens.
            Invoke("SwapScreen", 0.3f);
        }
    }

    void SwapScreen()
    {
        // Makes the swap a no-op if this screen was closed, or the PVE anchor already shown,
        // during the delay.
        if (gameObject.activeSelf && !RootScript.Instance.m_pveAnchor.activeSelf)
        {
            gameObject.SetActive(false);
            RootScript.Instance.m_pveAnchor.SetActive(true);
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Decides whether map map_idx (0-based) is reachable. Above 0, every main-type level of the
    /// previous map, skipping top-limit entries, must be in m_curLevelDic, or it returns false at
    /// once. Then any cleared non-top-limit level on this map also makes it true, and a cleared
    /// ordinary boss sets m_isBossDown. Map 0 is reachable only if one of its own levels is
    /// cleared. A map whose previous map is fully cleared returns true with nothing cleared on it.
    /// </summary>
    private bool UnluckMapLevel(int map_idx)
    { 
        bool unlock = false;
        if (map_idx != 0)
        {
            foreach (var template in GameConf.m_listNewAiLevel[map_idx - 1])
            {
                if (template.LevelType2 == (int)NewAILevelTemplate.eLevelType2.eTopLimit){
                    continue;
                }
                if (template != null && template.LevelType1 == (int)NewAILevelTemplate.eLevelType1.eMain && !m_curLevelDic.ContainsKey(template.LevelRealID))
                {
                    HLog.LogError("  LevelType1 : " + template.LevelType1 + "  LevelRealID : " + template.LevelRealID);
                    return false;
                }
                unlock = true;
            }
        }
        foreach (var template in GameConf.m_listNewAiLevel[map_idx])
        {
            if (template != null)
            {
                if (template.LevelType2 == (int)NewAILevelTemplate.eLevelType2.eTopLimit)
                {
                    continue;
                }
                if (m_curLevelDic.ContainsKey(template.LevelRealID))
                {
                    if (template.LevelType1 == (int)NewAILevelTemplate.eLevelType1.eBoss && template.LevelType2 == (int)NewAILevelTemplate.eLevelType_boss.eOrdinary)
                    {
                    HLog.LogError("   template.LevelRealID : " + template.LevelRealID);
                    m_isBossDown = true;
                    }
                    unlock = true;
                }
            }
        }
        return unlock;
    }

    /// <summary>
    /// Sets up child Map{index+1} under Top through two gates: UnluckMapLevel first, then the
    /// unlock condition of the map template found by the first level's land ID. Locked buttons get
    /// the gray atlas, the template's locked text and lockedWarning. Open buttons get the normal
    /// atlas, the level name and OnMapClick.
    /// </summary>
    private void InitMapBtn_new(int index)
    {
        Transform trans = transform.FindChild("Top").FindChild(MAP_NAME + (index + 1));
        trans.FindChild("Star").gameObject.SetActive(false);
        HLog.LogError("  index " + index);
        bool _unlock = UnluckMapLevel(index);

        NewAILevelTemplate template = GameConf.m_listNewAiLevel[index][0];

        HLog.LogError("   _unlock "+ _unlock);
        // Clearing the handler first means a button set up again on a later enable does not keep
        // its old handler.
        UIEventListener.Get(trans.gameObject).onClick = null;
        if (!_unlock)
        {
            UIEventListener.Get(trans.gameObject).onClick = lockedWarning;
            TotemString lockedText = new TotemString(GameConf.Instance.m_ConfMainMapTemplate.m_MainMapTemplates[index].nLockedTextID, Color.grey);
            trans.FindChild("Name").GetComponent<TotemUILabel>().SetText(lockedText);
            trans.FindChild("Name").gameObject.SetActive(true);
            UISprite spr = trans.FindChild("Background").GetComponent<UISprite>();
            spr.atlas = m_GrayAtlas;
            spr.spriteName = "map" + index;
            spr.MakePixelPerfect();
            spr.transform.localPosition = new Vector3(spr.transform.localPosition.x, spr.transform.localPosition.y, -1);
        }
        else
        {
            // Fallback land ID used only when the map's first level template is null.
            int mID = 1101;
            if (null != template)
            {
                mID = template.LandRealID;
            }
            MainMapTemplate mainTemp = GameConf.Instance.GetMainMapDetailByLandID(mID);
            bool isOpen = true;
            HLog.LogError("  (mainTemp != null)" + (mainTemp != null) + " landID = " + mID + "  nUnlockType : " + (mainTemp != null ? mainTemp.nUnlockType : -1));
            if (mainTemp != null)
            {
                // Level type opens the map when the player's level is at least nUnlockValue, so
                // level 12 against 10 opens it. Task type needs that quest in the done list, and
                // story type needs that story finished. Any other type leaves the map open.
                switch(mainTemp.nUnlockType)
                {
                    case MainMapTemplate.Unlock_Type_Level:
                        HLog.LogError("--------------------curlevel = " + GameController.Instance.LocalPlayer.Level + " mainlevel = "+ mainTemp.nUnlockValue);
                        if (GameController.Instance.LocalPlayer.Level < mainTemp.nUnlockValue)
                            isOpen = false;
                        else
                            isOpen = true;
                        break;
                    case MainMapTemplate.Unlock_Type_Task:
                        if (uiQuestMgr.Instance.m_listAllHadDoneQuest.Contains(mainTemp.nUnlockValue))
                            isOpen = true;
                        else
                            isOpen = false;
                        break;
                    case MainMapTemplate.Unlock_Type_Story:
                        if (StoryController.Instance.IsFinishedStory(mainTemp.nUnlockValue))
                            isOpen = true;
                        else
                            isOpen = false;
                        break;
                }
            }
            else
            {
                isOpen = true;
            }
            if (isOpen)
            {
                UIEventListener.Get(trans.gameObject).onClick = OnMapClick;
                trans.FindChild("Name").gameObject.SetActive(true);
                UISprite spr = trans.FindChild("Background").GetComponent<UISprite>();
                // The atlas is switched back only when it was gray. If the normal atlas never
                // loaded, the sprite keeps its current atlas.
                if (spr.atlas == m_GrayAtlas && m_NormalAtlas != null)
                {
                    spr.atlas = m_NormalAtlas;
                }
                spr.spriteName = "map" + index;
                spr.MakePixelPerfect();
                TotemString selectedText = new TotemString();
                // The name is yellow while m_isBossDown is false and white once it is set.
                if (!m_isBossDown)
                    selectedText = new TotemString(GameConf.Instance.m_ConfMainMapTemplate.m_MainMapTemplates[index].iLevelName_ID, Color.yellow);
                else
                    selectedText = new TotemString(GameConf.Instance.m_ConfMainMapTemplate.m_MainMapTemplates[index].iLevelName_ID, Color.white);
                trans.FindChild("Name").GetComponent<TotemUILabel>().SetText(selectedText);
                // The unlock star plays once per player and map. The PlayerPrefs key is the player
                // ID plus the map's name string, and it is written before the animation starts, so
                // later Init passes skip the animation. Maps whose unlock value is 0 never play
                // it.
                if(null != mainTemp && mainTemp.nUnlockValue != 0)
                {
                    int playerId = PNet.pNet.Instance.GetLocalPlayer().GetPlayerId();
                    string key = playerId.ToString() + "_" + new TotemString(mainTemp.iLevelName_ID).GetSystemString();
                    if(!PlayerPrefs.HasKey(key))
                    {
                        PlayerPrefs.SetInt(key, 1);
                        StartCoroutine(playUnlockAnim(trans.FindChild("Star").gameObject));
                    }
                }
            }
            else
            {
                UIEventListener.Get(trans.gameObject).onClick = lockedWarning;
                TotemString lockedText = new TotemString(GameConf.Instance.m_ConfMainMapTemplate.m_MainMapTemplates[index].nLockedTextID, Color.grey);
                trans.FindChild("Name").GetComponent<TotemUILabel>().SetText(lockedText);
                trans.FindChild("Name").gameObject.SetActive(true);
                UISprite spr = trans.FindChild("Background").GetComponent<UISprite>();
                spr.atlas = m_GrayAtlas;
                spr.spriteName = "map" + index;
                spr.transform.localPosition = new Vector3(spr.transform.localPosition.x, spr.transform.localPosition.y, -1);
            }
        }
    }

    private void lockedWarning(GameObject go) {
        NotifyScreen.Instance.ShowMessage(new TotemString(10000461).GetSystemString());
    }

    private System.Collections.IEnumerator playUnlockAnim(GameObject objStar)
    {
        // The star and unlock sound show for 4 seconds. The null check covers the object being
        // destroyed during the wait.
        objStar.SetActive(true);
        PalyUISoundUnlockMap();
        yield return new WaitForSeconds(4.0f);
        if (objStar != null)
        {
            objStar.SetActive(false);
        }
    }

    public void Init()
    {
		gameObject.SetActive (true);
		// The cleared-level table must be refreshed before the buttons are set up, because
		// UnluckMapLevel reads it.
		m_curLevelDic = PNet.pNet.Instance.GetPVEDic();

        // Buttons are set up in index order 0 to 16, so children Map1 to Map17 are looked up under
        // Top, along with config entries for each index.
        for (int i = 0; i < 17; i ++)
        {
            InitMapBtn_new(i);
        }
    }

    private void PalyUISoundUnlockMap()
    {
        // The sound plays only when Top carries a TotemUISound.
        TotemUISound ts = transform.FindChild("Top").GetComponent<TotemUISound>();
        if (null != ts)
        {
            ts.PlaySound();
        }
    }
}

//
// ============================ PVP_Entrance_Callback ===========================
//

internal class PVEEntranceCallback : PNetCallback
{
    /// <summary>
    /// Holds the screen it was created for. The constructor registers this instance with pNet as
    /// soon as it is built.
    /// </summary>
    PVEEntrance pve_entrance;
    int m_notifyCount;

    public PVEEntranceCallback(PVEEntrance entrance)
    {
        pve_entrance = entrance;
        PNet.pNet.Instance.SetCallback(this);
    }

}
