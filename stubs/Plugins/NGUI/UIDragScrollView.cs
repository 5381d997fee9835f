// Stands in for NGUI's UIDragScrollView: passes presses, drags and scroll wheel turns on a list item to its scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void Start()
    {
        if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
    }

    void OnPress(bool pressed) { if (scrollView != null && enabled) scrollView.Press(pressed); }
    void OnDrag(Vector2 delta) { if (scrollView != null && enabled) scrollView.Drag(delta); }
    void OnScroll(float delta) { if (scrollView != null && enabled) scrollView.Scroll(delta); }
}
