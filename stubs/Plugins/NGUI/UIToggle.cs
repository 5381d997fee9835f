// Stands in for NGUI's UIToggle (the checkbox; isChecked is its older name): a click flips it, onChange runs on a change.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    public bool startsActive = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mValue;
    bool mSet;

    public bool value
    {
        get { return mSet ? mValue : startsActive; }
        set
        {
            bool old = this.value;
            mSet = true;
            mValue = value;
            if (old == value) return;
            UIToggle before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
        }
    }

    public bool isChecked { get { return value; } set { this.value = value; } }

    void OnClick() { if (enabled) value = !value; }
}
