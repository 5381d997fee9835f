/// <summary>
/// Two senders with the same PostMessage: each stamps itself as the event's target, logs the event
/// type and hands the event to TotemEventCenter; one is a MonoBehaviour, the other a plain object.
/// </summary>
public class EventMonoBehavior : UnityEngine.MonoBehaviour , IEventSender
{
    public void PostMessage( TotemEvent evt )
    {
        evt.target = this;
        HLog.Log("   eventType ： "+ evt.eventType);
        TotemEventCenter.ReceiveEvent( evt );        
    }
}

public class EventSender : IEventSender
{
    public void PostMessage( TotemEvent evt )
    {
        evt.target = this;
        HLog.Log("   eventType ： "+ evt.eventType);
        TotemEventCenter.ReceiveEvent( evt );        
    }
}
