// Stands in for NGUI's UIPopupList: a drop-down of strings. Nothing opens on screen; the choice is made by setting value
// (selection is its older name), which shows it on the text label and runs onChange with current set to this list.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public enum Position { Auto, Above, Below }

    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public Position position = Position.Auto;
    public string highlightSprite;
    public Vector2 padding = new Vector2(4f, 4f);
    public Vector3 offset = Vector3.zero;
    public UILabel textLabel;
    string mSelected;

    public string value
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            mSelected = value;
            if (textLabel != null) textLabel.text = value;
            UIPopupList before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
        }
    }

    public string selection { get { return value; } set { this.value = value; } }
}
