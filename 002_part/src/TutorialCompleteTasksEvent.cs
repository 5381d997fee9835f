/*
 * Wraps a completed guide task ID in a guide-task-change TotemEvent and logs the ID.
 */
using UnityEngine;

public class TutorialCompleteTasksEvent : TotemEvent 
{
    public int nTasksId;

    public TutorialCompleteTasksEvent(int iTasksId) : base(eTotemEventType.STANDARD_DELEGATE_TYPE_GUIDE_TASK_CHANGE)
    {
        HLog.Log("  TutorialCompleteTasksEvent  iTasksId : " + iTasksId);
        nTasksId = iTasksId;
    }
}
