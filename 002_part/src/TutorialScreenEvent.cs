/*
 * Wraps a screen ID in a guide-scene-change TotemEvent and logs the ID when built.
 */
using UnityEngine;

public class TutorialScreenEvent : TotemEvent
{
    public int nScreenId;

    public TutorialScreenEvent(int iScreenId) : base(eTotemEventType.STANDARD_DELEGATE_TYPE_GUIDE_SENCE_CHANGE)
    {
        HLog.Log("  TutorialScreenEvent iScreenId : " + iScreenId);
        nScreenId = iScreenId;
    }
}
