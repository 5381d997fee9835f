/*
 * Lays out a fixed number of items as horizontally sliding pages of m_columns by m_linecount
 * cells, kept as children named Table0, Table1 and so on. At most the previous, current and next
 * page exist at a time. Init builds the first pages, replays earlier page turns and wires the page
 * buttons. OnPageUp and OnPageDown tween two tables across, destroy the page that falls out of
 * range and create the one beyond it. Each cell is a copy of m_demoObject handed to m_target
 * through SendMessage for filling, while ChangeState keeps each button in step with whether more
 * pages lie that way.
 */
using UnityEngine;

class BarrackSwapPageScript : EventMonoBehavior
{
	private const string TABLE_NAME = "Table";
	
	private const string ITEM_NAME = "Item";
	
	public GameObject m_demoObject;
	
	public GameObject m_btnPageUp;
	
	public GameObject m_btnPageDown;
	
	public Vector2 m_padding = Vector2.zero;
	
	public int m_columns = 5;
	
	public int m_linecount = 2;
	
	public int m_pageDistance = 50;
	
	public float m_duration = 0.5f;
	
	public string m_fuctionName = "InitItem";
    public GameObject m_target;
	
    private const string m_6x3_GridPrefab = "SoldierList_6x3";
    private const string m_5x2_GridPrefab = "SoldierList_5x2";
    /// <summary>
    /// When false, Init clears old children itself; when true, OnDisable destroys them instead.
    /// </summary>
    public bool m_destroyDisactive = true;
    /// <summary>
    /// Read by Init to reopen on this page; being static, it is shared by every instance.
    /// </summary>
    public static int CurrentSoldierPage = 0;
	
	private int m_currentPageIndex;
	
	private int m_itemCount;

    private int m_panelWidth;
	
	private int m_panelHigth;
	
	/// <summary>
	/// Tween of the table moving into view; while it is enabled, both page buttons do nothing.
	/// </summary>
	private TweenPosition m_tween;
	public void Init(int count)
	{
        if (!m_destroyDisactive)
        {
            for (int i = 0; i < transform.GetChildCount(); ++i)
            {
                // Renamed first because Destroy only takes effect at the end of the frame, and the
                // stale tables would otherwise still be found by name in this same frame.
                transform.GetChild(i).name = string.Empty;
                GameObject.Destroy(transform.GetChild(i).gameObject);
            }
        }

        gameObject.active = true;
		m_itemCount = count;
		
		m_panelWidth = (int)GetComponent<UIPanel>().clipRange.z;
		
		m_panelHigth = (int)GetComponent<UIPanel>().clipRange.w;
		
		m_currentPageIndex = 0;
		
		//check down page
		int pageMax = (m_itemCount - 1) / (m_columns * m_linecount);
		//Set first page
		CreateTable(0);
        // pageMax is the last page index. With 10 cells a page, 12 items give (12 - 1) / 10 = 1,
        // so page 1 is built at once. 10 items give 0 and only one page exists, and zero items
        // also give 0 because integer division truncates toward zero.
        if (pageMax < 1)
        {
            ChangeState(m_btnPageDown, false);
        }
        else
        {
            CreateTable(1);
            ChangeState(m_btnPageDown, true);
        }
			
		ChangeState(m_btnPageUp, false);

        //restore last page.
        for (int i = 0; i < CurrentSoldierPage; ++i)
        {
            // Each step starts a tween, and OnPageDown returns early while that tween is still
            // enabled, so each step's tween is finished at once before the next step.
            OnPageDown(m_btnPageDown);
            m_tween.transform.localPosition = m_tween.to;
            m_tween.enabled = false;
        }
		
		UIEventListener.Get(m_btnPageUp).onClick = OnPageUp;
		
		UIEventListener.Get(m_btnPageDown).onClick = OnPageDown;
	}
	
	void OnEnable()
    {
        if (!m_destroyDisactive)
        {
            // A width of zero means Init has not run yet, so there are no pages to check.
            if (m_panelWidth != 0)
            {
                // Re-derives the button states after re-enabling, using the same remaining-items
                // test as OnPageDown.
                if (m_currentPageIndex < 1)
                {
                    ChangeState(m_btnPageUp, false);
                }
                if (m_itemCount - (m_currentPageIndex + 1) * m_columns * m_linecount <= 0)
                {
                    ChangeState(m_btnPageDown, false);
                }
            }
        }
	}

    void OnDisable()
    {
        if (m_destroyDisactive)
        {
            for (int i = 0; i < transform.GetChildCount(); ++i)
            {
                GameObject.Destroy(transform.GetChild(i).gameObject);
            }
        }
    }

