/*
 * Shows a list of recommended players from which one can be chosen and followed.
 * RefreshFriendsList rebuilds the list from scratch on each call by cloning a template drag area
 * and a template row per player, and selects the first row. Row clicks move the selection, which
 * is marked by the enabled Background_H sprite; the follow button sends a social-relation request
 * for the selected player through pNet. ItemList and m_FriendRecomList are filled in the same
 * order, so an index in one matches the other.
 */
using UnityEngine;
using System.Collections.Generic;

public class LuckyMeetMenu : EventMonoBehavior
{
    public GameObject m_DemoDragArea;
    private GameObject listArea;

    private List<GameObject> ItemList = new List<GameObject>();
    private List<PNet.SocialHumanInfo> m_FriendRecomList;
    private GameObject m_currSelectItem;
    private UIScrollView m_draggable_panel;

    void Awake()
    {
        UIEventListener.Get(transform.FindChild("FollowBtn").gameObject).onClick = OnLMFollowClick;
        UIEventListener.Get(transform.FindChild("PreBtn").gameObject).onClick = OnPreBtnClick;
        UIEventListener.Get(transform.FindChild("NextBtn").gameObject).onClick = OnNextBtnClick;
    }

    void OnEnable()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    public void RefreshFriendsList(List<PNet.SocialHumanInfo> list)
    {

        m_currSelectItem = null;

        m_FriendRecomList = null;

        m_FriendRecomList = list;

        // The whole menu, template included, is activated first so the clone made below starts
        // active; the template is hidden only after cloning.
        this.gameObject.SetActiveRecursively(true);
        ItemList.Clear();
        if (null != listArea)
        {
            // Destroy is deferred to frame end, but the old area is a separate object, so the new
            // clone built below does not depend on it.
            Destroy(listArea);
            listArea = null;
        }

        listArea = Instantiate(m_DemoDragArea) as GameObject;


        // The clone takes the template's parent, position and scale so it appears exactly where
        // the template was.
        listArea.transform.parent = m_DemoDragArea.transform.parent;
        listArea.transform.localPosition = m_DemoDragArea.transform.localPosition;
        listArea.transform.localScale = m_DemoDragArea.transform.localScale;
        m_DemoDragArea.SetActiveRecursively(false);
        m_draggable_panel = listArea.transform.FindChild("List").GetComponent<UIScrollView>();
        GameObject targetTable = listArea.transform.Find("List/Table").gameObject;


        if (null != targetTable)
        {
            ItemList.Clear();
            UISprite headSprite = null;
            for (int i = 0; i < list.Count; i++)
            {
                GameObject newItem = (GameObject)Instantiate(transform.FindChild("ItemDemo").gameObject);
                newItem.transform.parent = targetTable.transform;
                newItem.name = "Friend_" + i;
                newItem.transform.localPosition = Vector3.zero;
                newItem.transform.localScale = Vector3.one;
                newItem.transform.localRotation = Quaternion.identity;
                newItem.transform.FindChild("Background_H").GetComponent<UISprite>().enabled = false;
                // The first row starts highlighted and selected; e.g. for three players, rows
                // Friend_0 to Friend_2 are created and Friend_0 is the current selection.
                if (i == 0)
                {
                    newItem.transform.FindChild("Background_H").GetComponent<UISprite>().enabled = true;
                    m_currSelectItem = newItem;
                }

                headSprite = newItem.transform.FindChild("HeadPic").GetComponent<UISprite>();
                TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(headSprite, GameController.Instance.GetPlayerHeadIconName(list[i].head_icon_id));
                headSprite.MakePixelPerfect();
                newItem.transform.FindChild("Name").GetComponent<TotemUILabel>().SetText(new TotemString(list[i].nick));
                TotemUILabel levelLabel = newItem.transform.FindChild("LV/LV").GetComponent<TotemUILabel>();
                PNet.SocialHumanInfo socialInfo = list[i];
                levelLabel.SetText(new TotemString(socialInfo.user_level.ToString(), Color.white));
                UISprite rankIconSprite = newItem.transform.FindChild("honor_rank/Icon_rank").GetComponent<UISprite>();
                // The rank icon is picked from the player's vip_level through uiAttachment.
                rankIconSprite.spriteName = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, list[i].vip_level);
                UIEventListener.Get(newItem).onClick = OnItemClick;
                ItemList.Add(newItem);
            }

            // repositionNow asks the table to lay out the new rows on its next update.
            targetTable.transform.GetComponent<UITable>().repositionNow = true;
        }
    }

    private void OnLMFollowClick(GameObject go)
    {
        if (null == go || ItemList.Count <= 0)
        {
            return;
        }

        // Without a highlighted selection a message is shown and no request is sent.
        if (null == m_currSelectItem || false == m_currSelectItem.transform.FindChild("Background_H").GetComponent<UISprite>().enabled)
        {
            NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000273));
            return;
        }

        //Follow网络传送
        for (int i = 0; i < ItemList.Count; i++)
        {
            // Rows are matched by name, and the matching index picks the player; with Friend_2
            // selected, m_FriendRecomList[2].user_id is sent.
            if (ItemList[i].name == m_currSelectItem.name)
            {
                PNet.pNet.Instance.ApplySocialRelation(m_FriendRecomList[i].user_id);
            }
        }
    }

    private void OnPreBtnClick(GameObject go)
    {
    }

    private void OnNextBtnClick(GameObject go)
    {
        
    }

	private void OnItemClick(GameObject go)
	{
		if (null == go) 
		{
			return;
		}
		
		GameController.Instance.PlayUISoundSelectItem();
		
		RefreshItemList(go);
	}
	
	private void RefreshItemList(GameObject go)
	{
		// Clicking the already selected row changes nothing; otherwise the highlight moves from
		// the old row to the clicked one.
		if (m_currSelectItem.name != go.name)
		{
            m_currSelectItem.transform.FindChild("Background_H").GetComponent<UISprite>().enabled = false;
            go.transform.FindChild("Background_H").GetComponent<UISprite>().enabled = true;
			m_currSelectItem = go;
		}
	}
}
