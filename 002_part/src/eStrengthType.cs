/// <summary>
/// Stamina between friends: sending it or taking it.
/// </summary>
public enum eStrengthType
{
    SEND,
    GET,
}
