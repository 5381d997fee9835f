// Stands in for NGUI's ActiveAnimation: the helper NGUI adds to an object whose animation it plays. Nothing is animated.
using UnityEngine;

public class ActiveAnimation : MonoBehaviour
{
}
