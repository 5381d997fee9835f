// Stand-in for UnityEngine.Caching (Unity 4): the asset-bundle download cache. Nothing is cached; the calls answer as an empty cache.
namespace UnityEngine
{
	public sealed class Caching
	{
		public static bool enabled { get; set; } = true;
		public static bool ready { get { return true; } }
		public static long maximumAvailableDiskSpace { get; set; } = 4L * 1024 * 1024 * 1024;
		public static long spaceFree { get { return maximumAvailableDiskSpace; } }
		public static long spaceOccupied { get { return 0L; } }
		public static int expirationDelay { get; set; } = 150 * 24 * 3600;

		public static bool CleanCache() { return true; }
		/// <summary>
		/// Always false in this stub, whereas Unity returns true when that version is cached.
		/// </summary>
		public static bool IsVersionCached(string url, int version) { return false; }
		public static bool MarkAsUsed(string url, int version) { return false; }
		public static bool Authorize(string name, string domain, long size, string signature) { return true; }
		public static bool Authorize(string name, string domain, long size, int expiration, string signature) { return true; }
	}
}
