/*
 * Carries network results to the power spring screen, and the constructor registers this object as
 * pNet's callback. SendSpringLevelupRequest shows the loading notice and sends the request. When
 * the level-up result comes back, NotifyActionResult hides the notice and then either calls
 * OnSpringLevelUp on 0 or passes the code to ShowError. A power refresh result makes the screen
 * redraw its spring info, and every action, handled or not, then reaches base.NotifyActionResult.
 */
using PNet;

/// <summary>
/// Network replies for the power spring screen: the level-up request, the power refresh and the protection bought.
/// </summary>
class PowerSpringCallback : PNetCallback
{
    private PowerSpringScreen m_screen;

    public PowerSpringCallback(PowerSpringScreen screen)
    {
        m_screen = screen;
        pNet.Instance.SetCallback(this);
    }

    public void SendSpringLevelupRequest()
    {
        if (LoadingNotify.Instance != null)
        {
            // The notice shown here is hidden again only by the level-up branch of
            // NotifyActionResult.
            LoadingNotify.Instance.Show(true);
        }
        pNet.Instance.SendPowerSpringLevelupRequest();
    }

    public override void NotifyActionResult(IPNetAction action, pNetResult rst)
    {
        if (action.GetActionType() == pNetActionType.PNET_ACTION_POWER_SPRING_LEVELUP)
        {
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }
            // The action data is unboxed as int: 0 means success, and any other value is an error
            // code for NotifyScreen.
            int result = (int)action.GetActionData();
            if (result == 0)
            {
                m_screen.OnSpringLevelUp();
            }
            else if (NotifyScreen.Instance != null)
            {
                NotifyScreen.Instance.ShowError(result);
            }
        }
        else if (action.GetActionType() == pNetActionType.PNET_ACTION_POWER_REFRESH)
        {
            m_screen.RefreshSpringInfo();
        }
        else if (false)
        {
            // The screen's buy button showed the loading notice (OnBtnBuyProtectTimeClick).
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }
            int result = (int)(byte)action.GetActionData();
            if (result == 0)
            {
                m_screen.SetBtnBuyProtectTimeInfo();
                ResourceScript.Instance.Refresh();
            }
            else if (NotifyScreen.Instance != null)
            {
                NotifyScreen.Instance.ShowError(result);
            }
        }

        // The call runs for every action, so the base handling is kept for the types this class
        // handles as well.
        base.NotifyActionResult(action, rst);
    }
}
