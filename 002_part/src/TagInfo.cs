/// <summary>
/// A tag of the mall screen: its index and its caption.
/// </summary>
public struct TagInfo
{
    public int tagIndex;
    public string tagName;
}
