/*
 * Lays out item_count copies of item_template in a fan under a rotate_node child, each
 * euler_each_item degrees apart about circle_center. Horizontal drags turn the node by the angle
 * that matches the dragged arc length. The turn is clamped to a range unless the items wrap a full
 * circle. On release, TotemTweenRotation snaps the node to the nearest multiple of
 * euler_each_item. The node's z angle decides whether the first and last items are shown, and
 * GetSelectedIndex derives the index from that angle.
 */
using UnityEngine;
using System;

public class TotemUIDraggableCircle : MonoBehaviour
{
    public enum DragEffect
    {
        None,
        Momentum,
        MomentumAndSpring,
    }

    public GameObject item_template;
    public string item_name_pre = "item_";
    public int item_count;
    const string NAME_ROTATE_NODE = "rotate_node";
    public int euler_each_item;
    public Vector3 circle_center = Vector3.zero;
    
    public int radius;
    Transform mTrans;
    Transform mOriginTrans;
    int m_selected_index = 0;
    DragEffect dragEffect = DragEffect.MomentumAndSpring;

    int max_euler_can_rotated;
    int min_euler_can_rotated;
    float momentumAmount = 35f;
    bool m_is_dragged = false;

    void Init()
    {
        // Reuses an existing rotate_node or makes a new one with an identity local transform; both
        // Awake and OnEnable call it.
        Transform trans = transform.FindChild(NAME_ROTATE_NODE);
        if (null == trans)
        {
            GameObject rotate_nodes = new GameObject();
            mTrans = rotate_nodes.transform;
            mTrans.parent = transform;
            mTrans.localPosition = Vector3.zero;
            mTrans.localRotation = Quaternion.identity;
            mTrans.localScale = Vector3.one;
            mTrans.name = NAME_ROTATE_NODE;
        }
        else
        {
            mTrans = trans;
        }
    }

    void Awake()
    {
        Init();

        // Example: 8 items 30 degrees apart give a maximum of 150 degrees.
        max_euler_can_rotated = (item_count - 3) * euler_each_item;
        min_euler_can_rotated = 0;
    }

    void OnEnable()
    {
        Init();
        // Each enable builds a new set of items.
        for (int i = 0; i < item_count; i++)
        {
            GameObject single_unit = Instantiate(item_template) as GameObject;
            single_unit.SetActiveRecursively(true);
            AddItem(single_unit);
        }
    }

    void OnDisable()
    {
        // Destroys this object's direct children, which takes down rotate_node together with its
        // items.
        for (int i = 0; i < transform.GetChildCount(); ++i)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }


    void OnPress(bool pressed)
    {
  
        // The node springs back only on a release that follows a drag, because m_is_dragged is set
        // in OnDrag.
        if (enabled && gameObject.active && !pressed && m_is_dragged)
            SpringToValidPosition();
    }

    void OnDrag(Vector2 delta)
    {
        if (enabled && gameObject.active)
        {
            m_is_dragged = true;
            RotateTheCircle(delta);
        }
    }


    void RotateTheCircle( Vector2 delta)
    {
        float x = -delta.x;

        // Drag distance is converted to degrees of arc. Example: delta.x of -31.4 with radius 100
        // gives 360 * 31.4 / 628.3, about 18 degrees. Dragging left therefore turns the node
        // positively.
        float eluer2rotate = 360 * x / (2 * Mathf.PI * radius);

        // eulerAngles.z is read in [0, 360), and that is the range the clamps are compared
        // against.
        float old_eluer = mTrans.localRotation.eulerAngles.z;

        if (!CanRotateLoop())
        {
            if (eluer2rotate < 0)
            {
                // Example: old 10 and a turn of -15 with a minimum of 0 turn the node by -10,
                // which stops it at 0.
                if (old_eluer + eluer2rotate < min_euler_can_rotated)
                {
                    eluer2rotate = min_euler_can_rotated - old_eluer;
                }
            }
            else if (eluer2rotate > 0)
            {
                if (old_eluer + eluer2rotate > max_euler_can_rotated)
                {
                    eluer2rotate = max_euler_can_rotated - old_eluer;
                }
            }
        }

        RotateGameObject(mTrans.gameObject, eluer2rotate);
    }

