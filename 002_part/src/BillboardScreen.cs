/*
 * Drives a leaderboard screen with a level tab and a score tab, each owning a page that carries a
 * BillboardList. OnEnable wires the tab clicks once, shows the background and bottom bar, and
 * sends a billboard list request with m_callback registered; Init selects the level tab and hides
 * the loading screen. Switching tabs sets the page's entry count from the matching ranking list,
 * fills the bottom row with the player's own rank, and activates the page, whose items InitPVEItem
 * or InitScoreItem fill from the number in their names.
 */
using UnityEngine;
using System.Collections.Generic;

class BillboardScreen : EventMonoBehavior
{
    private const string ITEM_NAME = "Item";
	
    public GameObject m_background;
    public GameObject m_pvePage;
    public GameObject m_scorePage;
    public GameObject m_bottom;
    public UIDragScrollView m_clickArea;
    
    private GameObject m_selectedTab;
    private List<PNet.PVERankInfo> m_pve_list = new List<PNet.PVERankInfo>();
    private List<PNet.ScoreRankInfo> m_score_list = new List<PNet.ScoreRankInfo>();
    /// <summary>
    /// Maps each tab object's name to the page it shows; OnTabClick looks pages up by the clicked
    /// object's name, so tab names must match these keys.
    /// </summary>
    private Dictionary<string, GameObject> m_list = new Dictionary<string, GameObject>();

    private PNet.PVERankInfo m_pveRank = new PNet.PVERankInfo();
    private PNet.ScoreRankInfo m_scoreRank = new PNet.ScoreRankInfo();

    private BillboardCallback m_callback;

    private GameObject m_pveItem;
    private GameObject m_scoreItem;

    public PNet.PVERankInfo PVERank
    {
        set { m_pveRank = value; }
    }

    public PNet.ScoreRankInfo ScoreRank
    {
        set { m_scoreRank = value; }
    }

    public List<PNet.PVERankInfo> PVEList
    {
        set { m_pve_list = value; }
    }

    public List<PNet.ScoreRankInfo> ScoreList
    {
        set { m_score_list = value; }
    }

    void OnEnable()
    {
        var tabList = transform.FindChild("Top").FindChild("Background").FindChild("Tabs");

        // m_callback doubles as the first-enable flag, so the map and click handlers are set up
        // once even when the screen is enabled again.
        if (null == m_callback)
        {
            //initialize the data.
            m_list.Clear();
            m_list.Add("tab_level", m_pvePage);
            m_list.Add("tab_score", m_scorePage);
            UIEventListener.Get(tabList.FindChild("tab_level").gameObject).onClick = OnTabClick;
            UIEventListener.Get(tabList.FindChild("tab_score").gameObject).onClick = OnTabClick;
            m_callback = new BillboardCallback(this);
        }
        m_background.transform.parent.gameObject.active = true;
        m_background.SetActiveRecursively(true);
        m_bottom.SetActiveRecursively(true);
        m_pveItem = m_bottom.transform.FindChild("pveItem").gameObject;
        m_scoreItem = m_bottom.transform.FindChild("scoreItem").gameObject;
        //send the request to get the rank info.
        PNet.pNet.Instance.SetCallback(m_callback);
        PNet.pNet.Instance.GetBillboardListRequest();
    }

    public void Init()
    {
        var tabList = transform.FindChild("Top").FindChild("Background").FindChild("Tabs");
        // Selecting the level tab sets its page's count from m_pve_list, so the lists should be
        // assigned through the setters before Init.
        OnTabClick(tabList.FindChild("tab_level").gameObject);
        LoadingScreen.Instance.Show(false);
    }

