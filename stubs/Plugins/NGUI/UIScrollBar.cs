// Stands in for NGUI's UIScrollBar: a bar whose value (0 to 1; scrollValue is its older name) and thumb size are kept;
// onChange runs when the value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    public static UIScrollBar current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float mValue;
    float mSize = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            UIScrollBar before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
        }
    }

    public float scrollValue { get { return value; } set { this.value = value; } }
    public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}
