using System.Collections.Generic;
using PNet;
using UnityEngine;

/// <summary>
/// The activities screen (UI Root (2D)/ActivitiesScreen): one page per ACTIVITY_TYPE, each a child
/// named after its type, shown one at a time, switched by its tags. It opens on
/// GameController.CurActivityType, takes the activity replies through ActivitiesCallback and starts
/// the world boss battle.
/// </summary>
public class ActivitiesScreen : MonoBehaviour
{
    // Set when the screen opens: the first stamina reply then only refreshes the tag halos.
    public bool initVitAct;

    private ActivitiesCallback m_callback;
    private ACTIVITY_TYPE m_curType = ACTIVITY_TYPE.UNKONW;
    private List<ItemInfo> m_rechargeRewards = new List<ItemInfo>();
    private List<MallItemInfo> m_limitTimeItems = new List<MallItemInfo>();
    private List<int> m_consumeIds = new List<int>();
    // The claim buttons last clicked, greyed by the replies (SetLevelRewardBtnGray, SetLibaoBtnGray).
    private GameObject m_levelRewardBtn;
    private GameObject m_consumeGiftBtn;

    public ACTIVITY_TYPE CurType
    {
        get { return m_curType; }
    }

    // The tags (Tags/<page>, those the screen holds) switch the pages.
    void Awake()
    {
        foreach (Transform tag in transform.FindChild("Tags"))
        {
            UIEventListener.Get(tag.gameObject).onClick = OnTagClick;
        }
        InitBossPage();
        UIEventListener.Get(transform.FindChild(ACTIVITY_TYPE.DAILY_FIRST_RECHARGE + "/GetBtn").gameObject).onClick = OnGetRechargeRewardClick;
    }

    void OnEnable()
    {
        initVitAct = true;
        InitCallback();
        // The stamina windows: the first reply keeps them (uiAttachment.Vitacts) for the stamina page.
        pNet.Instance.SendVitActRequest();
        ShowTagsHalo(GameController.Instance.CurActivityType);
        RefreshResourceValue(m_curType);
        if (m_curType == ACTIVITY_TYPE.BOSS)
        {
            pNet.Instance.SendWorldBossHPRequest();     // opened at the boss page: its health, as its tag asks for it
        }
    }

