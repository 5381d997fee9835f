using UnityEngine;

/// <summary>
/// The camera that draws a headquarters' in-scene GUI (HeadquarterController keeps a reference).
/// </summary>
public class GUICamera : MonoBehaviour
{
}
