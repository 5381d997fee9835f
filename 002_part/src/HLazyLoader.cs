/// <summary>
/// The HLoader that ResManager builds from a LoaderConfig. Every package of the config is queued at
/// once; packages marked isPauseWhenStart wait until a caller asks for them (addItemListener with a
/// priority resumes them).
/// </summary>
public class HLazyLoader : HLoader
{
    public HLazyLoader(LoaderConfig config)
        : base(config.m_lName, config.m_iConnectNum, 0)
    {
        if (config.m_Items == null)
        {
            return;
        }
        foreach (LoaderConfigItem item in config.m_Items)
        {
            if (item == null)
            {
                continue;
            }
            add(config.m_basePath + item.url, item.id, item.upgrade_version, 0, 1, item.autoLoadInMemery, item.isPauseWhenStart);
        }
    }

    public void start()
    {
        start(m_inumConnections);
    }
}
