// Stands in for NGUI's UIButton: a clickable object that can be switched off (then clicks do not reach it).
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public Color defaultColor = Color.white;
    public Color hover = new Color(0.88f, 0.78f, 0.59f, 1f);
    public Color pressed = new Color(0.72f, 0.64f, 0.47f, 1f);
    public Color disabledColor = Color.gray;
    bool mEnabled = true;

    public bool isEnabled { get { return mEnabled && enabled; } set { mEnabled = value; } }
}
