/*
 * Runs a star stone purchase panel. It shows how many star stones the local player holds and lists
 * one row for each offer in the player's star stone list. Each time the object is enabled, it
 * copies that list, refreshes the count label, and rebuilds the rows. To build them, it clones the
 * "DragArea" template and fills the clone's table with copies of "ItemDemo". Each row's name
 * carries its list index, which the buy handler parses back and sends as a purchase request.
 * Disabling destroys the cloned area.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PNet;

public class StarStoneShop :EventMonoBehavior
{
    /// <summary>
    /// Prefix of every row name; OnBuyBtnClick strips exactly this many characters to recover the
    /// index, so both sides must use this constant.
    /// </summary>
    private const string ITEM = "Item";
    TotemUILabel m_star_stone_tip = null;
    private GameObject listArea;
    /// <summary>
    /// Snapshot of the offers, refilled on each enable; row i and the index sent on purchase both
    /// mean position i in this list.
    /// </summary>
    List<PNet.StarStoneInfo> m_star_stone_list = new List<StarStoneInfo>();
    void Awake()
    {
        transform.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(10001140));
        transform.Find("ItemDemo/Button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001140));
        m_star_stone_tip = transform.Find("Tips_1").GetComponent<TotemUILabel>();


        Transform cancelbtn = transform.Find("Common/CloseBtn");
        if (null != cancelbtn)
        {
            UIEventListener.Get(cancelbtn.gameObject).onClick = OnCloseBtnClick;
        }
    }

    void OnEnable()
    {
        // Clearing before AddRange keeps repeated enables from appending the same offers twice.
        m_star_stone_list.Clear();
        m_star_stone_list.AddRange(pNet.Instance.GetLocalPlayer().GetStarStoneList());
        HLog.LogError("  ~~~m_star_stone_list.count : " + m_star_stone_list.Count);
        ShowStarStoneCount();
        InitItemList();
    }

    public void ShowStarStoneCount()
    {
        if (null != m_star_stone_tip)
        {
            // The count is the quantity of the held item whose id is the player's star stone id.
            int count = pNet.Instance.GetLocalPlayer().GetUserItemById(pNet.Instance.GetLocalPlayer().GetStarStoneId()).itemCount;
            m_star_stone_tip.SetText(new TotemString(10001176) + new TotemString(count.ToString()));
        }
    }

    void InitItemList()
    {
        // An earlier clone is destroyed so only one list area exists at a time.
        if (null != listArea)
        {
            UnityEngine.GameObject.Destroy(listArea);
            listArea = null;
        }

        // The original DragArea is left as a template; the copy takes its parent, position and
        // scale.
        GameObject temp = transform.Find("DragArea").gameObject;

        if (null == temp)
        {
            return;
        }
        listArea = UnityEngine.Object.Instantiate(temp) as GameObject;
        listArea.transform.parent = temp.transform.parent;
        listArea.transform.localPosition = temp.transform.localPosition;
        listArea.transform.localScale = temp.transform.localScale;


        UITable table = listArea.transform.GetComponentInChildren<UITable>();
        GameObject demoItem = transform.FindChild("ItemDemo").gameObject;
        if (null != table && null != demoItem)
        {
            for (int i = 0; i < m_star_stone_list.Count; i++)
            {
                PNet.StarStoneInfo item = m_star_stone_list[i];

                GameObject _item = UnityEngine.Object.Instantiate(demoItem) as GameObject;
                _item.transform.parent = table.transform;

                // For example, the third offer becomes "Item2", which OnBuyBtnClick later turns
                // back into index 2.
                _item.name = ITEM + i;
                _item.transform.localPosition = Vector3.zero;
                _item.transform.localScale = Vector3.one;
                _item.transform.localRotation = Quaternion.identity;
                Transform buyBtn = _item.transform.Find("Button");
                if (null != buyBtn)
                {
                    UIEventListener.Get(buyBtn.gameObject).onClick = OnBuyBtnClick;
                }
                // Linking the row to the scroll view lets a drag that starts on a row scroll the
                // list.
                _item.transform.GetComponent<UIDragScrollView>().scrollView = table.transform.parent.GetComponent<UIScrollView>();

                FillItem(_item, item);
            }

            // The table lays out the new children on its next update and keeps them inside the
            // panel.
            table.repositionNow = true;
            table.keepWithinPanel = true;
        }
    }

    private void OnIconClick(GameObject go, bool state)
    {
        ContentContainer container = go.GetComponent<ContentContainer>();
        if (container != null && uiAttachment.Instance != null)
        {
            // FillItem stored the product type as an int in extraValue, and this cast restores it.
            PRODUCT_TYPE type = (PRODUCT_TYPE)container.extraValue;
            uiAttachment.Instance.ShowInfoPopUp(type, container.id, 0, string.Empty, Input.mousePosition, state);
        }
    }

    /// <summary>
    /// The icon and quality frame come from the star stone item template and are the same on every
    /// row; only the amount gained and the price come from the offer.
    /// </summary>
    private void FillItem(GameObject _item, PNet.StarStoneInfo _info)
    {
        ItemInfoTemplate starstone = GameConf.Instance.GetItemInfoTemplateByID(pNet.Instance.GetLocalPlayer().GetStarStoneId());
        if (starstone != null)
        {
            ContentContainer container = _item.transform.FindChild("ItemIcon").gameObject.AddComponent<ContentContainer>();
            container.extraValue = (int)PRODUCT_TYPE.PRODUCT_TYPE_ITEM;
            container.id = starstone.m_ID;
            UIEventListener.Get(_item.transform.FindChild("ItemIcon").gameObject).onPress = OnIconClick;
            Transform iconTransform = _item.transform.FindChild("ItemIcon/Icon");
            if (null != iconTransform)
            {
                iconTransform.GetComponent<UISprite>().spriteName = starstone.m_strIcon;
            }
            Transform qualityTransform = _item.transform.Find("ItemIcon/Box");
            if (null != qualityTransform)
            {
                // Item level 1 maps to quality name 0, and level 3 maps to 2; a level of 0 is
                // clamped to index 0 rather than going negative.
                int index = Math.Max(0, (int)starstone.m_ItemLevel - 1);
                qualityTransform.GetComponent<UISlicedSprite>().spriteName = GlobalDef.GeneralItemQualityNames[index];
            }
        }

        _item.transform.Find("Get_Value").GetComponent<TotemUILabel>().SetText(new TotemString(10001143) + new TotemString(_info.count.ToString()));
        _item.transform.Find("Price/Value").GetComponent<TotemUILabel>().SetText(new TotemString(_info.price.ToString()));
    }

    private void OnBuyBtnClick(GameObject go)
    {
        // The button sits directly under its row, so "Item4" yields "4" after the prefix is
        // removed.
        string idx = go.transform.parent.name;
        string sIdx = idx.Substring(ITEM.Length);
        HLog.LogError(" _index : " + sIdx);
        int index = 0;
        // If the suffix does not parse as a number, no request is sent.
        if (Int32.TryParse(sIdx, out index))
        {
            PNet.pNet.Instance.SendBuyStarStoneRequest(index);
        }
    }

    private void OnCloseBtnClick(GameObject go)
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Pairs with OnEnable, so the next opening rebuilds the rows from current data.
    /// </summary>
    void OnDisable()
    {
        if (null != listArea)
        {
            UnityEngine.GameObject.Destroy(listArea);
            listArea = null;
        }
    }
}
