// Stands in for NGUI's UIScrollView: a clipped panel whose contents are dragged. Moving the contents moves the panel's
// object and shifts its clip offset the other way, so the clip region stays where it was on screen. Content bounds are
// not measured (nothing is drawn), so the drag amount is kept as set and a reset returns to the start position.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

    public Movement movement = Movement.Horizontal;
    public bool restrictWithinPanel = true;
    public float momentumAmount = 35f;
    public float scrollWheelFactor = 0.25f;
    public Vector3 currentMomentum = Vector3.zero;
    public UIScrollBar horizontalScrollBar;
    public UIScrollBar verticalScrollBar;

    UIPanel mPanel;
    bool mPressed;
    bool mStartKept;
    Vector3 mStartPos;
    Vector2 mStartOffset;
    Vector2 mDragAmount;

    public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
    public bool isDragging { get { return mPressed; } }
    public Vector2 dragAmount { get { return mDragAmount; } }

    protected virtual void Awake() { KeepStart(); }

    void KeepStart()
    {
        if (mStartKept) return;
        mStartKept = true;
        mStartPos = transform.localPosition;
        mStartOffset = panel != null ? panel.clipOffset : Vector2.zero;
    }

    /// <summary>Moves the contents by the offset (in the panel's local space).</summary>
    public void MoveRelative(Vector3 relative)
    {
        KeepStart();
        transform.localPosition += relative;
        if (panel != null)
        {
            Vector2 co = panel.clipOffset;
            panel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
        }
    }

    /// <summary>Moves the contents to the position (in the panel's local space).</summary>
    public void MoveAbsolute(Vector3 absolute)
    {
        Vector3 a = transform.InverseTransformPoint(absolute);
        Vector3 b = transform.InverseTransformPoint(Vector3.zero);
        MoveRelative(a - b);
    }

    /// <summary>Sets the scroll position, 0 to 1 on each axis.</summary>
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        mDragAmount = new Vector2(Mathf.Clamp01(x), Mathf.Clamp01(y));
        if (updateScrollbars) UpdateScrollbars();
    }

    /// <summary>Puts the contents back at the top left: the start position, no momentum.</summary>
    public virtual void ResetPosition()
    {
        KeepStart();
        currentMomentum = Vector3.zero;
        transform.localPosition = mStartPos;
        if (panel != null) panel.clipOffset = mStartOffset;
        SetDragAmount(0f, 0f, true);
    }

    public void UpdateScrollbars()
    {
        if (horizontalScrollBar != null) horizontalScrollBar.value = mDragAmount.x;
        if (verticalScrollBar != null) verticalScrollBar.value = mDragAmount.y;
    }

    public void Press(bool pressed)
    {
        mPressed = pressed;
        if (pressed) currentMomentum = Vector3.zero;
    }

    /// <summary>A drag by delta along the allowed axes.</summary>
    public void Drag(Vector2 delta)
    {
        Vector3 move = new Vector3(movement == Movement.Vertical ? 0f : delta.x, movement == Movement.Horizontal ? 0f : delta.y, 0f);
        MoveRelative(move);
    }

    /// <summary>A scroll wheel turn: moves along the scroll axis.</summary>
    public void Scroll(float delta)
    {
        if (!enabled) return;
        float d = delta * scrollWheelFactor * 100f;
        MoveRelative(movement == Movement.Horizontal ? new Vector3(d, 0f, 0f) : new Vector3(0f, -d, 0f));
    }
}
