// Stands in for NGUI's TweenAlpha: fades the alpha of the object's widget or panel.
using UnityEngine;

/// <summary>
/// Begin fades from the current alpha. A widget is used before a panel, and with neither, a kept
/// value is used.
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    UIWidget mWidget;
    UIPanel mPanel;
    float mAlpha = 1f;

    public float alpha
    {
        get
        {
            Find();
            if (mWidget != null) return mWidget.alpha;
            return mPanel != null ? mPanel.alpha : mAlpha;
        }
        set
        {
            Find();
            if (mWidget != null) mWidget.alpha = value;
            else if (mPanel != null) mPanel.alpha = value;
            mAlpha = value;
        }
    }

    void Find()
    {
        if (mWidget == null) mWidget = GetComponent<UIWidget>();
        if (mPanel == null) mPanel = GetComponent<UIPanel>();
    }

    protected override void OnUpdate(float factor, bool isFinished) { alpha = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
        comp.from = comp.alpha;
        comp.to = alpha;
        return comp;
    }
}
