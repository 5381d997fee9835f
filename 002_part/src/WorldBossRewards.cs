using System.Collections.Generic;
using PNet;
using UnityEngine;

/// <summary>
/// The world boss rewards pop-up (View Popup/WorldBossRewards): the damage rewards (its
/// WorldBossDamageAward), the players ranked on the boss and the rank rewards still to take, fed by
/// WorldBossRewardsCallback.
/// </summary>
public class WorldBossRewards : MonoBehaviour
{
    private WorldBossRewardsCallback m_callback;

    void OnEnable()
    {
        m_callback = new WorldBossRewardsCallback(this);
        pNet.Instance.SetCallback(m_callback);
        InitItemList();
        InitRankRewardList();
        RefreshGetBossRankRewardBtn();
    }

    // Closed over the activities screen: its callback takes the replies again.
    void OnDisable()
    {
        GameController.Instance.GetLocalPlayer().InitActivitiesScreenCallback();
    }

    /// <summary>
    /// The damage rewards' rows, built again (as after a claim, HiccupPlayer.GetDamageRewardRespone).
    /// </summary>
    public void InitItemList()
    {
        WorldBossDamageAward damageAward = GetComponent<WorldBossDamageAward>();
        if (damageAward != null)
        {
            damageAward.InitItemList();
        }
    }

    /// <summary>
    /// The players ranked on the boss, one line each.
    /// </summary>
    public void InitRankRewardList()
    {
        string text = string.Empty;
        foreach (WorldBossPlayerInfo player in pNet.Instance.GetLocalPlayer().GetWorldBossPlayerInfoList())
        {
            text += player.name + " " + player.damage + "\n";
        }
        SetLabel("RankList", text);
    }

    /// <summary>
    /// The claim button works while a rank reward is waiting.
    /// </summary>
    public void RefreshGetBossRankRewardBtn()
    {
        Transform button = transform.FindChild("GetRewardBtn");
        if (button != null && button.GetComponent<BoxCollider>() != null)
        {
            button.GetComponent<BoxCollider>().enabled = pNet.Instance.GetLocalPlayer().GetWorldBossRankRewordList().Count > 0;
        }
    }

    private void SetLabel(string path, string text)
    {
        Transform label = transform.FindChild(path);
        if (label != null && label.GetComponent<TotemUILabel>() != null)
        {
            label.GetComponent<TotemUILabel>().SetText(new TotemString(text, Color.white));
        }
    }
}
