using UnityEngine;

/// <summary>
/// A uniform cubic B-spline segment over four way point positions; the camera follows it along x
/// between two path nodes.
/// </summary>
public class PathBSpline
{
    private const int SAMPLES = 16;
    public Vector3[] m_arrControlPoints = new Vector3[4];

    public PathBSpline(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        m_arrControlPoints[0] = p0;
        m_arrControlPoints[1] = p1;
        m_arrControlPoints[2] = p2;
        m_arrControlPoints[3] = p3;
    }

    public Vector3 GetPos(float t)
    {
        float it = 1.0f - t;
        float b0 = it * it * it / 6.0f;
        float b1 = (3 * t * t * t - 6 * t * t + 4) / 6.0f;
        float b2 = (-3 * t * t * t + 3 * t * t + 3 * t + 1) / 6.0f;
        float b3 = t * t * t / 6.0f;
        return m_arrControlPoints[0] * b0 + m_arrControlPoints[1] * b1 + m_arrControlPoints[2] * b2 + m_arrControlPoints[3] * b3;
    }

    /// <summary>
    /// The point of the curve at world x = fX; false when the curve does not reach fX.
    /// </summary>
    public bool TryGetBSplinePosByX(float fX, out Vector3 pos)
    {
        Vector3 prev = GetPos(0);
        for (int i = 1; i <= SAMPLES; i++)
        {
            Vector3 cur = GetPos((float)i / SAMPLES);
            if ((fX >= prev.x && fX <= cur.x) || (fX <= prev.x && fX >= cur.x))
            {
                float span = cur.x - prev.x;
                float k = Mathf.Abs(span) > TMath.Epsilon ? (fX - prev.x) / span : 0;
                pos = Vector3.Lerp(prev, cur, k);
                return true;
            }
            prev = cur;
        }
        pos = Vector3.zero;
        return false;
    }
}
