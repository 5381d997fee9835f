/// <summary>
/// One asset of a package's reference list: its name, its kind (an index into
/// AssetBundleConfig.ToEnginType, -1 for none) and whether it is loaded, and loaded in the
/// background, as soon as the package is downloaded.
/// </summary>
[System.Serializable]
public class AssetItemConfig
{
    public string m_itemName = string.Empty;
    public int m_itemType = -1;
    public bool m_isAutoLoad;
    public bool m_isAsyncLoad;
}
