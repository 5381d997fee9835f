using UnityEngine;

public partial class uiHalo
{
    /// <summary>
    /// Puts the point on the circle of m_radius around m_PointCenter, at the angle in radians.
    /// </summary>
    void PointCharge(ref Vector2 point, float angle)
    {
        point = new Vector2(m_PointCenter.x + m_radius * Mathf.Cos(angle), m_PointCenter.y + m_radius * Mathf.Sin(angle));
    }
}
