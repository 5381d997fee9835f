/*
 * Singleton that tracks the tutorial position as a step and small-step pair and looks up matching
 * TutorialStep entries copied from the game configuration. InitTutorialStepList must run before
 * StartTutorial, SetCurrentStep or GoToNextStep, because their lookups iterate that list. A
 * callback registered with SetNextStepCallBack is fired by GoToNextStep when a next entry is found
 * and is then cleared.
 */
using System.Collections.Generic;
using UnityEngine;

 public class uiTutorialMgr
{
	private static uiTutorialMgr m_Instance;
	/// <summary>
	/// GoToNextStep treats step MAX_TUTORIAL_STEP - 1, which is 9 by default, at small step 0 as
	/// the final position.
	/// </summary>
	public static int MAX_TUTORIAL_STEP = 10;

	public static uiTutorialMgr Instance
	{
		get
		{
			if (uiTutorialMgr.m_Instance == null)
			{
				uiTutorialMgr.m_Instance = new uiTutorialMgr();
			}
			return uiTutorialMgr.m_Instance;
		}
	}

	private List<TutorialStep> m_tutorialStepList;

	private TutorialCallback m_OnstepCallback;

	/// <summary>
	/// -1 means no position yet; both values are zero-based, matching the stored Step and SmallStep
	/// of TutorialStep.
	/// </summary>
	private int m_icurStep = -1;

	private int m_icurSmallStep = -1;

    public int mCurChoseSoldierID = 0;

	public uiTutorialMgr()
	{
	}


	public void ShowChoseSoldierScreen(int id)
	{
		this.ScreenHide(false);
	}

	public void InitTutorialStepList()
	{
		// The list is built only once, so later calls keep the first copy.
		if (this.m_tutorialStepList == null)
		{
			this.m_tutorialStepList = new List<TutorialStep>();
			for (int i = 0; i < GameConf.Instance.m_ConfTutorialTemplate.m_TutorialStepTemplate.Length; i++)
			{
				this.m_tutorialStepList.Add(GameConf.Instance.m_ConfTutorialTemplate.m_TutorialStepTemplate[i]);
			}
		}
	}

	public bool IsDoingTutorial()
	{
       return false;
	}

	public int TutorialStep
	{
		get
		{
			return this.m_icurStep;
		}
		set
		{
			this.m_icurStep = value;
		}
	}

	public int SmallTutorialStep
	{
		get
		{
			return this.m_icurSmallStep;
		}
		set
		{
			this.m_icurSmallStep = value;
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

	private void SetCurrentStep(TutorialStep step)
	{
	}

	private void processTutorialStep()
	{
	}

	public void SetCurrentStep(int curStep, int curSmallStep)
	{
		HLog.Log("Hello UI SetCurrentStep" + curStep + " small:" + curSmallStep);
		TutorialStep tutorialStep = this.FindTutorialStep(curStep, curSmallStep);
		if (tutorialStep != null)
		{
			HLog.Log("Hello UI SetCurrentStep");
			this.SetCurrentStep(tutorialStep);
			// A jump drops any pending next-step callback without calling it.
			this.m_OnstepCallback = null;
		}
		else
		{
			HLog.LogError("[devuser log]: not find aim tutorial step");
		}
	}

	public void GoToNextStep()
	{
		int icurStep = this.m_icurStep;
		int icurSmallStep = this.m_icurSmallStep;
		// Example: with the default of 10, position (9, 0) moves to (10, 0) and turns both network
		// flags off, without looking up an entry or firing the callback.
		if (icurStep == uiTutorialMgr.MAX_TUTORIAL_STEP - 1 && icurSmallStep == 0)
		{
			this.m_icurStep = uiTutorialMgr.MAX_TUTORIAL_STEP;
			this.m_icurSmallStep = 0;
			NetEventManager.Instance.IsLocal = false;
			NetEventManager.Instance.IsUseUnityNetwork = false;
			return;
		}
		TutorialStep tutorialStep = this.FindNextTutorialStep(this.m_icurStep, this.m_icurSmallStep);
		if (tutorialStep != null)
		{
			this.SetCurrentStep(tutorialStep);
			// The callback runs before being cleared, so it fires at most once, and any callback
			// it registers from inside is cleared too.
			this.OnStepChange();
			this.m_OnstepCallback = null;
		}
		else
		{
			HLog.LogError("[devuser log]: not find aim tutorial step");
		}
	}

	public void SetNextStepCallBack(TutorialCallback nextStepCallback)
	{
		this.m_OnstepCallback = nextStepCallback;
	}

	public void OnStepChange()
	{
		if (this.m_OnstepCallback != null)
		{
			this.m_OnstepCallback(new object[0]);
		}
	}

	public void StartTutorial()
	{
		// With the initial -1 and -1, only a row whose table step and small step were both 0
		// matches, since TutorialStep subtracts one; otherwise an error is logged.
		this.SetCurrentStep(this.m_icurStep, this.m_icurSmallStep);
	}

	/// <summary>
	/// Prefers the next small step within curStep, then small step 0 of the following step.
	/// Example: from (2, 3) it looks for (2, 4), then (3, 0). Both scans return the first match in
	/// list order.
	/// </summary>
	private TutorialStep FindNextTutorialStep(int curStep, int curSmallStep)
	{
		foreach (TutorialStep current in this.m_tutorialStepList)
		{
			if (current.Step == curStep && current.SmallStep == curSmallStep + 1)
			{
				return current;
			}
		}
		foreach (TutorialStep current2 in this.m_tutorialStepList)
		{
			if (current2.Step == curStep + 1 && current2.SmallStep == 0)
			{
				return current2;
			}
		}
		return null;
	}

	/// <summary>
	/// Exact match on both values; with duplicates, the earliest entry in the list wins.
	/// </summary>
	private TutorialStep FindTutorialStep(int curStep, int curSmallStep)
	{
		foreach (TutorialStep current in this.m_tutorialStepList)
		{
			if (current.Step == curStep && current.SmallStep == curSmallStep)
			{
				return current;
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

	private void ShowTrainer()
	{
	}

	private void HideTrainer()
	{
	}
}
