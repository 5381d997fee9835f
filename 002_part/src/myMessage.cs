/// <summary>
/// Holds a message type plus an optional animation clip, which is set to -1 when the one-argument
/// constructor is used.
/// </summary>
public class myMessage
{
    public eMessageType m_eType;
    public eFixedAnimName m_clip_enum = (eFixedAnimName)(-1);

    public myMessage(eMessageType eType)
    {
        m_eType = eType;
    }

    public myMessage(eMessageType eType, eFixedAnimName clip_enum)
    {
        m_eType = eType;
        m_clip_enum = clip_enum;    
    }
}