    void SpringToValidPosition()
    {
        float origin_euler = mTrans.localRotation.eulerAngles.z;
        float dist_euler = 0f;

        if (CanRotateLoop()
            || (!CanRotateLoop() && origin_euler >= min_euler_can_rotated && origin_euler <= max_euler_can_rotated))
        {
            // Example with 30 degrees per item: at 50 the remainder is 20, which is at least 15,
            // so the node snaps up to 60. At 40 the remainder is 10, so it snaps down to 30. A
            // non-looping node outside the range gets no snap.
            float reminder = origin_euler % euler_each_item;
            
            if (reminder >= euler_each_item / 2.0)
            {
                dist_euler = euler_each_item - reminder;
            }
            else
            {
                dist_euler = -reminder;
            }
        }

        float duration = 0.1f;
        // Shorter snaps finish sooner: 10 degrees takes 10 / 20 * 0.1 = 0.05 seconds, and snaps of
        // 20 degrees or more take 0.1 seconds.
        if (Mathf.Abs(dist_euler) < 20)
        {
            duration = Mathf.Abs(dist_euler) / 20f * duration;  //速度不超过20
        }
        // Passes the world-space centre and the forward axis, so the tween's z steps turn the node
        // about the same point that dragging uses.
        TotemTweenRotation trans = TotemTweenRotation.Begin(mTrans.gameObject, duration, Quaternion.Euler(0, 0, origin_euler + dist_euler), mTrans.TransformPoint(circle_center), Vector3.forward);
        m_is_dragged = false;
    }

    bool CanRotateLoop()
    {
        // Example: 14 items at 30 degrees give 12 * 30 = 360, so the circle wraps without
        // clamping.
        if ((item_count - 2) * euler_each_item == 360)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 得到当前在正前方位置（即最上方）的项
    /// </summary>
    /// <returns></returns>
    public int GetSelectedIndex()
    {
        if (m_is_dragged || null == mTrans)
        {
            return -1;
        }
        else
        {
            // Rounding up before integer division: a z of 59.2 becomes 60, which gives index 2 at
            // 30 degrees per item. The result is -1 while a drag is pending or before Init.
            int total_euler_rotated = ((int)System.Math.Ceiling(mTrans.localRotation.eulerAngles.z));
            m_selected_index = total_euler_rotated / euler_each_item;

            return m_selected_index;
        }
    }

    void SetSelectedIndex(int index)
    {
        m_selected_index = index;
    }

    void AddItem(GameObject new_item)
    {
        // The current child count is the new item's index.
        int last_index = mTrans.GetChildCount(); // 当前圆有几个节点
        
        // The first and last items get empty labels, and the others show their index.
        if (last_index == 0 || (item_count - 1 == last_index))
        {
            new_item.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty, Color.white));
        }
        else
        {
            new_item.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(last_index.ToString(), Color.white));
        }
        new_item.name = item_name_pre + last_index;
        new_item.transform.parent = mTrans;
        new_item.transform.localPosition = Vector3.zero;
        new_item.transform.localScale = Vector3.one;
        // Example at 30 degrees: item 0 sits at +30, item 1 at 0, and item 3 at -60.
        RotateGameObject(new_item, -(last_index-1) * euler_each_item);

        // Only the last item starts hidden; rotating the node toggles it and item 0.
        if (item_count - 1 == last_index)
        {
            new_item.SetActiveRecursively(false); 
        }
    }

    public void ClearAllItems()
    {
    }

    void RotateGameObject(GameObject game_object, float angle)
    {
        if (game_object.name == NAME_ROTATE_NODE)
        {
            // Uses the node's angle before this call's turn. Example at 30 degrees per item: at z
            // 0, item 0 is shown and the last item is hidden; at z 45, the value 1.5 hides item 0
            // and shows the last item.
            if (Math.Ceiling((double)mTrans.localRotation.eulerAngles.z) / euler_each_item >= 1)
            {
                game_object.transform.FindChild(item_name_pre + 0).gameObject.SetActiveRecursively(false);
            }
            else
            {
                game_object.transform.FindChild(item_name_pre + 0).gameObject.SetActiveRecursively(true);
            }

            if (Math.Ceiling((double)mTrans.localRotation.eulerAngles.z) / euler_each_item <= 1)
            {
                game_object.transform.FindChild(item_name_pre + (item_count-1)).gameObject.SetActiveRecursively(false);
            }
            else
            {
                game_object.transform.FindChild(item_name_pre + (item_count - 1)).gameObject.SetActiveRecursively(true);
            }
        }
        // The centre is recomputed from the node each time, so items and node turn about the same
        // world point.
        Vector3 center = mTrans.TransformPoint(circle_center);
        game_object.transform.RotateAround(center, Vector3.forward, angle);
    }
}
