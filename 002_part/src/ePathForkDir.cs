/// <summary>
/// The branch taken at a fork, in the order of the node's next nodes; also the index of the road
/// sign's rotation.
/// </summary>
public enum ePathForkDir
{
    ePFD_Up = 0,
    ePFD_Mid = 1,
    ePFD_Down = 2,
}
