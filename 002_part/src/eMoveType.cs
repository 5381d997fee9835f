/// <summary>
/// How a tutorial halo moves.
/// </summary>
public enum eMoveType
{
    eCube,
}
