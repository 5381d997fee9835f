/*
 * Tracks the tutorial position as a pair of big step and small step and resolves that pair to
 * TutorialStep entries loaded from GameConf. Two step lists are kept, and bIsDoingTraining decides
 * which one every lookup uses. GoToNextStep reads the stored pair, stops at the training end
 * points, and otherwise finds the following step, applies it, fires any callback registered
 * through SetNextStepCallBack, then clears that callback. One shared instance is reached through
 * Instance, and its constructor loads both lists.
 */
using System.Collections.Generic;

/// <summary>
/// 管理教程界面的ui切换
/// </summary>
public class uiNewTutorialPracticeMgr
{
    /// <summary>
    /// Created on the first read of Instance.
    /// </summary>
    private static uiNewTutorialPracticeMgr m_Instance;//唯一实例

    /// <summary>
    /// Steps used when not training, copied in config order; lookups return the first match, so
    /// that order decides between duplicate pairs.
    /// </summary>
    List<TutorialStep> m_tutorialStepList;
    /// <summary>
    /// Steps used while bIsDoingTraining is true, copied in config order from the old template.
    /// </summary>
    List<TutorialStep> m_oldtutorialStepList;

    /// <summary>
    /// Pending callback from SetNextStepCallBack; GoToNextStep fires it once and then clears it,
    /// while SetCurrentStep(int, int) clears it without firing.
    /// </summary>
    private TutorialCallback m_OnstepCallback;

    //用士兵ID表示英雄职业
    public int mCurChoseSoldierID;



    /// <summary>
    /// 当前正在做教学，而不是模拟战斗
    /// </summary>
    public bool m_bIsDoingTraining;
    public bool m_bIsDongTutorial;

    /// <summary>
    /// Because the lists are loaded here, GameConf.Instance's tutorial template must be ready
    /// before Instance is first read.
    /// </summary>
    public uiNewTutorialPracticeMgr()
    {
        InitTutorialStepList();
    }

    /// <summary>
    /// Both start at -1, so StartTutorial finds no step unless they are set first or the config has
    /// a -1 entry.
    /// </summary>
    private int m_icurStep = -1;    //大步ID
    private int m_icurSmallStep = -1;   //小部ID

    public static int MAX_TUTORIAL_STEP = 4;//教程的最大步骤数


    /// <summary>
    /// Chooses the old list for both lookups and turns on the training end checks in GoToNextStep.
    /// </summary>
    public bool bIsDoingTraining
    {
        get
        {
            return m_bIsDoingTraining;
        }
        set
        {
            m_bIsDoingTraining = value;
            HLog.Log("[dev log]: set m_bIsDoingTraining to " + m_bIsDoingTraining);
        }
    }

    public void InitTutorialStepList()
    {
        // Each list is filled only while it is still null, so repeated calls add no duplicate
        // entries and a later config change is not picked up.
        if (m_tutorialStepList == null)
        {
            m_tutorialStepList = new List<TutorialStep>();

            for (int i = 0; i < GameConf.Instance.m_ConfTutorialTemplate.m_TutorialStepTemplate.Length; i++)
            {
                m_tutorialStepList.Add(GameConf.Instance.m_ConfTutorialTemplate.m_TutorialStepTemplate[i]);
            }
        }
        if (m_oldtutorialStepList == null)
        {
            m_oldtutorialStepList = new List<TutorialStep>();
            for (int i = 0; i < GameConf.Instance.m_ConfTutorialTemplate.m_oldTutorialStepTemplate.Length; i++)
            {
                m_oldtutorialStepList.Add(GameConf.Instance.m_ConfTutorialTemplate.m_oldTutorialStepTemplate[i]);
            }
        }
    }

    public bool IsDoingTutorial()
    {
        // Answers from uiNewTutorialMgr's state.
        return uiNewTutorialMgr.Instance.IsDoingTutorial();
    }

    public void SetIsDoingTutorial(bool isDoing)
    {
        m_bIsDongTutorial = isDoing;
    }

    public static uiNewTutorialPracticeMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new uiNewTutorialPracticeMgr();
            }

            return m_Instance;
        }
    }

    public int TutorialStep
    {
        get
        {
            return m_icurStep;
        }

        set
        {
            m_icurStep = value;
        }
    }

    public int SmallTutorialStep
    {
        get
        {
            return m_icurSmallStep;
        }

        set
        {
            m_icurSmallStep = value;
        }
    }

    public void ScreenHide(bool skipMouseEvent)
    {
    }

    public void BrightScreen()
    {
    }
    public void SkipMouseEvent()
    {
    }



    /// <summary>
    /// 显示教程，新教程接口
    /// </summary>
    /// <param name="iBigStep">大步骤</param>
    /// <param name="iSmallStep">小步骤</param>
    public void ShowTutorialStep(int iBigStep, int iSmallStep)
    {
    }

    private void SetCurrentStep(TutorialStep step)
    {
    }

    /// <summary>
    /// Needs an exact match in the list chosen by bIsDoingTraining; on a match the pending callback
    /// is dropped without being called, and on a miss the callback is kept and an error is logged.
    /// </summary>
    public void SetCurrentStep(int curStep, int curSmallStep)
    {
        HLog.Log("[dev log] UI SetCurrentStep" + curStep + " small:" + curSmallStep);		//设置当前步骤
        TutorialStep step = FindTutorialStep(curStep, curSmallStep);
        if (step != null)
        {
            HLog.Log("[dev log] UI SetCurrentStep");
            SetCurrentStep(step);
            m_OnstepCallback = null;
        }
        else
        {
            HLog.LogError("[dev log]: not find aim tutorial step");
        }
    }

    void processTutorialStep()
    {
    }


    /// <summary>
    /// 进行到下个步骤
    /// </summary>
    public void GoToNextStep()
    {
        // The pair is copied first for the log lines and the end checks below.
        int curStep = this.m_icurStep;
        int curSmallStep = this.m_icurSmallStep;
        if (bIsDoingTraining)
        {
            HLog.Log("[dev log]: GoToNextStep bIsDoingTraining preStep " + curStep + ",preSmallStep " + curSmallStep);
            // In training, steps 11/3 and 2/7 end the tutorial: the seat 1 player is told only if
            // it is a TutorialPlayerController, and no next step is looked up either way.
            if (curStep == 11 && curSmallStep == 3)
            {
                TutorialPlayerController player = GameController.Instance.getPlayerBySeat(1) as TutorialPlayerController;
                if (null != player)
                {
                    player.OnTutorialEnd();
                }
                return;
            }

            if (curStep == 2 && curSmallStep == 7)
            {
                TutorialPlayerController player = GameController.Instance.getPlayerBySeat(1) as TutorialPlayerController;
                if (null != player)
                {
                    player.OnTutorialEnd();
                }
                return;
            }
        }
        else
        {
            //非教经
        }
        // The lookup uses the stored pair; on a miss an error is logged and the callback stays
        // pending.
        TutorialStep step = FindNextTutorialStep(this.m_icurStep, this.m_icurSmallStep);
        if (step != null)
        {
            SetCurrentStep(step);
            // OnStepChange runs before the callback is cleared, so a callback registered during
            // the current step fires once here.
            OnStepChange();
            m_OnstepCallback = null;
        }
        else
        {
            HLog.LogError("[dev log]: not find aim tutorial step " + curStep + ", " + curSmallStep);
        }
    }

    public void SetNextStepCallBack(TutorialCallback nextStepCallback)
    {
        HLog.Log("SetNextStepCallBack: " + nextStepCallback);
        m_OnstepCallback = nextStepCallback;
    }

    public void OnStepChange()
    {
        if (m_OnstepCallback != null)
        {
            // The callback always gets an empty argument array.
            m_OnstepCallback(new object[0]);
            HLog.Log("call m_OnstepCallback");
        }
    }

    public void StartTutorial()
    {
        HLog.Log("[dev log]:StartTutorial ");
        // Applies whatever pair the TutorialStep and SmallTutorialStep setters stored.
        SetCurrentStep(m_icurStep, m_icurSmallStep);
    }

    /// <summary>
    /// Fallback order for both lists: the next small step in the same big step, then small step 0
    /// of the next big step; for example 3/5 with no 3/6 entry goes to 4/0, and null comes back if
    /// neither exists.
    /// </summary>
    TutorialStep FindNextTutorialStep(int curStep, int curSmallStep)
    {
        if (bIsDoingTraining)
        {
            foreach (TutorialStep step in m_oldtutorialStepList)
            {
                if (step.Step == curStep && step.SmallStep == curSmallStep + 1)
                {
                    return step;
                }
            }

            foreach (TutorialStep step in m_oldtutorialStepList)
            {
                if (step.Step == curStep + 1 && step.SmallStep == 0)
                {
                    return step;
                }
            }
        }
        else
        {
            // Small step 13 of big step 2 branches by hero type; for example hero type 2 leads to
            // 2/15, and if no such entry exists the general rules below apply.
            if (curStep == 2 && curSmallStep == 13 /*13.x的系列，需要根据职业加*/)
            {
                int heroType = PNet.pNet.Instance.GetLocalPlayer().GetHeroType();
                foreach (TutorialStep step in m_tutorialStepList)
                {
                    if (step.Step == curStep && step.SmallStep == curSmallStep + heroType)
                    {
                        return step;
                    }
                }
            }

            // Small steps 14 to 16 skip ahead by three, so 15 leads to 18 and the three branches
            // stay apart.
            if (curStep == 2 && (curSmallStep >= 14 && curSmallStep <= 16))
            {
                foreach (TutorialStep step in m_tutorialStepList)
                {
                    if (step.Step == curStep && step.SmallStep == curSmallStep + 3)
                    {
                        return step;
                    }
                }
            }

            // The three branches from 17, 18 and 19 all join again at small step 20.
            if (curStep == 2 && (curSmallStep >= 17 && curSmallStep <= 19))
            {
                foreach (TutorialStep step in m_tutorialStepList)
                {
                    if (step.Step == curStep && step.SmallStep == 20)
                    {
                        return step;
                    }
                }
            }

            foreach (TutorialStep step in m_tutorialStepList)
            {
                if (step.Step == curStep && step.SmallStep == curSmallStep + 1)
                {
                    return step;
                }
            }

            foreach (TutorialStep step in m_tutorialStepList)
            {
                if (step.Step == curStep + 1 && step.SmallStep == 0)
                {
                    return step;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first entry whose pair matches exactly, or null if there is none.
    /// </summary>
    TutorialStep FindTutorialStep(int curStep, int curSmallStep)
    {
        if (bIsDoingTraining)
        {
            foreach (TutorialStep step in m_oldtutorialStepList)
            {
                if (step.Step == curStep && step.SmallStep == curSmallStep)
                {
                    return step;
                }
            }
        }
        else
        {
            foreach (TutorialStep step in m_tutorialStepList)
            {
                if (step.Step == curStep && step.SmallStep == curSmallStep)
                {
                    return step;
                }
            }
        }
        return null;
    }


    private void HideFrame()
    {
    }

    private void ShowFrame()
    {
    }

    private void SetFramePos(int x, int y, int wicth, int height, bool showAim, eTutorialUiAim aim)
    {
    }

    private void SetTrainerPos(int x, int y)
    {
    }

    private void SetTrainerContent(string title, int TrainerID, string desp, string tip, bool bShowNextStep)
    {
    }

    private void SetTipContent(string desp)
    {
    }

    private void ShowTrainer()
    {
    }

    private void HideTrainer()
    {
    }

    private void ShowTips()
    {
    }

    private void HideTips()
    {
    }
}
