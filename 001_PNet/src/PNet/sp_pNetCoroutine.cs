/*
 * Runs iterator-based routines cooperatively. StartCoroutine and StopCoroutine only queue work
 * under wait locks; each Update merges the queues, then advances every routine by at most one
 * step. A routine that yields null or any other object is advanced on the next Update, while one
 * that yields a pDelaySeconds is held until curTime reaches its deadline. Finished routines are
 * collected during the pass and removed afterwards. Update's curTime must be in microseconds taken
 * as DateTime.Now.Ticks / 10, the unit pDelaySeconds uses.
 */
using System.Collections.Generic;
using System.Collections;

namespace PNet
{
    public class pYieldInstruction
    {
        public pYieldInstruction() { }
    }
    public class pDelaySeconds : pYieldInstruction
    {
        private long m_delayTicks = 0;
        private long m_startTicks = 0;

        /// <summary>
        /// Ticks count 100-nanosecond units, so dividing by 10 gives microseconds; 1.5 seconds
        /// becomes a delay of 1,500,000. The start is taken at construction, that is, when the
        /// routine yields the object.
        /// </summary>
        public pDelaySeconds(float seconds)
        {
            m_startTicks = System.DateTime.Now.Ticks / 10;
            m_delayTicks = (long)(seconds * 1000000);
        }

        public bool IsDone(long curTime)
        {
            return curTime >= (m_startTicks + m_delayTicks);
        }
    }

    public class CoroutineEngine
    {
        /// <summary>
        /// Touched only by Update; other callers go through the two queues below.
        /// </summary>
        List<KeyValuePair<int, IEnumerator>> m_InternalCoroutines = new List<KeyValuePair<int, IEnumerator>>();
        List<KeyValuePair<int, IEnumerator>> m_AddingCoroutines = new List<KeyValuePair<int, IEnumerator>>();
        /// <summary>
        /// Keys of routines that finished in the current pass, removed after the loop so removal
        /// doesn't shift indexes mid-iteration.
        /// </summary>
        List<int> m_erasedCoroutines = new List<int>();
        List<int> m_RemoveCoroutines = new List<int>();

        pNetWaitLock m_AddingLock = new pNetWaitLock();
        pNetWaitLock m_RemovingLock = new pNetWaitLock();

        /// <summary>
        /// Pre-incremented before use, so the first id handed out is 2.
        /// </summary>
        int m_coroutineSeq = 1;

        public CoroutineEngine() { }

        public void Destroy()
        {
            m_InternalCoroutines.Clear();
            m_AddingCoroutines.Clear();
            m_RemoveCoroutines.Clear();
            m_erasedCoroutines.Clear();
            m_AddingLock = null;
            m_RemovingLock = null;
        }

        public void Update(long curTime)
        {
            // Waits at most 1 ms; if a starter holds the lock, the merge is put off to a later
            // Update instead of blocking the loop.
            if (m_AddingCoroutines.Count > 0 && m_AddingLock.Lock(1))
            {
                foreach (KeyValuePair<int, IEnumerator> cr in m_AddingCoroutines)
                {
                    m_InternalCoroutines.Add(cr);
                }
                m_AddingCoroutines.Clear();
                m_AddingLock.Unlock();
            }

            // Removal runs after the merge, so a routine started and stopped before the same
            // Update is dropped before it ever steps. Ids that match no running routine are
            // discarded with no effect.
            if (m_RemoveCoroutines.Count > 0 && m_RemovingLock.Lock(1))
            {
                for (int i = 0; i < m_RemoveCoroutines.Count; i++)
                {
                    for (int j = 0; j < m_InternalCoroutines.Count; j++)
                    {
                        if (m_InternalCoroutines[j].Key == m_RemoveCoroutines[i])
                        {
                            m_InternalCoroutines.RemoveAt(j);
                            break;
                        }
                    }
                }
                m_RemoveCoroutines.Clear();
                m_RemovingLock.Unlock();
            }

            for (int i = 0; i < m_InternalCoroutines.Count; i++)
            {
                IEnumerator routine = m_InternalCoroutines[i].Value;
                // Current is null before the first step and after a yield of null, so such
                // routines advance on every Update.
                if (routine.Current == null)
                {
                    if (!routine.MoveNext())
                    {
                        m_erasedCoroutines.Add(m_InternalCoroutines[i].Key);
                    }
                }
                else if (routine.Current is pDelaySeconds)
                {
                    // Until the deadline the routine is left untouched, and the check repeats on
                    // each Update.
                    if (((pDelaySeconds)routine.Current).IsDone(curTime))
                    {
                        if (!routine.MoveNext())
                        {
                            m_erasedCoroutines.Add(m_InternalCoroutines[i].Key);
                        }
                    }
                }
                else
                {
                    if (!routine.MoveNext())
                    {
                        m_erasedCoroutines.Add(m_InternalCoroutines[i].Key);
                    }
                }
            }

            if (m_erasedCoroutines.Count > 0)
            {
                for (int i = 0; i < m_erasedCoroutines.Count; i++)
                {
                    for (int j = 0; j < m_InternalCoroutines.Count; j++)
                    {
                        if (m_InternalCoroutines[j].Key == m_erasedCoroutines[i])
                        {
                            m_InternalCoroutines.RemoveAt(j);
                            break;
                        }
                    }
                }
                m_erasedCoroutines.Clear();
            }
        }

        /// <summary>
        /// Blocks until the adding lock is free. The routine doesn't run until the next Update
        /// merges it, and the returned id is the handle for StopCoroutine.
        /// </summary>
        public int StartCoroutine(IEnumerator routine)
        {
            int cid = 0;
            m_AddingLock.Lock();
            cid = ++m_coroutineSeq;
            m_AddingCoroutines.Add(new KeyValuePair<int, IEnumerator>(cid, routine));
            m_AddingLock.Unlock();
            return cid;
        }

        /// <summary>
        /// Only queues the id; if Update's 1 ms try on this lock fails, the routine can still step
        /// once more before it is removed.
        /// </summary>
        public void StopCoroutine(int routineId)
        {
            m_RemovingLock.Lock();
            m_RemoveCoroutines.Add(routineId);
            m_RemovingLock.Unlock();
        }
    }
}
