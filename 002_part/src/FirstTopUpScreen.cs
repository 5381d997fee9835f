/*
 * Runs a panel that sends the player on to the recharge screen. Opening it clears the
 * first-recharge halo flag and asks the main UI, if present, to refresh its sign. It also shows
 * the shared dark background and shows the store button only when the store button state allows
 * it. Closing hides the background again.
 */
using UnityEngine;

public class FirstTopUpScreen : EventMonoBehavior
{
    void Awake()
    {
        transform.FindChild("EnterMallBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001372));
        transform.FindChild("Title/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000465));
        transform.FindChild("RewardTip").GetComponent<TotemUILabel>().SetText(new TotemString(10000475));
        transform.FindChild("RewardTip2").GetComponent<TotemUILabel>().SetText(new TotemString(10000832));
        transform.FindChild("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(10000476));
        UIEventListener.Get(transform.FindChild("EnterMallBtn").gameObject).onClick = OnEnterFirstTopUpClick;
    }


    void OnEnable()
    {
        uiAttachment.Instance.isOpenFirstRechargeHalo = false;
        if (null != RootScript.Instance && null != RootScript.Instance.m_mainUI)
        {
            MainUIScreen mainUI = RootScript.Instance.m_mainUI.GetComponent<MainUIScreen>();
            if (null != mainUI)
            {
                mainUI.IsShowFirstRechargeSign();
            }
        }

        transform.parent.FindChild("Black_Background").gameObject.SetActive(true);

        // Uses the same flag the click handler checks before opening the recharge screen.
        transform.Find("EnterMallBtn").gameObject.SetActive(uiAttachment.Instance.m_buttonStoreActiveState);
    }

    void OnEnterFirstTopUpClick(GameObject go)
    {
        if (uiAttachment.Instance.m_buttonStoreActiveState)
        {
            RootScript.Instance.RechargeScreen.SetActive(true);
            gameObject.SetActive(false);
        }

    }

    void OnDisable()
    {
        // Hides the background shown in OnEnable; both calls find it by name under the parent each
        // time.
        transform.parent.FindChild("Black_Background").gameObject.SetActive(false);
    }
}
