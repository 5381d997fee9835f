/*
 * Keeps a scrolling list of m_count entries alive through a window of at most m_initItemCount item
 * objects. OnEnable builds the first window, Update swaps one item at each end whenever the
 * content moves a row height past m_oldy, and OnDisable destroys all items. Each new item goes by
 * SendMessage to m_eventReceiver, which fills in its content.
 */
using UnityEngine;
using System.Collections.Generic;

class BillboardList : EventMonoBehavior
{
    public GameObject m_demoItem;
    public GameObject m_eventReceiver;
    public int m_count = 11;
    public int m_deltaHeigh = -50;
    public string m_functionName = "InitItem";
    public int m_initItemCount = 11;
	
    private bool m_isInited = false;
    /// <summary>
    /// Live items keyed by entry index; Dictionary.Add throws on a duplicate key, so an index must
    /// not be created twice while enabled.
    /// </summary>
    private Dictionary<int, GameObject> m_children = new Dictionary<int, GameObject>();
    private int m_firstIndex = 0;
    /// <summary>
    /// Content y at which the last row step was taken; each step moves it by one row height.
    /// </summary>
    private int m_oldy = 0;
    private Vector3 m_orgPos = Vector3.zero;

    private const string ITEM_NAME = "Item";

    void OnEnable()
    {
        if (false == m_isInited)
        {
            m_orgPos = transform.localPosition;
            m_oldy = (int)m_orgPos.y;
        }
        
        for(int i = 0; i < m_initItemCount;i++)
        {
            if (i < m_count)
            {
                AddItem(i);
            }
        }
		gameObject.GetComponent<UIScrollView>().ResetPosition();
        m_firstIndex = 0;
        m_oldy = (int)transform.localPosition.y;
    }

    void AddItem(int index)
    {
        var go = Instantiate(m_demoItem) as GameObject;
        go.transform.parent = this.transform;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        // Rows stack by m_deltaHeigh, so with the default -50, index 3 sits at y = -150.
        go.transform.localPosition = new Vector3(0, index * m_deltaHeigh, 0);
        go.name = ITEM_NAME + index;
        m_eventReceiver.SendMessage(m_functionName, go);
        m_children.Add(index, go);
    }

    void Update()
    {
        // Content has moved up more than one row: with delta -50 and m_oldy 0, y = 51 gives -50 >
        // -51.
        if (m_deltaHeigh > m_oldy - transform.localPosition.y)
        {
            if (m_firstIndex + m_initItemCount > m_count)
            {
                return;
            }
            
            // The first step only advances m_firstIndex; later steps add item m_firstIndex +
            // m_initItemCount - 1 and drop item m_firstIndex - 1, so with 20 entries and 11 kept
            // the last index added is 19.
            if (m_firstIndex != 0)
            {
                AddItem(m_firstIndex + m_initItemCount - 1);
                var go = transform.FindChild(ITEM_NAME + (m_firstIndex - 1)).gameObject;
                GameObject.Destroy(go);
                m_children.Remove(m_firstIndex - 1);
            }
            m_firstIndex++;
            m_oldy -= m_deltaHeigh;
        }
        else if (-m_deltaHeigh < m_oldy - transform.localPosition.y)
        {   
            if (m_firstIndex <= 0)
            {
                return;
            }
            // Moving back down a row undoes one step and restores the item just above the window.
            m_oldy += m_deltaHeigh;
            m_firstIndex--;
            if (m_firstIndex != 0)
            {
                AddItem(m_firstIndex - 1);
                var go = transform.FindChild(ITEM_NAME + (m_firstIndex + m_initItemCount - 1)).gameObject;
                GameObject.Destroy(go);
                m_children.Remove(m_firstIndex + m_initItemCount - 1);
            }
        }
    }

    void OnDisable()
    {
        foreach (var go in m_children.Values)
        {
            GameObject.Destroy(go as GameObject);
        }
        m_children.Clear();
    }
}
