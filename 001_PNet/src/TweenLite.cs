/*
 * Keeps a static registry of tweens, each tied to a host object and a list of property animations.
 * to() builds a tween and puts it in a pending list. The static Update, called once per frame,
 * moves live pending tweens into the active list, advances each one, then removes the disposed
 * ones. Clear marks every tween of a host as disposed, so it is dropped on a later Update. Timing
 * uses real time since startup, so it ignores Time.timeScale, and the global bPaused flag freezes
 * only tweens created as pausable.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;

using UnityEngine;

public class TweenLite
{
	/// <summary>
	/// One animated property: pf is written each step with a value interpolated from begin to end.
	/// If info is set, it is invoked on host once, when the elapsed time passes duration.
	/// </summary>
	class TweenItem
	{
		public object host;
		public System.Type t;
		public MethodInfo info;
		public PropertyInfo pf;
		public object key;
		public object end;
		public object begin;
		public float time;
		public float duration;
		public bool isUiElement;
        public bool disposed;
	}

	public TweenLite()
	{
	}

	public TweenLite(object obj, float duration, Hashtable args)
	{
		System.Type t = obj.GetType();
		
		m_Host = obj;
		m_delay = 0;
		m_time = Time.realtimeSinceStartup;
		
		if (args.Contains("delay"))
		{
			// delay and CanPaused are removed from args after being read, so the caller's
			// hashtable is changed. The values must be a boxed float and a boxed bool, or the
			// casts throw.
			m_delay = (float)args["delay"];
			args.Remove("delay");
		}

		if (args.Contains("CanPaused"))
		{
			m_bCanPaused = (bool)args["CanPaused"];
			args.Remove("CanPaused");
		}

	}

	public TweenLite(object obj, float duration, object[] vars)
	{
		System.Type t = obj.GetType();
		m_Host = obj;
	}





	private bool m_bDisposed;
	private float m_time;
	private float m_delay;
	private object m_Host;
	private bool m_bCanPaused;
	private float m_PauseStartTime;

	List<TweenItem> m_tweenItems = new List<TweenItem>();
	List<TweenItem> m_erasedItems = new List<TweenItem>();

	static List<TweenLite> m_tweens = new List<TweenLite>();
	/// <summary>
	/// to() only appends here, so a tween created from a completion callback during Update does not
	/// change m_tweens while it is being iterated.
	/// </summary>
	static List<TweenLite> m_peddingtweens = new List<TweenLite>();

	public static bool bPaused=false;
    public static int TweensCount
    {
        get
        {
            return m_tweens.Count;
        }
    }

    public static int PeddingTweensCount
    {
        get
        {
            return m_peddingtweens.Count;
        }
    }

	public static void to(object obj, float duration, params object[] vars)
	{
		TweenLite tw = new TweenLite(obj, duration, vars);
		m_peddingtweens.Add(tw);
	}

	public static void to(object obj, float duration, Hashtable args)
	{
		TweenLite tw = new TweenLite(obj, duration, args);
		m_peddingtweens.Add(tw);
	}

	public static void Clear(object obj)
	{
		foreach (TweenLite t in m_tweens)
		{
			if (t.m_Host == obj)
			{
				t.m_bDisposed = true;
			}
		}

		foreach (TweenLite t in m_peddingtweens)
		{
			if (t.m_Host == obj)
			{
				t.m_bDisposed = true;
			}
		}
	}

	void OnUpdate()
	{
		// Records when the pause began. On resume, the paused span is added to the tween's start
		// and to every item's start, so progress continues from where it stopped. For example,
		// after a 2 s pause an item started at 10 s counts as started at 12 s.
		if (bPaused && m_bCanPaused)
		{
			if (m_PauseStartTime <= 0.0f)
			{
				m_PauseStartTime = Time.realtimeSinceStartup;
			}
			return;
		}
		else
		{
			if (m_PauseStartTime > 0.0f)
			{
				m_time += Time.realtimeSinceStartup - m_PauseStartTime;
				for (int i = 0; i < m_tweenItems.Count; ++i)
				{
					TweenItem ti = m_tweenItems[i];
                    ti.time += Time.realtimeSinceStartup - m_PauseStartTime;
				}
				m_PauseStartTime = 0.0f;
			}
		}

		if (m_bDisposed)
			return;

		if (Time.realtimeSinceStartup < m_time + m_delay)
		{
			return;
		}
		
		// The delay is subtracted here, so each item's progress is (time - ti.time) / duration.
		// Progress outside 0..1 is clamped by the Lerp calls.
		float time = (Time.realtimeSinceStartup  - m_delay);


		for (int i = 0; i < m_tweenItems.Count; ++i)
		{
			TweenItem ti = m_tweenItems[i];

            //clear disposed tweens.
            if (ti.disposed)
            {
                m_erasedItems.Add(ti);
                continue;
            }

			System.Object v = null;
			
			if (ti.end is System.Boolean)
			{
				// Booleans are not interpolated; the end value is applied only once the duration
				// has passed.
				if (time - ti.time > ti.duration)
					v = (bool)ti.end;
			}
			else if(ti.end is System.Int32)
			{
        	    // Interpolated as a float, then truncated toward zero, so 0 to 10 at progress 0.55
        	    // gives 5.
        	    v = (int)Mathf.Lerp((int)ti.begin, (int)ti.end, (time - ti.time) / ti.duration);
			}
			else if(ti.end is System.Single)
			{
				v = Mathf.Lerp((float)ti.begin, (float)ti.end, (time - ti.time) / ti.duration);
			}
			else if(ti.end is UnityEngine.Color)
			{
				v = Color.Lerp((Color)ti.begin, (Color)ti.end, (time - ti.time) / ti.duration);
			}
			else if(ti.end is UnityEngine.Vector2)
			{
				v = Vector2.Lerp((Vector2)ti.begin , (Vector2)ti.end, (time - ti.time) / ti.duration);
			} else if (ti.end is UnityEngine.Vector3)
			{
				v = Vector3.Lerp((Vector3)ti.begin, (Vector3)ti.end, (time - ti.time) / ti.duration);
            }

            if (v != null && ti.pf != null)
            {
                ti.pf.SetValue(m_Host, v, null);
            }

            // This check runs after the final value has been written, so a completion callback
            // sees the end state.
            if (time - ti.time > ti.duration)
            {
                //we must invoke once.
                if (ti.info != null)
                {
                    ti.info.Invoke(ti.host, null);
                }

                ti.disposed = true;
                m_erasedItems.Add(ti);
                continue;
            }
		}


		// Items are removed only after the loop, because removing them inside the indexed loop
		// would skip entries.
		foreach (TweenItem ti in m_erasedItems)
		{
			m_tweenItems.Remove(ti);
		}
		if (m_erasedItems.Count > 0)
			m_erasedItems.Clear();

		if (m_tweenItems.Count== 0)
		{
			// An empty tween marks itself disposed, and the static Update removes it at the end of
			// the same pass.
			m_bDisposed = true;
        }
    }

	public static void Update()
	{
		foreach (TweenLite tween in m_peddingtweens)
		{
			if (tween.m_bDisposed)
			{
				// A pending tween disposed before its first update is dropped, and its host
				// reference is released.
				tween.m_Host = null;
				continue;
			}
			m_tweens.Add(tween);
		}
		m_peddingtweens.Clear();

		foreach (TweenLite tween in m_tweens)
		{
			tween.OnUpdate();
		}
		// The index advances only when nothing is removed, so RemoveAt does not skip the next
		// tween.
		for (int i = 0; i < m_tweens.Count; )
		{
			if (m_tweens[i].m_bDisposed)
			{
				m_tweens.RemoveAt(i);
				continue;
			}
			++i;
		}
	}
}
