/*
 * Runs IEnumerator coroutines by hand from a fixed-step tick and keys each one by an integer id,
 * so a caller can stop it or ask whether it has finished. StartCoroutine runs the body to its
 * first yield and queues it as pending. Each FixedUpdate promotes pending entries to the active
 * list, applies queued stops, advances every active coroutine once and then removes those that
 * ended. A yielded myDelaySeconds holds its coroutine until that delay reports done. All state is
 * static, so ClearAll resets every list and the id counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//1.为了可控制的LUA协同 
//2.为了在对应协同结束的时候立即删除协同

public class CoroutineLite
{
	/// <summary>
	/// Active coroutines, advanced once per FixedUpdate in list order.
	/// </summary>
	static List<KeyValuePair<int, IEnumerator>> m_InternalCoroutines = new List<KeyValuePair<int, IEnumerator>> ();
	/// <summary>
	/// Ids waiting to be removed from the active list at the next removal pass.
	/// </summary>
	static List<int> m_erasedCoroutines = new List<int> ();
	/// <summary>
	/// Coroutines started since the last tick; they join the active list only at the start of
	/// FixedUpdate, so the active list does not change while FixedUpdate is walking it.
	/// </summary>
	static List<KeyValuePair<int, IEnumerator>> m_addCoroutines = new List<KeyValuePair<int, IEnumerator>> ();
	static	int	m_coroutineSeq = 0;

	public static void ClearAll ()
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
		// The first MoveNext runs the body up to its first yield right away, so Current already
		// holds a value before the first tick reads it.
		coroutine.MoveNext ();
		m_addCoroutines.Add (new KeyValuePair<int, IEnumerator> (id, coroutine));
		return id;
	}

	//指定协同id
	public static int StartCoroutine (IEnumerator coroutine, int timeoutid)
	{
		// The caller's id is used as given and is not checked against existing ids; for a repeated
		// id, each queued stop removes only the first match.
		int id = timeoutid;
		coroutine.MoveNext ();
		m_addCoroutines.Add (new KeyValuePair<int, IEnumerator> (id, coroutine));
		return id;
	}

	public static void StopCoroutine (int coroutineId)
	{
		m_erasedCoroutines.Add (coroutineId);
	}

	public static bool CoroutineIsEnd (int coroutineId)
	{
		// A coroutine counts as running while it is active or still pending, so an id that was
		// never started also reports true.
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
		
		// Stops requested since the last tick are applied before anything advances, so a stopped
		// coroutine does not run again.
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

			// 等待一定时间，暂停后面的update
			if (coroutine.Current is myDelaySeconds) {
				myDelaySeconds delseconds = (myDelaySeconds)coroutine.Current;
				delseconds.FixedUpdate (delta);
				if (!delseconds.IsDone ()) {
					continue;
				} else if (!coroutine.MoveNext ()) {
					m_erasedCoroutines.Add (kv.Key);	
				}
			} else if (!coroutine.MoveNext ()) {
				m_erasedCoroutines.Add (kv.Key);	
			}
			
		}//for
		
		// Finished coroutines are removed after the advance loop rather than inside it, so the
		// loop's indices stay valid.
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
