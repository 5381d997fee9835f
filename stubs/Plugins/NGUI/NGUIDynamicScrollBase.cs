// Stands in for NGUIDynamicScrollBase, the project's list add-on to NGUI (its source is not in the project): a vertical
// list of DataListCount rows inside a clipped panel that makes only the rows in view from one item prefab, reuses them
// as the panel scrolls, and asks the subclass to fill each row (ResetItemData) when its row index changes.
using System.Collections.Generic;
using UnityEngine;

public abstract class NGUIDynamicScrollBase : MonoBehaviour
{
    /// <summary>The item template (hidden; rows are copies of it).</summary>
    public GameObject prefab;
    /// <summary>The clipping panel the list scrolls in (the nearest one above when not set).</summary>
    public UIPanel panel;
    /// <summary>Distance between two rows.</summary>
    public float itemHeight = 100f;

    readonly List<GameObject> mItems = new List<GameObject>();
    int mDataCount;
    int mFirst = -1;
    bool mDirty = true;

    /// <summary>The number of data rows; setting it refills the rows in view.</summary>
    public int DataListCount
    {
        get { return mDataCount; }
        set { mDataCount = Mathf.Max(0, value); mDirty = true; }
    }

    protected abstract void ResetItemData(GameObject go, int index);

    protected void BaseOnEnable()
    {
        if (panel == null) panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (prefab != null && prefab.transform.parent == transform) prefab.SetActive(false);
        mDirty = true;
    }

    protected void BaseUpdate()
    {
        int first = FirstInView();
        if (!mDirty && first == mFirst) return;
        mDirty = false;
        mFirst = first;
        Refill();
    }

    /// <summary>How many rows fit in the panel's clip region (all of them when it does not clip).</summary>
    int RowsInView()
    {
        if (panel == null || panel.clipping == UIPanel.Clipping.None || panel.clipRange.w <= 0f || itemHeight <= 0f) return mDataCount;
        return Mathf.CeilToInt(panel.clipRange.w / itemHeight) + 1;
    }

    /// <summary>The first row at the top of the clip region: the list scrolls up as the panel's clip offset goes down.</summary>
    int FirstInView()
    {
        if (panel == null || itemHeight <= 0f) return 0;
        int first = Mathf.FloorToInt(-panel.clipOffset.y / itemHeight);
        return Mathf.Clamp(first, 0, Mathf.Max(0, mDataCount - RowsInView()));
    }

    void Refill()
    {
        if (prefab == null) return;
        int shown = Mathf.Min(RowsInView(), mDataCount);
        while (mItems.Count < shown)
        {
            GameObject go = NGUITools.AddChild(gameObject, prefab);
            go.name = prefab.name + mItems.Count;
            mItems.Add(go);
        }
        Vector3 origin = prefab.transform.localPosition;
        for (int i = 0; i < mItems.Count; i++)
        {
            GameObject go = mItems[i];
            if (i >= shown)
            {
                go.SetActive(false);
                continue;
            }
            int index = mFirst + i;
            go.SetActive(true);
            go.transform.localPosition = new Vector3(origin.x, origin.y - itemHeight * index, origin.z);
            ResetItemData(go, index);
        }
    }
}
