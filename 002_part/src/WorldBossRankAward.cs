/*
 * A panel that lists world boss rewards by rank band and links to the damage ranking and the world
 * boss exchange shop. Awake sets the static labels and attaches the close, damage and shop
 * buttons. OnEnable fills the first tip with the minimum damage, copies the player's rank reward
 * list and rebuilds the list. The rebuild uses a clone of DragArea that holds one ItemDemo clone
 * per entry. Each row gets a rank label worked out from its own rank and the previous entry's
 * rank, plus a reward label coloured by reward type. The damage and shop buttons hide the panel
 * and then switch screens, but only from specific root screens.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PNet;

public class WorldBossRankAward : EventMonoBehavior 
{
	private const string ITEM = "Item";
	/// <summary>
	/// A clone of DragArea owned by this panel, destroyed on rebuild and on disable so the template
	/// stays untouched.
	/// </summary>
	GameObject listArea;

    private List<WorldBossRankRewordInfo> m_boss_rank_reword_list = new List<WorldBossRankRewordInfo>(); 
  
	void Awake () 
	{
        transform.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(10001151));
        transform.Find("Tips_2").GetComponent<TotemUILabel>().SetText(new TotemString(10001135));

	    var trans = transform.Find("Common/CloseBtn");
	    if (null != trans)
	    {
	        UIEventListener.Get(trans.gameObject).onClick = OnCloseBtnClick;
	    }

        var _damageBtn = transform.Find("DamageBtn");
        if (null != _damageBtn)
        {
            _damageBtn.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001144));
            UIEventListener.Get(_damageBtn.gameObject).onClick = this.OnDamageBtnClick;
        }

        var _exchangeshopBtn = transform.Find("ExchangeShopBtn");
        if (null != _exchangeshopBtn)
        {
            _exchangeshopBtn.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001082));
            UIEventListener.Get(_exchangeshopBtn.gameObject).onClick = this.OnExchangeShopBtnClick;
        }
	}

    void OnEnable()
    {
        int damage_min = pNet.Instance.GetLocalPlayer().GetWorldBossInfo().damage_min;
        string tips_1 = new TotemString(10001134).GetSystemString();

        // The [P0] placeholder is replaced with the boss's minimum damage, so a minimum of 1000
        // puts "1000" into the tip.
        tips_1 = tips_1.Replace("[P0]", damage_min.ToString());

        transform.Find("Tips_1").GetComponent<TotemUILabel>().SetText(new TotemString(tips_1));

        // Clearing first keeps repeated enables from duplicating entries.
        m_boss_rank_reword_list.Clear();
        m_boss_rank_reword_list.AddRange(pNet.Instance.GetLocalPlayer().GetWorldBossRankRewordList());

        HLog.LogError("  ~~~m_boss_rank_reword_list : " + m_boss_rank_reword_list.Count);

        InitItemList();
    }

    private void InitItemList()
    {
        // Removes the previous clone before building a new one.
        if (null != listArea)
        {
            GameObject.Destroy(listArea);
            listArea = null;
        }

        var area = transform.Find("DragArea").gameObject;
        if (null == area)
        {
            return;
        }

        // The clone copies the template's parent, local position and scale so it takes the
        // template's place in the layout.
        this.listArea = GameObject.Instantiate(area) as GameObject;
        this.listArea.transform.parent = area.transform.parent;
        this.listArea.transform.localPosition = area.transform.localPosition;
        this.listArea.transform.localScale = area.transform.localScale;  

        UITable gridlist = this.listArea.transform.GetComponentInChildren<UITable>();
        GameObject demo = transform.FindChild("ItemDemo").gameObject;

        if (null != gridlist && null != demo)
        {
            for (int i = 0; i < m_boss_rank_reword_list.Count; i++)
            {
                WorldBossRankRewordInfo info = m_boss_rank_reword_list[i];

                var item = GameObject.Instantiate(demo) as GameObject;
                item.transform.parent = gridlist.transform;
                // Rows are named by position in the list rather than by rank.
                item.name = ITEM + i;

                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                item.transform.localRotation = Quaternion.identity;

                // The template is fetched again for each row so every row replaces its own [P0].
                string ranking_desc = GameConf.Instance.GetRandomTextByID(10001154);
                string rank_template = string.Empty;
                // Rank -1 shows a fixed red label instead of a number.
                if (info.rank == -1)
                {
                    item.transform.Find("Ranking").GetComponent<TotemUILabel>().SetText(new TotemString(10001181, Color.red));
                }
                else
                { 
                    // A single rank is shown when the rank is 1 or exactly one above the previous
                    // entry's rank; otherwise a range is shown. For ranks 1, 2, 3 and 10, rows 0
                    // to 2 show "1", "2" and "3", and row 3 shows "4-10".
                    if (info.rank == 1 || (i > 0 && (info.rank - m_boss_rank_reword_list[i - 1].rank) == 1))
                    {
                        rank_template = info.rank.ToString();
                        ranking_desc = ranking_desc.Replace("[P0]", rank_template);

                        // The colour depends on the row position, not the rank: row 1 is yellow,
                        // row 2 magenta and row 3 blue. Row 0 and every later row keep the default
                        // colour.
                        if (i == 1)
                        {
                            item.transform.Find("Ranking").GetComponent<TotemUILabel>().SetText(new TotemString(ranking_desc, Color.yellow));
                        }
                        else if (i == 2)
                        {
                            item.transform.Find("Ranking").GetComponent<TotemUILabel>().SetText(new TotemString(ranking_desc, Color.magenta)); // purple
                        }
                        else if (i == 3)
                        {
                            item.transform.Find("Ranking").GetComponent<TotemUILabel>().SetText(new TotemString(ranking_desc, Color.blue));
                        }
                        else
                        {
                            item.transform.Find("Ranking").GetComponent<TotemUILabel>().SetText(new TotemString(ranking_desc));  
                        }
                    }
                    else
                    {
                        // The range starts one above the previous entry's rank and ends at this
                        // entry's rank.
                        rank_template = (m_boss_rank_reword_list[i - 1].rank + 1) + "-" + info.rank;
                        ranking_desc = ranking_desc.Replace("[P0]", rank_template);
                        item.transform.Find("Ranking").GetComponent<TotemUILabel>().SetText(new TotemString(ranking_desc)); 
                    }
                }

                HLog.LogError("  _info.type : " + info.type + " _info.rank " + info.rank +  " _info.id : " + info.id);
                // The reward label reads "name*value". Item types are coloured by item level,
                // soldiers by star rank and gifts always golden. Any other type leaves the Count
                // label as it is in the template, as does a missing template.
                if (info.type == (int)PRODUCT_TYPE.TYPE_MERGE_ITEM || info.type == (int)PRODUCT_TYPE.TYPE_EQUIPMENT || info.type == (int)PRODUCT_TYPE.TYPE_PROPS)
                {
                    ItemInfoTemplate it = GameConf.Instance.GetItemInfoTemplateByID(info.id);
                    if (it != null)
                    {
                        string colorStr = GameConf.GlobalInstance.GetColorString(it.m_ItemLevel);
                        string countStr = new TotemString(it.m_ItemName_ID).GetSystemString() + "*" + new TotemString(info.value.ToString()).GetSystemString();

                        item.transform.Find("Count").GetComponent<TotemUILabel>().SetText(new TotemString(countStr, colorStr));
                    }
                }
                else if (info.type == (int)PRODUCT_TYPE.TYPE_SOLDIER)
                {
                    SoldierBaseAttributeTemplate st = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(info.id);
                    if (st != null)
                    {
                        string colorStr = GameConf.GlobalInstance.GetColorString(st.star_rank);
                        string countStr = new TotemString(st.soldier_name_ID).GetSystemString() + "*" + new TotemString(info.value.ToString()).GetSystemString();

                        item.transform.Find("Count").GetComponent<TotemUILabel>().SetText(new TotemString(countStr, colorStr));
                    }
                }
                else if (info.type == (int)PRODUCT_TYPE.TYPE_GIFT)
                {
                    GiftTemplate gt = GameConf.Instance.GetGiftTemplateByID(info.id);
                    if (gt != null)
                    {
                        string colorStr = GameConf.GlobalInstance.GetColorString(ItemQuality.Quality_golden);
                        string countStr = new TotemString(gt.m_NameID).GetSystemString() + "*" + new TotemString(info.value.ToString()).GetSystemString();

                        item.transform.Find("Count").GetComponent<TotemUILabel>().SetText(new TotemString(countStr, colorStr));
                    }
                }
            }

            // Lays out the new rows and keeps them inside the panel.
            gridlist.repositionNow = true;
            gridlist.keepWithinPanel = true;
        }
    }

    /// <summary>
    /// Always hides the panel. Only on the activity screen does it also close that screen and open
    /// the world boss damage ranking.
    /// </summary>
    void OnDamageBtnClick(GameObject go)
    {
        this.gameObject.SetActive(false);

        if (null != RootScript.Instance && RootScript.Instance.CurrentScreen == RootScript.SCREEN_STATE.ACTIVITY_SCREEN)
        {
            GameController.Instance.GetLocalPlayer().CloseActivityScreen();
            GameController.Instance.GetLocalPlayer().OpenRankListScreen(RANK_TYPE.RANKING_TYPE_WORLD_BOSS_DAMAGE);
        }
    }

    /// <summary>
    /// Works from the activity screen or the rank list screen. In either case it closes that screen
    /// and sets ShopType before showing the exchange screen, so the world boss shop is the one that
    /// opens. From any other screen the panel is only hidden.
    /// </summary>
    private void OnExchangeShopBtnClick(GameObject go)
    {
        this.gameObject.SetActive(false);

        if (null != RootScript.Instance && RootScript.Instance.CurrentScreen == RootScript.SCREEN_STATE.ACTIVITY_SCREEN)
        {
            GameController.Instance.GetLocalPlayer().CloseActivityScreen();

            uiAttachment.Instance.ShopType = PIECES_SHOP_TYPE.PIECES_SHOP_WORLD_BOSS;
            uiAttachment.Instance.ShowExchangeItemScreen();

        }
        else if (null != RootScript.Instance && RootScript.Instance.CurrentScreen == RootScript.SCREEN_STATE.RANK_LIST)
        {
            GameController.Instance.GetLocalPlayer().CloseRankListScreen();

            uiAttachment.Instance.ShopType = PIECES_SHOP_TYPE.PIECES_SHOP_WORLD_BOSS;
            uiAttachment.Instance.ShowExchangeItemScreen();
        }
    }

    void OnCloseBtnClick(GameObject go)
    {  
        this.gameObject.SetActive(false);
    }

	/// <summary>
	/// Destroys the cloned list; OnEnable rebuilds it.
	/// </summary>
	void OnDisable () 
	{
	    if (null != this.listArea)
	    {
	        GameObject.Destroy(this.listArea);
	        this.listArea = null;
	    }
	}
}
