// Stands in for UnityEngine.AssetBundleRequest (Unity 4): the result of AssetBundle.LoadAsync.
namespace UnityEngine
{
    public sealed class AssetBundleRequest : AsyncOperation
    {
        internal Object m_asset;

        public Object asset { get { return m_asset; } }
        public Object[] allAssets { get { return m_asset != null ? new Object[] { m_asset } : new Object[0]; } }
    }
}
