/*
 * Shows the details of one exchange-shop entry (a soldier, an item, a piece of equipment or a
 * gift) in a popup and sends the exchange request. ShowDetailInfo is the entry point. SetPopups
 * picks a branch by product type, and each branch shows one of the SoldierIcon, ItemIcon and Libao
 * children, then fills the shared name, count and description labels. SetCostInfo fills the cost
 * row. The entry is kept in m_SoulInfo, which OnExchangeBtnClick reads later to check the player's
 * balance. Awake must run first, because it caches the sprites and labels that every setter writes
 * to.
 */
using System;
using UnityEngine;
using System.Text;
using System.Security;
using System.Security.Cryptography;
using PNet;

/// <summary>
/// 道具、士兵、礼包、装备的详细信息挂载组件。
/// </summary>
public class ExchangeItemInfo : MonoBehaviour
{
    /// <summary>
    /// Index 0 holds an empty string so that indices 1 to 5 line up with the names Quality_1 to
    /// Quality_5.
    /// </summary>
    private string[] arrSoldierQuality = { string.Empty, "Quality_1", "Quality_2", "Quality_3", "Quality_4", "Quality_5" };

    private UISprite ItemIcon, SoldierIcon;
    private UISprite ItemFrame, SoldierFrame;
    private TotemUILabel NameLabel;
    private TotemUILabel PriceOrCountLabel;
    private TotemUILabel DetailDescLabel;


    /// <summary>
    /// Stays at its default, with obj_id 0, until ShowDetailInfo runs; while obj_id is 0 the
    /// exchange button does nothing.
    /// </summary>
    PNet.PiecesShopInfo m_SoulInfo = default(PNet.PiecesShopInfo);

    /// <summary>
    /// The icon, frame and label paths are looked up without checks, so they must exist. The
    /// exchange button, close button and cost row are optional and are checked for null.
    /// </summary>
    void Awake()
    {
        ItemIcon = transform.Find("ItemIcon/Icon").GetComponent<UISprite>();
        SoldierIcon = transform.Find("SoldierIcon/Icon").GetComponent<UISprite>();

        ItemFrame = transform.Find("ItemIcon/Box").GetComponent<UISprite>();
        SoldierFrame = transform.Find("SoldierIcon/Box").GetComponent<UISprite>();

        NameLabel = transform.Find("Name").GetComponent<TotemUILabel>();
        PriceOrCountLabel = transform.Find("PriceOrCount").GetComponent<TotemUILabel>();
        DetailDescLabel = transform.Find("Describle/Lable").GetComponent<TotemUILabel>();

        Transform btnExchange = transform.Find("ExchangeBtn");
        if (null != btnExchange)
        {
            btnExchange.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000495));

