/// <summary>
/// 图腾引导的类型
/// </summary>
public enum eTotemEventType
{
    Unknow=0,
    ///<summary>
    ///建筑进阶
    ///</summary>
    eUpgrade,
    ///<summary>
    ///领取任务奖励
    ///</summary>
    eReceiveTasks,
    ///<summary>
    ///完成任务
    ///</summary>
    eCompleteTasks,
    ///<summary>
    ///功能解锁
    ///</summary>
    eUnlockMoudle,
    ///<summary>
    ///第一次出现
    ///</summary>
    eFirstTime,
    ///<summary>
    ///循环区间
    ///</summary>
    eTimeRange,
    ///<summary>
    ///鼠标点击
    ///</summary>
    eMouseClick=11,
    //倒计时触发
    eDelayTime=12,
    /// <summary>
    /// eSoldierTalk and eScreen sit after 11 and 12 but take 9 and 10, so values 7 and 8 are never
    /// assigned; keep new members clear of 0 to 12.
    /// </summary>
    eSoldierTalk=9,
    eScreen=10,
    STANDARD_DELEGATE_TYPE_GUIDE_LEVEL_CHANGE = eUpgrade,
    STANDARD_DELEGATE_TYPE_GUIDE_TASK_OBTAIN = eReceiveTasks,
    STANDARD_DELEGATE_TYPE_GUIDE_TASK_CHANGE = eCompleteTasks,
    STANDARD_DELEGATE_TYPE_GUIDE_UNLOCK_CHANGE = eUnlockMoudle,
    STANDARD_DELEGATE_TYPE_GUIDE_SENCE_CHANGE = eScreen,
    eStartTutorial = eScreen,
    TutorialModelSpeak = eSoldierTalk,
    eMainUISoldierView = eSoldierTalk,
    eTutorialSwapPage = eMouseClick,
    eMainUIMsg = eMouseClick,
}
