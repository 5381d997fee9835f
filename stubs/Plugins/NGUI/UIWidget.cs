// Stands in for NGUI's UIWidget: the base of every drawn UI element (colour, alpha, size, depth, pivot). Nothing is drawn;
// the values are kept for the code that reads them back.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    protected Color mColor = Color.white;
    protected Pivot mPivot = Pivot.Center;
    protected int mWidth = 100;
    protected int mHeight = 100;
    protected int mDepth;

    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public int width { get { return mWidth; } set { mWidth = Mathf.Max(0, value); } }
    public int height { get { return mHeight; } set { mHeight = Mathf.Max(0, value); } }
    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    /// <summary>Snaps the position to whole pixels; sprites and textures also take their source size.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
    }
}