	void OnPageUp(GameObject go)
	{
		if(null != m_tween && m_tween.enabled)
		{
			return;
		}
		
		GameObject table = transform.FindChild(TABLE_NAME + m_currentPageIndex).gameObject;
		// The previous table always exists when the index is above zero, because each page turn
		// keeps or creates the neighbour on both sides.
		GameObject lastTable = transform.FindChild(TABLE_NAME + (m_currentPageIndex - 1)).gameObject;
		Vector3 tablePos = table.transform.localPosition;
		tablePos.x += m_panelWidth + m_pageDistance;
		// The previous table slides into the current table's spot, while the current one slides
		// right by a panel width plus the gap.
		m_tween = TweenPosition.Begin(lastTable, m_duration, table.transform.localPosition);
		TweenPosition.Begin(table, m_duration, tablePos);

		// Dropping the page two steps ahead keeps only three tables alive.
		Transform nextPage = transform.FindChild(TABLE_NAME + (m_currentPageIndex + 1));
		if(null != nextPage)
		{
			GameObject.Destroy(nextPage.gameObject);
		}
		
		--m_currentPageIndex;
		
		ChangeState(m_btnPageDown, true);
		
		if(m_currentPageIndex > 0)
		{
			CreateTable(m_currentPageIndex - 1);
			ChangeState(m_btnPageUp, true);
		}
		else
		{
			ChangeState(m_btnPageUp, false);
		}
	}
	
	void OnPageDown(GameObject go)
	{
		if(null != m_tween && m_tween.enabled)
		{
			return;
		}
		
		GameObject table = transform.FindChild(TABLE_NAME + m_currentPageIndex).gameObject;
		GameObject nextTable = transform.FindChild(TABLE_NAME + (m_currentPageIndex + 1)).gameObject;
		Vector3 tablePos = table.transform.localPosition;
		tablePos.x -= m_panelWidth + m_pageDistance;
		// Only this tween gets the finish callback. After TweenFinished destroys it, Unity's null
		// comparison treats it as null, so the guard above lets the next turn through.
		m_tween = TweenPosition.Begin(nextTable, m_duration, table.transform.localPosition);
        //tween call back
        m_tween.callWhenFinished = "TweenFinished";
        TweenPosition.Begin(table, m_duration, tablePos);

		Transform lastPage = transform.FindChild(TABLE_NAME + (m_currentPageIndex - 1));
		if(null != lastPage)
		{
			GameObject.Destroy(lastPage.gameObject);
		}
		
		++m_currentPageIndex;
		
		ChangeState(m_btnPageUp, true);
		
		// Checks whether items remain past the new current page. With 12 items at 10 per page,
		// arriving on page 1 gives 12 - 2 * 10 = -8, so no page 2 is built and the down button is
		// disabled.
		if(m_itemCount - (m_currentPageIndex + 1) * m_columns * m_linecount > 0)
		{
            CreateTable(m_currentPageIndex + 1);
			ChangeState(m_btnPageDown, true);
		}
		else 
		{
			//nothing next page
			ChangeState(m_btnPageDown, false);
		}
	}

    /// <summary>
    /// Runs through the tween's callWhenFinished message on this object and removes the spent
    /// component.
    /// </summary>
    void TweenFinished()
    {
        GameObject.Destroy(m_tween);
    }

	//添加表格
	private void CreateTable(int index)
	{
		GameObject go = new GameObject ();
		
		go.transform.parent = transform;
		
		Vector3 pos = new Vector3();

        // Offsets each table by whole panel widths from the current page, plus one m_pageDistance
        // gap per page when it is not the current one. With width 500, gap 50 and current page 0,
        // page 0 sits at x = -260 and page 1 at -250 + 500 - 10 + 50 = 290.
        pos.x = -m_panelWidth/ 2 + (index - m_currentPageIndex) * m_panelWidth - 10;

        if (m_currentPageIndex != index)
        {
            pos.x += (index - m_currentPageIndex) * m_pageDistance;
        }

        pos.y = m_panelHigth / 2;

		pos.z = 0;
		
		go.transform.localPosition = pos;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		go.name = TABLE_NAME + index;
		UITable table = go.AddComponent<UITable>();
		table.columns = m_columns;
		table.sorting = UITable.Sorting.Horizontal;
		table.padding = m_padding;
		
		// Cells on this page are the items left after earlier pages, capped at one full page: 12
		// items at 10 per page give 10 cells on page 0 and 2 on page 1.
		int itemCount = m_itemCount - index * m_columns * m_linecount;
		if(itemCount > m_columns * m_linecount)
		{
			itemCount = m_columns * m_linecount;
		}
		
		for(int i = 0; i < itemCount; ++i)
		{
			go = GameObject.Instantiate(m_demoObject) as GameObject;
			
			go.name = ITEM_NAME + i;
			
			go.transform.parent = table.transform;
			
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			
			if(null != m_target)
			{
				// The receiver is optional, so a target without the named method leaves cells
				// unfilled without raising an error.
				m_target.SendMessage(m_fuctionName, go, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		// Asks UITable to arrange the new cells into rows of m_columns.
		table.repositionNow = true;
		
		table.keepWithinPanel = false;
	}
	
	private void ChangeState(GameObject go, bool state)
	{
		// Input and the first child switch together; a second child, if present, is shown only
		// while the button is off.
		go.GetComponent<BoxCollider>().active = state;
		go.transform.GetChild(0).gameObject.active = state;
		if(go.transform.childCount > 1)
		{
			go.transform.GetChild(1).gameObject.active = !state;
		}
	}
}
