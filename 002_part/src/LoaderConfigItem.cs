/// <summary>
/// One resource package of the resource list: its file, version and how the loader treats it.
/// </summary>
public class LoaderConfigItem
{
    public string id;
    public string url;
    public string version;
    public string m_MD5;
    public int upgrade_version;
    public bool is_at_document_path;
    public bool autoLoadInMemery;
    public bool isPauseWhenStart;
}
