// Stand-in for UnityEngine.QualitySettings and UnityEngine.QualityLevel (Unity 4): keeps the level and values set.
namespace UnityEngine
{
	public enum QualityLevel
	{
		Fastest = 0,
		Fast = 1,
		Simple = 2,
		Good = 3,
		Beautiful = 4,
		Fantastic = 5
	}

	public sealed class QualitySettings
	{
		public static QualityLevel currentLevel { get; set; } = QualityLevel.Good;
		public static string[] names { get { return System.Enum.GetNames(typeof(QualityLevel)); } }
		public static int GetQualityLevel() { return (int)currentLevel; }
		public static void SetQualityLevel(int index) { currentLevel = (QualityLevel)index; }
		/// <summary>
		/// The second argument is ignored. In Unity, passing false holds back costly changes such
		/// as anti-aliasing; here both overloads only store the level.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { currentLevel = (QualityLevel)index; }
		public static void IncreaseLevel() { if (currentLevel < QualityLevel.Fantastic) currentLevel++; }
		public static void DecreaseLevel() { if (currentLevel > QualityLevel.Fastest) currentLevel--; }
		public static int pixelLightCount { get; set; } = 1;
		public static int vSyncCount { get; set; }
		public static int antiAliasing { get; set; }
		public static int masterTextureLimit { get; set; }
		public static float shadowDistance { get; set; } = 40f;
		public static float lodBias { get; set; } = 1f;
	}
}
