// Stands in for NGUI's UIInput: a text field. Its value (text is its older name) is shown on its label; there is no
// keyboard, so the Player sets the value of the input it selects; the return key on the selected input calls Submit,
// which runs onSubmit with current set to this input.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public static UIInput current;
    /// <summary>The input that has the focus (UICamera's selected object).</summary>
    public static UIInput selection;

    public UILabel mLabel;
    public Color activeTextColor = Color.white;
    public int characterLimit = 0;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mValue = "";

    /// <summary>The label showing the text: the one set, else the first below the input.</summary>
    public UILabel label
    {
        get { if (mLabel == null) mLabel = GetComponentInChildren<UILabel>(); return mLabel; }
        set { mLabel = value; }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
            if (v == mValue) return;
            mValue = v;
            if (label != null) label.text = v;
            Run(onChange);
        }
    }

    public string text { get { return value; } set { this.value = value; } }

    public bool isSelected { get { return selection == this; } }

    void OnSelect(bool isSelected)
    {
        if (isSelected) selection = this;
        else if (selection == this) selection = null;
    }

    void Update()
    {
        if (isSelected && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))) Submit();
    }

    /// <summary>The text is entered (the return key).</summary>
    public void Submit()
    {
        Run(onSubmit);
    }

    void Run(List<EventDelegate> list)
    {
        UIInput before = current;
        current = this;
        EventDelegate.Execute(list);
        current = before;
    }
}
