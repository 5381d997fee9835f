/// <summary>
/// Event carrying its type and the sender that PostMessage sets as target.
/// </summary>
public class TotemEvent
{
    public eTotemEventType eventType;
    //根据不同的事件类型可以传入不同的参数  
    public object target;

    public TotemEvent(eTotemEventType type)
    {
        //构造函数：只需传入事件类型  
        eventType = type;
    }
}
