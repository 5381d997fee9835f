// Stands in for NGUI's UIRoot: the top of a UI tree, which scales the UI to a virtual screen height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

    public Scaling scalingStyle = Scaling.FixedSize;
    public int manualHeight = 640;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    /// <summary>The height of the screen in UI units.</summary>
    public int activeHeight
    {
        get
        {
            if (scalingStyle == Scaling.PixelPerfect) return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
            return manualHeight;
        }
    }

    /// <summary>UI units per screen pixel.</summary>
    public float pixelSizeAdjustment { get { return Screen.height > 0 ? (float)activeHeight / Screen.height : 1f; } }

    public static float GetPixelSizeAdjustment(GameObject go)
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(go);
        return root != null ? root.pixelSizeAdjustment : 1f;
    }
}
