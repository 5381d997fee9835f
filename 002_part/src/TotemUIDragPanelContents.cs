/*
 * Lets a list item either scroll its UIScrollView or be dragged out as a copy. Press, drag and
 * scroll are forwarded to the scroll view. The first three OnDrag calls after a press are summed
 * to classify the gesture. A horizontal gesture moves the scroll view along x only. A vertical one
 * clones drag_object_template under the camera's parent, and the clone follows the pointer.
 * Releasing resets the counters, destroys the clone and restores the press scale.
 */
using UnityEngine;

/// <summary>
/// 类似 UIPanel 可拖拉content选择
/// </summary>
public class TotemUIDragPanelContents : MonoBehaviour
{
	public UIScrollView draggablePanel;

	/// <summary>
	/// Counts OnDrag calls since the last release, capped at 3; the drag is classified when it
	/// reaches 3.
	/// </summary>
	int m_is_dragging = 0;
	DRAG_STATE m_drag_state;
	GameObject m_dragging_object_clone;
	public Camera camera_for_dragging_object;
	public GameObject drag_object_template;
	public Transform press_need_scale_change;
	Vector2 m_dragLength = Vector2.zero;

	// Needed for legacy support
	[UnityEngine.HideInInspector][UnityEngine.SerializeField] UIPanel panel;

	/// <summary>
	/// Turns a legacy panel reference into draggablePanel, adding a UIScrollView when the panel has
	/// none, then clears the old field.
	/// </summary>
	void Awake ()
	{
		// Legacy functionality
		if (panel != null)
		{
			if (draggablePanel == null)
			{
				draggablePanel = panel.GetComponent<UIScrollView>();
				
				if (draggablePanel == null)
				{
					draggablePanel = panel.gameObject.AddComponent<UIScrollView>();
				}
			}
			panel = null;
		}
	}

	void Start ()
	{
		if (draggablePanel == null)
		{
			draggablePanel = NGUITools.FindInParents<UIScrollView>(gameObject); 
		}
	}

	void OnPress (bool pressed)
	{
		if (enabled && gameObject.active && draggablePanel != null)
		{
			draggablePanel.Press(pressed);
		}

		// Release clears the counters so the next press classifies its drag afresh.
		if (!pressed) 
		{
			m_is_dragging = 0;
			m_dragLength = Vector2.zero;
			if (null != m_dragging_object_clone)
			{
				Destroy(m_dragging_object_clone);
			}
			if (press_need_scale_change != null)
			{
				press_need_scale_change.localScale = Vector3.one;
			}
		}
		else
		{
			if (press_need_scale_change != null)
			{
				// Enlarges the chosen transform by 5% while pressed; release sets it back to one.
				press_need_scale_change.localScale = new Vector3(1.05f, 1.05f, 1.05f);
			}
		}
	}

	void OnDrag (Vector2 delta)
	{
		if (m_is_dragging<3) 
		{
			++m_is_dragging;
			CheckDragState (delta);
		}

		if (enabled && gameObject.active && draggablePanel != null && m_drag_state == DRAG_STATE.LEFT_RIGHT_DRAG)
		{
			draggablePanel.MoveRelative(new Vector3(delta.x, 0.0f, 0.0f));
			// Only this local copy of delta is changed; DragGameObjectUpDown places the clone by
			// pointer position, not by delta.
			delta.y = 0.0f;
		}

		if (RootScript.Instance.CurrentScreen != RootScript.SCREEN_STATE.SOLDIER_DETAIL && m_drag_state == DRAG_STATE.UP_DOWN_DRAG)
		{
			DragGameObjectUpDown (delta);
		}
	}

	void DragGameObjectUpDown(Vector2 delta)
	{
		if (m_dragging_object_clone != null)
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				// Mobile uses the first touch and other platforms use the mouse; in both cases the
				// clone moves to the world point that camera_for_dragging_object maps it to.
				Vector2 touch_pos = Input.GetTouch( 0 ).position;
				Vector3 mouse_pos = camera_for_dragging_object.ScreenToWorldPoint( touch_pos );
				m_dragging_object_clone.transform.position = mouse_pos;
			}
			else
			{
				Vector2 mouse_pso = Input.mousePosition;
				Vector3 mouse_pos = camera_for_dragging_object.ScreenToWorldPoint( mouse_pso );

				m_dragging_object_clone.transform.position = mouse_pos;
			}
		}
	}

	void OnScroll (float delta)
	{
		if (enabled && gameObject.active && draggablePanel != null) draggablePanel.Scroll(delta);
	}


	void CheckDragState(Vector2 delta)
	{
		m_dragLength += new Vector2(delta.x, delta.y);

		if (m_is_dragging == 3) 
		{
			// Example: a summed drag of (10, -2) gives 10 >= 8, so it is horizontal. A sum of (2,
			// -5) gives 2 < 20 with y not positive, so it is vertical. Any positive y sum counts
			// as horizontal.
			if (Mathf.Abs(m_dragLength.x) >= Mathf.Abs(4f * m_dragLength.y) || m_dragLength.y > float.Epsilon)
			{
				m_drag_state = DRAG_STATE.LEFT_RIGHT_DRAG;
			}
			else
			{
				m_drag_state = DRAG_STATE.UP_DOWN_DRAG;
			}

			if (m_drag_state == DRAG_STATE.UP_DOWN_DRAG && RootScript.Instance.CurrentScreen != RootScript.SCREEN_STATE.SOLDIER_DETAIL)
			{
				// The clone's BoxCollider is disabled, so NGUI raycasts do not hit the copy under
				// the pointer.
				m_dragging_object_clone = Instantiate(drag_object_template) as GameObject;
				if (m_dragging_object_clone.GetComponent<BoxCollider>() != null)
				{
					m_dragging_object_clone.GetComponent<BoxCollider>().enabled = false;
				}

				m_dragging_object_clone.transform.parent = camera_for_dragging_object.transform.parent;
				// The template's local positions up to the root are added together, so the clone
				// starts where the template appears.
				Vector3 parent_position = GetLocalPositionToRoot(drag_object_template);
				m_dragging_object_clone.transform.localPosition = parent_position;
				m_dragging_object_clone.transform.localScale = drag_object_template.transform.localScale;
				m_dragging_object_clone.transform.localRotation = drag_object_template.transform.localRotation;

				if (null != m_dragging_object_clone.transform.GetComponent<TotemUIDragPanelContents>())
				{
					// A clone that carries this component is told it is already in up-down mode.
					m_dragging_object_clone.transform.GetComponent<TotemUIDragPanelContents>().SetCurrentDragState(DRAG_STATE.UP_DOWN_DRAG);
				}
			}
		}
	}

	Vector3 GetLocalPositionToRoot(GameObject game_object)
	{
		Vector3 local_position = game_object.transform.localPosition;
		// Example: an item at (5,0,0) under a parent at (10,0,0) gives (15,0,0); parent rotation
		// and scale are not applied.
		for (Transform parent = game_object.transform.parent; parent != null; parent = parent.parent)
		{
			local_position += parent.localPosition;
		}
		return local_position;
	}

	public void SetCurrentDragState(DRAG_STATE state)
	{
		m_drag_state = state;
	}

	public DRAG_STATE GetCurrentDragState()
	{
		return m_drag_state;
	}
}
