using UnityEngine;

/// <summary>
/// Data carried by a list item or icon: the id of what it shows, an extra value (count, level or
/// flag) and, for gifts, the text of its contents.
/// </summary>
public class ContentContainer : MonoBehaviour
{
    public int id;
    public int extraValue;
    public bool bMagic;
    public string details = string.Empty;
}
