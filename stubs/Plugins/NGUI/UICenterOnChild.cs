// Stands in for NGUI's UICenterOnChild: springs its scroll view so a chosen child sits at the centre of the clip region.
// centeredIndex (the project's addition) is the index of the centred child among its siblings.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;
    public SpringPanel.OnFinished onFinished;
    public int centeredIndex;

    GameObject mCenteredObject;

    public GameObject centeredObject { get { return mCenteredObject; } }

    public void CenterOn(Transform target)
    {
        if (target == null) return;
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv == null) return;
        UIPanel panel = sv.panel;
        Transform pt = sv.transform;
        Vector3 local = pt.InverseTransformPoint(target.position);
        Vector2 center = panel != null
            ? new Vector2(panel.clipRange.x, panel.clipRange.y) : Vector2.zero;
        Vector3 offset = new Vector3(local.x - center.x, local.y - center.y, 0f);
        if (sv.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
        else if (sv.movement == UIScrollView.Movement.Vertical) offset.x = 0f;

        mCenteredObject = target.gameObject;
        if (target.parent != null) centeredIndex = target.GetSiblingIndex();
        sv.currentMomentum = Vector3.zero;
        SpringPanel.Begin(sv.gameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
    }
}
