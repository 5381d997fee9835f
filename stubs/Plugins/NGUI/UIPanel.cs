// Stands in for NGUI's UIPanel: the group of widgets with an alpha and a clip region. clipRange is the older name of the
// region as it stands after the clip offset (centre x, y and size z, w).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public enum Clipping { None, AlphaClip, SoftClip }

    public Clipping clipping = Clipping.None;
    public int depth;
    float mAlpha = 1f;
    Vector4 mClipRange = Vector4.zero;
    Vector2 mClipOffset = Vector2.zero;
    Vector2 mClipSoftness = new Vector2(4f, 4f);

    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
    public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }

    public Vector4 clipRange
    {
        get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); }
        set { mClipRange = new Vector4(value.x - mClipOffset.x, value.y - mClipOffset.y, value.z, value.w); }
    }

    /// <summary>Redraws the widgets; there is nothing to draw.</summary>
    public void Refresh() { }
}
