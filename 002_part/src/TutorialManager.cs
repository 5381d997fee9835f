using System.Collections.Generic;

/// <summary>
/// The battle's step-by-step tutorial: battle code checks the current step and finishes it when
/// the player has done what it asks. It is idle until it has steps.
/// </summary>
public class TutorialManager
{
    public class TutorialStepInfo
    {
        public int StepID;
        public string Description = string.Empty;
        public int Duration;
    }

    private static TutorialManager m_instance = null;
    public static TutorialManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new TutorialManager();
            }
            return m_instance;
        }
    }

    private List<TutorialStepInfo> m_steps = new List<TutorialStepInfo>();
    private int m_iCurrentStep;

    public bool IsDoingTutorial
    {
        get { return m_iCurrentStep < m_steps.Count; }
    }

    public TutorialStepInfo CurrentStep
    {
        get { return IsDoingTutorial ? m_steps[m_iCurrentStep] : null; }
    }

    public void FinshCurrentStep()
    {
        if (IsDoingTutorial)
        {
            HLog.Log("TutorialManager finished step " + m_steps[m_iCurrentStep].StepID);
            m_iCurrentStep++;
        }
    }
}
