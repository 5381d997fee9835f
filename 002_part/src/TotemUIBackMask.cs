using UnityEngine;

/// <summary>
/// Tutorial mask over the UI: everything is covered except a window around the target the player
/// must press (its position, size and offset are given to Init).
/// </summary>
public class TotemUIBackMask : MonoBehaviour
{
    private Vector3 m_windowCenter;
    private float m_fWidth;
    private float m_fHeight;

    public void Init(Vector3 targetPos, float width, float height, Vector3 centerOffset, Vector3 offset)
    {
        m_windowCenter = targetPos + centerOffset + offset;
        m_fWidth = width;
        m_fHeight = height;
        HLog.Log("TotemUIBackMask window at " + m_windowCenter + " " + m_fWidth + "x" + m_fHeight);
    }

    public void DestroyTutorialMask()
    {
        Destroy(this);
    }
}
