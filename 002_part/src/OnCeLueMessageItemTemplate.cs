/// <summary>
/// A strategy message handler: on which message (attacked, dying, a strategy ended - param is its
/// id), under which conditions, to which state the unit moves, and which strategies it controls.
/// </summary>
[System.Serializable]
public class OnCeLueMessageItemTemplate
{
    public int m_iID;
    public CeLueMessageType m_MessageType = CeLueMessageType.mtUnkown;
    public int m_iMeaaageParam;
    public CeLueMessageResponseCondition[] m_ResponseConditions = new CeLueMessageResponseCondition[0];
    public CeLueStateType m_transitionStateType = CeLueStateType.stUnkown;
    public MessageControlItem[] m_MessageControlItems = new MessageControlItem[0];

    public OnCeLueMessageItemTemplate()
    {
    }

    public OnCeLueMessageItemTemplate(OnCeLueMessageItemTemplate template)
    {
        m_iID = template.m_iID;
        m_MessageType = template.m_MessageType;
        m_iMeaaageParam = template.m_iMeaaageParam;
        m_ResponseConditions = template.m_ResponseConditions;
        m_transitionStateType = template.m_transitionStateType;
        m_MessageControlItems = template.m_MessageControlItems;
    }
}
