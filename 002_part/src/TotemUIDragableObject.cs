/*
 * Lets an object be dragged out as a copy of itself. Once the third OnDrag after a press arrives,
 * a clone is created under the 2D camera's parent, and it follows the pointer while the drag goes
 * on. Release destroys the clone. When the object is dropped on nothing, or on an object that is
 * not a draggable TotemUIDragableObject, the registered DropNullCallback receives this object.
 * bDragable turns dragging on or off.
 */
using UnityEngine;

public class TotemUIDragableObject : MonoBehaviour
{
    int m_is_dragging = 0;
    GameObject m_dragging_object_clone;
    public Camera camera_for_dragging_object;
    public GameObject drag_object_template;

    Vector2 m_dragLength = Vector2.zero;

	public bool bDragable 
    {
        get;
        set;
    }

	public delegate void OnDropNull(GameObject _obj);
	private OnDropNull DropNullCallback;


    void Awake()
    {
        bDragable = true;
        drag_object_template = gameObject;
        // The named camera must exist in the scene; if Find returns null, calling GetComponent on
        // it throws.
        camera_for_dragging_object = GameObject.Find("UI Root (2D)/2D Camera").GetComponent<Camera>(); ;
    }

    void Start()
    {
    }

	/// <summary>
	/// Only one callback is kept; each call replaces the previous one.
	/// </summary>
	public void SetDropNullCallBack(OnDropNull _callback)
	{
		DropNullCallback = _callback;
	}

    void OnPress(bool pressed)
    {
        if (!pressed)
        {
            m_is_dragging = 0;
            m_dragLength = Vector2.zero;
            if (null != m_dragging_object_clone)
            {
                Destroy(m_dragging_object_clone);
				// Clearing the reference stops DragGameObjectUpDown from moving a destroyed
				// object.
				m_dragging_object_clone = null;
            }
        }

		HLog.LogError("OnPress ："+pressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (bDragable)
        {
            // The first three drag events are only counted, and the clone is created on the third.
            if (m_is_dragging < 3)
            {
                ++m_is_dragging;
                CheckDragState(delta);
            }

            // Until the clone exists this does nothing, because DragGameObjectUpDown checks for
            // null.
            DragGameObjectUpDown(delta);
        }
    }

    void DragGameObjectUpDown(Vector2 delta)
    {
        if (m_dragging_object_clone != null)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                Vector2 touch_pos = Input.GetTouch(0).position;
                Vector3 mouse_pos = camera_for_dragging_object.ScreenToWorldPoint(touch_pos);
                m_dragging_object_clone.transform.position = mouse_pos;
            }
            else
            {
                Vector2 mouse_pso = Input.mousePosition;
                Vector3 mouse_pos = camera_for_dragging_object.ScreenToWorldPoint(mouse_pso);

                m_dragging_object_clone.transform.position = mouse_pos;
            }
        }
    }

    void OnScroll(float delta)
    {
    }

    private void OnDrop(GameObject _obj)
    {
    }

    private void OnDropOn(GameObject _obj)
    {
		HLog.LogError("OnDropOn "+ _obj);

		// The callback fires if the drop target is missing, has no TotemUIDragableObject, or has
		// dragging turned off.
		if( _obj == null || _obj.GetComponent<TotemUIDragableObject>() == null || !_obj.GetComponent<TotemUIDragableObject>().bDragable )
		{
			if(DropNullCallback!= null )
				DropNullCallback(gameObject);

		}
    }

    void CheckDragState(Vector2 delta)
    {
        m_dragLength += new Vector2(delta.x, delta.y);

        // No direction test is made here; any drag that reaches three events creates the clone.
        if (m_is_dragging == 3)
        {
        
            m_dragging_object_clone = Instantiate(drag_object_template) as GameObject;
            if (m_dragging_object_clone.GetComponent<BoxCollider>() != null)
            {
                m_dragging_object_clone.GetComponent<BoxCollider>().enabled = false;
            }

            m_dragging_object_clone.transform.parent = camera_for_dragging_object.transform.parent;
            Vector3 parent_position = GetLocalPositionToRoot(drag_object_template);
            m_dragging_object_clone.transform.localPosition = parent_position;
            m_dragging_object_clone.transform.localScale = drag_object_template.transform.localScale;
            m_dragging_object_clone.transform.localRotation = drag_object_template.transform.localRotation;
        }
    }

    /// <summary>
    /// Sums local positions up the parent chain without applying rotation or scale, as in
    /// TotemUIDragPanelContents.
    /// </summary>
    Vector3 GetLocalPositionToRoot(GameObject game_object)
    {
        Vector3 local_position = game_object.transform.localPosition;
        for (Transform parent = game_object.transform.parent; parent != null; parent = parent.parent)
        {
            local_position += parent.localPosition;
        }
        return local_position;
    }

}
