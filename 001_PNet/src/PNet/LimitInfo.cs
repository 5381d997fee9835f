/// <summary>
/// One counter of the player limit list (13204): the limit kind, the id it counts for (a shop
/// id, an instance id or 0) and how often it was used.
/// </summary>
public struct LimitInfo
{
    public int limit_type;
    public int limit_id;
    public int cur_limit_value;
}
