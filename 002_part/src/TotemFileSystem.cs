using System.IO;

/// <summary>
/// Totem file system 接口.
/// </summary>
internal class TotemFileSystem
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TotemFileSystem"/> class.
    /// </summary>
    public TotemFileSystem()
    {
    }

    /// <summary>
    /// 获取 Local File Path
    /// </summary>
    /// <returns>The file path.</returns>
    public static string GetAssetbundlesPath()
    {
        string result = null;

        // The "!/assets/" part addresses a folder inside the APK archive rather than a plain
        // directory, so File APIs cannot open this path directly.
        result = UnityEngine.Application.dataPath + "!/assets/assetbundles_android/";

        return result;
    }

    /// <summary>
    /// 获取 Local File URL
    /// </summary>
    /// <returns>The file url.</returns>
    public static string GetAssetbundlesURL()
    {
        var local_path = GetAssetbundlesPath();

        var local_url = "jar:file://" + local_path;

        return local_url;
    }

    /// <summary>
    /// 获取User Document Path
    /// </summary>
    /// <returns>User Document Path.</returns>
    public static string GetUserDocumentPath()
    {
        string result = null;

        // Every platform resolves to the Android branch here, so the result is always
        // persistentDataPath followed by "/".
        result = TotemFileSystem.GetAndroidDocumentsPath();

        return result;
    }

    /// <summary>
    /// 检查File pPath是否存在
    /// </summary>
    /// <returns><c>true</c>, if it exists was filed, <c>false</c> otherwise.</returns>
    /// <param name="file_path">File path.</param>
    public static bool Exists(string file_path)
    {
        bool retVal = false;

        // File.Exists returns false for null, empty or invalid paths and for paths inside the APK
        // archive.
        retVal = File.Exists(file_path);

        return retVal;
    }

    /// <summary>
    /// Iphone Documents Path
    /// </summary>
    /// <returns>The iphone documents path.</returns>
    private static string GetiPhoneDocumentsPath()
    {
        return UnityEngine.Application.persistentDataPath + "/";
    }

    /// <summary>
    /// Android Documents Path
    /// </summary>
    /// <returns>The android documents path.</returns>
    private static string GetAndroidDocumentsPath()
    {
        return UnityEngine.Application.persistentDataPath + "/";
    }

    /// <summary>
    /// Windows Documents Path
    /// </summary>
    /// <returns>The windows documents path.</returns>
    private static string GetWindowsDocumentsPath()
    {
        string result = UnityEngine.Application.dataPath + "/../";
        return result;
    }
}
