// Stand-in for UnityEngine.PrimitiveType (Unity 4): the built-in primitive shapes (GameObject.CreatePrimitive).
namespace UnityEngine
{
	public enum PrimitiveType
	{
		Sphere = 0,
		Capsule = 1,
		Cylinder = 2,
		Cube = 3,
		Plane = 4,
		Quad = 5
	}
}
