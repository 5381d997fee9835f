// Stand-in for UnityEngine.AudioSource, AudioClip, AudioListener, AudioRolloffMode, AudioType (Unity 4): plays no sound;
// keeps the settings and the play state on the clock (a clip is playing until its length has passed, for ever when it loops).
namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
	public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21 }

	public sealed class AudioClip : Object
	{
		public float length { get; set; }
		public int samples { get; set; }
		public int channels { get; set; } = 2;
		public int frequency { get; set; } = 44100;
		public bool isReadyToPlay { get { return true; } }
	}

	public sealed class AudioSource : Behaviour
	{
		bool m_playing;
		bool m_paused;
		float m_startTime;
		float m_pausedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool ignoreListenerVolume { get; set; }
		public bool ignoreListenerPause { get; set; }
		public bool bypassEffects { get; set; }
		public int priority { get; set; } = 128;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float panLevel { get; set; } = 1f;
		public float pan { get; set; }
		public float spread { get; set; }
		public float dopplerLevel { get; set; } = 1f;
		public AudioRolloffMode rolloffMode { get; set; }

		public float time
		{
			get { return m_paused ? m_pausedAt : (m_playing ? (Time.time - m_startTime) * PitchAbs : 0f); }
			set { m_startTime = Time.time - value / PitchAbs; m_pausedAt = value; }
		}
		float PitchAbs { get { return pitch != 0f ? Mathf.Abs(pitch) : 1f; } }

		public bool isPlaying
		{
			get
			{
				if (!m_playing || m_paused) return false;
				if (loop) return true;
				return clip != null && time < clip.length;
			}
		}

		public void Play() { Play(0UL); }
		/// <summary>
		/// The delay is ignored, so playback starts at once; Unity holds the start back by that
		/// many samples.
		/// </summary>
		public void Play(ulong delay)
		{
			m_playing = true;
			m_paused = false;
			m_startTime = Time.time;
		}
		public void PlayDelayed(float delay)
		{
			Play();
			m_startTime = Time.time + delay;
		}
		/// <summary>
		/// Plays nothing and leaves isPlaying and time untouched, whereas Unity plays the clip once
		/// on this source.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { m_playing = false; m_paused = false; }
		public void Pause()
		{
			if (!m_playing || m_paused) return;
			m_pausedAt = time;
			m_paused = true;
		}
		/// <summary>
		/// Creates nothing and plays nothing; Unity plays the clip from a temporary object at that
		/// position.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
