// Stands in for UnityEngine.Behaviour (Unity 4): a component that can be enabled and disabled (OnEnable/OnDisable follow).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_onEnabled;   // OnEnable delivered and no OnDisable since

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                EngineLoop.EnabledChanged(this);
            }
        }
    }
}
