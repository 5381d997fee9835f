/*
 * Provides a separate manual coroutine scheduler with its own static lists and id counter, so ids
 * issued here never clash with those issued by CoroutineLite. A coroutine starts by running to its
 * first yield and waits in a pending list. FixedUpdate then promotes pending entries, drops
 * stopped ids, advances each active coroutine once and removes finished ones. A yielded
 * myDelaySeconds holds its coroutine until the delay reports done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//1.为了可控制的LUA协同 
//2.为了在对应协同结束的时候立即删除协同

public class CoroutineLiteForMessage
{
	/// <summary>
	/// Active coroutines, each paired with its id and advanced once per tick.
	/// </summary>
	static List<KeyValuePair<int, IEnumerator> > m_InternalCoroutines = new List<KeyValuePair<int, IEnumerator> > ();
	/// <summary>
	/// Ids whose removal is deferred to the next removal pass inside FixedUpdate.
	/// </summary>
	static List<int> m_erasedCoroutines = new List<int> ();
	/// <summary>
	/// Newly started coroutines, kept apart until the next tick begins.
	/// </summary>
	static List<KeyValuePair<int, IEnumerator> > m_addCoroutines = new List<KeyValuePair<int, IEnumerator> > ();
	static	int	m_coroutineSeq = 0;

	public static void ClearAll()
	{
		m_InternalCoroutines.Clear ();	
		m_erasedCoroutines.Clear ();	
		m_addCoroutines.Clear ();
		m_coroutineSeq = 0;
	}
	
	//协同id
	public static int StartCoroutine (IEnumerator coroutine)
	{		
		int id = ++m_coroutineSeq;		
		// Advances to the first yield at once, so Current is ready for the first tick.
		coroutine.MoveNext ();
		m_addCoroutines.Add (new KeyValuePair<int, IEnumerator> (id, coroutine));
		return id;
	}
	
	//指定协同id
	public static int StartCoroutine (IEnumerator coroutine, int timeoutid)
	{
		// The caller's id is not checked for uniqueness; a stop for a repeated id removes one
		// entry per pass.
		int id = timeoutid;
		coroutine.MoveNext ();
		m_addCoroutines.Add (new KeyValuePair<int, IEnumerator> (id, coroutine));
		return id;
	}

	public static void StopCoroutine (int coroutineId)
	{
		m_erasedCoroutines.Add (coroutineId);
	}

	public static bool  CoroutineIsEnd(int coroutineId)
	{
		// Reports false while the id is active or pending; unknown ids report true.
		foreach (KeyValuePair<int, IEnumerator> coroutine in m_InternalCoroutines) {
			if (coroutine.Key == coroutineId) {
				return false;
			}
		}
		
		foreach (KeyValuePair<int, IEnumerator> coroutine in m_addCoroutines) {
			if (coroutine.Key == coroutineId) {			
				return false;
			}
		}//for
		
		return true;		
	}

	
	public static void FixedUpdate (float delta)
	{
		for (int i = 0; i < m_addCoroutines.Count; i++) {			
			m_InternalCoroutines.Add (m_addCoroutines [i]); 						
		}
		
		m_addCoroutines.Clear ();
		
		// Queued stops take effect before any coroutine advances this tick.
		for (int i = 0; i < m_erasedCoroutines.Count; i++) {
			for (int j = 0; j < m_InternalCoroutines.Count; j++) {
				if (m_InternalCoroutines [j].Key == m_erasedCoroutines [i]) {
					m_InternalCoroutines.RemoveAt (j);
					break;
				}
			}
		}
		
		m_erasedCoroutines.Clear ();
		
		for (int i = 0; i < m_InternalCoroutines.Count; i++) {
			KeyValuePair<int, IEnumerator> kv = m_InternalCoroutines [i];
			IEnumerator coroutine = kv.Value;

			// The delay gets this tick's delta; until IsDone the coroutine is skipped, and when it
			// is done the coroutine resumes past the yield.
			if(coroutine.Current is myDelaySeconds)
			{
				myDelaySeconds delseconds = (myDelaySeconds)coroutine.Current;
				delseconds.FixedUpdate(delta);
				if(!delseconds.IsDone())
				{
					continue;				
				}
				else if (!coroutine.MoveNext ())
				{
					m_erasedCoroutines.Add (kv.Key);	
				}	
			}
			else if (!coroutine.MoveNext ()) {
				m_erasedCoroutines.Add (kv.Key);	
			}
			
		}//for
		
		// Coroutines that ended this tick are removed only after the loop, which keeps indices
		// stable during iteration.
		for (int i = 0; i < m_erasedCoroutines.Count; i++) {
			for (int j = 0; j < m_InternalCoroutines.Count; j++) {
				if (m_InternalCoroutines [j].Key == m_erasedCoroutines [i]) {
					m_InternalCoroutines.RemoveAt (j);
					break;
				}
			}
		}
		
		m_erasedCoroutines.Clear ();
	}//update
};
