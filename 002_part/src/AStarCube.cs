/// <summary>
/// A node of SeekPathController's A* search: a cross-line point with its scores
/// (F = G + H) and the node it was reached from.
/// </summary>
public class AStarCube
{
    public int mCrossX;
    public int mCrossZ;
    public int mGScore;
    public int mHScore;
    public int mFScore;
    public AStarCube mParentCube;

    public AStarCube()
    {
    }

    public AStarCube(int iCrossX, int iCrossZ, int iGScore, int iHScore, int iFScore, AStarCube parentCube)
    {
        mCrossX = iCrossX;
        mCrossZ = iCrossZ;
        mGScore = iGScore;
        mHScore = iHScore;
        mFScore = iFScore;
        mParentCube = parentCube;
    }
}
