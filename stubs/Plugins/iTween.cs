// Stands in for iTween (the tweening library). Working replacement for the calls the code makes: MoveTo, ScaleTo,
// RotateBy, AudioTo (by Hash or by value), Stop and Hash. Each tween is an iTween component added to the target; it
// runs on the frame loop (Update, or FixedUpdate with "usefixedupdate"), eases from the values at its start (after
// "delay") to the ones asked for over "time" (default 1 s, ease "easeOutExpo"), then sends "oncomplete" (with
// "oncompleteparams") to "oncompletetarget" (default: the target) and removes itself. A new tween of the same kind
// on an object replaces the running one, as in iTween. RotateBy's "amount" is in whole turns (x 360 degrees).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart,
		easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo,
		easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce,
		easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
	}

	enum Kind { Move, Scale, RotateBy, Audio }

	Kind m_kind;
	Hashtable m_args;
	float m_time = 1f;
	float m_delay;
	EaseType m_ease = EaseType.easeOutExpo;
	bool m_fixed;
	bool m_realTime;
	bool m_local;
	float m_elapsed;
	float m_lastEase;
	bool m_started;
	bool m_stopped;
	Vector3 m_from, m_to;
	float m_fromVolume, m_toVolume, m_fromPitch, m_toPitch;
	AudioSource m_audio;

	// ---- public API
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2) h.Add(args[i], args[i + 1]);
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveTo(GameObject target, Vector3 position, float time, bool useFixedUpdate)
	{
		MoveTo(target, Hash("position", position, "time", time, "usefixedupdate", useFixedUpdate));
	}
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time, bool useFixedUpdate)
	{
		ScaleTo(target, Hash("scale", scale, "time", time, "usefixedupdate", useFixedUpdate));
	}
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.RotateBy, args); }
	public static void RotateBy(GameObject target, Vector3 amount, float time) { RotateBy(target, Hash("amount", amount, "time", time)); }
	public static void AudioTo(GameObject target, Hashtable args) { Launch(target, Kind.Audio, args); }

	public static void Stop()
	{
		foreach (UnityEngine.Object o in FindObjectsOfType(typeof(iTween))) ((iTween)o).Finish(false);
	}
	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (iTween t in target.GetComponents<iTween>()) t.Finish(false);
	}
	public static void Stop(GameObject target, bool includechildren)
	{
		if (target == null) return;
		iTween[] tweens = includechildren ? target.GetComponentsInChildren<iTween>(true) : target.GetComponents<iTween>();
		foreach (iTween t in tweens) t.Finish(false);
	}

	// ---- set-up
	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		if (target == null || args == null) return;
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.m_kind == kind) old.Finish(false);
		iTween tw = target.AddComponent<iTween>();
		tw.m_kind = kind;
		tw.m_args = args;
		// The arguments read here and in Begin are the only ones this stub uses. Others, such as
		// "looptype", "speed", "path" and "onupdate", are ignored, unlike iTween, which reads
		// them. Every tween here therefore runs once over "time", moves in a straight line, and
		// reports only its start and its completion.
		tw.m_time = Float(args, "time", 1f);
		tw.m_delay = Float(args, "delay", 0f);
		tw.m_fixed = Bool(args, "usefixedupdate", false);
		tw.m_realTime = Bool(args, "ignoretimescale", false);
		tw.m_local = Bool(args, "islocal", false);
		if (args.Contains("easetype"))
		{
			object e = args["easetype"];
			if (e is EaseType) tw.m_ease = (EaseType)e;
			else if (e is string) Enum.TryParse((string)e, true, out tw.m_ease);
		}
	}

	static float Float(Hashtable args, string key, float def)
	{
		if (!args.Contains(key) || args[key] == null) return def;
		return Convert.ToSingle(args[key]);
	}
	static bool Bool(Hashtable args, string key, bool def)
	{
		return args.Contains(key) && args[key] is bool ? (bool)args[key] : def;
	}
	Vector3 Target(string vectorKey, Vector3 current, bool worldTransform)
	{
		Vector3 v = current;
		if (m_args.Contains(vectorKey))
		{
			object o = m_args[vectorKey];
			if (o is Transform) v = worldTransform ? ((Transform)o).position : ((Transform)o).localScale;
			else if (o is Vector3) v = (Vector3)o;
		}
		if (m_args.Contains("x")) v.x = Float(m_args, "x", v.x);
		if (m_args.Contains("y")) v.y = Float(m_args, "y", v.y);
		if (m_args.Contains("z")) v.z = Float(m_args, "z", v.z);
		return v;
	}

	void Begin()
	{
		m_started = true;
		Send("onstart", "onstarttarget", "onstartparams");
		switch (m_kind)
		{
			case Kind.Move:
				m_from = m_local ? transform.localPosition : transform.position;
				m_to = Target("position", m_from, true);
				break;
			case Kind.Scale:
				m_from = transform.localScale;
				m_to = Target("scale", m_from, false);
				break;
			case Kind.RotateBy:
				m_to = Target("amount", Vector3.zero, false) * 360f;
				break;
			case Kind.Audio:
				m_audio = m_args["audiosource"] as AudioSource ?? GetComponent<AudioSource>();
				if (m_audio != null)
				{
					m_fromVolume = m_audio.volume;
					m_fromPitch = m_audio.pitch;
					m_toVolume = Float(m_args, "volume", m_fromVolume);
					m_toPitch = Float(m_args, "pitch", m_fromPitch);
				}
				break;
		}
	}

	// ---- frame loop
	void Update() { if (!m_fixed) Step(m_realTime ? Time.unscaledDeltaTime : Time.deltaTime); }
	void FixedUpdate() { if (m_fixed) Step(Time.deltaTime); }

	void Step(float dt)
	{
		if (m_stopped) return;
		if (m_delay > 0f)
		{
			m_delay -= dt;
			if (m_delay > 0f) return;
			dt = -m_delay;
		}
		if (!m_started) Begin();
		m_elapsed += dt;
		float t = m_time > 0f ? Mathf.Clamp01(m_elapsed / m_time) : 1f;
		Apply(t >= 1f ? 1f : Ease(m_ease, t));
		if (t >= 1f) Finish(true);
	}

	void Apply(float e)
	{
		switch (m_kind)
		{
			case Kind.Move:
				Vector3 p = m_from + (m_to - m_from) * e;
				if (m_local) transform.localPosition = p;
				else transform.position = p;
				break;
			case Kind.Scale:
				transform.localScale = m_from + (m_to - m_from) * e;
				break;
			case Kind.RotateBy:
				object space = m_args["space"];
				transform.Rotate(m_to * (e - m_lastEase), space is Space ? (Space)space : Space.Self);
				break;
			case Kind.Audio:
				if (m_audio != null)
				{
					m_audio.volume = m_fromVolume + (m_toVolume - m_fromVolume) * e;
					m_audio.pitch = m_fromPitch + (m_toPitch - m_fromPitch) * e;
				}
				break;
		}
		m_lastEase = e;
	}

	void Finish(bool completed)
	{
		if (m_stopped) return;
		m_stopped = true;
		Destroy(this);
		if (completed) Send("oncomplete", "oncompletetarget", "oncompleteparams");
	}

	void Send(string methodKey, string targetKey, string paramsKey)
	{
		if (!m_args.Contains(methodKey)) return;
		string method = m_args[methodKey] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject to = m_args.Contains(targetKey) ? m_args[targetKey] as GameObject : gameObject;
		if (to == null) return;
		to.SendMessage(method, m_args.Contains(paramsKey) ? m_args[paramsKey] : null, SendMessageOptions.DontRequireReceiver);
	}

	// ---- easing (progress 0..1 -> eased progress; back and elastic overshoot)
	static float Ease(EaseType type, float t)
	{
		const float PI = Mathf.PI;
		switch (type)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return -t * (t - 2f);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -2f * t * t + 4f * t - 1f;
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: { float u = t - 1f; return u * u * u + 1f; }
			case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f + 4f * (t - 1f) * (t - 1f) * (t - 1f);
			case EaseType.easeInQuart: return t * t * t * t;
			case EaseType.easeOutQuart: { float u = t - 1f; return 1f - u * u * u * u; }
			case EaseType.easeInOutQuart: { if (t < 0.5f) return 8f * t * t * t * t; float u = t - 1f; return 1f - 8f * u * u * u * u; }
			case EaseType.easeInQuint: return t * t * t * t * t;
			case EaseType.easeOutQuint: { float u = t - 1f; return u * u * u * u * u + 1f; }
			case EaseType.easeInOutQuint: { if (t < 0.5f) return 16f * t * t * t * t * t; float u = t - 1f; return 1f + 16f * u * u * u * u * u; }
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * PI / 2f);
			case EaseType.easeOutSine: return Mathf.Sin(t * PI / 2f);
			case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(PI * t) - 1f);
			case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo:
				if (t <= 0f || t >= 1f) return t;
				return t < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - 0.5f * Mathf.Pow(2f, -20f * t + 10f);
			case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
			case EaseType.easeOutCirc: { float u = t - 1f; return Mathf.Sqrt(1f - u * u); }
			case EaseType.easeInOutCirc:
				return t < 0.5f ? 0.5f * (1f - Mathf.Sqrt(1f - 4f * t * t)) : 0.5f * (Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f);
			case EaseType.easeInBounce: return 1f - Bounce(1f - t);
			case EaseType.easeOutBounce: return Bounce(t);
			case EaseType.easeInOutBounce: return t < 0.5f ? 0.5f * (1f - Bounce(1f - 2f * t)) : 0.5f * Bounce(2f * t - 1f) + 0.5f;
			case EaseType.easeInBack: { const float s = 1.70158f; return t * t * ((s + 1f) * t - s); }
			case EaseType.easeOutBack: { const float s = 1.70158f; float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
			case EaseType.easeInOutBack:
				{
					const float s = 1.70158f * 1.525f;
					if (t < 0.5f) { float u = 2f * t; return 0.5f * (u * u * ((s + 1f) * u - s)); }
					float v = 2f * t - 2f;
					return 0.5f * (v * v * ((s + 1f) * v + s) + 2f);
				}
			case EaseType.easeInElastic:
				if (t <= 0f || t >= 1f) return t;
				return -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * (2f * PI) / 0.3f);
			case EaseType.easeOutElastic:
				if (t <= 0f || t >= 1f) return t;
				return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * (2f * PI) / 0.3f) + 1f;
			case EaseType.easeInOutElastic:
				if (t <= 0f || t >= 1f) return t;
				if (t < 0.5f) return -0.5f * Mathf.Pow(2f, 20f * t - 10f) * Mathf.Sin((20f * t - 11.125f) * PI / 4.5f);
				return 0.5f * Mathf.Pow(2f, -20f * t + 10f) * Mathf.Sin((20f * t - 11.125f) * PI / 4.5f) + 1f;
			case EaseType.spring:
				return (Mathf.Sin(t * PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
			case EaseType.punch:
				return t <= 0f || t >= 1f ? 0f : Mathf.Pow(2f, -10f * t) * Mathf.Sin(t * 2f * PI / 0.3f);
			default: return t;
		}
	}

	static float Bounce(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
