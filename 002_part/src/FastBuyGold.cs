/*
 * Runs a quick gold purchase panel. Awake sets the fixed labels and wires the close and buy
 * buttons. OnEnable calls RefreshBuyInfo, so each time the panel is shown it reads the player's
 * used purchase count and fills in the gold reward, diamond cost and remaining count.
 * OnBuyGoldClick sends the request for the next purchase and clears GoldCanBuy, so repeat clicks
 * send nothing until RefreshBuyInfo runs again and sets it back to true.
 */
using UnityEngine;
using PNet;

internal class FastBuyGold : EventMonoBehavior
{
    /// <summary>
    /// Gold given and diamonds charged for the purchase on display; OnBuyGoldClick checks the
    /// player's diamonds against currentCostDiamond.
    /// </summary>
    private int currentBuyGoldNum;
    private int currentCostDiamond;
    public bool GoldCanBuy = true;
    private void Awake()
    {
        transform.FindChild("Title")     .GetComponent<TotemUILabel>().SetText(new TotemString(10001301, Color.blue));
        transform.FindChild("Tips/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001353, Color.yellow));
        transform.FindChild("BuyPanel/button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000471));
        UIEventListener.Get(transform.FindChild("Close").gameObject).onClick = OnCloseClick;
        UIEventListener.Get(transform.FindChild("BuyPanel/button").gameObject).onClick = OnBuyGoldClick;
    }

    private void OnEnable()
    {
        RefreshBuyInfo();
    }

    /// <summary>
    /// 购买次数
    /// 本次可购金币/消耗钻石
    /// </summary>
    public void RefreshBuyInfo()
    {
        int fastBuyGoldMaxTimes = pNet.Instance.GetFastBuyGoldMaxTimes();

        // The next purchase number is the used count plus one, so with 3 purchases used, this asks
        // for the reward and cost of purchase 4.
        short value = (short)(pNet.Instance.GetLocalPlayer().GetPlayerLimitInfo((ushort)PLAYER_LIMIT.PLAYER_LIMIT_FREQ_GOLD_TIMES,0).cur_limit_value + 1);
        // Past the maximum, the panel shows the last allowed purchase's numbers and greys the
        // button; disabling its collider stops it from receiving clicks.
        if (value > pNet.Instance.GetFastBuyGoldMaxTimes())
        {
            currentBuyGoldNum = pNet.Instance.GetLocalPlayer().GetFastBuyGoldRewardByTimes((short)pNet.Instance.GetFastBuyGoldMaxTimes());
            currentCostDiamond = pNet.Instance.GetLocalPlayer().GetFastBuyGoldCostByTimes((short)pNet.Instance.GetFastBuyGoldMaxTimes());

            transform.FindChild("BuyPanel/button").GetComponent<BoxCollider>().enabled = false;
            transform.FindChild("BuyPanel/button/BG").GetComponent<UISprite>().spriteName = "btn_grey_small";
        }
        else
        {
            transform.FindChild("BuyPanel/button").GetComponent<BoxCollider>().enabled = true;
            transform.FindChild("BuyPanel/button/BG").GetComponent<UISprite>().spriteName = "btn_green_small";
            currentBuyGoldNum = pNet.Instance.GetLocalPlayer().GetFastBuyGoldRewardByTimes(value);
            currentCostDiamond = pNet.Instance.GetLocalPlayer().GetFastBuyGoldCostByTimes(value);
        }
        // Remaining is max minus value plus one: with max 10 and value 4, it shows 7/10.
        transform.FindChild("Tips/RemainingTimes").GetComponent<TotemUILabel>().SetText(((fastBuyGoldMaxTimes - value + 1)).ToString() + "/" + fastBuyGoldMaxTimes.ToString());
        transform.FindChild ("BuyPanel/Cost/Label").GetComponent<TotemUILabel>().SetText(new TotemString(currentCostDiamond.ToString(),Color.white));
        transform.FindChild ("BuyPanel/Num").GetComponent<TotemUILabel>().SetText(new TotemString("X" + currentBuyGoldNum.ToString(), Color.green));
        // Re-arms the guard that OnBuyGoldClick clears after sending a request.
        GoldCanBuy = true;
    }
  

    private void OnBuyGoldClick(GameObject go)
    {
        // Without enough diamonds, the mall opens instead and no request is sent.
        if (pNet.Instance.GetLocalPlayer().GetMoney(PRODUCT_TYPE.PRODUCT_TYPE_DIAMOND) < currentCostDiamond)
        {
            uiAttachment.Instance.ToMall();
            return;
        }

        if (GoldCanBuy == true)
        {
            GoldCanBuy = false;
            // The purchase number is recomputed from the current limit info rather than cached,
            // and the loading notice stays up while the reply is awaited.
            pNet.Instance.SendFastBuyGoldRequest((short)(pNet.Instance.GetLocalPlayer().GetPlayerLimitInfo((ushort)PLAYER_LIMIT.PLAYER_LIMIT_FREQ_GOLD_TIMES, 0).cur_limit_value + 1));
            if (LoadingNotify.Instance != null) 
            {
                LoadingNotify.Instance.Show(true);
            }
        }
    }

    private void OnCloseClick(GameObject go)
    {
        gameObject.SetActive(false);
    }

}
