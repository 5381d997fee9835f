/*
 * Three lock shapes with the same Lock/Unlock calls: pNetLock is a non-blocking flag, pNetWaitLock
 * blocks on an event, and pNetEmptyLock does nothing and always reports success.
 */
using System.Threading;
using System;

namespace PNet
{
    public class pNetLock
    {
        private Int32 m_Flag;

        public pNetLock() { }

        public bool Lock()
        {
            // Only the caller that swaps 0 for 1 gets true; others get false at once and must not
            // call Unlock.
            if (Interlocked.Exchange(ref m_Flag, (Int32)1) == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void Unlock()
        {
            Interlocked.Exchange(ref m_Flag, 0);
        }
    }

    public class pNetWaitLock
    {
        /// <summary>
        /// Starts signalled so the first Lock passes; each successful wait resets it, letting one
        /// holder through until Unlock.
        /// </summary>
        AutoResetEvent m_LockEvent = new AutoResetEvent(true);

        public pNetWaitLock() { }

        /// <summary>
        /// Later Lock or Unlock calls throw NullReferenceException.
        /// </summary>
        public void Destroy()
        {
            m_LockEvent = null;
        }

        public bool Lock()
        {
            bool b = m_LockEvent.WaitOne();
            return b;
        }

        /// <summary>
        /// Returns false on timeout; the caller then holds nothing and must skip Unlock.
        /// </summary>
        public bool Lock(int ms)
        {
            bool b = m_LockEvent.WaitOne(ms);
            return b;
        }

        public void Unlock()
        {
            m_LockEvent.Set();
        }
    }

    public class pNetEmptyLock
    {
        public pNetEmptyLock() { }

        public bool Lock()
        {
            return true;
        }

        public bool Lock(int ms)
        {
            return true;
        }

        public void Unlock()
        {

        }
    }
}
