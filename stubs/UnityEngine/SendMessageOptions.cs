// Stands in for UnityEngine.SendMessageOptions (Unity 4).
namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
