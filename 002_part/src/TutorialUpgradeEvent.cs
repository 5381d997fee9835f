/*
 * Wraps a player level in a guide-level-change TotemEvent and logs the level when built.
 */
using UnityEngine;

public class TutorialUpgradeEvent : TotemEvent 
{
    public int nLevel;

    public TutorialUpgradeEvent(int iLevel) : base(eTotemEventType.STANDARD_DELEGATE_TYPE_GUIDE_LEVEL_CHANGE)
    {
        HLog.Log("  TutorialUpgradeEvent iLevel : " + iLevel);
        nLevel = iLevel;
    }
}
