/*
 * Turns an object about a world-space point and axis over a tween. Each update slerps between the
 * from and to Euler rotations and compares one Euler component with the previous update's value.
 * It passes that difference to RotateAround, so the object turns in small steps rather than having
 * its rotation set outright. Begin seeds from and m_pre_quaternion with the current local
 * rotation, so the first step is measured from the starting pose.
 */
using UnityEngine;

/// <summary>
/// Tween the object's position by interpolating its localRotation or rotation between two values.
/// </summary>

[AddComponentMenu("NGUI/Tween/Tween Rotation")]
public class TotemTweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;
    public Vector3 point;
    public Vector3 axis;
	
	Transform mTrans;


  public  Quaternion m_pre_quaternion  = Quaternion.identity;

	/// <summary>
	/// Cache the transform and return it.
	/// </summary>
	
	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	/// <summary>
	/// Tween's current value.
	/// </summary>
	
	public Quaternion rotation
    {
        get
        {
            return cachedTransform.localRotation;
        }
        set
        {
            cachedTransform.localRotation = value;
        }
    }

	/// <summary>
	/// 每次匀速位移
	/// </summary>
	
	override protected void OnUpdate (float factor, bool isFinished)
    {
        Quaternion vv = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
        float euler_z = 0;
       
        // Only the first non-zero component of axis picks which Euler angle is compared; if axis
        // is all zero, euler_z stays 0 and nothing turns. Example: with from z 0, to z 30 and
        // factor 0.5, vv has z 15; if the previous z was 10, the object turns 5 degrees.
        if (axis.x != 0)
        {
          
            euler_z = vv.eulerAngles.x - m_pre_quaternion.eulerAngles.x;
        }
        else if(axis.y != 0)
        {

            euler_z = vv.eulerAngles.y - m_pre_quaternion.eulerAngles.y;
        }
        else if (axis.z != 0)
        {
          
           euler_z = vv.eulerAngles.z - m_pre_quaternion.eulerAngles.z;
        }

        // Storing this pose makes the next update apply only the new increment instead of the
        // whole angle again.
        m_pre_quaternion = vv;
        cachedTransform.RotateAround(point, axis, euler_z);
    }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>
	
	static public TotemTweenRotation Begin (GameObject go, float duration, Quaternion rot, Vector3 point, Vector3 axis)
    {
        TotemTweenRotation comp = UITweener.Begin<TotemTweenRotation>(go, duration);
        comp.from = comp.rotation.eulerAngles;
        comp.to = rot.eulerAngles;
        comp.point = point;
        comp.axis = axis;

        // Without this seed, the first update would measure from identity and apply a jump.
        comp.m_pre_quaternion = comp.transform.localRotation;

        return comp;
    }
}
