// Stands in for the DisplayMetricsAndroid helper (Android's DisplayMetrics read through JNI): the density values
// come from the engine stand-in's Screen.dpi.
using UnityEngine;

public static class DisplayMetricsAndroid
{
	public static int DensityDPI { get { return (int)Screen.dpi; } }
	public static float Density { get { return Screen.dpi / 160f; } }
	public static int WidthPixels { get { return Screen.width; } }
	public static int HeightPixels { get { return Screen.height; } }
}
