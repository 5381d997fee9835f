/*
 * Animates a stored range value as a UITweener. Each tween update interpolates linearly between
 * from and to and writes the result through cachedRange. When updateTable is set, it also asks a
 * child UITable to reposition. Begin starts a tween from the current Range to a target.
 */
using UnityEngine;

/// <summary>
/// Tween the panel's range.
/// </summary>

[RequireComponent(typeof(UIPanel))]
public class PanelRangeTween : UITweener
{
	public float from = 1f;
	public float to;
	public bool updateTable=false;

	UITable mTable;
	UIPanel mPanel;
	UIScrollView mDragPanel;
	float mPanelRange = 1f;
	bool mCheacked;
    Vector3 originPanelPos = Vector3.zero;

    void Start()
	{
        HLog.Log("transform.localPosition : " + transform.localPosition);
        // The local position at Start is saved so repostionPanel can restore it.
        originPanelPos = transform.localPosition;
    }

	public float cachedRange
    {
		get
		{
			if (mPanel == null)
			{
				mPanel = transform.GetComponent<UIPanel>();
			}

			return mPanelRange;
		}
		// The new value is kept only when both a UIPanel and a UIScrollView are on this object.
		// Otherwise it is dropped, and the getter keeps returning the old value (initially 1).
		set
		{
			if (mPanel == null)
			{
				mPanel = transform.GetComponent<UIPanel>();
			}
			if (mDragPanel == null)
			{
				mDragPanel = transform.GetComponent<UIScrollView>();
			}
			
			if (mPanel != null && mDragPanel != null )
			{
				mPanelRange = value;
			}
		}
	}

	public UIPanel CachedPanel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = transform.GetComponent<UIPanel>();
            }

            return mPanel;
        }
    }

	/// <summary>
	/// Tweened range value.
	/// </summary>

	public float Range { get { return cachedRange; } set { cachedRange = value; } }

	/// <summary>
	/// Tween the value.
	/// </summary>
	protected override void OnUpdate (float factor, bool isFinished)
	{
		if( factor<0)
		{
			if(!mCheacked)
			{
				mCheacked=true;
			}
		}
		else
		{
			if(mCheacked)
			{
				mCheacked=false;
			}
		}

        // Linear interpolation: from 1, to 0.5, factor 0.4 gives 0.6 + 0.2 = 0.8.
        cachedRange = from *(1 - factor) + to *factor;

		if (updateTable)
        {
			if (mTable == null)
			{
				// The table is looked up once and cached. If none exists, updateTable is cleared
				// so later updates skip the search.
				mTable = gameObject.GetComponentInChildren<UITable>();
				if (mTable == null)
				{
					updateTable = false;
					return;
				}
			}
			mTable.repositionNow = true;
		}
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public PanelRangeTween Begin (GameObject go, float duration, float range)
	{
		PanelRangeTween Tweener = UITweener.Begin<PanelRangeTween>(go, duration);
		// Starting from the current Range lets a new tween continue from wherever the value is
		// now.
		Tweener.from = Tweener.Range;
		Tweener.to = range;
		return Tweener;
	}

    void repostionPanel()
    {
        transform.localPosition = originPanelPos;
    }
}
