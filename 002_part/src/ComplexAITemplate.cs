/// <summary>
/// A unit's AI: its strategies (CeLueExecuteTemplate ids, 0: empty slot), its message handlers
/// (OnCeLueMessageItemTemplate ids), how often it thinks (ms) and the three shared cooldowns (ms).
/// </summary>
[System.Serializable]
public class ComplexAITemplate
{
    public int m_iID;
    public int m_iThinkTime = 500;
    public int[] m_iPublicCDs = new int[3];
    public int[] m_CeLueExecuteID = new int[10];
    public int[] m_OnMessageID = new int[10];

    public ComplexAITemplate()
    {
    }

    /// <summary>
    /// A deep copy: the id arrays are copied, so filling the copy leaves the template alone.
    /// </summary>
    public ComplexAITemplate(ComplexAITemplate template)
    {
        m_iID = template.m_iID;
        m_iThinkTime = template.m_iThinkTime;
        m_iPublicCDs = (int[])template.m_iPublicCDs.Clone();
        m_CeLueExecuteID = (int[])template.m_CeLueExecuteID.Clone();
        m_OnMessageID = (int[])template.m_OnMessageID.Clone();
    }
}
