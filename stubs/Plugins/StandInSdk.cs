// Shared by the SDK stand-ins (Android activity, Google sign-in, Facebook, billing): the account the Player names,
// the billing answer, and the callback pump that hands an SDK's answer to the code on a later frame, on the main
// thread, as the real SDKs do.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class StandInSdk
{
	static string s_account = Environment.GetEnvironmentVariable("PLAYER_ACCOUNT");

	// The account the sign-in stand-ins sign in (the Player sets it, or the PLAYER_ACCOUNT environment variable).
	// Empty: the user cancels the sign-in.
	public static string Account
	{
		get { return s_account; }
		set { s_account = value; }
	}

	// Billing answers unpaid; only a test sets this.
	public static bool Paid { get; set; }

	// Runs the action on the next frame.
	public static void Post(Action action)
	{
		StandInCallbackPump.Queue(action);
	}

	// UnitySendMessage as the Java side does it: to the objects whose scripts have a method of that name.
	public static void SendToScripts(string methodName, string arg)
	{
		Post(delegate
		{
			List<GameObject> sent = new List<GameObject>();
			foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
			{
				MonoBehaviour mb = (MonoBehaviour)o;
				if (sent.Contains(mb.gameObject)) continue;
				if (!HasMethod(mb.GetType(), methodName)) continue;
				sent.Add(mb.gameObject);
				mb.gameObject.SendMessage(methodName, arg, SendMessageOptions.DontRequireReceiver);
			}
			if (sent.Count == 0) Debug.LogWarning("SDK stand-in: no receiver for " + methodName);
		});
	}

	static bool HasMethod(Type t, string name)
	{
		for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			if (t.GetMember(name, System.Reflection.MemberTypes.Method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
				| System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly).Length > 0) return true;
		return false;
	}
}

// The frame hook of StandInSdk.Post: a hidden object kept across levels.
public class StandInCallbackPump : MonoBehaviour
{
	static readonly Queue<Action> s_queue = new Queue<Action>();
	static StandInCallbackPump s_instance;

	internal static void Queue(Action action)
	{
		lock (s_queue) s_queue.Enqueue(action);
		if (s_instance == null)
		{
			GameObject go = new GameObject("_SdkStandInCallbacks");
			go.hideFlags = HideFlags.HideAndDontSave;
			DontDestroyOnLoad(go);
			s_instance = go.AddComponent<StandInCallbackPump>();
		}
	}

	void Update()
	{
		List<Action> now = new List<Action>();
		lock (s_queue)
		{
			while (s_queue.Count > 0) now.Add(s_queue.Dequeue());
		}
		foreach (Action a in now) a();
	}
}
