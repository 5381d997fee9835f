/// <summary>
/// An event of a level (NewAILevelTemplate.WaveEvents): when it fires (condition and its
/// parameter) and what it sends (a soldier id or 0 for a mixed wave, and the power to reach; or a
/// boss id and how many).
/// </summary>
[System.Serializable]
public class WaveEvent
{
    public TriggerConditionType m_TriggerCondition = TriggerConditionType.unknown;
    public int m_TriggerPara1;
    public WaveEventType m_WaveEventType = WaveEventType.unknown;
    public int m_EventPara1;
    public int m_EventPara2;

    public WaveEvent()
    {
    }

    /// <summary>
    /// Cells: trigger condition, trigger parameter, event type, event parameter 1, event parameter 2.
    /// </summary>
    public WaveEvent(params object[] initobjs)
    {
        int num = 0;
        m_TriggerCondition = (TriggerConditionType)(int)initobjs[num++];
        m_TriggerPara1 = (int)initobjs[num++];
        m_WaveEventType = (WaveEventType)(int)initobjs[num++];
        m_EventPara1 = (int)initobjs[num++];
        m_EventPara2 = (int)initobjs[num++];
    }
}