    private void OnTabClick(GameObject go)
    {
        // A second click on the tab already shown does nothing; if its page has been deactivated,
        // the tab is selected again to rebuild it.
        if (go == m_selectedTab && m_list[go.name].active)
        {
            return;
        }
        if (null != m_selectedTab)
        {
            // An unselected tab's sprite name equals the object's name and the selected one adds
            // "_selected"; the arrow sibling is named with "_arrow".
            m_selectedTab.GetComponent<UISprite>().spriteName = m_selectedTab.name;
            m_selectedTab.transform.parent.FindChild(m_selectedTab.name + "_arrow").GetComponent<UISprite>().enabled = false;
            // Deactivating the old page runs its BillboardList.OnDisable, which destroys its
            // items.
            m_list[m_selectedTab.name].SetActiveRecursively(false);
        }
        
        go.GetComponent<UISprite>().spriteName = go.name + "_selected";
        go.transform.parent.FindChild(go.name + "_arrow").GetComponent<UISprite>().enabled = true;
        go.GetComponent<UISprite>().MakePixelPerfect();

        m_selectedTab = go;
        var bi = m_list[m_selectedTab.name].GetComponent<BillboardList>();

        m_bottom.SetActiveRecursively(true);
        if (go.name == "tab_level")
        {
            // The count must be set before the page is activated below, because
            // BillboardList.OnEnable reads it to build the first items.
            bi.m_count = m_pve_list.Count;

            m_pveItem.SetActiveRecursively(true);
            m_scoreItem.SetActiveRecursively(false);
            // The bottom row shows the player's own entry, with pve_level in the Level label here
            // and user_score on the score tab.
            m_pveItem.transform.FindChild("rank").GetComponent<TotemUILabel>().SetText(new TotemString(m_pveRank.player_rank.ToString()));
            m_pveItem.transform.FindChild("Name").GetComponent<TotemUILabel>().SetText(new TotemString(m_pveRank.player_name));
            m_pveItem.transform.FindChild("LV").GetComponent<TotemUILabel>().SetText(new TotemString(m_pveRank.player_level.ToString()));
            m_pveItem.transform.FindChild("Level").GetComponent<TotemUILabel>().SetText(new TotemString(m_pveRank.pve_level.ToString()));
        }
        else
        {
            bi.m_count = m_score_list.Count;
            m_pveItem.SetActiveRecursively(false);
            m_scoreItem.SetActiveRecursively(true);
            m_scoreItem.transform.FindChild("rank").GetComponent<TotemUILabel>().SetText(new TotemString(m_scoreRank.player_rank.ToString()));
            m_scoreItem.transform.FindChild("Name").GetComponent<TotemUILabel>().SetText(new TotemString(m_scoreRank.player_name));
            m_scoreItem.transform.FindChild("LV").GetComponent<TotemUILabel>().SetText(new TotemString(m_scoreRank.player_level.ToString()));
            m_scoreItem.transform.FindChild("Level").GetComponent<TotemUILabel>().SetText(new TotemString(m_scoreRank.user_score.ToString()));
        }
        m_list[m_selectedTab.name].SetActiveRecursively(true);
        // Points the shared drag area at the visible page so dragging it scrolls that list.
        m_clickArea.scrollView = m_list[go.name].GetComponent<UIScrollView>();
    }

    /// <summary>
    /// Has the single-GameObject shape of the SendMessage call in BillboardList.AddItem, which can
    /// reach private methods.
    /// </summary>
    private void InitPVEItem(GameObject go)
    {
        var s = go.name;
        var num = 0;
        // Names come from BillboardList.AddItem as "Item" plus the entry index, so "Item12" yields
        // 12; a name that fails to parse leaves the labels unchanged.
        s = s.Substring(ITEM_NAME.Length);
        if (int.TryParse(s, out num))
        {
            // The index stays in range because BillboardList creates only indexes below m_count,
            // which OnTabClick set to m_pve_list.Count.
            var item = m_pve_list[num];
            go.transform.FindChild("rank").GetComponent<TotemUILabel>().SetText(new TotemString(item.player_rank.ToString()));
            go.transform.FindChild("Name").GetComponent<TotemUILabel>().SetText(new TotemString(item.player_name));
            go.transform.FindChild("LV").GetComponent<TotemUILabel>().SetText(new TotemString(item.player_level.ToString()));
            go.transform.FindChild("Level").GetComponent<TotemUILabel>().SetText(new TotemString(item.pve_level.ToString()));
        }
    }

    /// <summary>
    /// Same as InitPVEItem, but reads m_score_list and puts user_score in the Level label.
    /// </summary>
    private void InitScoreItem(GameObject go)
    {
        var s = go.name;
        var num = 0;
        s = s.Substring(ITEM_NAME.Length);
        if (int.TryParse(s, out num))
        {
            var item = m_score_list[num];
            go.transform.FindChild("rank").GetComponent<TotemUILabel>().SetText(new TotemString(item.player_rank.ToString()));
            go.transform.FindChild("Name").GetComponent<TotemUILabel>().SetText(new TotemString(item.player_name));
            go.transform.FindChild("LV").GetComponent<TotemUILabel>().SetText(new TotemString(item.player_level.ToString()));
            go.transform.FindChild("Level").GetComponent<TotemUILabel>().SetText(new TotemString(item.user_score.ToString()));
        }
    }
}
