/*
 * A panel that lists world boss damage reward tiers and lets the player claim those their best
 * damage has reached. OnEnable copies the player's tier list and rebuilds the list. The rebuild
 * clones the DragArea template, then clones ItemDemo into its UITable once per tier. A tier is
 * hidden when its bit is set in a player limit mask; otherwise it is filled with progress text, a
 * reward label, an icon and a claim button. Clicking claim reads the tier index back out of the
 * row name and sends a request. OnDisable destroys the cloned area so the next enable starts
 * fresh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PNet;

public class WorldBossDamageAward : EventMonoBehavior 
{
	/// <summary>
	/// Prefix for row names such as "Item3". OnGetRewardBtnClick strips exactly this prefix to
	/// recover the tier index, so both uses must stay in step.
	/// </summary>
	private const string ITEM = "Item";
	/// <summary>
	/// A clone of DragArea owned by this panel. It is destroyed on every rebuild and on disable,
	/// and the original stays as the template.
	/// </summary>
	GameObject listArea;

    /// <summary>
    /// Set to the row whose claim button was clicked last.
    /// </summary>
    private GameObject m_curItem;
    List<WorldBossDamageRewordInfo> m_damage_reword_list = new List<WorldBossDamageRewordInfo>();

	void Awake () 
	{
        transform.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(10001210)); 
        transform.Find("Tips_1").GetComponent<TotemUILabel>().SetText(new TotemString(10001137));

        transform.Find("ItemDemo/Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000375));

	    var trans = transform.Find("Common/CloseBtn");
	    if (null != trans)
	    {
	        UIEventListener.Get(trans.gameObject).onClick = OnCloseBtnClick;
	    }
	}

    void OnEnable()
    {
        // Clearing before AddRange keeps repeated enables from piling duplicate tiers into the
        // list.
        m_damage_reword_list.Clear();
        m_damage_reword_list.AddRange(pNet.Instance.GetLocalPlayer().GetWorldBossDamageRewordList());

        InitItemList();
    }

	public void InitItemList()
	{
        // Drops the previous clone so a rebuild does not leave two lists on screen.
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
         
        // The clone takes the template's parent, local position and scale so it sits exactly where
        // the template was laid out.
        this.listArea = GameObject.Instantiate(area) as GameObject;
        this.listArea.transform.parent = area.transform.parent;
        this.listArea.transform.localPosition = area.transform.localPosition;
        this.listArea.transform.localScale = area.transform.localScale; 
	     
        UITable gridlist = this.listArea.transform.GetComponentInChildren<UITable>();
        GameObject demo = transform.FindChild("ItemDemo").gameObject;

        if (null != gridlist && null != demo)
        {
            // cur_limit_value from this entry is used below as a bit mask indexed by tier index.
            LimitInfo item_reward_info = pNet.Instance.GetLocalPlayer().GetPlayerLimitInfo(8, 0);

            for (int i = 0; i < m_damage_reword_list.Count; i++)
            {
                WorldBossDamageRewordInfo info = m_damage_reword_list[i];
                var item = GameObject.Instantiate(demo) as GameObject;
                item.transform.parent = gridlist.transform;
                item.name = ITEM + info.index;

                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                item.transform.localRotation = Quaternion.identity;

                // Bit n stands for tier n. For example, info.index 3 gives mask 8, and if bit 3 is
                // set the row is hidden and not filled.
                int index = (int)Math.Pow(2, info.index); 
                if ((item_reward_info.cur_limit_value & index) == 0)
                {
                    FillItem(item, info);
                }
                else
                {
                    item.SetActive(false);
                }          
            }

            // Asks the table to lay out the new rows and keep them inside the panel.
            gridlist.repositionNow = true;
            gridlist.keepWithinPanel = true;
        }
	}

    private void FillItem(GameObject _item, WorldBossDamageRewordInfo _info)
    {
        Transform button = _item.transform.Find("Button");
        if (null != button)
        {
            UIEventListener.Get(button.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnGetRewardBtnClick);

            // The player's best damage is compared to the tier threshold. For example, 5000
            // against 8000 gives a grey button with label 10001146 and a disabled collider, so it
            // cannot be clicked. 9000 gives a blue, clickable claim button.
            int my_damage = pNet.Instance.GetLocalPlayer().GetWorldBossMyDamageInfo().damage_max;
            UISprite sp_sprite = _item.transform.Find("Button/Background").GetComponent<UISprite>();
            BoxCollider boxc = _item.transform.Find("Button").GetComponent<BoxCollider>();
            TotemUILabel button_lable = _item.transform.Find("Button/Label").GetComponent<TotemUILabel>();

            if (null != sp_sprite && null != button_lable && null != boxc)
            {
                if (my_damage >= _info.damage)
                {
                    sp_sprite.spriteName = "btn_blue_small";
                    button_lable.SetText(new TotemString(10000375));
                    boxc.enabled = true;
                }
                else
                {
                    sp_sprite.spriteName = "btn_grey_small";
                    button_lable.SetText(new TotemString(10001146));
                    boxc.enabled = false;
                }
            }

            // Progress text made of a prefix, then the player's damage and the threshold, such as
            // "5000/8000".
            string damage_desc = new TotemString(10001139).GetSystemString() +
                                new TotemString(my_damage.ToString()).GetSystemString() + "/" +
                                new TotemString(_info.damage.ToString()).GetSystemString();

            _item.transform.Find("Rate").GetComponent<TotemUILabel>().SetText(damage_desc);

            // The reward label, the item name plus " x value" in yellow, is set only when the item
            // template exists.
            ItemInfoTemplate it = GameConf.Instance.GetItemInfoTemplateByID(_info.id);
            if (it != null)
            {
                _item.transform.Find("Raward_value").GetComponent<TotemUILabel>().SetText(new TotemString(it.m_ItemName_ID) + new TotemString((" x " + _info.value), Color.yellow));
            }

            Transform itemIcon = _item.transform.Find("ItemIcon");
            if (null != itemIcon)
            {
                this.InitItemIcon(itemIcon.gameObject, (PRODUCT_TYPE)_info.type, _info.id);
            }
        }
    }

    /// <summary>
    /// The quality frame starts hidden and is shown only for equipment, props and merge items. The
    /// icon name is set only in that branch, so other types get an empty icon sprite. The attached
    /// ContentContainer holds the type and an id, and the id falls back to the type when it is 0;
    /// OnItemPress reads both back.
    /// </summary>
    private void InitItemIcon(GameObject _item, PRODUCT_TYPE _type, int _id)
    {
        string iconstring = string.Empty;
        if (null != _item)
        {
            Transform box = _item.transform.Find("Box");
            if (null != box)
            {
                box.gameObject.SetActive(false);

                if (_type == PRODUCT_TYPE.TYPE_EQUIPMENT ||_type == PRODUCT_TYPE.TYPE_PROPS || _type == PRODUCT_TYPE.TYPE_MERGE_ITEM)
                {
                    ItemInfoTemplate iitem = GameConf.Instance.GetItemInfoTemplateByID(_id);               
                    iconstring = iitem.m_strIcon;

                    if (null != box)
                    {
                        box.gameObject.SetActive(true);
                        // Level minus one, clamped at 0. Level 3 gives frame index 2, and level 0
                        // gives index 0.
                        int qualityIndex = Math.Max(0, (int)iitem.m_ItemLevel - 1);
                        box.GetComponent<UISlicedSprite>().spriteName = GlobalDef.GeneralItemQualityNames[qualityIndex];
                    }
                }
            }
     
            // Each row is a fresh clone, so each icon gets its own container.
            ContentContainer myContain_component = _item.gameObject.AddComponent<ContentContainer>();
            myContain_component.extraValue = (int)_type;

            if (_id != 0)
            {
                myContain_component.id = _id;
            }
            else
            {
                myContain_component.id = (int)_type;
            }
            UIEventListener.Get(_item.gameObject).onPress = OnItemPress;

            Transform icon = _item.transform.FindChild("Icon");
            if (null != icon)
            {
                icon.GetComponent<UISprite>().spriteName = iconstring;
            }
        }
    }

    /// <summary>
    /// Passes the stored type and id to the info popup along with the press state and the pointer
    /// position.
    /// </summary>
    void OnItemPress(GameObject go, bool state)
    {
        ContentContainer cc = go.GetComponent<ContentContainer>();

        if (cc != null && uiAttachment.Instance != null)
        {
            PRODUCT_TYPE type = (PRODUCT_TYPE)(cc.extraValue);
            uiAttachment.Instance.ShowInfoPopUp(type, cc.id, 0, string.Empty, Input.mousePosition, state);
        }
    }

    /// <summary>
    /// The button's parent is the row. A row named "Item3" yields "3" and a request for tier 3,
    /// while a suffix that is not numeric sends nothing.
    /// </summary>
    private void OnGetRewardBtnClick(GameObject go)
    {
        if (null != go.transform.parent)
        {
            m_curItem = go.transform.parent.gameObject;
            string name = go.transform.parent.name;
            string sindex = name.Substring(ITEM.Length);
            int index = 0;
            if (int.TryParse(sindex, out index))
            {
                pNet.Instance.SendGetDamageRewardRequest(index);
            }
        }
    }

    void OnCloseBtnClick(GameObject go)
    {  
        this.gameObject.SetActive(false);
    }

	/// <summary>
	/// Destroys the cloned list; the next OnEnable builds it again.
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
