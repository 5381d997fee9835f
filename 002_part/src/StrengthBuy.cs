/*
 * Strength-purchase popup. Awake sets the fixed labels and wires the close and buy buttons.
 * OnEnable refreshes the purchase count and cost each time the popup is shown. The buy button
 * sends a BuyStrengthRequest with the sheet2 field, and close hides the popup.
 */
using UnityEngine;


class StrengthBuy : EventMonoBehavior
{
    private int sheet2;
    void Awake()
    {
        transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000672, Color.blue));
        transform.FindChild("sheet2/button/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000471));
        // The cost is set here and again in RefreshBuyInfo, so a change to strength_cost shows up
        // the next time the popup is enabled.
        transform.FindChild("sheet2/Cost/Label").GetComponent<TotemUILabel>().SetText(new TotemString(uiAttachment.Instance.strength_cost.ToString()));
        UIEventListener.Get(transform.FindChild("Close").gameObject).onClick = OnCloseClick;
        UIEventListener.Get(transform.FindChild("sheet2/button").gameObject).onClick = OnSheet2Click;
    }

    void OnEnable()
    {
        RefreshBuyInfo();
    }

    public void RefreshBuyInfo()
    {
        // The count is prefixed with "X" and shown in green. For example, a count of 3 shows "X3".
        transform.FindChild("sheet2/Label").GetComponent<TotemUILabel>().SetText(new TotemString("X" + PNet.pNet.Instance.GetBuyStrengthCount(), Color.green));
        transform.FindChild("sheet2/Cost/Label").GetComponent<TotemUILabel>().SetText(new TotemString(uiAttachment.Instance.strength_cost.ToString()));
    }

    void OnSheet2Click(GameObject go)
    {
        PNet.pNet.Instance.BuyStrengthRequest((short)sheet2);
    }


    void OnCloseClick(GameObject go)
    {
        gameObject.SetActive(false);
    }

}