    /// <summary>
    /// The boss page's buttons: the normal and strong attacks, the star-stone shop and the damage rewards.
    /// </summary>
    private void InitBossPage()
    {
        UIEventListener.Get(transform.FindChild(ACTIVITY_TYPE.BOSS + "/NormalBtn").gameObject).onClick = OnNormalAttackClick;
        UIEventListener.Get(transform.FindChild(ACTIVITY_TYPE.BOSS + "/CriticalBtn").gameObject).onClick = OnCriticalAttackClick;
        UIEventListener.Get(transform.FindChild(ACTIVITY_TYPE.BOSS + "/StarStoneBtn").gameObject).onClick = OnStarStoneShopClick;
        UIEventListener.Get(transform.FindChild(ACTIVITY_TYPE.BOSS + "/RewardBtn").gameObject).onClick = OnDamageRewardsClick;
        transform.FindChild("Tags/" + ACTIVITY_TYPE.BOSS + "/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001106));
        transform.FindChild(ACTIVITY_TYPE.BOSS + "/NormalBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001167));
        transform.FindChild(ACTIVITY_TYPE.BOSS + "/CriticalBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001166));
        transform.FindChild(ACTIVITY_TYPE.BOSS + "/StarStoneBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001140));
        transform.FindChild(ACTIVITY_TYPE.BOSS + "/RewardBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001210));
    }

    private void OnNormalAttackClick(GameObject go)
    {
        AttackBoss(0);
    }

    private void OnCriticalAttackClick(GameObject go)
    {
        AttackBoss(1);
    }

    /// <summary>
    /// Asks to fight the world boss with the star stones of the bag (their position, as
    /// PVESettlement reports it); the reply starts the battle (StartWorldBossBattle) or tells why not.
    /// The strong attack (1) is the battle's critical one (uiAttachment.bHuiXin, its damage multiplied).
    /// </summary>
    private void AttackBoss(byte type)
    {
        uiAttachment.Instance.bHuiXin = type == 1;
        IPNetPlayer local = pNet.Instance.GetLocalPlayer();
        pNet.Instance.SendWorldBossStartBattleRequest(type, local.GetUserItemById(local.GetStarStoneId()).itemPos);
        LoadingNotify.Instance.Show(true);
    }

    private void OnStarStoneShopClick(GameObject go)
    {
        GameObject.Find("View Popup").transform.Find("StarStoneShopScreen").gameObject.SetActive(true);
    }

    private void OnDamageRewardsClick(GameObject go)
    {
        GameObject.Find("View Popup").transform.Find("WorldBossRewards").gameObject.SetActive(true);
    }

    private void ShowStarStoneCount()
    {
        IPNetPlayer local = pNet.Instance.GetLocalPlayer();
        SetPageLabel(ACTIVITY_TYPE.BOSS, "StarStone", new TotemString(10001176).GetSystemString() + local.GetUserItemById(local.GetStarStoneId()).itemCount);
    }

    public void InitCallback()
    {
        m_callback = new ActivitiesCallback(this);
    }

    /// <summary>
    /// Shows the page of the type and marks its tag.
    /// </summary>
    public void ShowTagsHalo(ACTIVITY_TYPE type)
    {
        m_curType = type;
        foreach (ACTIVITY_TYPE page in System.Enum.GetValues(typeof(ACTIVITY_TYPE)))
        {
            Transform pageTrans = transform.FindChild(page.ToString());
            if (pageTrans != null)
            {
                pageTrans.gameObject.SetActive(page == type);
            }
        }
    }

    public void RefreshResourceValue(ACTIVITY_TYPE type)
    {
        if (ResourceScript.Instance != null)
        {
            ResourceScript.Instance.Refresh();
        }
        if (type == ACTIVITY_TYPE.STRENGTH)
        {
            ShowStrengthTime();
        }
        else if (type == ACTIVITY_TYPE.BOSS)
        {
            ShowStarStoneCount();
        }
    }

    public void ShowStrengthPage(List<VitActInfo> vitActs)
    {
        ShowTagsHalo(ACTIVITY_TYPE.STRENGTH);
        ShowStrengthTime();
    }

    /// <summary>
    /// Lists the stamina windows of the day, one row each (Item_<i>) with its hours, marked when already
    /// taken, and its GetBtn that asks for the window's stamina (the server answers whether it is open).
    /// </summary>
    public void ShowStrengthTime()
    {
        for (int i = 0; i < uiAttachment.Instance.Vitacts.Count; i++)
        {
            VitActInfo act = uiAttachment.Instance.Vitacts[i];
            bool taken = uiAttachment.Instance.Strength_get_or_not.ContainsKey(act.Id);
            SetPageLabel(ACTIVITY_TYPE.STRENGTH, "Item_" + i + "/Time", act.BeginTime + ":00-" + act.EndTime + ":00" + (taken ? " *" : string.Empty));
            UIEventListener.Get(transform.FindChild(ACTIVITY_TYPE.STRENGTH + "/Item_" + i + "/GetBtn").gameObject).onClick = OnGetStrengthClick;
        }
    }

    private void OnGetStrengthClick(GameObject go)
    {
        string row = go.transform.parent.name;
        pNet.Instance.SendVitActGetRequest(uiAttachment.Instance.Vitacts[int.Parse(row.Substring(row.IndexOf("Item_") + 5))].Id);
    }

    /// <summary>
    /// A tag shows its page, with the page's data: the stamina windows, the daily first recharge's rewards, the level
    /// rewards, the consume gifts and the diamonds spent, the reward mails, the limited-time gifts (the mall's list of
    /// PNET_ACTION_MALL_STONE, which PNetCallback hands to InitLimitTime).
    /// </summary>
    private void OnTagClick(GameObject go)
    {
        ACTIVITY_TYPE type = (ACTIVITY_TYPE)System.Enum.Parse(typeof(ACTIVITY_TYPE), go.name);
        ShowTagsHalo(type);
        RefreshResourceValue(type);
        if (type == ACTIVITY_TYPE.DAILY_FIRST_RECHARGE)
        {
            pNet.Instance.SendDailyFirstRechargeRequest();
            SetGetRechargeRewardBtnState();
        }
        else if (type == ACTIVITY_TYPE.BOSS)
        {
            // The boss's health comes with the reply (ActivitiesCallback, RefreshBossHP).
            LoadingNotify.Instance.Show(true);
            pNet.Instance.SendWorldBossHPRequest();
        }
        else if (type == ACTIVITY_TYPE.LEVEL_REWARD)
        {
            InitLevelRewardList();
        }
        else if (type == ACTIVITY_TYPE.TOTAL_COST)
        {
            InitConsumeGiftList();
            LoadingNotify.Instance.Show(true);
            pNet.Instance.SendConsumeInfoRequest();
        }
        else if (type == ACTIVITY_TYPE.GETREWARD)
        {
            uiMailMgr.Instance.InitMailList();
            AsyncInitRewardList();
        }
        else if (type == ACTIVITY_TYPE.LIMIT_TIME_LIBAO)
        {
            LoadingNotify.Instance.Show(true);
            pNet.Instance.SendMallItemListRequest(3, false);
        }
    }

    /// <summary>
    /// The level rewards (pNet's list, asked at login): a row each (Item_<i>) with its level and gift, its GetBtn asking
    /// for it; the reply (ActivitiesCallback) greys the button or tells why not.
    /// </summary>
    private void InitLevelRewardList()
    {
        List<LevelRewardInfo> rewards = pNet.Instance.GetLocalPlayer().GetLevelRewardList();
        for (int i = 0; i < rewards.Count; i++)
        {
            SetPageLabel(ACTIVITY_TYPE.LEVEL_REWARD, "Item_" + i + "/Level", "Lv." + rewards[i].level);
            SetPageLabel(ACTIVITY_TYPE.LEVEL_REWARD, "Item_" + i + "/Name", GiftName(rewards[i].id));
            InitGetBtn(ACTIVITY_TYPE.LEVEL_REWARD, i, OnGetLevelRewardClick);
        }
        ShowRows(ACTIVITY_TYPE.LEVEL_REWARD, rewards.Count);
    }

    private void OnGetLevelRewardClick(GameObject go)
    {
        m_levelRewardBtn = go;
        LoadingNotify.Instance.Show(true);
        pNet.Instance.SendLevelRewardRequest(pNet.Instance.GetLocalPlayer().GetLevelRewardList()[RowIndex(go)].level);
    }

    /// <summary>
    /// The consume gifts (pNet's list of this page's type, asked at login): a row each with its gift and the diamonds to
    /// spend, its GetBtn asking for it; the reply (FINISHED_COMMERCIAL_REWARD_MESSAGE) greys the button.
    /// </summary>
    private void InitConsumeGiftList()
    {
        List<GiftInfo> gifts = pNet.Instance.GetLocalPlayer().GetConsumeGiftList((int)ACTIVITY_TYPE.TOTAL_COST);
        for (int i = 0; i < gifts.Count; i++)
        {
            SetPageLabel(ACTIVITY_TYPE.TOTAL_COST, "Item_" + i + "/Name", GiftName(gifts[i].gift_id));
            SetPageLabel(ACTIVITY_TYPE.TOTAL_COST, "Item_" + i + "/Count", gifts[i].count.ToString());
            InitGetBtn(ACTIVITY_TYPE.TOTAL_COST, i, OnGetConsumeGiftClick);
        }
        ShowRows(ACTIVITY_TYPE.TOTAL_COST, gifts.Count);
    }

    private void OnGetConsumeGiftClick(GameObject go)
    {
        GiftInfo gift = pNet.Instance.GetLocalPlayer().GetConsumeGiftList((int)ACTIVITY_TYPE.TOTAL_COST)[RowIndex(go)];
        m_consumeGiftBtn = go;
        LoadingNotify.Instance.Show(true);
        pNet.Instance.SendGetConsumeGiftRequest(gift.type, gift.count);
    }

    /// <summary>
    /// The daily first recharge's reward: the reply goes to HiccupPlayer.ShowDailyRechargeReward.
    /// </summary>
    private void OnGetRechargeRewardClick(GameObject go)
    {
        pNet.Instance.SendDailyFirstRechargeRewardRequest();
    }

    /// <summary>
    /// A reward mail's attachment, asked for as the mailbox asks (its collider off until the list is made again).
    /// </summary>
    private void OnGetMailRewardClick(GameObject go)
    {
        HiccupMailInfo mail = uiMailMgr.Instance.RewardMailList[RowIndex(go)];
        go.GetComponent<BoxCollider>().enabled = false;
        LoadingNotify.Instance.Show(true);
        pNet.Instance.GetMailItemRequest(mail.mailHash, mail.mailType);
    }

    private string GiftName(int giftId)
    {
        GiftTemplate gift = GameConf.Instance.GetGiftTemplateByID(giftId);
        return gift != null ? new TotemString(gift.m_NameID).GetSystemString() : string.Empty;
    }

    // The row's index, from its name (Item_<i>).
    private int RowIndex(GameObject go)
    {
        string row = go.transform.parent.name;
        return int.Parse(row.Substring(row.IndexOf("Item_") + 5));
    }

    private void InitGetBtn(ACTIVITY_TYPE page, int i, UIEventListener.VoidDelegate onClick)
    {
        Transform button = transform.FindChild(page + "/Item_" + i + "/GetBtn");
        UIEventListener.Get(button.gameObject).onClick = onClick;
        if (button.GetComponent<BoxCollider>().enabled)
        {
            button.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000375));
        }
    }

    // Shows the page's first count rows, hides the others.
    private void ShowRows(ACTIVITY_TYPE page, int count)
    {
        foreach (Transform row in transform.FindChild(page.ToString()))
        {
            if (row.name.StartsWith("Item_"))
            {
                row.gameObject.SetActive(int.Parse(row.name.Substring(5)) < count);
            }
        }
    }

    // A claimed row's button: greyed, its collider off.
    private void SetClaimed(GameObject button)
    {
        if (button != null)
        {
            button.GetComponent<BoxCollider>().enabled = false;
            button.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000376));
        }
    }

    public void RefreshBossHP(int hp, int total, bool refresh)
    {
        Transform bar = transform.FindChild(ACTIVITY_TYPE.BOSS + "/HP");
        if (bar != null && bar.GetComponent<UISlider>() != null && total > 0)
        {
            bar.GetComponent<UISlider>().sliderValue = (float)hp / total;
        }
        SetPageLabel(ACTIVITY_TYPE.BOSS, "HPValue", hp + "/" + total);
    }

    public void InitDamagePalyers()
    {
        ShowTagsHalo(ACTIVITY_TYPE.BOSS);
    }

    /// <summary>
    /// The server let the player attack the world boss: the current boss's level is fought at
    /// once. pos is the star stone's bag position the request named (echoed, as PVESettlement
    /// sends it with the result); the boss is the one the server's boss info names. The bag is asked
    /// for again: the star stones the attack used are gone from it.
    /// </summary>
    public void StartWorldBossBattle(int pos)
    {
        pNet.Instance.GetLocalPlayer().GetUserItemInfo();
        int bossId = pNet.Instance.GetLocalPlayer().GetWorldBossInfo().id;
        WorldBossTemplate boss = GameConf.Instance.GetWorldBossInfoByID(bossId);
        if (boss == null)
        {
            HLog.LogError("ActivitiesScreen: no world boss " + bossId);
            return;
        }
        GameController.Instance.LocalPlayer.CurrentLevelId = bossId;
        GameController.Instance.gamePlayMode = GamePlayMode.eGPM_WorldBoss;
        GameController.Instance.CurGameMode = GameMode.eGM_SinglePlayer;
        GameController.Instance.PreparePlayers(boss.MapID);
        uiAttachment.Instance.PreStartGame(true);
    }

    /// <summary>
    /// The consume info (diamonds spent, diamonds topped up, as MallScreen reads it): the diamonds spent.
    /// </summary>
    public void ConsumeCallback(List<int> msgIds)
    {
        m_consumeIds = msgIds;
        SetPageLabel(ACTIVITY_TYPE.TOTAL_COST, "Value", new TotemString(10000720).GetSystemString() + m_consumeIds[0]);
    }

    public void SetLevelRewardBtnGray()
    {
        SetClaimed(m_levelRewardBtn);
    }

    // The consume gift claimed (its reply is FINISHED_COMMERCIAL_REWARD_MESSAGE).
    public void SetLibaoBtnGray()
    {
        SetClaimed(m_consumeGiftBtn);
    }

    public void InitExcahngeShopBtn()
    {
        SetButtonEnabled(ACTIVITY_TYPE.BOSS, true);
    }

    public void InitRechargeRewardList(List<ItemInfo> item_list)
    {
        m_rechargeRewards = item_list;
        Transform page = transform.FindChild(ACTIVITY_TYPE.DAILY_FIRST_RECHARGE.ToString());
        for (int i = 0; page != null && i < item_list.Count; i++)
        {
            Transform item = page.FindChild("Item_" + i);
            if (item != null)
            {
                uiAttachment.Instance.InitRewardItem(item.gameObject, item_list[i]);
            }
        }
    }

    /// <summary>
    /// The first-recharge reward can be taken once the player has recharged and not yet taken it.
    /// </summary>
    public void SetGetRechargeRewardBtnState()
    {
        LimitInfo info = pNet.Instance.GetLocalPlayer().GetPlayerLimitInfo((int)LIMIT_TYPE.LIMIT_FIRST_RECHARGE_TYPE, 0);
        SetButtonEnabled(ACTIVITY_TYPE.DAILY_FIRST_RECHARGE, info.cur_limit_value == (int)FIRST_RECHARGE_USED_FLAG.FLAG_HAVE_GOT_FIRST_RECHARGE_VIP);
    }

    public void RechageCallback()
    {
        SetGetRechargeRewardBtnState();
        RefreshResourceValue(m_curType);
    }

    /// <summary>
    /// The reward mails (uiMailMgr's RewardMailList: system mails with attachments, public rewards): a row each with its
    /// title and content, its GetBtn asking for the attachment; made again when a mail's attachment is taken.
    /// </summary>
    public void AsyncInitRewardList()
    {
        ShowTagsHalo(ACTIVITY_TYPE.GETREWARD);
        List<HiccupMailInfo> mails = uiMailMgr.Instance.RewardMailList;
        for (int i = 0; i < mails.Count; i++)
        {
            SetPageLabel(ACTIVITY_TYPE.GETREWARD, "Item_" + i + "/Title", mails[i].mailTitle);
            SetPageLabel(ACTIVITY_TYPE.GETREWARD, "Item_" + i + "/Content", mails[i].mailContent);
            transform.FindChild(ACTIVITY_TYPE.GETREWARD + "/Item_" + i + "/GetBtn").GetComponent<BoxCollider>().enabled = true;
            InitGetBtn(ACTIVITY_TYPE.GETREWARD, i, OnGetMailRewardClick);
        }
        ShowRows(ACTIVITY_TYPE.GETREWARD, mails.Count);
    }

    public void NotifyMailAttachResult(List<GameRewardInfo> rewards)
    {
        ShowRewards(rewards);
    }

    public void NotifyMailGiftBagResult(List<GameRewardInfo> rewards)
    {
        ShowRewards(rewards);
    }

    public void GetRewardSuccess()
    {
        RefreshResourceValue(m_curType);
    }

    public void InitLimitTime(List<MallItemInfo> items)
    {
        m_limitTimeItems = items;
        SetPageLabel(ACTIVITY_TYPE.LIMIT_TIME_LIBAO, "Count", m_limitTimeItems.Count.ToString());
        for (int i = 0; i < items.Count; i++)
        {
            SetPageLabel(ACTIVITY_TYPE.LIMIT_TIME_LIBAO, "Item_" + i + "/Label", items[i].item_cnt.ToString());
            SetPageLabel(ACTIVITY_TYPE.LIMIT_TIME_LIBAO, "Item_" + i + "/Price", items[i].money_value.ToString());
        }
        ShowRows(ACTIVITY_TYPE.LIMIT_TIME_LIBAO, items.Count);
    }

    // A mail's attachments: the gain of each (item_offset, as pNet works it out for display) and its name.
    private void ShowRewards(List<GameRewardInfo> rewards)
    {
        foreach (GameRewardInfo reward in rewards)
        {
            NotifyScreen.Instance.ShowMessage("+" + reward.item_offset + " " + GetRewardName(reward), Color.green);
        }
    }

    // Named as MailBoxScreen names a mail's rewards: gold, diamonds and energy by their texts, equipment, an item
    // or a soldier by its template's name; a kind it doesn't name stays unnamed.
    private string GetRewardName(GameRewardInfo reward)
    {
        int text_id = 0;
        switch (reward.reward_type)
        {
            case PRODUCT_TYPE.MONEY_GOLD: text_id = 10000157; break;
            case PRODUCT_TYPE.MONEY_DIAMOND: text_id = 10000158; break;
            case PRODUCT_TYPE.MONEY_POWER: text_id = 10000162; break;
            case PRODUCT_TYPE.OBJECT_ITEM:
                if (reward.item_type == 3)
                {
                    EquipEnhanceTemplate enhance = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(reward.reward_id);
                    EquipTemplate equip = enhance != null ? GameConf.Instance.GetEquipTemplateByEquipClassID(enhance.equipClassID) : null;
                    text_id = equip != null ? equip.equipNameID : 0;
                }
                else
                {
                    ItemInfoTemplate item = GameConf.Instance.GetItemInfoTemplateByID(reward.reward_id);
                    text_id = item != null ? item.m_ItemName_ID : 0;
                }
                break;
            case PRODUCT_TYPE.OBJECT_SOLDIER:
                SoldierBaseAttributeTemplate soldier = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(reward.reward_id);
                text_id = soldier != null ? soldier.soldier_name_ID : 0;
                break;
        }
        return text_id != 0 ? GameConf.Instance.GetRandomTextByID(text_id) : string.Empty;
    }

    private void SetPageLabel(ACTIVITY_TYPE page, string name, string text)
    {
        Transform label = transform.FindChild(page + "/" + name);
        if (label != null && label.GetComponent<TotemUILabel>() != null)
        {
            label.GetComponent<TotemUILabel>().SetText(new TotemString(text, Color.white));
        }
    }

    private void SetButtonEnabled(ACTIVITY_TYPE page, bool enabled)
    {
        Transform button = transform.FindChild(page + "/GetBtn");
        if (button != null && button.GetComponent<BoxCollider>() != null)
        {
            button.GetComponent<BoxCollider>().enabled = enabled;
        }
    }
}
