/// <summary>
/// Holds one event with its wait type and wait parameter. The copy constructor takes only the event
/// type, wait type and wait parameter from the source unit.
/// </summary>
public class EventUnit
{
    public eSoldierEventType m_eventType;        //事件类型
    public eWaitType m_waitType;            //等待类型
    public float m_waitParam;               //等待参数   
    public eAddType m_addType;              //添加类型
    public bool m_isEventUnitStart;
    public EventUnit(eSoldierEventType eventType, eWaitType waitType, float time)
    {
        m_eventType = eventType;
        m_waitType = waitType;
        m_waitParam = time;
    }

    public EventUnit(EventUnit eventUnit)
    {
        m_eventType = eventUnit.m_eventType;
        m_waitType = eventUnit.m_waitType;
        m_waitParam = eventUnit.m_waitParam;
    }
}
