// Stand-in for UnityEngine.Light, LightType, LightShadows, LightRenderMode, LightmapData, LightmapSettings, LightmapsMode (Unity 4):
// the values set are kept; nothing is lit.
namespace UnityEngine
{
	/// <summary>
	/// Light settings are kept as plain values and light nothing, unlike Unity, where they drive
	/// rendering.
	/// </summary>
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
	public enum LightRenderMode { Auto = 0, ForcePixel = 1, ForceVertex = 2 }
	public enum LightmapsMode { Single = 0, Dual = 1, Directional = 2 }

	public sealed class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public LightShadows shadows { get; set; }
		public float shadowStrength { get; set; } = 1f;
		public LightRenderMode renderMode { get; set; }
		public int cullingMask { get; set; } = -1;
		public Texture cookie { get; set; }
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
		public Texture2D lightmapNear { get; set; }
	}

	public sealed class LightmapSettings : Object
	{
		static LightmapData[] s_lightmaps = new LightmapData[0];
		// none set (null) reads back as none
		public static LightmapData[] lightmaps { get { return s_lightmaps; } set { s_lightmaps = value ?? new LightmapData[0]; } }
		public static LightmapsMode lightmapsMode { get; set; }
	}
}
