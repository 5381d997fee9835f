/// <summary>
/// The tweened elements of the assist pop-up.
/// </summary>
public enum TweenElementEnum
{
    TWEEN_ELEMENT_MAX,
}
