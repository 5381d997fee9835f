/// <summary>
/// Direction in which a tutorial halo turns.
/// </summary>
public enum eDirectType
{
    eShunShiZhen,
}
