// Stands in for NGUI's SpringPanel: eases a scroll view's panel to a target local position on the frame loop, shifting the
// clip offset with it, then calls onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    UIPanel mPanel;

    // A spring stands still until Begin starts it (one asked of a placeholder before is disabled, as none is moving).
    public SpringPanel() { enabled = false; }

    void Update()
    {
        if (mPanel == null) mPanel = GetComponent<UIPanel>();
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, Mathf.Clamp01(strength * Time.deltaTime));
        if ((after - target).sqrMagnitude < 0.0001f)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;
        if (mPanel != null)
        {
            Vector3 moved = after - before;
            Vector2 co = mPanel.clipOffset;
            mPanel.clipOffset = new Vector2(co.x - moved.x, co.y - moved.y);
        }
        if (!enabled && onFinished != null) onFinished();
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
