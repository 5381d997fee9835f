// Stand-in for UnityEngine.SystemInfo (Unity 4): a plain mid-range Android phone with enough memory; the Player may set the values.
namespace UnityEngine
{
	public sealed class SystemInfo
	{
		/// <summary>
		/// Unity gives an ID tied to the device; this one comes from the host machine's name,
		/// shared by every run there.
		/// </summary>
		public static string deviceUniqueIdentifier { get; set; } = "standin-" + System.Environment.MachineName.ToLowerInvariant();
		public static string deviceName { get; set; } = System.Environment.MachineName;
		public static string deviceModel { get; set; } = "StandIn Phone";
		public static string operatingSystem { get; set; } = "Android OS 4.4.2 / API-19";
		public static int systemMemorySize { get; set; } = 2048;
		public static int processorCount { get; set; } = System.Environment.ProcessorCount;
		public static int graphicsMemorySize { get; set; } = 512;
		public static string graphicsDeviceName { get; set; } = "StandIn GPU";
		public static string graphicsDeviceVendor { get; set; } = "StandIn";
		public static string graphicsDeviceVersion { get; set; } = "OpenGL ES 2.0";
		public static int graphicsShaderLevel { get; set; } = 30;
		public static int graphicsPixelFillrate { get; set; } = 2000;
		public static bool supportsImageEffects { get; set; } = true;
		public static bool supportsRenderTextures { get; set; } = true;
		public static bool supportsShadows { get; set; } = false;
		public static bool supportsVibration { get; set; } = true;
		public static bool supportsAccelerometer { get; set; } = true;
		public static int maxTextureSize { get; set; } = 4096;
	}
}
