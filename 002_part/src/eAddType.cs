/// <summary>
/// How a main-screen soldier event is added.
/// </summary>
public enum eAddType
{
}
