// Stands in for NGUI's UITable: lays its children out in rows of `columns` cells (0: one row), each cell as large as the
// child's widget, padding around each. It lays out on Start and in LateUpdate when repositionNow is set, then calls
// onReposition.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public delegate void OnReposition();
    public enum Direction { Down, Up }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public int columns = 0;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    public Vector2 padding = Vector2.zero;
    public bool hideInactive = true;
    public bool keepWithinPanel = false;
    public bool repositionNow = false;
    public OnReposition onReposition;

    public bool sorted { get { return sorting == Sorting.Alphabetic; } set { sorting = value ? Sorting.Alphabetic : Sorting.None; } }

    /// <summary>The children taking part in the layout (active ones when hideInactive), in layout order.</summary>
    public List<Transform> children
    {
        get
        {
            List<Transform> list = new List<Transform>();
            Transform t = transform;
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                if (c != null && (!hideInactive || c.gameObject.activeSelf)) list.Add(c);
            }
            if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
            else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
            else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
            return list;
        }
    }

    protected virtual void Start() { Reposition(); }

    void LateUpdate()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>The size of a child's cell: its own widget's, else the largest widget below it, scaled by the child's scale.</summary>
    static Vector2 CellSize(Transform child)
    {
        UIWidget w = child.GetComponent<UIWidget>();
        Vector2 size = Vector2.zero;
        if (w != null) size = w.localSize;
        else
            foreach (UIWidget cw in child.GetComponentsInChildren<UIWidget>())
                size = new Vector2(Mathf.Max(size.x, cw.width), Mathf.Max(size.y, cw.height));
        Vector3 s = child.localScale;
        return new Vector2(size.x * s.x, size.y * s.y);
    }

    public virtual void Reposition()
    {
        repositionNow = false;
        List<Transform> list = children;
        int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
        int rows = list.Count == 0 ? 0 : (list.Count + cols - 1) / cols;
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[rows];
        for (int i = 0; i < list.Count; i++)
        {
            Vector2 size = CellSize(list[i]);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], size.x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], size.y);
        }
        float y = 0f;
        for (int r = 0; r < rows; r++)
        {
            float x = 0f;
            for (int c = 0; c < cols && r * cols + c < list.Count; c++)
            {
                Transform t = list[r * cols + c];
                Vector2 size = CellSize(t);
                float cy = y + padding.y + size.y * 0.5f;
                t.localPosition = new Vector3(x + padding.x + size.x * 0.5f, direction == Direction.Down ? -cy : cy, t.localPosition.z);
                x += colWidth[c] + padding.x * 2f;
            }
            y += rowHeight[r] + padding.y * 2f;
        }
        if (keepWithinPanel)
        {
            UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
            if (sv != null && sv.restrictWithinPanel) sv.ResetPosition();
        }
        if (onReposition != null) onReposition();
    }
}
