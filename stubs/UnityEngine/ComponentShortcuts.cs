// Stands in for the Unity 4 shortcut properties of Component and GameObject (renderer, camera, animation...): the
// GameObject's component of that type, or null.
namespace UnityEngine
{
    public partial class Component
    {
        public Renderer renderer { get { return m_gameObject.renderer; } }
        public Camera camera { get { return m_gameObject.camera; } }
        public Animation animation { get { return m_gameObject.animation; } }
        public Light light { get { return m_gameObject.light; } }
        public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
        public Collider collider { get { return m_gameObject.collider; } }
        public ParticleSystem particleSystem { get { return m_gameObject.particleSystem; } }
        public ParticleEmitter particleEmitter { get { return m_gameObject.particleEmitter; } }
        public AudioSource audio { get { return m_gameObject.audio; } }
        public NetworkView networkView { get { return m_gameObject.networkView; } }
    }

    public sealed partial class GameObject
    {
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
    }
}
