using UnityEngine;

/// <summary>
/// Settings of the main loader: its name, connection count, base path and resource packages.
/// </summary>
public class LoaderConfig : ScriptableObject
{
    public string m_lName;
    public int m_iConnectNum;
    public string m_basePath;
    public bool m_AllowAutoID;
    public LoaderConfigItem[] m_Items;
}
