// Stands in for UnityEngine.Application (Unity 4) on an Android device: platform Android, paths into Assets/StreamingAssets
// (dataPath is the package; "jar:file://" + dataPath + "!/assets/..." reads StreamingAssets) and a data folder; levels are
// built by the Player through EngineLoop.LevelBuilder.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }


    public sealed class Application
    {
        internal static int s_loadedLevel;
        internal static string s_streamingAssets;
        internal static string s_dataFolder;
        internal static bool s_quit;

        internal static string StreamingAssetsFolder
        {
            get
            {
                if (s_streamingAssets == null)
                {
                    string dir = Directory.GetCurrentDirectory();
                    for (string d = dir; d != null; d = Path.GetDirectoryName(d))
                        if (Directory.Exists(Path.Combine(d, "Assets", "StreamingAssets"))) { dir = d; break; }
                    s_streamingAssets = Path.Combine(dir, "Assets", "StreamingAssets");
                }
                return s_streamingAssets;
            }
        }
        internal static string DataFolder
        {
            get
            {
                if (s_dataFolder == null) s_dataFolder = Path.Combine(Path.GetTempPath(), "unity_player_data");
                Directory.CreateDirectory(s_dataFolder);
                return s_dataFolder;
            }
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string unityVersion { get { return "4.6.9f1"; } }
        /// <summary>
        /// This is always local network reachability here, while Unity reports the device's real
        /// state, NotReachable included.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static string dataPath { get { return Path.GetDirectoryName(Path.GetDirectoryName(StreamingAssetsFolder)).Replace('\\', '/') + "/game.apk"; } }
        public static string streamingAssetsPath { get { return "jar:file://" + dataPath + "!/assets"; } }
        public static string persistentDataPath { get { return DataFolder.Replace('\\', '/'); } }
        public static string temporaryCachePath { get { return Path.Combine(DataFolder, "cache").Replace('\\', '/'); } }

        public static int loadedLevel { get { return s_loadedLevel; } }
        /// <summary>
        /// This is never true here, unlike Unity, where it is true while a level is loading.
        /// </summary>
        public static bool isLoadingLevel { get { return false; } }
        public static void LoadLevel(int index) { EngineLoop.RequestLevel(index, null); }
        public static AsyncOperation LoadLevelAsync(int index)
        {
            AsyncOperation op = new AsyncOperation();
            EngineLoop.RequestLevel(index, op);
            return op;
        }

        /// <summary>
        /// OpenURL only logs the link, unlike Unity, which opens it in the app that handles it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void Quit() { s_quit = true; }
    }
}
