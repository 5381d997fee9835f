// Stand-in for UnityEngine.Input (Unity 4): no device; the values are the ones the Player sets
// (mouse position, keys, mouse buttons, axes, touches, acceleration). Presses last one frame:
// the frame loop calls Input.EndFrame() after each frame to clear the "down"/"up" states.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public sealed class Input
	{
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
		static readonly List<Touch> s_touches = new List<Touch>();

		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }
		public static bool multiTouchEnabled { get; set; }
		public static bool imeIsSelected { get { return false; } }
		public static string inputString { get; set; } = "";
		public static string compositionString { get { return ""; } }

		// --- set by the Player ---
		public static void PressKey(KeyCode key)
		{
			if (s_held.Add(key)) s_down.Add(key);
		}
		public static void ReleaseKey(KeyCode key)
		{
			if (s_held.Remove(key)) s_up.Add(key);
		}
		public static void SetAxis(string axisName, float v) { s_axes[axisName] = v; }
		public static void SetTouches(Touch[] touches)
		{
			s_touches.Clear();
			if (touches != null) s_touches.AddRange(touches);
		}
		public static void EndFrame()
		{
			s_down.Clear();
			s_up.Clear();
			inputString = "";
		}

		// --- read by the code ---
		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		/// <summary>
		/// An unknown name maps to KeyCode.None and reads false, whereas Unity throws an
		/// ArgumentException.
		/// </summary>
		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		/// <summary>
		/// Unlike Unity's input manager buttons, a button here counts as held whenever its axis
		/// value is nonzero.
		/// </summary>
		public static bool GetButton(string buttonName) { return GetAxisRaw(buttonName) != 0f; }
		public static bool anyKey { get { return s_held.Count > 0; } }
		public static bool anyKeyDown { get { return s_down.Count > 0; } }
		/// <summary>
		/// Returns the raw value set by the Player, with none of the smoothing Unity applies.
		/// </summary>
		public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
		public static float GetAxisRaw(string axisName)
		{
			float v;
			return s_axes.TryGetValue(axisName, out v) ? v : 0f;
		}
		public static int touchCount { get { return s_touches.Count; } }
		public static Touch[] touches { get { return s_touches.ToArray(); } }
		public static Touch GetTouch(int index) { return s_touches[index]; }
		public static void ResetInputAxes()
		{
			s_held.Clear();
			s_down.Clear();
			s_up.Clear();
			s_axes.Clear();
		}

		static KeyCode KeyFromName(string name)
		{
			if (string.IsNullOrEmpty(name)) return KeyCode.None;
			if (name.Length == 1) name = name.ToUpperInvariant();
			name = name.Replace(" ", "");
			KeyCode k;
			return System.Enum.TryParse(name, true, out k) ? k : KeyCode.None;
		}
	}
}
