/*
 * Registers itself as the pNet singleton's callback when built, then forwards each bind-status
 * result code to the settings screen before the base handling runs.
 */
using UnityEngine;
using PNet;

/// <summary>
///  这是pnet的工具类，游戏里的回调会从这里走到游戏业务层
/// </summary>
class SettingScreenCallBack : PNetCallback
{
    private SettingScreen m_screen;

	public SettingScreenCallBack(SettingScreen screen) 
    {
        m_screen = screen;
        PNet.pNet.Instance.SetCallback(this);
    }

    
    public override void NotifyActionResult(PNet.IPNetAction action, PNet.pNetResult rst)
    {
        if (action.GetActionType() == PNet.pNetActionType.BIND_STATUS)
        {
            int rstCode = (int)action.GetActionData();
            // Unity's object check skips forwarding once the screen is null or destroyed.
            if (m_screen)
            {
                m_screen.BindResult(rstCode, 3);
            }
        }

        base.NotifyActionResult(action, rst);
    }

}
