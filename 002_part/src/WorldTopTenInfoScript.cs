/*
 * Fills one row of the world top-ten ranking list from a QualifyingPlayerInfo and manages that
 * row's detail button. StartInitTopTenPlayerInfo must run first: it stores the info that
 * InitTopTenPlayerInfo and TopTenPlayerInfo read, then wires the row click and the button click.
 * Clicking the row moves the detail button under the clicked object and shows it. Clicking the
 * button hides it again and passes the row's info to the rank detail screen.
 */
using UnityEngine;
using PNet;

public class WorldTopTenInfoScript : EventMonoBehavior
{
    /// <summary>
    /// Root of the detail button, whose child "Button" holds the clickable widget and
    /// "Button/Label" its caption; it is reparented at runtime under the last clicked row.
    /// </summary>
    public GameObject m_buttonPlayerDetail;
    private QualifyingPlayerInfo m_topTenPlayerInfo;
    public QualifyingPlayerInfo TopTenPlayerInfo { get { return m_topTenPlayerInfo;} }

    #region public methods
    /// <summary>
    /// Reached by SendMessage from WorldTopTenScreen.InitMiddle. The field must be set before
    /// InitTopTenPlayerInfo runs, because that method reads only the stored info.
    /// </summary>
    public void StartInitTopTenPlayerInfo(QualifyingPlayerInfo info)
    {
        m_topTenPlayerInfo = info;
        this.InitTopTenPlayerInfo();

        UIEventListener.Get(gameObject).onClick += OnRankListItemClick;
        m_buttonPlayerDetail.transform.Find("Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000463, Color.white));
        UIEventListener.Get(m_buttonPlayerDetail.transform.Find("Button").gameObject).onClick = this.OnBtnPlayerDetailClick;
    }
    #endregion

    #region local functions
    /// <summary>
    /// The row is found as the button's grandparent (Button, then detail root, then row), so the
    /// data passed on belongs to the row that ShowPlayerDetailButton last attached the button to.
    /// </summary>
    private void OnBtnPlayerDetailClick(GameObject btnDetail)
    {
        this.ShowPlayerDetailButton(null, false);
        if (RootScript.Instance.RankDetailScreen != null)
        {
            WorldTopTenInfoScript playerInfoItem = btnDetail.transform.parent.parent.GetComponent<WorldTopTenInfoScript>();
            RootScript.Instance.m_RankDetailScreen.transform.GetComponent<RankPlayerDetailScreen>().SetRankPlayerData(playerInfoItem.TopTenPlayerInfo);
            RootScript.Instance.m_RankDetailScreen.SetActive(true);
        }
    }

    private void OnRankListItemClick(GameObject item)
    {
        GameController.Instance.PlayUISoundSelectItem();
        this.ShowPlayerDetailButton(item, true);
    }

    /// <summary>
    /// The button is always hidden first. Only when activeValue is true and item is non-null is it
    /// reparented under item, placed 100 units right of the item's origin with identity rotation
    /// and unit scale, and shown; null or false just hides it.
    /// </summary>
    private void ShowPlayerDetailButton(GameObject item, bool activeValue)
    {
        m_buttonPlayerDetail.gameObject.SetActive(false);

        if(activeValue && null != item)
        {
            m_buttonPlayerDetail.transform.parent = item.transform;
            Vector3 localPos = Vector3.zero;
            localPos.x += 100;
            m_buttonPlayerDetail.transform.localPosition = localPos;
            m_buttonPlayerDetail.transform.localRotation = Quaternion.identity;
            m_buttonPlayerDetail.transform.localScale = Vector3.one;
            m_buttonPlayerDetail.gameObject.SetActive(activeValue);
        }
    }

    /// <summary>
    /// Rows with iUserID of 0 or less are left as instantiated. Robots take rank, VIP level and
    /// name from the NPC template matching iUserID, and if no template matches, the row also stays
    /// unfilled.
    /// </summary>
    private void InitTopTenPlayerInfo()
    {
        if (m_topTenPlayerInfo.iUserID > 0)
        {
            if (!m_topTenPlayerInfo.isRobot)
            {
                int iRanking = m_topTenPlayerInfo.iRank;
                // Ranks 1 to 3 show a highlight sprite named after the rank, so rank 2 uses
                // "highlight_2"; any other rank hides the background.
                if (iRanking >= 1 && iRanking <= 3)
                {
                    transform.Find("ranking/bkg").gameObject.SetActive(true);
                    transform.Find("ranking/bkg").GetComponent<UISprite>().spriteName = "highlight_" + iRanking;
                }
                else
                {
                    transform.Find("ranking/bkg").gameObject.SetActive(false);
                }
                transform.Find("ranking/label").GetComponent<TotemUILabel>().SetText(new TotemString(iRanking.ToString()));

                int iVipLevel = m_topTenPlayerInfo.iVipLevel;
                transform.Find("honor_icon").GetComponent<UISprite>().spriteName = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, iVipLevel);

                string strUserName = m_topTenPlayerInfo.strUserName;
                string strHonor = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.TITLE, iVipLevel);
                transform.Find("HonorAndName").GetComponent<TotemUILabel>().SetText(new TotemString(strUserName, Color.yellow) + new TotemString("<" + strHonor + ">", Color.white));
            }
            else
            {
                QualifyingNPCTemplate npcTemplate = GameConf.Instance.GetQualifyingNPCTemplate(m_topTenPlayerInfo.iUserID);
                if(npcTemplate != null)
                {
                    int iRanking = npcTemplate.iRanking;
                    if (iRanking >= 1 && iRanking <= 3)
                    {
                        transform.Find("ranking/bkg").gameObject.SetActive(true);
                        transform.Find("ranking/bkg").GetComponent<UISprite>().spriteName = "highlight_" + iRanking;
                    }
                    else
                    {
                        transform.Find("ranking/bkg").gameObject.SetActive(false);
                    }
                    transform.Find("ranking/label").GetComponent<TotemUILabel>().SetText(new TotemString(iRanking.ToString()));

                    int iVipLevel = npcTemplate.playerVIPLevel;
                    transform.Find("honor_icon").GetComponent<UISprite>().spriteName = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, iVipLevel);

                    // The two template name parts are resolved to text and joined with no
                    // separator.
                    string strUserName = new TotemString(npcTemplate.firstName).GetSystemString() + new TotemString(npcTemplate.secondName).GetSystemString();
                    string strHonor = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.TITLE, iVipLevel);
                    transform.Find("HonorAndName").GetComponent<TotemUILabel>().SetText(new TotemString(strUserName, Color.yellow) + new TotemString("<" + strHonor + ">", Color.white));
                }
            }
        }
    }
    #endregion
}
