// Stands in for NGUI's UISlider: a bar filled to its value (0 to 1; sliderValue is its older name). The foreground's
// fill follows the value when it is a filled sprite; onChange runs when the value changes.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public static UISlider current;
    public Transform foreground;
    public int numberOfSteps = 0;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
            if (v == mValue) return;
            mValue = v;
            ForceUpdate();
            UISlider before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
        }
    }

    public float sliderValue { get { return value; } set { this.value = value; } }

    /// <summary>Brings the foreground up to the value.</summary>
    public void ForceUpdate()
    {
        if (foreground == null) return;
        UIBasicSprite sprite = foreground.GetComponent<UIBasicSprite>();
        if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) sprite.fillAmount = mValue;
    }
}
