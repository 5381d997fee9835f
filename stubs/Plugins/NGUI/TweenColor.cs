// Stands in for NGUI's TweenColor: changes the colour of the object's widget from one colour to another.
using UnityEngine;

/// <summary>
/// Tints only a UIWidget and otherwise just stores the colour, whereas NGUI's TweenColor also tints
/// lights and materials.
/// </summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;
    UIWidget mWidget;
    Color mColor = Color.white;

    public Color color
    {
        get
        {
            if (mWidget == null) mWidget = GetComponent<UIWidget>();
            return mWidget != null ? mWidget.color : mColor;
        }
        set
        {
            if (mWidget == null) mWidget = GetComponent<UIWidget>();
            if (mWidget != null) mWidget.color = value;
            mColor = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
        comp.from = comp.color;
        comp.to = color;
        return comp;
    }
}
