/// <summary>
/// Something that posts TotemEvents to the TotemEventCenter.
/// </summary>
public interface IEventSender
{
    void PostMessage(TotemEvent evt);
}
