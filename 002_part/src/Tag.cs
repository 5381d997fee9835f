/// <summary>
/// Server tags of the server list; a closed server has the status of ServerState.MAINTENANCE.
/// </summary>
public enum Tag
{
    SERVER_TAG_CLOSE = 3,
}
