/// <summary>
/// One assist event: the kind of play it follows (type and first parameter), its conditions
/// (parameters 2 to 4) and how often it may be shown (iEventType 1: once, 2: once per kind at a
/// time).
/// </summary>
public class AssistAttributeTemplate
{
    public int iEventID;
    public int iEventType;
    public AssistEventType eAssistEventType;
    public AssistEventParam1 eAssistEventParam1;
    public string m_EventParam2 = string.Empty;
    public string m_EventParam3 = string.Empty;
    public int m_EventParam4;
}
