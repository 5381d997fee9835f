/*
 * Spins an object at rotationsPerSecond turns per second around each axis. Without a rigidbody it
 * rotates the transform in Update; with one it calls MoveRotation in FixedUpdate, so only one of
 * the two paths runs for a given object.
 */
using UnityEngine;
using Object = UnityEngine.Object;

[AddComponentMenu("NGUI/Examples/Spin")]
public class Spin : MonoBehaviour
{
	public Vector3 rotationsPerSecond = new Vector3(0f, 0.1f, 0f);

	private Rigidbody mRb;

	private Transform mTrans;

	private void Start()
	{
		this.mTrans = base.transform;
		this.mRb = base.rigidbody;
	}

	private void Update()
	{
		if (this.mRb == null)
		{
			this.ApplyDelta(Time.deltaTime);
		}
	}

	private void FixedUpdate()
	{
		if (this.mRb != null)
		{
			this.ApplyDelta(Time.deltaTime);
		}
	}

	public void ApplyDelta(float delta)
	{
		// Turns become degrees: 0.1 turns per second over a 0.02 s step gives a 0.72 degree
		// rotation.
		delta *= 360f;
		Quaternion quaternion = Quaternion.Euler(this.rotationsPerSecond * delta);
		if (this.mRb == null)
		{
			this.mTrans.rotation = this.mTrans.rotation * quaternion;
		}
		else
		{
			this.mRb.MoveRotation(this.mRb.rotation * quaternion);
		}
	}
}
