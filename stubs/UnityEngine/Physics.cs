// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider, Rigidbody, Collision,
// ContactPoint, RaycastHit, Physics, CollisionDetectionMode, ForceMode, RigidbodyConstraints (Unity 4). No simulation
// runs (no forces, no contacts, no trigger messages); a rigidbody's moves go straight to its transform. Raycasts test
// the ray against the active box, sphere and capsule colliders of the scene (a capsule is taken as its bounding box).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2 }
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
		FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		/// <summary>
		/// Only looks at components on this collider's own object. In Unity, a rigidbody on a
		/// parent object also counts as attached.
		/// </summary>
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
		/// <summary>
		/// This base box has zero size, and only BoxCollider and SphereCollider override it.
		/// Capsule and mesh colliders therefore report a point at their object's position. In
		/// Unity, bounds enclose the whole collider in world space.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float t;
			Vector3 n;
			if (!Intersect(ray, out t, out n) || t > distance) return false;
			hitInfo.point = ray.GetPoint(t);
			hitInfo.normal = n;
			hitInfo.distance = t;
			hitInfo.collider = this;
			return true;
		}

		/// <summary>
		/// Misses by default, so a MeshCollider or a plain Collider is never hit by raycasts here.
		/// Unity's raycasts do hit mesh colliders.
		/// </summary>
		internal virtual bool Intersect(Ray ray, out float t, out Vector3 normal)
		{
			t = 0f;
			normal = Vector3.zero;
			return false;
		}

		// ray against a box given in the collider's local space (the transform's scale and rotation apply)
		internal bool IntersectLocalBox(Ray ray, Vector3 center, Vector3 size, out float t, out Vector3 normal)
		{
			t = 0f;
			normal = Vector3.zero;
			Transform tr = transform;
			Vector3 o = tr.InverseTransformPoint(ray.origin);
			Vector3 d = tr.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 lo = center - size * 0.5f, hi = center + size * 0.5f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmax < 0f) return false;
			// A ray that starts inside the box counts as a hit at distance 0, with the reversed
			// ray direction as its normal. Unity's raycasts do not detect a collider that contains
			// the ray's origin. The sphere's Intersect also returns distance 0 in this case.
			t = tmin >= 0f ? tmin : 0f;
			if (axis >= 0 && tmin >= 0f)
			{
				Vector3 ln = Vector3.zero;
				ln[axis] = d[axis] > 0f ? -1f : 1f;
				normal = tr.TransformDirection(ln);
			}
			else normal = -ray.direction;
			return true;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
		internal override bool Intersect(Ray ray, out float t, out Vector3 normal) { return IntersectLocalBox(ray, center, size, out t, out normal); }
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			}
		}
		public override Bounds bounds { get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f); } }
		internal override bool Intersect(Ray ray, out float t, out Vector3 normal)
		{
			t = 0f;
			normal = Vector3.zero;
			Vector3 c = transform.TransformPoint(center);
			float r = WorldRadius;
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction);
			float disc = b * b - (oc.sqrMagnitude - r * r);
			if (disc < 0f) return false;
			float sq = Mathf.Sqrt(disc);
			float t0 = -b - sq, t1 = -b + sq;
			if (t1 < 0f) return false;
			t = t0 >= 0f ? t0 : 0f;
			normal = (ray.GetPoint(t) - c).normalized;
			return true;
		}
	}

	public sealed class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
		internal override bool Intersect(Ray ray, out float t, out Vector3 normal)
		{
			Vector3 size = new Vector3(radius * 2f, radius * 2f, radius * 2f);
			size[Mathf.Clamp(direction, 0, 2)] = Mathf.Max(height, radius * 2f);
			return IntersectLocalBox(ray, center, size, out t, out normal);
		}
	}

	public sealed class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }
		public bool smoothSphereCollisions { get; set; }
	}

	public sealed class Rigidbody : Component
	{
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool detectCollisions { get; set; } = true;
		public bool freezeRotation { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public Vector3 centerOfMass { get; set; }

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void AddForce(Vector3 force) { }
		public void AddForce(Vector3 force, ForceMode mode) { }
		public void AddForce(float x, float y, float z) { }
		public void AddTorque(Vector3 torque) { }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
		public void Sleep() { }
		public void WakeUp() { }
		/// <summary>
		/// Always false. In Unity, a body reports true after Sleep and until it wakes.
		/// </summary>
		public bool IsSleeping() { return false; }
	}

	public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Collider thisCollider { get; set; }
		public Collider otherCollider { get; set; }
	}

	public class Collision
	{
		public Vector3 relativeVelocity { get; set; }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Vector3 barycentricCoordinate { get; set; }
		public Vector2 textureCoord { get { return Vector2.zero; } }
		public int triangleIndex { get { return -1; } }
		public Collider collider { get; set; }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public sealed class Physics
	{
		public const int kIgnoreRaycastLayer = 4;
		public const int kDefaultRaycastLayers = -5;
		public const int kAllLayers = -1;
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public static bool raycastsHitTriggers { get; set; } = true;

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray, distance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (!c.enabled || (c.isTrigger && !raycastsHitTriggers)) continue;
				if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
				RaycastHit h;
				if (c.Raycast(ray, out h, distance)) hits.Add(h);
			}
			// Hits are sorted nearest first, and Raycast relies on this to take the closest hit.
			// Unity's RaycastAll promises no order.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			return RaycastAll(new Ray(origin, direction), distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float distance, int layerMask) { RaycastHit h; return Raycast(ray, out h, distance, layerMask); }
		public static bool Raycast(Ray ray, float distance) { RaycastHit h; return Raycast(ray, out h, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, DefaultRaycastLayers);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit h;
			return Raycast(new Ray(origin, direction), out h, distance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
		{
			RaycastHit h;
			return Raycast(new Ray(origin, direction), out h, distance, DefaultRaycastLayers);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction)
		{
			RaycastHit h;
			return Raycast(new Ray(origin, direction), out h, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2) { }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore) { }
		public static void IgnoreLayerCollision(int layer1, int layer2) { }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }
	}
}
