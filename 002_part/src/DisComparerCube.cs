using System.Collections.Generic;

/// <summary>
/// Orders A* nodes by F score, lowest first; equal F prefers the lower H (nearer the goal).
/// </summary>
public class DisComparerCube : IComparer<AStarCube>
{
    public int Compare(AStarCube a, AStarCube b)
    {
        if (a.mFScore != b.mFScore)
        {
            return a.mFScore < b.mFScore ? -1 : 1;
        }
        if (a.mHScore != b.mHScore)
        {
            return a.mHScore < b.mHScore ? -1 : 1;
        }
        return 0;
    }
}
