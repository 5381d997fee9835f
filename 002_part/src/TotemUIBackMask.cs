using UnityEngine;

/// <summary>
/// Tutorial mask over the UI: everything is covered except a window around the target the player
/// must press (its position, size and offset are given to Init).
/// </summary>
public class TotemUIBackMask : MonoBehaviour
{
    private Rect m_window;

    public void Init(Vector3 targetPos, float width, float height, Vector3 centerOffset, Vector3 offset)
    {
        float x = targetPos.x + centerOffset.x + offset.x;
        float y = targetPos.y + centerOffset.y + offset.y;
        m_window = new Rect(x - width / 2f, y - height / 2f, width, height);
        HLog.Log("TotemUIBackMask window " + m_window.xMin + "," + m_window.yMin + " " + width + "x" + height);
    }

    public void DestroyTutorialMask()
    {
        Destroy(this);
    }
}
