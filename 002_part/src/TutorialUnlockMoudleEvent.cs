/*
 * Wraps an unlocked module ID in a guide-unlock-change TotemEvent and logs the ID.
 */
using UnityEngine;

public class TutorialUnlockMoudleEvent : TotemEvent
{
    public int nMoudleId;

    public TutorialUnlockMoudleEvent(int iMoudleId) : base(eTotemEventType.STANDARD_DELEGATE_TYPE_GUIDE_UNLOCK_CHANGE)
    {
        HLog.Log("  TutorialUnlockMoudleEvent  iMoudleId : " + iMoudleId);
        nMoudleId = iMoudleId;
    }
}
