using UnityEngine;

/// <summary>
/// Marks the top bar of the main UI. A scene reload can leave several; RootScript keeps one.
/// </summary>
public class TopUI : MonoBehaviour
{
}
