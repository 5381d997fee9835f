/*
 * Wraps a received guide task ID in a guide-task-obtain TotemEvent and logs the ID.
 */
using UnityEngine;

public class TutorialReceiveTasksEvent : TotemEvent 
{
    public int nTasksId;

    public TutorialReceiveTasksEvent(int iTasksId) : base(eTotemEventType.STANDARD_DELEGATE_TYPE_GUIDE_TASK_OBTAIN)
    {
        HLog.Log("  TutorialReceiveTasksEvent  iTasksId : " + iTasksId);
        nTasksId = iTasksId;
    }
}
