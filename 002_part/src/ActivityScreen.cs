using System.Collections.Generic;
using PNet;
using UnityEngine;

/// <summary>
/// The world boss and stamina activity screen (UI Root (2D)/ActivityScreen), fed by
/// ActivityCallback: the boss page with its health and damage, the stamina windows, the first
/// recharge rewards, and the start of the boss battle.
/// </summary>
public class ActivityScreen : MonoBehaviour
{
    private ActivityCallback m_callback;

    void OnEnable()
    {
        m_callback = new ActivityCallback(this);
    }

    public void InitBossPage()
    {
        ShowPage("BossPage");
    }

    public void RefreshBossHP(int hp, int total, bool refresh)
    {
        Transform bar = transform.FindChild("BossPage/HP");
        if (bar != null && bar.GetComponent<UISlider>() != null && total > 0)
        {
            bar.GetComponent<UISlider>().sliderValue = (float)hp / total;
        }
    }

    public void RefreshDamageInfo()
    {
        ShowPage("BossPage");
    }

    public void ShowStrengthPage(List<VitActInfo> vitActs)
    {
        ShowPage("StrengthPage");
    }

    public void InitRewardList(List<ItemInfo> item_list)
    {
        Transform page = transform.FindChild("RechargePage");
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
    /// The server let the player attack the world boss: the current boss's level is fought at
    /// once. pos is the star stone's bag position the request named (echoed, as PVESettlement
    /// sends it with the result); the boss is the one the server's boss info names.
    /// </summary>
    public void StartWorldBossBattle(int pos)
    {
        int bossId = pNet.Instance.GetLocalPlayer().GetWorldBossInfo().id;
        WorldBossTemplate boss = GameConf.Instance.GetWorldBossInfoByID(bossId);
        if (boss == null)
        {
            HLog.LogError("ActivityScreen: no world boss " + bossId);
            return;
        }
        GameController.Instance.LocalPlayer.CurrentLevelId = bossId;
        GameController.Instance.gamePlayMode = GamePlayMode.eGPM_WorldBoss;
        GameController.Instance.CurGameMode = GameMode.eGM_SinglePlayer;
        GameController.Instance.PreparePlayers(boss.MapID);
        uiAttachment.Instance.PreStartGame(true);
    }

    private void ShowPage(string name)
    {
        foreach (string page in new string[] { "BossPage", "StrengthPage", "RechargePage" })
        {
            Transform pageTrans = transform.FindChild(page);
            if (pageTrans != null)
            {
                pageTrans.gameObject.SetActive(page == name);
            }
        }
    }
}
