/// <summary>
/// Whether the app or its resources must be updated.
/// </summary>
public enum UPGRADE_TYPE
{
    NO_UPGRADE,
    FORCE,
}
