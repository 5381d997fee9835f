/*
 * Shows the world top-ten ranking screen: a header, a scrolling list with one row per ranked
 * player, and a bottom row for the local player. Awake caches the sections and wires the close
 * button. Each enable rebuilds the list from the local player's top-ten data and refreshes the
 * bottom row. List rows are copies of m_demoItem filled through WorldTopTenInfoScript.
 */
using UnityEngine;
using PNet;

class WorldTopTenScreen : EventMonoBehavior
{
    #region constants
    public const string ITEM_NAME = "ITEM_";
    #endregion

    #region fields
    private Transform m_total;
    private Transform m_top;
    private Transform m_middle;
    private Transform m_bottom;

    /// <summary>
    /// Row template cloned for every list entry; when it is missing, Awake logs an error and the
    /// list stays empty.
    /// </summary>
    public GameObject m_demoItem;
    #endregion

    #region Events
    void OnCloseClick(GameObject go)
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroying on disable means closing, or any other deactivation, tears the screen down, so it
    /// cannot be shown again from the same instance.
    /// </summary>
    void OnDisable()
    {
        GameObject.Destroy(this.gameObject);
    }
    #endregion

    #region unity methods
    void Awake()
    {
        this.m_total = this.transform.Find("CachedScreenShow");
        this.m_top = this.m_total.Find("Top");
        this.m_bottom = this.m_total.Find("Bottom");
        this.m_middle = this.m_total.Find("Middle");

        UIEventListener.Get(this.m_total.Find("CloseButton").gameObject).onClick = OnCloseClick;
        this.m_top.Find("label").GetComponent<TotemUILabel>().SetText(new TotemString(10001287));

        // 其他放在OnEnable
        if (m_demoItem == null)
        {
            HLog.LogError("[CTX]--------- WorldTopTenScreen DemoItem is Null.");
        }
    }

    void OnEnable()
    {
        this.InitMiddle();
        this.InitBottom();
    }
    #endregion

    #region local methods
    private void InitMiddle()
    {
        if(m_demoItem == null)
            return;

        Transform table = this.m_middle.Find("DragArea/List/Table");
        if (table != null)
        {
            this.ClearDragArea(table);
            UITable uiTable = table.GetComponent<UITable>();

            // Entries with iUserID of 0 or less are skipped. Each copy is named from its rank, so
            // rank 7 gives "ITEM_7", and is parented to the table with reset position and scale.
            // The table is then flagged to lay out again.
            QualifyingPlayerInfo[] topTenInfos = GameController.Instance.LocalPlayer.PNetPlayer.GetQualifyingTopTen().ToArray();
            foreach (QualifyingPlayerInfo info in topTenInfos)
            {
                if (info.iUserID > 0)
                {
                    GameObject item = (GameObject)Instantiate(m_demoItem);
                    if (item != null)
                    {
                        item.name = ITEM_NAME + info.iRank;
                        item.transform.parent = table;
                        item.transform.localPosition = Vector3.zero;
                        item.transform.localScale = Vector3.one;
                        uiTable.repositionNow = true;
                        // DontRequireReceiver keeps SendMessage from raising an error when the
                        // copied template has no StartInitTopTenPlayerInfo method.
                        item.SendMessage("StartInitTopTenPlayerInfo", info, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }

    private void ClearDragArea(Transform table)
    {
        if (table != null)
        {
            // Child 0 must leave the table at once for childCount to fall, so DestroyImmediate is
            // needed; a deferred destroy would keep the loop running.
            while (table.childCount > 0)
            {
                Transform item = table.GetChild(0);
                if (item != null)
                {
                    DestroyImmediate(item.gameObject);
                }
            }

            table.GetComponent<UITable>().Reposition();
        }
    }

    private void InitBottom()
    {
        int iRanking = GameController.Instance.LocalPlayer.PNetPlayer.GetCurQualifyingRanking();
        // Same rule as the list rows: ranks 1 to 3 get a "highlight_" sprite, and any other rank
        // hides it.
        if (iRanking >= 1 && iRanking <= 3)
        {
            this.m_bottom.Find("self/ranking/bkg").gameObject.SetActive(true);
            this.m_bottom.Find("self/ranking/bkg").GetComponent<UISprite>().spriteName = "highlight_" + iRanking;
        } 
        else
        {
            this.m_bottom.Find("self/ranking/bkg").gameObject.SetActive(false);
        }

        // Ranks of 5001 or more show a fixed text entry instead of the number; any lower value,
        // including 0, is printed as it is.
        if (iRanking >= 5001)
        {
            this.m_bottom.Find("self/ranking/label").GetComponent<TotemUILabel>().SetText(new TotemString(10000439));
        } 
        else
        {
            this.m_bottom.Find("self/ranking/label").GetComponent<TotemUILabel>().SetText(new TotemString(iRanking.ToString()));
        }

        int iVipLevel = GameController.Instance.LocalPlayer.VipLevel;
        this.m_bottom.Find("self/honor_icon").GetComponent<UISprite>().spriteName = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, iVipLevel);

        string strUserName = GameController.Instance.LocalPlayer.PlayerName;
        string strHonor = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.TITLE, iVipLevel);
        // The local player's name is shown in green, while list rows use yellow.
        this.m_bottom.Find("self/HonorAndName").GetComponent<TotemUILabel>().SetText(new TotemString(strUserName, Color.green) + new TotemString("<" + strHonor + ">", Color.white));
    }
    #endregion
}
