// Stand-in for UnityEngine.Animation, AnimationState, AnimationClip, WrapMode, PlayMode, QueueMode, AnimationBlendMode (Unity 4):
// legacy animation that moves nothing but keeps the play state on the clock: a clip plays from Play/CrossFade until its
// length has passed (for ever when it loops). The art is missing, so a state asked for by a name that has no clip is made
// blank (length 0) on first ask, like the placeholders' parts; GetClip and GetClipCount answer only the clips really added.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
		public float frameRate { get; set; } = 30f;
		public WrapMode wrapMode { get; set; }
		public Bounds localBounds { get; set; }
		/// <summary>
		/// AddEvent stores nothing here, so no animation event is ever sent, unlike Unity, which
		/// keeps the event on the clip and calls the named function when playback passes its time.
		/// </summary>
		public void AddEvent(AnimationEvent evt) { }
		public void ClearCurves() { }
		public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
		{
			// SetCurve keeps no curve and only stretches length to the last key's time, unlike
			// Unity, which stores the curve and animates the property with it.
			if (curve != null && curve.length > 0) length = Mathf.Max(length, curve[curve.length - 1].time);
		}
	}

	public sealed class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public string stringParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
	}

	[Serializable]
	public sealed class AnimationState
	{
		internal Animation m_owner;
		internal bool m_implicit;
		internal bool m_playing;
		internal float m_startTime;   // Time.time at which time was 0 at speed 1
		float m_time;

		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled
		{
			get { return m_playing; }
			set
			{
				if (value && !m_playing) { m_playing = true; m_startTime = Time.time - m_time / NonZeroSpeed; }
				else if (!value) { m_time = time; m_playing = false; }
			}
		}
		public float speed { get; set; } = 1f;
		public float weight { get; set; } = 1f;
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float time
		{
			get { return m_playing ? (Time.time - m_startTime) * speed : m_time; }
			set { m_time = value; m_startTime = Time.time - value / NonZeroSpeed; }
		}
		public float normalizedTime
		{
			get { return length > 0f ? time / length : 1f; }
			set { time = value * length; }
		}
		// Unity's tracked reference tests true when the state exists; a blank state (no clip of that name) tests false.
		public static implicit operator bool(AnimationState state) { return state != null && !state.m_implicit; }

		public void AddMixingTransform(Transform mix) { }
		public void AddMixingTransform(Transform mix, bool recursive) { }
		public void RemoveMixingTransform(Transform mix) { }

		float NonZeroSpeed { get { return speed != 0f ? speed : 1f; } }

		internal WrapMode EffectiveWrap
		{
			get
			{
				if (wrapMode != WrapMode.Default) return wrapMode;
				if (m_owner != null && m_owner.wrapMode != WrapMode.Default) return m_owner.wrapMode;
				return clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : WrapMode.Once;
			}
		}
		internal bool IsRunning
		{
			get
			{
				if (!m_playing) return false;
				WrapMode w = EffectiveWrap;
				if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
				float t = time;
				return speed >= 0f ? t < length : t > 0f;
			}
		}
		internal void Start()
		{
			m_playing = true;
			time = speed >= 0f ? 0f : length;
		}
		internal void StopState()
		{
			m_playing = false;
			m_time = 0f;
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_states = new List<AnimationState>();
		AnimationClip m_clip;
		AnimationClip m_blankClip;

		public WrapMode wrapMode { get; set; }
		public bool playAutomatically { get; set; } = true;
		public bool animatePhysics { get; set; }
		public bool animateOnlyIfVisible { get; set; } = true;
		public AnimationCullingType cullingType { get; set; }
		public Bounds localBounds { get; set; }

		// the default clip; with none set, a blank one (length 0), as the placeholders' parts are blank
		public AnimationClip clip
		{
			get
			{
				if (m_clip != null) return m_clip;
				if (m_blankClip == null) m_blankClip = new AnimationClip();
				return m_blankClip;
			}
			set { m_clip = value; }
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_states)
					if (s.IsRunning) return true;
				return false;
			}
		}

		/// <summary>
		/// A name with no state gets a new blank state of length 0 here instead of null as in
		/// Unity, so test the result as a bool to tell the two apart.
		/// </summary>
		public AnimationState this[string name] { get { return State(name, true); } }

		AnimationState State(string name, bool create)
		{
			if (name == null) return null;
			foreach (AnimationState s in m_states)
				if (s.name == name) return s;
			if (!create) return null;
			AnimationClip c = m_clip != null && m_clip.name == name ? m_clip : new AnimationClip();
			if (c != m_clip) c.name = name;
			AnimationState st = new AnimationState();
			st.m_owner = this;
			st.m_implicit = c != m_clip;
			st.name = name;
			st.clip = c;
			m_states.Add(st);
			return st;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			AnimationState st = State(newName, true);
			st.clip = clip;
			st.m_implicit = false;
			if (m_clip == null) m_clip = clip;
		}
		/// <summary>
		/// The frame range is ignored and the whole clip is added, unlike Unity, which adds only
		/// the frames from firstFrame to lastFrame.
		/// </summary>
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { AddClip(clip, newName); }
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame) { AddClip(clip, newName); }
		public void RemoveClip(string clipName)
		{
			AnimationState st = State(clipName, false);
			if (st != null) m_states.Remove(st);
		}
		public void RemoveClip(AnimationClip clip) { m_states.RemoveAll(s => s.clip == clip); }
		public AnimationClip GetClip(string name)
		{
			AnimationState st = State(name, false);
			return st != null && !st.m_implicit ? st.clip : null;
		}
		public int GetClipCount()
		{
			int n = 0;
			foreach (AnimationState s in m_states) if (!s.m_implicit) n++;
			return n;
		}

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode)
		{
			if (m_clip == null) return false;
			return Play(m_clip.name, mode);
		}
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState st = State(animation, true);
			foreach (AnimationState s in m_states)
				if (s != st && (mode == PlayMode.StopAll || s.layer == st.layer)) s.StopState();
			st.Start();
			// This answers true even when no clip has that name, unlike Unity, which returns
			// false; the name just plays a blank state of length 0.
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		/// <summary>
		/// fadeLength is ignored: the clip starts at once and the others on its layer stop, unlike
		/// Unity, which fades over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
		public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
		public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState st = State(animation, true);
			st.weight = targetWeight;
			if (!st.m_playing) st.Start();
		}
		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
		public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation, queue, PlayMode.StopSameLayer); }
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			// the queued clip starts when the others have run their length
			AnimationState st = State(animation, true);
			float wait = 0f;
			if (queue == QueueMode.CompleteOthers)
				foreach (AnimationState s in m_states)
					if (s != st && s.IsRunning && s.speed > 0f) wait = Mathf.Max(wait, (s.length - s.time) / s.speed);
			st.Start();
			st.time = -wait * st.speed;
			return st;
		}
		public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation, queue); }

		public bool IsPlaying(string name)
		{
			AnimationState st = State(name, false);
			return st != null && st.IsRunning;
		}
		public void Stop()
		{
			foreach (AnimationState s in m_states) s.StopState();
		}
		public void Stop(string name)
		{
			AnimationState st = State(name, false);
			if (st != null) st.StopState();
		}
		public void Rewind()
		{
			foreach (AnimationState s in m_states) s.time = 0f;
		}
		public void Rewind(string name)
		{
			AnimationState st = State(name, false);
			if (st != null) st.time = 0f;
		}
		public void Sample() { }
		public void SyncLayer(int layer) { }

		public IEnumerator GetEnumerator()
		{
			List<AnimationState> real = new List<AnimationState>();
			foreach (AnimationState s in m_states) if (!s.m_implicit) real.Add(s);
			return real.GetEnumerator();
		}
	}

	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }
}
