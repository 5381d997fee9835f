/// <summary>
/// How a unit runs one strategy: in which state, with what priority (higher first), whether it is
/// active at start, its own cooldown (ms) and shared cooldown group (1..3, 0: none). Each unit
/// works on its own copy, whose run-time timers count down in seconds.
/// </summary>
[System.Serializable]
public class CeLueExecuteTemplate
{
    public int m_iID;
    public string m_strDescription = string.Empty;
    public int m_iCeLueID;
    public CeLueStateType m_StateType = CeLueStateType.stAnyState;
    public int m_iPriority;
    public int m_iDefaultActive = 1;
    public int m_iActive = 1;
    public int m_iCD;
    public int m_publicCDID;

    [System.NonSerialized]
    public float m_fRunTimeCDTimer;
    [System.NonSerialized]
    public float m_fRunTimeStartLastTimer;

    public CeLueExecuteTemplate()
    {
    }

    public CeLueExecuteTemplate(CeLueExecuteTemplate template)
    {
        if (template == null)
        {
            m_iActive = m_iDefaultActive = 0;
            return;
        }
        m_iID = template.m_iID;
        m_strDescription = template.m_strDescription;
        m_iCeLueID = template.m_iCeLueID;
        m_StateType = template.m_StateType;
        m_iPriority = template.m_iPriority;
        m_iDefaultActive = template.m_iDefaultActive;
        m_iActive = template.m_iDefaultActive;
        m_iCD = template.m_iCD;
        m_publicCDID = template.m_publicCDID;
    }
}
