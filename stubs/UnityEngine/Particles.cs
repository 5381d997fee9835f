// Stand-in for UnityEngine.ParticleSystem, ParticleEmitter, ParticleRenderer, ParticleAnimator, Particle (Unity 4):
// no particle is simulated or drawn; the settings are kept and Play/Stop keep the play state.
namespace UnityEngine
{
	/// <summary>
	/// Keeps settings and a playing or paused state only. Play, Stop and Pause, called without an
	/// argument, also apply to every ParticleSystem under the object, inactive ones included.
	/// </summary>
	public sealed class ParticleSystem : Component
	{
		bool m_playing;
		bool m_paused;

		public Color startColor { get; set; } = Color.white;
		public float startDelay { get; set; }
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public float startRotation { get; set; }
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public float playbackSpeed { get; set; } = 1f;
		public float gravityModifier { get; set; }
		public int maxParticles { get; set; } = 1000;
		public int randomSeed { get; set; }
		public float time { get; set; }
		/// <summary>
		/// Always zero, unlike Unity, which counts the live particles.
		/// </summary>
		public int particleCount { get { return 0; } }
		public bool isPlaying { get { return m_playing && !m_paused; } }
		public bool isPaused { get { return m_paused; } }
		public bool isStopped { get { return !m_playing; } }
		public bool isAlive() { return isPlaying; }

		ParticleSystem[] Targets(bool withChildren)
		{
			if (!withChildren || gameObject == null) return new ParticleSystem[] { this };
			return gameObject.GetComponentsInChildren<ParticleSystem>(true);
		}
		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in Targets(withChildren)) { p.m_playing = true; p.m_paused = false; }
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem p in Targets(withChildren)) { p.m_playing = false; p.m_paused = false; }
		}
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren)
		{
			foreach (ParticleSystem p in Targets(withChildren)) if (p.m_playing) p.m_paused = true;
		}
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { }
		public void Simulate(float t, bool withChildren) { }
		public void Simulate(float t, bool withChildren, bool restart) { }
		public void Emit(int count) { }
		/// <summary>
		/// Reports the play state only, unlike Unity, where a stopped system stays alive until its
		/// remaining particles die.
		/// </summary>
		public bool IsAlive() { return isPlaying; }
		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem p in Targets(withChildren)) if (p.isPlaying) return true;
			return false;
		}
	}

	public struct Particle
	{
		public Vector3 position { get; set; }
		public Vector3 velocity { get; set; }
		public float energy { get; set; }
		public float startEnergy { get; set; }
		public float size { get; set; }
		public float rotation { get; set; }
		public float angularVelocity { get; set; }
		public Color color { get; set; }
	}

	public class ParticleEmitter : Component
	{
		Particle[] m_particles = new Particle[0];

		public bool enabled { get; set; } = true;
		public bool emit { get; set; } = true;
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
		public float minEnergy { get; set; } = 3f;
		public float maxEnergy { get; set; } = 3f;
		public float minEmission { get; set; } = 50f;
		public float maxEmission { get; set; } = 50f;
		public float emitterVelocityScale { get; set; } = 0.05f;
		public Vector3 worldVelocity { get; set; }
		public Vector3 localVelocity { get; set; }
		public Vector3 rndVelocity { get; set; }
		public bool useWorldSpace { get; set; } = true;
		public bool rndRotation { get; set; }
		public float angularVelocity { get; set; }
		public float rndAngularVelocity { get; set; }
		public Particle[] particles
		{
			get { return (Particle[])m_particles.Clone(); }
			set { m_particles = value != null ? (Particle[])value.Clone() : new Particle[0]; }
		}
		public int particleCount { get { return m_particles.Length; } }

		/// <summary>
		/// These Emit overloads add nothing to particles, unlike Unity, where they create new ones.
		/// </summary>
		public void Emit() { }
		public void Emit(int count) { }
		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color) { }
		public void ClearParticles() { m_particles = new Particle[0]; }
		public void Simulate(float deltaTime) { }
	}

	public sealed class ParticleRenderer : Renderer
	{
		public float lengthScale { get; set; } = 2f;
		public float velocityScale { get; set; }
		public float cameraVelocityScale { get; set; }
		public float maxParticleSize { get; set; } = 0.25f;
		public int uvAnimationXTile { get; set; } = 1;
		public int uvAnimationYTile { get; set; } = 1;
		public float uvAnimationCycles { get; set; } = 1f;
	}

	public sealed class ParticleAnimator : Component
	{
		public bool doesAnimateColor { get; set; } = true;
		public Color[] colorAnimation { get; set; } = new Color[5];
		public Vector3 worldRotationAxis { get; set; }
		public Vector3 localRotationAxis { get; set; }
		public float sizeGrow { get; set; }
		public Vector3 rndForce { get; set; }
		public Vector3 force { get; set; }
		public float damping { get; set; } = 1f;
		public bool autodestruct { get; set; }
	}
}
