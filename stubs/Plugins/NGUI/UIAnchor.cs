// Stands in for NGUI's UIAnchor: keeps an object at a side of the screen seen by uiCamera. Nothing is placed on screen.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public Camera uiCamera;
    public Side side = Side.Center;
    public Vector2 relativeOffset = Vector2.zero;
}