            UIEventListener.Get(btnExchange.gameObject).onClick = this.OnExchangeBtnClick;
        }

        Transform btnClose = transform.Find("Btn_close");
        if (null != btnClose)
        {
            UIEventListener.Get(btnClose.gameObject).onClick = this.OnCloseBtnClick;
        }

        Transform trCost = transform.FindChild("CostItem");
        if (null != trCost)
        {
            trCost.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001112));
        }
    }

    /// <summary>
    /// The entry is stored only after both setters run; the exchange handler reads this copy, not
    /// the labels.
    /// </summary>
    public void ShowDetailInfo(PNet.PiecesShopInfo soul_info)
    {
        // A uid of 0 means no owned instance, so soldiers fall back to level-1 stats and equipment
        // to its base enhancement row.
        this.SetPopups((PRODUCT_TYPE)soul_info.obj_type, soul_info.obj_id, 0);
        this.SetCostInfo(soul_info);

        m_SoulInfo = soul_info;
    }

    private void SetPopups(PRODUCT_TYPE pt, int ItemId, int ItemUid)
    {
        // Types outside 0 to 13, or an id of 0, leave the panel untouched. In-range types other
        // than SOLDIER, ITEM and GIFT also change nothing.
        if ((int)pt < 0 || (int)pt > 13 || ItemId == 0)
            return;

        if (pt == PRODUCT_TYPE.SOLDIER)
        {
            this.SetSoldier(ItemId, ItemUid);
        }
        else if (pt == PRODUCT_TYPE.ITEM)
        {
            // The template is checked here because SetItem toggles the child objects before its
            // own lookup; an unknown id therefore leaves the panel as it was.
            ItemInfoTemplate ittBase = GameConf.Instance.GetItemInfoTemplateByID(ItemId);
            if (ittBase == null)
                return;

            this.SetItem(ItemId, ItemUid);

        }else if (pt == PRODUCT_TYPE.GIFT)
        {
            this.SetLibao(ItemId);
        }
    }

    /// <summary>
    /// Shows the Libao child and hides the other two, writes the gift name in the golden quality
    /// colour, and hides the count row. The other branches turn that row back on, since
    /// PriceOrCountLabel sits on the same PriceOrCount object.
    /// </summary>
    private void SetLibao(int ItemId)
    {
        transform.Find("Libao").gameObject.SetActive(true);
        transform.Find("SoldierIcon").gameObject.SetActive(false);
        transform.Find("ItemIcon").gameObject.SetActive(false);

        

        GiftTemplate gift = GameConf.Instance.GetGiftTemplateByID(ItemId);
        // An unknown gift id is logged after the children are already toggled, so the Libao child
        // stays visible with the previous name and text.
        if (gift == null)
        {
            HLog.LogError("4444 : giftID is not found,giftID value is " + ItemId);
            return ;
        }

        string colorStr = GameConf.GlobalInstance.GetColorString(ItemQuality.Quality_golden);
        NameLabel.SetText(new TotemString(gift.m_NameID, colorStr));

        //更新图标
        transform.FindChild("Libao/Icon").GetComponent<UISprite>().spriteName = gift.m_strIcon;

        //将数量价格那一行隐藏
        transform.Find("PriceOrCount").gameObject.SetActive(false);

        //右下角 礼包说明
        DetailDescLabel.SetText(new TotemString(gift.m_NameID));
    }
    /// <summary>
    /// Non-equipment items show their icon, quality frame, coloured name, description and owned
    /// amount. Equipment items go to SetEquip, which reuses the ItemIcon child activated here.
    /// </summary>
    private void SetItem(int ItemId, int ItemUid)
    {
        transform.Find("SoldierIcon").gameObject.SetActive(false);
        transform.Find("Libao").gameObject.SetActive(false);
        transform.Find("ItemIcon").gameObject.SetActive(true);

        ItemInfoTemplate ittBase = GameConf.Instance.GetItemInfoTemplateByID(ItemId );
        if (ittBase != null)
        {
            if (ittBase.m_ItemType != ITEM_TYPE.ItemType_Equip)
            {
                ItemIcon.spriteName = ittBase.m_strIcon;
                ItemFrame.spriteName = GameConf.Instance.GetQualitySpriteNameByQuality((int)ittBase.m_ItemLevel);

                string colorStr = GameConf.GlobalInstance.GetColorString(ittBase.m_ItemLevel);
                NameLabel.SetText(new TotemString(ittBase.m_ItemName_ID, colorStr));

                // m_functionType is used as a text id; 0 means the item has no description, so the
                // label is cleared rather than left with the last entry's text.
                if (ittBase.m_functionType != 0)
                {
                    DetailDescLabel.SetText(new TotemString(ittBase.m_functionType));
                }
                else
                {
                    DetailDescLabel.SetText(new TotemString(string.Empty));
                }

                PriceOrCountLabel.gameObject.SetActive(true);
                int count = 0;
                // Ids above 1000 are looked up as inventory items. Ids of 1000 or less are cast to
                // PRODUCT_TYPE and read as a currency balance.
                if (ItemId > 1000)
                {
                    ItemData itemRow = GameController.Instance.GetLocalPlayer().PNetPlayer.GetUserItemById(ItemId);
                    count = itemRow.itemCount;
                }
                else
                {
                    count = pNet.Instance.GetLocalPlayer().GetMoney((PRODUCT_TYPE)ItemId);
                }
                // The label text comes first, so a count of 12 renders as "<label>:12".
                string strTpl = string.Format("{1}:{0}", count, GameConf.Instance.GetRandomTextByID(10000365));
                PriceOrCountLabel.SetText(new TotemString(strTpl));
            }
            else
            {
                this.SetEquip(ItemId, ItemUid);
            }
        }
        else
        {
            // 查找不到物品的模板信息
        }
    }

    /// <summary>
    /// Previews the stats of the first enhancement level and shows the gold the equipment sells
    /// for. Equipment that is worn uses its own enhancement row for the sale price.
    /// </summary>
    private void SetEquip(int eId, int eUid)
    {
        ItemInfoTemplate ittEquip = GameConf.Instance.GetItemInfoTemplateByID(eId);
        if (ittEquip != null)
        {
            ItemIcon.spriteName = ittEquip.m_strIcon;
            ItemFrame.spriteName = GameConf.Instance.GetQualitySpriteNameByQuality((int)ittEquip.m_ItemLevel);

            string colorStr = GameConf.GlobalInstance.GetColorString(ittEquip.m_ItemLevel);
            NameLabel.SetText(new TotemString(ittEquip.m_ItemName_ID, colorStr));

            // 效果提升的预览内容
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            EquipTemplate et = GameConf.Instance.GetEquipTemplateByEquipClassID(eId);
            if (et != null)
            {
                // The enhancement row id is the class id times 100 plus 1; for example, class 305
                // gives row 30501.
                int tempID = et.equipClassID * 100 + 1;
                EquipEnhanceTemplate eet = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(tempID);
                if (eet != null && eet.listProperty != null)
                {
                    foreach (EquipEnhanceTemplate.EquipProperty ep in eet.listProperty)
                    {
                        if (ep.equip_pro != EQUIP_PROPERTY.EP_NULL)
                        {
                            int propTextID = GameConf.GlobalInstance.GetEquipPropTextId(ep.equip_pro);
                            string propText = GameConf.Instance.GetRandomTextByID(propTextID);

                            // Each non-empty property becomes one green NGUI-coloured line, such
                            // as "[00ff00]<name>+20%[-] \n". The percent sign is added only for
                            // the baifengbi value type.
                            sb.Append("[00ff00]");
                            sb.Append(propText);
                            sb.Append("+");
                            sb.Append(ep.PropertyValue);
                            if (ep.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                                sb.Append("%");
                            sb.Append("[-] \n");
                        }
                    }
                }
            }

            string strDetail = sb.ToString();
            DetailDescLabel.SetText(new TotemString(strDetail));

            PriceOrCountLabel.gameObject.SetActive(true);
            EquipEnhanceTemplate eet1 = null;
            // A non-zero eUid is passed to GetEquipMapByPos; when that lookup finds an entry, its
            // enhancement row sets the sale price.
            if (eUid != 0)
            {
                // 已经穿上的装备信息
                EquipMapEnhanceTemplate emet = GameController.Instance.GetLocalPlayer().GetEquipMapByPos(eUid);
                if (emet != null)
                {
                    eet1 = emet.equip_enhance;
                }
            }

            if (eet1 == null)
            {
                // Fallback row built from eId the same way as above, times 100 plus 1.
                eet1 = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(eId * 100 + 1);
            }

            // Stays 0 when no enhancement row is found, so the label then shows a sale value of 0.
            int sellEquipGold = 0;
            if (eet1 != null)
            {
                sellEquipGold = eet1.saleEquipGetGold;
            }

            // Unlike the item count, there is no colon between the text and the value.
            string strTpl = string.Format("{1}{0}", sellEquipGold, GameConf.Instance.GetRandomTextByID(10000318)); /*出售可得*/
            PriceOrCountLabel.SetText(new TotemString(strTpl));
        }
    }

    /// <summary>
    /// Shows the soldier head, frame, stars, element logo, coloured name, detail text and power.
    /// Missing templates return early, after only the child visibility has been changed.
    /// </summary>
    private void SetSoldier(int sId, int sUid)
    {
        this.transform.Find("SoldierIcon").gameObject.SetActive(true);
        this.transform.Find("ItemIcon").gameObject.SetActive(false);
        this.transform.Find("Libao").gameObject.SetActive(false);

        //士兵属性
        SoldierBaseAttributeTemplate sa = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(sId);
        SoldierLevelupAttributeTemplate sla = null;
        if (sa == null)
        {
            return;
        }

        int Power = 0;
        SoldierAttribute sAttribute = null;
        // For a non-zero sUid, the saved attribute is used only if it belongs to the same soldier
        // id, so a uid for another soldier cannot supply stats. Otherwise sUid is passed as the
        // level argument of the template lookup.
        if (sUid != 0)
        {
            // 根据用户士兵UID查找信息
            sAttribute = DataSaver.GetSoldierAttribute(sUid);
            if (sAttribute != null && sAttribute.soldier_id == sId)
            {
                // 返回已经保存的属性信息
                sla = sAttribute.levelup_attribute;
                Power = sAttribute.Power;
            }
            else
            {
                // 根据ID等级查找信息
                sla = GameConf.Instance.GetSoldierLevelupAttributeTemplateByID(sId, sUid);
            }
        }

        // Falls back to the static level-1 row whenever no saved or looked-up row exists.
        if (sla == null)
        {
            // 静态表1级属性
            sla = GameConf.Instance.GetSoldierLevelupAttributeTemplateByID(sId, 1);
        }
        if (sla == null)
        {
            return;
        }

        // 计算战斗力
        if (Power == 0)
        {
            // Runs when there is no saved power or the saved value is 0. The row's soldier level
            // fills all three level arguments, and the other six arguments are zero.
            Power = (int)SoldierAttribute.GetPower(sId, sla.soldier_level, sla.soldier_level,
                sla.soldier_level, 0, 0, 0, 0, 0, 0);
        }

        // 填充卡牌星级
        this.FillCardStar(this.transform.Find("SoldierIcon").gameObject, sa);

        // The head icon loads through an atlas helper; OnAtlasLoaded finishes setting the sprite
        // once the load completes.
        TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(SoldierIcon, sa.SoldierHeadIcon, this.OnAtlasLoaded);
        uiAttachment.Instance.ShowFireWindWaterEarthLogo(sa.ID, transform.Find("SoldierIcon/EvolutionIcon").GetComponent<UISprite>());
       // The frame sprite is named after the star rank, so rank 3 gives "Head_3".
       string strFrame = string.Format("Head_{0}", (int)sa.star_rank);
        SoldierFrame.spriteName = strFrame;

        string colorStr = GameConf.GlobalInstance.GetColorString(sa.star_rank);
        NameLabel.SetText(new TotemString(sa.soldier_name_ID, colorStr));

        string strDetail = GameConf.Instance.GetRandomTextByID(sa.soldierDetailID);
        // One left-to-right pass, so "\n\n" becomes "\n" and "\n\n\n" becomes "\n\n".
        strDetail = strDetail.Replace("\n\n", "\n");
        DetailDescLabel.SetText(strDetail);

        PriceOrCountLabel.gameObject.SetActive(true);
        // Renders as "<label>:<power>" in yellow.
        string strTpl = string.Format("{0}:{1}", GameConf.Instance.GetRandomTextByID(10000738), Power);
        PriceOrCountLabel.SetText(new TotemString(strTpl, Color.yellow));
    }

    /// <summary>
    /// Casts the loaded object to UISprite. If the atlas cached under item.m_id is found, it zeroes
    /// the top and right padding of that atlas's sprite named item.m_id, switches its shader,
    /// assigns the atlas and shows the first sprite in its list. Any non-null sprite is then made
    /// pixel-perfect.
    /// </summary>
    public void OnAtlasLoaded(LoadingItem item, UnityEngine.Object _sprite) {
        if (_sprite != null) {
            UISprite sprite = (UISprite)_sprite;
            if (item != null) {
                GameObject obj = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);
                if (obj != null) {
                    UIAtlas atlas = obj.GetComponent<UIAtlas>();
                    atlas.GetSprite(item.m_id).paddingTop = 0;
                    atlas.GetSprite(item.m_id).paddingRight = 0;
                    atlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
                    sprite.atlas = atlas;
                    if (atlas.spriteList.Count > 0) {
                        sprite.spriteName = atlas.spriteList[0].name;
                    }

                    sprite.enabled = true;
                }
            }
            sprite.MakePixelPerfect();
        }
    }

    // 填充卡牌星级
    private void FillCardStar(GameObject newItem, SoldierBaseAttributeTemplate sa)
    {
        // Slots Start0 to Start4 are filled in order: below star_count they are bright, below
        // star_max they are dark, and the rest are hidden. For example, 2 stars with a maximum of
        // 4 gives slots 0 and 1 bright, 2 and 3 dark, and 4 hidden.
        for (int j = 0; j < 5; j++)
        {
            string tagName = string.Format("StarsLevel/Start{0}", j);
            Transform t = newItem.transform.Find(tagName);
            if (t != null && sa != null)
            {
                if (sa.star_count > j)
                {
                    t.gameObject.SetActive(true);
                    t.GetComponent<UISprite>().spriteName = GlobalDef.StarSmallString;
                }
                else if (sa.star_max > j)
                {
                    t.gameObject.SetActive(true);
                    t.GetComponent<UISprite>().spriteName = GlobalDef.StarSmallDarkString;
                }
                else
                {
                    t.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 设置消耗类型。
    /// </summary>
    /// <param name="_info">兑换信息，cost_type 对应金币、钻石或道具</param>
    private void SetCostInfo(PNet.PiecesShopInfo _info)
    {


        // The cost row is shown only when cost_item_value is positive. ITEM costs take their icon
        // from the item template, gold and diamond use fixed sprite names, and any other type
        // leaves the icon name empty.
        string icon_name = string.Empty;
        Transform trCost = this.transform.FindChild("CostItem");
        if (null != trCost)
        {
            if (_info.cost_item_value > 0)
            {
                trCost.gameObject.SetActive(true);

                if (_info.cost_type == (int)PRODUCT_TYPE.ITEM)
                {
                    ItemInfoTemplate ii = GameConf.Instance.GetItemInfoTemplateByID(_info.cost_item_id);
                    icon_name = ii.m_strIcon;
                }
                else if (_info.cost_type == (int)PRODUCT_TYPE.GOLD)
                {
                    icon_name = "resource_gold";
                }
                else if (_info.cost_type == (int)PRODUCT_TYPE.DIAMOND)
                {
                    icon_name = "resource_diamond";
                }

                GameObject goIcon = trCost.Find("Icon").gameObject;
                if (null != goIcon)
                {
                    goIcon.GetComponent<UISlicedSprite>().spriteName = icon_name;
                }

                // The raw cost value is shown with no label or formatting.
                trCost.Find("Price").GetComponent<TotemUILabel>().SetText(new TotemString(_info.cost_item_value.ToString()));
            }
            else
            {
                trCost.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 点兑换按钮，发送兑换请求。
    /// </summary>
    /// <param name="go"></param>
    private void OnExchangeBtnClick(GameObject go)
    {
        // The balance is read according to the cost type; other cost types leave curCount at 0, so
        // the request is then sent only when the cost is 0 or less.
        if (m_SoulInfo.obj_id != 0)
        {
            int curCount = 0;
            if (m_SoulInfo.cost_type == (int)PRODUCT_TYPE.ITEM)
            {
                curCount = pNet.Instance.GetLocalPlayer().GetUserItemById(m_SoulInfo.cost_item_id).itemCount;
            }
            else if (m_SoulInfo.cost_type == (int)PRODUCT_TYPE.GOLD)
            {
                curCount = pNet.Instance.GetLocalPlayer().GetMoney(PRODUCT_TYPE.GOLD);
            }
            else if (m_SoulInfo.cost_type == (int)PRODUCT_TYPE.DIAMOND)
            {
                curCount = pNet.Instance.GetLocalPlayer().GetMoney(PRODUCT_TYPE.DIAMOND);
            }

            // For example, a 50-gold cost with 30 gold shows the message, while 50 gold or more
            // sends the request.
            if (curCount >= m_SoulInfo.cost_item_value)
            {
                if (null != LoadingNotify.Instance)
                {
                    // The loading indicator is shown before the request, and the panel is hidden
                    // right after sending; no response is awaited here.
                    LoadingNotify.Instance.Show(true);
                }

                // Sends the entry type, its shop index and the full cost description taken from
                // the stored entry.
                pNet.Instance.GetLocalPlayer().SoulRecruitRequest(m_SoulInfo.obj_type, m_SoulInfo.index,
                    (int)m_SoulInfo.cost_type, m_SoulInfo.cost_item_id, m_SoulInfo.cost_item_value);
                this.gameObject.SetActive(false);
            }
            else
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(10001078).GetSystemString());
            }
        }
    }

    /// <summary>
    /// 右上角叉号，关闭当前信息显示窗口。
    /// </summary>
    /// <param name="go"></param>
    private void OnCloseBtnClick(GameObject go)
    {
        this.gameObject.SetActive(false);
    }
}
