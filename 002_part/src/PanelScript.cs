/*
 * Shows the local player's energy, exploit, coins and diamonds on four labels. OnEnable finds each
 * Value child label and fills it. CommonMsg_RefreshResources rereads the same four values, so it
 * needs OnEnable to have run first.
 */
using UnityEngine;

public class PanelScript : EventMonoBehavior
{
    /// 能量
    public GameObject Energy;
    /// 功勋
    public GameObject Exploit ;
    /// 金币
    public GameObject Coin;
    /// 钻石
    public GameObject Diamond;

    TotemUILabel sEnergy;
    TotemUILabel sExploit;
    TotemUILabel sCoin;
    TotemUILabel sDiamond;

    /// <summary>
    /// The labels are looked up again on every enable. Energy shows GetPower, Exploit shows
    /// GetPerstige, Coin shows GetGolds and Diamond shows GetCredits.
    /// </summary>
    void OnEnable()
    {
        sEnergy = Energy.transform.FindChild("Value").GetComponent<TotemUILabel>();
        sExploit = Exploit.transform.FindChild("Value").GetComponent<TotemUILabel>();
        sCoin = Coin.transform.FindChild("Value").GetComponent<TotemUILabel>();
        sDiamond = Diamond.transform.FindChild("Value").GetComponent<TotemUILabel>();

        PNet.IPNetPlayer player = PNet.pNet.Instance.GetLocalPlayer();
        sEnergy.SetText(new TotemString(player.GetPower().ToString(), Color.white));
        sExploit.SetText(new TotemString(player.GetPerstige().ToString(), Color.white));
        sCoin.SetText(new TotemString(player.GetGolds().ToString(),Color.white));
        sDiamond.SetText(new TotemString(player.GetCredits().ToString(),Color.white));
    }

    //每次恢复体力后，服务器通知这里更新
    void CommonMsg_RefreshResources()
    {
        // Uses the labels cached in OnEnable; before the first enable they are null.
        HLog.LogWarning("PanelScript GotMsg CommonMsg_RefreshResources");
        PNet.IPNetPlayer player = PNet.pNet.Instance.GetLocalPlayer();
        sEnergy.SetText(new TotemString(player.GetPower().ToString(), Color.white));
        sExploit.SetText(new TotemString(player.GetPerstige().ToString(), Color.white));
        sCoin.SetText(new TotemString(player.GetGolds().ToString(), Color.white));
        sDiamond.SetText(new TotemString(player.GetCredits().ToString(), Color.white));
    }
} //end of class PanelScript
