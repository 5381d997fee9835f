// Stands in for the DisplayMetricsAndroid helper (Android's DisplayMetrics read through JNI): the density comes
// from the engine stand-in's Screen.dpi.
using UnityEngine;

public static class DisplayMetricsAndroid
{
	public static int DensityDPI { get { return (int)Screen.dpi; } }
}
