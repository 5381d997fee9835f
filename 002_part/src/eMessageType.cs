/// <summary>
/// Messages sent to a soldier on the main screen or in a story.
/// </summary>
public enum eMessageType
{
    BIRTH,
    MOVE_TARGET,
    PLAY_ANIMATION,
    BACKHOME,
    CLICK_TO_TALK,
    CLICK_TO_ATTACK,
    NOPARTNER,
}
